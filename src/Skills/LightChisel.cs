using UnityEngine;
using UnityEngine.UI;
public class LightChisel : skill
{
    // Start is called before the first frame update
    void Awake()
    {
        xAmount = new float[] { 50,100,150,200};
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

        // minePower follows the level, so it is re-read from xAmount whenever the level changes.
        minePower = xAmount[level-1];
    }
    public override void onTakeDown()
    {
        mine();
    }
}
