/*
 * Warrior kind that adds 3/6/12 to stat 1 and also multiplies stat 1 by 1.3/1.45/1.6. It sets no
 * thresholds, so the levels come at the base counts 3, 6 and 9.
 */
using UnityEngine;

public class Warrior : abstractKind
{
    protected void Awake()
    {   
        kindID = "Warrior";
        float[] getlistx = {3f,6f,12f};
            xAmount =  getlistx;
            float[] getlisty = {30f,45f,60f};
            yAmount = getlisty;
        base.Awake();
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override float getStatsBonus(int statIndex)
    {
        if(kindLevel==0)return 0;
        if(statIndex == 1)return xAmount[kindLevel-1];
        return 0;
    }

    public override float getStatsMult(int statIndex)
    {
        if(kindLevel==0)return 1;
        // At level 3 the multiplier is 1 + 60/100 = 1.6.
        if(statIndex == 1)return 1f + yAmount[kindLevel-1]/100f;
        return 1;
    }

    

}
