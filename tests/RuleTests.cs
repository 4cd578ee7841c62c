/*
 * Checks game rules below the user interface: grid offset arithmetic, critical hits, bullet hit
 * and kill counting, removal of missed shots, consistency of the data tables, and the enemy
 * advance once the front line falls. Most tests start a battle, then fire bullets directly from an
 * owned runic at the first enemy and compare health, score and souls after a short wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : TestScene
{
    static runicsAtlas atlas => Find<runicsAtlas>("atlasManager");

    [Theory]
    [InlineData(4, 4, 1, 0, -1, -1)]
    [InlineData(2, 2, 2, 2, 4, 4)]
    public void CalculateEffectGrid_MinusOnesOutsideTheFriendlyGrid(int bx, int by, int ox, int oy, int x, int y)
    {
        Do("click startButton");
        // The offset is added to the base cell. A result outside the 5 by 5 friendly field becomes
        // -1,-1: (4,4) plus (1,0) gives column 5, which is out, while (2,2) plus (2,2) gives
        // (4,4), which is in.
        Assert.Equal(new[] { x, y }, utils.calculateEffectGrid(new[] { ox, oy }, new[] { bx, by }));
    }

    [Theory]
    [InlineData(100, 3)]
    [InlineData(0, 1)]
    public void CriticalHit_MultipliesTheBulletsDamageByTheFactor(float chance, float times)
    {
        Do("click startButton");
        Enemy grunt = gm.enemiesList.Cast<Enemy>().First();
        runic hunter = player.ownedRunics.Cast<runic>().First(r => r.runicID == "Hunter");
        var mod = ScriptableObject.CreateInstance<attackmodifier>();
        mod.specialAttackChance[0] = chance;
        mod.specialAttackFactor[0] = 300;
        // The bullet's damage is read at creation. With a 300 factor, a 100% chance deals 3 times
        // that damage and a 0% chance deals it once.
        float damage = hunter.generateBullet(10, mod, grunt.gameObject, false, new bulletEffect(Color.white, 8, null, bulletMoveType.instantArrive)).GetComponent<bullet>().damage;
        Do("wait 0.1");
        Assert.Equal(grunt.health - times * damage, grunt.currentHealth, 3);
    }

    // a fast bullet that enters its target's trigger and reaches it in the same frame hits once: one kill, paid once
    [Fact]
    public void Bullet_EnteringAndReachingItsTargetInOneFrameHitsOnce()
    {
        Do("click startButton");
        Enemy grunt = gm.enemiesList.Cast<Enemy>().First();
        runic hunter = player.ownedRunics.Cast<runic>().First(r => r.runicID == "Hunter");
        // At 1 health, one hit kills. Score and souls of exactly 1 show the kill was counted and
        // paid only once.
        grunt.currentHealth = 1;
        hunter.generateBullet(10, ScriptableObject.CreateInstance<attackmodifier>(), grunt.gameObject, false, new bulletEffect(Color.white, 50, null, bulletMoveType.moveTowards));
        // Moves the bullet 0.5 units from the enemy, so that in the next frame it both enters the
        // trigger and reaches its target.
        Engine.sceneObjects.Last(g => g.GetComponent<bullet>() != null).transform.position = grunt.transform.position + new Vector3(0.5f, 0, 0);
        Do("wait 0.1");
        Assert.Equal(1, player.score);
        Assert.Equal(1, player.soul);
    }

    // two bullets that kill one enemy in the same frame pay for one kill
    [Fact]
    public void Enemy_KilledByTwoBulletsInOneFrameDiesOnce()
    {
        Do("click startButton");
        Enemy grunt = gm.enemiesList.Cast<Enemy>().First();
        grunt.currentHealth = 1;
        foreach (runic r in player.ownedRunics)
            r.generateBullet(10, ScriptableObject.CreateInstance<attackmodifier>(), grunt.gameObject, false, new bulletEffect(Color.white, 8, null, bulletMoveType.instantArrive));
        Do("wait 0.1");
        Assert.Equal(1, player.score);
        Assert.Equal(1, player.soul);
    }

    // a bullet with no attack modifier deals its damage
    [Fact]
    public void Bullet_WithoutAttackModifierHits()
    {
        Do("click startButton");
        Enemy grunt = gm.enemiesList.Cast<Enemy>().First();
        runic hunter = player.ownedRunics.Cast<runic>().First(r => r.runicID == "Hunter");
        float damage = hunter.generateBullet(10, null, grunt.gameObject, false, new bulletEffect(Color.white, 8, null, bulletMoveType.instantArrive)).GetComponent<bullet>().damage;
        Do("wait 0.1");
        Assert.Equal(grunt.health - damage, grunt.currentHealth, 3);
    }

    // a shot that misses flies off the field and is gone, whichever way it was fired
    [Theory]
    [InlineData(3.1416f)]
    [InlineData(-1.5708f)]
    public void TargetlessBullet_MissingIsGoneOffTheField(float angle)
    {
        Do("click startButton");
        // Fires a fast targetless shot at two different angles. After 1 s, no targetless bullet
        // may remain in the scene.
        player.ownedRunics.Cast<runic>().First().targetlessAttack(1, 200, angle, null, false, new bulletEffect(Color.white, 200));
        Do("wait 1");
        Assert.DoesNotContain(Engine.sceneObjects, g => g.GetComponent<targetlessBullet>() != null);
    }

    [Fact]
    public void Atlas_LoadsEveryTableAndResolvesSkillsAndKinds()
    {
        // Every tier has runics, and every level's draw chances add up to 100. Each runic's skill
        // prefab and texts resolve, and every race and class name maps to a kind of the matching
        // type.
        Assert.All(atlas.runicLibraryByTier, tier => Assert.NotEmpty(tier));
        Assert.All(atlas.allLevelDatas, l => Assert.Equal(100, l.chance.Sum(), 3));
        foreach (runicData r in atlas.library)
        {
            Assert.NotNull(Resources.Load<skill>("skillsPrefab/" + r.skillName));
            Assert.True(runicsAtlas.skillsTextAtlas.ContainsKey(r.skillName), r.skillName);
            Assert.True(atlas.runicTextAtlas.ContainsKey(r.runicID), r.runicID);
            foreach (string k in r.runicRace)
                Assert.Equal(kindType.raceKind, Assert.IsAssignableFrom<abstractKind>(atlas.kindsAtlas[k]).kindtype);
            foreach (string k in r.runicClass)
                Assert.Equal(kindType.classKind, Assert.IsAssignableFrom<abstractKind>(atlas.kindsAtlas[k]).kindtype);
        }
    }

    [Fact]
    public void FrontLine_OnceFallenLetsEnemiesWalkOn()
    {
        Do("click startButton");
        var front = Find<battleFront>("battleFront");
        // With durability 1 the front falls within the 24 s wait. Enemies then pass x -1, and the
        // screen shows none of them attacking.
        front.durability = 1;
        string screen = Do("wait 24");
        Assert.Equal(0, front.durability);
        Assert.Contains(gm.enemiesList.Cast<Enemy>(), e => e.transform.position.x < -1);
        Assert.DoesNotContain(" attacking", screen);
    }
}
