/*
 * One initiative board entry. It holds its unit with the roll, bonus and total, exposes the total
 * for sorting, and raises the unit-clicked event when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class InitiativeSlide : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] public Image unitSprite;
    [SerializeField] public TextMeshProUGUI unitName;
    [SerializeField] public TextMeshProUGUI scoreDisplay;

    public GameObject unit;
    public int initRoll;
    public int initBonus;
    public int initScore;

    public int GetInitScore()
    {
        return initScore;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GameEventManager.OnUnitClicked(unit);
    }
}
