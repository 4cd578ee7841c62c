/*
 * Keeps the player's state for a battle scene: cash, souls, five mine counts and rune energy. It
 * also tracks level, XP, population, shop refresh cost, spoils, the runics the player owns and the
 * kind synergies those runics form. Start schedules loadPlayerDataAfterDelay, which loads the JSON
 * save, derives values from the tech tree in reInitializePlayer and places equipped runes once per
 * game manager. onGameStart and onGameEnd reset per-run values, and endOfWave pays rewards and
 * saves. updateKindsList rebuilds kindsList, which the calc*Bonus and calc*Mult methods combine
 * with tech tree arrays, workshop upgrades and rune page buffs. Most value changes go through a
 * setter that also pushes the new value to uiManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/** 玩家数据
*/

public class playerManager : MonoBehaviour
{
    /// <summary>
    /// In-run currency. onGameStart and onGameEnd reset it to startingCash after the tech tree
    /// adjusts it.
    /// </summary>
    public float cash = 20;
    public float soul;
    /// <summary>
    /// Base value that calculateStartingCash passes through the tech tree before it becomes cash.
    /// </summary>
    private float startingCash = 20;
    /// <summary>
    /// One count per mine type, indexed 0 to 4. getMines and canAffordMine reject other indexes,
    /// and loadPlyaerData replaces the whole array with the saved one.
    /// </summary>
    public float[] mines = new float[5];
    /// <summary>
    /// Static, so it is shared by every instance. It is read from the save, then overwritten from
    /// the tech tree in reInitializePlayer.
    /// </summary>
    public static int miningAbility = 0;

    public GameObject gamemanager;
    public inGameWorkShop ingameworkshop;

    private uiManager ui;
    public gameManager gm;

    public runic[] startRunics;

    public float wsBonusAttack;
    public float wsBonusAttackSpeed;
    /// <summary>
    /// Set to true by either findEquivalents overload when two copies merge. acquireRunic(string)
    /// reads it once to pick the new runic's star, then clears it.
    /// </summary>
    public bool starupAcquired = false;

    public runicsAtlas theAtlas;


    /// <summary>
    /// Holds runic components. checkCanAcquire caps its count at the total number of spec and
    /// friendly grid cells.
    /// </summary>
    public System.Collections.ArrayList ownedRunics = new System.Collections.ArrayList();
    public System.Collections.ArrayList onStageRunics = new System.Collections.ArrayList();
    public KnapsackPanel knapsackpanel;

    public runicsAtlas atlas;

    public techtreeManager ownedTechTree;
    

    

    
    /// <summary>
    /// The six-entry stat arrays use the same index order as the calc methods: 0 attack, 1 armor, 2
    /// health, 3 range, 4 attack speed, 5 mana. onGameStart gives the tech tree clones of the base
    /// arrays, so tech tree effects never stack across games.
    /// </summary>
    private float[] baseBonusStatsFromTechtree = new float[6];
    private float[] baseStatsMultFromTechtree = new float[6] { 1f, 1f, 1f, 1f, 1f, 1f };
    /// <summary>
    /// Tech tree additive and multiplicative results for the current game. They are filled in
    /// onGameStart and read by every calc*Bonus and calc*Mult method.
    /// </summary>
    private float[] bonusStatsFromTechtree = new float[6];
    private float[] statsMultFromTechtree = new float[6] { 1f, 1f, 1f, 1f, 1f, 1f };

 
    /// <summary>
    /// calculateGlobalEffect copies this base into globalStatsFromKind before folding each active
    /// kind into the copy.
    /// </summary>
    public float[] baseGlobalStatsFromKind = new float[6];
    public float[] globalStatsFromKind = new float[6];

    /// <summary>
    /// Maps kindID to a private copy of an abstractKind, with counts taken from the runics on
    /// friendly grids. updateKindsList replaces it each time it runs.
    /// </summary>
    public System.Collections.Hashtable kindsList = new System.Collections.Hashtable();

    public runePage ownedRunePage;

    /*
        固定属性
    */
    public float overHealMax = 1;
    /// <summary>
    /// Affordability checks refuse any cost at or above this limit. reInitializePlayer recomputes
    /// it from baseReadAbility through the tech tree.
    /// </summary>
    public float readLimit = 10000;
    public float baseReadAbility = 10000;

    /** 玩家数值 */
    public float score;
    public float gameStartTime;
    public float totalDamage;
    /// <summary>
    /// Highest average damage per second seen this run. It is static and reset to 0 at game start
    /// and end.
    /// </summary>
    public static float maxDPS;

    /// <summary>
    /// Static. reInitializePlayer recomputes it from 10 through the tech tree.
    /// </summary>
    public static int runeLevelBase = 10;

    /// <summary>
    /// addAllPotentialAbilities adds to this list in Start, so it must already exist by then.
    /// </summary>
    public List<abstractAbility> ownedAbilities;
    public List<string> potentialAbilities;

    public float elementVitality;

    /** 玩家的XP和等级相关 */ 
    public int playerLevel = 1;
    public float playerXP;
    /// <summary>
    /// The 12 here and in Start applies only until setLevel replaces it with the atlas value for
    /// the current level.
    /// </summary>
    public float xpUntilUpgrade = 12;
    public int basePopulation = 3;
    /// <summary>
    /// Five draw chances. setLevel replaces the whole array with the atlas level data.
    /// </summary>
    public float[] drawChance = new float[5] { 100, 0, 0, 0, 0 };
    public int currentPopulation;
    public GameObject playerXPBar;
    /// <summary>
    /// Rises by 1 after each paid shop refresh. It is reset to 1 at game start and to 0 after a
    /// boss kill.
    /// </summary>
    public int refreshCost = 1;

    public int numSpoils;

    /** 一局内挖矿统计 */
    public float soulsAquired = 0;
    /// <summary>
    /// Per-run tallies. Only gains flagged as in-battle are counted, so spoil contents are left
    /// out.
    /// </summary>
    public float[] minesAquired = new float[5];

