/*
 * Tests steer the store through the GoogleIAB flags and lists and the server through
 * ServerCallHandler.acceptsPurchases. They then check credited cash, the price list, the log and
 * which products remain owned.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class InAppTests : LevelTest {

	[Fact]
	public void BillingStartQueriesPricesAndVerifiesOwnedPurchasesOnce ()
	{
		GoogleIAB.listedPrices["ctms0001"] = "$0.99";
		GoogleIAB.ownedProducts.Add ("ctms0002");
		Scenes.Start ();
		// A second InAppHandler shows that billing starts only once: its start is expected to log
		// "InApp Already initialized".
		new GameObject ("SecondHandler").AddComponent<InAppHandler> ();
		Type ("wait 0.1");
		Assert.Equal ("$0.99", Constants.InApp_PriceList["ctms0001"]);
		Assert.Contains ("verifyReceiptForAndroid. purchaseData: {\"productId\":\"ctms0002\"}", log.ToString ());
		Assert.Contains ("Ad Status = False", log.ToString ());
		Assert.Contains ("InApp Already initialized", log.ToString ());
		// The owned product is verified, but the server refuses by default, so no cash is
		// credited.
		Assert.Equal (0, PreferenceManager.getPlayerCash ());
	}

	[Fact]
	public void PurchaseRefusedByTheStoreIsCanceled ()
	{
		bool canceled = false;
		InAppHandler.InAppCanceled += () => canceled = true;
		Scenes.Start ();
		Type ("Purchase_Cash1");
		Assert.True (canceled);
		Assert.Equal (0, PreferenceManager.getPlayerCash ());
	}

	[Fact]
	public void VerifiedPurchaseCreditsCashOnceAndIsConsumed ()
	{
		GoogleIAB.takesPayment = true;
		ServerCallHandler.acceptsPurchases = true;
		Scenes.Start ();
		Type ("Purchase_Cash2");
		// Cash2 credits 3100, and consuming it empties the owned list.
		Assert.Equal (3100, PreferenceManager.getPlayerCash ());
		Assert.Equal ("3100", Text ("Cash"));
		Assert.Empty (GoogleIAB.ownedProducts);
	}

	[Fact]
	public void PurchaseRefusedByTheServerIsVerifiedAgainWhenAlreadyOwned ()
	{
		GoogleIAB.takesPayment = true;
		GoogleIAB.listedPrices["ctms0001"] = "$0.99";
		Scenes.Start ();
		Type ("Purchase_Cash1");
		Assert.Equal (0, PreferenceManager.getPlayerCash ());
		// A product the server refused stays owned, so buying it again verifies that copy and
		// credits 650 once the server accepts.
		Assert.Contains ("ctms0001", GoogleIAB.ownedProducts);
		ServerCallHandler.acceptsPurchases = true;
		Type ("Purchase_Cash1");
		Assert.Equal (650, PreferenceManager.getPlayerCash ());
		Assert.Empty (GoogleIAB.ownedProducts);
	}

	[Fact]
	public void RestorePurchasesCreditsOwnedProducts ()
	{
		GoogleIAB.listedPrices["ctms0003"] = "$4.99";
		Scenes.Start ();
		// Added after the start, so only RestorePurchases finds and credits it, not billing start.
		GoogleIAB.ownedProducts.Add ("ctms0003");
		ServerCallHandler.acceptsPurchases = true;
		Type ("RestorePurchases");
		Assert.Equal ("5500", Text ("Cash"));
		Assert.Empty (GoogleIAB.ownedProducts);
	}
}
