/*
 * Plays the level from standard input: after Scenes.Start, each line goes to Scenes.Type and the
 * whole state is printed again, until input ends. Print shows the level name, time scale, play
 * count and saved prefs, then one line for each object in EngineHost.Objects with whichever of its
 * text, playing audio, body and animator it has.
 */
using System;
using System.Linq;
using UnityEngine;

// The start: hosts the scripts as the game's level and plays it from typed lines (see README).
Scenes.Start ();
Print ();
string line;
while ((line = Console.ReadLine ()) != null) {
	Scenes.Type (line);
	Print ();
}

static void Print ()
{
	Console.WriteLine ("== " + Application.loadedLevelName + ", timeScale " + Time.timeScale + ", plays " + Constants.PlayCount
		+ ", saved " + string.Join (" ", EngineHost.Prefs.Select (p => p.Key + "=" + p.Value)));
	foreach (GameObject o in EngineHost.Objects) {
		// activeInHierarchy also reports an object as hidden when its parent is hidden.
		string shown = o.activeInHierarchy ? "shown" : "hidden";
		Console.Write ($"  {o.name}: {shown} at {o.transform.position} scale {o.transform.localScale}");
		TextMesh text = o.GetComponent<TextMesh> ();
		AudioSource audio = o.GetComponent<AudioSource> ();
		Rigidbody body = o.GetComponent<Rigidbody> ();
		Animator animator = o.GetComponent<Animator> ();
		if (text != null) {
			Console.Write (" text \"" + (text.text ?? "").Replace ("\n", " ") + "\"");
		}
		if (audio != null && audio.isPlaying) {
			Console.Write (" playing " + audio.clip.name + (audio.loop ? " looped" : "") + " at volume " + audio.volume);
		}
		if (body != null) {
			Console.Write (body.isKinematic ? " kinematic" : " free");
		}
		if (animator != null) {
			Console.Write (" Action " + animator.GetInteger ("Action") + " facing " + o.transform.forward);
		}
		Console.WriteLine ();
	}
}
