/*
 * Spawns one button for each level of the current theme from the "Knapp" prefab and parents it
 * under this object. The buttons form a five-column grid. Each button gets a "Level n" label,
 * numbered from 1, and a score out of 3 read from the game manager by the level's real id.
 */
using UnityEngine;

public class CreateLevelButtonsScript : MonoBehaviour {
	
	// lager knapper for level scenen
	NewAndBetterGameManager gm;
	
		
	// antallet levels = lengden paa int[] med levels
	private int levelcount;
	
	private GameObject prefabbutton;
	private GameObject button;
	
	private int realLevel;
	
	// tom vector for aa plassere knappene i
	private Vector3 nv =new Vector3(0,0,0);
	
	
	// Use this for initialization
	void Start () {
		gm= NewAndBetterGameManager.getGameManager();
		
		levelcount = gm.levelsInThemes()[gm.getThemeForScreen()].Length;
		prefabbutton = Resources.Load("Knapp") as GameObject;
		
		
		for(int i = 0; i<levelcount; i++) {
	
			// Real level id from the theme table, used only for the score lookup; the label shows
			// the position i+1.
			realLevel = gm.levelsInThemes()[gm.getThemeForScreen()][i];
			
			button = Instantiate(prefabbutton,nv,Quaternion.identity) as GameObject;
			button.transform.parent = gameObject.transform;
			// Five columns 0.5 apart from x -1 and rows 0.2 apart downward from 0.712: i = 7 gives
			// 7%5/2f-1 = 0 and 7/5/-5f+0.712 = 0.512.
			button.transform.position = new Vector3(i%5/2f-1f, i/5/-5f+0.712f , 0f);
			// Scale is reset to one after the object is placed under the parent.
			button.transform.localScale = new Vector3(1,1,1);
		
		
			
			
			UILabel label = button.gameObject.transform.FindChild ("Label").gameObject.GetComponent<UILabel> ();
			label.text = "Level " +(i+1);
			
			label = button.gameObject.transform.FindChild ("PoengLabel").gameObject.GetComponent<UILabel> ();
			label.text = gm.getScoreForLevel(realLevel)+"/ 3 Points";
			
		}  
	}
	
	void Update () {
	
	}
	
}
