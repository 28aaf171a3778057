// Stand-in for UnityEngine.ParticleSystem and ParticleSystemCurveMode (Unity's engine, not served by any
// registry): the settings, whether it plays, and the particles given to it are kept; nothing is simulated.
using System;

namespace UnityEngine
{
	public enum ParticleSystemCurveMode
	{
		Constant = 0
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float size { get; set; }
			public Color32 color { get; set; }
			public float startLifetime { get; set; }
		}

		public struct MinMaxCurve
		{
			public float constantMax { get; set; }
			public ParticleSystemCurveMode mode { get; set; }
		}

		public struct EmissionModule
		{
			internal ParticleSystem system;

			public MinMaxCurve rate
			{
				get { return system.rate; }
				set { system.rate = value; }
			}
		}

		MinMaxCurve rate;

		public bool playOnAwake { get; set; } = true;
		public Color startColor { get; set; } = Color.white;

		// Plays until stopped: there is no duration here.
		public bool isPlaying { get; private set; }

		// Host-side: the particles last given to SetParticles.
		public Particle[] Particles { get; private set; } = new Particle[0];

		public EmissionModule emission
		{
			get { return new EmissionModule { system = this }; }
		}

		// Play, Stop and Clear act on the child systems too, as by default in Unity.
		public void Play()
		{
			foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				ps.isPlaying = true;
			}
		}

		public void Stop()
		{
			foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				ps.isPlaying = false;
			}
		}

		public void Clear()
		{
			foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				ps.Particles = new Particle[0];
			}
		}

		public void SetParticles(Particle[] particles, int size)
		{
			var kept = new Particle[size];
			Array.Copy(particles, kept, size);
			Particles = kept;
		}
	}
}
