// Stand-in for the Prime31 Google Play billing plug-in, which is not here: billing is not rebuilt. The store
// answers as Google Play would, and nobody pays: only a test's own call makes it take payment.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public class GooglePurchase {
		public string productId, originalJson, signature;

		public override string ToString ()
		{
			return originalJson;
		}
	}

	public class GoogleSkuInfo {
		public string productId, price;

		public override string ToString ()
		{
			return productId + " " + price;
		}
	}

	public static class GoogleIABManager {
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent, queryInventoryFailedEvent, purchaseFailedEvent, consumePurchaseFailedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent, consumePurchaseSucceededEvent;
	}

	public static class GoogleIAB {
		/// <summary>
		/// The store's side, set by tests alone: whether it takes payment, the products it lists with their prices, and those owned.
		/// </summary>
		public static bool takesPayment;
		public static Dictionary<string, string> listedPrices = new Dictionary<string, string> ();
		public static List<string> ownedProducts = new List<string> ();

		public static void init (string publicKey)
		{
			GoogleIABManager.billingSupportedEvent ();
		}

		public static void queryInventory (string[] skus)
		{
			GoogleIABManager.queryInventorySucceededEvent (ownedProducts.Select (purchase).ToList (),
				skus.Where (listedPrices.ContainsKey).Select (s => new GoogleSkuInfo { productId = s, price = listedPrices[s] }).ToList ());
		}

		public static void purchaseProduct (string sku)
		{
			if (ownedProducts.Contains (sku)) {
				GoogleIABManager.purchaseFailedEvent ("Unable to buy item (response: 7:Item Already Owned)");
			} else if (!takesPayment) {
				GoogleIABManager.purchaseFailedEvent ("User canceled. (response: 1:User Canceled)");
			} else {
				ownedProducts.Add (sku);
				GooglePurchase bought = purchase (sku);
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent (bought.originalJson, bought.signature);
			}
		}

		public static void consumeProduct (string sku)
		{
			if (ownedProducts.Remove (sku)) {
				GoogleIABManager.consumePurchaseSucceededEvent (purchase (sku));
			} else {
				GoogleIABManager.consumePurchaseFailedEvent ("Item not owned: " + sku);
			}
		}

		static GooglePurchase purchase (string sku)
		{
			return new GooglePurchase { productId = sku, originalJson = "{\"productId\":\"" + sku + "\"}", signature = "signed:" + sku };
		}
	}

	public static class Utils {
		public static void logObject (object obj)
		{
			UnityEngine.Debug.Log (string.Join (", ", ((System.Collections.IEnumerable)obj).Cast<object> ()));
		}
	}
}
