/*
 * At Awake, swaps the UITexture's image for texture, depending on the build's current project and
 * SKU.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchTextureOnProjectAndSKU : MonoBehaviour {

    public List<BuildOptionData.Project> projects;
    public List<BuildOptionData.SKU> skus;
	
    public Texture texture;
    public bool reverse = true;

	void Awake ()
	{
		BuildOptionData.Project curProj = BuildOptionHolder.GetProject ();
        BuildOptionData.SKU curSKU = BuildOptionHolder.GetSKU();

        // With reverse on (the default), the swap happens only when neither the project nor the
        // SKU is listed, so empty lists never block it.
        if (reverse)
        {
            if (!projects.Contains(curProj) && !skus.Contains(curSKU))
            {
                GetComponent<UITexture>().mainTexture = texture;
            }
        }
        else
        {
            // Otherwise both lists must match, and an empty list matches anything. For example,
            // with projects empty and skus holding the current SKU, the texture is swapped.
            if (
                projects.Count == 0
                ||
                projects.Contains(curProj)
                )
            {
                if (
                    skus.Count == 0
                    ||
                    skus.Contains(curSKU)
                    )
                {
                    GetComponent<UITexture>().mainTexture = texture;
                }
            }
        }    
	}
}
