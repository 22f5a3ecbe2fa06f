/*
 * Groups a unit's sprite, weapon name and attack rolls for one event.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatRoll
{
    public Sprite unitSprite;
    public string weaponName;
    public List<AttackRoll> attackRolls = new();
}
