/*
 * Parses one damage form into a dice count, dice sides, a flat bonus and a type for AttackCreator
 * to copy. It removes itself through an event.
 */
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;

public class DamageCreator : MonoBehaviour
{
    [SerializeField] private TMP_InputField damageInput;
    [SerializeField] private TMP_InputField damageTypeInput;

    public int numberOfDice;
    public int sidesOnDice;
    public int bonusDamage;
    public string damageType;


    public void ConfigureNewDamage()
    {
        // Numbers are read by position. "2d6+3" gives 2 dice, 6 sides and bonus 3, and "1d8-1"
        // gives bonus -1. Fewer than two numbers throws.
        MatchCollection damageArray = Regex.Matches(damageInput.text, "\\d+|\\-\\d+");
        numberOfDice = int.Parse(damageArray[0].Value);
        sidesOnDice = int.Parse(damageArray[1].Value);
        // Two numbers, or four or more, leave the bonus at 0.
        if (damageArray.Count == 3)
        {
            bonusDamage = int.Parse(damageArray[2].Value);
        }
        else
        {
            bonusDamage = 0;
        }

        damageType = damageTypeInput.text;

    }

    public void DestroyDamageCreator()
    {
        // Raised before Destroy so the owning AttackCreator drops this row from its list.
        GameEventManager.OnDamageCreatorRemoved(gameObject);
        Destroy(gameObject);
    }
}
