/*
 * Singleton that starts purchases on the Amazon or Google store, keeps the product ids for
 * re-queries, and shows the connecting, result, campaign and bonus popups that PurchaseListener
 * drives. Purchase records the shop item, works out the bonus (omake) to show later, and stores or
 * clears the addition id in the key-value table before calling the store. When the success popup
 * is touched, OnPurchaseSucceededPopupFinish chains campaign popups, then the bonus popup, then
 * Finish, which fires the one-shot onPurchaseFinish. ShowMessagePopup records the parent and
 * position that later popups reuse, so it must run before OmakePopupOpen.
 */
using UnityEngine;
using Prime31;

public class PurchaseManager : MonoBehaviour
{
	private static PurchaseManager instance = null;

	/// <summary>
	/// At most one connecting popup exists; ShowConnectingPopup ignores calls while one is open.
	/// </summary>
	private GameObject connectingPopup;

	public OneButtonPopup.OnTouchButton onPurchaseFinish;

	public string androidPublicKey;

	public string TEXT_PURCHASE_SUCCEEDED;
	public string TEXT_PURCHASE_FAILED;
	public string TEXT_GB_LIMIT_OVER;
	public string TEXT_GB_IS_ALREADY_MAX;

	public GameObject connectingPopupPrefab;
	public GameObject messagePopupPrefab;


	/// <summary>
	/// Kept from the last requestProductData(string[]) call so that the parameterless overload,
	/// used for retries, can query again; until it is set, that overload does nothing.
	/// </summary>
	private string[] productIds;


	public static PurchaseManager Instance
	{
		get { return instance; }
	}



	private GameObject popupParent;
	private Vector3 popupPos;

	public LdbShop.ShopItem PurchaseingItem = new LdbShop.ShopItem();


	void Awake()
	{
		instance = this;
		omake = new seq_event_prize_detail_popup.PrizeOne();
		// A type of -1 marks "no bonus" and is checked before any bonus popup opens.
		omake.type = -1;
	}

	// Use this for initialization
	void Start ()
	{		
		LdbPayment ldbPayment = LDBManager.Instance.GetTable<LdbPayment>();

		if(AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon())
		{
			AmazonIAPBinding.init();
		}
	}

	public void Init()
	{
		GoogleIAB.init(androidPublicKey);
	}

	public void Init(string amazon_message_receiver)
	{
		AmazonIAPBinding.setMessageReceiver(amazon_message_receiver);
	}

	public void Term()
	{
		GoogleIAB.unbindService();
	}

	public void requestProductData(string[] _productIds)
	{
		productIds = _productIds;
		requestProductData();
	}

	public void requestProductData()
	{
		if(productIds != null)
		{
			if(AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon())
			{
				AmazonIAPBinding.getProductData(productIds);
			}
			else
			{
				GoogleIAB.queryInventory(productIds);
			}
		}
	}

	/// <summary>
	/// Purchase the specified shop item.
	/// </summary>
	/// <param name="_item">Shop item.</param>
	public void Purchase(LdbShop.ShopItem _item)
	{
		// Reset on every purchase so a bonus from an earlier item is not shown again.
		omake = new seq_event_prize_detail_popup.PrizeOne();
		omake.type = -1;

		PurchaseingItem = _item;

		if(PurchaseingItem.shop_addition_id != -1 && PurchaseingItem.bonus_flag)
		{
			// A max_bonus_add_count of -1 means no cap. Example: bonus_add_count 2 qualifies with
			// a max of 3 but not with a max of 2.
			if(PurchaseingItem.max_bonus_add_count == -1 
			   || PurchaseingItem.bonus_add_count < PurchaseingItem.max_bonus_add_count)
			{
				omake.type = PurchaseingItem.bonus_type;
				omake.param = PurchaseingItem.bonus_param;
				omake.name = PurchaseingItem.bonus_name;
				omake.num = PurchaseingItem.bonus_num;
			}
		}

		if(PurchaseingItem.shop_addition_id != -1)
		{
			LdbKeyValue ldbKeyvalue = LDBManager.Instance.GetTable<LdbKeyValue>();
			// The id is stored before the store call. Items without one delete any stored id, so
			// an id from an earlier purchase does not remain.
			ldbKeyvalue.ReplaceKeyValue("payment_addition_id_key", PurchaseingItem.shop_addition_id.ToString());
		}
		else
		{
			LdbKeyValue ldbKeyvalue = LDBManager.Instance.GetTable<LdbKeyValue>();
			string additionID = ldbKeyvalue.SelectValue("payment_addition_id_key");
			if(additionID != ldbKeyvalue.NO_VALUE)
			{
				ldbKeyvalue.DeleteKeyValue("payment_addition_id_key");
			}
		}

		if(AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon())
		{
			AmazonIAPBinding.purchase(PurchaseingItem.product_id);
		}
		else
		{
			GoogleIAB.purchaseProduct(PurchaseingItem.product_id);
		}
	}

	public void ShowConnectingPopup(GameObject parent, Vector3 pos)
	{
		if(connectingPopup == null)
		{
			connectingPopup = NGUITools.AddChild(parent, connectingPopupPrefab);
			connectingPopup.GetComponent<SeqPopup>().SetLayer(parent.layer);
			connectingPopup.transform.localPosition = pos;
			connectingPopup.GetComponent<SeqPopup>().OpenPopupFromSeqBase();
		}
	}

