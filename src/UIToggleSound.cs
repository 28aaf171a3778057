/*
 * Plays a sound, at the set volume and pitch and only while enabled, on the NGUI event chosen by
 * trigger. Hover, press and release play audioClipChecked. A click picks audioClipChecked or
 * audioClipUnChecked according to the UIToggle's value at that moment.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it emit a sound effect on mouse over or click.
/// </summary>

public class UIToggleSound : MonoBehaviour
{
	public AudioClip audioClipChecked;
    public AudioClip audioClipUnChecked;
	public Trigger trigger = Trigger.OnClick;

	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
	}

	public float volume = 1f;
	public float pitch = 1f;

	void OnHover (bool isOver)
	{
		if (this.enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				NGUITools.PlaySound(audioClipChecked, volume, pitch);
			}
		}
	}

	void OnPress (bool isPressed)
	{
		if (this.enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
				(!isPressed && trigger == Trigger.OnRelease))
			{
				NGUITools.PlaySound(audioClipChecked, volume, pitch);
			}
		}
	}

	void OnClick ()
	{
		if (this.enabled && trigger == Trigger.OnClick)
        {
            // Needs a UIToggle on the same object.
            var clip = GetComponent<UIToggle>().value ? audioClipChecked : audioClipUnChecked;
			NGUITools.PlaySound(clip, volume, pitch);
        }
	}
}