    /** 符文相关 */
    public bool unlockedRunes = false;
    public GameObject rune;
    public List<runeData> ownedRunes = new List<runeData>();
    public float runeEnergy;
    public float timeFlask;
    public float enemyShards;

    public float miningEfficiency = 1;

    public float baseSpoilsDropRate = 10;
    /// <summary>
    /// Derived from baseSpoilsDropRate by the tech tree in reInitializePlayer.
    /// </summary>
    public float spoilsDropRate = 10;
    public int spoilLevel = 1;
    public float runicUpgradeHaste = 1;
    public int numOfSpecRows = 1;
    /// <summary>
    /// Rune slots beyond the base three. updateEquippedRunes unlocks 3 plus this many.
    /// </summary>
    public int extraSlotsUnlocked = 0;


    // Start is called before the first frame update
    void Start()
    {
        playerLevel = 1;
        playerXP = 0;
        xpUntilUpgrade = 12;
        atlas = GameObject.Find("atlasManager").GetComponent<runicsAtlas>();
        ui = gamemanager.GetComponent<uiManager>();
        gm = gamemanager.GetComponent<gameManager>();
        // The save is not loaded here. The rest of Start runs first, and all the work that depends
        // on saved data runs inside the coroutine after a 0.01 second wait.
        StartCoroutine(loadPlayerDataAfterDelay(0.01f));

        gameStartTime = 0;

        addAllPotentialAbilities();

        // The XP bar stays hidden until onGameStart shows it.
        playerXPBar.SetActive(false);
        setCurrentPopulation(0);


        soulsAquired = 0;
        minesAquired = new float[5];
    }
    /// <summary>
    /// Order matters. The save is loaded first so that reInitializePlayer derives its values from
    /// the loaded tech tree, and runes are placed only after extraSlotsUnlocked has been computed.
    /// </summary>
    IEnumerator loadPlayerDataAfterDelay(float time)
    {
        yield return new WaitForSeconds(time);

        loadPlyaerData();

        ownedTechTree.gameObject.SetActive(false);
        reInitializePlayer();


        // onGameStart checks the same game manager flag, so saved runes are instantiated into
        // slots only once, whichever method runs first.
        if (!gm.hasRunePageInitialized)
        {
            gm.hasRunePageInitialized = true;
            updateEquippedRunes();
        }

        gm.setDifficulty(1);
        ui.updateAllInfo(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Counts each kind once per distinct runicID among runics on friendly grids. For example, two
    /// Hunter runics and one Vanguard runic that all carry kind X give X a count of 2. It then sets
    /// each kind's level, refreshes the kind display and global stats, and syncs the owned
    /// abilities.
    /// </summary>
    public void updateKindsList()
    {
        kindsList = new Hashtable();
        foreach (baseGrid g in gm.friendlyGrids)
        {
            if(g.placedObject != null){
                runic r = g.placedObject.GetComponent<runic>();
                if (r != null)
                {
                    foreach (abstractKind ak in r.getRunicClass())
                    {
                        string id = ak.kindID;
                        if (kindsList.ContainsKey(id))
                        {
                            abstractKind akindinlist = (abstractKind)kindsList[id];
                            if (!akindinlist.uniqueRunicIDs.Contains(r.runicID))
                            {
                                akindinlist.incrementCount();
                                akindinlist.uniqueRunicIDs.Add(r.runicID);
                            }
                        }
                        else
                        {
                            // The first runic with a given kind stores a copy with a fresh ID set,
                            // so the shared kind object from getRunicClass is never counted into.
                            abstractKind makecopy = ak.makecopy();
                            makecopy.uniqueRunicIDs = new HashSet<string>();
                            makecopy.incrementCount();
                            makecopy.uniqueRunicIDs.Add(r.runicID);
                            kindsList[id] = makecopy;
                        }
                    }

                    // 同理。
                    foreach (abstractKind ak in r.getRunicRace())
                    {
                        string id = ak.kindID;
                        if (kindsList.ContainsKey(id))
                        {
                            abstractKind akindinlist = (abstractKind)kindsList[id];
                            if (!akindinlist.uniqueRunicIDs.Contains(r.runicID))
                            {
                                akindinlist.incrementCount();
                                akindinlist.uniqueRunicIDs.Add(r.runicID);
                            }
                        }
                        else
                        {
                            abstractKind makecopy = ak.makecopy();
                            makecopy.uniqueRunicIDs = new HashSet<string>();
                            makecopy.incrementCount();
                            makecopy.uniqueRunicIDs.Add(r.runicID);
                            kindsList[id] = makecopy;

                        }
                    }
                }
            }
        }

        List<abstractKind> activeKinds = new List<abstractKind>();
        Hashtable ht = new Hashtable();
        foreach (string s in kindsList.Keys)
        {
            abstractKind result = (abstractKind)kindsList[s];
            result.calculateKindLevel();
            activeKinds.Add(result);

            abstractAbility ability = result.getCorrespondingAbility();
            if (ability != null){
                // Each active kind's ability needs a distinct abilityID, because Hashtable.Add
                // throws on a repeated key.
                ht.Add(ability.abilityID, ability);
            }
        }

        ui.updateKindsDisplayer(activeKinds);
        // Runs after kind levels are computed above, because calculateGlobalEffect reads the kinds
        // as they stand.
        calculateGlobalEffect();

        refreshOwnedAbilities(ht);
    }

    /// <summary>
    /// Folds the overheal cap through every active kind, starting from 1, and folds global stats
    /// starting from a fresh copy of baseGlobalStatsFromKind. Each result depends on the order in
    /// which kindsList yields its keys only if a kind's calculation is not order-independent.
    /// </summary>
    public void calculateGlobalEffect(){
        float overHeal = 1;
        List<abstractAbility> globalAbilities = new List<abstractAbility>();
        globalStatsFromKind = (float[])baseGlobalStatsFromKind.Clone();
        foreach (string s in kindsList.Keys)
        {
            abstractKind ak = (abstractKind)kindsList[s];
            overHeal = ak.calculateOverhealAmount(overHeal);
            if (ak.getCorrespondingAbility() != null){
                globalAbilities.Add(ak.getCorrespondingAbility());
            }
            globalStatsFromKind = ak.calcGlobalStatsBonus(globalStatsFromKind);
        }

        overHealMax = overHeal;
    }

    /// <summary>
    /// Pays cash and souls through the game manager's reward multiplier, using rune buff entries 13
    /// and 14, then saves the player data.
    /// </summary>
    public void endOfWave()
    {
        getCash(gm.getRewardMultiplier(ownedRunePage.allRuneBuff.buffs[13], true));
        getSoul(gm.getRewardMultiplier(ownedRunePage.allRuneBuff.buffs[14], true), true);
        savePlayerData();
    }

    /// <summary>
    /// Does nothing outside battle. In battle it updates the max DPS display, lowers the cooldown
    /// of each non-passive ability that has a level above 0 by 1, and lets each active kind run its
    /// own per-second step.
    /// </summary>
    public void endOfSecond(){
        if (gameManager.inBattle){
            maxDPS = calculateMDPS();
            ui.updateMDPSInfo(maxDPS);

            foreach (abstractAbility aa in ownedAbilities)
            {
                if (aa.casttype != abstractAbility.castType.passive && aa.skillLevel > 0)
                {
                    aa.doCoolDown(1);
                }
            }
            foreach (abstractKind ak in kindsList.Values){
                ak.endOfSecond();
            }
        }
    }

    /// <summary>
    /// Amounts of zero or less are ignored. In battle, the score gain is amount × (type + 1) × wave
    /// before addScore applies difficulty. For example, 3 of type 2 on wave 4 scores 36 ×
    /// difficulty.
    /// </summary>
    public void getMines(int type, float amount, bool inBattle = true)
    {
        if (type < 0 || type > 4)
        {
            Debug.Log("Invalid mine type");
            return;
        }
        if (amount > 0)
        {
            mines[type] += amount;
            ui.updateMinesInfo(mines);
            if (inBattle){
                addScore(amount * (type + 1) * waveManager.waveNumber);
                minesAquired[type] += amount;
            }
        }
    }

    public void getCash(float amount)
    {
        cash += amount;
        ui.updateCashInfo(cash);
    }

    public void setCash(float amount)
    {
        cash = amount;
        ui.updateCashInfo(cash);
    }

    public void getSoul(float amount, bool inBattle = true)
    {
        soul += amount;
        if (inBattle){
            soulsAquired += amount;
        }
        ui.updateSoulInfo(soul);
    }

    /// <summary>
    /// A cost of -1 is always refused. Otherwise souls are spent only when the balance covers the
    /// cost.
    /// </summary>
    public bool useSoul(float amount)
    {
        if (amount == -1)
        {
            return false;
        }
        if (soul < amount)
        {
            return false;
        }
        soul -= amount;
        ui.updateSoulInfo(soul);
        return true;
    }

    public void getRuneEnergy(float amount)
    {
        setRuneEnergy(amount + runeEnergy);
    }

    public void setRuneEnergy(float amount)
    {
        runeEnergy = amount;
        ui.updateRuneEnergyInfo(runeEnergy);
    }

    public void loseRune(runeData rd)
    {
        ownedRunes.Remove(rd);
        reInitializePlayer();
        savePlayerData();
    }

    /// <summary>
    /// Checks the souls and every mine type before deducting anything, so a refused purchase leaves
    /// all resources unchanged. mines must have at least five entries. Unlike canAfford, this
    /// method does not compare costs with readLimit.
    /// </summary>
    public bool purchase(float soul, float[] mines)
    {
        if (this.soul < soul)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < this.mines.Length; i++)
            {
                if (this.mines[i] < mines[i])
                {
                    return false;
                }
            }
            this.soul -= soul;
            ui.updateSoulInfo(this.soul);
            for (int i = 0; i < this.mines.Length; i++)
            {
                if (this.mines[i] < mines[i])
                {
                    ui.updateMinesInfo(this.mines);
                    return false;
                }
                else{
                    this.mines[i] -= mines[i];
                }
            }
            ui.updateMinesInfo(this.mines);
            return true;
        }
    }

