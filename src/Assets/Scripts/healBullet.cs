/*
 * A healing projectile that moves toward a friendly creature and heals it by its damage value. It
 * applies the modifier's powers, with debuffs mirrored first. It follows the same movement and
 * fallback-destination rules as bullet, except that it has no movement types. When explode
 * conditions hold, it spawns a healingHitBox to heal nearby friendlies as well.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Serialization;

public class healBullet : abstractBullet
{
    
    public runic       source;
    public GameObject  target;
    public Vector3     dir;
    public Vector3     backupDestination;
    public TrailRenderer          trail;
    public GameObject  onHit;
    public bool        targetVaried;
    [SerializeField]
    public GameObject  healingHitBox;
    public bool        ignoreOthers;
    
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // Only the target creature can trigger a heal, so other friendlies on the way are passed
        // through.
        ignoreOthers      = true;
        backupDestination = new Vector3(0f, 101f);
        if (bulleteffect != null)
        {
            // Speed comes from the effect if one exists, otherwise from defaultSpeed.
            speed = bulleteffect.bulletSpeed;
        }
        else
        {
            speed = defaultSpeed;
        }
        trail.startColor = Color.green;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override void move()
    {
        if (target != null)
        {
            dir = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
            backupDestination = target.transform.position;
        }
        else
        {
            dir = Vector3.MoveTowards(transform.position, backupDestination, speed * Time.deltaTime);
        }

        dir.z                = -0.3f;
        // The fallback point also gets z -0.3, so the bullet can exactly reach it and be
        // destroyed.
        backupDestination.z  = -0.3f;
        this.transform.position = dir;
        if (transform.position.x > 100 || transform.position.y > 100 || (target == null && transform.position == backupDestination))
        {
            Destroy(this.gameObject);
        }

        // Reaching the target's exact position heals it even without a trigger event.
        if (target != null && transform.position == target.transform.position)
        {
            onHit = target;
            hit(onHit.GetComponent<creature>());
        }
    }
    
    
    protected override void OnTriggerEnter(Collider other)
    {
        creature e = null;
        if (other.tag == "FriendlyCreature")
        {
            e     = other.GetComponent<creature>();
            onHit = other.gameObject;
            if (ignoreOthers)
            {
                if (!other.gameObject.Equals(target))
                {
                    return;
                }
            }
        }

        if (e != null)
        {
            hit(e);
        }
    }
    
    //heal other creatures
    public void hit(creature c)
    {
        // originalTarget is set to the creature healed directly, so the area does not heal it a
        // second time.
        if ((modifier != null && modifier.specialAttackGrantee[4] > 0) || (modifier != null && modifier.explodeOnBurntTarget > 0 && c.hasPower("Burn")))
        {
            healingHitBox.GetComponent<healingHitBox>().originalTarget = onHit;
            healingHitBox.GetComponent<healingHitBox>().damage         = damage;
            healingHitBox.GetComponent<healingHitBox>().range = Mathf.Max(modifier.specialAttackGrantee[4] ,modifier.explodeOnBurntTarget);
            healingHitBox.GetComponent<healingHitBox>().source         = source;
            healingHitBox.GetComponent<healingHitBox>().setAttackModifier(modifier.makecopy());
            Instantiate(healingHitBox, this.transform.position, Quaternion.identity);
        }
        // bounceFlag stays 0 here, so every hit ends with the bullet destroyed.
        int bounceFlag = 0;
        // Powers are applied before the heal.
        applyModifier(c);
        c.heal(damage);
        if (bounceFlag == 0)
        {
            Destroy(this.gameObject);
        }
    }
    /// <summary>
    /// A debuff is replaced by its mirror() result, and skipped when that is null. Other powers are
    /// applied as copies.
    /// </summary>
    override protected void applyModifier(creature r)
    {
        if (modifier != null)
        {
            foreach(power p in modifier.powerApplied)
            {
                if(p.isDebuff)
                {
                    power pr = p.mirror();
                    if (pr != null)
                    {
                        r.applyPower(pr);
                    }
                }
                else
                {
                    power pr = p.makecopy();
                    r.applyPower(pr);
                }
            }
        }
    }
    
    
    
}
