using System.Collections.Generic;

public static class Constants {

	public static int PlayCount;
	public static int selectedEpisode = 1;
	public static int selectedLevel = 1;
	public static bool isComingForLevels;
	/// <summary>
	/// Set by UITutorial; Hud.OnEnergyRefillPressed reads and clears it.
	/// </summary>
	public static bool IsFreeRefill;
	/// <summary>
	/// The store's price of each product, by product id.
	/// </summary>
	public static Dictionary<string, string> InApp_PriceList = new Dictionary<string, string> ();

	/// <summary>
	/// Offers to buy cash when a refill can't be paid: showCashScreen opens the cash screen.
	/// </summary>
	public static void ShowInappForEnergyRefill(System.Action showCashScreen)
	{
		showCashScreen ();
	}
}
