/*
 * Builds and runs the arena top screen. On Awake it shows the header and footer, routes the back
 * action, fetches the arena table and starts a refresh coroutine. That coroutine can fetch arena
 * info from the network behind a connecting popup, shows forfeit notices, and then switches
 * between the entry panel and the in-progress panel. The touch handlers open confirmation or error
 * popups, or change the sequence to match setup, player registration, the shop or my page. The
 * is_opened_popup flag is set before the give-up and change-opponent popups open and cleared by
 * their callbacks, so repeat taps are ignored until that popup is answered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ui_arena_top : SeqBase
{
	[SerializeField] private GameObject		entry_root;
	[SerializeField] private GameObject		normal_top_root;
	[SerializeField] private UILabel		label_entry_remain_count;
	[SerializeField] private GameObject		banner_parent;
	[SerializeField] private GameObject		match_button;
	[SerializeField] private GameObject		match_button_effect;
	[SerializeField] private GameObject		finish_button;
	[SerializeField] private GameObject		giveup_button;
	[SerializeField] private GameObject		change_op_button;
	[SerializeField] private GameObject		opponent_banner_root;
	[SerializeField] private GameObject		history_root;
	[SerializeField] private UILabel		label_lose_count;
	[SerializeField] private ArenaGradeupPrizeBanner	next_grade_prize_banner;
	[SerializeField] private ArenaChangeOpponentFukidasiCtrl change_op_fukidashi;
	[SerializeField] private GameObject     opponent_rate_root;
	[SerializeField] private UILabel        opponent_rate_label;

	/// <summary>
	/// Created by _refresh only on the entered branch; TouchChangeOpponent and TouchNextButton read
	/// these, so they depend on that branch having run.
	/// </summary>
	private ArenaOpponentBanner		arena_op_banner;
	private arena_condition_window	arena_history;
	[SerializeField] private ArenaTopTutorial tutorial;

	private LdbArena				ldb_arena;
	/// <summary>
	/// Holds the connecting popup from open to close so OnDestroy can close it if this object is
	/// destroyed mid-request; null means none is open.
	/// </summary>
	private GameObject				connectingPopup = null;
	/// <summary>
	/// Seconds of frame time since the last entry-count check; Update uses it only while the player
	/// is not entered.
	/// </summary>
	private float timer = 0f;

	private bool		is_opened_popup = false;

    private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		// Sends the back action through TouchBackButton, which ignores it while a sequence change
		// is in progress.
		on_back_button = TouchBackButton;

		ldb_arena = LDBManager.Instance.GetTable<LdbArena>();

		// Passing true makes the first display always load fresh arena info before choosing
		// panels.
		Refresh(true);
	}

	private void Update()
	{
		base.Update();
		if (ldb_arena.IsArenaEntry == false)
		{
			this.timer += Time.deltaTime;
			// Checks roughly every 30 seconds instead of every frame.
			if (30f < this.timer)
			{
				// The label is rewritten only when ResetEntryableCount returns true, but the timer
				// restarts either way.
				if (ldb_arena.ResetEntryableCount())
				{
					this.label_entry_remain_count.text = string.Format("本日の参加権：{0}", ldb_arena.EntryableCount);
				}
				this.timer = 0f;
			}
		}
	}

	void OnDestroy()
	{
		// to prevent overlapping with processing to Destroy.
		if (connectingPopup != null)
		{
			SeqPopup popup = connectingPopup.GetComponent<SeqPopup>();
			popup.Close();
			connectingPopup = null;
		}
	}

	// refresh display and data-value
	public void Refresh(bool network_update)
	{
		StartCoroutine(_refresh(network_update));
	}

	private IEnumerator _refresh(bool network_update, bool is_get_network_info_only_joined=false)
	{
		// refresh userinfo
		if (network_update == true)
		{
			// open connecting popup.
			if (connectingPopup == null)
			{
				// An already open connecting popup is reused, so overlapping refreshes do not
				// stack popups.
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
					"ui_popup_connecting",
					new Vector3(0, 0, -10.0f),
					this
					);
			}
			// GetInfo reports completion through the callback, and the coroutine polls the flag
			// once per frame until then, so nothing below runs before the info arrives.
			bool is_connecting = true;
			ldb_arena.GetInfo( delegate() {
				is_connecting = false;
			});
			while (is_connecting)
				yield return null;

			// close connecting popup.
			if (connectingPopup != null)
			{
				SeqPopup popup = connectingPopup.GetComponent<SeqPopup>();
				popup.Close();
				connectingPopup = null;
			}
		}

		// This one flag is shared by both forfeit popups and reset to false before the second
		// popup opens.
		bool is_popup_finished = false;

		// open popup by connection cut when match by arena
		if (this.ldb_arena.IsMatchIllegal == true)
		{
			GameObject illegal_popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message",
				new Vector3(0, 0, -20.0f),
				this
				);
			illegal_popup.GetComponent<ui_popup_message>().SetTitle("警告!", false, 0);
			illegal_popup.GetComponent<ui_popup_message>().SetMessage("試合中に通信切断されました。\n前回のアリーナ戦の試合は敗北となります。\n通信環境の良い場所で遊んでください。");

			illegal_popup.GetComponent<OneButtonPopup>().onTouchButton = delegate() {
				is_popup_finished = true;
			};
			illegal_popup.GetComponent<ResizePopup>().SizeToFit();
			
			while (is_popup_finished == false)
				yield return null;
			
			if (0 < this.ldb_arena.GetedDefeatRrewards.Count)
			{
				is_popup_finished = false;
				
				illegal_popup = SequenceManager.Instance.OpenPopupFromSeqBase(
					"ui_popup_result_arena_lose",
					new Vector3(0, 0, -20.0f),
					this
					);
				ui_popup_result_arena_lose lose_popup = illegal_popup.GetComponent<ui_popup_result_arena_lose>();
				lose_popup.SetCallbackSeqChange(delegate() {
					is_popup_finished = true;
				});
				
				while (is_popup_finished == false)
					yield return null;
			}
		}
		
		// open notice popup if arena isn't open.
		if (ldb_arena.IsArenaOpen == false)
		{
			// Stops before any panel changes; the popup's button leads to my page.
			ShowNotOpenPopup();
			yield break;
		}
		
		// create banner
        foreach (Transform chl in banner_parent.transform)
        {
            // Old banner children are destroyed so repeated refreshes do not stack banners.
            GameObject.Destroy(chl.gameObject);
        }
		
		// change visible　useful panels
		entry_root.SetActive(false);
		// Both panels are hidden first so that exactly one is re-enabled below.
		normal_top_root.SetActive(false);
		
		if (ldb_arena.IsArenaEntry == false)
		{
			match_button.SetActive(false);
			// The banner loads in its own coroutine, so the label and panel appear without waiting
			// for the download.
			StartCoroutine(this.load_banner(ldb_arena.EntryBannerId));
			this.label_entry_remain_count.text = string.Format("本日の参加権：{0}", ldb_arena.EntryableCount);
			entry_root.SetActive(true);
		}
		else
		{
			normal_top_root.SetActive(true);

			// Three losses or reaching ClearWinCount disables the give-up and change-opponent
			// buttons and hides match.
			if (3 <= ldb_arena.LoseCount || ldb_arena.WinCount >= ldb_arena.ClearWinCount)
			{
				match_button.SetActive(false);
				giveup_button.GetComponent<SwitchableButton>().isEnabled2 = false;
				change_op_button.GetComponent<SwitchableButton>().isEnabled2 = false;
			}
			// Runs after the block above and decides finish and match visibility from the win
			// count alone.
			if (ldb_arena.WinCount >= ldb_arena.ClearWinCount)
			{
				finish_button.SetActive(true);
				match_button.SetActive(false);
			}
			else
			{
				finish_button.SetActive(false);
				match_button.SetActive(true);
			}

			// NGUI colour markup: with LoseCount 2 the text is "[FF0000]2[-]/3", shown in red;
			// other counts have no colour prefix, e.g. "1[-]/3".
			label_lose_count.text = string.Format("{0}{1}[-]/3",
				ldb_arena.LoseCount == 2 ? "[FF0000]" : string.Empty, ldb_arena.LoseCount);

			// グレードアップ賞品
			next_grade_prize_banner.Init();
			
			// インスタンスの作図 対戦相手バナー
			GameObject opponent_banner = NGUITools.AddChild(
				opponent_banner_root,
				Resources.Load("Prefabs/UI_Parts/EventTop/Arena/ArenaOpponentBanner") as GameObject
			);
			this.arena_op_banner = opponent_banner.GetComponent<ArenaOpponentBanner>();
			
			// インスタンスの作図　対戦履歴
			GameObject history = NGUITools.AddChild(
				history_root,
				Resources.Load("Prefabs/UI_Parts/EventTop/Arena/Arena_condition_window") as GameObject
				);
			arena_history = history.GetComponent<arena_condition_window>();
			// The history window gets the new banner and OnChangeHistory, so selecting a history
			// entry toggles the match and change-opponent buttons.
			history.GetComponent<arena_condition_window>().Init(this.arena_op_banner, this.OnChangeHistory);
			
			opponent_rate_root.SetActive(false);

			// tutorial
			if (null != tutorial)
			{
				// The tutorial is optional and is pointed at the freshly created banner's addition
				// button.
				tutorial.StartTutorial(arena_op_banner.additionbutton);
			}
		}
	}

    /** バナーの読み込み */
    private IEnumerator load_banner(int banner_id)
    {
        // Ids of zero or less skip the download, and the banner area stays empty.
        if (0 < banner_id)
        {
            BannerManager.Instance.StartDownload(new int[1] { banner_id });
            // Waits on BannerManager's overall loading state, not on this one banner.
            while (BannerManager.Instance.isLoading())
                yield return null;

            BannerManager.Instance.CreateBannerSprite(banner_id, banner_parent, Vector3.zero, Vector3.zero);
        }
    }

	private void OnChangeHistory(int history_index)
	{
		// Only the entry whose index equals WinCount enables match and change-opponent; e.g. with
		// WinCount 2, index 2 enables them and index 1 disables them.
		if (history_index == this.ldb_arena.WinCount)
		{
			this.change_op_button.GetComponent<SwitchableButton>().isEnabled2 = true;
			this.match_button.GetComponent<SwitchableButton>().isEnabled2 = true;
			this.match_button_effect.SetActive(true);
		}
		else
		{
			this.change_op_button.GetComponent<SwitchableButton>().isEnabled2 = false;
			this.match_button.GetComponent<SwitchableButton>().isEnabled2 = false;
			this.match_button_effect.SetActive(false);
		}
	}
	
	private void TouchBackButton()
	{
        if (SequenceManager.Instance.IsChanging())
			return;

		TouchBackMyPage();
	}

	private void TouchEventExplanationButton()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_event_arena_detail",
			new Vector3(0, 0, -10.0f),
			this
			);

		popup.GetComponent<ui_popup_event_arena_detail>().Init();
	}

	private void TouchPrizeButton()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		// This is the same table as ldb_arena; the confirm popup gets 1 when the player is entered
		// and 0 otherwise.
		LdbArena la = LDBManager.Instance.GetTable<LdbArena>();

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_arena_confirm",
			new Vector3(0, 0, -10.0f),
			this
			);
		
		popup.GetComponent<ui_popup_arena_confirm>().Init(
			ui_popup_arena_confirm.Mode.CONFIRM_ALL_PRIZE,
			la.IsArenaEntry ? 1 : 0
			);
	}

	private void TouchAdditionalCondition()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_change_arena_addition",
			new Vector3(0, 0, -10.0f),
			this
			);

		popup.GetComponent<ui_popup_change_arena_addition>().Init(ui_popup_change_arena_addition.Mode.CONFIRM);
	}

	private void TouchArenaFinish()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_arena_confirm",
			new Vector3(0, 0, -10.0f),
			this
			);

		// OnFinishArena runs after the clear is confirmed and decides between the cashback popups
		// and my page.
		popup.GetComponent<ui_popup_arena_confirm>().Init(
			ui_popup_arena_confirm.Mode.CLEAR_CONFIRM,
			0,
			OnFinishArena
		);
	}

	private void TouchGiveup()
	{
        if (SequenceManager.Instance.IsChanging())
			return;
		
		// A tap while this screen's popup is open is dropped; the flag is cleared by onSelected on
		// either answer.
		if (this.is_opened_popup == true) return;
		openedPopup();

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_arena_confirm",
			new Vector3(0, 0, -10.0f),
			this
			);

		popup.GetComponent<ui_popup_arena_confirm>().Init(
			ui_popup_arena_confirm.Mode.END_CONFIRM,
			0,
			OnFinishArena
			);
		
		popup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool _r) {
			closedPopup();
		};
	}
	
	private void TouchChangeOpponent()
	{
        if (SequenceManager.Instance.IsChanging())
            return;

		if (this.is_opened_popup == true) return;
		openedPopup(); // 連打防止

		// Each of the three exits below clears is_opened_popup through its popup's close or select
		// callback, so the guard never stays set after the popup is dismissed.
		if (ldb_arena.NextMatch.changable_count_op <= 0)
		{
			// 可変相手数が0以下
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message",
				new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f),
				this
				);
			popup.GetComponent<ui_popup_message>().SetTitle("対戦相手変更", false, 0);
			popup.GetComponent<ui_popup_message>().SetMessage("これ以上対戦相手の変更はできません。");
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent<OneButtonPopup>().onClose = closedPopup;
			return;
		}

		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// The shortfall shown is need minus held, e.g. needing 5 with 2 held shows 3.
		if (ldb_arena.NextMatch.need_gb_num_op > lu.Golden_ball)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_lack_of_GB",
				new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f),
				this
				);
			popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
			// GoToGBShop is named by string, so renaming that method requires updating this
			// string.
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToGBShop";
			popup.GetComponent<ui_popup_lack_of_GB>().SetGBCount(ldb_arena.NextMatch.need_gb_num_op - lu.Golden_ball);
            popup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool _r) {
                closedPopup();
            };
            return;
        }

		GameObject changeOpponentPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_change_arena_opponent",
			new Vector3(0, 0, -10.0f),
			this
			);
		// After a change, OnChangeOpponent refreshes the change-opponent speech bubble.
		changeOpponentPopup.GetComponent<ui_popup_change_arena_opponent>().Init(this.arena_op_banner.gameObject, this.OnChangeOpponent);
        changeOpponentPopup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool _r) {
            closedPopup();
        };
		return;
	}

	public void OnChangeOpponent()
	{
		this.change_op_fukidashi.Refresh();
	}

	private void TouchEntryButton()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		// 再度確認して、アリーナが開催していないとき
		if (ldb_arena.IsArenaOpen == false)
		{			
			ShowNotOpenPopup();
			return;
		}

		// A count of zero or less shows the no-entries popup instead of going to registration.
		if (0 >= ldb_arena.EntryableCount)
		{
			GameObject confirmPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message",
				new Vector3(0, 0, -10.0f),
				this
				);
			confirmPopup.GetComponent<ui_popup_message>().SetTitle("参加権不足", false, 0);
			confirmPopup.GetComponent<ui_popup_message>().SetMessage("本日はこれ以上アリーナ戦に参加できません。\n（参加権は0時に回復します）");
			confirmPopup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		GotoRegistPlayer();
	}

	private void TouchNextButton()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		// Only starts when the selected history entry is the next match, the same rule
		// OnChangeHistory uses to enable the button.
		if (arena_history.markedNumber != ldb_arena.WinCount)
			return;

		StartCoroutine(this.touch_next_button());
	}

	private IEnumerator touch_next_button()
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

		// 再度確認して、アリーナが開催していないとき
		if (ldb_arena.IsArenaOpen == false)
		{		
			ShowNotOpenPopup();
			yield break;
		}

		// 選手登録されていないとき
		if (ldb_arena.IsArenaEntry == false)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message",
				new Vector3(0, 0, -20.0f),
				this
				);
			popup.GetComponent<ui_popup_message>().SetTitle("警告!", false, 0);
			popup.GetComponent<ui_popup_message>().SetMessage("選手登録されていません。\n選手登録画面から選手の登録を行ってください。");
			popup.GetComponent<OneButtonPopup>().onTouchButton = GotoRegistPlayer;
			popup.GetComponent<ResizePopup>().SizeToFit();
			yield break;
		}
		
		// CPが足りないとき
		if(lu.GetCurrentCp() < ldb_arena.UseCp)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_lack_of_CP",
				new Vector3(0, 0, -20.0f),
				this
				);
			popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
			ui_popup_lack_of_CP popup_cp = popup.GetComponent<ui_popup_lack_of_CP>();
			popup_cp.match_mode = NwCmdCpRecovery.MATCH_TYPE.ARENA;
			// Waits for either answer; No ends the attempt, while Yes falls through to match
			// setup.
			while (popup_cp.TouchYes == false && popup_cp.TouchNo == false)
				yield return null;
			if (popup_cp.TouchNo == true)
				yield break;
		}

		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		// A failed setup shows a message whose button returns to my page.
		bool success_setup = lg.SetupArena();
		if (success_setup == false)
		{
			GameObject illegal_popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message",
				new Vector3(0, 0, -20.0f),
				this
				);
			illegal_popup.GetComponent<ui_popup_message>().SetMessage("現在アリーナ戦を行うことはできません。");
			illegal_popup.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
			illegal_popup.GetComponent<ResizePopup>().SizeToFit();
			yield break;
		}


		// Rental fields are reset to -1 before the pre-game confirm sequence.
		lu.Rental_user_id = -1;
		lu.Rental_player_mng_id = -1;
		lu.Rental_player_mst_id = -1;
		seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
		ChangeSequence("ui_pre_game_confirm");
	}

	private void OnFinishArena()
	{
		// GB返却済み情報がある場合は再取得（実行してから消化されてしまうので）
		if (0 < ldb_arena.GottenGbCashback.Count)
		{
			StartCoroutine(this.refresh_gb_cashback_info());
		}
		else
		{
			GotoMyPage();
		}
	}

    private IEnumerator refresh_gb_cashback_info()
    {
        bool is_connecting_list = true;
        LdbGbDiscount gd = LDBManager.Instance.GetTable<LdbGbDiscount>();
        gd.RequestGBPurchaseList(delegate()
        {
            is_connecting_list = false;
			// リストを保存する前に、内部のリストを削除しないと増殖する
			foreach (LdbGbDiscount.OWN_PASS op in ldb_arena.GottenGbCashback)
			{
				foreach (LdbGbDiscount.OWN_PASS l in gd.own_pass_list)
				{
					if (op.backpre == l.backpre)
					{
						gd.own_pass_list.Remove(l);
						break;
					}
				}
			}
			gd.own_pass_list.AddRange(ldb_arena.GottenGbCashback);
        });

        // The list is merged inside the callback before the flag is checked, because the flag is
        // only read on the next frame.
        while (is_connecting_list)
        {
            yield return null;
        }

        // 返却数分ポップアップを表示する
        foreach (LdbGbDiscount.OWN_PASS gbpass in ldb_arena.GottenGbCashback)
        {
            // One popup per cashback pass, opened one at a time; each must close before the next
            // opens.
            GameObject pp = SequenceManager.Instance.OpenSharedPopup("ui_popup_discount_get");
            ui_popup_discount_get p = pp.GetComponent<ui_popup_discount_get>();
            LdbGbDiscount.OWN_PASS pass = gbpass;
            p.Init(pass, true);
            bool is_pp_finished = false;
            p.setCallBackSeqChange(delegate()
            {
                is_pp_finished = true;
            });

            while (is_pp_finished == false)
            {
                yield return null;
            }
        }
        GotoMyPage();
    }

	private void ShowNotOpenPopup()
	{
		GameObject notOpenPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message",
			new Vector3(0, 0, -20.0f),
			this
			);
		
		notOpenPopup.GetComponent<ui_popup_message>().SetTitle("警告!", false, 0);
        notOpenPopup.GetComponent<ui_popup_message>().SetMessage("現在アリーナ戦は開催しておりません。\n開催までお待ちください。");
        notOpenPopup.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
		notOpenPopup.GetComponent<ResizePopup>().SizeToFit();
	}
	
	private void GotoMyPage()
	{
		ChangeSequence("ui_mypage");
	}
	
	private void GotoRegistPlayer()
	{
		// The select message is sent only when the sequence change succeeded, and it goes to the
		// new current sequence object.
		if (ChangeSequence("ui_arena_player_select"))
		{
			GameObject curseq = SequenceManager.Instance.CurGameObject;
			curseq.SendMessage("ShowArenaPlayerSelect");
		}
	}

	private void GoToGBShop()
	{
		this.ChangeSequence("ui_shop_GB");
	}

	private void openedPopup()
	{
		this.is_opened_popup = true;
	}

	private void closedPopup()
	{
		this.is_opened_popup = false;
	}
}
