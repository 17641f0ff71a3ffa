using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Sends function queries to the maths service through the relay with WWW, then returns the results
/// to the GameManager-tagged object by SendMessage.
/// </summary>
public class Wolfram : MonoBehaviour {
	string appid;
	GameObject lm;
	int upperx;
	int uppery;
	int lowerx;
	int lowery;
	NumberFormatInfo nfi;

	/*
	 * Method: Start
	 * Description: Sets variables and rotates the calculator
	 * 
	 * Inputs: None
	 * 
	 * Return: None
	 */	
	void Start() {
		lm = GameObject.FindWithTag("GameManager");
		appid = "YOUR_WOLFRAM_APP_ID";
		// Rotates the screen 180 degrees so that the local calculator is readable to the player
		gameObject.transform.Rotate(new Vector3(0, 180, 0));
		// Parsing uses "." as the decimal mark whatever the device culture is, so "0.15" always
		// reads as fifteen hundredths.
		nfi = new NumberFormatInfo();
		nfi.NumberDecimalSeparator = ".";
	}
	/*
	 * Method: Update
	 * Description: Updates the scene
	 * 
	 * Inputs: None
	 * 
	 * Return: None
	 */	
	void Update() {
		
	}
	/*
	 * Method: Query
	 * Description: starts the query
	 * 
	 * Inputs: String query
	 * 
	 * Return: void
	 */	
	public void Query(string qstring) {
		StartCoroutine(work(qstring));
	}
	/*
	 * Method: Shoot
	 * Description: starts getTable
	 * 
	 * Inputs: String function
	 * 
	 * Return: void
	 */	
	public void Shoot(string fn){
		StartCoroutine(getTable(fn));
	}
	/*
	 * Method: work
	 * Description: Coroutine sends the message to Wolfram
	 * 
	 * Inputs: String query
	 * 
	 * Return: IEnumerator
	 */	
	IEnumerator work(string qstr) {
		// The plot range comes from setBounds; if it was never called, every bound is 0 and the
		// range is empty.
		string url = string.Format("http://api.wolframalpha.com/v2/query?appid={0}&input={1}&format=image,plaintext&includepodid=Input&includepodid=Plot",
			appid, WWW.EscapeURL(qstr + " from x = " + lowerx + " to " + upperx + ", y = " + lowery + " to " + uppery));
		WWW www = new WWW(unSandbox(url));

		yield return www;
		string query, plot;

		// The image address and the plot address are handed back in the reverse order of their
		// names: url gets the Plot pod image and plot gets the Input pod image.
		if (!string.IsNullOrEmpty(www.error) || !parseXml(www.text, out query, out url, out plot)) {
			Debug.Log(www.error ?? "Failed to parse the query from xml");
			yield break;
		}
		
		lm.SendMessage("WolframQuery", query);

		// The relay turns the image address into a PNG that WWW can load as a texture.
		www = new WWW(makePng(url));
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log(www.error);
			yield break;
		}
		lm.SendMessage("WolframTexture", www.texture);
		
