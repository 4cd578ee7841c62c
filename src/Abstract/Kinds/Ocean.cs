/*
 * Ocean race kind that grants a tidalCall ability, with skillLevel equal to kindLevel, once at
 * least 2 are counted. Its thresholds are 2, 4 and 6.
 */
using UnityEngine;

public class Ocean : abstractKind
{
    protected void Awake()
    {   
        xAmount = new float[]{1,2,3};
        kindtype = kindType.raceKind;
        kindID = "Ocean";
        threshold = new int[]{2,4,6};
        base.Awake();
    }
    public override  abstractAbility getCorrespondingAbility()
    {
        if(kindLevel>0){
        tidalCall ability = ScriptableObject.CreateInstance<tidalCall>();
        ability.skillLevel = kindLevel;
        return ability;
        }
        return null;
    }
}
