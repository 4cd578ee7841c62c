/*
 * When a boss spawns, strikes it once for a large multiple of the owner's attack.
 */
using UnityEngine;
using UnityEngine.UI;
public class KingsBane : skill
{
    // Start is called before the first frame update
    void Start()
    {
        // Attack multipliers per level, so level 2 hits for 60 × attack.
        damageBonus = new float[] { 30,60,120,240};
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void onEnemySpawn(Enemy e)
    {
        base.onEnemySpawn(e);
        // Non-boss spawns are ignored.
        if (e.isBoss==false) {
            return;
        }
        attackmodifier modifier = Owner.getAttackModifier();
        // The shot targets the spawned enemy's GameObject and uses a red cross sprite with instant
        // arrival.
        Owner.attackAction(Owner.attack * damageBonus[level - 1], modifier, e.gameObject, false, true, false, new bulletEffect(Color.red, specialBulletSpeed, Resources.Load("bulletEffects/Cross", typeof(Sprite)) as Sprite, bulletMoveType.instantArrive));

    }

}
