/*
 * A stackable, wave-decaying buff that multiplies each outgoing hit by 1.5 plus 1% per remaining
 * stack.
 */
using UnityEngine;

public class focus : power
{
    void Awake()
    {
        id = "focus";
        base.Awake();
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

    public override Color getPowerIndicatorColor() {
        return Color.red;
    }

    /// <summary>
    /// The stack is spent before scaling: with 10 stacks, stacks become 9 and the damage is ×1.59.
    /// </summary>
    public override float calculateDamageDealt(float amount) {
        stacks--;
        if(stacks < 0) {
            removePower();
        }
        return amount * (1.5f + stacks / 100f);
    }
}
