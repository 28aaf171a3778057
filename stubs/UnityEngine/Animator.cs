// Stand-in for Unity's Animator (Unity's engine, not served by any registry). No controller asset ships,
// so the host gives the states; Play switches state, its time runs while enabled, parameters are kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string stateName;

		internal AnimatorStateInfo(string stateName, float normalizedTime)
		{
			this.stateName = stateName;
			this.normalizedTime = normalizedTime;
		}

		// Goes past 1 as the state goes on, as Unity's does.
		public float normalizedTime { get; }

		public bool IsName(string name)
		{
			return stateName != null && stateName == name;
		}
	}

	public struct AnimatorClipInfo
	{
		internal AnimatorClipInfo(AnimationClip clip)
		{
			this.clip = clip;
		}

		public AnimationClip clip { get; }
	}

	public sealed class Animator : Behaviour
	{
		class State
		{
			public string name;
			public AnimationClip clip;
			public int layer;

			// A state without a clip lasts a second.
			public float Length
			{
				get { return clip != null && clip.length > 0f ? clip.length : 1f; }
			}
		}

		class Current
		{
			public State state;
			public float time;
		}

		List<State> states = new List<State>();
		// Per layer, the state playing and its seconds.
		[NonSerialized] Dictionary<int, Current> layers = new Dictionary<int, Current>();
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();

		// Host-side: a state of the controller that the game would ship. The first one of a layer is
		// its default state.
		public void AddState(string name, AnimationClip clip, int layer = 0)
		{
			var state = new State { name = name, clip = clip, layer = layer };
			states.Add(state);
			StartIfFirst(state);
		}

		void StartIfFirst(State state)
		{
			if (!layers.ContainsKey(state.layer))
			{
				layers[state.layer] = new Current { state = state };
			}
		}

		// Layer -1 means the first layer that has the state. Without a time, a state already playing
		// goes on and another starts from its beginning.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			var state = states.FirstOrDefault(s => s.name == stateName && (layer < 0 || s.layer == layer));
			if (state == null)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found");
				return;
			}
			var current = layers[state.layer];
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (current.state == state)
				{
					return;
				}
				normalizedTime = 0f;
			}
			current.state = state;
			current.time = normalizedTime * state.Length;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (!layers.TryGetValue(layerIndex, out var current))
			{
				return new AnimatorStateInfo();
			}
			return new AnimatorStateInfo(current.state.name, current.time / current.state.Length);
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (!layers.TryGetValue(layerIndex, out var current) || current.state.clip == null)
			{
				return new AnimatorClipInfo[0];
			}
			return new[] { new AnimatorClipInfo(current.state.clip) };
		}

		public float GetFloat(string name)
		{
			floats.TryGetValue(name, out float value);
			return value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		void Step()
		{
			foreach (var current in layers.Values)
			{
				current.time += Time.deltaTime;
			}
		}

		// Enabling starts every layer again at its default state with the parameters cleared, as
		// Unity's Animator does when its object becomes active.
		internal override void EngineActiveChanged()
		{
			if (!engineActive)
			{
				Engine.AnimationStep -= Step;
				return;
			}
			Engine.AnimationStep += Step;
			layers.Clear();
			floats.Clear();
			foreach (var state in states)
			{
				StartIfFirst(state);
			}
		}
	}
}
