using System.Collections.Generic;
using UnityEngine;

//what one attack carries besides its damage; made by runic.getAttackModifier, edited by skills
public class attackmodifier : ScriptableObject
{
    public float[] specialAttackChance = new float[6];
    public float[] specialAttackFactor = new float[6];
    //[2] bounces, [3] multishot, [4] explosion range, [5] knockback
    public float[] specialAttackGrantee = new float[6];
    public List<power> powerApplied = new List<power>();
    public float explodeOnBurntTarget;
    public int bounceOnBurntTarget;
    public float percentageDamage;
    public float rewardMult = 1;
    public float scaleMult = 1;

    public attackmodifier makecopy()
    {
        return utils.DeepCopy(this);
    }
}
