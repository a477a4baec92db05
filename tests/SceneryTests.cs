/*
 * Tests start the level and check its scenery scripts: rate-us answers, timed panel tweens, the
 * santa script and two light patterns. Time is advanced with waits or Scenes.Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : LevelTest {

	[Theory]
	[InlineData ("OnYes", true, 30)]
	[InlineData ("OnMayBe", false, 0)]
	[InlineData ("OnDontShow", true, 0)]
	public void RateUsAnswersSetTheFlagAndSlideThePanelAway (string answer, bool rated, int coins)
	{
		Scenes.Start ();
		Type (answer, "wait 1");
		// Only OnYes opens the store page and pays 30 coins; OnDontShow marks the game rated
		// without paying, and OnMayBe does neither.
		Assert.Equal (coins > 0, log.ToString ().Contains ("OpenURL market://details"));
		Assert.Equal (rated, PreferenceManager.HasRatedUs);
		Assert.Equal (coins, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (new Vector3 (0, -10, 0), Position ("RateUsPanel"));
	}

	[Fact]
	public void PanelMovesAfterTheDelayThenCallsBackAndHides ()
	{
		Scenes.Start ();
		AnimateTweenUsingPositionArray panel = Find ("TopBar").GetComponent<AnimateTweenUsingPositionArray> ();
		bool called = false;
		// MoveToPostion(2) follows the delayed move at once. At 0.4 s the bar is still at its
		// start. By 1.4 s it rests at zero, the callback has run and the bar is deactivated.
		panel.MoveToPostion (0, true, 0.5f, () => called = true);
		panel.MoveToPostion (2);
		Type ("wait 0.4");
		Assert.Equal (new Vector3 (0, 10, 0), Position ("TopBar"));
		Type ("wait 1");
		Assert.Equal (Vector3.zero, Position ("TopBar"));
		Assert.True (called);
		Assert.False (Find ("TopBar").activeSelf);
	}

	[Fact]
	public void SantaActsOnArrivalThenFacesANewPosition ()
	{
		Scenes.Start ();
		santamovementscript santa = Object.FindObjectOfType<santamovementscript> ();
		Assert.InRange (santa.anim.GetInteger ("Action"), 1, 3);
		float acted = Time.time;
		// Frames are played singly until the action resets to 0, with a 3-second cap so the loop
		// always ends; the reset is expected about 2 s in.
		while (santa.anim.GetInteger ("Action") != 0 && Time.time < acted + 3) {
			Scenes.Play (Scenes.FrameLength);
		}
		Assert.InRange (Time.time - acted, 2, 2.1);
		Assert.Contains (santa.Target, santa.RandomPosition);
		Assert.Equal (santa.Target.position * 2, santa.transform.forward);
	}

	[Fact]
	public void SequentialLightsStepAndSwitchLightsTogether ()
	{
		Scenes.Start ();
		Assert.Equal (new[] { true, false, false, false }, Lamps ("SequentialLights"));
		Type ("wait 0.5");
		Assert.Equal (new[] { false, true, false, false }, Lamps ("SequentialLights"));
		Type ("SwitchLights");
		// SwitchLights turns every lamp off at once, and the next step lights all four together.
		Assert.Equal (new[] { false, false, false, false }, Lamps ("SequentialLights"));
		Type ("wait 0.5");
		Assert.Equal (new[] { true, true, true, true }, Lamps ("SequentialLights"));
	}

	[Fact]
	public void RandomLightsLightOnlyTheLampsOfUnflippedSteps ()
	{
		Scenes.Start ();
		bool[] everLit = new bool[6];
		// Over 40 steps of 0.5 s, everLit ORs each lamp's state at every step, so only lamps 0, 2
		// and 4 may ever have lit.
		for (int step = 0; step < 40; step++) {
			everLit = everLit.Zip (Lamps ("RandomLights"), (a, b) => a || b).ToArray ();
			Scenes.Play (0.5f);
		}
		Assert.Equal (new[] { true, false, true, false, true, false }, everLit);
	}

	static bool[] Lamps (string name)
	{
		return Find (name).GetComponent<trainLights> ().Lights.Select (l => l.activeSelf).ToArray ();
	}
}
