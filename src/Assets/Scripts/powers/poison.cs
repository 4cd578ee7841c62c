/*
 * A debuff that deals its stack count as health loss 0.1 s after each end-of-second tick. It never
 * halves or removes itself here, and its mirror is a regen with the same stacks and source.
 */
using UnityEngine;

public class poison : power
{
    void Awake()
    {
        id = "Poison";
        base.Awake();
        isDebuff = true;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void triggerEndOfSecond() {
        if(owner != null) {
            owner.delayLoseHealth(stacks,0.1f, source);
        }
    }

    public override power mirror() {
        regen copy =  ScriptableObject.CreateInstance<regen>();
        copy.stacks = stacks;
        copy.source = source;
        return copy;
    }
    public override Color getPowerIndicatorColor() {
        return Color.green;
    }
}
