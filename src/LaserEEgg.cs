/*
 * Enables the object's Animation on start with a one-in-100 chance and disables it otherwise.
 */
using UnityEngine;

public class LaserEEgg : MonoBehaviour {
	public LaserEEgg () {
	}

	// Use this for initialization
	void Start () {
		int rand = Random.Range (0, 100);
		if (rand < 99) {
			gameObject.GetComponent<Animation>().enabled = false;
		} else {
			gameObject.GetComponent<Animation>().enabled = true;
		}
	}
}
