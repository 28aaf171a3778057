// Stand-in for the Frost screen effect (an outside image effect, not served by any registry): keeps
// its coverage; the frost is not drawn, so the camera's picture passes through.
using UnityEngine;

public class Frost : MonoBehaviour
{
	// How much of the screen is frosted, 0 to 1.
	public float coverage;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
	}
}
