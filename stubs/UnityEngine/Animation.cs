// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip (Unity's engine, not served by
// any registry): states are kept over time (play, stop, cross-fades, layers, wrap modes); no bones move.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationBlendMode
	{
		Blend = 0
	}

	// No curves exist here, so a clip has no length of its own: the host gives it one.
	public sealed class AnimationClip : Object
	{
		// Host-side: a placeholder clip of this name and length.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }

		public float frameRate { get; set; } = 60f;

		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		readonly Dictionary<Transform, bool> mixing = new Dictionary<Transform, bool>();
		// A queued clone: the name of the state it copies, and the cross-fade it waits to start.
		internal string cloneOf;
		internal float queuedFade;
		internal PlayMode queuedMode;
		// A cross-fade under way: the weight aimed at, per second, and whether the state then stops.
		internal bool fading;
		internal float fadeTarget;
		internal float fadeSpeed;
		internal bool stopAfterFade;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public string name { get; private set; }

		public AnimationClip clip { get; private set; }

		public float length
		{
			get { return clip.length; }
		}

		public float time { get; set; }

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		public float speed { get; set; } = 1f;

		public float weight { get; set; }

		public bool enabled { get; set; }

		public int layer { get; set; }

		public AnimationBlendMode blendMode { get; set; }

		public WrapMode wrapMode { get; set; }

		// Host-side: the bones this state is limited to, each with whether their children count too.
		public IReadOnlyDictionary<Transform, bool> mixingTransforms
		{
			get { return mixing; }
		}

		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
			mixing[mix] = recursive;
		}

		public void RemoveMixingTransform(Transform mix)
		{
			mixing.Remove(mix);
		}

		// Once, or Default over a clip that is Once or Default itself.
		internal bool StopsAtEnd
		{
			get
			{
				var mode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
				return mode == WrapMode.Once || mode == WrapMode.Default;
			}
		}

		internal void FadeTo(float target, float fadeLength, bool stop)
		{
			fading = true;
			fadeTarget = target;
			fadeSpeed = fadeLength > 0f ? Mathf.Abs(target - weight) / fadeLength : 0f;
			stopAfterFade = stop;
			if (fadeLength <= 0f)
			{
				weight = target;
			}
		}

		public static implicit operator bool(AnimationState exists)
		{
			return (object)exists != null;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		// The clips and the names they play by, as Unity keeps them; the states are made from them.
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[NonSerialized] List<AnimationState> stateList;
		[NonSerialized] List<AnimationState> queue = new List<AnimationState>();

		List<AnimationState> States
		{
			get
			{
				if (stateList == null)
				{
					stateList = clips.Select((c, i) => new AnimationState(c, clipNames[i])).ToList();
				}
				return stateList;
			}
		}

		public AnimationClip clip { get; set; }

		public bool playAutomatically { get; set; } = true;

		public bool isPlaying
		{
			get { return States.Any(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			return States.Any(s => s.enabled && (s.name == name || s.cloneOf == name));
		}

		public AnimationState this[string name]
		{
			get { return States.FirstOrDefault(s => s.name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToArray().GetEnumerator();
		}

		// A clip added under a name already used replaces that state.
		public void AddClip(AnimationClip clip, string newName)
		{
			var states = States;
			int i = clipNames.IndexOf(newName);
			if (i >= 0)
			{
				clips.RemoveAt(i);
				clipNames.RemoveAt(i);
				states.RemoveAll(s => s.name == newName);
			}
			clips.Add(clip);
			clipNames.Add(newName);
			states.Add(new AnimationState(clip, newName));
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// A state already playing goes on from its time; the states it stops are rewound.
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			var state = Find(animation);
			if (state == null)
			{
				return false;
			}
			foreach (var other in Others(state, mode))
			{
				Stop(other);
			}
			state.enabled = true;
			state.fading = false;
			state.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			var state = Find(animation);
			if (state != null)
			{
				CrossFade(state, fadeLength, mode);
			}
		}

		// Plays a copy of the state, now or once every other state has stopped.
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			var source = Find(animation);
			if (source == null)
			{
				return null;
			}
			var copy = new AnimationState(source.clip, animation + " - Queued Clone")
			{
				cloneOf = animation,
				layer = source.layer,
				speed = source.speed,
				wrapMode = source.wrapMode,
				blendMode = source.blendMode,
				queuedFade = fadeLength,
				queuedMode = mode
			};
			foreach (var pair in source.mixingTransforms)
			{
				copy.AddMixingTransform(pair.Key, pair.Value);
			}
			States.Add(copy);
			if (queue == QueueMode.PlayNow)
			{
				CrossFade(copy, fadeLength, mode);
			}
			else
			{
				this.queue.Add(copy);
			}
			return copy;
		}

		public void Stop()
		{
			queue.Clear();
			foreach (var state in States.ToArray())
			{
				Stop(state);
			}
		}

		public void Stop(string name)
		{
			var state = this[name];
			if (state != null)
			{
				Stop(state);
			}
		}

		AnimationState Find(string animation)
		{
			var state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' to this animation.");
			}
			return state;
		}

		IEnumerable<AnimationState> Others(AnimationState state, PlayMode mode)
		{
			return States.Where(s => s != state && (mode == PlayMode.StopAll || s.layer == state.layer)).ToArray();
		}

		// The others fade out and stop; the state fades in, from nothing if it was not playing.
		void CrossFade(AnimationState state, float fadeLength, PlayMode mode)
		{
			foreach (var other in Others(state, mode))
			{
				if (other.enabled)
				{
					other.FadeTo(0f, fadeLength, true);
				}
			}
			if (!state.enabled)
			{
				state.enabled = true;
				state.weight = 0f;
			}
			state.FadeTo(1f, fadeLength, false);
		}

		// Stopping rewinds; a queued clone goes away.
		void Stop(AnimationState state)
		{
			state.enabled = false;
			state.fading = false;
			state.time = 0f;
			if (state.cloneOf != null)
			{
				States.Remove(state);
				queue.Remove(state);
			}
		}

		void Step()
		{
			if (queue.Count > 0 && !isPlaying)
			{
				var next = queue[0];
				queue.RemoveAt(0);
				CrossFade(next, next.queuedFade, next.queuedMode);
			}
			float dt = Time.deltaTime;
			foreach (var state in States.ToArray())
			{
				if (!state.enabled)
				{
					continue;
				}
				if (state.fading)
				{
					float gap = state.fadeTarget - state.weight;
					state.weight = Mathf.Abs(gap) <= state.fadeSpeed * dt ? state.fadeTarget : state.weight + Math.Sign(gap) * state.fadeSpeed * dt;
					if (state.weight == state.fadeTarget)
					{
						state.fading = false;
						if (state.stopAfterFade)
						{
							Stop(state);
							continue;
						}
					}
				}
				state.time += dt * state.speed;
				if (state.StopsAtEnd && (state.speed > 0f ? state.time >= state.length : state.speed < 0f && state.time <= 0f))
				{
					Stop(state);
				}
			}
		}

		// Steps while enabled and active; playAutomatically plays the default clip then.
		internal override void EngineActiveChanged()
		{
			if (!engineActive)
			{
				Engine.AnimationStep -= Step;
				return;
			}
			Engine.AnimationStep += Step;
			if (playAutomatically && clip != null)
			{
				Play();
			}
		}
	}
}
