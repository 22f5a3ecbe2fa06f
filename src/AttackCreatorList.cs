/*
 * Keeps the attack forms of the token being edited and turns them into Attack objects.
 * GetTokenAttacks calls ConfigureNewAttack on each form in list order and copies its fields, so
 * the result reflects the forms at that moment. Forms are added through AddAttackCreator and
 * dropped when an AttackCreator raises the removal event.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AttackCreatorList : MonoBehaviour
{
    [SerializeField] GameObject attackCreatorPrefab;
    [SerializeField] List<GameObject> attackCreators = new List<GameObject>();

    void Awake()
    {
        GameEventManager.OnAttackCreatorRemoved += RemoveAttackSlide;
    }



    public List<Attack> GetTokenAttacks()
    {
        List<Attack> tokenAttacks = new List<Attack>();
        for(int i = 0; i < attackCreators.Count; i++)
        {
            AttackCreator script = attackCreators[i].GetComponent<AttackCreator>();
            script.ConfigureNewAttack();
            Attack saveAttack = new Attack();
            saveAttack.attackName = script.attackName;
            // The lists are assigned, not copied. Because ConfigureNewAttack builds fresh lists on
            // every call, Attack objects returned earlier keep their own lists.
            saveAttack.bonusToHit = script.bonusToHit;
            saveAttack.critRange = script.critRange;
            saveAttack.critMultiplier = script.critMultiplier;
            saveAttack.attackDamages = script.attackDamages;
            tokenAttacks.Add(saveAttack);
        }
        return tokenAttacks;
    }
    public void AddAttackCreator()
    {
        GameObject attackCreator = Instantiate(attackCreatorPrefab, transform);
        attackCreators.Add(attackCreator);
    }

    void RemoveAttackSlide(GameObject attack)
    {
        attackCreators.Remove (attack);
    }

    void OnDestroy()
    {
        GameEventManager.OnAttackCreatorRemoved -= RemoveAttackSlide;
    }
}
