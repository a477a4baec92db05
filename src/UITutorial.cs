using UnityEngine;

/// <summary>
/// Offers the first energy refill free: the hint shows, and the cash texts show the 1000 that the free refill lends.
/// </summary>
public class UITutorial : MonoBehaviour {

	public GameObject hint;

	public void StartTutorial(TextMesh[] cashValues)
	{
		Constants.IsFreeRefill = true;
		hint.SetActive (true);
		foreach (TextMesh text in cashValues) {
			text.text = (PreferenceManager.getPlayerCash () + 1000).ToString ();
		}
	}
	public void DismissTutorial()
	{
		hint.SetActive (false);
	}
}
