/*
 * A stackable debuff that replaces every outgoing hit with 1 damage.
 */
using UnityEngine;

public class blinded : power
{
    void Awake()
    {
        id = "Blinded";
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

    public override Color getPowerIndicatorColor() {
        return Color.black;
    }


    /// <summary>
    /// Each hit spends one stack, and removal is queued once stacks reach zero; 3 stacks weaken
    /// three hits.
    /// </summary>
    public override float calculateDamageDealt(float amount) {
        stacks--;
        if(stacks <= 0) {
            removePower();
        }
        return 1;
    }
}
