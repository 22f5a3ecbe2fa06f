/*
 * On click, raises the unit-destroyed event, then destroys the unit object.
 */
using UnityEngine;

public class KillButton : MonoBehaviour
{
    [SerializeField]
    GameObject unit;
    private void OnMouseDown()
    {
        GameEventManager.OnUnitDestroyed(unit);
        Destroy(unit);
    }
}
