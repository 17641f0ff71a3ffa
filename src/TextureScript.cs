using UnityEngine;
using System.Collections;

public class TextureScript : MonoBehaviour {
	private string url =string.Empty;

	// Use this for initialization
	void Start () {
	}
	

	private void endre (Texture2D tex){
		renderer.material.mainTexture = tex;
	}
	// Update is called once per frame
	void Update () {
		
	}

	//Loads a texture to show a graph of the function
	private IEnumerator test () {
		url = Application.dataPath + "/Scene.png";
		WWW www = new WWW (url);
		yield return www;
		renderer.material.mainTexture = www.texture;
	}
}
