/*
 * Builds each scene by hand and drives the frames. Start points EngineHost.SceneBuilder at Build,
 * creates InAppHandler and requests the level, which EngineHost builds at the end of a frame;
 * BuildLevel then sets the fields that each script reads. Type turns a line into a key release, a
 * wait or a message to every active object, and each line ends with one frame.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part, which its scene files and input would do: builds the scenes when they load, and plays typed lines.
/// </summary>
public static class Scenes {

	public const string Level = "Level1";
	public const float FrameLength = 0.02f;

	/// <summary>
	/// As the game's first scene: the InAppHandler, kept across scenes, then the level.
	/// </summary>
	public static void Start ()
	{
		// This is set first because the frame that performs a requested load calls SceneBuilder.
		EngineHost.SceneBuilder = Build;
		// It is made before the load, so the level's unload removes it unless it has been marked
		// kept through DontDestroyOnLoad.
		new GameObject ("InAppHandler").AddComponent<InAppHandler> ();
		Application.LoadLevel (Level);
		// The first frame starts InAppHandler and builds Level1 at its end; the second gives the
		// level's scripts their Start and first Update.
		Play (2 * FrameLength);
	}

	public static void Play (float seconds)
	{
		// The frame count is rounded: wait 1 plays 50 frames, while wait 0.005 gives 0.25 and
		// plays none.
		for (int i = 0; i < Math.Round (seconds / FrameLength); i++) {
			EngineHost.Frame (FrameLength);
		}
	}

	/// <summary>
	/// `Escape` or `P` releases that key, `wait S` plays S seconds, `Name [argument]` is sent to every shown object; then one frame plays.
	/// </summary>
	public static void Type (string line)
	{
		// A split count of 2 keeps the rest of the line as one argument, so `Name a b` sends "a
		// b".
		string[] words = line.Trim ().Split (' ', 2);
		KeyCode key;
		// Enum.TryParse also accepts numbers, so a line such as 0 counts as a key.
		if (Enum.TryParse (words[0], out key)) {
			EngineHost.ReleaseKey (key);
		} else if (words[0] == "wait") {
			// A number must follow wait; the invariant culture always reads the dot as the decimal
			// point.
			Play (float.Parse (words[1], CultureInfo.InvariantCulture));
		} else if (words[0] != "") {
			// Only active objects are found, and the argument goes as a string, so Call picks a
			// method whose first parameter accepts a string.
			foreach (GameObject o in GameObject.FindObjectsOfType<GameObject> ()) {
				o.SendMessage (words[0], words.Length > 1 ? words[1] : null);
			}
		}
		// A key released above reaches Input.GetKeyUp in this frame only, since the next frame
		// replaces keysUp.
		EngineHost.Frame (FrameLength);
	}

	static void Build (string scene)
	{
		if (scene == "LoadingScene") {
			Add<SwitchScreenScript> ("LoadingScene");
		} else if (scene == Level) {
			BuildLevel ();
		}
	}

	static void BuildLevel ()
	{
		GameObject train = Add<AudioSource> ("Train").gameObject;
		Rigidbody sphere = Add<Rigidbody> ("Sphere");
		// As Train's child, Sphere is hidden along with Train, and its position is offset by
		// Train's.
		sphere.transform.parent = train.transform;
		sphere.isKinematic = true;
		GameObject passengerTrain = Add<Rigidbody> ("PassengerTrain").gameObject;
		passengerTrain.AddComponent<AudioSource> ().volume = 0.3f;
		Add<Signal> ("Signal").gameObject.AddComponent<AudioSource> ();
		SoundManager sound = Add<SoundManager> ("SoundManager");
		sound.gameObject.AddComponent<AudioSource> ();
		sound.trainStartClip = Clip ("TrainStart");
		sound.popupClip = Clip ("Popup");
		sound.trainAccidentClip = Clip ("TrainAccident");

		LevelCompleteFailScript end = Add<LevelCompleteFailScript> ("LevelEndScreen");
		// It starts shrunk to nothing; ShowLevelEndScreen tweens it up to full size.
		end.transform.localScale = Vector3.zero;
		end.titleText = Add<TextMesh> ("EndTitle");
		end.messageText = Add<TextMesh> ("EndMessage");
		end.starObjects = new[] { Hidden ("Star1"), Hidden ("Star2"), Hidden ("Star3") };

		Hud hud = Add<Hud> ("Hud");
		hud.PassengerTrains = new[] { passengerTrain };
		hud.train = train;
		hud.startButton = new GameObject ("StartButton");
		hud.levelBar = new GameObject ("LevelBar");
		hud.energyBars = new[] { new GameObject ("EnergyBar") };
		hud.energyText = Add<TextMesh> ("EnergyText");
		hud.cashValues = new[] { Add<TextMesh> ("Cash") };
		hud.levelNumber = new[] { Add<TextMesh> ("LevelNumber") };
		hud.pauseScreen = new GameObject ("PauseScreen");
		hud.pauseScreen.transform.localScale = Vector3.zero;
		hud.energyRefillScreen = new GameObject ("EnergyRefillScreen");
		hud.energyRefillScreen.transform.localScale = Vector3.zero;
		hud.topbar = Panel ("TopBar");
		hud.inAppScreen = Panel ("InAppPanel");
		hud.levelUpScreen = Panel ("LevelUpPanel");
		hud.failComplete = end;
		hud.trainStoppingClip = Clip ("TrainStopping");
		hud.trainMoveClip = Clip ("TrainMove");

		Add<UITutorial> ("UITutorial").hint = Hidden ("RefillHint");
		Add<TutorialScript> ("Tutorial");
		Add<tunnelTutorialScript> ("TunnelTutorial");
		RateUsScript rateUs = Add<RateUsScript> ("RateUsPanel");
		rateUs.self = rateUs.gameObject.AddComponent<AnimateTweenUsingPositionArray> ();
		rateUs.self.positionTarget = new[] { Vector3.zero, new Vector3 (0, -10, 0) };

		santamovementscript santa = Add<santamovementscript> ("Santa");
		santa.anim = santa.gameObject.AddComponent<Animator> ();
		santa.RandomPosition = new[] { new Vector3 (0.5f, 0, 0), new Vector3 (0, 0, 0.5f), new Vector3 (-0.5f, 0, 0) }
			.Select (p => { Transform t = new GameObject ("SantaPosition").transform; t.localPosition = p; return t; }).ToArray ();
		Lights ("SequentialLights", false, 4);
		Lights ("RandomLights", true, 6);
	}

	static T Add<T> (string name) where T : Component, new()
	{
		return new GameObject (name).AddComponent<T> ();
	}

	static GameObject Hidden (string name)
	{
		GameObject o = new GameObject (name);
		o.SetActive (false);
		return o;
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// A panel shown at its first position and hidden at its second, where it starts.
	/// </summary>
	static AnimateTweenUsingPositionArray Panel (string name)
	{
		AnimateTweenUsingPositionArray panel = Add<AnimateTweenUsingPositionArray> (name);
		panel.positionTarget = new[] { Vector3.zero, new Vector3 (0, 10, 0) };
		// Index 1 puts the panel at (0, 10, 0), its hidden place, at the start.
		panel.transform.localPosition = panel.positionTarget[1];
		return panel;
	}

	static void Lights (string name, bool random, int count)
	{
		trainLights lights = Add<trainLights> (name);
		lights.random = random;
		lights.WaitValue = 0.5f;
		lights.Lights = Enumerable.Range (1, count).Select (i => Hidden (name + i)).ToArray ();
	}
}
