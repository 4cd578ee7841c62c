/*
 * Craftman kind that supplies a battleFrontAbility, with skillLevel equal to the kind level, once
 * the count reaches 2; levels 1 to 3 come at counts 2, 4 and 5.
 */
using UnityEngine;

public class Craftman : abstractKind
{
    protected void Awake()
    {   
        kindID = "Craftman";
        xAmount = new float[]{1,2,3};
        threshold = new int[]{2,4,5};
        base.Awake();
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
   public override abstractAbility getCorrespondingAbility()
    {
        if(kindLevel>0){
        battleFrontAbility ability = ScriptableObject.CreateInstance<battleFrontAbility>();
        ability.skillLevel = kindLevel;
        return ability;
        }
        // Below the first threshold no ability is created, so callers must handle null.
        return null;
    }
}
