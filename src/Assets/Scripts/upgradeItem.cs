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
        updateText();
    }

    public void setStat(float[] stat)
    {
        this.stat = stat;
        updateText();
    }

    public float getStat()
    {
        if (stat.Length == 0)
        {
            return 0;
        }
        return stat[Mathf.Min(level, stat.Length - 1)];
    }

    public bool isMaxLevel()
    {
        return level >= stat.Length - 1 || level >= price.Length;
    }

    public void onGameStart()
    {
        level = Mathf.Min(bonusNode.getBonusWSLevel(), stat.Length - 1);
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
        if (!playermanager.canUseCash(price[level]))
        {
            return;
        }
        playermanager.useCash(price[level]);
        level++;
        playermanager.updateRunicStats();
        updateText();
    }

    public void updateText()
    {
        if (text == null)
        {
            return;
        }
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
