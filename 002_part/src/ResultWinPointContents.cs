/*
 * Builds and animates the win-point part of a league match result. Init lays out the league
 * number, the earned points, the starting gauge and, in ranking games, the month and ranking
 * points, then starts _createReward to build the reward table. Action starts the _action
 * coroutine, which fills the gauge frame by frame. When the gauge passes a reward earned in this
 * game, it plays a LeagueRewardGetEffect and waits for OnEffectFinish. It may also hand off to a
 * promotion or relegation effect. Ranking-point rewards are shown by _showRankingRewardGetEffect,
 * and the owner is told through onFinish, passing changeSequence.
 */
using UnityEngine;
using System.Collections;

public class ResultWinPointContents : MonoBehaviour
{
	/// <summary>
	/// changeSequence is true when a league change effect took over, so the owner should move on by
	/// itself instead of waiting for the next button.
	/// </summary>
	public delegate void OnFinish(bool changeSequence);

	// リワード演出側の処理が完了した時に呼び出すコールバック関数
	public OnFinish onFinish;
	
	public GameObject leagueNumber;
	public GameObject winPointText;
	public GameObject winPointMinus;
	public GameObject winPointNumberRd; // WinPointの数値表示は、勝ち、引き分け、負けそれぞれのカラーにするためオブジェクトを分ける
	public GameObject winPointNumberGr;
	public GameObject winPointNumberPr;
	public UISlider winPointGauge;
	public UILabel winPointGaugeLabel;

	public GameObject leagueRewardPrefab;
	public GameObject leagueRewardParent;

	public GameObject rankingContens;
	public GameObject rankingMonthNumber;
	public GameObject rankingMonthText;
	public GameObject rankingPointNumber;
	public GameObject rankingPointText;
	public GameObject rankingRewardParent;
	public BoxCollider scrollCollider;
	public GameObject scrollPanel;

	// ウィニングポイントのゲージ変動倍率
	public float gaugeSpeed;

	// リワード演出の表示中か
	private bool effectWaiting;

	// リワードテーブル
	private GameObject reward;

	// リーグのランクが上がった時に、演出でシーケンスの遷移を行うとシーケンスカメラの自動削除がされなくなってしまうのでフラグによって判定する
	private bool changeSequence;

	/// <summary>
	/// isRanking adds the ranking block. isWideReward together with isRanking stops the reward
	/// table from being moved after it is built.
	/// </summary>
	public void Init(bool isRanking, bool isWideReward)
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		// リーグナンバーの表示
		leagueNumber.SendMessage("Init");
        // The league number shown is capped at top_league.
        leagueNumber.SendMessage("SetNumber", Mathf.Min(ll2.before_league_id, ll2.top_league), SendMessageOptions.DontRequireReceiver);
		
		// 獲得win_points表示
		{
			LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
			float result = 0.0f;
			switch (lg.result)
			{
				case LdbGame.GameResult.WIN:
					winPointNumberRd.SendMessage("Init");
					winPointNumberRd.SendMessage("SetNumber", ll2.get_win_points, SendMessageOptions.DontRequireReceiver);
					// The coloured number object is picked by match result, and its rendered width
					// (TotalWidth times the x scale) is kept. The labels can then be shifted left
					// by that width so they stay next to the number.
					result = winPointNumberRd.GetComponent<DisplayNumber>().TotalWidth * winPointNumberRd.transform.localScale.x;
					break;

				case LdbGame.GameResult.DRAW:
					winPointNumberGr.SendMessage("Init");
					winPointNumberGr.SendMessage("SetNumber", ll2.get_win_points, SendMessageOptions.DontRequireReceiver);
					result = winPointNumberGr.GetComponent<DisplayNumber>().TotalWidth * winPointNumberGr.transform.localScale.x;
					break;

				case LdbGame.GameResult.LOSE:
					winPointNumberPr.SendMessage("Init");
					winPointNumberPr.SendMessage("SetNumber", Mathf.Abs(ll2.get_win_points), SendMessageOptions.DontRequireReceiver);
					result = winPointNumberPr.GetComponent<DisplayNumber>().TotalWidth * winPointNumberPr.transform.localScale.x;
					break;
			}

			// For negative points the minus sign moves left by the number's width and the text
			// lines up with it. Otherwise the text alone moves left.
			if (ll2.get_win_points < 0)
			{
				// 負けの場合は「－」マークも表示する
				winPointMinus.SetActive(true);
				winPointMinus.transform.localPosition = new Vector3(winPointMinus.transform.localPosition.x - result, winPointMinus.transform.localPosition.y, winPointMinus.transform.localPosition.z);
				winPointText.transform.localPosition = new Vector3(winPointMinus.transform.localPosition.x, winPointText.transform.localPosition.y, winPointText.transform.localPosition.z);
			}
			else
			{
				winPointText.transform.localPosition = new Vector3(winPointText.transform.localPosition.x - result, winPointText.transform.localPosition.y, winPointText.transform.localPosition.z);
			}
		}

