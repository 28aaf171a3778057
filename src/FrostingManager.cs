using UnityEngine;

public class FrostingManager : MonoBehaviour {

    private int frostingIndex = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public UITexture[] frostingColourTargets;

    public UITexture frostingResult;

    public Color sourceColour;

    public void OnFrostingClick(GameObject g)
    {

        Debug.Log("Frosting button clicked: " + NGUITools.GetHierarchy(g));
        // The colour comes from the first UISprite under the clicked button.
        sourceColour = g.GetComponentInChildren<UISprite>().color;
        // Clicks fill the two targets alternately: first click target 0, next target 1, then
        // target 0 again.
        UITexture targetTexture = frostingColourTargets[frostingIndex];
        targetTexture.color = sourceColour;

        frostingIndex = frostingIndex ^ 1; //xor with 1 changes it from 1 -> 0, or 0 -> 1 

        // The result is recomputed on every click from both targets, so it mixes the new colour
        // with whatever the other target already held.
        frostingResult.color = RGBToCMYK.MixColoursAsCMYK(frostingColourTargets[0].color, frostingColourTargets[1].color);
        
    }
}
