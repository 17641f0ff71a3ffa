using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one single-player level from the game manager's config: one cannon, stars, antistars, star
/// fragments and a target, with win, lose and retry panels.
/// </summary>
public class LevelManager : MonoBehaviour {
	private NewAndBetterGameManager gm;
	private Dictionary<string, string> config;
	private Texture2D entextur;
	private Texture2D timeglass;
	private GameObject calculator;
	private int[] bounds;
	
	private GameObject starAnchor;
	
	bool cont = false; //should be true after shot
	bool shot = false; //should be true after shot
	private bool menuActive = false;
	private bool retry = false;
	private bool vistHint = false;
	private bool hideC = false; //hide the calculator or not

	//the different models needed.
	GameObject cannon;
	GameObject star;
	GameObject antistar;
	GameObject wolfram;
	GameObject target;
	GameObject starfragment;
	GameObject projectile;
	GameObject targetexplosion;
	GameObject cannonexplosion;
	GameObject camera;
	GameObject light;
	
	//Prefabricants
	GameObject player;
	private GameObject panelWin;
	private GameObject panelLose;
	private GameObject panelNotGoodEnough;
	private GameObject panelHint;
	private bool uselocal = true;
	
	void Start () {
		gm = NewAndBetterGameManager.getGameManager();
		//hide calc after gm is initialized
		hideCalc(gm.calcIsHidden());
		//returns to main menu if esc is pressed
		GameObject.Instantiate (Resources.Load ("Popupmenu"));
		config = gm.getConfigForLevel ();
		uselocal = !gm.useWolfram();
		
		//finds popup menus
		panelWin = GameObject.FindGameObjectWithTag("panelWin");
		panelLose = GameObject.FindGameObjectWithTag("panelLose");
		panelNotGoodEnough = GameObject.FindGameObjectWithTag("panelNotGoodEnough");
		starAnchor = GameObject.Find("TakenStarAnchor");
		panelHint = GameObject.FindGameObjectWithTag("panelHint");

		//make the calculator
		GameObject calc = Resources.Load("Calculator") as GameObject;
		calculator = GameObject.Instantiate(calc, Vector3.zero, Quaternion.identity) as GameObject;
		calculator.SendMessage("Parent", this.gameObject);
		calculator.SendMessage("SetQuery", gm.getLastFuction());
		calculator.SendMessage("setVerbose", !gm.calcIsHidden());
		
		//find wolfram / NCalc
		wolfram = GameObject.FindGameObjectWithTag("Wolfram");
		//Deactivate all popups to avoid unwanted popups
		panelWin.SetActive(false);
		panelLose.SetActive(false);
		panelNotGoodEnough.SetActive(false);
		panelHint.SetActive(false);

		//load and place all models
		loadModels();
		placeElements();

		//sendinfromation to the camera class
		camera.SendMessage ("setLevelBounds", config ["bounds"]);  
		
		//set projectile, explosion and targetexplosion to the player.
		player.SendMessage ("setProjectile", projectile);
		player.SendMessage ("setCannonExplosion", cannonexplosion);
		player.SendMessage ("setTargetExplosion", targetexplosion);
		
		//hint
		if (gm.isHintsOn () && !gm.getRetry()) {
			panelHint.SetActive(true);
			GameObject text = panelHint.gameObject.transform.FindChild("Label").gameObject;	
			UILabel label = text.GetComponent<UILabel>();
			label.text = config["hint"];
		} else {
			panelHint.SetActive(false);
		}

		//only for lose for now
		if (gm.getRetry()){
			gm.vistHint (true);
		}
		//makes sure that retry is off by default
		gm.setRetry (false);

		//send bounds info to wolfram class if wolfram activated
		if (!uselocal) {
			bounds = ConfigInterpreter.getInts(gm.getLevelBounds());
		
			wolfram.SendMessage("setBounds", bounds);
		}

		// Puts the spawn at a set spot in the camera view, 28 units deep, overriding the position
		// from the config.
		player.transform.position = camera.GetComponent <Camera> ().ViewportToWorldPoint (new Vector3 (0.2F, 0.4F, 28));
		player.transform.localScale = new Vector3 (1, 1, 1);
	}

	
	//called when a player hits or misses, called from projectile
	IEnumerator truffet (string traff) {
		menuActive = true;
		if (traff.Equals("enemy")) {
				// Points are counted first; the score is read after the wait below.
				starAnchor.SendMessage("calculatePoints", null);
			yield return new WaitForSeconds(2);		
			// The level counts as won only if half the score, rounded up, is greater than the
			// current level index; a score of 3 gives 2, which clears levels 0 and 1.
			if (Mathf.Ceil(gm.getScore()/2f) > gm.getCurrentLevel()) {
				//level won
				panelWin.SetActive(true);
				cont = true;
				// Saving the next level index makes Play in the main menu start there.
				PlayerPrefs.SetInt("level", gm.getCurrentLevel()+1);
				
				starAnchor.SendMessage("activateStars", null);
			} else {
				//retry
				retry = true;
				panelNotGoodEnough.SetActive(true);
				starAnchor.SendMessage("activateStars", null);
			}
		} else if (traff.Equals("fail")) {
			//level lost, retry
			yield return new WaitForSeconds(2);
			retry = true;
			
			panelLose.SetActive(true);
		}
	}

