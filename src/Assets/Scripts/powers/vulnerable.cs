/*
 * A stackable debuff that multiplies each hit taken by 1.5 plus 1% per stack, computed before a
 * stack is spent. For example, 10 stacks turn 10 damage into 16 and leave 9; removal is queued
 * once stacks fall below zero.
 */
using UnityEngine;

public class vulnerable : power
{
    void Awake()
    {
        id = "Vulnerable";
        base.Awake();
        isDebuff = true;
        stacktype = StackType.stackable;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void triggerEndOfSecond() {
        
    }

    public override Color getPowerIndicatorColor() {
        return Color.red;
    }

    public override float calculateDamageTaken(float amount) {
        gameManager.authorizePrint("stacks: " + stacks.ToString());
        float increased =  amount * (1.5f + stacks / 100f);
        stacks--;
        if(stacks < 0) {
            removePower();
        }
        return increased;
    }
}
