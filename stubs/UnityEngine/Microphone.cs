// Stand-in for Unity's Microphone (a device of Unity's engine, not served by any registry): one built-in
// microphone that hears silence and records it into the clip that Start gives.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Microphone
	{
		const string Device = "Built-in Microphone";
		static AudioClip recording;
		static bool looping;
		static float startClock;
		static readonly Stopwatch watch = new Stopwatch();

		public static string[] devices
		{
			get { return new[] { Device }; }
		}

		// A null or empty name means the default device.
		static bool IsDevice(string deviceName)
		{
			return string.IsNullOrEmpty(deviceName) || deviceName == Device;
		}

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			if (!IsDevice(deviceName))
			{
				return null;
			}
			recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
			looping = loop;
			startClock = Time.realtimeSinceStartup;
			watch.Restart();
			return recording;
		}

		public static void End(string deviceName)
		{
			if (IsDevice(deviceName))
			{
				recording = null;
			}
		}

		public static bool IsRecording(string deviceName)
		{
			return IsDevice(deviceName) && recording != null && (looping || Recorded() < recording.samples);
		}

		// Wraps round the clip when looping, and stays at its end otherwise; 0 when not recording.
		public static int GetPosition(string deviceName)
		{
			if (!IsDevice(deviceName) || recording == null)
			{
				return 0;
			}
			long samples = Recorded();
			return (int)(looping ? samples % recording.samples : Math.Min(samples, recording.samples));
		}

		// The device records in real time, while frames may run faster than that (as in tests): the
		// later of the two clocks counts, so a frame that waits for the first sample still gets it.
		static long Recorded()
		{
			double seconds = Math.Max(Time.realtimeSinceStartup - startClock, watch.Elapsed.TotalSeconds);
			return (long)(seconds * recording.frequency);
		}
	}
}
