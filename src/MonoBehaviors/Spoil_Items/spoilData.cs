/*
 * A spoil item holding its kind, quantity, colour and atlas description. The constructor takes its
 * ID from the enum name and sets a default quantity per kind. byDefaultQuantity scales that
 * default by spoilLevel, and getSpoilSprite loads the image from Resources on first use and keeps
 * it.
 */
using UnityEngine;

public class spoilData : ScriptableObject, visible
{

    // Start is called before the first frame update
    public string spoilID="";
    public float quantity;
    public spoilKind spoilKind;
    public Sprite spoilItemImage;
    public Color spoilImageColor=Color.white;
    public description spoilDescriptions;
    public float defaultQuantity;
    public int spoilLevel;
    public spoilData(spoilKind kind, float quantity, Color imageColor)
    {
               
        this.spoilKind = kind;
        this.quantity = quantity;
        this.spoilImageColor = imageColor;
                
        // The enum member name is used both as the atlas key and as the image file name.
        spoilID = System.Enum.GetName(typeof(spoilKind), spoilKind);
        spoilDescriptions = (description) runicsAtlas.spoilsTextAtlas[spoilID];
        // Soul crystals default to 20, rune energy to 100, and every other kind to 10.
        if (this.spoilKind == spoilKind.soulcrystal)
        {
            defaultQuantity = 20;
        }
        else if (this.spoilKind == spoilKind.runeEnergy) {
            defaultQuantity = 100;

        }
        else
        {
            defaultQuantity = 10;
        }
        
        
    }
    //when generate, always call this line:
    // scriptableObject = ScriptableObject.CreateInstance<spoilData>();
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public GameObject getIcon(Vector3 targetPosition, Transform parent)
    {

        GameObject Icon = Resources.Load("UIResources/icon") as GameObject;
        GameObject newIcon = Instantiate(Icon, targetPosition, Quaternion.identity, parent);

        newIcon.GetComponent<iconManager>().setIconInfo(this);

        return newIcon;
    }

    //get spoil item image
    public Sprite getSpoilSprite()
    {
        // Loaded once and then reused from the field.
        if (spoilItemImage == null) {
            spoilItemImage = Resources.Load("spoilImages/" + spoilID, typeof(Sprite)) as Sprite;
        }
       
        return spoilItemImage;
    }
    public void byDefaultQuantity() {
        // Level 0 or below gives 80 percent and each level above 1 adds 20 percent; rune energy at
        // level 3 becomes 100 × 1.4 = 140, and a soul crystal at level 0 becomes 16.
        if (spoilLevel <= 0)
        {
            this.quantity = defaultQuantity * 0.8f;
        }
        else if (spoilLevel == 1)
        {
            this.quantity = defaultQuantity;
        }
        else {
            this.quantity = defaultQuantity * (1 + (spoilLevel - 1) * 0.2f);
        }
    }
}
