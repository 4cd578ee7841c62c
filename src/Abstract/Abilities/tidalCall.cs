/*
 * On cast, knocks back every enemy in gameManager.enemiesList by X, which is 3, 5 or 7 by skill
 * level.
 */
using UnityEngine;

//海洋: 主动, 把场上所有敌人往回推 X
public class tidalCall : abstractAbility
{
    public tidalCall()
    {
        abilityID = "tidalCall";
        casttype = castType.active;
        cooldown = 25f;
        xAmount = new float[] { 3, 5, 7 };
    }

    public override void cast()
    {
        gameManager gm = GameObject.Find("gameManager").GetComponent<gameManager>();
        foreach (Enemy e in gm.enemiesList)
        {
            e.applyKnockBack(getAmount(xAmount));
        }
    }
}
