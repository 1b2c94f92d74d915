/*
 * Completes in-app purchases on either the Amazon store or Google billing, chosen on each call by
 * whether the device is an Amazon device or the app was installed from Amazon. Google results
 * arrive as events subscribed in OnEnable. Amazon results arrive as JSON strings in the
 * on...Response methods, with this GameObject's name registered as the message receiver. Both fill
 * a queue of pending purchases, and startPayment or startPayment_Amazon hands the head of the
 * queue to LdbPayment. Its onPaymentFinish calls OnPaymentFinish, which consumes or fulfils the
 * head, removes it and starts the next, one item at a time. isReadyToPurchase becomes true only
 * when a queue drains or nothing is pending, and failures re-request data.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using LitJson;

public class PurchaseListener : MonoBehaviour
{
	/// <summary>
	/// On Google these two are set by the billing support events; on Amazon, Awake sets both at
	/// once.
	/// </summary>
	private bool isInitFinished = false;
	private bool isInitSucceeded = false;
	private bool isReadyToPurchase = false;

	/// <summary>
	/// Google purchases waiting for payment handling and consume; index 0 is the one in progress.
	/// </summary>
	private List<GooglePurchase> purchaseProductList;
	/// <summary>
	/// Set on a failed purchase, so the next inventory query that finds nothing to process shows
	/// the failure popup.
	/// </summary>
	private bool isPurchaseFailed = false;


	/// <summary>
	/// Amazon counterpart of purchaseProductList, also processed head first.
	/// </summary>
	private List<AmazonIAPBinding.Product> amazonPurchaseProductList;


	private bool showPopup = true;



	public bool IsInitFinished
	{
		get { return isInitFinished; }
	}

	public bool IsInitSucceeded
	{
		get { return isInitSucceeded; }
	}

	public bool IsReadyToPurchase
	{
		get { return isReadyToPurchase; }
	}

	public bool ShowPopup
	{
		get { return showPopup; }
		set { showPopup = value; }
	}



	void Awake()
	{
		// The Amazon path registers the receiver and marks init succeeded immediately, with no
		// wait for a billing event.
		if(AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon())
		{
			PurchaseManager.Instance.Init(gameObject.name);
			isInitFinished = true;
			isInitSucceeded = true;
		}
		else
		{
			PurchaseManager.Instance.Init();
		}
	}

	void OnDestroy()
	{
		PurchaseManager.Instance.Term();
	}

	void OnPaymentFinish()
	{
		if(AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon())
		{
			// The head is taken to be the purchase LdbPayment just finished; its receipt is
			// reported before it is removed.
			AmazonIAPBinding.notifyFulfillment(amazonPurchaseProductList[0].receipt);
			amazonPurchaseProductList.RemoveAt(0);
			if(amazonPurchaseProductList.Count > 0)
			{
				startPayment_Amazon();
			}
			else
			{
				if(showPopup)
				{
					PurchaseManager.Instance.DismissConnectingPopup();
					PurchaseManager.Instance.ShowPurchaseSucceededPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 50f));
				}

				isReadyToPurchase = true;
			}
		}
		else
		{
			// On Google the head is removed only in consumePurchaseSucceededEvent. A failed
			// consume re-queries the inventory, which rebuilds the queue from whatever purchases
			// it returns.
			GoogleIAB.consumeProduct(purchaseProductList[0].productId);
		}
	}



	void OnEnable()
	{
		// Paired with OnDisable, so a disabled listener receives no billing events.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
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


	private void billingSupportedEvent()
	{
		isInitFinished = true;
		isInitSucceeded = true;
	}

	private void billingNotSupportedEvent(string error)
	{
		isInitFinished = true;
		isInitSucceeded = false;
	}


	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Purchases returned by the inventory become a new queue that replaces any earlier one.
		if(purchases.Count > 0)
		{
			if(showPopup)
			{
				PurchaseManager.Instance.ShowConnectingPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 10f));
			}
			purchaseProductList = new List<GooglePurchase>(purchases);
			startPayment();
		}
		else
		{
			// Clearing keeps the list object, so hadPurchaseProduct, which only checks for null,
			// stays true.
			if(purchaseProductList != null)
			{
				purchaseProductList.Clear();
			}

			if(showPopup)
			{
				PurchaseManager.Instance.DismissConnectingPopup();
				// The failure flag is reset only inside this showPopup branch; with popups off it
				// stays set.
				if(isPurchaseFailed)
				{
					isPurchaseFailed = false;
					PurchaseManager.Instance.ShowPurchaseFailedPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 50f));
				}
			}

			isReadyToPurchase = true;
		}
	}

	private void queryInventoryFailedEvent(string error)
	{
		// Re-queries immediately, with no count or delay, until a query succeeds.
		isReadyToPurchase = false;
		PurchaseManager.Instance.requestProductData();
	}


	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	}

	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		if(showPopup)
		{
			PurchaseManager.Instance.ShowConnectingPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 10f));
		}

		// A completed purchase starts a one-item queue and discards any earlier list.
		purchaseProductList = new List<GooglePurchase>();
		purchaseProductList.Add(purchase);
		startPayment();
	}

	private void purchaseFailedEvent(string error, int response)
	{
		// The failure popup is not shown here. The inventory re-query reaches
		// queryInventorySucceededEvent, which shows it if nothing is returned and otherwise
		// processes what is returned.
		isPurchaseFailed = true;
		if(showPopup)
		{
			PurchaseManager.Instance.ShowConnectingPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 10f));
		}

		PurchaseManager.Instance.requestProductData();
	}


	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		// The consumed purchase is taken to be the head; the argument is not compared.
		purchaseProductList.RemoveAt(0);
		if(purchaseProductList.Count > 0)
		{
			startPayment();
		}
		else
		{
			if(showPopup)
			{
				PurchaseManager.Instance.DismissConnectingPopup();
				PurchaseManager.Instance.ShowPurchaseSucceededPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 50f));
			}

			isReadyToPurchase = true;
		}
	}

	private void consumePurchaseFailedEvent(string error)
	{
		PurchaseManager.Instance.requestProductData();
	}

	private void startPayment()
	{
		if(purchaseProductList != null && purchaseProductList.Count > 0)
		{
			// onPaymentFinish is reassigned on every start, so LdbPayment calls back only into
			// this listener.
			LdbPayment ldbPayment = LDBManager.Instance.GetTable<LdbPayment>();
			ldbPayment.onPaymentFinish = OnPaymentFinish;
			// Example: with three queued purchases, each finish consumes index 0, the consume
			// event removes it, and this runs again until Count is 0.
			ldbPayment.Start_android(purchaseProductList[0].productId, purchaseProductList[0].originalJson, purchaseProductList[0].signature);
		}
	}


	public bool hadPurchaseProduct()
	{
		// True once either queue has ever been created, even if it is now empty.
		return (purchaseProductList != null || amazonPurchaseProductList != null) ? true : false;
	}



	private void onProductDataResponse(string message)
	{
		// Any status other than 0, and any empty message, retries the product data request at
		// once.
		bool isRetry = true;
		if(!string.IsNullOrEmpty(message))
		{
			JsonData data = JsonMapper.ToObject<JsonData>(message);
			int status = (int)data["status"];

			if(status == 0)
			{
				isRetry = false;
				isReadyToPurchase = true;
			}
		}

		if(isRetry)
		{
			isReadyToPurchase = false;
			PurchaseManager.Instance.requestProductData();
		}
	}

	private void onPurchaseResponse(string message)
	{
		bool isFailed = true;
		if(!string.IsNullOrEmpty(message))
		{
			JsonData data = JsonMapper.ToObject<JsonData>(message);
			int status = (int)data["status"];

			if(status == 0)
			{
				isFailed = false;

				// On status 0 a one-item queue is built from the response fields, and payment
				// starts before the connecting popup is shown.
				AmazonIAPBinding.Product product = new AmazonIAPBinding.Product();
				product.product_id = data["product_id"].ToString();
				product.user_id = data["user_id"].ToString();
				product.receipt = data["receipt"].ToString();

				amazonPurchaseProductList = new List<AmazonIAPBinding.Product>();
				amazonPurchaseProductList.Add(product);
				startPayment_Amazon();


				if(showPopup)
				{
					PurchaseManager.Instance.ShowConnectingPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 10f));
				}
			}
		}

		// Reached on an empty message or a non-zero status; the queue is emptied and the failure
		// popup is shown.
		if(isFailed)
		{
			if(amazonPurchaseProductList != null)
			{
				amazonPurchaseProductList.Clear();
			}

			if(showPopup)
			{
				PurchaseManager.Instance.DismissConnectingPopup();
				PurchaseManager.Instance.ShowPurchaseFailedPopup(gameObject, new Vector3(0f, 0f, transform.localPosition.z - 50f));
			}
		}
	}

	private void onPurchaseUpdatesResponse(string message)
	{
		bool isRetry = true;
		if(!string.IsNullOrEmpty(message))
		{
			JsonData data = JsonMapper.ToObject<JsonData>(message);
			int status = (int)data["status"];

			if(status == 0)
			{
				isRetry = false;

				// receipt_num drives the loop, so the receipts array must have at least that many
				// entries. Example: receipt_num 2 queues receipts[0] and receipts[1] and starts
				// with the first.
				int count = (int)data["receipt_num"];
				if(count > 0)
				{
					amazonPurchaseProductList = new List<AmazonIAPBinding.Product>();
					for(int i = 0; i < count; i++)
					{
						AmazonIAPBinding.Product product = new AmazonIAPBinding.Product();
						product.product_id = data["receipts"][i]["product_id"].ToString();
						product.user_id = data["receipts"][i]["user_id"].ToString();
						product.receipt = data["receipts"][i]["receipt"].ToString();
						amazonPurchaseProductList.Add(product);
					}

					startPayment_Amazon();
				}
				else
				{
					// No pending receipts means purchases can start right away.
					isReadyToPurchase = true;
				}
			}
		}

		if(isRetry)
		{
			isReadyToPurchase = false;
			// A non-zero status or an empty message asks for purchase updates again, with no
			// limit.
			AmazonIAPBinding.getPurchaseUpdates(false);
		}
	}

	private void onUserDataResponse(string message)
	{
		// The user data is not kept; only the status is checked, to decide on a retry.
		bool isRetry = true;
		if(!string.IsNullOrEmpty(message))
		{
			JsonData data = JsonMapper.ToObject<JsonData>(message);
			int status = (int)data["status"];

			if(status == 0)
			{
				isRetry = false;
			}
		}

		if(isRetry)
		{
			AmazonIAPBinding.getUserData();
		}
	}


	private void startPayment_Amazon()
	{
		if(amazonPurchaseProductList != null && amazonPurchaseProductList.Count > 0)
		{
			// The head stays in the queue until OnPaymentFinish removes it.
			AmazonIAPBinding.Product product = amazonPurchaseProductList[0];

			LdbPayment ldbPayment = LDBManager.Instance.GetTable<LdbPayment>();
			ldbPayment.onPaymentFinish = OnPaymentFinish;
			ldbPayment.Start_amazon(product.product_id, product.user_id, product.receipt);
		}
	}



}
