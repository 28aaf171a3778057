/*
 * Cycles the renderer's shared material texture through textures at speed frames per second,
 * wrapping with modulo.
 */
using UnityEngine;

public class TextureAnimator:MonoBehaviour
{
	public float speed;
	public Material material;
	public Texture[] textures;
	private float frameTime;
	
	void Update() {
		int frameCount = textures.Length;

		if(frameCount == 0) {
			return;
		}
		
		frameTime += Time.deltaTime * speed;
		
		// Speed 10 gives frameTime 3.5 after 0.35 s, which shows frame 3 of 4.
		GetComponent<Renderer>().sharedMaterial.mainTexture = textures[(int)Mathf.Abs(frameTime) % frameCount];
	}	
}
