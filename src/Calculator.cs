/*
 * Draws an immediate-mode calculator that edits a query string and hands it to a parent object
 * through SendMessage. Start builds the keypad and the control buttons and lays out the
 * rectangles. The owner sets the parent with Parent, may preset text with SetQuery, and calls Draw
 * on each GUI pass. Draw picks the compact text-field view or the full keypad by `verbose`.
 * Toggling between them sends hideCalc to the parent, and Enter or the shoot buttons send "Shoot",
 * while plot sends "Plot", each with the current query.
 */
using UnityEngine;
using System.Collections.Generic;

public class Calculator : MonoBehaviour {

	/// <summary>
	/// Pixel gap used between and around every box in the layout.
	/// </summary>
	private const int MARGIN = 4;
	public bool verbose;
	public GUIStyle buttonStyle;
	public GUIStyle textStyle;
	
	private GameObject parent;

	/// <summary>
	/// Keypad entries; pressing one inserts its Value at the text cursor.
	/// </summary>
	private List<CalcButton> buttons;
	/// <summary>
	/// Expression text edited by the field and the keypad, and sent to the parent by fire and
	/// plotGraph.
	/// </summary>
	private string query;

	/// <summary>
	/// Control buttons kept apart from the keypad list because they edit the cursor or send
	/// messages instead of inserting text.
	/// </summary>
	private CalcButton bs;
	private CalcButton left;
	private CalcButton right;
	private CalcButton shoot;
	private CalcButton plot;

	private Rect outerBox;
	private Rect calcBox;
	private Rect specialBox;
	private Rect textBox;
	private Rect pretextBox;
	private Rect shootBox;

	private Texture grow;
	private Texture shrink;
	private Texture shootTex;

	void Parent(GameObject sire) {
		parent = sire;
	}

	void SetQuery(string q) {
		query = q;
	}	

	void Start() {

		buttons = new List<CalcButton>();
		buttons.Add(new CalcButton(0, 0, "ceil","ceil("));
		buttons.Add(new CalcButton(1, 0, "floor","floor("));
		buttons.Add(new CalcButton(2, 0, "abs","abs("));
		buttons.Add(new CalcButton(3, 0, "sqrt","sqrt("));
		buttons.Add(new CalcButton(4, 0, "pow","^"));
		buttons.Add(new CalcButton(0, 1, "asin","asin("));
		buttons.Add(new CalcButton(1, 1, "acos","acos("));
		buttons.Add(new CalcButton(2, 1, "atan","atan("));
		buttons.Add(new CalcButton(3, 1, "e","e"));
		buttons.Add(new CalcButton(4, 1, "log","log("));
		buttons.Add(new CalcButton(0, 2, "sin","sin("));
		buttons.Add(new CalcButton(1, 2, "cos","cos("));
		buttons.Add(new CalcButton(2, 2, "tan","tan("));
		buttons.Add(new CalcButton(3, 2, "pi","pi"));
		buttons.Add(new CalcButton(4, 2, "x","x"));
		buttons.Add(new CalcButton(0, 3, "7","7"));
		buttons.Add(new CalcButton(1, 3, "8","8"));
		buttons.Add(new CalcButton(2, 3, "9","9"));
		buttons.Add(new CalcButton(3, 3, "oparen","("));
		buttons.Add(new CalcButton(4, 3, "cparen",")"));
		buttons.Add(new CalcButton(0, 4, "4","4"));
		buttons.Add(new CalcButton(1, 4, "5","5"));
		buttons.Add(new CalcButton(2, 4, "6","6"));
		buttons.Add(new CalcButton(3, 4, "mult","*"));
		buttons.Add(new CalcButton(4, 4, "div","/"));
		buttons.Add(new CalcButton(0, 5, "1","1"));
		buttons.Add(new CalcButton(1, 5, "2","2"));
		buttons.Add(new CalcButton(2, 5, "3","3"));
		buttons.Add(new CalcButton(3, 5, "add","+"));
		buttons.Add(new CalcButton(4, 5, "sub","-"));
		buttons.Add(new CalcButton(0, 6, "mod","mod"));
		buttons.Add(new CalcButton(1, 6, "0","0"));
		buttons.Add(new CalcButton(2, 6, "decimal","."));
		buttons.Add(new CalcButton(3, 6, "round","round("));

		bs = new CalcButton(1, 0, "bs");
		shoot = new CalcButton(2, 0, 2, "shoot");
		left = new CalcButton(0, 1, "left");
		right = new CalcButton(1, 1, "right");
		plot = new CalcButton(2, 1, 2, "plot");

		// Keeps a query set through SetQuery before Start, and otherwise starts empty so Insert
		// and Remove never see null.
		if(query == null) query = string.Empty;

		// Layout trace: pretextBox is (4,4,32,32); calcBox starts at y 40 and ends at 278;
		// specialBox spans x 178–314; outerBox is (5,5,318,282); textBox is x 40, width 318-36-8 =
		// 274; shootBox sits just right of outerBox at x 323.
		pretextBox = new Rect(MARGIN, MARGIN, 32, 32);
		calcBox = new Rect(MARGIN, pretextBox.yMax + MARGIN, 170, 238);
		specialBox = new Rect(178, pretextBox.yMax + MARGIN, 136, 238);
		outerBox = new Rect(MARGIN+1, MARGIN+1, specialBox.xMax + MARGIN, calcBox.yMax + MARGIN);
		textBox = new Rect(pretextBox.xMax + MARGIN, MARGIN, outerBox.width - pretextBox.xMax - MARGIN*2, pretextBox.height);
		shootBox = new Rect(outerBox.xMax, outerBox.yMin + MARGIN, 64, 32);

		grow = Resources.Load("Calc/grow") as Texture;
		shrink = Resources.Load("Calc/shrink") as Texture;
		shootTex = Resources.Load("Calc/shoot") as Texture;
	}

