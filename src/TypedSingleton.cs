/*
 * Instance finds and caches a scene object of type T on demand. If none exists, it logs a message,
 * returns null and searches again on the next access.
 */
using UnityEngine;

public class TypedSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					Debug.Log("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
				}
			}
			return instance;
		}
	}
}
