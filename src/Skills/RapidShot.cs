using UnityEngine;
using UnityEngine.UI;
public class RapidShot : skill
{
    // Start is called before the first frame update
    void Start()
    {
        damageBonus = new float[] { 4, 5, 6, 7 };
        specialBulletSpeed = 30;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        attackmodifier modifier = Owner.getAttackModifier();

        // Deals 4x to 7x attack by level; bullet speed is fixed at 30 here, not read from
        // specialBulletSpeed.
        Owner.attackAction(Owner.attack * damageBonus[level - 1], modifier,null, true,false,false,new bulletEffect(Color.green,30));
    }
   
}
