using UnityEngine;
using System;
using Prime31;
using System.Collections.Generic;


public class InAppHandler : MonoBehaviour {
	
	public const string InAppID_Level_Skip = "ctms.skiplvl";
	public const string InAppID_Cash1 = "ctms0001";
	public const string InAppID_Cash2 = "ctms0002";
	public const string InAppID_Cash3 = "ctms0003";
	public const string InAppID_Cash4 = "ctms0004";
	public const string InAppID_Cash5 = "ctms0005";
	public const string InAppID_Cash6 = "ctms0006";

	public const int Coins1 = 15;
	public const int Coins2 = 30;
	public const int Coins3 = 80;
	public const int Coins4 = 165;
	public const int Coins5 = 250;
	public const int Coins6 = 520;
	public const int Coins7 = 900;

	public const int Cash1 = 650;
	public const int Cash2 = 3100;
	public const int Cash3 = 5500;
	public const int Cash4 = 7500;
	public const int Cash5 = 12500;
	public const int Cash6 = 45000;
	public const int Cash7 = 45000;


	
	public static bool ShouldQueryInventory = false;
	public static bool areAdsDisabled = false;
	private static bool initialized = false;
	bool doneInit=false;
	bool shownOnce = false;

	public static event Action<bool> AdStatusRecieved = delegate{};
	public static event Action LevelSkipped = delegate{};
	public static event Action<int> CashPurchased = delegate{};
	public static event Action InAppCanceled=delegate{};
	public static event Action InAppCompleted=delegate{};
	public static event Action ContinuePurchased;
	public static event Action AirstrikePurchased;
	
	public void Start()
	{		
		DontDestroyOnLoad (this);
		initialize ();
	}
	
	public static void initialize()
	{
		if (!initialized) {		
			string googleLicense="YOUR_GOOGLE_PLAY_LICENSE_KEY";		
			#if UNITY_ANDROID
				GoogleIAB.init( googleLicense );			
				Debug.Log("InAppHandler :after init");
				initialized = true;
			#endif			
		} else {
			Debug.Log("InAppHandler :InApp Already initialized.");
		}		
	}
	
