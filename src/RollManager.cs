/*
 * Turns button presses into dice rolls for the selected unit, or for every placed unit for
 * initiative, and raises each result through GameEventManager. Public entry points first fetch the
 * selected unit and cache its GameObject, Unit component and Token in fields, and the private roll
 * helpers then read those fields. Attack buttons pick their Attack by where the pressed button's
 * parent sits among its siblings. Saving throws take their name from the pressed button's label.
 * All attack rolls of one press gather into a single CombatRoll, which is raised once at the end.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class RollManager : MonoBehaviour
{
    GameObject unit;
    Unit unitData;
    Token unitToken;
    List<GameObject> allUnits;

    /// <summary>
    /// Fills the three cached fields from the UnitController on the same GameObject; with no unit
    /// selected, reading the Unit component from null throws.
    /// </summary>
    private void GetSelectedUnit()
    {
        unit = GetComponent<UnitController>().GetSelectedUnit();
        unitData = unit.GetComponent<Unit>();
        unitToken = unitData.token;
    }

    public void InitiativeRoll()
    {
        GetSelectedUnit();
        RollInit();
    }

    /// <summary>
    /// Only unit and unitToken are refreshed per unit here, because those are the only fields
    /// RollInit reads; unitData keeps whatever was cached last.
    /// </summary>
    public void InitiativeRollForAll()
    {
        GetAllUnits();

        for (int i = 0; i < allUnits.Count; i++)
        {
            unit = allUnits[i];
            unitToken = allUnits[i].GetComponent<Unit>().token;
            RollInit();
        }
    }

    public void StandardAttackRoll()
    {
        GetSelectedUnit();

        var chosenButton = EventSystem.current.currentSelectedGameObject;
        //Literal spaghetti below
        int siblingIndexOfTheAtk = chosenButton.transform.parent.GetSiblingIndex() - 1;
        var chosenAtk = unitToken.tokenAttacks[siblingIndexOfTheAtk];

        CombatRoll combatRoll = new CombatRoll();
        combatRoll.unitSprite = unitToken.tokenSprite;
        combatRoll.weaponName = chosenAtk.attackName;

        // A standard attack uses only the first to-hit bonus, at index 0.
        RollAttack(chosenAtk, combatRoll, 0);

        GameEventManager.OnCombatRolled(combatRoll);
    }

    public void FullRoundAttackRoll()
    {
        GetSelectedUnit();

        var chosenButton = EventSystem.current.currentSelectedGameObject;
        int siblingIndexOfTheAtk = chosenButton.transform.parent.GetSiblingIndex() - 1;
        var chosenAtk = unitToken.tokenAttacks[siblingIndexOfTheAtk];

        CombatRoll combatRoll = new CombatRoll();
        combatRoll.unitSprite = unitToken.tokenSprite;
        combatRoll.weaponName = chosenAtk.attackName;

        // A full round makes one roll per entry in bonusToHit. For example, bonuses [6, 1] give
        // two rolls at +6 and +1, and both land in the same CombatRoll before the single event.
        for (int i = 0; i < chosenAtk.bonusToHit.Count; i++)
        {
            RollAttack(chosenAtk, combatRoll, i);
        }
        GameEventManager.OnCombatRolled(combatRoll);
    }

    public void RollFort()
    {
        GetSelectedUnit();

        // The save bonus is the token's base value plus the unit's temporary bonus, which matches
        // what the stat sheet shows.
        int bonus = unitToken.fort + unitData.bonusFort;
        RollSavingThrow(bonus);
    }

    public void RollReflex()
    {
        GetSelectedUnit();

        int bonus = unitToken.reflex + unitData.bonusReflex;
        RollSavingThrow(bonus);
    }

    public void RollWill()
    {
        GetSelectedUnit();

        int bonus = unitToken.will + unitData.bonusWill;
        RollSavingThrow(bonus);
    }

    private void RollInit()
    {
        InitRoll initRoll = new InitRoll();
        initRoll.unit = unit;
        initRoll.unitSprite = unitToken.tokenSprite;
        // This reads the asset's Object name, not tokenName.
        initRoll.unitName = unitToken.name;

        initRoll.rollScore = DiceRoller.RollD20();
        initRoll.bonusScore = unitToken.init;
        // For example, a d20 of 14 with init +3 gives 17.
        initRoll.totalScore = initRoll.rollScore + initRoll.bonusScore;

        GameEventManager.OnInitRolled(initRoll);
    }

    /// <summary>
    /// Builds one AttackRoll and appends it to combatRoll: first the to-hit total, then one
    /// DamageRoll per damage entry, then the crit data.
    /// </summary>
    private void RollAttack(Attack attackRolled, CombatRoll combatRoll, int index)
    {
        AttackRoll attackRoll = new AttackRoll();
        //Stat bonuses
        int bonusAttackToHit = attackRolled.bonusToHit[index];
        int bonusAttackAtk = unitData.bonusAtk;
        //Result score
        int rollScore = DiceRoller.RollD20();
        // For example, a d20 of 13 with an attack bonus of 5 and a unit bonus of 1 gives 19.
        int totalRoll = rollScore + bonusAttackToHit + bonusAttackAtk;

        attackRoll.attackRoll = totalRoll;

        for (int i = 0; i < attackRolled.attackDamages.Count; i++)
        {
            DamageRoll damageRoll = new DamageRoll();
            //Stats Bonuses
            int bonusAttackDmg = attackRolled.attackDamages[i].bonusDamage;
            int bonusUnitDmg = unitData.bonusDmg;
            int damageDice = attackRolled.attackDamages[i].numberOfDice;
            int sidesOnDice = attackRolled.attackDamages[i].sidesOnDice;
            //Result score
            List<int> rolls = DiceRoller.Rolls(damageDice, sidesOnDice);

            damageRoll.totalDamage = bonusAttackDmg + bonusUnitDmg;

            for (int j = 0; j < rolls.Count; j++)
            {
                damageRoll.totalDamage += rolls[j];
            }
            damageRoll.damageType = attackRolled.attackDamages[i].damageType;

            attackRoll.damageRolls.Add(damageRoll);
        }

        attackRoll.critMultiplier = attackRolled.critMultiplier;

        // The threat test uses the raw d20, not the total. With critRange 19, a 19 or 20
        // threatens. The confirm roll reuses the same bonuses, and only the first damage entry
        // gets crit damage, for example 11 × 2 = 22. With no damage entries, reading index 0
        // throws.
        if (rollScore >= attackRolled.critRange)
        {
            attackRoll.critConfirmRoll = DiceRoller.RollD20() + bonusAttackToHit + bonusAttackAtk;
            attackRoll.damageRolls[0].critDamage = attackRoll.damageRolls[0].totalDamage * attackRoll.critMultiplier;
        }
        else
        {
            // A confirm value of 0 stands for no threat.
            attackRoll.critConfirmRoll = 0;
        }
        combatRoll.attackRolls.Add(attackRoll);
    }

    private void RollSavingThrow(int saveBonus)
    {
        // The pressed button's label text becomes the skill name, so this must run while a UI
        // button is the current selection.
        var chosenButton = EventSystem.current.currentSelectedGameObject;
        SkillRoll skillRoll = new();

        skillRoll.unitSprite = unitToken.tokenSprite;
        skillRoll.skillName = chosenButton.GetComponentInChildren<TextMeshProUGUI>().text;
        int rollResult = DiceRoller.RollD20();
        skillRoll.rollTotal = rollResult + saveBonus;
        GameEventManager.OnSkillRolled(skillRoll);
    }

    private void GetAllUnits()
    {
        allUnits = GetComponent<UnitController>().GetAllUnits();
    }
}
