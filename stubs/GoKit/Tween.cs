// Stand-in for GoKit's tweens (an outside library, not served by any registry): a tween moves its
// target's properties linearly over its iterations; a chain plays tweens and delays one by one.
using System;
using System.Collections.Generic;
using System.Linq;

public enum LoopType
{
	None,
	RestartFromBeginning,
	PingPong
}

public abstract class AbstractTween
{
	Action<AbstractTween> onComplete;
	internal bool finished;

	public void setOnCompleteHandler(Action<AbstractTween> onComplete)
	{
		this.onComplete = onComplete;
	}

	public void play()
	{
		Go.Add(this);
	}

	// Jumps to the end at once and calls the on-complete handler.
	public void complete()
	{
		if (!finished)
		{
			Advance(float.PositiveInfinity);
		}
		Go.Remove(this);
	}

	// Stops the tween where it is.
	public void destroy()
	{
		finished = true;
		Go.Remove(this);
	}

	// Moves the tween on; the seconds left over once it has finished, else -1.
	internal abstract float Advance(float seconds);

	internal abstract bool HasTarget(object target);

	internal float Finish(float leftOver)
	{
		finished = true;
		onComplete?.Invoke(this);
		return leftOver;
	}
}

public class Tween : AbstractTween
{
	readonly object target;
	readonly float duration;
	readonly TweenConfig config;
	float elapsed;
	List<Action<float>> setters;

	public Tween(object target, float duration, TweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	internal override bool HasTarget(object target)
	{
		return target != null && ReferenceEquals(this.target, target);
	}

	internal override float Advance(float seconds)
	{
		if (finished)
		{
			return 0f;
		}
		elapsed += seconds;
		if (setters == null)
		{
			setters = config.properties.Select(p => p(target)).ToList();
		}
		int iterations = Math.Max(config.iterations, 1);
		if (elapsed >= duration * iterations)
		{
			bool backAtStart = config.loopType == LoopType.PingPong && iterations % 2 == 0;
			Set(backAtStart ? 0f : 1f);
			return Finish(elapsed - duration * iterations);
		}
		int iteration = (int)(elapsed / duration);
		float t = elapsed / duration - iteration;
		Set(config.loopType == LoopType.PingPong && iteration % 2 == 1 ? 1f - t : t);
		return -1f;
	}

	void Set(float t)
	{
		foreach (var set in setters)
		{
			set(t);
		}
	}
}

public class TweenChain : AbstractTween
{
	readonly List<AbstractTween> items = new List<AbstractTween>();
	int current;

	public TweenChain append(Tween tween)
	{
		items.Add(tween);
		return this;
	}

	public TweenChain appendDelay(float delay)
	{
		items.Add(new Tween(null, delay, new TweenConfig()));
		return this;
	}

	internal override bool HasTarget(object target)
	{
		return items.Any(item => item.HasTarget(target));
	}

	internal override float Advance(float seconds)
	{
		if (finished)
		{
			return 0f;
		}
		for (; current < items.Count; current++)
		{
			seconds = items[current].Advance(seconds);
			if (seconds < 0f)
			{
				return -1f;
			}
		}
		return Finish(seconds);
	}
}
