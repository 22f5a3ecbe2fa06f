/*
 * Stores this map's id and shows the map-dragging handle only while the space key is held.
 */
using TMPro;
using UnityEngine;

public class MapBehavior : MonoBehaviour
{

    [SerializeField] GameObject mapMover;
    public int id;

    private void Update()
    {
        MapMoverEnable();
    }

    private void MapMoverEnable()
    {
        // Press and release are checked separately, so the handle stays shown between them.
        if (Input.GetKeyDown("space"))
        {
            mapMover.SetActive(true);
        }
        if (Input.GetKeyUp("space"))
        {
            mapMover.SetActive(false);
        }
    }

    public void SetID(int id)
    {
        this.id = id;
    }
}