	//load all models into memory
	void loadModels () {
		string theme = config ["theme"];

		//timeglass
		timeglass = Resources.Load ("timeglass") as Texture2D;

		//prefabs
		player = Resources.Load ("spawn") as GameObject;

		//the content of the prefabs
		cannon = Resources.Load (theme +"Cannon") as GameObject;
		star = Resources.Load (theme +"Star") as GameObject;
		antistar = Resources.Load (theme +"Antistar") as GameObject;
		starfragment = Resources.Load (theme +"Starfragment") as GameObject;
		target = Resources.Load (theme +"Target") as GameObject;
		projectile = Resources.Load (theme +"Projectile") as GameObject;
		cannonexplosion = Resources.Load (theme +"Cannonexplosion") as GameObject;
		targetexplosion = Resources.Load (theme +"Targetexplosion") as GameObject;
		camera = Resources.Load (theme +"Camera") as GameObject;
		light = Resources.Load ("Light") as GameObject;
	}

	//places all the models
	void placeElements () {
		Vector3 zero = new Vector3 (0, 0, 0);
		Quaternion rotation = Quaternion.identity;
		
		//camera
		Vector3 camrot = ConfigInterpreter.getVec3 (config ["camrot"]);
		Vector3 campos = ConfigInterpreter.getVec3 (config ["campos"]);
		camera = GameObject.Instantiate (camera, campos, Quaternion.Euler (camrot)) as GameObject;
		
		//light
		Vector3 lightrot = ConfigInterpreter.getVec3 (config ["light"]);
		GameObject.Instantiate (light, zero, Quaternion.Euler (lightrot));
		
		Vector3[] cannonpos = ConfigInterpreter.getManyVec3s (config ["cannonpos"]);
		Vector3[] cannonrot = ConfigInterpreter.getManyVec3s (config ["cannonrot"]);
		
		player = GameObject.Instantiate (player, cannonpos [0], Quaternion.Euler (cannonrot [0])) as GameObject;		
		
		GameObject model = GameObject.Instantiate (cannon, cannonpos [0], Quaternion.Euler (cannonrot [0])) as GameObject;
		//set parent child ralation. Both cannon and the parent is placed in the same place
		model.transform.parent = player.transform;
		
		Vector3[] cubesPos = ConfigInterpreter.getManyVec3s (config ["stars"]);
		if (cubesPos != null) {
			foreach (Vector3 cube in cubesPos) {
				model = GameObject.Instantiate (star, zero, rotation) as GameObject;
				model.transform.parent = player.transform;
				model.transform.localPosition = cube;
			}
		}
		
		cubesPos = ConfigInterpreter.getManyVec3s (config ["antistars"]);
		if (cubesPos != null) {
			foreach (Vector3 cube in cubesPos) {
				model = GameObject.Instantiate (antistar, zero, rotation) as GameObject;
				model.transform.parent = player.transform;
				model.transform.localPosition = cube;
			}
		}
		
		cubesPos = ConfigInterpreter.getManyVec3s (config ["starfragments"]);
		FragmentScript.reset();
		// Fragments are placed only when their count is a multiple of five; FragmentScript is
		// reset either way so a new level starts clean.
		if (cubesPos != null && cubesPos.Length%5 == 0) {
			foreach (Vector3 cube in cubesPos) {
				model = GameObject.Instantiate (starfragment, zero, rotation) as GameObject;
				model.transform.parent = player.transform;
				model.transform.localPosition = cube;
			}
		}

		Vector3 targ = ConfigInterpreter.getVec3 (config ["target"]);
		model = GameObject.Instantiate (target, zero, rotation) as GameObject;
		model.transform.parent = player.transform;
		model.transform.localPosition = targ;
		
		player.transform.position = camera.GetComponent <Camera> ().ViewportToWorldPoint (new Vector3 (0.2F, 0.5F, 28));
	}
	
	//move the scene, not used aymore
	void moveScene () {
	}
	
	//called from the calculator to fire the cannon
	public void Shoot (string fx) {
		if (!shot) {
			gm.setLastFuction(fx);
			
			if (uselocal) {
				player.SendMessage("FireCannon", fx);
			} else {
				wolfram.SendMessage("getTable", fx);
				setCursor();
			}
			
			shot = true;
		}
	}
	
