/*
 * Lets the player place a unit by dragging it with the mouse and snaps it onto the nearest board
 * tile it overlaps. A new unit follows the cursor in Update until the first left-button release.
 * After that, OnMouseDown, OnMouseDrag and OnMouseUp handle later drags using a grab offset.
 * Trigger callbacks keep isOnBoard and the list of touching tiles current, and FindNearestTile
 * reads both on each release. A drop that touches no tile raises the destroyed event, slides the
 * unit back to where it started and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitMovements : MonoBehaviour
{
    /// <summary>
    /// Set by entering the object named "Map Container" and cleared on leaving it; tiles are only
    /// tracked while it is true.
    /// </summary>
    [SerializeField] bool isOnBoard = false;
    /// <summary>
    /// False until the first mouse release; while false the unit sticks to the cursor with no
    /// offset.
    /// </summary>
    private bool isSet = false;
    //condition: if startPos != collidied pos, move back to original pos
    private float deltaX;
    private float deltaY;
    Vector3 initialPos; //to start, store its initial pos before changing its position in the following methods


    /// <summary>
    /// Holds only tiles entered while already on the board; a tile entered before the map container
    /// is never added.
    /// </summary>
    List<GameObject> touchingTiles = new List<GameObject>(); // to store tiles that it's touching
    [SerializeField] private float moveSpeed;
    private void Start()
    {
        initialPos = transform.position; //store its initial position
    }
    private void Update()
    {
        if(isSet == false)
        {
            var ps = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector2(ps.x, ps.y);
            // Only the first release reaches here; it snaps the unit and, if it landed on the
            // board, announces it through OnUnitClicked.
            if (Input.GetMouseButtonUp(0))
            {
                isSet = true;
                FindNearestTile();
                if (isOnBoard == true)
                {
                    GameEventManager.OnUnitClicked?.Invoke(this.gameObject);
                }
            }

        }      
    }
    void OnMouseDrag()
    {
        //Make the mouse keep the prefab
        var ps = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is fixed at -1, the same depth FindNearestTile snaps to.
        transform.position = new Vector3(ps.x - deltaX, ps.y - deltaY, -1);
        Cursor.visible = false;
    }

    void OnMouseDown()
    {
        //Record the x and y offsets of the object to avoid teleporting
        deltaX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - this.transform.position.x;
        deltaY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - this.transform.position.y;
    }

    void OnMouseUp()
    {
        Cursor.visible = true;
        // The first release is handled in Update, which runs after OnMouseUp in the same frame.
        if (isSet)
            FindNearestTile();

    }

    void FindNearestTile()
    {
        if (touchingTiles.Count == 0)
        {
            // With no overlapping tile the drop is rejected: listeners are told first, then the
            // coroutine glides the unit back and destroys it.
            GameEventManager.OnUnitDestroyed(gameObject);
            StartCoroutine(MoveBackToOriginPos());
        }
        else
        {
            SpriteRenderer spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
            spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
            spriteRenderer.sortingLayerID = 0;
            spriteRenderer.color = new Color(1, 1, 1, 1);
            // Linear search for the closest tile by centre distance; the strict < keeps the
            // earliest listed tile on a tie.
            float minDist = Vector3.Distance(transform.position, touchingTiles[0].transform.position);
            GameObject target = touchingTiles[0];
            for (int i = 0; i < touchingTiles.Count; i++)
            {

                if (Vector3.Distance(transform.position, touchingTiles[i].transform.position) < minDist)
                {
                    minDist = Vector3.Distance(transform.position, touchingTiles[i].transform.position); //Calculate the distance
                    target = touchingTiles[i];
                }
            }
            Vector3 targetPos = target.transform.position;
            var unit = GetComponent<Unit>();
            // Large units snap to a tile corner rather than its centre, picked by which side of
            // the centre the unit is on. Example: a tile at (0,0) with a 2 by 2 rect and the unit
            // at (0.3,-0.2) give x 1 and y -1, so the unit goes to (1,-1,-1).
            if (unit != null && unit.token.size == "Large")
            {
                Rect targetRect = target.GetComponent<RectTransform>().rect;
                float xLeftMid = targetPos.x - (targetRect.width / 2);
                float xRightMid = targetPos.x + (targetRect.width / 2);
                float yDownMid = targetPos.y - (targetRect.height / 2);
                float yTopMid = targetPos.y + (targetRect.height / 2);
                var halfSizedUnitPos = new Vector3(xLeftMid, yTopMid, -1);
                if (this.transform.position.x > targetPos.x) //if the unit is on the right of the target tile
                {
                    halfSizedUnitPos.x = xRightMid;
                }
                if (this.transform.position.y < targetPos.y) //if the unit is below the target tile
                {
                    halfSizedUnitPos.y = yDownMid;
                }
                this.transform.position = halfSizedUnitPos;
            }
            else
            {
                this.transform.position = new Vector3(targetPos.x, targetPos.y, -1);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Map Container")
        {
            isOnBoard = true;
            // Parents the unit to an active child of the map so it moves with the map; if several
            // children are active, the last one wins.
            for (int i = 0; i < collision.transform.childCount; i++)
            {
                if (collision.transform.GetChild(i).gameObject.activeSelf == true)
                {
                    Transform child = collision.gameObject.transform.GetChild(i);
                    this.transform.SetParent(child); //to move along with the map
                }
            }
        }



        if (isOnBoard && collision.gameObject.name == "Tile(Clone)")
        {
            touchingTiles.Add(collision.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Map Container")
        {
            isOnBoard = false;
            // Leaving the map forgets every tile; because isOnBoard is now false, the removal
            // below is skipped.
            touchingTiles = new List<GameObject>();
        }

        if (isOnBoard && collision.gameObject.name == "Tile(Clone)")
        {
            touchingTiles.Remove(collision.gameObject);
        }
    }

    IEnumerator MoveBackToOriginPos()
    {
        // MoveTowards steps at most moveSpeed*deltaTime per frame and returns initialPos exactly
        // once within that distance, which ends the loop.
        while (transform.position != initialPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, initialPos, moveSpeed * Time.deltaTime); //move back towards its initial position
            yield return null;
        }
        // The unit is removed only once it is back at its starting point.
        Destroy(this.gameObject);
    }
}