		// ポインとゲージ
		winPointGauge.sliderValue = (float)ll2.pre_win_points / (float)ll2.GetWinPointMax(ll2.before_league_id);

		// The label caps the earlier points at the maximum, for example 120 with a maximum of 100
		// shows "100/100". The slider value above is not capped.
		int winPointMax = ll2.GetWinPointMax(ll2.before_league_id);
		winPointGaugeLabel.text = Mathf.Min(ll2.pre_win_points, winPointMax) + "/" + winPointMax;

		if (isRanking)
		{
			rankingContens.SetActive(true);

			rankingMonthNumber.SendMessage("Init");
			// DateTime.Parse throws if ranking_start_time is not a parsable date, so this field
			// must hold a valid date string in ranking games.
			rankingMonthNumber.SendMessage("SetNumber", System.DateTime.Parse(ll2.ranking_start_time).Month, SendMessageOptions.DontRequireReceiver);
			Vector3 rankingMonthTextPos = rankingMonthText.transform.localPosition;
			Vector3 rankingMonthNumberPos = rankingMonthNumber.transform.localPosition;
			
			// The month text is placed right after the month number's width. Unlike the win
			// points, the scale is not applied here.
			rankingMonthTextPos.x = rankingMonthNumberPos.x + rankingMonthNumber.GetComponent<DisplayNumber>().TotalWidth;
			rankingMonthText.transform.localPosition = rankingMonthTextPos;

			rankingPointNumber.SendMessage("Init");
			rankingPointNumber.SendMessage("SetNumber", ll2.get_ranking_points, SendMessageOptions.DontRequireReceiver);

			/*
                 * ランキングポイントテキストPos.x = (ランキングポイント数値TotalWidth+ランキングポイントテキストScale.x)*0.5f
                 * ランキングポイントNumberPos.x = ランキングポイントテキストPos.x - ランキングポイントテキストScale.x
                */
			float rankingPointNumberWidth = (rankingPointNumber.GetComponent<DisplayNumber>().TotalWidth + rankingPointText.transform.localScale.x) * 0.5f;
			// Example: a number TotalWidth of 80 and a text scale.x of 40 give a text x of
			// (80+40)*0.5 = 60 and a number x of 60-40 = 20. The pair is then centred around 0.
			rankingPointText.transform.localPosition = new Vector3(rankingPointNumberWidth, rankingPointText.transform.localPosition.y, rankingPointText.transform.localPosition.z);
			rankingPointNumberWidth -= rankingPointText.transform.localScale.x;
			rankingPointNumber.transform.localPosition = new Vector3(rankingPointNumberWidth, rankingPointNumber.transform.localPosition.y, rankingPointNumber.transform.localPosition.z);

			// The shift of 50 reuses rankingMonthTextPos as a scratch vector; it is not the month
			// text position.
			if (!isWideReward)
			{
				rankingMonthTextPos = leagueRewardParent.transform.localPosition;
				rankingMonthTextPos.y += 50;
				leagueRewardParent.transform.localPosition = rankingMonthTextPos;
			}
		}

