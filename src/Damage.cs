/*
 * Serializable damage entry: dice count, die sides, flat bonus and type.
 */
using System;

[Serializable]
public class Damage
{
    public int numberOfDice;
    public int sidesOnDice;
    public int bonusDamage;
    public string damageType;
}
