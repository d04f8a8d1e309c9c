// Replacement for the LeanTween library, which no package registry serves: the tweens that the
// game calls (value, delayedCall, cancel, alphaText) with delay, ease and ping-pong loop. They
// advance each frame from the Update of a hidden object in the loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only two ease types exist here, while LeanTween's own enum has many more, such as its quad,
/// cubic and back eases. Any other type would not compile against this stub.
/// </summary>
public enum LeanTweenType { linear, easeOutElastic }

public class LTDescr
{
	internal GameObject owner;
	internal Vector2 from, to;
	internal float time, delay, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal bool pingPong;
	internal Action<float> onFloat;
	internal Action<Vector2> onVector;
	internal Action onComplete;

	public LTDescr setOnUpdate(Action<float> onUpdate) { onFloat = onUpdate; return this; }

	public LTDescr setOnUpdate(Action<Vector2> onUpdate) { onVector = onUpdate; return this; }

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

	public LTDescr setLoopPingPong() { pingPong = true; return this; }

	/// <summary>Moves the tween on; true once it is over.</summary>
	internal bool Advance(float deltaTime)
	{
		passed += deltaTime;
		if (passed < delay) return false;
		float t = time > 0f ? Mathf.Clamp01((passed - delay) / time) : 1f;
		float eased = ease == LeanTweenType.easeOutElastic ? EaseOutElastic(t) : t;
		Vector2 value = new Vector2(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased);
		if (onFloat != null) onFloat(value.x);
		if (onVector != null) onVector(value);
		if (t < 1f) return false;
		if (pingPong)
		{
			Vector2 swap = from;
			from = to;
			to = swap;
			passed = delay;
			return false;
		}
		if (onComplete != null) onComplete();
		return true;
	}

	private static float EaseOutElastic(float t)
	{
		if (t <= 0f || t >= 1f) return t;
		const double period = 0.3;
		return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * 2 * Math.PI / period) + 1);
	}
}

public static class LeanTween
{
	private static readonly List<LTDescr> tweens = new List<LTDescr>();
	private static Runner runner;

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(gameObject, new Vector2(from, 0f), new Vector2(to, 0f), time);
	}

	public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
	{
		return Add(gameObject, from, to, time);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		LTDescr tween = Add(gameObject, new Vector2(), new Vector2(), delayTime);
		tween.onComplete = callback;
		return tween;
	}

	/// <summary>Tweens the alpha of the Text on that object, from its present alpha.</summary>
	public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
	{
		Text text = rectTransform.GetComponent<Text>();
		return value(rectTransform.gameObject, text.color.a, to, time).setOnUpdate((float alpha) =>
		{
			Color c = text.color;
			c.a = alpha;
			text.color = c;
		});
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(t => t.owner == gameObject);
	}

	private static LTDescr Add(GameObject gameObject, Vector2 from, Vector2 to, float time)
	{
		if (!runner) runner = new GameObject("~LeanTween").AddComponent<Runner>();
		LTDescr tween = new LTDescr { owner = gameObject, from = from, to = to, time = time };
		tweens.Add(tween);
		return tween;
	}

	private class Runner : MonoBehaviour
	{
		private void Update()
		{
			foreach (LTDescr tween in tweens.ToList())
			{
				if (!tween.owner || !tweens.Contains(tween)) tweens.Remove(tween);
				else if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
			}
		}

		private void OnDestroy()
		{
			tweens.Clear();
		}
	}
}
