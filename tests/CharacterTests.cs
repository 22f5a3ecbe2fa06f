/*
 * Tests the character page and the quick view built from the test character file. The sheet shows
 * the file's values with derived modifiers and sums, and typed edits recompute them and survive a
 * restart. A bad entry leaves its section unsaved, a missing file causes no null errors, and the
 * spawn button places a single token.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests
{
    /// <summary>
    /// Reads each named field under one parent path in the order given, so the result lines up with
    /// an expected array.
    /// </summary>
    static string[] Texts(Game game, string path, params string[] fields) => fields.Select(f => game.Text(path + f)).ToArray();

    [Fact]
    public void TheSheetAndQuickViewShowTheFileWithItsModifiersAndSums()
    {
        var game = new Game();

        Assert.Equal(new[] { "Neutral Good", "Elf", "Ranger", "3", "18", "8", "14" },
            Texts(game, Game.Sheet, "aligmentField", "raceField", "firstClassNameField", "firstClassBABField", "hpField", "strField", "dexField"));
        // The modifiers fit (score − 10) / 2 rounded down: str 8 gives −1, dex 14 gives 2 and wis
        // 13 gives 1.
        Assert.Equal(new[] { "-1", "2", "1", "0", "1", "-1" },
            Texts(game, Game.Sheet, "strModField", "dexModField", "conModField", "intelModField", "wisModField", "chaModField"));
        // AC 16 is 10 + armorBonus 4 + dex 2; touch 12 drops the armor and flat-footed 14 drops
        // dex. CMD 14 is 10 + BAB 3 − 1 + 2, initiative 3 is dex 2 + initMiscBonus 1, and fort 5
        // is base 3 + con 1 + fortMiscBonus 1.
        Assert.Equal(new[] { "16", "12", "14", "14", "3", "5", "7", "2" },
            Texts(game, Game.Sheet, "acField", "touchAcField", "flatFootedAcField", "cmdField", "initScoreField", "fortBonus", "reflexBonus", "willBonus"));
        Assert.Equal(new[] { "Aria", "18 / 22", "16", "Neutral Good", "Elf" },
            Texts(game, "Canvas/Quick View/", "unitName", "hpText", "acText", "aligmentText", "typeText"));
        Assert.Equal(18, game.Find("Canvas/Quick View/healthbar").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void EditsRecomputeTheSumsAndANewStartShowsThem()
    {
        var game = new Game();
        game.Do($"type \"{Game.Sheet}raceField\" Half-Elf", $"type \"{Game.Sheet}initMiscBonusFields\" 2", $"type \"{Game.Sheet}hpField\" 10",
            $"type \"{Game.Sheet}strEnhField\" 2", $"type \"{Game.Sheet}dexTempField\" 2", $"type \"{Game.Sheet}shieldBonusField\" 2",
            $"type \"{Game.Sheet}willMiscBonus\" 3", $"type \"{Game.Sheet}intelField\" 14");

        // Traced from the edits: str 8 + 2 gives modifier 0, dex 14 + 2 gives 3, AC 10 + 4 + 3 +
        // shield 2 = 19, initiative 3 + 2 = 5, CMD 10 + 3 + 0 + 3 = 16, and will 1 + 1 + 3 = 5.
        var edited = new[] { "Half-Elf", "10", "0", "3", "19", "5", "16", "5" };
        var fields = new[] { "raceField", "hpField", "strModField", "dexModField", "acField", "initScoreField", "cmdField", "willBonus" };
        Assert.Equal(edited, Texts(game, Game.Sheet, fields));
        Assert.Contains("\"strEnhBonus\":2", game.Saved("Players/Aria.txt"));

        // The restart reads only the saved file, so matching values show the edits were written
        // and not just displayed.
        game.Start();
        Assert.Equal(edited, Texts(game, Game.Sheet, fields));
        Assert.Equal("10 / 22", game.Text("Canvas/Quick View/hpText"));
        // Each class's skill points get the intelligence modifier: 6 + 2 and 8 + 2.
        Assert.Equal(18, game.Find("Game Manager").GetComponent<CharacterStats>().skillPoints);
    }

    [Fact]
    public void ALetterInANumericFieldSavesNothingOfItsSection()
    {
        var game = new Game();
        // The letter in strField also keeps the valid dex entry from being saved, so after the
        // restart dex still reads the file's 14.
        game.Do($"type \"{Game.Sheet}strField\" x", $"type \"{Game.Sheet}dexField\" 18");
        game.Start();

        Assert.Equal("14", game.Text(Game.Sheet + "dexField"));
    }

    [Fact]
    public void WithNoCharacterFileTheViewsWaitWithoutErrors()
    {
        var game = new Game();
        // Deleting the file the constructor wrote leaves the restart with no character to load.
        File.Delete(Path.Combine(game.Data, "Players", "Aria.txt"));
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured to look for logged exceptions, and the finally restores it so
        // later tests write to the real console.
        Console.SetOut(output);
        try { game.Start(); game.Do("wait 0.1"); }
        finally { Console.SetOut(console); }

        Assert.DoesNotContain("NullReferenceException", output.ToString());
    }

    [Fact]
    public void TheSpawnControlPutsOneTokenOfTheCharacterAtThePointer()
    {
        var game = new Game();
        // Two clicks at two pointer spots must still leave just one root object named Aria.
        game.Do("mouse 600 300", "click \"Canvas/Quick View/Spawn Player\"", "mouse 400 300", "click \"Canvas/Quick View/Spawn Player\"", "wait 0.1");

        var players = UnityEngine.Engine.RootObjects.Where(g => g.name == "Aria").ToArray();
        Assert.Single(players);
        Assert.Equal(new Vector3(-1.12f, -0.84f, 0), players[0].transform.position);
        Assert.Equal("Blank Token", players[0].GetComponent<SpriteRenderer>().sprite.name);
    }
}
