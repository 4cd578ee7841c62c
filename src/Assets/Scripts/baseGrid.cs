/*
 * A single cell of a placement board that holds at most one placeableObject, moving each accepted
 * object over its centre and keeping a two-way link through placedObject and the object's
 * placedgrid. acceptObject releases any current occupant through the virtual loseObject before
 * taking the new one, so on valid cells grid effects and the player's population count are added
 * and removed in pairs. The cell also highlights itself on hover, can show a tinted mine sprite
 * for its mine type, and holds per-stat multipliers that the calc methods read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
#pragma warning disable 0108
using Object = System.Object;

public class baseGrid : MonoBehaviour
{
    public float gridWidght;
    public float girdHeight;
    public bool isHinder;
    public Color color;
    public Color baseColor;
    public System.Action OnClick = null;
    public System.Action OnHover = null;
    public System.Action OnExit = null;
    public bool selected;
    public bool isHovered;
    public Vector3 anchor;
    public placeableObject placedObject;
    public int mineType = -1;
    Color[] qualityColors = { Color.green, Color.red, Color.blue, Color.yellow,new Color(255,127,0) };
    public Sprite mineImage;
    public GameObject mineOnGrid;
    public GameObject maintainedMineOnGrid;
    public bool isValidGrid = true;
    public bool isShopGrid;
    public playerManager playermanager;
    /// <summary>
    /// Multipliers start at 1. The calc methods read index 0 for attack, 1 for armor, 2 for health,
    /// 3 for range and 4 for attack speed.
    /// </summary>
    public float[] statsBonus = { 1, 1, 1, 1, 1, 1 };//atk,armor,health,range,speed
    public int x;
    public int y;
    public bool canPlace = true;

    public void Awake()
    {
        playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
    }

    // Start is called before the first frame update
    protected void Start()
    {
        anchor = this.gameObject.transform.position;
        if (mineType > -1 && mineType < 5)
        {
            // Only mine types 0 to 4 get a sprite, and the file number is one higher, so mineType
            // 2 loads textableImages/mine3. Every SpriteRenderer in the spawned mineOnGrid copy
            // gets that sprite and a tint.
            this.mineImage = Resources.Load("textableImages/mine" + (mineType + 1), typeof(Sprite)) as Sprite;
            maintainedMineOnGrid = Instantiate(mineOnGrid, transform);
            SpriteRenderer[] _allSpriteRenderers = maintainedMineOnGrid.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer _spriteRenderer in _allSpriteRenderers)
            {
                _spriteRenderer.sprite = mineImage;
                _spriteRenderer.color = runic.qualityColors[mineType];
            }
        }
        if (isValidGrid)
        {
            setGridColor(Color.green);
        }
        // baseColor is read after the green tint is set, so a valid cell goes back to green, not
        // to its material's original colour, after a hover or a temporary colour.
        this.baseColor = gameObject.GetComponent<MeshRenderer>().material.color;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setGridColor(Color color)
    {
        gameObject.GetComponent<MeshRenderer>().material.color = color;
    }

    public void tempSetGridColor(Color color, float time)
    {
        gameObject.GetComponent<MeshRenderer>().material.color = color;
        // The coroutine restores baseColor, not whatever colour was showing before this call.
        StartCoroutine(setColorBack(time));
    }

    IEnumerator setColorBack(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.GetComponent<MeshRenderer>().material.color = this.baseColor;

    }

    public void selectOrUnselect()
    {
        this.selected = !this.selected;
    }

    private void OnMouseDown()
    {

    }

    private void OnMouseOver()
    {
        // Skips highlighting while the pointer is over a UI element, so hovering a panel drawn
        // above the board doesn't light the cells beneath it.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        isHovered = true;
        if (!selected)
        {
            this.setGridColor(Color.yellow);
        }
    }

    private void OnMouseExit()
    {
        isHovered = false;
        if (!this.selected)
        {
            this.setGridColor(this.baseColor);
        }
    }

    public Vector3 distanceVector(Vector3 point)
    {
        // z is zeroed so the offset moves an object in x and y only and keeps its depth.
        // distanceFrom below does include z.
        Vector3 vec = this.transform.position - point;
        vec.z = 0;
        return vec;
    }

    public float distanceFrom(Vector3 point)
    {
        return (transform.position - point).magnitude;
    }

    public virtual void acceptObject(placeableObject po)
    {
        if (this.placedObject == null)
        {
            po.transform.Translate(distanceVector(po.transform.position));
        }
        else
        {
            // A current occupant is force-dragged and released through loseObject first, which
            // undoes its grid effects and population, before the new object is moved over this
            // cell.
            this.placedObject.ForceDragged();
            loseObject(placedObject);
            po.transform.Translate(distanceVector(po.transform.position));
        }
        this.placedObject = po;
        po.placedgrid = this;

        if (playermanager == null)
        {
            playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
        }
        // Shop cells skip the kinds refresh. Only valid cells apply grid effects and count toward
        // population, which matches the -1 steps in loseObject.
        if (!isShopGrid)
        {
            playermanager.updateKindsList();
        }
        if (isValidGrid)
        {
            po.applyGridAffects(1);
            po.resetBaseStats();
            playermanager.shiftCurrentPopulation(1);
        }
        // During battle every owned runic recomputes its stats after the placement.
        if (gameManager.inBattle)
        {
            foreach (runic _r in playermanager.ownedRunics)
            {
                _r.resetAllStats();
            }
        }
    }

    public virtual bool loseObject(placeableObject po)
    {
        // Only the current occupant is released, and any other object leaves the cell unchanged.
        // The base method always returns true, while overrides such as shopGrid's return false to
        // refuse the release.
        if (po.Equals(this.placedObject))
        {
            if (isValidGrid)
            {
                po.applyGridAffects(-1);
                playermanager.shiftCurrentPopulation(-1);
            }
            this.placedObject = null;
        }
        return true;
    }

    public bool isOnGrid(Vector3 pos)
    {
        // The test is an inclusive box around the centre that ignores z. With gridWidght 2 and a
        // centre x of 0, pos.x 1 is on the cell and 1.01 is not.
        if (Mathf.Abs(pos.x - transform.position.x) > gridWidght / 2)
        {
            return false;
        }
        if (Mathf.Abs(pos.y - transform.position.y) > girdHeight / 2)
        {
            return false;
        }
        return true;
    }

    public void editStatsBonus(float[] delta, int magnitude)
    {
        // Adds delta times magnitude over the shorter of the two arrays, so applying a delta with
        // 1 and later with -1 restores the values. For example 1 + 0.2×1 = 1.2, then 1.2 − 0.2 =
        // 1.
        for (int _i = 0; _i < Mathf.Min(delta.Length, statsBonus.Length); _i++)
        {
            statsBonus[_i] += delta[_i] * magnitude;
        }
    }

    public float calcAttackMult(float attack)
    {
        return attack * statsBonus[0];
    }

    public float calcArmorMult(float armor)
    {
        return armor * statsBonus[1];
    }

    public float calcHealthMult(float health)
    {
        return health * statsBonus[2];
    }

    public float calcRangeMult(float range)
    {
        return range * statsBonus[3];
    }

    public float calcAttackSpeedMult(float atsp)
    {
        return atsp * statsBonus[4];
    }
}
