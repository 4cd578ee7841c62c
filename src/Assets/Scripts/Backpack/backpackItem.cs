using UnityEngine;

/// <summary>
/// Base for backpack entries. The setItem overloads are empty hooks, so a subclass that does not
/// override an overload ignores that item type.
/// </summary>
public class backpackItem : MonoBehaviour
{
    public iconManager itemIcon;
    public iconHolder holder;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void setItem(runicData item)
    {
    }

    public virtual void setItem(equipmentData item)
    {

    }

    public virtual void setItem(spoilData data)
    {

    }

    public virtual void setItem(runeData data)
    {

    }
    
}
