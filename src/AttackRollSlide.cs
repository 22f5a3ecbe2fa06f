/*
 * Exposes the portrait and weapon label of one attack result slide, which RollDisplayContainer
 * fills.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AttackRollSlide : MonoBehaviour
{
    [SerializeField] public Image unitSprite;
    [SerializeField] public TextMeshProUGUI weaponName;
}
