/*
 * On activation, fires several cyan projectiles, each scaled from the owner's attack.
 */
using UnityEngine;
using UnityEngine.UI;
public class MeteorShower : skill
{
    // Start is called before the first frame update
    void Start()
    {
        // Per-hit multiplier of attack, 5 to 8.
        damageBonus = new float[] { 5, 6, 7, 8 };

        // Number of projectiles passed to doMultiAttack: 5, 7, 9 or 11.
        xAmount = new float[] { 5, 7, 9, 11};
        specialBulletSpeed = 20;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        attackmodifier modifier = Owner.getAttackModifier();

        // At level 1 this is 5 shots of 5 × attack at speed 20.
        Owner.doMultiAttack(Owner.attack * damageBonus[level - 1], modifier, (int)xAmount[level - 1],999, true, true, new bulletEffect(Color.cyan, specialBulletSpeed, null, bulletMoveType.projectile));
    }
    public override bulletEffect getBulletEffect()
    {
        return new bulletEffect(Color.cyan, 8);
    }
}
