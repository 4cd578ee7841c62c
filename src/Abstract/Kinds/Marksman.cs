/*
 * Marksman kind: at counts 3, 5 and 7 it adds 0.3/0.6/1.0 to stat 3 and multiplies stat 0 by
 * 1.4/1.8/2.2.
 */
using UnityEngine;

public class Marksman : abstractKind
{
    protected void Awake()
    {   
        kindID = "Marksman";
        // The fractions are stored already divided, for example 30f/100 = 0.3.
        float[] getlistx = {30f/100,60f/100,100f/100};
        xAmount =  getlistx;
        float[] getlisty = {40f,80f,120f};
        yAmount = getlisty;
        threshold = new int[]{3,5,7};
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
        if(statIndex == 3)return xAmount[kindLevel-1];
        return 0;
    }

    public override float getStatsMult(int statIndex)
    {
        if(kindLevel==0)return 1;
        // At level 2 the multiplier is 1 + 80/100 = 1.8.
        if(statIndex == 0)return 1f + yAmount[kindLevel-1]/100f;
        return 1;
    }    







}
