using UnityEngine;

public class FragmentScript : MonoBehaviour {
	//Static vars
	private static float rotationSpeed = -180f;
	/// <summary>
	/// Static and shared by every fragment. reset() must run before a level's fragments start, or
	/// numbering continues from the previous count.
	/// </summary>
	private static int numberOfFragments;
	private static int fragmentsForWholeStar = 5;

	private static float yrot;
	private static float time = -1f;

	//Object vars
	private float zrot;
	private int number;
	
	// Use this for initialization
	void Start () {
		number = numberOfFragments ++;
		// Five fragments per star, so consecutive numbers sit 72 degrees apart.
		zrot = (360f / fragmentsForWholeStar) * number;
	}

	// Update is called once per frame
	void Update () {
		// Fragments stay still unless the total is a multiple of five. With 7 fragments, none
		// spin.
		if (numberOfFragments % fragmentsForWholeStar != 0)
			return;

		// yrot is shared, so only the first fragment each frame advances it, and all fragments
		// spin together.
		if (time != Time.time) {
			time=Time.time;
			yrot = (yrot + Time.deltaTime * rotationSpeed) % 360f;
		}

		//A star should not spin around its forward (or backward).
		transform.rotation = Quaternion.Euler (0f, yrot, zrot);
	}

	public int getNumber(){
		return number;
	}

	public static void reset(){
		numberOfFragments = 0;
	}

}
