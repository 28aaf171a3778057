/*
 * Destroys its GameObject at Awake when the running platform is not supportedPlatform, or, with
 * invert set, only when it is; in the OSX editor only keepInEditor decides.
 */
using UnityEngine;

public class PerPlatformObjectDestroyer : MonoBehaviour {

	public RuntimePlatform supportedPlatform;
	public bool invert;
	public bool keepInEditor;
	
	void Awake()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			bool keep = Application.platform == supportedPlatform;
			if(!invert)
			{
				if(!keep)
				{
					Destroy(gameObject);
				}
			}
			else
			{
				if(keep)
				{
					Destroy(gameObject);
				}
			}
		}
		else
		{
			if(!keepInEditor)
			{
				Destroy(gameObject);
			}
		}
	}
}
