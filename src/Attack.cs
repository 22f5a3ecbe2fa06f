/*
 * Serializable data for one attack: per-attack to-hit bonuses, crit range, crit multiplier and
 * damage entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Attack
{
    public string attackName;
    public List<int> bonusToHit = new List<int>();
    public int critRange;
    public int critMultiplier;
    public List<Damage> attackDamages = new List<Damage>();
}
