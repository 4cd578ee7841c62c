/*
 * Drives a fill-image health bar that also shows values above full health as coloured layers. The
 * whole part of the ratio picks background and foreground colours from colorStacks, and the
 * fractional part sets the fill. The second setHealthBar overload also rebuilds a row of power
 * icons under powersIndicator, with stack counts shown if asked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class healthBarManager : MonoBehaviour
{
    public Image healthBar;
    public Image healthBarBG;
    public Color healthBarBaseColor;
    public Color BGBaseColor;
    public GameObject powersIndicator;
    public GameObject powersIndicateImage;

    Color[] colorStacks = { Color.green, new Color(1, 0, 211/255f, 128/255f), new Color(0, 1, 14/255f, 128/255f), Color.yellow,new Color(1,.498f,0, 128/255f) };
    public List<GameObject> allPowerIndicateImages = new List<GameObject>();

    // Start is called before the first frame update
    void Awake()
    {
        healthBarBaseColor = healthBar.color;
        BGBaseColor = healthBarBG.color;
        // Slot 0 becomes the bar's own colour, so the first layer above full health sits on a
        // background that matches the normal bar. setBarColor later doesn't update this slot.
        colorStacks[0] = healthBarBaseColor;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setHealthBar(float percentage)
    {

        if (percentage <= 1)
        {
            healthBar.fillAmount = percentage;
            healthBar.color = healthBarBaseColor;
            healthBarBG.color = BGBaseColor;
            return;
        }
        // Above 1, a value of 2.3 gives fill 0.3 and stacks 2, so the background uses
        // colorStacks[1] and the bar colorStacks[2]. An exact 2.0 shows a full bar with stacks 1,
        // and any value from 5 up is capped at 4 stacks.
        healthBar.fillAmount = percentage % 1;

        if (percentage % 1 == 0)
        {
            healthBar.fillAmount = 1;
            percentage--;
        }
        int stacks = (int)percentage;
        if (stacks > 4)
        {
            stacks = 4;
        }

        healthBarBG.color = colorStacks[stacks - 1];
        healthBar.color = colorStacks[stacks];
    }

    public void setHealthBar(float percentage, System.Collections.ArrayList powers, bool showStacks = false)
    {
        setHealthBar(percentage);
        // Old indicator icons are destroyed and the list is cleared before one icon is spawned per
        // power. Each element of powers is cast to power, and the template needs a child named
        // stacks that has a TextMeshProUGUI.
        foreach (var gm in allPowerIndicateImages)
        {
            Destroy(gm.gameObject);
        }
        allPowerIndicateImages.Clear();
        foreach (power _p in powers)
        {
            var _ig = Instantiate(powersIndicateImage, powersIndicator.transform);
            allPowerIndicateImages.Add(_ig);
            _ig.GetComponent<Image>().sprite = _p.powerSprite;
            _ig.GetComponent<Image>().color = _p.getPowerIndicatorColor();
            GameObject _sg = _ig.transform.Find("stacks").gameObject;

            if (showStacks)
            {
                _sg.SetActive(true);
                _sg.GetComponent<TMPro.TextMeshProUGUI>().text = utils.floatToStr(_p.stacks);
            } else
            {
                _sg.SetActive(false);
            }
        }
    }

    public void setBarColor(Color color)
    {
        healthBar.color = color;
        healthBarBaseColor = color;
    }
}
