/*
 * Sets up one level-selection button when it starts. Any button not named Menu or Back reads its
 * level number from the child label and maps it through the game manager's levels for the current
 * theme to a real level id. It then colours the button green when open, or red with clicks
 * disabled and a points hint when the score is too low. The click handlers load that real level,
 * the main menu, or the previous screen depending on the current theme.
 */
using UnityEngine;

public class ButtonClickScript : MonoBehaviour {
	// manager
	private NewAndBetterGameManager gm;
	
	// reel level
	private int realLevel;
	void Start () {
		gm = NewAndBetterGameManager.getGameManager ();
		
		UILabel label = gameObject.transform.FindChild ("Label").gameObject.GetComponent<UILabel> ();
		if (!gameObject.name.Equals("Menu") && !gameObject.name.Equals("Back")) {
			// Substring(6) skips a six-character prefix, which matches the "Level n" text written
			// by CreateLevelButtonsScript, so "Level 3" gives levelnr 3.
			int levelnr = int.Parse( label.text.Substring(6));
			// Labels are 1-based and the theme array is 0-based, so "Level 3" reads index 2.
			realLevel = gm.levelsInThemes()[gm.getThemeForScreen()][levelnr-1];
			// Real level 0 is always unlocked, and this branch also keeps the division in the next
			// test from dividing by zero.
			if(realLevel == 0) {
				UISprite background = gameObject.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
				background.color =Color.green;
				
				UIButton button = gameObject.GetComponent<UIButton>();
				button.hover = Color.green;
				button.pressed = Color.green;
				button.defaultColor = Color.green;
			}
			else if(gm.getScore() / realLevel < 2) {
				UISprite background = gameObject.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
				background.color = Color.red;

				
				// Turning off the collider is what blocks clicks; the red colour alone does not.
				this.collider.enabled = false;
				label = gameObject.transform.FindChild ("PoengLabel").gameObject.GetComponent<UILabel> ();
				// Shows the shortfall to 2 × realLevel, e.g. 3*2 - 5 = 1 point.
				label.text = "Need " +(realLevel*2-gm.getScore())+ " points";
			}
			else {
				UISprite background = gameObject.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
				background.color =Color.green;
				
				UIButton button = gameObject.GetComponent<UIButton>();
				button.hover = Color.green;
				button.pressed = Color.green;
				button.defaultColor = Color.green;
			}
			
			
			
		}
		
	}
	
	// naar kuben trykkes blir det kalt paa game manager for aa laste level
	private void onButtonClicked() {
		// Loads the mapped real level id, not the number shown on the label.
		gm.loadLevel (realLevel);
	}
	
	// gaar til menyscreen
	private void onMenuClick() {
		Application.LoadLevel("MainMenu");
	}
	
	// gaar til forrige screen
	private void onBackClick() {
		// Theme 3 goes back to the main menu instead of the theme screen.
		if(gm.getThemeForScreen()!=3){
			Application.LoadLevel("Theme Screen");
		}else{
			Application.LoadLevel("MainMenu");
		}
	}
	

	

}
