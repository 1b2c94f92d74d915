/*
 * Runs a chain of asynchronous table refreshes before the raid boss top screen is shown, and each
 * step's callback starts the next one. Start opens a connecting popup, records the current
 * shoot_point and requests UpdateEventRaid. On success, if IsGetPrize finds that the reward
 * position reached has changed, the present list is fetched first; either way UpdateRaidStatus and
 * then UpdateRaidFriend follow. The is_error flag is shared by all callbacks and, once set, stays
 * set. An error or the last step leads to WaitStartChangeNextSeq, which closes the popup and moves
 * to the boss top on success or to the my page screen on error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventRaidBossTopPre : SeqBase {

	// 処理中ポップアップ
	private GameObject connectingPopup;

	// 撃破点数（一次保存用）
	private int old_shoot_point;

	// エラーフラグ
	private bool	is_error;

	// --------------------------------------------------------------------------
	// Start()
	// --------------------------------------------------------------------------
	void Start() {

		// 処理中ポップアップ生成
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting",
																		new Vector3(0.0f, 0.0f, -10.0f),
																		this);

		// 撃破点数一時保存
		LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
		// Saved before UpdateEventRaid refreshes the table, so IsGetPrize can compare the score
		// before and after the refresh.
		old_shoot_point = tbl_eventraid.shoot_point;

		// 討伐状況更新
		tbl_eventraid.onUpdateEventRaidFinish = OnFinishedUpdateEventRaid;
		// The callback is assigned before the request starts, so its completion is routed to
		// OnFinishedUpdateEventRaid.
		tbl_eventraid.UpdateEventRaid();
	}

	// --------------------------------------------------------------------------
	// OnFinishedUpdateEventRaid()
	// --------------------------------------------------------------------------
	void OnFinishedUpdateEventRaid(bool _is_error) {

		// Sticky OR: once an earlier step has failed, a later successful callback cannot clear the
		// flag.
		is_error = is_error? true : _is_error;

		if (is_error) {
			// 処理中ポップアップ閉じてシーケンス移行

			StartCoroutine("WaitStartChangeNextSeq", is_error);

		} else {

			// The present list is fetched only when the reward position changed.
			// OnFinishedUpdatePresent then continues to the same status update as the else branch,
			// so both paths converge.
			if (IsGetPrize()) {
				//報酬が取れるようなら

				//報酬チェックする

				LdbPresent tbl_preset = LDBManager.Instance.GetTable<LdbPresent>();
				// The present callback takes no error flag, so this step always goes on to the
				// status update and leaves is_error unchanged.
				tbl_preset.onGetNwFinish = OnFinishedUpdatePresent;
				tbl_preset.GetNetworkPresentList();

			} else {

				// ステータス更新
				LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
				tbl_eventraid.onUpdateRaidStatusFinish = OnFinishedUpdateRaidStatus;
				tbl_eventraid.UpdateRaidStatus (3);
			}

		}

	}

	// --------------------------------------------------------------------------
	// OnFinishedUpdatePresent()
	// --------------------------------------------------------------------------
	void OnFinishedUpdatePresent() {
		// ステータス更新
		LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
		tbl_eventraid.onUpdateRaidStatusFinish = OnFinishedUpdateRaidStatus;
		tbl_eventraid.UpdateRaidStatus (3);
	}

	// --------------------------------------------------------------------------
	// OnFinishedUpdateRaidStatus()
	// --------------------------------------------------------------------------
	void OnFinishedUpdateRaidStatus(bool _is_error) {

		// Same sticky accumulation as in OnFinishedUpdateEventRaid.
		is_error = is_error? true : _is_error;

		if (is_error) {
			
			// 処理中ポップアップ閉じてシーケンス移行
			StartCoroutine("WaitStartChangeNextSeq", is_error);

		} else {
			
			// フレンド情報更新
			LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
			tbl_eventraid.onUpdateRaidFriendFinish = OnFinishedUpdateRaidFriend;
			tbl_eventraid.UpdateRaidFriend(2);
		
		}
	}

	// --------------------------------------------------------------------------------
	// OnFinishedUpdateRaidFriend()
	// --------------------------------------------------------------------------------
	void OnFinishedUpdateRaidFriend(bool _is_error) {

		is_error = is_error? true : _is_error;

		// Last step of the chain: the transition happens regardless, and the accumulated flag
		// picks the destination.
		StartCoroutine("WaitStartChangeNextSeq", is_error);
	}


	// --------------------------------------------------------------------------
	// WaitStartChangeNextSeq
	// --------------------------------------------------------------------------
	IEnumerator WaitStartChangeNextSeq(bool _is_error) {

		// 処理中ポップアップ閉じる(エラー時も閉じる)

		if (connectingPopup != null) {

			SeqPopup seq_popup = connectingPopup.GetComponent<SeqPopup>();
			seq_popup.Close ();

			// Nulled after closing so OnDestroy does not close the same popup a second time.
			connectingPopup = null;
		}

		if (!_is_error) {
			// イベントレイドボストップへ
			bool is_change = false;
			while (!is_change) {
				// ChangeSequence is retried once per frame until it returns true, so the coroutine
				// stays alive until the change is accepted.
				is_change = ChangeSequence ("ui_event_raid_boss_top", false, true);
				yield return null;
			}

		} else {
			// マイページ
			bool is_change = false;
			while (!is_change) {
				is_change = ChangeSequence ("ui_mypage", false, true);
				yield return null;
			}
		} 
	}

	// --------------------------------------------------------------------------
	// OnDestroy
	// --------------------------------------------------------------------------
	void OnDestroy() {
		
		// 処理中ポップアップが残っていたら閉じる
		if (connectingPopup != null) {
			
			SeqPopup seq_popup = connectingPopup.GetComponent<SeqPopup>();
			seq_popup.Close ();
			
			connectingPopup = null;
		}
		
		// Stopped by name, which matches the string-based StartCoroutine calls above.
		StopCoroutine("WaitStartChangeNextSeq");
	}

	/// <summary>
	/// Detects whether the score crossed a reward threshold. It sorts reward indices by threshold
	/// and, for the old score and the new score, records the position of the first sorted reward
	/// whose threshold that score meets. For example, if the list is ordered 500, 300, 100, an old
	/// score of 250 stops at position 2 and a new score of 320 stops at position 1. The positions
	/// differ, so the method returns true.
	/// </summary>
	private bool IsGetPrize() {
		
		bool is_hit = false;
		
		LdbEventRaid tbl_eventraid = LDBManager.Instance.GetTable<LdbEventRaid>();
		int now_shoot_point = tbl_eventraid.shoot_point;

		//変化がなければなんもしない
		if(old_shoot_point == now_shoot_point) {
			// An unchanged score returns false without looking at the rewards.
			return is_hit;
		}

		LdbEventRaid.RaidReward[] reward = tbl_eventraid.raid_reward;
		// Keys are indices into reward, so each sorted pair can be mapped back to its reward
		// entry.
		Dictionary <int, int> sort_dic = new Dictionary<int, int>();
		for (int i = 0; i < reward.Length; i++) {
			sort_dic.Add(i, reward[i].shoot_point);
		}
		//ソート
		List<KeyValuePair<int,int>> sorted_list = UI_PDP_Utils.SortDictByValue(sort_dic, false);

		// -1 stands for "no threshold met", so going from none to some also counts as a change.
		int old_hit_count = -1;
		//昔に満たしていた報酬
		for (int i = 0 ; i < reward.Length; i++) {
			KeyValuePair<int, int> data = sorted_list[i];
			int idx = data.Key;
			if(old_shoot_point >= reward[idx].shoot_point) {
				old_hit_count = i;
				break;
			}
		}
		
		int now_hit_count = -1;
		//今で満たしている報酬
		for (int i = 0 ; i < reward.Length; i++) {
			KeyValuePair<int, int> data = sorted_list[i];
			int idx = data.Key;
			if(now_shoot_point >= reward[idx].shoot_point) {
				now_hit_count = i;
				break;
			}
		}

		if(old_hit_count != now_hit_count) {
			is_hit = true;
		}
		
		return is_hit;
	}
}
