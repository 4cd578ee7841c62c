/*
 * On activation, fires a shot that deals a multiple of attack and stuns.
 */
using UnityEngine;
using UnityEngine.UI;
public class Smash : skill
{
    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 4, 5, 6, 7 };

        xAmount = new float[] { 3,4,5,6 };
        specialBulletSpeed = 30;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        power newPower = ScriptableObject.CreateInstance<stun>();
        // Stun stacks per level, 3 to 6.
        newPower.stacks = (int)xAmount[level - 1];
        newPower.source = Owner;
        attackmodifier modifier = Owner.getAttackModifier();

        modifier.powerApplied.Add(newPower);
        // Damage is 4 to 7 times attack depending on level.
        Owner.attackAction(Owner.attack * damageBonus[level - 1], modifier, null, true, false, false, new bulletEffect(Color.red, 30));
    }
}
