/*
 * Activates the assigned window object when OpenTargetWindow is called.
 */
using UnityEngine;

public class OpenWindow : MonoBehaviour
{
    [SerializeField] GameObject window;

    public void OpenTargetWindow()
    {
        window.SetActive(true);
    }
}
