/*
 * Shows the competition points earned in a match. It fills the score breakdown labels from the
 * competition and game tables, slides the rows in, counts the earned points up into the total,
 * then plays one effect per reward and lays the reward icons out in rows of five. Start drives
 * this as a coroutine that waits on the state field, while TouchNextButton and OnClick advance
 * that state on taps, letting the player skip each stage. Once in End, the next tap shows the team
 * damage popup once, or a term-ended warning, or leaves the result screen.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
/**
 * 対抗戦 ポイント集計
 */
public class ui_competition_point_accounting : SeqBase
{
	/// <summary>
	/// Stages in order; Start waits at WaitCountUp and WaitReward until a tap moves them on, and
	/// taps during SlideIn or CountUp cut those animations short.
	/// </summary>
	enum State
	{
		SlideIn,
		WaitCountUp,
		CountUp,
		WaitReward,
		ShowReward,
		End,
	}
	/**
	 * ポイント集計ダイアログのラベル
	 */
	public UILabel						basePointCalcLabel;			// 得点数
	public UILabel						basePointLabel;				// 基礎点計算
	public UILabel						winBonusLabel;				// 勝利ボーナス
	public UILabel						overwhelmBonusLabel;		// 圧勝ボーナス
	public UILabel						playerBonusLabel;			// 選手ボーナス

	public UILabel						rankLabel;					// 格上・同格・格下
	public UILabel						rankBonusLabel;				// 格上ボーナス
	public UILabel						pointBonusLabel;			// 勝利ポイントボーナス
	public GameObject					rewardParent;
	public GameObject					pointBonusParent;

	public TeamPointNumber				pointAdd;
	public UISprite						ptAddGet;
	public TeamPointNumber				pointTotal;
	public UISprite						ptTotalGet;
	public TeamPointNumber				pointTeam;
	public UISprite						ptTeamGet;
	public UILabel						teamPointBonusRate;			// チームポイントボーナス

	public UIButton						bonusDetailButton;
	public UIButton						bonusListButton;

	public GameObject					scrollPanel;				// スクロールパネル
	public BoxCollider					scrollCollider;				// スクロールパネルのコライダー

	/// <summary>
	/// Rows that slide in; inactive ones are not animated but are still snapped back to x 0 at the
	/// end of SlideIn.
	/// </summary>
	public GameObject[]					rows;
	float 								countUpStartTime;
	/// <summary>
	/// Set in Start when points were taken from the opponent's team and that team is in today's
	/// clan totals; cleared after the damage popup so the next tap moves on.
	/// </summary>
	bool								isTeamDamage;

	State								state;

