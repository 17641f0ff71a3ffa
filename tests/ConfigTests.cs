using System.Linq;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void TheGameManagerReadsFifteenLevelsInFourThemes()
    {
        NewAndBetterGameManager gm = Game.Fresh();
        Assert.Equal(15, gm.numberOfLevelsInSet());
        Assert.Equal(new[] { "Grassland", "Desert", "Space", "Subsea", "Hotseat" }, gm.getThemeNames());
        // Taken in theme order, the levels give 0 to 14, each exactly once.
        Assert.Equal(Enumerable.Range(0, 15), gm.levelsInThemes().SelectMany(l => l));
        Assert.Empty(gm.levelsInThemes()[4]);
        string[] keys = { "theme", "campos", "camrot", "light", "cannonpos", "cannonrot", "stars", "antistars", "starfragments", "target", "bounds", "hint" };
        for (int level = 0; level < 15; level++)
        {
            gm.loadLevel(level);
            var config = gm.getConfigForLevel();
            Assert.Equal(keys, config.Keys);
            Assert.Equal(4, ConfigInterpreter.getInts(gm.getLevelBounds()).Length);
        }
        // The loop ends on level 14, so this is the theme of the last level.
        Assert.Equal("Themes/Subsea/", gm.getConfigForLevel()["theme"]);
        gm.loadLevel(9);
        Assert.Equal(5, ConfigInterpreter.getManyVec3s(gm.getConfigForLevel()["starfragments"]).Length);
        gm.loadLevel(0);
        // A level without fragments still has the key, with an empty value.
        Assert.Equal(string.Empty, gm.getConfigForLevel()["starfragments"]);
    }
}