	//called from the calculator to plot a graph
	public void Plot (string fx) {
		if (uselocal) {
			Graphplotter.plot(300, 178, ExpressionParser.parse(fx));
		} else {
			wolfram.SendMessage("Query", fx);
			setCursor();
		}
	}
	
	void OnGUI () {
		//hint for first time playing a class.
		if (gm.isHintsOn () && !vistHint) {
			if(Event.current.Equals(Event.KeyboardEvent("return")) || gm.getvistHint()){
				vistHint = true;
				panelHint.SetActive(false);
			}
		} else if (!shot) {
			if (entextur && !hideC) {
				GUI.DrawTexture (new Rect (Screen.width/2, 10, Screen.width/2.5f, Screen.height/3), entextur);
			}
			
			//calculate which theme the player is on, and what level
			int themelevels = 0;
			// Adds up the level counts of earlier themes so the current level can be shown as a
			// number within its theme.
			for (int i = 0; i < gm.getThemeForScreen(); i++) {
				themelevels += gm.levelsInThemes()[i].Length;
			}
			//go to next theme if theme is finished
			if (gm.getCurrentLevel() + 1 - themelevels > gm.levelsInThemes()[gm.getThemeForScreen()].Length) {
				gm.setThemelevelsScreen(gm.getThemeForScreen() + 1);
				themelevels = 0;
				for (int i = 0; i < gm.getThemeForScreen(); i++) {
					themelevels += gm.levelsInThemes()[i].Length;
				}
			}
			
			string themeName = gm.getThemeNames () [gm.getThemeForScreen ()] + " - Level "
					+ (gm.getCurrentLevel () + 1 - themelevels) + "/" + gm.levelsInThemes () [gm.getThemeForScreen ()].Length;
			Color color = GUI.contentColor;
			// Theme index 3 gets gray text; all other themes get black.
			if(gm.getThemeForScreen() != 3){
				GUI.contentColor = Color.black;
			}else{
				GUI.contentColor = Color.gray;
				}
			GUI.Label(new Rect(Screen.width-200, 10, 200, 20), themeName);
			GUI.contentColor = color;
			//displayer hint if hint is on in settings, and the player hasnt viset retry
			if (gm.isHintsOn() && !hideC) {
				color = GUI.contentColor;
				GUI.contentColor = Color.red;
				GUI.TextArea (new Rect (3, Screen.height - 103, 250, 100), config ["hint"]);
				GUI.contentColor = color;
			}
			calculator.SendMessage("Draw");
		} else {
			//Player wins, clicks return
			if(cont&&Event.current.Equals(Event.KeyboardEvent("return"))) {
				panelWin.SendMessage("onContinueClick");
			}
			
			//player loses, retry using r
			if(Event.current.Equals(Event.KeyboardEvent("r"))) {
				gm.setRetry(true);
				gm.loadLevel();
			}
			
			//player loses, retry using enter
			if (retry && Event.current.Equals(Event.KeyboardEvent("return"))) {
				//retry
				gm.setRetry(true);
				gm.loadLevel();
			}
			
			//player loses / wins, goes to the mainmenu.
			if(menuActive && Event.current.Equals(Event.KeyboardEvent("m"))) {
				Application.LoadLevel("MainMenu");
			}
		}
	}
	
	//called from the wolfram class (query done)
	public void WolframQuery (string query) {}
	
	//called from the wolfram class, returns entextur
	public void WolframTexture (Texture2D tex) {
		entextur = tex;
		resetCursor ();
	}
	
	//called from wolfram class, returns a table of values
	public void WolframTable (List<float> tab) {
		player.SendMessage("FireCannon", tab);
		resetCursor ();
	}
	
	//called from a projectile class asking for the active player
	public void getActivePlayer (GameObject returnTo) {
		returnTo.SendMessage ("giveActivePlayer", player);
	}

	public void continueHint () {
		vistHint = true;
		moveScene();
	}
	
	//sets or deletes a playerPref setting for hiding the calculator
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
	
	//shot failed (wolfram error), retry
	public void wolframRage() {
		gm.setRetry (true);
		panelLose.SetActive (true);
		resetCursor ();
	}
	
	private void setCursor () {
		if (timeglass == null) {
			Debug.Log ("TIMEGLASS FUNGERER IKKE!!");
			
		}
		// The hourglass cursor shows while a Wolfram request is pending; resetCursor runs when the
		// texture, the table or an error comes back.
		Cursor.SetCursor (timeglass, new Vector2 (50, 50), CursorMode.Auto);
	}
	
	private void resetCursor () {
		Cursor.SetCursor (null, new Vector2 (50, 50), CursorMode.Auto);
	}
}
