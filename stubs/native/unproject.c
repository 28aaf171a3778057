/* Stand-in for the native library "native" (outside code that can't be had): UnprojectTexture warps
   the camera picture into a texture. Pixels are Unity's Color32 (RGBA bytes), rows bottom-up. */
#include <math.h>
#include <stdint.h>

typedef struct
{
	uint8_t r, g, b, a;
} Color32;

/* The homography h (h[8] = 1) that takes each from[i] to to[i]: eight equations, solved by Gaussian
   elimination. Returns 0 when the points give no warp. */
static int Homography(const float *from, const float *to, double h[9])
{
	double m[8][9];
	for (int i = 0; i < 4; i++)
	{
		double x = from[2 * i], y = from[2 * i + 1], u = to[2 * i], v = to[2 * i + 1];
		double rowU[9] = { x, y, 1, 0, 0, 0, -u * x, -u * y, u };
		double rowV[9] = { 0, 0, 0, x, y, 1, -v * x, -v * y, v };
		for (int k = 0; k < 9; k++)
		{
			m[2 * i][k] = rowU[k];
			m[2 * i + 1][k] = rowV[k];
		}
	}
	for (int c = 0; c < 8; c++)
	{
		int pivot = c;
		for (int r = c + 1; r < 8; r++)
		{
			if ((m[r][c] < 0 ? -m[r][c] : m[r][c]) > (m[pivot][c] < 0 ? -m[pivot][c] : m[pivot][c]))
			{
				pivot = r;
			}
		}
		if (m[pivot][c] > -1e-12 && m[pivot][c] < 1e-12)
		{
			return 0;
		}
		for (int k = 0; k < 9; k++)
		{
			double t = m[c][k];
			m[c][k] = m[pivot][k];
			m[pivot][k] = t;
		}
		for (int r = 0; r < 8; r++)
		{
			if (r != c)
			{
				double f = m[r][c] / m[c][c];
				for (int k = c; k < 9; k++)
				{
					m[r][k] -= f * m[c][k];
				}
			}
		}
	}
	for (int i = 0; i < 8; i++)
	{
		h[i] = m[i][8] / m[i][i];
	}
	h[8] = 1;
	return 1;
}

static int Clamp(int v, int lo, int hi)
{
	return v < lo ? lo : v > hi ? hi : v;
}

/* Bilinear sample at pixel coordinates (x, y), clamped to the picture's edge. */
static Color32 Sample(int w, int h, const Color32 *src, double x, double y)
{
	int x0 = (int)floor(x), y0 = (int)floor(y);
	double fx = x - x0, fy = y - y0;
	int xa = Clamp(x0, 0, w - 1), xb = Clamp(x0 + 1, 0, w - 1);
	int ya = Clamp(y0, 0, h - 1), yb = Clamp(y0 + 1, 0, h - 1);
	const uint8_t *p00 = &src[ya * w + xa].r, *p10 = &src[ya * w + xb].r;
	const uint8_t *p01 = &src[yb * w + xa].r, *p11 = &src[yb * w + xb].r;
	uint8_t out[4];
	for (int k = 0; k < 4; k++)
	{
		double top = p00[k] + (p10[k] - p00[k]) * fx;
		double bottom = p01[k] + (p11[k] - p01[k]) * fx;
		out[k] = (uint8_t)(top + (bottom - top) * fy + 0.5);
	}
	Color32 c = { out[0], out[1], out[2], out[3] };
	return c;
}

/* Lifts the part of the camera picture that four known points span into the texture, through the
   perspective warp (homography) that those points define.
   srcPoints: four points in the destination's UV space (x, y pairs, 0..1); srcUVs: where each of
   them lies in the source picture (0..1 of its width and height). Each destination pixel's UV goes
   through the warp that takes srcPoints to srcUVs and is sampled there. */
void UnprojectTexture(int srcW, int srcH, const Color32 *src, int dstW, int dstH, Color32 *dst,
	const float *srcPoints, const float *srcUVs)
{
	double h[9];
	if (!Homography(srcPoints, srcUVs, h))
	{
		return;
	}
	for (int y = 0; y < dstH; y++)
	{
		for (int x = 0; x < dstW; x++)
		{
			double s = (x + 0.5) / dstW, t = (y + 0.5) / dstH;
			double d = h[6] * s + h[7] * t + h[8];
			double u = (h[0] * s + h[1] * t + h[2]) / d;
			double v = (h[3] * s + h[4] * t + h[5]) / d;
			dst[y * dstW + x] = Sample(srcW, srcH, src, u * srcW - 0.5, v * srcH - 0.5);
		}
	}
}
