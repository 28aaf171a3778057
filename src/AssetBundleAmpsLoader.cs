using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Experimental.Networking;

public class AssetBundleAmpsLoader : MonoBehaviour
{
	public string[] assetBundles;
 	public string[] assetBundlesPromoSku;
 	public GameObject connectionWarning;
 	public GameObject completedPopup;
 	public UITexture downloadProgressBar;
	public UITexture secondaryProgressBar; 	// This works on toddler - we only need one in Mickey however.
 	public NGUISwitchMenu switchMenuForLoading;

	private bool useTestServer = false;
	private string testServerUrl = "https://test-bucket.storage-host.example/cnp/196/";
	public static string rootServerUrl = "https://static.content-host.example/ddb/colorandplay/197/";
	public static bool downloadsCompleted = true;
	private bool downloadEngaged = false;
	public static bool resetForTesting = false;

	private Coroutine currentDownload;
	private Coroutine currentMonitor;
	bool hasInternet = true;

	private int totalDownloads;

 	void Awake()
 	{
 		// The bundle list is swapped here, before Start begins the download.
 		if ( GalleniaOrCnPState.isGalleniaSKU )
 		{
 			assetBundles = assetBundlesPromoSku;
		}
		if ( useTestServer )
		{
 			rootServerUrl = testServerUrl;
		}
		
		// Clean cache for testing.
		if ( resetForTesting && Application.platform == RuntimePlatform.OSXEditor)
		{
			// The static flag is cleared so the cache is cleaned only once per run.
			Caching.CleanCache ();
			resetForTesting = false;
		}
	}

	// Use this for initialization
	void Start ()
	{
		currentDownload = StartCoroutine ( Download () );
	}
	
	IEnumerator MonitorNetworkConnection()
	{
		// Runs until Download sets downloadsCompleted; it is idle until the counting pass finds at
		// least one uncached bundle.
		while (!downloadsCompleted)
		{
			if( totalDownloads > 0)
			{
				hasInternet = CheckInternet();
				
				// Pauses only while offline and a warning object is assigned; without one the
				// download is never stopped.
				while (!hasInternet && connectionWarning)
				{
					if ( connectionWarning.activeSelf == false)
					{
						connectionWarning.SetActive(true);
						// Stopping only when the warning first appears gives one stop per outage.
						StopCoroutine(currentDownload);
					}
					
					hasInternet = CheckInternet();
					yield return null;
				}
				
				if ( connectionWarning && connectionWarning.activeSelf == true )
				{
					// Download restarts from the top; bundles already cached at this version are
					// skipped.
					currentDownload = StartCoroutine ( Download () );
					connectionWarning.SetActive(false);
				}
			}
			yield return null;
		}
	}

