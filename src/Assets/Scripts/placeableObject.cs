/*
 * Lets a game piece be picked up with the mouse, follow the cursor, and snap onto the nearest
 * suitable grid on release. OnMouseDown asks the current grid to release the piece and starts the
 * drag. Update then moves it by the mouse's screen offset from the press point and ends the drag
 * on button release. endDragging searches the game manager's grid collections for a target and
 * hands the piece to its acceptObject, and ForceDragged starts the same loop without a click.
 * Selection, hover tinting and price formulas sit alongside, with virtual hooks for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class placeableObject : MonoBehaviour
{

    //some generic placeableObject specific attributes
    public int tier = 1;
    public int star = 1;
    public float starUpMult = 2;

    /// <summary>
    /// Z coordinate used while the piece is held; endDragging puts it at -0.2 afterwards.
    /// </summary>
    public float draggingAltitude = -0.3f;

    //general title for the object, most useful for class-level commonalities
    public string objectName = "";

    public GameObject iconImage;

    public bool selected;
    public bool hovered;

    public Color basecolor;
    public bool isdragging;
    public bool dragged;
    public bool forceDragging = false;
    public bool forceShift = false;

    public bool leftGridValidity = false;

    protected Vector3 mousePos;
    protected Vector3 oriScreenPos;
    public Camera theCamera;
    public GameObject gm;
    public gameManager gamemanager;
    public playerManager playermanager;
    public uiManager uimanager;
    public baseGrid placedgrid;
    public GameObject objectImage;
    private Vector3 offset;
    protected void Start()
    {
        // Captured once so hover tinting can later restore the original sprite colour.
        basecolor = iconImage.GetComponent<SpriteRenderer>().color;

        //cache various manager scripts, and main camera for later use in mouse position functionality.
        gm = GameObject.Find("gameManager");
        uimanager = gm.GetComponent<uiManager>();
        theCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        gamemanager = gm.GetComponent<gameManager>();
        // These objects are looked up by name, so the scene must contain gameManager, Main Camera
        // and implicitPlayer, or these calls throw.
        playermanager = GameObject.Find("implicitPlayer").GetComponent<playerManager>();
    }

    protected void Update()
    {

        //if we're dragging the object and the mouse button is released, stop dragging it.
        if (Input.GetMouseButtonUp(0) && !inShopOrLibrary && hovered && (isdragging || forceDragging))
        {
            endDragging();
        }
        // A right-button release ends a drag regardless of hover or shop state; if the piece is
        // also hovered, the check further down toggles its selection in the same frame.
        if (Input.GetMouseButtonUp(1) && isdragging)
        {
            endDragging();
        }
        

        //if we are dragging the object around, match the mouse's position
        if (isdragging)
        {
            //get the mouse's current position
            Vector3 delta = Input.mousePosition - mousePos;
            dragged = true;
            // Movement under 0.001 pixels on both axes counts as not dragged, which stops
            // endDragging from choosing an occupied grid; force-dragging always counts as dragged.
            if (Mathf.Abs(delta.x) < .001 && Mathf.Abs(delta.y) < .001 && !forceDragging) {
                dragged = false;

            }
            // oriScreenPos keeps the depth from the press, so ScreenToWorldPoint returns a point
            // at the same distance from the camera while x and y follow the mouse.
            Vector3 newPos = oriScreenPos + delta;
            gameObject.transform.position = theCamera.ScreenToWorldPoint(newPos);

        }

        if (hovered && Input.GetMouseButtonUp(1)) {
            selectOrUnselect();
        }

    }

    //some class-specific functions with generic names, implemented in these more precise classes
    public virtual void setImage()
    {

    }
    public bool inShopOrLibrary;

    public virtual void selectOrUnselect() {
        // Read before the loops below, because they may unselect this piece too, and the toggle
        // must use the state from before the call.
        bool preSelected = selected;




        foreach (runic temp in playermanager.ownedRunics)
        {
            if (temp.selected)
            {
                temp.unselect();
            }
        }


        foreach (baseGrid temp in gamemanager.shopGrids)
        {
            if (temp.placedObject != null)
            {
                temp.placedObject.unselect();
            }
        }

        if (!preSelected) {
            select();
        }
        else {
            unselect();
        }

    }
    public virtual void unselect() {
        selected = false;
    }
    public virtual void select() {
        selected = true;
    }
    protected virtual void OnMouseDown() {
        if (gamemanager.isForceDragging)
        {
            return;
        }
        mousePos = Input.mousePosition;
        // The screen position is taken at draggingAltitude depth, the same depth startDragging
        // gives the piece.
        oriScreenPos = theCamera.WorldToScreenPoint(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, draggingAltitude));

        bool released = true;

        if (placedgrid != null)
        {
            // The grid can refuse; then the drag doesn't start and the piece stays where it is.
            released = placedgrid.loseObject(this);
        }
        if (!released)
        {
            return;
        }


        //update valid grid information
        if (placedgrid != null)
        {
            leftGridValidity = placedgrid.isValidGrid;
        }


        placedgrid = null;

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {

            forceShift = true;
        }

        startDragging();

    }

    //give it a place it belongs if dragging it
    public virtual void startDragging() {
        // Pieces in the shop or library can't be dragged; endDragging returns early for them too.
        if (inShopOrLibrary) {
            return;
        }
        isdragging=true;
        transform.position =new Vector3(transform.position.x, transform.position.y, draggingAltitude);
        gamemanager.isDraggingObject= true;
    }
    public virtual void endDragging() {

        Vector3 mousePosInWorld = utils.mouse2World(theCamera, Input.mousePosition);

        if (inShopOrLibrary)
        {
            return;
        }

        // Only grids closer than 100000 units are considered. Friendly and spec grids qualify when
        // empty, or when occupied but the piece was really dragged and the mouse is over that
        // grid; a later candidate replaces an earlier one only when strictly closer.
        float minDis = 100000;
        baseGrid targetGrid = null;

        baseGrid[,] tmpArray;
        tmpArray = gamemanager.friendlyGrids;
        if (tmpArray != null)
        {
            for (int i = 0; i < tmpArray.GetLength(0); i++)
            {
                for (int j = 0; j < tmpArray.GetLength(1); j++)
                {
                    float tmpDis =  tmpArray[i, j].distanceFrom(transform.position);
                    if (tmpDis < minDis)
                    {
                        if (tmpArray[i, j].placedObject == null || 
                            (dragged && tmpArray[i, j].isOnGrid(mousePosInWorld)))
                        {
                            minDis = tmpDis;
                            targetGrid = tmpArray[i, j];
                        }
                    }
                }
            }
        }


        tmpArray = gamemanager.specGrids;
        if (tmpArray != null)
        {
            for (int i = 0; i < tmpArray.GetLength(0); i++)
            {
                for (int j = 0; j < tmpArray.GetLength(1); j++)
                {
                    float tmpDis = tmpArray[i, j].distanceFrom(transform.position);
                    if (tmpDis < minDis)
                    {
                        if (tmpArray[i, j].placedObject == null ||
                            (dragged && tmpArray[i, j].isOnGrid(mousePosInWorld)))
                        {
                            minDis = tmpDis;
                            targetGrid = tmpArray[i, j];
                        }
                    }
                }
            }
        }



        List<baseGrid> specialGridList;
        specialGridList = gamemanager.specialGrids;
        if (specialGridList != null) {
    

            // Special grids also need canPlace and the mouse over them, but may be occupied. For
            // example, an empty friendly grid 1.5 away loses to a placeable special grid 0.8 away
            // under the mouse.
            for (int i = 0; i < specialGridList.Count; i++)
            {
                if (specialGridList[i] != null && specialGridList[i].canPlace)
                {
                    float tmpDis = specialGridList[i].distanceFrom(transform.position);
                    if (tmpDis < minDis)
                    {
        
                        if (specialGridList[i].isOnGrid(mousePosInWorld))
                        {
                            minDis = tmpDis;
                            targetGrid = specialGridList[i];
                        }
                    }
                }
            }
        }


        // Without a target the piece is handed to no grid, and the game manager's drag flags are
        // left as they were.
        if (targetGrid != null)
        {
            gamemanager.isForceDragging = false;
            gamemanager.isDraggingObject = false;
            targetGrid.acceptObject(this);
        }



        // Whether or not a target was found, the drag state is reset and the piece drops to z
        // -0.2.
        isdragging=false;
        dragged = false;
        forceDragging = false;
        forceShift = false;
        transform.position= new Vector3(transform.position.x, transform.position.y,-0.2f);

    }
    public void OnMouseUp() {
        
    }

    public void OnMouseOver() {
        hovered = true;
        if (!selected)
        {
            // The hover tint applies only to unselected pieces; OnMouseExit restores the colour
            // captured in Start.
            iconImage.GetComponent<SpriteRenderer>().color = Color.grey;
        }
    }
    public void OnMouseExit()
    {
        hovered = false;
        if (!selected)
        {
            iconImage.GetComponent<SpriteRenderer>().color = basecolor;
        }
    }


    public Vector3 getPosition()
    {
        return transform.position;
    }

    //if we need some quick shorthand to "force this object to be dragged/follows the mouse", do it here.
    public void ForceDragged()
    {
        print("force dragged");
        // The piece is moved under the cursor first and the press data is recorded from there, so
        // Update's first delta is zero and the piece tracks the mouse from its new spot.
        Vector3 newWorldPos = utils.mouse2World(theCamera, Input.mousePosition);
        newWorldPos.z = draggingAltitude;
        gameObject.transform.position = newWorldPos;

        mousePos = Input.mousePosition;
        oriScreenPos = theCamera.WorldToScreenPoint(gameObject.transform.position);


        forceDragging = true;
        gamemanager.isForceDragging = true;
        startDragging();

        // Set after startDragging so the release counts as a real drag, letting endDragging pick
        // an occupied grid under the mouse.
        dragged = true;


    }








    //object commerce functions

    //returns the tier's value
    public int calculatePrice()
    {
        return utils.calculatePrice(tier);
    }

    //sell price calculation
    public float calculateSellPrice()
    {
        // The sell price is (tier + 1)^2 times 3^(star - 1): tier 1, star 1 gives 4; tier 2, star
        // 2 gives 9 * 3 = 27.
        return Mathf.Pow(tier + 1, 2) * Mathf.Pow(3, star - 1);
    }



    //placeable object action commands
    public virtual void acquiredByPlayer()
    {

    }

    public virtual void applyGridAffects(int magnitude)
    {

    }

    //used to reset an objects stats to its baseline values, so buffs and tier increases don't compound eachother.
    public virtual void resetBaseStats()
    {

    }

    public virtual void remove()
    {
        Destroy(gameObject);
    }

}
