/*
 * Passive ability that always raises a reward by X percent; at level 2, 100 becomes 100 * 1.2 =
 * 120.
 */
using UnityEngine;

//人类: 被动, 奖励提高 X%
public class goldenFinger : abstractAbility
{
    public goldenFinger()
    {
        abilityID = "goldenFinger";
        casttype = castType.passive;
        xAmount = new float[] { 10, 20, 30 };
    }

    public override float getRewardMultiplier(float ret)
    {
        return ret * (1 + getAmount(xAmount) / 100);
    }
}
