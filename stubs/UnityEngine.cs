// Stand-in for the Unity engine (UnityEngine), which is not here: only the members that the scripts
// call, doing what Unity does with them, so that the scripts run outside the engine. EngineHost plays the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object {
		public string name;

		public static void DontDestroyOnLoad (Object target)
		{
			Component component = target as Component;
			((GameObject)(component != null ? component.gameObject : target)).kept = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return EngineHost.Objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.Prepend<Object> (o)).OfType<T> ().ToArray ();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		bool active = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			EngineHost.Objects.Add (this);
			transform = AddComponent<Transform> ();
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy) {
				foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour> ()) {
					behaviour.Call (value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour && activeInHierarchy) {
				component.Call ("OnEnable");
			}
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Inactive children are included here; Unity's GetComponentsInChildren skips them unless
		/// includeInactive is set, so SetActive here can call OnEnable on a child that is itself
		/// inactive.
		/// </summary>
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public void SendMessage (string methodName)
		{
			SendMessage (methodName, null);
		}

		/// <summary>
		/// Calls the method of that name on each component: the overload that takes the value, or none when it is null.
		/// </summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (Component component in components.ToArray ()) {
				component.Call (methodName, value == null ? new object[0] : new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		internal void Call (string methodName, params object[] args)
		{
			MethodInfo method = GetType ().GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length == args.Length
					&& (args.Length == 0 || m.GetParameters ()[0].ParameterType.IsInstanceOfType (args[0])));
			// A method that no component has is skipped silently here, while Unity's SendMessage
			// by default logs an error when nothing receives it.
			if (method == null) {
				return;
			}
			IEnumerator routine = method.Invoke (method.IsStatic ? null : this, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (routine != null) {
				((MonoBehaviour)this).StartCoroutine (routine);
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>
		/// Runs the routine up to its first yield now; EngineHost resumes it in later frames.
		/// </summary>
		public void StartCoroutine (IEnumerator routine)
		{
			EngineHost.Resume (new Coroutine { owner = this, routine = routine });
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		/// <summary>
		/// forward is a plain field here that starts at zero and changes only through LookAt; in
		/// Unity it follows the rotation and starts at (0, 0, 1).
		/// </summary>
		public Vector3 localPosition, localScale = Vector3.one, forward;

		public Vector3 position {
			// Parent rotation and scale are ignored here, unlike in Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				value.children.Add (this);
			}
		}

		public void LookAt (Vector3 worldPosition)
		{
			float distance = Vector3.Distance (worldPosition, position);
			if (distance > 0) {
				forward = (worldPosition - position) * (1 / distance);
			}
		}

		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play ()
		{
			// isPlaying stays true until Stop here; in Unity it turns false once a clip that does
			// not loop has ended.
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Animator : Component {
		Dictionary<string, int> integers = new Dictionary<string, int> ();

		public void SetInteger (string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger (string name)
		{
			int value;
			integers.TryGetValue (name, out value);
			return value;
		}
	}

	public static class Time {
		public static float timeScale = 1, deltaTime, unscaledDeltaTime, time;
	}

	public enum KeyCode { Escape, P }

	public static class Input {
		public static bool GetKeyUp (KeyCode key)
		{
			return EngineHost.keysUp.Contains (key);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	public static class Debug {
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public static class Application {
		public static string loadedLevelName;

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL " + url);
		}

		/// <summary>
		/// The level is loaded at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name)
		{
			EngineHost.levelToLoad = name;
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory, in EngineHost.Prefs, and Clear empties them; Unity writes
		/// PlayerPrefs to disk.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0)
		{
			object value;
			return EngineHost.Prefs.TryGetValue (key, out value) ? (int)value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			EngineHost.Prefs[key] = value;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object value;
			return EngineHost.Prefs.TryGetValue (key, out value) ? (string)value : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			EngineHost.Prefs[key] = value;
		}
	}
}
