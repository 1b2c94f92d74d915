/*
 * Runs a present box screen with two tabs. The first lists pending presents that can be received
 * one at a time or ten at a time. The second is a read-only list of what the user already holds.
 * Before a present is received, CheckStockOver or CheckStockOverMoney tests it against a stock
 * ceiling and queues any refusal text in stockOverList. Accepted presents go into getPresentList,
 * and _updatePresentInfo marks them received in the LdbPresent table, refetches the list and
 * rebuilds the banners. Both coroutines wait on isNetworkingPresentList, which only OnGetNwFinish
 * clears, and that callback is registered by _refresh when Awake starts it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_presentbox : SeqBase
{
	/// <summary>
	/// Inspector-filled row that pairs a present type with the label shown for it on the possession
	/// tab; ChangeTab walks POSSESSION_ITEM_DATA in array order.
	/// </summary>
	[Serializable]
	public class PossetionItemData
	{
		public LdbPresent.PresentType type;

		public string name;
	}

	/// <summary>
	/// Single is the first member and so has value 0, which _updatePresentInfo compares against
	/// directly; None is the starting value until a receive action picks a mode.
	/// </summary>
	private enum GetPresentType
	{
		Single,
		All,
		NotPlayerAll,
		None
	}

	private enum TabType
	{
		New,
		Possesion
	}

	/// <summary>
	/// Caps the banners built per rebuild; presents past the 99th get no banner, although the list
	/// height is still computed from the full count.
	/// </summary>
	private const int BANNER_MAX = 99;

	public new GameObject newTab;

	public GameObject possessionTab;

	public new GameObject newPanel;

	public GameObject possessionPanel;

	public GameObject bannerPrefab;

	public GameObject newPanelBannerParent;

	public GameObject possessionPanelBannerParent;

	public UIPanel scrollPanel;

	public UIPanel scrollBar;

	public UILabel noItemLabel;

	public SwitchableButton getAllButton;

	public SwitchableButton getNotPlayerButton;

	/// <summary>
	/// These inspector strings are both the popup text and the de-duplication key in stockOverList;
	/// every ticket kind shares TEXT_TICKET_IS_FULL, so several full ticket types yield a single
	/// message.
	/// </summary>
	public string TEXT_PLAYER_STOCK_IS_FULL;

	public string TEXT_GB_IS_FULL;

	public string TEXT_TICKET_IS_FULL;

	public string TEXT_COIN_IS_FULL;

	public string TEXT_FP_IS_FULL;

	public string TEXT_RECOVERY_BOTTLE_IS_FULL;

	public string TEXT_BP_RECOVERY_BOTTLE_IS_FULL;

	public string TEXT_CP_RECOVERY_BOTTLE_IS_FULL;

	public string TEXT_MEDAL_IS_FULL;

	public string TEXT_RARE_MEDAL_IS_FULL;

	public string TEXT_TACTICAL_SKILL_SLOT_UNLOCK_TITLE;

	public string TEXT_TACTICAL_SKILL_SLOT_UNLOCK_MESSAGE;

	public string TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_TITLE;

	public string TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_MESSAGE;

	/// <summary>
	/// ChangeColor reads index 0 for the new tab and index 1 for the possession tab, so this needs
	/// at least two entries.
	/// </summary>
	public Color[] TAB_LINE_COLOR;

	public PossetionItemData[] POSSESSION_ITEM_DATA;

	/// <summary>
	/// Prefix placed before each held count in the possession banners' explanation text.
	/// </summary>
	public string POSSESSION_ITEM_X;

	/// <summary>
	/// Presents chosen by the last receive action, which _updatePresentInfo marks as received.
	/// OnYesResist and OnNoResist clear it, while GetPresent only appends.
	/// </summary>
	private List<LdbPresent.Present> getPresentList = new List<LdbPresent.Present>();

	/// <summary>
	/// Shared by both coroutines: each opens a connecting popup only when none is held, and sets
	/// this back to null after closing it.
	/// </summary>
	private GameObject connectingPopup;

	/// <summary>
	/// Starts at New, the default enum value, so ChangeTab(New) is ignored until the possession tab
	/// has been opened.
	/// </summary>
	private TabType tabType;

	/// <summary>
	/// Set before each list fetch and cleared only by OnGetNwFinish; both coroutines poll it once
	/// per frame.
	/// </summary>
	private bool isNetworkingPresentList;

	private bool isShowingPopup;

	/// <summary>
	/// The open confirmation popup. The null test in the touch handlers uses Unity's comparison,
	/// which also reports a destroyed object as null, so a new popup can open once the old one is
	/// gone.
	/// </summary>
	private new GameObject popup;

	/// <summary>
	/// Pending refusal messages, each text at most once, consumed front-first by
	/// ShowStockOverPopup.
	/// </summary>
	private List<string> stockOverList = new List<string>();

	/// <summary>
	/// Starting local position and clip range of the scroll panel, restored whenever the list
	/// scroll is not kept after a rebuild.
	/// </summary>
	private Vector3 def_scrPane_pos = Vector3.zero;

	private Vector4 def_scrPane_clip_pos = Vector4.zero;

	private GetPresentType select_present_type = GetPresentType.None;

	/// <summary>
	/// Height of one banner row; the layout math adds 2 per row, so each present takes 120 units.
	/// </summary>
	private float banner_height = 118f;

	/// <summary>
	/// Clip y captured at a single receive, used after the rebuild to decide whether to shift the
	/// view.
	/// </summary>
	private float receive_clip_pos;

	/// <summary>
	/// Holds 120 per present of the previous build minus 19.5 (10 presents give 1180.5); written
	/// only when the list is non-empty.
	/// </summary>
	private float receive_list_size;

	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		base.on_back_button = TouchBackButton;
		Refresh(network: true);
		// Refresh starts _refresh, which runs until its first yield and always yields at least
		// once before touching the scroll panel, so the position and clip read here are the
		// untouched defaults.
		def_scrPane_pos = scrollPanel.gameObject.transform.localPosition;
		def_scrPane_clip_pos = scrollPanel.clipRange;
	}

	/// <summary>
	/// Receive handler handed to every banner in the new list; ignored while a scene change runs. A
	/// present that passes its stock check is appended and the current clip y is saved so the
	/// rebuilt list can keep its place; a refused one shows its message instead.
	/// </summary>
	public void GetPresent(LdbPresent.Present present)
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			select_present_type = GetPresentType.Single;
			stockOverList.Clear();
			if (CheckStockOver(present))
			{
				getPresentList.Add(present);
				receive_clip_pos = scrollPanel.clipRange.y;
				// Started by name, with the mode as the single argument, so the list is marked,
				// refetched and rebuilt.
				StartCoroutine("_updatePresentInfo", select_present_type);
			}
			else
			{
				ShowStockOverPopup();
			}
		}
	}

	/// <summary>
	/// Records the bulk mode and opens a yes/no popup only when none is held; the actual selection
	/// happens in OnYesResist, which is named to the popup as its yes handler.
	/// </summary>
	private void TouchGetAllButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		select_present_type = GetPresentType.All;
		stockOverList.Clear();
		if (popup == null)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
			ui_popup_message_yesno component = popup.GetComponent<ui_popup_message_yesno>();
			component.SetTitle("確認", 0, 0, true);
			// Asks the user to confirm receiving the newest ten items, matching the cap of ten in
			// OnYesResist.
			component.SetMessage("最新10件のアイテムを受け取ります");
			popup.GetComponent<ResizePopup>().SizeToFit();
			component.target = base.gameObject;
			component.yesFunctionName = "OnYesResist";
			component.noFunctionName = "OnNoResist";
		}
	}

	private void TouchGetNotPlayerButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		select_present_type = GetPresentType.NotPlayerAll;
		stockOverList.Clear();
		if (popup == null)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0f, 0f, -20f), this);
			ui_popup_message_yesno component = popup.GetComponent<ui_popup_message_yesno>();
			component.SetTitle("確認", 0, 0, true);
			component.SetMessage("選手以外の最新10件のアイテムを受け取ります");
			popup.GetComponent<ResizePopup>().SizeToFit();
			component.target = base.gameObject;
			component.yesFunctionName = "OnYesResist";
			component.noFunctionName = "OnNoResist";
		}
	}

	/// <summary>
	/// Picks up to ten presents for a bulk receive. It snapshots current holdings from LdbUser
	/// (players only in All mode, money as a long, gacha tickets per id), then walks the present
	/// list in order, testing each present against the running total and adding its amount when
	/// accepted, so several presents of one type can't jointly pass a ceiling.
	/// </summary>
	private void OnYesResist()
	{
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		Dictionary<LdbPresent.PresentType, int> dictionary = new Dictionary<LdbPresent.PresentType, int>();
		long value = 0L;
		getPresentList.Clear();
		// Walks every enum value below Type_Len; GachaTicket and types without a case get no entry
		// in dictionary.
		for (LdbPresent.PresentType presentType = LdbPresent.PresentType.Player; presentType < LdbPresent.PresentType.Type_Len; presentType++)
		{
			switch (presentType)
			{
			case LdbPresent.PresentType.Player:
				if (select_present_type == GetPresentType.All)
				{
					LdbMyPlayer table2 = LDBManager.Instance.GetTable<LdbMyPlayer>();
					dictionary.Add(presentType, table2.Players.Length);
				}
				break;
			case LdbPresent.PresentType.GoldenBall:
				dictionary.Add(presentType, table.Golden_ball);
				break;
			case LdbPresent.PresentType.GachaTicket:
				break;
			case LdbPresent.PresentType.ContinueTicket:
				dictionary.Add(presentType, table.Continue_ticket);
				break;
			case LdbPresent.PresentType.PlayerMaxTicket:
				dictionary.Add(presentType, table.Player_max_increase_ticket);
				break;
			case LdbPresent.PresentType.LoungeMaxTicket:
				dictionary.Add(presentType, table.Lounge_player_max_increase_ticket);
				break;
			case LdbPresent.PresentType.FriendMaxTicket:
				dictionary.Add(presentType, table.Friend_max_increase_ticket);
				break;
			case LdbPresent.PresentType.Money:
				value = table.Money;
				break;
			case LdbPresent.PresentType.FriendPoint:
				dictionary.Add(presentType, table.Friendship_point);
				break;
			case LdbPresent.PresentType.RecoverBottle:
				dictionary.Add(presentType, table.Recovery_bottle);
				break;
			case LdbPresent.PresentType.BpRecoveryBottle:
				dictionary.Add(presentType, table.Bp_Recovery_bottle);
				break;
			case LdbPresent.PresentType.CpRecoveryBottle:
				dictionary.Add(presentType, table.Cp_Recovery_bottle);
				break;
			case LdbPresent.PresentType.Medal:
				dictionary.Add(presentType, table.Medal);
				break;
			case LdbPresent.PresentType.RareMedal:
				dictionary.Add(presentType, table.Rare_medal);
				break;
			case LdbPresent.PresentType.StudyAbroadTicket:
				dictionary.Add(presentType, table.Study_aborad_ticket);
				break;
			case LdbPresent.PresentType.SpecialStudyAbroadTicket:
				dictionary.Add(presentType, table.Special_Study_aborad_ticket);
				break;
			}
		}
		// Gacha ticket holdings keyed by the numeric id parsed from Gacha_ticket's keys; int.Parse
		// throws on a key that is not a number.
		Dictionary<int, int> dictionary2 = new Dictionary<int, int>();
		foreach (string key in table.Gacha_ticket.Keys)
		{
			int num = int.Parse(key);
			dictionary2.Add(num, table.GetGachaTicketNum(num));
		}
		LdbPresent table3 = LDBManager.Instance.GetTable<LdbPresent>();
		for (int i = 0; i < table3.Presents.Length; i++)
		{
			LdbPresent.Present present = table3.Presents[i];
			// In All mode nothing is skipped, in NotPlayerAll only players are skipped, and in
			// Single or None mode every present is skipped.
			if ((present.type == LdbPresent.PresentType.Player || select_present_type != GetPresentType.NotPlayerAll) && select_present_type != GetPresentType.All)
			{
				continue;
			}
			if (present.type == LdbPresent.PresentType.GachaTicket)
			{
				// Gacha tickets are counted per ticket id, so the running total in dictionary2 is
				// looked up by present.param, not by type. A ticket id missing from Gacha_ticket
				// starts from its current count.
				if (!dictionary2.ContainsKey(present.param))
				{
					dictionary2.Add(present.param, table.GetGachaTicketNum(present.param));
				}
				if (CheckStockOver(present, dictionary2[present.param]))
				{
					dictionary2[present.param] += present.num;
					getPresentList.Add(present);
				}
			}
			else if (present.type == LdbPresent.PresentType.TacticalSkill || present.type == LdbPresent.PresentType.TacticalSkillSlot || present.type == LdbPresent.PresentType.Exp || present.type == LdbPresent.PresentType.Uniform || present.type == LdbPresent.PresentType.Emblem || present.type == LdbPresent.PresentType.GbPass)
			{
				// These types have no case with a ceiling in CheckStockOver, so it returns true
				// and they are always accepted.
				if (CheckStockOver(present))
				{
					getPresentList.Add(present);
				}
			}
			else if (present.type == LdbPresent.PresentType.Money)
			{
				// Money keeps its own long running total through CheckStockOverMoney, because
				// CheckStockOver's money case ignores curNum and rereads table.Money.
				int num2 = present.num;
				if (CheckStockOverMoney(value, num2))
				{
					value += num2;
					getPresentList.Add(present);
				}
			}
			else if (CheckStockOver(present, dictionary[present.type]))
			{
				// Example: with 99990 golden balls and two presents of 5, the first makes 99995
				// and is taken; the second would make 100000, above 99999, so it is refused and
				// TEXT_GB_IS_FULL is queued.
				dictionary[present.type] += present.num;
				getPresentList.Add(present);
			}
			// Only accepted presents count toward the ten; refused ones are passed over and the
			// walk goes on.
			if (getPresentList.Count == 10)
			{
				break;
			}
		}
		// When anything was accepted it is received and refusals stay queued unseen here; only
		// when nothing was accepted is the first refusal shown.
		if (getPresentList.Count > 0)
		{
			StartCoroutine("_updatePresentInfo", select_present_type);
		}
		else if (stockOverList.Count > 0)
		{
			ShowStockOverPopup();
		}
	}

	/// <summary>
	/// Cancel path of the confirmation popup; drops any selection.
	/// </summary>
	private void OnNoResist()
	{
		getPresentList.Clear();
	}

	/// <summary>
	/// Sets is_receive to 1 on the first UnReceivedPresents entry whose id matches each chosen
	/// present. It then refetches the list with a connecting popup up and rebuilds the new-tab
	/// banners, as _refresh does. Only OnGetNwFinish ends the wait, so this needs the callback that
	/// _refresh registered.
	/// </summary>
	private IEnumerator _updatePresentInfo(GetPresentType present_type)
	{
		LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
		for (int j = 0; j < getPresentList.Count; j++)
		{
			for (int i = 0; i < lp.UnReceivedPresents.Length; i++)
			{
				if (getPresentList[j].present_id == lp.UnReceivedPresents[i].present_id)
				{
					lp.UnReceivedPresents[i].is_receive = 1;
					break;
				}
			}
		}
		if (connectingPopup == null)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		isNetworkingPresentList = true;
		lp.GetNetworkPresentList();
		while (isNetworkingPresentList)
		{
			yield return null;
		}
		// Object.Destroy is deferred to the end of the frame, so childCount holds steady and
		// indexing reaches every old banner; the yield below lets them go before new ones are
		// added, so Reposition sees only the new set.
		for (int z = 0; z < newPanelBannerParent.transform.childCount; z++)
		{
			Transform child = newPanelBannerParent.transform.GetChild(z);
			if (child != null)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		yield return null;
		if (lp.Presents.Length > 0)
		{
			bool allFlag = true;
			string lastName = null;
			for (int k = 0; k < lp.Presents.Length && k < 99; k++)
			{
				GameObject obj = NGUITools.AddChild(newPanelBannerParent, bannerPrefab);
				obj.GetComponent<PresentBanner>().Init(lp.Presents[k], GetPresent);
				// allFlag stays true only while every banner built so far is a player; one
				// non-player turns it false for the rest of the loop.
				if (lp.Presents[k].type == LdbPresent.PresentType.Player && allFlag)
				{
					allFlag = true;
				}
				else
				{
					allFlag = false;
				}
				if (k == lp.Presents.Length - 1)
				{
					lastName = obj.name;
				}
			}
			if (allFlag)
			{
				getNotPlayerButton.isEnabled = false;
			}
			// Full list height at 120 per present, taken from the uncapped count.
			float num = (banner_height + 2f) * (float)lp.Presents.Length;
			// Zero is GetPresentType.Single. After a bulk receive, or with three or fewer presents
			// left, the scroll returns to its defaults.
			if (select_present_type != 0 || lp.Presents.Length <= 3)
			{
				scrollPanel.gameObject.transform.localPosition = def_scrPane_pos;
				scrollPanel.clipRange = def_scrPane_clip_pos;
			}
			else
			{
				// After a single receive the view shifts only when receive_clip_pos - 195 is at or
				// below -(previous size - 120). Example: a previous size of 1180.5 gives -1060.5;
				// a saved clip y of -900 gives -1095, so the shift is -34.5: panel y drops 34.5
				// and clip y rises 34.5.
				float num2 = receive_list_size;
				float num3 = 0f - (num2 - banner_height - 2f);
				float num4 = receive_clip_pos - 195f;
				if (num4 <= num3)
				{
					float num5 = num4 - num3;
					Vector3 localPosition = scrollPanel.gameObject.transform.localPosition;
					localPosition.y += num5;
					scrollPanel.gameObject.transform.localPosition = localPosition;
					Vector4 clipRange = scrollPanel.clipRange;
					clipRange.y -= num5;
					scrollPanel.clipRange = clipRange;
				}
			}
			// Stores this build's size for the next single receive to compare against.
			receive_list_size = num - 19.5f;
		}
		else
		{
			HideScrollPanel();
		}
		newPanelBannerParent.GetComponent<UIGrid>().Reposition();
		// Closing and clearing connectingPopup lets the next coroutine open a fresh one.
		connectingPopup.GetComponent<SeqPopup>().Close();
		connectingPopup = null;
	}

	private void OnPopupFinish()
	{
		isShowingPopup = false;
	}

	/// <summary>
	/// Starts _refresh by name; with network false it rebuilds from the table's current data
	/// without fetching.
	/// </summary>
	private void Refresh(bool network)
	{
		StartCoroutine("_refresh", network);
	}

	/// <summary>
	/// Registers OnGetNwFinish on the present table, optionally fetches, then rebuilds the new-tab
	/// banners with the same capping, button and scroll rules as _updatePresentInfo.
	/// </summary>
	private IEnumerator _refresh(bool network)
	{
		LdbPresent presentTable = LDBManager.Instance.GetTable<LdbPresent>();
		if (connectingPopup == null)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
		if (network)
		{
			// This registration is also what ends the network wait in _updatePresentInfo.
			presentTable.onGetNwFinish = OnGetNwFinish;
			isNetworkingPresentList = true;
			presentTable.GetNetworkPresentList();
			while (isNetworkingPresentList)
			{
				yield return null;
			}
		}
		Transform bannerRoot = newPanelBannerParent.transform;
		for (int index = 0; index < bannerRoot.childCount; index++)
		{
			Transform banner = bannerRoot.GetChild(index);
			if (banner != null)
			{
				UnityEngine.Object.Destroy(banner.gameObject);
			}
		}
		yield return null;
		LdbPresent.Present[] presents = presentTable.Presents;
		if (presents.Length > 0)
		{
			bool onlyPlayers = true;
			for (int index = 0; index < presents.Length && index < BANNER_MAX; index++)
			{
				GameObject bannerObject = NGUITools.AddChild(newPanelBannerParent, bannerPrefab);
				bannerObject.GetComponent<PresentBanner>().Init(presents[index], GetPresent, true, null, null);
				// True only if each of the first 99 presents is a player; the not-player bulk
				// button is then disabled, since that mode would skip every banner shown.
				onlyPlayers = onlyPlayers && presents[index].type == LdbPresent.PresentType.Player;
			}
			if (onlyPlayers)
			{
				getNotPlayerButton.isEnabled = false;
			}
			float listSize = (banner_height + 2f) * presents.Length;
			Transform panelTransform = scrollPanel.gameObject.transform;
			if (select_present_type != GetPresentType.Single || presents.Length <= 3)
			{
				panelTransform.localPosition = def_scrPane_pos;
				scrollPanel.clipRange = def_scrPane_clip_pos;
			}
			else
			{
				// receive_list_size still holds the previous build's size at this point; it is
				// overwritten only after the shift.
				float lowestClip = -(receive_list_size - banner_height - 2f);
				float targetClip = receive_clip_pos - 195f;
				if (targetClip <= lowestClip)
				{
					float shift = targetClip - lowestClip;
					Vector3 panelPosition = panelTransform.localPosition;
					panelPosition.y += shift;
					panelTransform.localPosition = panelPosition;
					Vector4 clip = scrollPanel.clipRange;
					clip.y -= shift;
					scrollPanel.clipRange = clip;
				}
			}
			receive_list_size = listSize - 19.5f;
		}
		else
		{
			HideScrollPanel();
		}
		newPanelBannerParent.GetComponent<UIGrid>().Reposition();
		connectingPopup.GetComponent<SeqPopup>().Close();
		connectingPopup = null;
	}

	/// <summary>
	/// Called by the present table when a fetch ends; releases whichever coroutine is polling the
	/// flag.
	/// </summary>
	private void OnGetNwFinish()
	{
		isNetworkingPresentList = false;
	}

	/// <summary>
	/// Returns true when adding present.num keeps the type within its ceiling; otherwise queues the
	/// type's message once and returns false. A curNum of -1 means read the holding from LdbUser,
	/// while bulk receive passes a running total. Ceilings are 99999 for balls, tickets and
	/// bottles, int.MaxValue for friend points and both medals, and uint.MaxValue for money; types
	/// with no ceiling case pass.
	/// </summary>
	private bool CheckStockOver(LdbPresent.Present present, int curNum = -1)
	{
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		string text = null;
		switch (present.type)
		{
		case LdbPresent.PresentType.Player:
			if (curNum == -1)
			{
				curNum = LDBManager.Instance.GetTable<LdbMyPlayer>().Players.Length;
			}
			// Players are judged by CheckPlayerMaxOver() plus present.num being above zero: -2 + 3
			// = 1 is refused, -2 + 2 = 0 passes.
			if (0 < table.CheckPlayerMaxOver() + present.num)
			{
				text = TEXT_PLAYER_STOCK_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.GoldenBall:
			if (curNum == -1)
			{
				curNum = table.Golden_ball;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_GB_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.GachaTicket:
			if (curNum == -1)
			{
				curNum = table.GetGachaTicketNum(present.param);
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.ContinueTicket:
			if (curNum == -1)
			{
				curNum = table.Continue_ticket;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.PlayerMaxTicket:
			if (curNum == -1)
			{
				curNum = table.Player_max_increase_ticket;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.LoungeMaxTicket:
			if (curNum == -1)
			{
				curNum = table.Lounge_player_max_increase_ticket;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.FriendMaxTicket:
			if (curNum == -1)
			{
				curNum = table.Friend_max_increase_ticket;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.Money:
		{
			// Money always reads table.Money whatever curNum is; the long sum is compared with
			// uint.MaxValue, 4294967295.
			long num = 0L;
			num = table.Money;
			if (num + present.num > uint.MaxValue)
			{
				text = TEXT_COIN_IS_FULL;
			}
			break;
		}
		case LdbPresent.PresentType.FriendPoint:
			if (curNum == -1)
			{
				curNum = table.Friendship_point;
			}
			// Widened to long so the sum can't wrap: 2147483600 + 100 gives 2147483700, above
			// int.MaxValue, where int math would go negative and pass.
			if ((long)curNum + (long)present.num > int.MaxValue)
			{
				text = TEXT_FP_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.RecoverBottle:
			if (curNum == -1)
			{
				curNum = table.Recovery_bottle;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_RECOVERY_BOTTLE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.BpRecoveryBottle:
			if (curNum == -1)
			{
				curNum = table.Bp_Recovery_bottle;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_BP_RECOVERY_BOTTLE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.CpRecoveryBottle:
			if (curNum == -1)
			{
				curNum = table.Cp_Recovery_bottle;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_CP_RECOVERY_BOTTLE_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.Medal:
			if (curNum == -1)
			{
				curNum = table.Medal;
			}
			if ((long)curNum + (long)present.num > int.MaxValue)
			{
				text = TEXT_MEDAL_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.RareMedal:
			if (curNum == -1)
			{
				curNum = table.Rare_medal;
			}
			if ((long)curNum + (long)present.num > int.MaxValue)
			{
				text = TEXT_RARE_MEDAL_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.StudyAbroadTicket:
			if (curNum == -1)
			{
				curNum = table.Study_aborad_ticket;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.SpecialStudyAbroadTicket:
			if (curNum == -1)
			{
				curNum = table.Special_Study_aborad_ticket;
			}
			if (curNum + present.num > 99999)
			{
				text = TEXT_TICKET_IS_FULL;
			}
			break;
		case LdbPresent.PresentType.TacticalSkill:
		case LdbPresent.PresentType.TacticalSkillSlot:
		case LdbPresent.PresentType.Exp:
		case LdbPresent.PresentType.Uniform:
		case LdbPresent.PresentType.Emblem:
		case LdbPresent.PresentType.GbPass:
			break;
		}
		if (text != null)
		{
			// Several refusals of one kind queue one message, so the popup chain never repeats a
			// text.
			if (!stockOverList.Contains(text))
			{
				stockOverList.Add(text);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Money check against a caller-supplied total: 4294967290 plus 10 exceeds uint.MaxValue, so
	/// TEXT_COIN_IS_FULL is queued and false returned.
	/// </summary>
	private bool CheckStockOverMoney(long _money, int presentNum)
	{
		string text = null;
		if (_money + presentNum > uint.MaxValue)
		{
			text = TEXT_COIN_IS_FULL;
		}
		if (text != null)
		{
			if (!stockOverList.Contains(text))
			{
				stockOverList.Add(text);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows and removes the first queued message; if any remain, the popup's button calls this
	/// method again, so messages appear one after another. The list must be non-empty, and both
	/// callers call it only after a refusal has queued at least one.
	/// </summary>
	private void ShowStockOverPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().message.text = stockOverList[0];
		// Only this message text switches the popup title to the matching unrelease title.
		if (string.Equals(stockOverList[0], TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_MESSAGE))
		{
			gameObject.GetComponent<ui_popup_message>().SetTitle(TEXT_TACTICAL_SKILL_SLOT_UNRELEASE_TITLE);
		}
		gameObject.GetComponent<ResizePopup>().SizeToFit();
		stockOverList.RemoveRange(0, 1);
		if (stockOverList.Count > 0)
		{
			gameObject.GetComponent<OneButtonPopup>().onTouchButton = ShowStockOverPopup;
		}
	}

	/// <summary>
	/// Empty-list state: hides the scroll panel and bar, disables both bulk buttons and shows the
	/// no-item label; nothing in this class turns them back on.
	/// </summary>
	private void HideScrollPanel()
	{
		scrollPanel.enabled = false;
		scrollBar.enabled = false;
		getAllButton.isEnabled = false;
		getNotPlayerButton.isEnabled = false;
		noItemLabel.enabled = true;
	}

	private void ShowReceiveNotPlayerAllPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("選手以外の最新10件のアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	private void ShowReceiveAllPopup()
	{
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		gameObject.GetComponent<ui_popup_message>().SetMessage("最新10件のアイテムを受け取りました");
		gameObject.GetComponent<ResizePopup>().SizeToFit();
	}

	private void Tutorial_0()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(250));
	}

	private void Tutorial_1()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(146));
	}

	private void Tutorial_2()
	{
		TutorialManager.ShowTheSmallSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(251));
	}

	/// <summary>
	/// Ends the tutorial and clears isShowingPopup, as OnPopupFinish does.
	/// </summary>
	private void Tutorial_3()
	{
		isShowingPopup = false;
		TutorialManager.FinalizeTutorial();
	}

	/// <summary>
	/// Back handler set in Awake; ignored during a scene change, it uses TouchBackMyPage when the
	/// previous screen prefab is "ui_pre_mypage" and TouchBack otherwise.
	/// </summary>
	private void TouchBackButton()
	{
		if (!SequenceManager.Instance.IsChanging())
		{
			if (SequenceManager.Instance.PrebPrefabName != "ui_pre_mypage")
			{
				TouchBack();
			}
			else
			{
				TouchBackMyPage();
			}
		}
	}

	private void TouchNewTab()
	{
		ChangeTab(TabType.New);
	}

	private void TouchPossesionTab()
	{
		ChangeTab(TabType.Possesion);
	}

	/// <summary>
	/// Ignored during a scene change or when the tab is already current; the chosen tab moves to z
	/// -1 and is tinted white, the other goes back to z 0 and gray.
	/// </summary>
	private void ChangeTab(TabType type)
	{
		if (!SequenceManager.Instance.IsChanging() && type != tabType)
		{
			tabType = type;
			if (tabType == TabType.New)
			{
				newTab.transform.localPosition = new Vector3(0f, 0f, -1f);
				possessionTab.transform.localPosition = Vector3.zero;
				ChangeColor(newTab, Color.white, 0);
				ChangeColor(possessionTab, Color.gray, 1);
				newPanel.SetActive(value: true);
				possessionPanel.SetActive(value: false);
				// Possession banners are destroyed on leaving that tab, so every visit rebuilds
				// them from current holdings.
				for (int i = 0; i < possessionPanelBannerParent.transform.childCount; i++)
				{
					Transform child = possessionPanelBannerParent.transform.GetChild(i);
					UnityEngine.Object.Destroy(child.gameObject);
				}
			}
			else if (tabType == TabType.Possesion)
			{
				newTab.transform.localPosition = Vector3.zero;
				possessionTab.transform.localPosition = new Vector3(0f, 0f, -1f);
				ChangeColor(newTab, Color.gray, 0);
				ChangeColor(possessionTab, Color.white, 1);
				newPanel.SetActive(value: false);
				possessionPanel.SetActive(value: true);
				possessionPanel.transform.localPosition = Vector3.zero;
				LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
				// Builds a banner for each POSSESSION_ITEM_DATA entry whose holding is above zero,
				// in array order; a type without a case stays at 0 and is never shown.
				for (int j = 0; j < POSSESSION_ITEM_DATA.Length; j++)
				{
					int num = 0;
					switch (POSSESSION_ITEM_DATA[j].type)
					{
					case LdbPresent.PresentType.RecoverBottle:
						num = table.Recovery_bottle;
						break;
					case LdbPresent.PresentType.BpRecoveryBottle:
						num = table.Bp_Recovery_bottle;
						break;
					case LdbPresent.PresentType.CpRecoveryBottle:
						num = table.Cp_Recovery_bottle;
						break;
					case LdbPresent.PresentType.ContinueTicket:
						num = table.Continue_ticket;
						break;
					case LdbPresent.PresentType.PlayerMaxTicket:
						num = table.Player_max_increase_ticket;
						break;
					case LdbPresent.PresentType.LoungeMaxTicket:
						num = table.Lounge_player_max_increase_ticket;
						break;
					case LdbPresent.PresentType.FriendMaxTicket:
						num = table.Friend_max_increase_ticket;
						break;
					case LdbPresent.PresentType.Medal:
						num = table.Medal;
						break;
					case LdbPresent.PresentType.RareMedal:
						num = table.Rare_medal;
						break;
					case LdbPresent.PresentType.StudyAbroadTicket:
						num = table.Study_aborad_ticket;
						break;
					case LdbPresent.PresentType.SpecialStudyAbroadTicket:
						num = table.Special_Study_aborad_ticket;
						break;
					case LdbPresent.PresentType.TreasureBoxGold:
						num = table.Treasure_box_gold;
						break;
					case LdbPresent.PresentType.TreasureBoxSilver:
						num = table.Treasure_box_silver;
						break;
					case LdbPresent.PresentType.TreasureBoxKey:
						num = table.Treasure_box_key;
						break;
					case LdbPresent.PresentType.BadgeBronze:
						num = table.Badge_bronze;
						break;
					case LdbPresent.PresentType.BadgeSilver:
						num = table.Badge_silver;
						break;
					case LdbPresent.PresentType.BadgeGold:
						num = table.Badge_gold;
						break;
					}
					if (num > 0)
					{
						LdbPresent.Present present = default(LdbPresent.Present);
						present.type = POSSESSION_ITEM_DATA[j].type;
						present.param = 1;
						present.name = POSSESSION_ITEM_DATA[j].name;
						// Holdings appear as POSSESSION_ITEM_X followed by the count, so a count
						// of 3 is appended straight after the prefix.
						present.explanation = POSSESSION_ITEM_X + num;
						GameObject obj = NGUITools.AddChild(possessionPanelBannerParent, bannerPrefab);
						obj.GetComponent<PresentBanner>().Init(present);
					}
				}
				LdbGacha table2 = LDBManager.Instance.GetTable<LdbGacha>();
				List<int> list = new List<int>();
				foreach (string key in table.Gacha_ticket.Keys)
				{
					list.Add(int.Parse(key));
				}
				// Gacha tickets follow the items, sorted by numeric id so 2 comes before 10, and
				// only those with a count above zero get a banner.
				list.Sort();
				foreach (int item in list)
				{
					int gachaTicketNum = table.GetGachaTicketNum(item);
					if (gachaTicketNum > 0)
					{
						LdbPresent.Present present2 = default(LdbPresent.Present);
						present2.type = LdbPresent.PresentType.GachaTicket;
						present2.param = item;
						present2.name = table2.GetGachaTicketName(item);
						present2.explanation = POSSESSION_ITEM_X + gachaTicketNum;
						GameObject obj2 = NGUITools.AddChild(possessionPanelBannerParent, bannerPrefab);
						obj2.GetComponent<PresentBanner>().Init(present2);
					}
				}
				possessionPanelBannerParent.GetComponent<UIGrid>().Reposition();
			}
		}
	}

	/// <summary>
	/// Tints every widget under go: widgets named "Line" get TAB_LINE_COLOR[lineColorIndex]
	/// multiplied channel by channel by color, and others get color as is. With Color.gray
	/// (0.5,0.5,0.5,1), a line color of (0.8,0.4,0.2,1) becomes (0.4,0.2,0.1,1); white leaves it
	/// unchanged.
	/// </summary>
	private void ChangeColor(GameObject go, Color color, int lineColorIndex)
	{
		UIWidget[] componentsInChildren = go.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget uIWidget in componentsInChildren)
		{
			if (uIWidget.name.Equals("Line"))
			{
				Color color2 = TAB_LINE_COLOR[lineColorIndex];
				color2.r *= color.r;
				color2.g *= color.g;
				color2.b *= color.b;
				color2.a *= color.a;
				uIWidget.color = color2;
			}
			else
			{
				uIWidget.color = color;
			}
		}
	}
}
