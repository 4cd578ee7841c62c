/*
 * A buff that heals its owner by its stack count each second and then halves stacks with integer
 * division. For example, 8 stacks heal 8, 4, 2, 1 and then queue removal; its mirror is a burn
 * with the same stacks and source.
 */
using UnityEngine;

public class regen : power
{
    void Awake()
    {
        id = "Regen";
        base.Awake();
        isDebuff = false;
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
            owner.heal(stacks);
        }
        stacks/=2;
        if(stacks <= 0){removePower();};
    }

    public override power mirror() {
        burn copy =  ScriptableObject.CreateInstance<burn>();
        copy.stacks = stacks;
        copy.source = source;
        return copy;
    }

    public override Color getPowerIndicatorColor() {
        return Color.green;
    }
}
