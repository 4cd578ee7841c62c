/*
 * A homing projectile that moves toward a target GameObject and damages the enemy it reaches or
 * touches. When the target disappears it keeps flying to the target's last known position and is
 * destroyed there. On a hit it may spawn an explosion hitbox, apply the reward multiplier and
 * attack modifier, deal extra percentage damage, and either bounce to the nearest other enemy or
 * destroy itself. Its movement style comes from bulleteffect, and a projectile-type effect is
 * turned into moveTowards on the first move call.
 */
using System.Collections;
using UnityEngine;

public class bullet : abstractBullet
{
    public   runic                  source;
    public GameObject               target;
    public   Vector3                        dir;
    public Vector3                  backupDestination;
    public   GameObject             bounceRange;
    public   TrailRenderer          trail;
    Enemy                           onHit;
    public bool                     targetVaried;
    [SerializeField] public GameObject explodeHitbox;
    public bool                     ignoreOthers;
    public        bool isHealingBullet;
    public        GameObject bulletEffectImage;
    
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // y = 101 lies just past the y > 100 removal bound, so a bullet that never had a target
        // flies upward and is destroyed there.
        backupDestination = new Vector3(0f, 101f);
        if (bulleteffect != null)
        {
            trail.gameObject.SetActive(true);
            trail.startColor = bulleteffect.trailColor;
        }
        else
        {
            trail.gameObject.SetActive(false);
        }
        // bounceRange is always hidden when the bullet spawns.
        bounceRange.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override void move()
    {
        // With no effect, the bullet uses plain homing movement.
        if (bulleteffect == null || bulleteffect.movetype == bulletMoveType.moveTowards)
        {
            if (target != null)
            {
                dir = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
                // The last seen target position becomes the fallback destination if the target is
                // destroyed.
                backupDestination = target.transform.position;
            }
            else
            {
                dir = Vector3.MoveTowards(transform.position, backupDestination, speed * Time.deltaTime);
            }

            // The depth is forced to -0.3 on every step, whatever the target's z is.
            dir.z                = -0.3f;
            this.transform.position = dir;
        }

        // Instant arrival moves the bullet onto the target, so the arrival check below calls
        // hitEnemy in the same call.
        if (bulleteffect != null && bulleteffect.movetype == bulletMoveType.instantArrive && target != null)
        {
            this.transform.position = target.transform.position;
        }

        // On the first call a projectile is lifted to y = 17 and switched to homing. It is also
        // set to ignore other enemies, so it only hits its target on the way down.
        if (bulleteffect != null && bulleteffect.movetype == bulletMoveType.projectile)
        {
            this.transform.position = new Vector3(transform.position.x, 17f, transform.position.z);
            bulleteffect.movetype   = bulletMoveType.moveTowards;
            ignoreOthers            = true;
        }
        // Bullets leave play past x or y of 100, or when they reach the fallback point with no
        // target.
        if (transform.position.x > 100 || transform.position.y > 100 || (target == null && transform.position == backupDestination))
        {
            Destroy(this.gameObject);
        }

        if (target != null && transform.position == target.transform.position)
        {
            onHit = target.GetComponent<Enemy>();
            hitEnemy(onHit);
        }
    }

    /// <summary>
    /// onHit is recorded even for an enemy that ignoreOthers then skips.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        Enemy e = null;
        if (other.tag == "Enemy")
        {
            e     = other.GetComponent<Enemy>();
            onHit = e;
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
            hitEnemy(e);
        }
    }

    /// <summary>
    /// Order of a hit: visual effect, explosion, bounce choice, reward multiplier, non-power
    /// modifier, direct damage, power modifier, then percentage damage. The bullet is destroyed
    /// unless a bounce target was found.
    /// </summary>
    public void hitEnemy(Enemy e)
    {
        
        //instantiate an effect at enemy
        if (bulleteffect != null && bulleteffect.effectImage != null)
        {
            GameObject go = Instantiate(bulletEffectImage, e.gameObject.transform.position, Quaternion.identity);
            go.GetComponentInChildren<SpriteRenderer>().sprite = bulleteffect.effectImage;
            go.GetComponentInChildren<SpriteRenderer>().color = bulleteffect.trailColor;
            Destroy(go, 1f);
        }
        // An explosion is spawned when explode charges exist, or when the target is burning and
        // explode-on-burn is set. Its range is the larger value, for example max(0, 2) = 2. The
        // prefab's fields are set before Instantiate so the clone starts with them, and
        // originalTarget keeps the explosion from hitting this enemy again.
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

        // A bounce on a burning target uses a burn-bounce charge first, and otherwise an index-2
        // charge. The charge is spent even if no new target is found.
        bool bounceFlag = false;
        if (modifier != null && modifier.bounceOnBurntTarget > 0 && e.hasPower("Burn"))
        {
            modifier.bounceOnBurntTarget -= 1;
            bounceFlag                   = findBounceTarget();
        }
        else if (modifier != null && modifier.specialAttackGrantee[2] > 0)
        {
            modifier.specialAttackGrantee[2] -= 1;
            bounceFlag                       = findBounceTarget();
        }

        // The multiplier stacks on the enemy, so two hits with 1.5 give 2.25.
        if (modifier != null && modifier.rewardMult != 1)
        {
            e.rewardMult *= modifier.rewardMult;
        }
        applyNonPowerModifier();
        e.takeDamage(damage, source, false, isCritical);
        applyModifier(e);

        // This is a second takeDamage call, with the flag set to true and the modifier's
        // percentage amount.
        if (modifier != null && modifier.percentageDamage > 0)
        {
            e.takeDamage(modifier.percentageDamage, source, true, false);
        }
        // A bullet that bounced keeps flying toward its new target and is not destroyed.
        if (!bounceFlag)
        {
            target = null;
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// On success, retargets the bullet and marks targetVaried.
    /// </summary>
    public bool findBounceTarget()
    {
        Enemy      selectedTarget = this.selectTarget();
        if (selectedTarget != null)
        {
            targetVaried = true;
            if (selectedTarget.Equals(onHit))
            {
                Debug.Log("error: trying to bounce on original target.");
            }
            target = selectedTarget.gameObject;
            return true;
        }
        else
        {
            return false;
        }
    }

    public void setAttackModifier(attackmodifier modifier)
    {
        this.modifier = modifier;
    }

    //select target from all enemies. select closest enemy that's not a original target.
    public Enemy selectTarget()
    {
        // Finds the nearest enemy closer than 100 that is not onHit and is at least 1 unit away.
        // For distances 0.5, 3 and 7, the 0.5 one is skipped and the one at 3 is chosen. Returns
        // null if none qualifies.
        ArrayList possibleTars     = gamemanager.enemiesList;
        float     distance         = 100;
        Enemy     selectedEnemy    = null;
        Vector3   currentPosition = this.transform.position;
        for (int i = 0; i < possibleTars.Count; i++)
        {
            float currentDistance = utils.distanceFrom(currentPosition,((Enemy)possibleTars[i]).transform.position);
            if (currentDistance < distance)
            {
                if (!((Enemy)possibleTars[i]).Equals(onHit) && currentDistance >= 1f)
                {
                    distance      = currentDistance;
                    selectedEnemy = (Enemy)possibleTars[i];
                }
            }
        }

        if (selectedEnemy != null)
        {
            return selectedEnemy;
        }
        else
        {
            return null;
        }
    }
}
