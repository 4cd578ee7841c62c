/*
 * Builds and fills a backpack panel in the UI. Start looks up the scroll view and the Switch
 * toggle, then CreateKnapsack collects every ScrollRect under ScrollGroup and wraps each existing
 * content child in a DragGameCommand whose callback turns the Switch on. The getItem overloads add
 * runic or equipment entries under contents[0] the same way, so contents needs at least one
 * element, and removeAllItems clears that same parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class KnapsackPanel : MonoBehaviour
{

    GameObject to;
    GameObject sv;
    GameObject im;
    GameObject toggle;

    GameObject __scrollView;

    Toggle __Switch;


    List<GameObject> scrollList = new List<GameObject>();


    List<Toggle> toggles = new List<Toggle>();

    public GameObject runicitem, equipmentItem;
    public GameObject placableobject, equipment;
    public GameObject[] contents;
    
    public void Start()
    {
        
        // These paths are relative to this panel; if any part is missing, Find returns null and
        // the following .gameObject or GetComponent call throws.
        __scrollView = transform.Find("GameObject/ScrollGroup/Scroll View").gameObject;
        __Switch = transform.Find("GameObject/BG/Switch").GetComponent<Toggle>();
        transform.Find("GameObject/BG/Switch/Background/Arrow").GetComponent<Image>();

        CreateKnapsack();

    }

    public void CreateKnapsack() {
        ScrollRect[] tmps = transform.Find("GameObject/ScrollGroup").GetComponentsInChildren<ScrollRect>(true);
        for (int i = 0; i < tmps.Length; i++)
        {
            scrollList.Add(tmps[i].gameObject);

            Transform content = tmps[i].transform.Find("Viewport/Content");
            for (int j = 0; j < content.childCount; j++) {

                // The child's index j is passed as the third argument, and the new command object
                // isn't kept in a field.
                new DragGameCommand(content.GetChild(j).gameObject, placableobject, j, () =>
                {
                    __Switch.isOn = true;
                });
            }
            
        }

        for (int i = 0; i < toggles.Count; i++)
        {
            // Copied into a local so each listener shows or hides the scroll view at its own index
            // rather than the loop variable's final value.
            int index = i;
            toggles[i].onValueChanged.RemoveAllListeners();
            toggles[i].onValueChanged.AddListener(delegate (bool arg)
            {
                scrollList[index].SetActive(arg);
            });
        }
        
    }

    public void getItem(runicData rd) {
        GameObject ritem= GameObject.Instantiate(runicitem, contents[0].transform);

        new DragGameCommand(ritem, placableobject, 0, () =>
        {
            __Switch.isOn = true;
        });

        ritem.GetComponent<runicItem>().setItem(rd);
    }
    public void getItem(equipmentData ed)
    {
        GameObject er = GameObject.Instantiate(equipmentItem, contents[0].transform);

        new DragGameCommand(er, equipment, 0, () =>
        {
            __Switch.isOn = true;
        });

        er.GetComponent<equipmentItem>().setItem(ed);
    }
    public void removeAllItems() {
        Transform backpackParent = contents[ 0].transform;
        for (int j = 0; j < backpackParent.childCount; j++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // the loop and every child is visited.
            Destroy(backpackParent.GetChild(j).gameObject);
        }

    }
}
