/*
 * Exposes the four texts of one damage line on an attack result slide: the number, the roll, the
 * critical damage and the type.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DamageRow : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI damageNumberText;
    [SerializeField] public TextMeshProUGUI damageRollText;
    [SerializeField] public TextMeshProUGUI critDamageText;
    [SerializeField] public TextMeshProUGUI damageTypeText;
}
