/*
 * Builds the game's data in Awake from the rows that utils.loadData returns. Text tables become
 * ID-to-description hashtables, runic rows become runicData grouped by tier, and the equipment,
 * level and spoil lists follow. Kinds are created last, one instance per kindTexts row. Several
 * atlases are static, so ScriptableObjects and static helpers can read them without a reference to
 * this component; each Awake replaces them. The order of steps matters, because later constructors
 * and Awake methods read the text atlases that were filled earlier.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

//the data registry on the scene object "atlasManager": loads the tables of Assets/Datas in Awake
//  runics.xlsx          ID | Tier | Attack | Armor | Health | Range | AttackSpeed | MaxMana | Skill | Races | Classes  (kinds joined by "/")
//  equipments.xlsx      ID | Skill
//  levels.xlsx          Level | Tier1 | Tier2 | Tier3 | Tier4 | Tier5 | XPToNext
//  uiTexts.xlsx         ID | Text
//  runicTexts.xlsx, kindTexts.xlsx, nodeTexts.xlsx, skillTexts.xlsx, spoilTexts.xlsx, runeEntryTexts.xlsx, enemyTexts.xlsx
//                       ID | Name | Simple description | Full description | Favour description
public class runicsAtlas : MonoBehaviour
{
    public List<runicData> library = new List<runicData>();
    /// <summary>
    /// Five lists indexed by tier - 1, so tier 1 runics sit in [0].
    /// </summary>
    public List<List<runicData>> runicLibraryByTier = new List<List<runicData>>();
    /// <summary>
    /// Set to the same list object as library (not a copy) so the static getAllRunicsOfAKind can
    /// search it.
    /// </summary>
    static List<runicData> allRunics = new List<runicData>();

    public List<equipmentData> allEquipmentsLibrary = new List<equipmentData>();
    public List<levelData> allLevelDatas = new List<levelData>();

    //kind ID -> abstractKind instance
    public Hashtable kindsAtlas = new Hashtable();

    //text atlases (ID -> description)
    public Hashtable runicTextAtlas = new Hashtable();
    public Hashtable kindsTextAtlas = new Hashtable();
    public Hashtable nodeTextAtlas = new Hashtable();
    /// <summary>
    /// Static because abstractAbility.Awake reads it directly.
    /// </summary>
    public static Hashtable skillsTextAtlas = new Hashtable();
    public static Hashtable spoilsTextAtlas = new Hashtable();
    public static Hashtable runeEntriesTextAtlas = new Hashtable();
    public static Hashtable enemyTextAtlas = new Hashtable();
    public static string[] UITextAtlas = new string[0];

    //spoils drawn at the end of a game: soul first, mine1..mine5 last
    public static List<spoilData> allSpoilsPool = new List<spoilData>();

    void Awake()
    {
        // Keeps only column 1, so a UI text is found by its row position; the ID column is
        // dropped.
        List<string> uiTexts = new List<string>();
        foreach (List<string> line in utils.loadData("uiTexts.xlsx"))
        {
            uiTexts.Add(line[1]);
        }
        UITextAtlas = uiTexts.ToArray();
        skillsTextAtlas = loadTexts("skillTexts.xlsx");
        spoilsTextAtlas = loadTexts("spoilTexts.xlsx");
        runeEntriesTextAtlas = loadTexts("runeEntryTexts.xlsx");
        enemyTextAtlas = loadTexts("enemyTexts.xlsx");
        runicTextAtlas = loadTexts("runicTexts.xlsx");
        nodeTextAtlas = loadTexts("nodeTexts.xlsx");
        List<string> kindIDs = new List<string>();
        // kindIDs receives the row IDs in file order; they are used at the end to create one kind
        // per row.
        kindsTextAtlas = loadTexts("kindTexts.xlsx", kindIDs);

        library = new List<runicData>();
        runicLibraryByTier = new List<List<runicData>>();
        // Exactly five tiers; a runic whose tier is outside 1..5 throws at the tier-list index
        // below.
        for (int t = 0; t < 5; t++)
        {
            runicLibraryByTier.Add(new List<runicData>());
        }
        foreach (List<string> line in utils.loadData("runics.xlsx"))
        {
            runicData r = new runicData();
            r.runicID = line[0];
            r.tier = int.Parse(line[1]);
            r.baseAttack = number(line[2]);
            r.baseArmor = number(line[3]);
            r.baseHealth = number(line[4]);
            r.range = number(line[5]);
            r.baseAttackSpeed = number(line[6]);
            r.maxMana = number(line[7]);
            r.skillName = line[8];
            // Column 9 fills races and column 10 classes; "a/b" gives two entries, and an empty
            // cell gives one empty string.
            r.runicRace = line[9].Split('/');
            r.runicClass = line[10].Split('/');
            // The sprite path is runicResources/ plus the ID; with no such sprite, image stays
            // null.
            r.image = Resources.Load("runicResources/" + r.runicID, typeof(Sprite)) as Sprite;
            library.Add(r);
            runicLibraryByTier[r.tier - 1].Add(r);
        }
        allRunics = library;

        allEquipmentsLibrary = new List<equipmentData>();
        foreach (List<string> line in utils.loadData("equipments.xlsx"))
        {
            allEquipmentsLibrary.Add(new equipmentData(line[0], line[1]));
        }

        allLevelDatas = new List<levelData>();
        foreach (List<string> line in utils.loadData("levels.xlsx"))
        {
            levelData l = new levelData();
            l.chance = new float[5];
            for (int i = 0; i < 5; i++)
            {
                // chance[i] holds the percentage for tier i+1.
                l.chance[i] = number(line[1 + i]);
            }
            l.xpToNext = number(line[6]);
            allLevelDatas.Add(l);
        }

        //spoilData's constructor reads spoilsTextAtlas
        allSpoilsPool = new List<spoilData>();
        allSpoilsPool.Add(new spoilData(spoilKind.soul, 0, Color.white));
        for (int i = 0; i < 5; i++)
        {
            // Builds the names mine1..mine5 and parses them as spoilKind, pairing mineN with
            // runic.qualityColors[N-1]; Enum.Parse throws if spoilKind lacks one of these names.
            allSpoilsPool.Add(new spoilData((spoilKind)System.Enum.Parse(typeof(spoilKind), "mine" + (i + 1).ToString()), 0, runic.qualityColors[i]));
        }

        //abstractKind.Awake reads kindsTextAtlas, so the kinds come after it
        kindsAtlas = new Hashtable();
        foreach (string kindID in kindIDs)
        {
            // Each kind ID must be the name of a ScriptableObject class; CreateInstance builds it
            // and runs its Awake, and an ID with no such class stores null.
            kindsAtlas[kindID] = ScriptableObject.CreateInstance(kindID);
        }
    }

    public runicData getRunicDataByID(string runicID)
    {
        // Linear search; returns null when no runic has the ID, and the first match when IDs
        // repeat.
        return library.Find(r => r.runicID == runicID);
    }

    //every runic whose classes or races hold kindID
    public static List<runicData> getAllRunicsOfAKind(string kindID)
    {
        // Exact, case-sensitive match against either array, with results in library order.
        return allRunics.FindAll(r => System.Array.IndexOf(r.runicClass, kindID) >= 0 || System.Array.IndexOf(r.runicRace, kindID) >= 0);
    }

    static Hashtable loadTexts(string file, List<string> idsInOrder = null)
    {
        Hashtable atlas = new Hashtable();
        foreach (List<string> line in utils.loadData(file))
        {
            description d = new description();
            d.name = line[1];
            d.simple_description = line[2];
            d.full_description = line[3];
            d.favour_description = line[4];
            // A repeated ID overwrites the earlier entry, but idsInOrder still gets it twice, so
            // kindsAtlas would create that kind twice and keep the second.
            atlas[line[0]] = d;
            if (idsInOrder != null)
            {
                idsInOrder.Add(line[0]);
            }
        }
        return atlas;
    }

    static float number(string cell)
    {
        // Uses the invariant culture so that "1.5" parses the same whatever the system locale.
        return float.Parse(cell, CultureInfo.InvariantCulture);
    }
}
