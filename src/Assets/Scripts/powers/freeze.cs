/*
 * A unique debuff that slows movement by 1% per stack, capped at 66%, and loses one stack per
 * second.
 */
using UnityEngine;

public class freeze : power
{
    void Awake()
    {
        id = "Freeze";
        base.Awake();
        isDebuff = true;
        stacktype = StackType.unique;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void triggerEndOfSecond() {
        stacks--;
        if(stacks < 0) {
            removePower();
        }
    }

    public override float calcMovementMult(float movement) {
        // For example, 20 stacks give movement ×0.8 and 100 stacks give ×0.34. Removal is queued
        // once stacks fall below zero.
        int decreased = Mathf.Min(66, stacks);
        return movement * (1f - decreased / 100f);
    }

    public override Color getPowerIndicatorColor() {
        return Color.blue;
    }
}
