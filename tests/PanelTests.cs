/*
 * Tests the side panels: notes saved to a file and reloaded on restart, tab buttons that each show
 * one page, windows that open, close and move by their handle, and the player attack page's slides
 * and damage rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    [Fact]
    public void NotesAreSavedAndShownAtTheNextStart()
    {
        var game = new Game();
        game.Do("type \"Canvas/Tabs/Notes/noteBox\" \"Goblins in the cave\\nTrap at the door\"", "click \"Canvas/Tabs/Notes/Save Notes\"");

        // The file holds exactly the typed text, newline included.
        Assert.Equal("Goblins in the cave\nTrap at the door", game.Saved("DMNotes.txt"));
        game.Start();
        Assert.Equal("Goblins in the cave\nTrap at the door", game.Text("Canvas/Tabs/Notes/noteBox"));
    }

    [Fact]
    public void EachTabShowsThePageAtItsIndexAndHidesTheOthers()
    {
        var game = new Game();
        var pages = game.Children("Canvas/Tabs");
        foreach (var tab in game.Children("Canvas/Tab Buttons"))
        {
            game.Do($"click \"Canvas/Tab Buttons/{tab.name}\"");
            // Pairs each button with the page at the button's own sibling index, so buttons and
            // pages must keep the same order.
            Assert.Equal(new[] { tab.GetSiblingIndex() }, Enumerable.Range(0, pages.Length).Where(i => pages[i].gameObject.activeSelf));
        }
    }

    [Fact]
    public void WindowsOpenCloseAndMoveByTheDragOverTheCanvasScale()
    {
        var game = new Game();
        game.Do("click \"Canvas/Stat Sheet/Close\"");
        Assert.False(game.Shown("Canvas/Stat Sheet"));
        game.Do("click \"Canvas/Open Stat Sheet\"", "click \"" + Game.Thumbnails + "Create Token\"");
        Assert.True(game.Shown("Canvas/Stat Sheet"));
        Assert.True(game.Shown("Canvas/Token Creator"));

        game.Do("mouse 100 100", "drag \"Canvas/Token Creator/Handle\" 130 80");
        // The 30 by −20 pixel drag moves the window 15 by −10, half the pointer movement, which
        // fits a canvas scale factor of 2.
        Assert.Equal(new Vector2(15, -10), ((RectTransform)game.Find("Canvas/Token Creator").transform).anchoredPosition);
        game.Do("click \"Canvas/Token Creator/Close\"");
        Assert.False(game.Shown("Canvas/Token Creator"));
    }

    [Fact]
    public void ThePlayerAttackPageAddsSlidesBeforeItsButtonAndSlidesAddDamages()
    {
        var game = new Game();
        // The path segments 0 and 1 pick slides by position, since both slides carry the same
        // clone name.
        game.Do("click \"Canvas/Tabs/Attacks/New Attack\"", "click \"Canvas/Tabs/Attacks/New Attack\"",
            "click \"Canvas/Tabs/Attacks/0/New Damage\"", "click \"Canvas/Tabs/Attacks/0/Additional Damage\"");

        Assert.Equal(new[] { "Player Attack Slide(Clone)", "Player Attack Slide(Clone)", "New Attack" }, game.Children("Canvas/Tabs/Attacks").Select(t => t.name));
        Assert.Equal(2, game.Children("Canvas/Tabs/Attacks/0").Count(t => t.name == "Player Damage(Clone)"));
        // Damage rows go only into the slide whose buttons were clicked.
        Assert.DoesNotContain(game.Children("Canvas/Tabs/Attacks/1"), t => t.name == "Player Damage(Clone)");
    }
}
