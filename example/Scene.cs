// The start's scene: it plays Unity's part for the scripts of src/. It builds the objects, prefabs
// and Inspector wiring that the scripts expect, and passes the user's actions to them as Unity
// would: clicks, drags, keys and typing, each ending with one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Scene
{
    static readonly string[] Alignments = { "Lawful Good", "Neutral Good", "Chaotic Good", "Lawful Neutral", "Neutral", "Chaotic Neutral", "Lawful Evil", "Neutral Evil", "Chaotic Evil" };
    static readonly string[] Sizes = { "Fine", "Diminutive", "Tiny", "Small", "Medium", "Large", "Huge", "Gargantuan", "Colossal" };

    // Builds the scene for the character that the Inspector names on CharacterStats and runs its
    // first frame.
    public Scene(string characterName)
    {
        // Entering play mode reloads the scripts, so no handler of an earlier scene stays subscribed.
        foreach (var field in typeof(GameEventManager).GetFields(BindingFlags.Static | BindingFlags.Public)) field.SetValue(null, null);
        Engine.Clear();
        Build(characterName);
        Engine.Frame();
    }

    void Build(string characterName)
    {
        Sprite tokenSprite = Resources.Load<Sprite>("Token Sprite/Blank Token");
        Root("Main Camera").AddComponent<Camera>();
        Root("EventSystem").AddComponent<EventSystem>();
        var manager = Root("Game Manager");
        var container = Root("Map Container");
        container.AddComponent<RectTransform>().sizeDelta = new Vector2(10.24f, 7.68f);
        container.AddComponent<BoxCollider2D>().size = new Vector2(10.24f, 7.68f);
        container.AddComponent<MapContainer>();
        var canvasObject = Root("Canvas");
        canvasObject.AddComponent<RectTransform>().sizeDelta = new Vector2(1024, 768);
        var canvas = canvasObject.AddComponent<Canvas>();
        canvas.scaleFactor = 2;
        var prefabs = Root("Prefabs");

        // Prefabs: kept under an inactive root, so they never run.
        var tile = Child(prefabs, "Tile");
        ((RectTransform)tile.transform).sizeDelta = new Vector2(1, 1);
        tile.AddComponent<BoxCollider2D>();
        var map = Child(prefabs, "Map");
        var grid = Child(map, "Grid");
        grid.AddComponent<GridLayoutGroup>().cellSize = new Vector2(1, 1);
        Add<GridManager>(grid, ("tilePrefab", tile));
        var background = Child(map, "Background", false);
        background.AddComponent<SpriteRenderer>();
        Add<BackgroundMap>(background);
        var mover = Child(map, "Mover");
        mover.SetActive(false);
        mover.AddComponent<BoxCollider2D>();
        Add<MapMovement>(mover, ("map", map.transform));
        Add<MapBehavior>(map, ("mapMover", mover));

        var unit = Child(prefabs, "Unit", false);
        unit.AddComponent<SpriteRenderer>();
        unit.AddComponent<BoxCollider2D>();
        Add<Unit>(unit);
        Add<UnitMovements>(unit, ("moveSpeed", 10f));
        var kill = Child(unit, "KillButton", false);
        kill.SetActive(false);
        kill.transform.localPosition = new Vector3(0.4f, 0.4f, 0);
        kill.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        Add<KillButton>(kill, ("unit", unit));
        var playerUnit = Child(prefabs, "Player Unit", false);
        playerUnit.AddComponent<SpriteRenderer>();
        Add<PlayerUnit>(playerUnit);

        var mapThumbnail = WithImage(Child(prefabs, "Map Thumbnail"));
        Add<MapThumbnail>(mapThumbnail);
        var availableMap = WithImage(Child(prefabs, "Available Map"));
        Add<AvailableMap>(availableMap);
        var tokenThumbnail = WithImage(Child(prefabs, "Token Thumbnail"));
        Add<TokenThumbnail>(tokenThumbnail);

        var damageCreator = Child(prefabs, "Damage Creator");
        Button(damageCreator, "Remove", Add<DamageCreator>(damageCreator).DestroyDamageCreator);
        var attackCreator = Child(prefabs, "Attack Creator");
        var attackCreatorScript = Add<AttackCreator>(attackCreator, ("damageCreatorPrefab", damageCreator));
        Button(attackCreator, "Add Damage", attackCreatorScript.AddDamageCreator);
        Button(attackCreator, "Remove", attackCreatorScript.DestroyAttackCreator);

        var initSlide = Child(prefabs, "Initiative Slide");
        Add<InitiativeSlide>(initSlide);
        var attackSlide = Child(prefabs, "Attack Slide");
        Add<AttackRollSlide>(attackSlide);
        var attackRow = Child(prefabs, "Attack Row");
        Add<AttackRow>(attackRow);
        var damageRow = Child(prefabs, "Damage Row");
        Add<DamageRow>(damageRow);
        var savingThrowSlide = Child(prefabs, "Saving Throw Slide");
        Add<SkillRollSlide>(savingThrowSlide);

        var playerDamage = Child(prefabs, "Player Damage");
        playerDamage.AddComponent<TMP_InputField>();
        var playerAttack = Child(prefabs, "Player Attack Slide");
        Button(playerAttack, "New Damage", Add<PlayerAttack>(playerAttack, ("playerDamagePrefab", playerDamage)).NewDamage);
        var additionalDamage = Child(playerAttack, "Additional Damage");
        Press(additionalDamage, Add<AdditionalDamage>(additionalDamage, ("damageInfoPrefab", playerDamage)).AddNewDamage);

        // The game manager's scripts, made in the order their Starts need.
        Add<GameEventManager>(manager);
        var gameSave = Add<GameSave>(manager);
        var unitController = Add<UnitController>(manager, ("unitPrefab", unit), ("tokenThumbnailPrefab", tokenThumbnail),
            ("gameSave", gameSave), ("initialOpacity", 0.5f));
        var rolls = Add<RollManager>(manager);

        var tabButtons = Child(canvasObject, "Tab Buttons");
        var tabs = Child(canvasObject, "Tabs");
        var quickView = Child(canvasObject, "Quick View");
        var selectedUnit = Child(canvasObject, "Selected Unit");
        var statSheet = Child(canvasObject, "Stat Sheet");
        var rollButtons = Child(canvasObject, "Roll Buttons");
        var rollDisplay = Child(canvasObject, "Roll Display");
        var initiative = Child(canvasObject, "Initiative");
        var tokenCreator = Child(canvasObject, "Token Creator");
        var availableMaps = Child(canvasObject, "Available Maps");
        var unitBuff = Child(canvasObject, "Unit Buff");
        tokenCreator.SetActive(false);
        availableMaps.SetActive(false);
        unitBuff.SetActive(false);

        // The side panel's pages, one a tab.
        var tabControl = Add<TabControl>(tabs);
        var tokensPage = Child(tabs, "Tokens");
        var tokenThumbnails = Child(tokensPage, "Token Thumbnails");
        var tokenFactory = Add<TokenThumbnailFactory>(tokensPage, ("spawnContainer", tokenThumbnails.transform),
            ("createNewTokenButton", Opens(tokenThumbnails, "Create Token", tokenCreator)), ("tokenCreator", tokenCreator));
        OnEdit(tokenFactory, tokenFactory.FilterTokenThumbnail, true, "searchBar");

        var mapsPage = Child(tabs, "Maps");
        var mapThumbnails = Child(mapsPage, "Map Thumbnails");
        Add<MapThumbnailFactory>(mapsPage, ("spawnContainer", mapThumbnails.transform), ("createNewMapButton", Opens(mapThumbnails, "Add Map", availableMaps)));
        var mapController = Add<MapController>(manager, ("linkPrefab", mapThumbnail), ("mapPrefab", map), ("mapContainer", container),
            ("mapLibrary", new List<Sprite> { (Sprite)Resources.LoadAll("Map Sprite", typeof(Sprite))[0] }));
        Set(unitController, ("mapController", mapController), ("tempUnitModifier", unitBuff));
        Add<AvailableMaps>(Child(availableMaps, "Map List"), ("availableMapPrefab", availableMap));
        Closes(availableMaps, "Close", availableMaps);

        var characterPage = Child(tabs, "Character");
        var sheet = Add<CharacterSheet>(characterPage);
        OnEdit(sheet, sheet.GeneralInfoChanged, false, "aligmentField", "raceField", "sizeField", "genderField", "ageField", "dietyField", "initMiscBonusFields");
        OnEdit(sheet, sheet.hpChanged, false, "hpField", "maxHpField");
        OnEdit(sheet, sheet.AbilityScoreChanged, false, new[] { "str", "dex", "con", "intel", "wis", "cha" }
            .SelectMany(a => new[] { a + "Field", a + "EnhField", a + "TempField" }).ToArray());
        OnEdit(sheet, sheet.DefensiveStatsChanged, false, "armorBonusField", "shieldBonusField", "sizeBonusField", "naturalBonusField", "deflectBonusField", "dodgeBonusField");
        OnEdit(sheet, sheet.SavingThrowsChanged, false, "fortResistBonus", "reflexResistBonus", "willResistBonus", "fortMiscBonus", "reflexMiscBonus", "willMiscBonus");

        var attacksPage = Child(tabs, "Attacks");
        var attackPage = Add<PlayerAttackPage>(attacksPage, ("playerAttackSlidePrefab", playerAttack));
        Set(attackPage, ("addNewSlideButton", Button(attacksPage, "New Attack", attackPage.NewAttackSlide)));

        var notesPage = Child(tabs, "Notes");
        Button(notesPage, "Save Notes", Add<DMPersonalNotes>(notesPage, ("gameSave", gameSave)).SaveNotesContent);

        var pages = new List<GameObject> { tokensPage, mapsPage, characterPage, attacksPage, notesPage };
        Set(tabControl, ("tabContent", pages),
            ("tabButtons", pages.Select(page => Add<TabButton>(Child(tabButtons, page.name + " Tab"), ("tabControl", tabControl))).ToList()));

        Add<CharacterStatsQuickView>(quickView);
        Add<PlayerUnitSpawner>(Child(quickView, "Spawn Player"));
        Add<SelectedUnitStatView>(selectedUnit, ("defaultSprite", tokenSprite));
        Add<StatSheet>(statSheet);
        Handle(statSheet, canvas);
        Closes(statSheet, "Close", statSheet);
        Opens(canvasObject, "Open Stat Sheet", statSheet);

        // Row 0 holds the saves and initiative; rows 1..n the attacks.
        var saves = Child(rollButtons, "Saves");
        Button(saves, "Fort", rolls.RollFort);
        Button(saves, "Reflex", rolls.RollReflex);
        Button(saves, "Will", rolls.RollWill);
        Button(saves, "Initiative", rolls.InitiativeRoll);
        Button(saves, "Initiative All", rolls.InitiativeRollForAll);
        var attackRows = new GameObject[3];
        for (int i = 0; i < attackRows.Length; i++)
        {
            attackRows[i] = Child(rollButtons, "Attack " + (i + 1));
            attackRows[i].SetActive(false);
            Add<AttackButtonPackage>(attackRows[i],
                ("standardAttackText", Label(Button(attackRows[i], "Standard", rolls.StandardAttackRoll))),
                ("fullRoundAttackText", Label(Button(attackRows[i], "Full Round", rolls.FullRoundAttackRoll))));
        }
        Add<RollButtonsContainer>(rollButtons, ("attackButtons", attackRows));
        Add<RollDisplayContainer>(rollDisplay, ("attackSlidePrefab", attackSlide), ("attackRowPrefab", attackRow),
            ("damageRowPrefab", damageRow), ("savingThrowSlidePrefab", savingThrowSlide));

        var board = Child(initiative, "Initiative Board");
        var round = Child(initiative, "Round").AddComponent<TextMeshProUGUI>();
        round.text = "Round : 1";
        var boardController = Add<InitiativeBoardController>(board, ("initSlidePrefab", initSlide), ("roundCounterDisplay", round));
        Button(initiative, "Next Turn", boardController.NextTurn);
        Button(initiative, "Clear", boardController.ClearInitBoard);

        var creatorSprite = WithImage(Child(tokenCreator, "Sprite"));
        var attackList = Child(tokenCreator, "Attack Creator List");
        var attackCreatorList = Add<AttackCreatorList>(attackList, ("attackCreatorPrefab", attackCreator));
        var creator = Add<TokenCreator>(tokenCreator, ("sprite", creatorSprite), ("attackCreatorList", attackList), ("defaultSprite", tokenSprite));
        Fill(creator);
        Get<TMP_Dropdown>(creator, "aligmentField").options = Alignments.Select(a => new TMP_Dropdown.OptionData(a)).ToList();
        Get<TMP_Dropdown>(creator, "sizeField").options = Sizes.Select(s => new TMP_Dropdown.OptionData(s)).ToList();
        Button(tokenCreator, "Add Attack", attackCreatorList.AddAttackCreator);
        Button(tokenCreator, "Save", creator.SaveAction);
        Closes(tokenCreator, "Close", tokenCreator);
        Handle(tokenCreator, canvas);

        Button(unitBuff, "Save", Add<UnitBuff>(unitBuff).SaveBonuses);
        Closes(unitBuff, "Close", unitBuff);

        Add<CharacterStats>(manager, ("gameSave", gameSave), ("playerUnitPrefab", playerUnit), ("characterName", characterName));

        // The Inspector's unset text, input, image and slider fields get children named after them.
        foreach (var root in Engine.RootObjects) FillTree(root.transform);
        foreach (var root in Engine.RootObjects)
            if (root != prefabs) root.SetActive(true);
    }

    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    static GameObject Child(GameObject parent, string name, bool ui = true)
    {
        var child = new GameObject(name);
        if (ui) child.AddComponent<RectTransform>();
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static GameObject WithImage(GameObject go)
    {
        go.AddComponent<Image>();
        return go;
    }

    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    // Sets serialized fields, as the Inspector does.
    static void Set(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
            (target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(target.GetType().Name, field)).SetValue(target, value);
    }

    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    static GameObject Press(GameObject go, UnityAction onClick)
    {
        UnityEventTools.AddPersistentListener(go.AddComponent<Button>().onClick, onClick);
        Child(go, "Text").AddComponent<TextMeshProUGUI>().text = go.name;
        return go;
    }

    static GameObject Button(GameObject parent, string name, UnityAction onClick) => Press(Child(parent, name), onClick);

    static TextMeshProUGUI Label(GameObject button) => button.GetComponentInChildren<TextMeshProUGUI>();

    static GameObject Opens(GameObject parent, string name, GameObject window)
    {
        var go = Child(parent, name);
        return Press(go, Add<OpenWindow>(go, ("window", window)).OpenTargetWindow);
    }

    static GameObject Closes(GameObject parent, string name, GameObject window)
    {
        var go = Child(parent, name);
        return Press(go, Add<CloseWindow>(go, ("window", window)).CloseTargetWindow);
    }

    static void Handle(GameObject window, Canvas canvas) => Add<UIMover>(Child(window, "Handle"), ("canvas", canvas), ("UIWindow", window));

    // Each input field calls the method at its end of edit, or at each change.
    static void OnEdit(Component script, UnityAction method, bool eachChange, params string[] fields)
    {
        Fill(script);
        foreach (var field in fields)
        {
            var input = Get<TMP_InputField>(script, field);
            UnityEventTools.AddVoidPersistentListener(eachChange ? input.onValueChanged : input.onEndEdit, method);
        }
    }

    static readonly Type[] Fillable = { typeof(TextMeshProUGUI), typeof(TMP_InputField), typeof(TMP_Dropdown), typeof(Image), typeof(Slider) };

    static void Fill(Component script)
    {
        foreach (var field in Engine.SerializedFields(script.GetType()))
            if (Fillable.Contains(field.FieldType) && field.GetValue(script) as Object == null)
                field.SetValue(script, Child(script.gameObject, field.Name).AddComponent(field.FieldType));
    }

    static void FillTree(Transform t)
    {
        foreach (var script in t.gameObject.GetComponents<MonoBehaviour>()) Fill(script);
        for (int i = 0; i < t.childCount; i++) FillTree(t.GetChild(i));
    }

    // The user's actions, one a line; see README.md.
    public void Do(string line)
    {
        var words = Words(line);
        if (words.Count == 0) return;
        try
        {
            switch (words[0])
            {
                case "mouse": Engine.Frame(() => Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0)); break;
                case "click": Click(Find(words[1], true), PointerEventData.InputButton.Left); break;
                case "rightclick": Click(Find(words[1], true), PointerEventData.InputButton.Right); break;
                case "drag": Drag(Find(words[1], true), new Vector3(Number(words[2]), Number(words[3]), 0)); break;
                case "type": Type(Find(words[1], true), words[2]); break;
                case "key": var down = Key(words[1]); Engine.Frame(() => Input.PressKey(down)); break;
                case "keyup": var up = Key(words[1]); Engine.Frame(() => Input.ReleaseKey(up)); break;
                case "wait": for (int i = (int)Math.Round(Number(words[1]) / Time.deltaTime); i > 0; i--) Engine.Frame(); break;
                case "show": Show(Find(words[1], false), 0); Engine.Frame(); break;
                default: Console.WriteLine("unknown action: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("cannot " + line + ": " + (e is IndexOutOfRangeException ? "too few arguments" : e.Message));
        }
    }

    // PATH is names joined by "/" from a root; a number stands for the child at that index.
    public GameObject Find(string path, bool mustBeShown = false)
    {
        var names = path.Split('/');
        var found = Engine.RootObjects.FirstOrDefault(root => root.name == names[0])?.transform;
        for (int i = 1; found != null && i < names.Length; i++)
        {
            var byName = Enumerable.Range(0, found.childCount).Select(found.GetChild).FirstOrDefault(child => child.name == names[i]);
            found = byName ?? (int.TryParse(names[i], out int index) && index >= 0 && index < found.childCount ? found.GetChild(index) : null);
        }
        if (found == null) throw new ArgumentException("nothing at " + path);
        if (mustBeShown && !found.gameObject.activeInHierarchy) throw new ArgumentException(path + " is hidden");
        return found.gameObject;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static KeyCode Key(string name) =>
        Enum.TryParse(name, true, out KeyCode key) ? key : throw new ArgumentException("no key " + name);

    // As in Unity, a press selects only a button, input field or dropdown, the pressed object or the
    // parent that holds it; a press on anything else, UI or world, clears the selection.
    static PointerEventData Pointer(GameObject go, PointerEventData.InputButton button)
    {
        bool ui = go.GetComponentInParent<Canvas>() != null;
        Component selectable = go.GetComponentInParent<Button>();
        selectable ??= go.GetComponentInParent<TMP_InputField>();
        selectable ??= go.GetComponentInParent<TMP_Dropdown>();
        EventSystem.current.SetSelectedGameObject(selectable != null ? selectable.gameObject : null);
        EventSystem.current.pointerOverUI = ui;
        return new PointerEventData(EventSystem.current) { button = button };
    }

    static void Each<T>(GameObject go, Action<T> call)
    {
        foreach (var handler in go.GetComponents<T>()) Engine.Run(() => call(handler));
    }

    static void Click(GameObject go, PointerEventData.InputButton button)
    {
        bool left = button == PointerEventData.InputButton.Left;
        Engine.Frame(() =>
        {
            var data = Pointer(go, button);
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            if (left) go.SendMessage("OnMouseDown");
            Input.ReleaseMouseButton((int)button);
            if (left) go.SendMessage("OnMouseUp");
            Each<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            if (left && go.GetComponent<Button>() is Button pressed) Engine.Run(pressed.onClick.Invoke);
        });
    }

    static void Drag(GameObject go, Vector3 to)
    {
        PointerEventData data = null;
        Engine.Frame(() =>
        {
            data = Pointer(go, PointerEventData.InputButton.Left);
            Each<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            go.SendMessage("OnMouseDown");
        });
        Vector3 from = Input.mousePosition;
        const int steps = 5;
        for (int step = 1; step <= steps; step++)
        {
            Engine.Frame(() =>
            {
                Vector3 previous = Input.mousePosition;
                Input.mousePosition = from + (to - from) * (step / (float)steps);
                data.delta = Input.mousePosition - previous;
                go.SendMessage("OnMouseDrag");
                Each<IDragHandler>(go, h => h.OnDrag(data));
            });
        }
        Engine.Frame(() =>
        {
            Input.ReleaseMouseButton(0);
            go.SendMessage("OnMouseUp");
        });
    }

    // Typing focuses the field, sets its text and calls its listeners; a dropdown takes the option
    // with that text.
    static void Type(GameObject go, string text)
    {
        var dropdown = go.GetComponent<TMP_Dropdown>();
        var input = go.GetComponent<TMP_InputField>();
        int option = dropdown == null ? -1 : dropdown.options.FindIndex(o => o.text == text);
        if (input == null && option < 0) throw new ArgumentException(dropdown == null ? go.name + " takes no text" : "no option " + text);
        Engine.Frame(() =>
        {
            EventSystem.current.SetSelectedGameObject(go);
            EventSystem.current.pointerOverUI = true;
            if (dropdown != null)
            {
                dropdown.value = option;
                return;
            }
            input.text = text;
            Engine.Run(() => input.onValueChanged.Invoke(text));
            Engine.Run(() => input.onEndEdit.Invoke(text));
        });
    }

    // The object and its active children, one a line: name, texts, input texts, dropdown choice,
    // sprite, slider value, and where it stands.
    static void Show(GameObject go, int depth)
    {
        var line = new StringBuilder(new string(' ', depth * 2) + go.name);
        if (depth == 0 && !go.activeInHierarchy) line.Append(" (hidden)");
        foreach (var component in go.GetComponents<Component>())
        {
            switch (component)
            {
                case TextMeshProUGUI text:
                    line.Append(" \"" + Escape(text.text) + "\"" + (text.color == Color.white ? "" : " " + text.color));
                    break;
                case TMP_InputField input: line.Append(" [" + Escape(input.text) + "]"); break;
                case TMP_Dropdown dropdown: line.Append(" <" + (dropdown.options.Count > 0 ? dropdown.options[dropdown.value].text : "") + ">"); break;
                case Image image when image.sprite != null: line.Append(" sprite=" + image.sprite.name); break;
                case SpriteRenderer renderer when renderer.sprite != null: line.Append(" sprite=" + renderer.sprite.name); break;
                case Slider slider: line.Append(" slider=" + slider.value + "/" + slider.maxValue); break;
            }
        }
        bool ui = go.GetComponentInParent<Canvas>() != null;
        Vector3 at = ui ? go.transform.localPosition : go.transform.position;
        if (at != new Vector3(0, 0, 0)) line.Append(" at " + (Vector2)at);
        if (go.transform.localScale != Vector3.one) line.Append(" scale " + (Vector2)go.transform.localScale);
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeSelf) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    static string Escape(string text) => (text ?? "").Replace("\n", "\\n");

    // Words apart by spaces; double quotes hold spaces, and \n in them is a new line.
    static List<string> Words(string line)
    {
        var words = new List<string>();
        for (int i = 0; i < line.Length; i++)
        {
            if (char.IsWhiteSpace(line[i])) continue;
            var word = new StringBuilder();
            if (line[i] == '"')
            {
                for (i++; i < line.Length && line[i] != '"'; i++)
                {
                    if (line[i] == '\\' && i + 1 < line.Length && (line[i + 1] == 'n' || line[i + 1] == '"')) word.Append(line[++i] == 'n' ? '\n' : '"');
                    else word.Append(line[i]);
                }
            }
            else
            {
                for (; i < line.Length && !char.IsWhiteSpace(line[i]); i++) word.Append(line[i]);
            }
            words.Add(word.ToString());
        }
        return words;
    }
}
