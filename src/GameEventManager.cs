using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// *
/// I KNOW UNITY ALREADY HAS SOME EVENT SYSTEMS IN PLACE FOR UI STUFF
/// I KNOW. BUT YOU KNOW WHAT PISSED ME OFF WHEN YOU ALREADY COULD HAVE A
/// CLASS WITH ITS PROPER INSTANCE AND INSTANCE FUNCTIONS AND EVENTS TYPED STATICLY?
/// YES IM ANGRY :)
/// </summary>
public class GameEventManager : MonoBehaviour
{
    //***********  LIBRARY AND TOKEN COUNTER STUFF   *****************
    public delegate void MapThumbnailCreation(List<Sprite> sprites, GameObject mapLinkPrefab);
    /// <summary>
    /// Receivers get the caller's list itself, so changes made by one handler are seen by later
    /// handlers and the caller.
    /// </summary>
    public delegate void TokenThumbnailCreation(List<Token> tokens, GameObject tokenLinkPrefab);
    /// <summary>
    /// Static delegate fields, not events: any code can overwrite or clear the whole invocation
    /// list with "=", so subscribers should use "+=" and "-=" only.
    /// </summary>
    public static MapThumbnailCreation OnMapThumbnailCreation;
    public static TokenThumbnailCreation OnTokenThumbnailsCreation;

    public delegate void TabEnabled();
    public static TabEnabled OnTokenLibraryEnabled;


    //***********  LOGIC FOR TOKENS   *****************
    public delegate void TokenEvents(Token token);
    /// <summary>
    /// A field stays null until someone subscribes, so raise with "?.Invoke" or a plain call throws
    /// NullReferenceException.
    /// </summary>
    public static TokenEvents OnTokenThumbnailClicked;
    public static TokenEvents OnTokenThumbnailRightClicked;
    public static TokenEvents OnTokenCreated;
    public static TokenEvents OnTokenModified;

    public delegate void AttackRemoved(GameObject attackCreator);
    public static AttackRemoved OnAttackCreatorRemoved;

    public delegate void DamageRemoved(GameObject damageCreator);
    public static DamageRemoved OnDamageCreatorRemoved;

    //***********   UNIT EVENTS   *****************
    public delegate void UnitEvents(GameObject unit);
    /// <summary>
    /// Statics outlive scene loads, so a MonoBehaviour that subscribes must unsubscribe in
    /// OnDisable or OnDestroy, or the list keeps calling a destroyed object.
    /// </summary>
    public static UnitEvents OnUnitDestroyed;
    public static UnitEvents OnUnitKilled;
    public static UnitEvents OnUnitClicked;
    public static UnitEvents OnUnitDoubleClicked;
    public static UnitEvents OnUnitSelected;
    public static UnitEvents OnUnitDataChange;

    public delegate void UnitOptions();
    public static UnitOptions OnEmptyTileClicked;

    //***********   MAP LIBRARY STUFF *****************
    public delegate void MapLibraryAddition(Sprite newMapSprite);
    public static MapLibraryAddition OnMapLibraryAdded;

    public delegate void GridControl(float width, float height);
    /// <summary>
    /// Unlike the other members this one is named as a command, but it is still a plain multicast
    /// delegate with any number of handlers.
    /// </summary>
    public static GridControl BuildMapGrid;

    public delegate void MapControl(int id, Sprite sprite);
    public static MapControl MapCalled;

    public delegate void MapSelected(GameObject map);
    public static MapSelected OnMapSelected;

    //*****************  CHARACTER STATS ********
    public delegate void CharacterEvents(CharacterStats characterStats);
    public static CharacterEvents OnCharacterLoaded;
    public static CharacterEvents OnGeneralInfoChanged;
    public static CharacterEvents OnHpChanged;
    public static CharacterEvents OnAbilityScoreChanged;
    public static CharacterEvents OnDefensiveStatsChanged;
    public static CharacterEvents OnSavingThrowsChanged;

    //*****************  PLAYER STUFF ********
    public delegate void SpawningEvents();
    public static SpawningEvents OnPlayerUnitSpawned;

    //*********** DICE ROLLS *******************
    public delegate void InitRolled(InitRoll roll);
    public static InitRolled OnInitRolled;

    public delegate void CombatRolled(CombatRoll combatRoll);
    public static CombatRolled OnCombatRolled;

    public delegate void SkillRolled(SkillRoll skillRoll);
    public static SkillRolled OnSkillRolled;
}
