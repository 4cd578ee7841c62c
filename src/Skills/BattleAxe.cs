/*
 * A passive skill that adds 20/100 = 0.2 to statsMult[0] at level 1, the only level with an
 * xAmount entry.
 */
using UnityEngine;

public class BattleAxe : skill {
    private void Awake() {
        xAmount = new float[1] { 20 };
        type = SkillTriggerType.passive;
        hasStatsBonus = true;
        Start();
    }

    public override float getAttackMult() {
        return statsMult[0] + xAmount[level - 1] / 100;
    }
}
