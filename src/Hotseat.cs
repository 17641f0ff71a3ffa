using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a two-player hot-seat match on one screen: each player owns a spawn object with its own
/// cannon and copy of the obstacles, and turns swap on every miss until one shot reports "enemy".
/// </summary>
public class Hotseat : MonoBehaviour {
	
	private NewAndBetterGameManager gm; //game manger that takes care of loading levels, update score, ect.
	private Dictionary<string, string> config; //the config for the current level as returned by the game manager
	private Texture2D entextur; //the texture returned from wolfram alpha if used.
	private GameObject calculator; //the calculator
	/// <summary>
	/// Layout is {xmin, xmax, ymin, ymax}; generateLevel fills it before anything else reads it,
	/// and placeElements uses it to centre the wall.
	/// </summary>
	private int[] bounds; //level bounds, ex: {0,10,-10,10}
	
	bool shot = false; //is true if a cannon has fired a shot
	bool ferdig = false; //level finished?
	private bool hideC = false; //hide the calculator or not

	//needed models
	GameObject player1cannon;
	GameObject player2cannon;
	GameObject wolfram;
	GameObject [] target;
	GameObject projectile;
	GameObject targetexplosion;
	GameObject cannonexplosion;
	GameObject camera;
	GameObject light;
	
	//holder for parenting models
	GameObject parent;
	
	//needed prefabs
	GameObject hindring;
	GameObject player1;
	GameObject player2;
	
	//the popup menus
	private GameObject player1popup;
	private GameObject player2popup;
	private GameObject winnerpopup;
	
	//controll variabels
	bool popupActive = true; //true if a popup is active
	bool first = true; //this will be flagged to false the first time a player fire (used to rotate the camera)
	/// <summary>
	/// Flips only on a miss, so after a win it still names the player who fired, which OnGUI reads
	/// to pick the winner text.
	/// </summary>
	bool player1stur = true; //player1 turn? if false then its player2turn
	private bool uselocal = true; //choose wether to use the Graphplotter and DrawX or NCalc and Wolframs

	private string player1last = string.Empty;
	private string player2last = string.Empty;

	//starter scriptet
	void Start () {
		
		gm = NewAndBetterGameManager.getGameManager();
		GameObject.Instantiate (Resources.Load ("HotseatMenu"));
		// generateLevel must run before loadModels and placeElements, since both read config and
		// placeElements also reads bounds, which generateLevel sets.
		config = generateLevel();
		uselocal = !gm.useWolfram();
		
		
		//find popup menues
		player1popup = GameObject.FindGameObjectWithTag("Player1Popup");
		player2popup = GameObject.FindGameObjectWithTag("Player2Popup");
		winnerpopup = GameObject.FindGameObjectWithTag("WinnerPopup");

		//find wolfram/NCalc
		wolfram = GameObject.FindGameObjectWithTag("Wolfram");

		//make the calculator
		GameObject calc = Resources.Load("Calculator") as GameObject;
		calculator = GameObject.Instantiate(calc, Vector3.zero, Quaternion.identity) as GameObject;
		calculator.SendMessage("Parent", this.gameObject);
		calculator.SendMessage("SetQuery", gm.getLastFuction());
		
		//load all needed models
		loadModels();
		
		//place all models according to the config
		placeElements();
		
		//deactivate popups
		player1popup.SetActive(false);
		player2popup.SetActive(false);
		winnerpopup.SetActive(false);
		
		//make the parentholder
		parent = GameObject.Find ("Parent");
		// Parenting both spawns under the scene's "Parent" object requires that object to exist,
		// or Find returns null and this line throws.
		player1.transform.parent = parent.transform;
		player2.transform.parent = parent.transform;
		
		//every player should have the same projectile, explosions, ect that are loaded from this script
		player1.SendMessage ("setProjectile", projectile);
		player1.SendMessage ("setCannonExplosion", cannonexplosion);
		player1.SendMessage ("setTargetExplosion", targetexplosion);
		player2.SendMessage ("setProjectile", projectile);
		player2.SendMessage ("setCannonExplosion", cannonexplosion);
		player2.SendMessage ("setTargetExplosion", targetexplosion);
		
		//if wolframs is used, set bounds
		if (!uselocal) {
			// The local plotter gets bounds through getLevelBounds and setProjectileBounds; only
			// the Wolfram path needs them pushed as ints.
			bounds = ConfigInterpreter.getInts(config ["bounds"]);
			wolfram.SendMessage("setBounds", bounds);
		}
		//when all is loaded, start the game and show the players its their turn.
		player1popup.SetActive(true);
	}
	
