/*
 * Assassin kind: at counts 3, 5 and 7 it adds 25/35/50 to the first special-attack chance and
 * 50/100/200 to the first special-attack factor.
 */
using UnityEngine;

public class Assassin : abstractKind
{
    protected void Awake()
    {   
        kindID = "Assassin";
        xAmount = new float[]{25,35,50};
        yAmount = new float[]{50,100,200};
        threshold = new int[]{3,5,7};
        base.Awake();
    }
    public override float[] calcSpecialAttackChance(float[] specialAttackChance)
    {
        if(kindLevel==0)return specialAttackChance;
        // At level 2 this adds xAmount[1] = 35 to entry 0 of the caller's array in place, then
        // returns that array.
        specialAttackChance[0] += xAmount[kindLevel-1];
        return specialAttackChance;
    }

    public override float[] calcSpecialAttackFactor(float[] specialAttackFactor)
    {
        if(kindLevel==0)return specialAttackFactor;
        specialAttackFactor[0] +=  yAmount[kindLevel-1];
        return specialAttackFactor;
    }

}
