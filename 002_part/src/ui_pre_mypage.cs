/*
 * Runs the steps between login and My Page as one coroutine that shows its popups one at a time.
 * The steps are invite rewards, a possible jump to the login bonus, BGM, purchase setup, resending
 * unsent payment records, notices, ranking and event rewards, and the rental bonus. A popup either
 * wakes the coroutine through a callback or, for the rental bonus, through the object it is given
 * as target. Before most steps it polls flags on seq_login, so each step waits for its part of the
 * login to finish. At the end it changes to My Page, or to the download screen if My Page is not
 * ready yet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// マイページに遷移する前のシーケンス
/// マイページよりも上に重ねて表示できるポップアップがある場合は先にこのシーケンスに遷移する
/// </summary>
public class ui_pre_mypage : SeqBase {

	public GameObject loginBonusPrefab;

	/// <summary>
	/// Cleared before each wait loop and set only by OnPopupClose or by a successful
	/// OnRecoveryFinish. This keeps the coroutine paused while a popup or the recovery is still
	/// open.
	/// </summary>
	private bool changeState;

	private GameObject connectingPopup;

	public string TEXT_RECOVERY_FINISH;

	void Awake(){
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
	}
	
	void Start () {
		StartCoroutine("_action");
	}

	IEnumerator _action() {

		// Waits one frame at a time until the login sequence has finished its app-start step.
		while(SequenceManager.Instance.seq_login.is_finish_applstart == false){
			yield return null;
		}
		
		// 招待完了報酬チェック
		{
			LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();
			if(user_table.Invite_reward_num > 0){
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_reward", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<OneButtonPopup>().onTouchButton = OnPopupClose;
				popup.GetComponent<ui_popup_reward>().Init(user_table.Invite_reward_num, ui_popup_reward.Mode.Invitation);
				// Cleared once the popup is set up, so the same invite reward is not offered
				// again.
				user_table.Invite_reward_num = 0;
				changeState = false;
				while(changeState == false){
					yield return null;
				}
			}
		}
		
		// ログインボーナスチェック
		{
			LdbLogin user_table = LDBManager.Instance.GetTable<LdbLogin>();
			if(user_table.IsLoginBonus()){
				while(SequenceManager.Instance.seq_login.is_finish_in_title_pm == false){
					yield return null;
				}
				while(SequenceManager.Instance.IsChanging()) {
					yield return null;
				}
				// The login bonus sequence replaces this one, so yield break skips every later
				// step, including the BGM and purchase checks.
				ChangeSequence("ui_login_bonus", false, true);
				yield break;
			}
		}
		
		// 接続中のポップアップを表示
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);

		//BGMの再生
		while(SoundManager.Instance.IsBgmDataReady == false){
			yield return null;
		}
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.Normal);
		
		PurchaseListener pl = GetComponent<PurchaseListener>();
		
		// 課金機能初期化チェック
		pl.ShowPopup = false; // リストアを終えるまでポップアップを表示してほしくないとき
		while (!pl.IsInitFinished) {
			yield return null;
		}
		
		// If purchasing failed to start, the product request and the wait for purchase readiness
		// are skipped, but the payment record check still runs.
		if (pl.IsInitSucceeded) {
			// 購入が可能ならレシート再送を行う
			
			while(SequenceManager.Instance.seq_login.is_finish_shop  == false){
				yield return null;
			}
			
			//課金情報の取得
			List<string> productIdList = new List<string>();
			LdbShop shopData = LDBManager.Instance.GetTable<LdbShop>();
			foreach (LdbShop.ShopItem item in shopData.Shop_items) {
				productIdList.Add(item.product_id);
			}
			
			//プロダクト情報の取得
			PurchaseManager.Instance.requestProductData(productIdList.ToArray());
			
			while(!pl.IsReadyToPurchase){
				yield return null;
			}
		}
		
		// 未送信の決済記録の送信チェック
		LdbPayment payment_table = LDBManager.Instance.GetTable<LdbPayment>();
		// Read before Recovery runs, so the completion message can still be shown after the
		// records are sent.
		bool needRecovery = payment_table.HasRecord();
		if (needRecovery) {
			// 購入記録の送信
			while(SequenceManager.Instance.seq_login.is_finish_after_login  == false){
				yield return null;
			}
			payment_table.onRecoveryFinish = OnRecoveryFinish;// コールバックの設定
			// OnRecoveryFinish starts Recovery again on every error, so this wait ends only after
			// a send succeeds.
			payment_table.Recovery();
			changeState = false;
			while (changeState == false) {
				yield return null;
			}
		}
		
		// 接続中のポップアップを閉じる
		if (connectingPopup != null) {
			// Closing is asynchronous: the wait below ends when the popup's onFinish calls
			// OnPopupClose.
			connectingPopup.GetComponent<ui_popup_connecting>().onFinish = OnPopupClose;
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
			
			changeState = false;
			while (changeState == false) {
				yield return null;
			}
		}
		
		// The message appears if the listener reports a purchase or if records were resent, for
		// example when only records were sent.
		if (pl.hadPurchaseProduct() || needRecovery) {
			// 記録の再送が完了
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().message.text = TEXT_RECOVERY_FINISH;
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnPopupClose;

			changeState = false;
			while (changeState == false) {
				yield return null;
			}
		}
		
		// お知らせが起動した時に表示するか否かのポップアップを表示する
		while(SequenceManager.Instance.seq_login.is_finish_information == false){
			yield return null;
		}
		
		{
			GameObject information_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3(0f, 0f, -10f), this);
			information_popup.GetComponent<OneButtonPopup>().onTouchButton = OnPopupClose;
			information_popup.GetComponent<ui_popup_information>().Init(false, null, false);
			changeState = false;
			while(changeState == false){
				yield return null;
			}
		}
		
		// ランキング報酬
		{
			LdbLeague2 league_table = LDBManager.Instance.GetTable<LdbLeague2>();
			// The popup is shown only when a ranking exists (flag 1) and it has not yet been shown
			// at boot (display 0).
			if(league_table.ranking_exist_flag == 1 && league_table.ranking_boot_display == 0){
				while(SequenceManager.Instance.seq_login.is_finish_league  == false){
					yield return null;
				}
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_ranking_reward", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_league_ranking_reward>().Init(ui_popup_league_ranking_reward.Mode.LastPointReward, this);
				popup.GetComponent<ui_popup_league_ranking_reward>().onTouchButton = OnPopupClose;
				changeState = false;
				while(changeState == false){
					yield return null;
				}
			}
		}
		
		// TAランキング報酬
		{
			LdbEventTimeAtack timeatack_table = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
			if(timeatack_table.event_result.disp_flag && timeatack_table.event_result.clear_time > 0){
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_cup_event_ranking_reward", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_cup_event_ranking_reward>().Init(ui_popup_cup_event_ranking_reward.Mode.TimeAttackRankingReward, this);
				popup.GetComponent<ui_popup_cup_event_ranking_reward>().onTouchButton = OnPopupClose;
				changeState = false;
				while(changeState == false){
					yield return null;
				}
			}
		}
		
		// ゴールラッシュ
		{
			LdbEventGoalRush goalrush_table = LDBManager.Instance.GetTable<LdbEventGoalRush>();
			if(goalrush_table.event_result.disp_flag && goalrush_table.event_result.user_goal > 0){
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_cup_event_ranking_reward", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_cup_event_ranking_reward>().Init(ui_popup_cup_event_ranking_reward.Mode.GoalRushRankingReward, this);
				popup.GetComponent<ui_popup_cup_event_ranking_reward>().onTouchButton = OnPopupClose;
				changeState = false;
				while(changeState == false){
					yield return null;
				}
				
				// A total_goal_count of 1 is treated as the goal being reached. Each reward is
				// then copied into the pass-reward item type, so ui_popup_pass_benefit can list
				// it.
				if(goalrush_table.event_result.achieve_reward.total_goal_count == 1){
					// 非常に再実装汚くて改修箇所多くなると嫌なので、無理くりv2.2.3に対応
					List<LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM> items = new List<LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM>();
					foreach(LdbEventGoalRush.REWARD_DATA item in goalrush_table.event_result.achieve_reward.rewards){
						LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM dummyItem = new LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM();
						dummyItem.type = item.type;
						dummyItem.param = item.param;
						dummyItem.num = item.num;
						items.Add (dummyItem);
					}
					
					popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_pass_benefit", this.transform.localPosition, this);
					popup.GetComponent<ui_popup_pass_benefit>().SetData("ゴールラッシュクリア報酬", "全ユーザーのゴール数が\n規定回数に達したので、クリア報酬が付与されました。\n上記の報酬はプレゼントＢＯＸに送られました。", items.ToArray());
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnPopupClose;
					
					changeState = false;
					while(changeState == false){
						yield return null;
					}
				}else{
					// In every other case a fixed failure message is shown in place of the clear
					// rewards.
					popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", this.transform.localPosition, this);
					popup.GetComponent<ui_popup_message>().SetMessage("ゴールラッシュにて総ゴール数が達成回数を\n上回れませんでした。\nまた次回のイベントで頑張ってください");
					popup.GetComponent<ResizePopup>().SizeToFit();
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnPopupClose;
					changeState = false;
					while(changeState == false){
						yield return null;
					}
				}
			}
		}
		
		//プレイヤーレンタル
		{
			GameObject playerRentalBonusPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_rental_bonus", new Vector3(0f, 0f, -10f), this);
			// No onTouchButton is set here. Only OnPopupClose or OnRecoveryFinish on this object
			// can end the wait, so it relies on PlayerRentalBonus reaching this object through
			// target.
			playerRentalBonusPopup.GetComponent<PlayerRentalBonus>().target = gameObject;
			changeState = false;
			while(changeState == false){
				yield return null;
			}
		}
		
		// If My Page is not ready, the loading mode tells the download screen it came from this
		// pre-My Page step.
		if(SequenceManager.Instance.seq_login.is_finish_mypage == true){
			ChangeSequence("ui_mypage", false, true);
		}else{
			SequenceManager.Instance.loading_mode = SequenceManager.LoadingMode.PreMyPage;
			ChangeSequence("ui_now_downloading", false, true);
		}
		
	}

	void OnPopupClose() {
		changeState = true;
	}
	
	void OnRecoveryFinish(bool is_error) {
		if(is_error) {
			LdbPayment table = LDBManager.Instance.GetTable<LdbPayment>();
			table.onRecoveryFinish = OnRecoveryFinish;
			// The callback is registered again before each retry. There is no retry limit, so the
			// loop repeats until a send succeeds.
			table.Recovery();
		} else {
			changeState = true;
		}
	}
}
