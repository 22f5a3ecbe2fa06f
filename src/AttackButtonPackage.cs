/*
 * Holds the standard and full-round label texts of one attack button, which RollButtonsContainer
 * fills.
 */
using UnityEngine;
using TMPro;

public class AttackButtonPackage : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI standardAttackText;
    [SerializeField] public TextMeshProUGUI fullRoundAttackText;
}
