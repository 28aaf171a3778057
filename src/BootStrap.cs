/*
 * Runs the app's startup as one coroutine that ends by loading the main scene. It first asks for
 * storage, camera and, except in the Gallenia SKU, microphone access, one after another, waiting
 * on each answer. It then picks the localization language, sets the texture mip limit from memory
 * and screen size, and on Android may unzip the QCAR data from the package. Once the asset bundle
 * loader reports its downloads done, it starts the scene load, shows a one-time warning dialog and
 * writes the load progress to a label. The permission stages share the static permissionsCleared
 * flag and the permissionCheckPending field, which PermissionCheckComplete clears.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Experimental.Networking;

public class BootStrap : MonoBehaviour {
	
	/// <summary>
	/// Loading image update.
	/// </summary>
	public UILabel labelToUpdate;
	bool finishedMove;
	/// <summary>
	/// Set as the first step of Start.
	/// </summary>
	public static BootStrap Instance;
	public TextAsset englishLocOverrideFile;
	public static bool useRetinaAssets = false;
	
	/// <summary>
	/// Reused as the exit flag of each permission stage, so Start sets it back to false before the
	/// camera and microphone stages.
	/// </summary>
	public static bool permissionsCleared = false;
	
	/// <summary>
	/// True while a permission request waits for its callback; the wait loops in Start spin on it
	/// until PermissionCheckComplete clears it.
	/// </summary>
	private bool permissionCheckPending = true;
	
	/// <summary>
	/// Passed to UnityWebRequest.GetAssetBundle as the cache version of the home bundle.
	/// </summary>
	public static readonly uint assetsVersion = 22;
	
	public static bool useServerAssets = true;
	IEnumerator Start()
	{
		Instance = this;
		while(! permissionsCleared)
		{
			if(PermissionsRequester.Instance != null)
			{
				// A true result skips the wait; a false one leaves the flag set until
				// PermissionCheckComplete runs.
				if(! PermissionsRequester.Instance.CheckStorage(PermissionCheckComplete, PermissionCheckComplete))
				{
					permissionCheckPending = true;
				}
				else
				{
					permissionCheckPending = false;
					permissionsCleared = true;
				}
			}
			while(permissionCheckPending)
			{
				yield return null;
			}
		}
		
		// Unlike the storage stage, this loop sets permissionsCleared after the wait whatever the
		// answer was, so its body runs once.
		permissionsCleared = false;
		while(! permissionsCleared)
		{
			if(PermissionsRequester.Instance != null)
			{
				if(! PermissionsRequester.Instance.CheckCamera(PermissionCheckComplete, PermissionCheckComplete))
				{
					permissionCheckPending = true;
				}
				else
				{
					permissionCheckPending = false;
				}
			}
			while(permissionCheckPending)
			{
				yield return null;
			}
			permissionsCleared = true;
		}
		// Microphone access is requested only outside the Gallenia SKU.
		if(!GalleniaOrCnPState.isGalleniaSKU)
		{
		
		permissionsCleared = false;
		while(! permissionsCleared)
		{
			if(PermissionsRequester.Instance != null)
			{
				if(! PermissionsRequester.Instance.CheckMicrophone(PermissionCheckComplete, PermissionCheckComplete))
				{
					permissionCheckPending = true;
				}
				else
				{
					permissionCheckPending = false;
				}
			}
			while(permissionCheckPending)
			{
				yield return null;
			}
			permissionsCleared = true;
		}
		}

		// Number of top mip levels dropped through masterTextureLimit; 0 keeps full-resolution
		// textures.
		var skipMips = 0;
		
		Debug.Log("BOOOOOOOOOOOOOOOOOOOOOOOT STRAP!!!!!!!!");
		
		var bundleID = EtceteraBindingExtensions.GetAppBundleIdentifier();
		
		SystemLanguage lang = Application.systemLanguage;
		if(BuildOptionHolder.GetProject() == BuildOptionData.Project.Sofia)
		{
			// Any system language outside the project's list falls back to English, so Korean here
			// becomes English.
			if(lang != SystemLanguage.Danish && lang != SystemLanguage.French && lang != SystemLanguage.Spanish && lang != SystemLanguage.Italian
			   && lang != SystemLanguage.German && lang != SystemLanguage.Dutch && lang != SystemLanguage.Norwegian && lang != SystemLanguage.Japanese
			   && lang != SystemLanguage.Swedish && lang != SystemLanguage.Polish)
			{
				lang = SystemLanguage.English;
			}
		}
		else if(BuildOptionHolder.GetProject() == BuildOptionData.Project.Mickey)
		{
			if(lang != SystemLanguage.French && lang != SystemLanguage.German)
			{
				lang = SystemLanguage.English;
			}
		}
		else if(ColouringManager.IsIxteren())
		{
			Debug.Log("Setting language to Danish");
			lang = SystemLanguage.Danish;
		}
		else
		{
			lang = SystemLanguage.English;
		}
		Localization.language = lang.ToString();
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// iOS devices with 512 MB or less drop one mip level.
			skipMips = SystemInfo.systemMemorySize <= 512 ? 1 : 0;
		}
		
		
		if(Application.platform == RuntimePlatform.Android)
		{
			skipMips = 1;
			Debug.Log("Android device: Sysmem: " + SystemInfo.systemMemorySize + " GfxMem: " + SystemInfo.graphicsMemorySize + "screenwidth: " + 
			          Screen.width + " screenheight: " + Screen.height);
			Debug.Log("Android device: DeviceName: " + SystemInfo.graphicsDeviceName + " DeviceVendor: " + SystemInfo.graphicsDeviceVendor);
			// Android drops one level unless memory exceeds 2048 MB and the screen is taller than
			// 1080: 3072 MB at 1440 high gives 0, while 3072 MB at exactly 1080 keeps 1.
			if(SystemInfo.systemMemorySize > 2048 && Screen.height > 1080)
			{
				Debug.Log("Setting skipmips to zero because we have > 1Gb memory and >= 1080 high screen");
				skipMips = 0;
			}
		}
		
		// True exactly when no mip levels are dropped.
		useRetinaAssets = skipMips == 0;
		
		Debug.Log("System memory size in megabytes: " + SystemInfo.systemMemorySize);
		Debug.Log("Setting skipmips to: " + skipMips);
		QualitySettings.masterTextureLimit = skipMips;
		
		
		if(Application.platform == RuntimePlatform.Android)
		{
			// Non-premium builds unzip the QCAR data on first run.
			if(!BuildOptionHolder.CheckIfPremium() && !Directory.Exists(Application.persistentDataPath + "/QCAR/"))
			{
				// The directory is created before the unzip starts, so later launches find it and
				// skip this step.
				Directory.CreateDirectory(Application.persistentDataPath + "/QCAR/");
				Debug.Log("Unzipping QCAR");
				Debug.Log("Time: " + Time.realtimeSinceStartup);
				bool finishedQCARMove = false;
				MoveQCAR();
				// Polls the native unzip progress every 0.1 s until it reaches 1.0, disposing the
				// Java class handle after each read.
				while(! finishedQCARMove)
				{
					using(AndroidJavaClass zipper = new AndroidJavaClass("com.nanuinteractive.zipper.MainActivity"))
					{
						var progress = zipper.CallStatic<float>("GetProgress");
						finishedQCARMove = progress >= 1.0f;
					}
					yield return new WaitForSeconds(0.1f);
				}
				Debug.Log("finished unzipping QCAR");
				Debug.Log("Time: " + Time.realtimeSinceStartup);
			}
			string[] fileNames = BuildOptionHolder.GetProjectAssetBundleString();
		}
		
		
		yield return new WaitForEndOfFrame();
		while(!AssetBundleAmpsLoader.downloadsCompleted)
		{
			yield return null;
		}
		
		
		
		Debug.Log("Bundle ID is " + bundleID);
		
		AsyncOperation async;
		// These bundle IDs first fetch the home asset bundle from the server, cached under
		// assetsVersion, then load a named scene; all others load build index 1.
		if(bundleID.Contains("CyteraColorandPlay") || bundleID.Contains("colorandplay"))
		{
			var pathToHomeBundle = AssetBundleAmpsLoader.rootServerUrl + "homeassetbundle";
			pathToHomeBundle += "_android";
			var www = UnityWebRequest.GetAssetBundle(pathToHomeBundle, assetsVersion, 0);
			yield return www.Send();
			var bundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
			www.Dispose();
			async = Application.LoadLevelAsync("MMCHPaintAndPlay");
		}
		else
		{
			async = Application.LoadLevelAsync(1);
		}
		
		int tickCount = 0;
		
		var key = "IAPWarningShown";
		string warning;
		// Builds outside these IDs and flags get the ad-only warning text; the rest get the
		// combined IAP and ad text.
		if(!bundleID.Contains("CyteraColorandPlay") && !bundleID.Contains("colorandplay_goo") && !ColouringManager.IsIxteren() && !GalleniaOrCnPState.isGalleniaSKU)
		{
			Debug.Log("Show warning for premium app");
			warning = Localization.Get("ID_ADWARNING");
		}
		else
		{
			warning = Localization.Get("ID_IAPANDADWARNING");
		}
		
		// The warning shows only while the key is 0, and the key is set to 1 even when the dialog
		// is skipped for one SKU.
		if(PlayerPrefs.GetInt(key, 0) == 0)
		{
			yield return null;

		yield return null;
				if(BuildOptionHolder.GetSKU() != BuildOptionData.SKU.AmazonFTU)
				{

					AndroidMessage.Create(Localization.Get("WARNING"), warning, Localization.Get("OK"));
				}

				yield return null;

			PlayerPrefs.SetInt(key, 1);
		}
		while(!async.isDone)
		{
			// Progress runs from 0 to 1, so 0.45 shows as "Loading: 45.00".
			var progress = async.progress * 100;
			Debug.Log("AsyncLoading: " + progress);
			labelToUpdate.text = "Loading: " + progress.ToString("F2");
			tickCount++;
			yield return null;
		}
		
		Debug.Log("Finished loading main level. Actually, I'm not even slightly convinced this ");
	}
	
	void Save (WWW www, string outputPath) {
		
		// Success is judged only by whether the file exists after the write.
		File.WriteAllBytes(outputPath, www.bytes);
		if (File.Exists(outputPath))
		{
			Debug.Log(("File successfully saved at: " + outputPath));
		}
		else{
			Debug.Log(("Failure!! - File does not exist at: " + outputPath));
		}
	}

	/// <summary>
	/// Passed as both callbacks of each check, so a grant or a denial ends the wait alike.
	/// </summary>
	void PermissionCheckComplete()
	{
		permissionCheckPending = false;
	}
	
	void OnDestroy()
	{
	}

	void MoveBundle(string fileName)
	{
		string obbFile = Application.streamingAssetsPath.Replace("jar:file://", string.Empty).Replace("!/assets", string.Empty);
		Debug.Log("obbfile" + obbFile);
		using(AndroidJavaClass zipper = new AndroidJavaClass("com.nanuinteractive.zipper.MainActivity"))
		{
			// Extracts the entry under assets/Bundles/ with the given name into the persistent
			// data folder.
			zipper.CallStatic("unzip", obbFile, Application.persistentDataPath + "/", "assets/Bundles/" + fileName, string.Empty);
		}
	}
	
	void MoveQCAR()
	{
		string obbFile = Application.streamingAssetsPath.Replace("jar:file://", string.Empty).Replace("!/assets", string.Empty);
		Debug.Log("obbfile" + obbFile);
		using(AndroidJavaClass zipper = new AndroidJavaClass("com.nanuinteractive.zipper.MainActivity"))
		{
			// Extracts the assets/QCAR/ entries into the persistent data folder; Start polls
			// GetProgress for completion.
			zipper.CallStatic("unzip", obbFile, Application.persistentDataPath + "/", "assets/QCAR/", "QCAR/");
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}
