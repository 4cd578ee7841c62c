using UnityEngine;

//the data of one runic, one row of runics.xlsx
[System.Serializable]
public class runicData : visible
{
    public string runicID;
    public int tier;
    public Sprite image;
    public float baseAttack;
    public float baseArmor;
    public float baseHealth;
    public float baseAttackSpeed;
    public float range;
    public float maxMana;
    public string skillName;
    public string[] runicClass;
    public string[] runicRace;

    //attack, armor, health, range, attack speed, max mana (-1 = no active skill), tier
    public float[] getRunicStatsInfo()
    {
        return new float[] { baseAttack, baseArmor, baseHealth, range, baseAttackSpeed, maxMana, tier };
    }

    public GameObject getIcon(Vector3 targetPosition, Transform parent)
    {
        GameObject icon = GameObject.Instantiate((GameObject)Resources.Load("UIResources/icon"), targetPosition, Quaternion.identity, parent);
        icon.GetComponent<iconManager>().setIconInfo(this);
        return icon;
    }
}
