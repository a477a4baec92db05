using UnityEngine;

/// <summary>
/// The script of "LoadingScene": it loads the scene named by Target.
/// </summary>
public class SwitchScreenScript : MonoBehaviour {

	public static string Target;

	void Start ()
	{
		Application.LoadLevel (Target);
	}
}
