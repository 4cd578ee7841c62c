/*
 * Base class for status effects attached to a creature. It holds stacks, owner, source and
 * stacking rules, and gives neutral defaults for the hooks owners call: per-second ticks, death,
 * wave end, damage and movement modifiers, and availability checks. Subclasses set id in Awake
 * before calling base.Awake, which uses that id to load the indicator sprite. A power removes
 * itself through the owner's removal queue instead of editing the owner's list.
 */
using UnityEngine;


[System.Serializable]
public class power : ScriptableObject{
    public string id = "";
    public runic source;
    [SerializeField]
    public creature owner;
    public int stacks = 1;
    public bool isDebuff;
    /// <summary>
    /// -1 means no stackable merge has happened yet. After one, this tracks the largest single
    /// stack amount seen, which is the floor for wave decay.
    /// </summary>
    public int maxAcquiredStacks = -1;
    public StackType stacktype;
    public gameManager gamemanager;
    public Sprite powerSprite;
    public bool decayWithWave;

    protected void Awake()
    {
        gamemanager = GameObject.Find("gameManager").GetComponent<gameManager>();
        powerSprite = Resources.Load("powers/" + id, typeof(Sprite)) as Sprite;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public virtual void triggerEndOfSecond() {
    }

    public virtual power mirror(){
        return null;
    }

    public virtual bool getAvalibility() {
        return true;
    }

    /// <summary>
    /// The owner drops the power at its next removeExpiredPowers, so it can still act until then.
    /// </summary>
    public void removePower() {
        owner.addPowerToRemove(this);
    }

    public virtual void triggerOnDeath() {
    }

    public virtual void endOfWave() {
        // Halves the excess over maxAcquiredStacks with integer division: 20 stacks with a max of
        // 10 drop to 15.
        if(decayWithWave && maxAcquiredStacks != -1 && stacks > maxAcquiredStacks) {
            stacks-= (stacks - maxAcquiredStacks) / 2;
        }
        
    }

    public virtual void stackPower(power p) {
        // The incoming power's type picks the rule. Stackable adds, limited adds but caps at twice
        // the incoming amount (4 + 3 with incoming 3 gives 6), and unique keeps the larger.
        if(p.stacktype == StackType.stackable) {
            
            if(maxAcquiredStacks == -1) {
                maxAcquiredStacks = Mathf.Max(stacks,p.stacks);
            } else {
                maxAcquiredStacks = Mathf.Max(maxAcquiredStacks,p.stacks);
            }
            
            stacks += p.stacks;
        } else if(p.stacktype == StackType.limited){
            stacks = Mathf.Min(p.stacks + stacks,2*p.stacks); 
        } else if(p.stacktype == StackType.unique) {
            stacks = Mathf.Max(p.stacks,stacks);
        }
    }

    public power makecopy() {
        return utils.DeepCopy(this);
    }

    public virtual float calcMovementMult(float movement) {
        return movement;
    }

    public virtual Color getPowerIndicatorColor() {
        return Color.white;
    }

    public virtual float calculateDamageTaken(float amount) {
        return amount;
    }
    public virtual float calculateDamageDealt(float amount) {
        return amount;
    }

    public virtual bool getAccessability() {
        return true;
    }

}
