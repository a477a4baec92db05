// Stand-in for the engine's own loop, the host's part of the UnityEngine stand-in: it plays frames, releases
// keys, has the scenes built when they are loaded, and clears the engine between runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost {
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly Dictionary<string, object> Prefs = new Dictionary<string, object> ();
		/// <summary>
		/// Builds the scene of the given name when Application.LoadLevel loads it.
		/// </summary>
		public static Action<string> SceneBuilder;
		internal static List<KeyCode> keysUp = new List<KeyCode> ();
		internal static string levelToLoad;
		static List<KeyCode> keysReleased = new List<KeyCode> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static int frameCount;

		public static void ReleaseKey (KeyCode key)
		{
			keysReleased.Add (key);
		}

		public static void Frame (float seconds)
		{
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			keysUp = keysReleased;
			keysReleased = new List<KeyCode> ();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour> ()) {
				if (!behaviour.gameObject.activeInHierarchy) {
					continue;
				}
				if (!behaviour.started) {
					behaviour.started = true;
					// Here Start runs just before this behaviour's own first Update, so it can
					// come after another behaviour's Update; Unity runs all of a loaded scene's
					// Starts before any Update.
					behaviour.Call ("Start");
				}
				behaviour.Call ("Update");
			}
			foreach (Coroutine coroutine in coroutines.ToArray ()) {
				if (!coroutine.owner.gameObject.activeInHierarchy) {
					coroutines.Remove (coroutine);
				} else if (coroutine.frame < frameCount && Time.time >= coroutine.resumeAt) {
					coroutines.Remove (coroutine);
					Resume (coroutine);
				}
			}
			LeanTween.update ();
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				Unload (Objects.Where (o => !o.kept));
				Application.loadedLevelName = level;
				SceneBuilder (level);
			}
		}

		public static void Clear ()
		{
			Unload (Objects);
			coroutines.Clear ();
			keysReleased.Clear ();
			Prefs.Clear ();
			Time.timeScale = 1;
			Time.time = 0;
			levelToLoad = null;
		}

		internal static void Resume (Coroutine coroutine)
		{
			if (coroutine.routine.MoveNext ()) {
				WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
				coroutine.frame = frameCount;
				coroutine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
				coroutines.Add (coroutine);
			}
		}

		static void Unload (IEnumerable<GameObject> objects)
		{
			foreach (GameObject o in objects.ToArray ()) {
				// Objects are only deactivated here: OnDisable runs, but never OnDestroy as in
				// Unity.
				o.SetActive (false);
				Objects.Remove (o);
			}
		}
	}
}
