/*
 * Elemental race kind that builds a vitality value kept on the playerManager and mirrors it on a
 * sub-text label. Kills, attacks and hits taken add 6, 3 and 2 times xAmount[kindLevel]. Each
 * second multiplies the value by the manager's decay amount, and getSkillBoostAmount reports the
 * current value. Thresholds are 3, 6 and 9.
 */
using UnityEngine;

public class Elemental : abstractKind
{
    public float vitalityMax=50;
    public float vitalityPowerup=25;
    public float vitality;
    public TMPro.TextMeshProUGUI subText;
    
    protected void Awake()
    {   
        kindtype = kindType.raceKind;
        kindID = "Elemental";        
        int[] _threshold = {3,6,9};
        threshold = _threshold;
        xAmount = new float[]{1,2,3,4};
        base.Awake();
    }
    public override float getSkillBoostAmount()
    {
        return playermanager.elementVitality;
    }

    public float getVitality()
    {
        return playermanager.elementVitality;
    }
    public void increseVitality(float amount)
    {
        setVitality(amount + playermanager.elementVitality);
    }

    public void setVitality(float amount)
    {
        // The value is stored only on the playerManager; the label is refreshed only if
        // needSubText has supplied one.
        playermanager.setElementVitality(amount);
        if(subText != null){
            subText.text = utils.floatToStr(playermanager.elementVitality);
        }
    }

    public override void onTakeDown(bool isBoss)
    {
        // The index is kindLevel, not kindLevel-1, so even at level 0 a kill adds 6 * 1 = 6, and
        // at level 3 it adds 6 * 4 = 24.
        increseVitality(6 * xAmount[kindLevel]);
        base.onTakeDown(isBoss);
    }

    /// <summary>
    /// This override is empty, so damage dealt neither adds vitality nor reaches the base hook.
    /// </summary>
    public override void onDamageDealt(float amount, runic dealer=null)
    {   
    }
    public override void onAttackDealt(runic dealer=null)
    {
        increseVitality(3*xAmount[kindLevel]);
        base.onAttackDealt(dealer);
    }
    
    public override void onDamageTaken(float amount)
    {
        increseVitality(2*xAmount[kindLevel]);
        base.onDamageTaken(amount);
    }

    public override bool needSubText(TMPro.TextMeshProUGUI subText)
    {
        // Keeps the label given by the caller and clears it; returning true tells the caller this
        // kind uses it.
        this.subText = subText;
        this.subText.text = "";
        return true;
    }

    public override void endOfSecond()
    {
        setVitality(playermanager.elementVitality * playermanager.calculateElementVitalityDecayAmount());
    }
}
