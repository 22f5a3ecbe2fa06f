/*
 * Owns the library of map sprites and the map objects built from it. Start subscribes to the
 * map-call and library-add events, sends the library out for thumbnails and builds map 0 from the
 * first sprite. Each map is created once, named "Map " plus its id, and sized to its sprite in
 * world units. Only the called map is left active.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{

    [SerializeField] private GameObject linkPrefab;
    [SerializeField] private GameObject mapPrefab;
    [SerializeField] private GameObject mapContainer;
    [SerializeField] private List<Sprite> mapLibrary = new List<Sprite>();
    [SerializeField] private List<GameObject> existingMap = new List<GameObject>();

    private void Start()
    {
        GameEventManager.MapCalled += CreateNewMap;
        GameEventManager.OnMapLibraryAdded += AddMapToLibrary;
        SendMapLibrary();
        BuildFirstMap();
    }

    private void SendMapLibrary()
    {
        if (mapLibrary.Count > 0)
        {
            if (GameEventManager.OnMapThumbnailCreation != null)
            {
                GameEventManager.OnMapThumbnailCreation(mapLibrary, linkPrefab);
            }
        }
    }

    private void AddMapToLibrary(Sprite newMapSprite)
    {
        // Sprites are matched by name, so one with an existing name is ignored; otherwise the
        // whole library is sent again.
        if (!mapLibrary.Exists(map => map.name == newMapSprite.name))
        {
            mapLibrary.Add(newMapSprite);
            SendMapLibrary();
        }
    }

    private void BuildFirstMap()
    {
        // The library needs at least one sprite, or this index throws.
        CreateNewMap(0, mapLibrary[0]);
    }

    private void CreateNewMap(int id, Sprite sprite)
    {
        // A map is built only once per id, and later calls just activate the map that already
        // exists.
        if (!existingMap.Exists(map => map.name == "Map " + id))
        {
            GameObject newMap = Instantiate(mapPrefab, mapContainer.transform);
            newMap.name = "Map " + id;

            // For example, a 2048 by 1536 pixel sprite at 100 pixels per unit gives a map of 20.48
            // by 15.36 units.
            float xSize = sprite.rect.width / sprite.pixelsPerUnit;
            float ySize = sprite.rect.height / sprite.pixelsPerUnit;

            newMap.GetComponent<MapBehavior>().SetID(id);
            newMap.GetComponentInChildren<GridManager>().SetGridSize(xSize, ySize);
            newMap.GetComponentInChildren<BackgroundMap>().SetSprite(sprite);
            newMap.GetComponent<RectTransform>().sizeDelta = new Vector2(xSize, ySize);
            newMap.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
            newMap.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            existingMap.Add(newMap);
        }
        ActivateCalledMap(id.ToString());
    }

    public void ActivateCalledMap(string mapId)
    {

        for (int i = 0; i < existingMap.Count; i++)
        {
            // The map whose name matches is activated and every other map is deactivated, so at
            // most one is shown.
            if (existingMap[i].name == "Map " + mapId)
            {

                existingMap[i].SetActive(true);
            }
            else
            {
                existingMap[i].SetActive(false);
            }
        }
    }
    private void OnDestroy()
    {
        GameEventManager.MapCalled -= CreateNewMap;
        GameEventManager.OnMapLibraryAdded -= AddMapToLibrary;
    }
}
