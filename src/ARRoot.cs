/*
 * On start, registers the singleton and downloads the AR asset bundle from the server root URL,
 * using the bootstrap assets version, and keeps it in arbundle. A failed request is only logged,
 * which leaves arbundle null. OnDestroy unloads the bundle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Experimental.Networking;

public class ARRoot : MonoBehaviour {
	
	public static ARRoot Instance;
	public AssetBundle arbundle;
    private bool isInitialUpdate = false;

	// Use this for initialization
	IEnumerator Start ()
	{
        Instance = this;
        Debug.Log( "ARRoot.Start()" );

		string bundleName = "arassetbundle";

		string platformExtension = "_ios";

        AndroidNativeUtility.HidePreloader();

        platformExtension = "_android";

		//Create the bundle path
		string bundlePath = AssetBundleAmpsLoader.rootServerUrl + bundleName + platformExtension ;

		//Create the request for the Asset bundle
		UnityWebRequest www = UnityWebRequest.GetAssetBundle( bundlePath, BootStrap.assetsVersion, 0u );
		// Start is suspended here until the download finishes. The version number lets the bundle
		// cache reuse a matching stored copy, and a CRC of 0 skips the checksum check.
		yield return www.Send();
		
		if (www.isError) {
			Debug.LogError( www.error );
		}
		else {
			arbundle = ( (DownloadHandlerAssetBundle)www.downloadHandler ).assetBundle;
		}
		www.Dispose();
	}
	
	void OnDestroy(){
		// Unload(true) also destroys the objects that were loaded from the bundle.
		if (arbundle != null)
			arbundle.Unload(true);
	}

    void Update()
    {
        if( isInitialUpdate == true)
        {
            Debug.Log( "ARRoot.InitialUpdate" );
            isInitialUpdate = false;
        }
    }
}
