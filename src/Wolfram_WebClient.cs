using UnityEngine;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Does the same job as Wolfram but uses a blocking WebClient, so each download stalls the frame
/// until it finishes.
/// </summary>
public class Wolfram_WebClient : MonoBehaviour {
	string appid;
	GameObject lm;
	int upperx;
	int uppery;
	int lowerx;
	int lowery;
	WebClient client;

	/*
	 * Method: Start
	 * Description: Sets variables, does a 180 rotation, and sets the client
	 * 
	 * Inputs: None
	 * 
	 * Return: void
	 */	
	void Start() {
		lm = GameObject.FindWithTag("GameManager");
		appid = "YOUR_WOLFRAM_APP_ID";
		// Rotate the calculator by 180 degrees to the player graph is readable for the local activity
		gameObject.transform.Rotate(new Vector3(0, 180, 0));
		client = new WebClient();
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
	 * Description: Starts the query coroutine
	 * 
	 * Inputs: String query
	 * 
	 * Return: None
	 */	
	public void Query(string qstring) {
		StartCoroutine(work(qstring));
	}
	/*
	 * Method: Shoot
	 * Description: Starts the GetTable coroutine
	 * 
	 * Inputs: string function
	 * 
	 * Return: None
	 */	
	public void Shoot(string fn){
		StartCoroutine(getTable(fn));
	}
	/*
	 * Method: work
	 * Description: Line, coroutine. communicates will Wolfram and sends the messages back
	 * 
	 * Inputs: qstr
	 * 
	 * Return: IEnumerator
	 */	
	IEnumerator work(string qstr) {
		// This is a placeholder texture; LoadImage resizes it to the size of the downloaded PNG.
		Texture2D tex = new Texture2D(0,0);
		string url = string.Format("http://api.wolframalpha.com/v2/query?appid={0}&input={1}&format=image,plaintext&includepodid=Input&includepodid=Plot",
			appid, WWW.EscapeURL(qstr + " from x = " + lowerx + " to " + upperx + ", y = " + lowery + " to " + uppery));
		string query;
		// C# forbids yield return inside a try that has a catch, so every download here completes
		// synchronously, before the first yield.
		try{
			string xml = client.DownloadString(unSandbox(url));
			string plot;
			// As in Wolfram, url gets the Plot pod image and plot gets the Input pod image.
			if (!parseXml(xml, out query, out url, out plot)) {
				Debug.Log("Error parsing data from WolframAlpha");
				yield break;
			}
		}catch(Exception e){
			Debug.Log("Error downloading data from WolframAlpha:\n" + e.Message);
			yield break;
		}
		lm.SendMessage("WolframQuery", query);
		byte[] image;
		try{
			image = client.DownloadData(makePng(url));
		}catch(Exception e){
			Debug.Log("Error downloading data from WolframAlpha:\n" + e.Message);
			yield break;
		}
		
		tex.LoadImage(image);
		lm.SendMessage("WolframTexture", tex);
		yield return null;
	}
	/*
	 * Methods: getTable
	 * Description: Line, coroutine. communicates will Wolfram and sends the messages back
	 * 
	 * Inputs: String fn
	 * 
	 * Return IEnumerator
	 */	
	IEnumerator getTable(string fn){
		string xml = string.Empty;
		// The step is written with a "." whatever the device culture is.
		float dx = 0.15f;
		// Unlike Wolfram, commas in fn are kept as they are here.
		if(string.IsNullOrEmpty(fn)){
			fn = "0";
		}
		string url = string.Format("http://api.wolframalpha.com/v2/query?appid={0}&input={1}&format=image,plaintext&includepodid=Input&includepodid=Result",
			appid, WWW.EscapeURL("table["+fn+",{x,"+lowerx+","+upperx+","+dx.ToString(CultureInfo.InvariantCulture)+"}]"));
		try{
			xml = client.DownloadString(unSandbox(url));
		}catch(Exception e){
			Debug.Log("Error downloading data from WolframAlpha:\n" + e.Message);
			yield break;
		}
		
		List<float> tab;
		// Failure here just returns; the manager never receives wolframRage from this class.
		if(!tableFromXml(xml, out tab)){
			Debug.Log("Failed to parse value-table from xml");
			yield break;
		}else{
			tab.Add(dx);
			lm.SendMessage("WolframTable", tab);
		}
		yield return null;
	}
	/*
	 * Method: makePng
	 * Description: returns an url of a png made from the url.
	 * 
	 * Inputs: url
	 * 
	 * Return string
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
		plotUrl = query = imgUrl = null;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(xml);
		XmlNode myNode = doc.FirstChild;
		// The full response text is logged on every query.
		Debug.Log(xml);
		XmlNode child = myNode.SelectSingleNode("/queryresult");
		if(child.Attributes.GetNamedItem("success").InnerText != "true")
			return false;
		
		XmlNodeList pods = myNode.SelectNodes("/queryresult/pod");
		foreach (XmlNode pod in pods) {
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
	static bool tableFromXml(string xml, out List<float> table) {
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
					// As in Wolfram, a term containing x is stored as 0, which keeps the entries in
					// line with the x steps, and numbers are read with a "." decimal mark.
					for(Match wmatch = Regex.Match(child.InnerText, @"([^ ]+?x[^,]+?|(-?\d+(\.\d*)?))(?=(,|}))"); 
					    wmatch.Success;
					    wmatch = wmatch.NextMatch())
						table.Add(float.TryParse(wmatch.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0);
				}
				break;
			}
		}
		return table.Count > 0;
	}
	/*
	 * Method: setBounds
	 * Description: Sets the bounds of the calculator
	 * 
	 * Inputs: int[] bounds
	 * 
	 * Return: void
	 */	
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
