/*
 * An equipment piece that builds a skill from a prefab, fills mana each time regenMana is called,
 * and fires that skill when mana passes its cap. When an equipmentData asset is set, Start applies
 * it first, so its ids and level decide which sprite and skill prefab are loaded. While loose it
 * drags like any placeableObject. Dropping it over an occupied friendly or spec grid cell holding
 * a runic hands it to that runic's equip. Once equipToRunic runs, dragging and the base update
 * stop until unEquipped. Leaving battle destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class abstractEquipment : placeableObject, visible
{
    public string equipmentID = "";
    public string appliedSkillID = "";

    public skill appliedSkill;

    public runic owner;
    /// <summary>
    /// -1 means the equipment uses no mana, and regenMana does nothing while it stays -1; only a
    /// manaReq other than -1, from the data asset or the skill prefab, replaces it.
    /// </summary>
    public float maxMana = -1;
    public float currentMana;
    public bool equippedToRunic = false;
    public SpriteRenderer equipmentSprite;
    public Vector3 StartPosition = new Vector3(0f, 0f, 0f);
    public bool fromRunic;
    public int level = 1;

    public equipmentData ed;

    public void Start() {
        draggingAltitude = -0.4f;
        // This must run before the loads below, because they read the equipmentID, appliedSkillID
        // and level it copies from the asset.
        if(ed != null) {
            applyEquipmentData(ed);
        }

        if(equipmentID != "") {
            if(fromRunic) {
                equipmentSprite.sprite = (Sprite)Resources.Load("runicResources/" + equipmentID, typeof(Sprite));
            }
            else {
                print("equipmentImages/" + equipmentID);
                equipmentSprite.sprite = (Sprite)Resources.Load("equipmentImages/" + equipmentID, typeof(Sprite));
            }
        }
        // When no prefab is found at this path, appliedSkill stays null, and regen, hover and use
        // all skip the skill.
        skill tempSkill = Resources.Load<skill>("skillsPrefab/" + appliedSkillID);
        if(tempSkill != null) {
            appliedSkill = Instantiate(tempSkill, transform.position, Quaternion.identity, transform);
            appliedSkill.skillID = appliedSkillID;
            appliedSkill.setLevel(level);
            // This runs after applyEquipmentData, so the prefab's manaReq overrides the asset's
            // value when both are set.
            if(tempSkill.manaReq != -1) {
                maxMana = tempSkill.manaReq;
            }
        }
        base.Start();
    }

    public void Update() {
        // The base placeableObject update runs only while the equipment is loose.
        if(!equippedToRunic) {
            base.Update();
        }

        if(!gameManager.inBattle) {
            Destroy(gameObject);
        }
        
        //initialize hover frame
        if(hovered && !isdragging && !forceDragging && appliedSkill != null) {
            hoveredFrame.gameObject.SetActive(true);
            // The flag makes the text and position be set once per hover, not every frame; it is
            // set true again as soon as the hover ends.
            if(hoveredFrameNeedsReset) {
                initializeHoveredFrame();
                shiftHoveredFrame();
                hoveredFrameNeedsReset = false;
            }
        }
        else {
            hoveredFrame.gameObject.SetActive(false);
            hoveredFrameNeedsReset = true;
        }
    }

    public bool hoveredFrameNeedsReset = true;
    public textDisplay hoveredFrame;
    public void initializeHoveredFrame() {
        hoveredFrame.updateDisplay(appliedSkill.skillName, appliedSkill.skillDescription);
        hoveredFrame.GetComponentInParent<Canvas>().sortingLayerName = "UI";
    }

    public void shiftHoveredFrame() {
        Vector3 center = Input.mousePosition;
        RectTransform innerRect = hoveredFrame.transform.GetComponent<RectTransform>();
        RectTransform outerRect = transform.GetComponent<RectTransform>();

        // The frame is put on the side away from the cursor's half of the screen: right half gives
        // x -6, left half x 6, top half y -2, bottom half y 4. Zero-duration tweens with
        // SetUpdate(true) apply at once and ignore Time.timeScale.
        if(center.x > (Screen.width/2)) {
            hoveredFrame.transform.DOLocalMoveX(-6f, 0f).SetUpdate(true);
        }
        else {
            hoveredFrame.transform.DOLocalMoveX(6f, 0f).SetUpdate(true);
        }
        if(center.y > (Screen.height/2)) {
            hoveredFrame.transform.DOLocalMoveY(-2f, 0f).SetUpdate(true);
        }
        else {
            hoveredFrame.transform.DOLocalMoveY(4f, 0f).SetUpdate(true);
        }
    }
    
    public void applyEquipmentData (equipmentData ed) {
        appliedSkillID = ed.skillid;
        equipmentID = ed.id;
        fromRunic = ed.isFromRunic;
        level = ed.level;
        if(ed.manaReq != -1) {
            maxMana = ed.manaReq;
        }
    }

    public void regenMana(float amount) {
        // owner must be set, since it is read here. Example with maxMana 10 and currentMana 8: an
        // amount of 5 gives 13, which is clamped to 10 and fires useSkill, which resets mana to 0.
        // Reaching exactly 10 does not fire until the next call.
        if(appliedSkill != null && !owner.isdead && maxMana != -1) {
            // While the skill is enchanting, all regen goes to furtherEnchant, and mana does not
            // change.
            if(appliedSkill.isEnchanting) {
                appliedSkill.furtherEnchant(amount);
                return;
            }
            currentMana += amount;
            if(currentMana > maxMana) {
                currentMana = maxMana;
                useSkill();
            }
            updateManaBar();
        }
    }

    public void useSkill() {
        // An invalid owner makes this return before mana is cleared, so mana stays full.
        if(!owner.getValidity()) {
            return;
        }
        loseMana();
        if(appliedSkill != null) {
            appliedSkill.activate();
        }
    }

    public void loseMana() {
        currentMana = 0;
        updateManaBar();
    }

    public void updateManaBar() {
    }

    public bool canStack(abstractEquipment e) {
        return false;
    }

    public override void startDragging () {
        if(equippedToRunic) {
            return;
        }
        StartPosition = transform.position;
        base.startDragging();
    }

    public void equipToRunic(runic r) {
        owner = r;
        if(appliedSkill != null) {
            appliedSkill.Owner = r;
        }
        equippedToRunic = true;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.SetParent(r.transform, true);
    }

    public void unEquipped() {
        transform.SetParent(null);
        equippedToRunic = false;
        transform.localScale = new Vector3(2f, 2f, 1f);
        transform.Translate(new Vector3(-1, -1, 0));
    }

    public override void endDragging () {
        if(equippedToRunic) {
            return;
        }
        Vector3 mousePosInWorld = utils.mouse2World(theCamera, Input.mousePosition);
        if(inShopOrLibrary) {
            return;
        }

        // Friendly grids are searched first, then spec grids, with one shared minDist, so a spec
        // cell wins only if it is strictly closer. A cell counts only if it holds an object and
        // contains the mouse.
        float minDist = 100000;
        baseGrid target = null;

        if(gamemanager.friendlyGrids != null) {
            for(int i = 0; i < gamemanager.friendlyGrids.GetLength(0); i ++) {
                for(int j = 0; j < gamemanager.friendlyGrids.GetLength(1); j ++) {
                    float tempdist = gamemanager.friendlyGrids[i, j].distanceFrom(transform.position);
                    if(tempdist < minDist && gamemanager.friendlyGrids[i, j].placedObject != null && gamemanager.friendlyGrids[i, j].isOnGrid(mousePosInWorld)) {
                        minDist = tempdist;
                        target = gamemanager.friendlyGrids[i, j];
                    }
                }
            }
        }

        if(gamemanager.specGrids != null) {
            for(int i = 0; i < gamemanager.specGrids.GetLength(0); i ++) {
                for(int j = 0; j < gamemanager.specGrids.GetLength(1); j ++) {
                    float tempdist = gamemanager.specGrids[i, j].distanceFrom(transform.position);
                    if(tempdist < minDist && gamemanager.specGrids[i, j].placedObject != null && gamemanager.specGrids[i, j].isOnGrid(mousePosInWorld)) {
                        minDist = tempdist;
                        target = gamemanager.specGrids[i, j];
                    }
                }
            }
        }

        runic equipTar;
        // The equipment attaches only when the chosen cell's object is a runic; otherwise it stays
        // where it was dropped. It is placed 1.12 left of and below the runic, at z -0.4, the same
        // as draggingAltitude.
        if(target != null && target.placedObject.TryGetComponent<runic>(out equipTar)) {
            transform.position = new Vector3(equipTar.transform.position.x - 1.12f, equipTar.transform.position.y - 1.12f, -0.4f);
            equipTar.equip(this);
        }
        
        isdragging = false;
        dragged = false;
        forceDragging = false;
    }
    public GameObject getIcon(Vector3 targetPosition, Transform parent) {
        GameObject icon = Instantiate((GameObject) Resources.Load("UIResources/icon"), targetPosition, Quaternion.identity, parent);
        icon.GetComponent<iconManager>().setIconInfo(this);
        return icon;
    }
}
