/*
 * Fills a stat-sheet panel from the selected unit each time OnUnitSelected is raised. It
 * subscribes in Awake and unsubscribes in OnDestroy. Values come from the unit's Token, with the
 * Unit component's temporary bonuses added to armour class and the three saves. Current hit points
 * are shown against the token's maximum.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatSheet : MonoBehaviour
{
    [SerializeField]
    Image unitSprite;
    [SerializeField]
    TextMeshProUGUI unitName;
    [SerializeField]
    TextMeshProUGUI alignTypeSize;
    [SerializeField]
    TextMeshProUGUI initScore;
    [SerializeField]
    TextMeshProUGUI perceptionScore;
    [SerializeField]
    TextMeshProUGUI acScore;
    [SerializeField]
    TextMeshProUGUI touchAcScore;
    [SerializeField]
    TextMeshProUGUI flatFootedAcScore;
    [SerializeField]
    TextMeshProUGUI hpMaxHp;
    [SerializeField]
    TextMeshProUGUI fortScore;
    [SerializeField]
    TextMeshProUGUI reflexScore;
    [SerializeField]
    TextMeshProUGUI willScore;
    [SerializeField]
    TextMeshProUGUI strScore;
    [SerializeField]
    TextMeshProUGUI dexScore;
    [SerializeField]
    TextMeshProUGUI conScore;
    [SerializeField]
    TextMeshProUGUI intScore;
    [SerializeField]
    TextMeshProUGUI wisScore;
    [SerializeField]
    TextMeshProUGUI chaScore;
    [SerializeField]
    TextMeshProUGUI babScore;
    [SerializeField]
    TextMeshProUGUI cmbScore;
    [SerializeField]
    TextMeshProUGUI cmdScore;

    private void Awake()
    {
        GameEventManager.OnUnitSelected += DisplayStats;
    }

    /// <summary>
    /// A null unit, raised when the selection is cleared, leaves the sheet as it was.
    /// </summary>
    private void DisplayStats(GameObject unit)
    {
        if (unit == null) return;

        Unit unitData = unit.GetComponent<Unit>();
        Token unitToken = unitData.token;

        unitSprite.sprite = unitToken.tokenSprite;
        unitName.text = unitToken.tokenName;
        // Joins alignment, size and creature type with single spaces, so "N", "Small" and
        // "humanoid" become "N Small humanoid".
        alignTypeSize.text = unitToken.aligment + " " + unitToken.size + " " + unitToken.GetCreatureType();
        initScore.text = unitToken.init.ToString();
        perceptionScore.text = unitToken.perception.ToString();

        // The one bonusAC is added to all three armour class values. For example, ac 15, touch 11
        // and flat-footed 14 with a bonus of 2 show 17, 13 and 16.
        acScore.text = (unitToken.ac + unitData.bonusAC).ToString();
        touchAcScore.text = (unitToken.touchAc + unitData.bonusAC).ToString();
        flatFootedAcScore.text = (unitToken.flatFootedAc + unitData.bonusAC).ToString();
        // Current hp comes from the unit, which UnitBuff lowers by damage, while the maximum stays
        // on the token, as in "7 / 12".
        hpMaxHp.text = unitData.hp + " / " + unitToken.maxHp;
        fortScore.text = (unitToken.fort + unitData.bonusFort).ToString();
        reflexScore.text = (unitToken.reflex + unitData.bonusReflex).ToString();
        willScore.text = (unitToken.will + unitData.bonusWill).ToString();
        // Ability scores, BAB, CMB and CMD come from the token alone, with no unit bonus added.
        strScore.text = unitToken.str.ToString();
        dexScore.text = unitToken.dex.ToString();
        conScore.text = unitToken.con.ToString();
        intScore.text = unitToken.intel.ToString();
        wisScore.text = unitToken.wis.ToString();
        chaScore.text = unitToken.cha.ToString();

        babScore.text = unitToken.bab.ToString();
        cmbScore.text = unitToken.cmb.ToString();
        cmdScore.text = unitToken.cmd.ToString();
    }
    /// <summary>
    /// Removing the handler keeps the event from calling into a destroyed sheet.
    /// </summary>
    private void OnDestroy()
    {
        GameEventManager.OnUnitSelected -= DisplayStats;
    }
}
