/*
 * Moves a UI window as this element is dragged with the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIMover : MonoBehaviour, IDragHandler
{
    [SerializeField]
    Canvas canvas;
    [SerializeField]
    GameObject UIWindow;

    RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = UIWindow.GetComponent<RectTransform>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The pixel delta is divided by scaleFactor to get canvas units, so 10 pixels at scale 2
        // moves the window 5.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }
}
