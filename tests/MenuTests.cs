/*
 * Tests the menu and whole-game flow: difficulty choice, starting and ending a battle, spoils and
 * how they are paid out, tech tree purchases, the rune page, saving and reloading, pausing, panels
 * and the camera. Most tests start in the menu and move through it by scripted clicks and keys.
 * They then check live state, the rendered text and the JSON save file together. Tests that need
 * runes write a save first and restart the game from it, so that the saved state is what gets
 * loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : TestScene
{
    // a save with the rune page unlocked (tech node runeUnlock, index 17), rune energy and one level-1 Might rune of Attack +6 %
    void StartWithRune()
    {
        // The rune starts with 5000 energy, which the reload test reads back. Its single buff
        // entry of 6 is the Attack +6% that the rune page shows.
        var rd = new runeData(5000, false) { kind = runeKind.Might, numEntries = 1, runeSpoilID = "rune1" };
        rd.buff[0] = 6;
        // Five mine slots and 22 tech tree entries. Setting entry 17 to 1 unlocks the rune page.
        var pd = new playerData { mines = new float[5], techtree = new int[22], miningAbility = 1, ownedRunes = new List<runeData> { rd }, runeEnergy = 6000 };
        pd.techtree[17] = 1;
        File.WriteAllText(Path.Combine(saveDir, "playerData.json"), JsonUtility.ToJson(pd));
        // Restarts from the save directory, so the player loads this file instead of carrying over
        // the state in memory.
        Game.Start(saveDir);
    }

    [Fact]
    public void ChooseDifficulty()
    {
        Do("click difficultyUp");
        // Two steps up from the default reach 3, so the default is 1. Level 3 sets spoil level 11,
        // a reward multiplier of 3 and, once the battle starts, a wave attack of 8.
        string s = Do("click difficultyUp");
        Assert.Equal(3, gm.difficulty);
        Assert.Contains("text difficultyIndicator: 3: ", s);
        Assert.Contains("text spoilLevelIndicator: LV: 11", s);
        Assert.Contains("text rewardMultIndicator: x 3", s);
        Assert.Contains("text waveAttack: 8", Do("click startButton"));
    }

    [Fact]
    public void DifficultyStaysWithin0To5()
    {
        // Three steps down from 1 stop at 0, which gives spoil level 0 and a multiplier of 0.5.
        // Seven steps up stop at 5.
        for (int i = 0; i < 3; i++) Do("click difficultyDown");
        Assert.Equal(0, gm.difficulty);
        string s = Do("show");
        Assert.Contains("text difficultyIndicator: 0: ", s);
        Assert.Contains("text spoilLevelIndicator: LV: 0", s);
        Assert.Contains("text rewardMultIndicator: x 0.5", s);
        for (int i = 0; i < 7; i++) Do("click difficultyUp");
        Assert.Equal(5, gm.difficulty);
        Assert.Contains("text difficultyIndicator: 5: ", Do("show"));
    }

    [Fact]
    public void StartAGame()
    {
        string s = Do("click startButton");
        Assert.True(gameManager.inBattle);
        Assert.Equal(1, Time.timeScale);
        // The board has 25 friendly grids in a 5 by 5 field, and all six shop slots start filled.
        // The player owns Hunter and Vanguard on the bench, has 20 cash and a 0 of 4 population,
        // pays $1 for a refresh and carries MoonChaser.
        Assert.Equal(25, gm.friendlyGrids.Length);
        Assert.Equal(6, gm.shopGrids.Cast<shopGrid>().Count(g => g.inSlotItem != null));
        Assert.Equal(new[] { "Hunter", "Vanguard" }, player.ownedRunics.Cast<runic>().Select(r => r.runicID));
        Assert.Contains("bench (-15.75,-16): runic Hunter 1*", s);
        Assert.Contains("bench (-12.25,-16): runic Vanguard 1*", s);
        Assert.Contains("text cashText: 20", s);
        Assert.Contains("text populationIndicator: 0 / 4", s);
        Assert.Contains("text refreshPrice: $ 1", s);
        Assert.Contains("backpack equipment MoonChaser", s);
        Assert.DoesNotContain("button startButton", Do("show"));
    }

    [Fact]
    public void EndOfGameUncoverSpoilsBackToMenu()
    {
        Do("click startButton");
        // Zero front durability ends the battle. The 45 s wait gives time for the end screen and
        // for the three spoils to be uncovered.
        Find<battleFront>("battleFront").durability = 0;
        player.gainSpoil(3);
        Do("wait 45");
        Assert.False(gameManager.inBattle);
        // All three spoils are opened. Each pays 10, shown as three "subtext: 10" lines, so souls
        // and mines together rise by 30, and the new totals are written to the save.
        Assert.Equal(0, player.numSpoils);
        Assert.Equal(30, player.soul + player.mines.Sum());
        string s = Do("show");
        Assert.Contains("text endBattleWaveCount: ", s);
        Assert.Contains("text endgameSpoilCount: 0", s);
        Assert.Contains("button endGameContinue\n", s + "\n");
        Assert.Equal(3, s.Split('\n').Count(l => l == "text subtext: 10"));
        Assert.Contains("text soulText: " + player.soul, s);
        Assert.Contains("text mineText1: " + player.mines[0], s);
        Assert.Contains("\"souls\":" + player.soul + ",\"mines\":[" + player.mines[0] + ",", SaveFile);
        Assert.DoesNotContain("cashText", s);
        // Continue leaves the end screen and brings back the start button.
        s = Do("click endGameContinue");
        Assert.Contains("button startButton", s);
        Assert.DoesNotContain("endgameSpoilCount", Do("show"));
    }

    [Fact]
    public void AHighScoreWithRunesUnlockedGivesARune()
    {
        StartWithRune();
        Do("click startButton");
        Find<battleFront>("battleFront").durability = 0;
        // A score of 1500 with runes unlocked adds a second rune with 1500 energy. It sits at
        // index 1 because the seeded rune is at index 0, and it is saved.
        player.score = 1500;
        Do("wait 45");
        Assert.Equal(1500, player.ownedRunes[1].energy);
        Assert.Contains("\"energy\":1500", SaveFile);
    }

    [Theory]
    [InlineData(spoilKind.mine1, "mineText1")]
    [InlineData(spoilKind.mine5, "mineText5")]
    [InlineData(spoilKind.soul, "soulText")]
    [InlineData(spoilKind.runeEnergy, "runeEnergyText")]
    public void SpoilKindGoesToItsResource(spoilKind kind, string text)
    {
        // The spoil is checked against the sum of souls, mines and rune energy, so the 10 must go
        // to exactly one of them. The tech tree screen then shows that resource's text at 10.
        player.receiveSpoilContent(new spoilData(kind, 10, Color.white));
        Assert.Equal(10, player.soul + player.mines.Sum() + player.runeEnergy);
        Do("click techTreeButton");
        Assert.Contains("text " + text + ": 10", Do("show"));
    }

    [Fact]
    public void TechTreeUpgradeANode()
    {
        player.soul = 100;
        player.mines[0] = 80;
        Do("click techTreeButton");
        // The right-clicks select nodes in turn and end on the node at (-16,0), leaving one extra
        // price indicator on the node display.
        Do("rclick -16 0");
        Do("rclick -10 4");
        string s = Do("rclick -16 0");
        Assert.Single(Find<nodeDisplayManager>("nodeDisplay").extraPriceIndicators);
        Assert.Contains("text nodeName: Origin", s);
        Assert.Contains("text nodeLevel: L 0 / 5", s);
        Assert.Contains("button nodeUpgrade\n", s);
        // Level 1 takes 60 souls and 50 of the first mine (100 to 40 and 80 to 30). It is saved as
        // tech tree entry 5, which is this node.
        s = Do("click nodeUpgrade");
        var origin = Find<origin>("origin");
        Assert.Equal(1, origin.level);
        Assert.Equal(40, player.soul);
        Assert.Equal(30, player.mines[0]);
        Assert.Contains("text soulText: 40", s);
        Assert.Contains("text mineText1: 30", s);
        Assert.Contains("text nodeLevel: L 1 / 5", s);
        Assert.Contains("\"souls\":40,\"mines\":[30,0,0,0,0],\"techtree\":[0,0,0,0,0,1,", SaveFile);
        // the next level costs 72 souls: refused
        Assert.Contains("button nodeUpgrade (not interactable)", s);
        Assert.Contains("not interactable", Do("click nodeUpgrade"));
        Assert.Equal(1, origin.level);
        Assert.Equal(40, player.soul);
        // enough souls but too few mines: nothing is taken
        Assert.False(player.purchase(10, new float[] { 0, 5, 0, 0, 0 }));
        Assert.Equal(40, player.soul);
    }

    [Fact]
    public void RunePageEquipUpgradeShatter()
    {
        StartWithRune();
        string s = Do("click runePageButton");
        Assert.Contains("runeSlot 1 (-12,3): empty", s);
        Assert.Contains("text runeEnergyText: 6K", s);
        // Dropping the rune into slot 1 equips it. Its 6 goes into the page's first buff, the
        // Attack line, and the equip is saved.
        s = Do("uidrag runeItem -12 3");
        Assert.Contains("runeSlot 1 (-12,3): rune rune1", s);
        Assert.Contains("text generalText(Clone): Attack+ 6%", s);
        Assert.Equal(6, player.ownedRunePage.allRuneBuff.buffs[0]);
        Assert.Contains("\"equipped\":1", SaveFile);
        Do("drag 0 -8 -12 3"); // a stray release over the rune
        Assert.Equal(6, player.ownedRunePage.allRuneBuff.buffs[0]);
        // Right-clicking the slotted rune opens its panel. The upgrade costs 5K, taking 6000
        // energy down to 1000.
        s = Do("rclick -12 3");
        Assert.Contains("text runeTitle: Rune of Might", s);
        Assert.Contains("text runeUpgradeCost: <sprite=\"runeEnergy\" index=0> 5K", s);
        s = Do("click runeUpgrade");
        // At level 2 the rune holds 10000 energy, and its Attack bonus doubles to 12%.
        Assert.Equal(2, player.ownedRunes[0].level);
        Assert.Equal(1000, player.runeEnergy);
        Assert.Contains("text runeEnergyText: 1K", s);
        Assert.Contains("text generalText(Clone): Attack+ 12%", s);
        Assert.Contains("\"energy\":10000,\"level\":2", SaveFile);
        // Shattering removes the rune and empties its slot. Energy goes from 1000 to 9000, and the
        // Attack buff returns to 0.
        s = Do("click runeShatter");
        Assert.Empty(player.ownedRunes);
        Assert.Equal(9000, player.runeEnergy);
        Assert.Contains("text runeEnergyText: 9K", s);
        Assert.Contains("runeSlot 1 (-12,3): empty", s);
        Assert.Contains("\"ownedRunes\":[],\"runeEnergy\":9000", SaveFile);
        Assert.Equal(0, player.ownedRunePage.allRuneBuff.buffs[0]);
        Assert.Contains("text generalText(Clone): Attack+ 0%", Do("show"));
    }

    [Fact]
    public void MetaShopPanel()
    {
        // The meta shop panel replaces the menu while it is open. Back destroys the panel and
        // shows the start button again.
        string s = Do("click shopPanelButton");
        Assert.NotNull(GameObject.Find("shopUI"));
        Assert.Contains("button shopPanelBack", s);
        Assert.DoesNotContain("button startButton", Do("show"));
        s = Do("click shopPanelBack");
        Assert.Null(GameObject.Find("shopUI"));
        Assert.Contains("button startButton", s);
    }

    [Fact]
    public void SaveIsLoadedByANewScene()
    {
        StartWithRune();
        // Buys Origin level 1 for 60 souls and 50 mine, as in the tech tree test, then restarts
        // the game from the save.
        player.soul = 100;
        player.mines[0] = 80;
        Do("click techTreeButton");
        Do("rclick -16 0");
        Do("click nodeUpgrade");
        Game.Start(saveDir);
        // The reload brings back both the bought node and the seeded rune state, and the tech tree
        // screen shows Origin at L1/5 with its next 72-soul price.
        Assert.Equal(40, player.soul);
        Assert.Equal(30, player.mines[0]);
        Assert.Equal(6000, player.runeEnergy);
        Assert.Equal(5000, Assert.Single(player.ownedRunes).energy);
        Assert.Equal(1, player.ownedTechTree.runeUnlockedNode.level);
        Do("click techTreeButton");
        string s = Do("show");
        Assert.Contains("text soulText: 40", s);
        Assert.Contains("text mineText1: 30", s);
        Assert.Contains("node origin (-16,0) L1/5 soul 72", s);
    }

    [Fact]
    public void EscPausesTheBattle()
    {
        Do("click startButton");
        // In battle, Escape sets time scale to 0 and shows the resume button. Resume restores 1,
        // and the pause button toggles between 0 and 1.
        string s = Do("key escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("timeScale 0 (in battle)", s);
        Assert.Contains("button resumeButton", s);
        Do("click resumeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("button resumeButton", Do("show"));
        Do("click pauseButton");
        Assert.Equal(0, Time.timeScale);
        Do("click pauseButton");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscInTheMenuTogglesThePopUp()
    {
        // In the menu, Escape opens and closes the pop-up without changing the time scale.
        Assert.Contains("button popUpClose", Do("key escape"));
        Assert.Equal(1, Time.timeScale);
        Do("key escape");
        Assert.DoesNotContain("button popUpClose", Do("show"));
    }

    [Fact]
    public void InBattleShopPanel()
    {
        Do("click startButton");
        // The shop button toggles a panel that is created when it opens and destroyed when it
        // closes.
        Assert.Contains("panel theShop", Do("click theShopButton"));
        Assert.NotNull(GameObject.Find("theShop"));
        Do("click theShopButton");
        Assert.Null(GameObject.Find("theShop"));
        Assert.DoesNotContain("panel theShop", Do("show"));
    }

    [Fact]
    public void CameraArrowKeysPanClamped()
    {
        // Holding Right for 2 s moves the camera to x 3, that is 1.5 units per second. Long holds
        // left and up stop at the limits of -30 and 25.
        Do("hold right 2");
        Assert.Equal(3, Camera.main.transform.position.x, 2);
        Assert.Contains("camera (3,0)", Do("show"));
        Do("hold left 40");
        Do("hold up 40");
        Assert.Contains("camera (-30,25)", Do("show"));
    }

    [Fact]
    public void CameraWheelZoomsClampedAndMiddleButtonPans()
    {
        // Each wheel step changes the field of view by 2, starting from 60, and it stays within 30
        // and 90. A middle-button drag to the right moves the camera left.
        Assert.Contains("camera (0,0) fov 58", Do("wheel 1"));
        Assert.Contains("fov 60", Do("wheel -1"));
        for (int i = 0; i < 20; i++) Do("wheel 1");
        Assert.Equal(30, Camera.main.fieldOfView);
        for (int i = 0; i < 40; i++) Do("wheel -1");
        Assert.Equal(90, Camera.main.fieldOfView);
        Do("mdrag 0 0 1 0");
        Assert.True(Camera.main.transform.position.x < -1);
    }

    [Fact]
    public void Quit()
    {
        Do("click quitButton");
        Assert.True(Application.quitRequested);
    }
}
