// Stand-in for the Devcorp colour library (an outside library, not served by any registry): sRGB to
// CIE L*a*b* and back, with the D65 white point and sRGB companding.
using System;
using UnityEngine;

namespace Devcorp.Controls.Design
{
	public struct RGB
	{
		internal RGB(int red, int green, int blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
		}

		public int Red { get; }
		public int Green { get; }
		public int Blue { get; }
	}

	public struct CIELab
	{
		public CIELab(double l, double a, double b)
		{
			L = l;
			A = a;
			B = b;
		}

		public double L { get; }
		public double A { get; }
		public double B { get; }
	}

	public static class ColorSpaceHelper
	{
		// D65 reference white.
		const double Xn = 0.95047, Yn = 1.0, Zn = 1.08883;
		const double Delta = 6.0 / 29.0;

		public static CIELab RGBtoLab(Color32 colour)
		{
			double r = ToLinear(colour.r / 255.0), g = ToLinear(colour.g / 255.0), b = ToLinear(colour.b / 255.0);
			double x = 0.4124564 * r + 0.3575761 * g + 0.1804375 * b;
			double y = 0.2126729 * r + 0.7151522 * g + 0.0721750 * b;
			double z = 0.0193339 * r + 0.1191920 * g + 0.9503041 * b;
			double fx = F(x / Xn), fy = F(y / Yn), fz = F(z / Zn);
			return new CIELab(116.0 * fy - 16.0, 500.0 * (fx - fy), 200.0 * (fy - fz));
		}

		public static RGB LabtoRGB(CIELab lab)
		{
			double fy = (lab.L + 16.0) / 116.0;
			double x = Xn * FInverse(fy + lab.A / 500.0);
			double y = Yn * FInverse(fy);
			double z = Zn * FInverse(fy - lab.B / 200.0);
			double r = 3.2404542 * x - 1.5371385 * y - 0.4985314 * z;
			double g = -0.9692660 * x + 1.8760108 * y + 0.0415560 * z;
			double b = 0.0556434 * x - 0.2040259 * y + 1.0572252 * z;
			return new RGB(ToByte(r), ToByte(g), ToByte(b));
		}

		static double ToLinear(double c)
		{
			return c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4);
		}

		static int ToByte(double linear)
		{
			linear = Math.Clamp(linear, 0.0, 1.0);
			double c = linear <= 0.0031308 ? linear * 12.92 : 1.055 * Math.Pow(linear, 1.0 / 2.4) - 0.055;
			return (int)Math.Round(c * 255.0);
		}

		static double F(double t)
		{
			return t > Delta * Delta * Delta ? Math.Cbrt(t) : t / (3.0 * Delta * Delta) + 4.0 / 29.0;
		}

		static double FInverse(double t)
		{
			return t > Delta ? t * t * t : 3.0 * Delta * Delta * (t - 4.0 / 29.0);
		}
	}
}
