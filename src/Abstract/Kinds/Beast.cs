/*
 * Beast race kind that adds 0.1/0.2/0.3/0.4 to global stat entry 4 at counts 2, 3, 4 and 5.
 */
using UnityEngine;

public class Beast : abstractKind
{
    protected void Awake()
    {   
        kindtype = kindType.raceKind;
        kindID = "Beast";
        float[] getlistx = {0.1f,0.2f,0.3f,0.4f};
        xAmount =  getlistx;
        threshold = new int[]{2,3,4,5};
        base.Awake();
    }
    public override float[] calcGlobalStatsBonus(float[] stats)
    {
        if(kindLevel==0)return stats;
        // At level 3 this adds xAmount[2] = 0.3; the factor of 1 leaves the value unchanged.
        stats[4] +=xAmount[kindLevel-1]*1;
        return stats;
    }		
}
