/*
 * Holds an upgrade tree of nodes that the player buys with a soul price and five mine-resource
 * prices, and folds the bonuses of all nodes into player stats. techtreeManager keeps the node
 * list and the single open details panel. Each stat is computed by passing a starting value
 * through every node in allNodes order. The base abstractNode returns that value unchanged, and
 * each subclass adjusts only the stat it overrides. abstractNode handles hover and click
 * selection, colouring, prerequisites, affordability and per-level price growth, while subclasses
 * set their ID, cap, prices and buff around base.Start. Levels are saved and restored as an int
 * array in list order.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Excel;

/// <summary>
/// Scene-level owner of the tree: the node list, the details panel and the currently shown node.
/// Its calc and get methods fold over allNodes, so a node affects a stat only through the virtual
/// method it overrides.
/// </summary>
public class techtreeManager : MonoBehaviour
{

    public playerManager player;
    /// <summary>
    /// Index order is the save format: toIntArr and setByIntArr pair entry i with element i, so
    /// reordering this list moves saved levels onto other nodes.
    /// </summary>
    public List<abstractNode> allNodes = new List<abstractNode>();

    /// <summary>
    /// runeUnlocked reads this node's buffAmount; runeUnlock sets it to 0 in Start and to 1 once
    /// bought.
    /// </summary>
    public abstractNode runeUnlockedNode;

    /// <summary>
    /// Panel carrying the nodeDisplayManager; hidden at Start and shown while a node is selected.
    /// </summary>
    public GameObject techTreeDisplay;

    public abstractNode selectedNode;

    // Start is called before the first frame update
    public void Start()
    {
        techTreeDisplay.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Shows the panel filled for node and records it; upgrade calls this again after a level-up so
    /// the panel redraws with the new level and prices.
    /// </summary>
    public void selectNode(abstractNode node)
    {
        techTreeDisplay.SetActive(true);
        techTreeDisplay.GetComponent<nodeDisplayManager>().updateDisplay(node);
        selectedNode = node;
    }

    /// <summary>
    /// Hides the panel only if node is the one currently shown, so unselecting a stale node does
    /// not close a panel opened for another node.
    /// </summary>
    public void unSelectNode(abstractNode node)
    {
        if (selectedNode != null && (selectedNode).Equals(node))
        {
            techTreeDisplay.SetActive(false);
            selectedNode = null;
        }
    }

    /// <summary>
    /// Each node returns the cash after its own bonus, and that result feeds the next node. climb
    /// and origin add their buffAmount, so origin at 5 levels (50) and climb at 3 levels (30) turn
    /// 100 into 180.
    /// </summary>
    public float calculateStartingCash(float startingCash)
    {
        foreach (abstractNode node in allNodes)
        {
            startingCash = node.calculateStartingCash(startingCash);
        }

        return startingCash;
    }

    /// <summary>
    /// The same array is passed through every node and the overrides write into it in place, so the
    /// caller's array is changed as well as returned. hidden adds to index 0 and responsibility to
    /// index 1.
    /// </summary>
    public float[] calcBonusStats(float[] bonusStats)
    {
        foreach (abstractNode node in allNodes)
        {
            bonusStats = node.calcBonusStats(bonusStats);
        }

        return bonusStats;
    }

    /// <summary>
    /// Works like calcBonusStats: explore adds 0.05 per level at index 0 and growth adds 0.04 per
    /// level at index 2, so both at their caps add 0.1 and 0.12.
    /// </summary>
    public float[] calcStatsMult(float[] statsMult)
    {
        foreach (abstractNode node in allNodes)
        {
            statsMult = node.calcStatsMult(statsMult);
        }
        return statsMult;
    }



    /// <summary>
    /// Snapshot of every node's level in allNodes order, used for saving.
    /// </summary>
    public int[] toIntArr()
    {
        int[] res = new int[allNodes.Count];
        for (int i = 0; i < res.Length; i++)
        {
            res[i] = allNodes[i].level;
        }
        return res;
    }


    /// <summary>
    /// Restores levels by index and stops at the shorter of the array and the list, so a save of a
    /// different length never reads past either end. Each node is raised through increaseLevelTo,
    /// which rebuilds prices and buffs one level at a time.
    /// </summary>
    public void setByIntArr(int[] arr)
    {
        for (int i = 0; i < Mathf.Min(arr.Length, allNodes.Count); i++)
        {
            allNodes[i].increaseLevelTo(arr[i]);
        }
    }


    /// <summary>
    /// Takes the maximum, not the sum, with 1 as the floor: light gives 2 and astral gives 3, so
    /// owning both yields 3 and owning neither yields 1.
    /// </summary>
    public int getPlayerMiningAbility()
    {
        int miningAbility = 1;
        foreach (abstractNode node in allNodes)
        {
            miningAbility = Mathf.Max(miningAbility, node.getMiningAbility());
        }
        return miningAbility;
    }

    /// <summary>
    /// Starts at 1.0 and lets each node scale it. infrastructure and infrastructureII each multiply
    /// by 1 + 0.1 per level, so levels 2 and 3 give 1.0 × 1.2 × 1.3 = 1.56.
    /// </summary>
    public float getPlayerMiningEfficiency()
    {
        float miningEfficiency = 1.0f;
        foreach (abstractNode node in allNodes)
        {
            miningEfficiency = node.calculateMiningEfficiency(miningEfficiency);
        }
        return miningEfficiency;
    }


    /// <summary>
    /// recycle adds 1 per level to the incoming rate.
    /// </summary>
    public float calcSpoilDropRate(float rate)
    {
        foreach (abstractNode node in allNodes)
        {
            rate = node.calculateSpoilsRate(rate);
        }
        return rate;
    }

    /// <summary>
    /// greed adds one per level bought to the incoming spoil level.
    /// </summary>
    public int calcSpoilLevel(int level)
    {
        foreach (abstractNode node in allNodes)
        {
            level = node.calculateSpoilsLevel(level);
        }
        return level;
    }

    /// <summary>
    /// ghost adds 0.2 per level, reaching 1.0 at its cap of 5.
    /// </summary>
    public float calcRunicUpgradeHaste(float haste)
    {
        foreach (abstractNode node in allNodes)
        {
            haste = node.calculateRunicUpgradeHaste(haste);
        }
        return haste;
    }

    /// <summary>
    /// knowledge multiplies by its buffAmount, which goes 1, 10, 100 as it levels, so this stat is
    /// scaled rather than added to.
    /// </summary>
    public float calcReadAbility(float readAbility)
    {
        foreach (abstractNode node in allNodes)
        {
            readAbility = node.calcReadAbility(readAbility);
        }
        return readAbility;
    }

    /// <summary>
    /// Sum starting from 0; world contributes one slot per level bought.
    /// </summary>
    public int getExtraSlots()
    {
        int slots = 0;
        foreach (abstractNode node in allNodes)
        {
            slots += node.getExtraSlots();
        }
        return slots;
    }

    /// <summary>
    /// Sum starting from 0; preparation contributes 1 once bought.
    /// </summary>
    public int getNumOfSpecRowsBonus()
    {
        int result = 0;
        foreach (abstractNode node in allNodes)
        {
            result += node.getSpecRowsBonus();
        }
        return result;
    }


    /// <summary>
    /// relax subtracts its buffAmount, so b = 10 becomes 9 after one purchase.
    /// </summary>
    public int calcRuneLevelBase(int b)
    {
        int result = b;
        foreach (abstractNode node in allNodes)
        {
            result = node.calcRuneLevelBase(result);
        }
        return result;
    }

    /// <summary>
    /// True whenever the assigned node's buffAmount is anything other than 0.
    /// </summary>
    public bool runeUnlocked() 
    {
        return runeUnlockedNode.buffAmount != 0;
    }

}

/// <summary>
/// Base for every tree node: it reacts to mouse hover and clicks, tracks selection colours, checks
/// prerequisites and cost, and raises level and prices. Its stat hooks return their input or 0, so
/// a subclass changes only the stats it overrides.
/// </summary>
public class abstractNode : MonoBehaviour
{
    public Vector3 generatePlace = new Vector3(0, 0, 0);
    public bool selected;
    public bool hovered;


    public iconHolder nodeIconHolder;
    public GameObject nodeIcon;


    /// <summary>
    /// One price per mine type, indexed 0 to 4; playerCanAffordMine rejects indexes outside that
    /// range.
    /// </summary>
    public float[] minesPrice = new float[5];
    /// <summary>
    /// Factor applied to soulPrice and to each mine price on every level gained.
    /// </summary>
    public float levelUpMult = 1.2f;

    public abstractNode[] Nexts;
    /// <summary>
    /// Connector objects drawn from this node; they are switched off while the node is hidden and
    /// turned yellow by lighten.
    /// </summary>
    public GameObject[] connects;

    /// <summary>
    /// Prerequisites checked by unlocked.
    /// </summary>
    public abstractNode[] prevNodes;

    public int level;
    public int maxLevel;

    public float soulPrice;
    public float levelUpAdder;

    public techtreeManager techtreemanager;

    public string nodeName;
    public string nodeID = "";
    public string simple_des;
    public string full_des;
    public string favour_des;
    public SpriteRenderer frameSprite;
    public SpriteRenderer imageSprite;

    public runicsAtlas atlas;

    /// <summary>
    /// Stays -1 until a subclass Start sets its initial value; subclasses then change it in
    /// increaseLevel and read it in their stat overrides.
    /// </summary>
    public float buffAmount = -1;
    public bool isHidden;

    public Color baseColor = Color.white;

    public bool isPercentage;

    public bool isBoolean;
    /// <summary>
    /// Defaults to true, and base.Start lightens root nodes. Every subclass here sets it to false
    /// before calling base.Start. unlocked treats a root prerequisite as met whatever its level.
    /// </summary>
    public bool isrootNode = true;

    public string buffSign = "+ ";

    /// <summary>
    /// Finds the child sprites at the paths "visible" and "visible/image" and the manager on a
    /// parent, so a node must sit under a techtreeManager and have those children.
    /// </summary>
    public void Awake()
    {
        frameSprite = transform.Find("visible").gameObject.GetComponent<SpriteRenderer>();
        imageSprite = transform.Find("visible/image").gameObject.GetComponent<SpriteRenderer>();
        techtreemanager = GetComponentInParent<techtreeManager>();
    }




    /// <summary>
    /// Reads nodeID, isHidden and isrootNode, which is why subclasses set those before calling
    /// base.Start. The atlas entry for nodeID supplies the displayed name and texts.
    /// </summary>
    public void Start()
    {
        unlocked();
        atlas = GameObject.Find("atlasManager").GetComponent<runicsAtlas>();
        simple_des = ((description)atlas.nodeTextAtlas[nodeID]).simple_description;
        nodeName=((description)atlas.nodeTextAtlas[nodeID]).name;
        full_des=((description)atlas.nodeTextAtlas[nodeID]).full_description;
        favour_des=((description)atlas.nodeTextAtlas[nodeID]).favour_description;
        if (isHidden)
        {
            // Alpha 0 makes both sprites fully transparent until select or lighten recolours them.
            frameSprite.color = new Color(255, 255, 255, 0);
            imageSprite.color = new Color(255, 255, 255, 0);
            foreach(GameObject g in connects)
            {
                g.SetActive(false);
            }
        }
        if (isrootNode)
        {
            lighten();
        }
    }

    /// <summary>
    /// Releasing either the left or the right mouse button while the cursor is over this node
    /// toggles its selection.
    /// </summary>
    protected void Update()
    {
        if (hovered)
        {
            if (Input.GetMouseButtonUp(1)||Input.GetMouseButtonUp(0))
            {
                selectOrUnselect();
            }
        }
    }

    /// <summary>
    /// Only affordability is checked here; the level cap and prerequisites are checked by
    /// canBeUpgraded. After paying, the node is reselected to refresh the panel, and then player
    /// data is saved.
    /// </summary>
    public virtual void upgrade()
    {
        if (!techtreemanager.player.canAfford(soulPrice, minesPrice))
        {
            return;
        }
        techtreemanager.player.purchase(soulPrice, minesPrice);
        increaseLevel();
        techtreemanager.selectNode(this);
        techtreemanager.player.savePlayerData();
    }



    /// <summary>
    /// Price growth adds levelUpAdder and then multiplies. With soulPrice 1000, adder 0 and the
    /// default factor 1.2, the next level costs 1200 souls and a mine price of 100 becomes 120.
    /// lighten marks the node as owned.
    /// </summary>
    public virtual void increaseLevel()
    {
        level++;
        soulPrice += levelUpAdder;
        soulPrice *= levelUpMult;
        for (int i = 0; i < minesPrice.Length; i++)
        {
            minesPrice[i] *= levelUpMult;
        }
        lighten();
    }

    /// <summary>
    /// Only raises the level, never lowers it, and does not stop at maxLevel. Each step goes
    /// through the overridable increaseLevel, so subclass side effects repeat once per level.
    /// </summary>
    public virtual void increaseLevelTo(int level)
    {
        if (level < 0)
        {
            level = 0;
        }
        while (this.level < level)
        {
            increaseLevel();
        }
    }


    /// <summary>
    /// The previous state is kept first because clearing all selections below also clears this
    /// node. As a result, clicking the selected node turns it off, and clicking any other node
    /// moves the selection there.
    /// </summary>
    public virtual void selectOrUnselect()
    {
        bool preSelected = selected;
        foreach (abstractNode node in techtreemanager.allNodes)
        {
            if (node.selected)
            {
                node.unselect();
            }
        }
        if (preSelected)
        {
            unselect();
        }
        else
        {
            select();
        }
    }

    /// <summary>
    /// Restores baseColor, which is white or, once the node has been lightened, yellow.
    /// </summary>
    public virtual void unselect()
    {
        selected = false;
        techtreemanager.unSelectNode(this);
        frameSprite.GetComponent<SpriteRenderer>().color = baseColor;
        imageSprite.GetComponent<SpriteRenderer>().color = baseColor;
    }

    public void unhidden()
    {
        isHidden = false;
        foreach (GameObject g in connects)
        {
            g.SetActive(true);
        }
    }
    /// <summary>
    /// Also sets baseColor, so hover-exit and unselect later return the node to yellow instead of
    /// white.
    /// </summary>
    public void lighten()
    {
        unhidden();
        baseColor = Color.yellow;
        frameSprite.GetComponent<SpriteRenderer>().color = Color.yellow;
        imageSprite.GetComponent<SpriteRenderer>().color = Color.yellow;
    
        foreach (GameObject g in connects)
        {
            g.GetComponentInChildren<SpriteRenderer>().color=Color.yellow;
        }
    }

    /// <summary>
    /// Selecting a hidden node reveals its connectors; red marks the selected node.
    /// </summary>
    public virtual void select()
    {
        if (isHidden)
        {
            unhidden();
        }
        selected = true;
        techtreemanager.selectNode(this);
        frameSprite.GetComponent<SpriteRenderer>().color = Color.red;
        imageSprite.GetComponent<SpriteRenderer>().color = Color.red;
    }

    public void OnMouseEnter()
    {
        hovered = true;
    }

    /// <summary>
    /// The grey hover tint applies only to visible, unselected nodes, so it never covers the red
    /// selection or shows a hidden node's frame.
    /// </summary>
    public void OnMouseOver()
    {
        hovered = true;
        if (!selected)
        {
            if (!isHidden)
            {
                frameSprite.GetComponent<SpriteRenderer>().color = Color.grey;
            }
        }

    }

    public void OnMouseExit()
    {
        hovered = false;
        if (!selected)
        {
            if (!isHidden)
            {
                frameSprite.GetComponent<SpriteRenderer>().color = baseColor;
            }
        }

    }

    /// <summary>
    /// True only when the node is affordable, below maxLevel and has its prerequisites met.
    /// </summary>
    public bool canBeUpgraded()
    {
        if (!techtreemanager.player.canAfford(soulPrice, minesPrice) || level >= maxLevel || !unlocked())
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool playerCanAffordSoul()
    {
        return techtreemanager.player.canAffordSoul(soulPrice);
    }

    public bool playerCanAffordMine(int mineType)
    {
        if (mineType > 4 || mineType < 0)
        {
            return false;
        }
        else
        {
            return techtreemanager.player.canAffordMine(minesPrice[mineType], mineType);
        }
    }

    /// <summary>
    /// Every non-root prerequisite needs level 1 or more; an empty prevNodes array counts as
    /// unlocked.
    /// </summary>
    public bool unlocked()
    {
        bool res = true;
        foreach (abstractNode node in prevNodes)
        {
            if (!node.isrootNode && node.level < 1)
            {
                res = false;
            }
        }
        return res;
    }

    /// <summary>
    /// Default stat hooks: each returns its input unchanged, or 0 for the summed and maxed getters,
    /// so a node adds nothing to stats it does not override.
    /// </summary>
    public virtual float calculateStartingCash(float startingCash)
    {
        return startingCash;
    }

    public virtual float[] calcBonusStats(float[] bonusStats)
    {
        return bonusStats;
    }

    public virtual float[] calcStatsMult(float[] statsMult)
    {
        return statsMult;
    }

    public virtual int getBonusWSLevel()
    {
        return 0;
    }

    public virtual int getMiningAbility()
    {
        return 0;
    }

    public virtual float calculateMiningEfficiency(float efficiency)
    {
        return efficiency;
    }

    public virtual float calculateSpoilsRate(float rate)
    {
        return rate;
    }
    public virtual int calculateSpoilsLevel(int level)
    {
        return level;
    }

    public virtual float calculateRunicUpgradeHaste(float haste)
    {
        return haste;
    }

    public virtual float calcReadAbility(float readAbility)
    {
        return readAbility;
    }

    public virtual int getExtraSlots()
    {
        return 0;
    }
        
    public virtual int getSpecRowsBonus()
    {
        return 0;
    }

    public virtual int calcRuneLevelBase(int b)
    {
        return b;
    }

}

/// <summary>
/// Single-level node that sets mining ability to 2 once bought. Before that it reports 0, which the
/// manager's floor of 1 absorbs.
/// </summary>
public class light: abstractNode
{
    /// <summary>
    /// nodeID and isrootNode are set before base.Start, which looks up texts by nodeID and lightens
    /// root nodes; prices and caps are set afterwards. This Start hides the base method rather than
    /// overriding it, so Unity calls it instead and it must call base.Start itself.
    /// </summary>
    public void Start()
    {
        nodeID = "light";
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 1000;
        float[] tmp ={100,0,0,0,0 };
        minesPrice = tmp;
        buffAmount = 0;
        isBoolean = true;
    }
    /// <summary>
    /// Forwards to the protected base Update so hover clicks still work.
    /// </summary>
    void Update()
    {
        base.Update();
    }

    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount = 2;
    }

    public override int getMiningAbility()
    {
        return (int)buffAmount;
    }
}

/// <summary>
/// Like light, but sets mining ability to 3, which wins over light's 2 in the manager's maximum.
/// </summary>
public class astral : abstractNode
{
    public void Start()
    {
        nodeID = "astral";
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 2000;
        float[] tmp ={500,500,0,0,0 };
        minesPrice = tmp;
        buffAmount = 0;
        isBoolean = true;
    }
    void Update()
    {
        base.Update();
    }

    public override void increaseLevel()
    {

        base.increaseLevel();
        buffAmount = 3;
    }

    public override int getMiningAbility()
    {
        return (int)buffAmount;
    }
}

public class relax : abstractNode
{
    public void Start()
    {
        nodeID = "relax";
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 5000;
        float[] tmp ={1000,1000,1000,0,0 };
        minesPrice = tmp;
        buffAmount = 0;
        buffSign = "- ";
        levelUpMult = 2;
    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// buffAmount is raised before the player is reinitialized and each owned rune recalculates its
    /// level. Anything read back through calcRuneLevelBase during those calls therefore already
    /// includes the new reduction. base.increaseLevel then raises the level and prices.
    /// </summary>
    public override void increaseLevel()
    {
        buffAmount++;
        techtreemanager.player.reInitializePlayer();
        foreach(runeData r in techtreemanager.player.ownedRunes)
        {
            r.calcLevel();
        }
        base.increaseLevel();
    }

    public override int calcRuneLevelBase(int b)
    {
        return b - (int)buffAmount;
    }
}

public class explore : abstractNode
{
    public void Start()
    {
        nodeID = "explore";
        isrootNode = false;
        base.Start();
        maxLevel = 2;
        soulPrice = 200;
        float[] tmp = { 100, 0, 0, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;
        isPercentage = true;
        levelUpMult = 2;
    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Level 1 gives 0.05 and level 2 gives 0.1; with levelUpMult 2, prices double per level.
    /// </summary>
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount += 0.05f;
    }
    public override float[] calcStatsMult(float[] statsMult)
    {
        statsMult[0] += buffAmount;
        return statsMult;
    }
}

public class climb : abstractNode
{
    public void Start()
    {
        nodeID = "climb";
        isrootNode = false;
        base.Start();
        maxLevel = 3;
        soulPrice = 400;
        float[] tmp = { 540, 270, 0, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// The buff is raised before the player recalculates starting cash, so a recalculation that
    /// reads calculateStartingCash sees the new +10.
    /// </summary>
    public override void increaseLevel()
    {
        
        base.increaseLevel();
        buffAmount += 10;
        techtreemanager.player.calculateStartingCash();
    }

    public override float calculateStartingCash(float startingCash)
    {
        return startingCash + buffAmount;
    }
}

public class origin : abstractNode
{
    public void Start()
    {
        nodeID = "origin";
        isrootNode = false;
        base.Start();
        maxLevel = 5;
        soulPrice = 60;
        float[] tmp = { 50, 0, 0, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Same pattern as climb: +10 starting cash per level, reaching 50 at five levels.
    /// </summary>
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount += 10;
        techtreemanager.player.calculateStartingCash();
    }

    public override float calculateStartingCash(float startingCash)
    {
        return startingCash + buffAmount;
    }
}

public class greed : abstractNode
{
    public void Start()
    {
        nodeID = "greed";
        isrootNode = false;
        base.Start();
        maxLevel = 3;
        soulPrice = 800;
        float[] tmp = { 500, 300, 0, 0, 0 };
        levelUpMult = 1.5f;
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Adds one spoil level per level, up to 3, while prices grow by a factor of 1.5 per level.
    /// </summary>
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount++;
    }
    public override int calculateSpoilsLevel(int level)
    {
        return level + (int)buffAmount;
    }
}

public class recycle : abstractNode
{
    public void Start()
    {
        nodeID = "recycle";
        isrootNode = false;
        base.Start();
        maxLevel = 5;
        soulPrice = 600;
        float[] tmp = { 300, 150, 0, 0, 0 };
        levelUpMult = 2;
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Adds 1 to the spoil rate per level, up to 5, while prices double each time.
    /// </summary>
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount++;
    }
    public override float calculateSpoilsRate(float rate)
    {
        return rate + buffAmount;
    }
}

public class ghost : abstractNode
{
    public void Start()
    {
        nodeID = "ghost";
        isrootNode = false;
        base.Start();
        maxLevel = 5;
        soulPrice = 800;
        float[] tmp = { 400, 300, 200, 0, 0 };
        levelUpMult = 1.5f;
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount += 0.2f;
    }
    public override float calculateRunicUpgradeHaste(float haste)
    {
        return haste + buffAmount;
    }
}

public class knowledge : abstractNode
{
    public void Start()
    {
        nodeID = "knowledge";
        isrootNode = false;
        base.Start();
        maxLevel = 2;
        soulPrice = 1000;
        float[] tmp = { 500, 400, 300, 0, 0 };
        levelUpMult = 2;
        minesPrice = tmp;
        buffAmount = 1;
        buffSign = "x ";
    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Multiplies rather than adds, so the read-ability factor is 10 after one level and 100 after
    /// two.
    /// </summary>
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount *= 10;
    }
    public override float calcReadAbility(float readAbility)
    {

        return readAbility * buffAmount;
    }
}

public class world : abstractNode
{
    public void Start()
    {
        nodeID = "world";
        isrootNode = false;
        base.Start();
        maxLevel = 11;
        soulPrice = 1000;
        float[] tmp = { 100, 100, 100, 0, 0 };
        levelUpMult = 10;
        minesPrice = tmp;
        buffAmount = 0;
        isBoolean = true;
    }
    void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Replaces the base step: soulPrice still uses levelUpMult (10), but mine prices always
    /// double, and reaching levels 2 and 4 adds first costs for mine types 3 and 4. Starting from
    /// {100,100,100,0,0}, level 1 gives {200,200,200,0,0}, level 2 gives {400,400,400,400,0} and
    /// level 4 gives {1600,1600,1600,1600,1600}. Each level also adds one extra slot.
    /// </summary>
    public override void increaseLevel()
    {

        level++;
        soulPrice += levelUpAdder;
        soulPrice *= levelUpMult;
        for (int i = 0; i < minesPrice.Length; i++)
        {
            minesPrice[i] *= 2;
        }
        if (level == 2)
        {
            minesPrice[3] += 400;
        }
        if (level == 4)
        {
            minesPrice[4] += 800*2;
        }
        lighten();
        buffAmount++;
    }

    public override int getExtraSlots()
    {
        return (int)buffAmount;
    }
}

public class responsibility : abstractNode
{
    public void Start()
    {
        nodeID = "responsibility";
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 1000;
        float[] tmp = { 400, 0, 0, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount++;

    }

    /// <summary>
    /// Adds 1 to bonus stat index 1 once bought.
    /// </summary>
    public override float[] calcBonusStats(float[] bonusStats)
    {
        bonusStats[1] += buffAmount;
        return bonusStats;
    }
}

public class growth : abstractNode
{
    public void Start()
    {
        nodeID = "growth";
        isrootNode = false;
        base.Start();
        maxLevel = 3;
        soulPrice = 500;
        float[] tmp = { 200, 200, 0, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;
        isPercentage = true;
        levelUpMult = 2;
    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount += 0.04f;
    }
    public override float[] calcStatsMult(float[] statsMult)
    {
        statsMult[2] += buffAmount;
        return statsMult;
    }
}

/// <summary>
/// Its texts are looked up under the ID "order"; once bought it grants one extra spec row.
/// </summary>
public class preparation : abstractNode
{
    public void Start()
    {
        nodeID = "order";
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 2000;
        float[] tmp = { 1000, 1000, 1000, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount++;
    }
    public override int getSpecRowsBonus()
    {
        return (int)buffAmount;
    }
}

public class infrastructure : abstractNode
{
    public void Start()
    {
        nodeID = "infrastructure";
        isrootNode = false;
        base.Start();
        maxLevel = 10;
        soulPrice = 600;
        float[] tmp = { 500, 500, 0, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;
        isPercentage = true;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount += 0.1f;
    }



    /// <summary>
    /// Multiplies by 1 + buff, so ten levels give about ×2.0. The 0.1 steps are float sums, so the
    /// factor is approximate.
    /// </summary>
    public override float calculateMiningEfficiency(float efficiency)
    {
        return efficiency * (1 + buffAmount);

    }
}

public class infrastructureII : abstractNode
{
    public void Start()
    {
        nodeID = "infrastructureII";
        isrootNode = false;
        base.Start();
        maxLevel = 10;
        soulPrice = 800;
        float[] tmp = { 400, 400, 400, 0, 0 };
        minesPrice = tmp;
        buffAmount = 0;
        isPercentage = true;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount += 0.1f;
    }



    /// <summary>
    /// Same multiplier as infrastructure; with both at level 10 the chain gives about 1.0 × 2 × 2 =
    /// 4.
    /// </summary>
    public override float calculateMiningEfficiency(float efficiency)
    {
        return efficiency * (1 + buffAmount);

    }
}

/// <summary>
/// Starts invisible: isHidden is set before base.Start, so the sprites are made transparent and the
/// connectors are switched off until the node is selected.
/// </summary>
public class hidden : abstractNode
{
    public void Start()
    {
        nodeID = "hidden";
        isHidden = true;
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 1;
        float[] tmp ={0,0,0,0,0 };
        minesPrice = tmp;
        buffAmount = 0;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount++;
    }
    /// <summary>
    /// Adds 1 to bonus stat index 0 once bought.
    /// </summary>
    public override float[] calcBonusStats(float[] bonusStats)
    {
        bonusStats[0] += buffAmount;
        return bonusStats;
    }

}

/// <summary>
/// Its texts are looked up under "delve"; techtreeManager.runeUnlocked reads its buffAmount, which
/// goes from 0 to 1 when bought.
/// </summary>
public class runeUnlock : abstractNode
{
    public void Start()
    {
        nodeID = "delve";
        isrootNode = false;
        base.Start();
        maxLevel = 1;
        soulPrice = 1000;
        float[] tmp ={100,100,100,0,0 };
        minesPrice = tmp;
        buffAmount = 0;
        isBoolean = true;

    }
    void Update()
    {
        base.Update();
    }
    public override void increaseLevel()
    {
        base.increaseLevel();
        buffAmount = 1;
    }
}
