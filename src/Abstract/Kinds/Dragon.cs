/*
 * Dragon race kind that grants a goldenBoard ability at the current kind level once at least 2 are
 * counted. Its thresholds are 2, 4 and 5, and below the first it returns null.
 */
using UnityEngine;

public class Dragon : abstractKind
{
    protected void Awake()
    {   
        xAmount = new float[]{1,2,3};
        kindtype = kindType.raceKind;
        kindID = "Dragon";
        threshold = new int[]{2,4,5};
        base.Awake();
    }
    public override abstractAbility getCorrespondingAbility()
    {
        if(kindLevel>0){
        goldenBoard ability = ScriptableObject.CreateInstance<goldenBoard>();
        ability.skillLevel = kindLevel;
        return ability;
        }
        return null;
    }
}
