/*
 * Tests the map library and the map container: the first map shown at start, adding a map from the
 * available list, switching between maps, and sliding a larger map with the mover shown while
 * Space is held. The large-map tests share WithLargeMapShown, which adds the second available map
 * and shows it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    [Fact]
    public void StartShowsTheFirstMapTheTokensTheNotesAndTheCharacter()
    {
        var game = new Game("Goblin");

        Assert.Equal(new[] { "Map 0" }, game.Children("Map Container").Select(t => t.name));
        Assert.Equal(79, game.Children("Map Container/Map 0/Grid").Length);
        Assert.Equal("Blank 1024x768", game.Find("Map Container/Map 0/Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Blank Token", game.Find(Game.Thumbnails + "Goblin Thumbnail").GetComponent<Image>().sprite.name);
        // Game writes no notes file, so the box starts out holding a single space.
        Assert.Equal(" ", game.Text("Canvas/Tabs/Notes/noteBox"));
        Assert.Equal("Aria", game.Text(Game.Sheet + "nameField"));
        Assert.Equal("18 / 22", game.Text("Canvas/Quick View/hpText"));
    }

    [Fact]
    public void AnAvailableMapJoinsTheLibraryOnceBeforeTheCreateButton()
    {
        var game = new Game();
        game.Do("click \"Canvas/Tabs/Maps/Map Thumbnails/Add Map\"", "wait 0.1");
        Assert.Equal(2, game.Children("Canvas/Available Maps/Map List").Length);

        // Entry 1 is clicked twice and entry 0, whose map is already in the library, once. This
        // must yield exactly one new thumbnail, placed before Add Map.
        game.Do("click \"Canvas/Available Maps/Map List/1\"", "click \"Canvas/Available Maps/Map List/1\"", "click \"Canvas/Available Maps/Map List/0\"");

        Assert.Equal(new[] { "Map Thumbnail 0", "Map Thumbnail 1", "Add Map" }, game.Children("Canvas/Tabs/Maps/Map Thumbnails").Select(t => t.name));
        Assert.Equal("Blank 2048x1536", game.Find("Canvas/Tabs/Maps/Map Thumbnails/Map Thumbnail 1").GetComponent<Image>().sprite.name);
    }

    static Game WithLargeMapShown()
    {
        var game = new Game();
        game.Do("click \"Canvas/Tabs/Maps/Map Thumbnails/Add Map\"", "wait 0.1", "click \"Canvas/Available Maps/Map List/1\"",
            "click \"Canvas/Tabs/Maps/Map Thumbnails/Map Thumbnail 1\"", "wait 0.1");
        return game;
    }

    [Fact]
    public void SwitchingMapsBuildsEachMapOnceAndShowsOnlyTheCalledOne()
    {
        var game = WithLargeMapShown();

        // The larger map builds a bigger grid than Map 0's 79 tiles.
        Assert.Equal(315, game.Children("Map Container/Map 1/Grid").Length);
        Assert.Equal("Blank 2048x1536", game.Find("Map Container/Map 1/Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(game.Shown("Map Container/Map 0"));

        // Going back and forth must reuse the two maps already built rather than add new ones.
        game.Do("click \"Canvas/Tabs/Maps/Map Thumbnails/Map Thumbnail 0\"", "click \"Canvas/Tabs/Maps/Map Thumbnails/Map Thumbnail 1\"",
            "click \"Canvas/Tabs/Maps/Map Thumbnails/Map Thumbnail 0\"");

        Assert.Equal(new[] { "Map 0", "Map 1" }, game.Children("Map Container").Select(t => t.name));
        Assert.True(game.Shown("Map Container/Map 0"));
        Assert.False(game.Shown("Map Container/Map 1"));
    }

    [Fact]
    public void SpaceShowsTheMoverAndDraggingItSlidesTheMapWithinTheLimits()
    {
        var game = WithLargeMapShown();
        var map = game.Find("Map Container/Map 1").transform;

        game.Do("key Space");
        Assert.True(game.Shown("Map Container/Map 1/Mover"));
        // A drag of 300 by −100 pixels moves the map 3 by −1 units, so 100 pixels make one unit
        // here.
        game.Do("mouse 512 384", "drag \"Map Container/Map 1/Mover\" 812 284");
        Assert.Equal(new Vector3(3, -1, 0), map.localPosition);
        // A far drag is clamped. The large map is 1024 by 768 pixels bigger than the container,
        // and half of that at 100 pixels per unit is 5.12 by 3.84.
        game.Do("drag \"Map Container/Map 1/Mover\" 3000 3000");
        Assert.Equal(new Vector3(5.12f, 3.84f, 0), map.localPosition);
        game.Do("keyup Space");
        Assert.False(game.Shown("Map Container/Map 1/Mover"));
    }

    [Fact]
    public void AMapTheSizeOfTheContainerDoesNotMove()
    {
        var game = new Game();
        // With no spare size on either side the limits are zero, so the same drag leaves the map
        // in place.
        game.Do("key Space", "mouse 512 384", "drag \"Map Container/Map 0/Mover\" 812 284");

        Assert.Equal(new Vector3(0, 0, 0), game.Find("Map Container/Map 0").transform.localPosition);
    }
}
