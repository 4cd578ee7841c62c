/*
 * A stackable power that carries a fractional remainder alongside its integer stacks. It overrides
 * merging so that remainders accumulate into whole stacks.
 */
using UnityEngine;

public class enchant : power
{
    /// <summary>
    /// The fractional part not yet counted in stacks; after a stackable merge it stays below 1 as
    /// long as it is non-negative.
    /// </summary>
    public float remainder = 0;
    void Awake()
    {
        id = "Enchant";
        base.Awake();
        stacktype = StackType.stackable;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void stackPower(power p) {
        if(p.stacktype == StackType.stackable) {
            
            if(maxAcquiredStacks == -1) {
                maxAcquiredStacks = Mathf.Max(stacks,p.stacks);
            } else {
                maxAcquiredStacks = Mathf.Max(maxAcquiredStacks,p.stacks);
            }

            stacks += p.stacks;
            remainder += ((enchant) p).remainder;
            // For example, remainder 0.6 merged with 0.7 gives 1.3: one stack is added and 0.3 is
            // kept.
            if(remainder >= 1) {
                stacks += Mathf.FloorToInt(remainder);
                remainder -= Mathf.FloorToInt(remainder);
            }
        } else if(p.stacktype == StackType.limited){
            // Limited merges grow but never above twice the incoming stacks, and unique merges
            // keep the larger count. Neither one touches remainder or maxAcquiredStacks.
            stacks = Mathf.Min(p.stacks + stacks,2*p.stacks); 
        } else if(p.stacktype == StackType.unique) {
            stacks = Mathf.Max(p.stacks,stacks);
        }
    }

    public override Color getPowerIndicatorColor() {
        return Color.blue;
    }
}
