using UnityEngine;
using UnityEngine.UI;
public class Masterwork : skill
{
    // Start is called before the first frame update
    void Awake()
    {
        xAmount = new float[] { 100,200, 300, 400 };
        minePower = xAmount[level - 1];

        Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void setLevel(int level)
    {
        base.setLevel(level);

        // minePower follows the level, 100 at level 1 up to 400 at level 4; mining happens at each
        // wave end.
        minePower = xAmount[level-1];
    }
    public override void triggerEndOfWave()
    {
        mine();
    }
}
