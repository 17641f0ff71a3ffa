using UnityEngine;

public class Rotate : MonoBehaviour {
	private static float rotationspeed = 180f;	
	float yrot = 0;

	// Use this for initialization
	void Start () {
		yrot = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// 180 degrees per second. yrot is never wrapped.
		yrot = yrot + Time.deltaTime * rotationspeed;
		transform.rotation = Quaternion.Euler(0,yrot,0);
	}
}