	public void DismissConnectingPopup()
	{
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			// Cleared so that the next ShowConnectingPopup creates a new popup.
			connectingPopup = null;
		}
	}

	public void ShowPurchaseSucceededPopup(GameObject parent, Vector3 pos)
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		
		// For a reserved premium membership bought on the membership tab, the message also gives
		// the pass start month and day.
		if(ldbUser.PremiumMemberUnderReservation && ui_shop_GB.active_tab == ui_shop_GB.ShopType.MemberShip)
		{
			GameObject messagePopup = ShowMessagePopup(parent, pos, TEXT_PURCHASE_SUCCEEDED
			                                           + "\n" + "購入したパスは"
			                                           + ldbUser.PremiumMemberReservationPassStartDate.Month + "月"
			                                           + ldbUser.PremiumMemberReservationPassStartDate.Day + "日"
			                                           + "からスタートします。",
			                                           "UI_WARNING");
			messagePopup.GetComponent<OneButtonPopup>().onTouchButton = OnPurchaseSucceededPopupFinish;
		}
		else
		{
			GameObject messagePopup = ShowMessagePopup(parent, pos, TEXT_PURCHASE_SUCCEEDED, "UI_WARNING");
			messagePopup.GetComponent<OneButtonPopup>().onTouchButton = OnPurchaseSucceededPopupFinish;
		}
	}

	public void ShowPurchaseFailedPopup(GameObject parent, Vector3 pos)
	{
		GameObject messagePopup = ShowMessagePopup(parent, pos, TEXT_PURCHASE_FAILED, "UI_WARNING");
		messagePopup.GetComponent<OneButtonPopup>().onTouchButton = Finish;
	}
	
	private void OnPurchaseSucceededPopupFinish()
	{
		LdbPayment.CAMPAIGN_ITEM_INFO[] campaignItems = LDBManager.Instance.GetTable<LdbPayment>().campaign_item_infos;
		
		// Campaign popups appear only when the list is non-empty and the first entry's money is
		// not -1; otherwise the bonus popup or Finish follows.
		if(campaignItems == null || campaignItems.Length <= 0 || campaignItems[0].money == -1)
		{
			if(omake.type != -1)
			{
				OmakePopupOpen();
			}
			else
			{
				Finish();
			}
		}
		else
		{
			CampaignPopupOpen(campaignItems.Length, campaignItems);
		}
	}
	
	seq_event_prize_detail_popup.PrizeOne omake;
	
	private void OmakePopupOpen()
	{
		GameObject popup = NGUITools.AddChild(popupParent, Resources.Load("Prefabs/UI_Popup/ui_popup_gacha_omake") as GameObject);
		popup.GetComponent<SeqPopup>().SetLayer(popupParent.layer);
		popup.transform.localPosition = popupPos;
		popup.GetComponent<ui_popup_gacha_omake>().message.text = string.Format("{0}を\nプレゼント!!\n\n{1}は\nプレゼントBOXへ送られました。", omake.name, omake.name);
		popup.GetComponent<ui_popup_gacha_omake>().SetTitle("オマケをプレゼント!");
		popup.GetComponent<ui_popup_gacha_omake>().SetIcon(omake, 1);
		popup.GetComponent<OneButtonPopup>().onTouchButton = Finish;
		popup.GetComponent<ResizePopup>().SizeToFit();
		popup.GetComponent<SeqPopup>().OpenPopupFromSeqBase();
	}
	
	private void CampaignPopupOpen(int countDown, LdbPayment.CAMPAIGN_ITEM_INFO[] info)
	{
		GameObject popup = NGUITools.AddChild(popupParent, Resources.Load("Prefabs/UI_Popup/ui_popup_campaign_bonus") as GameObject);
		popup.GetComponent<SeqPopup>().SetLayer(popupParent.layer);
		// Uses a fixed position rather than popupPos.
		popup.transform.localPosition = new Vector3(0,0,-10f);
		// Each re-open passes a count one lower. Example: three campaign items open popups with 3,
		// 2 and 1.
		popup.GetComponent<ui_popup_campaign_bonus>().reInitFunction = () => CampaignPopupOpen(countDown - 1, info);
		
		
		if(omake.type != -1)
		{
			popup.GetComponent<ui_popup_campaign_bonus>().finishFunction = OmakePopupOpen;
		}
		else
		{
			popup.GetComponent<ui_popup_campaign_bonus>().finishFunction = Finish;
		}
		popup.GetComponent<ui_popup_campaign_bonus>().Init(countDown, info);
		popup.GetComponent<SeqPopup>().OpenPopupFromPopup(null);
	}
	
	private void Finish()
	{
		if(onPurchaseFinish != null)
		{
			onPurchaseFinish();
			// One-shot: cleared after it fires, so the caller must set it again for each purchase.
			onPurchaseFinish = null;
		}
	}

	private GameObject ShowMessagePopup(GameObject parent, Vector3 pos, string message, string layer = null)
	{
		// Saved for OmakePopupOpen and CampaignPopupOpen, which place their popups under this
		// parent.
		popupParent = parent;
		popupPos = pos;

		GameObject popup = NGUITools.AddChild(parent, messagePopupPrefab);
		
		// With no layer name, the popup takes the parent's layer.
		if(string.IsNullOrEmpty(layer))
		{
			popup.GetComponent<SeqPopup>().SetLayer(parent.layer);
		}
		else
		{
			popup.GetComponent<SeqPopup>().SetLayer(layer);
		}

		popup.transform.localPosition = pos;
		popup.GetComponent<ui_popup_message>().message.text = message;
		popup.GetComponent<ResizePopup>().SizeToFit();
		popup.GetComponent<SeqPopup>().OpenPopupFromSeqBase();

		return popup;
	}

	private void OnApplicationPause(bool pause)
	{
		// When the app resumes, any open connecting popup is closed.
		if(!pause)
		{
			DismissConnectingPopup();
		}
	}
}
