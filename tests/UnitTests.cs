/*
 * Tests units on the map: placing tokens from thumbnails and snapping them to tiles, dragging them
 * and dropping them off the board, and selection with what it shows in the views, roll buttons and
 * maps. It also covers the buff panel and removal by the kill button or Backspace. Units are
 * counted through the Game Manager's UnitController, and the initiative board is used to select
 * units by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnitTests
{
    [Fact]
    public void AUnitFollowsThePointerAndAClickOnTheMapSnapsItToTheNearestTile()
    {
        var game = new Game("Goblin", "Ogre");
        game.Do("mouse 570 400", "click \"" + Game.Thumbnails + "Goblin Thumbnail\"", "mouse 580 410");
        // Before the map click, the held unit follows the pointer at z 0.
        Assert.Equal(new Vector3(0.68f, 0.26f, 0), game.Find(Game.Map + "Goblin").transform.position);

        game.Do("click \"Map Container\"");
        // The click snaps it to a tile and sets z to −1.
        Assert.Equal(new Vector3(0.38f, 0.34f, -1), game.Find(Game.Map + "Goblin").transform.position);

        game.Place("Goblin", 700, 300);
        // A second copy of a token is named Goblin 2.
        Assert.Equal(new Vector3(1.38f, -0.66f, -1), game.Find(Game.Map + "Goblin 2").transform.position);

        game.Place("Ogre", 420, 500);
        var ogre = game.Find(Game.Map + "Ogre").transform;
        Assert.Equal(new Vector3(-1.12f, 0.84f, -1), ogre.position);
        // The Ogre file is written as Large, and a Large unit is drawn at twice the scale.
        Assert.Equal(2, ogre.localScale.x);
    }

    [Fact]
    public void DraggingAUnitSnapsItAgainAndADropOffTheBoardSlidesItBackAndDestroysIt()
    {
        var game = new Game("Goblin");
        game.Place("Goblin", 570, 400);
        game.Do("drag \"" + Game.Map + "Goblin\" 370 300");
        Assert.Equal(new Vector3(-1.62f, -0.66f, -1), game.Find(Game.Map + "Goblin").transform.position);

        // A drop off the board first slides the unit back, so after 0.1 s it has moved from the
        // drop point but still exists.
        game.Do("drag \"" + Game.Map + "Goblin\" 1200 400", "wait 0.1");
        Assert.True(game.Find(Game.Map + "Goblin").transform.position.x < 6.88f);
        // After 2 s it is destroyed and gone from the unit list.
        game.Do("wait 2");
        Assert.DoesNotContain(game.Children("Map Container/Map 0"), t => t.name == "Goblin");
        Assert.Empty(game.Units.GetAllUnits());

        // Holding a token with the pointer off the board and then clicking a UI tab must not add a
        // unit.
        game.Do("mouse 1200 400", "click \"" + Game.Thumbnails + "Goblin Thumbnail\"", "click \"Canvas/Tabs/Maps\"", "wait 0.1");
        Assert.Empty(game.Units.GetAllUnits());

        int destroyed = 0;
        // The event is static, so subscribing here keeps the earlier removals out of the count.
        GameEventManager.OnUnitDestroyed += unit => destroyed++;
        // A click on the held Goblin must raise exactly one destroyed event.
        game.Do("click \"" + Game.Thumbnails + "Goblin Thumbnail\"", "click Goblin", "wait 0.1");
        Assert.Equal(1, destroyed);
    }

    [Fact]
    public void SelectingAUnitShowsItsOptionsItsViewsItsAttacksAndItsMap()
    {
        var game = new Game("Goblin");
        game.Place("Goblin", 570, 400);
        game.Place("Goblin", 700, 300);
        // Initiative All fills the board so that the second Goblin can be clicked there later.
        game.Do("click \"Canvas/Roll Buttons/Saves/Initiative All\"", "click \"" + Game.Map + "Goblin\"");

        Assert.True(game.Shown(Game.Map + "Goblin/KillButton"));
        // activeSelf is checked, so the unselected unit's own button must be off rather than just
        // hidden by a parent.
        Assert.False(game.Find(Game.Map + "Goblin 2/KillButton").activeSelf);
        Assert.Equal("20 / 20", game.Text("Canvas/Selected Unit/hpText"));
        // These values come from the token file: ac 16, touchAc 13, flatFootedAc 14 and cmd 12.
        Assert.Equal(new[] { "16", "13", "14", "12", "Neutral Evil", "Humanoid" },
            new[] { "acText", "touchACText", "flatFootedAcText", "cmdText", "aligmentText", "typeText" }.Select(f => game.Text("Canvas/Selected Unit/" + f)));
        Assert.Equal("Neutral Evil Small Humanoid", game.Text("Canvas/Stat Sheet/alignTypeSize"));
        Assert.Equal("5", game.Text("Canvas/Stat Sheet/fortScore"));
        Assert.Equal("Longsword Standard", game.Text("Canvas/Roll Buttons/Attack 1/Standard/Text"));
        Assert.Equal("Bite Full Round", game.Text("Canvas/Roll Buttons/Attack 2/Full Round/Text"));
        // The token has two attacks, so the third row of attack buttons is hidden.
        Assert.False(game.Shown("Canvas/Roll Buttons/Attack 3"));

        game.Do("click \"Canvas/Tabs/Maps/Map Thumbnails/Add Map\"", "wait 0.1", "click \"Canvas/Available Maps/Map List/1\"",
            "click \"Canvas/Tabs/Maps/Map Thumbnails/Map Thumbnail 1\"", "click \"Canvas/Initiative/Initiative Board/Goblin 2\"");
        Assert.True(game.Shown(Game.Map + "Goblin 2"));
        Assert.False(game.Shown("Map Container/Map 1"));
    }

    [Fact]
    public void ADoubleClickOpensTheBuffPanelWhoseSaveAppliesDamageAndReplacesBonuses()
    {
        var game = new Game("Goblin");
        game.Place("Goblin", 570, 400);
        game.Do("click \"" + Game.Map + "Goblin\"", "click \"" + Game.Map + "Goblin\"");
        Assert.True(game.Shown("Canvas/Unit Buff"));
        Assert.Equal("0", game.Text("Canvas/Unit Buff/acBonusInput"));

        game.Do("type \"Canvas/Unit Buff/damageInput\" 6", "type \"Canvas/Unit Buff/acBonusInput\" 2", "click \"Canvas/Unit Buff/Save\"");
        var unit = game.Find(Game.Map + "Goblin").GetComponent<Unit>();
        // 6 damage from maxHp 20 leaves 14, and the AC becomes 16 + 2 = 18.
        Assert.Equal(14, unit.hp);
        Assert.Equal("14 / 20", game.Text("Canvas/Selected Unit/hpText"));
        Assert.Equal("18", game.Text("Canvas/Selected Unit/acText"));

        // With every field empty, Save must deal no damage and set the bonuses to 0 rather than
        // keep the earlier 2.
        foreach (var field in new[] { "damageInput", "acBonusInput", "atkBonusInput", "damageBonusInput", "fortBonusInput", "reflexBonusInput", "willBonusInput" })
            game.Do($"type \"Canvas/Unit Buff/{field}\" \"\"");
        game.Do("click \"Canvas/Unit Buff/Save\"");
        Assert.Equal(14, unit.hp);
        Assert.Equal(0, unit.bonusAC);

        // A click on the map closes the panel.
        game.Do("click \"Map Container\"");
        Assert.False(game.Shown("Canvas/Unit Buff"));
    }

    [Fact]
    public void TheKillButtonAndBackspaceRemoveTheUnitButNotWhileTyping()
    {
        var game = new Game("Goblin");
        game.Place("Goblin", 570, 400);
        game.Place("Goblin", 700, 300);
        // Backspace pressed while typing in the search bar removes no unit.
        game.Do("click \"Canvas/Roll Buttons/Saves/Initiative All\"", "type \"Canvas/Tabs/Tokens/searchBar\" x", "key Backspace");
        Assert.Equal(2, game.Units.GetAllUnits().Count);

        game.Do("click \"Canvas/Initiative/Initiative Board/Goblin 2\"", "key Backspace");
        Assert.Equal(new[] { "Goblin" }, game.Units.GetAllUnits().Select(u => u.name));
        Assert.Equal(new[] { "Goblin" }, game.Children("Canvas/Initiative/Initiative Board").Select(t => t.name));
        // Once its unit is removed, the selected view shows a single space for the name.
        Assert.Equal(" ", game.Text("Canvas/Selected Unit/unitName"));

        // The kill button appears on the selected unit, so the last Goblin is selected before its
        // button is clicked.
        game.Do("click \"" + Game.Map + "Goblin\"", "click \"" + Game.Map + "Goblin/KillButton\"");
        Assert.Empty(game.Units.GetAllUnits());
        Assert.Empty(game.Children("Canvas/Initiative/Initiative Board"));
        // The unit's object is gone from the map as well as from the unit list and the board.
        Assert.DoesNotContain(game.Children("Map Container/Map 0"), t => t.name.StartsWith("Goblin"));
    }
}
