// Stand-in for GoKit's Go (an outside library, not served by any registry): the hidden object that
// runs the playing tweens each frame. GoKit's types are global here, where most callers look for them.
using System.Collections.Generic;
using UnityEngine;

namespace com.primitive.tweening
{
	// Marks the namespace so that `using com.primitive.tweening;` compiles.
	internal static class NamespaceMarker
	{
	}
}

public class Go : MonoBehaviour
{
	static Go runner;
	static readonly List<AbstractTween> tweens = new List<AbstractTween>();

	public static Tween to(object target, float duration, TweenConfig config)
	{
		var tween = new Tween(target, duration, config);
		tween.play();
		return tween;
	}

	// Stops the tweens of the target, and the chains that hold one, without completing them.
	public static void killAllTweensWithTarget(object target)
	{
		foreach (var tween in tweens.ToArray())
		{
			if (tween.HasTarget(target))
			{
				tween.destroy();
			}
		}
	}

	// The runner is made on first use, and again in a new world (the old one went with its objects).
	internal static void Add(AbstractTween tween)
	{
		if (runner == null)
		{
			tweens.Clear();
			runner = new GameObject("GoKit").AddComponent<Go>();
		}
		if (!tweens.Contains(tween))
		{
			tweens.Add(tween);
		}
	}

	internal static void Remove(AbstractTween tween)
	{
		tweens.Remove(tween);
	}

	void Update()
	{
		foreach (var tween in tweens.ToArray())
		{
			if (tweens.Contains(tween) && tween.Advance(Time.deltaTime) >= 0f)
			{
				tweens.Remove(tween);
			}
		}
	}
}
