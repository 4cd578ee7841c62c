/*
 * On activation, does a hitbox attack around the owner that also applies vulnerable.
 */
using UnityEngine;
using UnityEngine.UI;
public class WhirlWind : skill
{
    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 3, 4, 5, 6 };
        xAmount = new float[] { 4, 5, 6, 7 };
        specialBulletSpeed = 30;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        power newpower = ScriptableObject.CreateInstance<vulnerable>();
        // Vulnerable stacks per level, 4 to 7.
        newpower.stacks = (int)xAmount[level - 1];
        newpower.source = Owner;
        attackmodifier modifier = Owner.getAttackModifier();

        modifier.powerApplied.Add(newpower);

        // Damage is 3 to 6 times attack, with a zero offset and 2 as the third argument.
        Owner.hitboxAttack(Owner.attack *damageBonus[level-1], new Vector3(0, 0, 0), 2, modifier);


    }

    public override bulletEffect getBulletEffect()
    {
        return new bulletEffect(Color.yellow, 8);
    }
}
