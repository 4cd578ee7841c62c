/*
 * Fills a node detail panel from an abstractNode: name, descriptions, level, buff text, image,
 * upgrade button state and one price row per cost. Each updateDisplay call first destroys the
 * extra price rows made by the previous call. It then stores the node so that upgradeSelectedNode
 * can act on it later. The soul price is written into the priceIndicator template itself, and each
 * nonzero mine cost gets a clone of that template under extraPriceIndicatorHolder. Prices the
 * player can afford are white and the rest are red.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class nodeDisplayManager : displayManager
{
    public Image       nodeImage;
    public TextMeshProUGUI nodeName;
    public TextMeshProUGUI nodeSimpleDes;
    public TextMeshProUGUI nodeFullDes;
    public TextMeshProUGUI nodeBuff;
    public TextMeshProUGUI nodeLevel;
    public Button      UpgradeButton;
    public abstractNode selectedNode;
    public GameObject priceIndicator;
    public GameObject extraPriceIndicatorHolder;
    public List<GameObject> extraPriceIndicators;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void updateDisplay(abstractNode n)
    {
        // Without this cleanup, the price rows of every node shown before would pile up under the
        // holder.
        foreach (GameObject go in extraPriceIndicators)
        {
            Destroy(go.gameObject);
        }
        extraPriceIndicators.Clear();
        
        selectedNode          = n;
        nodeName.text         = n.nodeName;
        nodeSimpleDes.text    = n.simple_des;
        nodeFullDes.text      = n.full_des;
        // For example, level 2 of max 5 reads "L 2 / 5".
        nodeLevel.text        = "L " + n.level.ToString() + " / " + n.maxLevel.ToString();
        if (n.isBoolean)
        {
            // Boolean nodes show "True" or "False" depending on whether buffAmount is nonzero.
            nodeBuff.text = (n.buffAmount != 0).ToString();
        }
        else
        {
            // A buffAmount of -1 means the node shows no buff text at all.
            if (n.buffAmount != -1)
            {
                nodeBuff.text = n.buffSign + utils.floatToStr(n.buffAmount, true, false, true);
                if (n.isPercentage)
                {
                    // A fraction is scaled to a percent before formatting, so a buffAmount of 0.15
                    // is passed as 15 and gets a "%" appended.
                    nodeBuff.text = n.buffSign + utils.floatToStr(n.buffAmount * 100) + "%" ;
                }
                else
                {
                    nodeBuff.text = n.buffSign + utils.floatToStr(n.buffAmount) ;
                }
                    
            }
            else
            {
                nodeBuff.text = "";
            }
        }
        
        nodeImage.sprite = n.imageSprite.sprite;
        // Interactivity comes only from canBeUpgraded, whatever the level branch below writes on
        // the button label.
        UpgradeButton.interactable = n.canBeUpgraded();
        if(n.level < n.maxLevel)
        {
            priceIndicator.SetActive(true);
            priceIndicator.transform.Find("PriceIcon").GetComponent<TextMeshProUGUI>().text = "<sprite=\"soul\" index=0\">";
            priceIndicator.transform.Find("Price").GetComponent<TextMeshProUGUI>().text = utils.floatToStr(n.soulPrice);
            if (n.playerCanAffordSoul())
            {
                priceIndicator.transform.Find("Price").GetComponent<TextMeshProUGUI>().color =  Color.white;
            }
            else
            {
                priceIndicator.transform.Find("Price").GetComponent<TextMeshProUGUI>().color = Color.red;
            }
            
            // Index j picks sprite "mine{j+1}" and quality colour j, so j = 0 uses "mine1". Zero
            // costs get no row.
            for (int j = 0; j<n.minesPrice.Length; j++)
            {
                if (n.minesPrice[j] != 0)
                {
                    // The clone copies the template as it was just set up for souls, and its icon,
                    // text and colour are overwritten below.
                    GameObject another = Instantiate(priceIndicator, extraPriceIndicatorHolder.transform);
                    another.transform.Find("PriceIcon").GetComponent<TextMeshProUGUI>().text = "<sprite=\"mine" + (j + 1).ToString() + "\" index=0 color=\"" + runic.qualityColorStrings[j] + "\">";
                    another.transform.Find("Price").GetComponent<TextMeshProUGUI>().text = utils.floatToStr(n.minesPrice[j]);
                    extraPriceIndicators.Add(another);
                    if (n.playerCanAffordMine(j))
                    {
                        another.transform.Find("Price").GetComponent<TextMeshProUGUI>().color =  Color.white;
                    }
                    else
                    {
                        another.transform.Find("Price").GetComponent<TextMeshProUGUI>().color = Color.red;
                    }
                }
            }
            if (n.unlocked())
            {
                UpgradeButton.transform.Find("UpgradeText").GetComponent<TextMeshProUGUI>().text = "UPGRADE";
            }
            else
            {
                UpgradeButton.transform.Find("UpgradeText").GetComponent<TextMeshProUGUI>().text = "LOCKED";
            }
        }
        else
        {

            // The extra rows were already destroyed at the top, so at max level only the template
            // is left to hide.
            priceIndicator.SetActive(false); 
            UpgradeButton.transform.Find("UpgradeText").GetComponent<TextMeshProUGUI>().text =
            "MAX";
        }
        
    }

    /// <summary>
    /// Upgrades the node stored by the last updateDisplay call, and does not redraw the panel
    /// itself.
    /// </summary>
    public void upgradeSelectedNode()
    {
        if (selectedNode == null)
        {
            Debug.Log("Error: why selected node is null?");
            return;
        }
        selectedNode.upgrade();
    }
}
