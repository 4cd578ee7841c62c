/*
 * On cast, finds the scene object "battleFront" and repairs it by 20, 35 or 50 percent of its
 * maximum durability, chosen by skill level.
 */
using UnityEngine;

//工匠: 主动, 修复前线 X% 的耐久
public class battleFrontAbility : abstractAbility
{
    public battleFrontAbility()
    {
        abilityID = "battleFrontAbility";
        casttype = castType.active;
        cooldown = 20f;
        xAmount = new float[] { 20, 35, 50 };
    }

    public override void cast()
    {
        battleFront front = GameObject.Find("battleFront").GetComponent<battleFront>();
        front.repair(front.maxDurability * getAmount(xAmount) / 100);
    }
}
