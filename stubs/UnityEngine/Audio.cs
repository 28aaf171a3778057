// Stand-in for Unity's AudioClip, AudioSource, AudioListener and AudioSettings (Unity's engine, not
// served by any registry): clips hold real samples; sources make no sound but play for a clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float[] data;

		AudioClip()
		{
		}

		public int channels { get; private set; }

		public int frequency { get; private set; }

		public int samples
		{
			get { return data.Length / channels; }
		}

		public float length
		{
			get { return (float)samples / frequency; }
		}

		// Reads from the sample offset on, going round to the clip's start when the array is longer.
		public bool GetData(float[] data, int offsetSamples)
		{
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
			}
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			for (int i = 0; i < data.Length; i++)
			{
				this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
			}
			return true;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples <= 0)
			{
				throw new ArgumentException("Length of created clip must be larger than 0");
			}
			return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}

		[Obsolete("The _3D argument of AudioClip is deprecated. Use the spatialBlend property of AudioSource instead to morph between 2D and 3D playback.")]
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}
	}

	// Time here is unscaled, as Unity's sound does not follow Time.timeScale.
	public sealed class AudioSource : Behaviour
	{
		AudioClip clipField;
		float pitchField = 1f;
		bool loopField;
		// The seconds into the clip at startClock, and whether the clip was set going then.
		[NonSerialized] float position;
		[NonSerialized] float startClock;
		[NonSerialized] bool playing;
		// When each one-shot still sounding ends.
		[NonSerialized] List<float> oneShotEnds = new List<float>();

		// Host-side: the clips played as one-shots, in order.
		[NonSerialized] public readonly List<AudioClip> OneShots = new List<AudioClip>();

		public float volume { get; set; } = 1f;

		public bool mute { get; set; }

		public bool playOnAwake { get; set; } = true;

		// A new clip stops the old one.
		public AudioClip clip
		{
			get { return clipField; }
			set
			{
				if (value != clipField)
				{
					Stop();
				}
				clipField = value;
			}
		}

		public float pitch
		{
			get { return pitchField; }
			set
			{
				Rebase();
				pitchField = value;
			}
		}

		public bool loop
		{
			get { return loopField; }
			set
			{
				Rebase();
				loopField = value;
			}
		}

		public float time
		{
			get { return ClipPlaying ? Position() : (playing ? 0f : position); }
			set
			{
				position = value;
				startClock = Time.unscaledTime;
			}
		}

		public bool isPlaying
		{
			get
			{
				oneShotEnds.RemoveAll(end => end <= Time.unscaledTime);
				return ClipPlaying || oneShotEnds.Count > 0;
			}
		}

		float Position()
		{
			float p = position + (Time.unscaledTime - startClock) * pitchField;
			return loopField && clipField.length > 0f ? p % clipField.length : p;
		}

		bool ClipPlaying
		{
			get { return playing && clipField != null && (loopField || Position() < clipField.length); }
		}

		// Starts the clock again from where the clip is now, before the pitch or looping changes.
		void Rebase()
		{
			float t = time;
			playing = ClipPlaying;
			time = t;
		}

		// A source already playing starts its clip again; a stopped or paused one starts from its time.
		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			time = playing ? 0f : position;
			playing = clipField != null;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			oneShotEnds.Add(Time.unscaledTime + clip.length / pitchField);
			OneShots.Add(clip);
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
			oneShotEnds.Clear();
		}

		public void Pause()
		{
			position = time;
			playing = false;
		}

		internal override void EngineActiveChanged()
		{
			if (!engineActive)
			{
				Stop();
			}
			else if (playOnAwake && clipField != null)
			{
				Play();
			}
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public static class AudioSettings
	{
		public static int outputSampleRate
		{
			get { return 44100; }
		}
	}
}
