/*
 * Judger kind that adds 150/300/600/1200 to global stat entry 2 at counts 2, 3, 4 and 5; the
 * amount doubles at each level.
 */
using UnityEngine;

/// <summary>
/// 审判者
/// </summary>
public class Judger : abstractKind
{
    protected void Awake()
    {   
        kindID = "Judger";
        float[] getlistx = {150,300,600,1200};
        xAmount =  getlistx;
        threshold = new int[]{2,3,4,5};
        base.Awake();
    }
    public override float[] calcGlobalStatsBonus(float[] stats)
    {
        if(kindLevel==0)return stats;
        stats[2] += xAmount[kindLevel-1];
        return stats;
    }

}
