/*
 * Holds one character's stats as public fields, loads them at Start from a GameSave record keyed
 * by characterName, and derives ability modifiers, armor classes, CMD, initiative, saves and class
 * totals. After loading it hands itself to every OnCharacterLoaded listener, which then reads its
 * fields directly. Edits return through GameEventManager's change delegates. Each handler acts
 * only for its own instance, copies one group of fields into the CharacterData record, reruns the
 * dependent calculations and writes the whole record back. It also places a unit at the mouse
 * whenever OnPlayerUnitSpawned is raised.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterStats : MonoBehaviour
{
    [SerializeField] private GameSave gameSave;
    [SerializeField] private GameObject playerUnitPrefab;
    public Sprite sprite;
    public string spriteName;

    //General Info
    [SerializeField] public string characterName;
    public string aligment;
    public string race;
    public string gender;
    public string size;
    public string age;
    public string diety;

    /// <summary>
    /// Taken as-is from characterData; DetermineClassStats needs it non-null, and the sheet shows
    /// only its first entry.
    /// </summary>
    public List<CharacterClass> characterClasses;
    //Hitpoints
    public int hp;
    public int maxHp;

    //Initiative
    public int initMiscBonus;

    //Ability Scores
    public int str;
    public int dex;
    public int con;
    public int intel;
    public int wis;
    public int cha;
    public int strEnh;
    public int dexEnh;
    public int conEnh;
    public int intelEnh;
    public int wisEnh;
    public int chaEnh;
    public int strTemp;
    public int dexTemp;
    public int conTemp;
    public int intelTemp;
    public int wisTemp;
    public int chaTemp;

    //Defensive stats
    public int armorBonus;
    public int shieldBonus;
    public int acSizeBonus;
    public int naturalArmorBonus;
    public int deflectBonus;
    public int dodgeBonus;

    //Saving throws
    public int fortResistBonus;
    public int reflexResistBonus;
    public int willResistBonus;
    public int fortMiscBonus;
    public int reflexMiscBonus;
    public int willMiscBonus;

    //Not from File
    public int BAB;
    /// <summary>
    /// Together with BAB above, these class totals are only ever added to, starting from 0, by
    /// DetermineClassStats, which GetPlayerData calls once.
    /// </summary>
    public int level;
    public int fortBase;
    public int reflexBase;
    public int willBase;
    public int skillPoints;
    public int init;

    public int strMod;
    public int dexMod;
    public int conMod;
    public int intelMod;
    public int wisMod;
    public int chaMod;

    public int ac;
    public int touchAc;
    public int flatFootedAc;
    public int CMD;

    public int fortBonus;
    public int reflexBonus;
    public int willBonus;

    public List<Attack> characterAttacks;

    /// <summary>
    /// The loaded save record; handlers copy edited fields into it and save it whole, so fields
    /// that were not edited go back unchanged.
    /// </summary>
    private CharacterData characterData;
    /// <summary>
    /// Last unit spawned by this instance; it is destroyed before a new one is created, so each
    /// CharacterStats keeps at most one unit in the scene.
    /// </summary>
    private GameObject playerUnit;

    /// <summary>
    /// Every instance subscribes to the same static delegates, which is why each Save handler
    /// checks that the argument is this instance.
    /// </summary>
    private void Awake()
    {
        GameEventManager.OnGeneralInfoChanged += SaveGeneralInfo;
        GameEventManager.OnHpChanged += SaveHp;
        GameEventManager.OnAbilityScoreChanged += SaveAbilityScore;
        GameEventManager.OnDefensiveStatsChanged += SaveDefensiveStats;
        GameEventManager.OnSavingThrowsChanged += SaveSavingThrows;
        GameEventManager.OnPlayerUnitSpawned += SpawnPlayerUnit;
    }

    private void Start()
    {
        // Loading must finish before OnCharacterLoaded is raised, because listeners read the
        // fields straight away.
        LoadPlayerData();
        GameEventManager.OnCharacterLoaded(this);
    }

    /// <summary>
    /// Unlike the Save handlers there is no instance check, so every loaded CharacterStats spawns
    /// its own unit on each OnPlayerUnitSpawned.
    /// </summary>
    private void SpawnPlayerUnit()
    {
        if (playerUnit != null)
        {
            Destroy(playerUnit);
        }

        // The result is cut to a Vector2, dropping z, so the unit sits at z = 0 under the cursor;
        // Camera.main needs a camera tagged MainCamera.
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        GameObject player = Instantiate(playerUnitPrefab, mousePosition, Quaternion.identity);
        // PlayerUnit loads its sprite from spriteName in its own Start, which runs after
        // Instantiate returns, so setting the name here is in time.
        player.GetComponent<PlayerUnit>().spriteName = spriteName;
        player.name = characterName;
        playerUnit = player;
    }

    private void LoadPlayerData()
    {
        // characterName must hold a value before Start, as it is the key for this load.
        characterData = gameSave.LoadCharacterData(characterName);
        GetPlayerData();
    }

    private void GetPlayerData()
    {
        //General info
        spriteName = characterData.spriteName;
        // Same Resources path PlayerUnit uses; Resources.Load returns null when no sprite matches,
        // leaving sprite null.
        sprite = Resources.Load<Sprite>("Token Sprite/" + spriteName);
        aligment = characterData.aligment;
        size = characterData.size;
        race = characterData.race;
        gender = characterData.gender;
        age = characterData.age;
        diety = characterData.diety;

        //Classes
        characterClasses = characterData.characterClasses;
        //Hitpoints
        hp = characterData.hp;
        maxHp = characterData.maxHp;

        //Initiative
        initMiscBonus = characterData.initMiscBonus;

        //Ability scores
        str = characterData.str;
        dex = characterData.dex;
        con = characterData.con;
        intel = characterData.intel;
        wis = characterData.wis;
        cha = characterData.cha;
        // Names differ between the record and this class (strEnhBonus there, strEnh here);
        // SaveAbilityScore maps them back the same way.
        strEnh = characterData.strEnhBonus;
        dexEnh = characterData.dexEnhBonus;
        conEnh = characterData.conEnhBonus;
        intelEnh = characterData.intelEnhBonus;
        wisEnh = characterData.wisEnhBonus;
        chaEnh = characterData.chaEnhBonus;
        strTemp = characterData.strTempBonus;
        dexTemp = characterData.dexTempBonus;
        conTemp = characterData.conTempBonus;
        intelTemp = characterData.intelTempBonus;
        wisTemp = characterData.wisTempBonus;
        chaTemp = characterData.chaTempBonus;

        //Defensive stats
        armorBonus = characterData.armorBonus;
        shieldBonus = characterData.shieldBonus;
        acSizeBonus = characterData.sizeBonus;
        naturalArmorBonus = characterData.naturalBonus;
        deflectBonus = characterData.deflectBonus;
        dodgeBonus = characterData.dodgeBonus;

        //Savings throws
        fortResistBonus = characterData.fortResistBonus;
        reflexResistBonus = characterData.reflexResistBonus;
        willResistBonus = characterData.willResistBonus;
        fortMiscBonus = characterData.fortMiscBonus;
        reflexMiscBonus = characterData.reflexMiscBonus;
        willMiscBonus = characterData.willMiscBonus;

        //Attack
        characterAttacks = characterData.characterAttacks;

        // Modifiers are worked out before class stats, for the skill points' intelligence modifier,
        // and again after them, for CMD and saves, which read BAB and the base saves.
        DetermineAbilityModifier();
        DetermineClassStats();
        // Worked case: with BAB 3, strMod 2, dexMod 1 and no deflect or dodge, the first pass
        // gives CMD 10 + 0 + 2 + 1 = 13 and this pass 16.
        DetermineAbilityModifier();
    }

    private void DetermineClassStats()
    {
        // Adds onto the current totals instead of resetting them, and counts intelMod once per
        // class: two classes with 4 and 2 skill points and intelMod 1 give 5 + 3 = 8.
        foreach(var characterClass in characterClasses)
        {
            BAB += characterClass.BAB;
            level += characterClass.level;
            fortBase += characterClass.fortBaseBonus;
            reflexBase += characterClass.reflexBaseBonus;
            willBase += characterClass.willBaseBonus;
            skillPoints += characterClass.skillPoints + intelMod;
        }
    }

    /// <summary>
    /// Rounds down: a total of 15 gives 2, and 9 gives -1.
    /// </summary>
    private void DetermineAbilityModifier()
    {
        // Dividing by 2f and flooring rounds toward negative infinity; integer division would
        // truncate, so a total of 9 would give 0 instead of -1.
        strMod = Mathf.FloorToInt((str + strEnh + strTemp - 10) / 2f);
        dexMod = Mathf.FloorToInt((dex + dexEnh + dexTemp - 10) / 2f);
        conMod = Mathf.FloorToInt((con + conEnh + conTemp - 10) / 2f);
        intelMod = Mathf.FloorToInt((intel + intelEnh + intelTemp - 10) / 2f);
        wisMod = Mathf.FloorToInt((wis + wisEnh + wisTemp - 10) / 2f);
        chaMod = Mathf.FloorToInt((cha + chaEnh + chaTemp - 10) / 2f);

        // These three read the modifiers, so any change to ability scores reaches AC, CMD,
        // initiative and saves through this call.
        DetermineAC();
        DetermineInit();
        DetermineSavingThrows();
    }

    private void DetermineAC()
    {
        // Touch AC leaves out armor, shield and natural armor; flat-footed AC leaves out dexMod
        // and dodge. With armor 4, shield 1, dexMod 2 and the rest 0: ac 17, touch 12, flat-footed
        // 15.
        ac = 10 + armorBonus + shieldBonus + dexMod + acSizeBonus +
            naturalArmorBonus + deflectBonus + dodgeBonus;
        touchAc = 10 + dexMod + acSizeBonus + deflectBonus + dodgeBonus;
        flatFootedAc = 10 + armorBonus + shieldBonus  + acSizeBonus
            + naturalArmorBonus + deflectBonus;
        CMD = 10 + BAB + strMod + dexMod + deflectBonus + dodgeBonus;
    }

    private void DetermineSavingThrows()
    {
        fortBonus = fortBase + conMod + fortResistBonus + fortMiscBonus;
        reflexBonus = reflexBase + dexMod + reflexResistBonus + reflexMiscBonus;
        willBonus = willBase + wisMod + willResistBonus + willMiscBonus;
    }

    private void DetermineInit()
    {
        init = dexMod + initMiscBonus;
    }

    private void SaveGeneralInfo(CharacterStats characterStats)
    {
        // Recomputes init before saving because initMiscBonus is one of the values the sheet just
        // wrote.
        if (characterStats == this)
        {
            DetermineInit();

            characterData.aligment = aligment;
            characterData.size = size;
            characterData.race = race;
            characterData.gender = gender;
            characterData.age = age;
            characterData.diety = diety;
            characterData.initMiscBonus = initMiscBonus;

            SavePlayerData();
        }
    }

    /// <summary>
    /// Nothing derived reads hp or maxHp, so there is no recalculation before the save.
    /// </summary>
    private void SaveHp(CharacterStats characterStats)
    {
        if (characterStats == this)
        {
            characterData.hp = hp;
            characterData.maxHp = maxHp;

            SavePlayerData();
        }
    }

    /// <summary>
    /// Base scores, enhancement and temp values are all copied to characterData.
    /// </summary>
    private void SaveAbilityScore(CharacterStats characterStats)
    {
        if (characterStats == this)
        {
            characterData.str = str;
            characterData.dex = dex;
            characterData.con = con;
            characterData.intel = intel;
            characterData.wis = wis;
            characterData.cha = cha;
            characterData.strEnhBonus = strEnh;
            characterData.dexEnhBonus = dexEnh;
            characterData.conEnhBonus = conEnh;
            characterData.intelEnhBonus = intelEnh;
            characterData.wisEnhBonus = wisEnh;
            characterData.chaEnhBonus = chaEnh;
            characterData.strTempBonus = strTemp;
            characterData.dexTempBonus = dexTemp;
            characterData.conTempBonus = conTemp;
            characterData.intelTempBonus = intelTemp;
            characterData.wisTempBonus = wisTemp;
            characterData.chaTempBonus = chaTemp;

            DetermineAbilityModifier();
            SavePlayerData();
        }
    }

    private void SaveDefensiveStats(CharacterStats characterStats)
    {
        if (characterStats == this)
        {
            characterData.armorBonus = armorBonus;
            characterData.shieldBonus = shieldBonus;
            characterData.sizeBonus = acSizeBonus;
            characterData.naturalBonus = naturalArmorBonus;
            characterData.deflectBonus = deflectBonus;
            characterData.dodgeBonus = dodgeBonus;

            // Only the AC values and CMD read these bonuses, so this single recalculation
            // suffices.
            DetermineAC();
            SavePlayerData();
        }
    }

    private void SaveSavingThrows(CharacterStats characterStats)
    {
        if (characterStats == this)
        {
            characterData.fortResistBonus = fortResistBonus;
            characterData.reflexResistBonus = reflexResistBonus;
            characterData.willResistBonus = willResistBonus;
            characterData.fortMiscBonus = fortMiscBonus;
            characterData.reflexMiscBonus = reflexMiscBonus;
            characterData.willMiscBonus = willMiscBonus;

            DetermineSavingThrows();
            SavePlayerData();
        }
    }

    private void SavePlayerData()
    {
        gameSave.SaveCharacterData(characterData);
    }

    /// <summary>
    /// Unsubscribes all six handlers added in Awake, so the static delegates stop calling this
    /// destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        GameEventManager.OnGeneralInfoChanged -= SaveGeneralInfo;
        GameEventManager.OnHpChanged -= SaveHp;
        GameEventManager.OnAbilityScoreChanged -= SaveAbilityScore;
        GameEventManager.OnDefensiveStatsChanged -= SaveDefensiveStats;
        GameEventManager.OnSavingThrowsChanged -= SaveSavingThrows;
        GameEventManager.OnPlayerUnitSpawned -= SpawnPlayerUnit;
    }
}