	IEnumerator Start()
	{
		LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

		//==================================================
		// 計算部
		//==================================================

		// ポイント算出
		int basePoint		= ldbComp.team_point.basic;		// 基礎点合計
		int winBonus		= ldbComp.team_point.win;
		int asshoBonus		= ldbComp.team_point.assho;

		// 基礎点情報
		basePointCalcLabel.text = ldbGame.my_team_info.score + "得点 x " + ldbComp.constant_data.base_point_goal;
		basePointLabel.text		= basePoint.ToString();
		winBonusLabel.text		= winBonus.ToString();
		overwhelmBonusLabel.text = asshoBonus.ToString();

		int playerBonus			= 0;	// 選手ボーナス
		// The player bonus is the sum of every goal, assist and evaluation point; when it is zero
		// the detail button is disabled.
		foreach (var goal in ldbComp.team_point.goals) {
			playerBonus += goal.point;
		}
		foreach (var assist in ldbComp.team_point.assists) {
			playerBonus += assist.point;
		}
		foreach (var eval in ldbComp.team_point.evals) {
			playerBonus += eval.point;
		}
		playerBonusLabel.text	= playerBonus.ToString();
		if (playerBonus == 0) {
			bonusDetailButton.isEnabled = false;
		}
		if (!ldbComp.ExistsPointBonus()) {
			bonusListButton.isEnabled = false;
		}

		// ボーナスポイント情報
		float rankBonus			= ldbComp.team_point.rank_bonus;	// 格上格下ボーナス
		string rankString		= "同格";
		// rankType 0 and 2 get their own labels; 1 and any other value keep the default.
		switch (ldbComp.current_adversary.rankType) {
		case 0:
			rankString			= "格上";
			break;
		case 1:
			break;
		case 2:
			rankString			= "格下";
			break;
		}
		// Four multipliers are combined; 1.5 x 1.0 x 1.2 x 1.0 gives 1.8, shown in yellow with at
		// most two decimals, while any product below 1 hides the row.
		float pointBonus		= ldbComp.current_adversary.point_bonus * ldbComp.team_point.cp_bonus * ldbComp.team_point.behind_bonus * ldbComp.team_point.fever_bonus;

		rankLabel.text			= rankString;
		rankBonusLabel.text		= rankBonus.ToString();

		if (pointBonus < 1)
		{
			pointBonusParent.SetActive(false);
		}
		else
		{
			pointBonusLabel.text	= "[ffff00]" + string.Format("{0:0.##}", pointBonus);	
		}
		
		// 獲得勝利ポイント
		int pointToAdd = ldbComp.team_point.sub_total_basic + ldbComp.team_point.sub_total_player;
		
		LdbCompetition.DAILY_CLAN_INFO d_clan_info = ldbComp.GetTotalClanInfoData();
		for (int i = 0; d_clan_info.clan_infos.Length > i; ++i)
		{
			// Damage is only marked when decrement_point is positive and the opponent's team
			// appears among the total clan infos; the loop stops at the first match.
			if (ldbComp.decrement_point > 0 && d_clan_info.clan_infos[i].team_id == ldbComp.current_adversary.team_id)
			{
				isTeamDamage = true;
				break;
			}
		}
		
		// 現在保有ポイント
		int pointBefore	= ldbComp.user_info.point.value - pointToAdd;
		
		// 所属チームに入る値 
		float teamPointRate	= ldbComp.user_info.team_bonus;
		teamPointBonusRate.text = string.Format("チームボーナス ＝ {0:F1}倍", teamPointRate);

		int pointToTeam		= ldbComp.match_get_team_point;	// 個人*ボーナス = 所属チーム
		
		// This local array shadows the rows field; each number is capped at 99999999 and placed
		// left of its pt sprite by that sprite's x scale.
		var rows = new[]
		{
			new { number = pointAdd, pt = ptAddGet, value = pointToAdd },
			new { number = pointTotal, pt = ptTotalGet, value = pointBefore },
			new { number = pointTeam, pt = ptTeamGet, value = pointToTeam }
		};
		
		foreach (var v in rows) {
			if (v.value > 99999999) {
				v.number.SetPoint(99999999);
			} else {
				v.number.SetPoint(v.value);
			}
			
			float xPosition = v.pt.transform.localPosition.x;
			Vector3 position = v.number.transform.localPosition;
			position.x = xPosition - v.pt.transform.localScale.x;
			v.number.transform.localPosition = position;
		}
		
		//==================================================
		// 計算部ここまで
		//==================================================
		
		yield return StartCoroutine(SlideIn());
		// ポイントカウントアップ
		if (0 < pointToAdd) {
			state = State.WaitCountUp;
			// Waits here until a tap moves WaitCountUp to CountUp.
			while (state != State.CountUp) { yield return null; }
			yield return StartCoroutine(CountUpPoint(pointBefore, pointToAdd));
		}

		// 報酬表示
		if (HasRewards()) {
			state = State.WaitReward;
			while (state != State.ShowReward) { yield return null; }
			yield return StartCoroutine(ShowRewards());
		} else {
			UnityEngine.Bounds result_bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollCollider.transform);
			scrollCollider.enabled = true;
			scrollCollider.center = new Vector3(scrollCollider.center.x, result_bounds.center.y, scrollCollider.center.z);
			scrollCollider.size = new Vector3(scrollCollider.size.x, result_bounds.size.y, scrollCollider.size.z);
		}
		state = State.End;
	}
	
	IEnumerator SlideIn()
	{
		state = State.SlideIn;

		foreach (var obj in rows) {
			Transform t = obj.transform;
			// Every row starts 640 units right of its place.
			t.localPosition = new Vector3(t.localPosition.x + 640f, t.localPosition.y, t.localPosition.z);
		}
		
		const float slideTime = 0.5F;
		for (int i = 0; i < rows.Length; ++i) {
			if(rows[i].activeSelf == false) continue;

			// Active rows start sliding one every half second; once a tap changes the state, the
			// remaining rows are not tweened and the loop stops.
			if (state == State.SlideIn) {
				yield return new WaitForSeconds(0.5f);
					iTween.MoveTo(rows[i], iTween.Hash("x", 0, "islocal", true, "time", slideTime
				                                   , "easetype", iTween.EaseType.easeInOutCubic));
			} else {
				break;
			}
		}
		// 移動処理の後に再度揃える
		if (state == State.SlideIn) {
			yield return new WaitForSeconds(slideTime);
		}
		// Stops every move tween and snaps all rows to x 0, so a skipped slide still ends in the
		// final layout.
		for (int i = 0; i < rows.Length; ++i) {
			iTween.Stop(rows[i], "move");
			Vector3 position	= rows[i].transform.localPosition;
			position.x		= 0;
			rows[i].transform.localPosition = position;
		}


	}

	IEnumerator CountUpPoint(int pointBefore, int pointToAdd)
	{
		if (pointToAdd <= 0)
			yield break;
		
		yield return new WaitForSeconds(0.2f);

		state = State.CountUp;
		// The duration grows with the points at 1.5 seconds per 100, so 300 points take 4.5
		// seconds.
		float animTime = (((float)pointToAdd) / 100.0f) * 1.5f;
		float pointDecrement = 0;
		countUpStartTime = Time.time;
		do {
			var rate				= Mathf.Lerp(0.0f, 1.0f, (Time.time - countUpStartTime) / animTime);
			// When a tap moves the state out of CountUp, the full amount is applied at once so the
			// loop ends on the final numbers; otherwise the added counter falls toward 0 while the
			// total rises by the same amount, capped at 99999999.
			pointDecrement			= state == State.CountUp ? pointToAdd * rate : pointToAdd;
			if (pointToAdd < pointDecrement)
				pointDecrement		= pointToAdd;
			pointAdd.SetPoint((int)(pointToAdd - pointDecrement));
			double displayPointTotal = pointBefore + pointDecrement;
			if ((pointBefore + pointDecrement) > 99999999) {
				displayPointTotal = 99999999;
			}
			pointTotal.SetPoint((int) displayPointTotal);
			yield return null;
		} while (0 < pointToAdd - pointDecrement);
	}

	private bool HasRewards()
	{
		LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
		// Rewards exist only if the list is non-empty and its first entry has a positive
		// reward_id.
		return ldbComp.get_reward.Length != 0 && (0 < ldbComp.get_reward[0].reward_id);
	}

	IEnumerator ShowRewards()
	{
		state = State.ShowReward;
		LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
		
		if (!HasRewards()) {
			yield break;
		}		
		for (int i = 0; i < ldbComp.get_reward.Length; ++i) {
			var r = ldbComp.get_reward[i];
			GameObject go = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueRewardGetEffect"));
			yield return null;	// NGUITools.AddChild内でのStart()は実行が保証されないようなので
			go.transform.localPosition = new Vector3(0f, 0f, -100f);
			bool effectFinished = false;
			var effect = go.GetComponent<LeagueRewardGetEffect>();
			effect.onFinish = () => { effectFinished = true; };
			effect.Action(r.type, r.param, r.name, false /* Add済み */, true /* 上矢印*/, r.reward_point);
			// Each reward effect finishes, through its onFinish callback, before the next one
			// starts.
			while (!effectFinished) {
				yield return null;
			}

			var reward = new LdbUser.BonusData(r.type, r.param, r.name, r.num);
			BonusIcon.OnTouchBonusIcon icon_callback = null;
			GameObject icon	=
				NGUITools.AddChild(rewardParent, (GameObject)Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon"));
			icon.GetComponent<BonusIcon>().Init(reward, PlayerIconManager.E_ICON_TYPE.A_NP, icon_callback, null, true);
			
			Vector3 rewardSize	= NGUIMath.CalculateRelativeWidgetBounds(icon.transform).size;
			
			const int maxColCount	= 5;
			// Up to five icons go in a row, and each row is centred on x 0. Full rows use five
			// columns and the last partial row uses the remainder; with seven rewards, indices 5
			// and 6 are in row 1, colCount is 7 % 5 = 2, and firstX is minus half an icon width,
			// so they sit at -w/2 and +w/2.
			int colCount			= i / maxColCount >= (ldbComp.get_reward.Length / maxColCount) ? 
				ldbComp.get_reward.Length % maxColCount : maxColCount;
			
			float totalWidth		= rewardSize.x * colCount;	// colが1行に入る数
			float firstX			= (rewardSize.x - totalWidth) * 0.5f;
			
			float x					= firstX + rewardSize.x * (i % maxColCount);
			float y					= -rewardSize.y * (i / maxColCount);
			icon.transform.localPosition = new Vector3(x, y, 0);
		}

		// スクロールパネルの情報を更新
		Bounds result_bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollCollider.transform);
		scrollCollider.enabled = true;
		scrollCollider.center = new Vector3(scrollCollider.center.x, result_bounds.center.y, scrollCollider.center.z);
		scrollCollider.size = new Vector3(scrollCollider.size.x, result_bounds.size.y, scrollCollider.size.z);

		// 報酬分だけパネルを移動
		float dy = scrollCollider.size.y - scrollPanel.GetComponent<UIPanel>().clipRange.w;
		scrollPanel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, dy, 0));
	}

	
	/**
	 * 次のページに移動
	 */
	void TouchNextButton()
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		switch (state)
		{
		case State.SlideIn:
			state = State.WaitCountUp;
			break;
		case State.WaitCountUp:
			state = State.CountUp;
			break;
		case State.CountUp:
			// The count-up can only be skipped 0.3 seconds after it starts, so one tap does not
			// both start and finish it.
			if (0.3f < (Time.time - countUpStartTime)) {
				if (HasRewards()) {
					state = State.WaitReward;
				} else {
					state = State.End;
				}
			}
			break;
		case State.WaitReward:
			state = State.ShowReward;
			break;
		case State.ShowReward:
			state = State.End;
			break;
		case State.End:
			LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

			// チームポイント減少表示
			if (isTeamDamage && ldbComp.decrement_point > 0 && (int)ldbGame.result == 0) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_next",
					new Vector3(0f, 0f, -10f), this);
				ui_popup_message popupMessage = popup.GetComponent<ui_popup_message>();
				popupMessage.SetTitle("チームポイントダメージ");
				
				Transform trans = popupMessage.message.transform.parent;
				trans.Find("Message1").GetComponent<UILabel>().text = "獲得したポイント分、相手チームポイントを減少させます。";
				trans.Find("Message2").GetComponent<UILabel>().text = "[ffff00]" + ldbComp.GetTeamData(ldbComp.current_adversary.team_id).name;
				trans.Find("Message3").GetComponent<UILabel>().text = "[ffff00]減少ポイント:" + ldbComp.decrement_point;
				popup.GetComponent<ResizePopup>().SizeToFit();
				isTeamDamage = false;
			} else if (ldbComp.GetCurrentMatchEndDate() < ldbUser.GetNow()) {
				WarningManager.Instance.SetDelegate((_) => {
						ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
						ChangeSequence("ui_league_top2");
				}, 0);
				WarningManager.Instance.PopupWarningWithoutUserID("対抗戦集計中", "本日の対抗戦は終了しました。\n集計完了までお待ち下さい。\n\n対抗戦TOP画面に戻ります。", true);
			} else {
				ReturnSequenceManager.ReturnFromMatch(this);
			}
			break;
		}
	}


	/// <summary>
	/// ボーナス詳細ボタンを押したときの処理
	/// </summary>
	void TouchBonusDetail()
	{
		if (SequenceManager.Instance.IsChanging())
			return;
		
		// ポイントボーナス詳細に飛ぶ
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_competition_bonus_players", new Vector3(0f, 0f, -10f), this);
		
	}

	void TouchBonusList()
	{
		if (SequenceManager.Instance.IsChanging())
			return;
		
		// ポイントボーナス一覧に飛ぶ
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_competition_bonus_list", new Vector3(0f, 0f, -10f), this);
	}

	/// <summary>
	/// Follows the first stages of TouchNextButton, but from CountUp it always moves to WaitReward,
	/// and it ignores later states.
	/// </summary>
	void OnClick()
	{
		switch (state)
		{
		case State.SlideIn:
			state = State.WaitCountUp;
			break;
		case State.WaitCountUp:
			state = State.CountUp;
			break;
		case State.CountUp:
			if (0.3f < (Time.time - countUpStartTime)) {
				state = State.WaitReward;
			}
			break;
		}
	}
}
