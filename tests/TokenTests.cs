/*
 * Tests the token library and the token creator. Saved token files come back as thumbnails that
 * the search bar filters, and a filled creator writes a token file and closes. An empty numeric
 * field blocks the save, and editing an existing token shows its own values and rewrites its file.
 * FillCreator sets the name, text and dropdown fields and puts 7 in each numeric field, so a test
 * can change just one.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.UI;
using Xunit;

public class TokenTests
{
    [Fact]
    public void SavedTokensComeBackAndTheSearchBarFiltersThem()
    {
        var game = new Game("Goblin", "Goblin Chief", "Ogre");
        Assert.Equal("Blank Token", game.Find(Game.Thumbnails + "Ogre Thumbnail").GetComponent<Image>().sprite.name);

        game.Do("type \"Canvas/Tabs/Tokens/searchBar\" Gob");
        // Gob matches both Goblin names but not Ogre, and the hidden thumbnail stays in the list.
        Assert.True(game.Shown(Game.Thumbnails + "Goblin Thumbnail"));
        Assert.True(game.Shown(Game.Thumbnails + "Goblin Chief Thumbnail"));
        Assert.False(game.Shown(Game.Thumbnails + "Ogre Thumbnail"));

        // Clearing the search shows every thumbnail again.
        game.Do("type \"Canvas/Tabs/Tokens/searchBar\" \"\"");
        Assert.True(game.Shown(Game.Thumbnails + "Ogre Thumbnail"));
    }

    static void FillCreator(Game game, string name)
    {
        game.Do("click \"" + Game.Thumbnails + "Create Token\"", $"type \"{Game.Creator}nameField\" {name}", $"type \"{Game.Creator}expField\" 135",
            $"type \"{Game.Creator}aligmentField\" \"Chaotic Evil\"", $"type \"{Game.Creator}sizeField\" Large", $"type \"{Game.Creator}typeFields\" Giant");
        foreach (var field in new[] { "init", "perception", "maxHp", "ac", "touchAc", "flatFootedAc", "fort", "reflex", "will", "str", "dex", "con", "intel", "wis", "cha", "bab", "cmd", "cmb" })
            game.Do($"type \"{Game.Creator}{field}Field\" 7");
    }

    [Fact]
    public void CreatingATokenClosesThePanelWritesItsFileAndANewStartReadsItBack()
    {
        var game = new Game();
        FillCreator(game, "Ogre");
        const string list = Game.Creator + "Attack Creator List/";
        // Two attacks are added and the second is removed, so only Longsword is saved. Children 6
        // and 7 of the first attack entry are its two damage rows.
        game.Do($"click \"{Game.Creator}Add Attack\"", $"click \"{Game.Creator}Add Attack\"",
            $"type \"{list}0/attackNameInput\" Longsword", $"type \"{list}0/bonusToHitInput\" +6/+1", $"type \"{list}0/critRangeInput\" 19",
            $"type \"{list}0/critMultiplierInput\" x2", $"click \"{list}0/Add Damage\"", $"click \"{list}0/Add Damage\"",
            $"type \"{list}0/6/damageInput\" 1d8+3", $"type \"{list}0/6/damageTypeInput\" slashing",
            $"type \"{list}0/7/damageInput\" 1d6", $"type \"{list}0/7/damageTypeInput\" fire",
            $"click \"{list}1/Remove\"", $"click \"{Game.Creator}Save\"");

        Assert.False(game.Shown("Canvas/Token Creator"));
        // The new thumbnail goes before the Create Token button.
        Assert.Equal(new[] { "Ogre Thumbnail", "Create Token" }, game.Children("Canvas/Tabs/Tokens/Token Thumbnails").Select(t => t.name));
        string saved = game.Saved("Tokens/Ogre.txt");
        Assert.Contains("\"spritePath\":\"Assets/Resources/Token Sprite/Blank Token.png\"", saved);
        Assert.Contains("\"aligment\":\"Chaotic Evil\",\"size\":\"Large\"", saved);
        // The typed strings are parsed: +6/+1 becomes [6,1], x2 becomes 2, 1d8+3 becomes one
        // 8-sided die with bonus 3, and 1d6 gets bonus 0.
        Assert.Contains("\"tokenAttacks\":[{\"attackName\":\"Longsword\",\"bonusToHit\":[6,1],\"critRange\":19,\"critMultiplier\":2,\"attackDamages\":[" +
            "{\"numberOfDice\":1,\"sidesOnDice\":8,\"bonusDamage\":3,\"damageType\":\"slashing\"},{\"numberOfDice\":1,\"sidesOnDice\":6,\"bonusDamage\":0,\"damageType\":\"fire\"}]}]", saved);

        game.Start();
        Assert.Equal("Blank Token", game.Find(Game.Thumbnails + "Ogre Thumbnail").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void AnEmptyNumericFieldKeepsThePanelOpenAndWritesNothing()
    {
        var game = new Game();
        FillCreator(game, "Ogre");
        // Clearing exp after FillCreator leaves one numeric field empty, and Save must then keep
        // the panel open and write no file.
        game.Do($"type \"{Game.Creator}expField\" \"\"", $"click \"{Game.Creator}Save\"");

        Assert.True(game.Shown("Canvas/Token Creator"));
        Assert.False(File.Exists(Path.Combine(game.Data, "Tokens", "Ogre.txt")));
    }

    [Fact]
    public void EditingATokenShowsItsOwnOptionsAndRewritesItsFileUnderTheSameName()
    {
        var game = new Game("Ogre");
        // Setting Small in a fresh creator and closing it must not carry over into the edit opened
        // by the right click.
        game.Do("click \"" + Game.Thumbnails + "Create Token\"", $"type \"{Game.Creator}sizeField\" Small", $"click \"{Game.Creator}Close\"",
            "rightclick \"" + Game.Thumbnails + "Ogre Thumbnail\"");

        var size = game.Find(Game.Creator + "sizeField").GetComponent<TMP_Dropdown>();
        var alignment = game.Find(Game.Creator + "aligmentField").GetComponent<TMP_Dropdown>();
        // The dropdowns show the file's Large and Neutral Evil while still offering the other
        // options.
        Assert.Equal("Large", size.options[size.value].text);
        Assert.Equal("Neutral Evil", alignment.options[alignment.value].text);
        Assert.Contains(size.options, option => option.text == "Small");
        Assert.Equal("16", game.Text(Game.Creator + "acField"));

        // The name is changed to Troll as well, yet the file keeps its name and its tokenName;
        // only the AC change is written.
        game.Do($"type \"{Game.Creator}acField\" 19", $"type \"{Game.Creator}nameField\" Troll", $"click \"{Game.Creator}Save\"");

        Assert.Equal(new[] { "Ogre.txt" }, Directory.GetFiles(Path.Combine(game.Data, "Tokens")).Select(Path.GetFileName));
        Assert.Contains("\"tokenName\":\"Ogre\"", game.Saved("Tokens/Ogre.txt"));
        Assert.Contains("\"ac\":19,", game.Saved("Tokens/Ogre.txt"));
    }
}
