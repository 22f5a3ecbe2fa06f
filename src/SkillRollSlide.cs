/*
 * Holds inspector references to the image and texts of one skill-roll display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkillRollSlide : MonoBehaviour
{
    [SerializeField]
    public Image sprite;
    [SerializeField]
    public TextMeshProUGUI skillName;
    [SerializeField]
    public TextMeshProUGUI rollTotal;
}
