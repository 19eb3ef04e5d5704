using UnityEngine;

public class LoadAssetBundle : MonoBehaviour {

	public string url = "";
	string loadUrl = "";

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

		// Loads once per change of url. The file is StreamingAssets/Android/sfx/<url>.ab, and the
		// asset inside must carry the same name.
		if (loadUrl != url) {
			loadUrl = url;

			AssetBundle ab = AssetBundle.LoadFromFile (Application.streamingAssetsPath + "/Android/sfx/" + url + ".ab");
			GameObject go = Instantiate (ab.LoadAsset (url)) as GameObject;
			ShaderManager.RefreshShader (go);
			// Let go of the file, so the same bundle can load again on a later change of url.
			ab.Unload (false);

		}


	}
}
