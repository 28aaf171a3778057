/*
 * Fills this grid with colour buttons. Awake adds one for each entry in colors, and NewColour adds
 * one at runtime.
 */
using UnityEngine;

public class CreateColourSwatch : MonoBehaviour {

    public Color[] colors;

    public GameObject parentPanel;

    public GameObject baseColourButton;

	void Awake () 
    {
        // Create the standard palette
        for ( int i = 0; i < colors.Length; i++ )
        {
            NewColour(colors[i]);
        }
	}

    public void NewColour(Color colour)
    {
        GameObject buttonSpawn = NGUITools.AddChild( gameObject, baseColourButton );

        // Untint the actual button sprites
        Color c = colour;
        // The sprite keeps the original alpha, while untintedColour is forced opaque. For example,
        // (1,0,0,0.5) shows half-transparent but is stored as (1,0,0,1).
        c.a = 1;
        buttonSpawn.GetComponent<UISprite>().color = colour;
        buttonSpawn.GetComponentInChildren<PencilButtonSetBrushColour>().untintedColour = c;

		GetComponent<UIGrid>().Reposition();
    }
}
