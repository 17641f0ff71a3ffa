using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the host's own scenes, from a fresh game manager and empty settings.
static class Game
{
    public static List<string> Log = new List<string>();

    public static NewAndBetterGameManager Fresh(string scene = "MainMenu", string prefs = null, params (string key, object value)[] settings)
    {
        Log.Clear();
        Engine.Log = Log.Add;
        typeof(NewAndBetterGameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Start(prefs, scene);
        foreach (var (key, value) in settings)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, (string)value);
        }
        Engine.Frame();
        return NewAndBetterGameManager.getGameManager();
    }

    public static string Do(params string[] commands) => string.Concat(commands.Select(Host.Command));

    public static GameObject Find(string path) => GameObject.Find(path);

    public static string Label(string path) => Find(path).GetComponent<UILabel>().text;

    public static bool Drawn(string part) => Engine.drawn.Any(d => d.Contains(part));

    // Plays the current level from its start: closes the hint when shown and fires f.
    public static void Fire(string f)
    {
        if (Find("panelHint") != null) Do("key return");
        Do("wait 0.04", "type " + f, "key return");
    }

    // The level's end: runs until a panel shows, at most 20 s.
    public static string Outcome()
    {
        string[] panels = { "panelWin", "panelNotGoodEnough", "panelLose" };
        for (int i = 0; i < 1000; i++)
        {
            string shown = panels.FirstOrDefault(p => Find(p) != null);
            if (shown != null) return shown;
            Engine.Frame();
        }
        return "none";
    }
}
