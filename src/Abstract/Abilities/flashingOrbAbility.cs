/*
 * On cast, asks gameManager for Y random enemies and gives each one takeDamage with X, where both
 * X and Y are chosen by skill level.
 */
using UnityEngine;

//机械: 主动, 随机打击 Y 个敌人, 造成 X% 生命的伤害
public class flashingOrbAbility : abstractAbility
{
    public flashingOrbAbility()
    {
        abilityID = "flashingOrbAbility";
        casttype = castType.active;
        cooldown = 12f;
        xAmount = new float[] { 15, 25, 35, 50 };
        yAmount = new float[] { 2, 3, 4, 5 };
    }

    public override void cast()
    {
        gameManager gm = GameObject.Find("gameManager").GetComponent<gameManager>();
        // The (int) cast truncates the float value of Y; at level 3 this asks for 4 enemies.
        foreach (Enemy e in gm.pickRandomEnemies((int)getAmount(yAmount), Vector3.zero, 999, null))
        {
            e.takeDamage(getAmount(xAmount), null, true);
        }
    }
}
