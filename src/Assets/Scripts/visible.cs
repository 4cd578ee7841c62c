using UnityEngine;

//anything that can show itself as an icon in an iconHolder
public interface visible
{
    /// <summary>
    /// Implementations build the icon at targetPosition as a child of parent and return it.
    /// </summary>
    GameObject getIcon(Vector3 targetPosition, Transform parent);
}