	void OnEnable()
	{
		AdStatusRecieved += AdStatus;
		#if UNITY_ANDROID

				GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
				GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
				GoogleIABManager.queryInventoryFailedEvent+= queryInventoryFailedEvent;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
				GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
				GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
				GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
				GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;


		#endif
	}
	void AdStatus(bool status)
	{
		MonoBehaviour.print("InAppHandler :Ad Status = "+status);
	}
	void OnDisable()
	{
		AdStatusRecieved -= AdStatus;
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	void OnDestroy()
	{
	}
	
	void itemDataRequestFailedEvent()
	{
		Debug.Log("InAppHandler :itemDataRequestFailedEvent");
	}
	
	
	void purchaseUpdatesRequestFailedEvent()
	{
		Debug.Log("InAppHandler :purchaseUpdatesRequestFailedEvent");
	}
	
	
	void onSdkAvailableEvent( bool isTestMode )
	{
		Debug.Log("InAppHandler :onSdkAvailableEvent. isTestMode: " + isTestMode);
	}
	
	
	void onGetUserIdResponseEvent( string userId )
	{
		Debug.Log("InAppHandler :onGetUserIdResponseEvent: " + userId);
	}
	
	
	//////////////////////////////////////////////
	#region GoogleIAB
	
	void billingSupportedEvent()
	{
		Debug.Log("InAppHandler :billingSupportedEvent");
		ShouldQueryInventory = true;
		GoogleIAB.queryInventory(new string[]{InAppID_Level_Skip,InAppID_Cash1,InAppID_Cash2,InAppID_Cash3,InAppID_Cash4,InAppID_Cash5,InAppID_Cash6});
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log("InAppHandler :billingNotSupportedEvent: " + error );
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("InAppHandler :purchaseSucceededEvent: " + purchase );
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log(string.Format("InAppHandler :queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
		for (int i = 0; i < skus.Count; i++) {
			Constants.InApp_PriceList[skus[i].productId]=skus[i].price;
			Debug.LogError(" InAppHandler :InAPPGw ..."+skus[i].productId+" _____ "+skus[i].price);
		}
		for (int i = 0; i < purchases.Count; i++) {
			GooglePurchase iap=purchases[i];
			verifyReceiptForAndroid(iap.originalJson,iap.signature);
		}
		if(!areAdsDisabled)
		{
			AdStatusRecieved(false);
		}
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log("InAppHandler :queryInventoryFailedEvent: " + error);
		
		if(!areAdsDisabled)
		{
			AdStatusRecieved(false);
		}
	}
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log("InAppHandler :purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
		verifyReceiptForAndroid(purchaseData,signature);
		// Kick off server validation here
	}
	public void verifyReceiptForAndroid(string purchaseData, string signature)
	{
		Debug.Log("InAppHandler :verifyReceiptForAndroid. purchaseData: " + purchaseData + ", signature: " + signature);
		ServerCallHandler.VerifyInappPurchase(this,purchaseData,signature,(ServerConstants.ResponceStatusCodes code,string msg,string sku)=>{
			switch(code)
			{
			case ServerConstants.ResponceStatusCodes.Success:
				ServerCallHandler.PrintMessageInLog("Verification Success: " + msg);
				Debug.Log("InAppHandler :Purchase successful with Product_id: " + sku);
				updateDataOnInAppSuccess(sku);
				break;
			default:
				ServerCallHandler.PrintMessageInLog("Verification Failed: " + msg);
				break;
			}
		} );
		
	}
	void updateDataOnInAppSuccess(string purchase){
		Debug.Log("InAppHandler :purchaseSucceededEvent: " + purchase );
		InAppCompleted();
		InAppCompleted=delegate{};
		if (purchase.Equals(InAppID_Level_Skip))
		{
			LevelSkipped();		
			GoogleIAB.consumeProduct(InAppID_Level_Skip);		
		}
		else if (purchase.Equals(InAppID_Cash1))
		{			
			GoogleIAB.consumeProduct(InAppID_Cash1);
			PreferenceManager.incrementPlayerCash(Cash1);
			CashPurchased(Cash1);
		}else if (purchase.Equals(InAppID_Cash2))
		{
			
			GoogleIAB.consumeProduct(InAppID_Cash2);
			PreferenceManager.incrementPlayerCash(Cash2);
			CashPurchased(Cash2);
		}
		else if (purchase.Equals(InAppID_Cash3))
		{
			
			GoogleIAB.consumeProduct(InAppID_Cash3);
			PreferenceManager.incrementPlayerCash(Cash3);
			CashPurchased(Cash3);
		}
		else if (purchase.Equals(InAppID_Cash4))
		{
			
			GoogleIAB.consumeProduct(InAppID_Cash4);
			PreferenceManager.incrementPlayerCash(Cash4);
			CashPurchased(Cash4);
		}
		else if (purchase.Equals(InAppID_Cash5))
		{
			
			GoogleIAB.consumeProduct(InAppID_Cash5);
			PreferenceManager.incrementPlayerCash(Cash5);
			CashPurchased(Cash5);
		}
		else if (purchase.Equals(InAppID_Cash6))
		{
			
			GoogleIAB.consumeProduct(InAppID_Cash6);
			PreferenceManager.incrementPlayerCash(Cash6);
			CashPurchased(Cash6);
		}		
	}
	void purchaseFailedEvent( string error )
	{
		Debug.Log("InAppHandler :purchaseFailedEvent: " + error );
		if (error.Contains ("Item Already Owned")) {
				Debug.Log("Item Already Owned, now querying");
				GoogleIAB.queryInventory(new string[]{InAppID_Level_Skip,InAppID_Cash1,InAppID_Cash2,InAppID_Cash3,InAppID_Cash4,InAppID_Cash5,InAppID_Cash6});
				
		} else{
			InAppCanceled();
			InAppCanceled=delegate{};
		}
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("InAppHandler :consumePurchaseSucceededEvent: " + purchase );
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log("InAppHandler :consumePurchaseFailedEvent: " + error );
	}
	
	#endregion
	//////////////////////////////////////////////
	#region Interface
	
	public static void Purchase_LevelSkip() {
		Debug.Log("InAppHandler :Purchasing skip");
			GoogleIAB.purchaseProduct (InAppID_Level_Skip);
	}
	public static void Purchase_Cash1() {
			GoogleIAB.purchaseProduct (InAppID_Cash1);
	}
	public static void Purchase_Cash2() {
			GoogleIAB.purchaseProduct (InAppID_Cash2);	
	}
	public static void Purchase_Cash3() {
			GoogleIAB.purchaseProduct (InAppID_Cash3);
	}
	public static void Purchase_Cash4() {
			GoogleIAB.purchaseProduct (InAppID_Cash4);
	}
	public static void Purchase_Cash5() {
			GoogleIAB.purchaseProduct (InAppID_Cash5);
	}
	public static void Purchase_Cash6() {
			GoogleIAB.purchaseProduct (InAppID_Cash6);
	}
	public static void Purchase_Cash7() {
			GoogleIAB.purchaseProduct (InAppID_Cash6);
	}
	

	
	public static void RestorePurchases()
	{
			GoogleIAB.queryInventory(new string[]{InAppID_Level_Skip,InAppID_Cash1,InAppID_Cash2,InAppID_Cash3,InAppID_Cash4,InAppID_Cash5,InAppID_Cash6});
	}
	#region IOS
	void purchaseFailureEvent_iOS(string productID)
	{
		Debug.Log( "IOS: ******Store purchase fail");
	}
		#endregion
	#endregion
}
