/*
 * On enable, copies the "_ColouringTex" texture from another renderer's shared material into this
 * renderer's shared material, so every object using that material is changed.
 */
using UnityEngine;

public class GetColouringTexFromOtherObject : MonoBehaviour
{
	public Renderer otherObject;

	private void OnEnable()
	{
		base.GetComponent<Renderer>().sharedMaterial.SetTexture("_ColouringTex", this.otherObject.sharedMaterial.GetTexture("_ColouringTex"));
	}
}
