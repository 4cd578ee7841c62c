/*
 * Holds at most one rune. acceptRune moves the rune onto the slot, parents it and stores
 * slotNumber in its data, first calling loseRune on any rune already there. loseRune clears the
 * links and resets equipped to 0.
 */
using UnityEngine;

public class runeSlot : MonoBehaviour
{
    public rune placedRune;
    public bool canGiveBuff = true;
    public int slotNumber = 1;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool isOnSlot(Vector3 pos)
    {
        // A point is on the slot when both x and y are within 1 unit, and z is ignored, so (1.5,
        // 0.2) against a slot at (1, 0) passes.
        if(Mathf.Abs(pos.x- this.transform.position.x) > 1.0)
        {
            return false;
        }
        if (Mathf.Abs(pos.y - this.transform.position.y) > 1.0)
        {
            return false;
        }
        return true;
    }

    

    public void acceptRune(rune r)
    {
        // An occupied slot first puts its current rune back into dragging, then releases it.
        if(placedRune != null)
        {
            placedRune.ForceDragged();
            loseRune(placedRune);
        }
        r.transform.position = this.transform.position;
        placedRune = r;
        r.placedRuneSlot = this;
        r.gameObject.transform.SetParent(this.transform);
        r.runedata.equipped = slotNumber;
        r.onEquippedToSlot();
    }

    public void loseRune(rune r)
    {
        if(placedRune == r)
        {
            placedRune = null;
        }
        // Zero means unequipped, and it is reset even when r is not this slot's placedRune.
        r.runedata.equipped = 0;
        r.placedRuneSlot = null;
        r.onLeftSlot();
    }

    public Vector3 distanceVector(Vector3 point)
    {
        Vector3 vector = this.transform.position - point;
        // Dropping z keeps the offset in the 2D plane.
        vector.z = 0;
        return vector;
    }
}