	//called if somebody hits or misses
	IEnumerator truffet (string traff) {
		// The delay lets the explosion play before the next popup or the winner screen appears.
		yield return new WaitForSeconds(2);
		
		// Ignores reports that arrive when no shot is pending, so a repeated report cannot swap
		// turns twice.
		if (shot) {
			shot = false;
			// Any result other than "enemy" or "fail" clears shot but leaves the turn unchanged,
			// so the same player fires again.
			if (traff.Equals("enemy")) {
				//player won
				ferdig = true;
			} else if (traff.Equals("fail")) {
				//missed, now its the other players turn
				player1stur = !player1stur;
				popupActive = true;
				if (player1stur) {
					player1popup.SetActive(true);								
				} else {
					player2popup.SetActive(true);					
				}
			}
		}
	}

	void loadModels () {
		string theme = config ["theme"];
		
		//the prefabs
		hindring = Resources.Load (theme +"Star") as GameObject;
		player1 = Resources.Load("spawn") as GameObject;
		player2 = Resources.Load("spawn2") as GameObject;
		
		//models
		player1cannon = Resources.Load(theme +"Cannon1") as GameObject;
		player2cannon = Resources.Load(theme +"Cannon2") as GameObject;
		projectile = Resources.Load(theme +"Projectile") as GameObject;
		cannonexplosion = Resources.Load(theme +"Cannonexplosion") as GameObject;
		targetexplosion = Resources.Load(theme +"Targetexplosion") as GameObject;
		camera = Resources.Load(theme +"Camera") as GameObject;
		light = Resources.Load("Light") as GameObject;
	}
	
	//places all the needed models. data is loaded from the config.
	void placeElements () {
		Vector3 zero = new Vector3(0, 0, 0);
		
		Vector3 camrot = ConfigInterpreter.getVec3 (config ["camrot"]);
		Vector3 campos = ConfigInterpreter.getVec3 (config ["campos"]);
		camera = GameObject.Instantiate(camera, campos, Quaternion.Euler (camrot)) as GameObject;
		camera.SendMessage ("setLevelBounds", config ["bounds"]);  
		
		Vector3 lightrot = ConfigInterpreter.getVec3 (config ["light"]);
		
		light = GameObject.Instantiate(light, zero, Quaternion.Euler(lightrot)) as GameObject;
		
		Vector3[] cannonpos = ConfigInterpreter.getManyVec3s (config ["cannonpos"]);
		Vector3[] cannonrot = ConfigInterpreter.getManyVec3s (config ["cannonrot"]);
		
		// cannonpos and cannonrot must each hold at least two entries; index 0 belongs to player 1
		// and index 1 to player 2.
		player1 = GameObject.Instantiate(player1, cannonpos[0], Quaternion.Euler(cannonrot[0])) as GameObject;
		player2 = GameObject.Instantiate(player2, cannonpos[1], Quaternion.Euler(cannonrot[1])) as GameObject;
		
		player1cannon = GameObject.Instantiate(player1cannon, cannonpos[0], Quaternion.Euler(cannonrot[0])) as GameObject;
		player1cannon.transform.parent = player1.transform;
		
		player2cannon = GameObject.Instantiate(player2cannon, cannonpos[1], Quaternion.Euler(cannonrot[1])) as GameObject;
		player2cannon.transform.parent = player2.transform;
		
		GameObject model;
		
		Vector3 [] cubesPos = ConfigInterpreter.getManyVec3s(config ["stars"]);
		// Each star is spawned twice at the same local position, one copy under each player, so
		// both sides face the same layout from their own cannon.
		foreach (Vector3 cube in cubesPos) {
			//player1
			model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
			model.transform.parent = player1.transform;
			model.transform.localPosition = cube;
			model.transform.rotation = Quaternion.Euler(270, 180, 0);
			
			//player2
			model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
			model.transform.parent = player2.transform;
			model.transform.localPosition = cube;
			model.transform.rotation = Quaternion.Euler(270, 180, 0);
		}
		
		//for å heldekkende mellom hver bane
		model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
		model.transform.parent = player1.transform;
		model.transform.localPosition = new Vector3((bounds[0] + bounds[1] - 3)/2f, 0, 0);
		model.transform.rotation = Quaternion.Euler(270, 180, 0);
		
		model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
		model.transform.parent = player1.transform;
		model.transform.localPosition = new Vector3((bounds[0] + bounds[1] - 3)/2f, 2, 0);
		model.transform.rotation = Quaternion.Euler(270, 180, 0);
		
		model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
		model.transform.parent = player1.transform;
		model.transform.localPosition = new Vector3((bounds[0] + bounds[1] - 3)/2f, -2, 0);
		model.transform.rotation = Quaternion.Euler(270, 180, 0);
		
		model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
		model.transform.parent = player1.transform;
		model.transform.localPosition = new Vector3((bounds[0] + bounds[1] - 3)/2f, 4, 0);
		model.transform.rotation = Quaternion.Euler(270, 180, 0);
		
		model = GameObject.Instantiate(hindring, Vector3.zero, Quaternion.identity) as GameObject;
		model.transform.parent = player1.transform;
		model.transform.localPosition = new Vector3((bounds[0] + bounds[1] - 3)/2f, -4, 0);
		model.transform.rotation = Quaternion.Euler(270, 180, 0);
		
	}
	
