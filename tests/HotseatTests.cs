using UnityEngine;
using Xunit;

public class HotseatTests
{
    static void RunUntil(string popup)
    {
        for (int i = 0; i < 1000 && Game.Find(popup) == null; i++) Engine.Frame();
    }

    [Fact]
    public void TwoPlayersTakeTurnsUntilOneHitsTheOtherCannon()
    {
        Random.InitState(5);
        Game.Fresh("Hotseat");
        Assert.NotNull(Game.Find("Player1Popup"));
        Game.Do("key return", "wait 0.04", "type 0", "key return");
        RunUntil("Player2Popup");
        Assert.Null(Game.Find("Player1Popup"));
        Game.Do("press Continue", "wait 0.04");
        Assert.Equal(20, Game.Find("Camera(Clone)").transform.position.z, 3);
        Assert.Equal(180, Game.Find("Camera(Clone)").transform.rotation.eulerAngles.y, 3);
        Game.Do("type x*(30-x)/25", "key return");
        RunUntil("WinnerPopup");
        Assert.Equal("Player 2 won!", Game.Label("WinnerPopup/WinnerLabel"));
        Game.Do("press WinnerPopup/New Game", "wait 0.02");
        Assert.NotNull(Game.Find("Player1Popup"));
        Game.Do("press Player1Popup/Menu", "wait 0.02");
        Assert.Equal("MainMenu", Engine.sceneName);
    }
}
