/*
 * Plays Open or Close with its sound, turning the collider off while open and back on when closed.
 */
using UnityEngine;

public class ArmoireInteraction : MonoBehaviour 
{
	private Animation anim;
	public Collider objectCollider;
	public AudioClip openClip;
	public AudioClip closeClip;
	
	/// <summary>
	/// Caches the Animation that both zoom methods use.
	/// </summary>
	void Awake()
	{
		anim = this.GetComponent<Animation>();	
	}
	
	private void ZoomIn()
	{
		anim.Play("Open");
		NGUITools.PlaySound(openClip);
		objectCollider.enabled = false;
	}
	
	private void ZoomOut()
	{	
		anim.Play("Close");
		NGUITools.PlaySound(closeClip);
		objectCollider.enabled = true;		
	}
}
