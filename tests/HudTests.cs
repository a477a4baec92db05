/*
 * Tests drive a started level through Scenes.Type commands and waits, then read the HUD back by
 * object name: text meshes, pop-up scales, panel positions, audio sources and the printed log.
 * Pop-up screens are expected at scale one when shown and zero when gone. Slide-in panels are
 * expected at the origin when shown and at PanelHidden when gone. Saved cash, XP and energy are
 * written before Scenes.Start so the level reads them at load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : LevelTest {

	/// <summary>
	/// Position a slide-in panel is expected to rest at once it has moved out of view.
	/// </summary>
	static readonly Vector3 PanelHidden = new Vector3 (0, 10, 0);

	[Fact]
	public void LevelStartShowsSavedCashLevelAndEnergy ()
	{
		PreferenceManager.incrementPlayerCash (500);
		// 250 XP is expected to show as level 3 with the level bar half full.
		PlayerPrefs.SetInt ("XP", 250);
		// Play count is read before the start, since starting the level should add exactly one to
		// it.
		int plays = Constants.PlayCount;
		Scenes.Start ();
		Type ("wait 1");
		Assert.Equal ("500", Text ("Cash"));
		Assert.Equal ("3", Text ("LevelNumber"));
		Assert.Equal (new Vector3 (0.5f, 1, 1), Scale ("LevelBar"));
		Assert.Equal (Vector3.one, Scale ("EnergyBar"));
		Assert.Equal ("YOUR ENERGY IS ALREADY\nFULL", Text ("EnergyText"));
		Assert.Equal (plays + 1, Constants.PlayCount);
		Assert.Contains ("interstitial loaded", log.ToString ());
		Assert.Contains ("Episode1:Level1:Start", log.ToString ());
	}

	[Fact]
	public void StartGameSetsTheTrainFreeAfterASecond ()
	{
		Scenes.Start ();
		Type ("StartGame");
		// The start sound plays at once, while the looping move sound and the freed sphere follow
		// only after the one-second delay.
		Assert.Equal ("TrainStart", Audio ("SoundManager").clip.name);
		Assert.False (Audio ("Train").isPlaying);
		Type ("wait 1.1");
		Assert.True (Audio ("Train").isPlaying && Audio ("Train").loop);
		Assert.Equal ("TrainMove", Audio ("Train").clip.name);
		Assert.False (Find ("Sphere").GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Find ("StartButton").activeSelf || Find ("Tutorial").activeSelf || Find ("TunnelTutorial").activeSelf);
	}

	[Fact]
	public void BackKeyPausesAndResumes ()
	{
		Scenes.Start ();
		// Waits of 1.5 s let the pause screen and top bar finish their tweens before they are
		// read.
		Type ("Escape", "wait 1.5");
		Assert.True (Hud.IsPaused);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (0, Audio ("Train").volume + Audio ("PassengerTrain").volume + Audio ("Signal").volume);
		Assert.Equal (Vector3.one, Scale ("PauseScreen"));
		Assert.Equal (Vector3.zero, Position ("TopBar"));
		Type ("P", "wait 1.5");
		Assert.Equal (1, Time.timeScale);
		// Resuming restores the passenger train to 0.3 volume after pausing had muted all three
		// sounds.
		Assert.Equal (0.3f, Audio ("PassengerTrain").volume);
		Assert.Equal (Vector3.zero, Scale ("PauseScreen"));
		Assert.Equal (PanelHidden, Position ("TopBar"));
	}

	[Fact]
	public void BackKeyClosesTheTopmostOverlayOncePerSecondThenLeavesTheEndedLevel ()
	{
		Scenes.Start ();
		// Both overlays slide in, then Escape is typed twice in the same instant, but only the
		// level-up panel is expected to close.
		Type ("ShowLevelUpScreen", "OnAddCashPressed", "wait 1", "Escape", "Escape", "wait 1");
		Assert.Equal (PanelHidden, Position ("LevelUpPanel"));
		Assert.Equal (Vector3.zero, Position ("InAppPanel"));
		// A second later Escape is accepted again and closes the cash panel, while the game stays
		// paused.
		Type ("Escape", "wait 1");
		Assert.Equal (PanelHidden, Position ("InAppPanel"));
		Assert.True (Hud.IsPaused);
		// Once the level has ended, Escape leaves it through the loading scene with the menu as
		// target.
		Type ("ReachedTerminal T1", "Escape");
		Assert.Equal ("LoadingScene", Application.loadedLevelName);
		Assert.Equal ("Menu 1", SwitchScreenScript.Target);
	}

	[Fact]
	public void CashScreenSlidesInPausedAndOut ()
	{
		Scenes.Start ();
		Type ("OnAddCashPressed", "wait 1");
		Assert.Equal (Vector3.zero, Position ("InAppPanel"));
		Assert.True (Hud.IsPaused);
		Type ("OnCashScreenCancelled", "wait 1");
		Assert.Equal (PanelHidden, Position ("InAppPanel"));
	}

	[Fact]
	public void PaidRefillFillsEnergyForThousand ()
	{
		// 1500 cash minus the 1000 refill price leaves the expected 500, and energy 9 keeps the
		// refill from being refused as full.
		PreferenceManager.incrementPlayerCash (1500);
		SetEnergy (9, 0);
		Scenes.Start ();
		Type ("OnAddEnergyPressed", "wait 1.5");
		Assert.Equal (Vector3.one, Scale ("EnergyRefillScreen"));
		Type ("OnEnergyRefillPressed", "wait 1.5");
		Assert.Equal (10, EnergyManager.EnergyValue);
		Assert.Equal ("500", Text ("Cash"));
		Assert.Equal (Vector3.zero, Scale ("EnergyRefillScreen"));
		Assert.Equal (Vector3.one, Scale ("PauseScreen"));
	}

	[Fact]
	public void FirstRefillOfferedByTheTutorialIsFree ()
	{
		// With no cash added, the tutorial offer applies: the hint shows 1000, yet stored cash
		// ends at 0 and the free-refill flag is cleared.
		SetEnergy (8, 0);
		Scenes.Start ();
		Type ("OnAddEnergyPressed", "wait 1.5");
		Assert.True (Find ("RefillHint").activeSelf);
		Assert.Equal ("1000", Text ("Cash"));
		Type ("OnEnergyRefillPressed");
		Assert.Equal (10, EnergyManager.EnergyValue);
		Assert.Equal (0, PreferenceManager.getPlayerCash ());
		Assert.True (PreferenceManager.getRefillTutorialDone ());
		Assert.False (Find ("RefillHint").activeSelf || Constants.IsFreeRefill);
	}

	[Fact]
	public void RefillWithoutCashOpensTheCashScreen ()
	{
		// With energy 9 and no cash, energy stays at 9 and the cash panel slides in instead.
		SetEnergy (9, 0);
		Scenes.Start ();
		Type ("OnAddEnergyPressed", "wait 1.5", "OnEnergyRefillPressed", "wait 1");
		Assert.Equal (9, EnergyManager.EnergyValue);
		Assert.Equal (Vector3.zero, Position ("InAppPanel"));
	}

	[Fact]
	public void RefillWithFullEnergyChangesNothing ()
	{
		// Energy stays at its full default, so all 1000 cash is kept and the refill screen stays
		// open.
		PreferenceManager.incrementPlayerCash (1000);
		Scenes.Start ();
		Type ("OnAddEnergyPressed", "wait 1.5", "OnEnergyRefillPressed", "wait 1");
		Assert.Equal (1000, PreferenceManager.getPlayerCash ());
		Assert.Equal (Vector3.one, Scale ("EnergyRefillScreen"));
	}

	[Fact]
	public void EnergyComesBackAPointAnIntervalUpToTheMaximum ()
	{
		// 601 seconds back adds one point and leaves just under 600 s to the next; the range
		// allows for clock drift. 36000 seconds is far more, yet energy stops at 10.
		SetEnergy (7, 601);
		Assert.Equal (8, EnergyManager.EnergyValue);
		Assert.InRange (EnergyManager.TimeTillNextEnergy, 598, 600);
		SetEnergy (7, 36000);
		Assert.Equal (10, EnergyManager.EnergyValue);
	}

	[Fact]
	public void RestartUsesEnergyAndReloadsTheLevel ()
	{
		Scenes.Start ();
		// The Hud is captured before the restart so the reload can be shown to create a new one.
		Hud hud = Object.FindObjectOfType<Hud> ();
		Type ("ReStart");
		Assert.Contains ("interstitial shown", log.ToString ());
		// A restart costs one point of the full 10.
		Assert.Equal (9, EnergyManager.EnergyValue);
		Assert.Equal ("LoadingScene", Application.loadedLevelName);
		Type ("wait 0.1");
		Assert.Equal (Scenes.Level, Application.loadedLevelName);
		Assert.NotSame (hud, Object.FindObjectOfType<Hud> ());
	}

	[Fact]
	public void RestartWithoutEnergyOpensTheRefillScreen ()
	{
		// With no energy the restart is refused: the level stays loaded and the refill screen
		// opens.
		SetEnergy (0, 0);
		Scenes.Start ();
		Type ("ReStart", "wait 1.5");
		Assert.Equal (Scenes.Level, Application.loadedLevelName);
		Assert.Equal (Vector3.one, Scale ("EnergyRefillScreen"));
	}

	[Theory]
	[InlineData (1, 3)]
	[InlineData (2, 2)]
	[InlineData (3, 1)]
	public void ReachedTerminalShowsStarsByMovesAndIgnoresLaterEvents (int moves, int stars)
	{
		Scenes.Start ();
		// 1 move earns 3 stars, 2 earn 2 and 3 earn 1.
		for (int i = 0; i < moves; i++) {
			Type ("IncrementMoveCounter");
		}
		// OnGroundHit right after the terminal must be ignored: the title reads complete, not
		// failed, and no accident clip is set.
		Type ("ReachedTerminal T1", "OnGroundHit");
		Assert.True (Find ("PassengerTrain").GetComponent<Rigidbody> ().isKinematic);
		// The end screen is still hidden 1.5 s in and shown by 3.5 s.
		Type ("wait 1.5");
		Assert.Equal (Vector3.zero, Scale ("LevelEndScreen"));
		Type ("wait 2");
		Assert.Equal (Vector3.one, Scale ("LevelEndScreen"));
		Assert.Equal ("LEVEL COMPLETE", Text ("EndTitle"));
		Assert.Equal (stars, new[] { "Star1", "Star2", "Star3" }.Count (s => Find (s).activeSelf));
		Assert.Null (Audio ("SoundManager").clip);
	}

	[Fact]
	public void DerailmentShowsTheFailure ()
	{
		Scenes.Start ();
		Type ("OnGroundHit");
		// The accident sound plays at once, and the failure screen with its message follows within
		// 3.5 s.
		Assert.Equal ("TrainAccident", Audio ("SoundManager").clip.name);
		Type ("wait 3.5");
		Assert.Equal ("LEVEL FAILED", Text ("EndTitle"));
		Assert.Equal ("Train was derailed.", Text ("EndMessage"));
		Assert.True (Find ("EndMessage").activeSelf);
		Assert.Equal (Vector3.one, Scale ("LevelEndScreen"));
	}

	[Fact]
	public void LevelsButtonLoadsTheMenu ()
	{
		Scenes.Start ();
		Type ("OnLevelsPressed");
		Assert.Contains ("interstitial shown", log.ToString ());
		Assert.Equal ("LoadingScene", Application.loadedLevelName);
		Type ("wait 0.1");
		Assert.Equal ("Menu 1", Application.loadedLevelName);
		Assert.True (Constants.isComingForLevels);
	}

	[Fact]
	public void LevelUpScreenSlidesInAndOut ()
	{
		Scenes.Start ();
		Type ("ShowLevelUpScreen", "wait 1");
		Assert.Equal (Vector3.zero, Position ("LevelUpPanel"));
		Assert.Contains ("Level1:Success:LevelUP", log.ToString ());
		Type ("OnLevelUpContinuePressed", "wait 1");
		Assert.Equal (PanelHidden, Position ("LevelUpPanel"));
	}
}
