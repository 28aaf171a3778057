/*
 * While enabled, shows the texture at path from Resources on this UITexture, then clears and
 * unloads it on disable.
 */
using UnityEngine;

public class ResourceLoadTexture : MonoBehaviour {
	public string path;
	private Texture loadedTexture;

	void OnEnable()
	{
		Debug.Log(path);
		loadedTexture = Resources.Load<Texture>(path);
		GetComponent<UITexture>().mainTexture = loadedTexture;
	}

	void OnDisable()
	{
		GetComponent<UITexture>().mainTexture = null;
		Resources.UnloadAsset(loadedTexture);
	}
}
