/*
 * Drives the game's Unity UI. It switches between the menu, battle, tech tree, shop and rune page
 * canvases, and slides the side panels with DOTween when their toggles change. It rebuilds the
 * icon lists for kinds and abilities, and writes player, wave and currency values into the text
 * fields through utils.floatToStr. Start has to run before the toggles are used: it fetches the
 * gameManager on the same GameObject, looks up the kind toggle and holders, and registers the
 * slide listeners. Apart from cached UI references, the only state it holds is a few panel flags,
 * the selected runic and whether the enemy info entries have been built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

using DG.Tweening;

public class uiManager : MonoBehaviour
{
    public GameObject gm;
    public gameManager gamemanager;
    /// <summary>
    /// Panels hidden by closeAllRightPanels. Start adds only runicDisplayer, and since the list is
    /// private, nothing outside this class can add to it.
    /// </summary>
    private List<GameObject> rightPanels = new List<GameObject>();

    public GameObject menuCanvas;
    public GameObject battleCanvas;
    public Text[] menuTexts;
    private bool inBattle = false;

    public TextMeshProUGUI cashText;
    public TextMeshProUGUI waveText;
    public TextMeshProUGUI waveAttack;
    public TextMeshProUGUI waveHealth;
    public TextMeshProUGUI soulText;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI MDPSText;
    public TextMeshProUGUI spoilCount;
    public TextMeshProUGUI[] mineTexts;
    public Image waveProgressBar;

    public GameObject techTree;
    public GameObject techTreeUI;
    public GameObject shopUI;
    public GameObject runePage;
    public GameObject runeUI;

    public GameObject runeBuffDisplayPanel;
    public itemPanel ownedRunesDisplayPanel;
    public GameObject generalText;

    public GameObject ingameworkshop;
    public bool IGWSActivated = false;

    public runic selectedRunic;
    public GameObject runicDisplayer;

    public GameObject backpack;
    public bool bpActivated = false;

    public GameObject theShop;
    public bool theShopActivated = false;

    public GameObject endBattle;
    public TextMeshProUGUI endBattleWaveCount;
    public TextMeshProUGUI endBattleScoreIndicate;
    public TextMeshProUGUI endgameSpoilCount;
    public Button endGameContinue;

    public GameObject kindDisplayer;
    public GameObject abilityDisplayer;
    public GameObject kindholder;
    public GameObject abilityholder;


    public Toggle kindSwitch;
    public Toggle abilitySwitch;
    public Toggle bpSwitch;
    public Toggle wsSwitch;

    public ToggleGroup leftGroup;
    public ToggleGroup rightGroup;

    public GameObject iconHolder;
    
    private runicDisplayManager runicdisplaymanager;
    private List<GameObject> kindsIcons = new List<GameObject>();
    private List<GameObject> abilityIcons = new List<GameObject>();

    public Text playerXP;
    public Text playerLevel;
    public healthBarManager playerXPBar;
    public Text[] drawChanceIndicators;
    public Text populationIndicator;
    public GameObject longHoldRing;
    public TextMeshProUGUI refreshPriceText;

    public bool enemyInfoPanelActivated = false;
    /// <summary>
    /// Set once updateWaveInfo has built the enemy info entries, so later waves refresh those
    /// entries instead of creating new ones.
    /// </summary>
    public bool enemyInfoPanelInitialized = false;
    public GameObject enemyInfoPanel;
    public GameObject enemyInfo;
    /// <summary>
    /// Filled by updateWaveInfo with one entry per regular enemy and then one for the boss, in that
    /// order.
    /// </summary>
    public List<enemyInfo> enemyInfoItems;

    public Text difficultyIndicator;
    public Text spoilLevelIndicator;
    public Text rewardMultIndicator;


    public Button RunePageButton;
    public GameObject runeDisplayPanel;
    public TextMeshProUGUI readLimitText;

    public GameObject timeFlask;
    public GameObject enemyFragment;
    public GameObject runeEnergy;

    public TextMeshProUGUI timeFlaskText;
    public TextMeshProUGUI enemyFragmentText;
    public TextMeshProUGUI runeEnergyText;
    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any inspector value with the gameManager on this same GameObject, which
        // onSpecialPanelDisabled and onMenuDifficultyModified read later.
        gamemanager = gameObject.GetComponent<gameManager>();

        // menuTexts needs at least four entries; the fourth takes atlas entry 13 rather than 3.
        menuTexts[0].text = runicsAtlas.UITextAtlas[0];
        menuTexts[1].text = runicsAtlas.UITextAtlas[1];
        menuTexts[2].text = runicsAtlas.UITextAtlas[2];
        menuTexts[3].text = runicsAtlas.UITextAtlas[13];

        // Must come before addToggleListeners, because the kind listener is attached to whatever
        // kindSwitch holds at that moment.
        kindSwitch = kindDisplayer.transform.Find("Toggle").GetComponent<Toggle>();

        addToggleListeners();

        // These child holders are the parents and anchor positions for the icons built in
        // updateKindsDisplayer and updateAbilityDisplayer.
        kindholder = kindDisplayer.transform.Find("holder").gameObject;
        abilityholder = abilityDisplayer.transform.Find("holder").gameObject;

        

        runicdisplaymanager = runicDisplayer.GetComponent<runicDisplayManager>();
        // Registering the runic displayer makes it hide whenever the backpack or workshop opens,
        // or another runic is selected.
        rightPanels.Add(runicDisplayer);

        // Everything except the menu starts hidden; the battle canvas only shows after
        // onGameStart.
        endBattle.SetActive(false);
        battleCanvas.SetActive(false);
        enemyInfoPanel.SetActive(false);
        shopUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    /// <summary>
    /// Fills the ring by the fraction of the hold done so far. For example, 0.5 of a 2-second hold
    /// gives fillAmount 0.25. A time of zero or one past the total hides the ring, so a released or
    /// completed hold clears it.
    /// </summary>
    public void onFLongHold(float longHoldTime, float totalTime)
    {
        if(longHoldRing == null)
        {
            // The ring is looked up lazily under upgradeGrid(Clone)/Canvas/Image, so the upgrade
            // grid clone must exist by the first call; GameObject.Find returns null when nothing
            // has that name.
            GameObject UI = GameObject.Find("upgradeGrid(Clone)");
            print(UI);
            GameObject empty = UI.transform.Find("Canvas").gameObject;
            longHoldRing = empty.transform.Find("Image").gameObject;
        }
        if (longHoldTime > totalTime || longHoldTime == 0)
        {
            longHoldRing.gameObject.SetActive(false);
        }
        else
        {
            longHoldRing.gameObject.SetActive(true);
            longHoldRing.GetComponent<Image>().fillAmount = longHoldTime / totalTime;
        }
    }

    #region Tween
    /// <summary>
    /// Each toggle slides its panel sideways by the panel's own width. It moves the partner toggle
    /// by the same amount, so the toggle stays at the panel's edge. Turning one toggle on turns its
    /// partner off, which fires the partner's listener and slides that panel back. SetUpdate(true)
    /// runs the 0.1-second tweens on unscaled time, so they still move while Time.timeScale is 0.
    /// </summary>
    public void addToggleListeners()
    {
        RectTransform kindsDisplayerTF = kindDisplayer.transform.GetComponent<RectTransform>();
        kindSwitch.onValueChanged.AddListener(
           (bool arg) =>
           {
               if (arg)
               {
                   
                   // The move is relative to the current position, so opening and closing are
                   // exact opposites. This only holds because onValueChanged fires once per actual
                   // change of the value.
                   kindDisplayer.transform.DOLocalMoveX(kindDisplayer.transform.localPosition.x + kindsDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
                   abilitySwitch.transform.DOLocalMoveX(abilitySwitch.transform.localPosition.x + kindsDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
                   // Setting this to false fires the ability listener only if it was on, sliding
                   // the ability panel back before the kind panel covers its place.
                   abilitySwitch.isOn = false;
               }
               else
               {
                   kindDisplayer.transform.DOLocalMoveX(kindDisplayer.transform.localPosition.x - kindsDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
                   abilitySwitch.transform.DOLocalMoveX(abilitySwitch.transform.localPosition.x - kindsDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
               }
           }
       );
        RectTransform abilityDisplayerTF = abilityDisplayer.transform.GetComponent<RectTransform>();


        abilitySwitch.onValueChanged.AddListener(
           (bool arg) =>
           {
               // Mirror of the kind listener: the ability panel slides right by its width and
               // pushes the kind toggle along with it.
               if (arg)
               {
                   abilityDisplayer.transform.DOLocalMoveX(abilityDisplayer.transform.localPosition.x + abilityDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
                   kindSwitch.transform.DOLocalMoveX(kindSwitch.transform.localPosition.x + abilityDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
                   kindSwitch.isOn = false;
               }
               else
               {
                   abilityDisplayer.transform.DOLocalMoveX(abilityDisplayer.transform.localPosition.x - abilityDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
                   kindSwitch.transform.DOLocalMoveX(kindSwitch.transform.localPosition.x - abilityDisplayerTF.rect.width, .1f)
                       .SetUpdate(true);
               }
           }
       );

        // The backpack's inner child named GameObject is the part that moves, and its width sets
        // the slide distance.
        RectTransform bptf = backpack.transform.Find("GameObject").GetComponent<RectTransform>();

        bpSwitch.onValueChanged.AddListener(
           (bool arg) =>
           {
               // The backpack and workshop slide left (negative x) when opened, the opposite
               // direction to the kind and ability panels.
               if (arg)
               {
                   backpack.transform.Find("GameObject").transform.DOLocalMoveX(backpack.transform.Find("GameObject").transform.localPosition.x - bptf.rect.width, .1f)
                       .SetUpdate(true);
                   wsSwitch.transform.DOLocalMoveX(wsSwitch.transform.localPosition.x - bptf.rect.width, .1f)
                       .SetUpdate(true);
                   // Opening the backpack hides the right panels first, so the runic displayer and
                   // the backpack are not shown together.
                   closeAllRightPanels();
                   wsSwitch.isOn = false;

               }
               else
               {
                   backpack.transform.Find("GameObject").transform.DOLocalMoveX(backpack.transform.Find("GameObject").transform.localPosition.x + bptf.rect.width, .1f)
                       .SetUpdate(true);
                   wsSwitch.transform.DOLocalMoveX(wsSwitch.transform.localPosition.x + bptf.rect.width, .1f)
                       .SetUpdate(true);
               }
           }
        );

        RectTransform wstf = ingameworkshop.GetComponent<RectTransform>();
        wsSwitch.onValueChanged.AddListener(
           (bool arg) =>
           {
               if (arg)
               {
                   ingameworkshop.transform.DOLocalMoveX(ingameworkshop.transform.localPosition.x - wstf.rect.width, .1f)
                       .SetUpdate(true);
                   bpSwitch.transform.DOLocalMoveX(bpSwitch.transform.localPosition.x - wstf.rect.width, .1f)
                       .SetUpdate(true);
                   // The workshop does the same as the backpack: it clears the right panels and
                   // turns the backpack toggle off, which slides the backpack back.
                   closeAllRightPanels();
                   bpSwitch.isOn = false;

               }
               else
               {
                   ingameworkshop.transform.DOLocalMoveX(ingameworkshop.transform.localPosition.x + wstf.rect.width, .1f)
                       .SetUpdate(true);
                   bpSwitch.transform.DOLocalMoveX(bpSwitch.transform.localPosition.x + wstf.rect.width, .1f)
                       .SetUpdate(true);
               }
           }
        );
    }
    #endregion



    #region onPanelActivation
    /// <summary>
    /// Each enable/disable pair swaps between the menu canvas and one full-screen panel, and shows
    /// or hides the time flask, rune energy and enemy fragment counters.
    /// </summary>
    public void enableTechTree()
    {
        techTree.SetActive(true);
        techTreeUI.SetActive(true);
        menuCanvas.SetActive(false);
        onSpecialPanelEnabled();
    }
    public void disableTechTree()
    {
        techTree.SetActive(false);
        techTreeUI.SetActive(false);
        menuCanvas.SetActive(true);
        onSpecialPanelDisabled();
    }

    public void onSpecialPanelEnabled()
    {
        timeFlask.SetActive(true);
        runeEnergy.SetActive(true);
        enemyFragment.SetActive(true);
    }
    /// <summary>
    /// Besides hiding the special counters, this refreshes the difficulty, spoil level and reward
    /// labels, because the menu they belong to becomes visible again.
    /// </summary>
    public void onSpecialPanelDisabled()
    {
        timeFlask.SetActive(false);
        runeEnergy.SetActive(false);
        enemyFragment.SetActive(false);

        onMenuDifficultyModified(gamemanager.difficulty);
    }

    public void enableShopPanel()
    {
        shopUI.SetActive(true) ;
        menuCanvas.SetActive(false);
        onSpecialPanelEnabled();
    }
    public void disableShopPanel()
    {
        shopUI.SetActive(false) ;
        menuCanvas.SetActive(true);
        onSpecialPanelDisabled();
    }
    /// <summary>
    /// The owned-runes panel is cleared and refilled on every opening, so it lists exactly the
    /// runes in p.ownedRunes whose equipped value is 0.
    /// </summary>
    public void enableRunePage(playerManager p)
    {
        runePage.SetActive(true);
        runeUI.SetActive(true);
        menuCanvas.SetActive(false);

        ownedRunesDisplayPanel.removeAllItems();
        foreach (runeData r in p.ownedRunes)
        {
            if (r.equipped == 0)
            {
                ownedRunesDisplayPanel.getItem(r, true, false);
            }
        }
        onSpecialPanelEnabled();
    }
    public void disableRunePage()
    {
        runePage.SetActive(false);
        runeUI.SetActive(false);
        menuCanvas.SetActive(true);
        onSpecialPanelDisabled();
    }

    #endregion

    #region onKindsAndAbilitiesAddition
    /// <summary>
    /// Sorts the caller's list in place, so the caller sees the new order too. All old icons are
    /// destroyed, then only kinds with a nonzero count get an icon.
    /// </summary>
    public void updateKindsDisplayer(List<abstractKind> kinds)
    {
        kinds.Sort();
        foreach (GameObject toDestroy in kindsIcons)
        {
            Destroy(toDestroy.gameObject);
        }
        kindsIcons = new List<GameObject>();
        int currObj = 0;
        foreach (abstractKind k in kinds)
        {
            if (k.getCount() != 0)
            {
                // Icons stack downward 40 units apart, starting 16 above the holder. For example,
                // the third icon (currObj 2) is placed at 16 - 80 = -64. The offset is added to
                // the world position, then each icon is stretched to 3x width and 2x height.
                GameObject a = Instantiate(iconHolder,
                    kindholder.transform.position + new Vector3(0, 16- currObj * 40, 0),
                    Quaternion.identity, kindholder.transform);
                a.transform.localScale = new Vector3(a.transform.localScale.x * 3, a.transform.localScale.y * 2, a.transform.localScale.z);
                kindsIcons.Add(a);
                a.GetComponent<iconHolder>().generateIcon(k);
                currObj += 1;
                // At most ten kind icons are shown; the rest of the list is skipped.
                if (currObj >= 10) return;
            }
        }
    }
    /// <summary>
    /// Same layout as the kinds list, but the abilities are not sorted, no cap is applied, and the
    /// filter is skillLevel instead of count.
    /// </summary>
    public void updateAbilityDisplayer(List<abstractAbility> abilities)
    {
        foreach (GameObject toDestroy in abilityIcons)
        {
            Destroy(toDestroy.gameObject);
        }
        abilityIcons = new List<GameObject>();
        
        int currObj = 0;
        foreach (abstractAbility k in abilities)
        {
            if (k.skillLevel != 0)
            {
                GameObject a = Instantiate(iconHolder,
                    abilityholder.transform.position + new Vector3(0, 16 - currObj * 40, 0),
                    Quaternion.identity, abilityholder.transform);
                a.transform.localScale = new Vector3(a.transform.localScale.x * 3, a.transform.localScale.y * 2, a.transform.localScale.z);

                abilityIcons.Add(a);
                a.GetComponent<iconHolder>().generateIcon(k);
                currObj += 1;
            }
        }
    }
    #endregion

    #region onRunicClicked
    /// <summary>
    /// The right panels are closed before the displayer is activated. Closing them afterwards would
    /// hide it again, since runicDisplayer is one of them.
    /// </summary>
    public void selectRunic(runic runic)
    {
        selectedRunic = runic;
        closeAllRightPanels();
        runicDisplayer.SetActive(true);
        runicdisplaymanager.updateDisplay(runic);
    }
    public void unSelectRunic(runic runic)
    {
        // Only the runic currently on display can close the panel; unselecting any other runic
        // leaves the current selection shown.
        if (selectedRunic != null && selectedRunic.Equals(runic))
        {
            selectedRunic = null;
            closeAllRightPanels();
            runicDisplayer.SetActive(false);
            runicdisplaymanager.loseSelected();
            
        }
    }
    #endregion


    /// <summary>
    /// Runes and their runeData records share one display panel; runeDisplayManager keeps the
    /// selected rune and the selected runeData in separate fields.
    /// </summary>
    public void selectRune(rune r)
    {
        runeDisplayPanel.SetActive(true);
        runeDisplayPanel.GetComponent<runeDisplayManager>().updateDisplay(r); ;
    }
    public void selectRuneData(runeData r)
    {
        runeDisplayPanel.SetActive(true);
        runeDisplayPanel.GetComponent<runeDisplayManager>().updateDisplay(r); ;
    }
    public void unselectRune(rune r)
    {
        // The panel closes only if the given rune is the one it currently shows, so a stale
        // unselect does not close a newer selection.
        if(runeDisplayPanel.GetComponent<runeDisplayManager>().selectedRune != null && runeDisplayPanel.GetComponent<runeDisplayManager>().selectedRune.Equals(r))
        {
            runeDisplayPanel.SetActive(false);
            runeDisplayPanel.GetComponent<runeDisplayManager>().loseSelected();
        }
    }
    public void unselectRuneData(runeData r)
    {
        if (runeDisplayPanel.GetComponent<runeDisplayManager>().selectedRuneData != null && runeDisplayPanel.GetComponent<runeDisplayManager>().selectedRuneData.Equals(r))
        {
            runeDisplayPanel.SetActive(false);
            runeDisplayPanel.GetComponent<runeDisplayManager>().loseSelected();
        }
    }
    #region onGameEvent
    public void onGameStart(playerManager playermanager)
    {
        menuCanvas.SetActive(false);
        battleCanvas.SetActive(true);
        enemyInfoPanel.SetActive(false);
        inBattle = true;
        updateAllInfo(playermanager);
    }
    /// <summary>
    /// The results screen shows the static wave counter and the player's score and spoils. Continue
    /// stays disabled while any spoils remain; keepUpdateSpoils re-enables it once their count
    /// reaches zero.
    /// </summary>
    public void onGameEnd(playerManager playermanager)
    {
        inBattle = false;
        onSpecialPanelEnabled();
        updateAllInfo(playermanager);
        endBattle.SetActive(true);
        endBattleWaveCount.text = waveManager.waveNumber.ToString();
        endBattleScoreIndicate.text = playermanager.score.ToString();
        endgameSpoilCount.text = playermanager.numSpoils.ToString();
        runicDisplayer.SetActive(false);
        theShop.SetActive(false);
        battleCanvas.SetActive(false);
        endGameContinue.interactable = (playermanager.numSpoils==0);
    }

    /// <summary>
    /// Without arguments it updates the end-battle spoil label and continue button; other screens
    /// can pass their own label and button to apply the same rule.
    /// </summary>
    public void keepUpdateSpoils(playerManager playermanager,
        TextMeshProUGUI spoilCount = null, Button continueButton = null)
    {
        if (spoilCount == null)
        {
            spoilCount = endgameSpoilCount;
        }
        if (continueButton == null)
        {
            continueButton = endGameContinue;
        }
        spoilCount.text = playermanager.numSpoils.ToString();
        continueButton.interactable = (playermanager.numSpoils == 0);
    }

    public void backToMenu(playerManager playermanager)
    {
        endBattle.SetActive(false);
        menuCanvas.SetActive(true);
        onSpecialPanelDisabled();
        updateAllInfo(playermanager);
    }
    #endregion

    #region onInfoChanged
    /// <summary>
    /// Refreshes cash, mines, soul and the three special currencies; score, wave, XP and population
    /// have their own update methods.
    /// </summary>
    public void updateAllInfo(playerManager playermanager)
    {
        updateCashInfo(playermanager);
        updateMinesInfo(playermanager);
        updateSoulInfo(playermanager);
        updateEnemyFragmentInfo(playermanager.enemyShards);
        updateRuneEnergyInfo(playermanager.runeEnergy);
        updateTimeFlaskInfo(playermanager.timeFlask);
    }
    public void updateWaveInfo(waveManager w)
    {
        waveText.text = waveManager.waveNumber.ToString();
        waveAttack.text = utils.floatToStr(w.waveAttack);
        waveHealth.text = utils.floatToStr(w.waveHealth);

        // The entries are built from the first wave's enemy array plus its boss. Later calls only
        // re-initialize those same entries with the new wave, so the entries keep the first wave's
        // roster.
        if (!enemyInfoPanelInitialized)
        {
            Transform holder = enemyInfoPanel.transform.Find("holder").transform;

            for (int i = 0; i < w.enemy.Length; i++)
            {
                Enemy e = w.enemy[i].GetComponent<Enemy>();
                GameObject tempHolder = Instantiate(enemyInfo, holder.transform);
                tempHolder.GetComponent<enemyInfo>().initialize(e, w);
                enemyInfoItems.Add(tempHolder.GetComponent<enemyInfo>());
            }
            Enemy be = w.bossEnemy.GetComponent<Enemy>();
            GameObject tempBossHolder = Instantiate(enemyInfo, holder.transform);
            tempBossHolder.GetComponent<enemyInfo>().initialize(be, w);
            enemyInfoItems.Add(tempBossHolder.GetComponent<enemyInfo>());
            enemyInfoPanelInitialized = true; 
        }
        else
        {
            foreach(enemyInfo item in enemyInfoItems)
            {
                item.initialize(w);
            }
        }
    }
    public void updateCashInfo(float cashNum){
        cashText.text = utils.floatToStr(cashNum);
    }
    public void updateCashInfo(playerManager playermanager){
        cashText.text = utils.floatToStr(playermanager.cash);
    }
    public void updateMinesInfo(float[] minesNum)
    {
        // Bounded by the shorter array, so extra values or extra labels are ignored.
        for (int i = 0; i < Mathf.Min(minesNum.Length, mineTexts.Length); i++)
        {
            mineTexts[i].text = utils.floatToStr(minesNum[i]);
        }
    }
    public void updateMinesInfo(playerManager playermanager)
    {
        // Unlike the float[] overload, this one loops over the player's mines, so mineTexts needs
        // at least that many labels.
        for (int i = 0; i < playermanager.mines.Length; i++)
        {
            mineTexts[i].text = utils.floatToStr(playermanager.mines[i]);
        }
    }
    public void updateScoreInfo(float scoreNum)
    {
        scoreText.text = utils.floatToStr(scoreNum);
    }
    public void updateMDPSInfo(float MDPS)
    {
        MDPSText.text = utils.floatToStr(MDPS);
    }
    public void updateSoulInfo(float soulNum)
    {
        soulText.text = utils.floatToStr(soulNum);
    }
    public void updateSoulInfo(playerManager playermanager)
    {
        soulText.text = utils.floatToStr(playermanager.soul);
    }

    #endregion


    #region EventHandlers
    public void closeAllRightPanels()
    {
        foreach(GameObject panel in rightPanels)
        {
            panel.SetActive(false);
        }
    }
    /// <summary>
    /// Flips the workshop toggle from its current state. Setting isOn fires the slide listener in
    /// addToggleListeners, so the panel moves through the same path as a direct click.
    /// </summary>
    public void inGameWSActivate()
    {
        IGWSActivated = !wsSwitch.isOn;
        if (IGWSActivated)
        {
            closeAllRightPanels();
        }
        wsSwitch.isOn = IGWSActivated;
    }
    public void backpackActivate()
    {
        // Same pattern as the workshop: the flag mirrors the new toggle state, and the toggle's
        // listener does the slide.
        bpActivated = !bpSwitch.isOn;
        if (bpActivated)
        {
            closeAllRightPanels();
        }
        bpSwitch.isOn = bpActivated;
    }
    public void theShopActivate()
    {
        // Tracks its own flag instead of reading theShop's active state, so the flag and the
        // object's visibility match only while theShop is changed through this method.
        theShopActivated = !theShopActivated;
        theShop.SetActive(theShopActivated);
    }
    public void enemyPanelActivate()
    {
        
        // Toggles from the panel's own active state, so it needs no separate flag.
        enemyInfoPanel.SetActive(!enemyInfoPanel.activeSelf);
    }
    #endregion
    /// <summary>
    /// Yellow marks the buffer phase between waves. Values above 1 are drawn as a full bar.
    /// </summary>
    public void setProgressBar(float percentage, bool isbuffer)
    {
        if (isbuffer)
        {
            waveProgressBar.color = Color.yellow;
        }
        else
        {
            waveProgressBar.color = new Color(0, 240, 255);
        }
        if (percentage <= 1)
        {
            waveProgressBar.fillAmount = percentage;
        }
        else
        {
            waveProgressBar.fillAmount = 1;
        }
    }

    public void updataPlayerXPandLevel(playerManager playermanager)
    {
        // The bar gets the fraction of the way to the next level; for example, 30 XP of 120 gives
        // 0.25.
        playerXPBar.setHealthBar(playermanager.playerXP/ playermanager.xpUntilUpgrade);
        playerXP.text = utils.floatToStr(playermanager.playerXP) + " / " + utils.floatToStr(playermanager.xpUntilUpgrade);
        playerLevel.text = "L " + playermanager.playerLevel;
        // Writes as many draw chances as there are both indicators and chance entries.
        for(int i = 0; i < Mathf.Min(drawChanceIndicators.Length, playermanager.drawChance.Length); i++)
        {
            drawChanceIndicators[i].text = playermanager.drawChance[i].ToString();
        }
    }
    public void updatePopulationInfo(playerManager playermanager)
    {
        populationIndicator.text = playermanager.currentPopulation.ToString() + " / " + playermanager.getMaxPopulation().ToString();
    }
    public void updateRefreshPriceInfo(playerManager playermanager)
    {
        // The label is found lazily as the first TextMeshProUGUI under the player's second special
        // grid, so that grid must exist by the first call.
        if(refreshPriceText == null)
        {
            refreshPriceText = playermanager.gm.specialGrids[1].GetComponentInChildren<TextMeshProUGUI>();
        }
        refreshPriceText.text = "$ " + playermanager.refreshCost.ToString();
    }

    public void flickerPriceText()
    {
        flickerText(refreshPriceText, Color.red);
    }

    public void flickerText(TextMeshProUGUI toFlicker, Color color)
    {
        // This check keeps a second routine from starting while the text shows the flicker color,
        // which would otherwise store that color as the one to restore.
        if (toFlicker.color != color)
        {
            StartCoroutine(flickerRoutine(toFlicker, color, 5));
        }
    }

    /// <summary>
    /// Alternates between the flicker color and the stored color every 0.1 seconds. With times = 5
    /// that is ten waits, about one second. WaitForSeconds uses scaled time, so the flicker pauses
    /// while Time.timeScale is 0.
    /// </summary>
    public IEnumerator flickerRoutine(TextMeshProUGUI toFlicker, Color color, int times)
    {
        Color sto = toFlicker.color;
        for (int i = 0; i < times; i++)
        {
            toFlicker.color = color;
            yield return new WaitForSeconds(0.1f);
            toFlicker.color = sto;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void onMenuDifficultyModified(int amount)
    {
        // Fetched again here because this can be called through onSpecialPanelDisabled before
        // Start has assigned gamemanager.
        if (gamemanager == null)
        {
            gamemanager = gameObject.GetComponent<gameManager>();
        }
        // Difficulty names are stored from atlas index 3 on; for example, difficulty 2 shows entry
        // 5.
        difficultyIndicator.text = amount.ToString() +": "+ runicsAtlas.UITextAtlas[3+amount];
        spoilLevelIndicator.text = "LV: " + gamemanager.calcSpoilByDifficulty().ToString();

        string evaluativeReward = utils.floatToStr(gamemanager.calcRewardByDifficulty(), true, false, false);

        // Once the rune page has buffs, the label shows getRewardMultiplier(1) instead of the
        // plain difficulty reward, so rune effects are included.
        if (gamemanager.playermanager.ownedRunePage.allRuneBuff != null)
        {
            evaluativeReward = utils.floatToStr(gamemanager.getRewardMultiplier(1), true, false, false);
        }

        rewardMultIndicator.text = "x " + evaluativeReward;
    }

    public void updateSpoilsInfo(playerManager player)
    {
        spoilCount.text = player.numSpoils.ToString();
    }

    public void updateRuneBuffDisplay(runePageBuffs buffs)
    {
        Transform buffDisplayHolder = runeBuffDisplayPanel.transform;
        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < buffDisplayHolder.childCount; i++)
        {
            Destroy(buffDisplayHolder.GetChild(i).gameObject);
        }
        // Buff slot i is labelled by the atlas entry keyed by i as a string; slots with no entry
        // are skipped. Each line reads name, "+ ", the buff value and the short description.
        for (int i = 0; i < buffs.buffs.Length; i++)
        {
            if (runicsAtlas.runeEntriesTextAtlas.ContainsKey(i.ToString()))
            {
                description tempDes = (description)runicsAtlas.runeEntriesTextAtlas[i.ToString()];
                GameObject tempDisplayHolder = Instantiate(generalText, runeBuffDisplayPanel.transform);
                TextMeshProUGUI text = tempDisplayHolder.GetComponent<TextMeshProUGUI>();
                text.text = tempDes.name + "+ " + buffs.buffs[i].ToString() + tempDes.simple_description;
            }
        }
    }

    public void updateRunePageButton(bool on)
    {
        RunePageButton.gameObject.SetActive(on);
    }

    /// <summary>
    /// Shows the rune page button only when the player has unlocked runes, and refreshes the read
    /// limit label.
    /// </summary>
    public void onPlayerReinitialized(playerManager player)
    {
        updateRunePageButton(player.unlockedRunes);

        readLimitText.text = utils.floatToStr(player.readLimit);
    }

    public void updateRuneEnergyInfo(float amount)
    {
        runeEnergyText.text = utils.floatToStr(amount);
    }
    public void updateEnemyFragmentInfo(float amount)
    {
        enemyFragmentText.text = utils.floatToStr(amount);
    }
    public void updateTimeFlaskInfo(float amount)
    {
        timeFlaskText.text = utils.floatToStr(amount);
    }
}
