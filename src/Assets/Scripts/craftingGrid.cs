using System.Collections.Generic;
using UnityEngine;

public class craftingGrid : baseGrid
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

    public override void acceptObject(placeableObject po)
    {
        base.acceptObject(po);
    }

    /// <summary>
    /// The sell price is credited before the object is destroyed and dropped from the owned list.
    /// </summary>
    public void craftObject(placeableObject po)
    {
        //destory one of the runne, update player books
        playermanager.getCash(po.calculateSellPrice());
        // Unity destroys at end of frame, so po is still usable for the list removal below.
        GameObject.Destroy(po.gameObject);
        playermanager.ownedRunics.Remove(po);
    }
}
