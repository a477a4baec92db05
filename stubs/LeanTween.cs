// Stand-in for the LeanTween tween library, which can't be had here: a small replacement written from
// its callers. EngineHost advances the tweens once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three ease types exist here; the library's LeanTweenType has many more.
/// </summary>
public enum LeanTweenType { linear, easeOutSine, easeOutElastic }

public class LTDescr {
	internal GameObject gameObject;
	internal bool moves, useEstimatedTime, begun;
	internal Vector3 from, to;
	internal float time, delay, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase (LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setUseEstimatedTime (bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	public LTDescr setDelay (float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnComplete (Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	internal Vector3 value {
		get { return moves ? gameObject.transform.localPosition : gameObject.transform.localScale; }
		set {
			if (moves) {
				gameObject.transform.localPosition = value;
			} else {
				gameObject.transform.localScale = value;
			}
		}
	}

	internal float Ease (float t)
	{
		switch (ease) {
		case LeanTweenType.easeOutSine:
			return (float)Math.Sin (t * Math.PI / 2);
		case LeanTweenType.easeOutElastic:
			return (float)(Math.Pow (2, -10 * t) * Math.Sin ((t - 0.075) * 2 * Math.PI / 0.3) + 1);
		default:
			return t;
		}
	}
}

public class LeanTween {
	static List<LTDescr> tweens = new List<LTDescr> ();

	public static LTDescr moveLocal (GameObject gameObject, Vector3 to, float time)
	{
		return add (gameObject, to, time, true);
	}

	public static LTDescr scale (GameObject gameObject, Vector3 to, float time)
	{
		return add (gameObject, to, time, false);
	}

	public static void cancel (GameObject gameObject)
	{
		tweens.RemoveAll (t => t.gameObject == gameObject);
	}

	static LTDescr add (GameObject gameObject, Vector3 to, float time, bool moves)
	{
		LTDescr tween = new LTDescr { gameObject = gameObject, to = to, time = time, moves = moves };
		tweens.Add (tween);
		return tween;
	}

	/// <summary>
	/// Moves each tween on by the frame's time, scaled unless it uses estimated time, lands it on its target and then calls its onComplete.
	/// </summary>
	internal static void update ()
	{
		foreach (LTDescr tween in tweens.ToArray ()) {
			if (!tweens.Contains (tween)) {
				continue;
			}
			if (!EngineHost.Objects.Contains (tween.gameObject)) {
				tweens.Remove (tween);
				continue;
			}
			float delta = tween.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (tween.delay > 0) {
				tween.delay -= delta;
				continue;
			}
			if (!tween.begun) {
				tween.begun = true;
				tween.from = tween.value;
			}
			tween.passed += delta;
			float t = tween.time > 0 ? Math.Min (1, tween.passed / tween.time) : 1;
			tween.value = t < 1 ? tween.from + (tween.to - tween.from) * tween.Ease (t) : tween.to;
			if (t >= 1) {
				tweens.Remove (tween);
				if (tween.onComplete != null) {
					tween.onComplete ();
				}
			}
		}
	}
}
