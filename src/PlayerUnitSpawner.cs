/*
 * A pointer press here makes every loaded CharacterStats spawn a unit at the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerUnitSpawner : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        GameEventManager.OnPlayerUnitSpawned();  
    }
}
