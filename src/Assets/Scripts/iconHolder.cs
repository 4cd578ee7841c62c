/*
 * Keeps one icon GameObject under this transform, either built by a visible object or spawned from
 * the UIResources/icon prefab with a given sprite. Each call destroys the previous icon before
 * replacing it.
 */
using UnityEngine;

public class iconHolder : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject icon;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void generateIcon(visible v)
    {
        if (icon != null)
        {
            Destroy(icon);
        }
        icon = v.getIcon(transform.position, transform);
    }

    public void generateIcon(Sprite s)
    {
        if (icon != null)
        {
            Destroy(icon);
        }
        GameObject iconGM = Resources.Load("UIResources/icon") as GameObject;
        icon = Instantiate(iconGM, transform.position, Quaternion.identity);
        // With worldPositionStays false, the icon keeps its local transform values under this
        // holder.
        icon.transform.SetParent(this.gameObject.transform, false);
        icon.GetComponent<iconManager>().icon.sprite = s;
    }

}
