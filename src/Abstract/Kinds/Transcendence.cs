/*
 * Transcendence race kind that is active only at exactly one count. A second count raises
 * kindLevel to 2, which turns off both activated() and the 1.5x multiplier on stats 0, 1 and 2.
 */
using UnityEngine;

public class Transcendence : abstractKind
{
    protected void Awake()
    {   
        kindtype = kindType.raceKind;
        kindID = "Transcendence";        
        threshold = new int[]{1,2};
        base.Awake();
    }
    public override float getStatsMult(int statIndex)
    {   
        if(kindLevel!=1) return 1;
        if(statIndex == 0 || statIndex == 1 || statIndex == 2)return 1.5f;
        return 1;
    }
    public override bool activated()
    {
        return kindLevel == 1;
    }
    public override string getKindThresholdString(bool addHighlight = false)
    {
        // Always shows "1" as the threshold, so the second step is never displayed.
        return "1";
    }
}
