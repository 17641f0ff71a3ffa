using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    static Vector3 Local(string name) => Game.Find(name).transform.localPosition;

    [Fact]
    public void ElementsArePlacedOnTheFormulaMovedClearedAndSaved()
    {
        Game.Fresh("Editor");
        Game.Do("click 20 20", "type x^2/8+3", "click 170 15", "type 4", "click 210 15", "click 260 15", "wait 0.02");
        Assert.Equal(new Vector3(4, 2, 0), Local("Editortarget(Clone)"));
        Assert.Equal(new Vector3(4, 2, 0), Local("Editorstar(Clone)"));
        Game.Do("click 310 55", "type 6", "click 310 80", "type 1", "click 380 65", "click 910 15", "type 2", "click 960 15");
        Game.Do("press Editorantistar(Clone)/MoveUp", "press Editorstar(Clone)/MoveLeft");
        Assert.Equal(new Vector3(6, 3, 0), Local("Editorantistar(Clone)"));
        // MoveLeft took the star from (4, 2), asserted above, to x = 2, so it moved two units, not
        // one.
        Assert.Equal(new Vector3(2, 2, 0), Local("Editorstar(Clone)"));
        Game.Do("click 360 15", "wait 0.02");
        Assert.Equal(new Vector3(18, 40.5f, 0), Local("Editortarget(Clone)"));
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("element").Length);
        Game.Do("click 1060 15", "wait 0.02");
        Assert.Equal(new[] { "Editortarget(Clone)" }, GameObject.FindGameObjectsWithTag("element").Select(g => g.name));
        Game.Do("click 760 15", "type testlevel", "click 810 15");
        string saved = File.ReadAllText("Data/testlevel.xml");
        Assert.Contains("<cannon>", saved);
        Assert.Contains("<target>", saved);
        Assert.Contains("<lowerx>0</lowerx>", saved);
        // The saved level is deleted so that it does not stay behind in Data after the run.
        File.Delete("Data/testlevel.xml");
    }
}
