/*
 * Mage kind that lowers global stat entry 5 by 2/4/6/8 at counts 2, 4, 6 and 8.
 */
using UnityEngine;

public class Mage : abstractKind
{
    protected void Awake()
    {   
        kindID = "Mage";
        xAmount = new float[]{2,4,6,8};
        threshold = new int[]{2,4,6,8};
        base.Awake();
    }

    public override float[] calcGlobalStatsBonus(float[] stats)
    {
        if(kindLevel==0)return stats;
        // Subtracts rather than adds the amount.
        stats[5] -= xAmount[kindLevel-1];
        return stats;
    }

}
