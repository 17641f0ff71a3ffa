using UnityEngine;
using System;
using System.Collections.Generic;
using abstractsyntaxtree;

/*
 * Skriptet som hører til projektilet.
 * Skriptet har ansvaret for å kalkulere banen til projektilet.
 * Skriptet inneholder informasjon om bakkefunksjonen, og har
 * også en referanse til targets for å sjekke kollisjon med disse.
 * Dette skriptet har også ansvaret for å avgjøre om et projektil
 * er utenfor lovlig spillområde.
 */
public class Projectile : MonoBehaviour {

	//The lowest X position a projectile can have.
	int lowerX = -10;
	
	//The highest X position a projectile can have.
	int upperX = 30;
	
	//The lowest Y position a projectile can have.
	int lowerY = -10;
	
	//The highest Y position a projectile can have.
	int upperY = 20;
	
	private float creationTime;
	private bool useWolfram;
	private List<float> tab;
	private GameObject explosion;
	private Expression exp;
	private GameObject lm;
	private float projectileSpeed;
	private NewAndBetterGameManager gm;

	
	// Use this for initialization
	void Start () {
		lm = GameObject.Find("LevelManager");
		gm = NewAndBetterGameManager.getGameManager ();
		// If LevelManager has no Hotseat component, GetComponent returns null and the call throws.
		// Bounds then come from the game manager.
		try {
			setBounds(lm.GetComponent<Hotseat>().getLevelBounds());
		} catch(Exception) {
			setBounds(gm.getLevelBounds());
		}
		setProjectileSpeed ();
	}
	
	// Update is called once per frame
	void Update () {
		// x grows linearly with the time since the path was set. At speed 5, after 2 s, x is 10.
		float x = Calculatex();
		// A Wolfram table ends at the right bound, so y is not read from it past that.
		float y = x > upperX ? 0 : Calculatey(x);
		
		if(outsideBounds(x, y)) {
			Destroy(this.gameObject);
			lm.SendMessage ("truffet", "fail");
			return;
		}
		
		float rot = CalculateRotation(x, y);
		transform.localPosition = new Vector3(x, y, 0);
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rot));
	}

	//Called when colliding.
	//Sends a message to the levelmanager if it is an enemy or an invalid collision.
	//Instantiates an explosion and destroys itself if there is such a collision.
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.CompareTag ("Enemy")) {
			lm.SendMessage("truffet", "enemy");
			collision.gameObject.SendMessage ("onDamage");
			Instantiate(explosion, transform.position, Quaternion.identity);
			Destroy(gameObject);
		} else if (collision.gameObject.CompareTag ("Hindring")) {
			lm.SendMessage("truffet", "fail");
			collision.gameObject.SendMessage ("onDamage");
			Instantiate(explosion, transform.position, Quaternion.identity);
			Destroy(gameObject);
		} else if (collision.gameObject.CompareTag ("Star")) {
			collision.gameObject.SendMessage("onDamage");
		}
	}

	//Takes string variables for an expression tree and creates it.
	private void setAlg(string input) {
		// This arrives by SendMessage right after Instantiate, before Start has run. That is why
		// lm is looked up again on failure.
		useWolfram = false;
		try {
			exp = ExpressionParser.parse(input);
		} catch(InvalidExpressionException) {
			lm = GameObject.Find("LevelManager");
			lm.SendMessage ("truffet", "fail");
			Destroy(gameObject);
			return;
		}
		//Sets offset so the projectile starts at the y cannon
		Dictionary<char, double> vars = new Dictionary<char, double> ();
		vars.Add('x', 0);
		// Subtracts f(0) so the path starts at the cannon's height. For x + 3 the path is x + 3 -
		// 3.
		exp = new Addition (exp, new Subtraction(new Number(exp.evaluate(vars)+"")));
		creationTime = Time.time;
	}
	
	//Takes a list of floats to mimic the y values of a wolfram alpha plot. 
	//One float represents one y value at x = (i+1), where i is the index of the float.
	//The last value represents the distance between two floats.
	private void setTab(List<float> input) {
		useWolfram = true;
		// The last entry is the spacing and is left alone. The loop runs backwards so input[0] is
		// zeroed last, after every other entry has used its original value. The caller's list is
		// changed in place.
		for (int i = input.Count - 2; i >= 0; i--) {
			input[i] -= input[0];
		}
		tab = input;
		creationTime = Time.time;
	}
	
	private float Calculatex(){
		return (Time.time - creationTime) * projectileSpeed;
	}
	
	private float Calculatey(float x){
		if (useWolfram) {
			// x is split into a sample index and a fraction, then interpolated linearly. With
			// spacing 0.5 and x = 1.25, temp is 2.5, which lands halfway between tab[2] and
			// tab[3].
			float temp = x / tab [tab.Count - 1];
			int lower = Mathf.FloorToInt(temp);
			int upper = Mathf.CeilToInt(temp);
			float fraction = temp - lower;
			
			return (tab[upper] - tab[lower]) * fraction + tab[lower];
		}
		//Kaller evaluate med x som parameter.
		Dictionary<char, double> vars = new Dictionary<char, double> ();
		vars.Add('x', x);
		float result = (float) exp.evaluate(vars);
		// Only NaN is unequal to itself. It is replaced by 0 so the position stays finite.
		if(result!=result){
			result = 0;
		}
		return result;
	}

	//Calculates the rotation of the projectile, compares x with the notch between two points. 
	private float CalculateRotation(float x, float y){
		float dx, dy;
		if (useWolfram) {
			int nextTabIndex = Mathf.RoundToInt (x / tab [tab.Count - 1]);
			dx = tab[tab.Count - 1];
			dy = tab[nextTabIndex + 1] - tab[nextTabIndex];
		} else {
			// Forward-difference slope. Atan gives -90 to 90 degrees, so the projectile never
			// points backwards.
			dx = 0.00001F;
			Dictionary<char, double> vars = new Dictionary<char, double> ();
			vars.Add ('x', (x + dx));
			dy = (float)exp.evaluate(vars) - y;
		} 
		return Mathf.Atan(dy/dx) * 180 / Mathf.PI;
	}
	
	//Set explosion for impact.
	private void setExplosion(GameObject explosion) {
		this.explosion = explosion;
	}

	//Checks if a projectile is outside of the map or not.
	private bool outsideBounds(double x, double y) {
		if (x < lowerX || x > upperX ||
		    y < lowerY || y > upperY) {
			return true;
		}
		return false;
	}

	//Sets the boundaries for the level so that the script can identify illegal ranges.
	private void setBounds(string bounds) {
		int[] tempBounds = ConfigInterpreter.getInts(bounds);
		lowerX = tempBounds [0];
		upperX = tempBounds [1];
		lowerY = tempBounds [2];
		upperY = tempBounds [3];
	}

	//Sets the speed of the projectile.
	private void setProjectileSpeed () {
		if (PlayerPrefs.HasKey ("speed")) {
			int speed = PlayerPrefs.GetInt ("speed");
			// Only 2, 5 and 10 are accepted; any other value falls back to 5. A missing key is
			// stored as 5.
			if (speed == 5 || speed == 2 || speed == 10) {
				projectileSpeed = speed;
			} else {
				projectileSpeed = 5;
			}
		} else {
			projectileSpeed = 5;
			PlayerPrefs.SetInt("speed", 5);
		}
	}

	//Sends message to the levelmanager when the player runs out of time.
	private void timeOut () {
		lm.SendMessage("truffet", "time");
	}
}
