/*
 * Owns the token library and the list of placed units, and reacts to GameEventManager events. It
 * creates a unit from a clicked thumbnail, tracks and announces the selected unit, and opens the
 * buff panel on a double click. It saves new or changed tokens through GameSave and deletes the
 * selected unit on Backspace. existingUnits is the list RollManager reads for group initiative,
 * and removing units on OnUnitDestroyed keeps it in step. The library loaded from GameSave in
 * Start replaces the inspector list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UnitController : MonoBehaviour
{
    [SerializeField]
    List<Token> tokenLibrary = new List<Token>();
    /// <summary>
    /// Holds every placed unit; the numbering in CreateNewUnit keeps the names in this list unique.
    /// </summary>
    List<GameObject> existingUnits = new List<GameObject>();

    [SerializeField]
    GameObject unitPrefab;
    [SerializeField]
    GameObject tokenThumbnailPrefab;
    [SerializeField]
    GameSave gameSave;
    [SerializeField]
    MapController mapController;
    [SerializeField]
    float initialOpacity;
    [SerializeField]
    GameObject tempUnitModifier;
    GameObject selectedUnit;

    private void Awake()
    {
        GameEventManager.OnUnitClicked += NewUnitSelected;
        GameEventManager.OnUnitDoubleClicked += OpenBuffPanel;
        GameEventManager.OnTokenThumbnailClicked += CreateNewUnit;
        GameEventManager.OnTokenCreated += AddTokenToLibrary;
        GameEventManager.OnTokenLibraryEnabled += SendTokenLibrary;
        GameEventManager.OnUnitDestroyed += RemoveUnit;
        GameEventManager.OnTokenModified += SaveModifiedToken;
    }

    private void SaveModifiedToken(Token token)
    {
        gameSave.ModifyToken(token);
    }

    private void OpenBuffPanel(GameObject unit)
    {
        // This uses the stored selection, not the event argument. Unit raises OnUnitClicked before
        // the double-click event, so selectedUnit already holds the double-clicked unit.
        tempUnitModifier.GetComponent<UnitBuff>().unit = selectedUnit;
        tempUnitModifier.SetActive(true);
    }

    private void Start()
    {
        // Replaces whatever list was set in the inspector with the saved one.
        tokenLibrary = gameSave.GetTokenList();
    }

    private void Update()
    {
        // Checked every frame. Backspace deletes the selected unit only while no UI element holds
        // focus, so typing in an input field removes nothing.
        DestroySelectedUnit();
    }

    private void SendTokenLibrary()
    {
        // An empty library raises no thumbnail event.
        if (tokenLibrary.Count > 0)
        {
            GameEventManager.OnTokenThumbnailsCreation(tokenLibrary, tokenThumbnailPrefab);
        }
    }

    public List<GameObject> GetAllUnits()
    {
        return existingUnits;
    }

    public GameObject GetSelectedUnit()
    {
        return selectedUnit;
    }

    public void CreateNewUnit(Token token)
    {
        // Converting to Vector2 drops the camera's z, so the unit is placed at the mouse position
        // with z 0.
        Vector2 worldMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        GameObject newUnit = Instantiate(unitPrefab, worldMousePos, Quaternion.identity);
        newUnit.GetComponent<Unit>().SetTokenScriptable(token);
        // initialOpacity sets only the alpha, leaving the sprite's tint white.
        newUnit.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, initialOpacity);

        int sumOfSameTokensPresent = 1;
        // Large tokens are drawn at twice the scale; other sizes keep the prefab's scale.
        if (newUnit.GetComponent<Unit>().token.size == "Large")
        {
            newUnit.transform.localScale = new Vector2(2, 2);
        }

        // Counts up until the name is not in use. The first unit keeps the plain name; the third
        // becomes "Goblin 3", and a number freed by a removed unit is given again.
        while (existingUnits.Exists(unit => unit.name == (sumOfSameTokensPresent > 1 ? token.name + " " + sumOfSameTokensPresent : token.name)))
        {
            sumOfSameTokensPresent++;
        }

        if (sumOfSameTokensPresent > 1)
        {
            newUnit.name = token.name + " " + sumOfSameTokensPresent.ToString();
        }
        else
        {
            newUnit.name = token.name;
        }

        // The unit is added after naming, so its name counts as taken for the next unit made from
        // the same token.
        existingUnits.Add(newUnit);
    }

    private void AddTokenToLibrary(Token token)
    {
        tokenLibrary.Add(token);
        SendTokenLibrary();
        // The library is updated and the thumbnails re-sent before the token is saved.
        gameSave.SaveNewToken(token);
    }

    private void NewUnitSelected(GameObject unit)
    {
        selectedUnit = unit;
        // The unit's parent must carry a MapBehavior, whose id chooses the map to activate.
        var mapId = unit.transform.parent.GetComponent<MapBehavior>().id.ToString();
        mapController.ActivateCalledMap(mapId);
        DeclareSelectedUnit();
    }

    private void DeclareSelectedUnit()
    {
        GameEventManager.OnUnitSelected(selectedUnit);
    }

    private void DestroySelectedUnit()
    {
        if (selectedUnit != null && EventSystem.current.currentSelectedGameObject == null && Input.GetKeyDown(KeyCode.Backspace))
        {
            // Listeners hear of the removal before the object is destroyed. RemoveUnit runs
            // through the event and again on the next line, and the second List.Remove finds
            // nothing and leaves the list unchanged.
            GameEventManager.OnUnitDestroyed(selectedUnit);
            RemoveUnit(selectedUnit);
            Destroy(selectedUnit);
            // The selection is cleared, and the views are told with a null unit.
            selectedUnit = null;
            DeclareSelectedUnit();
        }
    }

    private void RemoveUnit(GameObject destroyedUnit)
    {
        existingUnits.Remove(destroyedUnit);
    }

    private void OnDestroy()
    {
        // Matches each subscription made in Awake, so no handler outlives this object.
        GameEventManager.OnUnitClicked -= NewUnitSelected;
        GameEventManager.OnTokenThumbnailClicked -= CreateNewUnit;
        GameEventManager.OnTokenCreated -= AddTokenToLibrary;
        GameEventManager.OnTokenLibraryEnabled -= SendTokenLibrary;
        GameEventManager.OnUnitDestroyed -= RemoveUnit;
        GameEventManager.OnUnitDoubleClicked -= OpenBuffPanel;
        GameEventManager.OnTokenModified -= SaveModifiedToken;
    }
}
