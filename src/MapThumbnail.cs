/*
 * When pressed, raises MapCalled with its id and its current image sprite so that map is built or
 * shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapThumbnail : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]private int id;
    private Sprite sprite;

    public void OnPointerDown(PointerEventData eventData)
    {
        sprite = GetComponent<Image>().sprite;
        GameEventManager.MapCalled(id,sprite);
    }
    public void SetID(int id)
    {
       this.id = id;
    }
    public int GetMapID()
    {
        return id;
    }

    
}
