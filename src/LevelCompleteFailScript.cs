/*
 * Fills the end screen: the message shows only on failure, and on completion the first stars of
 * starObjects show (2 shows two); then the screen's scale tweens from zero to one.
 */
using UnityEngine;

public class LevelCompleteFailScript : MonoBehaviour {

	public TextMesh titleText, messageText;
	public GameObject[] starObjects;

	public void ShowLevelEndScreen(bool isComplete, int stars, string message)
	{
		titleText.text = isComplete ? "LEVEL COMPLETE" : "LEVEL FAILED";
		messageText.text = message;
		messageText.gameObject.SetActive (!isComplete);
		for (int i = 0; i < starObjects.Length; i++) {
			starObjects[i].SetActive (isComplete && i < stars);
		}
		Methods.TweenBubble (gameObject, Vector3.zero, Vector3.one, 1f, LeanTweenType.easeOutElastic, () => {
		});
	}
}
