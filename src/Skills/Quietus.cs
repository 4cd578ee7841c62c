using UnityEngine;
using UnityEngine.UI;
public class Quietus : skill
{
    // Start is called before the first frame update
    void Start()
    {
        specialBulletSpeed = 20;
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void activate()
    {
        attackmodifier modifier = Owner.getAttackModifier();
        // Base damage passed below is 0, so all damage comes from percentageDamage set to 100.
        modifier.percentageDamage = 100;

        Owner.doMultiAttack(0, modifier,1,999, true, true, new bulletEffect(Color.red, specialBulletSpeed, Resources.Load("bulletEffects/Cross", typeof(Sprite)) as Sprite, bulletMoveType.instantArrive));
    }

}
