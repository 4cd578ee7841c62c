/*
 * A bullet that flies in a straight line at a fixed angle and damages each enemy whose trigger it
 * enters. It can spawn the same explosion hitbox as bullet. Without canPierce it is destroyed on
 * its first enemy, and with it it goes on until it is more than 100 units out on either axis.
 */
using UnityEngine;


//shoot in this specific direction.

public class targetlessBullet : abstractBullet
{

    public runic source;
    public float angle;
    [SerializeField]
    public GameObject explodeHitbox;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void OnTriggerEnter(Collider other)
    {
        //if pierced before, stop heavy hit box calculation.
        if (piereced.Contains(other.gameObject))
        {
            return;
        }
        else
        {
            piereced.Add(other.gameObject);
        }
        Enemy e = null;
        if (other.tag == "Enemy")
        {
            e     = other.GetComponent<Enemy>();
        }

        if (e != null)
        {
            // Same explosion rule as bullet: explode charges, or a burning target with
            // explode-on-burn, and a range equal to the larger value.
            if ((modifier != null && modifier.specialAttackGrantee[4] > 0) || (modifier != null && modifier.explodeOnBurntTarget > 0 && e.hasPower("Burn")))
            {
                explodeHitbox.GetComponent<damageHitBox>().originalTarget = e.gameObject;
                explodeHitbox.GetComponent<damageHitBox>().damage         = damage;
                explodeHitbox.GetComponent<damageHitBox>().range = Mathf.Max(modifier.specialAttackGrantee[4] ,modifier.explodeOnBurntTarget);
                explodeHitbox.GetComponent<damageHitBox>().source         = source;
                explodeHitbox.GetComponent<damageHitBox>().modifier = modifier.makecopy();
                explodeHitbox.GetComponent<damageHitBox>().bulleteffect = bulleteffect;
                Instantiate(explodeHitbox, this.transform.position, Quaternion.identity);
            }
            if (modifier != null && modifier.rewardMult != 1)
            {
                e.rewardMult *= modifier.rewardMult;
            }
            applyNonPowerModifier();
            applyModifier(e);
            e.takeDamage(damage, source);
            // A piercing bullet keeps flying after the hit.
            if (!canPierce)
            {
                Destroy(this.gameObject);
            }
        }
    }


    public override void move()
    {
        // Translate uses the bullet's local space, and angle is in radians: 0 moves along +x and
        // π/2 along +y.
        this.transform.Translate(speed * Time.deltaTime * Mathf.Cos(angle), speed * Time.deltaTime * Mathf.Sin(angle),0 );
        // Unlike bullet, both signs of each coordinate are bounded here.
        if (Mathf.Abs(transform.position.x) > 100 || Mathf.Abs(transform.position.y) > 100)
        {
            Destroy(this.gameObject);
        }
    }
}
