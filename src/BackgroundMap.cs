/*
 * Shows the given sprite on this object's SpriteRenderer, replacing the previous one.
 */
using UnityEngine;

public class BackgroundMap : MonoBehaviour
{
    public void SetSprite(Sprite sprite)
    {
        GetComponent<SpriteRenderer>().sprite = sprite;
    }
}
