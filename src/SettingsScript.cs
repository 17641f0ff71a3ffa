/*
 * Shows the game manager's options as checkbox objects and writes the player's choices back. Start
 * reads each setting from the manager (speed from PlayerPrefs) and sends startCheck to the named
 * objects; the on* handlers then only update fields. onSave stores the fields as PlayerPrefs
 * integers, has the manager reload them and returns to MainMenu.
 */
using UnityEngine;

public class SettingsScript : MonoBehaviour {
	
	private bool logbase=false;
	private bool hints=true;
	private bool radians=false;
	private bool grid=false;
	private int speed=5;
	private bool useWolfram;
	
	private NewAndBetterGameManager gm;
	
	private GameObject radiansObject;
	private GameObject DegreeObject;
	private GameObject logbaseObject;
	private GameObject e;
	private GameObject gridObject;
	private GameObject hintObject;
	private GameObject local;
	private GameObject wolfram;
	private GameObject speed2;
	private GameObject speed5;
	private GameObject speed10;
	

	void Start () {	
		gm=NewAndBetterGameManager.getGameManager();
		radiansObject=GameObject.Find("RadiansBox");
		DegreeObject=GameObject.Find("Degrees");
		logbaseObject=GameObject.Find("log10");
		gridObject=GameObject.Find ("Grid");
		hintObject=GameObject.Find("Yes");
		local=GameObject.Find("Local");
		wolfram=GameObject.Find("Wolfram");
		e=GameObject.Find ("e");
		
		speed2=GameObject.Find("2");
		speed5=GameObject.Find("5");
		speed10=GameObject.Find("10");
		
		local.SendMessage("startCheck", true);
		hints=gm.isHintsOn();
		if(!hints){
			hintObject.SendMessage("startCheck", false);
		}
		
		radians=gm.usingRadians();
		if(!radians){
			DegreeObject.SendMessage("startCheck", true);
			radiansObject.SendMessage("startCheck", false);
		}
		
		// Only a log base of 2 gives false; any other value, such as 10, sets logbase true.
		int logbasez =(int) gm.getLogbase();
		
		if(logbasez==2){
			logbase=false;
		}else{
			logbase=true;
		}
		
		if(logbase!=true){
			logbaseObject.SendMessage("startCheck", false);
			e.SendMessage("startCheck", true);
		}
		
		grid=gm.isDrawGridOn();
		if(grid!=true){
			gridObject.SendMessage("startCheck",false);
		}
		
		// A stored 2 or 10 checks that box and unchecks 5; any other value changes no box but
		// stays in speed and is saved again by onSave.
		speed=PlayerPrefs.GetInt("speed");
		if(speed == 2){
			speed2.SendMessage("startCheck", true);
			speed5.SendMessage("startCheck", false);
			
		}else if(speed == 10){
			speed10.SendMessage("startCheck", true);
			speed5.SendMessage("startCheck", false);
		}
		
		useWolfram = gm.useWolfram();
		// Both boxes are first set to local, so only one is checked after the optional swap below.
		local.SendMessage("startCheck", true);
		wolfram.SendMessage("startCheck", false);
		if (useWolfram) {
			local.SendMessage("startCheck", false);
			wolfram.SendMessage("startCheck", true);
		}
			
	}
	
	private void onSave(){
		PlayerPrefs.SetInt("speed", speed);
		if(radians == true){
			PlayerPrefs.SetInt("radians", 1);	
		}else{
			PlayerPrefs.SetInt("radians", 0);	
		}
		if(hints == true){
			PlayerPrefs.SetInt("hints", 1);		
		}else{
			PlayerPrefs.SetInt("hints", 0);		
		}
		if(grid == true){
			PlayerPrefs.SetInt("grid", 1);
		}else{
			PlayerPrefs.SetInt("grid", 0);
		}
		if(logbase == true){
			PlayerPrefs.SetInt("logbase", 1);		
		}else{
			PlayerPrefs.SetInt("logbase", 0);		
		}
		if (useWolfram == true){
			PlayerPrefs.SetInt("wolfram", 1);
		}else{
			PlayerPrefs.SetInt("wolfram", 0);
		}
		
		// Runs after every key is written, so the manager reloads the new values before the main
		// menu opens.
		gm.reloadSettings();
		Application.LoadLevel("MainMenu");
	}
	
	private void onGrid(bool t){
		grid = t;
	}
	private void onLogbase(bool t){
		logbase = t;
	}
	private void onRadians(bool t){
		radians = t;
	}
	private void onSpeed2(bool t){
		// Acting only on true keeps the unchecked event of the box being left from overwriting the
		// new speed.
		if(t == true){	
			speed = 2;
		}
	}
	private void onSpeed5(bool t){
		if(t == true){
			speed = 5;	
		}
	}
	private void onSpeed10(bool t){
		if(t == true){
			speed = 10;		
		}
	}
	private void onHints(bool t){
		hints = t;
	}
	private void onWolfram(bool t){
		// The flag is stored inverted, so a true argument turns Wolfram off.
		useWolfram = !t;
	}
	
	private void onMenu(){
		Application.LoadLevel("MainMenu");	
	}
	
}
