// Stand-in for the maker's own additions to NGUITools (not in stock NGUI; the project's own missing
// logic, written from its callers): one dialog (voice) channel, where a new line replaces the one
// playing, and random picks of lines and sound effects.
using UnityEngine;

public static partial class NGUITools
{
	static AudioSource dialogSource;

	// The dialog channel: the AudioSource on the root object "DialogueAudioSource" (NagScript reads
	// it there), made on first use when the scene has none.
	static AudioSource DialogSource
	{
		get
		{
			if (dialogSource == null)
			{
				var go = GameObject.Find("/DialogueAudioSource") ?? new GameObject("DialogueAudioSource");
				dialogSource = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
			}
			return dialogSource;
		}
	}

	// Plays the line at the sound volume, cutting off the line playing; no clip changes nothing.
	public static void PlayDialog(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}
		var source = DialogSource;
		source.Stop();
		source.clip = clip;
		source.volume = soundVolume;
		source.Play();
	}

	// Plays one of the lines, picked at random; no lines play nothing and give null.
	public static AudioSource PlayDialogRandom(AudioClip[] clips)
	{
		if (clips == null || clips.Length == 0)
		{
			return null;
		}
		PlayDialog(clips[Random.Range(0, clips.Length)]);
		return DialogSource;
	}

	// Plays one of the clips, picked at random, as a sound effect (see PlaySound).
	public static AudioSource PlaySoundRandom(AudioClip[] clips)
	{
		if (clips == null || clips.Length == 0)
		{
			return null;
		}
		return PlaySound(clips[Random.Range(0, clips.Length)]);
	}

	public static void StopDialog()
	{
		if (dialogSource != null)
		{
			dialogSource.Stop();
		}
	}

	public static bool isDialogPlaying()
	{
		return dialogSource != null && dialogSource.isPlaying;
	}
}
