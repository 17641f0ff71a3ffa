/*
 * Provides a level editor drawn with the immediate-mode GUI. A formula plus an x value places
 * stars, antistars or the target on that curve, and typed coordinates place them directly. It can
 * also scatter three stars and the target on the curve, save the scene as XML, change every
 * element's step size and clear the level. Placed objects are children of a cannon created at
 * (-8,0,0), so their coordinates are local to it. saveScene writes objects tagged "testing" with
 * world position and rotation, and objects tagged "element" with local x and y, all under one
 * level element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using abstractsyntaxtree;
using System.IO;

public class EditorManager : MonoBehaviour {
	
	private Texture2D antistartex;
	private Texture2D startex;
	private Texture2D targettex;
	
	/// <summary>
	/// Expression in x typed by the user; regnUt parses it again on every placement.
	/// </summary>
	private string formel=string.Empty;
	private string x=string.Empty;
	
	private string targetx=string.Empty;
	private string targety=string.Empty;

	private string starx=string.Empty;
	private string stary=string.Empty;
	
	private string antistarx=string.Empty;
	private string antistary=string.Empty;
	
	private string filename=string.Empty;
	/// <summary>
	/// Step size text; it is passed to every new element and broadcast by changeJumpRatio.
	/// </summary>
	private string jumpRatio=string.Empty;
	
	private Expression exp;
	private GameObject editorStar;
	private GameObject editorCannon;
	private GameObject editorTarget;
	
	private GameObject editorAntistar;
	
	
	void Start () {
		editorStar=Resources.Load("Editor/Editorstar") as GameObject; 
		editorCannon=Resources.Load("Editor/cannon") as GameObject;
		editorTarget=Resources.Load("Editor/Editortarget") as GameObject;
		editorAntistar=Resources.Load("Editor/Editorantistar") as GameObject;
		
		antistartex=Resources.Load("Editor/antistar") as Texture2D;
		startex=Resources.Load("Editor/star") as Texture2D;
		targettex=Resources.Load("Editor/tower") as Texture2D;
		
		// lager en tommel cannon for linjen
		editorCannon=Instantiate(editorCannon,new Vector3(-8,0,0),Quaternion.identity) as GameObject;
		
		// lager et target pa x = 0
		editorTarget=Instantiate(editorTarget,new Vector3(0,0,0),Quaternion.identity) as GameObject;
		editorTarget.transform.parent=editorCannon.transform;
		editorTarget.transform.localPosition=new Vector3(10,0,0);
		
	}
	
	void OnGUI() {
		formel=GUI.TextField(new Rect(10,10,150,20),formel,1000);
		
		x = GUI.TextField(new Rect(160, 10, 40, 20), x, 4);
		// Removes all characters except digits, +, -, . and , before the value is parsed.
		x=Regex.Replace(x, @"[^0-9+\-.,]", string.Empty);
			
		// lage et target med koordinatene rundt x vilkaarlig x 
		if(GUI.Button(new Rect(200, 10, 50, 20), "Target") && x.Length>0) {
			// The y value comes from the formula at the typed x, so the target sits on the curve.
			setTarget(float.Parse(x), regnUt(formel, float.Parse(x)));
		}
	
		// lage en star med koordinatene rundt x vilkaarlig x 
		if(GUI.Button(new Rect(250, 10, 50, 20), "Star")) {
			if(x.Length>0){
				setStar(float.Parse(x), regnUt(formel, float.Parse(x)));}
		}
		
		if(GUI.Button(new Rect(300, 10, 50, 20), "!Star") && x.Length>0) {
			setAntistar(float.Parse(x), regnUt(formel, float.Parse(x)));
		}
		
		if(GUI.Button(new Rect(350,10,70,20),"Random")){
			placeAll(formel);	
		}
		
	
		
		// plasserer vilkaarlige targets/stars/antistars
		targetx=GUI.TextField(new Rect(10,50,20,20),targetx,4);
		targety=GUI.TextField(new Rect(10,75,20,20),targety,4);
		
		targetx=Regex.Replace(targetx,@"[^0-9+\-.,]",string.Empty);
		targety=Regex.Replace(targety,@"[^0-9+\-.,]",string.Empty);
		GUI.DrawTexture(new Rect(30,50,50,45),targettex);
		if(GUI.Button(new Rect(90,60,50,20),"Add") && targetx.Length>0 && targety.Length>0)
			setTarget(float.Parse(targetx),float.Parse(targety));
		
		
		starx=GUI.TextField(new Rect(160,50,20,20),starx,4);
		stary=GUI.TextField(new Rect(160,75,20,20),stary,4);
		
		starx=Regex.Replace(starx,@"[^0-9+\-.,]",string.Empty);
		stary=Regex.Replace(stary,@"[^0-9+\-.,]",string.Empty);
		
		GUI.DrawTexture(new Rect(180,50,50,45),startex);	
		
		if(GUI.Button(new Rect(230,60,50,20),"Add") && starx.Length>0 && stary.Length>0){
			setStar(float.Parse(starx),float.Parse(stary));
		}
		
		antistarx=GUI.TextField(new Rect(300,50,20,20),antistarx,4);
		antistary=GUI.TextField(new Rect(300,75,20,20),antistary,4);
		
		antistarx=Regex.Replace(antistarx,@"[^0-9+\-.,]",string.Empty);
		antistary=Regex.Replace(antistary,@"[^0-9+\-.,]",string.Empty);
		
		GUI.DrawTexture(new Rect(320,50,50,45),antistartex);
		
		if(GUI.Button(new Rect(370,60,50,20),"Add") && antistarx.Length>0 && antistary.Length>0){
			setAntistar(float.Parse(antistarx),float.Parse(antistary));
		}
		
		// funksjon for save
		filename=GUI.TextField(new Rect(750,10,50,20),filename,100);
		if(GUI.Button(new Rect(800,10,70,20),"Save") && filename.Length>0) {
			saveScene(filename);
		}
		
		// funksjon for aa bytte hoppmaengde
		jumpRatio=GUI.TextField(new Rect(900,10,50,20),jumpRatio);
		jumpRatio=Regex.Replace(jumpRatio,@"[^0-9.,]",string.Empty);
		
		if(GUI.Button(new Rect(955,10,70,20),"Change")){
			changeJumpRatio(jumpRatio);	
		}
		
		// funksjon for aa clear
		if(GUI.Button(new Rect(1050,10,70,20),"Clear")){
			clearlevel();
		}
		
	}
	
	// clear brett, holder cannon og target. 
	private void clearlevel() {
		// clearlevel keeps the cannon and target.
		GameObject[] objects = GameObject.FindGameObjectsWithTag("element");
		foreach(GameObject obj in objects) {
			// "Editorantistar(Clone)" loses "Editor" here and "(Clone)" on the next line, giving
			// "antistar".
			string realname = obj.name.Substring(6); // fjerner "Editor" fra navn som "Editorantistar(Clone)"
			realname = realname.Substring(0,realname.Length-7);
			// Every element except the target gets doAction("Exit"), which ElementScript handles
			// with Destroy.
			if(!realname.Equals("target"))
				obj.SendMessage("doAction","Exit");
		}
	}
	
	// setter target
	private void setTarget(float x,float y){
		// Local to the cannon, so the starting local x 10 is world (2,0).
		editorTarget.transform.localPosition = new Vector3(x,y,0f);
	}
	
	// setter star
	private void setStar(float x,float y){
		GameObject s = Instantiate(editorStar, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		// The new element gets the current jump ratio text before it is parented and positioned.
		s.SendMessage("Change",jumpRatio);
		// The element is parented before localPosition is set, so x and y count from the cannon
		// and not from the world origin.
		s.transform.parent=editorCannon.transform;
		s.transform.localPosition = new Vector3(x,y,0f);
	}
	
	// setter antistar
	private void setAntistar(float x,float y){
		GameObject s = Instantiate(editorAntistar, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		s.SendMessage("Change",jumpRatio);
		s.transform.parent=editorCannon.transform;
		s.transform.localPosition = new Vector3(x,y,0f);
	}
	
	// legger til data til en xml fil, og tar inn et filnavn
	public void saveScene(string filename){
		// Saves to <dataPath>/Data/<name>.xml, replacing any file of that name; the next
		// CreateDirectory call has no effect when the folder exists.
		string fileLocation = Application.dataPath+"/Data/"+filename+".xml";
		
		XmlDocument xmldoc = new XmlDocument();
	  
		Directory.CreateDirectory(Application.dataPath+"/Data");
	  
	  	XmlDeclaration xmldecl;
		xmldecl = xmldoc.CreateXmlDeclaration("1.0", null, null);
		xmldoc.AppendChild(xmldecl);
	  
		XmlElement root = xmldoc.CreateElement("levels");
		
		XmlElement level = xmldoc.CreateElement("level");
		
		XmlElement theme = xmldoc.CreateElement("theme");
		// Every saved level is written with theme "1".
		theme.InnerText = "1";
		
		root.AppendChild(level);
		level.AppendChild(theme);
		
		GameObject[] objects = GameObject.FindGameObjectsWithTag("testing");
		
		foreach(GameObject o in objects){
			
			string name = o.name;
			// Only the cannon loses its "(Clone)" suffix; other tagged objects keep their full
			// names as element names.
			if(name.Equals("cannon(Clone)")) name = name.Substring(0,name.Length-7);
			
			XmlElement my_element_node = xmldoc.CreateElement(name);
			XmlElement pos = xmldoc.CreateElement("pos");
			
			XmlElement posx = xmldoc.CreateElement("x");
			// World position is used here, unlike local position for elements below; ToString uses
			// the current culture's number format.
			posx.InnerText = o.transform.position.x.ToString();
			
			XmlElement posy = xmldoc.CreateElement("y");
			posy.InnerText = o.transform.position.y.ToString();
			
			XmlElement posz = xmldoc.CreateElement("z");
			posz.InnerText = o.transform.position.z.ToString();
			
			XmlElement rot = xmldoc.CreateElement("rot");
			
			XmlElement rotx = xmldoc.CreateElement("x");
			// Writes the x, y and z parts of the rotation quaternion, not Euler angles, and leaves
			// out w.
			rotx.InnerText = o.transform.rotation.x.ToString();
			
			XmlElement roty = xmldoc.CreateElement("y");
			roty.InnerText = o.transform.rotation.y.ToString();
			
			XmlElement rotz = xmldoc.CreateElement("z");
			rotz.InnerText = o.transform.rotation.z.ToString();
			
			pos.AppendChild(posx);
			pos.AppendChild(posy);
			pos.AppendChild(posz);
			
			rot.AppendChild(rotx);
			rot.AppendChild(roty);
			rot.AppendChild(rotz);
			
			my_element_node.AppendChild(pos);
			my_element_node.AppendChild(rot);

			level.AppendChild(my_element_node);
		}
		
		objects = GameObject.FindGameObjectsWithTag("element");
		
		foreach(GameObject o in objects){
			// Same name trimming as clearlevel, so "Editorstar(Clone)" is saved as a <star>
			// element holding its cannon-local x and y.
			string name = o.name.Substring(6); // fjerner "Editor" fra stringen
			name = name.Substring(0,name.Length-7);
			XmlElement my_element_node = xmldoc.CreateElement(name);
			XmlElement posX = xmldoc.CreateElement("x");
			posX.InnerText = o.transform.localPosition.x.ToString();
			XmlElement posY = xmldoc.CreateElement("y");
			posY.InnerText = o.transform.localPosition.y.ToString();
			
			my_element_node.AppendChild(posX);
			my_element_node.AppendChild(posY);
			level.AppendChild(my_element_node);
		}
		
		// Every level is saved with the same bounds: x 0–40 and y -20–70.
		XmlElement bounds = xmldoc.CreateElement("bounds");
		XmlElement lowx = xmldoc.CreateElement("lowerx");
		XmlElement upx = xmldoc.CreateElement("upperx");
		XmlElement lowy = xmldoc.CreateElement("lowery");
		XmlElement upy = xmldoc.CreateElement("uppery");
		lowx.InnerText = "0";
		upx.InnerText = "40";
		lowy.InnerText = "-20";
		upy.InnerText = "70";
		
		bounds.AppendChild(lowx);
		bounds.AppendChild(upx);
		bounds.AppendChild(lowy);
		bounds.AppendChild(upy);
		
		level.AppendChild(bounds);

		// The root is added after the declaration and after the level is filled, so the file
		// starts with the XML declaration.
		xmldoc.AppendChild(root);
		xmldoc.Save(fileLocation);
	  
	}
	
	// funksjon for aa endre hoppratio, kalles med en float fra inputfeltet
	public void changeJumpRatio(string s){
		
		// Sends the new step text to every element, including the target when it is tagged
		// "element".
		GameObject[] objects = GameObject.FindGameObjectsWithTag("element");
		
		foreach(GameObject o in objects){
			o.SendMessage("Change",s);
		}
	}
	
	// metode for aa regne ut y verdien fra en x verdi, returnerer en float
	private float regnUt(string s,float x){
		
		// regnUt evaluates the parsed formula at x = 0 and turns that number back into text. That
		// text is parsed and combined with the formula through Addition and Subtraction, and the
		// result is evaluated at the requested x. The shared exp field is overwritten on each
		// call.
		exp = ExpressionParser.parse(s);
		
		Dictionary<char,double> vars=new Dictionary<char,double>();
		vars.Add('x',0);
		
		
		string s1=string.Empty+exp.evaluate(vars);
				
		exp = new Addition(exp, new Subtraction(ExpressionParser.parse(s1)));
		vars['x']=x;
		
		return (float)exp.evaluate(vars);
	}
	
	// metode som plasserer alt og lager en random lovlig bane.
	private void placeAll(string s){
		// Three x ranges (0–6, 6–12, 12–17) keep the random stars in left-to-right order ahead of
		// the target at x 18.
		float x1 = Random.Range(0f,6f);
		float x2 = Random.Range(6f,12f);
		float x3 = Random.Range(12f,17f);
		
		setStar(x1,regnUt(s,x1));
		setStar(x2,regnUt(s,x2));
		setStar(x3,regnUt(s,x3));
		
		setTarget(18,regnUt(s,18));
	}
	

}
