/*
 * Panel for editing one unit's damage and temporary bonuses. It tracks the clicked unit through
 * OnUnitClicked and refreshes its inputs when enabled or when a new unit is clicked. It hides
 * itself on OnEmptyTileClicked. SaveBonuses writes the inputs back to the Unit and then raises
 * OnUnitDataChange.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnitBuff : MonoBehaviour
{
    [SerializeField]
    Image unitSprite;
    [SerializeField]
    TextMeshProUGUI unitName;

    [SerializeField]
    TMP_InputField damageInput;
    [SerializeField]
    TMP_InputField acBonusInput;

    [SerializeField]
    TMP_InputField atkBonusInput;
    [SerializeField]
    TMP_InputField damageBonusInput;

    [SerializeField]
    TMP_InputField fortBonusInput;
    [SerializeField]
    TMP_InputField reflexBonusInput;
    [SerializeField]
    TMP_InputField willBonusInput;

    public GameObject unit;
    private void Awake()
    {
        // Handlers are added in Awake and removed only in OnDestroy, so after the first activation
        // they stay attached while the panel is hidden.
        GameEventManager.OnUnitClicked += NewUnitSelected;
        GameEventManager.OnEmptyTileClicked += DisableWindow;
    }

    private void OnEnable()
    {
        // unit must be set before the panel is enabled; UnitController assigns it just before
        // calling SetActive(true).
        ShowUnitData();
    }

    private void NewUnitSelected(GameObject unit)
    {
        this.unit = unit;
        ShowUnitData();
    }

    private void ShowUnitData()
    {
        Unit unitData = unit.GetComponent<Unit>();
        Token unitToken = unitData.token;
        unitSprite.sprite = unitToken.tokenSprite;
        unitName.text = unitToken.tokenName;
        // The damage field starts empty each time, so saving without typing deals no damage.
        damageInput.text = null;
        acBonusInput.text = unitData.bonusAC.ToString();
        atkBonusInput.text = unitData.bonusAtk.ToString();
        damageBonusInput.text = unitData.bonusDmg.ToString();
        fortBonusInput.text = unitData.bonusFort.ToString();
        reflexBonusInput.text = unitData.bonusReflex.ToString();
        willBonusInput.text = unitData.bonusWill.ToString();
    }

    public void SaveBonuses()
    {
        Unit unitData = unit.GetComponent<Unit>();
        // Damage is subtracted from current hp, so hp 12 with "5" becomes 7, while each bonus
        // field replaces the stored bonus. An empty field means 0, and non-numeric text makes
        // int.Parse throw.
        unitData.hp -= string.IsNullOrEmpty(damageInput.text) ? 0 : int.Parse(damageInput.text);
        unitData.bonusAC = string.IsNullOrEmpty(acBonusInput.text) ? 0 : int.Parse(acBonusInput.text);
        unitData.bonusAtk = string.IsNullOrEmpty(atkBonusInput.text) ? 0 : int.Parse(atkBonusInput.text);
        unitData.bonusDmg = string.IsNullOrEmpty(damageBonusInput.text) ? 0 : int.Parse(damageBonusInput.text);
        unitData.bonusFort = string.IsNullOrEmpty(fortBonusInput.text) ? 0 : int.Parse(fortBonusInput.text);
        unitData.bonusReflex = string.IsNullOrEmpty(reflexBonusInput.text) ? 0 : int.Parse(reflexBonusInput.text);
        unitData.bonusWill = string.IsNullOrEmpty(willBonusInput.text) ? 0 : int.Parse(willBonusInput.text);

        GameEventManager.OnUnitDataChange(unit);
    }

    private void DisableWindow()
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameEventManager.OnUnitClicked -= NewUnitSelected;
        GameEventManager.OnEmptyTileClicked -= DisableWindow;
    }
}
