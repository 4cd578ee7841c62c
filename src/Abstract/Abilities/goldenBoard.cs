/*
 * Active ability: cast sets activated, tints the scene object "backGround" gold and hands itself
 * to coroutineHandler.goldenBoardActivation, which runs on that handler's MonoBehaviour. While
 * activated is true, getRewardMultiplier raises a reward by X percent.
 */
using UnityEngine;

//龙: 主动, duration 秒内背景变金, 奖励提高 X%
public class goldenBoard : abstractAbility
{
    public float duration = 10f;
    public GameObject backGround;
    public bool activated;

    public goldenBoard()
    {
        abilityID = "goldenBoard";
        casttype = castType.active;
        cooldown = 30f;
        xAmount = new float[] { 20, 40, 60 };
    }

    public override void cast()
    {
        activated = true;
        // Caches the background on the first cast, so later casts skip the scene search.
        if (backGround == null)
        {
            backGround = GameObject.Find("backGround");
        }
        backGround.GetComponent<Renderer>().material.color = new Color(1f, 0.84f, 0f);
        coroutineHandler handler = GameObject.Find("coroutineHandler").GetComponent<coroutineHandler>();
        handler.StartCoroutine(handler.goldenBoardActivation(this));
    }

    public override float getRewardMultiplier(float ret)
    {
        if (activated)
        {
            // At level 2, a reward of 50 becomes 50 * 1.4 = 70.
            return ret * (1 + getAmount(xAmount) / 100);
        }
        return ret;
    }
}
