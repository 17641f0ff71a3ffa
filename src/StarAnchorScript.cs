using UnityEngine;
using System.Collections.Generic;

public class StarAnchorScript : MonoBehaviour {
	private NewAndBetterGameManager gm;
	
	private List<GameObject> stars;
	private List<GameObject> antistars;
	private List<GameObject> starfragments;
	
	private int points;
	private int starpoints;
	private int fragmentpoints;
	private float offset = 0.15f;
	private float scale = 0.1f;

	// Use this for initialization
	void Start () {
		gm = NewAndBetterGameManager.getGameManager ();
		stars = new List<GameObject>();
		antistars = new List<GameObject>();
		starfragments = new List<GameObject> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void addObject(GameObject obj){
		string name = obj.name;
		// Sorted by clone name. Objects with any other name are ignored.
		if (name.Equals("Star(Clone)"))
			stars.Add(obj);
		else if(name.Equals("Antistar(Clone)"))
			antistars.Add(obj);
		else if(name.Equals("Starfragment(Clone)"))
			starfragments.Add(obj);
	}

	//Calculates the points depending on stars and star fragments.
	//Star fragments could make a star, star (or more than one).
	public void calculatePoints (){
		// Each antistar cancels one star, and the result can be negative.
		starpoints = stars.Count - antistars.Count;		//Sets how many stars
		fragmentpoints = 0;							
		string fragmentsenAlt = NewAndBetterGameManager.getGameManager().getConfigForLevel()["starfragments"];
		if (!fragmentsenAlt.Equals (string.Empty)) {
			// The level's starfragments entry sets how many fragment slots exist. An empty entry
			// means there are none.
			bool[] faatilstedkommer = new bool[ConfigInterpreter.getManyVec3s(fragmentsenAlt).Length];
			for (int i = 0; i < faatilstedkommer.Length; i++) {
				faatilstedkommer[i] = false;
			}
			foreach (GameObject fragment in starfragments) {					//First loop looks at all 
				FragmentScript fs = fragment.GetComponent<FragmentScript>();	//starfragments and saves the number
				// A fragment's number must be below that slot count.
				faatilstedkommer[fs.getNumber()] = true;					//number in an indexer.
			}
			for (int i = 0; i < faatilstedkommer.Length; i++) {
				if (faatilstedkommer[i]) {
					// A star point is earned only when all five fragments of a group are present.
					if((i + 1) % 5 == 0) {
						fragmentpoints ++;
					}
				} else {
					// On a missing fragment the loop jumps to the next group. With index 7
					// missing, i becomes 9, and the loop increment moves it to 10.
					i = (i / 5 + 1) * 5;
					i--; //Fordi vi har inkrementator i for-loopen, mens vi setter i til (i/5+1)*5.
				}
			}
		}
		//Sets total points.
		points = starpoints + fragmentpoints;
		gm.setNyScore(points);
	}

	public void activateStars(){
		// Centres the stars. With 3 points, starting is -0.15, giving positions -0.15, 0 and 0.15.
		// With 0 points it would be 0.075, which is clamped to 0.
		float starting = (points - 1) * - offset;	//Sets the start offset of the first star.
		starting /= 2;								//Starts at the transform of the object.
		
		if (starting > 0)							//If the first star is over the object transform, then start with the star in the transform.
			starting = 0;
		
		if (points >= 0) {							//If there are points...
			for (int i = 0; i < starpoints; i ++) {
				GameObject star = stars[i];				//One star...
				star.transform.localPosition = new Vector3 (starting,0,0);
				star.transform.localScale *= scale;
				star.SetActive(true);
				starting += offset;
			}
			for (int i = 0; i < starfragments.Count; i ++) {
				GameObject fragment = starfragments [i];
				FragmentScript fs = fragment.GetComponent<FragmentScript>();
				// Fragments go after the whole stars, one slot per group of five by integer
				// division.
				float x = starting + fs.getNumber()/ 5 * offset;
				fragment.transform.localPosition = new Vector3 (x,0,0);
				fragment.transform.localScale *= scale;
				fragment.SetActive (true);
			}
		}
	}
}
