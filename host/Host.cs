// The host example: it plays the engine's part for the game's scripts. It registers the scenes and
// the prefabs with the names, tags and components the scripts look up, starts a scene and reads
// commands, one a line: type TEXT, key NAME, click X Y, press PATH[#N], wait SECONDS, screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Host stands in for the engine for the game's scripts. Main calls Start once, and Start registers
/// every scene and prefab before loading the first scene. After that, Command runs one input line
/// at a time until Engine.quit is set or input ends.
/// </summary>
public static class Host
{
    /// <summary>
    /// These four theme folders become "Themes/NAME/" prefab paths in Register, and Register also
    /// adds a "Hotseat" folder that is not in this array.
    /// </summary>
    public static readonly string[] Themes = { "Grassland", "Desert", "Space", "Subsea" };

    // dotnet run --project host [-- [--prefs FILE] [SCENE]]
    public static void Main(string[] args)
    {
        // This is the default prefs path, taken relative to the working directory, unless "--prefs
        // FILE" replaces it.
        string prefs = "game.prefs";
        List<string> scene = new List<string>();
        // "--prefs" uses up the argument after it. Every other argument is joined with spaces into
        // the scene name, so "Theme Screen" can be given as two words.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[++i];
            else scene.Add(args[i]);
        }
        Start(prefs, scene.Count > 0 ? string.Join(" ", scene) : "MainMenu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Console.Write(Command(line));
        // Prefs are saved whether the loop ended through Engine.quit or at the end of input.
        PlayerPrefs.Save();
    }

    public static void Start(string prefsFile, string scene)
    {
        // quit is reset here so Start can be called again after an earlier run set it.
        Engine.quit = false;
        // Prefs are opened, and scenes and prefabs registered, before LoadNow, which builds the
        // named scene from what AddScene stored in Register.
        PlayerPrefs.Open(prefsFile);
        Register();
        Engine.LoadNow(scene);
    }

