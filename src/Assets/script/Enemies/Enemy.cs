/*
 * Runs a single enemy unit. Start scales its base stats by its enemyData multipliers and registers
 * it with the gameManager. Update moves it left, toward a taunting puppet, or back under
 * knockback, and drives attacks on a battleFront or friendly creature that it finds through
 * trigger contacts. Incoming damage passes through the power list and the protect halo, then
 * drains shield before health; health loss feeds a stacking damage number and a health bar. Powers
 * are merged by id and removed in a deferred batch at endOfSecond, which also resets the halo
 * flags that OnTriggerStay sets again while the enemy stays inside. Death pays out rewards, may
 * spawn split copies, and unregisters the enemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour, creature
{
    public GameObject gm;
    gameManager gamemanager;

    public enemyData enemydata;
    public float speed = 1f;
    public float attack = 1f;
    public float health = 10f;
    public float givenCash = 1f;
    public float attackSpeed = 1f;

    public SpriteRenderer enemyImage;

    public GameObject halo;
    public float currentHealth;
    public float shield;
    public float currentShield;
    public GameObject damageText;
    public GameObject animatedimage;
    public GameObject maintainedText;
    public GameObject healthBar;

    public healthBarManager maintainedShieldBar;
    public healthBarManager maintainedHealthBar;

    public bool attacking;
    /// <summary>
    /// Time.time at which the next attack may fire; attackAttempt pushes it forward by the attack
    /// interval on each swing.
    /// </summary>
    float attacked;


    public battleFront line;

    public GameObject targetCreature;

    public int rowAt;
    public float givenSoul;

    public bool giveSpoils;
    public GameObject specialIndicator;
    public float specialIndicatorScale = 1.4f;

    /// <summary>
    /// damageCounter sums the health lost while one floating damage number is alive.
    /// damageCountTimer counts down from damageCountTimeMax (3 seconds) and is reset by every new
    /// hit, so the number keeps adding up until 3 seconds pass with no damage.
    /// </summary>
    public float damageCounter;
    public float damageCountTimer;
    float damageCountTimeMax = 3;

    public bool isBoss;

    /// <summary>
    /// Read as the number of split copies spawned on death. death loops while i is below it, so a
    /// fractional value such as 2.5 spawns three copies.
    /// </summary>
    public float isSplitable;
    public GameObject toSplit;

    public puppet tauntedBy;
    /// <summary>
    /// Powers queued by addPowerToRemove. removeExpiredPowers takes them out in one batch, so
    /// powers is not changed while another loop is iterating over it.
    /// </summary>
    public ArrayList powersToRemove = new ArrayList();
    [SerializeField]
    public ArrayList powers = new ArrayList();
    public float rewardMult = 1;
    /// <summary>
    /// OnTriggerStay sets these halo flags; OnTriggerExit and endOfSecond clear them, and
    /// calculateDamageTaken also clears the protect flag after one use.
    /// </summary>
    public bool inHealingHalo;
    public bool inProtectHalo;
    public bool inInspireHalo;
    public GameObject enemyBullet;
    /// <summary>
    /// Divides knockback force. Start multiplies it by scaleMult, and it doubles after each
    /// resisted knockback.
    /// </summary>
    public float knockBackResistance = 1;
    /// <summary>
    /// Current knockback force. While it is above zero, Update pushes the enemy right instead of
    /// marching, approaching a taunt or attacking.
    /// </summary>
    public float isKnockedBack = 0;
    /// <summary>
    /// Set after the first recall-strength knockback (force above 98), so only one such push ever
    /// applies.
    /// </summary>
    public bool recallResistance = false;
    // Start is called before the first frame update
    void Start()
    {
        // Multipliers are applied to the inspector base values. Shield is derived after health is
        // scaled: health 10 with healthMult 3 and shieldMult 0.5 gives health 30 and shield 15.
        this.damageCountTimer = this.damageCountTimeMax;
        this.attack *= enemydata.attackMult;
        this.health *= enemydata.healthMult;
        this.shield = this.health * enemydata.shieldMult;
        this.currentShield = shield;
        this.speed *= enemydata.speedMult;
        this.givenSoul = enemydata.soulDrop;
        this.givenCash *= enemydata.givenCashMult;
        this.enemyImage.sprite = enemydata.image;
        this.enemyImage.color = enemydata.EnemyColor;
        // A spoil-carrying enemy gets a copy of its sprite as a child object, showing specialImage
        // at half alpha; Update pulses its scale. isBoss is still the inspector value at this
        // point, because enemydata.isBoss is copied further down.
        if (giveSpoils && !isBoss)
        {
            this.specialIndicator = Instantiate(this.enemyImage.gameObject, this.transform);
            specialIndicator.transform.localScale = new Vector3(specialIndicatorScale, specialIndicatorScale, 10);
            this.specialIndicator.GetComponent<SpriteRenderer>().sprite = enemydata.specialImage;
            specialIndicator.GetComponent<SpriteRenderer>().color = new Color(enemydata.EnemyColor.r, enemydata.EnemyColor.g, enemydata.EnemyColor.b, 0.5f);

        }
        if (enemydata.haloRange > 0)
        {
            halo.SetActive(true);
            // Other enemies' OnTriggerStay matches against the halo object's tag.
            halo.transform.localScale = new Vector3(enemydata.haloRange * 7, enemydata.haloRange * 7, 0.01f);
            halo.transform.tag = enemydata.haloTag;
            halo.GetComponent<MeshRenderer>().material.color = enemydata.haloColor;
        }
        this.isBoss = enemydata.isBoss;
        if (enemydata.scaleMult != 1)
        {
            this.transform.localScale = new Vector3(this.transform.localScale.x * enemydata.scaleMult, this.transform.localScale.y * enemydata.scaleMult, 1);
            // Larger enemies resist knockback in proportion to their size: scaleMult 2 doubles the
            // resistance.
            this.knockBackResistance *= enemydata.scaleMult;
        }
        this.isSplitable = enemydata.isSplitable;
        this.toSplit = enemydata.splitInto;
        // currentHealth starts at the scaled maximum. The enemy registers with the gameManager
        // last, once all its stats are final.
        this.currentHealth = this.health;
        this.gm = GameObject.Find("gameManager");
        this.gamemanager = gm.GetComponent<gameManager>();
        this.gamemanager.enemiesList.Add(this);
        gamemanager.onEnemySpawn(this);
    }

    // Update is called once per frame
    void Update()
    {
        // Drop out of attack mode once neither a front nor a creature target remains.
        if (targetCreature == null && line == null)
        {
            attacking = false;
        }
        // Knockback moves the enemy right at isKnockedBack × 2 × the movement multiplier per
        // second. The force loses 2 × deltaTime of itself each frame, and it is zeroed once it
        // falls to 0.1 or below or once x reaches 21.
        if (isKnockedBack > 0)
        {
            transform.Translate(new Vector3(this.isKnockedBack * 2 * Time.deltaTime * this.getMovementSpeed(), 0, 0));
            this.isKnockedBack-= this.isKnockedBack * Time.deltaTime * 2;
            if(this.isKnockedBack <= 0.1 || this.transform.position.x >= 21)
            {
                isKnockedBack = 0;
            }
        }
        else if (!attacking && this.getAvalibility() && tauntedBy == null)
        {
            // Normal march runs leftward at speed, scaled by the power and inspire multipliers. It
            // happens only when the enemy is not attacking, not blocked by a power and not
            // taunted.
            transform.Translate(new Vector3(-1f * speed * Time.deltaTime * this.getMovementSpeed(), 0, 0));
        }
        else if (tauntedBy != null && targetCreature == null)
        {
            // While taunted with no target, step straight toward the puppet, keeping z at -0.3.
            Vector3 tauntPosition = Vector3.MoveTowards(transform.position, tauntedBy.transform.position, speed * Time.deltaTime * this.getMovementSpeed());
            tauntPosition.z = -0.3f;
            transform.position = tauntPosition;
        }
       else if (attacking)
        {
            // Attacks run only when none of the branches above took the frame, so knockback and
            // the taunt approach suspend attacking.
            this.attackAttempt();
        }

        // Keep the enemy within the vertical band of ±8.65.
        if (transform.position.y > 8.65)
        {
            transform.position = new Vector3(transform.position.x, 8.65f, transform.position.z);
        }
        if (transform.position.y < -8.65)
        {
            transform.position = new Vector3(transform.position.x, -8.65f, transform.position.z);
        }

        if (tauntedBy != null && targetCreature == null)
        {
            // Coming within 0.5 units of the taunting puppet makes the puppet the attack target.
            if (utils.distanceFrom(this.gameObject.transform.position, tauntedBy.gameObject.transform.position) < 0.5f)
            {
                this.targetCreature = tauntedBy.gameObject;
                this.attacking = true;
            }
        }

        if (specialIndicator != null)
        {
            // The indicator pulses: it shrinks by 0.5 per second from 1.5 to 1, then snaps back,
            // giving a one-second cycle.
            specialIndicatorScale -= 0.5f * Time.deltaTime;
            if (specialIndicatorScale < 1)
            {
                specialIndicatorScale = 1.5f;
            }
            this.specialIndicator.transform.localScale = new Vector3(specialIndicatorScale, specialIndicatorScale, 10);
        }

        // Passing x = -18 calls onGameEnd, and this check runs on every frame that the enemy stays
        // past that line.
        if (transform.position.x < -18)
        {
            this.gamemanager.onGameEnd();
        }


    }

    /// <summary>
    /// Schedules loseHealth after the given delay through the four-argument coroutine. A percentage
    /// amount is turned into health when the hit lands.
    /// </summary>
    public void delayLoseHealth(float health, float seconds, runic source = null, bool isPercentage = false)
    {
        StartCoroutine(loseHealthAfter(health, seconds, source, isPercentage));
    }
    
    /// <summary>
    /// The three-argument overload yields once with a zero wait, then starts the four-argument
    /// version with isPercentage set to false.
    /// </summary>
    public IEnumerator loseHealthAfter(float health, float seconds, runic source = null)
    {
        yield return new WaitForSeconds(0);
        StartCoroutine(loseHealthAfter(health, seconds, source, false));
    }
    public IEnumerator loseHealthAfter(float health, float seconds, runic source = null, bool isPercentage = false)
    {
        yield return new WaitForSeconds(seconds);
        this.loseHealth(health, source, isPercentage);
    }

    public void attackAttempt()
    {
        // Powers that block availability stop attacks as well as marching.
        if (!this.getAvalibility())
        {
            return;
        }
        if (attacked < Time.time)

        {
            // The cooldown is 1 / attackSpeed / the movement multiplier: attackSpeed 2 gives 0.5
            // s, which drops to 0.25 s in an inspire halo. It is set before the target checks, so
            // a swing that finds its target gone still waits the full interval.
            attacked = Time.time + ((1 / attackSpeed / getMovementSpeed()));
            float damageDealt = calculateDamageDealt(attack);
            if (line != null)
            {
                // An ineffective front is dropped and no damage is dealt on this swing.
                if (!line.getEffectivity())
                {
                    line = null;
                    return;

                }
                // A range of 0 means melee, so the damage lands at once on this enemy's row of the
                // front; otherwise a bullet carries it.
                if (enemydata.range == 0)
                {
                    line.getAttacked(damageDealt, rowAt);
                }
                else
                {
                    rangedAttack(damageDealt, line.gameObject);
                }
            }

            else if (targetCreature != null)
            {
                // An invalid or inaccessible creature is released and no damage is dealt on this
                // swing.
                if (!targetCreature.GetComponent<creature>().getValidity() || !targetCreature.GetComponent<creature>().getAccessability())
                {
                    targetCreature = null;
                    return;
                }
                if (enemydata.range == 0)
                {
                    targetCreature.GetComponent<creature>().takeDamage(damageDealt);
                }
                else
                {
                    rangedAttack(damageDealt, targetCreature.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Spawns enemyBullet at this position and gives it the damage (already modified by powers),
    /// the target, and this enemy as its source.
    /// </summary>
    public void rangedAttack(float damageDealt, GameObject target)
    {
        GameObject ball = Instantiate(enemyBullet, this.transform.position, Quaternion.identity);
        ball.GetComponent<enemyBullet>().damage = damageDealt;
        ball.GetComponent<enemyBullet>().target = target;
        ball.GetComponent<enemyBullet>().source = this;
    }

    public void takeDamage(float damage)
    {
        this.takeDamage(damage, null);
    }

    /// <summary>
    /// Damage is first reduced by the powers and the protect halo, and the source is credited with
    /// that reduced value. A positive shield absorbs the whole non-percentage hit and any excess is
    /// discarded; percentage damage bypasses the shield.
    /// </summary>
    public void takeDamage(float damage, runic source, bool isPercentage = false, bool isCritical=false)
    {
        damage = this.calculateDamageTaken(damage);
        if(source != null)
        {
            source.onDamageDealt(damage);
        }
        if(currentShield > 0 && !isPercentage)
        {
            loseShield(damage);
        }
        else
        {
            this.loseHealth(damage, source, isPercentage, isCritical);

        }
    }

    public void loseShield(float damage)
    {
        // Falling below zero clamps the shield to zero and removes the shield bar. Otherwise the
        // bar is created on the first hit or updated with the remaining fraction.
        this.currentShield -= damage;
        if(currentShield < 0)
        {
            currentShield = 0;
            if(maintainedShieldBar != null)
            {
                Destroy(this.maintainedShieldBar.gameObject);
            }
        }else if(maintainedShieldBar == null)
        {
            // The shield bar sits 0.4 above the health bar's offset (scaleMult), is cyan, and is
            // half the height of a health bar.
            GameObject barObject = Instantiate(healthBar, this.transform.position + new Vector3(0, this.enemydata.scaleMult + 0.4f, 0), Quaternion.identity, this.transform);
            maintainedShieldBar = barObject.GetComponent<healthBarManager>();
            maintainedShieldBar.setHealthBar(currentShield / shield);
            maintainedShieldBar.setBarColor(Color.cyan);


            Vector3 scale = this.maintainedShieldBar.gameObject.transform.localScale;
            this.maintainedShieldBar.gameObject.transform.localScale = new Vector3(scale.x, scale.y/2, scale.z);

        }
        else
        {
            maintainedShieldBar.setHealthBar(currentShield / shield);
        }
        // A zero-damage loseHealth call refreshes the damage number and makes sure a health bar
        // exists, without changing health.
        this.loseHealth(0, null);
        return;
    }

    public void loseHealth(float health, runic source)
    {
        this.loseHealth(health, source, false, false);
    }

    public void loseHealth(float health, runic source, bool ispercentage = false, bool isCritical = false)
    {
        // An already dead enemy ignores further damage, so death and its rewards run only once.
        if (this.currentHealth <= 0)
        {
            return;
        }
        if (!ispercentage)
        {
            this.currentHealth -= health;
        }
        else
        {
            // A percentage is taken of health before healthMult: 10 percent with health 300 and
            // healthMult 3 gives 10 × 300 / 300 = 10.
            health = health * this.health / (100 * enemydata.healthMult);
            this.currentHealth -= health; 
        }
        // Death returns before any damage text or health bar is touched.
        if (this.currentHealth <= 0)
        {
            this.death(source);
            return;
        }
        else if(maintainedText == null)
        {
            // With no floating number showing yet, configure the shared damageText template, clone
            // it as a child, and start the counter that this hit and later hits feed.
            if (health > 0)
            {
                if (!isCritical)
                {
                    this.damageText.GetComponent<animatedText>().setDisplayValue("-", utils.floatToStr(health, true, true), Color.yellow);
                }
                else
                {
                    this.damageText.GetComponent<animatedText>().setDisplayValue("-", utils.floatToStr(health, true, true), "!", Color.red);
                }
                this.maintainedText = Instantiate(damageText, this.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity, this.transform);
                this.maintainedText.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                this.damageCounter = health;
                this.damageCountTimer = this.damageCountTimeMax;
                StartCoroutine(damageCounting());
            }

        }else
        {
            // A number is already showing, so add to its total and restart the 3-second window.
            damageCounter += health;
            damageCountTimer = this.damageCountTimeMax;
            if (!isCritical)
            {
                this.maintainedText.GetComponent<animatedText>().setDisplayValue("-", utils.floatToStr(this.damageCounter, true, true), Color.yellow);
            }
            else
            {
                this.maintainedText.GetComponent<animatedText>().setDisplayValue("-", utils.floatToStr(this.damageCounter, true, true), "!", Color.red);
            }
        }
        if (this.maintainedHealthBar == null)
        {
            this.initializeHealthBar();
        }
        else
        {
            maintainedHealthBar.setHealthBar(this.currentHealth / this.health);
        }


    }

    /// <summary>
    /// The bar sits scaleMult units above the enemy and also shows the current powers.
    /// </summary>
    public void initializeHealthBar()
    {
        GameObject barObject = Instantiate(this.healthBar, this.transform.position + new Vector3(0, this.enemydata.scaleMult, 0), Quaternion.identity, this.transform);
        this.maintainedHealthBar = barObject.GetComponent<healthBarManager>();
        this.maintainedHealthBar.setHealthBar(this.currentHealth / this.health, this.powers, false);
    }

    public void heal(float amount)
    {
        // Nothing happens at full health; otherwise healing is capped at the maximum.
        if (this.currentHealth == health)
        {
            return;
        }
        this.currentHealth = Mathf.Min(this.currentHealth + amount, health);

        if (this.maintainedHealthBar != null)
        {
            maintainedHealthBar.setHealthBar(this.currentHealth / this.health);
        }
    }

    /// <summary>
    /// Counts the timer down in half-second steps. Once it runs out with no new hits resetting it,
    /// the number floats away and the reference is cleared, so the next hit starts a new number.
    /// </summary>
    public IEnumerator damageCounting()
    {
        while (this.damageCountTimer > 0)
        {
            yield return new WaitForSeconds(0.5f);
            this.damageCountTimer -= 0.5f;
        }
        this.maintainedText.GetComponent<animatedText>().movingUp(0f);
        this.maintainedText = null;
    }


    /// <summary>
    /// Starts at rewardMult, lets the gameManager adjust it for cash or soul, then doubles it for a
    /// spoil carrier.
    /// </summary>
    public float calculateRewardMult(bool isCash = false)
    {
        float value = this.rewardMult;
        value = this.gamemanager.getRewardMultiplier(value, isCash);
        if (giveSpoils)
        {
            value *= 2f;
        }
        return value;
    }

    public void applyKnockBack(float force, bool neglectKnockbackResistance = false)
    {
        // A force above 98 acts as a recall. It applies once per enemy at full strength and
        // ignores the boss cap and the resistance.
        if (force > 98)
        {
            if (!this.recallResistance)
            {
                this.isKnockedBack = force;
                this.recallResistance = true;
            }
            return;
        }
        
        // Bosses are capped at a force of 0.5.
        if (isBoss)
        {
            force = Mathf.Min(0.5f, force);
        }
        // Resistance divides the force, a shield halves it, and each resisted hit doubles the
        // resistance. With resistance 1 and no shield, three pushes of 4 give 4, then 2, then 1.
        if (!neglectKnockbackResistance)
        {
            force /= knockBackResistance;
            if(currentShield > 0 )
            {
                force /= 2;
            }
            knockBackResistance *= 2;
        }
        this.isKnockedBack = force;
    }

    IEnumerator endKnockBack(float force)
    {
        yield return new WaitForSeconds(1);
    }

    public void death(runic source)
    {
        // The source and the gameManager are told about the kill before any rewards are paid.
        if (source != null)
        {
            source.onTakeDown(this.isBoss);
        }
        this.gamemanager.onTakeDown(this.isBoss);
        // givenCash 2, with rewardMult 1 left unchanged by the gameManager, pays 2 cash, or 4 for
        // a spoil carrier.
        float cash = givenCash * calculateRewardMult(true);
        float soul = givenSoul * calculateRewardMult(false);
        this.gamemanager.giveCash(cash);
        this.gamemanager.giveSoul(soul);
        if (giveSpoils)
        {
            this.gamemanager.gainSpoil(1);
            GameObject image = Instantiate(animatedimage, this.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
            image.GetComponent<animatedImage>().setDisplayValue(Resources.Load("otherImages/giftbox", typeof(Sprite)) as Sprite, new Color(0, 0.9411765f, 1, 0.4f));
            image.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            image.GetComponent<animatedImage>().movingUp();
            
        }
        // damageText is reconfigured before each clone so the clone shows the new value. The cash
        // number always appears; the soul number appears only when it is positive.
        this.damageText.GetComponent<animatedText>().setDisplayValue("$ ", utils.floatToStr(cash, true, true), Color.green);
        GameObject cashdamageText = Instantiate(damageText, this.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        cashdamageText.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        cashdamageText.GetComponent<animatedText>().movingUp();
        if(soul > 0)
        {
            this.damageText.GetComponent<animatedText>().setDisplayValue("<sprite=0> ", utils.floatToStr(soul, true, true), Color.white);
            GameObject souldamageText = Instantiate(damageText, this.transform.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
            souldamageText.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            souldamageText.GetComponent<animatedText>().movingUp();
        }

        // Each split copy gets this enemy's attack, health and cash divided by this enemy's
        // multipliers, written onto the toSplit object before cloning. The clone's Start then
        // applies its own multipliers, so attack 6 with attackMult 3 passes 2. Copies land within
        // ±2 units in x and y.
        if(toSplit != null && isSplitable != 0)
        {
            for (int i = 0; i < isSplitable; i++)
            {
                toSplit.GetComponent<Enemy>().attack = attack / enemydata.attackMult;
                toSplit.GetComponent<Enemy>().health = health / enemydata.healthMult;
                toSplit.GetComponent<Enemy>().givenCash = givenCash / enemydata.givenCashMult;
                Instantiate(toSplit, this.transform.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f), 0), Quaternion.identity);
            }
        }
        // Death triggers run before the list is replaced, the enemy is unregistered and the object
        // is destroyed.
        foreach (power p in powers)
        {
            p.triggerOnDeath();
        }
        this.powers = new ArrayList();
        this.gamemanager.enemiesList.Remove(this);
        Destroy(this.gameObject);

    }

    /// <summary>
    /// Each power transforms the damage in list order. A protect halo then halves it and is used up
    /// until OnTriggerStay sets it again.
    /// </summary>
    float calculateDamageTaken(float damage)
    {
        foreach(power p in powers)
        {
            damage = p.calculateDamageTaken(damage);
        }
        if (this.inProtectHalo)
        {
            damage /= 2f;
            this.inProtectHalo = false;
        }
        return damage;
    }

    public float calculateDamageDealt(float damage)
    {
        foreach(power p in powers)
        {
            damage = p.calculateDamageDealt(damage);
        }
        return damage;
    }

    /// <summary>
    /// A front and a creature target exclude each other, and the last matching contact wins. A halo
    /// flag is set only by a halo whose tag differs from this enemy's own haloTag.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (other.tag == "Front") { 
            if (other.GetComponent<battleFront>().getEffectivity())
            {
                this.attacking = true;
                this.line = other.GetComponent<battleFront>();
                this.targetCreature = null;
            }
        }
        if (other.tag == "FriendlyCreature")
        {
            if (other.gameObject.GetComponent<creature>().getValidity() && other.gameObject.GetComponent<creature>().getAccessability())
            {
                this.attacking = true;
                this.targetCreature = other.gameObject;
                this.line = null;
            }
        }
        if(other.tag == "healingHalo")
        {
            if(this.enemydata.haloTag != other.tag)
            {
                this.inHealingHalo = true;
            }
        }
        if (other.tag == "inspireHalo")
        {
            if (this.enemydata.haloTag != other.tag)
            {
                this.inInspireHalo = true;
            }
        }
        if (other.tag == "protectHalo")
        {
            if (this.enemydata.haloTag != other.tag)
            {
                this.inProtectHalo = true;
            }
        }

    }
    /// <summary>
    /// Leaving a front or a creature stops attacking even if another target is still touching;
    /// OnTriggerStay picks that target up again.
    /// </summary>
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Front")
        {
                this.attacking = false;
                this.line = null;
        }
        if (other.tag == "FriendlyCreature")
        {
                this.attacking = false;
                this.targetCreature = null;
        }
        if (other.tag == "healingHalo")
        {
                this.inHealingHalo = false;
        }
        if (other.tag == "inspireHalo")
        {
                this.inInspireHalo = false;
        }
        if (other.tag == "protectHalo")
        {
                this.inProtectHalo = false;
        }
    }

    public void applyPower(power p)
    {
        // Debuffs lose half their stacks against shielded enemies and bosses.
        if (p.isDebuff)
        {
            if(currentShield > 0 || isBoss)
            {
                p.stacks = p.stacks / 2;
            }
        }
        bool similar = false;
        // A non-multiple power merges through stackPower into every existing power with the same
        // id and is not added itself. A power with the multiple stack type is always added and
        // owned by this enemy.
        if (p.stacktype != StackType.multiple)
        {
            foreach (power q in this.powers)
            {
                if (q.id == p.id)
                {
                    similar = true;
                    q.stackPower(p);
                }
            }
        }
        if (!similar || p.stacktype == StackType.multiple)
        {
            this.powers.Add(p);
            p.owner = this;
        }

        // The health bar is created or refreshed so that it shows the new power list.
        if (this.maintainedHealthBar == null)
        {
            this.initializeHealthBar();
        }
        else
        {
            maintainedHealthBar.setHealthBar(this.currentHealth / this.health, this.powers, false);
        }
    }

    public bool hasPower(string pid)
    {
        foreach (power p in this.powers)
        {
            if (p.id == pid)
            {
                return true;
            }
        }
        return false;
    }

    public ArrayList getPower()
    {
        return this.powers;
    }

    public void endOfSecond()
    {
        // Powers may queue themselves for removal during these triggers; the removal waits until
        // the loop has ended.
        foreach (power p in this.powers)
        {
            p.triggerEndOfSecond();
        }
        removeExpiredPowers();
        if (this.inHealingHalo)
        {
            // A healing halo restores 5 percent of health before healthMult: health 300 with
            // healthMult 3 heals 5.
            this.heal(health * 0.05f / enemydata.healthMult);
            this.inHealingHalo = false;
        }
        // The halo flags are cleared on each call; staying inside a halo sets them again through
        // OnTriggerStay.
        if (this.inInspireHalo)
        {
            this.inInspireHalo = false;
        }
        if (this.inProtectHalo)
        {
            this.inProtectHalo = false;
        }
    }

    /// <summary>
    /// True only if every power allows it, so an enemy with no powers is available.
    /// </summary>
    public bool getAvalibility()
    {
        bool value = true;
        foreach(power p in powers)
        {
            value = value && p.getAvalibility();
        }
        return value;
    }

    public void addPowerToRemove(power p)
    {
        powersToRemove.Add(p);
    }

    /// <summary>
    /// Enumerating an ArrayList fails if the list changes, so removals are batched here. Each power
    /// is also destroyed as a Unity object, and then the health bar's power display is refreshed.
    /// </summary>
    public void removeExpiredPowers()
    {
        if (this.powersToRemove.Count <= 0)
        {
            return;
        }
        foreach (power p in powersToRemove)
        {
            this.powers.Remove(p);
            Destroy(p);
        }
        this.powersToRemove.Clear();

        if (this.maintainedHealthBar == null)
        {
            this.initializeHealthBar();
        }
        else
        {
            maintainedHealthBar.setHealthBar(this.currentHealth / this.health, this.powers, false);
        }
    }

    /// <summary>
    /// While tauntedBy is set, Update stops the leftward march and walks toward the puppet.
    /// </summary>
    public void taunted(puppet p)
    {
        tauntedBy = p;
    }
    public void untaunted()
    {
        this.tauntedBy = null;
    }

    public bool getValidity()
    {
        return true;
    }

    /// <summary>
    /// The product of every power's movement multiplier, starting at 1, doubled in an inspire halo.
    /// It also shortens the attack interval.
    /// </summary>
    public float getMovementSpeed()
    {
        float value = 1;
        foreach(power p in this.powers)
        {
            value = p.calcMovementMult(value);
        }
        if(this.inInspireHalo == true)
        {
            value *= 2;
        }
        return value;
    }

    public float getMaxHealth()
    {
        return this.health;
    }

    /// <summary>
    /// True only if every power allows access, the same AND over powers as getAvalibility.
    /// </summary>
    public bool getAccessability()
    {
        bool value = true;
        foreach(power p in this.powers)
        {
            value &= p.getAccessability();
        }
        return value;
    }
    
}
