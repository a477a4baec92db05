/*
 * Base for the test classes: the constructor resets the static state the tests touch. Helpers feed
 * commands to the scene and read objects back by name. Parallel runs are turned off because the
 * engine, PlayerPrefs and Console output are shared.
 */
using System;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared engine, PlayerPrefs and store, as a new install of the game would.
/// </summary>
public abstract class LevelTest {

	protected readonly StringWriter log = new StringWriter ();

	protected LevelTest ()
	{
		EngineHost.Clear ();
		// Console output goes to log, so tests can assert on printed lines.
		Console.SetOut (log);
		// The handler's private static initialized flag would otherwise survive from an earlier
		// test.
		typeof (InAppHandler).GetField ("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		Constants.IsFreeRefill = false;
		Constants.InApp_PriceList.Clear ();
		GoogleIAB.takesPayment = false;
		GoogleIAB.listedPrices.Clear ();
		GoogleIAB.ownedProducts.Clear ();
		ServerCallHandler.acceptsPurchases = false;
	}

	protected static void Type (params string[] lines)
	{
		foreach (string line in lines) {
			Scenes.Type (line);
		}
	}

	protected static GameObject Find (string name)
	{
		// The first object with the name is returned.
		return EngineHost.Objects.Find (o => o.name == name);
	}

	protected static string Text (string name)
	{
		return Find (name).GetComponent<TextMesh> ().text;
	}

	protected static Vector3 Scale (string name)
	{
		return Find (name).transform.localScale;
	}

	protected static Vector3 Position (string name)
	{
		return Find (name).transform.position;
	}

	protected static AudioSource Audio (string name)
	{
		return Find (name).GetComponent<AudioSource> ();
	}

	protected static void SetEnergy (int energy, double secondsAgo)
	{
		PlayerPrefs.SetInt ("Energy", energy);
		// Energy time is stored as UTC ticks secondsAgo in the past, so regeneration counts from
		// then.
		PlayerPrefs.SetString ("EnergyTime", DateTime.UtcNow.AddSeconds (-secondsAgo).Ticks.ToString ());
	}
}
