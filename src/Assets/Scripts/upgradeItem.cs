/*
 * One workshop upgrade. setStat and setPrice inject per-level arrays, level indexes both, and the
 * label shows stat[level] with either the next price or MAX. onGameStart resets level from the
 * bonus node. upgrade spends cash through playerManager and then asks it to recompute runic stats
 * before redrawing the label.
 */
using UnityEngine;
using TMPro;

//工坊的一项升级 (攻击, 攻速, 生命, 护甲)
public class upgradeItem : MonoBehaviour
{
    public TextMeshProUGUI text;
    public float[] stat = new float[0];  //每一级的百分比, 从0级开始
    public float[] price = new float[0]; //升到下一级的价格
    public int level;
    public abstractNode bonusNode; //科技树里对应的工坊节点, 每级让开局多一级

    playerManager playermanager;

    public void setPrice(float[] price)
    {
        this.price = price;
    }

    public void setStat(float[] stat)
    {
        this.stat = stat;
    }

    public float getStat()
    {
        return stat[level];
    }

    public bool isMaxLevel()
    {
        // With four stat entries, levels run 0..3 and three prices suffice, since price[3] is
        // never read once the item is at max.
        return level >= stat.Length - 1;
    }

    public void onGameStart()
    {
        level = bonusNode.getBonusWSLevel();
        updateText();
    }

    public void upgrade()
    {
        if (isMaxLevel())
        {
            return;
        }
        if (playermanager == null)
        {
            playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
        }
        // A failed check leaves level and cash untouched.
        if (!playermanager.canUseCash(price[level]))
        {
            return;
        }
        playermanager.useCash(price[level]);
        // Level rises before updateRunicStats, so anything reading getStat during that call sees
        // the new value.
        level++;
        playermanager.updateRunicStats();
        updateText();
    }

    public void updateText()
    {
        if (isMaxLevel())
        {
            text.text = "+" + utils.floatToStr(getStat()) + "%  MAX";
        }
        else
        {
            text.text = "+" + utils.floatToStr(getStat()) + "%  $" + utils.floatToStr(price[level]);
        }
    }
}
