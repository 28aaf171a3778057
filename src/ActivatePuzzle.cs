/*
 * Skips the first OnEnable and activates the puzzle world on later enables. Every frame it copies
 * this renderer's _ColouringTex onto the puzzle's shared material, which affects every renderer
 * that shares it.
 */
using UnityEngine;

public class ActivatePuzzle : MonoBehaviour {

    public GameObject puzzleWorld;
    public Renderer puzzleRenderer;
    private bool isInit = true;
	// Use this for initialization
	void OnEnable()
    {

        if (isInit)
        {
            isInit = false;
            return;
        }

        puzzleWorld.SetActive( true );
	}
	
	void Update () {
        puzzleRenderer.sharedMaterial.SetTexture( "_ColouringTex" , this.GetComponent<Renderer>().material.GetTexture( "_ColouringTex" )  );
	}
}
