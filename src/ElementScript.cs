/*
 * Moves or deletes an editor element on doAction messages, and Change sets the move step.
 * MoveElementScript sends its own object's name to its parent, so a clicked child picks the
 * direction.
 */
using UnityEngine;

public class ElementScript : MonoBehaviour {
	
	/// <summary>
	/// Step size in world units for each move; 1 until Change sets it.
	/// </summary>
	private float jumpRatio=1;
	
	// Metode for aa bevege stjerner og fiender, eller slette dem hvis "exit".
	public void doAction(string action){
		// Destroy is deferred until later in the frame, so the method goes on; "Exit".Substring(4)
		// gives "", which matches no direction.
		if(action.Equals("Exit")){
			Destroy(gameObject);	
		}
		
		// The first four characters are dropped and the rest must be Up, Down, Left or Right; the
		// action must be at least four characters long or Substring throws.
		string name=action.Substring(4);
		
		if(name.Equals("Up")){
			// Moves in world space by jumpRatio, e.g. y 2 becomes 3 with the default ratio.
			transform.position = new Vector3(transform.position.x,transform.position.y+jumpRatio,transform.position.z);
		}
		else if(name.Equals("Down")){
			transform.position = new Vector3(transform.position.x,transform.position.y-jumpRatio,transform.position.z);
		}
		else if(name.Equals("Left")){
			transform.position = new Vector3(transform.position.x-jumpRatio,transform.position.y,transform.position.z);
		}
		else if(name.Equals("Right")){
			transform.position = new Vector3(transform.position.x+jumpRatio,transform.position.y,transform.position.z);
		}
		
	}
	
	// forandre jumpratio
	public void Change(string t){
		// float.Parse throws on text that is not a number, and jumpRatio keeps its old value.
		jumpRatio=float.Parse(t);
	}
}
