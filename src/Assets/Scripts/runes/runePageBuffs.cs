/*
 * Combined stat bonuses for a rune page, one float per stat index, plus the static per-stat
 * coefficients that runes use when rolling their bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

public class runePageBuffs
{
    public float[] buffs = new float[18];
    public static float[] buffCoefficient = {1f,0.5f,0.5f,1.5f,0.25f,0,1f,1.5f,0.2f,0,0,0.5f,0.5f,2,2,1,2,0};
    public runePageBuffs() {}
    /// <summary>
    /// Keeps a reference to the passed array, not a copy.
    /// </summary>
    public runePageBuffs(float[] buffs) : this() {
        this.buffs = buffs;
    }

    public void updateBuffs(List<runeSlot> slots) {
        // Rebuilt from zero on every call as the sum of the level-scaled bonuses of runes sitting
        // in slots that may give buffs.
        buffs = new float[18];
        foreach(runeSlot slot in slots) {
            if(slot.placedRune != null && slot.canGiveBuff) {
                for(int i = 0; i < buffs.Length; i ++) {
                    buffs[i] += slot.placedRune.getStatsBonus(i);
                }
            }
        }
    }

}
