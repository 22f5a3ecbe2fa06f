/*
 * ScriptableObject holding a creature's template statistics and attack list, which units read for
 * rolls, the stat sheet and the buff panel. Each field is public and is also wrapped by a getter
 * and a setter that touch it directly, so a value can be read or written either way. The sprite is
 * NonSerialized, so it is left out of serialization, while spritePath is a serialized string kept
 * alongside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreateAssetMenu adds an entry for creating Token assets to the editor's Create menu.
/// </summary>
[Serializable]
[CreateAssetMenu]
public class Token : ScriptableObject
{
    [NonSerialized]
    public Sprite tokenSprite;
    [SerializeField]
    public string spritePath;
    [SerializeField]
    public string tokenName;
    [SerializeField]
    public int exp;
    [SerializeField]
    public string aligment;
    [SerializeField]
    public string size;
    [SerializeField]
    public string type;
    [SerializeField]
    public int init;
    [SerializeField]
    public int perception;
    /// <summary>
    /// maxHp seeds Unit.hp when a unit starts.
    /// </summary>
    [SerializeField]
    public int maxHp;
    /// <summary>
    /// The three armour class values are stored separately, and the stat sheet adds the unit's
    /// bonusAC to each.
    /// </summary>
    [SerializeField]
    public int ac;
    [SerializeField]
    public int touchAc;
    [SerializeField]
    public int flatFootedAc;

    /// <summary>
    /// These are base saves; RollManager adds the unit's matching bonus before rolling.
    /// </summary>
    [SerializeField]
    public int fort;
    [SerializeField]
    public int reflex;
    [SerializeField]
    public int will;
    [SerializeField]
    public int str;
    [SerializeField]
    public int dex;
    [SerializeField]
    public int con;
    [SerializeField]
    public int intel;
    [SerializeField]
    public int wis;
    [SerializeField]
    public int cha;
    [SerializeField]
    public int bab;
    [SerializeField]
    public int cmd;
    [SerializeField]
    public int cmb;
    /// <summary>
    /// Order matters here, because RollManager picks an entry by the pressed button's parent
    /// sibling index minus one.
    /// </summary>
    [SerializeField]
    public List<Attack> tokenAttacks = new();

    /// <summary>
    /// The getters return the fields as they are, and GetTokenAttacks hands out the list reference
    /// itself, so changes through it alter this token.
    /// </summary>
    public Sprite GetTokenSprite() { return tokenSprite; }
    public string GetTokenName() { return tokenName; }
    public int GetExp() { return exp; }
    public string GetAligment() { return aligment; }
    public string GetSize() { return size; }
    public string GetCreatureType() { return type; }
    public int GetInit() { return init; }
    public int GetPerception() { return perception; }
    public int GetMaxHP() { return maxHp; }
    public int GetAc() { return ac; }
    public int GetTouchAc() { return touchAc; }
    public int GetFlatFootedAc() { return flatFootedAc; }
    public int GetFort() { return fort; }
    public int GetReflex() { return reflex; }
    public int GetWill() { return will; }
    public int GetStr() { return str; }
    public int GetDex() { return dex; }
    public int GetCon() { return con; }
    public int GetIntel() { return intel; }
    public int GetWis() { return wis; }
    public int GetCha() { return cha; }
    public int GetBab() { return bab; }
    public int GetCmd() { return cmd; }
    public int GetCmb() { return cmb; }
    public List<Attack> GetTokenAttacks() { return tokenAttacks; }

    /// <summary>
    /// The setters write straight to the fields with no checks.
    /// </summary>
    public void SetSprite(Sprite tokenSprite) { this.tokenSprite = tokenSprite; }
    public void SetTokenName(string tokenName)  { this.tokenName = tokenName; }
    public void SetExp(int exp) { this.exp = exp; }
    public void SetAligment(string aligment) { this.aligment = aligment; }
    public void SetSize(string size) { this.size = size; }
    public void SetCreatureType(string type) { this.type = type; }
    public void SetInit(int init) { this.init = init; }
    public void SetPerception(int perception) { this.perception = perception; }
    public void SetAc(int ac) { this.ac = ac; }
    public void SetTouchAc(int touchAc) { this.touchAc = touchAc; }
    public void SetFlatFootedAc(int flatFootedAc) { this.flatFootedAc = flatFootedAc; }
    public void SetMaxHp(int maxHp) { this.maxHp = maxHp; }
    public void SetFort(int fort) { this.fort = fort; }
    public void SetReflex(int reflex) { this.reflex = reflex; }
    public void SetWill(int will) { this.will = will; }
    public void SetStr(int str) { this.str = str; }
    public void SetDex(int dex) { this.dex = dex; }
    public void SetCon(int con) { this.con = con; }
    public void SetIntel(int intel) { this.intel = intel; }
    public void SetWis(int wis) { this.wis = wis; }
    public void SetCha(int cha) { this.cha = cha; }
    public void SetBab(int bab) { this.bab = bab; }
    public void SetCmd(int cmd) { this.cmd = cmd; }
    public void SetCmb(int cmb) { this.cmb = cmb; }
    /// <summary>
    /// AddAttack replaces the whole attack list with the list passed in, keeping that reference,
    /// rather than appending to it.
    /// </summary>
    public void AddAttack(List<Attack> tokenAttacks) { this.tokenAttacks = tokenAttacks; }
}
