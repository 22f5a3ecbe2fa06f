/*
 * Holds one attack's rolled total, crit confirmation roll and damage results.
 */
using System.Collections.Generic;

public class AttackRoll
{
    public int attackRoll;
    public int critConfirmRoll;
    public List<DamageRoll> damageRolls = new();
    public int critMultiplier = 0;
}
