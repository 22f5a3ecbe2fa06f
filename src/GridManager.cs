/*
 * Fills this UI rect with one tile prefab per unit square of the map; SetGridSize must be called
 * before Start runs.
 */
using UnityEngine;

public class GridManager : MonoBehaviour
{
    [SerializeField] private GameObject tilePrefab;
    float xSize;
    float ySize;

    float tileAmount;

    private void Start()
    {
        
        GetComponent<RectTransform>().sizeDelta = new Vector2(xSize,ySize);

        // For example, a 10 by 8 map makes 80 tiles.
        tileAmount = xSize * ySize;

        for (int i = 0; i < tileAmount; i++)
        {
            Instantiate(tilePrefab,transform);
        }
    }

    public void SetGridSize(float xSize, float ySize)
    {
        this.xSize = xSize;
        this.ySize = ySize;
    }
}
