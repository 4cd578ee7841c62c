/*
 * Runs one play session. Start wires up the sibling components and starts a once-per-second tick.
 * Update turns mouse release and hotkeys into UI, shop and XP actions. onGameStart builds every
 * grid through gridMeshCreate and then starts the waves, the player and the shop. While a session
 * runs, enemiesList, puppetsList and the player's owned runics are the shared rosters that the
 * tick, the wave end and enemy picking walk through. onGameEnd destroys everything the session
 * created, tallies souls, mines and a possible rune into endGameSpoilsIndicator, and reveals
 * random spoils one by one through uncover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;

public class gameManager : MonoBehaviour
{
    /// <summary>
    /// Current Time.timeScale value: 0 means paused, otherwise it equals gameSpeedMult after an
    /// unpause.
    /// </summary>
    public int gameSpeed;
    /// <summary>
    /// Speed restored when either pause overload unpauses; onGameStart resets it to 1.
    /// </summary>
    public int gameSpeedMult = 1;
    /// <summary>
    /// Supplies every grid array in onGameStart.
    /// </summary>
    public gridMeshCreate gridmeshcreate;
    /// <summary>
    /// Found on this same GameObject in Start, like ui, so both components must sit beside this
    /// one.
    /// </summary>
    waveManager wavemanager;
    uiManager ui;
    public GameObject implicitPlayer;
    public playerManager playermanager;
    public inGameWorkShop ingameworkshop;
    public battleFront theRedLine;
    /// <summary>
    /// Live enemies walked by the per-second tick and by pickRandomEnemies; onGameEnd destroys them
    /// and replaces the list with a new empty one.
    /// </summary>
    public ArrayList enemiesList = new ArrayList();
    public ArrayList puppetsList = new ArrayList();

    /// <summary>
    /// Static, so it is shared by every instance. It is true from onGameStart until the end of
    /// onGameEnd, and it gates every battle hotkey in Update and which menu Escape toggles.
    /// </summary>
    public static bool inBattle;
    public bool isForceDragging;

    /// <summary>
    /// Each of these arrays is a separate return value from gridMeshCreate, because that builder
    /// replaces its own array on every call.
    /// </summary>
    public baseGrid[,] friendlyGrids;
    public baseGrid[,] enemyGrids;
    public baseGrid[,] specGrids;
    public baseGrid[,] shopGrids;
    public resultingGrid resultingGrids;
    public List<baseGrid> specialGrids = new List<baseGrid>();
    /// <summary>
    /// Filled in onGameStart from entries 3 to 5 of specialGrids.
    /// </summary>
    public craftingGrid[] craftingGrids = new craftingGrid[3];

    public GameObject inBattleMenu;
    public GameObject popUpMenu;

    public static Camera gameCamera;

    /// <summary>
    /// Seconds F must be held before XP is bought on every frame.
    /// </summary>
    private float longPressSecs = 3f;
    /// <summary>
    /// Countdown for the F hold: reset to longPressSecs on release and lowered by frame time while
    /// held, so longPressSecs minus this value is the time held so far.
    /// </summary>
    private float longPressSecsAlready = 3f;

    /// <summary>
    /// setDifficulty clamps it to this range; it scales spoil levels and non-cash rewards.
    /// </summary>
    public int difficulty = 1; //从0到5

    public runicsAtlas theAtlas;

    /// <summary>
    /// Template runic that gridCraft edits (runicID, inShopOrLibrary) and then clones.
    /// </summary>
    public runic runic;

    // 标志是否有拖动对象
    public bool isDraggingObject = false;

    /// <summary>
    /// Finds the atlas and camera by scene object name, so objects named "atlasManager" and "Main
    /// Camera" must exist. gameSpeed starts at 0, but Time.timeScale is not set here. The
    /// one-second tick starts once and runs for the life of this component.
    /// </summary>
    private void Start()
    {
        theAtlas = GameObject.Find("atlasManager").GetComponent<runicsAtlas>();
        gameCamera = GameObject.Find("Main Camera").GetComponent<Camera>(); 
        gameSpeed = 0;
        wavemanager = gameObject.GetComponent<waveManager>();
        ui = gameObject.GetComponent<uiManager>();
        playermanager = implicitPlayer.gameObject.GetComponent<playerManager>();
        ui.updateAllInfo(playermanager);
        StartCoroutine(secondsCount());
        inBattleMenu.SetActive(false);
        setDifficulty(1);
    }

    private void Update()
    {
        // A click counts only when it is not over UI and no object is being dragged; outside
        // battle it clears selections in whichever of the tech tree or rune page is open.
        if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject() && !isDraggingObject)//左键放下后，所有右边栏缩小 取消选中
        {
            if (inBattle)
            {
                ui.closeAllRightPanels();
                if (ui.selectedRunic != null) ui.selectedRunic.unselect();

                ui.kindSwitch.isOn = false;
                ui.abilitySwitch.isOn = false;
                ui.bpActivated = false;
                ui.IGWSActivated = false;
                ui.bpSwitch.isOn = false;
                ui.wsSwitch.isOn = false;
                ui.enemyInfoPanel.SetActive(false);
            }            
            else if (ui.techTreeUI.activeSelf)
            {
                foreach (abstractNode an in playermanager.ownedTechTree.allNodes)
                {
                    if (an.selected) an.unselect();
                }
            }
            else if (ui.runeUI.activeSelf)
            {
                foreach (runeSlot an in playermanager.ownedRunePage.allRuneSlots)
                {
                    if (an.placedRune != null) an.placedRune.unselect();
                }
            }
        }

        //在战斗中
        if (Input.GetKeyUp("w") && inBattle)
        {
            ui.inGameWSActivate();
        }

        if (Input.GetKeyUp("k") && inBattle)
        {
            ui.kindSwitch.isOn = !(ui.kindSwitch.isOn);
        }

        if (Input.GetKeyUp("a") && inBattle)
        {
            ui.abilitySwitch.isOn = !(ui.abilitySwitch.isOn);
        }

        if (Input.GetKeyUp("b") && inBattle)
        {
            ui.backpackActivate();
        }

        if (Input.GetKeyUp("d") && inBattle)
        {
            refreshShop(false);
        }

        // Releasing F buys a fixed 4 and resets the hold countdown and its progress display. On
        // the release frame GetKey is already false, so the held branch below does not also run.
        if (Input.GetKeyUp("f") && inBattle)
        {
            playermanager.buyXP(4f);
            longPressSecsAlready = longPressSecs;
            ui.onFLongHold(0, longPressSecs);
        }

        if (Input.GetKeyUp("c") && inBattle)
        {
            gridCraft();
        }

        if (Input.GetKeyUp("i") && inBattle)
        {
            ui.enemyPanelActivate();
        }        

        // Trace with longPressSecs 3: after 0.6 s held the countdown is 2.4 and progress 0.6 is
        // shown. After 3.1 s the countdown is -0.1, so buyXP(3.1) runs on that frame and on every
        // later frame while F stays down, with a growing amount.
        if (Input.GetKey("f") && inBattle)
        {
            longPressSecsAlready -= Time.deltaTime;
            if (longPressSecs - longPressSecsAlready > 0.5f)
                ui.onFLongHold(longPressSecs - longPressSecsAlready, longPressSecs);
            if (longPressSecsAlready < 0)
            {
                playermanager.buyXP(longPressSecs - longPressSecsAlready);
            }
        }

        // Escape toggles the popup menu outside battle, and the pausing battle menu during battle.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!inBattle)
                popupMenuToggle();            
            else
                battleMenuToggle();
        }
    }

    /// <summary>
    /// The game is paused exactly while the battle menu is shown, through pause(bool).
    /// </summary>
    public void battleMenuToggle()
    {
        inBattleMenu.SetActive(!inBattleMenu.activeSelf);
        pause(inBattleMenu.activeSelf);
    }

    public void popupMenuToggle()
    {
        popUpMenu.SetActive(!popUpMenu.activeSelf);
    }

    /// <summary>
    /// Hands each new enemy to every owned runic.
    /// </summary>
    public void onEnemySpawn(Enemy e)
    {
        foreach (runic r in playermanager.ownedRunics)
        {
            r.onEnemySpawn(e);
        }
    }

    /// <summary>
    /// A free refresh skips the player check; a paid one returns unchanged when canRefreshShop is
    /// false. Then every shop cell, cast to shopGrid, refreshes its slot, walking the array between
    /// its own bounds.
    /// </summary>
    public void refreshShop(bool isFree = true)
    {
        if (!isFree)
        {
            if (!playermanager.canRefreshShop()) return;
        }

        int rows = shopGrids.GetUpperBound(0);
        int columns = shopGrids.GetUpperBound(1);
        for (int i = shopGrids.GetLowerBound(0); i <= rows; i++)
            for (int j = shopGrids.GetLowerBound(1); j <= columns; j++)
                ((shopGrid)shopGrids[i, j]).refreshSlot();
    }

    /// <summary>
    /// Waits one second of scaled time, so Time.timeScale 0 halts it. It then calls endOfSecond on
    /// every owned runic, then every enemy, then every puppet, then the player. The loop has no
    /// exit condition.
    /// </summary>
    public IEnumerator secondsCount()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            foreach (runic r in playermanager.ownedRunics)
            {
                r.endOfSecond();
            }
            foreach (Enemy e in enemiesList)
            {
                e.endOfSecond();
            }
            foreach (puppet p in puppetsList)
            {
                p.endOfSecond();
            }
            playermanager.endOfSecond();
        }
    }

    /// <summary>
    /// Wave-end hook: each owned runic first, the player last.
    /// </summary>
    public void endOfWave()
    {
        foreach (runic r in playermanager.ownedRunics)
        {
            r.endOfWave();
        }
        playermanager.endOfWave();
    }

    public void onTakeDown(bool isBoss = false)
    {
        playermanager.onTakeDown(isBoss);
    }

    /// <summary>
    /// Order matters: the grids must exist before refreshShop runs. specialGrids needs at least
    /// seven entries, because 3 to 5 are cast to craftingGrid and 6 to resultingGrid, so those
    /// gridMeshCreate prefabs must carry those component types. pause(false) at the end sets
    /// Time.timeScale to 1.
    /// </summary>
    public void onGameStart()
    {
        gameSpeed = 1;
        gameSpeedMult = 1;
        friendlyGrids = gridmeshcreate.createFriendly();
        enemyGrids = gridmeshcreate.createEnemy();
        specGrids = gridmeshcreate.createSpec(playermanager.numOfSpecRows);
        shopGrids = gridmeshcreate.createShop();
        specialGrids = gridmeshcreate.createSpecial();
        for (int i = 0; i < 3; i++)
        {
            craftingGrids[i] = (craftingGrid)specialGrids[i + 3];
        }
        resultingGrids = (resultingGrid)specialGrids[6];
        wavemanager.gameStart(difficulty);
        playermanager.onGameStart();
        ui.onGameStart(playermanager);
        refreshShop(true);
        inBattle = true;
        isForceDragging = false;
        inBattleMenu.SetActive(false);
        pause(false);
    }

    /// <summary>
    /// Unpauses first, then destroys every grid, shop item, enemy, puppet and owned runic and
    /// resets the rosters. ui.onGameEnd runs while ownedRunics still holds the destroyed entries,
    /// before the list is replaced.
    /// </summary>
    public void onGameEnd()
    {
        pause(false);
        int rows = friendlyGrids.GetUpperBound(0);
        int columns = friendlyGrids.GetUpperBound(1);
        for (int i = friendlyGrids.GetLowerBound(0); i <= rows; i++)
            for (int j = friendlyGrids.GetLowerBound(1); j <= columns; j++)
                Destroy(friendlyGrids[i, j].gameObject);

        rows = specGrids.GetUpperBound(0);
        columns = specGrids.GetUpperBound(1);
        for (int i = specGrids.GetLowerBound(0); i <= rows; i++)
            for (int j = specGrids.GetLowerBound(1); j <= columns; j++)
                Destroy(specGrids[i, j].gameObject);

        rows = enemyGrids.GetUpperBound(0);
        columns = enemyGrids.GetUpperBound(1);
        for (int i = enemyGrids.GetLowerBound(0); i <= rows; i++)
            for (int j = enemyGrids.GetLowerBound(1); j <= columns; j++)
                Destroy(enemyGrids[i, j].gameObject);

        foreach (baseGrid sg in specialGrids)
            Destroy(sg.gameObject);

        rows = shopGrids.GetUpperBound(0);
        columns = shopGrids.GetUpperBound(1);
        for (int i = shopGrids.GetLowerBound(0); i <= rows; i++)
            for (int j = shopGrids.GetLowerBound(1); j <= columns; j++)
            {
                baseGrid grid = shopGrids[i, j];
                if (((shopGrid)grid).inSlotItem != null)
                {
                    Destroy(((shopGrid)grid).inSlotItem.gameObject);
                }
                Destroy(grid.gameObject);
            }

        foreach (Enemy e in enemiesList)
        {
            Destroy(e.gameObject);
        }
        enemiesList = new ArrayList();

        foreach (puppet p in puppetsList)
        {
            Destroy(p.gameObject);
        }
        puppetsList = new ArrayList();

        foreach (runic r in playermanager.ownedRunics)
        {
            Destroy(r.gameObject);
        }

        ui.onGameEnd(playermanager);

        playermanager.ownedRunics = new ArrayList();

        wavemanager.gameEnd();

        endGameSpoilsIndicator.removeAllItems();
        endGameSpoilsIndicator.getItem(new spoilData(spoilKind.soul, playermanager.soulsAquired, Color.white));
        // Mine counts 0 to 4 map to the enum names mine1 to mine5 through Enum.Parse, so spoilKind
        // must define those names; a zero count adds no entry. Example: minesAquired[2] = 4 adds a
        // mine3 entry of 4 with qualityColors[2].
        for (int i = 0; i < 5; i++)
        {
            if (playermanager.minesAquired[i] != 0)
            {
                endGameSpoilsIndicator.getItem(new spoilData((spoilKind)Enum.Parse(typeof(spoilKind), "mine" + (i + 1).ToString()), playermanager.minesAquired[i], runic.qualityColors[i]));
            }
        }
        // A rune is granted only when the score is at least 1000 and runes are unlocked.
        if (playermanager.score >= 1000 && playermanager.unlockedRunes)
        {
            getSpoil(endGameSpoilsIndicator, new runeData(playermanager.score, true));
        }
        StartCoroutine(uncover(endGameSpoilsIndicator, -1, true));

        playermanager.onGameEnd();
        inBattle = false;
    }

    public void quitGame()
    {
        Application.Quit();
    }

    public itemPanel endGameSpoilsIndicator;

    /// <summary>
    /// Spends playermanager.numSpoils one at a time. Each spoil follows a wait that starts at 0.3 s
    /// and shrinks by 0.01 s per spoil (0.3, 0.29, 0.28 ...), so the reveals speed up. Player data
    /// is saved once the count reaches zero, straight away if there were no spoils.
    /// </summary>
    public IEnumerator uncover(itemPanel ip, int specifyLevel = -1, bool canGiveSoul = true, TextMeshProUGUI counter = null, Button continueButton = null)
    {
        float waitTime = 0.3f;
        while (playermanager.numSpoils > 0)
        {
            yield return new WaitForSeconds(waitTime);
            playermanager.numSpoils--;
            waitTime -= 0.01f;
            getRandomSpoil(ip, specifyLevel, canGiveSoul);
            ui.keepUpdateSpoils(playermanager, counter, continueButton);
        }
        playermanager.savePlayerData();
    }

    public bool hasRunePageInitialized = false;

    public void getRandomSpoil(itemPanel ip, int spoilLevel = -1, bool canGiveSoul = true) //翻分数
    {
        // Starting at index 1 leaves out the first pool entry when souls are not allowed.
        int firstSpoilIndex = 0;
        if (!canGiveSoul)
        {
            firstSpoilIndex = 1;
        }
        // The upper bound is exclusive, so the last five pool entries are held back and
        // miningAbility unlocks them in order. Example: with 12 entries, miningAbility 2 and
        // canGiveSoul true, the index is 0 to 8.
        int which = UnityEngine.Random.Range(firstSpoilIndex, runicsAtlas.allSpoilsPool.Count - 5 + playerManager.miningAbility);//第几种道具
        spoilData toAcquire = runicsAtlas.allSpoilsPool[which];
        // A negative level means it is derived from difficulty.
        if (spoilLevel < 0)
        {
            spoilLevel = calcSpoilByDifficulty();
        }
        toAcquire.spoilLevel = spoilLevel;
        toAcquire.byDefaultQuantity();
        getSpoil(ip, toAcquire);
    }

    /// <summary>
    /// With playerReceive false the spoil is only displayed, not given to the player.
    /// </summary>
    public void getSpoil(itemPanel ip, spoilData toAcquire, bool playerReceive = true)
    {
        if (playerReceive)
        {
            playermanager.receiveSpoilContent(toAcquire);
        }            
        ip.getItem(toAcquire);
    }

    public void getSpoil(itemPanel ip, runeData toAcquire, bool playerReceive = true)
    {
        if (playerReceive)
        {
            playermanager.receiveRune(toAcquire);
        }            
        ip.getItem(toAcquire, false,false);
    }

    /// <summary>
    /// Each difficulty step above 1 adds 5 levels, floored at 0. Example: spoilLevel 2 gives 0 at
    /// difficulty 0, 2 at difficulty 1 and 12 at difficulty 3.
    /// </summary>
    public int calcSpoilByDifficulty()
    {
        return Mathf.Max(playermanager.spoilLevel + 5 * (difficulty - 1), 0);
    }

    public void backToMenu()
    {
        ui.backToMenu(playermanager);
    }

    /// <summary>
    /// Toggle. Pausing sets timeScale to 0 and turns Physics.autoSyncTransforms on; resuming turns
    /// it off and restores gameSpeedMult. pause(bool) below changes only the speed, not this
    /// physics setting.
    /// </summary>
    public void pause()
    {
        if (gameSpeed != 0)
        {
            Physics.autoSyncTransforms = true;
            gameSpeed = 0;
        }
        else
        {
            Physics.autoSyncTransforms = false;
            gameSpeed = gameSpeedMult;
        }
        Time.timeScale = gameSpeed;
    }

    public void pause(bool toPause)
    {
        if (toPause)
        {
            gameSpeed = 0;
        }
        else
        {
            gameSpeed = gameSpeedMult;
        }
        Time.timeScale = gameSpeed;
    }

    public void giveCash(float amount)
    {
        playermanager.getCash(amount);
    }

    public void giveSoul(float amount)
    {
        playermanager.getSoul(amount, true);
    }

    public List<Enemy> getRandomEnemies(int count)
    {
        return new List<Enemy>();
    }

    /// <summary>
    /// Collects candidates within range that are not the exclusion (bosses only if allowed), then
    /// thins them to numbers by selection sampling.
    /// </summary>
    public List<Enemy> pickRandomEnemies(int numbers, Vector3 originalRunicPos, float range, Enemy exclusion, bool canBeBoss = true)
    {
        List<Enemy> candidates = new List<Enemy>();
        //如果原始单位有exclusion就必须要搜索，或者自己的范围小于世界上最大的距离（999m）的时候也要搜索
        if (exclusion != null || range < 999)
        {
            for (int i = 0; i < this.enemiesList.Count; i++)
            {
                Enemy e = (Enemy)this.enemiesList[i];
                if (canBeBoss == false && e.isBoss) continue;
                if (utils.distanceFrom(e.transform.position, originalRunicPos) < range && !(e.Equals(exclusion)))
                {
                    candidates.Add(e);
                }
            }
        }
        else
        {
            for (int i = 0; i < this.enemiesList.Count; i++)
            {
                Enemy e = (Enemy)this.enemiesList[i];
                if (canBeBoss == false && e.isBoss) continue;
                //如果没有exclusion, 并且距离大于某个极大值的时候，不搜索任何场地上的enemy
                candidates.Add(e);
            }
        }

        // When there are no more candidates than requested, all of them are returned in list
        // order.
        if (candidates.Count <= numbers)
        {
            return candidates;
        }
        else
        {
            List<Enemy> picked = new List<Enemy>();
            int untilFilled = numbers;
            int untilTotal = candidates.Count;

            // Each candidate is taken with probability slots left over candidates left, giving
            // every candidate an equal chance while picks keep list order. Example, 2 from 5: the
            // first is taken with 2/5; if taken, the next with 1/4, otherwise with 2/4.
            foreach (Enemy e in candidates)
            {
                //当前格子数字重要性
                float eigenValue = (float)untilFilled / untilTotal;
                float randomValue = UnityEngine.Random.Range(0f, 1f);
                if (randomValue < eigenValue)
                {
                    picked.Add(e);
                    untilFilled -= 1;
                    untilTotal -= 1;
                }
                else
                {
                    untilTotal--;
                }
            }
            return picked;
        }


    }

    /// <summary>
    /// Static wrappers, so code without a MonoBehaviour instance can print and instantiate through
    /// this class.
    /// </summary>
    public static void authorizePrint(string s)
    {
        print(s);
    }

    public static GameObject authorizeInstantiate(GameObject go, Vector3 position, Quaternion q, Transform parent)
    {
        return Instantiate(go, position, q, parent);
    }

    public void enableTechTree()
    {
        ui.enableTechTree();
    }

    public void disableTechTree()
    {
        ui.disableTechTree();
    }

    public void enableShopPanel()
    {
        ui.enableShopPanel();
    }

    public void disableShopPanel()
    {
        ui.disableShopPanel();        
    }

    /// <summary>
    /// Rune levels are recalculated on every opening, but equipped runes are loaded only on this
    /// component's first opening. The page buff is refreshed after the UI opens.
    /// </summary>
    public void enableRunePage()
    {
        foreach (runeData rd in playermanager.ownedRunes)
        {
            rd.calcLevel();
        }
        if (!hasRunePageInitialized)
        {
            playermanager.updateEquippedRunes();
            hasRunePageInitialized = true;
        }
        ui.enableRunePage(playermanager);        
        playermanager.ownedRunePage.updateBuff();
    }

    public void disableRunePage()
    {
        ui.disableRunePage();
    }


    /// <summary>
    /// The player's multiplier times the difficulty factor.
    /// </summary>
    public float getRewardMultiplier(float ret, bool isCash = false)
    {
        ret = playermanager.getRewardMultiplier(ret, isCash) * calcRewardByDifficulty(isCash);
        return ret;
    }

    /// <summary>
    /// Cash is never scaled by difficulty. Other rewards get 0.5 at difficulty 0 and the difficulty
    /// value otherwise, for example 3 at difficulty 3.
    /// </summary>
    public float calcRewardByDifficulty(bool isCash = false)
    {
        float ret = 1;
        if (!isCash)
        {
            if (difficulty == 0) ret *= 0.5f;
            else ret *= difficulty;
        }
        return ret;
    }

    /// <summary>
    /// Reads the three crafting grids. A lone runic is sacrificed toward equipment at the resulting
    /// grid. Two runics with an empty resulting grid produce a new random runic. Other counts, or
    /// non-runic objects, change nothing.
    /// </summary>
    public void gridCraft()
    {
        //刷新所有有的合成格子
        List<placeableObject> gridInsertedObjs = new List<placeableObject>();
        foreach (craftingGrid cg in craftingGrids)
        {
            if (cg.placedObject != null)
            {
                gridInsertedObjs.Add(cg.placedObject);
            }
        }
        if (gridInsertedObjs.Count == 1)
        {
            if (gridInsertedObjs[0] is runic)
            {
                ((runic)gridInsertedObjs[0]).sacrificeToEquipment(resultingGrids.transform.position, false);
            }
        }
        if (gridInsertedObjs.Count == 2 && resultingGrids.placedObject == null)
        {
            if (gridInsertedObjs[0] is runic && gridInsertedObjs[1] is runic)
            {
                // Random.Range on ints excludes its max, hence the +1. Tiers 1 and 3 give 1 +
                // (1..3) = 2..4, read from runicLibraryByTier[1..3], so the library needs an entry
                // at the larger input tier's index.
                int newTierZeroBased = 1 + UnityEngine.Random.Range(Mathf.Min(gridInsertedObjs[0].tier, gridInsertedObjs[1].tier), Mathf.Max(gridInsertedObjs[0].tier, gridInsertedObjs[1].tier) + 1);
                int availablePoolThighter = theAtlas.runicLibraryByTier[newTierZeroBased - 1].Count;
                int whichOnePick = UnityEngine.Random.Range(0, availablePoolThighter);
                runicData toGenerate = theAtlas.runicLibraryByTier[newTierZeroBased - 1][whichOnePick];
                // The template is edited before cloning so the copy carries the chosen ID and
                // flag; the edits also stay on the template.
                runic.runicID = toGenerate.runicID;
                runic.inShopOrLibrary = true;
                // Spawned at this manager's x and y with z -0.2, then handed to the resulting
                // grid.
                GameObject generatedRunic = Instantiate(runic.gameObject, new Vector3(transform.position.x, transform.position.y, -0.2f), Quaternion.identity).gameObject;
                resultingGrids.acceptObject(generatedRunic.GetComponent<placeableObject>());
                // Both input runics pass their XP to the new one, with factor 0.8 and the true
                // flag.
                generatedRunic.GetComponent<runic>().absorbXP((runic)gridInsertedObjs[0], 0.8f, true);
                generatedRunic.GetComponent<runic>().absorbXP((runic)gridInsertedObjs[1], 0.8f, true);
            }
        }        
    }

    public void shiftDifficulty(int amount)
    {
        setDifficulty(difficulty + amount);
    }

    /// <summary>
    /// Clamps to 0..5, so shiftDifficulty(-1) at 0 stays at 0, then notifies the menu UI. Start
    /// calls this, so ui must already be set by then.
    /// </summary>
    public void setDifficulty(int amount)
    {
        difficulty = amount;
        if(difficulty < 0) difficulty = 0;
        if(difficulty > 5) difficulty = 5;
        ui.onMenuDifficultyModified(difficulty);
    }

    public void gainSpoil(int amount)
    {
        playermanager.gainSpoil(amount);
    }

    /// <summary>
    /// Treats spoilsDropRate as a percent: a rate of 25 returns true when a draw from 0 to 100
    /// falls below 25.
    /// </summary>
    public bool decideIfHasSpoil()
    {
        float ran = UnityEngine.Random.Range(0f, 100f);
        if (playermanager.spoilsDropRate > ran)
            return true;
        return false;
    }
}
