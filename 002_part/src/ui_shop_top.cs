/*
 * Drives the shop top screen: Awake shows the header and footer, sends the back button to the
 * my-page transition, swaps the GB shop sprite for premium members, then sets up the shop banners,
 * their badges and the offer button. Most Touch handlers first check that no sequence change is in
 * progress, then change sequence or open a popup. TP recovery and the three stock extensions share
 * one decision chain: a full-limit message, then an item popup, then a GB popup, and finally a
 * lack-of-GB popup.
 */
using UnityEngine;

public class ui_shop_top : SeqBase
{
	public GameObject itemShopBanner;

	public GameObject medalShopBanner;

	public UILabel playerStockLimitLabel;

	public UILabel friendStockLimitLabel;

	public UILabel loungeStockLimitLabel;

	public GameObject itemBadge;

	public GameObject medalBadge;

	public GameObject gbBuyBadge;

	public string TEXT_TP_IS_FULL;

	public string TEXT_PLAYER_STOCK_IS_FULL;

	public string TEXT_FRIEND_STOCK_IS_FULL;

	public string TEXT_LOUNGE_STOCK_IS_FULL;

	public GameObject buttonGetGB;

	public UISprite spriteGbShop;

	/// <summary>
	/// lis and lms are assigned in SetShopButton and read by SetBudge, so SetBudge must not run
	/// before they are set.
	/// </summary>
	private LdbItemShop lis;

