// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, AnimationOrTween; an
// outside library, not served by any registry): an enabled tween moves its value from 'from' to
// 'to' over its duration (in real time, after its delay), linearly, in Update; a Once tween then
// calls onFinished and disables itself.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	// Factor per second, negative when playing in reverse.
	float speed = 1f;
	bool mStarted;
	float startTime;

	public AnimationOrTween.Direction direction
	{
		get { return speed < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			startTime = Time.unscaledTime + delay;
		}
		if (Time.unscaledTime < startTime)
		{
			return;
		}
		float rate = duration > 0f ? 1f / duration : 1000f;
		factor += (speed < 0f ? -rate : rate) * Time.unscaledDeltaTime;
		if (style == Style.Loop && factor > 1f)
		{
			factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			speed = -speed;
		}
		if (style == Style.Once && (speed > 0f ? factor >= 1f : factor <= 0f))
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(factor, false);
		}
	}

	// Puts the value where it is at that point of the tween.
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Plays on from where it is, towards 'to' (forward) or 'from'.
	public void Play(bool forward)
	{
		speed = forward ? Mathf.Abs(speed) : -Mathf.Abs(speed);
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Back to the start of its direction (the 'to' end when reversed), waiting out the delay again.
	public void ResetToBeginning()
	{
		mStarted = false;
		factor = speed < 0f ? 1f : 0f;
		Sample(factor, false);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

// Fades the widget on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		var widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}
