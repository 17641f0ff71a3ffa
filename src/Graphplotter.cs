using UnityEngine;
using System.Collections.Generic;
using abstractsyntaxtree;

public class Graphplotter : MonoBehaviour {
	
	
	public Graphplotter () {
	}

	//******PARAMS******
	//width		the width of the texture
	//height	the height of the texture
	//expr		the expression to be mapped
	public static void plot(int width, int height, Expression expression){
		Texture2D graph = new Texture2D (width, height);
		double gameWidth;

		GameObject cannon = GameObject.Find("Cannon(Clone)");
		Dictionary<char, double> vars = new Dictionary<char, double> ();
		vars.Add ('x',0);
		// Shifts the curve so it passes through zero at x = 0, as f(x) - f(0).
		expression = new Addition (expression, new Subtraction(new Number(expression.evaluate(vars) + "")));
		if (cannon == null) {
			GameObject Cannon1 = GameObject.Find("Cannon1(Clone)");
			GameObject Cannon2 = GameObject.Find("Cannon2(Clone)");
			// One texture width spans the horizontal distance between the two cannons, or between
			// the cannon and the target.
			gameWidth = Mathf.Abs(Cannon1.transform.position.x - Cannon2.transform.position.x);
		} else {
			GameObject Target = GameObject.Find("Target(Clone)");
			gameWidth = Mathf.Abs(Target.transform.position.x - cannon.transform.position.x);
		}
		GameObject GM = GameObject.FindGameObjectWithTag ("GameManager");
		
		//Calculate x-value, fill in texture
		//Then send this texture to script in scene.
		
		double xScale = gameWidth/width; // the consecutive x-values from grid are "xScale" units apart
		// Pixels per game unit. With width 512 and gameWidth 8, xScale is 0.015625 and yScale is
		// 64.
		int yScale = (int) (1/xScale);


		// making white backround
		Color white = Color.white;
		for (int i = 0; i < width; i++) {
			for (int a = 0; a < height; a++) {
				graph.SetPixel (i, a, white);
			}
		}
		
		// positive y-axis
		for (int i = height / 2; i < height; i = i + yScale) {
			for (int j = 0; j < width; j++) {
				// Lines are spaced yScale pixels apart, one per game unit.
				graph.SetPixel (j,i,Grid.pickColor((i - height / 2) / yScale));
			}
		}
		// negative y-axis
		for (int i = height / 2 - yScale; i >= 0; i = i - yScale) {
			for (int j = 0; j < width; j++) {
				graph.SetPixel (j,i,Grid.pickColor((i - height / 2) / yScale));
			}
		}
		// x-axis
		for (int i = 0; i < width; i = i + yScale) {
			for (int j = 0; j < height; j++) {
				graph.SetPixel (i,j,Grid.pickColor(i / yScale));
			}
		}


		// plot it:
		Color color = Color.blue;
		vars.Clear ();
		vars.Add ('x',0);
		expression = new Addition(expression, new Number(expression.evaluate(vars)+""));
		for (int i = 0; i < width; i++) {
			vars ['x'] = i * xScale;
			// Game y = 0 sits at the vertical middle of the texture. Points that fall outside the
			// texture are skipped.
			int y = (int)(expression.evaluate(vars) * yScale + height / 2);
			if(y > height - 1 || y < 0)
				continue;
			graph.SetPixel (i, y, color);
		}
		
		graph.Apply ();
		// The finished texture goes to the object tagged GameManager through its WolframTexture
		// method.
		GM.SendMessage ("WolframTexture", graph);
		
	}
	
}
