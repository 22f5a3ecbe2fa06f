/*
 * A press on this map thumbnail raises the map-added event with the sprite shown on this object's
 * own Image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AvailableMap : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        GameEventManager.OnMapLibraryAdded(gameObject.GetComponent<Image>().sprite);
        Debug.Log("Available Map Clicked");
    }
}
