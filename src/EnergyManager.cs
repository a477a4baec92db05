using System;
using UnityEngine;

/// <summary>
/// The energy that each play costs, kept in PlayerPrefs. Below the maximum, one point comes back every
/// RefillSeconds of real time, counted from the saved time, so it refills while the game is closed too.
/// </summary>
public static class EnergyManager {

	const int MaxEnergy = 10;
	const float RefillSeconds = 600;

	static DateTime SavedTime
	{
		get{ return new DateTime (long.Parse (PlayerPrefs.GetString ("EnergyTime", "0"))); }
		set{ PlayerPrefs.SetString ("EnergyTime", value.Ticks.ToString ()); }
	}
	public static int EnergyValue
	{
		get{
			int energy = PlayerPrefs.GetInt ("Energy", MaxEnergy);
			int regained = (int)((DateTime.UtcNow - SavedTime).TotalSeconds / RefillSeconds);
			if (energy < MaxEnergy && regained > 0) {
				energy = Math.Min (MaxEnergy, energy + regained);
				PlayerPrefs.SetInt ("Energy", energy);
				SavedTime = SavedTime.AddSeconds (regained * RefillSeconds);
			}
			return energy;
		}
	}
	public static float EnergyPercentage
	{
		get{ return (float)EnergyValue / MaxEnergy; }
	}
	public static float TimeTillNextEnergy
	{
		get{ return EnergyValue < MaxEnergy ? RefillSeconds - (float)(DateTime.UtcNow - SavedTime).TotalSeconds : 0; }
	}
	public static bool HasEnoughEnergyToPlay()
	{
		return EnergyValue > 0;
	}
	public static void UseEnergy()
	{
		int energy = EnergyValue;
		if (energy == MaxEnergy) {
			SavedTime = DateTime.UtcNow;
		}
		PlayerPrefs.SetInt ("Energy", energy - 1);
	}
	public static void FillEnergy()
	{
		PlayerPrefs.SetInt ("Energy", MaxEnergy);
	}
}
