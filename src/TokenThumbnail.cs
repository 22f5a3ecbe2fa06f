/*
 * A library thumbnail for one Token. SetTokenScriptable stores the token and shows its sprite. A
 * left press raises the thumbnail-clicked event, and a right press raises the right-click event,
 * which TokenThumbnailFactory uses to open the token creator. Other buttons do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TokenThumbnail : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private Token token;

    public void SetTokenScriptable(Token token)
    {
        this.token = token;
        gameObject.GetComponent<Image>().sprite = token.tokenSprite;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            GameEventManager.OnTokenThumbnailClicked(token);
        }
        else if(eventData.button == PointerEventData.InputButton.Right)
        {
            GameEventManager.OnTokenThumbnailRightClicked(token);
        }


    }
}
