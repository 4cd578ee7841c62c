/*
 * A friendly unit that joins the game manager's puppet list when it starts and picks the nearest
 * enemy as its focus each frame. It walks toward that enemy at moveSpeed, and once within 0.5
 * units, or on touching an Enemy-tagged trigger, it attacks on an attackSpeed cooldown and taunts
 * enemies nearby. The powers in its list change the damage it deals and takes, and they can block
 * attacks. Each endOfSecond call ticks every power, then flushes the removal queue, then drains a
 * health slice that grows with surviveTime. All health loss ends in loseHealth, which creates a
 * health bar the first time and destroys the puppet at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class puppet : MonoBehaviour, creature
{
    /// <summary>
    /// Time.time after which the next attack may land; it starts at 0, so the first attack is
    /// immediate.
    /// </summary>
    private float attacked;
    public float attack = 10;
    public float health = 10;
    public float currentHealth = 10;
    public float attackSpeed = 1;
    public float moveSpeed = 1;
    /// <summary>
    /// Powers that remove themselves go through powersToRemove, so they don't change this list
    /// while the loops below iterate it.
    /// </summary>
    public ArrayList powers = new ArrayList();
    public ArrayList powersToRemove = new ArrayList();
    public Enemy attacking;
    private GameObject gm;
    private gameManager gamemanager;
    public runic Owner;
    public int surviveTime = 0;
    /// <summary>
    /// Every enemy within this distance of the puppet is taunted on each attack that lands.
    /// </summary>
    public float tauntDistance = 5.25f;
    public Enemy focusTarget;
    [SerializeField]
    public GameObject healthBar;
    public healthBarManager maintainedHealthBar;
    public SpriteRenderer puppetSprite;
    void Start()
    {
        gm = GameObject.Find("gameManager");
        gamemanager = gm.GetComponent<gameManager>();
        gamemanager.puppetsList.Add(this);
        // Resets current health to max, so a health value written onto the prefab before
        // instantiation takes effect here.
        currentHealth = health;
    }

    // Update is called once per frame
    void Update()
    {
        // There are three states: with no target it searches, with an adjacent target it attacks,
        // and otherwise it walks toward the target.
        if(focusTarget == null ) {
            findFocusTarget();
        } else if (attacking != null){
            attackAttempt(attacking);
        } else{
            Vector3 targetPosition = Vector3.MoveTowards(this.transform.position, focusTarget.transform.position, moveSpeed * Time.deltaTime);
            // Depth is pinned at -0.3 whatever the target's z is.
            targetPosition.z = -0.3f;
            this.transform.position = targetPosition;
        }

        // Reaching 0.5 units switches to attacking; the first attack happens on the next frame's
        // Update.
        if(focusTarget != null && attacking == null && utils.distanceFrom(gameObject.transform.position, focusTarget.gameObject.transform.position) < 0.5f) {
            attacking = focusTarget;
        }
    }

    /// <summary>
    /// Damage-over-time powers call this method; the health is lost `seconds` later through
    /// loseHealthAfter.
    /// </summary>
    public void delayLoseHealth(float health, float seconds, runic source = null, bool isPercentage = false) {
        StartCoroutine(loseHealthAfter(health,seconds, source));
    }

    public IEnumerator loseHealthAfter(float health, float seconds, runic source = null) {
        yield return new WaitForSeconds(seconds);
        
            loseHealth(health, null);
        
        
    }

    /// <summary>
    /// A linear scan for the nearest enemy, with 999 as the largest distance it accepts. An empty
    /// list leaves focusTarget unchanged.
    /// </summary>
    public void findFocusTarget() {
        ArrayList enemyList = gamemanager.enemiesList;
        float distance = 999;
        Enemy target = null;
        for (int i = 0; i < enemyList.Count; i++) {
            float dist = utils.distanceFrom(((Enemy) enemyList[i]).transform.position, gameObject.transform.position);
            if(dist < distance) {
                distance = dist;
                target = (Enemy) enemyList[i];
            }
        }
        if(target != null) {
            this.focusTarget = target;
        }
    }
 
    public void addPowerToRemove(power p) {
        powersToRemove.Add(p);
    }

    public void applyPower(power p) {
        powers.Add(p);
        p.owner = this;
    }

    /// <summary>
    /// Order matters: powers tick first and may queue themselves for removal, then the queue is
    /// flushed, then the survival penalty is scheduled. After n calls the penalty is n·health/1000;
    /// for example, health 10 at surviveTime 5 loses 0.05 after 0.1 s.
    /// </summary>
    public void endOfSecond() {
        
        foreach (power p in powers) {
            p.triggerEndOfSecond();
            
        }

        removeExpiredPowers();
        surviveTime ++;
        StartCoroutine(loseHealthAfter(surviveTime * health / 1000f,0.1f, null));
    }

    /// <summary>
    /// Every power must allow action, so one stun makes this false; an empty list gives true.
    /// </summary>
    public bool getAvalibility(){
        bool valid = true;
        foreach (power p in powers) {
            valid = valid && p.getAvalibility();
        }
        return valid;
    }

    public ArrayList getPower() {
        return powers;
    }

        public bool hasPower(string pid) {
        foreach (power p in powers) {
            if(p.id == pid) {
                return true;
            }
        }
        return false;
    }

    public void heal(float amount) {
        // Nothing changes at full health. Otherwise health is capped at max: 8/10 healed by 5
        // gives 10.
        if(currentHealth == this.health) {
            return;
        }
        currentHealth = Mathf.Min(currentHealth + amount, this.health);
    }

    /// <summary>
    /// Each queued power is taken out of the list and then destroyed as an object.
    /// </summary>
    public void removeExpiredPowers() {
        foreach(power p in powersToRemove) {

            powers.Remove(p);
            Destroy(p);
            
        }
        powersToRemove.Clear();
    }

    /// <summary>
    /// Powers transform the raw amount in list order. A negative result is clamped to 0, so taking
    /// damage can't heal.
    /// </summary>
    public void takeDamage(float amount) {
        amount = calculateDamageTaken(amount);
        loseHealth(Mathf.Max(amount,0));
    }

    /// <summary>
    /// The bar is instantiated as a child 1 unit above on the first non-lethal hit and reused
    /// afterwards; its fill is currentHealth/health.
    /// </summary>
    public void loseHealth(float health, runic source = null) {
        currentHealth -= health;
        if(currentHealth <= 0) {
            currentHealth = 0;
            death();
        } else {
            if (this.maintainedHealthBar == null) {
                GameObject newHealthBarObject = Instantiate(healthBar, transform.position + new Vector3(0, 1,0), Quaternion.identity, transform);
                this.maintainedHealthBar = newHealthBarObject.GetComponent<healthBarManager>();
                this.maintainedHealthBar.setHealthBar(currentHealth / this.health);
            } else {
                this.maintainedHealthBar.setHealthBar(currentHealth / this.health);
            }
        }
    }
    public void death() {
        gamemanager.puppetsList.Remove(this);
        Destroy(gameObject);
    }

    public bool getValidity() {
        return true;
    }

    public float getMaxHealth() {
        return health;
    }

    /// <summary>
    /// Touching an Enemy-tagged collider switches straight to attacking that enemy, even if it
    /// isn't the focus target.
    /// </summary>
    private void OnTriggerEnter(Collider other){
        if(other.tag == "Enemy") {
            attacking = other.GetComponent<Enemy>();
        }
    }

    /// <summary>
    /// Modifiers chain in list order, so the result depends on ordering when an override like
    /// blinded's return of 1 mixes with multipliers.
    /// </summary>
    public float calculateDamageDealt(float damage) {
        
        foreach(power p in powers) {
            damage = p.calculateDamageDealt(damage);
        }
        return damage;
    }
    public float calculateDamageTaken(float damage) {
        foreach(power p in powers) {
            damage = p.calculateDamageTaken(damage);
        }
        return damage;
    }

    /// <summary>
    /// The cooldown is 1/attackSpeed, so attackSpeed 2 allows a hit every 0.5 s. The struck enemy
    /// and every enemy within tauntDistance are taunted by this puppet.
    /// </summary>
    public void attackAttempt(Enemy e) {
        if(!getAvalibility()){return;}
                if (attacked < Time.time) {
                    this.attacked = Time.time + (1.0f / this.attackSpeed);
                    float dealt = calculateDamageDealt(attack); 
                    e.takeDamage(dealt, Owner);
                    e.taunted(this);
                    ArrayList enemyList = gamemanager.enemiesList;
                    for (int i = 0; i < enemyList.Count; i++) {
                        if(utils.distanceFrom(((Enemy) enemyList[i]).transform.position, gameObject.transform.position) < tauntDistance) {
                            ((Enemy) enemyList[i]).taunted(this);
                        }
                    }
                }
    }

    /// <summary>
    /// False if any power denies access, as intangible does.
    /// </summary>
    public bool getAccessability() {
        bool valid = true;
        foreach (power p in powers) {
            valid &= p.getAccessability();
        }
        return valid;
    }

}
