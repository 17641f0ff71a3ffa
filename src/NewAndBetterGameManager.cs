/*
 * Lazily created singleton, not a MonoBehaviour, kept in a static field so it survives scene
 * loads, holding the current level, theme choice, retry and hint flags and per-level best scores.
 * Construction switches to full screen at the current resolution, loads the built-in level set
 * through ConfigManager, sizes the score array to that set and then restores scores from
 * PlayerPrefs, so load runs only after the array exists. Most settings queries are forwarded to
 * ConfigManager.
 */
using UnityEngine;
using System;

using System.Collections.Generic;


public class NewAndBetterGameManager {
	static private NewAndBetterGameManager instance;
	int level; // the level we are currently on
	
	bool ourLevels;
	string lastFunction;
	int theme;
	bool retry;
	bool settHint;
	
	ConfigManager config;
	int[] tidligere;

	private NewAndBetterGameManager() {
		config = new ConfigManager ();
		
		Resolution res = Screen.currentResolution;
		Screen.SetResolution (res.width,res.height,true);
		
		loadLevelSet ("Resources levels");
		// Sized here only, from the built-in set; a level index at or beyond this length makes
		// score lookups throw.
		tidligere = new int [numberOfLevelsInSet ()];
		lastFunction = string.Empty;
		
		load ();
	}

	public static NewAndBetterGameManager getGameManager () {
		if (instance == null) {
			instance = new NewAndBetterGameManager ();
		}
		return instance;
	}
	
	public int getTidligere (int lvl) {
		return tidligere [lvl];
	}
	
	public void save () {
		string s = string.Empty;
		// Scores are stored as a comma-terminated list, so {3,0,5} becomes "3,0,5,".
		foreach (int i in tidligere) {
			s += i + ",";
		}
		PlayerPrefs.SetString ("poeng", s);
		PlayerPrefs.Save ();
	}
	
	public void load () {
		string[] poeng = PlayerPrefs.GetString ("poeng").Split (new char[] { ',' });
		// An absent key gives an empty string, which splits to a single empty entry, so nothing is
		// read.
		if (poeng [0] != string.Empty) {
			// Stops at the first empty entry, such as the one after the trailing comma, or when
			// either array runs out; unread levels keep 0.
			for (int i = 0; i < poeng.Length && i < tidligere.Length && !poeng [i].Equals (string.Empty); i++) {
				tidligere [i] = int.Parse (poeng [i]);
			}
		}
	}
	
	public int getScore () {
		int points = 0;
		foreach (int i in tidligere) {
			points = points + i;
		}
		return points;
	}
	
	public void setNyScore (int newScore) {
		// Scores are kept only while the built-in level set is loaded.
		if (!ourLevels)
			return;
		
		// Keeps the best score per level; a lower score changes nothing but the list is still
		// saved.
		if (tidligere [level] < newScore)
			tidligere [level] = newScore;
		save ();
	}

	public Dictionary<string,string> getConfigForLevel () {
		return config.getLevelConfig (level, "TODO");
	}

	// Poor man's overloading.
	public void loadLevel (int level) {
		// Moving to a different level clears the remembered function; reloading the same level
		// keeps it.
		if (this.level != level) {
			this.level = level;
			lastFunction = string.Empty;
		}
		
		PlayerPrefs.SetInt ("level", level);
		Application.LoadLevel ("Testlevel");
		settHint = false;
	}

	public void loadLevel () {
		// Reloads the scene without changing the level, PlayerPrefs or the hint flag.
		Application.LoadLevel ("Testlevel");
	}

	public void loadLevelSet (string levelset) {
		if (levelset.Equals ("Resources levels")) {
			ourLevels=true;
		} else {
			ourLevels=false;
		}
		config.loadLevelsConfig (levelset);
	}
	
	public int getCurrentLevel () {
		return level;
	}

	public int numberOfLevelsInSet () {
		return config.getNumberOfLevelsInCurrentSet ();
	}
	
	public void setLastFuction(string lastFunction){
		this.lastFunction=lastFunction;
	}

	public string getLastFuction(){
		return lastFunction;
	}

	public string getLevelBounds () {
		return config.getLevelBounds ();
	}
	
	public bool isDrawGridOn(){
		return config.isDrawGridOn();
	}
	
	public bool usingRadians (){
		return config.usingRadians ();
	}
	
	public float getLogbase () {
		return config.getLogbase ();
	}

	public bool isHintsOn () {
		return config.isHintsOn ();
	}

	public void reloadSettings () {
		config.loadSettings ();
	}

	public int getSpeed () {
		return config.getSpeed ();
	}

	public bool useWolfram () {
		return config.useWolfram ();
	}

	public int[][] levelsInThemes(){
		return config.getLevelsInThemes ();
	}

	public void setThemelevelsScreen (int theme) {
		this.theme = theme;
	}

	public int getThemeForScreen () {
		return theme;
	}

	public int getScoreForLevel (int level) {
		return tidligere [level];
	}

	// returns the score for a given theme
	public int getScoreForTheme (int theme) {
		// Sums the best scores of the level indexes the config lists for this theme.
		int[] levels = levelsInThemes () [theme];
		int score = 0;
		foreach (int level in levels) {
			score += tidligere [level];
		}
		return score;
	}

	public string[] getThemeNames () {
		return config.getThemeNames ();
	}

	// Used by the PopUpWinSkript to know if the player dies in a retry.
	public void setRetry(bool t){
		retry = t;
	}
	
	public bool getRetry(){
		return retry;
	}

	// Used to see if a hint has been shown in the current level.
	public void vistHint (bool t) {
		settHint = t;
	}

	public bool getvistHint () {
		return settHint;
	}

	// Must be called when everything has been initialised, i.e. called in the last possible moment.
	public bool calcIsHidden () {
		return config.calcIsHidden ();
	}
}
