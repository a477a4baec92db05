/*
 * Hides its own object when tutorialComplete is called, ending its updates.
 */
using UnityEngine;

public class tunnelTutorialScript : MonoBehaviour {

	public void tutorialComplete()
	{
		gameObject.SetActive (false);
	}
}