		// This second image is downloaded, but its result is never sent anywhere.
		www = new WWW(makePng(plot));
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log(www.error);
			yield break;
		}
	}
	/*
	 * Method: getTable
	 * Description: Coroutine sends the message to Wolfram
	 * 
	 * Inputs: String function
	 * 
	 * Return: IEnumerator
	 */	
	IEnumerator getTable(string fn){
		//Add support for European commas:
		if(string.IsNullOrEmpty(fn)){
			fn = "0";
		}
		// Every comma becomes a dot, including the commas that separate function arguments.
		fn = Regex.Replace(fn, ",", ".");
		string dx = "0.15";
		// The request asks for values from lowerx to upperx in steps of dx; for 0..10 that gives
		// about 67 samples, from 0, 0.15, ... up to 9.9.
		string url = string.Format("http://api.wolframalpha.com/v2/query?appid={0}&input={1}&format=image,plaintext&includepodid=Input&includepodid=Result",
			appid, WWW.EscapeURL("table["+fn+",{x,"+lowerx+","+upperx+","+dx+"}]"));
		WWW www = new WWW(unSandbox(url));
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log(www.error);
			// The manager gets wolframRage on a network failure, a failed query and a document
			// that is not a queryresult.
			lm.SendMessage("wolframRage");
			yield break;
		}
		
		List<float> tab;
		if(!tableFromXml(www.text, out tab)){
			Debug.Log("Failed to parse value-table from xml");
			lm.SendMessage("wolframRage");
			yield break;
		}else{
			// The step is appended as the last entry, so the receiver has to remove it to find the
			// x spacing.
			tab.Add(float.Parse(dx, nfi));
			lm.SendMessage("WolframTable", tab);
		}
		
	}
	/*
	 * Method: makePng
	 * Description: makes a png out of the url and returns it
	 * 
	 * Inputs: url
	 * 
	 * Return: String
	 */	
	static string makePng(string url) {
		return string.Format("http://relay.example:8000/makepng?url={0}", WWW.EscapeURL(url));
	}

	/*
	 * Method: unSandbox
	 * Description: returns the url made by the WWW function because Unity Webplayer has the anoying habit of not allowing webpages access to any link but the one the WebPlayer is running on.
	 * 
	 * Inputs: url
	 * 
	 * Return: String
	 */	
	static string unSandbox(string url) {
		return string.Format("http://relay.example:8000/relay?url={0}", WWW.EscapeURL(url));
	}
	
	/* Parses the XML from WolframAlpha
	* IN
	*   xml: XML-result as a string
	* OUT
	*   query: true Wolfram-input string (from the -Input- plaintext)
	*   imgUrl: image containing 'Results' from Wolfram
	*   plotUrl: image containing Wolfram 'Plot', if not string.Empty
	* RETURN
	*   true iff all relevant information could be retrieved.
	*/
	static bool parseXml(string xml, out string query, out string imgUrl, out string plotUrl) {
		// The outputs are null on every path where success is not "true".
		plotUrl = query = imgUrl = null;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		try{ doc.LoadXml(xml); }catch(XmlException){ return false; }
		XmlNode myNode = doc.FirstChild;
		XmlNode child = myNode.SelectSingleNode("/queryresult[@success='true']");
		if(child == null)
			return false;
		
		XmlNodeList pods = myNode.SelectNodes("/queryresult/pod");
		foreach (XmlNode pod in pods) {
			// A pod with no id attribute throws here.
			switch(pod.Attributes.GetNamedItem("id").InnerText) {
			case "Input":
				child = pod.SelectSingleNode("subpod/img");
				if(child != null) {
					query = child.Attributes.GetNamedItem("alt").InnerText;
					plotUrl = child.Attributes.GetNamedItem("src").InnerText;
				}
				break;
			case "Plot":
				child = pod.SelectSingleNode("subpod/img");
				if(child != null)
					imgUrl = child.Attributes.GetNamedItem("src").InnerText;
				break;
			}
		}
		return !(string.IsNullOrEmpty(query) || string.IsNullOrEmpty(imgUrl) || string.IsNullOrEmpty(plotUrl));
	}

	/* Parses the XML from WolframAlpha
	* IN
	*   xml: XML-result as a string
	* OUT
	*   table: a map from integers to floats
	* RETURN
	*   true iff all data could be retrieved
	*/
	bool tableFromXml(string xml, out List<float> table) {
		table = new List<float>();
		
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		try{ doc.LoadXml(xml); }catch(XmlException){ return false; }
		XmlNode myNode = doc.FirstChild;
		XmlNode child = myNode.SelectSingleNode("/queryresult[@success='true']");
		if(child == null)
			return false;
		
		XmlNodeList pods = myNode.SelectNodes("/queryresult/pod");
		foreach (XmlNode pod in pods) {
			switch(pod.Attributes.GetNamedItem("id").InnerText) {
			case "Result":
				child = pod.SelectSingleNode("subpod/plaintext");
				if(child != null) {
					// A match is either a token containing x or a plain number, and it must be
					// followed by ',' or '}'. A token containing x does not parse, so it is stored
					// as 0, which keeps the indices in line with the x steps.
					for(Match wmatch = Regex.Match(child.InnerText, @"([^ ]+?x[^,]+?|(-?\d+(\.\d*)?))(?=(,|}))"); 
					    wmatch.Success;
					    wmatch = wmatch.NextMatch()){
						try{
							table.Add(float.Parse(wmatch.Value, nfi));
						}catch(System.Exception){
							table.Add(0);
						}		
					}
				}
				break;
			}
		}
		// The result counts as valid if it holds at least one value, whatever the expected number
		// of samples.
		return table.Count > 0;
	}

	/// <summary>
	/// Any array whose length is not 4 falls back to x from 0 to 10 and y from -5 to 5.
	/// </summary>
	public void setBounds(int[] bounds){
		if(bounds.Length == 4){
			lowerx = bounds[0];
			upperx = bounds[1];
			lowery = bounds[2];
			uppery = bounds[3];
		}else{
			lowerx = 0;
			upperx = 10;
			lowery = -5;
			uppery = 5;
		}
	}
}
