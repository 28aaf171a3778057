/*
 * Swaps a random page texture onto the book when this object is tapped and its animation is idle,
 * then plays an intro line, or in the wait state a delayed line chosen by page.
 */
using UnityEngine;
using System.Collections;

public class BooBooPageSwap : PlayDialogueOnTap {
	public Texture[] pageTextures;
	public Renderer bookRenderer;

	public AudioClip[] introClips;
	public AudioClip[] closeupClips;
	public AudioClip[] lambieClip;

	private int textureNumber;

	protected override void OnTap(Gesture gesture) {
		if(!gesture.pickObject){
			return;
		}
		if(gesture.pickObject != this.gameObject){
			return;
		}

		if(!gameObject.GetComponent<Animation>().isPlaying){
			textureNumber = Random.Range(0, pageTextures.Length);
			Texture pageToSwap = pageTextures[textureNumber];
			bookRenderer.materials[0].SetTexture("_MainTex", pageToSwap);
			if(DocSL_GameController.instance.GetStateMachineCurrentState("Default")!= "BBoB_wait"){
				NGUITools.PlayDialogRandom(introClips);
			}
			else{
				StartCoroutine("DelayDialog");
			}
		}
	}

	IEnumerator DelayDialog(){
		yield return new WaitForSeconds(1.5f);
		// Page index 0 gets a lambieClip line; every other page gets a closeup line.
		if(textureNumber == 0){
			NGUITools.PlayDialogRandom(lambieClip);
		}
		else{
			NGUITools.PlayDialogRandom(closeupClips);
		}
	}
}
