using UnityEngine;

/// <summary>
/// Empty component with no behaviour; nothing reads it.
/// </summary>
public class ThemeScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
