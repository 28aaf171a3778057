// Stand-in for GoKit's TweenConfig and its enums (an outside library, not served by any registry):
// the properties a tween moves, each read from the target when the tween starts, and its iterations.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ShakeType
{
	LocalOffset,
	Position,
	Eulers
}

public enum MaterialColorType
{
	Color
}

public class TweenConfig
{
	// Each property, given the target, reads its start and gives the setter for a progress from 0 to 1.
	internal readonly List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
	internal int iterations = 1;
	internal LoopType loopType;

	public TweenConfig localPosition(Vector3 endValue, bool isRelative)
	{
		return Vector(endValue, isRelative, t => t.localPosition, (t, v) => t.localPosition = v);
	}

	internal TweenConfig position(Vector3 endValue, bool isRelative)
	{
		return Vector(endValue, isRelative, t => t.position, (t, v) => t.position = v);
	}

	public TweenConfig localRotation(Vector3 endValue, bool isRelative)
	{
		return localEulerAngles(endValue, isRelative);
	}

	public TweenConfig localEulerAngles(Vector3 endValue, bool isRelative)
	{
		return Vector(endValue, isRelative, t => t.localEulerAngles, (t, v) => t.localEulerAngles = v);
	}

	public TweenConfig rotation(Vector3 endValue, bool isRelative)
	{
		return Vector(endValue, isRelative, t => t.eulerAngles, (t, v) => t.eulerAngles = v);
	}

	// A public float property of the target, found by its name.
	public TweenConfig floatProp(string propertyName, float endValue, bool isRelative)
	{
		properties.Add(target =>
		{
			var property = target.GetType().GetProperty(propertyName);
			float start = (float)property.GetValue(target, null);
			float end = isRelative ? start + endValue : endValue;
			return t => property.SetValue(target, Mathf.Lerp(start, end, t), null);
		});
		return this;
	}

	internal TweenConfig materialColor(Color endValue)
	{
		properties.Add(target =>
		{
			var material = (Material)target;
			var start = material.color;
			return t => material.color = new Color(Mathf.Lerp(start.r, endValue.r, t), Mathf.Lerp(start.g, endValue.g, t), Mathf.Lerp(start.b, endValue.b, t), Mathf.Lerp(start.a, endValue.a, t));
		});
		return this;
	}

	public TweenConfig shake(Vector3 shakeMagnitude, ShakeType shakeType)
	{
		return shake(shakeMagnitude, shakeType, 1, false);
	}

	// Every frameMod-th frame the value jumps to a random offset within the magnitude, which fades
	// out over the tween; the end restores the start value. LocalOffset shakes the local position.
	public TweenConfig shake(Vector3 shakeMagnitude, ShakeType shakeType, int frameMod, bool useLocalProperties)
	{
		properties.Add(target =>
		{
			var transform = (Transform)target;
			bool local = useLocalProperties || shakeType == ShakeType.LocalOffset;
			bool eulers = shakeType == ShakeType.Eulers;
			var start = eulers ? (local ? transform.localEulerAngles : transform.eulerAngles) : (local ? transform.localPosition : transform.position);
			int frame = 0;
			return t =>
			{
				if (t < 1f && frame++ % frameMod != 0)
				{
					return;
				}
				float fade = 1f - t;
				var value = start + new Vector3(UnityEngine.Random.Range(-1f, 1f) * shakeMagnitude.x, UnityEngine.Random.Range(-1f, 1f) * shakeMagnitude.y, UnityEngine.Random.Range(-1f, 1f) * shakeMagnitude.z) * fade;
				if (eulers && local)
				{
					transform.localEulerAngles = value;
				}
				else if (eulers)
				{
					transform.eulerAngles = value;
				}
				else if (local)
				{
					transform.localPosition = value;
				}
				else
				{
					transform.position = value;
				}
			};
		});
		return this;
	}

	public TweenConfig setIterations(int iterations, LoopType loopType)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}

	TweenConfig Vector(Vector3 endValue, bool isRelative, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
	{
		properties.Add(target =>
		{
			var transform = (Transform)target;
			var start = get(transform);
			var end = isRelative ? start + endValue : endValue;
			return t => set(transform, Vector3.Lerp(start, end, t));
		});
		return this;
	}
}
