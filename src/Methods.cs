using UnityEngine;

public static class Methods {

	public static void TweenBubble(GameObject obj, Vector3 from, Vector3 to, float time, LeanTweenType ease, System.Action onComplete)
	{
		TweenBubble (obj, from, to, time, 0f, ease, onComplete);
	}
	/// <summary>
	/// Sets obj's scale to from and tweens it to `to` after the delay. Estimated time lets it run while timeScale is 0.
	/// </summary>
	public static void TweenBubble(GameObject obj, Vector3 from, Vector3 to, float time, float delay, LeanTweenType ease, System.Action onComplete)
	{
		obj.transform.localScale = from;
		LeanTween.scale (obj, to, time).setDelay (delay).setEase (ease).setUseEstimatedTime (true).setOnComplete (onComplete);
	}
}
