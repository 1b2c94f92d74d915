// Stand-in for the Prime31 plugins (Google in-app billing, Facebook, Twitter, MonoBehaviourGUI, Utils): billing answers
// unpaid (a purchase ends in purchaseFailedEvent) unless a test sets GoogleIAB.testPurchasesSucceed; sign-in and posting
// report not signed in. Replies come on a later frame, through the events the game listens to.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // the events of success that an unpaid, signed-out stand-in never raises

namespace Prime31
{
	public class P31Error { }

	public class MonoBehaviourGUI : MonoBehaviour { }

	public static class Utils
	{
		public static void logObject(object obj) { Debug.Log(obj); }
	}

	public class GooglePurchase
	{
		public string productId;
		public string originalJson;
		public string signature;
	}

	public class GoogleSkuInfo { }

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void QueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
		internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
		internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}

	public static class GoogleIAB
	{
		// only tests set this: true lets purchaseProduct succeed (bought, then unconsumed until consumeProduct)
		public static bool testPurchasesSucceed;
		const int RESULT_USER_CANCELED = 1;
		static readonly List<GooglePurchase> s_unconsumed = new List<GooglePurchase>();

		public static void init(string publicKey) { SdkCallbacks.Later(GoogleIABManager.BillingSupported); }

		public static void unbindService() { }

		public static void queryInventory(string[] skus)
		{
			var owned = new List<GooglePurchase>(s_unconsumed);
			// The skus argument is ignored here: the sku-info list is always empty, and the owned
			// list is only this session's unconsumed test purchases. Google Play instead returns
			// details of the requested skus and the account's real purchases.
			SdkCallbacks.Later(() => GoogleIABManager.QueryInventorySucceeded(owned, new List<GoogleSkuInfo>()));
		}

		public static void purchaseProduct(string sku)
		{
			if (!testPurchasesSucceed)
			{
				SdkCallbacks.Later(() => GoogleIABManager.PurchaseFailed("User canceled.", RESULT_USER_CANCELED));
				return;
			}
			// This purchase has an empty signature and an originalJson that holds only productId.
			// Google Play's purchase data is signed and also carries fields such as the order id,
			// purchase token and purchase time.
			var p = new GooglePurchase { productId = sku, originalJson = "{\"productId\":\"" + sku + "\"}", signature = "" };
			s_unconsumed.Add(p);
			SdkCallbacks.Later(() => GoogleIABManager.PurchaseSucceeded(p));
		}

		public static void consumeProduct(string sku)
		{
			var p = s_unconsumed.Find(x => x.productId == sku);
			if (p == null) { SdkCallbacks.Later(() => GoogleIABManager.ConsumeFailed("Item not owned.")); return; }
			s_unconsumed.Remove(p);
			SdkCallbacks.Later(() => GoogleIABManager.ConsumeSucceeded(p));
		}
	}

	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action preLoginSucceededEvent;

		internal static void LoginFailed() { loginFailedEvent?.Invoke(new P31Error()); }
	}

	public static class FacebookAndroid
	{
		public static void init(bool printDebug) { }
		public static void login() { SdkCallbacks.Later(FacebookManager.LoginFailed); }
		public static void loginWithPublishPermissions(string[] permissions) { SdkCallbacks.Later(FacebookManager.LoginFailed); }
		public static void logout() { }
		public static bool isSessionValid() { return false; }
		public static List<object> getSessionPermissions() { return new List<object>(); }
	}

	public class Facebook
	{
		static Facebook s_instance;
		public static Facebook instance { get { return s_instance ?? (s_instance = new Facebook()); } }

		public void postMessage(string message, Action<string, object> completionHandler)
		{
			SdkCallbacks.Later(() => completionHandler?.Invoke("not signed in", null));
		}

		public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
		{
			SdkCallbacks.Later(() => completionHandler?.Invoke("not signed in", null));
		}
	}

	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;

		internal static void LoginFailed() { loginFailedEvent?.Invoke("not signed in"); }
		internal static void RequestFailed() { requestDidFailEvent?.Invoke("not signed in"); }
	}

	public static class TwitterAndroid
	{
		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme) { }
		public static void showLoginDialog() { SdkCallbacks.Later(TwitterManager.LoginFailed); }
		public static void logout() { }
		public static bool isLoggedIn() { return false; }
		public static void postStatusUpdate(string status) { SdkCallbacks.Later(TwitterManager.RequestFailed); }
		public static void performRequest(string methodType, string path) { SdkCallbacks.Later(TwitterManager.RequestFailed); }
	}
}
