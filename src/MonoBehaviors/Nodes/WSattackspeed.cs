using UnityEngine;
using UnityEngine.UI;
public class WSattackspeed : abstractNode
{

    // Start is called before the first frame update
    public void Start()
    {
        nodeID = "WSattackspeed";
        isrootNode = false;

        base.Start();

        // Capped at 150 levels with multiplier 1.1, unlike the 500-level WS nodes at 1.03;
        // buffAmount still rises one per level.
        maxLevel = 150;
        soulPrice = 10;
        this.levelUpAdder = 2;
        this.levelUpMult = 1.1f;
        this.minesPrice = new float[] { 0, 0, 0, 0, 0 };
   
        this.buffAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        this.buffAmount += 1;
    }

    public override int getBonusWSLevel()
    {
        return (int)this.buffAmount;
    }
}
