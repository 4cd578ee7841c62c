/*
 * Holds four upgrade items, in the order attack, attack speed, health and armor, and fills their
 * stat and price tables from upgrades.xlsx once. Each getter turns its item's stat into a
 * multiplier of 1 plus the stat divided by 100, treating the stat as a percentage bonus.
 * onGameStart forwards to every item.
 */
using System.Collections.Generic;
using UnityEngine;
using Excel;
using System.IO;
using System.Data;

public class inGameWorkShop : MonoBehaviour
{
    // Start is called before the first frame update
    //These two lines are all i need, mannnnnn!
    public upgradeItem[] upgradeItems;
    /// <summary>
    /// The item that Stat and Price rows are currently written to, set by the most recent section
    /// header row.
    /// </summary>
    public upgradeItem dumpingItem;

    public string dumpmode = "";
    List<float> dumpArray = new List<float>();

    bool initialized = false;
    void Start()
    {
        initializeWS();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void onGameStart()
    {
        foreach (var upitem in upgradeItems)
        {
            upitem.onGameStart();
        }
    }
    public float getUpgradedAttack()
    {
        return (1 + upgradeItems[0].getStat() / 100);
    }
    public float getUpgradedAttackSpeed()
    {
        return (1 + upgradeItems[1].getStat() / 100);
    }
    public float getUpgradedHealth()
    {
        return (1 + upgradeItems[2].getStat() / 100);
    }
    public float getUpgradedArmor()
    {
        return (1 + upgradeItems[3].getStat() / 100);
    }
    public List<List<string>> loadData(string fileName)
    {
        //I have a bad feeling about this...
        //Blocking
        return utils.loadData(fileName);
    }

    public void initializeWS()
    {
        // Runs once. Because initialized is set before parsing, a failure partway through isn't
        // retried on a later call.
        if (initialized)
        {
            return;
        }
        initialized = true;
        foreach (List<string> line in utils.loadData("upgrades.xlsx"))
        {
            // A header row names an item in its first cell and switches the following rows to that
            // item. The mode is cleared and the header row is skipped.
            if (line.Count > 0 && line[0] == "Attack")
            {
                dumpingItem = upgradeItems[0];
                dumpmode = ""; continue;
            }
            else if (line.Count > 0 && line[0] == "Attack Speed")
            {
                dumpingItem = upgradeItems[1];
                dumpmode = ""; continue;
            }
            else if (line.Count > 0 && line[0] == "Health")
            {
                dumpingItem = upgradeItems[2];
                dumpmode = ""; continue;
            }
            else if (line.Count > 0 && line[0] == "Armor")
            {
                dumpingItem = upgradeItems[3];
                dumpmode = ""; continue;
            }
            // Only Stat and Price rows carry values, taken from the second cell on, and each must
            // parse as a float or float.Parse throws and loading stops. Any other row resets the
            // mode, and its cells are ignored.
            if (line.Count > 0 && (line[0] == "Stat" || line[0] == "Price"))
            {
                if (dumpingItem == null)
                {
                    Debug.Log("error: why dumping item is null?");
                }
                else
                {
                    dumpmode = line[0];
                }
            }
            else
            {
                dumpmode = "";
            }
            for (int i = 1; i < line.Count; i++)
            {
                if (dumpmode != "")
                {
                    dumpArray.Add(float.Parse(line[i]));
                }
            }
            // A parsed Stat row replaces the item's stat table and a Price row replaces its price
            // table. dumpArray is renewed after every row so values from different rows never mix.
            if (dumpArray.Count != 0)
            {
                if (dumpmode == "Price")
                {
                    dumpingItem.setPrice(dumpArray.ToArray());
                }
                else if (dumpmode == "Stat")
                {
                    dumpingItem.setStat(dumpArray.ToArray());
                }

            }
            dumpArray = new List<float>();
        }
    }


}
