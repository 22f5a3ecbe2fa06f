/*
 * Shows the content panel whose list index equals the clicked button's sibling index and hides all
 * the others. The buttons must therefore be ordered as siblings in the same order as tabContent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabControl : MonoBehaviour
{
    [SerializeField] private List<TabButton> tabButtons;
    [SerializeField] private List<GameObject> tabContent;

    private TabButton tabSelected;

    public void OnTabSelected(TabButton button)
    {
        tabSelected = button;
        // An index beyond the content list hides every panel.
        int index = button.transform.GetSiblingIndex();

        for (int i = 0; i < tabContent.Count; i++) 
        {
            if(i == index) 
            {
                tabContent[i].SetActive(true);
            }
            else
            {
                tabContent[i].SetActive(false);
            }
        }
    }




}