	IEnumerator Download ()
	{
		string bundleId = EtceteraBindingExtensions.GetAppBundleIdentifier ();
		
		// Other bundle ids download nothing and leave downloadsCompleted as it was.
		if ( bundleId.Contains ( "CyteraColorandPlay" ) || 
			 bundleId.Contains ( "colorandplay" ) )
		{
			// Cleared before any wait, so that BootStrap's wait for the downloads cannot pass first.
			downloadsCompleted = false;
			// If we attempt to call Application calls on Amazon Fire, the whole game will come to a grinding halt. So we should wait until the permissions are closed.
			// We only have to replicate this because we download at the start of the app. All other downloads are piped through FireDownloadManager which has a wait in it.
			while (!BootStrap.permissionsCleared)
			{
				yield return null;
			}
			
			// -- new download block, wait for caching to be ready.
			hasInternet = CheckInternet();
			
			// downloadsCompleted was cleared just above, which keeps the monitor loop alive; only
			// one monitor is ever started, even when Download restarts.
			if ( currentMonitor == null )
			{
				Debug.Log ("Start monitoring the connection for disconnects");
				
				currentMonitor = StartCoroutine(MonitorNetworkConnection());
			}
		
			// The cache must be ready before IsVersionCached is asked.
			while ( ! Caching.ready )
			{
				yield return null;
			}
			
			// -- setup progress monitoring
			int downloadsCompletedCount = 0;
			
			// -- set the download counter
			totalDownloads = 0;
			Debug.Log ( "Total AB Count: " + assetBundles.Length);
			
			foreach (var bundleName in assetBundles)
			{
				string assetBundleName = bundleName;
				
				string dExtension = "_android";	
				
				// The cache key is the suffixed name plus assetsVersion.
				assetBundleName += dExtension;
				
				string strWWW = rootServerUrl + assetBundleName;
				
				// This first pass only counts uncached bundles so the progress bar can divide by
				// the total.
				if ( ! Caching.IsVersionCached ( assetBundleName, (int)BootStrap.assetsVersion ) )
				{
					totalDownloads++;
				}
			}
			
            foreach (var bundleName in assetBundles)
            {
	            string assetBundleName = bundleName;
	
	            string dExtension = "_android";	
	
	            assetBundleName += dExtension;
	
	            string strWWW = rootServerUrl + assetBundleName;
	
	            if (!Caching.IsVersionCached(assetBundleName, (int)BootStrap.assetsVersion))
	            {
					Debug.Log("need to download " + strWWW + " because it isn't cached");
		
					// Jump to Mickey (or get the switch done while waiting for tout to play) while we get the toddler experiene downloaded.
					if (switchMenuForLoading != null && !downloadEngaged)
					{
						TypedSingleton<SceneManager>.Instance.currentlySelectedScene = SceneManager.SceneId.MMCHLivingRoom;
						MMCHUpdateManager.instance.SetActiveUpdate (MMCHUpdateManager.UpdateName.None);
		
						while (!switchMenuForLoading.isActiveAndEnabled)
						{
						
							Debug.Log("Waiting for SwitchMenu to be active so we can call it, because we need to call a coroutine.");
							yield return null;
						}
		
						Debug.Log("Switch menu available");
						switchMenuForLoading.OnClick();
		
						Debug.Log("Switch to mickey while we download the rest");
					}
					else
					{
						Debug.Log("No switch menu for this download");
					}
		
					// Enable the progress bar since this is a real download
					if (!downloadEngaged)
					{
						downloadProgressBar.transform.parent.gameObject.SetActive(true);
					}
		
					downloadEngaged = true;
		
					if (secondaryProgressBar != null)
					{
						secondaryProgressBar.transform.parent.gameObject.SetActive(true);
					}
		
					UnityWebRequest www = null;
		
					// A new request is made for the same bundle until error is empty; there is no
					// limit on attempts.
					do
					{
						if (www != null)
							www.Dispose();
						www = UnityWebRequest.GetAssetBundle(strWWW, BootStrap.assetsVersion, 0);
						www.Send();
		
						// Calculate progress
						float totalDownloadProgress = ((float)downloadsCompletedCount / (float)totalDownloads);
						// With 3 downloads and 1 done, half of the second gives 1/3 + 0.5 × 1/3 =
						// 0.5 on the bars.
						float currentDownloadFraction = 1.0f / totalDownloads;
		
						while (!www.isDone)
						{
							float currentProgress = www.downloadProgress;

							float progress = (www.downloadProgress * currentDownloadFraction)
												+ totalDownloadProgress;

							downloadProgressBar.fillAmount = progress;

							if (secondaryProgressBar != null)
							{
								secondaryProgressBar.fillAmount = progress;
							}

							yield return null;
						}
		
						// If you get here, I think the WWW is done, or failed. But I don't think yield return WWW is safe, because it might be dead.
						Debug.Log("If you get here, I think the WWW is done, or failed. But I don't think yield return WWW is safe because it might be dead.");
						Debug.Log("WWWerror:" + www.error);
		
						yield return www;

						Debug.Log("After yield return WWw");
		
						// In this case where we don't care at all what the response was, we can just put the WWW logic into a loop until it says all is well, and we just sit there
						// until it's done.
						if (!string.IsNullOrEmpty(www.error))
						{
							Debug.Log("WWW error: " + www.error);
							Debug.Log("Retrying download");
						}
						else
						{
							Debug.Log("Completed downloading bundle: " + bundleName);
						}
	
					} while (!string.IsNullOrEmpty(www.error));
	
					// No error, or we wouldn't be here
	
					// increment the completed counter
					downloadsCompletedCount++;
	
					#region UnpackTutorials

					// If we're talking about the tutorials, unpack the video assets into the data folder for later
					if (bundleName == "tutorials")
					{
						Debug.Log("Unpack tutorials");
		
						if (!Directory.Exists(Application.persistentDataPath + "/Tutorials/"))
						{
							Directory.CreateDirectory(Application.persistentDataPath + "/Tutorials/");
						}

						var tuts = (DownloadHandlerAssetBundle)www.downloadHandler;

						foreach (var tut in tuts.assetBundle.LoadAllAssets())
						{
						    Debug.Log("Unpacking " + tut.name);
						    string pathToSave = Application.persistentDataPath + "/Tutorials/" + tut.name + ".mp4";
						    // Each tutorial asset must be a TextAsset; its bytes are written as
						    // name.mp4, replacing any earlier file.
						    TextAsset rawTutorial = (TextAsset)tut;
						    byte[] rawData = rawTutorial.bytes;
						    File.WriteAllBytes(pathToSave, rawData);
						}
		
					}

					#endregion

					var ab = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;

					if (ab != null)
					{
						// Unload(true) also destroys the loaded objects; the bytes were already
						// written to disk.
						ab.Unload(true);
					}
					www.Dispose();
		
				}
			}
            
			// Disable progress bars after we're done. We re-enable them when we begin downloading.
			downloadProgressBar.transform.parent.gameObject.SetActive(false);
			
			if( secondaryProgressBar != null )
			{
				secondaryProgressBar.transform.parent.gameObject.SetActive(false);
			}
	
			// Setting this ends the monitor loop.
			downloadsCompleted = true;
			
			// If we downloaded stuff, show a quick completed dialog.
			if (downloadEngaged && completedPopup != null)
			{
				// Shown only if this run actually downloaded something.
				completedPopup.SetActive(true);
			}
		}
	}
	
	// Needs to return true on true and false on fail (need reach)
	public static bool CheckInternet ()
	{
		// Only LAN or carrier counts as online; this reports the network type, not whether the
		// server answers.
		if ( Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork )
		{
			return true;
		}
		return false;
	}
	
	public void TestInternet ()
	{
		hasInternet = CheckInternet();
	}
}
