/*
 * Backpack entry for one spoil: setItem stores the data and asks the holder to build its icon, and
 * getSpoilSprite loads the sprite from Resources by spoil ID on first request, then caches it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class spoilItem : backpackItem {
    public bool interactable;
    public spoilData spoilData;
    public Sprite spoilItemImage;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void collect() {
    }
    public Sprite getSpoilSprite() {
        if (spoilItemImage == null)
        {
            spoilItemImage = Resources.Load("spoilImages/" + spoilData.spoilID, typeof(Sprite)) as Sprite;
        }
        return spoilItemImage;
    }

    public override void setItem(spoilData data) {
        spoilData = data;
        resetItemInfo();
    }
    void resetItemInfo() {
        holder.generateIcon(spoilData);
    }



}
