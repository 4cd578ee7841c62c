/*
 * A UI icon that can show many kinds of game data, along with a hover panel that describes it.
 * Each setIconInfo overload loads a display prefab, spawns it as the child hoveredFrame, fills the
 * icon, text and panel, then hides the panel. Pointer enter shows the panel and moves it to the
 * side of the icon away from the mouse's half of the screen. The first time the panel is shown it
 * is scaled to the screen width and, for a kind, filled with small icons of that kind's runics. A
 * setIconInfo call must come before pointer events, because those handlers use hoveredFrame
 * without a null check.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

#pragma warning disable 0108
using System;
using Object = System.Object;

public class iconManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image icon;
    public TextMeshProUGUI title;
    public TextMeshProUGUI description;
    public TextMeshProUGUI subtext;

    public GameObject hoveredFrame;
    public GameObject targetHoveredFrame;
    public bool initialized = false;
    public bool hovered = false;
    public bool interactable = true;
    [SerializeField]
    public abstractKind k;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setIconInfo(skill s)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        icon.sprite = s.skillImage;
        hoveredFrame.GetComponent<textDisplay>().updateDisplay(s.skillName, s.skillDescription);
        hoveredFrame.SetActive(false);
        subtext.gameObject.SetActive(false);
    }

    public void setIconInfo(runic r)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/RunicsDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        icon.sprite = r.objectImage.GetComponent<SpriteRenderer>().sprite;
        hoveredFrame.GetComponent<runicDisplayManager>().updateDisplayByRunic(r);
        hoveredFrame.SetActive(false);
        subtext.gameObject.SetActive(false);
    }

    public void setIconInfo(runicData r)
    {
        k = null;
        targetHoveredFrame = Resources.Load("UIResources/displays/RunicsDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        icon.sprite = r.image;
        hoveredFrame.GetComponent<runicDisplayManager>().updateDisplay(r);
        hoveredFrame.SetActive(false);
        subtext.gameObject.SetActive(false);
    }

    public void setIconInfo(equipmentData e)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        // Shrinks the panel's x and y by (66/120)/0.9, about 0.611, and leaves z unchanged.
        hoveredFrame.transform.localScale = new Vector3(hoveredFrame.transform.localScale.x * (66f / 120f) / .90f, hoveredFrame.transform.localScale.y * (66f / 120f) / .90f, hoveredFrame.transform.localScale.z);
        // Runic-derived equipment takes its sprite from runicResources by id, and other equipment
        // from equipmentImages.
        if (e.isFromRunic)
        {
            icon.sprite = Resources.Load("runicResources/" + e.id, typeof(Sprite)) as Sprite;
        } else
        {
            icon.sprite = Resources.Load("equipmentImages/" + e.id, typeof(Sprite)) as Sprite;
        }

        hoveredFrame.GetComponent<textDisplay>().updateDisplay(e.getSkillTitle(), e.getSkillSimpleDescription());
        hoveredFrame.SetActive(false);
        subtext.gameObject.SetActive(false);
    }
    public void setIconInfo(abstractEquipment e)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        icon.sprite = e.equipmentSprite.sprite;

        // Without an applied skill, the panel keeps the prefab's own text.
        if (e.appliedSkill != null)
        {
            hoveredFrame.GetComponent<textDisplay>().updateDisplay(e.appliedSkill.skillName, e.appliedSkill.skillDescription);
        }
        hoveredFrame.SetActive(false);
        subtext.gameObject.SetActive(false);
    }


    public void setIconInfo(abstractKind k)
    {
        this.k = k;
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        icon.sprite = k.kindImage;
        hoveredFrame.GetComponent<textDisplay>().updateDisplay(k.kindName, k.parseDescription());
        hoveredFrame.SetActive(false);
        title.gameObject.SetActive(true);
        title.text = k.kindName;
        // A nonzero count appends [count] and the threshold string at size 12, so a count of 3
        // reads name[3] followed by the threshold. When the kind is activated the whole title is
        // blue; otherwise only the threshold is.
        if (k.getCount() != 0)
        {
            if (k.activated())
            {
                title.text = "<color=#0000ff>" + title.text + "[" + k.getCount().ToString() + "]" + "<size=12>" + k.getKindThresholdString() + "</size></color>";
            }
            else
            {
                title.text += "[" + k.getCount().ToString() + "]" + "<color=#0000ff><size=12>" + k.getKindThresholdString() + "</size></color>";
            }
        }
        // The kind decides whether the subtext shows, and it is handed the subtext object itself.
        subtext.gameObject.SetActive(k.needSubText(subtext));
    }

    public void setIconInfo(abstractAbility a)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        icon.sprite = a.abilityImage;
        hoveredFrame.GetComponent<textDisplay>().updateDisplay(a.abilityName, a.parseDescription());
        hoveredFrame.SetActive(false);
        title.gameObject.SetActive(true);
        // The title shows the ability's current cooldown followed by S.
        title.text = utils.floatToStr(a.currentCooldown) + " S";
        subtext.gameObject.SetActive(false);
    }

    public void setIconInfo(runeData rd)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        // The name comes from runicsAtlas.spoilsTextAtlas at runeSpoilID, cast to description.
        // This overload leaves subtext as it was.
        hoveredFrame.GetComponent<textDisplay>().updateDisplay(((description)runicsAtlas.spoilsTextAtlas[rd.runeSpoilID]).name, rd.parseRuneDescription(20));
        hoveredFrame.SetActive(false);
        icon.sprite = rd.getRuneSprite();
        icon.color = rd.getRuneColor();
    }

    public void setIconInfo(spoilData sd)
    {
        targetHoveredFrame = Resources.Load("UIResources/displays/TextDisplay") as GameObject;
        hoveredFrame = Instantiate(targetHoveredFrame, transform.position, Quaternion.identity);
        hoveredFrame.transform.SetParent(transform, true);
        hoveredFrame.GetComponent<textDisplay>().updateDisplay(sd.spoilDescriptions.name, sd.spoilDescriptions.simple_description);
        hoveredFrame.SetActive(false);
        icon.sprite = sd.getSpoilSprite();
        icon.color = sd.spoilImageColor;
        subtext.gameObject.SetActive(true);
        // The subtext shows the spoil quantity.
        subtext.text = utils.floatToStr(sd.quantity);
    }

    public void OnMouseOver()
    {
        // These collider-based mouse handlers, unlike the pointer handlers below, check
        // hoveredFrame for null and ignore interactable.
        hovered = true;
        if (hoveredFrame != null)
        {
            hoveredFrame.SetActive(true);
        }

    }

    public void OnMouseExit()
    {
        hovered = false;
        if (hoveredFrame != null)
        {
            hoveredFrame.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (interactable)
        {
            // Non-interactable icons, such as the runic icons listed inside a kind's panel, never
            // open a panel.
            hoveredFrame.SetActive(true);
            shiftHoveredFrame();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Hides the panel even when the icon is not interactable.
        hoveredFrame.SetActive(false);
    }

    public void initializeHoveredFrame()
    {
        // Scales the panel by Screen.width / 1700, about 1.13 at 1920 wide. The initialized flag
        // keeps this from compounding on later hovers.
        hoveredFrame.transform.localScale = new Vector3(hoveredFrame.transform.localScale.x * Screen.width / 1700f, hoveredFrame.transform.localScale.y * Screen.width / 1700f, hoveredFrame.transform.localScale.z);
        this.initialized = true;

        if (k != null)
        {
            //This thing goes to add runic thing
            GameObject runicIconGM = Resources.Load("UIResources/icon") as GameObject;

            // Each runic of the kind gets a small icon in the panel's Holder child. k is cleared
            // and interactable turned off first, so these nested icons never open panels or list
            // runics themselves. They are shrunk to 0.3 scale with their titles hidden, and runics
            // in the kind's uniqueRunicIDs are tinted blue.
            List<runicData> runicsThisKind = runicsAtlas.getAllRunicsOfAKind(k.kindID);
            GameObject holder = hoveredFrame.gameObject.transform.Find("Holder").gameObject;
            foreach (runicData _r in runicsThisKind)
            {
                GameObject runic = Instantiate(runicIconGM, hoveredFrame.transform.position, Quaternion.identity);
                runic.GetComponent<iconManager>().k = null;
                runic.GetComponent<iconManager>().interactable = false;
                runic.transform.SetParent(holder.transform);
                runic.transform.localScale = new Vector3(runic.transform.localScale.x * 0.3f, runic.transform.localScale.y * 0.3f, runic.transform.localScale.z);
                runic.GetComponent<iconManager>().setIconInfo(_r);
                runic.GetComponent<iconManager>().title.gameObject.SetActive(false);
                if (k.uniqueRunicIDs.Contains(_r.runicID)) {
                    runic.GetComponent<iconManager>().icon.color = Color.blue;
                }
            }
        }
    }

    public void shiftHoveredFrame()
    {
        if (!initialized)
        {
            initializeHoveredFrame();
        }

        Vector3 mousePosition = Input.mousePosition;
        RectTransform hoveredFrameRT = hoveredFrame.transform.GetComponent<RectTransform>();
        RectTransform thisRT = transform.GetComponent<RectTransform>();

        // The panel goes left of the icon when the mouse is on the right half of the screen, and
        // right otherwise. It is offset by half the scaled panel width plus half the scaled icon
        // width so their edges meet: a 200-wide panel beside a 100-wide icon, both at scale 1,
        // lands at local x −150 or 150.
        if (mousePosition.x > Screen.width / 2)
        {
            // Zero-duration tweens with SetUpdate(true) apply at once and ignore Time.timeScale,
            // so positioning still works while the game is paused.
            hoveredFrame.transform.DOLocalMoveX(-(hoveredFrameRT.rect.width * hoveredFrame.transform.localScale.x / 2f) - (thisRT.rect.width * transform.localScale.x / 2f), 0).SetUpdate(true);
        }
        else
        {
            hoveredFrame.transform.DOLocalMoveX((hoveredFrameRT.rect.width * hoveredFrame.transform.localScale.x / 2f) + (thisRT.rect.width * transform.localScale.x / 2f), 0).SetUpdate(true);
        }

        // The same rule applies vertically: the panel goes below the icon when the mouse is in the
        // top half, and above it otherwise.
        if (mousePosition.y > Screen.height / 2)
        {
            hoveredFrame.transform.DOLocalMoveY(-(hoveredFrameRT.rect.height * hoveredFrame.transform.localScale.y / 2f) - (thisRT.rect.height * transform.localScale.y / 2f), 0).SetUpdate(true);
        }
        else
        {
            hoveredFrame.transform.DOLocalMoveY((hoveredFrameRT.rect.height * hoveredFrame.transform.localScale.y / 2f) + (thisRT.rect.height * transform.localScale.y / 2f), 0).SetUpdate(true);
        }

    }
}