	void moveScene () {
	}
	
	//called from calculator script to fire a cannon
	public void Shoot (string fx) {
		// Only one shot may be in flight; truffet clears the flag once the result is in.
		if (!shot) {
			GameObject player;
			if (player1stur) {
				player = player1;
				// The last function is kept per player so Continue can put it back in the
				// calculator on that player's next turn.
				player1last = fx;
			} else {
				player = player2;
				player2last = fx;
			}
			
			if (uselocal) {
				player.SendMessage("FireCannon", fx);
			} else {
				wolfram.SendMessage("getTable", fx);
			}
			
			
			shot = true;
		}
	}
	
	//called from calculator class to plot graph
	public void Plot (string fx) {
		if (uselocal) {
			Graphplotter.plot(300, 178, ExpressionParser.parse(fx));
		} else {
			wolfram.SendMessage("Query", fx);
		}
	}
	
	void OnGUI () {
		//draw input
		if (!popupActive && !ferdig && !shot) {
			moveScene ();
			calculator.SendMessage("Draw");
			
			//draw x
			if (entextur && !hideC) {
				GUI.DrawTexture (new Rect (Screen.width/2, 10, Screen.width/2.5f, Screen.height/3), entextur);
			}
		}
		
		//continue menu?
		if(Event.current.Equals(Event.KeyboardEvent("return")) && popupActive){
			Continue();
		}
		
		// This runs on every OnGUI call after the game ends, so the winner popup is reactivated
		// and relabelled each time.
		if (ferdig) {
			string str;
			if (!player1stur) {
				str = "Player 2 won!";
			} else {
				str = "Player 1 won!";
			}
			
			winnerpopup.SetActive(true);
			GameObject wl = winnerpopup.transform.FindChild("WinnerLabel").gameObject;
			UILabel wlabel = wl.GetComponent<UILabel>();
			wlabel.text = str;
		}
	}
	
	public void skyt (string t) {
		if (player1stur) {
			player1.SendMessage("FireCannon", t);
		} else {
			player2.SendMessage("FireCannon", t);
		}
	}
	
	public void WolframQuery (string query) {
		
	}
	//wolfram query returns a texture and this is called
	public void WolframTexture (Texture2D tex) {
		entextur = tex;
	}
	
	//called to set projectile bounds
	public void setProjectileBounds (GameObject projectile) {
		projectile.SendMessage ("setBounds", config["bounds"]);
	}
	
	//called to assing the active player, used by cannons
	public void getActivePlayer (GameObject returnTo) {
		if (player1stur) {
			returnTo.SendMessage("giveActivePlayer", player1);
		} else {
			returnTo.SendMessage("giveActivePlayer", player2);
		}
	}
	
