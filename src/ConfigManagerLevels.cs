using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The level half of ConfigManager: the dictionary the scripts read for one level of the loaded
/// set, the levels of each theme and the theme names.
/// </summary>
public partial class ConfigManager
{
    /// <summary>
    /// The level's dictionary is kept until another level or set is loaded. Vectors are "x y z";
    /// lists of them end each item with ",", and are empty when the level has none.
    /// </summary>
    public Dictionary<string, string> getLevelConfig(int level, string levelset)
    {
        if (levelconfig != null && this.level == level)
        {
            return levelconfig;
        }
        XmlNode node = levels.SelectNodes("/levels/level").Item(level);
        XmlNode bounds = node["bounds"];
        levelconfig = new Dictionary<string, string>();
        levelconfig.Add("theme", getTheme(int.Parse(node["theme"].InnerText)));
        levelconfig.Add("campos", vector(node.SelectSingleNode("camera/pos")));
        levelconfig.Add("camrot", vector(node.SelectSingleNode("camera/rot")));
        levelconfig.Add("light", vector(node["light"]));
        levelconfig.Add("cannonpos", vectors(node.SelectNodes("cannon/pos")));
        levelconfig.Add("cannonrot", vectors(node.SelectNodes("cannon/rot")));
        levelconfig.Add("stars", vectors(node.SelectNodes("star")));
        levelconfig.Add("antistars", vectors(node.SelectNodes("antistar")));
        levelconfig.Add("starfragments", vectors(node.SelectNodes("starfragment")));
        levelconfig.Add("target", vector(node["target"]));
        levelconfig.Add("bounds", bounds["lowerx"].InnerText + " " + bounds["upperx"].InnerText + " "
            + bounds["lowery"].InnerText + " " + bounds["uppery"].InnerText);
        levelconfig.Add("hint", node["hint"] == null ? String.Empty : node["hint"].InnerText);
        this.level = level;
        return levelconfig;
    }

    // "x y z" of a node with x, y and an optional z child.
    private static string vector(XmlNode node)
    {
        return node["x"].InnerText + " " + node["y"].InnerText + " " + (node["z"] == null ? "0" : node["z"].InnerText);
    }

    private static string vectors(XmlNodeList nodes)
    {
        string all = String.Empty;
        foreach (XmlNode node in nodes)
        {
            all += vector(node) + ",";
        }
        return all;
    }

    /// <summary>
    /// The indices, in the set's order, of the levels whose theme is this one.
    /// </summary>
    public int[] levelsInTheme(int theme)
    {
        List<int> found = new List<int>();
        XmlNodeList levelNodeList = levels.SelectNodes("/levels/level");
        for (int i = 0; i < levelNodeList.Count; i++)
        {
            if (int.Parse(levelNodeList[i]["theme"].InnerText) == theme)
            {
                found.Add(i);
            }
        }
        return found.ToArray();
    }

    public string[] getThemeNames()
    {
        if (themenames == null)
        {
            XmlNodeList nodelist = themes.SelectNodes("/themes/theme");
            themenames = new string[nodelist.Count];
            for (int i = 0; i < nodelist.Count; i++)
            {
                themenames[i] = nodelist[i].InnerText;
            }
        }
        return themenames;
    }
}
