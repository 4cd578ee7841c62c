/*
 * A stackable, wave-decaying buff that cuts each hit taken to 1% and spends one stack per hit.
 * Removal is queued only once stacks drop below zero, so N stacks soften at least N+1 hits.
 */
using UnityEngine;

public class eternity : power
{
    void Awake()
    {
        id = "Eternity";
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

    public override void triggerEndOfSecond() {
        
    }

    public override Color getPowerIndicatorColor() {
        return new Color(255,0,255);
    }
    public override float calculateDamageTaken(float amount) {
        float decreased = amount * 0.01f;
        stacks--;
        if(stacks < 0) {
            removePower();
        }
        return decreased;
    }
}
