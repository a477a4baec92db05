/*
 * Moves the object to one of a list of local positions with a LeanTween tween. Each overload
 * starts a coroutine that waits the delay, cancels tweens, waits a frame, tweens, then waits the
 * tween's duration before calling the callback and optionally deactivating the object.
 */
using UnityEngine;
using System.Collections;

public class AnimateTweenUsingPositionArray : MonoBehaviour
{

	public Vector3[] positionTarget;
	public float time = 0.7f;
	public LeanTweenType easetype = LeanTweenType.linear;
	
	public void MoveToPostion( int i)
	{
		MoveToPostion(i, false, 0.0f);
	}

	public void MoveToPostion(int i, bool shouldDisableAfterFinish, float delay)
	{
		// Indices at or above the array length start nothing.
		if (i < positionTarget.Length)
		{
			StartCoroutine(startAfterDelay(i, shouldDisableAfterFinish, delay, delegate() {}));
		}
	}

	public void MoveToPostion(int i, bool shouldDisableAfterFinish, float delay, System.Action onComplete)
	{
		if (i < positionTarget.Length)
		{
			StartCoroutine(startAfterDelay(i, shouldDisableAfterFinish, delay, onComplete));
		}
	}

	IEnumerator startAfterDelay(int i, bool shouldDisable ,float delay, System.Action onComplete)
	{
		yield return new WaitForSeconds(delay);
		// Stops any running tween on this object so an earlier move can't fight this one.
		LeanTween.cancel(gameObject);
		yield return null;
		LeanTween.moveLocal(gameObject, positionTarget[i], time).setEase(easetype).setUseEstimatedTime(true);
		yield return new WaitForSeconds(time);
		onComplete();
		if (shouldDisable)
		{
			gameObject.SetActive(false);
		}
	}

	void disable()
	{
		gameObject.SetActive(false);
	}
}
