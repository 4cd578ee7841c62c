/*
 * Drives a started battle through scripted input and checks both the game state and the rendered
 * text it returns. Each test begins from the seeded start that the constructor sets up. The
 * helpers find grids by world position across the friendly, bench, shop and special grids, and
 * tests read what sits on them. Money checks start from 20 cash, so each price can be read off the
 * drop in cash.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// the board in battle: shop, grids, dragging, crafting, equipment, workshop, XP, tooltips
public class BoardTests : TestScene
{
    // seed 7 start: bench Hunter (-15.75,-16), Vanguard (-12.25,-16); shop Ranger x3 (-8.75|-5.25|-1.75, 13), cash 20
    public BoardTests() { Do("click startButton"); }

    /// <summary>
    /// Looks for an exact grid by world position within 0.1 units, searching the friendly, bench,
    /// shop and special grids in that order. First throws when no grid matches, so a wrong
    /// coordinate fails the test at once instead of returning null.
    /// </summary>
    static baseGrid Grid(float x, float y) =>
        gm.friendlyGrids.Cast<baseGrid>().Concat(gm.specGrids.Cast<baseGrid>()).Concat(gm.shopGrids.Cast<baseGrid>()).Concat(gm.specialGrids)
            .First(g => Mathf.Abs(g.transform.position.x - x) < 0.1f && Mathf.Abs(g.transform.position.y - y) < 0.1f);
    /// <summary>
    /// The cast returns null both for an empty grid and for a placed object that is not a runic.
    /// </summary>
    static runic On(float x, float y) => Grid(x, y).placedObject as runic;
    /// <summary>
    /// Every shop grid sits at y 13, so a shop offer is found by its x alone.
    /// </summary>
    static runic Offer(float x) => ((shopGrid)Grid(x, 13)).inSlotItem;
    static uiManager ui => Find<uiManager>("gameManager");

    [Fact]
    public void BuyARunic()
    {
        // The offer is captured before the drag, so the test can follow the same object off the
        // shop and onto the board.
        var r = Offer(-8.75f);
        string o = Do("drag -8.75 13 -15.75 7");
        // Cash falls from 20 to 16, so a tier 1 Ranger costs 4, which matches the "price $ 4" the
        // shop shows later.
        Assert.Equal(16, player.cash);
        Assert.True(player.ownedRunics.Contains(r));
        Assert.Same(r, On(-15.75f, 7));
        Assert.False(r.inShopOrLibrary);
        Assert.Contains("text cashText: 16", o);
        Assert.Contains("shop (-8.75,13): empty price --", o);
        Assert.Contains("friendly (-15.75,7): runic Ranger 1*", o);

        // With 3 cash the next 4-cost Ranger is out of reach. The purchase must change nothing:
        // the offer stays in its slot, the owned count stays at 3 (Hunter, Vanguard and the first
        // Ranger), and no cash text is redrawn.
        player.setCash(3);
        var s = Offer(-5.25f);
        o = Do("drag -5.25 13 -12.25 7");
        Assert.Equal(3, player.cash);
        Assert.Equal(3, player.ownedRunics.Count);
        Assert.Same(s, Offer(-5.25f));
        Assert.Null(Grid(-12.25f, 7).placedObject);
        Assert.DoesNotContain("cashText", o);
        Assert.Contains("shop (-5.25,13): runic Ranger tier 1 price $ 4", Do("show"));
    }

    [Fact]
    public void RefreshTheShop()
    {
        // Records the offers by reference, because a refresh should put new objects in every slot,
        // not only shuffle the old ones.
        var before = gm.shopGrids.Cast<shopGrid>().Select(g => g.inSlotItem).ToList();
        string o = Do("key d");
        // The first refresh costs 1 (20 to 19), and after it the price rises to 2.
        Assert.Equal(19, player.cash);
        Assert.Equal(2, player.refreshCost);
        Assert.All(gm.shopGrids.Cast<shopGrid>(), g => Assert.DoesNotContain(before, b => ReferenceEquals(b, g.inSlotItem)));
        Assert.Contains("text cashText: 19", o);
        Assert.Contains("text refreshPrice: $ 2", o);

        // With 1 cash the refresh now costs 2. All six slots must keep the very same objects, and
        // the price text is not redrawn.
        player.setCash(1);
        before = gm.shopGrids.Cast<shopGrid>().Select(g => g.inSlotItem).ToList();
        o = Do("key d");
        Assert.Equal(1, player.cash);
        Assert.True(before.SequenceEqual(gm.shopGrids.Cast<shopGrid>().Select(g => g.inSlotItem), ReferenceEqualityComparer.Instance));
        Assert.DoesNotContain("refreshPrice", o);
        Assert.Contains("text refreshPrice: $ 2", Do("show"));
    }

    [Fact]
    public void PlaceMoveSwapByDragging()
    {
        // A runic taken from the bench adds 1 to the population shown on the board.
        runic hunter = On(-15.75f, -16), vanguard = On(-12.25f, -16);
        string o = Do("drag -15.75 -16 -15.75 7");
        Assert.Same(hunter, On(-15.75f, 7));
        Assert.Null(Grid(-15.75f, -16).placedObject);
        Assert.Equal(1, player.currentPopulation);
        Assert.Contains("text populationIndicator: 1 / 4", o);

        // Dropping Vanguard onto Hunter's occupied grid swaps them. Vanguard takes the grid, and
        // Hunter is left force-dragged, so it follows the cursor.
        o = Do("drag -12.25 -16 -15.75 7");
        Assert.Same(vanguard, On(-15.75f, 7));
        Assert.True(hunter.forceDragging);
        Assert.Contains("friendly (-15.75,7): runic Vanguard", o);
        Assert.Contains("dragging runic Hunter", o);
        // While a force-drag is on, only the release point counts: the start (0,0) is ignored, and
        // Hunter lands at (-12.25,7). The swap then brings the population to 2.
        o = Do("drag 0 0 -12.25 7");
        Assert.Same(hunter, On(-12.25f, 7));
        Assert.False(hunter.forceDragging || gm.isForceDragging);
        Assert.Equal(2, player.currentPopulation);
        Assert.Contains("friendly (-12.25,7): runic Hunter", o);
        Assert.Contains("text populationIndicator: 2 / 4", o);
    }

    // a release over a placed runic that nobody drags leaves it on its grid
    [Fact]
    public void Rule_AStrayReleaseMovesNothing()
    {
        // The first drag places Hunter. The second starts on empty ground at (0,-10), so no runic
        // is picked up when it is released over Hunter.
        runic hunter = On(-15.75f, -16);
        Do("drag -15.75 -16 -15.75 7");
        string o = Do("drag 0 -10 -15.75 7");
        Assert.Same(hunter.placedgrid, Grid(-15.75f, 7));
        Assert.Equal(1, player.currentPopulation);
        Assert.DoesNotContain("populationIndicator", o);
    }

    [Fact]
    public void SelectAndInspectARunic()
    {
        var hunter = On(-15.75f, -16);
        // A right-click selects the runic and opens the runic panel with its name, attack and
        // health.
        string o = Do("rclick -15.75 -16");
        Assert.True(hunter.selected);
        Assert.True(ui.runicDisplayer.activeSelf);
        Assert.Contains("text runicName: Hunter", o);
        Assert.Contains("text runicAttack: 10", o);
        Assert.Contains("text runicHealth: 60/60", o);

        // Any left-button drag, here one that starts and ends at (0,0), clears the selection and
        // closes the panel.
        Do("drag 0 0 0 0");
        Assert.False(hunter.selected);
        Assert.False(ui.runicDisplayer.activeSelf);
        Assert.DoesNotContain("runicName", Do("show"));
    }

    [Fact]
    public void SellARunic()
    {
        var hunter = On(-15.75f, -16);
        // The grid at (15.75,13) sells what is dropped on it. The Hunter goes from 20 to 24 cash,
        // leaves the owned list and is destroyed, and that grid stays empty.
        string o = Do("drag -15.75 -16 15.75 13");
        Assert.Equal(24, player.cash);
        Assert.False(player.ownedRunics.Contains(hunter));
        // Uses == null rather than Assert.Null, because a destroyed Unity object compares equal to
        // null only through Unity's == operator.
        Assert.True(hunter == null);
        Assert.Null(Grid(15.75f, 13).placedObject);
        Assert.Contains("text cashText: 24", o);
        Assert.DoesNotContain("runic Hunter 1*", Do("show"));
    }

    [Fact]
    public void StarUpMerge()
    {
        // Buying all three Ranger offers costs 12 of the 20 cash. The third purchase triggers the
        // merge.
        runic a = Offer(-8.75f), b = Offer(-5.25f), c = Offer(-1.75f);
        Do("drag -8.75 13 -15.75 7");
        Do("drag -5.25 13 -12.25 7");
        string o = Do("drag -1.75 13 -8.75 7");
        // The merged 2* stays on the third Ranger's grid with a base attack of 18. The first two
        // Rangers are destroyed and their grids cleared, so only one runic is on the board and the
        // owned list holds Hunter, Vanguard and the 2*.
        Assert.Equal(2, c.star);
        Assert.Equal(18, c.baseAttack);
        Assert.True(a == null && b == null);
        Assert.Equal(3, player.ownedRunics.Count);
        Assert.Null(Grid(-15.75f, 7).placedObject);
        Assert.Null(Grid(-12.25f, 7).placedObject);
        Assert.Same(c, On(-8.75f, 7));
        Assert.Equal(1, player.currentPopulation);
        Assert.Contains("friendly (-8.75,7): runic Ranger 2*", o);
        Assert.Contains("text populationIndicator: 1 / 4", o);

        // acquired by id: both 2* Rangers leave their grids, and the 3* takes the first free bench grid
        player.acquireRunic("Ranger");
        // The first acquired Ranger lands on (-8.75,-16), the first free bench grid, because
        // Hunter and Vanguard hold the two before it. Its star is raised to 2 by hand so that the
        // next acquisition can merge into a 3*.
        On(-8.75f, -16).star = 2;
        player.starupAcquired = true;
        player.acquireRunic("Ranger");
        Assert.Null(Grid(-8.75f, 7).placedObject);
        Assert.Equal(3, On(-8.75f, -16).star);
    }

    [Fact]
    public void Craft()
    {
        var hunter = On(-15.75f, -16);
        // (-28,4.5) is a crafting grid. Crafting a single Hunter consumes it and drops a loose
        // equipment piece lower down, at (-28,-4.5), which shows after a short wait.
        Do("drag -15.75 -16 -28 4.5");
        Do("key c");
        Assert.True(hunter == null);
        Assert.Null(Grid(-28, 4.5f).placedObject);
        Assert.Contains("loose equipment Hunter (RapidShot) at (-28,-4.5)", Do("wait 0.1"));
        // The loose equipment can be dragged, and it comes to rest at (-8.37,-11.37) rather than
        // at the exact release point (-8,-11.5).
        Assert.Contains("loose equipment Hunter (RapidShot) at (-8.37,-11.37)", Do("drag -28 -4.5 -8 -11.5"));

        var vanguard = On(-12.25f, -16);
        // Vanguard and a Ranger from the shop fill two crafting grids. Crafting them yields a
        // runic at (-28,-4.5) and empties the owned list, since Hunter and Vanguard were both
        // consumed.
        Do("drag -12.25 -16 -28 4.5");
        Do("drag -8.75 13 -24.5 4.5");
        Do("key c");
        var made = On(-28, -4.5f);
        Assert.NotNull(made);
        Assert.True(vanguard == null);
        Assert.Empty(player.ownedRunics);
        Assert.Null(Grid(-24.5f, 4.5f).placedObject);
        // The crafted tier 2 runic becomes owned only once it is dragged onto the board.
        string o = Do("drag -28 -4.5 -15.75 7");
        Assert.Equal(2, made.tier);
        Assert.Same(made, On(-15.75f, 7));
        Assert.True(player.ownedRunics.Contains(made));
        Assert.Contains("friendly (-15.75,7): runic " + made.runicID + " 1* tier 2", o);
    }

    [Fact]
    public void EquipEquipment()
    {
        Do("drag -12.25 -16 -15.75 7");
        var vanguard = On(-15.75f, 7);
        float atk = vanguard.attack, range = vanguard.actualRange;
        // B opens the backpack so that its MoonChaser item can be dragged onto the runic on the
        // board.
        Do("key b");
        string o = Do("uidrag equipmentItem -15.75 7");
        Assert.NotNull(vanguard.equipped1);
        Assert.Equal("MoonChaser", vanguard.equipped1.equipmentID);
        // MoonChaser multiplies attack by 1.1 and adds 3.5 to range. Both are checked against the
        // values read before equipping.
        Assert.Equal(atk * 1.1f, vanguard.attack, 3);
        Assert.Equal(range + 3.5f, vanguard.actualRange, 3);
        Assert.Contains("friendly (-15.75,7): runic Vanguard 1* tier 1 lv 0 hp 110/110 equip MoonChaser", o);
    }

    [Fact]
    public void BackpackPanel()
    {
        // The backpack content slides along local x when the switch changes. The test records the
        // closed position and waits 0.2 s each time for the slide to finish.
        var panel = ui.backpack.transform.Find("GameObject");
        float x = panel.localPosition.x;
        Assert.Contains("toggle BG/Switch on", Do("key b"));
        Do("wait 0.2");
        Assert.True(ui.bpSwitch.isOn);
        Assert.True(panel.localPosition.x < x);
        Assert.Contains("toggle BG/Switch off", Do("key b"));
        Do("wait 0.2");
        Assert.Equal(x, panel.localPosition.x, 3);
    }

    [Fact]
    public void Workshop()
    {
        runic hunter = On(-15.75f, -16), vanguard = On(-12.25f, -16);
        float atk = hunter.attack, atk2 = vanguard.attack;
        // W opens the workshop. One attack upgrade costs 2 (20 to 18), lifts the item to level 1
        // and multiplies the attack of every owned runic, on the bench too, by 1.05. The next
        // level is then priced at $3.
        Assert.Contains("toggle battleCanvas/wsSwitch on", Do("key w"));
        string o = Do("click upgradeAttack");
        Assert.Equal(18, player.cash);
        Assert.Equal(1, Find<upgradeItem>("upgradeAttackItem").level);
        Assert.Equal(atk * 1.05f, hunter.attack, 3);
        Assert.Equal(atk2 * 1.05f, vanguard.attack, 3);
        Assert.Contains("text cashText: 18", o);
        Assert.Contains("text upgradeAttackText: +5%  $3", o);

        // With 2 cash the $3 upgrade is refused: level and cash stay the same, and the text is not
        // redrawn.
        player.setCash(2);
        o = Do("click upgradeAttack");
        Assert.Equal(2, player.cash);
        Assert.Equal(1, Find<upgradeItem>("upgradeAttackItem").level);
        Assert.DoesNotContain("upgradeAttackText", o);
    }

    // a new game resets the items to level 0 plus the levels the tech tree's WS nodes grant
    [Fact]
    public void NewGameStartsWorkshopAtTechTreeLevel()
    {
        var items = gm.ingameworkshop.upgradeItems;
        // These three upgrades happen in the first game and must not carry over. Only the tech
        // tree bonus raised on the first item before the restart shows up, as level 1.
        Do("click upgradeAttack");
        Do("click upgradeAttack");
        Do("click upgradeHealth");
        // Ends the game directly, then waits 5 s before the end screen's continue button is
        // clicked.
        gm.onGameEnd();
        Do("wait 5");
        Do("click endGameContinue");
        Do("click techTreeButton");
        items[0].bonusNode.increaseLevel();
        Do("click techTreeBack");
        string o = Do("click startButton");
        // Only the attack item starts at level 1, and its price text matches that of a bought
        // first level.
        Assert.Equal(new[] { 1, 0, 0, 0 }, items.Select(i => i.level));
        Assert.Contains("text upgradeAttackText: +5%  $3", o);
        Assert.Contains("text upgradeHealthText: +0%  $2", o);
    }

    [Fact]
    public void BuyXP()
    {
        // One XP purchase costs 4 (20 to 16) and lifts the player to level 2. This raises the
        // population cap from 4 to 5 and changes the draw chances.
        string o = Do("key f");
        Assert.Equal(16, player.cash);
        Assert.Equal(2, player.playerLevel);
        Assert.Equal(5, player.getMaxPopulation());
        Assert.Contains("text cashText: 16", o);
        Assert.Contains("text playerLevel: L 2", o);
        Assert.Contains("text drawChance1: 75", o);

        // Holding F for 4 s buys again and again, leaving 0.5 cash at level 4.
        o = Do("hold f 4");
        Assert.Equal(0.5f, player.cash, 3);
        Assert.Equal(4, player.playerLevel);
        Assert.Contains("text cashText: 0.5", o);
        Assert.Contains("text playerLevel: L 4", o);
        Assert.Contains("text drawChance3: 15", o);
    }

    [Fact]
    public void HoverTooltips()
    {
        Do("drag -15.75 -16 -15.75 7");
        // Hovering the kind icon of a placed runic fills the description text and shows the icon's
        // hover frame.
        string o = Do("hover kindDisplayer/icon");
        Assert.Contains("text description:", o);
        Assert.Contains(Engine.sceneObjects, g => g.GetComponent<iconManager>() is iconManager i && i.hoveredFrame.activeInHierarchy);

        var grid = Grid(-8.75f, 0);
        // Hovering an empty friendly grid tints it yellow. Moving the pointer to another grid, 3.5
        // units up, restores the first grid's base colour.
        Assert.Contains("friendly (-8.75,0): empty colour yellow", Do("hover -8.75 0"));
        Assert.Equal(Color.yellow, grid.GetComponent<MeshRenderer>().material.color);
        Do("hover -8.75 3.5");
        Assert.Equal(grid.baseColor, grid.GetComponent<MeshRenderer>().material.color);

        // equipment with no skill shows no tooltip, on the board or in the runic's panel
        Do("key b");
        // Changes the item info of the first equipment item in the scene before it is equipped on
        // the runic.
        Engine.sceneObjects.Select(g => g.GetComponent<equipmentItem>()).First(i => i != null).itemInfo.skillid = "";
        Do("uidrag equipmentItem -15.75 7");
        Do("hover -16.87 5.88");
        Assert.False(On(-15.75f, 7).equipped1.hoveredFrame.gameObject.activeSelf);
        // Right-clicking shows the runic panel with this equipment, and the test passes as long as
        // that raises no error.
        Do("rclick -15.75 7");
    }

    // the crit factor comes from calcSpecialAttackFactor: three Assassins raise chance +25 and factor +50
    [Fact]
    public void Rule_AssassinKindRaisesCritChanceAndFactor()
    {
        // The three runics land on the bench grids from x -8.75 on, because Hunter and Vanguard
        // hold the first two. Each is then dragged to the board.
        foreach (var id in new[] { "Bladedancer", "Kingslayer", "Reaper" }) player.acquireRunic(id);
        Do("drag -8.75 -16 -15.75 7");
        Do("drag -5.25 -16 -12.25 7");
        Do("drag -1.75 -16 -8.75 7");
        var r = On(-15.75f, 7);
        Assert.Equal(25, r.specialAttackChance[0]);
        Assert.Equal(170, r.specialAttackFactor[0]);
        // The runic panel shows the same crit chance as the stored value.
        Assert.Contains("text runicCritChance: 25%", Do("rclick -15.75 7"));
    }
}
