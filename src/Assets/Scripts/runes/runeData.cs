/*
 * A serializable rune record holding its kind, energy, derived level, an 18-slot stat bonus array
 * and equip state. The constructor sets energy, which derives the level, and can roll a random
 * kind plus 1–3 bonus entries in that kind's stat range. Level grows logarithmically with energy,
 * and getStatsBonus scales each bonus by level when it is read. The same data drives the
 * description text, colour and icon.
 */
using UnityEngine;

[System.Serializable]
public class runeData : visible{
    public int numEntries;
    public runeKind kind;
    public float energy;
    public int level;
    public int equipped;
    /// <summary>
    /// Indexed the same way as runePageBuffs.buffs, with one value per stat.
    /// </summary>
    public float[] buff = new float[18];
    public string runeSpoilID = "";
    public runeData(float score = 1000f, bool toInitialize = true) {
        setEnergy(score);
        if(toInitialize) {initializeRuneData();}
    }

    public void initializeRuneData() {
        // Integer Random.Range excludes its max, so kind is 0–2 and numEntries is 1–3.
        kind = (runeKind) Random.Range(0,3);
        numEntries = Random.Range(1,4);
        for(int j = 0; j < numEntries; j++) {
            int lowerbound = 0;
            int upperbound = 0;
            if(kind == runeKind.Might) {
                lowerbound = 0;
                upperbound = 5;
                runeSpoilID = "rune1";
            } else if (kind == runeKind.Resolution) {
                lowerbound = 6;
                upperbound = 9;
                runeSpoilID = "rune2";
            } else if (kind == runeKind.Wisdom) {
                lowerbound = 11;
                upperbound = 17;
                runeSpoilID = "rune3";
            }
            // The upper bound is exclusive, so Might rolls 0–4, Resolution 6–8 and Wisdom 11–16.
            // The same entry can be rolled again, and its bonuses then add up.
            int entry = Random.Range(lowerbound, upperbound);
            gameManager.authorizePrint(lowerbound.ToString() + " " + upperbound.ToString() + " " + entry.ToString());
            // 6 / numEntries is integer division: one entry gets 6×, two get 3× each and three get
            // 2× each. A zero coefficient adds nothing.
            buff[entry] += (6 / numEntries) * runePageBuffs.buffCoefficient[entry];
        }
    }

    public void gainEnergy(float amount) {
        setEnergy(energy + amount);
    }

    public void setEnergy(float score) {
        energy = score;
        calcLevel();
    }

    public void calcLevel() {
        // Below 1000 the level is 0; at or above it, the int cast floors log base b of energy,
        // minus 2. With a base of 10, 1000 gives 1 and 10000 gives 2.
        if(energy < 1000) {
            level = 0;
        }
        else level = (int) Mathf.Log(energy, playerManager.runeLevelBase) - 2;
    }

    public GameObject getIcon(Vector3 targetPosition, Transform parent) {
        GameObject buildIcon = gameManager.authorizeInstantiate(Resources.Load("UIResources/icon") as GameObject, targetPosition, Quaternion.identity, parent);
        iconManager buildIconManager = buildIcon.GetComponent<iconManager>();
        buildIconManager.setIconInfo(this);
        return buildIcon;
    }

    /// <summary>
    /// The header shows the level and energy against the next threshold. Then comes one line per
    /// nonzero bonus that has an atlas text entry, using the level-scaled value.
    /// </summary>
    public string parseRuneDescription(int specifiedSmallTextSize = 20) {
        string data = "";
        data += "<size=" + specifiedSmallTextSize + ">L " + level + "     " + utils.floatToStr(energy, true, true, false) + "/" + utils.floatToStr(getNextLevelReq(), true, true, false) + "</size>";
        data += "\n";
        for(int i = 0; i <  buff.Length; i++) {
            if (buff[i] != 0 && runicsAtlas.runeEntriesTextAtlas.ContainsKey(i.ToString())) {
                description des = (description)runicsAtlas.runeEntriesTextAtlas[i.ToString()];
                data += des.name + "+ " + getStatsBonus(i).ToString() + des.simple_description + "\n";
            }
        }
        return data;
    }

    public Sprite getRuneSprite() {
        return Resources.Load("spoilImages/rune", typeof(Sprite)) as Sprite;
    }

    /// <summary>
    /// The threshold is b^(level+3), which mirrors calcLevel: reaching it raises the level by one.
    /// </summary>
    public float getNextLevelReq() {
        return Mathf.Pow(playerManager.runeLevelBase, level + 3);
    }

    public Color getRuneColor() {
    if (kind == runeKind.Might) {
        return Color.red;
    }else if (kind == runeKind.Resolution) {
        return Color.green;
    }else if (kind == runeKind.Wisdom) {
        return Color.blue;
    }
    return Color.white;
    }

    /// <summary>
    /// Out-of-range indices return 0. Levels 0 and 1 return the stored value, and from level 2 it
    /// is multiplied by level, so 2 at level 3 gives 6.
    /// </summary>
    public float getStatsBonus(int index) {
        if(index < 0 || index >= buff.Length) return 0;
        float toReturn = buff[index];
        if(level > 1) {
            toReturn *= level;
        }
        return toReturn;
    }
}
