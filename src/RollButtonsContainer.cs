/*
 * Shows one attack button per attack on the selected unit's token, and labels each with the attack
 * name plus "Standard" or "Full Round". The unit-selected event drives it. A null selection leaves
 * the buttons as they were.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollButtonsContainer : MonoBehaviour
{
    [SerializeField] GameObject[] attackButtons;

    GameObject activeUnit;

    private void Awake()
    {
        GameEventManager.OnUnitSelected += SetActiveUnit;
    }

    void SetActiveUnit(GameObject unit)
    {
        activeUnit = unit;

        SetAttackButton();
    }

    void SetAttackButton()
    {
        if(activeUnit != null)
        {
            // Expects the selected object to carry a Unit component.
            Token token = activeUnit.GetComponent<Unit>().token;

            for (int i = 0; i < attackButtons.Length; i++)
            {
                // IndexOf returns i itself unless the same button appears twice, so button i shows
                // only when the token has an attack at index i. For example, three attacks show
                // buttons 0 to 2 and hide the rest.
                if (System.Array.IndexOf(attackButtons, attackButtons[i]) < token.tokenAttacks.Count)
                {
                    if(!attackButtons[i].activeInHierarchy)
                    {
                        attackButtons[i].SetActive(true);
                    }

                    attackButtons[i].GetComponent<AttackButtonPackage>().standardAttackText.text = token.tokenAttacks[i].attackName + " Standard";
                    attackButtons[i].GetComponent<AttackButtonPackage>().fullRoundAttackText.text = token.tokenAttacks[i].attackName + " Full Round";
                }
                else
                {
                    attackButtons[i].SetActive(false);
                }
            }
        }



    }

    private void OnDestroy()
    {
        GameEventManager.OnUnitSelected -= SetActiveUnit;
    }


}
