/*
 * Keeps a single persistent instance that counts down once a second and calls
 * Resources.UnloadUnusedAssets when the count reaches zero. After each unload the count resets to
 * 30 seconds. Because the countdown is static, ForceGarbageCollection can bring the next unload
 * forward from anywhere, but the countdown only advances while an instance's coroutine is running.
 */
using UnityEngine;
using System.Collections;

public class GarbageCollector : MonoBehaviour
{

	private const float timeBetweenGarbageCollections = 30f;
	private static float timeToNextGarbage = timeBetweenGarbageCollections;
	
	public static GarbageCollector Instance;

	void Start ()
	{
		StartCoroutine (CollectGarbage ());
	}

    #region Singleton
    void Awake()
    {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// Later copies destroy themselves, so the first instance stays the one that survives
			// scene loads.
			Destroy (gameObject);
		}
	}
	#endregion
	
	public static void ForceGarbageCollection ()
	{
		// For example, with 20 seconds left the count becomes 3; with 2 left it stays at 2.
		timeToNextGarbage = Mathf.Min (timeToNextGarbage, 3.0f);
	}

	IEnumerator CollectGarbage ()
	{
		
		while (true) {
			yield return new WaitForSeconds (1.0f);
			
			timeToNextGarbage -= 1.0f;
			if (timeToNextGarbage <= 0f) {
				Debug.Log ("Collecting garbage");
				float startTime = Time.realtimeSinceStartup;
				
				Debug.Log ("Unloading Unused Assets at time: " + startTime);
				
				// The loop waits here until the unload finishes, so the countdown is paused while
				// assets are being unloaded.
				yield return Resources.UnloadUnusedAssets ();
				Debug.Log ("Completed unloading assets, took: "
				+ (Time.realtimeSinceStartup - startTime));
				
				timeToNextGarbage = timeBetweenGarbageCollections;
			}
		}
	}
}
