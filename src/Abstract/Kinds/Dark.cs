/*
 * Dark race kind that cancels a hit entirely with a 20/25/30 percent chance at counts 2, 4 and 5.
 */
using UnityEngine;

public class Dark : abstractKind
{
    protected void Awake()
    {   
        kindtype = kindType.raceKind;
        kindID = "Dark";        
        threshold = new int[]{2,4,5};
        xAmount = new float[]{20f,25f,30f};
        base.Awake();
    }
    public override float calculateDamageTaken(float amount)
    {
        if(kindLevel==0)return amount;
        // At level 2, a Random.Range(0,100) roll below 25 turns the damage into 0.
        if(Random.Range(0f,100f)<xAmount[kindLevel-1]){
            return 0;
        }
        return amount;
    }
}
