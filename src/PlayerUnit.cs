/*
 * Shows the token sprite named by spriteName, which must be set before Start.
 */
using UnityEngine;

public class PlayerUnit : MonoBehaviour
{
    private Sprite sprite;
    public string spriteName;
    void Start()
    {
        sprite = Resources.Load<Sprite>("Token Sprite/" + spriteName);
        GetComponent<SpriteRenderer>().sprite = sprite;
    }

    void Update()
    {
        
    }
}
