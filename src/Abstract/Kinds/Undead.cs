/*
 * Undead race kind that gives 20/40/60 haste at counts 2, 4 and 6, and 0 below the first.
 */
using UnityEngine;

public class Undead : abstractKind
{
    protected void Awake()
    {   
        kindtype = kindType.raceKind;
        kindID = "Undead";
        xAmount = new float[]{20,40,60};
        threshold = new int[]{2,4,6};
        base.Awake();
    }

    public override float getHaste()
    {
        if(kindLevel==0) return 0;
        return xAmount[kindLevel-1];
    }
    
}
