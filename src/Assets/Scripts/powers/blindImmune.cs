/*
 * A non-debuff power with a black indicator; apart from its id and colour it overrides none of the
 * base hooks.
 */
using UnityEngine;

public class blindImmune : power
{
    void Awake()
    {
        id = "blindImmune";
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

    public override Color getPowerIndicatorColor() {
        return Color.black;
    }
}
