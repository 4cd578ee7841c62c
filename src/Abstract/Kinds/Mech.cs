/*
 * Mech race kind that grants a flashingOrbAbility at kind levels 1 to 4, reached at counts 2, 4, 6
 * and 8, and returns null below that.
 */
using UnityEngine;

public class Mech : abstractKind
{
    protected void Awake()
    {   
        xAmount = new float[]{1,2,3};
        kindtype = kindType.raceKind;
        kindID = "Mech";
        threshold = new int[]{2,4,6,8};
        base.Awake();
    }

    public override abstractAbility getCorrespondingAbility()
    {
        if(kindLevel>0){
        flashingOrbAbility ability = ScriptableObject.CreateInstance<flashingOrbAbility>();
        ability.skillLevel = kindLevel;
        return ability;
        }
        return null;
    }
}
