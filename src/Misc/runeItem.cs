/*
 * Panel entry for one rune that shows its icon and toggles its selection through the scene's
 * uiManager.
 */
using UnityEngine;

public class runeItem : spoilItem
{
    public runeData runeData;

    public Sprite runeItemImage;

    public uiManager ui;
    
    public bool selected;
    public bool hovered;
    void Start()
    {
        if (ui == null)
        {
            // Looked up on the gameManager object only when not assigned, so selectOrUnselect must
            // not run before Start.
            ui = GameObject.Find("gameManager").GetComponent<uiManager> ();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Input.GetMouseButtonUp(1);
    }

    public void collect()
    {
    }

    public Sprite getSpoilSprite()
    {
        return this.runeData.getRuneSprite();
    }

    public override void setItem(runeData data)
    {
        // runeData is set first because resetItemInfo builds the icon from it.
        this.runeData = data;
        this.resetItemInfo();
    }
    private void resetItemInfo()
    {
        this.holder.generateIcon(this.runeData);
    }

    /// <summary>
    /// 符文选中状态切换
    /// </summary>
    public void selectOrUnselect()
    {
        // Every toggle notifies ui, so the selected flag and the ui's selection stay in step.
        if(selected){
            selected = false;
            ui.unselectRuneData(this.runeData);
        }else{
            print("selecting:"+this.runeData.runeSpoilID);
            selected = true;
            ui.selectRuneData(this.runeData);
        }
    }
}
