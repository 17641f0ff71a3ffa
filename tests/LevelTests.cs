using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void PlayingTheFirstLevelWinsAndContinues()
    {
        NewAndBetterGameManager gm = Game.Fresh();
        Game.Do("press Play", "wait 0.02");
        Assert.Equal("A constant flies straight ahead. Try f(x) = 0", Game.Label("panelHint/Label"));
        Game.Fire("0");
        Assert.Equal("panelWin", Game.Outcome());
        Assert.Equal(3, gm.getScoreForLevel(0));
        Assert.Equal(3, Engine.Active().Count(g => Engine.PathMatches(g, "TakenStarAnchor/Star(Clone)")));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Game.Do("key return", "wait 0.04");
        Assert.Equal(1, gm.getCurrentLevel());
        Assert.Equal("Testlevel", Engine.sceneName);
    }

    [Fact]
    public void EveryLevelIsWonByTheFunctionItsHintSuggestsAndTheCreditsFollow()
    {
        NewAndBetterGameManager gm = Game.Fresh();
        Game.Do("press Play", "wait 0.02");
        for (int level = 0; level < 15; level++)
        {
            string hint = Game.Label("panelHint/Label");
            Game.Fire(hint.Substring(hint.IndexOf("f(x) = ") + 7));
            Assert.True(Game.Outcome() == "panelWin", "level " + level + ": " + hint);
            Assert.Equal(3, gm.getScoreForLevel(level));
            Game.Do("press Continue", "wait 0.02");
        }
        Assert.Equal("Credits", Engine.sceneName);
        Game.Do("wait 6");
        Assert.Equal("MainMenu", Engine.sceneName);
        Assert.DoesNotContain(Game.Log, line => !line.StartsWith("[scene"));
    }

    [Fact]
    public void NotGoodEnoughWhenTheTargetIsHitWithTooFewPoints()
    {
        NewAndBetterGameManager gm = Game.Fresh("MainMenu", null, ("level", 1));
        Game.Do("press Play", "wait 0.02");
        Game.Fire("x^2/32");
        Assert.Equal("panelNotGoodEnough", Game.Outcome());
        Assert.Equal(0, gm.getScoreForLevel(1));
        Game.Do("key return", "wait 0.04");
        Assert.Null(Game.Find("panelHint"));
        Assert.True(Game.Drawn("TextField (45, 9, 274, 32) x^2/32"));
    }

    [Theory]
    [InlineData("x^3", "key return")]
    [InlineData("x*", "key r")]
    public void AMissShowsTheLosePanelAndRetryKeepsTheFunction(string f, string retry)
    {
        Game.Fresh();
        Game.Do("press Play", "wait 0.02");
        Game.Fire(f);
        Game.Do("wait 1.9");
        Assert.Null(Game.Find("panelLose"));
        Assert.Equal("panelLose", Game.Outcome());
        Game.Do(retry, "wait 0.04");
        Assert.Null(Game.Find("panelLose"));
        Assert.True(Game.Drawn("TextField (45, 9, 274, 32) " + f));
    }

    [Fact]
    public void TheMenuKeyLeavesOnceTheShotHasEnded()
    {
        Game.Fresh();
        Game.Do("press Play", "wait 0.02");
        Game.Fire("0");
        Game.Do("key m");
        Assert.Equal("Testlevel", Engine.sceneName);
        Game.Outcome();
        Game.Do("key m", "wait 0.02");
        Assert.Equal("MainMenu", Engine.sceneName);
    }

    [Fact]
    public void ThePlotKeyShowsTheGraph()
    {
        Game.Fresh();
        Game.Do("press Play", "key return", "wait 0.04", "type x/2", "click 260 90", "wait 0.04");
        Assert.True(Game.Drawn("Texture (512, 10, 409.6, 256)  300x178"));
    }

    [Fact]
    public void TheCalculatorKeysEditAtTheCaretAndItsSizeIsSaved()
    {
        Game.Fresh();
        Game.Do("press Play", "key return", "wait 0.04", "type 12", "click 190 90", "click 30 160", "click 230 60", "wait 0.02");
        Assert.True(Game.Drawn("TextField (45, 9, 274, 32) 1|2"));
        Game.Do("click 20 20");
        Assert.Equal(1, PlayerPrefs.GetInt("hideCalc"));
        Game.Do("wait 0.04", "type 3");
        Assert.False(Game.Drawn("Button (10, 148, 32, 32) 7"));
        Game.Do("wait 0.02");
        Assert.True(Game.Drawn("TextField (45, 9, 274, 32) 13|2"));
        Game.Do("click 20 20");
        Assert.Equal(0, PlayerPrefs.GetInt("hideCalc"));
        Game.Do("click 260 50", "wait 0.04");
        Assert.NotNull(Game.Find("Projectile(Clone)"));
    }
}
