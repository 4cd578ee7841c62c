/*
 * A passive skill that adds 10/100 = 0.1 to statsMult[2] in getHealthMult at level 1, the only
 * level with an xAmount entry.
 */
using UnityEngine;

public class RoundShield : skill {
    private void Awake() {
        xAmount = new float[1] { 10 };
        type = SkillTriggerType.passive;
        hasStatsBonus = true;
        Start();
    }

    public override float getHealthMult() {
        return statsMult[2] + xAmount[level - 1] / 100;
    }
}
