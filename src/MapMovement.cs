/*
 * Drags a map inside its container while the mouse is held on this handle. Start sizes the handle
 * to its parent and works out clamp limits from the map and container rects. Update then moves the
 * map after the cursor, keeping the offset from the grab and staying within the limits.
 */
using UnityEngine;

public class MapMovement : MonoBehaviour
{
    private Transform mapContainer;
    [SerializeField] Transform map;
    private float xMin;
    private float yMin;
    private float xMax;
    private float yMax;

    private Camera gameCamera;

    private Vector2 distance = new Vector2();
    private bool picked = false;

    private void Start()
    {
        gameCamera = Camera.main;
        mapContainer = map.transform.parent;
        SetSize();
        SetMovementMinMax();
    }
    private void Update()
    {

        if (picked)
        {
            Vector2 position = gameCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector2 mapPosition = position - distance;
            mapPosition.x = Mathf.Clamp(mapPosition.x, xMin, xMax);
            mapPosition.y = Mathf.Clamp(mapPosition.y, yMin, yMax);
            map.localPosition = mapPosition;
        }
    }
    private void OnMouseDown()
    {

        // The cursor's offset from this handle is stored so the drag keeps it instead of snapping
        // to the cursor.
        distance = gameCamera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
        picked = true;
    }

    private void OnMouseUp()
    {
        picked = false;
    }

    private void OnDisable()
    {
        Cursor.visible = true;
    }

    public void SetSize()
    {
        transform.GetComponent<RectTransform>().sizeDelta = transform.parent.GetComponent<RectTransform>().sizeDelta;
    }

    private void SetMovementMinMax()
    {

        Rect mapRectangle = map.GetComponent<RectTransform>().rect;
        Rect mapContainerRectangle = mapContainer.GetComponent<RectTransform>().rect;
        // The limits are set only once in Start, so a map or container resized later keeps the old
        // limits.
        xMin = mapRectangle.xMin - mapContainerRectangle.xMin;
        xMax = mapRectangle.xMax - mapContainerRectangle.xMax;
        yMin = mapRectangle.yMin - mapContainerRectangle.yMin;
        yMax = mapRectangle.yMax - mapContainerRectangle.yMax;
    }
}
