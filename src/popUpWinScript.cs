using UnityEngine;

/// <summary>
/// Handles win pop-up buttons using the level index captured at Start; retry sets the retry flag
/// before reloading.
/// </summary>
public class popUpWinScript : MonoBehaviour {
	private int lvl;
	private NewAndBetterGameManager gm;
	private GameObject levelManager;

	// Use this for initialization
	void Start () {
		gm = NewAndBetterGameManager.getGameManager ();
		lvl = gm.getCurrentLevel ();
		levelManager = GameObject.FindGameObjectWithTag ("GameManager");
	}

	void onMenuClick(){
		Application.LoadLevel ("MainMenu");
	}

	void onRetryClick(){
		gm.setRetry (true);
		gm.loadLevel (lvl);
	}

	void onContinueClick(){
		// Level 14 is treated as the last and leads to the Credits scene.
		if (lvl != 14) {
			gm.loadLevel (lvl + 1);
		}
		else
			Application.LoadLevel ("Credits");
	}
	void onHintClick () {
		gameObject.SetActive (false);
		levelManager.SendMessage ("continueHint");
	}
}
