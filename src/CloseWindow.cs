/*
 * Deactivates the configured window. The object stays alive and can be activated again.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour
{
    [SerializeField] GameObject window;

    public void CloseTargetWindow()
    {
        window.SetActive(false);
    }
}
