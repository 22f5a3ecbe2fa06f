using System.Collections.Generic;
using TMPro;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor form for a Token: edits the assigned token when `token` is set before the panel is
/// enabled, and builds a new one when it is null.
/// </summary>
public class TokenCreator : MonoBehaviour
{
    public Token token;
    [SerializeField] private GameObject sprite;
    [SerializeField] private TMP_InputField nameField;
    [SerializeField] private TMP_InputField expField;
    [SerializeField] private TMP_Dropdown aligmentField;
    [SerializeField] private TMP_Dropdown sizeField;
    [SerializeField] private TMP_InputField typeFields;
    [SerializeField] private TMP_InputField initField;
    [SerializeField] private TMP_InputField perceptionField;
    [SerializeField] private TMP_InputField maxHpField;
    [SerializeField] private TMP_InputField acField;
    [SerializeField] private TMP_InputField touchAcField;
    [SerializeField] private TMP_InputField flatFootedAcField;
    [SerializeField] private TMP_InputField fortField;
    [SerializeField] private TMP_InputField reflexField;
    [SerializeField] private TMP_InputField willField;
    [SerializeField] private TMP_InputField strField;
    [SerializeField] private TMP_InputField dexField;
    [SerializeField] private TMP_InputField conField;
    [SerializeField] private TMP_InputField intelField;
    [SerializeField] private TMP_InputField wisField;
    [SerializeField] private TMP_InputField chaField;
    [SerializeField] private TMP_InputField babField;
    [SerializeField] private TMP_InputField cmdField;
    [SerializeField] private TMP_InputField cmbField;
    [SerializeField] private GameObject attackCreatorList;
    [SerializeField] private Sprite defaultSprite;

    private void OnEnable()
    {
        // The dropdowns select the option whose text is the token's alignment and size.
        if (token != null)
        {
            sprite.GetComponent<Image>().sprite = token.tokenSprite;
            nameField.text = token.name;
            expField.text = token.exp.ToString();
            aligmentField.value = aligmentField.options.FindIndex(option => option.text == token.aligment);
            sizeField.value = sizeField.options.FindIndex(option => option.text == token.size);
            typeFields.text = token.type;
            initField.text = token.init.ToString();
            perceptionField.text = token.perception.ToString();
            maxHpField.text = token.maxHp.ToString();
            acField.text = token.ac.ToString();
            touchAcField.text = token.touchAc.ToString();
            flatFootedAcField.text = token.flatFootedAc.ToString();
            fortField.text = token.fort.ToString();
            reflexField.text = token.reflex.ToString();
            willField.text = token.will.ToString();
            strField.text = token.str.ToString();
            dexField.text = token.dex.ToString();
            conField.text = token.con.ToString();
            intelField.text = token.intel.ToString();
            wisField.text = token.wis.ToString();
            chaField.text = token.cha.ToString();
            babField.text = token.bab.ToString();
            cmdField.text = token.cmd.ToString();
            cmbField.text = token.cmb.ToString();
        }
        else
        {
            sprite.GetComponent<Image>().sprite = defaultSprite;
            nameField.text = null;
            expField.text = null;
            typeFields.text = null;
            initField.text = null;
            perceptionField.text = null;
            maxHpField.text = null;
            acField.text = null;
            touchAcField.text = null;
            flatFootedAcField.text = null;
            fortField.text = null;
            reflexField.text = null;
            willField.text = null;
            strField.text = null;
            dexField.text = null;
            conField.text = null;
            intelField.text = null;
            wisField.text = null;
            chaField.text = null;
            babField.text = null;
            cmdField.text = null;
            cmbField.text = null;
        }
    }

    /// <summary>
    /// Disabling the panel runs OnDisable, which clears `token`, so the next opening starts a new
    /// token unless a caller assigns one first.
    /// </summary>
    public void SaveAction()
    {
        if (token != null)
        {
            ModifyToken();
        }
        else
        {
            CreateNewToken();
        }
        gameObject.SetActive(false);

    }

    /// <summary>
    /// The name field is ignored on edit: the token keeps its name, so the save file it maps to
    /// stays the same.
    /// </summary>
    private void ModifyToken()
    {
        SetTokenStats(token.name, token);
        GameEventManager.OnTokenModified(token);
    }

    /// <summary>
    /// Attacks from the attack list are added only when a token is created; editing leaves the
    /// token's attacks as they are.
    /// </summary>
    private void CreateNewToken()
    {
        string tokenName = nameField.text;
        Token newToken = ScriptableObject.CreateInstance<Token>();
        newToken.name = tokenName;
        SetTokenStats(tokenName,newToken);
        List<Attack> attacks = attackCreatorList.GetComponent<AttackCreatorList>().GetTokenAttacks();
        newToken.AddAttack(attacks);
        GameEventManager.OnTokenCreated(newToken);
    }

    /// <summary>
    /// Every numeric field must hold an integer. An empty or non-numeric field makes int.Parse
    /// throw, leaving earlier fields already written and the panel still open.
    /// </summary>
    private void SetTokenStats(string tokenName, Token token)
    {

        token.tokenSprite = sprite.GetComponent<Image>().sprite;
        // GameSave.GetTokenList reloads the sprite by matching this path against
        // Assets/Resources/, so only sprites under that folder come back after loading. The path
        // comes from the editor's AssetDatabase, so only a run in the editor records it.
#if UNITY_EDITOR
        token.spritePath = AssetDatabase.GetAssetPath(token.tokenSprite);
#endif
        token.tokenName = tokenName;
        token.exp =  int.Parse(expField.text);
        token.aligment = aligmentField.options[aligmentField.value].text;
        token.size = sizeField.options[sizeField.value].text;
        token.type =  typeFields.text;
        token.init = int.Parse(initField.text);
        token.perception = int.Parse(perceptionField.text);
        token.maxHp = int.Parse(maxHpField.text);
        token.ac = int.Parse(acField.text);
        token.touchAc = int.Parse(touchAcField.text);
        token.flatFootedAc = int.Parse(flatFootedAcField.text);
        token.fort = int.Parse(fortField.text);
        token.reflex = int.Parse(reflexField.text);
        token.will = int.Parse(willField.text);
        token.str = int.Parse(strField.text);
        token.dex = int.Parse(dexField.text);
        token.con = int.Parse(conField.text);
        token.intel = int.Parse(intelField.text);
        token.wis = int.Parse(wisField.text);
        token.cha = int.Parse(chaField.text);
        token.bab = int.Parse(babField.text);
        token.cmd = int.Parse(cmdField.text);
        token.cmb = int.Parse(cmbField.text);
    }

    /// <summary>
    /// Dropping the reference here makes each opening default to creating a new token.
    /// </summary>
    private void OnDisable()
    {
        token = null;
    }

}
