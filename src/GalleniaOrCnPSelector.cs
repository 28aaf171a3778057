/*
 * On each enable, shows child 0 or child 1 by a GalleniaOrCnPState flag; basedOnSku picks the SKU
 * flag over the mode flag.
 */
using UnityEngine;
using Vuforia;

public class GalleniaOrCnPSelector : MonoBehaviour
{
	public bool basedOnSku;

	void OnEnable(){
		// Logs without returning, so with fewer than two children the GetChild calls below throw.
		if(transform.childCount != 2) {
			Debug.LogError("GalleniaOrCnpSelctor must have exactly two children, first one regular, second one gallenia");
		}
		
		bool isGallenia = GalleniaOrCnPState.isGalleniaMode;
		if(basedOnSku == true)
		{
			isGallenia = GalleniaOrCnPState.isGalleniaSKU;
		}
		
		transform.GetChild(0).gameObject.SetActive(!isGallenia);
		transform.GetChild(1).gameObject.SetActive(isGallenia);
	}
}
