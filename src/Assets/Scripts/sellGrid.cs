using System.Collections.Generic;
using UnityEngine;

public class sellGrid : baseGrid
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Selling happens right after placement, so the object passes through acceptObject's
    /// bookkeeping first.
    /// </summary>
    public override void acceptObject(placeableObject po)
    {
        base.acceptObject(po);
        sellObject(po);
    }

    public void sellObject(placeableObject po)
    {
        // Cash is credited before the object is removed and dropped from the owned list.
        playermanager.getCash(po.calculateSellPrice());
        po.remove();
        playermanager.ownedRunics.Remove(po);
    }
}
