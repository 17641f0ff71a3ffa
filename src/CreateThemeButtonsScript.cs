/*
 * Builds one prefab button for each theme entry except the last entry of levelsInThemes, in a
 * five-column grid under this object. Each button shows the theme name and the score out of three
 * points per level in that theme. It also gets the sprite "Theme" plus its index for every button
 * state and a fixed collider size. OnPress(true) is then sent to each new button.
 */
using UnityEngine;

public class CreateThemeButtonsScript : MonoBehaviour {

	//lager knapper for theme
	
	NewAndBetterGameManager gm;
	
	private GameObject prefabbutton;
	private GameObject button;
	
	// tom vector for aa plassere knappene i
	private Vector3 nv =new Vector3(0,0,0);
	private string[] themenames;
	// Use this for initialization
	void Start () {
		gm= NewAndBetterGameManager.getGameManager();
		themenames = gm.getThemeNames();
		
		prefabbutton = Resources.Load("themeKnapp") as GameObject;
		
		
		// Length-1 leaves out the last theme entry, so themenames needs at least that many names.
		for(int i = 0; i<gm.levelsInThemes().Length-1; i++) {
			button = Instantiate(prefabbutton,nv,Quaternion.identity) as GameObject;
			button.transform.parent = gameObject.transform;
			// Same five-column grid as the level buttons, with rows starting at y 0.612.
			button.transform.position = new Vector3(i % 5/2f-1f, i/5/-5f + 0.612f , 0);
			
			button.transform.localScale = new Vector3(1,1,1);
		
		
			
			
			UILabel label = button.gameObject.transform.FindChild ("themeName").gameObject.GetComponent<UILabel> ();
			label.text = themenames[i];
			
			label = button.gameObject.transform.FindChild ("themeScore").gameObject.GetComponent<UILabel> ();
			int levelsInTheme = gm.levelsInThemes()[i].Length;
			int score = gm.getScoreForTheme(i);
			// The maximum is three points per level: a theme with 4 levels shows e.g. "7/12".
			label.text = score + "/"  + levelsInTheme * 3;
			
			UISprite background = button.gameObject.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
			// Background and all three button states use one sprite, "Theme" plus the index, e.g.
			// "Theme0".
			background.spriteName = "Theme" + i;
			
			UIImageButton imageButton = button.gameObject.GetComponent<UIImageButton>();
			imageButton.hoverSprite = "Theme" + i;
			imageButton.normalSprite = "Theme" + i;
			imageButton.pressedSprite = "Theme" + i;
			
			BoxCollider boxc = button.gameObject.GetComponent<BoxCollider>();
			

			// The collider is set to a fixed 155 × 101 on every button instead of being sized from
			// the sprite.
			boxc.size = new Vector3(155,101,0);
			button.SendMessage("OnPress",true);
		}  
	}
	
	void Update () {
	
	}
	
	private void themeClick () {

	} 
	
}
