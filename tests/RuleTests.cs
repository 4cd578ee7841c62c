using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : TestScene
{
    static runicsAtlas atlas => Find<runicsAtlas>("atlasManager");

    [Theory]
    [InlineData(4, 4, 1, 0, -1, -1)]
    [InlineData(0, 0, 0, -1, -1, -1)]
    [InlineData(0, 4, 0, 1, -1, -1)]
    [InlineData(4, 0, -1, 0, 3, 0)]
    [InlineData(2, 2, 2, 2, 4, 4)]
    public void CalculateEffectGrid_MinusOnesOutsideTheFriendlyGrid(int bx, int by, int ox, int oy, int x, int y)
    {
        Do("click startButton");
        Assert.Equal(new[] { x, y }, utils.calculateEffectGrid(new[] { ox, oy }, new[] { bx, by }));
    }

    [Fact]
    public void LoadData_SkipsTheHeaderRowAndBlankCells()
    {
        string tiny = Path.Combine(saveDir, "tiny.xlsx");
        File.Copy("Assets/Datas/levels.xlsx", tiny);
        using (var zip = ZipFile.Open(tiny, ZipArchiveMode.Update))
        {
            zip.GetEntry("xl/worksheets/sheet1.xml").Delete();
            using var w = new StreamWriter(zip.CreateEntry("xl/worksheets/sheet1.xml").Open());
            w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                + "<row r=\"1\"><c r=\"A1\"><v>7</v></c><c r=\"B1\"><v>8</v></c><c r=\"C1\"><v>9</v></c></row>"
                + "<row r=\"2\"><c r=\"A2\"><v>1</v></c><c r=\"C2\"><v>3</v></c></row>"
                + "<row r=\"3\"><c r=\"B3\"><v>5</v></c></row></sheetData></worksheet>");
        }
        var rows = utils.loadData(Path.GetRelativePath(Path.GetFullPath("Assets/Datas"), tiny));
        Assert.Equal(new[] { new List<string> { "1", "3" }, new List<string> { "5" } }, rows);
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
        float damage = hunter.generateBullet(10, mod, grunt.gameObject, false, new bulletEffect(Color.white, 8, null, bulletMoveType.instantArrive)).GetComponent<bullet>().damage;
        Do("wait 0.1");
        Assert.Equal(grunt.health - times * damage, grunt.currentHealth, 3);
    }

    [Fact]
    public void Atlas_LoadsEveryTableAndResolvesSkillsAndKinds()
    {
        Assert.Equal(24, atlas.library.Count);
        Assert.Equal(5, atlas.runicLibraryByTier.Count);
        Assert.All(atlas.runicLibraryByTier, tier => Assert.NotEmpty(tier));
        Assert.Equal(16, atlas.allLevelDatas.Count);
        Assert.All(atlas.allLevelDatas, l => Assert.Equal(100, l.chance.Sum(), 3));
        Assert.NotNull(atlas.getRunicDataByID("Hunter"));
        Assert.NotNull(atlas.getRunicDataByID("Vanguard"));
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
        front.durability = 1;
        string screen = Do("wait 24");
        Assert.Equal(0, front.durability);
        Assert.Contains(gm.enemiesList.Cast<Enemy>(), e => e.transform.position.x < -1);
        Assert.DoesNotContain(" attacking", screen);
    }

    [Fact]
    public void KindAbilities_HaveDistinctIdsThePlayerOwns()
    {
        var ids = new List<string>();
        foreach (abstractKind kind in atlas.kindsAtlas.Values)
        {
            abstractKind copy = kind.makecopy();
            copy.kindLevel = 1;
            abstractAbility a = copy.getCorrespondingAbility();
            if (a != null) ids.Add(a.abilityID);
        }
        Assert.Equal(5, ids.Distinct().Count());
        Assert.Equal(player.ownedAbilities.Select(a => a.abilityID).OrderBy(s => s), ids.OrderBy(s => s));
    }
}