    // Runs one command and returns what it prints besides the log.
    public static string Command(string line)
    {
        // The split keeps the rest of the line intact as one argument, so "type 2 * x" types "2 *
        // x", spaces included.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "type": Engine.Type(arg); break;
            case "key": Engine.Key(arg); break;
            case "click":
                // Numbers are read with the invariant culture, so "click 1.5 2" gives (1.5, 2) in
                // any locale. Text that is not a number, or fewer than two numbers, throws from
                // here and is not caught in this method.
                float[] xy = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Engine.Click(xy[0], xy[1]);
                break;
            case "press": return Engine.Press(arg) ? string.Empty : "nothing to press at " + arg + "\n";
            case "wait": Engine.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "screen": return Screen();
            // A blank or whitespace-only line trims to "", so it does nothing and prints nothing.
            case "": break;
            default: return "unknown command: " + line + "\n";
        }
        return string.Empty;
    }

    public static string Screen()
    {
        // Time is printed with two decimals, so 1.5 seconds reads "1.50".
        StringBuilder s = new StringBuilder("scene " + Engine.sceneName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
        foreach (string d in Engine.drawn) s.Append("  drawn ").Append(d).Append('\n');
        foreach (GameObject g in Engine.Active())
        {
            UILabel label = g.GetComponent<UILabel>();
            // An object with a UILabel shows its text, and any other object shows its position.
            // Each is named by its full path.
            s.Append(label != null ? "  label " + Path(g) + ": " + label.text : "  object " + Path(g) + " " + g.transform.position).Append('\n');
        }
        s.Append("  cursor " + (Engine.cursor == null ? "arrow" : Engine.cursor.name) + "\n");
        return s.ToString();
    }

    /// <summary>
    /// This walks up through the parents. For example, the label under the Play button prints as
    /// "Play/Label".
    /// </summary>
    static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>
    /// The tag is set only when one is given. The parent is attached after the components are
    /// created.
    /// </summary>
    static GameObject Make(string name, string tag, GameObject parent, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject g = Make(name, null, parent, typeof(UILabel));
        g.GetComponent<UILabel>().text = text;
        return g;
    }

    // An NGUI button: a collider and a message sent to target (itself when null) on a click.
    static GameObject Button(string name, GameObject parent, GameObject target, string function, params Type[] components)
    {
        // The caller's components come first, followed by the collider and UIButtonMessage, so
        // Knapp carries UIButton and ButtonClickScript next to the message sender.
        GameObject g = Make(name, null, parent, components.Append(typeof(BoxCollider)).Append(typeof(UIButtonMessage)).ToArray());
        UIButtonMessage message = g.GetComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return g;
    }

    static UICheckbox Check(string name, GameObject receiver, string function, bool on)
    {
        // Checkboxes are never parented. A null function means UICheckbox.Set sends nothing for
        // that box.
        UICheckbox box = Make(name, null, null, typeof(BoxCollider), typeof(UICheckbox)).GetComponent<UICheckbox>();
        box.isChecked = on;
        box.eventReceiver = receiver;
        box.functionName = function;
        return box;
    }

    static void Radio(params UICheckbox[] group)
    {
        // Every box in a group shares the same array, which includes itself, so checking one
        // unchecks whichever other box was checked.
        foreach (UICheckbox box in group) box.radioGroup = group;
    }

    static GameObject AsPrefab(string path, GameObject g)
    {
        // The object is returned after registration, so children can still be added to the
        // registered prefab.
        Resources.Register(path, g);
        return g;
    }

    /// <summary>
    /// The object's name is the last path segment, so "Themes/Space/Target" creates an object named
    /// "Target".
    /// </summary>
    static GameObject Prefab(string path, string tag, params Type[] components) => AsPrefab(path, Make(path.Split('/').Last(), tag, null, components));

    public static void Register()
    {
        // Scene builders run only when a scene loads. The prefabs below are built once, inside
        // Register itself.
        Engine.AddScene("MainMenu", () =>
        {
            GameObject menu = Make("MainMenu", null, null, typeof(MainMenuScript));
            // Only Play gets a child label. The other buttons send "on" + name + "Clicked", for
            // example onLevelsClicked, to the MainMenuScript object.
            Label("Label", Button("Play", null, menu, "onPlayClicked"), "Play");
            foreach (string b in new[] { "Levels", "Options", "Hotseat", "Quit", "Tutorial" }) Button(b, null, menu, "on" + b + "Clicked");
        });
        Engine.AddScene("Testlevel", () =>
        {
            Make("LevelManager", "GameManager", null, typeof(LevelManager));
            Make("TakenStarAnchor", null, null, typeof(StarAnchorScript));
            Make("Wolfram", "Wolfram", null, typeof(Wolfram));
        });
        Engine.AddScene("Settings", () =>
        {
            GameObject settings = Make("Settings", null, null, typeof(SettingsScript));
            // Only the first box of each of these pairs has a function. For example, clicking
            // Degrees checks it and unchecks RadiansBox, which then sends onRadians(false).
            Radio(Check("RadiansBox", settings, "onRadians", true), Check("Degrees", settings, null, false));
            Radio(Check("log10", settings, "onLogbase", true), Check("e", settings, null, false));
            Radio(Check("Local", settings, "onWolfram", true), Check("Wolfram", settings, null, false));
            // Every speed box has its own function, so a click reports true for the new speed and
            // false for the old one.
            Radio(Check("2", settings, "onSpeed2", false), Check("5", settings, "onSpeed5", true), Check("10", settings, "onSpeed10", false));
            Check("Grid", settings, "onGrid", true);
            Check("Yes", settings, "onHints", true);
            Button("Save", null, settings, "onSave");
            Button("Menu", null, settings, "onMenu");
        });
        Engine.AddScene("Theme Screen", () => Make("ThemeButtons", null, null, typeof(CreateThemeButtonsScript)));
        Engine.AddScene("Level Screen", () =>
        {
            Make("LevelButtons", null, null, typeof(CreateLevelButtonsScript));
            // With no target, each button's click message goes to its own ButtonClickScript.
            Label("Label", Button("Menu", null, null, "onMenuClick", typeof(ButtonClickScript)), "Menu");
            Label("Label", Button("Back", null, null, "onBackClick", typeof(ButtonClickScript)), "Back");
        });
        // Both scripts sit on the same object, so CreditsRoll's SendMessage reaches CreditsScript.
        Engine.AddScene("Credits", () => Make("Credits", null, null, typeof(CreditsScript), typeof(CreditsRoll)));
        Engine.AddScene("Hotseat", () =>
        {
            // This uses the same name and tag as Testlevel's manager but a Hotseat component, so
            // scripts that look up "GameManager" find it in either scene.
            Make("LevelManager", "GameManager", null, typeof(Hotseat));
            Make("Parent", null, null);
            Make("Wolfram", "Wolfram", null, typeof(Wolfram));
        });
        Engine.AddScene("Editor", () => Make("EditorManager", null, null, typeof(EditorManager)));

        Prefab("Calculator", null, typeof(Calculator));
        Prefab("spawn", null, typeof(ShooterScript));
        Prefab("spawn2", null, typeof(ShooterScript));
        Prefab("Light", null);
        // LineMat is registered as a Material rather than a GameObject.
        Resources.Register("LineMat", new Material());

        GameObject popups = Prefab("Popupmenu", null);
        foreach (string panel in new[] { "panelWin", "panelLose", "panelNotGoodEnough", "panelHint" })
        {
            // Each panel is tagged with its own name. Its buttons target the panel itself, so
            // popUpWinScript receives their messages.
            GameObject p = Make(panel, panel, popups, typeof(popUpWinScript));
            if (panel == "panelHint")
            {
                Label("Label", p, string.Empty);
                Button("Continue", p, p, "onHintClick");
                continue;
            }
            // Only panelWin gets Continue in addition to Retry and Menu. panelHint returned above
            // with just a label and Continue.
            if (panel == "panelWin") Button("Continue", p, p, "onContinueClick");
            Button("Retry", p, p, "onRetryClick");
            Button("Menu", p, p, "onMenuClick");
        }

        GameObject hotseatMenu = Prefab("HotseatMenu", null);
        foreach (string popup in new[] { "Player1Popup", "Player2Popup", "WinnerPopup" })
        {
            GameObject p = Make(popup, popup, hotseatMenu, typeof(popUpHotseat));
            // popup[6] is the player digit: "Player1Popup" gives "Player 1's turn". The winner
            // popup's label is named WinnerLabel and starts empty.
            Label(popup == "WinnerPopup" ? "WinnerLabel" : "Label", p, popup == "WinnerPopup" ? string.Empty : "Player " + popup[6] + "'s turn");
            Button("Continue", p, p, "onContinueClick");
            Button("Menu", p, p, "onMenuClick");
            Button("New Game", p, p, "onNewGameClick");
        }

        // With no target set, a Knapp click sends onButtonClicked to the button's own
        // ButtonClickScript.
        GameObject knapp = AsPrefab("Knapp", Button("Knapp", null, null, "onButtonClicked", typeof(UIButton), typeof(ButtonClickScript)));
        Label("Label", knapp, string.Empty);
        Label("PoengLabel", knapp, string.Empty);
        Make("Background", null, knapp, typeof(UISprite));

        GameObject themeKnapp = AsPrefab("themeKnapp", Button("themeKnapp", null, null, "onClick", typeof(UIImageButton), typeof(themeButtonClick)));
        Label("themeName", themeKnapp, string.Empty);
        Label("themeScore", themeKnapp, string.Empty);
        // The image button's target is the Background sprite child, so pressing swaps that
        // sprite's name.
        themeKnapp.GetComponent<UIImageButton>().target = Make("Background", null, themeKnapp, typeof(UISprite)).GetComponent<UISprite>();

        // Every folder, Hotseat included, gets Projectile, the two explosions and Camera. Only the
        // four listed themes go past the continue.
        foreach (string theme in Themes.Append("Hotseat"))
        {
            string folder = "Themes/" + theme + "/";
            Prefab(folder + "Projectile", null, typeof(Projectile), typeof(Collider));
            // Only the Subsea cannon explosion carries BubbleCreatorScript.
            Prefab(folder + "Cannonexplosion", null, theme == "Subsea" ? new[] { typeof(BubbleCreatorScript) } : new Type[0]);
            Prefab(folder + "Targetexplosion", null);
            Prefab(folder + "Camera", null, typeof(Camera), typeof(Grid));
            if (theme == "Hotseat") continue;
            Prefab(folder + "Cannon", null);
            // Star, Antistar and Starfragment share the "Star" tag. Rotate is added only to Star.
            Prefab(folder + "Star", "Star", typeof(MoveStar), typeof(Rotate), typeof(Collider));
            Prefab(folder + "Antistar", "Star", typeof(MoveStar), typeof(Collider));
            Prefab(folder + "Starfragment", "Star", typeof(MoveStar), typeof(FragmentScript), typeof(Collider));
            // The Space target also gets Animation and LaserEEgg.
            Prefab(folder + "Target", "Enemy", theme == "Space" ? new[] { typeof(DestroyTarget), typeof(Collider), typeof(Animation), typeof(LaserEEgg) } : new[] { typeof(DestroyTarget), typeof(Collider) });
        }
        Prefab("Themes/Subsea/Bubble", null, typeof(BubbleScript));
        // In hotseat, both cannons are "Enemy" targets with DestroyTarget, and the star is tagged
        // "Hindring".
        Prefab("Themes/Hotseat/Cannon1", "Enemy", typeof(DestroyTarget), typeof(Collider));
        Prefab("Themes/Hotseat/Cannon2", "Enemy", typeof(DestroyTarget), typeof(Collider));
        Prefab("Themes/Hotseat/Star", "Hindring", typeof(DestroyTarget), typeof(Collider));

        Prefab("Editor/cannon", "testing");
        foreach (string element in new[] { "Editorstar", "Editorantistar", "Editortarget" })
        {
            GameObject e = Prefab("Editor/" + element, "element", typeof(ElementScript));
            // Each editor element gets four arrow children one unit out from its centre: MoveUp at
            // (0, 1, 0), MoveLeft at (-1, 0, 0), and so on.
            foreach (string arrow in new[] { "MoveUp", "MoveDown", "MoveLeft", "MoveRight" })
                Make(arrow, null, e, typeof(MoveElementScript), typeof(Collider)).transform.localPosition =
                    new Vector3(arrow == "MoveLeft" ? -1 : arrow == "MoveRight" ? 1 : 0, arrow == "MoveUp" ? 1 : arrow == "MoveDown" ? -1 : 0, 0);
        }
    }

    // The credits roll for five seconds, then tell CreditsScript that they are finished.
    class CreditsRoll : MonoBehaviour
    {
        /// <summary>
        /// This holds the seconds the credits have been running, summed from each frame's delta
        /// time.
        /// </summary>
        float shown;

        void Update()
        {
            shown += Time.deltaTime;
            if (shown >= 5) SendMessage("finishedCredits");
        }
    }
}
