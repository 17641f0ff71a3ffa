/*
 * Calculator keys placed on a grid of 34-pixel cells; each draws a texture from Resources under
 * Calc/ and exposes an optional value once pressed returns true.
 */
using UnityEngine;

public class CalcButton {
	public const int WIDTH = 32; // all keys are this size.
	public const int HEIGHT = 32;
	public const int MARGIN = 1;
	
	Rect box;
	Texture tex;
	string val;
	
	public CalcButton (int x, int y, string img, string val = null) {
		// Cell (2, 0) starts at x = 2*34+1 = 69.
		box = new Rect (x*(WIDTH+2*MARGIN) + MARGIN, y*(HEIGHT+2*MARGIN) + MARGIN, WIDTH, HEIGHT);
		tex = Resources.Load ("Calc/"+img) as Texture;
		this.val = val;
	}

	public CalcButton (int x, int y, int vspan, string img, string val = null) {
		vspan = vspan<1 ? 1 : vspan;
		// Width covers vspan cells and the gaps between them: vspan 2 gives 32*2+2 = 66.
		box = new Rect (x*(WIDTH+2*MARGIN) + MARGIN, y*(HEIGHT+2*MARGIN) + MARGIN, WIDTH*vspan+2*MARGIN*(vspan-1), HEIGHT);
		tex = Resources.Load ("Calc/"+img) as Texture;
		this.val = val;
	}
	
	// Displays the button and returns true if it is pressed
	public bool pressed (GUIStyle style) {
		return GUI.Button (box, tex, style);
	}
	
	public string Value {
		get { return val; }
	}
}
