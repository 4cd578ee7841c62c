/*
 * A stackable debuff that raises every hit taken by 1% per stack without spending stacks; 25
 * stacks turn 10 damage into 12.5.
 */
using UnityEngine;

public class overcast : power
{
    void Awake()
    {
        id = "Overcast";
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
        return Color.black;
    }

    public override float calculateDamageTaken(float amount) {
        return amount * (1 + stacks / 100f);
    }
}
