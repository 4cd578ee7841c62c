/*
 * xUnit tests that drive the whole game through TestScene. Do sends a scripted input (click, drag,
 * key, wait, show) and returns a text dump of the screen; assertions search that dump for HUD
 * lines and also read game objects' fields directly. Helpers find managers by object name, pick an
 * owned runic by ID, and force the shop's first slot before dragging its runic onto the field.
 * Several tests change tuning values (base health, enemies per wave, a rune buff, resources, the
 * skill text atlas) around startButton so that waves play out predictably.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : TestScene
{
    static waveManager waves => Find<waveManager>("gameManager");
    static runicsAtlas atlas => Find<runicsAtlas>("atlasManager");
    /// <summary>
    /// Enumerable.First throws if the player owns no runic with that ID, which fails the test right
    /// there.
    /// </summary>
    static runic Owned(string id) => player.ownedRunics.Cast<runic>().First(r => r.runicID == id);

    // the shop's first slot offers runicID; the player drags it onto the field at x y
    void Buy(string runicID, string x, string y)
    {
        ((shopGrid)gm.shopGrids[0, 0]).setItem(atlas.getRunicDataByID(runicID));
        // The target coordinates are strings pasted straight into the command, so callers format
        // floats with InvariantCulture.
        Do("drag -8.75 13 " + x + " " + y);
    }

    [Fact]
    public void WavesAndCombat()
    {
        // Raising difficulty first scales the opening wave: enemies come with 6.5 attack and 32.5
        // health, against 5 and 25 at the default difficulty, that is 1.3 times each.
        Do("click difficultyUp");
        Do("click startButton");
        player.ownedRunePage.allRuneBuff.buffs[13] = 100; // per-wave income
        string screen = Do("wait 10");
        Assert.Contains("hp 32.5/32.5", screen);
        Assert.NotEmpty(gm.enemiesList);
        foreach (Enemy e in gm.enemiesList)
        {
            // Each enemy's stats equal the wave's base values times its own enemydata multipliers,
            // compared to three decimals.
            Assert.Equal(6.5f * e.enemydata.attackMult, e.attack, 3);
            Assert.Equal(32.5f * e.enemydata.healthMult, e.health, 3);
            // Every enemy stands at the y of the lane it is in.
            Assert.Equal(waves.laneY[e.rowAt], e.transform.position.y);
        }

        screen = Do("wait 16");
        Assert.Equal(2, waveManager.waveNumber);
        Assert.Contains("text waveText: 2", screen);
        Assert.Contains("text cashText: 120", screen);
        var front = Find<battleFront>("battleFront");
        // A value between 1 and 99 means the front has been hit but not broken after the first
        // wave.
        Assert.InRange(front.durability, 1, 99);
        Assert.Contains(" attacking", Do("show"));

        // Moves the runic from the bench slot at -15.75 -16, which the later tests show to be the
        // Hunter, onto the field so it earns score and cash.
        Do("drag -15.75 -16 -5.25 0");
        Do("wait 6");
        Assert.True(player.cash > 120);
        screen = Do("show");
        Assert.DoesNotContain("text scoreText: 0", screen);
        Assert.DoesNotContain("text playerXP: 0 /", screen);
        // The cash line goes through floatToStr, so this check follows its shortening, for example
        // 1234 shows as 1.23K.
        Assert.Contains("text cashText: " + utils.floatToStr(player.cash), screen);
    }

    [Fact]
    public void HunterFillsManaAndCastsRapidShot()
    {
        waves.baseHealth = 1000;
        // One enemy with 1000 health lives long enough for the Hunter to fill its mana, and it
        // makes the Single lookup below valid.
        waves.enemiesPerWave = 1;
        Do("click startButton");
        Do("drag -15.75 -16 -5.25 0");
        runic hunter = Owned("Hunter");
        Assert.Equal("RapidShot", hunter.inherentSkill.GetType().Name);
        bool cast = false;
        // Polls for up to 60 × 0.2 s = 12 s of game time for an active bullet from the Hunter
        // dealing 4 times its attack, which marks a RapidShot cast.
        for (int i = 0; i < 60 && !cast; i++)
        {
            Do("wait 0.2");
            cast = Engine.sceneObjects.Select(g => g.GetComponent<bullet>())
                .Any(b => b != null && b.gameObject.activeInHierarchy && b.source == hunter && b.damage == hunter.attack * 4);
        }
        Assert.True(cast);
        Assert.True(hunter.currentMana < hunter.maxMana);
        Do("wait 1");
        Enemy grunt = gm.enemiesList.Cast<Enemy>().Single();
        // At least 40 damage (1000 - 960) has landed by now.
        Assert.True(grunt.currentHealth <= 960);
        Assert.Contains("hp " + utils.floatToStr(grunt.currentHealth) + "/1000", Do("show"));
    }

    [Fact]
    public void TinkerMinesAtTheEndOfAWave()
    {
        Do("click startButton");
        // Picks the first friendly grid that has a mine (mineType >= 0) and places the Tinker on
        // it.
        baseGrid mine = gm.friendlyGrids.Cast<baseGrid>().First(x => x.mineType >= 0);
        var p = mine.transform.position;
        Buy("Tinker", p.x.ToString(System.Globalization.CultureInfo.InvariantCulture), p.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal("Tinker", ((runic)mine.placedObject).runicID);
        Do("wait 20");
        Assert.Equal(0, player.mines[mine.mineType]);
        string screen = Do("wait 6");
        // Mines are credited only when the wave ends: still 0 at 20 s, then 10 at 26 s. The HUD
        // names them mineText1 to mineText5, one above mineType.
        Assert.Equal(10, player.mines[mine.mineType]);
        Assert.Contains("text mineText" + (mine.mineType + 1) + ": 10", screen);
    }

    [Fact]
    public void TwoMechRunicsActivateFlashingOrb()
    {
        waves.baseHealth = 100000;
        Do("click startButton");
        Buy("Tinker", "-15.75", "0");
        Buy("Clockwork", "-15.75", "3.5");
        string screen = Do("key k");
        Assert.Contains("toggle kindDisplayer/Toggle on", screen);
        // Mech[2] shows both Mech runics counted, which is what activates the orb ability at level
        // 1.
        Assert.Contains("text title: <color=#0000ff>Mech[2]", Do("show"));
        Assert.Contains("toggle battleCanvas/abilitySwitch on", Do("key a"));
        abstractAbility orb = player.ownedAbilities.Single(a => a.abilityID == "flashingOrbAbility");
        Assert.Equal(1, orb.skillLevel);
        Assert.Contains("text title: 12 S", Do("show"));

        Do("wait 10");
        // With 100000 base health nothing dies. No enemy drops below 90% in the first 10 s, and
        // within 3 s more the orb brings at least one to 85% or less.
        Assert.All(gm.enemiesList.Cast<Enemy>(), e => Assert.True(e.currentHealth > 0.9f * e.health));
        Do("wait 3");
        Assert.Contains(gm.enemiesList.Cast<Enemy>(), e => e.currentHealth <= 0.85f * e.health);
        // A cooldown between 9 and 12 fits the "12 S" title and a cast within the last few
        // seconds.
        Assert.InRange(orb.currentCooldown, 9, 12);
    }

    [Fact]
    public void EnemyInfoPanelAndWaveHud()
    {
        Do("click startButton");
        string screen = Do("key i");
        Assert.True(Find<uiManager>("gameManager").enemyInfoPanel.activeSelf);
        Assert.Contains("text enemyName: Grunt", screen);
        Assert.Contains("text enemyAttack: 5", screen);
        Assert.Contains("text enemyHealth: 25", screen);
        screen = Do("wait 10");
        // The dump line ends in a newline, so this matches 50.5% exactly and not, say, 50.55%.
        Assert.Contains("bar waveProgressBar: 50.5%\n", screen);
        screen = Do("wait 16");
        Assert.Contains("text waveText: 2", screen);
        // Wave 2 base stats grow from 5 attack and 25 health to 5.4 and 28, that is 1.08 and 1.12
        // times.
        Assert.Contains("text waveAttack: 5.4", screen);
        Assert.Contains("text waveHealth: 28", screen);
        Assert.Contains("text enemyHealth: 28", screen);
        Do("key i");
        // Pressing i a second time hides the panel, so its lines leave the dump.
        Assert.DoesNotContain("text enemyName:", Do("show"));
    }

    // each stat takes its own multiplier
    [Fact]
    public void RunicStatsTakeTheirOwnMultipliers()
    {
        Do("click startButton");
        runic v = Owned("Vanguard");
        float attack = v.attack, speed = v.attackSpeed, health = v.health, armor = v.armor;
        v.attackMult = 2;
        v.attackSpeedMult = v.healthMult = v.armorMult = 4;
        // resetBaseStats rebuilds the stats from their multipliers. Attack doubles while the other
        // three stats quadruple, so each multiplier reaches only its own stat.
        v.resetBaseStats();
        Assert.Equal(new[] { 2 * attack, 4 * speed, 4 * health, 4 * armor }, new[] { v.attack, v.attackSpeed, v.health, v.armor });
    }

    // a healer's bullet with no attack modifier heals its target
    [Fact]
    public void HealBulletWithoutAttackModifierHeals()
    {
        Do("click startButton");
        Buy("Oracle", "-8.75", "-16");
        runic hunter = Owned("Hunter");
        hunter.currentHealth = 10;
        // A null attack modifier with the Oracle as source should heal the Hunter rather than hurt
        // it.
        Owned("Oracle").attackAction(10, null, hunter.gameObject);
        Do("wait 1");
        Assert.True(hunter.currentHealth > 10);
    }

    // a runic whose skill prefab is missing is placed, fights and takes an item
    [Fact]
    public void RunicWithoutSkillPlacesFightsAndEquips()
    {
        // Registering null for the prefab path makes the RapidShot skill prefab load as missing.
        Resources.Register("skillsPrefab/RapidShot", null);
        Do("click startButton");
        Do("drag -15.75 -16 -1.75 0");
        Do("wait 20");
        Assert.True(player.score > 0);
        Do("key b");
        // Drags an equipment item from the opened panel onto the Hunter's tile at -1.75 0.
        Do("uidrag equipmentItem -1.75 0");
        Assert.NotNull(Owned("Hunter").equipped1);
    }

    // a power that runs out leaves no removal behind
    [Fact]
    public void ExpiredPowerIsRemovedOnce()
    {
        Do("click startButton");
        runic hunter = Owned("Hunter");
        hunter.applyPower(ScriptableObject.CreateInstance<regen>());
        Do("wait 2");
        // Both lists are empty after the regen power runs out, so its removal is carried out and
        // not left queued.
        Assert.Empty(hunter.powers);
        Assert.Empty(hunter.powersToRemove);
    }

    // Shell: below half health a 2* Vanguard takes less than a 1* one
    [Fact]
    public void ShellReducesMoreAtHigherStars()
    {
        Do("click startButton");
        Buy("Vanguard", "-8.75", "-16");
        Buy("Vanguard", "-5.25", "-16");
        runic v = Owned("Vanguard");
        // Buying a second Vanguard merges the two into a 2-star runic.
        Assert.Equal(2, v.star);
        v.currentHealth = 1;
        // At 1 health, below half, 100 incoming damage becomes 40.
        Assert.Equal(40, v.inherentSkill.calculateDamageTaken(100), 3);
    }

    // a runic whose skill has no text comes with the skill named by its ID
    [Fact]
    public void SkillWithoutTextKeepsItsIDAsName()
    {
        runicsAtlas.skillsTextAtlas.Remove("RapidShot");
        Do("click startButton");
        // Without a text entry the skill name falls back to its ID.
        Assert.Equal("RapidShot", Owned("Hunter").inherentSkill.skillName);
    }
}
