using UnityEngine;
using Xunit;

public class WolframTests
{
    static readonly object relay = RelayServer.Start("http://127.0.0.1:8000");

    [Fact]
    public void ShotsAndPlotsGoThroughTheRelayWhenWolframIsChosen()
    {
        Assert.NotNull(relay);
        NewAndBetterGameManager gm = Game.Fresh("MainMenu", null, ("wolfram", 1));
        gm.reloadSettings();
        Game.Do("press Play", "key return", "wait 0.04", "type 0", "click 260 90");
        Assert.Equal("timeglass", Engine.cursor.name);
        Game.Do("wait 0.04");
        Assert.Null(Engine.cursor);
        Assert.True(Game.Drawn("Texture (512, 10, 409.6, 256) WWW texture 300x200"));
        Game.Do("key return");
        Assert.Equal("timeglass", Engine.cursor.name);
        Assert.Equal("panelWin", Game.Outcome());
        Assert.Equal(3, gm.getScoreForLevel(0));
        Assert.Null(Engine.cursor);

        Game.Do("press Retry", "wait 0.04", "key backspace", "type foo", "key return", "wait 0.04");
        Assert.NotNull(Game.Find("panelLose"));

        Game.Fresh("Hotseat", null, ("wolfram", 1));
        gm.reloadSettings();
        Game.Do("key return", "wait 0.04", "type 0", "key return", "wait 0.1");
        Assert.NotNull(Game.Find("spawn(Clone)/Projectile(Clone)"));
    }

    [Fact]
    public void AShotPastTheRightBoundIsAMissAtTheHighestSpeed()
    {
        Assert.NotNull(relay);
        Game.Fresh("MainMenu", null, ("wolfram", 1), ("speed", 10)).reloadSettings();
        Game.Do("press Play", "wait 0.02");
        Game.Fire("x/3");
        Assert.Equal("panelLose", Game.Outcome());
        Assert.DoesNotContain(Game.Log, line => line.Contains("Exception"));
    }
}
