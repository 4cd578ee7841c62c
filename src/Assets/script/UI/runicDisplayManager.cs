/*
 * Fills a stats panel from either a live runic or a runicData template. A live runic is
 * remembered, and Update rewrites its stats and bars every frame; showing template data clears
 * that reference so Update stops. The live view also shows skill and equipment icons, a frame
 * based on star count, and up to three class and race icons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class runicDisplayManager : displayManager
{
    public Image frame;
    public Image icon;
    public TextMeshProUGUI attack;
    public TextMeshProUGUI health;
    public TextMeshProUGUI armor;
    public TextMeshProUGUI attackSpeed;
    public TextMeshProUGUI range;
    public TextMeshProUGUI mana;
    public TextMeshProUGUI runicName;
    public TextMeshProUGUI level;
    public TextMeshProUGUI xp;
    public TextMeshProUGUI speed;
    public TextMeshProUGUI criticalChance;
    public healthBarManager healthBar;
    public healthBarManager Manabar;
    public healthBarManager xpBar;
    runic selectedRunic;
    public iconHolder skillIconHolder;
    public iconHolder equipmentIconHolder;
    public iconHolder[] kindsIconHolder;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Refresh every frame so that changing mana, health, XP and stats stay current.
        if(selectedRunic != null)
        {
            updateStats(selectedRunic);
            updateBars(selectedRunic);
        }
    }

    public override void updateDisplay(runic r)
    {
        updateDisplayByRunic(r);
    }

    public override void updateDisplay(runicData r)
    {
        // Clearing the selection stops Update from overwriting the template values.
        this.selectedRunic = null;
        this.icon.sprite = r.image;
        this.attack.text = r.baseAttack.ToString();
        this.armor.text = r.baseArmor.ToString();
        this.attackSpeed.text = r.baseAttackSpeed.ToString();
        this.range.text = r.range.ToString();
        this.runicName.text = r.runicID.ToString();
        Sprite skillImage = Resources.Load("skillsImages/" +r.skillName, typeof(Sprite)) as Sprite;
        skillIconHolder.generateIcon(skillImage);
        // Template data always uses frame 1. Tier picks the frame color, with tier 1 at index 0.
        this.frame.sprite = Resources.Load("runicFrames/" +1.ToString(), typeof(Sprite)) as Sprite;
        this.frame.color = runic.qualityColors[r.tier - 1];
    }

    public void updateDisplayByRunic(runic r)
    {
        this.icon.sprite = r.objectImage.GetComponent<SpriteRenderer>().sprite;
        this.selectedRunic = r;
        updateStats(r);
        this.runicName.text = r.runicName.ToString();
        updateBars(r);
        if(r.inherentSkill != null)
        {
            skillIconHolder.gameObject.SetActive(true);
            skillIconHolder.generateIcon(r.inherentSkill);
        }
        else
        {
            skillIconHolder.gameObject.SetActive(false);
        }
        if (r.equipped1 != null)
        {
            equipmentIconHolder.gameObject.SetActive(true);
            equipmentIconHolder.generateIcon(r.equipped1);
        }
        else
        {
            equipmentIconHolder.gameObject.SetActive(false);
        }
        // The frame image follows the star count, capped at 4.
        this.frame.sprite = Resources.Load("runicFrames/"+Mathf.Min(r.star, 4).ToString(), typeof(Sprite)) as Sprite;
        this.frame.color = runic.qualityColors[r.tier - 1];
        int count = 0;
        // Hide every kind slot first so that icons from a previously shown runic do not linger.
        foreach(iconHolder i in kindsIconHolder)
        {
            i.gameObject.SetActive(false);
        }
        // Class kinds fill the slots first, then race kinds, sharing one counter.
        foreach (abstractKind kind in r.getRunicClass())
        {
            generateSkillIcon(count, kind);
            count++;
        }
        foreach (abstractKind kind in r.getRunicRace())
        {
            generateSkillIcon(count, kind);
            count++;
        }
    }

    public void generateSkillIcon(int count, abstractKind kind)
    {
        // Only slots 0 to 2 are used and further kinds are not shown, so kindsIconHolder needs at
        // least three entries.
        if (count > 2)
        {
            return;
        }
        kindsIconHolder[count].gameObject.SetActive(true);
        kindsIconHolder[count].generateIcon(kind);
    }


    public void loseSelected()
    {
        selectedRunic = null;
    }

    public void updateBars(runic r)
    {
        Manabar.setHealthBar(r.currentMana / r.maxMana);
        healthBar.setHealthBar(r.currentHealth / r.health, r.powers, true);
        this.mana.text = utils.floatToStr(r.currentMana, true, true) + "/" + utils.floatToStr(r.maxMana, true, true);
        this.health.text = utils.floatToStr(r.currentHealth, true, true) + "/" + utils.floatToStr(r.health, true, true);
        // The XP bar shows progress within the current level: baseXP 100, requiredXP 200 and
        // currentXP 150 give 0.5.
        xpBar.setHealthBar((r.currentXP - r.baseXP)/ (r.requiredXP - r.baseXP));
        this.xp.text = utils.floatToStr(r.currentXP, true, true) + "/" + utils.floatToStr(r.requiredXP, true, true);
        this.level.text = "LV: " + utils.floatToStr(r.level, true, true) ;
    }

    public void updateStats(runic r)
    {
        this.attack.text = utils.floatToStr(r.attack, true, true);
        this.armor.text = utils.floatToStr(r.armor, true, true);
        this.attackSpeed.text = utils.floatToStr(r.attackSpeed);
        this.range.text = r.range.ToString();
        // The speed and criticalChance fields are optional on the panel and are skipped when
        // unassigned.
        if(speed != null)
        {
            speed.text = "+ " + utils.floatToStr(r.haste) + "%";
        }
        if (criticalChance != null)
        {
            // Critical chance shows the first entry of specialAttackChance.
            criticalChance.text = utils.floatToStr(r.specialAttackChance[0], true, true) + "%";
        }
        return;
    }

}
