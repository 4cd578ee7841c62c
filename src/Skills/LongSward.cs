/*
 * A passive skill that adds 10/100 = 0.1 to statsMult[0] at level 1, the only level xAmount
 * covers.
 */
using UnityEngine;

public class LongSward : skill {
    private void Awake() {
        xAmount = new float[1] { 10 };
        type = SkillTriggerType.passive;
        hasStatsBonus = true;
        Start();
    }

    public override float getAttackMult() {
        return statsMult[0] + xAmount[level - 1] / 100;
    }
}
