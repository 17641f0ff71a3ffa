using UnityEngine;

/*
 * A class that draws a grid for the level.
 * It looks at the level bounds to determine
 * the size of the grid.
 */
public class Grid : MonoBehaviour {
	/// <summary>
	/// Colour scheme: position 0 (the axis) is dark green, every fifth line is near black, and all
	/// other lines are grey.
	/// </summary>
	private static Color darkgreen = new Color(0,0.35f,0);
	private static Color darkgrey = new Color(0.35f,0.35f,0.35f);
	private static Color lightblack = new Color(0.1f,0.1f,0.1f);
	GameObject player;
	GameObject lm; // The level manager.
	NewAndBetterGameManager gm;
	Material mat;

	//All of the offset
	Matrix4x4 lineTransformer;
	//Bounds for the lines to draw.
	int lowerX,lowerY,upperX,upperY;

	// Whether to draw the grid.
	bool drawGrid;

	// Use this for initialization
	void Start () {
		gm = NewAndBetterGameManager.getGameManager ();
		// Read once in Start, so a changed setting shows from the next scene on.
		drawGrid = gm.isDrawGridOn ();
		mat = Resources.Load("LineMat") as Material;
		lm = GameObject.Find("LevelManager");
		lineTransformer = identity ();
	}
	
	// Update is called once per frame
	void Update () {
		// SendMessage is synchronous. The level manager is expected to call giveActivePlayer back
		// before player is read on the next line.
		lm.SendMessage ("getActivePlayer", gameObject);
		Vector3 pos = player.transform.position;
		Vector3 scale = player.transform.localScale;
		Vector3 rot = player.transform.rotation.eulerAngles;
		// Applied to a point, scale comes first, then rotation, then translation. The grid
		// therefore follows the player's local frame.
		lineTransformer = posmat (pos) * rotmat (rot) * scalemat (scale);
	}
	
	/*
	 * Called when the camera renders and draws a grid
	 * using GL.
	 */
	void OnPostRender() {
		if(!drawGrid)
			return;
		GL.PushMatrix ();
		mat.SetPass (0);
		GL.Begin (GL.LINES);
		
		//Vertical Lines
		for (int i = lowerX; i <= upperX; i++) {
			GL.Color(pickColor(i));
			Vector3 from = lineTransformer.MultiplyPoint3x4(new Vector3(i,lowerY,0));
			Vector3 to = lineTransformer.MultiplyPoint3x4(new Vector3(i,upperY,0));
			GL.Vertex (from); //"from" is the starting position of the line
			GL.Vertex (to); //"to" is the end of the line
		}
		//Horizontal Lines
		for (int i = lowerY; i <= upperY; i++) {
			GL.Color(pickColor(i));
			Vector3 from = lineTransformer.MultiplyPoint3x4(new Vector3(lowerX,i,0));
			Vector3 to = lineTransformer.MultiplyPoint3x4(new Vector3(upperX,i,0));
			GL.Vertex (from); //"from" is the starting position of the line
			GL.Vertex (to); //"to" is the end of the line
		}
		GL.End ();
		GL.PopMatrix ();
	}
	
	//Calculates a transformation matrix for a position.
	public static Matrix4x4 posmat (Vector3 pos) {
		Matrix4x4 result = identity();
		result [0, 3] = pos.x;
		result [1, 3] = pos.y;
		result [2, 3] = pos.z;
		return result;
	}

	//Calculates a transformation matrix for a scale.
	public static Matrix4x4 scalemat (Vector3 scale) {
		Matrix4x4 result = identity();
		result [0, 0] = scale.x;
		result [1, 1] = scale.y;
		result [2, 2] = scale.z;
		return result;
	}

	//Calculates a transformation matrix for a rotation.
	public static Matrix4x4 rotmat (Vector3 rot) {
		//Calculates a rotation matrix around the x,y and z axes.
		rot.x = rot.x * Mathf.PI / 180;
		rot.y = rot.y * Mathf.PI / 180;
		rot.z = rot.z * Mathf.PI / 180;
		Matrix4x4 rotX = identity ();
		Matrix4x4 rotY = identity ();
		Matrix4x4 rotZ = identity ();

		rotX [1, 1] = Mathf.Cos (rot.x);
		rotX [2, 2] = Mathf.Cos (rot.x);
		rotX [2, 1] = Mathf.Sin (rot.x);
		rotX [1, 2] = -Mathf.Sin (rot.x);

		rotY [0, 0] = Mathf.Cos (rot.y);
		rotY [2, 2] = Mathf.Cos (rot.y);
		rotY [2, 0] = -Mathf.Sin (rot.y);
		rotY [0, 2] = Mathf.Sin (rot.y);
		
		rotZ [0, 0] = Mathf.Cos (rot.z);
		rotZ [1, 1] = Mathf.Cos (rot.z);
		rotZ [1, 0] = Mathf.Sin (rot.z);
		rotZ [0, 1] = -Mathf.Sin (rot.z);
		// Y * X * Z applies Z first, then X, then Y, which matches Unity's Euler order.
		return rotY * rotX * rotZ;
	}
	
	//Calculates a transformation matrix for identity.
	public static Matrix4x4 identity (){
		// A new Matrix4x4 is all zeros, so the diagonal must be set explicitly.
		Matrix4x4 result = new Matrix4x4 ();
		result [3, 3] = 1;
		result [2, 2] = 1;
		result [1, 1] = 1;
		result [0, 0] = 1;
		return result;
	}

	//Converts a string with bounds to ints and then saves them.
	private void setLevelBounds(string bounds) {
		// The expected order is lowerX, upperX, lowerY, upperY.
		int[] tempBounds = ConfigInterpreter.getInts(bounds);
		lowerX = tempBounds [0];
		upperX = tempBounds [1];
		lowerY = tempBounds [2];
		upperY = tempBounds [3];
	}

	//Sets the player to follow.
	public void giveActivePlayer(GameObject player){
		this.player = player;
	}

	// Picks a greyscale for the grid.
	public static Color pickColor(int position) {
		if(position == 0)
			return darkgreen;
		// C# % keeps the sign, so -5 and -10 are also marked.
		if(position%5 == 0) {
			return lightblack;
		}
		return darkgrey;
	}
}
