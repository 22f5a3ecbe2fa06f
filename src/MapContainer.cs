/*
 * Raises the empty-tile click event when the mouse goes down on this collider but not over a UI
 * element.
 */
using UnityEngine.EventSystems;
using UnityEngine;
public class MapContainer : MonoBehaviour
{

    private void OnMouseDown()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (GameEventManager.OnEmptyTileClicked != null)
            {
                GameEventManager.OnEmptyTileClicked();
            }
        }
    }
}
