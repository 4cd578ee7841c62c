/*
 * A debuff that makes the owner unavailable while it lasts, so puppet skips attacking. It loses
 * one stack per second and queues its removal once stacks fall below zero.
 */
using UnityEngine;

public class stun : power
{
    void Awake()
    {
        id = "Stun";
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
        stacks --;
        if(stacks < 0) {
            removePower();
        }
    }

    public override bool getAvalibility() {
        return false;
    }

    public override Color getPowerIndicatorColor() {
        return Color.yellow;
    }
}
