/*
 * Priest kind that multiplies the overheal factor by 2/3/4/5 at counts 2, 3, 4 and 5.
 */
using UnityEngine;

public class Priest : abstractKind
{
    protected void Awake()
    {   
        kindID = "Priest";
        float[] getlistx = {2,3,4,5};
        xAmount =  getlistx;
        int[] gettimes = {2,3,4,5};
        threshold = gettimes;
        base.Awake();
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override float calculateOverhealAmount(float multipler)
    {
        if(kindLevel==0)return multipler;
        // At level 3 a factor of 1.5 becomes 1.5 * 4 = 6.
        return multipler*xAmount[kindLevel-1];
    }

}
