using UnityEngine;
using UnityEngine.UI;
public class TheMist : skill
{
    // Start is called before the first frame update
    void Start()
    {
        //vitality max vitality decays at a declined speed
        xAmount = new float[] { 10, 20, 30, 40 };

        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override float calculateElementVitalityDecayAmount(float amount)
    {
        // Moves the decay amount toward 1 by xAmount percent: 0.5 at level 2 gives 1 - 0.5 * 0.8 =
        // 0.6.
        return 1-(1-amount)*(1-xAmount[level-1]/100);
    }
   
}
