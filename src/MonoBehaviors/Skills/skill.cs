/*
 * Base component for a runic's skill. Subclasses fill four-entry per-level tables, read at index
 * level - 1, and then call Start. Start takes the name and description from runicsAtlas, finds the
 * player and game managers by object name, and loads the sprite. The owner calls the virtual hooks
 * (activate, the timed triggers, enemy spawn, damage and decay calculators, modifier edits), and
 * any hook a subclass does not override does nothing or returns its input. mine turns mining
 * progress into whole mine units for the owner's tile, and applyGridEffects passes stat bonuses to
 * nearby tiles through applyStatsBonusToGrid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class skill : MonoBehaviour, visible
{
    //resources
    public runic Owner;
    public int level = 1;
    /// <summary>
    /// Each four-entry table holds one value per skill level 1 to 4, so level must stay in that
    /// range wherever a subclass indexes level - 1.
    /// </summary>
    protected float[] damageAmount = new float[4];
    protected float[] damageBonus = new float[4];
    protected float[] healAmount = new float[4];
    protected float[] healBonus = new float[4];
    protected float[] xAmount = new float[4];
    protected float[] yAmount = new float[4];
    /// <summary>
    /// The six stat slots are read by the getters below: 0 attack, 1 armor, 2 health, 3 range, 4
    /// attack speed; slot 5 has no getter here.
    /// </summary>
    protected float[] statsBonus = new float[6];
    /// <summary>
    /// Multipliers start at 1 so a skill that never sets them leaves stats unchanged.
    /// </summary>
    protected float[] statsMult = new float[] { 1,1,1,1,1,1};
    protected float[] specialAttackGrantee = new float[6];
    protected float specialBulletSpeed = 10;
    /// <summary>
    /// Mining progress needed per mined unit; mine divides by it.
    /// </summary>
    public float mineReq = 100;
    public string skillID = "";
    public string skillName = "";
    public string skillDescription = "";
    /// <summary>
    /// Rows of offsets from the owner's tile; the default empty array makes applyGridEffects loop
    /// zero times.
    /// </summary>
    public int[,] gridEffects = new int[, ] {};

    public SkillTriggerType type;
    public float manaReq = -1;
    public GameObject implicitplayer;
    protected playerManager playermanager;
    protected gameManager gamemanager;

    //status
    public bool hasStatsBonus;
    public bool hasAttackGrantees;

    //progress
    protected float minePower;
    protected float mineProgress;

    public GameObject Icon;
    public Sprite skillImage;
    public bool isEnchanting;


    // Start is called before the first frame update
    public void Start()
    {
        // Subclasses assign their tables before calling this, so parseDescription sees the real
        // values; a skillID missing from the atlas falls back to showing the ID with no
        // description.
        if (runicsAtlas.skillsTextAtlas.ContainsKey(skillID)) {
            skillName = ((description)runicsAtlas.skillsTextAtlas[skillID]).name;
            parseDescription();
        }
        else
        {
            skillName = skillID;
            skillDescription = "";
        }
        
        // Both lookups go by object name, so a scene without objects named implicitPlayer and
        // gameManager leaves these calls with nothing to work on.
        implicitplayer = GameObject.Find("implicitPlayer");
        playermanager = implicitplayer.GetComponent<playerManager>();
        gamemanager = GameObject.Find("gameManager").GetComponent<gameManager>();
        // skillName is empty only when the atlas name or the skillID itself is empty, so an empty
        // ID loads no sprite.
        if (skillName != "") {
            skillImage = Resources.Load("skillsImages/" + skillID, typeof(Sprite)) as Sprite;
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public virtual void triggerEndOfSec()
    {
       
    }
    public virtual void triggerEndOfWave()
    {

    }
    public virtual void triggerStatsBonus(float[] runicStats) {

    }
    public virtual void activate() {

    }
    /// <summary>
    /// Bonus getters return the additive slot and mult getters the multiplicative slot for the same
    /// stat.
    /// </summary>
    public virtual float getAttackBonus() {
        return statsBonus[0];
    }
    public virtual float getAttackMult()
    {
        return statsMult[0];
    }
    public virtual float getArmorBonus()
    {
        return statsBonus[1];
    }
    public virtual float getArmorMult()
    {
        return statsMult[1];
    }
    public virtual float getHealthBonus()
    {
        return statsBonus[2];
    }
    public virtual float getHealthMult()
    {
        return statsMult[2];
    }
    public virtual float getRangeBonus()
    {
        return statsBonus[3];
    }
    public virtual float getRangeMult()
    {
        return statsMult[3];
    }
    public virtual float getAttackSpeedBonus()
    {
        return statsBonus[4];
    }
    public virtual float getAttackSpeedMult()
    {
        return statsMult[4];
    }

    public virtual float[] getAttackGranteeBonus()
    {
        return specialAttackGrantee;
    }
    /// <summary>
    /// Unlike setLevel, this raises level with no clamp and does not rescale bonuses or rebuild the
    /// description.
    /// </summary>
    public void upgrade() {
        level++;

    }
    /// <summary>
    /// The parameter hides the level field, so the clamp to 4 changes only the local value before
    /// it is stored.
    /// </summary>
    public virtual void setLevel(int level)
    {
        if (level > 4)
        {
            level = 4;
        }
        // Zero or negative input sets level 1 and skips all scaling.
        if (level <= 0)
        {
            this.level = 1;
        }
        else {
            this.level = level;
            if (hasStatsBonus) {
                // Attack, armor and health slots double per level above 1 and the other three
                // scale linearly; for example at level 3 a value of 10 in slot 0 becomes 40 and 2
                // in slot 3 becomes 6.
                statsBonus = new float[] {statsBonus[0]* Mathf.Pow(2,level-1),statsBonus[1]* Mathf.Pow(2, level - 1),statsBonus[2]* Mathf.Pow(2, level - 1),statsBonus[3] *level, statsBonus[4]*level,statsBonus[5]*level };
            }
            if (hasAttackGrantees)
            {
                // Grantee slots 2 and 3 grow by level - 1 only when already non-zero, so at level
                // 3 a 3 becomes 5 while a 0 stays 0; the other slots are kept.
                specialAttackGrantee = new float[] {specialAttackGrantee[0],specialAttackGrantee[1],specialAttackGrantee[2]!=0?specialAttackGrantee[2]+ level-1:0,specialAttackGrantee[3]!=0? specialAttackGrantee[3]+level-1:0,specialAttackGrantee[4],specialAttackGrantee[5]};
            }
            if (runicsAtlas.skillsTextAtlas.ContainsKey(skillID)) {
                parseDescription();
            }
        }
    }
    public GameObject getIcon(Vector3 targetPosition, Transform parent)
    {

        Icon = Resources.Load("UIResources/icon") as GameObject;
        GameObject newIcon = Instantiate(Icon, targetPosition, Quaternion.identity, parent);

        newIcon.GetComponent<iconManager>().setIconInfo(this);

        return newIcon;
    }
    /// <summary>
    /// A skill with zero minePower never mines.
    /// </summary>
    public void mine()
    {
        if (minePower == 0)
        {
            return;
        }
        // Mining needs the owner placed on a tile whose mineType is zero or more.
        if (Owner.placedgrid != null && Owner.placedgrid.mineType >= 0) {
            mineProgress += minePower * 10 *playermanager.miningEfficiency;
            // Whole multiples of mineReq are paid out and the rest carries over: minePower 50 at
            // efficiency 1.3 adds 650, giving 6 units and 50 kept.
            float mod = Mathf.Floor(mineProgress / mineReq);
            mineProgress %= mineReq;
            if (mod > 0)
            {
                playermanager.getMines(Owner.placedgrid.mineType, mod, true);

                // The floating text picks a sprite named after mineType + 1 and colours it from
                // runic.qualityColorStrings at mineType.
                generateText("+", utils.floatToStr(mod, true, true), "<sprite=\"mine" + (Owner.placedgrid.mineType+1).ToString() + "\" index=0 color=\"" + runic.qualityColorStrings[Owner.placedgrid.mineType] + "\">", Color.white,1);
            }
        }
    }
    public float getSpecialBulletSpeed() {
        return specialBulletSpeed;
    }

    public virtual void generateText(string prefix, string content, string postfix, Color color, float stayTime)
    {
        Owner.generateAnimatedText(prefix, content, postfix, color, stayTime);
    }
    public virtual void onTakeDown()
    {

    }
    public virtual float calculateDamageTaken(float damage)
    {
        return damage;
    }
    public virtual void onEnemySpawn(Enemy e)
    {

    }
    public virtual List<power> getPowerInAttack()
    {
        return new List<power>();
    }

    /// <summary>
    /// Overrides that change fields and then call this base version keep those changes and also get
    /// the powers from getPowerInAttack appended.
    /// </summary>
    public virtual attackmodifier editModifier(attackmodifier modifier)
    {

        foreach (power p in getPowerInAttack()) {
            modifier.powerApplied.Add(p);
        }
        return modifier;
    }
    
    /// <summary>
    /// Each offset row is turned into a board position by utils.calculateEffectGrid; a -1
    /// coordinate means the target is off the board and is skipped.
    /// </summary>
    public virtual void applyGridEffects(int magnitude)
    {
        for (int i = 0; i < gridEffects.GetLength(0); i++)
        {
            int[] position = new int[] { gridEffects[i, 0], gridEffects[i, 1] };
            int[] baseposition = new int[] { Owner.placedgrid.x, Owner.placedgrid.y };
            int[] finalPosition = utils.calculateEffectGrid(position, baseposition);
            if (finalPosition[0] != -1 && finalPosition[1] != -1 )
            {
              
                // The offset's first coordinate is passed on so an override can choose a bonus by
                // side.
                applyStatsBonusToGrid(gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]], magnitude, position[0]);
                // Only a magnitude of 1 flashes the tile blue.
                if (magnitude == 1)
                {
                    gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]].tempSetGridColor(Color.blue, 1);
                }
                if (gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]].placedObject != null)
                {
                    // The placed object recomputes its base stats so the tile's changed bonus
                    // takes effect at once.
                    gamemanager.friendlyGrids[finalPosition[0], finalPosition[1]].placedObject.resetBaseStats();
                }
            }
            
        }
    }
    public virtual void applyStatsBonusToGrid(baseGrid g, int magnitude, int x)
    {

    }
    public virtual bulletEffect getBulletEffect()
    {
        return new bulletEffect(Color.white);
    }
    /// <summary>
    /// Values are joined with slashes and the entry for the current level is wrapped in a red
    /// colour tag; with {3,4,5,6}, level 2 and mult 1 the result is
    /// 3/&lt;color=#ff0000&gt;4&lt;/color&gt;/5/6, and level 0 highlights nothing.
    /// </summary>
    public string parseArray(float[] arr, int level=0, float mult=1)
    {
        string res = "";
        for (int i = 0; i < arr.Length; i++) {
            if (i != 0) {
                res += "/";
            }
            if (i == level-1)
            {
                res += "<color=#ff0000>";
            }
            res += (arr[i] * mult).ToString();
            if (i == level-1)
            {
                res += "</color>";
            }

        }
        return res;
    }
    /// <summary>
    /// This casts the atlas entry without checking for it, so call it only when skillID is in
    /// runicsAtlas.skillsTextAtlas, as Start and setLevel do; damage and heal tables are shown
    /// multiplied by 100.
    /// </summary>
    public void parseDescription() {
        skillDescription = ((description)runicsAtlas.skillsTextAtlas[skillID]).full_description;

        if (skillDescription.Contains("!X!"))
        {
            string parsedString = parseArray(xAmount,level,1);

            skillDescription = skillDescription.Replace("!X!", parsedString);
        }
        if (skillDescription.Contains("!Y!"))
        {
            string parsedString = parseArray(yAmount,level,1);

            skillDescription = skillDescription.Replace("!Y!", parsedString);
        }
        if (skillDescription.Contains("!D!"))
        {
            string parsedString = parseArray(damageBonus, level, 100);

            skillDescription = skillDescription.Replace("!D!", parsedString);
        }
        if (skillDescription.Contains("!H!"))
        {
            string parsedString = parseArray(healBonus, level, 100);

            skillDescription = skillDescription.Replace("!H!", parsedString);
        }
    }
    public virtual float calculateElementVitalityDecayAmount(float amount) {

        return amount;
        
    }
    public virtual bool getAccessability()
    {
        return true;
    }

    public virtual void furtherEnchant(float amount)
    {

    }

    /// <summary>
    /// The coroutine runs on this component, so endEnchant fires after time seconds only while the
    /// component and its GameObject stay alive and active.
    /// </summary>
    public virtual void startEnchant(float time) {
        isEnchanting = true;
        StartCoroutine(enchant(time));
    }

    IEnumerator enchant(float time)
    {
        yield return new WaitForSeconds(time);
        endEnchant();
    }

    public virtual void endEnchant()
    {
        isEnchanting = false;
    }
    public virtual float calculateDamageDealt(float damage)
    {
        return damage;
    }

    public virtual void onHealed(float amount)
    {
        
    }

    public virtual void onApplyedToRunic() {
    
    }
}
