using UnityEngine;

/// <summary>
/// A railway signal; Hud mutes its AudioSource while paused.
/// </summary>
public class Signal : MonoBehaviour {
}
