/*
 * Holds one character's sheet as plain serialized fields: descriptive text, hit points, class and
 * attack lists, six ability scores with enhancement and temporary bonuses, armor class bonuses and
 * saving throw bonuses. GameSave stores it as JSON in the Players folder and reads it back into a
 * fresh instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class CharacterData : ScriptableObject
{

    public string spriteName;
    /// <summary>
    /// GameSave names the save file after this value, so two characters with the same name write to
    /// the same file.
    /// </summary>
    public string characterName;
    public string aligment;
    public string race;
    public string gender;
    public string size;
    public string age;
    public string diety;
    public int hp;
    public int maxHp;
    public int initMiscBonus;

    [SerializeField]public List<CharacterClass> characterClasses = new List<CharacterClass>();
    public List<Attack> characterAttacks = new List<Attack>();

    public int str;
    public int dex;
    public int con;
    public int intel;
    public int wis;
    public int cha;

    public int strEnhBonus;
    public int dexEnhBonus;
    public int conEnhBonus;
    public int intelEnhBonus;
    public int wisEnhBonus;
    public int chaEnhBonus;

    public int strTempBonus;
    public int dexTempBonus;
    public int conTempBonus;
    public int intelTempBonus;
    public int wisTempBonus;
    public int chaTempBonus;

    public int armorBonus;
    public int shieldBonus;
    public int sizeBonus;
    public int naturalBonus;
    public int deflectBonus;
    public int dodgeBonus;

    public int fortResistBonus;
    public int reflexResistBonus;
    public int willResistBonus;
    public int fortMiscBonus;
    public int reflexMiscBonus;
    public int willMiscBonus;

    
}
