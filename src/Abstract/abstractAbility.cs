/*
 * Base ScriptableObject for race and class abilities. Subclass constructors set the ID, cast type,
 * cooldown and per-level amounts, then Awake fills in the name, description and sprite keyed by
 * abilityID. A caller drives active abilities by feeding elapsed seconds into doCoolDown, which
 * calls cast when the timer runs out. Passive abilities act only through overrides such as
 * getRewardMultiplier.
 */
using UnityEngine;

//种族职业带来的能力基类
public abstract class abstractAbility : ScriptableObject, visible
{
    public enum castType { passive, active }

    public castType casttype;
    public string abilityID; //= 类名, 由子类构造时设定
    public int skillLevel;
    public float cooldown;
    public float currentCooldown;

    public string abilityName;
    public Sprite abilityImage;
    public string simpleDescription;

    public float[] xAmount = new float[3]; //按等级的主要系数
    public float[] yAmount = new float[3];

    protected void Awake()
    {
        // Awake runs after the subclass constructor has set cooldown and abilityID, so an active
        // ability waits one full cooldown before its first cast instead of casting at once.
        currentCooldown = cooldown;
        if (runicsAtlas.skillsTextAtlas.ContainsKey(abilityID))
        {
            description abilityDescription = (description)runicsAtlas.skillsTextAtlas[abilityID];
            abilityName = abilityDescription.name;
            simpleDescription = abilityDescription.simple_description;
        }
        // Loads the sprite at abilityImages/ plus the ID; as gives null when the loaded asset is
        // not a Sprite.
        abilityImage = Resources.Load("abilityImages/" + abilityID, typeof(Sprite)) as Sprite;
    }

    public virtual GameObject getIcon(Vector3 targetPosition, Transform parent)
    {
        //设置图标, targetPosition无意义
        GameObject icon = GameObject.Instantiate(Resources.Load("UIResources/icon") as GameObject, parent);
        // Together with the next line, x and y end at 8/7.5 of the prefab's scale (1 becomes about
        // 1.067), and z is forced to 1.
        icon.transform.localScale = new Vector3(icon.transform.localScale.x * 8, icon.transform.localScale.y * 8, icon.transform.localScale.z);
        icon.transform.localScale = new Vector3(icon.transform.localScale.x / 7.5f, icon.transform.localScale.y / 7.5f, 1);
        icon.GetComponent<iconManager>().setIconInfo(this);

        return icon;
    }

    //主动能力冷却, 到0时释放并重新冷却
    public virtual void doCoolDown(float seconds)
    {
        if (casttype == castType.passive)
        {
            return;
        }
        // With cooldown 20 and 0.5-second steps, cast runs on the 40th call and the timer restarts
        // at 20; any overshoot below zero is dropped, not carried over.
        currentCooldown -= seconds;
        if (currentCooldown <= 0)
        {
            currentCooldown = cooldown;
            cast();
        }
    }

    public virtual void cast()
    {
    }

    //每次放置都会调用, 可以重复调用
    public virtual void onGainedAbility()
    {
    }

    public virtual void onDisactivate()
    {
    }

    public virtual float getRewardMultiplier(float ret)
    {
        return ret;
    }

    public float getAmount(float[] arr)
    {
        // skillLevel is 1-based: level 1 reads index 0, and a level of 0 or one above the array
        // length throws.
        return arr[skillLevel - 1];
    }

    public string parseDescription()
    {
        // With xAmount {20, 35, 50} at level 2, !X! becomes 20/<color=#ff0000>35</color>/50.
        string getString = simpleDescription.Replace("!X!", parseArray(xAmount, skillLevel));
        getString = getString.Replace("!Y!", parseArray(yAmount, skillLevel));
        return getString;
    }

    public string parseArray(float[] arr, int level = 0)
    {
        // With the default level 0 nothing is highlighted, since i never equals -1.
        string text = "";
        for (int i = 0; i < arr.Length; i++)
        {
            if (i != 0)
            {
                text += "/";
            }
            if (i == level - 1)
            {
                text += "<color=#ff0000>";
            }
            text += arr[i].ToString();
            if (i == level - 1)
            {
                text += "</color>";
            }
        }
        return text;
    }
}
