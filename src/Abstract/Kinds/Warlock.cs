/*
 * Warlock kind that heals the dealing runic by 5/10/20 on each damage event, at counts 2, 4 and 5.
 */
using UnityEngine;

public class Warlock : abstractKind
{
    protected void Awake()
    {   
        kindID = "Warlock";
        xAmount = new float[]{5,10,20};
        threshold = new int[]{2,4,5};
        base.Awake();
    }
    public override void onDamageDealt(float amount, runic dealer=null)
    {
        if(kindLevel==0)return;
        // No heal happens when no dealer is passed.
        if(dealer!=null)dealer.heal(xAmount[kindLevel-1]);
    }
}
