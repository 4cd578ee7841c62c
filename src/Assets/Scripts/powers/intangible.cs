/*
 * A stackable buff that makes the owner's getAccessability false, since puppet ANDs all powers'
 * answers; its stacks are never reduced here.
 */
using UnityEngine;

public class intangible : power
{
    void Awake()
    {
        id = "Intangible";
        base.Awake();
        isDebuff = false;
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
        return Color.grey;
    }

    public override bool getAccessability() {
        return false;
    }
}
