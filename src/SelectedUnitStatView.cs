/*
 * Shows the stats of the unit sent by the selection or data-change events, both handled by
 * UpdateUI. A non-null unit is cached with its Unit component and Token. UpdateStats then fills
 * the texts and the health bar from the token's base values plus the unit's current HP and armor
 * bonus. A null unit resets every field to blanks and the default sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SelectedUnitStatView : MonoBehaviour
{
    GameObject unit;
    Unit unitData;
    Token unitToken;

    [SerializeField] TextMeshProUGUI unitName;
    [SerializeField] TextMeshProUGUI hpText;
    [SerializeField] TextMeshProUGUI acText;
    [SerializeField] TextMeshProUGUI touchACText;
    [SerializeField] TextMeshProUGUI flatFootedAcText;
    [SerializeField] TextMeshProUGUI cmdText;
    [SerializeField] TextMeshProUGUI aligmentText;
    [SerializeField] TextMeshProUGUI typeText;
    [SerializeField] Image tokenSprite;
    [SerializeField] Slider healthbar;
    [SerializeField] GameObject conditionBar;
    [SerializeField] Sprite defaultSprite;

    int hp;
    int maxHp;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        GameEventManager.OnUnitSelected += UpdateUI;
        GameEventManager.OnUnitDataChange += UpdateUI;
    }

    void UpdateUI(GameObject unit)
    {
        if(unit != null)
        {
            this.unit = unit;
            unitData = this.unit.GetComponent<Unit>();
            unitToken = unitData.token;
            unitName.text = unitToken.tokenName;
            tokenSprite.sprite = unitToken.GetTokenSprite();
            UpdateStats();
        }
        else
        {
            ResetDefault();
        }

        
    }

    void UpdateStats()
    {
        maxHp = unitToken.GetMaxHP();
        hp = unitData.hp;
        hpText.text = hp + " / " + maxHp;
        // The unit's bonusAC is added to all three armor values. With token values of 15, 11 and
        // 14 and a bonus of 2, it shows 17, 13 and 16. CMD gets no bonus.
        acText.text = (unitToken.GetAc() + unitData.bonusAC).ToString();
        touchACText.text = (unitToken.GetTouchAc() + unitData.bonusAC).ToString();
        flatFootedAcText.text = (unitToken.GetFlatFootedAc() + unitData.bonusAC).ToString();
        cmdText.text = unitToken.GetCmd().ToString();
        aligmentText.text = unitToken.GetAligment();
        typeText.text = unitToken.GetCreatureType();
        // maxValue is set before value because a Slider clamps value to its range. For example, HP
        // 7 of 20 fills 35 percent of the bar.
        healthbar.maxValue = maxHp;
        healthbar.value = hp;
    }

    void ResetDefault()
    {
        unit = null;
        unitToken = null;
        hp = 0;
        maxHp = 0;

        tokenSprite.sprite = defaultSprite;
        unitName.text = " ";
        hpText.text = " ";
        acText.text = " ";
        touchACText.text = " ";
        flatFootedAcText.text = " ";
        cmdText.text = " ";
        aligmentText.text = " ";
        typeText.text = " ";
        // Leaves the bar full, not empty, while nothing is selected.
        healthbar.maxValue = 1;
        healthbar.value = 1;
    }

    void OnDestroy()
    {
        GameEventManager.OnUnitSelected -= UpdateUI;
        GameEventManager.OnUnitDataChange -= UpdateUI;
    }
}
