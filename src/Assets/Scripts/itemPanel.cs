/*
 * Fills an item list in the UI with spoil and rune entries, each instantiated under the single
 * contents parent, and clears them again with removeAllItems. CreateKnapsack, called from Start,
 * has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class itemPanel : MonoBehaviour
{

    GameObject to;
    GameObject sv;
    GameObject im;
    GameObject toggle;

    GameObject __scrollView;

    Toggle __Switch;


    List<GameObject> scrollList = new List<GameObject>();


    List<Toggle> toggles = new List<Toggle>();

    public GameObject contents;
    public GameObject spoilsItem, runesItem;
    public GameObject rune;

    public void Start()
    {

        CreateKnapsack();

    }
    public void CreateKnapsack()
    {
    }
    public void getItem(spoilData sd) {
        GameObject spoilItem = GameObject.Instantiate(spoilsItem, contents.transform);
        spoilItem.GetComponent<spoilItem>().setItem(sd);
    }

    /// <summary>
    /// A rune entry gets a DragGameCommand with an empty callback only when dragable is set. When
    /// destruct is set, the new entry is destroyed after setItem runs and the rune field is
    /// returned in its place, so callers get either the new entry or that field.
    /// </summary>
    public GameObject getItem(runeData rd, bool dragable = false, bool destruct = false) {
        GameObject runeItem = GameObject.Instantiate(runesItem, contents.transform);
        if (dragable)
        {
            new DragGameCommand(runeItem, rune,  0, () =>
            {
                
            });
        }



        runeItem.GetComponent<runeItem>().setItem(rd);

       

        if (destruct)
        {
            Destroy(runeItem.gameObject);
            return rune;
        }
        
        return runeItem;
    }

  


    public void removeAllItems()
    {
        Transform spoilsParent = contents.transform;
        for (int j = 0; j < spoilsParent.childCount; j++)
        {
            Destroy(spoilsParent.GetChild(j).gameObject);
        }

    }
}
