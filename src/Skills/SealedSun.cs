/*
 * Activation starts a 5-second enchant, and furtherEnchant adds enchant stacks meanwhile. When the
 * enchant ends, the stacks are used up in a hitbox attack whose damage and third argument grow
 * with them.
 */
using UnityEngine;
using UnityEngine.UI;
public class SealedSun : skill
{
    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 2, 3, 4, 5 };
        // Enchant length in seconds, the same at every level.
        xAmount = new float[] { 5, 5, 5, 5};
        specialBulletSpeed = 30;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        startEnchant(xAmount[level-1]);
    }
    public override void endEnchant()
    {
        base.endEnchant();
        // Stacks are read before the power is removed, because the removal would lose the count.
        int power = Owner.findPowerByStr("Enchant").stacks;

        Owner.removePowerByStr("Enchant");

        attackmodifier modifier = Owner.getAttackModifier();

        // Stacks add 10 percent each: level 1 with 5 stacks deals 2 × 1.5 = 3 × attack, and the
        // third argument becomes 1.8.
        Owner.hitboxAttack(Owner.attack * damageBonus[level - 1] * (1 + power / 10f), new Vector3(0, 0, 0), 1.2f * (1 + power / 10f), modifier);

    }
    public override void furtherEnchant(float amount)
    {
        power newPower = ScriptableObject.CreateInstance<enchant>();
        // Whole stacks go to stacks and the fraction to remainder; 2.7 gives 2 stacks and about
        // 0.7.
        newPower.stacks = Mathf.FloorToInt(amount);
        ((enchant)newPower).remainder = amount-Mathf.FloorToInt(amount);
        Owner.applyPower(newPower);
    }
    public override bulletEffect getBulletEffect()
    {
        return new bulletEffect(Color.red, 8);
    }
}
