using UnityEngine;
using System.Collections.Generic;

/*
 * Skriptet som henger på cannon. Det er cannon som
 * har ansvaret for å skyte, og for å snurre.
 */
public class ShooterScript : MonoBehaviour {
	GameObject prefabProjectile;
	GameObject projectile;
	GameObject explosion;
	GameObject targetexplosion;

	private GameObject spawnObject;

	// Use this for initialization
	void Start () {
		spawnObject = gameObject;
	}

	/// <summary>
	/// A function string is parsed by the projectile. Sampled heights go through setTab instead.
	/// </summary>
	void FireCannon(string input) {
		prepareProjectile();
		
		projectile.SendMessage("setAlg", input);
	}

	void FireCannon(List<float> input) {
		prepareProjectile();

		//Vi passer definisjonen til kulen.
		projectile.SendMessage("setTab", input);
	}

	private void prepareProjectile() {
		// The projectile is parented to the cannon, so its localPosition path is relative to the
		// cannon and turns with it.
		projectile = Instantiate (prefabProjectile, transform.position, transform.rotation) as GameObject;
		projectile.transform.parent = transform;

		// The cannon's own explosion appears at the cannon's origin.
		GameObject clone = Instantiate (explosion, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		clone.transform.parent = spawnObject.transform;
		clone.transform.localPosition = new Vector3 (0, 0, 0);

		// The projectile instantiates this on impact. All three prefabs must be set before firing.
		projectile.SendMessage ("setExplosion", targetexplosion);
	}

	public void setProjectile (GameObject projectile) {
		this.prefabProjectile = projectile;
	}

	public void setCannonExplosion (GameObject explosion) {
		this.explosion = explosion;
	}

	public void setTargetExplosion (GameObject texplosion) {
		this.targetexplosion = texplosion;
	}
}
