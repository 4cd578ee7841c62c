/*
 * A passive skill that adds 10/100 = 0.1 to the health multiplier statsMult[2] and 0.1 to the
 * armor multiplier statsMult[1], at level 1, the only level with entries.
 */
using UnityEngine;

public class HolyShield : skill {
    private void Awake() {
        xAmount = new float[1] { 10 };
        yAmount = new float[1] { 10 };
        type = SkillTriggerType.passive;
        hasStatsBonus = true;
        Start();
    }

    public override float getHealthMult() {
        return statsMult[2] + xAmount[level - 1] / 100;
    }

    public override float getArmorMult() {
        return statsMult[1] + yAmount[level - 1] / 100;
    }
}
