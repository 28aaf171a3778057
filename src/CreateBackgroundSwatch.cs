/*
 * Spawns one SetBackgroundButton per entry in backgroundTextures as a child of this grid, in array
 * order, and repositions the UIGrid after each spawn.
 */
using UnityEngine;

public class CreateBackgroundSwatch : MonoBehaviour 
{

    public Texture[] backgroundTextures;

    public GameObject setBackgroundButtonPrefab;
    
    void Start()
    {
        for(int i = 0; i < backgroundTextures.Length; i++)
        {
			GameObject buttonSpawn = NGUITools.AddChild(gameObject, setBackgroundButtonPrefab);
            buttonSpawn.GetComponent<SetBackgroundButton>().background = backgroundTextures[i];
			GetComponent<UIGrid>().Reposition();
        }
    }
}
