/*
 * On enable, it shortens the garbage collector's countdown to at most three seconds. At the end of
 * the frame it also unloads the ColouringManager's loaded asset bundle, if there is one, and
 * clears the reference.
 */
using UnityEngine;
using System.Collections;

public class GarbageCollectOnEnable : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    private void OnEnable()
    {
        StartCoroutine(UnloadBundle());
        GarbageCollector.ForceGarbageCollection();
    }
	
    IEnumerator UnloadBundle()
    {
        // The bundle is unloaded only after the frame has finished rendering, not during OnEnable.
        yield return new WaitForEndOfFrame();
        Debug.Log("Forcing assetbundle unload");
        if (TypedSingleton<ColouringManager>.Instance.loadedBundle != null)
        {
            // Passing true also destroys objects already loaded from the bundle, not just the
            // bundle's own data.
            TypedSingleton<ColouringManager>.Instance.loadedBundle.Unload(true);
            TypedSingleton<ColouringManager>.Instance.loadedBundle = null;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
