/*
 * Destroys its own game object when it receives an onDamage message.
 */
using UnityEngine;

public class DestroyTarget : MonoBehaviour {
		void onDamage() {
			Destroy (gameObject);
		}
}
