/*
 * A shop slot that offers one randomly drawn runic. refreshSlot picks a tier from the player's
 * draw chances and then a runic of that tier, and setItem spawns it onto the slot with its price.
 * Taking the runic off the slot goes through loseObject, which only lets it go once purchase has
 * charged the player and acquired it.
 */
using UnityEngine;
using TMPro;

public class shopGrid : baseGrid
{
    public runic inSlotItem;
    public runicsAtlas theAtlas;
    public int price;
    public TextMeshProUGUI priceText;
    public runic runic;
    // Start is called before the first frame update
    private void Awake()
    {
        // Set before base.Awake, so the slot counts as a shop cell that adds no population or grid
        // effects when it accepts its runic.
        isShopGrid = true;
        isValidGrid = false;
        theAtlas = GameObject.Find("atlasManager").GetComponent<runicsAtlas>();
        base.Awake();
    }
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setItem(runicData item)
    {
        if (inSlotItem != null)
        {
            GameObject.Destroy(inSlotItem.gameObject);
        }
        // Clearing placedObject first keeps acceptObject from releasing the old runic through this
        // class's loseObject, which would attempt a purchase.
        this.placedObject = null;
        // The template's ID and shop flag are set before Instantiate, so the spawned copy carries
        // them.
        runic.runicID = item.runicID;
        runic.inShopOrLibrary = true;
        inSlotItem = Instantiate(runic, new Vector3(transform.position.x, transform.position.y, -0.2f), Quaternion.identity);
        inSlotItem.transform.localScale = new Vector3(3.2f, 3.2f, 0.1f);
        this.acceptObject(inSlotItem);
        this.price = utils.calculatePrice(item.tier);
        priceText.text = "$ " + this.price.ToString();
    }

    void resetItemInfo()
    {
        if (inSlotItem != null)
        {
            this.price = utils.calculatePrice(inSlotItem.tier);
            priceText.text = "$ " + this.price.ToString();
        }
    }

    public void refreshSlot()
    {
        //Yesss! this is gonna be the decision of tier
        var randomDraw = Random.Range(0, 100);

        int tier = decideTier(randomDraw, playermanager.drawChance);

        if (tier > 5)
        {
            Debug.LogError("error: has tier > 5");
            return;
        }

        // Tiers are 1-based while runicLibraryByTier is 0-based, and the chosen tier's list must
        // not be empty.
        int numberInTier = theAtlas.runicLibraryByTier[tier - 1].Count;
        int chosenItem = Random.Range(0, numberInTier);
        runicData item = theAtlas.runicLibraryByTier[tier - 1][chosenItem];

        this.setItem(item);
    }

    public int decideTier(float tierDecision, float[] chances)
    {
        // Each chance is subtracted in turn until the draw falls below one. With chances 50, 30,
        // 15, 4, 1, a draw of 85 becomes 35, then 5, and returns tier 3. A draw past all the
        // chances returns 5.
        for (int i = 0; i < chances.Length; i++)
        {
            if (tierDecision < chances[i])
            {
                return i + 1;
            }
            tierDecision -= chances[i];
        }
        return 5;
    }

    public bool purchase()
    {
        // The purchase needs both enough cash and a successful acquisition check. The runic is
        // acquired before the cash is spent, and the price text shows -- afterwards.
        if (playermanager.canUseCash(price) && playermanager.checkCanAcquire(inSlotItem))
        {
            playermanager.acquireRunic(inSlotItem);
            playermanager.useCash(price);
            priceText.text = "--";
            return true;
        }
        return false;
    }

    public override bool loseObject(placeableObject po)
    {
        // A failed purchase refuses the release. On success inSlotItem is cleared too, so the next
        // setItem won't destroy the runic that was just bought.
        if (!purchase())
        {
            return false;
        }
        if (po.Equals(this.placedObject))
        {
            this.placedObject = null;
            this.inSlotItem = null;
        }
        return true;
    }
}
