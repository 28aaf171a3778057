// Stand-in for GoKit's extension methods (an outside library, not served by any registry): one-line
// tweens of a transform or a material, started at once.
using UnityEngine;

public static class GoKitTweenExtensions
{
	public static Tween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new TweenConfig().position(endValue, isRelative));
	}

	public static Tween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new TweenConfig().localPosition(endValue, isRelative));
	}

	public static Tween eularAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new TweenConfig().rotation(endValue, isRelative));
	}

	public static Tween colorTo(this Material self, float duration, Color endValue, MaterialColorType colorType)
	{
		return Go.to(self, duration, new TweenConfig().materialColor(endValue));
	}
}
