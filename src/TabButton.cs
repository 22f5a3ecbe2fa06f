/*
 * Forwards a click on this tab to its TabControl, which picks the panel to show from this button's
 * sibling index.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TabButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private TabControl tabControl;

    public void OnPointerClick(PointerEventData eventData)
    {
        tabControl.OnTabSelected(this);
        Debug.Log(this);
    }
}
