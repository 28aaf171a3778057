// Stand-in for UnityEngine.Color32 (Unity's engine, not served by any registry): RGBA in bytes, converting to and from Color.
using System;

namespace UnityEngine
{
	public struct Color32
	{
		// The game's scripts read and write only a; the other channels are for the other stand-ins.
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		// Each channel moves t of the way and drops the fraction (Lerp of 255 and 0 at 0.5 is 127); t is clamped to [0, 1].
		public static Color32 Lerp(Color32 a, Color32 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color32(
				(byte)(a.r + (b.r - a.r) * t),
				(byte)(a.g + (b.g - a.g) * t),
				(byte)(a.b + (b.b - a.b) * t),
				(byte)(a.a + (b.a - a.a) * t));
		}

		// Each channel is clamped to [0, 1], scaled by 255 and rounded (halves to even): 0.5 gives 128.
		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		static byte ToByte(float channel)
		{
			return (byte)Math.Round(Mathf.Clamp01(channel) * 255f);
		}

		public override string ToString()
		{
			return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
		}
	}
}
