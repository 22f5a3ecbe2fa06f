/*
 * Adds attack slides as children of this object.
 */
using UnityEngine;

public class PlayerAttackPage : MonoBehaviour
{
    [SerializeField] private GameObject playerAttackSlidePrefab;
    [SerializeField] private GameObject addNewSlideButton;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NewAttackSlide()
    {
        Instantiate(playerAttackSlidePrefab, this.transform);
        // Moves the add button back to last child so it stays after every new slide.
        addNewSlideButton.transform.SetAsLastSibling();
    }
}
