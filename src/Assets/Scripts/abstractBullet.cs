/*
 * base for bullets: Start takes the speed from the bulletEffect if one is set, else defaultSpeed,
 * and finds the gameManager object by name. Update calls move every frame; move and OnTriggerEnter
 * are empty for subclasses to fill. The setters must run before Start for the bulletEffect's speed
 * to count. Subclasses call applyNonPowerModifier to roll a critical hit and applyModifier to put
 * knockback and powers on what they hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class abstractBullet : MonoBehaviour
{
    public float damage;
    public float speed;
    public float defaultSpeed = 8;
    public attackmodifier modifier;
    public bulletEffect bulleteffect;
    public bool canPierce;
    public bool isCritical;
    public List<GameObject> piereced = new List<GameObject>();
    protected gameManager gamemanager;
    /// <summary>
    /// damage before the last critical multiplier, so the next roll can restore it.
    /// </summary>
    float normalDamage;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        if (bulleteffect != null)
        {
            speed = bulleteffect.bulletSpeed;
        }
        else
        {
            speed = defaultSpeed;
        }
        gamemanager = GameObject.Find("gameManager").GetComponent<gameManager>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        move();
    }

    public virtual void move()
    {
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
    }

    public void setAttackModifier(attackmodifier modifier)
    {
        this.modifier = modifier;
    }

    public void setBulletEffect(bulletEffect effect)
    {
        this.bulleteffect = effect;
    }

    //critical hit: chance and factor [0] are percentages; every hit rolls again from the normal damage
    protected void applyNonPowerModifier()
    {
        if (isCritical)
        {
            // e.g. damage 10 with factor[0] of 200 becomes 20 on a crit; the next call restores 10
            // before rolling again.
            damage = normalDamage;
        }
        isCritical = modifier != null && Random.Range(0f, 100f) < modifier.specialAttackChance[0];
        if (isCritical)
        {
            normalDamage = damage;
            damage *= modifier.specialAttackFactor[0] / 100;
        }
    }

    //append special effects to enemy.
    protected virtual void applyModifier(creature r)
    {
        // specialAttackGrantee[5] is the knockback amount; only Enemy targets take it, and 10 or
        // more passes true as the second argument.
        float knockbackAmt = modifier != null ? modifier.specialAttackGrantee[5] : 0;
        if (r is Enemy)
        {
            if (knockbackAmt > 0)
            {
                Enemy e = (Enemy)r;
                if (knockbackAmt >= 10)
                {
                    e.applyKnockBack(knockbackAmt, true);
                }
                else
                {
                    e.applyKnockBack(knockbackAmt, false);
                }
            }
        }

        if (modifier != null)
        {
            // each target gets the object returned by mirror or makecopy, not the list entry; a
            // null mirror result skips that power.
            foreach(power p in modifier.powerApplied)
            {
                if(!p.isDebuff)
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
