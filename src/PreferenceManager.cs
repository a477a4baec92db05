/*
 * Keeps the player's progress and counters in PlayerPrefs, one key per value, with a missing key
 * reading as 0 and flags stored as 1 or 0. Cash changes read the current value and write back the
 * sum or difference.
 */
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs.
/// </summary>
public static class PreferenceManager {

	const int XPPerLevel = 100;

	public static int getPlayerCash()
	{
		return PlayerPrefs.GetInt ("Cash", 0);
	}
	public static void incrementPlayerCash(int amount)
	{
		PlayerPrefs.SetInt ("Cash", getPlayerCash () + amount);
	}
	public static void decrementPlayerCash(int amount)
	{
		PlayerPrefs.SetInt ("Cash", getPlayerCash () - amount);
	}
	public static void incrementPlayerCoins(int amount)
	{
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + amount);
	}
	public static bool HasRatedUs
	{
		// Any stored number other than 1 reads as false.
		get{ return PlayerPrefs.GetInt ("HasRatedUs", 0) == 1; }
		set{ PlayerPrefs.SetInt ("HasRatedUs", value ? 1 : 0); }
	}
	public static int NumberOfTimesGameIsPlayed
	{
		get{ return PlayerPrefs.GetInt ("NumberOfTimesGameIsPlayed", 0); }
		set{ PlayerPrefs.SetInt ("NumberOfTimesGameIsPlayed", value); }
	}
	public static int NumberOfTimesTillSuggestion
	{
		get{ return PlayerPrefs.GetInt ("NumberOfTimesTillSuggestion", 0); }
		set{ PlayerPrefs.SetInt ("NumberOfTimesTillSuggestion", value); }
	}
	public static bool getRefillTutorialDone()
	{
		return PlayerPrefs.GetInt ("RefillTutorialDone", 0) == 1;
	}
	public static void setRefillTutorialDone(bool done)
	{
		PlayerPrefs.SetInt ("RefillTutorialDone", done ? 1 : 0);
	}
	/// <summary>
	/// Returns the level, from 1, for the saved XP; num/deno is the progress towards the next level.
	/// </summary>
	public static int getXP_LEVEL(ref int num, ref int deno)
	{
		int xp = PlayerPrefs.GetInt ("XP", 0);
		// Saved XP of 250 gives num 50, deno 100 and level 250 / 100 + 1 = 3.
		num = xp % XPPerLevel;
		deno = XPPerLevel;
		return xp / XPPerLevel + 1;
	}
}
