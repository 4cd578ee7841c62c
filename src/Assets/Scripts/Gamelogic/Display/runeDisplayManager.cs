/*
 * Shows either a placed rune with its actions or a bare runeData as read-only information. In rune
 * mode the put-back button is enabled, the upgrade button follows whether the player can afford
 * the upgrade cost, and the shatter gain is shown for the same 0.8 ratio that shatterSelectedRune
 * passes. In runeData mode selectedRune is cleared, so putBack, shatterSelectedRune and
 * upgradeSelectedRune do nothing. After an upgrade the panel redraws from the same rune.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class runeDisplayManager : displayManager
{
    public rune selectedRune;
    public runeData selectedRuneData;
    public Image  runeSprite;
    public TextMeshProUGUI title;
    public TextMeshProUGUI statsDisplay;
    public Button putbackButton;
    public TextMeshProUGUI shatterGainDisplay;
    public Button upgradeButton;
    public TextMeshProUGUI upgradeCostDisplay;
    public itemPanel runeDisplayPanel;
    public uiManager uimanager;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void updateDisplay(rune r)
    {
        selectedRune = r;
        runeSprite.sprite = r.runedata.getRuneSprite();
        runeSprite.color = r.runedata.getRuneColor();
        // The title is looked up in the spoils text atlas by the rune's spoil id and cast to
        // description.
        title.text = ((description)runicsAtlas.spoilsTextAtlas[r.runedata.runeSpoilID]).name;
        statsDisplay.text = r.runedata.parseRuneDescription(8);
        putbackButton.interactable = true;
        // The cost is recomputed for the check and again for the label, so both use the rune's
        // current level.
        bool canAfford = r.playermanager.canAffordRuneEnergy(r.calcUpgradeCost());
        upgradeButton.interactable = canAfford;
        if (canAfford)
        {
            upgradeCostDisplay.text = "<sprite=\"runeEnergy\" index=0> " + utils.floatToStr(r.calcUpgradeCost());
            upgradeCostDisplay.color = Color.white;
        }
        else
        {
            upgradeCostDisplay.text = "<sprite=\"runeEnergy\" index=0 color=\"#FF0000\"> " + utils.floatToStr(r.calcUpgradeCost());
            upgradeCostDisplay.color = Color.red;
        }

        shatterGainDisplay.text = "<sprite=\"runeEnergy\" index=0> + " + utils.floatToStr(r.calcShatterGain(0.8f), true, true, false);   
    }
    
    
    
    public void updateDisplay(runeData r)
    {
        selectedRuneData  = r;
        // Clearing the rune keeps the rune-only actions from acting on one shown earlier.
        selectedRune = null;
        upgradeButton.interactable = false;
        runeSprite.sprite = r.getRuneSprite();
        runeSprite.color = r.getRuneColor();
        title.text        = ((description)runicsAtlas.spoilsTextAtlas[r.runeSpoilID]).name;
        statsDisplay.text = r.parseRuneDescription(8);
        putbackButton.interactable = false;
    }
    
    /// <summary>
    /// Drops both selections, so every action method then does nothing.
    /// </summary>
    public void loseSelected()
    {
        selectedRune = null;
        selectedRuneData = null;
        
    }

    public void putBack()
    {
        if (selectedRune != null)
        {
            selectedRune.putBack();
        }
    }
    
    

    public void shatterSelectedRune()
    {
        if (selectedRune != null)
        {
            selectedRune.shatter(0.8f);
        }
    }

    public void upgradeSelectedRune()
    {
        if (selectedRune == null)
        {
            return;
        }
        selectedRune.upgrade();
        // The redraw refreshes the cost, affordability and stats for the new level.
        updateDisplay(selectedRune);
    }
}
