/*
 * Binds one loaded CharacterStats object to the sheet's UI. When CharacterStats announces itself
 * through GameEventManager.OnCharacterLoaded, the sheet keeps the reference, copies every editable
 * value into the input fields once, and then rewrites the derived read-only labels every frame.
 * Edits travel the other way through the public *Changed methods. Each parses input-field text
 * back into that same CharacterStats object and raises the matching GameEventManager delegate.
 * CharacterStats answers by recomputing the affected derived values and saving, and the next
 * Update shows the new figures. The *Changed methods dereference characterStats, so a character
 * must have been loaded before any of them is called.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSheet : MonoBehaviour
{
    //General Info
    [SerializeField] private Image sprite;
    /// <summary>
    /// Input fields are written once per load by FillInputField; the *Changed methods pass the
    /// numeric ones to int.Parse, so an empty box or any non-integer text makes that method throw
    /// FormatException.
    /// </summary>
    [SerializeField] private TMP_InputField nameField = null;
    [SerializeField] private TMP_InputField aligmentField = null;
    [SerializeField] private TMP_InputField raceField = null;
    [SerializeField] private TMP_InputField sizeField = null;
    [SerializeField] private TMP_InputField genderField = null;
    [SerializeField] private TMP_InputField ageField = null;
    [SerializeField] private TMP_InputField dietyField = null;

    //Classes
    [SerializeField] private TMP_InputField firstClassNameField = null;
    [SerializeField] private TMP_InputField firstClassArchetypeField = null;
    [SerializeField] private TMP_InputField firstClassLevelField = null;
    [SerializeField] private TMP_InputField firstClassBABField = null;
    [SerializeField] private TMP_InputField firstClassFortField = null;
    [SerializeField] private TMP_InputField firstClassReflexField = null;
    [SerializeField] private TMP_InputField firstClassWillField = null;

    [SerializeField] private TMP_InputField firstClassSkillsField = null;
    [SerializeField] private TMP_InputField firstClassHDField = null;

    //Hitpoints
    [SerializeField] private TMP_InputField hpField = null;
    [SerializeField] private TMP_InputField maxHpField = null;
    /// <summary>
    /// Despite sitting with the hit points, this field is read back by GeneralInfoChanged, not by
    /// hpChanged.
    /// </summary>
    [SerializeField] private TMP_InputField initMiscBonusFields = null;

    //Ability Scores
    [SerializeField] private TMP_InputField strField = null;
    [SerializeField] private TMP_InputField dexField = null;
    [SerializeField] private TMP_InputField conField = null;
    [SerializeField] private TMP_InputField intelField = null;
    [SerializeField] private TMP_InputField wisField = null;
    [SerializeField] private TMP_InputField chaField = null;
    [SerializeField] private TMP_InputField strEnhField = null;
    [SerializeField] private TMP_InputField dexEnhField = null;
    [SerializeField] private TMP_InputField conEnhField = null;
    [SerializeField] private TMP_InputField intelEnhField = null;
    [SerializeField] private TMP_InputField wisEnhField = null;
    [SerializeField] private TMP_InputField chaEnhField = null;
    [SerializeField] private TMP_InputField strTempField = null;
    [SerializeField] private TMP_InputField dexTempField = null;
    [SerializeField] private TMP_InputField conTempField = null;
    [SerializeField] private TMP_InputField intelTempField = null;
    [SerializeField] private TMP_InputField wisTempField = null;
    [SerializeField] private TMP_InputField chaTempField = null;

    //Defensive Stats
    [SerializeField] private TMP_InputField armorBonusField = null;
    [SerializeField] private TMP_InputField shieldBonusField = null;
    [SerializeField] private TMP_InputField sizeBonusField = null;
    [SerializeField] private TMP_InputField naturalBonusField = null;
    [SerializeField] private TMP_InputField deflectBonusField = null;
    [SerializeField] private TMP_InputField dodgeBonusField = null;

    //Saving throws
    [SerializeField] private TMP_InputField fortResistBonus = null;
    [SerializeField] private TMP_InputField reflexResistBonus = null;
    [SerializeField] private TMP_InputField willResistBonus = null;
    [SerializeField] private TMP_InputField fortMiscBonus = null;
    [SerializeField] private TMP_InputField reflexMiscBonus = null;
    [SerializeField] private TMP_InputField willMiscBonus = null;

    //Field Text
    [SerializeField] private TextMeshProUGUI initScoreField = null;
    [SerializeField] private TextMeshProUGUI initAbilityBonusField = null;

    [SerializeField] private TextMeshProUGUI strModField = null;
    [SerializeField] private TextMeshProUGUI dexModField = null;
    [SerializeField] private TextMeshProUGUI conModField = null;
    [SerializeField] private TextMeshProUGUI intelModField = null;
    [SerializeField] private TextMeshProUGUI wisModField = null;
    [SerializeField] private TextMeshProUGUI chaModField = null;

    [SerializeField] private TextMeshProUGUI acDexBonusField = null;
    [SerializeField] private TextMeshProUGUI acField = null;
    [SerializeField] private TextMeshProUGUI touchAcField = null;
    [SerializeField] private TextMeshProUGUI flatFootedAcField = null;
    [SerializeField] private TextMeshProUGUI cmdField = null;

    [SerializeField] private TextMeshProUGUI fortBonus = null;
    [SerializeField] private TextMeshProUGUI reflexBonus = null;
    [SerializeField] private TextMeshProUGUI willBonus = null;
    [SerializeField] private TextMeshProUGUI fortBase = null;
    [SerializeField] private TextMeshProUGUI reflexBase = null;
    [SerializeField] private TextMeshProUGUI willBase = null;
    [SerializeField] private TextMeshProUGUI fortAbilityBonus = null;
    [SerializeField] private TextMeshProUGUI reflexAbilityBonus = null;
    [SerializeField] private TextMeshProUGUI willAbilityBonus = null;

    /// <summary>
    /// The same object each OnCharacterLoaded listener receives: the *Changed methods write
    /// straight into its fields and CharacterStats saves from those fields, so no separate copy is
    /// kept here.
    /// </summary>
    private CharacterStats characterStats;

    /// <summary>
    /// Subscribing in Awake matters: CharacterStats raises OnCharacterLoaded from its Start, and
    /// Unity runs Awake on the scene's objects before any Start, so the sheet is already listening
    /// when the character loads.
    /// </summary>
    private void Awake()
    {
        GameEventManager.OnCharacterLoaded += GetCharacterStats; 
    }

    /// <summary>
    /// Redraws derived values each frame; characterStats stays null until OnCharacterLoaded fires,
    /// and until then nothing is drawn.
    /// </summary>
    private void Update()
    {
        if (characterStats != null)
            UpdateTextField();
    }

    /// <summary>
    /// The parameter hides the field, hence this.; the field must be set before
    /// UpdateCharacterSheetView runs because both its steps read it. A later OnCharacterLoaded call
    /// replaces the reference, so the sheet shows the most recently loaded character.
    /// </summary>
    private void GetCharacterStats(CharacterStats characterStats)
    {
        this.characterStats = characterStats;

        UpdateCharacterSheetView();
    }

    private void UpdateCharacterSheetView()
    {
        // Inputs first, then labels; UpdateTextField overwrites the modifier labels that
        // FillInputField also sets, with the same values.
        FillInputField();
        UpdateTextField();
    }

    private void FillInputField()
    {
        // Runs once per load, not per frame, so whatever the user types into a field is not
        // overwritten until another character is loaded. Every value read here must already be
        // set, which CharacterStats.Start does before raising OnCharacterLoaded.
        sprite.sprite = characterStats.sprite;
        // general info
         nameField.text = characterStats.characterName;
         aligmentField.text = characterStats.aligment;
         raceField.text = characterStats.race;

         genderField.text = characterStats.gender;
         sizeField.text = characterStats.size;
         ageField.text = characterStats.age;
         dietyField.text = characterStats.diety;



        //Class BAB Fot Reflex Will
        CharacterClass firstClass = characterStats.characterClasses[0];
        // Only the first entry of characterClasses is shown, so the list must hold at least one
        // class; an empty list throws on indexing before any class field is written.
        // CharacterStats itself sums BAB, level and base saves over every class, so with several
        // classes these boxes and its totals differ.
        firstClassNameField.text = firstClass.className;
        firstClassArchetypeField.text = firstClass.archetype;
        firstClassLevelField.text = firstClass.level.ToString();
        firstClassBABField.text = firstClass.BAB.ToString();
        firstClassFortField.text = firstClass.fortBaseBonus.ToString();
        firstClassReflexField.text = firstClass.reflexBaseBonus.ToString();
        firstClassWillField.text = firstClass.willBaseBonus.ToString();

        firstClassSkillsField.text = firstClass.skillPoints.ToString();
        firstClassHDField.text = firstClass.hitDice;

        //Hitpoints
        hpField.text = characterStats.hp.ToString();
        maxHpField.text = characterStats.maxHp.ToString();

        initMiscBonusFields.text = characterStats.initMiscBonus.ToString();

        //Scores
        strField.text = characterStats.str.ToString();
        dexField.text = characterStats.dex.ToString();
        conField.text = characterStats.con.ToString();
        intelField.text = characterStats.intel.ToString();
        wisField.text = characterStats.wis.ToString();
        chaField.text = characterStats.cha.ToString();

        strEnhField.text = characterStats.strEnh.ToString();
        dexEnhField.text = characterStats.dexEnh.ToString();
        conEnhField.text = characterStats.conEnh.ToString();
        intelEnhField.text = characterStats.intelEnh.ToString();
        wisEnhField.text = characterStats.wisEnh.ToString();
        chaEnhField.text = characterStats.chaEnh.ToString();

        strTempField.text = characterStats.strTemp.ToString();
        dexTempField.text = characterStats.dexTemp.ToString();
        conTempField.text = characterStats.conTemp.ToString();
        intelTempField.text = characterStats.intelTemp.ToString();
        wisTempField.text = characterStats.wisTemp.ToString();
        chaTempField.text = characterStats.chaTemp.ToString();

        //Attribute Modifiers
        strModField.text = characterStats.strMod.ToString();
        dexModField.text = characterStats.dexMod.ToString();
        conModField.text = characterStats.conMod.ToString();
        intelModField.text = characterStats.intelMod.ToString();
        wisModField.text = characterStats.wisMod.ToString();
        chaModField.text = characterStats.chaMod.ToString();

        //Defensive Stats
        armorBonusField.text = characterStats.armorBonus.ToString();
        shieldBonusField.text = characterStats.shieldBonus.ToString();
        sizeBonusField.text = characterStats.acSizeBonus.ToString();
        naturalBonusField.text = characterStats.naturalArmorBonus.ToString();
        deflectBonusField.text = characterStats.deflectBonus.ToString();
        dodgeBonusField.text = characterStats.dodgeBonus.ToString();

        //Saving Throws
        fortResistBonus.text = characterStats.fortResistBonus.ToString();
        reflexResistBonus.text = characterStats.reflexResistBonus.ToString();
        willResistBonus.text = characterStats.willResistBonus.ToString();
        fortMiscBonus.text = characterStats.fortMiscBonus.ToString();
        reflexMiscBonus.text = characterStats.reflexMiscBonus.ToString();
        willMiscBonus.text = characterStats.willMiscBonus.ToString();
    }

    private void UpdateTextField()
    {

        // Each modifier is turned into text once and reused wherever it appears: dex for the
        // initiative, AC and reflex ability parts, con for fortitude, wis for will, matching the
        // formulas in CharacterStats. For example dex 14 with enhancement 2 and temp 0 gives (16 -
        // 10) / 2 = 3, shown in all four dex labels.
        string str = characterStats.strMod.ToString();
        string dex = characterStats.dexMod.ToString();
        string con = characterStats.conMod.ToString();
        string intel = characterStats.intelMod.ToString();
        string wis = characterStats.wisMod.ToString();
        string cha = characterStats.chaMod.ToString();

        //Initiative
        initScoreField.text = characterStats.init.ToString();
        // The initiative total is dexMod + initMiscBonus, so this label and the total differ by
        // exactly the misc bonus.
        initAbilityBonusField.text = dex;

        //AttributeModifiers
        strModField.text = str;
        dexModField.text = dex;
        conModField.text = con;
        intelModField.text = intel;
        wisModField.text = wis;
        chaModField.text = cha;

        //Characteristics
        acField.text = characterStats.ac.ToString();
        touchAcField.text = characterStats.touchAc.ToString();
        flatFootedAcField.text = characterStats.flatFootedAc.ToString();
        cmdField.text = characterStats.CMD.ToString();

        acDexBonusField.text = dex;

        //Savings Throws
        fortBase.text = characterStats.fortBase.ToString();
        reflexBase.text = characterStats.reflexBase.ToString();
        willBase.text = characterStats.willBase.ToString();

        fortAbilityBonus.text = con;
        reflexAbilityBonus.text = dex;
        willAbilityBonus.text = wis;

        // Totals come from DetermineSavingThrows: base plus ability modifier plus resist plus
        // misc, e.g. fortBase 2, conMod 1, resist 1 and misc 0 give fortitude 4.
        fortBonus.text = characterStats.fortBonus.ToString();
        reflexBonus.text = characterStats.reflexBonus.ToString();
        willBonus.text = characterStats.willBonus.ToString();   
    }

    /// <summary>
    /// Copies the general-info boxes and the initiative misc bonus into characterStats, then raises
    /// OnGeneralInfoChanged; CharacterStats.SaveGeneralInfo recomputes init from the new misc bonus
    /// and saves.
    /// </summary>
    public void GeneralInfoChanged()
    {
        characterStats.aligment = aligmentField.text;
        characterStats.race = raceField.text;
        characterStats.gender = genderField.text;
        characterStats.size = sizeField.text;
        characterStats.age = ageField.text;
        characterStats.diety = dietyField.text;
        // Parsed last, so if the text is not an integer the strings above are already on
        // characterStats but the event is not raised and nothing is saved.
        characterStats.initMiscBonus = int.Parse(initMiscBonusFields.text);

        GameEventManager.OnGeneralInfoChanged(characterStats);
    }

    public void hpChanged()
    {
        characterStats.hp = int.Parse(hpField.text);
        characterStats.maxHp = int.Parse(maxHpField.text);

        // SaveHp stores both values; no derived value reads them, though the quick view picks them
        // up on its next frame.
        GameEventManager.OnHpChanged(characterStats);
    }
    /// <summary>
    /// Each of the 18 values is parsed in turn; a FormatException partway leaves the earlier ones
    /// assigned in memory, unsaved, with the modifiers not recomputed.
    /// </summary>
    public void AbilityScoreChanged()
    {
        characterStats.str = int.Parse(strField.text);
        characterStats.dex = int.Parse(dexField.text);
        characterStats.con = int.Parse(conField.text);
        characterStats.intel = int.Parse(intelField.text);
        characterStats.wis = int.Parse(wisField.text);
        characterStats.cha = int.Parse(chaField.text);
        characterStats.strEnh = int.Parse(strEnhField.text);
        characterStats.dexEnh = int.Parse(dexEnhField.text);
        characterStats.conEnh = int.Parse(conEnhField.text);
        characterStats.intelEnh = int.Parse(intelEnhField.text);
        characterStats.wisEnh = int.Parse(wisEnhField.text);
        characterStats.chaEnh = int.Parse(chaEnhField.text);
        characterStats.strTemp = int.Parse(strTempField.text);
        characterStats.dexTemp = int.Parse(dexTempField.text);
        characterStats.conTemp = int.Parse(conTempField.text);
        characterStats.intelTemp = int.Parse(intelTempField.text);
        characterStats.wisTemp = int.Parse(wisTempField.text);
        characterStats.chaTemp = int.Parse(chaTempField.text);

        // SaveAbilityScore recomputes all six modifiers, which in turn refreshes AC, CMD,
        // initiative and saves before saving, so the labels show the new modifiers on the next
        // Update.
        GameEventManager.OnAbilityScoreChanged(characterStats);
    }

    public void DefensiveStatsChanged()
    {
        characterStats.armorBonus = int.Parse(armorBonusField.text);
        characterStats.shieldBonus = int.Parse(shieldBonusField.text);
        characterStats.acSizeBonus = int.Parse(sizeBonusField.text);
        characterStats.naturalArmorBonus = int.Parse(naturalBonusField.text);
        characterStats.dodgeBonus = int.Parse(dodgeBonusField.text);
        characterStats.deflectBonus = int.Parse(deflectBonusField.text);

        // SaveDefensiveStats recomputes only the AC values and CMD, since no other derived value
        // reads these bonuses.
        GameEventManager.OnDefensiveStatsChanged(characterStats);
    }

    public void SavingThrowsChanged()
    {
        characterStats.fortResistBonus = int.Parse(fortResistBonus.text);
        characterStats.reflexResistBonus = int.Parse(reflexResistBonus.text);
        characterStats.willResistBonus = int.Parse(willResistBonus.text);
        characterStats.fortMiscBonus = int.Parse(fortMiscBonus.text);
        characterStats.reflexMiscBonus = int.Parse(reflexMiscBonus.text);
        characterStats.willMiscBonus = int.Parse(willMiscBonus.text); 

        // SaveSavingThrows recomputes only the three save totals; a bad entry in any of these
        // boxes throws before the event, as in the other handlers.
        GameEventManager.OnSavingThrowsChanged(characterStats);
    }


    /// <summary>
    /// Removes the handler from the static delegate so it stops calling into this component once
    /// Unity has destroyed it.
    /// </summary>
    private void OnDestroy()
    {
        GameEventManager.OnCharacterLoaded -= GetCharacterStats;
    }
}
