/*
 * Plays a random nag clip after nagDelay seconds without the primary mouse button or touch held
 * down. It then starts counting again.
 */
using UnityEngine;

public class InactivityNag : MonoBehaviour
{
	public AudioClip[] nagClips;

	public float nagTime;

	public float nagDelay = 30f;

	private void OnEnable()
	{
		this.nagTime = 0f;
	}

	private void Update()
	{
		this.nagTime += Time.deltaTime;
		// Any frame with the button held resets the count, so only unbroken idle time reaches the
		// delay.
		if (Input.GetMouseButton(0))
		{
			this.nagTime = 0f;
		}
		if (this.nagTime > this.nagDelay)
		{
			this.nagTime = 0f;
			NGUITools.PlayDialogRandom(this.nagClips);
		}
	}
}
