/*
 * Holds game configuration: user settings read from Unity PlayerPrefs, a themes XML document
 * loaded from Resources, and a level-set XML document loaded either from Resources or from a file.
 * The constructor loads the settings, sets up the shared '.'-decimal number format that the
 * parsers use, and loads the themes. loadLevelsConfig must run before the level queries. It also
 * clears the cached level data, so that data is rebuilt for the new set.
 */
using System;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

public partial class ConfigManager
{
    /// <summary>
    /// Static, so all instances share it; each constructor call assigns it again, and getNFI
    /// exposes it.
    /// </summary>
    private static NumberFormatInfo nfi;
    private XmlDocument themes;
    private XmlDocument levels;

    private Dictionary<string, string> levelconfig = null;

    private string path;

    private static readonly String configpath = "Config/";


    private bool customtheme;
    private bool radians = true;
	private float logbase = 10;
    private bool grid=true;
	private bool hints = true;
    private int speed = 5;
    private bool wolfram = false;
    private bool hideCalc = false;

    private int level = -1;
    /// <summary>
    /// Cache filled by getLevelsInThemes; reset to null whenever a new level set is loaded.
    /// </summary>
    private int[][] levelsInThemes=null;

    private string[] themenames;

    public ConfigManager()
    {
        loadSettings();
        //initialize datastructures
        nfi = new NumberFormatInfo();
        nfi.NumberDecimalSeparator = ".";
        path = UnityEngine.Application.dataPath;
        // Overwrites the data path, so file-based level sets are opened under the relative
        // "Config/" prefix.
        path = configpath;
        themes = new XmlDocument();
        themes.LoadXml((Resources.Load(configpath + "themes") as TextAsset).text);
    }

    /// <summary>
    /// Each setting starts at its default, and a stored 0 switches it (for speed, an allowed stored
    /// value replaces it). A missing key is written back with its default, so later reads find it.
    /// </summary>
    public void loadSettings()
    {
        radians = true;
        if (PlayerPrefs.HasKey("radians"))
        {
            if (PlayerPrefs.GetInt("radians") == 0)
            {
                radians = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("radians", 1);
        }

        logbase = 10;
        if (PlayerPrefs.HasKey("logbase"))
        {
            if (PlayerPrefs.GetInt("logbase") == 0)
            {
                // A stored 0 selects the natural log (e ≈ 2.7182817); any other stored value keeps
                // base 10.
                logbase = 2.7182817f;
            }
        }
        else
        {
            PlayerPrefs.SetInt("logbase", 1);
        }

        grid = true;
        if (PlayerPrefs.HasKey("grid"))
        {
            if (PlayerPrefs.GetInt("grid") == 0)
            {
                grid = false;
            }
        }
        else
        {
            PlayerPrefs.SetInt("grid", 1);
        }

		hints = true;
		if (PlayerPrefs.HasKey("hints"))
		{
			if (PlayerPrefs.GetInt("hints") == 0)
			{
				hints = false;
			}
		}
		else
		{
			PlayerPrefs.SetInt("hints", 1);
		}

        speed = 5;
        if (PlayerPrefs.HasKey("speed"))
        {
            int savedspeed = PlayerPrefs.GetInt("speed");
            // Only 2, 5 or 10 are accepted; any other stored value, such as 7, leaves speed at 5.
            if (savedspeed == 5 || savedspeed == 2 || savedspeed == 10)
            {
                speed = savedspeed;
            }
        }
        else
        {
            PlayerPrefs.SetInt("speed", speed);
        }

        wolfram = false;
        if (PlayerPrefs.HasKey("wolfram"))
        {
            int w = PlayerPrefs.GetInt("wolfram");
            if (w != 0)
            {
                wolfram = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("wolfram", 0);
        }

        hideCalc = false;
        if (PlayerPrefs.HasKey("hideCalc"))
        {
            int x = PlayerPrefs.GetInt("hideCalc");
            if (x != 0)
            {
                hideCalc = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("hideCalc", 0);
        }
    }
    

    /// <summary>
    /// Takes the theme node at the given index and turns its name into a Resources folder prefix;
    /// an empty name gives "Themes/Default/".
    /// </summary>
    private string getTheme(int theme)
    {
        string themename = themes.SelectNodes("/themes/theme").Item(theme).InnerText;
        if (themename.Equals(String.Empty))
        {
            themename = "Default";

        }
        themename = "Themes/" + themename + "/";
        return themename;
    }

    public void loadLevelsConfig(string levels)
    {
        levelconfig = null;
        levelsInThemes = null;
        this.levels = new XmlDocument();
        // A first word of "Resources" means the second word names a text asset under Config/, as
        // in "Resources levels1"; otherwise the whole string is a file name appended to path.
        if (levels.Split(' ')[0].Equals("Resources")) {
            this.levels.LoadXml((Resources.Load(configpath+ levels.Split(' ')[1]) as TextAsset).text);
        } else {
            StreamReader filereader = new StreamReader(File.OpenRead(path + levels));
            this.levels.LoadXml(filereader.ReadToEnd());
            filereader.Close();
        }
    }
    
    public int getNumberOfLevelsInCurrentSet()
    {
        XmlNodeList levelNodeList = levels.SelectNodes("/levels/level");
        return levelNodeList.Count;
    }

    public string getLevelBounds()
    {
        return getLevelConfig(level, "TODO")["bounds"];
    }

    public static NumberFormatInfo getNFI() {
        return nfi;
    }

    public bool isDrawGridOn() {
        return grid;
    }

    public bool isHintsOn()
    {
        return hints;
    }

    public bool usingRadians()
    {
        return radians;
    }

    public float getLogbase()
    {
        return logbase;
    }

    public int getSpeed()
    {
        return speed;
    }

    public bool useWolfram()
    {
        return wolfram;
    }

    private int getNumberOfThemes() {
        XmlNodeList nodelist = themes.SelectNodes("/themes/theme");
        return nodelist.Count;
    }

    /// <summary>
    /// On the first call, builds one int array per theme through levelsInTheme; later calls return
    /// the cached result until loadLevelsConfig clears it.
    /// </summary>
    public int[][] getLevelsInThemes() {
        if (levelsInThemes != null) {
            return levelsInThemes;
        }
        List<int[]> levelsInThemesList = new List<int[]>();
        for (int i = 0; i < getNumberOfThemes(); i++)
        {
            levelsInThemesList.Add(levelsInTheme(i));
        }
        levelsInThemes = levelsInThemesList.ToArray();
        return levelsInThemes;
    }

    public bool calcIsHidden() {
        return hideCalc;
    }
}
