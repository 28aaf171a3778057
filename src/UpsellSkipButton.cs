/*
 * On click, calls PurchaseTappedNoUpsell on the linked colouring book preview.
 */
using UnityEngine;

public class UpsellSkipButton : MonoBehaviour {

	public ColouringBookPreview colouringBookPreview;

	void OnClick()
	{	colouringBookPreview.PurchaseTappedNoUpsell();
	}	
}
