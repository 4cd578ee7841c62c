/*
 * A passive skill that adds 0.1 to statsMult[0] and a flat 1 to statsBonus[3] at level 1. Unlike
 * the multiplier, the range bonus is not divided by 100.
 */
using UnityEngine;

public class MoonChaser : skill {
    private void Awake() {
        xAmount = new float[1] { 10 };
        yAmount = new float[1] { 1 };
        type = SkillTriggerType.passive;
        hasStatsBonus = true;
        Start();
    }

    public override float getAttackMult() {
        return statsMult[0] + xAmount[level - 1] / 100;
    }

    public override float getRangeBonus() {
        return statsBonus[3] + yAmount[level - 1];
    }
}
