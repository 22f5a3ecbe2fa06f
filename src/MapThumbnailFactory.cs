/*
 * Builds one thumbnail per sprite when the map library is sent, skipping indexes that already have
 * one, and keeps the create-map button last in the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapThumbnailFactory : MonoBehaviour
{

    private List<GameObject> mapLibrary = new List<GameObject>();
    [SerializeField] private Transform spawnContainer;
    [SerializeField] private GameObject createNewMapButton;

    void Start()
    {
        GameEventManager.OnMapThumbnailCreation += buildMapThumbnail;
    }
    private void buildMapThumbnail(List<Sprite> sprites, GameObject thumbnailPrefab)
    {
        for (int i = 0; i < sprites.Count; i++)
        {

            // Thumbnails are matched by index, so resending a longer list builds only the new
            // ones; for example, going from two to three sprites builds only Map Thumbnail 2.
            if (!mapLibrary.Exists(mapThumbnail => mapThumbnail.name == "Map Thumbnail " + i))
            {
                GameObject newMapThumbnail = Instantiate(thumbnailPrefab, spawnContainer);
                newMapThumbnail.name = "Map Thumbnail " + i;
                newMapThumbnail.GetComponent<Image>().sprite = sprites[i];
                newMapThumbnail.GetComponent<MapThumbnail>().SetID(i);
                mapLibrary.Add(newMapThumbnail);
                if (createNewMapButton != null)
                {
                    createNewMapButton.transform.SetAsLastSibling();
                }
            }
        }
    }
    private void OnDestroy()
    {
        GameEventManager.OnMapThumbnailCreation -= buildMapThumbnail;
    }
}
