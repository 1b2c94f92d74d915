/*
 * Drives the Kakusei screen for one base player. A player set into the base frame, by drag or
 * through SetBasePlayer, gets an icon, a list of required coach partners, a preview of the result
 * and a cost, and the button is enabled once the player is at max level and the money covers the
 * cost. OnClickKakuseiButton runs a chain of checks (deck cost overflow, coaches still in decks,
 * locked or studying coaches) and then opens a dialog; the confirmation OK calls EvolvePlayer.
 * EvolvePlayer starts the server-side Kakusei with OnKakuseiFinish as the callback, which plays
 * the effect, clears the coach boxes and resets through Disable. The methods share state such as
 * selectedPlayerId, basePlayer, requiredCoachArray, costKakusei and the per-deck flag arrays, and
 * Disable is the single reset point for all of it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Kakusei_Popup : SeqBase
{
	public GameObject button;
	public UISprite buttonText;
	public GameObject buttonDisabled;

	public GameObject iconFrameBase;
	public GameObject iconFrameBaseBg;
	public GameObject iconFrameKakuseiGo;
	public GameObject iconFrameKakuseiGoBg;

	public Kakusei_Dialog kakuseiDialog;

	/// <summary>
	/// Placeholder until Start copies the base frame background's sprite color here;
	/// EnableWithPlayerIcon writes it back onto both frame backgrounds.
	/// </summary>
	private Color iconFrameColor = Color.magenta;

	private GameObject basePlayer;
	private GameObject basePlayerAdvanced;
	private IKB_DragDropContainer ddcBase;
	private IKB_DragDropHighlight ddhBase;
	private IKB_Fukidashi fukidashiBase;

	public IKB_SelectPanel ikbSelectPanel;
	public GameObject selectTable;


	public IKB_TeamPanel ikbTeamPanel;

	public GameObject base_player
	{
		get
		{
			return basePlayer;
		}
	}

	private GameObject kakuseiEffect;

	public GameObject centerAnchor;


	/// <summary>
	/// -1 means no base player is selected. Most handlers test for &gt;= 0 before using it, and
	/// Disable sets it back to -1.
	/// </summary>
	private long selectedPlayerId = -1;
	public IKB_SelectPanel selectPanel;
	/// <summary>
	/// Snapshot of the base player's record, refreshed from the table by selectedPlayerId before
	/// each cost check and before EvolvePlayer. OnKakuseiFinish hands it to the effect, so it still
	/// describes the player as it was before the change.
	/// </summary>
	private LdbMyPlayer.MyPlayer basePlayerBeforeKakusei;
	/// <summary>
	/// Filled by EvolvePlayer and read by OnKakuseiFinish. The first list holds distinct required
	/// master ids and the second holds the management ids sent to the server.
	/// </summary>
	private List<int> preKakuseiCoachIdList;
	private List<long> preKakuseiCoachMngIdList;
	/// <summary>
	/// One flag per deck, in the same order as LdbDeck.decks. CheckCoachInDeck rebuilds it, and it
	/// is sent to the coach-in-deck dialog.
	/// </summary>
	private bool[] CoachInDeckFlags;

	/// <summary>
	/// Cost shown for the current base player. It is 0 when none is set, and
	/// OnClickDisabledKakuseiButton skips its money dialog in that case.
	/// </summary>
	int costKakusei = 0;
	public UILabel costLabel;

	public Touroku_Popup tourokuPopup;

	private LdbMyPlayer.MyPlayer[] requiredCoachArray;

	LdbMyPlayer ldb_myplayer;

	/// <summary>
	/// One flag per deck, set when that deck holds the base player and would exceed its cost cap
	/// after the change; it is passed to the cost-over dialog.
	/// </summary>
	private bool[] costOverFlags;

	private GameObject go_player_detail_popup;
	private PlayerMasterAsset pma;

	public LdbMyPlayer.MyPlayer[] RequiredCoachArray
	{
		get
		{
			return requiredCoachArray;
		}
	}

	void Awake()
	{
		ldb_myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
	}

	void Start()
	{
		// Captures the frame color before Disable runs, so the reset does not lose it.
		UISprite sp = iconFrameBaseBg.GetComponent<UISprite>();
		if (sp != null)
		{
			iconFrameColor = sp.color;
		}
		
		// At this point fukidashiBase is still unassigned, so Disable only resets the button,
		// label and panels.
		Disable();
		
		ddcBase = iconFrameBase.GetComponent<IKB_DragDropContainer>();
		ddhBase = iconFrameBase.GetComponent<IKB_DragDropHighlight>();
		ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
		fukidashiBase = iconFrameBase.GetComponentInChildren<IKB_Fukidashi>();
		if (fukidashiBase != null)
		{
			fukidashiBase.Hide();
		}
		InitDialogs();
	}

	void Update()
	{
		// While the frame is empty, this runs every frame. Disable has to tolerate repeated calls,
		// which it does through its null checks and the selectedPlayerId guard.
		if (ddcBase.IsEmpty())
		{
			if (fukidashiBase != null)
			{
				fukidashiBase.Hide();
			}
			Disable();
			ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
		}
	}
	
	public void OnFinishMakeTeamPanel()
	{
		// Consumes a preselected player id once and then clears it to -1, so a later rebuild of
		// the team panel does not set the same player again.
		if (IKB_MainSetting.Instance.default_set_ply_mng_id >= 0)
		{
			SetBasePlayer(IKB_MainSetting.Instance.default_set_ply_mng_id, true);
			ikbTeamPanel.SetIconMask(true, IKB_MainSetting.Instance.default_set_ply_mng_id);
			IKB_MainSetting.Instance.default_set_ply_mng_id = -1;
		}
	}
	private void InitDialogs()
	{
		if (kakuseiDialog != null)
		{
			// Each dialog box raises onClickButton with the index of the pressed button. Only the
			// confirmation and deck-cost-over handlers act on index 0.
			kakuseiDialog.coachInDeckDialogBox.onClickButton += this.OnClickButtonCoachInDeckDialog;
			kakuseiDialog.kakuseiConfirmationDialogBox.onClickButton += this.OnClickButtonKakuseiConfirmationDialog;
			kakuseiDialog.moneyInsufficientDialogBox.onClickButton += this.OnClickButtonMoneyInsufficientDialog;
			kakuseiDialog.deckCostOverDialogBox.onClickButton += this.OnClickButtonDeckCostOverDialog;
		}
	}

	/// <summary>
	/// 指定したインデックスのダイアログを表示します。
	/// </summary>
	private void ShowDialogBox(int dialogId)
	{
		// Silently does nothing when no dialog is assigned. The ids used in this class are 1
		// through 8.
		if (kakuseiDialog != null)
		{
			kakuseiDialog.Show(dialogId);
		}
	}

	private void OnClickButtonKakuseiConfirmationDialog(int buttonId)
	{
		// Dismisses first so the dialog is gone before EvolvePlayer puts up the waiting popup and
		// effect.
		kakuseiDialog.Dismiss();
		if (buttonId == 0)
		{
			//Ok Button
			EvolvePlayer();
		}
	}

	private void OnClickButtonCoachInDeckDialog(int buttonId)
	{
		kakuseiDialog.Dismiss();
		return;
	}
	private void OnClickButtonMoneyInsufficientDialog(int buttonId)
	{
		kakuseiDialog.Dismiss();
		return;
	}

	private void OnClickButtonDeckCostOverDialog(int buttonId)
	{
		kakuseiDialog.Dismiss();
		if (buttonId == 0)
		{
			//Ok Button
			Singleton<Footer>.Instance.Disabled();
			SequenceManager.Instance.HideFooter();
			ForceChangeSequence("ui_IKB_touroku");
			SequenceManager.Instance.ForcePopSequence();
			SequenceManager.Instance.CurGameObject.SendMessage("ShowTouroku");

			IKB_HeaderPanel ikbHeaderPanel = SequenceManager.Instance.CurGameObject.GetComponentInChildren<IKB_HeaderPanel>();
			if (ikbHeaderPanel != null)
			{
				Touroku_Popup tp = ikbHeaderPanel.tourokuHeaderPopup.GetComponent<Touroku_Popup>();
				if (tp != null)
				{
					tp.SetReturnIKBShowCommand("ShowKakusei", "ui_IKB_kakusei");
				}
			}

		}
	}

	private int CalculateCost(int level, int numCoach)
	{
		// Zero or negative inputs are raised to 1. For example, level 50 with 3 coaches gives
		// 50*100*3 = 15000, and level 50 with 0 coaches gives 5000.
		if (numCoach <= 0) numCoach = 1;
		if (level <= 0) level = 1;
		int ret = level * 100 * numCoach;
		return ret;
	}
	private bool CheckCoachInDeck()
	{
		// Returns true if any required coach sits in any deck's members or bench, and marks each
		// such deck in CoachInDeckFlags. This needs basePlayer to hold an IKB_IconPlayer.
		bool ret = false;

		LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
 
		IKB_IconPlayer ikbIconPlayer = basePlayer.GetComponent<IKB_IconPlayer>();
		
 		LdbMyPlayer.MyPlayer myPlayer = ikbIconPlayer.GetMyPlayer();
 
		LdbMyPlayer.MyPlayer[] requiredCoaches = GetRequiredCoaches(myPlayer.player_id);
		if (requiredCoaches != null)
		{
			int count = ldbDeck.decks.Length;
			// Reallocated on every call, so flags from an earlier base player never carry over.
			CoachInDeckFlags = new bool[count];
			foreach(LdbMyPlayer.MyPlayer requiredCoach in requiredCoaches)
			{
				for (int i = 0; i < count; i++)
				{
					bool isCoachInDeck = ldbDeck.CheckDeckMember(ldbDeck.decks[i].deck_id, requiredCoach.player_mng_id);
					if (!isCoachInDeck)
					{
						isCoachInDeck = ldbDeck.CheckDeckBench(ldbDeck.decks[i].deck_id, requiredCoach.player_mng_id);
					}
					if (isCoachInDeck)
					{
						CoachInDeckFlags[i] = true;
						ret = true;
					}
				}
			}
		}

		return ret;
	}

	private bool CheckCurrentDeckCost()
	{
		bool ret = false;
		
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		
		// Checks only the current deck, using the calls with no deck argument. For example, a
		// total of 105 against a max of 100 plus a bonus of 3 (103) counts as over and shows
		// dialog 4.
		int totalCost = UI_get_comm_datas.GetTotalCostMyDeck() + UI_get_comm_datas.GetBenchTotalCostMyDeck() + UI_get_comm_datas.GetHeadCoachCostMyDeck();
		int maxCost = ldbUser.Formation_cost_max;

		maxCost += UI_get_comm_datas.GetBonusCostMyDeck();

		Debug.Log("Deck Cost Is : " + totalCost + " / " + maxCost);

		if (totalCost > maxCost)
		{
			ShowDialogBox(4);
			ret = true;
		}

		return ret;
	}

	private void OnClickDisabledKakuseiButton()
	{
		// Explains why the button is disabled. A level below max shows dialog 6, required coaches
		// in a deck return with no dialog, and a positive cost the money can't cover shows dialog
		// 3.
		if ((selectedPlayerId >= 0) && (null != ikbTeamPanel))
		{
			long player_mng_id = selectedPlayerId;
			LdbMyPlayer.MyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(player_mng_id);
			int p_level = player.level;
			int p_master_id = UI_get_comm_datas.GetMasterId(player_mng_id);
			PlayerMasterAsset playerMaster = PlayerMasterManager.Instance.Get(p_master_id);
			//コーチのレベルが最大じゃないとき
			if (p_level < playerMaster.level_max)
			{
				ShowDialogBox(6);
				return;
			}
			else
			{
				//覚醒相手がデッキに1体以上含まれる
				bool isCoachInDeck = CheckCoachInDeck();
				if (isCoachInDeck)
				{
					return;
				}

				int haveMoney = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();

				if (costKakusei > 0 && haveMoney < costKakusei)
				{
					//所持GOLDが不足
					ShowDialogBox(3);
				}
			}
		}
	}

	private void OnClickKakuseiButton()
	{
		// The checks run in a fixed order and the first match opens its dialog and returns. Dialog
		// 2 is reached only when every check passes.
		if (SequenceManager.Instance.IsChanging() == true){
			return;
		}
		if (ThereAreAnyDeckWhoseCostWillExceedLimit())
		{
			if (ThereAreNoPlayerToChange())
			{
				// 現在設定中の選手から他に選手がいない場合
				GameObject.Find("Header Popup Kakusei").SendMessage("ShowDialogBox", 7);
				// Dialog 7 is shown when the deck cost would overflow and ThereAreNoPlayerToChange
				// reports exactly 11 qualifying players.
				return;
			}
			//1体でも進化すると、デッキコスト上限を超えるデッキが存在する場合
			GameObject.Find("Header Popup Kakusei").SendMessage("ShowDialogBox", 5);
			// These SendMessage calls find their targets by object name, so the header popup and
			// dialog objects must exist under exactly these names.
			GameObject.Find("Cost Will Exceed Max Dialog Box").SendMessage("ShowContents", costOverFlags);
			return;
		}
		if (CheckCoachInDeck())
		{
			GameObject.Find("Header Popup Kakusei").SendMessage("ShowDialogBox", 1);
			GameObject.Find("Coach In Deck Dialog Box").SendMessage("ShowContents", CoachInDeckFlags);
			return;
		}
		IKB_IconPlayer[] IconPlayers =
			ikbSelectPanel.selectTable.GetComponentsInChildren<IKB_IconPlayer>();
		// Any locked or studying player icon in the select table blocks the action with dialog 8.
		foreach (IKB_IconPlayer IconPlayer in IconPlayers) {
			LdbMyPlayer.MyPlayer p = IconPlayer.GetMyPlayer();
			if (p.is_locked) {
				ShowDialogBox(8);
				return;
			}
			if (p.is_studying == 1) {
				ShowDialogBox(8);
				return;
			}
		}
		
		ShowDialogBox(2);
		return;
	}

	private bool ThereAreNoPlayerToChange()
	{
		LdbMyPlayer.MyPlayer[] playerArray = LDBManager.Instance.GetTable<LdbMyPlayer>().Players;
		int num = 0;
		// Counts owned players whose master position is below 4. The result is true only for
		// exactly 11, so 10 or 12 both give false.
		for (int i = 0; i < playerArray.Length; i++)
		{
			LdbMyPlayer.MyPlayer mp = playerArray[i];
			int masterId = mp.player_id;
			PlayerMasterAsset master = PlayerMasterManager.Instance.Get(masterId);
			int position = master.position;
			if (position < 4) {
				num += 1;
			}
		}
		return (num == 11);
	}

	private bool ThereAreAnyDeckWhoseCostWillExceedLimit()
	{
		// Outside Kakusei mode this always reports no overflow.
		if (IKB_MainSetting.ScreenMode.Kakusei != IKB_MainSetting.Instance.screenMode) {
			return false;
		}
		
		if ((selectedPlayerId >= 0) && (null != ldb_myplayer)) {
			this.basePlayerBeforeKakusei = ldb_myplayer.GetPlayerByMngId(selectedPlayerId);
		}
		
		// basePlayerに関する情報を求めておく。
		LdbMyPlayer.MyPlayer basePlayerBeforeKakusei = this.basePlayerBeforeKakusei;
		long baseMngId = basePlayerBeforeKakusei.player_mng_id;
		int basePlayerId = UI_get_comm_datas.GetMasterId(baseMngId);
		PlayerMasterAsset basePlayerBeforeKakuseiMaster = PlayerMasterManager.Instance.Get(basePlayerId);
		//コストの上昇量を求める。
		int costOfPlayerBereKakusei = basePlayerBeforeKakuseiMaster.formation_cost;
		// The cost change comes from the formation_cost of the master after the change minus the
		// current one. For example, 14 - 10 gives +4.
		int trunId = basePlayerBeforeKakuseiMaster.after_awake_id;
		PlayerMasterAsset basePlayerAfterKakuseiMaster = PlayerMasterManager.Instance.Get(trunId);
		int costOfPlayerAfterKakusei = basePlayerAfterKakuseiMaster.formation_cost;
		int differnceOfCost = costOfPlayerAfterKakusei - costOfPlayerBereKakusei;
		
		//まずは現在のフォーメーション超え情報を求めておく。覚醒後、変わらない場合に対する配慮。
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int deckCount = LDBManager.Instance.GetTable<LdbDeck>().decks.Length;
		costOverFlags = new bool[deckCount];
		LdbDeck.Deck[] decks = LDBManager.Instance.GetTable<LdbDeck>().decks;
		for (int i = 0; i < deckCount; ++i) {
			// 現在のデッキのコストを求めておく。
			int costOfDeck = UI_get_comm_datas.GetTotalCostMyDeck(decks[i])
				+ UI_get_comm_datas.GetBenchTotalCostMyDeck(decks[i])
					+ UI_get_comm_datas.GetHeadCoachCostMyDeck(decks[i]);
			int costOfDeckAfterKakusei = costOfDeck + differnceOfCost;
			int costOverMax = ldbUser.Formation_cost_max;
			costOverMax += UI_get_comm_datas.GetBonusCostMyDeck(decks[i]);
			// A deck is flagged only if it contains the base player. For example, a deck cost of
			// 98 + 4 = 102 against a max of 100 plus 0 bonus is flagged, while the same numbers on
			// a deck without the player are not.
			if (this.CheckDeckMember(i, baseMngId) && costOfDeckAfterKakusei > costOverMax) {
				this.costOverFlags[i] = true;
			}
		}
		//覚醒対象のベースプレイヤーが含まれるデッキが超えるか否かをサーチする。
		for (int i = 0; i < deckCount; ++i) {
			// Returns true on the first flagged deck, but the whole costOverFlags array is already
			// filled by this point for the dialog.
			if (costOverFlags[i])
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Checks the base player.
	/// if the player in a deck which cost will exceed limit, the result will return true.
	/// </summary>
	/// <returns>
	/// True if a deck containing the base player will exceed its cost limit.
	/// </returns>
	private bool IsSelectCoachInDecks()
	{
		//現在が覚醒モードではない場合(ガードを追加)
		if(IKB_MainSetting.ScreenMode.Kakusei != IKB_MainSetting.Instance.screenMode) {
			return false;
		}
		
		// Runs the same steps as ThereAreAnyDeckWhoseCostWillExceedLimit and overwrites the same
		// costOverFlags, so a change to one calculation needs the same change here.
		if ((selectedPlayerId >= 0) && (null != ldb_myplayer))
		{
			this.basePlayerBeforeKakusei = ldb_myplayer.GetPlayerByMngId(selectedPlayerId);
		}
		// basePlayerに関する情報を求めておく。
		LdbMyPlayer.MyPlayer basePlayerBeforeKakusei = this.basePlayerBeforeKakusei;
		long baseMngId = basePlayerBeforeKakusei.player_mng_id;
		int basePlayerId = UI_get_comm_datas.GetMasterId(baseMngId);
		PlayerMasterAsset basePlayerBeforeKakuseiMaster = PlayerMasterManager.Instance.Get(basePlayerId);
		//コストの上昇量を求める。
		int costOfPlayerBereKakusei = basePlayerBeforeKakuseiMaster.formation_cost;
		int trunId = basePlayerBeforeKakuseiMaster.after_awake_id;
		PlayerMasterAsset basePlayerAfterKakuseiMaster = PlayerMasterManager.Instance.Get(trunId);
		int costOfPlayerAfterKakusei = basePlayerAfterKakuseiMaster.formation_cost;
		int differnceOfCost = costOfPlayerAfterKakusei - costOfPlayerBereKakusei;
		
		//まずは現在のフォーメーション超え情報を求めておく。覚醒後、変わらない場合に対する配慮。
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int deckCount = LDBManager.Instance.GetTable<LdbDeck>().decks.Length;
		costOverFlags = new bool[deckCount];
		LdbDeck.Deck[] decks = LDBManager.Instance.GetTable<LdbDeck>().decks;
		for (int i = 0; i < deckCount; ++i) {
			// 現在のデッキのコストを求めておく。
			int costOfDeck = UI_get_comm_datas.GetTotalCostMyDeck(decks[i])
					+ UI_get_comm_datas.GetBenchTotalCostMyDeck(decks[i])
						+ UI_get_comm_datas.GetHeadCoachCostMyDeck(decks[i]);
			int costOfDeckAfterKakusei = costOfDeck + differnceOfCost;
			int costOverMax = ldbUser.Formation_cost_max;
			costOverMax += UI_get_comm_datas.GetBonusCostMyDeck(decks[i]);
			if (this.CheckDeckMember(i, baseMngId) && costOfDeckAfterKakusei > costOverMax) {
				this.costOverFlags[i] = true;
			}
		}
		//覚醒対象のベースプレイヤーが含まれるデッキが超えるか否かをサーチする。
		for (int i = 0; i < deckCount; ++i) {
			if (costOverFlags[i])
				return true;
		}
		return false;
	}

	private bool CheckDeckMember(int index, long mngId)
	{
		// Checks the keyman, ck, fk and pk slots, the player list and the bench list of the deck
		// at index. index must be valid for LdbDeck.decks, and a null player or bench array is
		// skipped.
		bool isTrue = false;
		LdbDeck.Deck[] deckArray = LDBManager.Instance.GetTable<LdbDeck>().decks;
		if (deckArray[index].keyman_player_mng_id == mngId) {
			isTrue = true;
		}
		if (deckArray[index].ck_player_mng_id == mngId) {
			isTrue = true;
		}
		if (deckArray[index].fk_player_mng_id == mngId) {
			isTrue = true;
		}
		if (deckArray[index].pk_player_mng_id == mngId) {
			isTrue = true;
		}
		if (deckArray[index].player_mng_id != null)
		{
			int lenPlayer = deckArray[index].player_mng_id.Length;
			for (int j = 0; j < lenPlayer; j++)
			{
				if (deckArray[index].player_mng_id[j] == mngId)
				{
					isTrue = true;
					break;
				}
			}
		}
		if (deckArray[index].bench_info.player_mng_ids != null)
		{
			int lenBench = deckArray[index].bench_info.player_mng_ids.Length;
			for (int j = 0; j < lenBench; j++)
			{
				if (deckArray[index].bench_info.player_mng_ids[j] == mngId)
				{
					isTrue = true;
					break;
				}
			}
		}
		return isTrue;
	}

private LdbMyPlayer.MyPlayer[] GetKakuseiPlayerCoaches(int basePlayerId )
		{
				
				// Returns every unlocked, non-studying owned player, from both Players and
				// StaffroomPlayers, whose master id matches one of the five awake_coach slots.
				// Returns null when the base master is not found.
				List<LdbMyPlayer.MyPlayer> list = null;
				LdbMyPlayer.MyPlayer[] arrayCoach = null;
				PlayerMasterAsset basePlayer = PlayerMasterManager.Instance.Get(basePlayerId);
				if (basePlayer != null) {
						LdbMyPlayer.MyPlayer[] array1 = LDBManager.Instance
				.GetTable<LdbMyPlayer> ().Players;
						LdbMyPlayer.MyPlayer[] array2 = LDBManager.Instance
				.GetTable<LdbMyPlayer> ().StaffroomPlayers;
						 LdbMyPlayer.MyPlayer[] array = new LdbMyPlayer.MyPlayer[array1.Length + array2.Length];
						array1.CopyTo (array, 0);
						array2.CopyTo (array, array1.Length);
						if (array != null) {
								list = new List<LdbMyPlayer.MyPlayer> ();
								foreach (LdbMyPlayer.MyPlayer info in array) {
										// The else-if chain adds a player only once even if its id
										// appears in several slots, but every owned copy of a
										// matching master is included.
										if ((info.is_locked == false) 
												&& (info.is_studying == 0)) {
												if (info.player_id == basePlayer.awake_coach_1) 
														list.Add (info);
												else if (info.player_id == basePlayer.awake_coach_2) 
														list.Add (info);
												else if (info.player_id == basePlayer.awake_coach_3) 
														list.Add (info);
												else if (info.player_id == basePlayer.awake_coach_4) 
														list.Add (info);
												else if (info.player_id == basePlayer.awake_coach_5) 
														list.Add (info);
										}
								}
						if (list != null) { 
						arrayCoach = list.ToArray ();
						}
					}
				}
				return arrayCoach;
				
		}


	private LdbMyPlayer.MyPlayer[] GetRequiredCoaches(int basePlayerId )
	{
		// Returns one entry per awake_coach slot that is above -1, in slot order, or null when the
		// base master is not found.
		List<LdbMyPlayer.MyPlayer> list = null;
		LdbMyPlayer.MyPlayer[] arrayCoach = null;
		
		PlayerMasterAsset basePlayer = PlayerMasterManager.Instance.Get(basePlayerId);
		if (basePlayer != null)
		{
			LdbMyPlayer ldbmyplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
			LdbMyPlayer.MyPlayer[] array1 = ldbmyplayer.Players;
			LdbMyPlayer.MyPlayer[] array2 = ldbmyplayer.StaffroomPlayers;
			LdbMyPlayer.MyPlayer[] array = new LdbMyPlayer.MyPlayer[array1.Length + array2.Length];
			array1.CopyTo(array, 0);
			array2.CopyTo(array, array1.Length);
			list = new List<LdbMyPlayer.MyPlayer>();
			
			if (basePlayer.awake_coach_1 >-1)
			{
				LdbMyPlayer.MyPlayer has_coach = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerById(basePlayer.awake_coach_1);
				// A player_id of 0 or less means the coach isn't owned. The entry is then filled
				// with the master id as both player_id and player_mng_id, which lets CanKakusei
				// match it by id later.
				if (has_coach.player_id <= 0) {
					has_coach.player_id = basePlayer.awake_coach_1;
					has_coach.player_mng_id = basePlayer.awake_coach_1;
				}
				else if(has_coach.is_locked || has_coach.is_studying == 1 || list.IndexOf( has_coach ) >= 0) {
					// If the first hit is locked, studying or already taken by an earlier slot,
					// this looks for another usable copy of that master not yet in the list. For
					// example, two slots needing master A with copies X and Y owned give [X, Y].
					// If no copy qualifies, the first hit is kept.
					foreach(LdbMyPlayer.MyPlayer info in array)
					{
						if(	basePlayer.awake_coach_1 == info.player_id
							&& info.is_locked == false
							&& info.is_studying == 0
							&& list.IndexOf( info ) == -1 )
						{
							has_coach = info;
							break;
						}
					}
				}
				// Added even when unusable, so the array length always equals the number of used
				// slots, and that length drives the cost calculation.
				list.Add(has_coach);
			}
			
			if (basePlayer.awake_coach_2 >-1)
			{
				LdbMyPlayer.MyPlayer has_coach = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerById(basePlayer.awake_coach_2);
				if (has_coach.player_id <= 0) {
					has_coach.player_id = basePlayer.awake_coach_2;
					has_coach.player_mng_id = basePlayer.awake_coach_2;
				}
				else if(has_coach.is_locked || has_coach.is_studying == 1 || list.IndexOf( has_coach ) >= 0 ) {
					foreach(LdbMyPlayer.MyPlayer info in array)
					{
						if(	basePlayer.awake_coach_2 == info.player_id
							&& info.is_locked == false
							&& info.is_studying == 0
							&& list.IndexOf( info ) == -1 )
						{
							has_coach = info;
							break;
						}
					}
				}
				list.Add(has_coach);
			}
			
			if (basePlayer.awake_coach_3 >-1)
			{
				LdbMyPlayer.MyPlayer has_coach = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerById(basePlayer.awake_coach_3);
				if (has_coach.player_id <= 0) {
					has_coach.player_id = basePlayer.awake_coach_3;
					has_coach.player_mng_id = basePlayer.awake_coach_3;
				}
				else if(has_coach.is_locked || has_coach.is_studying == 1 || list.IndexOf( has_coach ) >= 0 ) {
					foreach(LdbMyPlayer.MyPlayer info in array)
					{
						if(	basePlayer.awake_coach_3 == info.player_id
							&& info.is_locked == false
							&& info.is_studying == 0
							&& list.IndexOf( info ) == -1 )
						{
							has_coach = info;
							break;
						}
					}
				}
				list.Add(has_coach);
			}		
			
			if (basePlayer.awake_coach_4 >-1)
			{
				LdbMyPlayer.MyPlayer has_coach = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerById(basePlayer.awake_coach_4);
				if (has_coach.player_id <= 0) {
					has_coach.player_id = basePlayer.awake_coach_4;
					has_coach.player_mng_id = basePlayer.awake_coach_4;
				}
				else if(has_coach.is_locked || has_coach.is_studying == 1 || list.IndexOf( has_coach ) >= 0 ) {
					foreach(LdbMyPlayer.MyPlayer info in array)
					{
						if(	basePlayer.awake_coach_4 == info.player_id
							&& info.is_locked == false
							&& info.is_studying == 0
							&& list.IndexOf( info ) == -1 )
						{
							has_coach = info;
							break;
						}
					}
				}
				list.Add(has_coach);
			}
			
			if (basePlayer.awake_coach_5 >-1)
			{
				LdbMyPlayer.MyPlayer has_coach = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerById(basePlayer.awake_coach_5);
				if (has_coach.player_id <= 0) {
					has_coach.player_id = basePlayer.awake_coach_5;
					has_coach.player_mng_id = basePlayer.awake_coach_5;
				}
				else if(has_coach.is_locked || has_coach.is_studying == 1 || list.IndexOf( has_coach ) >= 0 ) {
					foreach(LdbMyPlayer.MyPlayer info in array)
					{
						if(	basePlayer.awake_coach_5 == info.player_id
							&& info.is_locked == false
							&& info.is_studying == 0
							&& list.IndexOf( info ) == -1)
						{
							has_coach = info;
							break;
						}
					}
				}
				list.Add(has_coach);
			}
			arrayCoach = list.ToArray();
		}
		return arrayCoach;
	}

	private void EvolvePlayer()
	{

		// Does nothing without a base icon. The effect and waiting popup below are created only if
		// no effect exists yet.
		if (basePlayer != null)
		{
			if ((selectedPlayerId >= 0) && (null != ldb_myplayer))
			{
				this.basePlayerBeforeKakusei = ldb_myplayer.GetPlayerByMngId(selectedPlayerId);
			}
			// 覚醒対象になっている選手の情報を求めておく
			LdbMyPlayer.MyPlayer basePlayerBeforeKakusei = this.basePlayerBeforeKakusei;
			long baseMngId = basePlayerBeforeKakusei.player_mng_id;
			int basePlayerId = basePlayerBeforeKakusei.player_id;
			Debug.Log("Base Player Id: " + basePlayerBeforeKakusei.player_id);
			Debug.Log("Base Player Mng Id: " + basePlayerBeforeKakusei.player_mng_id);
			PlayerMasterAsset basePlayerMasterAsset = PlayerMasterManager.Instance.Get(basePlayerId);
			if (basePlayerMasterAsset != null)
			{
				// 進化を開始したら画面全体を操作出来なくするエフェクト、もしくはコルーチンの進捗が進まないように排他制御してしまいましょう。
				if (kakuseiEffect == null)
				{
					ui_popup_waiting.Open(new Vector3(0, 0, -20));
					kakuseiEffect = NGUITools.AddChild(centerAnchor, Resources.Load("Prefabs/UI_Parts/PlayerMenu/KakuseiEffect") as GameObject);
					kakuseiEffect.SetActive(true);
					Vector3 localPosition = kakuseiEffect.transform.localPosition;
					// z -15 and scale 1 place the effect inside the center anchor, in front of the
					// frame content.
					localPosition.z = -15;
					kakuseiEffect.transform.localPosition = localPosition;
					Vector3 localScale = kakuseiEffect.transform.localScale;
					localScale.x = localScale.y = localScale.z = 1;
					kakuseiEffect.transform.localScale = localScale;
				}

				// 消えない情報を削除する際、事前に取得しておきましょう。
				if (null == preKakuseiCoachIdList)
				{
					preKakuseiCoachIdList = new List<int>();
				}
				if (null == preKakuseiCoachMngIdList)
				{
					preKakuseiCoachMngIdList = new List<long>();
				}
				// Both lists are cleared on every run, so ids from an earlier Kakusei never reach
				// the effect.
				preKakuseiCoachIdList.Clear();
				preKakuseiCoachMngIdList.Clear();
				
				// 覚醒したいプレイヤーとキーマンの情報を消失する前に保存しておく。
				// 必要なコーチ情報を取得
				LdbMyPlayer.MyPlayer[] requiredCoaches = GetRequiredCoaches(basePlayerId);
				// 膨れ上がったオブジェクトを利用できる一体以上覚醒完了している済み選手含め、使用可能なコーチ情報を取得
				LdbMyPlayer.MyPlayer[] kakuseiPlayerCoaches = GetKakuseiPlayerCoaches(basePlayerId);
				// コーチIDを比較して一致するものを探す
				foreach (LdbMyPlayer.MyPlayer requiredCoach in requiredCoaches)
				{
					// Master ids are stored without duplicates. The id list goes to the effect,
					// while the management ids are the ones the server consumes.
					if (false == preKakuseiCoachIdList.Contains(requiredCoach.player_id))
					{
						preKakuseiCoachIdList.Add(requiredCoach.player_id);
					}

					// Picks the first usable coach of the same master that isn't picked yet. For
					// example, required masters [A, A] with usable ids 11 and 12 give the id list
					// [A] and the management ids [11, 12].
					foreach (LdbMyPlayer.MyPlayer kakusei_coach in kakuseiPlayerCoaches)
					{
						if (requiredCoach.player_id == kakusei_coach.player_id
							&& false == preKakuseiCoachMngIdList.Contains(kakusei_coach.player_mng_id))
						{
							preKakuseiCoachMngIdList.Add(kakusei_coach.player_mng_id);
							break;
						}	
					}
				}

				// 覚醒コスト
				int requiredCoachCount = requiredCoaches.Length;
				// A local that hides the field, recomputed from the fresh snapshot with the same
				// formula used for the label.
				int costKakusei = CalculateCost(basePlayerBeforeKakusei.level, requiredCoachCount);

				long[] kakuseiCoachMngIds = preKakuseiCoachMngIdList.ToArray();

				LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
				// The callback is set before StartKakusei, so OnKakuseiFinish is registered
				// whenever the finish callback is raised.
				ldbMyPlayer.onKakuseiFinish = this.OnKakuseiFinish;
				ldbMyPlayer.StartKakusei(baseMngId, kakuseiCoachMngIds, costKakusei);
			}
		}
	}
	private void OnKakuseiFinish()
	{
		Debug.Log("OnKakuseiFinish");
		// Must run before Disable, which sets selectedPlayerId back to -1.
		PlayerMasterAsset playerMasterAsset = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerMasterByMngId(selectedPlayerId);
		if (playerMasterAsset != null)
		{
				int[] ints = preKakuseiCoachIdList.ToArray();
				if (kakuseiEffect == null)
				{
					ui_popup_waiting.Open(new Vector3(0, 0, -20));
					kakuseiEffect = NGUITools.AddChild(centerAnchor, Resources.Load("Prefabs/UI_Parts/PlayerMenu/KakuseiEffect") as GameObject);
					kakuseiEffect.SetActive(true);
					Vector3 localPosition = kakuseiEffect.transform.localPosition;
					localPosition.z = -15;
					kakuseiEffect.transform.localPosition = localPosition;
					Vector3 localScale = kakuseiEffect.transform.localScale;
					localScale.x = localScale.y = localScale.z = 1;
					kakuseiEffect.transform.localScale = localScale;
				}
			// The effect gets the pre-change snapshot and the coach master ids. Its own finish
			// then leads to the deck cost recheck in OnKakuseiEffectFinish.
			kakuseiEffect.GetComponent<KakuseiEffect>().onFinish += this.OnKakuseiEffectFinish;
			kakuseiEffect.GetComponent<KakuseiEffect>().Action(basePlayerBeforeKakusei, ints);
			if (null != ikbTeamPanel)
			{
				ikbTeamPanel.ReLoadTeamMembers(new List<long>(), new List<long>(), true);
			}
			// Clears the coach boxes, and Disable then removes the base icon, preview and masks,
			// leaving the screen empty for the next player.
			DeleteCoaches();
			
			Disable();
			// The hardware back button stays off until OnKakuseiEffectFinish turns it on again.
			IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(false);
		}
	}

	private void OnKakuseiEffectFinish()
	{
		// If the current deck now exceeds its cost cap, CheckCurrentDeckCost has already shown
		// dialog 4 and the back button stays disabled.
		if (false == CheckCurrentDeckCost())
		{
			// OnKakuseiFinish()で全てやるで
			IKB_MainSetting.Instance.enable_hw_back_button_from_dialog(true);
		}
	}

	private void DeleteCoaches()
	{
		// Empties every select box under selectTable, which is where the consumed coaches were
		// shown.
		IKB_SelectBox[] selectBoxes = selectTable.GetComponentsInChildren<IKB_SelectBox>();
		foreach( IKB_SelectBox box in selectBoxes ) {
			box.DeleteBoxContents();
		}
	}
	
	public void EnableWithPlayerIcon(long _player_manage_id)
	{
		// Ignores negative ids, and ignores all ids when there is no team panel to build the icon
		// from.
		if( _player_manage_id < 0 || null == ikbTeamPanel ) {
			return;
		}
		
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ldb.GetPlayerByMngId( _player_manage_id );
		// The icon is created before the date check below, so an early return leaves it in the
		// frame while selectedPlayerId stays unset and the button stays disabled.
		basePlayer =
			ikbTeamPanel.CleatePlayerIcon( _player_manage_id, myPlayer.player_id, iconFrameBase, TeamPanelBase.E_DISP_STATUS.SHOW, false, myPlayer.is_locked );
		//覚醒リストにあればベース
		for( int i=0;i<ldb.awakeInfo.Count;i++ ) {
			
			if( myPlayer.player_id == ldb.awakeInfo[i].player_master_id ){
				
				IKB_MainSetting ikb1 = GameObject.Find("ui_IKB_kakusei(Clone)").GetComponent<IKB_MainSetting>();
				
				// If the player's master is listed in awakeInfo with a start date after the main
				// setting's nowTime, setup stops here. The lookup depends on the object name
				// "ui_IKB_kakusei(Clone)".
				if( ikb1.nowTime < ldb.awakeInfo[i].awake_start_date ){
					return;
				}
			}
		}

		
		// Tapping the base icon removes it through OnTapBaseIcon.
		IKB_DragDropItem idd = basePlayer.GetComponent<IKB_DragDropItem>();
		if (idd != null)
		{
			idd.onTapItem += this.OnTapBaseIcon;
		}

		PlayerMasterAsset pm = PlayerMasterManager.Instance.Get(myPlayer.player_id);
		int max_level = pm.level_max;
		
		selectedPlayerId = myPlayer.player_mng_id;
		
		// 必要なコーチ情報を取得
		LdbMyPlayer.MyPlayer[] kakuseiCoaches = GetKakuseiPlayerCoaches(myPlayer.player_id);
		
		// 必要なコーチ情報を取得
		requiredCoachArray = GetRequiredCoaches(myPlayer.player_id);


		bool canShowMainTable = false;
		if (selectPanel != null)
		{
			// The select panel decides whether the coaches can be shown. The preview, cost and
			// button are set up only when it returns true.
			canShowMainTable = selectPanel.AddCoachesToMainTable(kakuseiCoaches, requiredCoachArray);
		}
		
		ikbTeamPanel.SetMaskKakuseiPartner(requiredCoachArray, true);

		if (canShowMainTable)
		{
			// The preview is a clone of the base icon, re-initialised below to show the master
			// after the change at that master's max level.
			basePlayerAdvanced = NGUITools.AddChild(iconFrameKakuseiGo, basePlayer);
			IKB_IconPlayer ikbIconPlayer = basePlayerAdvanced.GetComponent<IKB_IconPlayer>();
			int basePlayerId = UI_get_comm_datas.GetMasterId(_player_manage_id);
			PlayerMasterAsset basePlayerMaster = PlayerMasterManager.Instance.Get(basePlayerId);
			PlayerMasterAsset basePlayerMasterAfterKakusei = PlayerMasterManager.Instance.Get(basePlayerMaster.after_awake_id);
			PlayerIconC pic = ikbIconPlayer.GetComponentInChildren<PlayerIconC>();
			pic.Init(basePlayerMaster.after_awake_id, true, true, -1.0f, true, true, false, false, basePlayerMasterAfterKakusei.level_max, myPlayer.bonus.offense, true);

			pic.UseStudyingMaskSprite(true);
			BoxCollider boxCollider = basePlayerAdvanced.GetComponent<BoxCollider>();
			boxCollider.enabled = true;
			IKB_DragDropItem ddi = ikbIconPlayer.GetComponent<IKB_DragDropItem>();
			if (ddi != null)
			{
				// The preview only reacts to taps, which open the detail popup in
				// OnTapAdvancedPlayer.
				ddi.enableDrag = false;
				ddi.enableDrop = false;
				ddi.enableHover = false;
				ddi.enableSwap = false;
				ddi.enableTap = true;
				ddi.onTapPlayerIcon = this.OnTapAdvancedPlayer;
			}
			
			// Cost and button are handled only at max level. Below it, the label keeps the 0 set
			// by Disable and the button stays disabled.
			if (myPlayer.level >= max_level)
			{
				int haveMoney = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
				if (basePlayer != null)
				{
					LdbMyPlayer.MyPlayer info = myPlayer;
					int id = info.player_id;
					PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(id);
					if (asset != null)
					{
						int num = this.requiredCoachArray.Length;
						// For example, level 50 with 2 required coaches gives 10000. With 8000
						// money the label switches to the second color markup and the check below
						// leaves the button disabled.
						int num2 = this.CalculateCost(info.level, num);
						this.costKakusei = num2;
						this.costLabel.text = "[00FFD7]" + num2.ToString() + "[-]";
						if (haveMoney < num2)
						{
							this.costLabel.text = "[FF0000]" + num2.ToString() + "[-]";
						}
					}
				}

				if (haveMoney >= costKakusei)
				{
					button.GetComponent<UIButton>().isEnabled = true;
					button.GetComponent<UIButton>().UpdateColor(true, true);
					buttonText.color = Color.white;
					buttonDisabled.GetComponent<UIButton>().isEnabled = false;
				}
			}
		}
	
		{
			// Both frame backgrounds get back the color captured in Start.
			UISprite sp = iconFrameBaseBg.GetComponent<UISprite>();
			sp.color = iconFrameColor;
		}
		{
			UISprite sp = iconFrameKakuseiGoBg.GetComponent<UISprite>();
			sp.color = iconFrameColor;
		}

		
		if (ikbSelectPanel) {
			ikbSelectPanel.HideDragDropHighlighting();
		}
	}

	public void RefleshSelectedCoachFavorite()
	{
	}

	private void Disable()
	{
		if (basePlayer != null)
		{
			// DestroyImmediate removes the icons at once, so checks later in the same frame
			// already see the frame as empty.
			DestroyImmediate(basePlayer);
		}
		if (basePlayerAdvanced != null)
		{
			DestroyImmediate(basePlayerAdvanced);
		}
		// The masks are cleared using the old selectedPlayerId and requiredCoachArray, so this
		// must run before selectedPlayerId is reset below.
		if ((selectedPlayerId >= 0) && (null != ikbTeamPanel))
		{
			ikbTeamPanel.SetIconMaskAndCollider(false, selectedPlayerId);
		}
		if (selectPanel != null)
		{
			if (selectedPlayerId >= 0)
			{
				ikbTeamPanel.SetMaskKakuseiPartner(requiredCoachArray, false);
			}
			selectPanel.RemoveCoachesFromMainTable();
		}

		basePlayer = null;
		basePlayerAdvanced = null;
		
		selectedPlayerId = -1;

		costKakusei = 0;
		// Also covers the start-up state: the label shows 0, the main button is off and the
		// disabled-button overlay takes clicks.
		this.costLabel.text = "[00FFD7]" + costKakusei.ToString() + "[-]";
		button.GetComponent<UIButton>().isEnabled = false;
		buttonText.color = Color.gray;
		buttonDisabled.GetComponent<UIButton>().isEnabled = true;
		
		if (ikbSelectPanel) {
			ikbSelectPanel.HideDragDropHighlighting();
		}
		if (fukidashiBase != null)
		{
			fukidashiBase.Hide();
		}
	}

	public bool SetBasePlayer(long _player_manage_id, bool _force_cleate)
	{
		Debug.Log("SetBasePlayer");
		// Returns false, leaving the current player in place, when the frame is occupied and
		// _force_cleate is false.
		if( ! CleateBasePlayerIcon( _player_manage_id, _force_cleate ) ) {
			return false;
		}
		
		ddhBase.HideHighlight();
		return true;
	}
	
	private bool CleateBasePlayerIcon(long _player_manage_id, bool _force_cleate)
	{
		// A forced call clears the existing base player first, so the old icon, masks and coaches
		// are released before the new ones are built.
		if (ddcBase.IsEmpty() == false) {
			if (_force_cleate) {
				RemoveBasePlayer();
			} else {
				return false;
			}
		}
		
		EnableWithPlayerIcon(_player_manage_id);
		
		return true;
	}
	public void RemoveBasePlayer()
	{
		if (fukidashiBase != null)
		{
			fukidashiBase.Hide();
		}

		Disable();
		ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
	}
	
	public long GetBasePlayerManageId() {
		// ベース選手データがあるかどうか
		long ret = -1;
		// Reads the player from the container instead of selectedPlayerId, so -1 means the frame
		// holds no icon.
		IKB_IconPlayer ip = ddcBase.GetIconPlayer();
		if (null != ip) {
			ret = ip.GetMyPlayer().player_mng_id;
		}
		return ret;
	}

	private void OnTapBaseIcon(GameObject _go_tap_icon)
	{
		RemoveBasePlayer();
	}
	
	public bool CanKakusei(long _player_manage_id)
	{
		bool result = false;

		// Returns true only when the player is at max level, has at least one required coach,
		// every required coach is matched by a usable owned coach, and any awakeInfo start date
		// has passed.
		if (_player_manage_id < 0) {
			return false;
		}
		
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myPlayer = ldb.GetPlayerByMngId( _player_manage_id );

		PlayerMasterAsset pm = PlayerMasterManager.Instance.Get(myPlayer.player_id);
		int max_level = pm.level_max;
		
		List<LdbMyPlayer.MyPlayer> listCoaches = new List<LdbMyPlayer.MyPlayer>();
		listCoaches.AddRange(GetKakuseiPlayerCoaches(myPlayer.player_id));

		List<LdbMyPlayer.MyPlayer> listRequireCoaches = new List<LdbMyPlayer.MyPlayer>();
		listRequireCoaches.AddRange(GetRequiredCoaches(myPlayer.player_id));


		for( int i=0;i<ldb.awakeInfo.Count;i++ ) {
			
			if( myPlayer.player_id == ldb.awakeInfo[i].player_master_id ){
				
				IKB_MainSetting ikb1 = GameObject.Find("ui_IKB_kakusei(Clone)").GetComponent<IKB_MainSetting>();
				
				// Same date gate as EnableWithPlayerIcon, and it needs the same named screen
				// object to exist.
				if( ikb1.nowTime < ldb.awakeInfo[i].awake_start_date ){
					result = false;
					return result;
				}
			}
		}

		bool isHitAll = true;
			foreach (LdbMyPlayer.MyPlayer requireCoach in listRequireCoaches) {
				bool isEnabled = false;
				// Each match is removed from the pool, so duplicate requirements need separate
				// copies. For example, required [A, A] with usable [A] fails on the second A.
				// Unowned placeholders never match because they were filtered out of the usable
				// list.
				for (int i = 0; i < listCoaches.Count; i++) {
					if (listCoaches[i].player_id == requireCoach.player_id) {
						// 見つかったので、次の探索時に探す必要は無い。
						listCoaches.RemoveAt(i);
						isEnabled = true;
						break;
					}
				}
				if (false == isEnabled) {
					isHitAll = false;
					break;
				}
		}
		
		// 進化対象のレベルが最大値である。
		result = (0 < listRequireCoaches.Count && myPlayer.level >= max_level && isHitAll);
		
		// A base master with no coach slots gives an empty required list, so the result is false.
		return result;
	}
	
	private void OnTapAdvancedPlayer(GameObject player)
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		// Only one detail popup at a time. Unity's null check turns true once the popup object is
		// destroyed, which allows the next one.
		if (go_player_detail_popup != null) {
			return;
		}
		
		// The tapped icon supplies the master id, while bonuses, study data, skills and team color
		// come from the selected player's current record.
		go_player_detail_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, 0), this);
		if(go_player_detail_popup != null) {
			seq_player_detail_popup.PARAM param;
			param = new seq_player_detail_popup.PARAM();
			
			LdbMyPlayer.MyPlayer po = player.GetComponent<IKB_IconPlayer>().GetMyPlayer();
			
			param.master_id = po.player_id;
			LdbMyPlayer.MyPlayer awake_player = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId (selectedPlayerId);
			pma = PlayerMasterManager.Instance.Get(param.master_id);
			
			// Level and current stats come from the master at level_max, so the popup shows the
			// fully levelled result.
			param.level = pma.level_max;
			
			param.param_current.shoot = pma.p2_shoot;
			param.param_current.dribble = pma.p2_dribble;
			param.param_current.pass = pma.p2_pass;
			param.param_current.tackle = pma.p2_tackle;
			param.param_current.passcut = pma.p2_passcut;
			param.param_current.saving = pma.p2_saving;
			param.param_current.highball = pma.p2_highball;
			param.param_current.pksave = pma.p2_pksave;
			param.param_current.feed = pma.p2_feed;
			param.param_current.response = pma.p2_response;
			param.param_current.speed = pma.p2_speed;
			param.param_current.power = pma.p2_power;
			param.param_current.stamina = pma.p2_stamina;
			param.param_current.offense = pma.p2_offense;
			param.param_current.defence = pma.p2_defence;
			
			param.param_bonus.shoot = awake_player.bonus.shoot;
			param.param_bonus.dribble = awake_player.bonus.dribble;
			param.param_bonus.pass = awake_player.bonus.pass;
			param.param_bonus.tackle = awake_player.bonus.tackle;
			param.param_bonus.passcut = awake_player.bonus.passcut;
			param.param_bonus.saving = awake_player.bonus.saving;
			param.param_bonus.highball = awake_player.bonus.highball;
			param.param_bonus.pksave = awake_player.bonus.pksave;
			param.param_bonus.feed = awake_player.bonus.feed;
			param.param_bonus.response = awake_player.bonus.response;
			param.param_bonus.speed = awake_player.bonus.speed;
			param.param_bonus.power = awake_player.bonus.power;
			param.param_bonus.stamina = awake_player.bonus.stamina;
			param.param_bonus.offense =  awake_player.bonus.offense;
			param.param_bonus.defence = awake_player.bonus.defence;
			
			// A player with no study count gets an empty study array instead of its studied_param.
			if (awake_player.studied_count == 0 ) param.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
			else param.param_study_bonus = awake_player.studied_param;
			
			param.skill_id_1 = awake_player.skill_id_1;
			param.skill_lv_1 = awake_player.skill_level_1;
			param.skill_id_2 = awake_player.skill_id_2;
			param.skill_lv_2 = awake_player.skill_level_2;
			param.skill_id_3 = awake_player.skill_id_3;
			param.skill_lv_3 = awake_player.skill_level_3;
			param.skill_id_4 = awake_player.skill_id_4;
			param.skill_lv_4 = awake_player.skill_level_4;
			param.skill_coach = awake_player.skill_coach;
			param.team_color = awake_player.team_color;
			
			param.param_current.costup = pma.cost_up_max;
			param.param_bonus.costup = awake_player.bonus.costup;
			
			go_player_detail_popup.GetComponent<seq_player_detail_popup>().Init(param,
			                                                                    UI_PDP_ButtonsController.MODE.ONE_BUTTON,
			                                                                    gameObject.transform.localPosition.z - 10f, null, string.Empty,
			                                                                    false, -1, -1, -1, 0, false);
		}
	}
}
