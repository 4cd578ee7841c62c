using UnityEngine;
using UnityEngine.UI;
public class WSattack : abstractNode
{

    // Start is called before the first frame update
    public void Start()
    {
        nodeID = "WSattack";
        isrootNode = false;

        base.Start();

        maxLevel = 500;
        soulPrice = 20;
        this.levelUpAdder = 5;
        this.levelUpMult = 1.03f;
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
        // Each level adds exactly one to buffAmount, so getBonusWSLevel returns the levels gained
        // since Start reset it to 0.
        this.buffAmount += 1;
    }
    public override int getBonusWSLevel()
    {
        return (int)this.buffAmount;
    }
}
