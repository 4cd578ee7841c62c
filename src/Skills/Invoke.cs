using UnityEngine;
using UnityEngine.UI;
public class Invoke : skill
{
    // Start is called before the first frame update
    void Start()
    {
        xAmount = new float[] { 1, 2, 3, 4 };
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        foreach (abstractAbility a in playermanager.ownedAbilities)
        {
            // Only abilities with skillLevel above 0 are affected; level 1 passes 1, level 4
            // passes 4.
            if (a.skillLevel>0)
            {
                a.doCoolDown(xAmount[level - 1]);
            }
        }
    }
}
