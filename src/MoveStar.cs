/*
 * On onDamage, parks the star under the shared TakenStarAnchor, registers it there and hides it.
 */
using UnityEngine;

public class MoveStar : MonoBehaviour {
	static GameObject anchor;

	// Use this for initialization
	void Start () {
		if(anchor == null)
			anchor = GameObject.Find ("TakenStarAnchor");
	}

	void onDamage(){
		transform.parent = anchor.transform;
		anchor.SendMessage ("addObject", gameObject);
		gameObject.SetActive (false);
	}
}
