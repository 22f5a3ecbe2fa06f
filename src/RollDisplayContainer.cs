/*
 * Turns roll results announced through GameEventManager into slides under this transform. A skill
 * roll gives one slide with a portrait, a name and a total. A combat roll gives an attack slide
 * filled with rows: one attack row per attack roll, each followed by one damage row per damage
 * roll. The rows are all siblings inside that slide. Slides accumulate, since nothing here removes
 * them.
 */
using UnityEngine;

public class RollDisplayContainer : MonoBehaviour
{
    [SerializeField] GameObject attackSlidePrefab;
    [SerializeField] GameObject attackRowPrefab;
    [SerializeField] GameObject damageRowPrefab;
    [SerializeField] GameObject savingThrowSlidePrefab;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        GameEventManager.OnCombatRolled += CreateAttackRollSlide;
        GameEventManager.OnSkillRolled += CreateSkillRollSlide;
    }

    void CreateSkillRollSlide(SkillRoll skillRoll)
    {
        GameObject skillSlide = Instantiate(savingThrowSlidePrefab, transform);
        SkillRollSlide slideScript = skillSlide.GetComponent<SkillRollSlide>();

        slideScript.sprite.sprite = skillRoll.unitSprite;
        slideScript.skillName.text = skillRoll.skillName;
        slideScript.rollTotal.text = skillRoll.rollTotal.ToString();
    }

    void CreateAttackRollSlide(CombatRoll combatRoll)
    {
        GameObject attackSlide = Instantiate(attackSlidePrefab, transform);
        AttackRollSlide slideScript = attackSlide.GetComponent<AttackRollSlide>();

        slideScript.unitSprite.sprite = combatRoll.unitSprite;
        slideScript.weaponName.text = combatRoll.weaponName;

        for (int i = 0; i < combatRoll.attackRolls.Count; i++)
        {
            // Example: two attacks with two damages each give the rows Attack #1, Damage #1,
            // Damage #2, Attack #2, Damage #1, Damage #2.
            GameObject attackRow = Instantiate(attackRowPrefab, attackSlide.transform);
            AttackRow rowScript = attackRow.GetComponent<AttackRow>();

            rowScript.attackNumberText.text = "Attack #" + (i + 1);
            AttackRoll attackRoll = combatRoll.attackRolls[i];
            rowScript.attackRollText.text = attackRoll.attackRoll.ToString();

            // A positive confirmation roll turns the attack total green and shows the
            // confirmation. Zero or less blanks that text with a single space.
            if(attackRoll.critConfirmRoll > 0)
            {
                rowScript.attackRollText.color = Color.green;
                rowScript.critConfirmText.text = attackRoll.critConfirmRoll.ToString();
            }
            else
            {
                rowScript.critConfirmText.text = " ";
            }

            for (int j = 0; j < attackRoll.damageRolls.Count; j++)
            {
                GameObject damageRow = Instantiate(damageRowPrefab, attackSlide.transform);
                DamageRow damageRowScript = damageRow.GetComponent<DamageRow>();

                damageRowScript.damageNumberText.text = "Damage #" + (j + 1);
                damageRowScript.damageRollText.text = attackRoll.damageRolls[j].totalDamage.ToString();
                damageRowScript.damageTypeText.text = attackRoll.damageRolls[j].damageType;

                // Only the first damage entry shows critical damage when a confirmation roll
                // exists. Later entries show only their normal total.
                if(attackRoll.critConfirmRoll > 0 && j == 0)
                {
                    damageRowScript.critDamageText.text = attackRoll.damageRolls[0].critDamage.ToString();
                }
                else
                {
                    damageRowScript.critDamageText.text = " ";
                }
            } 
        }
    }

    void OnDestroy()
    {
        GameEventManager.OnCombatRolled -= CreateAttackRollSlide;
        GameEventManager.OnSkillRolled -= CreateSkillRollSlide;
    }
}
