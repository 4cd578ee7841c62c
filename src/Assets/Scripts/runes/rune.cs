/*
 * A draggable, selectable rune object on the player's rune page that wraps a runeData record. On
 * Start it makes sure runedata exists and tints its icon by kind. When a drag ends it snaps to the
 * nearest active slot that is free or under the cursor, and it saves player data whenever it
 * enters or leaves a slot. Shattering turns stored energy into rune energy and removes the rune,
 * while upgrading spends rune energy to lift energy to the next level threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class rune : placeableObject
{
    public runeSlot placedRuneSlot;
    public GameObject runeHalo;
    [SerializeField]
    public runeData runedata;
    new public void Start() {
        base.Start();
        initializeRune();
    }

    public float getStatsBonus(int index) {
        return runedata.getStatsBonus(index);
    }

    public void initializeRune() {
        // A missing record, or one with zero entries, is replaced by a freshly rolled rune with
        // 1000 energy.
        if(runedata == null || runedata.numEntries == 0) {runedata = new runeData();}
        // The level is recomputed from energy so the two stay consistent.
        runedata.calcLevel();
        if (runedata.kind == runeKind.Might) {
            iconImage.GetComponent<SpriteRenderer>().color = Color.red;
        }else if (runedata.kind == runeKind.Resolution) {
            iconImage.GetComponent<SpriteRenderer>().color = Color.green;
        }else if (runedata.kind == runeKind.Wisdom) {
            iconImage.GetComponent<SpriteRenderer>().color = Color.blue;
        }
    }

    /// <summary>
    /// Both slot callbacks find the player manager lazily, by the implicitPlayer object name,
    /// before saving.
    /// </summary>
    public void onEquippedToSlot() {
        if(playermanager == null) {
            playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
        }
        playermanager.savePlayerData();
    }

    public void onLeftSlot() {
        if(playermanager == null) {
            playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
        }
        playermanager.savePlayerData();
    }

    /// <summary>
    /// The default ratio gives 80% of stored energy, so 2000 energy yields 1600. The steps run in
    /// order: credit the energy, free the slot, drop the record from the player, clear the UI
    /// selection, then destroy.
    /// </summary>
    public void shatter(float ratio = 0.8f) {
        float gain = calcShatterGain(ratio);
        playermanager.getRuneEnergy(gain);
        if(placedRuneSlot != null) {placedRuneSlot.loseRune(this);};
        playermanager.loseRune(runedata);
        uimanager.unselectRune(this);
        Destroy(gameObject);
    }

    public float calcShatterGain(float ratio = 0.8f) {
        return runedata.energy * ratio;
    }
 
    public override void endDragging() {
        
        // A drag that started with Shift held returns the rune to the owned-runes panel instead of
        // placing it.
        if (forceShift) {
            putBack();
            return;
        }
        Vector3 worldPos = utils.mouse2World(theCamera, Input.mousePosition);
        // Runes dragged in the shop or library don't snap to slots.
        if(inShopOrLibrary) {
            return;
        }
        // Finds the nearest active slot that is empty, or one that is occupied but under the
        // cursor after a real drag; 100000 is the search cap.
        float mindist = 100000;
        runeSlot closestSlot = null;
        List<runeSlot> slots = playermanager.ownedRunePage.allRuneSlots;
        if(slots != null) {
            for(int i = 0; i < slots.Count; i++) {
                if(slots[i].gameObject.activeSelf) {
                    float newdist = utils.distanceFrom(transform.position, slots[i].transform.position);
                    if(newdist < mindist) {
                        if(slots[i].placedRune == null || ((dragged || forceDragging) && slots[i].isOnSlot(worldPos))) {
                            mindist = newdist;
                            closestSlot = slots[i];
                        }
                    }
                }
            }
        }
        
        // With no slot found, the rune stays where it was dropped. The drag flags are reset either
        // way, and z is fixed at -0.2.
        if(closestSlot !=null){
            gamemanager.isDraggingObject = false;
            closestSlot.acceptRune(this);
        }
        gamemanager.isForceDragging = false;
        isdragging = false;
        dragged = false;
        forceDragging = false;
        forceShift = false;
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.2f);
    }

    protected virtual void OnMouseDown()
    {
        if(gamemanager.isForceDragging) {return;}
        mousePos = Input.mousePosition;
        oriScreenPos = theCamera.WorldToScreenPoint(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, draggingAltitude));
        // Picking up a placed rune frees its slot at once, so a drop that finds no slot leaves the
        // rune unslotted.
        if(placedRuneSlot != null){placedRuneSlot.loseRune(this);}
        placedRuneSlot = null;
        if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)){
            forceShift = true;
        }
        startDragging();
    }

    /// <summary>
    /// Every slotted rune is unselected first, so at most one slotted rune stays selected, and
    /// clicking a selected rune toggles it off.
    /// </summary>
    public override void selectOrUnselect() {
        bool prev = selected;
        foreach (runeSlot slot in playermanager.ownedRunePage.allRuneSlots) {
            if(slot.placedRune != null) {
                slot.placedRune.unselect();;
            }
        }
        if(!prev) {select();}
        else {unselect();}
    }

    public override void unselect() {
        base.unselect();
        uimanager.unselectRune(this);
    }

    public override void select() {
        base.select();
        uimanager.selectRune(this);
    }

    public void OnMouseOver() {
        hovered = true;
        // Hovering changes the halo only on a rune that isn't selected.
        if(!selected) {runeHalo.SetActive(true);}
    }

    public void OnMouseExit() {
        hovered = false;
        if(!selected) {runeHalo.SetActive(false);}
    }

    /// <summary>
    /// Marks the record unequipped and hands it back to the owned-runes panel before destroying
    /// this object.
    /// </summary>
    public void putBack() {
        runedata.equipped = 0;
        uimanager.ownedRunesDisplayPanel.getItem(runedata,true,false);
        if(placedRuneSlot != null) {placedRuneSlot.loseRune(this);};
        uimanager.unselectRune(this);
        Destroy(gameObject);
    }

    public bool canBeUpgraded() {
        return playermanager.canAffordRuneEnergy(calcUpgradeCost());
    }

    public float calcUpgradeCost() {
        // The energy still needed to reach the next threshold. With a base of 10, a level-1 rune
        // holding 1000 energy needs 10000 - 1000 = 9000.
        return (runedata.getNextLevelReq() - runedata.energy);
    }

    /// <summary>
    /// Energy is set exactly to the threshold and the level is incremented directly, without going
    /// through calcLevel.
    /// </summary>
    public void upgrade() {
        if(!canBeUpgraded()) return;
        playermanager.getRuneEnergy(-1 * calcUpgradeCost());
        runedata.energy = runedata.getNextLevelReq();
        runedata.level ++;
        playermanager.savePlayerData();
    }

}
