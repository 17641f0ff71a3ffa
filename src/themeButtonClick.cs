using UnityEngine;

public class themeButtonClick : MonoBehaviour {

	private NewAndBetterGameManager gm;
	/*
	 * Method: Star starts the button
	 * Inputs: None
	 * Outputs: None
	 * 
	 * */
	void Start () {
		gm = NewAndBetterGameManager.getGameManager();
	}
	/*
	 * Method: Update updates the scene
	 * Inputs: None
	 * Outputs: None
	 * 
	 * */
	void Update () {
	
	}
	/*
	 * Method: onClick loads the level screen when a theme button is clicked
	 * Inputs: None
	 * Outputs: None
	 * 
	 * */
	void onClick(){	
		// Requires a child named themeName holding a UILabel, otherwise the lookup throws before
		// any theme is set.
		UILabel themeLabel = gameObject.transform.FindChild("themeName").gameObject.GetComponent<UILabel>();
		string[] themeNames = gm.getThemeNames();
		int themenum = 0;
		// With no match, themenum stays 0 and the first theme opens; with duplicate names, the
		// last match is used.
		for(int i = 0; i < themeNames.Length; i++){
			if(themeLabel.text.Equals(themeNames[i])){
				themenum = i;//set the theme number = i
			}
		}
		gm.setThemelevelsScreen(themenum); // Call GM to set the theme
		Application.LoadLevel("Level Screen");//Go to the level screen
	}
}
