/*
 * On activation, fires a flat 1-damage shot that carries a poison scaled from the owner's attack.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShimmerDust : skill
{
    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 0.2f, 0.3f, 0.4f, 0.5f };
        specialBulletSpeed = 20;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        power newpower = ScriptableObject.CreateInstance<poison>();
        // Poison stacks are 20 to 50 percent of attack, truncated; attack 100 at level 1 gives 20.
        newpower.stacks = (int)(damageBonus[level - 1] * Owner.attack);
        newpower.source = Owner;
        attackmodifier modifier = Owner.getAttackModifier();
        modifier.powerApplied.Add(newpower);

        // Slot 4 is raised to at least 1.5, and a larger existing value is kept.
        modifier.specialAttackGrantee[4] = Mathf.Max(1.5f, modifier.specialAttackGrantee[4]);

        // The hit itself deals 1; the poison carries the damage.
        Owner.attackAction(1, modifier, null, true, false,false,new bulletEffect(Color.green,specialBulletSpeed, Resources.Load("bulletEffects/Pastery", typeof(Sprite)) as Sprite, bulletMoveType.instantArrive));

    }

}
