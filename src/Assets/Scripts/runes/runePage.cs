/*
 * Holds a page's rune slots and the combined buffs they grant. updateBuff rebuilds the totals from
 * the slots and pushes them to the UI, and resetUnlockedSlots shows and enables only the first
 * `unlocked` slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class runePage : MonoBehaviour
{
    public List<runeSlot> allRuneSlots;
    public runePageBuffs allRuneBuff;
    public uiManager ui;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateBuff() {
        // The buff holder is created on the first update.
        if(allRuneBuff == null) {
            allRuneBuff = new runePageBuffs();
        }
        allRuneBuff.updateBuffs(allRuneSlots);
        ui.updateRuneBuffDisplay(allRuneBuff);
    }

    public void resetUnlockedSlots(int unlocked) {
        for(int i = 0; i < allRuneSlots.Count; i ++) {
            // With unlocked 3, slots 0–2 are active. A hidden slot also stops contributing,
            // because runePageBuffs skips slots whose canGiveBuff is false.
            if(unlocked > i) {
                allRuneSlots[i].gameObject.SetActive(true);
                allRuneSlots[i].canGiveBuff = true;
            } else {
                allRuneSlots[i].gameObject.SetActive(false);
                allRuneSlots[i].canGiveBuff = false;
            }
        }
    }
}
