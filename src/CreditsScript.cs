using UnityEngine;

public class CreditsScript : MonoBehaviour {

	// credit screen
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	// (returnerer til menyscreenen naar credits er ferdig)
	void finishedCredits() {
		// The only thing this script does.
		Application.LoadLevel("MainMenu");
	}
}