	private LdbMedalShop lms;

	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		base.on_back_button = TouchBackButton;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		if (table.IsValidPremiumMemberShip)
		{
			spriteGbShop.spriteName = "shop_btn_kounyuujo";
		}
		// SetShopButton runs SetBudge before its closed-shop checks, so a closed shop's badge ends
		// up off even when its update flag would show it.
		SetShopButton();
		RefleshLimitLabel();
		SetNoirButton();
	}

	private void SetShopButton()
	{
		lis = LDBManager.Instance.GetTable<LdbItemShop>();
		lms = LDBManager.Instance.GetTable<LdbMedalShop>();
		SetBudge();
		// A closed shop's banner loses its collider so it cannot be tapped, its Base sprite is
		// dimmed to half brightness and its badge is hidden.
		if (!lis.IsShopTimeOk())
		{
			itemShopBanner.GetComponent<BoxCollider>().enabled = false;
			GameObject gameObject = itemShopBanner.transform.Find("Base").gameObject;
			if (gameObject != null)
			{
				gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			itemBadge.SetActive(false);
		}
		if (!lms.IsShopTimeOK())
		{
			medalShopBanner.GetComponent<BoxCollider>().enabled = false;
			GameObject gameObject2 = medalShopBanner.transform.Find("Base").gameObject;
			if (gameObject2 != null)
			{
				gameObject2.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			medalBadge.SetActive(false);
		}
	}

	/// <summary>
	/// Each badge needs its key in the key-value table; the item and medal badges also need at
	/// least one entry with tab_flag 1 that is inside its time window. The stored value then goes
	/// through bool.Parse, which accepts "True" or "False" in any case and throws on anything else.
	/// Example: flag "true" but every tab_flag 1 item out of its time window leaves the item badge
	/// hidden.
	/// </summary>
	private void SetBudge()
	{
		LdbKeyValue table = LDBManager.Instance.GetTable<LdbKeyValue>();
		string value = table.SelectValue("item_shop_master_update_flag");
		bool flag = false;
		int i;
		if (value != table.NO_VALUE)
		{
			if (lis.item_shop_list != null)
			{
				for (i = 0; i < lis.item_shop_list.Length; i++)
				{
					if (lis.item_shop_list[i].tab_flag == 1 && lis.IsTimeOk(lis.item_shop_list[i]))
					{
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				itemBadge.SetActive(bool.Parse(value));
			}
			else
			{
				itemBadge.SetActive(false);
			}
		}
		else
		{
			itemBadge.SetActive(false);
		}
		string value2 = table.SelectValue("medal_shop_master_update_flag");
		bool flag2 = false;
		int j;
		if (value2 != table.NO_VALUE)
		{
			if (lms.medal_shop_list != null)
			{
				for (j = 0; j < lms.medal_shop_list.Length; j++)
				{
					if (lms.medal_shop_list[j].tab_flag == 1 && lms.IsTimeOk(lms.medal_shop_list[j]))
					{
						flag2 = true;
						break;
					}
				}
			}
			if (flag2)
			{
				medalBadge.SetActive(bool.Parse(value2));
			}
			else
			{
				medalBadge.SetActive(false);
			}
		}
		else
		{
			medalBadge.SetActive(false);
		}
		// The GB badge has no list check and follows the stored flag alone.
		string value3 = table.SelectValue("gb_buy_master_update_flag");
		if (value3 != table.NO_VALUE)
		{
			gbBuyBadge.SetActive(bool.Parse(value3));
		}
		else
		{
			gbBuyBadge.SetActive(false);
		}
	}

	/// <summary>
	/// The button shows only when the offer flag is true; on the excluded device kind the flag is
	/// never queried, so the button stays hidden there. A missing buttonGetGB reference is skipped.
	/// </summary>
	private void SetNoirButton()
	{
		if (null != buttonGetGB)
		{
			bool flag = false;
			if (!AmazonIAPBinding.isAmazonDevice())
			{
				flag = NoahUnity.Noah.Instance.GetOfferFlag();
			}
			if (flag)
			{
				buttonGetGB.SetActive(true);
			}
			else
			{
				buttonGetGB.SetActive(false);
			}
		}
	}

	private void TouchBackButton()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			TouchBackMyPage();
		}
	}

	private void TouchBuyGB()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			ChangeSequence("ui_shop_GB");
		}
	}

	/// <summary>
	/// Checks run in order and the first match opens its popup: TP at or above Tp_max shows the
	/// full message, then recovery bottles, then golden balls; with none of these it opens the
	/// lack-of-GB popup for 1 GB, targeted at this object.
	/// </summary>
	private void TouchTPRecovery()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
			if (table.GetCurrentTp() >= table.Tp_max)
			{
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				gameObject.GetComponent<ui_popup_message>().message.text = TEXT_TP_IS_FULL;
				gameObject.GetComponent<ResizePopup>().SizeToFit();
				return;
			}
			if (table.Recovery_bottle > 0)
			{
				SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_item_in_shop", new Vector3(0f, 0f, -10f), this);
				return;
			}
			if (table.Golden_ball > 0)
			{
				SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_GB_in_shop", new Vector3(0f, 0f, -10f), this);
				return;
			}
			GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -10f), this);
			gameObject2.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			gameObject2.GetComponent<YesNoButtonPopup>().target = base.gameObject;
		}
	}

	/// <summary>
	/// Same chain as TP recovery, keyed on Player_max against Player_max_cap and the increase
	/// tickets; the two extension popups also receive "RefleshLimitLabel" as the method name to use
	/// on yes.
	/// </summary>
	private void TouchExtendPlayerStock()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
			if (table.Player_max >= table.Player_max_cap)
			{
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				gameObject.GetComponent<ui_popup_message>().message.text = TEXT_PLAYER_STOCK_IS_FULL;
				gameObject.GetComponent<ResizePopup>().SizeToFit();
				return;
			}
			if (table.Player_max_increase_ticket > 0)
			{
				GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_stock_extension_by_item", new Vector3(0f, 0f, -10f), this);
				gameObject2.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				// The callback is named by a string, so renaming RefleshLimitLabel breaks the link
				// without any compile error.
				gameObject2.GetComponent<YesNoButtonPopup>().yesFunctionName = "RefleshLimitLabel";
				return;
			}
			if (table.Golden_ball > 0)
			{
				GameObject gameObject3 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_stock_extension_by_GB", new Vector3(0f, 0f, -10f), this);
				gameObject3.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				gameObject3.GetComponent<YesNoButtonPopup>().yesFunctionName = "RefleshLimitLabel";
				return;
			}
			GameObject gameObject4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -10f), this);
			gameObject4.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			gameObject4.GetComponent<YesNoButtonPopup>().target = base.gameObject;
		}
	}

	/// <summary>
	/// Mirrors the player stock chain using the friend limit, cap and ticket fields.
	/// </summary>
	private void TouchExtendFriendStock()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
			if (table.Friend_max >= table.Friend_max_cap)
			{
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				gameObject.GetComponent<ui_popup_message>().message.text = TEXT_FRIEND_STOCK_IS_FULL;
				gameObject.GetComponent<ResizePopup>().SizeToFit();
				return;
			}
			if (table.Friend_max_increase_ticket > 0)
			{
				GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_item", new Vector3(0f, 0f, -10f), this);
				gameObject2.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				gameObject2.GetComponent<YesNoButtonPopup>().yesFunctionName = "RefleshLimitLabel";
				return;
			}
			if (table.Golden_ball > 0)
			{
				GameObject gameObject3 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_GB", new Vector3(0f, 0f, -10f), this);
				gameObject3.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				gameObject3.GetComponent<YesNoButtonPopup>().yesFunctionName = "RefleshLimitLabel";
				return;
			}
			GameObject gameObject4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -10f), this);
			gameObject4.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			gameObject4.GetComponent<YesNoButtonPopup>().target = base.gameObject;
		}
	}

	/// <summary>
	/// Mirrors the player stock chain using the lounge limit, cap and ticket fields.
	/// </summary>
	private void TouchExtendloungeStock()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
			if (table.Lounge_player_max >= table.Lounge_player_max_cap)
			{
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				gameObject.GetComponent<ui_popup_message>().message.text = TEXT_LOUNGE_STOCK_IS_FULL;
				gameObject.GetComponent<ResizePopup>().SizeToFit();
				return;
			}
			if (table.Lounge_player_max_increase_ticket > 0)
			{
				GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lounge_stock_extension_by_item", new Vector3(0f, 0f, -10f), this);
				gameObject2.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				gameObject2.GetComponent<YesNoButtonPopup>().yesFunctionName = "RefleshLimitLabel";
				return;
			}
			if (table.Golden_ball > 0)
			{
				GameObject gameObject3 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lounge_stock_extension_by_GB", new Vector3(0f, 0f, -10f), this);
				gameObject3.GetComponent<YesNoButtonPopup>().target = base.gameObject;
				gameObject3.GetComponent<YesNoButtonPopup>().yesFunctionName = "RefleshLimitLabel";
				return;
			}
			GameObject gameObject4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -10f), this);
			gameObject4.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			gameObject4.GetComponent<YesNoButtonPopup>().target = base.gameObject;
		}
	}

	/// <summary>
	/// Opens the page held in UrlInfo through Application.OpenURL and leaves the current sequence
	/// unchanged.
	/// </summary>
	private void TouchLawButton()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			Application.OpenURL(UrlInfo.ACT_ON_SPECIFIED_COMMERCIAL_TRANSACTIONS);
		}
	}

	private void TouchItemShop()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			ChangeSequence("ui_item_shop");
		}
	}

	private void TouchMedalShop()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			ChangeSequence("ui_medal_shop");
		}
	}

	/// <summary>
	/// Unlike the other handlers, this one changes to the GB shop without checking IsChanging.
	/// </summary>
	private void TouchYesButton()
	{
		ChangeSequence("ui_shop_GB");
	}

	private void RefleshLimitLabel()
	{
	}

	/// <summary>
	/// Sets the offer web view to landscape before opening it, and passes the login user ID as a
	/// string to identify the player.
	/// </summary>
	public void OnGetGoldenBallClick()
	{
		Debug.Log("OnGetGoldenBallClick");
		LdbLogin table = LDBManager.Instance.GetTable<LdbLogin>();
		NoahUnity.Noah.Instance.SetOfferWebViewOrientation(NoahUnity.Noah.Orientation.LANDSCAPE);
		NoahUnity.Noah.Instance.OfferGlobalOrientation(table.User_id.ToString(), null);
	}

	/// <summary>
	/// Needs no transition in progress, an enabled back button and a non-empty target; only then
	/// does it play the confirm sound and change sequence, so a blocked tap stays silent.
	/// </summary>
	private void ChangeSequenceFromBanner(string target)
	{
		if (!SequenceManager.Instance.IsChanging() && IsBackButtonEnabled() && target != string.Empty)
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			ChangeSequence(target);
		}
	}
}
