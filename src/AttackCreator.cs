/*
 * Reads one attack form's inputs into public fields, which AttackCreatorList then copies into an
 * Attack. ConfigureNewAttack must run before those fields are read. It also makes each child
 * DamageCreator parse its own inputs, and copies those results into Damage entries. Damage rows
 * are added through AddDamageCreator and leave the list when they announce their removal through
 * GameEventManager. That event is subscribed in Awake and unsubscribed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;

public class AttackCreator : MonoBehaviour
{
    [SerializeField] private TMP_InputField attackNameInput;
    [SerializeField] private TMP_InputField bonusToHitInput;
    [SerializeField] private TMP_InputField critRangeInput;
    [SerializeField] private TMP_InputField critMultiplierInput;
    [SerializeField] GameObject damageCreatorPrefab;
    [SerializeField] List<GameObject> damageCreators = new List<GameObject>();

    public string attackName;
    public List<int> bonusToHit;
    public int critRange;
    public int critMultiplier;
    public List<Damage> attackDamages;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Awake()
    {
        GameEventManager.OnDamageCreatorRemoved += RemoveDamageCreator;
    }

    public void ConfigureNewAttack()
    {
        attackDamages = new List<Damage>();
        bonusToHit = new List<int>{};

        attackName = attackNameInput.text;
        // Each whole number, signed or not, becomes one bonus. For example, "+12/+7" gives 12 and
        // 7, and "12/-3" gives 12 and -3. Text with no digits leaves the list empty.
        MatchCollection bonusToHitArray = Regex.Matches(bonusToHitInput.text, "\\d+|\\-\\d+");

        for(int i =0; i < bonusToHitArray.Count; i++)
        {
            int bonus = int.Parse(bonusToHitArray[i].Value);
            bonusToHit.Add(bonus);
        }
        // Parsed as a whole, so any text other than a plain integer throws here.
        critRange = int.Parse(critRangeInput.text);
        // Only the first run of digits counts, so "x3" gives 3. Text with no digits at all throws.
        critMultiplier = int.Parse((Regex.Match(critMultiplierInput.text, "\\d+")).Value);
        // Damage rows are read in the order they were added. A malformed row throws during its own
        // parse, before its Damage is built.
        for (int i = 0; i < damageCreators.Count; i++)
        {
            DamageCreator script = damageCreators[i].GetComponent<DamageCreator>();
            script.ConfigureNewDamage();
            Damage saveAttackDamage = new Damage();
            saveAttackDamage.numberOfDice = script.numberOfDice;
            saveAttackDamage.sidesOnDice = script.sidesOnDice;
            saveAttackDamage.bonusDamage = script.bonusDamage;
            saveAttackDamage.damageType = script.damageType;
            attackDamages.Add(saveAttackDamage);
        }


    }

    public void DestroyAttackCreator()
    {
        Destroy(gameObject);
        // Destroy only takes effect at the end of the frame, so listeners still receive a live
        // object to match and remove.
        GameEventManager.OnAttackCreatorRemoved(gameObject);
    }
    public void AddDamageCreator()
    {
        // Rows are parented under this attack, so they sit inside its panel and are destroyed with
        // it.
        GameObject damageCreator = Instantiate(damageCreatorPrefab, transform);
        damageCreators.Add(damageCreator); 
    }

    /// <summary>
    /// Every attack creator receives every damage-row removal. Remove simply does nothing when the
    /// row belongs to another attack.
    /// </summary>
    void RemoveDamageCreator(GameObject damageCreator)
    {
        damageCreators.Remove(damageCreator);
    }

    void OnDestroy()
    {
        GameEventManager.OnDamageCreatorRemoved -= RemoveDamageCreator;
    }
}