    /// <summary>
    /// Besides the balance, it refuses a soul cost at or above readLimit, and a mine cost only when
    /// it is strictly above readLimit. With readLimit 10000, a soul cost of 10000 fails but a mine
    /// cost of 10000 passes.
    /// </summary>
    public bool canAfford(float soul, float[] mines)
    {
        if (this.soul < soul || readLimit <= soul)
        {
            return false;
        }
        for (int i = 0; i < this.mines.Length; i++)
        {
            if (this.mines[i] < mines[i] || readLimit < mines[i])
            {
                return false;
            }
        }
        return true;
    }

    public bool canAffordSoul(float soul)
    {
        if (this.soul < soul || readLimit <= soul)
        {
            return false;
        }
        return true;
    }

    public bool canAffordRuneEnergy(float energy){
        if (this.runeEnergy < energy || readLimit <= energy)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A mine type outside the array gives false instead of throwing.
    /// </summary>
    public bool canAffordMine(float mines, int mineType)
    {
        if (mineType >= this.mines.Length || mineType < 0)
        {
            return false;
        }
        if (this.mines[mineType] < mines || readLimit <= mines)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A cost of -1 is always refused, and cash is deducted only when the balance covers the cost.
    /// </summary>
    public bool useCash(float amount)
    {
        if (amount == -1)
        {
            return false;
        }
        if (cash >= amount)
        {
            cash -= amount;
            ui.updateCashInfo(cash);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool canUseCash(float amount)
    {
        if (amount == -1)
        {
            return false;
        }
        if (cash >= amount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /*
        techtreeManager对于这个数字的作用只是在相应中者身上起一个“激活”的作用
        在具体结算时，还是用的每个techtreeManager的
    */
    public float calculateStartingCash(float basestartingCash) {
        basestartingCash = ownedTechTree.calculateStartingCash(basestartingCash);
        return basestartingCash;
    }
    /// <summary>
    /// Unlike the overload above, this one also writes the result into cash.
    /// </summary>
    public float calculateStartingCash() {
        float ret = calculateStartingCash(startingCash);
        setCash(ret);
        return ret;
    }

    /// <summary>
    /// Resets every per-run value for a new game. It recomputes tech tree stats from the base
    /// arrays, places the two starting runics, gives one random equipment item, sets level 1 from
    /// the atlas, resets population, refresh cost and spoils, and rederives tech tree values. Saved
    /// runes are equipped here only if the delayed load has not done it already.
    /// </summary>
    public void onGameStart()
    {
        ingameworkshop.onGameStart();
        setScore(0);
        setCash(calculateStartingCash(startingCash));

        // Cloning keeps the base arrays intact, so starting another game does not apply the tech
        // tree twice.
        bonusStatsFromTechtree =
                        ownedTechTree.calcBonusStats(
                        (float[])baseBonusStatsFromTechtree.Clone()
                        );
        statsMultFromTechtree =
                        ownedTechTree.calcStatsMult(
                        (float[])baseStatsMultFromTechtree.Clone()
                        );

        acquireStartingRunics();
        gameStartTime = Time.time;
        setTotalDamage(0);
        maxDPS = 0;
        knapsackpanel.removeAllItems();
        for (int i = 0; i < 1; i++)
        {
            getRandomEquipmentInBP();
        }

        playerXPBar.SetActive(true);
        setLevel(1);
        setXP(0);
        ui.updataPlayerXPandLevel(this);
        setCurrentPopulation(0);

        setRefreshCost(1);

        setSpoil(0);


        soulsAquired = 0;
        minesAquired = new float[5];

        reInitializePlayer();

        if (!gm.hasRunePageInitialized)
        {
            print("t2");
            updateEquippedRunes();

            gm.hasRunePageInitialized = true;
        }
    }

    public void receiveRune(runeData rd)
    {
        ownedRunes.Add(rd);
    }

    public void onGameEnd()
    {
        
        setCash(calculateStartingCash(startingCash));

        setScore(0);
        setTotalDamage(0);

        playerXPBar.SetActive(false);

        maxDPS = 0;

        soulsAquired = 0;
        minesAquired = new float[5];

        savePlayerData();
    }

    /// <summary>
    /// Reuses startRunics[0] as a template and changes its runicID before each Instantiate, so each
    /// clone carries its own ID. The template keeps the last ID it was given. Both clones go into
    /// the first free grid.
    /// </summary>
    public void acquireStartingRunics()
    {
        startRunics[0].runicID = "Hunter";
        startRunics[0].inShopOrLibrary = false;
        runic NewGuy = Instantiate(startRunics[0], new Vector3(-25, 5, -0.2f), Quaternion.identity);
        NewGuy.transform.localScale = new Vector3(3.2f, 3.2f, 0.1f);
        acceptByProperGrid(NewGuy);
        ownedRunics.Add(NewGuy);

        startRunics[0].runicID = "Vanguard";
        startRunics[0].inShopOrLibrary = false;
        NewGuy = Instantiate(startRunics[0], new Vector3(-25, 5, -0.2f), Quaternion.identity);
        NewGuy.transform.localScale = new Vector3(3.2f, 3.2f, 0.1f);
        acceptByProperGrid(NewGuy);
        ownedRunics.Add(NewGuy);
    }

    /// <summary>
    /// Needs room from checkCanAcquire(). A runic above one star adds (tier + star)^star × wave to
    /// the score before difficulty. For example, tier 2 and star 2 on wave 3 gives 16 × 3 = 48.
    /// This overload does not place the runic on a grid.
    /// </summary>
    public bool acquireRunic(runic r)
    {
        if (!checkCanAcquire())
        {
            return false;
        }
        r.inShopOrLibrary = false;
        
        if (r.star != 1)
        {
            addScore(
                Mathf.Pow(r.tier + r.star, r.star) * waveManager.waveNumber    
            );
        }

        ownedRunics.Add(r);
        return true;
        
    }

    public bool acquireRunic(string runicID)
    {
        if (!checkCanAcquire())
        {
            return false;
        }
        startRunics[0].runicID = runicID;
        startRunics[0].inShopOrLibrary = false;
        runic NewGuy = Instantiate(startRunics[0], new Vector3(-25, 5, -0.2f), Quaternion.identity);
        NewGuy.transform.localScale = new Vector3(3.2f, 3.2f, 0.1f);
        ownedRunics.Add(NewGuy);

        // An earlier merge set the flag. Starting at star 2, each time two owned copies at that
        // star are found and destroyed, the star goes up by 1. So owning two 2-star copies makes
        // the new runic 3-star, unless there are also two 3-star copies.
        if (starupAcquired)
        {
            int star = 2;
            while (findEquivalents(runicID, star))
            {
                star++;
            }
            NewGuy.star = star;
            starupAcquired = false;
        }

        acceptByProperGrid(NewGuy);
        
        return true;
    }

    /// <summary>
    /// Calling this check is not free of side effects: findEquivalents destroys two matching 1-star
    /// copies when it finds them, and in that case acquisition is allowed even at full capacity.
    /// </summary>
    public bool checkCanAcquire(string runicID)
    {
        if (!findEquivalents(runicID, 1) && ownedRunics.Count >= gm.specGrids.Length + gm.friendlyGrids.Length)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// findEquivalents runs first and may absorb owned duplicates into r and raise its star. The
    /// capacity check decides only when no merge happened. r's stars are then reset for its current
    /// star either way.
    /// </summary>
    public bool checkCanAcquire(runic r){
        if (!findEquivalents(r) && !checkCanAcquire()){
            return false;
        }
        r.resetStarsByStar();
        return true;
    }

    /// <summary>
    /// Capacity is the total number of spec and friendly grid cells, because Length counts every
    /// element of the 2D arrays. Below that limit it also needs spare population or an empty spec
    /// grid.
    /// </summary>
    public bool checkCanAcquire()
    {
        if (ownedRunics.Count >= gm.specGrids.Length + gm.friendlyGrids.Length)
        {
            return false;
        }
        else
        {
            return hasSparePopulation() || hasSpareSpec();
        }
    }

    public bool hasSpareSpec()
    {
        for (int i = 0; i < gm.specGrids.GetLength(0); i++)
        {
            for (int j = 0; j < gm.specGrids.GetLength(1); j++)
            {
                if (gm.specGrids[i, j].placedObject == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the first empty spec grid in row-major order. If none is empty, it fills friendly
    /// grids from the last row and column backward. Returns false when every grid is occupied.
    /// </summary>
    public bool acceptByProperGrid(runic r)
    {
        for (int i = 0; i < gm.specGrids.GetLength(0); i++)
        {
            for (int j = 0; j < gm.specGrids.GetLength(1); j++)
            {
                if (gm.specGrids[i, j].placedObject == null)
                {
                    gm.specGrids[i, j].acceptObject(r);
                    return true;
                }
            }
        }
        for (int i = gm.friendlyGrids.GetLength(0) - 1; i >= 0; i--)
        {
            for (int j = gm.friendlyGrids.GetLength(1) - 1; j >= 0; j--)
            {
                if (gm.friendlyGrids[i, j].GetComponent<baseGrid>().placedObject == null)
                {
                    gm.friendlyGrids[i, j].GetComponent<baseGrid>().acceptObject(r);
                    return true;
                }
            }
        }
        return false;
    }

    public void updateRunicStats(){
        foreach (runic r in ownedRunics){
            r.resetBaseStats();
        }
    }

    /// <summary>
    /// Each kind of the runic that is currently active may adjust the chance array. Rune buff entry
    /// 2 is then added to the first entry of whichever array is returned.
    /// </summary>
    public float[] calcSpecialAttackChance(float[] chance, string[] kinds)
    {
        foreach (string s in kinds)
        {
            if (kindsList.ContainsKey(s))
            {
                chance = ((abstractKind)kindsList[s]).calcSpecialAttackChance(chance);
            }
        }
        chance[0] += ownedRunePage.allRuneBuff.buffs[2];
        return chance;
    }

    public float[] calcSpecialAttackFactor(float[] factor, string[] kinds)
    {
        foreach (string s in kinds)
        {
            if (kindsList.ContainsKey(s))
            {
                factor = ((abstractKind)kindsList[s]).calcSpecialAttackFactor(factor);
            }
        }
        factor[0] += ownedRunePage.allRuneBuff.buffs[3];
        return factor;
    }

    /**
        Calculate Players Stats
    */
    public float calcAttackBonus(float attack, string[] kinds){
        float ret = attack + bonusStatsFromTechtree[0] + globalStatsFromKind[0];
        foreach (string s in kinds)
        {
            ret += getStatsBonusFromKind(s, 0);
        }
        return ret;
    }
    /// <summary>
    /// Multiplies the tech tree factor, each active kind's factor, the workshop upgrade and 1 +
    /// buff/100. For example, 1 × 1.1 × 1.2 × 1 × 1.1 (buff 10) gives 1.452. Kinds that are not
    /// active give 1.
    /// </summary>
    public float calcAttackMult(float mult, string[] kinds)
    {
        float ret = mult * statsMultFromTechtree[0];
        foreach (string s in kinds)
        {
            ret *= getStatsMultFromKind(s, 0);
        }
        ret *= ingameworkshop.getUpgradedAttack();
        ret *= 1 + ownedRunePage.allRuneBuff.buffs[0] / 100;
        return ret;
    }

    public float calcArmorBonus(float armor, string[] kinds)
    {
        float ret = armor + bonusStatsFromTechtree[1] + globalStatsFromKind[1];
        foreach (string s in kinds)
        {
            ret += getStatsBonusFromKind(s, 1);
        }

        return ret;
    }
    public float calcArmorMult(float mult, string[] kinds)
    {
        float ret = mult * statsMultFromTechtree[1];
        foreach (string s in kinds)
        {
            ret *= getStatsMultFromKind(s, 1);
        }
        ret *= ingameworkshop.getUpgradedArmor();
        ret *= 1 + ownedRunePage.allRuneBuff.buffs[7] / 100;
        return ret;
    }

    public float calcHealthBonus(float health, string[] kinds)
    {
        float ret = health + bonusStatsFromTechtree[2] + globalStatsFromKind[2];
        foreach (string s in kinds)
        {
            ret += getStatsBonusFromKind(s, 2);
        }
        return ret;
    }
    public float calcHealthMult(float mult, string[] kinds)
    {
        float ret = mult * statsMultFromTechtree[2];
        foreach (string s in kinds)
        {
            ret *= getStatsMultFromKind(s, 2);
        }
        ret *= ingameworkshop.getUpgradedHealth();
        ret *= 1 + ownedRunePage.allRuneBuff.buffs[6] / 100;
        return ret;
    }

    public float calcRangeBonus(float range, string[] kinds)
    {
        float ret = range + bonusStatsFromTechtree[3] + globalStatsFromKind[3];
        foreach (string s in kinds)
        {
            ret += getStatsBonusFromKind(s, 3);
        }
        return ret;
    }

    /// <summary>
    /// Unlike the other Mult methods, range has no workshop factor. Only the tech tree, the kinds
    /// and rune buff entry 4 apply.
    /// </summary>
    public float calcRangeMult(float mult, string[] kinds)
    {
        float ret = mult * statsMultFromTechtree[3];
        foreach (string s in kinds)
        {
            ret *= getStatsMultFromKind(s, 3);
        }
        ret *= 1 + ownedRunePage.allRuneBuff.buffs[4] / 100;
        return ret;
    }

    public float calcAttackSpeedBonus(float attackSpeed, string[] kinds)
    {
        float ret = attackSpeed + bonusStatsFromTechtree[4] + globalStatsFromKind[4];
        foreach (string s in kinds)
        {
            ret += getStatsBonusFromKind(s, 4);
        }
        return ret;
    }

    public float calcAttackSpeedMult(float mult, string[] kinds)
    {
        float ret = mult * statsMultFromTechtree[4];
        foreach (string s in kinds)
        {
            ret *= getStatsMultFromKind(s, 4);
        }

        ret *= ingameworkshop.getUpgradedAttackSpeed();
        ret *= 1 + ownedRunePage.allRuneBuff.buffs[1] / 100;
        return ret;
    }
    public float calcManaBonus(float mana, string[] kinds)
    {
        float ret = mana + bonusStatsFromTechtree[5] + globalStatsFromKind[5];
        foreach (string s in kinds)
        {
            ret += getStatsBonusFromKind(s, 5);
        }
        return ret;
    }

    /// <summary>
    /// Keeps the first owned equivalent on deck. At the second equivalent it removes both from
    /// ownedRunics, absorbs their XP into r, raises r's star and searches again until no pair is
    /// left. It must return right after removing items, because continuing the foreach over the
    /// changed ArrayList would throw.
    /// </summary>
    public  bool findEquivalents(runic r){
        runic onDeck = null;
        foreach (runic n in ownedRunics)
        {
            if (n.isEquivalent(r))
            {
                if (onDeck == null)
                {
                    onDeck = n;
                }
                else
                {
                    ownedRunics.Remove(onDeck);
                    r.absorbXP(onDeck, 1, true);
                    ownedRunics.Remove(n);
                    r.absorbXP(n, 1, true);
                    starupAcquired = true;
                    r.star += 1;

                    while (findEquivalents(r))
                    {
                        
                    }
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Removes the first two owned runics that match the ID and star, frees their grids and
    /// destroys their objects. It changes no star itself, which is left to acquireRunic(string)
    /// through starupAcquired.
    /// </summary>
    public bool findEquivalents(string runicID, int star)
    {
        runic onDeck = null;
        foreach (runic n in ownedRunics)
        {
            if (n.isEquivalent(runicID, star))
            {
                if (onDeck == null)
                {
                    onDeck = n;
                }
                else
                {
                    ownedRunics.Remove(onDeck);
                    onDeck.placedgrid.loseObject(onDeck);
                    Destroy(onDeck.gameObject);
                    ownedRunics.Remove(n);
                    n.placedgrid.loseObject(n);
                    Destroy(n.gameObject);


                    starupAcquired = true;
                    return true;
                }
            }
        }
        return false;
    }



    /// <summary>
    /// Reads playerData.json through utils and overwrites the saved fields, then rebuilds the tech
    /// tree from its int array. Derived values stay stale until reInitializePlayer runs.
    /// </summary>
    public void loadPlyaerData()
    {
        string jsonString = utils.ReadJsonData("playerData.json");
        playerData pd = JsonUtility.FromJson<playerData>(jsonString);

        mines = pd.mines;
        soul = pd.souls;
        miningAbility = pd.miningAbility;
        ownedRunes = pd.ownedRunes;
        runeEnergy = pd.runeEnergy;
        timeFlask = pd.timeFlask;
        enemyShards = pd.enemyShards;

        ownedTechTree.setByIntArr(pd.techtree);
    }
    
    public void savePlayerData()
    {
        // Running this first means the saved miningAbility is the one the current tech tree gives.
        reInitializePlayer();

        playerData playerdata = new playerData();
        playerdata.souls = soul;
        playerdata.mines = mines;
        playerdata.techtree = ownedTechTree.toIntArr();
        playerdata.miningAbility = miningAbility;
        playerdata.ownedRunes = ownedRunes;
        playerdata.runeEnergy = runeEnergy;
        playerdata.timeFlask = timeFlask;
        playerdata.enemyShards = enemyShards;

        string jsonString = JsonUtility.ToJson(playerdata);

        // Overwrites playerData.json in the streaming assets folder with a single line of JSON.
        using (StreamWriter fp = new StreamWriter(Application.streamingAssetsPath + "/playerData.json"))
        {
            fp.WriteLine(jsonString);
            fp.Close();
            fp.Dispose();
        }
    }

    /// <summary>
    /// Derives each tech tree dependent value from fixed bases, so calling it repeatedly does not
    /// compound anything. updateBuff must run before miningEfficiency is computed, which reads buff
    /// entry 16. For example, buff 20 and tech efficiency 1.5 give 1.2 × 1.5 = 1.8.
    /// </summary>
    public void reInitializePlayer(){

        runeLevelBase = ownedTechTree.calcRuneLevelBase(10);
        
        numOfSpecRows = 1 + ownedTechTree.getNumOfSpecRowsBonus();

        spoilsDropRate = ownedTechTree.calcSpoilDropRate(baseSpoilsDropRate);
        spoilLevel = ownedTechTree.calcSpoilLevel(1);
        runicUpgradeHaste = ownedTechTree.calcRunicUpgradeHaste(1);

        readLimit = ownedTechTree.calcReadAbility(baseReadAbility);

        
        extraSlotsUnlocked = ownedTechTree.getExtraSlots();

        ownedRunePage.updateBuff();


        unlockedRunes = ownedTechTree.runeUnlocked();
        miningAbility = ownedTechTree.getPlayerMiningAbility();
        miningEfficiency = (1 + ownedRunePage.allRuneBuff.buffs[16] / 100) * ownedTechTree.getPlayerMiningEfficiency();

        ui.onPlayerReinitialized(this);
    }
    /// <summary>
    /// Returns the raw text of the save file.
    /// </summary>
    public string ReadData()
    {
        // 使用流的形式读取
        StreamReader sr = File.OpenText(Application.streamingAssetsPath + "\\playerData.json");
        string temp = sr.ReadToEnd();
        sr.Close();
        return temp;
    }

    /// <summary>
    /// A boss kill gives a random equipment item, 10 × wave score and a free next refresh. Any
    /// other kill gives wave score and 1 XP. addScore then applies difficulty to both.
    /// </summary>
    public void onTakeDown(bool isBoss = false)
    {
        if (isBoss)
        {
            getRandomEquipmentInBP();
            addScore(10 * waveManager.waveNumber);
            setRefreshCost(0);
        }
        else
        {
            addScore(waveManager.waveNumber);
            addXP(1);
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the index stays inside the list. The
    /// list must not be empty.
    /// </summary>
    public void getRandomRunicInBP(){
        int allrunics = theAtlas.library.Count;
        int randomNumber = Random.Range(0, allrunics);
        runicData result = theAtlas.library[randomNumber];
        knapsackpanel.getItem(result);
    }
    public void getRandomEquipmentInBP(){
        int allequipments = theAtlas.allEquipmentsLibrary.Count;
        int randomNumber = Random.Range(0, allequipments);
        equipmentData result = theAtlas.allEquipmentsLibrary[randomNumber];
        knapsackpanel.getItem(result);
    }

    /// <summary>
    /// Every score gain is scaled by the game manager's difficulty, while setScore stores the value
    /// unscaled.
    /// </summary>
    public void addScore(float score){
        setScore(this.score + score * gm.difficulty);
    }
    public void setScore(float score)
    {
        this.score = score;
        ui.updateScoreInfo(this.score);
    }

    /// <summary>
    /// Returns 0 when the kind has no runic on the friendly grids.
    /// </summary>
    public int getCountLevel(string kindID){
        if (kindsList.ContainsKey(kindID))
        {
            abstractKind ak = (abstractKind)kindsList[kindID];
            return ak.kindLevel;
        }
        else
        {
            return 0;
        }
    }

    public float getStatsBonusFromKind(string kindID, int statIndex)
    {
        if (kindsList.ContainsKey(kindID))
        {
            abstractKind ak = (abstractKind)kindsList[kindID];
            return ak.getStatsBonus(statIndex);
        }
        else
        {
            return 0;
        }
    }
    public float getStatsMultFromKind(string kindID, int statIndex)
    {
        if (kindsList.ContainsKey(kindID))
        {
            abstractKind ak = (abstractKind)kindsList[kindID];
            return ak.getStatsMult(statIndex);
        }
        else
        {
            return 1;
        }
    }

    public float getHasteBonus(string[] kinds)
    {

        float ret = 0;
        foreach (string s in kinds)
        {
            ret += getHasteFromKind(s);
        }
        return ret;
    }
    public float getHasteFromKind(string kindID)
    {
        if (kindsList.ContainsKey(kindID))
        {
            abstractKind ak = (abstractKind)kindsList[kindID];
            return ak.getHaste();
        }
        else
        {
            return 0;
        }
    }

    public void OnDamageDealt(float amount)
    {
        setTotalDamage(totalDamage + amount);
    }
    public void setTotalDamage(float amount)
    {
        totalDamage = amount;
    }

    /// <summary>
    /// Average damage per second since gameStartTime, kept only when it exceeds the previous
    /// maximum. For example, 3000 damage over 20 seconds gives 150.
    /// </summary>
    public float calculateMDPS()
    {
        return Mathf.Max(maxDPS, totalDamage / (Time.time - gameStartTime));
    }



    public void setElementVitality(float amount){
        elementVitality = amount;
    }
    

    public void incrementElementVitality(float amount){
        setElementVitality(elementVitality + amount);
    }

    /// <summary>
    /// Starts at 0.9 and lets each owned runic's inherent skill, and the skill applied by its first
    /// equipped item, modify the value in turn.
    /// </summary>
    public float calculateElementVitalityDecayAmount(){
        float ret = 0.9f;
        foreach(runic r in ownedRunics){
            if (r.inherentSkill != null){
                ret = r.inherentSkill.calculateElementVitalityDecayAmount(ret);
            }
            if (r.equipped1 != null && r.equipped1.appliedSkill != null)
            {
                ret = r.equipped1.appliedSkill.calculateElementVitalityDecayAmount(ret);
            }
        }
        return ret;
    }


    /// <summary>
    /// Called from Start. It creates the five abilities at level 0 effect until
    /// refreshOwnedAbilities assigns levels from active kinds.
    /// </summary>
    public void addAllPotentialAbilities()
    {
        abstractAbility tidalCall = ScriptableObject.CreateInstance<tidalCall>();
        ownedAbilities.Add(tidalCall);

        abstractAbility battleFront = ScriptableObject.CreateInstance<battleFrontAbility>();
        ownedAbilities.Add(battleFront);


        abstractAbility goldenFinger = ScriptableObject.CreateInstance<goldenFinger>();
        ownedAbilities.Add(goldenFinger);

        abstractAbility flashingOrb = ScriptableObject.CreateInstance<flashingOrbAbility>();
        ownedAbilities.Add(flashingOrb);


        abstractAbility goldenBoard = ScriptableObject.CreateInstance<goldenBoard>();
        ownedAbilities.Add(goldenBoard);
    }

    /// <summary>
    /// Matches by abilityID. An ability granted by an active kind takes that kind's level and runs
    /// onGainedAbility again on every rebuild. All others drop to level 0 and run onDisactivate.
    /// </summary>
    public void refreshOwnedAbilities(Hashtable ht)
    {
        foreach (abstractAbility ownedAbility in ownedAbilities)
        {
            if (ht.ContainsKey(ownedAbility.abilityID))
            {
                abstractAbility kindAbility = (abstractAbility)ht[ownedAbility.abilityID];
                ownedAbility.skillLevel = kindAbility.skillLevel;
                ownedAbility.onGainedAbility();
            }
            else
            {
                ownedAbility.skillLevel = 0;
                ownedAbility.onDisactivate();
            }
        }
        ui.updateAbilityDisplayer(ownedAbilities);
    }
    /// <summary>
    /// Only abilities with a level above 0 adjust the value. Then cash uses rune buff entry 11 and
    /// anything else uses entry 12, each as a percentage.
    /// </summary>
    public float getRewardMultiplier(float ret, bool isCash=false)
    {

        foreach (abstractAbility aa in ownedAbilities)
        {
            if (aa.skillLevel > 0){
                ret = aa.getRewardMultiplier(ret);
            }
        }

        if (isCash){
            ret *= 1 + ownedRunePage.allRuneBuff.buffs[11] / 100;
        }else{
            ret *= 1 + ownedRunePage.allRuneBuff.buffs[12] / 100;
        }
        return ret;
    }

    /// <summary>
    /// Rune buff entry 15 is a percentage. For example, 10 XP with buff 50 gives 15.
    /// </summary>
    public float calcRunicXPGained(float xp){
        xp *= 1 + ownedRunePage.allRuneBuff.buffs[15] / 100;
        return xp;
    }

    /// <summary>
    /// Spends the amount in cash and gains the same amount of XP, or does nothing when cash is
    /// short.
    /// </summary>
    public void buyXP(float amount = 4)
    {
        if (useCash(amount))
        {
            addXP(amount);
        }
    }

    public void addXP(float amount)
    {
        setXP(playerXP + amount);
    }

    public void setXP(float amount)
    {
        playerXP = amount;

        // Carries overflow XP across several levels in one call. The loop stops once playerLevel
        // passes 15, so the highest level is 16 and extra XP builds up from there. For example,
        // level 1 with 12 needed and 15 XP ends at level 2 with 3 XP.
        while (playerXP >= xpUntilUpgrade && playerLevel <= 15)
        {
            playerXP -= xpUntilUpgrade;
            upgradePlayer();
        }

        ui.updataPlayerXPandLevel(this);
    }

    public void upgradePlayer(){
        setLevel(playerLevel + 1);
    }

    /// <summary>
    /// allLevelDatas is indexed by level minus one, so the atlas needs an entry for every level
    /// that can be reached, up to 16.
    /// </summary>
    public void setLevel(int level){
        playerLevel = level;
        drawChance = atlas.allLevelDatas[level - 1].chance;
        xpUntilUpgrade = atlas.allLevelDatas[level - 1].xpToNext;
        ui.updataPlayerXPandLevel(this);
        ui.updatePopulationInfo(this);
    }

    /// <summary>
    /// With base 3, level 1 allows 4 population and each level adds 1.
    /// </summary>
    public int getMaxPopulation()
    {
        return basePopulation + playerLevel;
    }

    public void shiftCurrentPopulation(int amount)
    {
        setCurrentPopulation(currentPopulation + amount);
    }
    public void setCurrentPopulation(int amount)
    {
        currentPopulation = amount;
        ui.updatePopulationInfo(this);
    }

    public bool hasSparePopulation()
    {
        return currentPopulation < getMaxPopulation();
    }

    public void shiftRefreshCost(int amount)
    {
        setRefreshCost(amount + refreshCost);
    }

    public void setRefreshCost(int amount)
    {
        refreshCost = amount;
        ui.updateRefreshPriceInfo(this);
    }

    /// <summary>
    /// Charges the current refresh cost and then raises it by 1, so paid refreshes from cost 1 cost
    /// 1, 2, 3 and so on. On failure the price text flickers and nothing changes.
    /// </summary>
    public bool canRefreshShop()
    {
        if (useCash(refreshCost))
        {
            shiftRefreshCost(1);
            return true;
        }
        else
        {
            ui.flickerPriceText();
            return false;
        }
    }

    public void gainSpoil(int num){
        setSpoil(numSpoils + num);
    }

    public void setSpoil(int num){
        numSpoils = num;
        ui.updateSpoilsInfo(this);
    }

    /// <summary>
    /// A soul spoil adds souls. A kind after soul up to timeMine goes to the mine whose index is
    /// the kind's integer value minus one. Rune energy is added directly. Spoils pass inBattle
    /// false, so they add no score and are not counted in the per-run tallies.
    /// </summary>
    public void receiveSpoilContent(spoilData spoil)
    {
        if (spoil.spoilKind == spoilKind.soul)
        {
            getSoul(spoil.quantity, false);
        }
        else if (spoil.spoilKind > spoilKind.soul && spoil.spoilKind <= spoilKind.timeMine)
        {
            getMines((int)spoil.spoilKind - 1, spoil.quantity, false);
        }
        else if (spoil.spoilKind == spoilKind.runeEnergy)
        {
            getRuneEnergy(spoil.quantity);
        }
    }
    public float calculateDamageRunicsTaken(float damage)
    {
        // The reduction is capped at 80 percent. Buff 30 gives damage × 0.7, and buff 95 gives
        // damage × 0.2.
        damage *= (1 - Mathf.Min(ownedRunePage.allRuneBuff.buffs[8], 80) / 100);
        return damage;
    }



    /// <summary>
    /// Unlocks 3 + extraSlotsUnlocked slots. A rune's equipped value is a 1-based slot number,
    /// where 0 means not equipped. A rune set to a slot beyond those unlocked is changed back to 0.
    /// Each remaining equipped rune gets a display object from the owned runes panel, which is
    /// cloned, linked to its data and placed in slot equipped - 1.
    /// </summary>
    public void updateEquippedRunes()
    {
        ownedRunePage.resetUnlockedSlots(3+extraSlotsUnlocked);
        for (int i = 0; i < ownedRunes.Count; i++)
        {
            if (ownedRunes[i].equipped > 0)
            {
                if (ownedRunes[i].equipped > 3 + extraSlotsUnlocked)
                {
                    ownedRunes[i].equipped = 0;
                }
                else{
                    rune = ui.ownedRunesDisplayPanel.getItem(ownedRunes[i], true, true);
                    GameObject go = Instantiate(rune);
                    go.GetComponent<rune>().runedata = ownedRunes[i];
                    ownedRunePage.allRuneSlots[ownedRunes[i].equipped - 1].acceptRune(go.GetComponent<rune>());

                }
            }
        }
    }
}
