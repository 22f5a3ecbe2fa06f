/*
 * Serializable plain data for one character class: its level, base attack and save bonuses, skill
 * points and hit dice.
 */
using UnityEngine;

[System.Serializable]
public class CharacterClass{

    public string className;
    public string archetype;
    public int level;
    public int BAB;
    public int fortBaseBonus;
    public int reflexBaseBonus;
    public int willBaseBonus;
    public int skillPoints;
    /// <summary>
    /// Held as text; nothing in this class parses it.
    /// </summary>
    public string hitDice;

}
