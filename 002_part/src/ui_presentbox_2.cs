/*
 * A paged present-box screen. It loads twenty presents per page from the LdbPresent table, lets
 * the player pick up to ten banners, and claims or sells presents through coroutines that wait on
 * network flags. Each button handler records the claim kind in select_present_type and clears
 * stockOverList. It then either opens a yes/no popup whose callbacks are named by string, or goes
 * straight to get_10_item or sell_selected_item. Those coroutines check holding limits locally and
 * pass the accepted presents in getPresentList to _updatePresentInfo or
 * _sellPlayerAndTacticalSkill, which call the server and then Refresh. connectingPopup is shared
 * with _refresh so the claim coroutines can wait for the reload before showing results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ui_presentbox_2 : SeqBase
{
	/// <summary>
	/// Kind of claim or sale in progress. Button handlers set it first, and get_10_item,
	/// _updatePresentInfo, sell_selected_item and ShowStockOverPopup branch on it later, so it must
	/// be set before their coroutines start. None is only the starting value.
	/// </summary>
	private enum GetPresentType
	{
		Single,
		All,
		NotPlayerAll,
		Selected,
		SelectedSell,
		StaffAll,
		PlayerAll,
		None
	}

	/// <summary>
	/// Serializable pair of a present type and a display name, so Unity can store it in serialized
	/// fields.
	/// </summary>
	[Serializable]
	public class PossetionItemData
	{
		public LdbPresent.PresentType type;

		public string name;
	}

	/// <summary>
	/// Page size. The page arithmetic in TouchPrevButton, TouchNextButton and _refresh writes the
	/// literal 20 directly, matching this value.
	/// </summary>
	public const int ITEM_MAX_ON_PAGE = 20;

	/// <summary>
	/// Selection and claim cap. OnClickBanner, get_10_item and sell_selected_item write the literal
	/// 10 directly, matching this value.
	/// </summary>
	public const int ITEM_SELECT_MAX = 10;

	public ui_PB_page_manager pageManager;

	public GameObject pageRoot;

	public GameObject pageInfo;

	public UILabel noItemLabel;

	public SwitchableButton getAllButton;

	public SwitchableButton getNotPlayerButton;

	/// <summary>
	/// Serialized but private; ShowScrllPanel and HideScrollPanel enable and disable it together
	/// with the two public claim buttons.
	/// </summary>
	[SerializeField]
	private SwitchableButton getStaffAllButton;

	[SerializeField]
	private SwitchableButton getPlayerAllButton;

	/// <summary>
	/// Object carrying a ui_now_filter_setting that shows the active box filter. It may be left
	/// unassigned; UpdateUIFilterSetting then does nothing.
	/// </summary>
	public GameObject NowFilterSetting;

	/// <summary>
	/// The TEXT_ strings are popup texts set on the serialized component. Each one is also the key
	/// that stockOverList deduplicates on, so two fields holding equal text collapse into one
	/// queued message.
	/// </summary>
	public string TEXT_TITLE_ALERT;

	public string TEXT_PLAYER_STOCK_IS_FULL;

	/// <summary>
	/// The only message with an in-code default. ShowStockOverPopup shows it for every StaffAll
	/// failure, whatever stockOverList holds.
	/// </summary>
	private string TEXT_STAFF_STOCK_IS_FULL = "スタッフルーム保有枠がいっぱいなので\n受け取れません。";

	public string TEXT_GB_IS_FULL;

	public string TEXT_TICKET_IS_FULL;

	public string TEXT_COIN_IS_FULL;

	public string TEXT_COIN_IS_FULL_AT_SELL;

	public string TEXT_FP_IS_FULL;

	public string TEXT_RECOVERY_BOTTLE_IS_FULL;

	public string TEXT_BP_RECOVERY_BOTTLE_IS_FULL;

	public string TEXT_CP_RECOVERY_BOTTLE_IS_FULL;

	public string TEXT_MEDAL_IS_FULL;

	public string TEXT_MEDAL_IS_FULL_AT_SELL;

	public string TEXT_RARE_MEDAL_IS_FULL;

	public string TEXT_TACTICAL_SKILL_SLOT_UNLOCK_TITLE;

	public string TEXT_TACTICAL_SKILL_SLOT_UNLOCK_MESSAGE;

	public string TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_TITLE;

	public string TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_MESSAGE;

	public string TEXT_NOT_RECEIVE_PRESENT_MESSAGE;

	public string TEXT_COIN_AND_MEDAL_IS_FULL_AT_SELL;

	public string TEXT_TREASURE_GOLD_IS_FULL;

	public string TEXT_TREASURE_SILVER_IS_FULL;

	public string TEXT_TREASURE_KEY_IS_FULL;

	public string TEXT_BADGE_BRONZE_IS_FULL;

	public string TEXT_BADGE_SILVER_IS_FULL;

	public string TEXT_BADGE_GOLD_IS_FULL;

	/// <summary>
	/// Presents accepted for the next server call, in claim order. GetPresent, get_10_item and
	/// sell_selected_item fill it. OnNoResist and the network coroutines clear it, so anything left
	/// here would be sent again by the next claim.
	/// </summary>
	private List<LdbPresent.Present> getPresentList = new List<LdbPresent.Present>();

	/// <summary>
	/// Distinct limit messages queued during one action. Every handler clears it first, and
	/// ShowStockOverPopup consumes it from the front, one popup per entry.
	/// </summary>
	private List<string> stockOverList = new List<string>();

	/// <summary>
	/// The three sell lists are rebuilt on every sell tap and only decide which confirmation popup
	/// opens; sell_selected_item reads the banners again instead of these lists.
	/// </summary>
	private List<LdbPresent.Present> sellPlayerList = new List<LdbPresent.Present>();

	private List<LdbPresent.Present> sellSkillList = new List<LdbPresent.Present>();

	private List<LdbPresent.Present> sellOtherList = new List<LdbPresent.Present>();

	private GetPresentType select_present_type = GetPresentType.None;

	/// <summary>
	/// One-based page number. TouchNextButton can move it one past the last page; _refresh then
	/// clamps it back.
	/// </summary>
	private int current_page = 1;

	/// <summary>
	/// Banners in the order they were picked; index plus one is the number shown on each banner.
	/// Refresh clears it because the page is rebuilt.
	/// </summary>
	private List<PresentBannerSelectController> selected_banners = new List<PresentBannerSelectController>();

	/// <summary>
	/// Shared loading popup. Non-null means a reload is in progress; _refresh closes it and sets it
	/// to null, and the claim and sell coroutines poll for that null to learn the reload has
	/// finished.
	/// </summary>
	private GameObject connectingPopup;

	/// <summary>
	/// Set true before each list or sell request and cleared by the request's completion callback;
	/// coroutines wait on it with yield return null.
	/// </summary>
	private bool isNetworkingPresentList;

	/// <summary>
	/// Set while a coroutine waits for a popup to be dismissed; cleared by OnPopupFinish, the item
	/// popup's onClose delegate or Tutorial_3.
	/// </summary>
	private bool isShowingPopup;

	/// <summary>
	/// Confirmation or warning popup. Handlers open a new one only while this is null, so a second
	/// tap cannot stack confirmations.
	/// </summary>
	private GameObject popup;

	public ui_presentbox_2()
	{
	}

	/// <summary>
	/// Hides the shared header and footer, routes the back button to TouchBackButton and loads page
	/// 1.
	/// </summary>
	private void Awake()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		this.on_back_button = new SeqBase.OnBackButton(this.TouchBackButton);
		this.current_page = 1;
		this.Refresh();
	}

	/// <summary>
	/// Chooses the back target. It returns to the previous sequence when that was ui_etc_top. It
	/// goes to ui_etc_top when the from_etc_top flag is set, and to the my-page screen otherwise.
	/// Taps during a sequence change are ignored.
	/// </summary>
	private void TouchBackButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (SequenceManager.Instance.PrebPrefabName == "ui_etc_top")
		{
			this.TouchBack();
		}
		else if (ui_owned_item.from_etc_top)
		{
			SequenceManager.Instance.ResetBackSequence();
			this.ChangeSequence("ui_etc_top", false, true);
		}
		else
		{
			this.TouchBackMyPage();
		}
		// Cleared on every route, so the flag set by TouchOwnedItemButton affects only one return.
		ui_owned_item.from_etc_top = false;
	}

	/// <summary>
	/// Remembers in ui_owned_item.from_etc_top that this screen was entered from ui_etc_top before
	/// leaving, so TouchBackButton can later send the player there.
	/// </summary>
	private void TouchOwnedItemButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if (SequenceManager.Instance.PrebPrefabName == "ui_etc_top")
		{
			ui_owned_item.from_etc_top = true;
		}
		this.ChangeSequence("ui_owned_item", false, false);
	}

	/// <summary>
	/// Moves back one page, never below 1, and clears queued limit messages from the old page.
	/// </summary>
	private void TouchPrevButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.stockOverList.Clear();
		if (1 < this.current_page)
		{
			this.current_page--;
			LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
			// Clamps a page that is now past the end. With 25 filtered presents, (25 - 1) / 20 =
			// 1, so the last page is 2; a current_page of 4 decremented to 3 becomes 2.
			if (this.current_page - 1 > (table.FilteredPresent_num - 1) / 20)
			{
				this.current_page = (table.FilteredPresent_num - 1) / 20 + 1;
			}
			this.Refresh();
		}
	}

	/// <summary>
	/// Advances while current_page - 1 &lt;= (count - 1) / 20. With 40 presents the bound is 1, so
	/// page 2 can still step to 3; _refresh then clamps 3 back to 2.
	/// </summary>
	private void TouchNextButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.stockOverList.Clear();
		LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
		if (this.current_page - 1 <= (table.FilteredPresent_num - 1) / 20)
		{
			this.current_page++;
			this.Refresh();
		}
	}

	private void OnClickIcon(LdbPresent.Present present, LdbUser.BonusData bonusData, PresentBanner banner)
	{
	}

	/// <summary>
	/// Toggles a banner's selection. A new banner takes the next number, an already selected banner
	/// is cancelled, and the page footer always gets the new count.
	/// </summary>
	private void OnClickBanner(PresentBannerSelectController banner_ctrl)
	{
		// Compares by reference, so the same controller is never added twice.
		if (null == this.selected_banners.Find((PresentBannerSelectController ctrl) => ctrl == banner_ctrl))
		{
			// An eleventh pick is ignored without feedback, but SetInfo still runs with the count
			// of 10.
			if (10 > this.selected_banners.Count)
			{
				this.selected_banners.Add(banner_ctrl);
				banner_ctrl.Select(this.selected_banners.Count);
			}
		}
		else
		{
			// Removing a banner renumbers the rest in order: with A, B and C at 1, 2 and 3,
			// cancelling B leaves A at 1 and C at 2.
			banner_ctrl.Cancel();
			this.selected_banners.Remove(banner_ctrl);
			for (int i = 0; i < this.selected_banners.Count; i++)
			{
				this.selected_banners[i].Select(i + 1);
			}
		}
		this.pageManager.SetInfo(this.selected_banners.Count);
	}

	/// <summary>
	/// Claims one present, checked against current holdings (curNum -1 lets CheckStockOver read the
	/// table). The coroutine is started by name so it can be stopped by name. A rejected present
	/// shows its limit message instead.
	/// </summary>
	public void GetPresent(LdbPresent.Present present)
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.Single;
		this.stockOverList.Clear();
		if (this.CheckStockOver(present, -1))
		{
			this.getPresentList.Add(present);
			base.StartCoroutine("_updatePresentInfo", this.select_present_type);
		}
		else
		{
			this.ShowStockOverPopup();
		}
	}

	/// <summary>
	/// Asks to confirm claiming the newest presents of every type. The yes and no callbacks are
	/// looked up by method name on target. This path and NotPlayerAll share
	/// OnYesResistGetNewest10Item, which tells them apart by select_present_type.
	/// </summary>
	private void TouchGetAllButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.All;
		this.stockOverList.Clear();
		if (this.popup == null)
		{
			this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
			ui_popup_message_yesno component = this.popup.GetComponent<ui_popup_message_yesno>();
			component.SetTitle("確認", 0, 0, true);
			component.SetMessage("最新10件のアイテムを受け取ります");
			this.popup.GetComponent<ResizePopup>().SizeToFit();
			component.target = base.gameObject;
			component.yesFunctionName = "OnYesResistGetNewest10Item";
			component.noFunctionName = "OnNoResist";
		}
	}

	/// <summary>
	/// Same confirmation as TouchGetAllButton, but get_10_item will skip presents of the Player
	/// type.
	/// </summary>
	private void TouchGetNotPlayerButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.NotPlayerAll;
		this.stockOverList.Clear();
		if (this.popup == null)
		{
			this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
			ui_popup_message_yesno component = this.popup.GetComponent<ui_popup_message_yesno>();
			component.SetTitle("確認", 0, 0, true);
			component.SetMessage("選手以外の最新10件のアイテムを受け取ります");
			this.popup.GetComponent<ResizePopup>().SizeToFit();
			component.target = base.gameObject;
			component.yesFunctionName = "OnYesResistGetNewest10Item";
			component.noFunctionName = "OnNoResist";
		}
	}

	/// <summary>
	/// Claims the selected banners with no confirmation popup.
	/// </summary>
	private void TouchGetSelectedButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.Selected;
		this.stockOverList.Clear();
		this.OnYesResistGetSelectedItem();
	}

	/// <summary>
	/// Splits the selected presents by type and totals their sale value to choose the confirmation
	/// text. Nothing is sold until OnYesResistSellSelectedItem runs.
	/// </summary>
	private void TouchSellSelectedButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.SelectedSell;
		this.stockOverList.Clear();
		this.sellPlayerList.Clear();
		this.sellSkillList.Clear();
		this.sellOtherList.Clear();
		bool flag = false;
		int money = 0;
		int medal = 0;
		for (int i = 0; i < this.selected_banners.Count; i++)
		{
			LdbPresent.Present presentData = this.selected_banners[i].PresentData;
			if (presentData.type == LdbPresent.PresentType.Player)
			{
				this.sellPlayerList.Add(presentData);
				PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(presentData.param);
				// A player of rarity 3 or above switches to the longer warning message, which also
				// shows the medal total.
				if (playerMasterAsset.rarity >= 3)
				{
					flag = true;
				}
				// Value is the unit price times the count: a sale price of 500 with num 2 adds
				// 1000 coins.
				money += UI_get_comm_datas.GetPlayerSalePrice(presentData.param) * presentData.num;
				medal += UI_get_comm_datas.GetPlayerSaleMedalPrice(presentData.param) * presentData.num;
			}
			else if (presentData.type == LdbPresent.PresentType.TacticalSkill)
			{
				this.sellSkillList.Add(presentData);
				medal += UI_get_comm_datas.GetTacticalSkillSaleMedalPrice(presentData.param) * presentData.num;
			}
			else
			{
				this.sellOtherList.Add(presentData);
			}
		}
		// Priority of the popups: any other type blocks the sale; players with skills; players
		// only; skills only; nothing selected. Only the yes/no popups wire
		// OnYesResistSellSelectedItem.
		if (this.popup == null)
		{
			// A single present of another type makes this a warning with no callbacks, so nothing
			// is sold.
			if (this.sellOtherList.Count != 0)
			{
				this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
				ui_popup_message component = this.popup.GetComponent<ui_popup_message>();
				component.SetTitle("警告！", false, 0f);
				component.SetMessage("選手・戦術スキル以外のプレゼントが\n選択されているため、売却を実行することができません。\n選手・戦術スキルのみを選択して、売却してください。");
				this.popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else if (this.sellPlayerList.Count != 0 && this.sellSkillList.Count != 0)
			{
				if (flag)
				{
					this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
					ui_popup_message_yesno component2 = this.popup.GetComponent<ui_popup_message_yesno>();
					component2.SetTitle("確認", 0, 0, true);
					component2.SetMessage(string.Format("[FF0000]★3[FFFFFF]以上の選手/監督が含まれています。\n\nまた[FF0000]★3[FFFFFF]以上の選手/監督は[FF0000]メダルを獲得[FFFFFF]出来ます。\n\nコーチ、スポンサー、監督用コーチ、ミサンガ\nは獲得することができません。\n\n本当に売却しますか?\n\n獲得コイン：{0}\n\n獲得メダル：{1}", money.ToString("d"), medal.ToString("d")));
					this.popup.GetComponent<ResizePopup>().SizeToFit();
					component2.target = base.gameObject;
					component2.yesFunctionName = "OnYesResistSellSelectedItem";
					component2.noFunctionName = "OnNoResist";
				}
				else
				{
					this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
					ui_popup_message_yesno component3 = this.popup.GetComponent<ui_popup_message_yesno>();
					component3.SetTitle("確認", 0, 0, true);
					component3.SetMessage(string.Format("選択した選手/監督と戦術スキルを売却しますか？\n\n獲得コイン：{0}\n\n獲得メダル：{1}", money.ToString("d"), medal.ToString("d")));
					this.popup.GetComponent<ResizePopup>().SizeToFit();
					component3.target = base.gameObject;
					component3.yesFunctionName = "OnYesResistSellSelectedItem";
					component3.noFunctionName = "OnNoResist";
				}
			}
			else if (this.sellPlayerList.Count != 0)
			{
				if (flag)
				{
					this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
					ui_popup_message_yesno component4 = this.popup.GetComponent<ui_popup_message_yesno>();
					component4.SetTitle("確認", 0, 0, true);
					component4.SetMessage(string.Format("[FF0000]★3[FFFFFF]以上の選手/監督が含まれています。\n\nまた[FF0000]★3[FFFFFF]以上の選手/監督は[FF0000]メダルを獲得[FFFFFF]出来ます。\n\nコーチ、スポンサー、監督用コーチ、ミサンガ\nは獲得することができません。\n\n本当に売却しますか?\n\n獲得コイン：{0}\n\n獲得メダル：{1}", money.ToString("d"), medal.ToString("d")));
					this.popup.GetComponent<ResizePopup>().SizeToFit();
					component4.target = base.gameObject;
					component4.yesFunctionName = "OnYesResistSellSelectedItem";
					component4.noFunctionName = "OnNoResist";
				}
				else
				{
					this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
					ui_popup_message_yesno component5 = this.popup.GetComponent<ui_popup_message_yesno>();
					component5.SetTitle("確認", 0, 0, true);
					// Without high-rarity players only coins are shown, as the medal total is not
					// part of this text.
					component5.SetMessage(string.Format("選択した選手/監督を売却しますか？\n\n獲得コイン：{0}", money.ToString("d")));
					this.popup.GetComponent<ResizePopup>().SizeToFit();
					component5.target = base.gameObject;
					component5.yesFunctionName = "OnYesResistSellSelectedItem";
					component5.noFunctionName = "OnNoResist";
				}
			}
			else if (this.sellSkillList.Count != 0)
			{
				this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
				ui_popup_message_yesno component6 = this.popup.GetComponent<ui_popup_message_yesno>();
				component6.SetTitle("確認", 0, 0, true);
				component6.SetMessage(string.Format("選択した戦術スキルを売却しますか？\n\n獲得メダル：{0}", medal.ToString("d")));
				this.popup.GetComponent<ResizePopup>().SizeToFit();
				component6.target = base.gameObject;
				component6.yesFunctionName = "OnYesResistSellSelectedItem";
				component6.noFunctionName = "OnNoResist";
			}
			else
			{
				// Nothing selected; a plain message with no callbacks.
				this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
				this.popup.GetComponent<ui_popup_message>().message.text = "売却するプレゼントを選択してください。";
				this.popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}

	/// <summary>
	/// Staff claims skip local list building: get_10_item leaves getPresentList empty and
	/// _updatePresentInfo asks the server to receive by type.
	/// </summary>
	private void TouchGetStaffButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.StaffAll;
		this.stockOverList.Clear();
		if (this.popup == null)
		{
			this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
			ui_popup_message_yesno component = this.popup.GetComponent<ui_popup_message_yesno>();
			component.SetTitle("確認", 0, 0, true);
			component.SetMessage("最新10件のコーチ/スポンサー/ミサンガを\nスタッフルームに受け取ります");
			this.popup.GetComponent<ResizePopup>().SizeToFit();
			component.target = base.gameObject;
			component.yesFunctionName = "OnYesResistGetNewest10Item";
			component.noFunctionName = "OnNoResist";
		}
	}

	/// <summary>
	/// Player claims follow the same server-side path as TouchGetStaffButton, with the team as
	/// target.
	/// </summary>
	private void TouchGetPlayerButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		this.select_present_type = GetPresentType.PlayerAll;
		this.stockOverList.Clear();
		if (this.popup == null)
		{
			this.popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
			ui_popup_message_yesno component = this.popup.GetComponent<ui_popup_message_yesno>();
			component.SetTitle("確認", 0, 0, true);
			component.SetMessage("最新10件のプレイヤー/監督を受け取ります");
			this.popup.GetComponent<ResizePopup>().SizeToFit();
			component.target = base.gameObject;
			component.yesFunctionName = "OnYesResistGetNewest10Item";
			component.noFunctionName = "OnNoResist";
		}
	}

	/// <summary>
	/// No was pressed; pending presents are dropped so the next claim starts empty.
	/// </summary>
	private void OnNoResist()
	{
		this.getPresentList.Clear();
	}

	private void OnYesResistGetNewest10Item()
	{
		base.StartCoroutine(this.get_10_item());
	}

	/// <summary>
	/// Reached directly from TouchGetSelectedButton; get_10_item reads the selection from
	/// selected_banners.
	/// </summary>
	private void OnYesResistGetSelectedItem()
	{
		base.StartCoroutine(this.get_10_item());
	}

	/// <summary>
	/// Builds the claim list for every claim kind except Single. It gathers candidates, seeds
	/// running holdings from LdbUser and accepts presents in order while they fit and fewer than 10
	/// are accepted. It then sends the list, shows the limit messages, or shows the
	/// nothing-to-receive popup.
	/// </summary>
	private IEnumerator get_10_item()
	{
		LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
		LdbPresent.Present[] get_presents = new LdbPresent.Present[0];
		if (this.select_present_type == GetPresentType.All || this.select_present_type == GetPresentType.NotPlayerAll)
		{
			this.isNetworkingPresentList = true;
			// All and NotPlayerAll refetch the whole filtered list, 1 to FilteredPresent_num (1 to
			// 57 for 57 presents), so candidates are not limited to the visible page. They then
			// read lp.Presents.
			int start_range = 1;
			int end_range = lp.FilteredPresent_num;
			lp.GetNetworkPresentRangeList(start_range, end_range, delegate
			{
				this.isNetworkingPresentList = false;
			});
			if (this.connectingPopup == null)
			{
				this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
			}
			while (this.isNetworkingPresentList)
			{
				yield return null;
			}
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
			get_presents = lp.Presents;
		}
		else if (this.select_present_type == GetPresentType.Selected)
		{
			// Selected claims use the banners in pick order.
			get_presents = new LdbPresent.Present[this.selected_banners.Count];
			for (int i = 0; i < this.selected_banners.Count; i++)
			{
				get_presents[i] = this.selected_banners[i].PresentData;
			}
		}
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// Running holdings per type. They grow as presents are accepted, so later presents of the
		// same type are checked against the combined total.
		Dictionary<LdbPresent.PresentType, int> itemNumTable = new Dictionary<LdbPresent.PresentType, int>();
		long moneyNum = 0L;
		// Walks every enum value below 28 and seeds only the types listed. Player is seeded only
		// for claim kinds that may include players.
		for (LdbPresent.PresentType j = LdbPresent.PresentType.Player; (int)j < 28; j++)
		{
			switch (j)
			{
			case LdbPresent.PresentType.Player:
				if (this.select_present_type == GetPresentType.All || this.select_present_type == GetPresentType.Selected || this.select_present_type == GetPresentType.StaffAll || this.select_present_type == GetPresentType.PlayerAll)
				{
					LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
					itemNumTable.Add(j, table.Players.Length);
				}
				break;
			case LdbPresent.PresentType.GoldenBall:
				itemNumTable.Add(j, lu.Golden_ball);
				break;
			case LdbPresent.PresentType.ContinueTicket:
				itemNumTable.Add(j, lu.Continue_ticket);
				break;
			case LdbPresent.PresentType.PlayerMaxTicket:
				itemNumTable.Add(j, lu.Player_max_increase_ticket);
				break;
			case LdbPresent.PresentType.LoungeMaxTicket:
				itemNumTable.Add(j, lu.Lounge_player_max_increase_ticket);
				break;
			case LdbPresent.PresentType.FriendMaxTicket:
				itemNumTable.Add(j, lu.Friend_max_increase_ticket);
				break;
			case LdbPresent.PresentType.Money:
				// Coins are kept in the long moneyNum because their cap is above int range.
				moneyNum = lu.Money;
				break;
			case LdbPresent.PresentType.FriendPoint:
				itemNumTable.Add(j, lu.Friendship_point);
				break;
			case LdbPresent.PresentType.RecoverBottle:
				itemNumTable.Add(j, lu.Recovery_bottle);
				break;
			case LdbPresent.PresentType.BpRecoveryBottle:
				itemNumTable.Add(j, lu.Bp_Recovery_bottle);
				break;
			case LdbPresent.PresentType.CpRecoveryBottle:
				itemNumTable.Add(j, lu.Cp_Recovery_bottle);
				break;
			case LdbPresent.PresentType.Medal:
				itemNumTable.Add(j, lu.Medal);
				break;
			case LdbPresent.PresentType.RareMedal:
				itemNumTable.Add(j, lu.Rare_medal);
				break;
			case LdbPresent.PresentType.StudyAbroadTicket:
				itemNumTable.Add(j, lu.Study_aborad_ticket);
				break;
			case LdbPresent.PresentType.SpecialStudyAbroadTicket:
				itemNumTable.Add(j, lu.Special_Study_aborad_ticket);
				break;
			case LdbPresent.PresentType.TreasureBoxGold:
				itemNumTable.Add(j, lu.Treasure_box_gold);
				break;
			case LdbPresent.PresentType.TreasureBoxSilver:
				itemNumTable.Add(j, lu.Treasure_box_silver);
				break;
			case LdbPresent.PresentType.TreasureBoxKey:
				itemNumTable.Add(j, lu.Treasure_box_key);
				break;
			case LdbPresent.PresentType.BadgeBronze:
				itemNumTable.Add(j, lu.Badge_bronze);
				break;
			case LdbPresent.PresentType.BadgeSilver:
				itemNumTable.Add(j, lu.Badge_silver);
				break;
			case LdbPresent.PresentType.BadgeGold:
				itemNumTable.Add(j, lu.Badge_gold);
				break;
			}
		}
		Dictionary<int, int> gachaTicketNumTable = new Dictionary<int, int>();
		// Gacha tickets are counted per ticket id; the user table keys them as strings, parsed
		// here to match present.param.
		foreach (string text in lu.Gacha_ticket.Keys)
		{
			int num = int.Parse(text);
			gachaTicketNumTable.Add(num, lu.GetGachaTicketNum(num));
		}
		for (int i = 0; i < get_presents.Length; i++)
		{
			// Staff and player claims never build a local list.
			if (this.select_present_type == GetPresentType.StaffAll || this.select_present_type == GetPresentType.PlayerAll)
			{
				break;
			}
			LdbPresent.Present present = get_presents[i];
			// By operator precedence this reads (not Player and NotPlayerAll) or All or Selected:
			// NotPlayerAll skips players, while All and Selected take every type.
			if (!(present.type == LdbPresent.PresentType.Player) && this.select_present_type == GetPresentType.NotPlayerAll || this.select_present_type == GetPresentType.All || this.select_present_type == GetPresentType.Selected)
			{
				if (present.type == LdbPresent.PresentType.GachaTicket)
				{
					// A ticket id the user has never held starts at 0.
					if (!gachaTicketNumTable.ContainsKey(present.param))
					{
						gachaTicketNumTable.Add(present.param, 0);
					}
					// With 99990 tickets of one id, a present of 5 is accepted (99995), and a
					// later one of 10 would make 100005 > 99999, so it is rejected, its message
					// queued, and the scan goes on.
					if (this.CheckStockOver(present, gachaTicketNumTable[present.param]))
					{
						gachaTicketNumTable[present.param] += present.num;
						this.getPresentList.Add(present);
					}
				}
				else if (present.type == LdbPresent.PresentType.TacticalSkill || present.type == LdbPresent.PresentType.TacticalSkillSlot || present.type == LdbPresent.PresentType.Exp || present.type == LdbPresent.PresentType.Uniform || present.type == LdbPresent.PresentType.Emblem || present.type == LdbPresent.PresentType.GbPass)
				{
					if (this.CheckStockOver(present, -1))
					{
						this.getPresentList.Add(present);
					}
				}
				else if (present.type == LdbPresent.PresentType.Money)
				{
					// Checked against the running coin total, not the stored one, so several coin
					// presents add up.
					int num3 = present.num;
					if (this.CheckStockOverMoney(moneyNum, num3, this.TEXT_COIN_IS_FULL))
					{
						moneyNum += (long)num3;
						this.getPresentList.Add(present);
					}
				}
				else if (this.CheckStockOver(present, itemNumTable[present.type]))
				{
					itemNumTable[present.type] += present.num;
					this.getPresentList.Add(present);
				}
			}
			// Only accepted presents count toward 10, so the scan may pass more than ten
			// candidates.
			if (this.getPresentList.Count == 10)
			{
				break;
			}
		}
		// Anything accepted, or a server-side claim, is sent; otherwise queued limit messages are
		// shown; with neither, the nothing-to-receive popup opens.
		if (this.getPresentList.Count > 0 || this.select_present_type == GetPresentType.StaffAll || this.select_present_type == GetPresentType.PlayerAll)
		{
			base.StartCoroutine(this._updatePresentInfo(this.select_present_type));
		}
		else if (this.stockOverList.Count > 0)
		{
			this.ShowStockOverPopup();
		}
		else if (this.getPresentList.Count <= 0)
		{
			this.ShowNotReceivePopup();
			this.isShowingPopup = true;
			// ShowNotReceivePopup wires OnPopupFinish, which ends this wait.
			while (this.isShowingPopup)
			{
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// Sends the claim and reloads the page. Staff and player claims receive the newest ten by
	/// type; every other claim sends the ids in getPresentList. After the reload the server's
	/// refusal or what was received is shown, then the holding-limit messages gathered while the
	/// list was built.
	/// </summary>
	private IEnumerator _updatePresentInfo(GetPresentType present_type)
	{
		LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		if (present_type == GetPresentType.StaffAll || present_type == GetPresentType.PlayerAll)
		{
			lp.ReceivePresent((present_type == GetPresentType.StaffAll) ? NwCmdPresentPlayerReceive.RECEIVE_TYPE.COACH_TO_STAFFROOM : NwCmdPresentPlayerReceive.RECEIVE_TYPE.PLAYER_TO_TEAM);
		}
		else
		{
			int[] present_ids = new int[this.getPresentList.Count];
			for (int i = 0; i < this.getPresentList.Count; i++)
			{
				present_ids[i] = this.getPresentList[i].present_id;
			}
			lp.UpdatePresentInfo(present_ids);
		}
		// LdbPresent raises this flag when both request forms finish.
		while (!lp.Is_finish_present_update)
		{
			yield return null;
		}
		this.getPresentList.Clear();
		// _refresh closes connectingPopup and clears the field.
		this.Refresh();
		while (this.connectingPopup != null)
		{
			yield return null;
		}
		// The server's refusal, else the received popup of the claim
		if (lp.Get_present_error != 0 || lp.UnReceivedPresents.Length > 0)
		{
			if (present_type == GetPresentType.StaffAll || present_type == GetPresentType.PlayerAll)
			{
				this.ShowStockOverPopup();
			}
			else
			{
				this.ShowNotReceivePopup();
			}
		}
		else if (present_type == GetPresentType.All)
		{
			this.ShowReceiveAllPopup();
		}
		else if (present_type == GetPresentType.NotPlayerAll)
		{
			this.ShowReceiveNotPlayerAllPopup();
		}
		else if (present_type == GetPresentType.Selected)
		{
			this.ShowReceiveSelectedPopup();
		}
		else if (present_type == GetPresentType.StaffAll)
		{
			this.ShowReceiveStaffAllPopup();
		}
		else if (present_type == GetPresentType.PlayerAll)
		{
			this.ShowReceivePlayerAllPopup();
		}
		// Limit messages gathered by get_10_item are still shown after the result popup, one after
		// another through ShowStockOverPopup.
		if (this.stockOverList.Count > 0)
		{
			this.ShowStockOverPopup();
		}
		yield break;
	}

	/// <summary>
	/// Clears the same flag that the inline request callbacks clear.
	/// </summary>
	private void OnGetNwFinish()
	{
		this.isNetworkingPresentList = false;
	}

	private void OnYesResistSellSelectedItem()
	{
		base.StartCoroutine(this.sell_selected_item());
	}

	/// <summary>
	/// Checks that the sale would not overflow coins or medals. It then sends up to 10 player and
	/// tactical skill presents and hands the totals to _sellPlayerAndTacticalSkill.
	/// </summary>
	private IEnumerator sell_selected_item()
	{
		// Guards against a stale callback after another button changed the claim kind.
		if (this.select_present_type != GetPresentType.SelectedSell)
		{
			yield break;
		}
		LdbPresent.Present[] get_presents = new LdbPresent.Present[this.selected_banners.Count];
		for (int j = 0; j < this.selected_banners.Count; j++)
		{
			get_presents[j] = this.selected_banners[j].PresentData;
		}
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		long moneyNumTotal = lu.Money;
		long medalNumTotal = lu.Medal;
		int moneyNumSell = 0;
		int medalNumSell = 0;
		int sell_money = 0;
		int sell_medal = 0;
		// Prices only the first 10 selected presents, the same ones the collection loop below can
		// send.
		for (int i = 0; i < get_presents.Length && i < 10; i++)
		{
			LdbPresent.Present present = get_presents[i];
			if (present.type == LdbPresent.PresentType.Player)
			{
				sell_money += UI_get_comm_datas.GetPlayerSalePrice(present.param) * present.num;
				sell_medal += UI_get_comm_datas.GetPlayerSaleMedalPrice(present.param) * present.num;
			}
			else if (present.type == LdbPresent.PresentType.TacticalSkill)
			{
				sell_medal += UI_get_comm_datas.GetTacticalSkillSaleMedalPrice(present.param) * present.num;
			}
		}
		// Money is checked before medals. When both overflow, the medal check finds the coin
		// message queued and replaces it with the combined message, so a single popup is shown.
		bool is_over_money = !this.CheckStockOverMoney(moneyNumTotal, sell_money, this.TEXT_COIN_IS_FULL_AT_SELL);
		bool is_over_medal = !this.CheckStockOverMedal(medalNumTotal, sell_medal, this.TEXT_MEDAL_IS_FULL_AT_SELL);
		if (!is_over_money && !is_over_medal)
		{
			moneyNumSell = sell_money;
			medalNumSell = sell_medal;
			for (int k = 0; k < get_presents.Length; k++)
			{
				LdbPresent.Present present2 = get_presents[k];
				// Only players and tactical skills are sent; any other type left in the selection
				// is skipped here.
				if (present2.type == LdbPresent.PresentType.Player || present2.type == LdbPresent.PresentType.TacticalSkill)
				{
					this.getPresentList.Add(present2);
				}
				if (this.getPresentList.Count >= 10)
				{
					break;
				}
			}
			if (this.getPresentList.Count > 0)
			{
				base.StartCoroutine(this._sellPlayerAndTacticalSkill(moneyNumSell, medalNumSell));
			}
			else
			{
				// A local popup, so this.popup is left untouched; the wait ends through
				// OnPopupFinish.
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().message.text = "売却できるプレゼントはありません。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(this.OnPopupFinish);
				popup.GetComponent<ResizePopup>().SizeToFit();
				this.isShowingPopup = true;
				while (this.isShowingPopup)
				{
					yield return null;
				}
			}
		}
		else
		{
			this.ShowStockOverPopup();
		}
		yield break;
	}

	/// <summary>
	/// Sends the sale, waits for the reply and the page reload, then shows one item-count popup per
	/// item the server returned before showing any queued limit messages.
	/// </summary>
	private IEnumerator _sellPlayerAndTacticalSkill(int _get_money_count, int _get_medal_count)
	{
		LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
		int[] present_ids = new int[this.getPresentList.Count];
		for (int i = 0; i < this.getPresentList.Count; i++)
		{
			present_ids[i] = this.getPresentList[i].present_id;
		}
		this.isNetworkingPresentList = true;
		lp.SellPlayerAndTacticalSkill(present_ids, delegate
		{
			this.isNetworkingPresentList = false;
		});
		// Assigned unconditionally; the Refresh below closes it and sets it to null, which ends
		// the second wait.
		this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		while (this.isNetworkingPresentList)
		{
			yield return null;
		}
		this.Refresh();
		while (this.connectingPopup != null)
		{
			yield return null;
		}
		NwCmdPresentSell sale = NetworkManager.Instance.GetCmd<NwCmdPresentSell>();
		if (sale.get_items != null)
		{
			// Each item popup opens only after the previous one closes, because onClose clears
			// isShowingPopup.
			foreach (LdbUser.ITEM_DATA item in sale.get_items)
			{
				this.isShowingPopup = true;
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_count", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_item_count>().Init(item.type, item.param, item.num);
				popup.GetComponent<OneButtonPopup>().onClose = delegate()
				{
					this.isShowingPopup = false;
				};
				while (this.isShowingPopup)
				{
					yield return null;
				}
			}
		}
		this.getPresentList.Clear();
		if (this.stockOverList.Count > 0)
		{
			this.ShowStockOverPopup();
		}
		yield break;
	}

	private void OnPopupFinish()
	{
		this.isShowingPopup = false;
	}

	/// <summary>
	/// Empty-box state: destroys all banners, disables every claim button and shows the no-item
	/// label.
	/// </summary>
	private void HideScrollPanel()
	{
		this.pageManager.DestroyPresentBannerAllPage();
		this.getAllButton.isEnabled = false;
		this.getNotPlayerButton.isEnabled = false;
		this.getStaffAllButton.isEnabled = false;
		this.getPlayerAllButton.isEnabled = false;
		this.noItemLabel.enabled = true;
	}

	/// <summary>
	/// Non-empty state; the reverse of HideScrollPanel, also activating pageRoot.
	/// </summary>
	private void ShowScrllPanel()
	{
		this.pageRoot.SetActive(true);
		this.getAllButton.isEnabled = true;
		this.getStaffAllButton.isEnabled = true;
		this.getPlayerAllButton.isEnabled = true;
		this.getNotPlayerButton.isEnabled = true;
		this.noItemLabel.enabled = false;
	}

	/// <summary>
	/// Clears the selection because _refresh rebuilds the banners; a kept controller would point to
	/// a destroyed banner. The coroutine is started by name.
	/// </summary>
	private void Refresh()
	{
		this.selected_banners.Clear();
		this.UpdateUIFilterSetting();
		base.StartCoroutine("_refresh");
	}

	/// <summary>
	/// Loads the current page's range, realigns current_page to what the server returned, clamps it
	/// into range, rebuilds or hides the banner list and closes the shared loading popup.
	/// </summary>
	private IEnumerator _refresh()
	{
		LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		this.isNetworkingPresentList = true;
		// Page 3 asks for presents 41 to 60.
		int start_range = (this.current_page - 1) * 20 + 1;
		int end_range = start_range + 20 - 1;
		lp.GetNetworkPresentRangeList(start_range, end_range, delegate
		{
			this.isNetworkingPresentList = false;
		});
		while (this.isNetworkingPresentList)
		{
			yield return null;
		}
		// The server may return a different range; the page follows its start, so a result
		// starting at 21 gives page 2.
		if (0 < lp.RangeStartResult && 0 < lp.RangeEndResult)
		{
			this.current_page = (lp.RangeStartResult - 1) / 20 + 1;
		}
		// Clamps to the last page. With 0 presents, (0 - 1) / 20 is 0 because integer division
		// truncates toward zero, so the page becomes 1.
		if (this.current_page - 1 > (lp.FilteredPresent_num - 1) / 20)
		{
			this.current_page = (lp.FilteredPresent_num - 1) / 20 + 1;
		}
		if (this.current_page < 1)
		{
			this.current_page = 1;
		}
		if (lp.FilteredPresent_num > 0)
		{
			this.ShowScrllPanel();
			this.pageManager.MakeList(this.current_page, new PresentBanner.ClickIcon(this.OnClickIcon), new PresentBannerSelectController.OnClickBanner(this.OnClickBanner));
			// The selection is empty here because Refresh cleared it.
			base.StartCoroutine(this.pageManager.ChangePage(this.current_page, this.selected_banners.Count, false));
			while (this.pageManager.is_changeing_page)
			{
				yield return null;
			}
		}
		else
		{
			base.StartCoroutine(this.pageManager.ChangePage(1, 0, false));
			this.HideScrollPanel();
		}
		// The popup exists here because it is opened above when missing.
		this.connectingPopup.GetComponent<SeqPopup>().Close();
		this.connectingPopup = null;
		yield break;
	}

	/// <summary>
	/// Returns false and queues the type's message once when a present would push its holding past
	/// the limit. curNum -1 means read the stored holding; get_10_item passes its running total
	/// instead. Types without a case always pass.
	/// </summary>
	private bool CheckStockOver(LdbPresent.Present present, int curNum = -1)
	{
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		string error_message = null;
		switch (present.type)
		{
		case LdbPresent.PresentType.Player:
			if (curNum == -1)
			{
				LdbMyPlayer table2 = LDBManager.Instance.GetTable<LdbMyPlayer>();
				curNum = table2.Players.Length;
			}
			// Players are checked through CheckPlayerMaxOver plus the present count; any result
			// above 0 rejects.
			if (0 < table.CheckPlayerMaxOver() + present.num)
			{
				error_message = this.TEXT_PLAYER_STOCK_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.GoldenBall:
			if (curNum == -1)
			{
				curNum = table.Golden_ball;
			}
			// 99990 held plus 20 gives 100010, above 99999, so the golden ball message is queued.
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_GB_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.GachaTicket:
			if (curNum == -1)
			{
				curNum = table.GetGachaTicketNum(present.param);
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.ContinueTicket:
			if (curNum == -1)
			{
				curNum = table.Continue_ticket;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.PlayerMaxTicket:
			if (curNum == -1)
			{
				curNum = table.Player_max_increase_ticket;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.LoungeMaxTicket:
			if (curNum == -1)
			{
				curNum = table.Lounge_player_max_increase_ticket;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.FriendMaxTicket:
			if (curNum == -1)
			{
				curNum = table.Friend_max_increase_ticket;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.Money:
		{
			// Coins always read the stored total and ignore curNum; get_10_item checks coins
			// through CheckStockOverMoney instead.
			long num = 0L;
			num = table.Money;
			if (num + (long)present.num > 4294967295L)
			{
				error_message = this.TEXT_COIN_IS_FULL;
			}
			break;
		}
		case LdbPresent.PresentType.FriendPoint:
			if (curNum == -1)
			{
				curNum = table.Friendship_point;
			}
			// Widened to long so the sum can exceed int range before comparing with int.MaxValue.
			if ((long)curNum + (long)present.num > 2147483647L)
			{
				error_message = this.TEXT_FP_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.RecoverBottle:
			if (curNum == -1)
			{
				curNum = table.Recovery_bottle;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_RECOVERY_BOTTLE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.BpRecoveryBottle:
			if (curNum == -1)
			{
				curNum = table.Bp_Recovery_bottle;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_BP_RECOVERY_BOTTLE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.CpRecoveryBottle:
			if (curNum == -1)
			{
				curNum = table.Cp_Recovery_bottle;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_CP_RECOVERY_BOTTLE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.Medal:
			if (curNum == -1)
			{
				curNum = table.Medal;
			}
			if ((long)curNum + (long)present.num > 2147483647L)
			{
				error_message = this.TEXT_MEDAL_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.RareMedal:
			if (curNum == -1)
			{
				curNum = table.Rare_medal;
			}
			if ((long)curNum + (long)present.num > 2147483647L)
			{
				error_message = this.TEXT_RARE_MEDAL_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.StudyAbroadTicket:
			if (curNum == -1)
			{
				curNum = table.Study_aborad_ticket;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.SpecialStudyAbroadTicket:
			if (curNum == -1)
			{
				curNum = table.Special_Study_aborad_ticket;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.TreasureBoxGold:
			if (curNum == -1)
			{
				curNum = table.Treasure_box_gold;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TREASURE_GOLD_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.TreasureBoxSilver:
			if (curNum == -1)
			{
				curNum = table.Treasure_box_silver;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TREASURE_SILVER_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.TreasureBoxKey:
			if (curNum == -1)
			{
				curNum = table.Treasure_box_key;
			}
			if (curNum + present.num > 99999)
			{
				error_message = this.TEXT_TREASURE_KEY_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.BadgeBronze:
			if (curNum == -1)
			{
				curNum = table.Badge_bronze;
			}
			if ((long)curNum + (long)present.num > 2147483647L)
			{
				error_message = this.TEXT_BADGE_BRONZE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.BadgeSilver:
			if (curNum == -1)
			{
				curNum = table.Badge_silver;
			}
			if ((long)curNum + (long)present.num > 2147483647L)
			{
				error_message = this.TEXT_BADGE_SILVER_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.BadgeGold:
			if (curNum == -1)
			{
				curNum = table.Badge_gold;
			}
			if ((long)curNum + (long)present.num > 2147483647L)
			{
				error_message = this.TEXT_BADGE_GOLD_IS_FULL;
			}
			break;
		}
		if (error_message != null)
		{
			// Each message is queued once, however many presents hit the same limit.
			if (!this.stockOverList.Contains(error_message))
			{
				this.stockOverList.Add(error_message);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Coin overflow check against the uint range. Sale messages are merged: a coin message already
	/// covered by the combined message is dropped, and one added while the medal message is queued
	/// replaces it with the combined message.
	/// </summary>
	private bool CheckStockOverMoney(long _money, int presentNum, string _message)
	{
		string text = null;
		if (_money + (long)presentNum > 4294967295L)
		{
			text = _message;
		}
		if (text != null)
		{
			if (!this.stockOverList.Contains(text))
			{
				if (text != this.TEXT_COIN_IS_FULL_AT_SELL || !this.stockOverList.Contains(this.TEXT_COIN_AND_MEDAL_IS_FULL_AT_SELL))
				{
					if (text == this.TEXT_COIN_IS_FULL_AT_SELL && this.stockOverList.Contains(this.TEXT_MEDAL_IS_FULL_AT_SELL))
					{
						this.stockOverList.Remove(this.TEXT_MEDAL_IS_FULL_AT_SELL);
						this.stockOverList.Add(this.TEXT_COIN_AND_MEDAL_IS_FULL_AT_SELL);
					}
					else
					{
						this.stockOverList.Add(text);
					}
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Medal counterpart of CheckStockOverMoney, with int.MaxValue as the limit and the same merge
	/// of sale messages.
	/// </summary>
	private bool CheckStockOverMedal(long _medal, int presentNum, string _message)
	{
		string text = null;
		if (_medal + (long)presentNum > 2147483647L)
		{
			text = _message;
		}
		if (text != null)
		{
			if (!this.stockOverList.Contains(text))
			{
				if (text != this.TEXT_MEDAL_IS_FULL_AT_SELL || !this.stockOverList.Contains(this.TEXT_COIN_AND_MEDAL_IS_FULL_AT_SELL))
				{
					if (text == this.TEXT_MEDAL_IS_FULL_AT_SELL && this.stockOverList.Contains(this.TEXT_COIN_IS_FULL_AT_SELL))
					{
						this.stockOverList.Remove(this.TEXT_COIN_IS_FULL_AT_SELL);
						this.stockOverList.Add(this.TEXT_COIN_AND_MEDAL_IS_FULL_AT_SELL);
					}
					else
					{
						this.stockOverList.Add(text);
					}
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows the first queued message, removes it, and wires the button to call itself again while
	/// more remain, so the queue is shown one popup at a time. Staff and player claims show their
	/// fixed text instead.
	/// </summary>
	private void ShowStockOverPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		if (this.select_present_type == GetPresentType.StaffAll)
		{
			gameObject.GetComponent<ui_popup_message>().message.text = this.TEXT_STAFF_STOCK_IS_FULL;
		}
		else if (this.select_present_type == GetPresentType.PlayerAll)
		{
			gameObject.GetComponent<ui_popup_message>().message.text = this.TEXT_PLAYER_STOCK_IS_FULL;
		}
		else
		{
			gameObject.GetComponent<ui_popup_message>().message.text = this.stockOverList[0];
			// Only these message texts change the popup title; all others keep the popup's own
			// title.
			if (string.Equals(this.stockOverList[0], this.TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_MESSAGE))
			{
				gameObject.GetComponent<ui_popup_message>().SetTitle(this.TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_TITLE, false, 0f);
			}
			else if (string.Equals(this.stockOverList[0], this.TEXT_COIN_IS_FULL_AT_SELL) || string.Equals(this.stockOverList[0], this.TEXT_MEDAL_IS_FULL_AT_SELL) || string.Equals(this.stockOverList[0], this.TEXT_COIN_AND_MEDAL_IS_FULL_AT_SELL))
			{
				gameObject.GetComponent<ui_popup_message>().SetTitle(this.TEXT_TITLE_ALERT, false, 0f);
			}
		}
		gameObject.GetComponent<ResizePopup>().SizeToFit();
		if (this.stockOverList.Count > 0)
		{
			this.stockOverList.RemoveRange(0, 1);
		}
		if (this.stockOverList.Count > 0)
		{
			gameObject.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(this.ShowStockOverPopup);
		}
	}

	/// <summary>
	/// Wires OnPopupFinish so a coroutine waiting on isShowingPopup resumes when the popup is
	/// dismissed.
	/// </summary>
	private void ShowNotReceivePopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().message.text = this.TEXT_NOT_RECEIVE_PRESENT_MESSAGE;
		gameObject.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(this.OnPopupFinish);
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	private void ShowReceiveNotPlayerAllPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("選手以外の最新10件のアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// All, StaffAll and PlayerAll share the same confirmation text.
	/// </summary>
	private void ShowReceiveAllPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("最新10件のアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	private void ShowReceiveSelectedPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("選択したアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	private void ShowReceiveStaffAllPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("最新10件のアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	private void ShowReceivePlayerAllPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("最新10件のアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// Tutorial_0 to Tutorial_2 each show one LdbMessage entry through TutorialManager.
	/// </summary>
	private void Tutorial_0()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(0xFA));
	}

	private void Tutorial_1()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(0x92));
	}

	private void Tutorial_2()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(0xFB));
	}

	/// <summary>
	/// Ends the tutorial and releases any wait on isShowingPopup.
	/// </summary>
	private void Tutorial_3()
	{
		this.isShowingPopup = false;
		TutorialManager.FinalizeTutorial();
	}

	/// <summary>
	/// Shows the current filter first, then opens the filter popup, which calls
	/// OnDecideFilterSettings by name when the player confirms.
	/// </summary>
	private void ShowFilterPopup()
	{
		this.UpdateUIFilterSetting();
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_present_filter_settings", new Vector3(0f, 0f, -10f), this);
		if (null != gameObject)
		{
			seq_present_filter_settings_popup component = gameObject.GetComponent<seq_present_filter_settings_popup>();
			if (null != component)
			{
				component.Init(this, "OnDecideFilterSettings", -10f);
			}
		}
	}

	/// <summary>
	/// Goes back to page 1 because the new filter may leave fewer pages.
	/// </summary>
	private void OnDecideFilterSettings()
	{
		this.current_page = 1;
		this.Refresh();
	}

	/// <summary>
	/// Copies the table's box_filter to the filter display; skipped when NowFilterSetting is
	/// unassigned.
	/// </summary>
	private void UpdateUIFilterSetting()
	{
		LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
		if (null == this.NowFilterSetting)
		{
			return;
		}
		ui_now_filter_setting component = this.NowFilterSetting.GetComponent<ui_now_filter_setting>();
		if (null != component)
		{
			component.SetNowFilter(table.box_filter);
		}
	}
}
