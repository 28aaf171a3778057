/*
 * Holds an inspector-assigned array of background textures and has no behavior of its own.
 */
using UnityEngine;

public class MMCHHomeBackgrounds : MonoBehaviour 
{
	public Texture2D[] BackgroundTextures;

}
