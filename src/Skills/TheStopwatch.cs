/*
 * A passive skill that, by chance on each attack, sets slot 5 of specialAttackGrantee on the
 * modifier.
 */
using UnityEngine;
using UnityEngine.UI;
public class TheStopwatch : skill
{
    // Start is called before the first frame update

    void Awake()
    {
        // The ID is set in Awake before Start runs, so the atlas and sprite lookups use it.
        skillID = "TheStopwatch";
        xAmount = new float[] {25, 50, 75, 100 };
        type = SkillTriggerType.passive;

        Start();
    }
    public override attackmodifier editModifier(attackmodifier modifier)
    {
        // The chance is roughly xAmount percent: 25 to 100 by level.
        if (UnityEngine.Random.Range(0f, 100f) < xAmount[level - 1]) {
            modifier.specialAttackGrantee[5] = 99;
        }
        

        return modifier;
    }

    public override bulletEffect getBulletEffect()
    {
        return new bulletEffect(Color.blue, 50);
    }
}
