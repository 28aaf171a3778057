/*
 * Converts colours between RGB and a simple CMYK model so they can be mixed like paint. Update
 * recomputes test values from the inspector colours every frame: an average of two colours in
 * CIELab through ColorSpaceHelper, and a CMYK round trip and mix for the two RGB colours. The
 * static MixColoursAsCMYK overloads let other code mix colours the same way.
 */
using System;

using UnityEngine;

using Devcorp.Controls.Design;

public class RGBToCMYK : MonoBehaviour 
{
	[System.Serializable]
	public struct ColourCMYK
	{
		public float c;
		public float m;
		public float y;
		public float k;

		public override string ToString()
		{
			string stringFormat = "F2";
			string outString = c.ToString( stringFormat) + " " + m.ToString( stringFormat) + " " + y.ToString( stringFormat) + " " + k.ToString( stringFormat);
			return outString;
		}

		/// <summary>
		/// Scales c, m and y so the largest becomes 1, leaving k alone: (0.2, 0.4, 0.1, k) becomes
		/// (0.5, 1, 0.25, k); if c, m and y are all 0 the divisions give NaN.
		/// </summary>
		public ColourCMYK Normalize()
		{
			float largestValue = Mathf.Max ( y, Mathf.Max (c, m));

			return new ColourCMYK {
				c = c / largestValue,
				m = m / largestValue,
				y = y / largestValue,
				k = k 
			};
		}

		/// <summary>
		/// Scales all four channels, black included, for weighted sums.
		/// </summary>
		public static ColourCMYK operator *( float fraction, ColourCMYK colourA)
		{
			ColourCMYK returnColour;

			returnColour.c = colourA.c * fraction;
			returnColour.m = colourA.m * fraction;
			returnColour.y = colourA.y * fraction;
			returnColour.k = colourA.k * fraction;

			return returnColour;
		}

		public static ColourCMYK operator +( ColourCMYK colourA, ColourCMYK colourB)
		{
			ColourCMYK returnColour;

			returnColour.c = colourA.c + colourB.c;
			returnColour.m = colourA.m + colourB.m;
			returnColour.y = colourA.y + colourB.y;
			returnColour.k = colourA.k + colourB.k;

			return returnColour;
		}
	}
	
	public Color rgb = Color.blue;
	public Color rgb2 = Color.yellow;
	public Color32 labBack;
	public Color32 labSrc = Color.blue;
	public Color32 labSrc2 = Color.yellow;
	
	public Color rgbTestConvert;
	public Color rgbTestConvert2;
	
	public Color rgbTestMix;

	public ColourCMYK cmyk;
	public ColourCMYK cmyk2;

	public ColourCMYK cmykTestMix;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		CIELab labA = ColorSpaceHelper.RGBtoLab ( labSrc);

		CIELab labB = ColorSpaceHelper.RGBtoLab ( labSrc2);

		// Averages each CIELab channel, a midpoint that tracks perceived colour rather than raw
		// RGB.
		CIELab labAverage = new CIELab ( (labA.L + labB.L) * 0.5, (labA.A + labB.A) * 0.5, (labA.B + labB.B) * 0.5 );

		RGB rgbAverage = ColorSpaceHelper.LabtoRGB (labAverage);

		labBack = new Color32 ((byte)rgbAverage.Red, (byte)rgbAverage.Green, (byte)rgbAverage.Blue, 255);

		cmyk = ConvertRGB2CMYK ( rgb);

		cmyk2 = ConvertRGB2CMYK ( rgb2);

		rgbTestConvert = ConvertCMYK2RGB ( cmyk);

		rgbTestConvert2 = ConvertCMYK2RGB ( cmyk2);

		cmykTestMix = MixColours (cmyk, cmyk2);

		rgbTestMix = ConvertCMYK2RGB ( cmykTestMix);
	}

	static ColourCMYK ConvertRGB2CMYK(Color colourRGB)
	{
        float r = colourRGB.r;
        float g = colourRGB.g;
        float b = colourRGB.b;
        // Black is what the brightest channel lacks; pure blue (0, 0, 1) gives k = 0, c = 1, m =
        // 1, y = 0.
        float k = 1 - Mathf.Max(new float[3] { r, g, b });
        float c, y, m;
        // For pure black k is 1 and the formulas below would divide by zero, so c, m and y are set
        // to 0.
        if (1 - k == 0)
        {
            c = m = y = 0;
        }
        else
        {
            c = (1 - r - k) / (1 - k);
            m = (1 - g - k) / (1 - k);
            y = (1 - b - k) / (1 - k);
        }
		ColourCMYK cmyk;
		cmyk.c = c;
		cmyk.m = m;
		cmyk.y = y;
		cmyk.k = k;
		return cmyk;
	}

	public static Color MixColoursAsCMYK (Color a, Color b)
	{
		ColourCMYK colourA = ConvertRGB2CMYK ( a);

		ColourCMYK colourB = ConvertRGB2CMYK ( b);

		ColourCMYK colourMix = MixColours (colourA, colourB);

		return ConvertCMYK2RGB (colourMix);
	}

	/// <summary>
	/// A weighted sum, not normalised: fractions must have an entry for each colour and should add
	/// up to 1 for an average; an empty array leaves all channels at 0, which converts to white.
	/// </summary>
	public static Color MixColoursAsCMYK (Color[] colors, float[] fractions)
	{
		ColourCMYK colourMix = new ColourCMYK ();

		for (int i = 0; i < colors.Length; i++)
		{
			ColourCMYK thisColourCMYK = ConvertRGB2CMYK (colors[i]);

			ColourCMYK thisColourCMYKFractional = fractions[i] * thisColourCMYK;

			colourMix = colourMix + (thisColourCMYKFractional);
		}

		return ConvertCMYK2RGB (colourMix);
	}

	/// <summary>
	/// Equal halves of each channel: blue (1, 1, 0, 0) with yellow (0, 0, 1, 0) gives (0.5, 0.5,
	/// 0.5, 0), which converts to RGB grey (0.5, 0.5, 0.5).
	/// </summary>
	static ColourCMYK MixColours (ColourCMYK a, ColourCMYK b)
	{
		ColourCMYK outputMix;

		outputMix.c = (a.c + b.c) * 0.5f;
		outputMix.m = (a.m + b.m) * 0.5f;
		outputMix.y = (a.y + b.y) * 0.5f;
		outputMix.k = (a.k + b.k) * 0.5f;

		return outputMix;
	}
	
	static Color ConvertCMYK2RGB (ColourCMYK inputCMYK)
	{
		float c = inputCMYK.c;
		float m = inputCMYK.m;
		float y = inputCMYK.y;
		float k = inputCMYK.k;

		// Inverts ConvertRGB2CMYK, so blue's (1, 1, 0, 0) returns to (0, 0, 1); alpha is always 1.
		float red = (1 - c) * (1-k);
		float g = (1 - m) * (1-k);
		float b = (1 - y) * (1-k);

		return new Color ( red, g, b, 1);
	}
}