		// リワード
		StartCoroutine("_createReward", isRanking && isWideReward);
	}

	/// <summary>
	/// Builds the table for before_league_id, since the rewards shown belong to the league that was
	/// played. A reward gets a stamp if it was reached before this game or has status 1. It is left
	/// unstamped if its id is in get_reward, which is the list _action later plays effects for and
	/// stamps.
	/// </summary>
	private IEnumerator _createReward(bool notReposition)
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		reward = NGUITools.AddChild(leagueRewardParent, leagueRewardPrefab);
		LeagueRewardTable lrt = reward.GetComponent<LeagueRewardTable>();
		lrt.Init(ll2.before_league_id); // 今のテーブルは前リーグ
		lrt.SetCollider(false);
		// League ids are 1-based, so league 1 uses rewards[0].
		LdbLeague2.Reward[] rewards = ll2.rewards[ll2.before_league_id-1];
		for (int i = 0; i < rewards.Length; ++i)
		{
			LdbLeague2.Reward reward = rewards[i];
			// Inside this loop, reward is the local table entry and hides the field of the same
			// name, which was assigned above.
			if (reward.win_point <= ll2.pre_win_points || reward.status == 1)
			{
				// 一度もらったリワードは到達済みでスルーされても判子を表示しない
				bool alreadyReceived = true;
				foreach (LdbLeague2.GetReward received in ll2.get_reward)
				{
					if (reward.reward_id == received.reward_id)
					{
						alreadyReceived = false;
						break;
					}
				}
				
				if (alreadyReceived)
				{
					lrt.ShowGetStamp(i);
				}
			}
		}
		lrt.ShowHighLight();

		// Size is only read once the table reports IsInitialized, so the move below uses the
		// table's real height.
		while (!lrt.IsInitialized)
		{
			yield return null;
		}

		if (notReposition)
		{

			yield break;
		}

		Vector3 pos = leagueRewardParent.transform.localPosition;
		// The parent is raised by half the table height. For example, a table 300 high moves it up
		// by 150.
		pos.y += lrt.Size.y * 0.5f;
		leagueRewardParent.transform.localPosition = pos;
	}

	public void Action()
	{
		StartCoroutine("_action");
	}

	/// <summary>
	/// winPoint starts at pre_win_points and moves by variation each frame toward gaugeEnd. Each
	/// frame it updates the display, checks for the next reward and checks for promotion or
	/// relegation. If get_win_points is 0, the loop is skipped and only the ranking rewards and
	/// Finish run.
	/// </summary>
	private IEnumerator _action()
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		float winPoint = ll2.pre_win_points;
		int getWinPoint = ll2.get_win_points;
		int winPointMax = ll2.GetWinPointMax(ll2.before_league_id);
		
		int nextRewardIndex = 0;
		LdbLeague2.Reward nextReward = GetNextReward(ll2.before_league_id, (int)winPoint, out nextRewardIndex);
		bool rewardsDone = false;
		
		int gaugeEnd = (int)winPoint + getWinPoint;
		// The target is capped to 0..winPointMax. For example, 90 earlier points plus 30 earned
		// with a maximum of 100 gives 100, and 10 plus -20 gives 0.
		gaugeEnd = (gaugeEnd >= 0) ? ((gaugeEnd <= winPointMax) ? gaugeEnd : winPointMax) : 0;
		// Example: 20 earned points with a gaugeSpeed of 0.05 gives a step of 1 point per frame.
		// From 30 the gauge reaches 50 after about 20 frames. A negative gain gives a negative
		// step.
		float variation = getWinPoint * gaugeSpeed;
		if (getWinPoint != 0)
		{
			SoundManager.Instance.StartExpSe();
			while (true)
			{
				bool isFinish = false;
				
				winPoint += variation;
				// On the last step the display is set to gaugeEnd exactly, so overshoot never
				// shows. Between steps, values outside 0..max are not drawn.
				if (getWinPoint > 0 && winPoint >= gaugeEnd ||
					getWinPoint < 0 && winPoint < gaugeEnd)
				{
					winPointGauge.sliderValue = (float)gaugeEnd / (float)winPointMax;
					winPointGaugeLabel.text = gaugeEnd + "/" + winPointMax;
					
					isFinish = true;
				}
				else if (0 <= winPoint && winPoint <= winPointMax)
				{
					winPointGauge.sliderValue = (float)winPoint / (float)winPointMax;
					winPointGaugeLabel.text = (int)winPoint + "/" + winPointMax;
				}
				
				yield return null;
				
				// リワード演出チェック
				if (!rewardsDone && winPoint >= nextReward.win_point)
				{
					// Reaching a reward's win_point only plays an effect if that reward_id is in
					// get_reward. Otherwise the loop just moves on to the next reward.
					foreach (LdbLeague2.GetReward gr in ll2.get_reward)
					{
						if (gr.reward_id == nextReward.reward_id)
						{
							SoundManager.Instance.StopExpSe();
							
							// リワード演出実行
							GameObject go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueRewardGetEffect") as GameObject);
							yield return null;
							go.transform.localPosition = new Vector3(0, 0, -100.0f);
							go.GetComponent<LeagueRewardGetEffect>().onFinish = OnEffectFinish;
							go.GetComponent<LeagueRewardGetEffect>().Action(gr.type, gr.param, gr.name);

							effectWaiting = true;
							// OnEffectFinish clears effectWaiting, so the gauge stays paused until
							// the reward effect calls back.
							while (effectWaiting)
							{
								yield return null;
							}

							// 演出が終わったらハンコを押す
							reward.GetComponent<LeagueRewardTable>().ShowGetStamp(nextRewardIndex);
							reward.GetComponent<LeagueRewardTable>().ShowHighLight();

							SoundManager.Instance.StartExpSe();
							
							break;
						}
					}
					
					// 次のリワードを取得しておく
					int lastWinPoint = nextReward.win_point;
					// GetNextReward returns the last entry when none lies above lastWinPoint. That
					// entry's win_point is then not higher, so rewardsDone stops further checks.
					// For example, with rewards at 10, 20 and 30, passing 30 returns 30 again.
					nextReward = GetNextReward(ll2.before_league_id, lastWinPoint, out nextRewardIndex);
					rewardsDone = nextReward.win_point <= lastWinPoint;
				}
				
				// 最大値に達していたら昇格バナー
				if (winPoint >= winPointMax)
				{
					// 現在成立している次のリーグアップに関する条件
					if (ll2.up_down_status == 1 && ll2.before_league_id < ll2.top_league)
					{
						// Promotion is only played when up_down_status is 1 and the league is
						// below top_league. Otherwise the gauge keeps running at the maximum until
						// isFinish.
						SoundManager.Instance.StopExpSe();

						// インスタンス削除で呼び出されないコルーチンがあると、シーケンス管理の所で判定して呼び出さなくなってアプリが止まってしまう。
						changeSequence = true;

						// Ranking-point rewards are shown before the league change, because the
						// coroutine ends right after it.
						yield return StartCoroutine("_showRankingRewardGetEffect");

						// リーグアップ演出実行
						GameObject go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueChangeEffect") as GameObject);
						yield return null;
						go.transform.localPosition = new Vector3(0, 0, -100.0f);
						go.GetComponent<LeagueChangeEffect>().onFinish = Finish;
						go.GetComponent<LeagueChangeEffect>().Action(
							ll2.before_league_id,
							true/*昇格*/);
						// From here LeagueChangeEffect calls Finish, so the collider enable and
						// the Finish call at the end of this coroutine are skipped.
						yield break;
					}
				}
				else if (winPoint < 0 && ll2.up_down_status == 3 &&
					ll2.before_league_id <= ll2.top_league)
				{
					// Relegation requires the gauge to go below 0 and up_down_status to be 3. As
					// with promotion, Finish is left to LeagueChangeEffect.
					SoundManager.Instance.StopExpSe();

					// インスタンス削除で呼び出されないコルーチンがあると、シーケンス管理の所で判定して呼び出さなくなってアプリが止まってしまう。
					changeSequence = true;

					yield return StartCoroutine("_showRankingRewardGetEffect");

					// リーグダウン演出実行
					GameObject go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueChangeEffect") as GameObject);
					yield return null;
					go.transform.localPosition = new Vector3(0, 0, -100.0f);
					go.GetComponent<LeagueChangeEffect>().onFinish = Finish;
					go.GetComponent<LeagueChangeEffect>().Action(
						ll2.before_league_id,
						false/*降格*/);
					yield break;
				}
				
				if (isFinish)
				{
					break;
				}
			}
			SoundManager.Instance.StopExpSe();
		}

		// This runs both when the gauge ended normally and when there were no points to add.
		yield return StartCoroutine("_showRankingRewardGetEffect");
		
		reward.GetComponent<LeagueRewardTable>().SetCollider(true);
		
		Finish();
	}

	private IEnumerator _showRankingRewardGetEffect()
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		// A first id of -1 means there are no ranking-point rewards, and the whole block,
		// including the scroll set-up, is skipped.
		if (ll2.get_ranking_point_reward_id.Length > 0 && ll2.get_ranking_point_reward_id[0] != -1)
		{
			for (int i = 0; i < ll2.get_ranking_point_reward_id.Length; ++i)
			{
				for (int j = 0; j < ll2.ranking_point_rewards.Length; ++j)
				{
					// Only the first matching entry is shown for each id. An id with no match
					// shows no effect or icon, but its index i still takes up a slot in the
					// layout.
					if (ll2.ranking_point_rewards[j].reward_id == ll2.get_ranking_point_reward_id[i])
					{
						LdbLeague2.Reward reward = ll2.ranking_point_rewards[j];

						// リワード演出実行
						GameObject go = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueRewardGetEffect") as GameObject);
						yield return null;
						go.transform.localPosition = new Vector3(0, 0, -100.0f);
						go.GetComponent<LeagueRewardGetEffect>().onFinish = OnEffectFinish;
						// The first flag selects the ranking-point header in
						// LeagueRewardGetEffect, and the competition points are unused.
						go.GetComponent<LeagueRewardGetEffect>().Action(reward.type, reward.param, reward.name, true, false, 0);

						effectWaiting = true;
						while (effectWaiting)
						{
							yield return null;
						}
						
						// リワード報酬表示
						// 報酬があるなら表示
						LdbUser.BonusData bonus = new LdbUser.BonusData(
							reward.type,
							reward.param,
							reward.name,
							reward.num);
						BonusIcon.OnTouchBonusIcon finger = null;
						// Only player rewards get a touch handler, which opens a detail popup.
						if ((MstItemTable.TYPE)bonus.type == MstItemTable.TYPE.PLAYER)
						{
							finger = TouchPlayerIcon;
						}
						
						GameObject icon = NGUITools.AddChild(rankingRewardParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
						icon.GetComponent<BonusIcon>().Init(bonus, PlayerIconManager.E_ICON_TYPE.A_NP, finger, null, true);

						// レイアウト調整用に最大サイズを求めた上で各リワードの配置場所を求める
						Vector3 ranking_reward_size = NGUIMath.CalculateRelativeWidgetBounds(icon.transform).size;

						// 6個横に並べていく配置を1フレーム見るの始点（中央）で計算する。
						float total_width = ranking_reward_size.x * ((i / 6 >= ll2.get_ranking_point_reward_id.Length / 6) ? ll2.get_ranking_point_reward_id.Length % 6 : 6);
						// Icons are laid out in rows of 6, each row centred on x 0. Only the final
						// partial row uses count%6 as its width. Example with 8 ids and a width of
						// 100: row 0 spans x -250..250, and ids 6 and 7 sit at -50 and 50.
						float x = ((ranking_reward_size.x - total_width) * 0.5f) + ranking_reward_size.x * (i % 6);
						// Each new row sits one icon height lower.
						float y = -ranking_reward_size.y * (i / 6);

						icon.transform.localPosition = new Vector3(x, y, 0);

						break;
					}
				}
			}

			// 報酬が存在している部分の大きさを計算してスクロールのドラッグ可能エリアを指定した値まで広げておく
			Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(scrollCollider.transform);
			// The collider is resized to the icons' vertical extent so dragging covers all rows.
			// Its x size is kept.
			scrollCollider.enabled = true;
			scrollCollider.center = new Vector3(scrollCollider.center.x, bound.center.y, scrollCollider.center.z);
			scrollCollider.size = new Vector3(scrollCollider.size.x, bound.size.y, scrollCollider.size.z);

			// 次はスクロール出来る用にパネルを初期値から指定の場所まで移動させておく
			float dy = scrollCollider.size.y - scrollPanel.GetComponent<UIPanel>().clipRange.w;
			// The panel moves by the collider height minus the clip height. For example, 500
			// against a clip of 300 moves it by 200.
			scrollPanel.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0.0f, dy));
		}
	}

	/// <summary>
	/// changeSequence is still false unless a promotion or relegation branch set it.
	/// </summary>
	private void Finish()
	{
		if (onFinish != null)
		{
			onFinish(changeSequence);
		}
	}

	/// <summary>
	/// Returns the first reward above curPt. If there is none, it returns the last reward, so
	/// callers spot the end when the returned win_point is not higher than curPt. An empty reward
	/// array for the league would make the fallback index -1.
	/// </summary>
	private LdbLeague2.Reward GetNextReward(int league, int curPt, out int nextRewardIndex)
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		LdbLeague2.Reward[] rewards = ll2.rewards[league-1];
		for (int i = 0; i < rewards.Length; ++i)
		{
			if (rewards[i].win_point > curPt)
			{
				nextRewardIndex = i;
				return rewards[i];
			}
		}

		nextRewardIndex = rewards.Length - 1;
		return rewards[nextRewardIndex];
	}

	/// リワード演出が終了した時のコールバック
	private void OnEffectFinish()
	{
		// Ends the wait loops in _action and _showRankingRewardGetEffect that started the effect.
		effectWaiting = false;
	}

	// プレイヤーアイコンが押されたら、プレイヤー詳細に移動
	protected void TouchPlayerIcon(LdbUser.BonusData bonus)
	{
		// ポップアップが開いていたら
		SeqPopup seqPopup = (SeqPopup)NGUITools.FindInParents<SeqPopup>(gameObject);
		// Inside an open popup that is not closing, the detail popup opens from that popup 5 units
		// nearer on z. On a page, it opens at z -10, and not while a sequence change is under way.
		// An EX misanga opens nothing.
		if (null != seqPopup && !seqPopup.IsClosing)
		{
			// ミサンガ
			if (ModelManager.IsMisanga(bonus.param))
			{
				// EXミサンガはスキルがないので出さない
				if (!ModelManager.IsExMisanga(bonus.param))
				{
					GameObject obj = (GameObject)SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail",
						                                                                         new Vector3(0, 0, seqPopup.transform.localPosition.z - 5),
						                                                                         seqPopup);
					seq_skill4_detail_popup script = obj.GetComponent<seq_skill4_detail_popup>();
					script.Init(bonus.param, seqPopup.transform.localPosition.z - 5, true);
				}
			}
			else
			{
				GameObject obj = (GameObject)SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail",
					                                                                        new Vector3(0, 0, seqPopup.transform.localPosition.z - 5),
					                                                                        seqPopup);
				obj.GetComponent<seq_player_detail_popup>().Init(bonus.param,
					                                                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
					                                                seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
					                                                seqPopup.transform.localPosition.z - 5/*Z軸*/);
			}
		}
		else
		{
			// ページが開いていたら
			SeqBase seqBase = (SeqBase)NGUITools.FindInParents<SeqBase>(gameObject);
			if (null != seqBase && !SequenceManager.Instance.IsChanging())
			{
				// ミサンガ
				if (ModelManager.IsMisanga(bonus.param))
				{
					// EXミサンガはスキルがないので出さない
					if (!ModelManager.IsExMisanga(bonus.param))
					{
						GameObject obj = (GameObject)SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail",
							                                                                          new Vector3(0, 0, -10),
						                                                                              seqBase);
						seq_skill4_detail_popup script = obj.GetComponent<seq_skill4_detail_popup>();
						script.Init(bonus.param, -10, true);
					}
				}
				else
				{
					GameObject obj = (GameObject)SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail",
						                                                                          new Vector3(0, 0, -10),
						                                                                          seqBase);
					obj.GetComponent<seq_player_detail_popup>().Init(bonus.param,
						                                                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
						                                                seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
						                                                -10/*Z軸*/);
				}
			}
		}
	}
}
