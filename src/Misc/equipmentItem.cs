using UnityEngine;

public class equipmentItem : backpackItem
{
    public equipmentData itemInfo;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Stores the data, then rebuilds the icon through holder, so holder must already be set.
    /// </summary>
    public override void setItem(equipmentData item)
    {
        this.itemInfo = item;
        this.resetItemInfo();
    }

    private void resetItemInfo()
    {
        this.holder.generateIcon(itemInfo);
    }
}
