// Stand-ins for the game's services, which are not here: the server that verifies purchases
// (ServerCallHandler, ServerConstants), the ad service (AdManager) and the analytics (GAManager).
using System;
using System.Text.Json;
using UnityEngine;

public static class ServerConstants {
	public enum ResponceStatusCodes { Success, VerificationFailed }
}

public static class ServerCallHandler {
	/// <summary>
	/// Set by tests alone: the server refuses every purchase unless it is true.
	/// </summary>
	public static bool acceptsPurchases;

	public static void VerifyInappPurchase (MonoBehaviour caller, string purchaseData, string signature, Action<ServerConstants.ResponceStatusCodes, string, string> onResult)
	{
		string sku = JsonDocument.Parse (purchaseData).RootElement.GetProperty ("productId").GetString ();
		if (acceptsPurchases) {
			onResult (ServerConstants.ResponceStatusCodes.Success, "purchase verified", sku);
		} else {
			onResult (ServerConstants.ResponceStatusCodes.VerificationFailed, "purchase refused", sku);
		}
	}

	public static void PrintMessageInLog (string message)
	{
		Debug.Log ("Server: " + message);
	}
}

public static class AdManager {
	static bool interstitialLoaded;

	public static void RequestAdMobInterstitial ()
	{
		interstitialLoaded = true;
		Debug.Log ("Ads: interstitial loaded");
	}

	public static void ShowAdmonInterstitial ()
	{
		Debug.Log (interstitialLoaded ? "Ads: interstitial shown" : "Ads: no interstitial loaded");
		interstitialLoaded = false;
	}
}

public static class GAManager {
	public static void LogDesignEvent (string eventName)
	{
		Debug.Log ("Analytics: " + eventName);
	}
}
