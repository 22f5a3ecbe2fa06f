/*
 * Tests the roll buttons against a placed Goblin token: save rolls, attack rolls with threats and
 * critical damage, and the initiative board's ordering, turns, rounds and clearing. Each roll adds
 * one slide to the Roll Display, whose labels the tests read back as numbers. A double click on
 * the Goblin opens the buff panel, which is used to add bonuses before rolling.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class RollTests
{
    static Game WithGoblin()
    {
        var game = new Game("Goblin");
        game.Place("Goblin", 570, 400);
        return game;
    }

    /// <summary>
    /// int.Parse throws on non-numeric text, so a label left blank fails the test.
    /// </summary>
    static int Number(Transform t, string child) => int.Parse(Game.Label(t, child).text);

    [Fact]
    public void ASaveButtonAddsASlideWithItsLabelTheSpriteAndD20PlusSaveAndBonus()
    {
        var game = WithGoblin();
        game.Do("click \"" + Game.Map + "Goblin\"", "click \"" + Game.Map + "Goblin\"", "type \"Canvas/Unit Buff/fortBonusInput\" 2", "click \"Canvas/Unit Buff/Save\"");
        for (int i = 0; i < 20; i++) game.Do("click \"Canvas/Roll Buttons/Saves/Fort\"");
        game.Do("click \"Canvas/Roll Buttons/Saves/Will\"");

        var slides = game.Children("Canvas/Roll Display");
        Assert.Equal(21, slides.Length);
        Assert.All(slides.Take(20), slide => Assert.Equal("Fort", Game.Label(slide, "skillName").text));
        // Fort totals are a d20 of 1–20 plus the token's fort 5 plus the bonus 2, giving 8 to 27.
        Assert.All(slides.Take(20), slide => Assert.InRange(Number(slide, "rollTotal"), 8, 27));
        Assert.Equal("Will", Game.Label(slides[20], "skillName").text);
        // Will is −1 with no bonus, so 1–20 becomes 0 to 19.
        Assert.InRange(Number(slides[20], "rollTotal"), 0, 19);
        Assert.Equal("Blank Token", Game.Children(slides[20]).First(c => c.name == "sprite").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void AttacksRollOneSwingPerBonusAndAThreatShowsTheConfirmRollAndCritDamage()
    {
        var game = WithGoblin();
        game.Do("click \"" + Game.Map + "Goblin\"", "click \"" + Game.Map + "Goblin\"", "type \"Canvas/Unit Buff/atkBonusInput\" 20", "click \"Canvas/Unit Buff/Save\"");
        // Seeding Unity's random generator makes the 30 full rounds repeatable, so the check that
        // at least one threat turns up is stable.
        Random.InitState(7);
        game.Do("click \"Canvas/Roll Buttons/Attack 1/Standard\"");
        for (int i = 0; i < 30; i++) game.Do("click \"Canvas/Roll Buttons/Attack 1/Full Round\"");
        game.Do("click \"Canvas/Roll Buttons/Attack 2/Standard\"");

        var slides = game.Children("Canvas/Roll Display");
        // The first two children of a slide are skipped; the rest are its Attack and Damage rows.
        Assert.Equal(new[] { "Attack #1", "Damage #1" }, Game.Children(slides[0]).Skip(2).Select(row => row.GetChild(0).GetComponent<TextMeshProUGUI>().text));
        Assert.Equal("Bite", Game.Label(slides[31], "weaponName").text);
        int threats = 0;
        foreach (var slide in slides.Skip(1).Take(30))
        {
            var rows = Game.Children(slide).Skip(2).ToArray();
            // A full round gives one swing per Longsword bonus, 6 and 1, each followed by its
            // damage row.
            Assert.Equal(new[] { "Attack #1", "Damage #1", "Attack #2", "Damage #1" }, rows.Select(row => row.GetChild(0).GetComponent<TextMeshProUGUI>().text));
            for (int swing = 0; swing < 2; swing++)
            {
                Transform attack = rows[2 * swing], damage = rows[2 * swing + 1];
                // For example, a second swing showing 30 means a bonus of 1 + 20 = 21 and a
                // natural 9.
                int bonus = (swing == 0 ? 6 : 1) + 20;
                int natural = Number(attack, "attackRollText") - bonus;
                Assert.InRange(natural, 1, 20);
                // 2d6 + 3 damage ranges from 5 to 15.
                Assert.InRange(Number(damage, "damageRollText"), 5, 15);
                bool threat = Game.Label(attack, "attackRollText").color == Color.green;
                // critRange 19 makes a natural 19 or 20 a threat, shown in green with a confirm
                // roll; other swings leave the confirm label as a single space.
                Assert.Equal(natural >= 19, threat);
                Assert.Equal(threat, Game.Label(attack, "critConfirmText").text != " ");
                if (threat)
                {
                    threats++;
                    Assert.InRange(Number(attack, "critConfirmText") - bonus, 1, 20);
                    // critMultiplier 2 doubles the rolled damage.
                    Assert.Equal(2 * Number(damage, "damageRollText"), Number(damage, "critDamageText"));
                }
            }
        }
        Assert.True(threats > 0);
    }

    [Fact]
    public void InitiativeSortsHighestFirstTurnsCountRoundsAndClearResets()
    {
        var game = new Game("Goblin");
        game.Place("Goblin", 570, 400);
        game.Place("Goblin", 700, 300);
        game.Place("Goblin", 400, 300);
        // Repeated initiative rolls, for one unit and for all, must still leave one slide per
        // unit.
        game.Do("click \"Canvas/Roll Buttons/Saves/Initiative\"", "click \"Canvas/Roll Buttons/Saves/Initiative All\"", "click \"Canvas/Roll Buttons/Saves/Initiative\"");

        var slides = game.Children("Canvas/Initiative/Initiative Board");
        // Copies of one token are numbered from the second onward, and the board is ordered by
        // score, so the names are compared sorted.
        Assert.Equal(new[] { "Goblin", "Goblin 2", "Goblin 3" }, slides.Select(s => s.name).OrderBy(n => n));
        var scores = slides.Select(s => s.GetComponent<InitiativeSlide>().initScore).ToArray();
        Assert.Equal(scores.OrderByDescending(s => s), scores);

        game.Do("click \"Canvas/Initiative/Next Turn\"");
        // Next Turn moves the top slide to the bottom and selects the unit now on top.
        Assert.Equal(slides[0], game.Children("Canvas/Initiative/Initiative Board")[2]);
        Assert.Equal(slides[1].name, game.Units.GetSelectedUnit().name);
        game.Do("click \"Canvas/Initiative/Next Turn\"", "click \"Canvas/Initiative/Next Turn\"");
        // Three turns with three units complete a round.
        Assert.Equal("Round : 2", game.Text("Canvas/Initiative/Round"));

        game.Do("click \"Canvas/Initiative/Initiative Board/Goblin 2\"");
        Assert.Equal("Goblin 2", game.Units.GetSelectedUnit().name);
        game.Do("click \"Canvas/Initiative/Clear\"");
        Assert.Empty(game.Children("Canvas/Initiative/Initiative Board"));
        Assert.Equal("Round : 1", game.Text("Canvas/Initiative/Round"));
    }

    [Fact]
    public void RoundsCountWhenTheRollsNeedNoReordering()
    {
        var game = WithGoblin();
        game.Do("click \"Canvas/Roll Buttons/Saves/Initiative\"", "click \"Canvas/Initiative/Next Turn\"");

        // With one unit Next Turn leaves the order unchanged, but it must still advance the round.
        Assert.Equal("Round : 2", game.Text("Canvas/Initiative/Round"));
    }
}
