/*
 * Gives each Game a fresh folder under the temp path and writes the character file and any named
 * token files into it. It then starts the scene on that folder. Do forwards action strings to the
 * scene one by one, while Find, Text, Children and Saved read back what the scene shows or wrote.
 * Start can be called again to restart on the same folder.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's scene on a data folder of the test's own, passes it the user's actions and
// reads what it shows.
class Game
{
    public const string Thumbnails = "Canvas/Tabs/Tokens/Token Thumbnails/";
    public const string Creator = "Canvas/Token Creator/";
    public const string Sheet = "Canvas/Tabs/Character/";
    public const string Map = "Map Container/Map 0/";
    /// <summary>
    /// A new GUID per instance keeps every test's files apart, even across repeated runs.
    /// </summary>
    public readonly string Data = Path.Combine(Path.GetTempPath(), "gm-screen-tests", Guid.NewGuid().ToString("N"));
    Scene scene;

    public Game(params string[] tokens)
    {
        Directory.CreateDirectory(Path.Combine(Data, "Players"));
        Directory.CreateDirectory(Path.Combine(Data, "Tokens"));
        File.WriteAllText(Path.Combine(Data, "Players", "Aria.txt"), Character);
        foreach (var token in tokens)
            File.WriteAllText(Path.Combine(Data, "Tokens", token + ".txt"), Token(token, token == "Ogre" ? "Large" : "Small"));
        Start();
    }

    // A new start of the program on the same data.
    public void Start()
    {
        // The data path must be set before the scene is built, because the new scene reads its
        // files from it. After a restart, Find searches only the new scene.
        Application.persistentDataPath = Data;
        scene = new Scene("Aria");
    }

    public void Do(params string[] actions)
    {
        foreach (var action in actions) scene.Do(action);
    }

    // Moves the pointer, clicks the token's thumbnail, then clicks the map under the pointer.
    public void Place(string token, int x, int y) =>
        Do($"mouse {x} {y}", $"click \"{Thumbnails}{token} Thumbnail\"", "click \"Map Container\"");

    public GameObject Find(string path) => scene.Find(path);
    public UnitController Units => Find("Game Manager").GetComponent<UnitController>();
    public bool Shown(string path) => Find(path).activeInHierarchy;
    public Transform[] Children(string path) => Children(Find(path).transform);
    /// <summary>
    /// Returns the children in sibling order, which the tests compare against expected orderings.
    /// </summary>
    public static Transform[] Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
    /// <summary>
    /// First throws if no child has that name, so a missing label fails the test at once.
    /// </summary>
    public static TextMeshProUGUI Label(Transform t, string child) => Children(t).First(c => c.name == child).GetComponent<TextMeshProUGUI>();

    public string Text(string path)
    {
        var go = Find(path);
        // Labels are read first, and an input field is the fallback when the object carries no
        // TextMeshProUGUI.
        return go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<TMP_InputField>().text;
    }

    public string Saved(string file) => File.ReadAllText(Path.Combine(Data, file));

    /// <summary>
    /// Token JSON with two attacks: Longsword's two bonuses give a full round two swings, and Bite
    /// has one. Only the name and size vary.
    /// </summary>
    public static string Token(string name, string size) =>
        "{\"spritePath\":\"Assets/Resources/Token Sprite/Blank Token.png\",\"tokenName\":\"" + name + "\",\"exp\":135,\"aligment\":\"Neutral Evil\"," +
        "\"size\":\"" + size + "\",\"type\":\"Humanoid\",\"init\":3,\"perception\":1,\"maxHp\":20,\"ac\":16,\"touchAc\":13,\"flatFootedAc\":14," +
        "\"fort\":5,\"reflex\":4,\"will\":-1,\"str\":11,\"dex\":15,\"con\":12,\"intel\":10,\"wis\":9,\"cha\":6,\"bab\":1,\"cmd\":12,\"cmb\":0," +
        "\"tokenAttacks\":[{\"attackName\":\"Longsword\",\"bonusToHit\":[6,1],\"critRange\":19,\"critMultiplier\":2," +
        "\"attackDamages\":[{\"numberOfDice\":2,\"sidesOnDice\":6,\"bonusDamage\":3,\"damageType\":\"slashing\"}]}," +
        "{\"attackName\":\"Bite\",\"bonusToHit\":[2],\"critRange\":20,\"critMultiplier\":3," +
        "\"attackDamages\":[{\"numberOfDice\":1,\"sidesOnDice\":4,\"bonusDamage\":0,\"damageType\":\"piercing\"}]}]}";

    /// <summary>
    /// The test character has hp 18 of maxHp 22 and a level 3 Ranger with BAB 3 plus a Rogue. The
    /// sheet tests derive their modifiers and sums from the ability scores and bonuses given here.
    /// </summary>
    const string Character =
        "{\"spriteName\":\"Blank Token\",\"characterName\":\"Aria\",\"aligment\":\"Neutral Good\",\"race\":\"Elf\",\"gender\":\"Female\"," +
        "\"size\":\"Medium\",\"age\":\"120\",\"diety\":\"None\",\"hp\":18,\"maxHp\":22,\"initMiscBonus\":1,\"characterClasses\":[" +
        "{\"className\":\"Ranger\",\"archetype\":\"Skirmisher\",\"level\":3,\"BAB\":3,\"fortBaseBonus\":3,\"reflexBaseBonus\":3,\"willBaseBonus\":1,\"skillPoints\":6,\"hitDice\":\"d10\"}," +
        "{\"className\":\"Rogue\",\"archetype\":\"\",\"level\":1,\"BAB\":0,\"fortBaseBonus\":0,\"reflexBaseBonus\":2,\"willBaseBonus\":0,\"skillPoints\":8,\"hitDice\":\"d8\"}]," +
        "\"str\":8,\"dex\":14,\"con\":12,\"intel\":10,\"wis\":13,\"cha\":9,\"armorBonus\":4,\"fortMiscBonus\":1}";
}
