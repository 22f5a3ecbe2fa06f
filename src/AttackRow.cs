/*
 * Exposes the three texts of one attack line on a roll slide: the attack number, the roll and the
 * critical confirmation.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AttackRow : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI attackNumberText;
    [SerializeField] public TextMeshProUGUI attackRollText;
    [SerializeField] public TextMeshProUGUI critConfirmText;
}
