using System;
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
	private NewAndBetterGameManager gameManager;
	private int level;
	private GameObject play;
	
	void Start () 
	{
		gameManager = NewAndBetterGameManager.getGameManager();

		// The saved level comes from PlayerPrefs, falling back to 0 when no "level" key exists.
		if(PlayerPrefs.HasKey("level")){
			level = PlayerPrefs.GetInt("level");
		} else {
			level = 0;	
		}

		play = GameObject.Find("Play");

		// A score of zero relabels the Play button's "Label" child as "New Game".
		if(gameManager.getScore() == 0) {
			UILabel playLabel = play.gameObject.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
			playLabel.text = "New Game";
		}

		// A stored level of 15 wraps to 0, so play restarts from the first level.
		if(level == 15){
			level = 0;	
		}
	}

	//@ Use enter key to play
	void OnGUI(){
		if(Event.current.Equals(Event.KeyboardEvent("return"))) {
			// Enter does the same as the Play button, loading the level resolved in Start.
			gameManager.loadLevel(level);
		}
	}
	
	private void onPlayClicked() 
	{
		gameManager.loadLevel(level);
    }

    private void onTutorialClicked() 
    {

	}

	private void onLevelsClicked()
	{
		Application.LoadLevel("Theme Screen");
	}
	
	private void onQuitClicked() {
		Application.Quit();
	}
	
	private void onOptionsClicked() 
	{
		Application.LoadLevel("Settings");
	}
	
	private void onHotseatClicked() 
	{
		Application.LoadLevel("Hotseat");
	}
}
