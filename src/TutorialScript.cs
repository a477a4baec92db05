/*
 * Hides its own object once tutorialComplete is called.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	public void tutorialComplete()
	{
		gameObject.SetActive (false);
	}
}
