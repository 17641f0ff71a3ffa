using UnityEngine;

public class popUpHotseat : MonoBehaviour {
	private GameObject lm;

	// Use this for initialization
	void Start () {
		lm = GameObject.FindGameObjectWithTag ("GameManager");
	}

	// Update is called once per frame
	void Update () {

	}

	void onContinueClick(){
		// Delivered by name to the object tagged GameManager, which needs a Continue method.
		lm.SendMessage ("Continue");

	}

	void onMenuClick(){
		Application.LoadLevel ("MainMenu");
	}

	void onNewGameClick(){
		// Reloads the current scene from scratch.
		Application.LoadLevel (Application.loadedLevel);
	}
}
