/*
 * Defines a placed unit that, once on a valid grid cell, fires at the nearest enemy in range, or
 * heals a damaged ally if it is a healer. Start loads base stats, kinds and the inherent skill
 * from the atlas by runicID, scales them by star, then rebuilds every derived stat. Each derived
 * stat is rebuilt from its base value plus additive bonuses and multipliers from the inherent
 * skill, the equipped item, player-wide modifiers and the grid cell. Update drives attackAttempt
 * every frame, attacks and per-second ticks fill mana, and full mana fires the skill. Damage ends
 * in a timed resurrection, and XP from fighting levels the unit up and rebuilds its stats.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class runic : placeableObject, creature, visible, System.IComparable<runic>
{
    /// <summary>
    /// Indexed by tier minus one in resetStarsByStar, so the five entries cover tiers 1 to 5 and
    /// higher tiers reuse index 3.
    /// </summary>
    public static UnityEngine.Color[] qualityColors = new UnityEngine.Color[] { Color.green, Color.red, Color.blue, Color.yellow, new Color(1.0f,0.49803922f,0f)};
    public static string[] qualityColorStrings= new string[] { "#00FF31", "#FF0000", "#0062FF", "#FFFF00",  "#FF7F00" };
    /// <summary>
    /// Each stat comes as a trio: the base value is loaded from the atlas and scaled by star, the
    /// plain field is the derived result written by its reset method, and the Mult field is the
    /// starting multiplier those methods feed into the player and grid multipliers.
    /// </summary>
    public float baseAttack = 1;
    public float attack = 1;
    public float attackMult = 1;

    public float baseArmor = 1;
    public float armor = 1;
    public float armorMult = 1;

    public float baseHealth = 10;
    public float health = 10;
    public float healthMult = 1;
    /// <summary>
    /// Can rise above health up to health times playermanager.overHealMax through heal, so
    /// health-bar fractions above 1 are possible.
    /// </summary>
    public float currentHealth = 10;
    public int range = 3;
    public float baseAttackSpeed = 1;
    public float attackSpeed = 1;
    public float attackSpeedMult = 1;
    /// <summary>
    /// -1 is a sentinel for a runic with no mana; resetMana and regenMana skip all mana work when
    /// they see it.
    /// </summary>
    public float baseMaxMana = -1;
    public float maxMana = -1;
    
    
    public bool isdead = false;
    public GameObject healthBar;
    public healthBarManager maintainedHealthBar;
    /// <summary>
    /// World-space targeting radius written by resetRange; with range 3 and no bonuses it is
    /// (3*2+1)*1.75 = 12.25.
    /// </summary>
    public float actualRange;
    public GameObject rangeIndicator;

    public float currentMana;
    public GameObject ManaBar;
    public healthBarManager maintainedManaBar;

    public string runicID = "";
    public string runicName = "";
    /// <summary>
    /// Time.time after which the next attack may fire; set to Time.time + 1/attackSpeed after each
    /// successful attack.
    /// </summary>
    private float attacked;
    public GameObject attackTarget;
    public runicsAtlas atlas;

    public string inherentSkillID = "";
    public skill inherentSkill = null;
    public GameObject damageText;
    public GameObject frame;
    private GameObject maintainedText;
    [SerializeField] private GameObject correctScaleHolder;


    public string [] runicRace = new string[] { "race" };
    public string [] runicClass = new string[] { "class" };
    /// <summary>
    /// After setRunicByID this holds the race entries followed by the class entries, with any
    /// unused slots left as empty strings; it is the key set for player bonuses and for
    /// playermanager.kindsList lookups.
    /// </summary>
    public string [] runicKinds = new string[] { "class", "race", "placeholder" };

    /// <summary>
    /// All special-attack arrays have six slots; attackAction reads slot 3 of specialAttackGrantee
    /// as the number of extra multishot bullets.
    /// </summary>
    public float [] specialAttackChance = new float[ 6];
    public float [] baseSpecialAttackChance = new float[ 6];
    /// <summary>
    /// These derived copies are overwritten by resetSpecialAttacks from the base arrays and the
    /// player's modifiers.
    /// </summary>
    public float [] specialAttackFactor = new float[] {120,00,00,00,00,00};
    public float [] baseSpecialAttackFactor = new float[] { 120, 00, 00, 00, 00, 00 };
    public float[] specialAttackGrantee = new float[] {100, 0, 0, 0,0,0 };
    public float critFactor = 1f;





    /// <summary>
    /// Active powers; removals go through powersToRemove and are applied in removeExpiredPowers, so
    /// no power leaves this list while it is being iterated.
    /// </summary>
    public ArrayList powers = new ArrayList();
    public ArrayList powersToRemove = new ArrayList();
    public TMPro.TextMeshProUGUI resurrectTimer;
    /// <summary>
    /// Seconds a dead runic waits before resurrect restores it, counted down in whole-second steps.
    /// </summary>
    private float resurrectTime = 99f;




    public float baseHaste = 0;
    public float haste = 0;

    public GameObject bullet;
    public GameObject healBullet;
    public GameObject targetlessBullet;
    public GameObject damageHitbox;
    public GameObject Icon;

    public runicData targetData;

    //runic levels.
    public int level = 0;
    /// <summary>
    /// baseXP records the threshold passed at the last level-up, requiredXP is the next threshold,
    /// and xpJump is the gap to the one after it, which grows by xpJumpScaler each level:
    /// thresholds run 10, 20, 31, 43.1.
    /// </summary>
    public float currentXP = 0;
    public float baseXP = 0;
    public float requiredXP = 10;
    private float xpJump = 10;
    float xpJumpScaler = 1.1f;
    private float statsPercentagePerLevel = 1.0f;
    

    //healer specials
    public bool isHealer = false;
    /// <summary>
    /// Only selectTarget on a healer writes this; non-healers leave it null.
    /// </summary>
    public GameObject healTarget = null;

    public abstractEquipment equipped1 = null;
    public GameObject equipment;


    

    /// <summary>
    /// Order matters: the atlas must be found before setRunicByID reads it, base values must be
    /// loaded before resetStarsByStar scales them, and the health and mana bar components are
    /// cached before their first update.
    /// </summary>
    void Start()
    {
        resurrectTimer.gameObject.SetActive(false);
        atlas = GameObject.Find("atlasManager").GetComponent<runicsAtlas>();
        setRunicByID();
        base.Start();
        gm = GameObject.Find("gameManager");
        gamemanager = (gameManager)gm.GetComponent(typeof(gameManager));
        Icon = Resources.Load("UIResources/icon") as GameObject;
        resetRange();
        maintainedHealthBar = healthBar.GetComponent<healthBarManager>();
        updateHealthBar();
        maintainedManaBar = ManaBar.GetComponent<healthBarManager>();
        updateManaBar();
        // Shows a floating star-up text above units that start above one star, parented to
        // correctScaleHolder.
        if (star > 1)
        {
            damageText.GetComponent<animatedText>().setStarupDisplay(star);
            var temp = Instantiate(damageText, this.transform.position + new Vector3(0, 1.5f, -0.01f - 0.04f), Quaternion.identity, correctScaleHolder.transform);
            temp.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            temp.GetComponent<animatedText>().movingUp(2.0f);
        }
        // resetStarsByStar multiplies base values in place, so it runs once here after loading;
        // every further call would compound the star scaling again.
        resetStarsByStar();
        currentHealth = health;
        // resetMana only sets the maximum; currentMana is zeroed on the next line so every unit
        // starts with an empty bar.
        resetMana();
        currentMana = 0;
        isHealer = isPriest();
    }

    // Update is called once per frame
    void Update()
    {
        // Attack logic runs before the base class update each frame.
        attackAttempt();
        base.Update();
    }

    /// <summary>
    /// Schedules loseHealth through a coroutine; if the runic is dead when the wait ends the loss
    /// is dropped.
    /// </summary>
    public void delayLoseHealth(float health, float seconds, runic source = null, bool isPercentage = false)
    {
        StartCoroutine(loseHealthAfter(health, seconds, source));
    }

    /// <summary>
    /// Goes straight to loseHealth, so delayed losses skip calculateDamageTaken and are not reduced
    /// by armor or modifiers.
    /// </summary>
    public IEnumerator loseHealthAfter(float health, float seconds, runic source = null)
    {
        yield return new WaitForSeconds(seconds);
        if (!isdead)
        {
            loseHealth(health, source);
        }
    }


    /// <summary>
    /// Scales base attack, health and armor by starUpMult to the power star-1 and adds 0.1 attack
    /// speed per extra star; with a multiplier of 2 a 3-star unit gets 4x base stats and +0.2
    /// speed.
    /// </summary>
    public void resetStarsByStar()
    {
        this.baseAttack *= Mathf.Pow(starUpMult, star - 1);
        this.baseHealth *= Mathf.Pow(starUpMult, star - 1);
        this.baseArmor *= Mathf.Pow(starUpMult, star - 1);
        this.baseAttackSpeed += (0.1f * (star - 1));

        // Frame sprites are loaded from runicFrames by star number, capped at the 4-star frame.
        if (star <= 4)
        {
            frame.GetComponent<SpriteRenderer>().sprite = Resources.Load("runicFrames/" + star.ToString(), typeof(Sprite)) as Sprite;
        }
        else
        {
            frame.GetComponent<SpriteRenderer>().sprite = Resources.Load("runicFrames/" + 4.ToString(), typeof(Sprite)) as Sprite;
        }

        if (tier <= 5)
        {
            frame.GetComponent<SpriteRenderer>().color = qualityColors[tier - 1];
        }
        else
        {
            frame.GetComponent<SpriteRenderer>().color = qualityColors[3];
        }


        // The skill level is set before resetAllStats so that the skill's bonuses and multipliers
        // already reflect the star level.
        if (inherentSkill != null)
        {
            inherentSkill.setLevel(star);
        }


        resetAllStats();
        // After the rebuild, health is filled to the new maximum rather than kept as a ratio.
        currentHealth = health;
        resetName();
    }

    public void resetAllStats()
    {
        // Base stats come first because resetSpecialAttacks does not depend on them and the stat
        // methods read haste set inside resetBaseStats.
        resetBaseStats();
        resetSpecialAttacks();
    }

    public override void resetBaseStats()
    {

        // Haste goes first because attack, attack speed, health and armor are all multiplied by (1
        // + haste/100).
        resetHaste();
        resetAttack();
        resetAttackSpeed();
        resetMaxHealth();
        resetArmor();
        resetRange();
        resetMana();
    }
    /// <summary>
    /// Copies atlas data for runicID into this unit; with an empty ID it logs and returns, leaving
    /// the field defaults in place.
    /// </summary>
    public void setRunicByID()
    {
        if (runicID == "")
        {
            Debug.Log("error: runic ID is empty.");
            return;
        }

        runicData thisRunic = atlas.getRunicDataByID(runicID);
        // Layout used here: 0 attack, 1 armor, 2 health, 3 range (truncated to int), 4 attack
        // speed, 5 max mana (also the starting max), 6 tier.
        float[] statsInfo = thisRunic.getRunicStatsInfo();
        baseAttack = statsInfo[0];
        baseArmor = statsInfo[1];
        baseHealth = statsInfo[2];
        range = (int)statsInfo[3];
        baseAttackSpeed = statsInfo[4];
        baseMaxMana = statsInfo[5];
        maxMana = statsInfo[5];
        tier = (int)statsInfo[6];
        // The display name is set only when the text atlas has an entry; otherwise objectName
        // keeps its previous value.
        if(atlas.runicTextAtlas.ContainsKey(runicID)){
            objectName = ((description)atlas.runicTextAtlas[runicID]).name;
        }

        setImage();
        runicClass = thisRunic.runicClass;
        runicRace = thisRunic.runicRace;
        // runicKinds has exactly three slots, race entries are copied first and class entries
        // after them; CopyTo throws if race and class together exceed three.
        runicKinds = new string[] { "", "", "" };
        runicRace.CopyTo(runicKinds, 0);
        runicClass.CopyTo(runicKinds, runicRace.Length);
        inherentSkillID = thisRunic.skillName;

        // The skill prefab is looked up by skillName; when no prefab exists inherentSkill stays
        // null and every skill hook in this class is skipped.
        skill sk = Resources.Load<skill>("skillsPrefab/" + inherentSkillID);
        if (sk != null)
        {
            // The skill is instantiated as a child and given this runic as owner, with its mana
            // requirement taken from maxMana.
            inherentSkill = Instantiate<skill>(sk, transform.position, Quaternion.identity, transform);
            inherentSkill.Owner = this;
            inherentSkill.manaReq = maxMana;
            inherentSkill.skillID = inherentSkillID;
            inherentSkill.onApplyedToRunic();
        }
    }

    /// <summary>
    /// Rebuilds the display name as objectName plus one TextMeshPro star sprite tag per star, so a
    /// 3-star unit shows three stars.
    /// </summary>
    public void resetName()
    {
        string starPIcker = "<sprite=\"star\" index=0 color=\"#FFEF00\">";
        runicName = objectName +" ";
        for(int i = 0; i < star; i++)
        {
            runicName += starPIcker;
        }
    }

    /// <summary>
    /// Haste = base + player bonus for this unit's kinds + level times the player's per-level
    /// haste; for example 0 + 5 + 3*2 = 11 gives stats a 1.11 factor.
    /// </summary>
    public void resetHaste()
    {
        float newHaste = baseHaste;
        newHaste += playermanager.getHasteBonus(runicKinds);
        newHaste += this.level * playermanager.runicUpgradeHaste;
        haste = newHaste;
    }

    public override void setImage()
    {
        base.setImage();
        objectImage.GetComponent<SpriteRenderer>().sprite = Resources.Load("runicResources/" + runicID, typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// Skipped while the unit is invalid; mana is zeroed before the skill activates, so a skill
    /// that grants mana starts from empty.
    /// </summary>
    public void useSkill()
    {
        if (!getValidity())
        {
            return;
        }

        loseMana();

        if (inherentSkill != null)
        {
            inherentSkill.activate();
        }

    }

    public void updateHealthBar()
    {
        // The bar gets currentHealth/health, which exceeds 1 while overhealed.
        if (maintainedHealthBar != null)
        {
            maintainedHealthBar.setHealthBar(currentHealth / health);
        }
    }

    /// <summary>
    /// The mana bar uses the same healthBarManager component, fed the fraction currentMana /
    /// maxMana.
    /// </summary>
    public void updateManaBar()
    {
        if (maintainedHealthBar != null)
        {
            if (maxMana == -1)
            {
                maintainedManaBar.setHealthBar(0);
            }
            maintainedManaBar.setHealthBar(currentMana / maxMana);
        }

    }

    public override void selectOrUnselect()
    {
        base.selectOrUnselect();
    }

    /// <summary>
    /// Hides the range circle and tells the UI manager this runic is no longer selected.
    /// </summary>
    public override void unselect()
    {
        base.unselect();
        rangeIndicator.SetActive(false);
        uimanager.unSelectRunic(this);
    }

    /// <summary>
    /// Shows the range circle and registers the selection with the UI manager.
    /// </summary>
    public override void select()
    {
        base.select();
        rangeIndicator.SetActive(true);
        uimanager.selectRunic(this);
    }

    /// <summary>
    /// Dropping the attack target makes the unit reacquire one wherever it lands.
    /// </summary>
    public override void startDragging()
    {
        base.startDragging();
        rangeIndicator.SetActive(true);
        attackTarget = null;
    }

    /// <summary>
    /// Picks the cell to drop onto by scanning friendly grids, then spec grids, then special grids,
    /// each pass keeping the closest accepted cell; if none qualifies the unit is not handed to any
    /// grid but the drag flags are still cleared.
    /// </summary>
    public override void endDragging()
    {
        Vector3 mouseWorldPos = utils.mouse2World(theCamera, Input.mousePosition);
        // Units in the shop or library return before any grid search and keep their drag flags.
        if (inShopOrLibrary)
        {
            return;
        }

        // Starts far above any real distance so the first accepted cell always wins.
        float shortest = 100000;
        baseGrid closest = null;
        baseGrid[,] friendlyGrid = gamemanager.friendlyGrids;
        bool hasSparePopulation = this.playermanager.hasSparePopulation();
        // A forced shift to a friendly cell needs spare population and an invalid left grid; a
        // forced shift to a spec cell needs a valid left grid and a spare spec slot.
        bool shiftToFriendly = this.forceShift && !this.leftGridValidity && hasSparePopulation;
        bool shiftToSpec = this.forceShift && this.leftGridValidity && this.playermanager.hasSpareSpec();
        //friendly grid
        if (friendlyGrid != null)
        {
            for (int i = 0; i < friendlyGrid.GetLength(0); i++)
            {
                for (int j = 0; j < friendlyGrid.GetLength(1); j++)
                {
                    float distance = friendlyGrid[i, j].distanceFrom(this.transform.position);
                    // In forced-shift mode each empty cell overwrites the choice regardless of
                    // distance, so the last empty cell in scan order is chosen.
                    if ((shiftToFriendly) && friendlyGrid[i, j].placedObject == null)
                    {
                        shortest = distance;
                        closest = friendlyGrid[i, j];
                        continue;
                    }

                    // Otherwise a cell qualifies if it is empty and population allows another
                    // unit, or if the drag ends over it and either population allows it or it is
                    // already occupied.
                    if (distance < shortest && ((friendlyGrid[i, j].placedObject == null && hasSparePopulation) || (this.dragged && friendlyGrid[i, j].isOnGrid(mouseWorldPos) && (hasSparePopulation || friendlyGrid[i, j].placedObject != null))))
                    {
                        shortest = distance;
                        closest = friendlyGrid[i, j];
                    }
                }
            }
        }

        //special grid
        baseGrid[,] specGrid = gamemanager.specGrids;
        if (specGrid != null)
        {
            // Spec grids are searched unless a forced friendly shift already found a cell; empty
            // spec cells do not need spare population.
            if ((!shiftToFriendly) || closest == null)
            {
                for (int i = 0; i < specGrid.GetLength(0); i++)
                {
                    for (int j = 0; j < specGrid.GetLength(1); j++)
                    {
                        float distance = specGrid[i, j].distanceFrom(this.transform.position);
                        if ((shiftToSpec) && specGrid[i, j].placedObject == null)
                        {
                            shortest = distance;
                            closest = specGrid[i, j];
                            continue;
                        }
                        if (distance < shortest && ((specGrid[i, j].placedObject == null) || (this.dragged && specGrid[i, j].isOnGrid(mouseWorldPos))))
                        {
                            shortest = distance;
                            closest = specGrid[i, j];
                        }
                    }
                }
            }
        }

        //specialGrid
        List<baseGrid> specialGrid = gamemanager.specialGrids;
        // Special grids are skipped in forced friendly shifts, and only placeable cells under the
        // mouse qualify.
        if (specialGrid != null && !shiftToFriendly)
        {
            if ((!shiftToSpec) || closest == null)
            {
                for (int i = 0; i < specialGrid.Count; i++)
                {
                    if (specialGrid[i] == null || !specialGrid[i].canPlace)
                    {
                        continue;
                    }


                    float distance = specialGrid[i].distanceFrom(this.transform.position);
                    if (distance < shortest && specialGrid[i].isOnGrid(mouseWorldPos))
                    {
                        shortest = distance;
                        closest = specialGrid[i];
                    }
                }
            }
        }




        if (closest != null)
        {
            gamemanager.isForceDragging = false;
            gamemanager.isDraggingObject = false;
            closest.acceptObject(this);
        }
        isdragging = false;
        dragged = false;
        forceDragging = false;
        forceShift = false;
        // Resets depth to -0.2 so the dropped unit is drawn at its resting layer.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -0.2f);
        rangeIndicator.SetActive(false);
    }

    /// <summary>
    /// Attack = (base + bonus) * mult * (1 + haste/100); the bonus adds skill and equipment values
    /// then passes through the player's bonus calculation, and the multiplier chains player, grid,
    /// skill and equipment in that order.
    /// </summary>
    public void resetAttack()
    {
        float baseBonus = 0;
        if (inherentSkill != null)
        {
            baseBonus += inherentSkill.getAttackBonus();
        }

        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            baseBonus += this.equipped1.appliedSkill.getAttackBonus();
        }
        
        baseBonus = playermanager.calcAttackBonus(baseBonus, this.runicKinds);


        float mult = this.attackMult;
        mult = playermanager.calcAttackMult(mult, this.runicKinds);
        if(placedgrid != null){
            mult = placedgrid.calcAttackMult(mult);
        }
        if(inherentSkill != null){
            mult *= inherentSkill.getAttackMult();
        }

        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            mult *= this.equipped1.appliedSkill.getAttackMult();
        }

        // For example base 10, bonus 2, mult 1.5 and haste 20 give 12 * 1.5 * 1.2 = 21.6.
        this.attack = (baseAttack + baseBonus) * mult * (1 + this.haste / 100.0f);
    }

    /// <summary>
    /// Same pipeline as resetAttack; the result sets the attack cooldown, so a speed of 2 allows
    /// one attack every 0.5 seconds.
    /// </summary>
    public void resetAttackSpeed()
    {
        float baseBonus = 0;
        if (inherentSkill != null)
        {
            baseBonus += inherentSkill.getAttackSpeedBonus();
        }

        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            baseBonus += this.equipped1.appliedSkill.getAttackSpeedBonus();
        }
 
        baseBonus = playermanager.calcAttackSpeedBonus(baseBonus, this.runicKinds);
        

        float mult = this.attackSpeedMult;
        mult = playermanager.calcAttackSpeedMult(mult, this.runicKinds);
        if(placedgrid != null){
            mult = placedgrid.calcAttackSpeedMult(mult);
        }
        if(inherentSkill != null){
            mult *= inherentSkill.getAttackSpeedMult();
        }

        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            mult *= this.equipped1.appliedSkill.getAttackSpeedMult();
        }
        this.attackSpeed = (baseAttackSpeed + baseBonus) * mult * (1 + this.haste / 100.0f);


    }

    /// <summary>
    /// Same pipeline as resetAttack, but current health keeps its ratio to the maximum: 50 of 100
    /// becomes 75 when the maximum rises to 150.
    /// </summary>
    public void resetMaxHealth()
    {
        float baseBonus = 0;
        // Read before health is rewritten; the ratio is what preserves the damage or overheal
        // proportion across the rebuild.
        float healthRatio = this.currentHealth / this.health;
        if (inherentSkill != null)
        {
            baseBonus += inherentSkill.getHealthBonus();
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            baseBonus += this.equipped1.appliedSkill.getHealthBonus();
        }

        baseBonus = playermanager.calcHealthBonus(baseBonus, this.runicKinds);

        float mult = this.healthMult;
        mult = playermanager.calcHealthMult(mult, this.runicKinds);
        if(placedgrid != null){
            mult = placedgrid.calcHealthMult(mult);
        }

        if(inherentSkill != null){
            mult *= inherentSkill.getHealthMult();
        }

        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            mult *= this.equipped1.appliedSkill.getHealthMult();
        }

        this.health = (baseHealth + baseBonus) * mult * (1 + this.haste / 100.0f);

        this.currentHealth = this.health * healthRatio;



    }

    /// <summary>
    /// Same pipeline as resetAttack; the result is subtracted flat from each hit in
    /// calculateDamageTaken.
    /// </summary>
    public void resetArmor()
    {
        float baseBonus = 0;
        if(inherentSkill != null){
            baseBonus += inherentSkill.getArmorBonus();
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            baseBonus += this.equipped1.appliedSkill.getArmorBonus();
        }

        baseBonus = playermanager.calcArmorBonus(baseBonus, this.runicKinds);


        

        float mult = this.armorMult;
        mult = playermanager.calcArmorMult(mult, this.runicKinds);
        if(placedgrid != null){
            mult = placedgrid.calcArmorMult(mult);
        }
        if(inherentSkill != null){
            mult *= inherentSkill.getArmorMult();
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            mult *= this.equipped1.appliedSkill.getArmorMult();
        }
        this.armor = (baseArmor + baseBonus) * mult * (1 + this.haste / 100.0f);
    }

    /// <summary>
    /// Here the grid multiplier is applied before the player multiplier, and the local range
    /// shadows the integer field, which keeps its atlas value.
    /// </summary>
    public void resetRange(){
        float baseBonus = 0;
        if(inherentSkill != null){
            baseBonus += inherentSkill.getRangeBonus();
        }

        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            baseBonus += this.equipped1.appliedSkill.getRangeBonus();
        }


        baseBonus = playermanager.calcRangeBonus(baseBonus, this.runicKinds);

        float mult = 1;
        if(placedgrid!= null){
            mult = placedgrid.calcRangeMult(mult);
        }
        mult = playermanager.calcRangeMult(mult, this.runicKinds);
        if(inherentSkill != null){
            mult *= inherentSkill.getRangeMult();
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            mult *= this.equipped1.appliedSkill.getRangeMult();
        }
        float range = (this.range + baseBonus) * mult;


        float rangeMult = 1.1f;
        // Range counts cells on each side of the unit, so the diameter is range*2+1 cells; range 3
        // gives 7, an indicator scaled to 7.7, and an actualRange of 12.25.
        float scale = range * 2 + 1;
        rangeIndicator.transform.localScale = new Vector3(rangeMult * scale, rangeMult * scale, 0.01f);
        // Every rebuild hides the indicator; select and startDragging turn it back on.
        rangeIndicator.SetActive(false);
        actualRange = scale * 1.75f;
    }

    public void resetSpecialAttacks(){
        if(inherentSkill != null){
            // The skill's array is cloned so that adding the equipment values below does not
            // change the skill's own data.
            specialAttackGrantee = (float[])inherentSkill.getAttackGranteeBonus().Clone();
        }
        else{
            specialAttackGrantee = new float[6];
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            float [] temp = this.equipped1.appliedSkill.getAttackGranteeBonus();
            // Equipment values are added slot by slot over the length of the skill's array.
            for(int i = 0; i < specialAttackGrantee.Length; i++)
            {
                specialAttackGrantee[i] += temp[i];
            }
        }

        // Clones of the base arrays are passed so the player's calculations cannot alter the base
        // values.
        specialAttackChance = playermanager.calcSpecialAttackChance((float[])baseSpecialAttackChance.Clone(), this.runicKinds);
        specialAttackFactor = playermanager.calcSpecialAttackFactor((float[])baseSpecialAttackFactor.Clone(), this.runicKinds);
    }

    /// <summary>
    /// Skips units with the -1 sentinel; otherwise the maximum is base plus player bonus, and
    /// currentMana is not touched.
    /// </summary>
    public void resetMana(){
        if(this.baseMaxMana == -1){
            return;
        }
        float baseBonus = 0;
        
        baseBonus = playermanager.calcManaBonus(baseBonus, this.runicKinds);
        
        this.maxMana = this.baseMaxMana + baseBonus;
    }

    

    /// <param name="point">the point that you want to measure distance from</param>
    public float distanceFrom(Vector3 point)
    {
        return (this.transform.position - point).magnitude;
    }

    /// <summary>
    /// Fires only when valid and off cooldown; if attackAction finds no target the new modifier
    /// ScriptableObject is destroyed and the cooldown stays expired, so it retries next frame.
    /// </summary>
    public void attackAttempt()
    {
        if (!getValidity())
        {
            return;
        }

        if (this.attacked < Time.time)
        {
            attackmodifier modifier = getAttackModifier();
            if (attackAction(this.attack, modifier))
            {
                attacked = Time.time + 1 / this.attackSpeed;
            }
            else
            {
                Destroy(modifier);
            }
        }
    }

    /// <summary>
    /// Builds a fresh modifier with copied arrays so per-attack edits by the skill and then the
    /// equipment do not touch this unit's arrays.
    /// </summary>
    public attackmodifier getAttackModifier()
    {
        attackmodifier n = ScriptableObject.CreateInstance<attackmodifier>();
        n.specialAttackChance = (float[])this.specialAttackChance.Clone();
        n.specialAttackFactor = (float[])this.specialAttackFactor.Clone();
        n.specialAttackGrantee = (float[])this.specialAttackGrantee.Clone();
        if (inherentSkill != null){
            n = inherentSkill.editModifier(n);
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            n = this.equipped1.appliedSkill.editModifier(n);
        }

        return n;
    }

    /// <summary>
    /// Shortcut for a plain attack with no modifier.
    /// </summary>
    public bool attackAction(float damage)
    {
        return attackAction(damage, null);
    }


    /// <summary>
    /// Writes the settings onto the bullet prefab itself and then instantiates a copy, which Unity
    /// clones with those values; the prefab, not the spawned instance, is returned.
    /// </summary>
    public GameObject generateBullet(float damage, attackmodifier modifier, GameObject tar = null, bool ignoreOthers = false, bulletEffect effect = null)
    {
        if (effect == null)
        {
            effect = inherentSkill.getBulletEffect();
        }
        // Damage passes through calculateDamageDealt here, so callers pass raw damage.
        float actualDamage = calculateDamageDealt(damage);


        this.bullet.GetComponent<bullet>().setAttackModifier(modifier);
        this.bullet.GetComponent<bullet>().damage = actualDamage;
        this.bullet.GetComponent<bullet>().source = this;
        this.bullet.GetComponent<bullet>().setBulletEffect(effect);
        this.bullet.GetComponent<bullet>().target = tar;
        this.bullet.GetComponent<bullet>().ignoreOthers = ignoreOthers;
        Instantiate(this.bullet, this.transform.position, Quaternion.identity);

        return this.bullet;
    }


    /// <summary>
    /// Asks the game manager for up to quantity enemies within shotRange, passing the current
    /// target along, and fires one bullet at each.
    /// </summary>
    public void doMultiAttack(float damage, attackmodifier modifier, int quantity, float shotRange=999f,  bool isSkill = false, bool ignoreOthers = false, bulletEffect effect = null)
    {
        Enemy initialTarget = null;
        if(attackTarget != null)
        {
            initialTarget = attackTarget.GetComponent<Enemy>();
        }

        List<Enemy> targetList = gamemanager.pickRandomEnemies(quantity, this.transform.position, shotRange, initialTarget, true);

        foreach(Enemy e in targetList)
        {
            generateBullet(damage, modifier, e.gameObject, ignoreOthers, effect);
        }
    }

    /// <summary>
    /// Returns false when nothing can be targeted, which tells attackAttempt not to start the
    /// cooldown.
    /// </summary>
    public bool attackAction(float damage, attackmodifier modifier, GameObject tar = null, bool getMana = true, bool ignoreOthers = false, bool isSkill = false, bulletEffect effect = null, int extraMultiShot = 0)
    {
        // A target that moved out of actualRange is dropped before any shot.
        if(this.attackTarget != null){
            if(distanceFrom(attackTarget.transform.position) > this.actualRange)
            {
                this.attackTarget = null;
            }
        }

        if (!isHealer){
            // Without a target a non-healer only searches and returns false, so the first shot at
            // a newly found enemy comes on the next frame.
            if(attackTarget == null && tar == null){
                selectTarget();
                return false;
            }
            if (effect == null)
            {
                effect = inherentSkill != null ? inherentSkill.getBulletEffect() : new bulletEffect(Color.white);
            }

            if(tar == null)
            {
                tar = attackTarget;
            }

            generateBullet(damage, modifier, tar, ignoreOthers, effect);
        }
        else
        {
            // Healers search every attack; selectTarget leaves attackTarget as it was when a heal
            // target is found.
            selectTarget();
            if(attackTarget == null && healTarget == null && tar == null)
            {
                return false;
            }
            if (effect == null)
            {
                effect = inherentSkill != null ? inherentSkill.getBulletEffect() : new bulletEffect(Color.white);
            }
            if (tar == null)
            {
                tar = healTarget;
            }
            // If a healer still has an enemy target it shoots that enemy with a damage bullet and
            // the tar argument is not used; only without one does it send a heal bullet.
            if (attackTarget != null)
            {
                generateBullet(damage, modifier, attackTarget, ignoreOthers, effect);
            }
            else
            {
                float actualDamage = calculateDamageDealt(damage);
                this.healBullet.GetComponent<healBullet>().setAttackModifier(modifier);
                this.healBullet.GetComponent<healBullet>().target = tar;
                this.healBullet.GetComponent<healBullet>().damage = actualDamage;
                this.healBullet.GetComponent<healBullet>().source = this;
                this.healBullet.GetComponent<healBullet>().ignoreOthers = ignoreOthers;
                this.healBullet.GetComponent<healBullet>().setBulletEffect(effect);
                Instantiate(this.healBullet, this.transform.position, Quaternion.identity);
            }

        }

        // Extra bullets fire on normal attacks when slot 3 of the grantee array is above zero, or
        // on skill attacks given extraMultiShot, with the larger of the two as the count.
        if ((specialAttackGrantee[3] > 0 && !isSkill) || (extraMultiShot>0 && isSkill))
        {
            // This damage has already gone through calculateDamageDealt, and generateBullet
            // applies it once more to each extra bullet.
            float actualDamage = calculateDamageDealt(damage);

            doMultiAttack(actualDamage, modifier, Mathf.Max((int)specialAttackGrantee[3], extraMultiShot), this.actualRange, isSkill, ignoreOthers, effect);
        }

        if (getMana)
        {
            // Each successful attack adds one mana unless the caller turns it off.
            regenMana(1);
        }

        // Every kind on the unit gets onAttackDealt; entries with no registered kind are skipped
        // by the null check.
        foreach (string k in this.runicKinds)
        {
            abstractKind kind = (abstractKind)playermanager.kindsList[k];
            if (kind != null)
            {
                kind.onAttackDealt(this);
            }
        }

        return true;
    }

    /// <summary>
    /// Fires in a direction given by angle instead of at a target; the spawned bullet's scale is
    /// 0.3 times the modifier's scaleMult, and the effect defaults to the inherent skill's bullet
    /// effect.
    /// </summary>
    public bool targetlessAttack(float damage, float bulletspeed, float angle, attackmodifier modifier = null, bool canPierce = false, bulletEffect effect = null)
    {
        if(modifier == null){
            modifier = getAttackModifier();
        }
        if(effect == null)
        {
            effect = inherentSkill.getBulletEffect();
        }
        this.targetlessBullet.GetComponent<targetlessBullet>().speed = bulletspeed;
        float actualDamage = calculateDamageDealt(damage);
        this.targetlessBullet.GetComponent<targetlessBullet>().setAttackModifier(modifier);
        this.targetlessBullet.GetComponent<targetlessBullet>().damage = actualDamage;
        this.targetlessBullet.GetComponent<targetlessBullet>().source = this;
        this.targetlessBullet.GetComponent<targetlessBullet>().angle = angle;
        this.targetlessBullet.GetComponent<targetlessBullet>().canPierce = canPierce;
        this.targetlessBullet.GetComponent<targetlessBullet>().setBulletEffect(effect);
        GameObject instance = Instantiate(this.targetlessBullet, this.transform.position, Quaternion.identity);
        instance.transform.localScale = new Vector3(0.3f * modifier.scaleMult, 0.3f * modifier.scaleMult, instance.transform.localScale.z);
        return true;
    }

    /// <summary>
    /// Spawns a damage hitbox at this unit's position plus the prefix offset, with scale used as
    /// its range; like generateBullet it configures the prefab before instantiating it.
    /// </summary>
    public bool hitboxAttack(float damage, Vector3 prefix, float scale, attackmodifier modifier = null, bulletEffect effect = null)
    {
        if (modifier == null)
        {
            modifier = getAttackModifier();
        }
        if (effect == null)
        {
            effect = inherentSkill.getBulletEffect();
        }
        float actualDamage = calculateDamageDealt(damage);
        damageHitbox.GetComponent<damageHitBox>().setAttackModifier(modifier);
        damageHitbox.GetComponent<damageHitBox>().damage = actualDamage;
        damageHitbox.GetComponent<damageHitBox>().source = this;
        damageHitbox.GetComponent<damageHitBox>().range = scale;
        damageHitbox.GetComponent<damageHitBox>().bulleteffect = effect;
        Instantiate(damageHitbox, this.transform.position + prefix, Quaternion.identity);
        
        return true;
    }

    /// <summary>
    /// Applies outgoing damage modifiers in order: inherent skill, equipment skill, then each power
    /// in list order.
    /// </summary>
    public float calculateDamageDealt(float damage)
    {
        
        if (inherentSkill != null)
        {
            damage = inherentSkill.calculateDamageDealt(damage);
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            damage = this.equipped1.appliedSkill.calculateDamageDealt(damage);
        }
        
        foreach (power p in powers)
        {
            damage = p.calculateDamageDealt(damage);
            
        }
        
        return damage;
    }

    /// <summary>
    /// Applies incoming modifiers in order: player, each power, inherent skill, equipment skill,
    /// each kind, and finally subtracts armor flat.
    /// </summary>
    public float calculateDamageTaken(float damage)
    {
        float actualDamage = damage;
        
        actualDamage = playermanager.calculateDamageRunicsTaken(actualDamage);

        foreach (power p in powers)
        {
            actualDamage = p.calculateDamageTaken(actualDamage);
        }
        
        if(inherentSkill != null){
            actualDamage = inherentSkill.calculateDamageTaken(actualDamage);
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            actualDamage = this.equipped1.appliedSkill.calculateDamageTaken(actualDamage);
        }

        foreach (string k in this.runicKinds)
        {
            abstractKind kind = (abstractKind)playermanager.kindsList[k];
            if (kind != null)
            {
                actualDamage = kind.calculateDamageTaken(actualDamage);
            }
        }
        // The result can be negative; takeDamage clamps it to zero, so 20 against armor 5 deals 15
        // and 3 against armor 5 deals 0.
        actualDamage -= armor;
        
        return actualDamage;
        
    }

    /// <summary>
    /// Healing is passed through unchanged.
    /// </summary>
    public float calculateHealingTaken(float amount)
    {
        return amount;
    }

    /// <summary>
    /// Ignored while dead; negative results from armor become zero before loseHealth.
    /// </summary>
    public void takeDamage(float amount)
    {
        if (isdead)
        {
            return;
        }
        amount = calculateDamageTaken(amount);
        loseHealth(Mathf.Max(amount, 0), null);
    }

    /// <summary>
    /// Has no dead check of its own; onDamageTaken runs first, so XP and kind hooks see the amount
    /// before health changes.
    /// </summary>
    public void loseHealth(float health, runic source = null)
    {
        onDamageTaken(health);
        this.currentHealth -= health;
        // At zero or below health is clamped to 0 and death starts; the bar is only refreshed on
        // the surviving path.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            death();
        }
        else
        {
            updateHealthBar();
        }

    }

    /// <summary>
    /// The skill and equipment hooks receive the raw amount, even when the unit is already at the
    /// cap.
    /// </summary>
    public void heal(float amount)
    {
        if (isdead)
        {
            return;
        }

        if (this.inherentSkill != null)
        {

            inherentSkill.onHealed(amount);
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            this.equipped1.appliedSkill.onHealed(amount);
        }

        // Healing may exceed maximum health up to health * overHealMax; with health 100 and a
        // factor of 1.5 the cap is 150, so 140 healed by 20 ends at 150.
        float overHealCap = this.health * playermanager.overHealMax;
        if (this.currentHealth == overHealCap)
        {
            return;
        }

        amount = calculateHealingTaken(amount);
        
        
        // The outer Max keeps a heal from lowering current health when it is already above the
        // cap.
        this.currentHealth = Mathf.Max(Mathf.Min(this.currentHealth + amount, overHealCap), this.currentHealth);
        updateHealthBar();
    }

    public bool isFullHealth()
    {
        float overHealCap = this.health * playermanager.overHealMax;
        // Within 1 of the overheal cap counts as full, so a healer skips a unit at 149.5 of a 150
        // cap.
        return this.currentHealth >= overHealCap- 1;
    }

    /// <summary>
    /// Clears mana and starts the resurrection countdown; isdead makes getValidity fail, which
    /// stops attacks and skill use meanwhile.
    /// </summary>
    public void death()
    {
        isdead = true;
        currentMana = 0;
        updateManaBar();
        StartCoroutine(resurrect());
    }

    /// <summary>
    /// Hides the unit image and shows a whole-second countdown from resurrectTime, then restores
    /// full health; mana stays at zero.
    /// </summary>
    public IEnumerator resurrect()
    {
        resurrectTimer.gameObject.SetActive(true);
        objectImage.gameObject.SetActive(false);
        float waitTime = resurrectTime;
        resurrectTimer.text = ((int)waitTime).ToString();

        while (waitTime > 0)
        {
            yield return new WaitForSeconds(1);
            waitTime -= 1;
            resurrectTimer.text = ((int)waitTime).ToString();
        }
        
        isdead = false;
        currentHealth = health;
        updateHealthBar();
        resurrectTimer.gameObject.SetActive(false);
        objectImage.gameObject.SetActive(true);

    }



    /// <summary>
    /// A unit acts only when alive, not being dragged, not in the shop or library, and placed on a
    /// grid cell marked valid.
    /// </summary>
    public bool getValidity()
    {
        if (this.isdead || this.isdragging || this.inShopOrLibrary || this.placedgrid == null || !this.placedgrid.isValidGrid)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Healers first pick the nearest damaged, valid owned runic other than themselves; if none
    /// exists, or for non-healers, the nearest enemy becomes the attack target.
    /// </summary>
    public void selectTarget()
    {
        if (isHealer)
        {
            
            ArrayList allRunics = this.gamemanager.playermanager.ownedRunics;
            // Searches start at actualRange with a strict less-than test, so candidates exactly at
            // the edge are excluded and ties keep the earlier list entry.
            float shortestLocalDis = this.actualRange;
            runic r = null;
            for (int i = 0; i < allRunics.Count; i++)
            {
                runic temp = (runic)allRunics[i];
                if (temp.isFullHealth() || temp.Equals(this) )
                {
                    continue;
                }
                if (!temp.getValidity())
                {
                    continue;
                }
                float dis = distanceFrom(temp.transform.position);
                if (dis < shortestLocalDis)
                {
                    shortestLocalDis = dis;
                    r = temp;
                }
            }
            if (r != null)
            {
                this.healTarget = r.gameObject;
            }
            else{
                this.healTarget = null;
            }
            
        }

        if (!isHealer || this.healTarget == null)
        {
            
            ArrayList enemies = this.gamemanager.enemiesList;
            float shortestEnmDis = this.actualRange;
            Enemy tar = null;
            for (int i = 0; i < enemies.Count; i++)
            {
                float dis = distanceFrom(((Enemy)enemies[i]).transform.position);
                if (dis < shortestEnmDis)
                {
                    shortestEnmDis = dis;
                    tar = (Enemy)enemies[i];
                }
            }
            if (tar != null)
            {
                attackTarget = tar.gameObject;
            }
            else
            {
                attackTarget = null;
            }
        }
    }
    /// <summary>
    /// Wave-end hooks run only for valid units, and powers are notified only in that case too.
    /// </summary>
    public void endOfWave()
    {
        if (getValidity())
        {
            if(inherentSkill != null)
            {
                inherentSkill.triggerEndOfWave();
            }
            if (this.equipped1 != null && this.equipped1.appliedSkill != null)
            {
                this.equipped1.appliedSkill.triggerEndOfWave();
            }
            foreach (power p in powers)
            {
                p.endOfWave();
            }
        }
        
    }

    /// <summary>
    /// Mana regenerates before the validity check because regenMana applies its own dead check;
    /// powers tick even for invalid units, and expired powers are removed last.
    /// </summary>
    public void endOfSecond(){
        regenMana(1);
        if(getValidity())
        {
            if(inherentSkill != null)
            {
                inherentSkill.triggerEndOfSec();
            }
            if (this.equipped1 != null && this.equipped1.appliedSkill != null)
            {
                this.equipped1.appliedSkill.triggerEndOfSec();
            }
        }
        foreach (power p in powers)
        {
            p.triggerEndOfSecond();
        }
        removeExpiredPowers();
    }

    /// <summary>
    /// Forwards spawn events to the inherent and equipment skills without checking validity.
    /// </summary>
    public void onEnemySpawn(Enemy e)
    {
        if(inherentSkill != null)
        {
            inherentSkill.onEnemySpawn(e);
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            this.equipped1.appliedSkill.onEnemySpawn(e);
        }
    }

    /// <summary>
    /// True only if every power allows it; with no powers it is true.
    /// </summary>
    public bool getAvalibility()
    {
        bool ret = true;
        foreach (power p in powers)
        {
            ret = ret && p.getAvalibility();
        }
        return ret;
    }

    /// <summary>
    /// While the skill is enchanting, mana goes into furtherEnchant instead of the bar; units with
    /// no skill or the -1 sentinel gain nothing.
    /// </summary>
    public void regenMana(float amount)
    {
        
        if(inherentSkill != null && !isdead && this.maxMana != -1)
        {
            if (inherentSkill.isEnchanting)
            {
                inherentSkill.furtherEnchant(amount);
            }
            else
            {
                this.currentMana += amount;
                // The skill fires only once mana exceeds the maximum: with maxMana 5, five gains
                // reach 5 and the sixth clamps and triggers useSkill, which empties the bar.
                if (currentMana > maxMana)
                {
                    currentMana = maxMana;
                    useSkill();
                }
                updateManaBar();

            }
        }
        // Equipment receives the same amount regardless of the unit's skill, mana sentinel or
        // death.
        if (this.equipped1 != null)
        {
            this.equipped1.regenMana(amount);
        }
        
    }

    public void loseMana()
    {
        currentMana = 0;
        updateManaBar();
    }

    /// <summary>
    /// Units match when both runicID and star are equal.
    /// </summary>
    public bool isEquivalent(runic r)
    {
        if (star == r.star && runicID == r.runicID)
        {
            return true;
        }

        return false;
    }

    public bool isEquivalent(string _runicID, int _star)
    {
        if (star == _star && runicID == _runicID)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A non-multiple power merges into every owned power with the same ID and the incoming object
    /// is not kept; a multiple power, or one with no match, is added and given this unit as owner.
    /// </summary>
    public void applyPower(power p)
    {
        bool getResult = false;

        if(p.stacktype != StackType.multiple)
        {
            foreach (power owned in this.powers)
            {
                if (owned.id == p.id)
                {
                    //DO NOT CONSTRUCT OR INITIATE the power object!! There is bound to be an error
                    getResult = true;
                    owned.stackPower(p);                    
                }
            }
        }
        
        if ( !getResult || p.stacktype == StackType.multiple)
        {
            this.powers.Add(p);
            p.owner = this;
        }
    }

    /// <summary>
    /// Returns the live list, so callers' changes affect this unit directly.
    /// </summary>
    public ArrayList getPower()
    {
        return this.powers;
    }

    public bool hasPower(string pid)
    {
        foreach (power owned in this.powers)
        {
            if (owned.id == pid)
            {
                return true;
            }
        }
        return false;
    }

    public power findPowerByStr(string pid)
    {
        foreach (power owned in this.powers)
        {
            if (owned.id == pid)
            {
                return owned;
            }
        }
        return null;
    }

    /// <summary>
    /// Queues every power with the given ID; they stay active until the next removeExpiredPowers.
    /// </summary>
    public void removePowerByStr(string pid)
    {
        foreach(power owned in this.powers)
        {
            if (owned.id == pid)
            {
                // Queuing avoids changing the list inside this foreach, which would make the
                // ArrayList enumerator throw.
                this.addPowerToRemove(owned);
            }
        }
    }

    public void addPowerToRemove(power p)
    {
        this.powersToRemove.Add(p);
    }

    /// <summary>
    /// Each queued power is taken off the list and destroyed as a Unity object, then the queue is
    /// cleared.
    /// </summary>
    public void removeExpiredPowers()
    {
        foreach (power toRemove in this.powersToRemove)
        {
            this.powers.Remove(toRemove);
            Destroy(toRemove);
        }
        this.powersToRemove.Clear();
    }

    /// <summary>
    /// Sets the text on the damageText prefab, instantiates it 3 units above this unit as a child,
    /// and keeps the latest instance in maintainedText.
    /// </summary>
    public void generateAnimatedText(string prefix, string content, string postfix, Color color, float stayTime)
    {

        damageText.GetComponent<animatedText>().setDisplayValue(prefix, content, postfix, color);

        maintainedText = Instantiate(damageText, this.transform.position + new Vector3(0, 3, 0), Quaternion.identity, this.transform);
        maintainedText.transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
        maintainedText.GetComponent<animatedText>().movingUp(stayTime);
    }

    /// <summary>
    /// Notifies the skills and every kind of a kill, then grants 1 XP.
    /// </summary>
    public void onTakeDown(bool isBoss)
    {
        if (inherentSkill != null)
        {
            inherentSkill.onTakeDown();
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            this.equipped1.appliedSkill.onTakeDown();
        }

        foreach (string k in this.runicKinds)
        {
            abstractKind kind = (abstractKind)playermanager.kindsList[k];
            if (kind != null)
            {
                kind.onTakeDown(isBoss);
            }
        }

        this.gainXP(1);
    }

    /// <summary>
    /// XP per hit is 0.1 + 0.1*log10(amount), with amounts below 1 treated as 1: 100 damage gives
    /// 0.3 and tiny hits give 0.1.
    /// </summary>
    public void onDamageDealt(float amount)
    {
        gainXP(0.1f + 0.1f * Mathf.Log10(Mathf.Max(amount, 1)));
        playermanager.OnDamageDealt(amount);
        foreach (string k in this.runicKinds)
        {
            abstractKind kind = (abstractKind)playermanager.kindsList[k];
            if (kind != null)
            {
                kind.onDamageDealt(amount, this);
            }
        }
    }

    public void onDamageTaken(float amount)
    {
        // Same XP formula as dealing damage, so taking 1000 damage gives 0.4.
        gainXP(0.1f + 0.1f*Mathf.Log10(Mathf.Max(amount,1)));
        foreach (string k in this.runicKinds)
        {
            abstractKind kind = (abstractKind)playermanager.kindsList[k];
            if (kind != null)
            {
                kind.onDamageTaken(amount);
            }
        }
    }

    /// <summary>
    /// Moves the thresholds forward and rebuilds base stats; level feeds haste, which scales
    /// attack, speed, health and armor.
    /// </summary>
    public void levelUp(){
        this.level++;
        this.baseXP = this.requiredXP;
        this.requiredXP += this.xpJump;
        this.xpJump *= this.xpJumpScaler;
        this.resetBaseStats();
    }

    /// <summary>
    /// Instantiates the shared icon prefab under parent and fills it from targetData.
    /// </summary>
    public GameObject getIcon(Vector3 targetPosition, Transform parent){
        GameObject buffer = Instantiate(Icon, targetPosition, Quaternion.identity, parent);
        buffer.GetComponent<iconManager>().setIconInfo(targetData);
        return buffer;
    }

    /// <summary>
    /// Decides the healer mode used in Start by an exact match on the class name.
    /// </summary>
    public bool isPriest()
    {
        foreach (string cls in this.runicClass)
        {
            if (cls == "Priest")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks kinds up in the atlas kindsAtlas, not in the player's kindsList used elsewhere in this
    /// class.
    /// </summary>
    public List<abstractKind> getRunicClass()
    {
        List<abstractKind> ret = new List<abstractKind>();
        foreach(string cls in this.runicClass)
        {
            abstractKind buffer = (abstractKind)this.atlas.kindsAtlas[cls];
            ret.Add(buffer);
        }

        return ret;
    }

    public List<abstractKind> getRunicRace()
    {
        List<abstractKind> ret = new List<abstractKind>();
        foreach (string cls in this.runicRace)
        {
            abstractKind buffer = (abstractKind)this.atlas.kindsAtlas[cls];
            ret.Add(buffer);
        }

        return ret;
    }

    public bool hasKind(abstractKind k)
    {
        return hasKind(k.kindID);
    }

    /// <summary>
    /// Searches class entries and then race entries for an exact ID match.
    /// </summary>
    public bool hasKind(string kindID)
    {
        bool ret = false;
        foreach (string cls in this.runicClass)
        {
            if (cls.Equals(kindID))
            {
                return true;
            }
        }

        foreach(string cls in this.runicRace)
        {
            if (cls.Equals(kindID))
            {
                return true;
            }
        }

        return ret;
    }

    /// <summary>
    /// Only the Elemental kind contributes a skill boost, and only when the unit has that kind and
    /// the player has it registered.
    /// </summary>
    public float getSkillBoost()
    {
        float ret = 0;
        if (this.hasKind("Elemental"))
        {
            abstractKind kind = (abstractKind)playermanager.kindsList["Elemental"];
            if (kind != null)
            {
                ret += kind.getSkillBoostAmount();
            }
        }

        return ret;
    }

    /// <summary>
    /// The player scales the amount first; the loop allows several level-ups from one large gain
    /// and stops after 65536 iterations.
    /// </summary>
    public void gainXP(float amount){
        amount = playermanager.calcRunicXPGained(amount);
        
        this.currentXP += amount;
        int counter = 0;
        while(this.currentXP >= this.requiredXP){
            levelUp();
            counter++;
            if(counter >= 65536)
            {
                break;
            }
            
        }
    }

    /// <summary>
    /// Returns level and thresholds to their starting values; stats stay as they are until the next
    /// resetBaseStats call.
    /// </summary>
    public void resetXPLevel(){
        this.level = 0;
        this.currentXP = 0;
        this.xpJump = 10;
        this.requiredXP = 10;
    }

    /// <summary>
    /// Unequips any item, frees the grid cell, drops the unit from the player's owned list and
    /// destroys its GameObject.
    /// </summary>
    public void removeRunic()
    {
        if (this.equipped1 != null)
        {
            this.equipped1.unEquipped();
        }
        placedgrid.loseObject(this);
        playermanager.ownedRunics.Remove(this);
        Destroy(this.gameObject);
    }

    public override void remove()
    {
        this.removeRunic();
    }

    /// <summary>
    /// Gains the other unit's currentXP times ratio, so 30 XP at 0.5 gives 15, then either destroys
    /// the donor or resets its XP.
    /// </summary>
    public void absorbXP(runic another, float ratio=1.0f,bool destruct=false){
        float xp = another.currentXP;
        xp *= ratio;
        this.gainXP(xp);
        if(destruct){
            another.removeRunic();
        }
        else{
            another.resetXPLevel();
        }
        
    }

    /// <summary>
    /// Acquisition only proceeds if the player manager accepts this unit.
    /// </summary>
    public override void acquiredByPlayer()
    {
        if(playermanager.checkCanAcquire(this))
        {
            playermanager.acquireRunic(this);
        }
    }

    /// <summary>
    /// Magnitude carries the sign: equip passes -1 to take effects off and 1 to put them back.
    /// </summary>
    public override void applyGridAffects(int magnitude)
    {
        if (inherentSkill != null)
        {
            inherentSkill.applyGridEffects(magnitude);
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            this.equipped1.appliedSkill.applyGridEffects(magnitude);
        }
        
    }

    /// <summary>
    /// Grid effects are taken off before the change and reapplied after, so the new equipment skill
    /// is included and each effect counts once.
    /// </summary>
    public bool equip(abstractEquipment equipment)
    {
        applyGridAffects(-1);

        bool ret = false;
        // With an item already equipped, the result depends on whether it can stack the new one,
        // and equipped1 keeps the existing item.
        if (this.equipped1 != null)
        {
            ret = this.equipped1.canStack(equipment);
        }
        else
        {
            this.equipped1 = equipment;
            equipment.equipToRunic(this);
            ret = true;
        }

        // Stats are rebuilt before the equipment skill's onApplyedToRunic runs, including after a
        // stack.
        if (ret)
        {
            this.resetAllStats();
            if(this.equipped1.appliedSkill != null)
            {
                this.equipped1.appliedSkill.onApplyedToRunic();
            }
        }

        applyGridAffects(1);
        return ret;
    }

    public equipmentData getCorrespondingEquipmentData()
    {
        // Max mana is truncated to int, so the -1 sentinel passes through as -1.
        return new equipmentData(this.runicID, this.inherentSkillID, true, this.star, (int)this.baseMaxMana);
    }

    /// <summary>
    /// Spawns the equipment prefab carrying this unit's data; in simulation mode the unit is kept,
    /// otherwise it is removed.
    /// </summary>
    public GameObject sacrificeToEquipment(Vector3 position, bool isSimulation = false)
    {
        GameObject newEquipment = Instantiate(this.equipment, position, Quaternion.identity);
        newEquipment.GetComponent<abstractEquipment>().ed = this.getCorrespondingEquipmentData();

        if (!isSimulation)
        {
            this.removeRunic();
        }
        return newEquipment;
    }

    public float getMaxHealth()
    {
        return this.health;
    }

    /// <summary>
    /// Sorts by ascending tier, then by runicID string comparison within a tier.
    /// </summary>
    public int CompareTo(runic other)
    {
        if(this.tier != other.tier)
        {
            return this.tier.CompareTo(other.tier);
        }
        return this.runicID.CompareTo(other.runicID);
    }

    /// <summary>
    /// True only if every power, the inherent skill and the equipment skill all allow access.
    /// </summary>
    public bool getAccessability(){
        bool ret = true;
        foreach (power p in powers)
        {
            ret &= p.getAccessability();
        }
        if(this.inherentSkill != null){
            ret &= inherentSkill.getAccessability();
        }
        if (this.equipped1 != null && this.equipped1.appliedSkill != null)
        {
            ret &= this.equipped1.appliedSkill.getAccessability();
        }
        return ret;
    }
}
