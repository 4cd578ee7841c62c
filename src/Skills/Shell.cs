using UnityEngine;
using UnityEngine.UI;
public class Shell : skill
{
    // Start is called before the first frame update
    void Start()
    {
        xAmount = new float[] { 50, 40, 30, 20 };

        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    //special
    public override float calculateDamageTaken(float damage)
    {
        // Below half health, damage is cut to xAmount percent: 50% taken at level 1, 20% at level
        // 4.
        if (Owner.currentHealth < Owner.health / 2)
        {
            return damage*xAmount[level-1]/100;
        }
        return damage;
    }
}
