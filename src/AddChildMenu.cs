/*
 * Spawns childPrefab under the first active GameplayPanel when clicked, keeping at most one
 * spawned instance, and destroys it when this object is disabled.
 */
using UnityEngine;

public class AddChildMenu : MonoBehaviour {

	public GameObject childPrefab;
    private GameObject spawnedChild;

    public void OnClick()
    {
        if (spawnedChild == null)
        {
            spawnedChild = NGUITools.AddChild( NGUITools.FindActive<GameplayPanel>()[0].gameObject, childPrefab );
        }
    }

    void OnDisable()
    {
        if (spawnedChild != null)
            Destroy( spawnedChild );
    }
}
