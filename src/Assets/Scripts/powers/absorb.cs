/*
 * A stackable, wave-decaying buff that caps each hit taken at 10% of the owner's max health. Each
 * capped hit spends one stack, and the buff queues its own removal at zero.
 */
using UnityEngine;

public class absorb : power
{
    void Awake()
    {
        id = "Absorb";
        base.Awake();
        isDebuff = false;
        stacktype = StackType.stackable;
        decayWithWave = true;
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
        return Color.green;
    }

    public override float calculateDamageTaken(float amount) {
        // With max health 10, a hit of 5 becomes 1 and costs a stack, while a hit of 0.5 passes
        // unchanged and free.
        if(amount < owner.getMaxHealth() *0.1f) {
            return amount;
        } else{
            amount = owner.getMaxHealth() *0.1f;
            stacks--;
            if(stacks <= 0) {
                removePower();
            }
                return amount;
        }
    }
}
