/*
 * A passive skill that adds 0.2 to statsMult[0] at level 1 and doubles every third damage value
 * passed through calculateDamageDealt.
 */
using UnityEngine;

public class KrakenSlayer : skill {
    private int count = 0;

    private void Awake() {
        xAmount = new float[1] { 20 };
        type = SkillTriggerType.passive;
        hasStatsBonus = true;
        Start();
    }

    public override float getAttackMult() {
        return statsMult[0] + xAmount[level - 1] / 100;
    }

    public override float calculateDamageDealt(float damage) {
        count++;
        if(count % 3 == 0) {
            // The counter cycles 1, 2, 3 and back to 0. The first two calls return damage
            // unchanged, and the third returns 2 × damage.
            count -= 3;
            return damage * 2;
        }
        else {
            return damage;
        }
    }
}