	void Draw() {
		if(verbose) verboseDraw();
		else quietDraw();
	}

	private void quietDraw() {
		// Enter fires before any controls are drawn, so the query sent is the one from the
		// previous pass.
		if(Event.current.Equals(Event.KeyboardEvent("return"))) {
			fire();
		}
		GUI.BeginGroup(outerBox);
		if(GUI.Button(pretextBox, grow, buttonStyle)) {
			verbose = true;
			// false tells the parent to show the expanded calculator; shrinking sends true.
			parent.SendMessage("hideCalc", false);
		}

		GUI.SetNextControlName("input");
		// The field caps input at 100 characters, and the next line strips any newline a keypress
		// left in it.
		query = GUI.TextField(textBox, query, 100, textStyle);
		query = System.Text.RegularExpressions.Regex.Replace(query, @"\n", string.Empty);
		// Keeping focus on the named field lets typing go straight to it and makes it the keyboard
		// control that verboseDraw reads the cursor from.
		GUI.FocusControl("input");
		GUI.EndGroup();

		// Drawn after EndGroup, so shootBox is in screen coordinates; that is why it was placed at
		// outerBox.xMax.
		if(GUI.Button(shootBox,shootTex,buttonStyle)) {
			fire();
		}
	}

	private void verboseDraw() {
		if(Event.current.Equals(Event.KeyboardEvent("return"))) {
			fire();
		}
		GUI.Box(outerBox, string.Empty);
		GUI.BeginGroup(outerBox);

		GUI.SetNextControlName("input");
		query = GUI.TextField(textBox, query, 100, textStyle);
		query = System.Text.RegularExpressions.Regex.Replace(query, @"\n", string.Empty);
		GUI.FocusControl("input");


		// TextEditor state of the focused field supplies the cursor (pos) and selection
		// (selectPos) that the buttons below read and move.
		TextEditor t = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;
		GUI.BeginGroup(specialBox);
		if(bs.pressed(buttonStyle)) {
			// The pos > 0 guard stops backspace at the start; otherwise it removes the character
			// before the cursor, e.g. "sin(" at pos 4 becomes "sin" at pos 3.
			if(t.pos > 0) {
				query = query.Remove(t.pos-1, 1);
				t.selectPos = t.pos -= 1;
			}
		}
		if(left.pressed(buttonStyle)) {
			// Setting selectPos equal to pos collapses any selection so the cursor moves one
			// place.
			t.selectPos = t.pos -= 1;
		}
		if(right.pressed(buttonStyle)) {
			t.selectPos = t.pos += 1;
		}
		if(shoot.pressed(buttonStyle)) {
			fire();
		}		
		if(plot.pressed(buttonStyle)) {
			plotGraph();
		}		
		GUI.EndGroup();

		if(GUI.Button(pretextBox, shrink, buttonStyle)) {
			verbose = false;
			parent.SendMessage("hideCalc", true);
		}

		GUI.BeginGroup(calcBox);
		foreach(CalcButton b in buttons) {
			if(b.pressed(buttonStyle)) {
				// Inserts at the cursor and moves past the new text: "2" with pos 1 plus "sin("
				// gives "2sin(" with pos 5.
				query = query.Insert(t.pos, b.Value);
				t.pos += b.Value.Length;
				t.selectPos = t.pos;
			}
		}
		GUI.EndGroup();
		GUI.EndGroup();
	}

	private void fire() {
		// Both senders skip the message when no parent has been set.
		if(parent != null) parent.SendMessage("Shoot", query);
	}
	private void plotGraph() {
		if(parent != null) parent.SendMessage("Plot", query);
	}

	private void setVerbose(bool t) {
		verbose = t;
	}

}