	//called when wolfram returns a table, only used when wolfram is activated
	public void WolframTable (List<float> tab) {
		// Each turn reloads the Hotseat theme's projectile and explosions and hands them to the
		// active player just before it fires the returned table.
		if (player1stur) {
			cannonexplosion = null;
			targetexplosion = null;
			
			cannonexplosion = Resources.Load("Themes/Hotseat/Cannonexplosion") as GameObject;
			targetexplosion = Resources.Load("Themes/Hotseat/Targetexplosion") as GameObject;
			projectile = null;
			projectile = Resources.Load("Themes/Hotseat/Projectile") as GameObject;
			
			player1.SendMessage("setProjectile", projectile		);
			player1.SendMessage("setCannonExplosion", cannonexplosion);
			player1.SendMessage("setTargetExplosion", targetexplosion);
			
			player1.SendMessage("FireCannon", tab);
		} else {
			projectile = null;
			cannonexplosion = null;
			targetexplosion = null;

			projectile = Resources.Load("Themes/Hotseat/Projectile") as GameObject;
			cannonexplosion = Resources.Load("Themes/Hotseat/Cannonexplosion") as GameObject;
			targetexplosion = Resources.Load("Themes/Hotseat/Targetexplosion") as GameObject;

			player2.SendMessage("setProjectile", projectile);
			player2.SendMessage("setCannonExplosion", cannonexplosion);
			player2.SendMessage("setTargetExplosion", targetexplosion);

			player2.SendMessage("FireCannon", tab);
		}
	}
	
	//generates the config for this level.
	Dictionary<string, string> generateLevel () {
		Dictionary<string, string> c = new Dictionary<string, string>();
		//set bounds from setting
		c.Add ("bounds", "0 33 -10 10");
		bounds = ConfigInterpreter.getInts (c ["bounds"]);
		
		c.Add ("theme", "Themes/Hotseat/");
		
		//camera and light
		c.Add ("campos", "5 1 -20");
		c.Add ("camrot", "0 0 0");
		c.Add ("light", "0.4082179 -0.2345697 0.1093817");
		//cannon position and rotation
		c.Add ("cannonpos", "-8 0 0,22 0 0,");
		c.Add ("cannonrot", "0 0 0,0 180 0,");
		
		//create random obsticles
		string obstacles = string.Empty;
		// Random.Range with ints excludes the upper end, so this gives 5 to 19 obstacles.
		int amountofobstacles = UnityEngine.Random.Range (5, 20);
		for (int i = 0; i < amountofobstacles; i++) {
			//set values
			int x = UnityEngine.Random.Range (bounds [0] + 1, bounds [1]/2 + 1);
			int y = UnityEngine.Random.Range (bounds [2] + 1, bounds [3] + 1);
			
			//make sure that nothing is placed near the cannon.
			if (x < 3 && y < 2 && y > -2) {
				i--;
			} else {
				obstacles += x + " " + y + " 0,";
			}
		}
		c.Add ("stars", obstacles);
		
		return c;
	}
	
	//continues to the next player
	void Continue () {
		popupActive = false;
		// The first Continue only hides the opening popup. On later turns the camera and light are
		// turned 180 degrees so the view faces the player whose turn it is.
		if (first) {
			first = false;
			player1popup.SetActive(false); //hide the first popup
		} else { //all players have to shoot once before rotating the camera
			if (player1stur) {
				player1popup.SetActive(false);
				if (!first) {
					calculator.SendMessage("SetQuery", player1last);
				}
			} else {
				player2popup.SetActive(false);
				calculator.SendMessage("SetQuery", player2last);
			}

			//rotate camera
			var campos = camera.transform.position;
			// Mirroring z and adding 180 degrees of yaw views the field from the opposite side;
			// doing it twice returns to the starting view.
			campos .z = -campos.z;
			camera.transform.position =  campos;
			
			var camrot = camera.transform.rotation.eulerAngles;
			camrot.y += 180;
			camera.transform.rotation = Quaternion.Euler(camrot);
			
			var lightrot = light.transform.rotation.eulerAngles;
			lightrot.y += 180;
			light.transform.rotation = Quaternion.Euler(lightrot);
			
			//clear
			entextur = null;
		}
	}
	
	//returns the bounds for the level
	public string getLevelBounds () {
		return config ["bounds"];
	}
	
	//shoot failed. Do as if missed. this should never be called
	public void wolframRage () {
		StartCoroutine(truffet ("fail"));
	}
	
	//show or hide the calculator
	public void hideCalc (bool t) {
		hideC = t;
		if (hideC) {
			PlayerPrefs.SetInt("hideCalc", 1);
		} else {
			PlayerPrefs.SetInt("hideCalc", 0);
			moveScene();
		}
		gm.reloadSettings();
	}
}
