using UnityEngine;

public class MoveElementScript : MonoBehaviour {
	
	private GameObject parent;
	void Start () {
		parent=transform.parent.gameObject;
	}

	// naar musen slippes paa kuben blir doAction kalt paa forelderen med kubens navn
	void OnMouseUp(){
		// The cube's own name is the action string, so it must fit doAction's format.
		parent.SendMessage("doAction",gameObject.name);
	}
	
}
