/*
 * Each tap on this object flips the sky between its starting master intensity and 0.1, playing a
 * click and reapplying the sky; disabling restores full light.
 */
using UnityEngine;

public class PullRopeInteractionLights : PlayDialogueOnTap
{
	public mset.Sky sky;
	bool isOn = true;

	float maxIntensity;
	float minIntensity = 0.1f;

	public AudioClip sfxClip;

	void Start ()
	{
		// Captured once at start, so the inspector's intensity is the "on" level.
		maxIntensity = sky.masterIntensity;
	}

	/// <summary>
	/// Resets the light to on before the base class is disabled, so the scene is lit when it
	/// returns.
	/// </summary>
	protected override void OnDisable ()
	{
		sky.masterIntensity = maxIntensity;
		sky.Apply ();
		isOn = true;
		base.OnDisable ();
	}

	protected override void OnTap (Gesture gesture)
	{
		if (!gesture.pickObject)
			return;

		if (gesture.pickObject != gameObject)
			return;

		ToggleLight ();
	}

	void ToggleLight ()
	{
		isOn = !isOn;

		if (isOn)
		{
			sky.masterIntensity = maxIntensity;
			Debug.Log ("Turn on the lights");
		}
		else
		{
			sky.masterIntensity = minIntensity;
			Debug.Log ("Turn off the lights");
		}

		NGUITools.PlaySound (sfxClip);

		sky.Apply ();
	}
}
