/*
 * Human race kind that grants a goldenFinger ability once kindLevel is above 0. It sets no
 * thresholds, so it keeps the base values 3, 6 and 9.
 */
using UnityEngine;

public class Human : abstractKind
{
    protected void Awake()
    {   
        xAmount = new float[]{1,2,3};
        kindtype = kindType.raceKind;
        kindID = "Human";
        base.Awake();
    }
    public override abstractAbility getCorrespondingAbility()
    {
        if(kindLevel>0){
        goldenFinger ability = ScriptableObject.CreateInstance<goldenFinger>();
        ability.skillLevel = kindLevel;
        return ability;
        }
        return null;
    }
}
