/*
 * When the scene starts, builds one clickable thumbnail for every Sprite found in the Resources
 * folder "Map Sprite", and shows that sprite on it.
 */
using UnityEngine;

public class AvailableMaps : MonoBehaviour
{
    [SerializeField] GameObject availableMapPrefab;

    void Start()
    {
        GetSprites();
    }

    public void GetSprites()
    {
        Object[] sprites = Resources.LoadAll("Map Sprite", typeof(Sprite));

        foreach(Sprite s in sprites)
        {
            GameObject obj = Instantiate(availableMapPrefab, this.transform);
            obj.GetComponent<UnityEngine.UI.Image>().sprite = s;
        }
    }

}
