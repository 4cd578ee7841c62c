/*
 * Knight kind that cuts damage taken by 20/30/40 percent at counts 2, 4 and 6.
 */
using UnityEngine;

public class Knight : abstractKind
{
    protected void Awake()
    {   
        kindID = "Knight";
        float[] getlistx = {20,30,40};
        xAmount =  getlistx;
        threshold = new int[]{2,4,6};
        base.Awake();
    }
    public override float calculateDamageTaken(float amount)
    {
        if(kindLevel==0)return amount;
        // At level 2, 100 damage becomes 100 * (1 - 30/100) = 70.
        return amount * (1-xAmount[kindLevel-1]/100);
    }

}
