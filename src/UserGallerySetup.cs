using UnityEngine;
using System.Collections;
using System.IO;

public class UserGallerySetup : MonoBehaviour {
	
	public GameObject galleryItemPrefab;
	
	string pathToCurrentSelection = null;
	
	void OnEnable() {
		StartCoroutine(OnEnableCoroutine());
	}
	
	IEnumerator OnEnableCoroutine()
	{
		// Waits three frames so the slots destroyed in OnDisable are gone before new ones are
		// added and the grid repositions.
		yield return null;
		yield return null;
		yield return null;	// wait for prev gallery slots to destroy
		
		// Create data directory
		System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/ARThumbnails/");
		DirectoryInfo dirInfo = new DirectoryInfo(Application.persistentDataPath + "/ARThumbnails/");
		if ( dirInfo.Exists)
		{
			FileInfo[] filesInfo = dirInfo.GetFiles("*_full.png");
			Debug.Log("Found pre-saved thumbnails: " + filesInfo.Length);
			foreach(FileInfo fi in filesInfo)
			{
				
				byte[] dataForImage = File.ReadAllBytes(fi.FullName);
				Texture2D savedTexture = new Texture2D(4,4,TextureFormat.RGB24,false);
				savedTexture.name = "CFLoadedThumbnail";
				// LoadImage resizes the 4x4 placeholder to the image's own size.
				savedTexture.LoadImage(dataForImage); // overwrite texture (original lost with first write)

				// AddChild a gallery item and provide it with texture and full size path
				GameObject newItem = NGUITools.AddChild(gameObject, galleryItemPrefab);
				newItem.GetComponent<UITexture>().mainTexture = savedTexture;
				// The photo, name_full.png, is its own thumbnail. A _project file is loaded later
				// from the same name.
				string pathToFullSize = fi.FullName;	// clicking this will select it
				newItem.GetComponent<UserGalleryItem>().pathToTexture = pathToFullSize;
			}
			
			GetComponent<UIGrid>().repositionNow = true;
		}
	}
	
	void OnDisable()
	{
		foreach(Transform t in transform) {
			Destroy(t.GetComponent<UITexture>().mainTexture);
			Destroy(t.gameObject);
		}
	}
	
	public void SetCurrentFile(string filename)
	{
		pathToCurrentSelection = filename;
	}
	
	public void ReloadCharacter()
	{	if (pathToCurrentSelection != null && pathToCurrentSelection.Contains("("))
		{	string[] splitPath = pathToCurrentSelection.Split('(',')');
			Debug.Log(splitPath[1]);
		
			TypedSingleton<SceneManager>.Instance.loadedTarget = splitPath[1];
			StartCoroutine("LoadProjection");
		}
			
	}
	
	IEnumerator LoadProjection()
	{	// build projection path
		// Only "_full" is replaced, so the extension stays that of the full-size file.
		string pathToProjection = "file://" + pathToCurrentSelection.Replace("_full", "_project");
		Debug.Log("Load projection from " + pathToProjection);
		
		WWW www = new WWW(pathToProjection);		
		yield return www;
		
		Texture2D texTmp = new Texture2D(1024, 1024, TextureFormat.DXT1, false);
		www.LoadImageIntoTexture(texTmp);
		TypedSingleton<SceneManager>.Instance.loadedProjection = texTmp;
	}
	
	public void SaveImageToDevice()
	{	if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}
	
}
