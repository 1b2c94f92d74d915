/*
 * Drives the post-match result screen for wins, draws and losses, reading the outcome and mode
 * from the LdbGame table. Awake chooses the header, title and result sprites. Start launches a
 * coroutine that waits on network flags and opens popups one at a time: premium expiry, coin
 * overflow, event notices and rewards, and point errors. It also fills the labels, plays
 * skill-unlock effects, starts the exp bar and lays out the gain numbers. Each popup blocks on a
 * bool field that its button callback clears, so popups appear in sequence. The next button first
 * finishes the exp bar, and on a later press runs _changeSequence, which waits for pending data
 * and then leaves the match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////////////////////////
//--------------------------------------------------------------
// ResultWin1.cs
// 試合結果：勝利　表示シーケンス
//--------------------------------------------------------------
//////////////////////////////////////////////////////////////////////////

public class ResultWin1 : SeqBase
{

	//				ヘッダー部
	public UISprite		headerIconSprite;					// アイコンスプライト
	public UISprite		headerTitleSprite;					// タイトル見出しスプライト
	public GameObject	headerMidashiRight;					// 見出し右オブジェクト
	
//				ゲーム結果
	public UISprite		gameResultSprite;					// ゲーム結果スプライト入れ物
	public UISprite		gameResultSprite_StageClear;		// ステージクリア画像
	public UILabel		stageNameLabel;						// ステージ・リーグ名称ラベル
	public UILabel		matchTimesLabel;					// 「何戦目」ラベル
	public UILabel		teamNameLabel;						// 対戦相手チーム名ラベル
	
//				経験値バー
	public GameObject		expBar;							// 経験値バー用オブジェクト

	
//				ボタン部
	public SwitchableButton	nextButton;						// 次へボタン

	
//				勝ち点
	public GameObject		winPoint;						// 勝ち点全体
	/// <summary>
	/// Only one of these three number objects is filled, picked by the match result: red for a win,
	/// green for a draw, purple for a loss.
	/// </summary>
	public GameObject		winPointNumberRd;				// 勝ち点：赤
	public GameObject		winPointNumberGr;				// 勝ち点：緑
	public GameObject		winPointNumberPr;				// 勝ち点：紫

	private GameObject		rankUpIndicator;				// ランクアップした際に表示されるインディケータの雛形保持用

	float 					timer;							// タイマー　【deb用】時間計測
	
	/// <summary>
	/// Set while a point-error popup is open; the coroutine spins until
	/// TouchRepresentErrorPopupButton clears it.
	/// </summary>
	bool					representWaitFlg    = false;    // 代表チームエラー終了確認 
	/// <summary>
	/// Used as the generic wait flag for premium expiry, time attack and goal rush notices, and
	/// reward popups. Each of those popups clears it through TouchPremiummemberExpiredPopupButton.
	/// </summary>
	bool					premiummemberWaitFlg= false;    // プレミアム会員期限切れ終了確認 

	/// <summary>
	/// SetPlusNumPos moves this anchor and coinNum left by the same amount, based on the wider of
	/// the two numbers, so both rows share one right edge.
	/// </summary>
	public Transform	expNum;				// 経験値が増えた記載の位置
	public Transform	coinNum;			// コインが増えた記載の位置
	
	public DisplayNumber	expPlusDisp;	// 獲得経験値表示
	public DisplayNumber	coinPlusDisp;	// 獲得コイン表示
	
	public UISprite		expPlusSprite;	// 「増加」表示
	public UISprite		coinPlusSprite;	// 「増加」表示
	public UISprite		expMinusSprite;	// 「減った」表示
	public UISprite		coinMinusSprite;// 「減った」表示

	public GameObject expPlusObject;	//	経験値増減stユーティリティ
	public GameObject coinPlusObject;	//  コイン増減ステータス ユーティリティ

	/// <summary>
	/// Set after the coin overflow popup opens; TouchCoinOverPopupButton clears it so the coroutine
	/// can continue.
	/// </summary>
	bool					coinOverWaitFlg		= false;	// アイテムオーバー終了確認
	public GameObject 		coinRootObject;				// コイン増減欄
	public GameObject 		expRootObject;				// 経験値増減欄
	
	/// <summary>
	/// Shown only for the PENETRATE sub-mode when the match-over response carries a nonzero error.
	/// </summary>
	[SerializeField] GameObject cautionText;			// 説明文
  [SerializeField] GameObject	timeattack_info_root;	// タイムアタック情報root
  [SerializeField] GameObject	goalrush_info_root;		// ゴールラッシュ情報root
	[SerializeField] UILabel		label_timeattack_time;	        // クリアタイム
	[SerializeField] UILabel		label_goalrush_now_goal_count;	// 現在のゴール数
	[SerializeField] UILabel		label_goalrush_total_goal_count;// 累計のゴール数
	
	/// <summary>
	/// 表示前準備
	/// </summary>
	void		Awake()
	{
		// ヘッダー表示
		SequenceManager.Instance.ShowHeader();
		
		// フッター非表示
		SequenceManager.Instance.HideFooter();
		// Sprite choice below depends on the mode list used in each branch. For a win, WORLD_TOUR
		// and CUP are not in the list, so they show the stage clear image instead of
		// "text_youwin".
		SoundManager.Instance.PlayBGM( SoundManager.BgmId.Normal );
		// 勝ち負けや引分けに合わせて情報設定
		LdbGame	loGame	= LDBManager.Instance.GetTable<LdbGame>();

		if( isWin() )
		{
			headerIconSprite.spriteName		= "icon_result_win";
			headerTitleSprite.spriteName	= "text_title_result";
			// FRIENDLY and ARENA replace the generic result title with the win title; every other
			// mode keeps "text_title_result".
			if( CheckGameMode() == LdbGame.GameMode.FRIENDLY || CheckGameMode() == LdbGame.GameMode.ARENA )
			{
				headerTitleSprite.spriteName	= "text_title_win";
			}
			
			if( isLeague() || CheckGameMode() == LdbGame.GameMode.RAID || CheckGameMode() == LdbGame.GameMode.REPRESENT || CheckGameMode() == LdbGame.GameMode.COMPETITION || CheckGameMode() == LdbGame.GameMode.FRIENDLY || CheckGameMode() == LdbGame.GameMode.ARENA || CheckGameMode() == LdbGame.GameMode.FRIEND_EVENT)
			{
				gameResultSprite.gameObject.SetActive(true);
				gameResultSprite.spriteName = "text_youwin";
			}else{
				gameResultSprite_StageClear.gameObject.SetActive(true);
				gameResultSprite_StageClear.spriteName = "text_stageclear";
			}
		}else
		{
			// In the listed modes a draw gets its own sprites. In the else branch at the bottom,
			// any non-win result, draws included, is shown with the lose sprites.
			gameResultSprite.gameObject.SetActive(true);
			if( isLeague() || CheckGameMode() == LdbGame.GameMode.RAID || CheckGameMode() == LdbGame.GameMode.REPRESENT || CheckGameMode() == LdbGame.GameMode.COMPETITION || CheckGameMode() == LdbGame.GameMode.FRIENDLY || CheckGameMode() == LdbGame.GameMode.ARENA || CheckGameMode() == LdbGame.GameMode.FRIEND_EVENT)
			{
				if( CheckGameResult() == LdbGame.GameResult.DRAW )
				{
					headerIconSprite.spriteName = "icon_result_draw";
					headerTitleSprite.spriteName	= "text_title_draw";
					if( CheckGameMode() == LdbGame.GameMode.ARENA )
					{
						headerTitleSprite.spriteName	= "text_title_hikiwake";
					}
					gameResultSprite.spriteName = "text_draw";
				}else
				{
					headerIconSprite.spriteName = "icon_result_lose";
					gameResultSprite.spriteName = "text_youlose";
					
					if( isLeague() || CheckGameMode() == LdbGame.GameMode.RAID || CheckGameMode() == LdbGame.GameMode.REPRESENT || CheckGameMode() == LdbGame.GameMode.COMPETITION )
					{
						headerTitleSprite.spriteName	= "text_title_lose_league";
					}else
					{
						// A loss in FRIENDLY, ARENA or FRIEND_EVENT gets the plain lose title and
						// hides the exp bar, while league-style modes keep the bar visible.
						headerTitleSprite.spriteName	= "text_title_lose";
						// 経験値バーを無効
						expBar.SetActive(false);
					}
				}
			}else{
				headerIconSprite.spriteName = "icon_result_lose";
				gameResultSprite.spriteName = "text_youlose";
				

				if( isLeague() || CheckGameMode() == LdbGame.GameMode.RAID || CheckGameMode() == LdbGame.GameMode.REPRESENT || CheckGameMode() == LdbGame.GameMode.COMPETITION )
				{
					headerTitleSprite.spriteName	= "text_title_lose_league";
				}else
				{
					// Modes outside the list at the top of this branch end up here, so these
					// losses also hide the exp bar. Start later reads expBar.activeSelf to decide
					// whether to lock the next button and run the bar.
					headerTitleSprite.spriteName	= "text_title_lose";
						// 経験値バーを無効
							expBar.SetActive(false);
				}
			}
		}

		if( CheckGameMode() == LdbGame.GameMode.ARENA )
		{
			// In ARENA, a gain of zero or less hides the matching number display outright.
			if( loGame.win_money_plus_result <= 0 )	coinPlusDisp.gameObject.SetActive(false);
			if( loGame.win_exp_plus_result <= 0 )	expPlusDisp.gameObject.SetActive(false);
		}

		// MakePixelPerfect resizes each sprite to its new image. This must happen before the
		// header is laid out below, which reads the title's resized position.
		headerIconSprite.MakePixelPerfect();
		headerTitleSprite.MakePixelPerfect();
		gameResultSprite.MakePixelPerfect();
		gameResultSprite_StageClear.MakePixelPerfect();

		Vector3 pos = headerMidashiRight.transform.localPosition;
		// With the pivot on the right, the title's local x is its right edge. headerMidashiRight
		// is therefore placed 15 units past the end of the title, whatever its width.
		headerTitleSprite.pivot = UIWidget.Pivot.Right;
		pos.x = headerTitleSprite.transform.localPosition.x + 15;
		headerMidashiRight.transform.localPosition = pos;
	}
	/// <summary>
	/// 開始処理
	/// </summary>
	void	Start()
	{
		// mypage情報が用意できるまで待つ
		StartCoroutine( _waitReadyNetwork() );
	}
	IEnumerator _waitReadyNetwork()
	{
		// The UI camera is switched to a skybox clear so the result screen draws over a cleared
		// background.
		GameObject	goCam	= GameObject.Find("UI Root (2D)").transform.Find("UICamera").gameObject;
		if( null != goCam )
		{
			Camera	camera	= goCam.GetComponent< Camera >();
			if( null != camera )
			{
				camera.clearFlags	= CameraClearFlags.Skybox;
			}
		}
		
		if(expBar.activeSelf)
		{
			// The next button stays locked while the exp bar is shown, so the transition cannot
			// start during its setup.
			nextButton.isEnabled = false;
		}

		LdbGame	lgGame	= LDBManager.Instance.GetTable<LdbGame>();

		// The match-over data wait applies only when is_ok_network_over is set. The premium info
		// wait below applies in every mode, because the expiry check needs it.
		if( lgGame.is_ok_network_over )
		{
			while( false == lgGame.is_ready_network_over )
			{
				yield return null;
			}
		}

		while( false == lgGame.is_ready_user_premiummember_info ) yield return null;

		LdbUser users = LDBManager.Instance.GetTable<LdbUser>();
		
		if( CheckGameMode() == LdbGame.GameMode.WORLD_TOUR || CheckGameMode() == LdbGame.GameMode.CUP )
		{
			LdbUser.PREMIUM_MEMBERSHIP_INFO		pmi				= users.GetUserPremiumMemberShipInfo( true );
			LdbUser.PremiumMemberType			pm_type			= users.GetUserPremiumMemberType( true );

			// The pass counts as expired in two cases. Either the server reports EXPIRED, or the
			// user has no membership now but had a pass rank before the match, meaning it lapsed
			// during play. In the second case the retry perk is read from the pre-match info.
			bool expired				= ( LdbUser.PremiumMemberType.EXPIRED == pm_type );
			bool can_free_match			= null != pmi && 1 == pmi.match_retry;

			if( false == expired && LdbUser.PremiumMemberType.NONE == pm_type && LdbUser.UserRankPremiumPass.NONE != lgGame.prematch_user_premium_member_rank )
			{
				expired				= true;
				can_free_match		= ( null != lgGame.prematch_user_premium_member_info && 1 == lgGame.prematch_user_premium_member_info.match_retry );
			}

			// プレミアム会員機能が切れていた
			if( expired ){
				// The warning is shown only when the lapsed pass had match_retry equal to 1. An
				// expired pass without that perk shows nothing.
				if( can_free_match ){
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message",
					    new Vector3(0, 0, -10),
					                                                                 this);
					popup.GetComponent<ui_popup_message>().SetTitle("警告", false);
					popup.GetComponent<ui_popup_message>().message.text = "試合中にプレミアムパスの有効期限が切れました。\n継続して特典を受けられる場合は、\n再度パスを購入してください。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = this.TouchPremiummemberExpiredPopupButton;
					popup.GetComponent<ResizePopup>().SizeToFit();
					premiummemberWaitFlg    = true;
					while( premiummemberWaitFlg ) yield return null;
				}
			}
		}


		/// アイテムオーバー
		if(CoinOverNotificationPopup()){
			coinOverWaitFlg = true;
			while( coinOverWaitFlg )	yield return null;
		}
		
		// League name uses the smaller of the previous league id and top_league. For example,
		// before_league_id 5 with top_league 3 gives "リーグ 3". REPRESENT and FRIEND_EVENT leave the
		// stage label untouched.
		if( isLeague() )
		{
			LdbLeague2		league	                = LDBManager.Instance.GetTable<LdbLeague2>();

			stageNameLabel.text	= "リーグ " + Mathf.Min(league.before_league_id, league.top_league);
		}else if( CheckGameMode() != LdbGame.GameMode.REPRESENT && CheckGameMode() != LdbGame.GameMode.FRIEND_EVENT )		//	---< 代表チーム選抜戦用(安全に倒して) >---
			stageNameLabel.text	= lgGame.stage_name;
		
		// 対抗戦か代表チームではない
		if( !isLeague() &&
			CheckGameMode() != LdbGame.GameMode.REPRESENT &&
      CheckGameMode() != LdbGame.GameMode.COMPETITION &&
			CheckGameMode() != LdbGame.GameMode.ARENA &&
      CheckGameMode() != LdbGame.GameMode.FRIEND_EVENT )
		  matchTimesLabel.text	= lgGame.game_counter + "戦目";
		else if( CheckGameMode() == LdbGame.GameMode.ARENA )
		  matchTimesLabel.text  = "VS";
		  
		// For the PENETRATE sub-mode, this overwrites the match-count text set just above with the
		// win count, plus the rank when ranking exists. On a nonzero error it shows cautionText
		// and a bare title instead.
		if(CheckGameMode() == LdbGame.GameMode.WORLD_TOUR && CheckSubGameMode() == LdbGame.SubGameMode.PENETRATE)
		{
			LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
			if(ldbPenetrateEvent.ResultMatchOver != null)
			{
				if(ldbPenetrateEvent.ResultMatchOver.error == 0)
				{
					if(ldbPenetrateEvent.probability_info.exist_ranking)
						matchTimesLabel.text = string.Format("乱入戦    勝利数:{0}    順位:{1}位", ldbPenetrateEvent.ResultMatchOver.win_count, ldbPenetrateEvent.ResultMatchOver.rank);
					else
						matchTimesLabel.text = string.Format("乱入戦    勝利数:{0}", ldbPenetrateEvent.ResultMatchOver.win_count);
				}
				else
				{
					cautionText.SetActive(true);
					matchTimesLabel.text = "乱入戦";
				}
			}
		}
		
		// 相手チーム名
		teamNameLabel.text	= lgGame.op_team_info.team_name;
		// League and COMPETITION show no match count, so the team name moves into that label's
		// spot. REPRESENT and FRIEND_EVENT only pin the team name's y to 10.
		if( isLeague() || CheckGameMode() == LdbGame.GameMode.COMPETITION)
		{
			teamNameLabel.transform.localPosition	= matchTimesLabel.transform.localPosition;
		}else if( CheckGameMode() == LdbGame.GameMode.REPRESENT ||
			CheckGameMode() == LdbGame.GameMode.FRIEND_EVENT)
		{
			teamNameLabel.transform.localPosition	= new Vector3( teamNameLabel.transform.localPosition.x, 10.0f, teamNameLabel.transform.localPosition.z );
		}

		// Event info boxes appear only after a win. SetEventInfo hides both boxes first, so on
		// other results they keep their scene state.
		if( LdbGame.GameResult.WIN == CheckGameResult() )
		{
			SetEventInfo();
		}

    // ゴールラッシュ個人報酬 表示
	if( CheckGameMode() == LdbGame.GameMode.CUP )
	{
			LdbEventTimeAtack  lta	        = LDBManager.Instance.GetTable< LdbEventTimeAtack >();
			LdbEventGoalRush   lgr	        = LDBManager.Instance.GetTable< LdbEventGoalRush >();

      // A cup_over_result of -1 means the result was not counted. A notice opens for each cup
      // event that is still running in this area, time attack first, then goal rush. Any other
      // value shows the goal rush reward popups instead.
      if ( lgGame.cup_over_result == -1 )
      {
      	LdbEvent le = LDBManager.Instance.GetTable< LdbEvent >();

      	if ( le.IsActiveEvent( LdbEvent.Event_Type.TimeAttack, false ) && false == le.IsEventFinished( LdbEvent.Event_Type.TimeAttack ) && null != lta.event_info && lgGame.area_id == lta.event_info.cup_area_id )
      	{
      		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -10.0f ), this );

      		popup.GetComponent< ui_popup_message >().SetTitle( "タイムアタック集計中" );
      		popup.GetComponent< ui_popup_message >().message.text = "タイムアタック期間は終了したため、\n今回のタイムは集計されません。";
      		popup.GetComponent< OneButtonPopup >().onTouchButton = this.TouchPremiummemberExpiredPopupButton;
      		popup.GetComponent< ResizePopup >().SizeToFit();

      		premiummemberWaitFlg = true;
      		while ( premiummemberWaitFlg ) yield return null;
      	}
      	if ( le.IsActiveEvent( LdbEvent.Event_Type.GoalRush, false ) && false == le.IsEventFinished( LdbEvent.Event_Type.GoalRush ) && null != lgr.event_info && lgGame.area_id == lgr.event_info.cup_area_id )
      	{
      		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -10.0f ), this );

      		popup.GetComponent< ui_popup_message >().SetTitle( "ゴールラッシュ集計中" );
      		popup.GetComponent< ui_popup_message >().message.text = "ゴールラッシュ期間は終了したため、\n今回のゴール数は集計されません。";
      		popup.GetComponent< OneButtonPopup >().onTouchButton = this.TouchPremiummemberExpiredPopupButton;
      		popup.GetComponent< ResizePopup >().SizeToFit();

      		premiummemberWaitFlg = true;
      		while ( premiummemberWaitFlg ) yield return null;
      	}
      }
			else
			{
        if ( IsGoalRushCupArea() )
        {					
          if ( lgr.match_over_rewards != null )
				  {
					  // One popup per reached goal tier, shown in turn. Each popup's rewards are
					  // copied into the ITEM type that ui_popup_pass_benefit.SetData takes.
					  foreach ( LdbEventGoalRush.GOAL_REWARD gr in lgr.match_over_rewards )
					  {
						  List< LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM > reward = new List<LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM>();			
						  foreach ( LdbEventGoalRush.REWARD_DATA p in gr.rewards )
						  {
							  LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM r = new LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM();
							  r.type  = p.type;
							  r.param = p.param;
							  r.num   = p.num;
							  reward.Add( r );
						  }

						  GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_pass_benefit",
							  new Vector3( 0.0f, 0.0f, base.transform.localPosition.z - 10.0f ),	this );
						  popup.GetComponent< ui_popup_pass_benefit >().SetData( "ゴールラッシュ個人報酬",
							  string.Format( "あなたのゴール数が{0}回に達したので\n上記の報酬が付与されました。\n上記の報酬はプレゼントＢＯＸに送られました。", gr.goal_count ),
							  reward.ToArray() );
						  popup.GetComponent< OneButtonPopup >().onTouchButton = this.TouchPremiummemberExpiredPopupButton;

						  premiummemberWaitFlg = true;
						  while ( premiummemberWaitFlg ) yield return null;
					  }
				  }
				  // Clearing the reward list after showing it prevents the same reward popups from
				  // reopening the next time this screen runs.
				  lgr.match_over_rewards = null;
				}
			}
		}
		
		// 乱入戦　個人報酬
		if(CheckGameMode() == LdbGame.GameMode.WORLD_TOUR && CheckSubGameMode() == LdbGame.SubGameMode.PENETRATE)
		{
			LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
			if(ldbPenetrateEvent.ResultMatchOver != null)
			{
				if(ldbPenetrateEvent.ResultMatchOver.error == 0)
				{
					if( 0 < ldbPenetrateEvent.ResultMatchOver.get_personal_rewards.Length )
	  			{
						// Works the same way as the goal rush rewards: one blocking popup per
						// reached win-count tier, with its rewards converted to ITEM entries.
						foreach( var personal_reward in ldbPenetrateEvent.ResultMatchOver.get_personal_rewards )
						{
							List< LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM > reward = new List< LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM >();			
							foreach( var r in personal_reward.rewards )
							{
								var item = new LdbUser.PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM();
								item.type	= r.type;
								item.param	= r.param;
								item.num	= r.num;
								reward.Add( item );
							}

							GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
																			  "ui_popup_pass_benefit",
								new Vector3( 0.0f, 0.0f, base.transform.localPosition.z - 10.0f ),
																				this );

							popup.GetComponent< ui_popup_pass_benefit >()
								.SetData(
									string.Format("乱入戦報酬　{0}", ldbPenetrateEvent.ResultMatchOver.event_name), 
									string.Format("あなたの勝利数が{0}回に達したので\n上記の報酬が付与されました。\n上記の報酬はプレゼントＢＯＸに送られました。",personal_reward.win_count),
									reward.ToArray()
								);

							popup.GetComponent<OneButtonPopup>().onTouchButton = this.TouchPremiummemberExpiredPopupButton;

							premiummemberWaitFlg = true;
							while( premiummemberWaitFlg ) yield return null;
						}
	  			}
				}
			}
		}
		// 代表チームの場合チームポイント表示
		if( CheckGameMode() == LdbGame.GameMode.REPRESENT )
		{
			LdbRepresent	lr			    = LDBManager.Instance.GetTable< LdbRepresent >();

			// A JoinedEventId of -1 means the user joined no event. In that case neither the
			// points nor the period popup is shown, and the id is used to index represent_datas.
			int event_id					  = lr.JoinedEventId;
			
			if( event_id != -1 ){
				
				winPoint.SetActive(true);
				
				switch(lgGame.result)
				{
				case LdbGame.GameResult.WIN:
					// Init resets the number display before SetNumber writes the points. With
					// DontRequireReceiver, SetNumber is skipped without error if no component
					// handles it.
					winPointNumberRd.SendMessage("Init");
					winPointNumberRd.SendMessage("SetNumber",lr.represent_datas[event_id].get_win_point, SendMessageOptions.DontRequireReceiver );
					break;
				case LdbGame.GameResult.DRAW:
					winPointNumberGr.SendMessage("Init");
					winPointNumberGr.SendMessage("SetNumber",lr.represent_datas[event_id].get_win_point, SendMessageOptions.DontRequireReceiver );
					break;
				case LdbGame.GameResult.LOSE:
					winPointNumberPr.SendMessage("Init");
					winPointNumberPr.SendMessage("SetNumber",lr.represent_datas[event_id].get_win_point, SendMessageOptions.DontRequireReceiver );
					break;
				}
				
				// A nonzero game_end_flag means the match ended outside the event period. The
				// points are still displayed, but the popup blocks until the user dismisses it.
				if( lr.game_end_flag != 0 )
				{
					GameObject popup =  SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message",
						new Vector3(0, 0, -10),
						                                                              this);
					popup.GetComponent<ui_popup_message>().message.text = "試合期間外のため勝ち点は反映されません。";
					popup.GetComponent<ResizePopup>().SizeToFit();
					popup.GetComponent< OneButtonPopup >().onTouchButton = this.TouchRepresentErrorPopupButton;
					representWaitFlg = true;
					while( representWaitFlg )	yield return null;
				}
			}
		}
		
		// A league error ends the coroutine here, so the exp bar, layout and header refresh below
		// never run. The popup's button sends the user straight to my page.
		if( 0 != lgGame.league_error_flag )
		{
			GameObject popup =  SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3(0, 0, -10), this );
			popup.GetComponent<ui_popup_message>().message.text = "試合を適切に終了していません。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent< OneButtonPopup >().onTouchButton = this.TouchErrorPopupButton;
			yield break;
		}

		if( CheckGameMode() == LdbGame.GameMode.FRIEND_EVENT)
		{
			LdbFriendEvent ldbFriendEvent	= LDBManager.Instance.GetTable< LdbFriendEvent >();
				
			winPoint.SetActive(true);
			
			switch(lgGame.result)
			{
			case LdbGame.GameResult.WIN:
				winPointNumberRd.SendMessage("Init");
				// FRIEND_EVENT shows fixed points rather than server values: 3 for a win, 1 for a
				// draw, 0 for a loss.
				winPointNumberRd.SendMessage("SetNumber", 3, SendMessageOptions.DontRequireReceiver );
				break;
			case LdbGame.GameResult.DRAW:
				winPointNumberGr.SendMessage("Init");
				winPointNumberGr.SendMessage("SetNumber", 1, SendMessageOptions.DontRequireReceiver );
				break;
			case LdbGame.GameResult.LOSE:
				winPointNumberPr.SendMessage("Init");
				winPointNumberPr.SendMessage("SetNumber", 0, SendMessageOptions.DontRequireReceiver );
				break;
			}
			
			if( ldbFriendEvent.match_over_error != 0 )
			{
				GameObject popup =  SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message",
					new Vector3(0, 0, -10),
				                                                              this);
				popup.GetComponent<ui_popup_message>().message.text = "試合期間外のため勝ち点は反映されません。";
				popup.GetComponent<ResizePopup>().SizeToFit();
				popup.GetComponent< OneButtonPopup >().onTouchButton = this.TouchRepresentErrorPopupButton;
				representWaitFlg = true;
				while( representWaitFlg )	yield return null;
			}
		}

		/// 【ステージごとの演出再生】

		// スキル解禁演出
		GameObject goUnlockTacSkill = null;
		// Skill unlock effects are created only for WORLD_TOUR and CUP wins, keyed by area and
		// stage. The coroutine waits while the manager reports it is still working.
		if( CheckGameMode() == LdbGame.GameMode.WORLD_TOUR && isWin() )
			goUnlockTacSkill = UnlockTacticalSkillSeqManager.CreateMe( LdbTacticalSkill.UnlockTermsCategory.WtWin, lgGame.area_id, lgGame.stage_id, GameObject.Find( "UI Root (2D)/UICamera" ), -10.0f );
		else if( CheckGameMode() == LdbGame.GameMode.CUP && isWin() )
			goUnlockTacSkill = UnlockTacticalSkillSeqManager.CreateMe( LdbTacticalSkill.UnlockTermsCategory.CupWin, lgGame.area_id, lgGame.stage_id, GameObject.Find( "UI Root (2D)/UICamera" ), -10.0f );

		// 演出終了待ち
		if( null != goUnlockTacSkill )
			while( UnlockTacticalSkillSeqManager.IsWorking() ) yield return null;

		// 経験値バー表示
		if(expBar.activeSelf)
		{
			// The bar is started only after every popup and effect above has finished.
			expBar.GetComponent<ResultWin1ExpBar>().Init();
		}

		while( 0 == expPlusDisp.TotalWidth || 0 == coinPlusDisp.TotalWidth )yield return null;
		// The loop just above waits until both number displays report a nonzero width. Without
		// that wait, SetPlusNumPos would lay out against zero widths.
		SetPlusNumPos();
		// mypage情報が用意できるまで待つ
		if( lgGame.is_ok_network_over && !lgGame.is_retire )
		{
			while( false == lgGame.is_ready_network_mypage )
			{
				yield return null;
			}
		}
	
		// Runs after my page data has arrived, or right away when the match-over network data is
		// not expected or the player retired.
		Header.Instance.Refresh();

	}
	/// <summary>
	/// エラーポップアップ終了通知イベント
	/// </summary>
	void	TouchErrorPopupButton()
	{
		// Reached only from the league error popup, which leaves the result screen without
		// returning through the match flow.
		ChangeSequence("ui_mypage",false,true);
	}
	/// <summary>
	/// 代表チームエラー終了通知イベント
	/// </summary>
	void	TouchRepresentErrorPopupButton()
	{
		representWaitFlg = false;
	}
	/// <summary>
	/// プレミアム会員期限切れ終了通知イベント
	/// </summary>
	void	TouchPremiummemberExpiredPopupButton()
	{
		// Shared by several unrelated popups. All it does is release whichever wait loop currently
		// holds premiummemberWaitFlg.
		premiummemberWaitFlg = false;
	}
	/// <summary>
	/// 次へボタンを押した時の処理
	/// </summary>
	void	TouchNextButton()
	{
		//			画面遷移中は処理させない
		if( SequenceManager.Instance.IsChanging() )	return;

		// Two presses are needed while the bar is shown: the first press jumps the animation to
		// its end and returns, and a later press dismisses the effect and moves on.
		if(expBar.activeSelf)
		{
			ResultWin1ExpBar	elExpBar	= expBar.GetComponent<ResultWin1ExpBar>();
			
			if( false == elExpBar.IsFinished() ){
				elExpBar.Finalize();
				return;
			}

			elExpBar.DismissEffect();
		}

		StartCoroutine( "_changeSequence" );
	}
	IEnumerator _changeSequence()
	{
		LdbGame	       lGame	 = LDBManager.Instance.GetTable< LdbGame >();
		LdbCompetition loCompe	= LDBManager.Instance.GetTable< LdbCompetition >();
		LdbUser	       loUser	 = LDBManager.Instance.GetTable< LdbUser >();

		// If the player presses next before background data arrives, a connecting popup covers the
		// wait. That popup is closed once the my page and representative event data are ready.
		bool	wait_mypage	    = ( lGame.is_ok_network_over && !lGame.is_retire && false == lGame.is_ready_network_mypage );
		bool	wait_represent	= ( LdbGame.GameMode.REPRESENT == lGame.game_mode    &&
		                            false == lGame.is_ready_network_event_represent );

		if( wait_mypage || wait_represent )
		{
			GameObject popup	= SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_connecting",
				new Vector3( 0.0f, 0.0f, -10.0f ),	this );
			//  mypage情報が用意できるまで待つ
			if( lGame.is_ok_network_over && !lGame.is_retire )
			{
				while( false == lGame.is_ready_network_mypage )
				{
					yield return null;
				}

				Header.Instance.Refresh();
			}

			//---< 代表チーム用情報が用意できるまで待つ >---
			if( lGame.game_mode == LdbGame.GameMode.REPRESENT && ! lGame.is_ready_network_event_represent )
			{
				while( ! lGame.is_ready_network_event_represent )
				{
					yield return null;
				}
			}
			popup.GetComponent< SeqPopup >().Close();
		} else if (
			lGame.game_mode == LdbGame.GameMode.COMPETITION &&
			lGame.is_retire &&
			loCompe.GetCurrentMatchEndDate () < loUser.GetNow () )
		{
			// A retired COMPETITION match past the current match end date goes to the league top
			// on its Competition tab. ChangeSequence runs inside the warning callback, and yield
			// break keeps ReturnFromMatch from also running.
			bool ok = false;

			WarningManager.Instance.SetDelegate( ( idx ) => 
				{
					ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
					ChangeSequence( "ui_league_top2", false, true );
					ok = true;
				}, 0);

			WarningManager.Instance.PopupWarningWithoutUserID("対抗戦集計中", "本日の対抗戦は終了しました。" + "\n" + "集計完了までお待ち下さい。" + "\n" + "\n" + "対抗戦TOP画面に戻ります。", true );

			while( !ok ) yield return null;
			yield break;
		}

		// 画面遷移
		ReturnSequenceManager.ReturnFromMatch( this, null );
	}
	/// <summary>
	/// These helpers re-read the LdbGame table on every call, so they always reflect its current
	/// contents.
	/// </summary>
	LdbGame.GameResult	CheckGameResult()
	{
		return	LDBManager.Instance.GetTable<LdbGame>().result;
	}
	LdbGame.GameMode	CheckGameMode()
	{
		return	LDBManager.Instance.GetTable<LdbGame>().game_mode;
	}

	LdbGame.SubGameMode	CheckSubGameMode()
	{
		return	LDBManager.Instance.GetTable<LdbGame>().sub_game_mode;
	}
	bool	isWin()
	{
		return	CheckGameResult() == LdbGame.GameResult.WIN;
	}
	bool	isLeague()
	{
		return	CheckGameMode() == LdbGame.GameMode.LEAGUE;
	}
	
	void	SetPlusNumPos()
	{		
		
		float sa = 0.0f;
		float bigNumberWidth = 0;
		
		LdbGame	loGame	= LDBManager.Instance.GetTable<LdbGame>();
		
		// The display with the larger absolute gain sets the shared width; a tie picks exp. For
		// example, exp 120 and coin 30 use expPlusDisp.TotalWidth.
		int numExp = (int)Mathf.Abs(loGame.win_exp_plus_result);
		int numCoin = (int)Mathf.Abs(loGame.win_money_plus_result);
		
		bigNumberWidth = numExp < numCoin ? coinPlusDisp.TotalWidth : expPlusDisp.TotalWidth;
		
		// A positive gain turns on the plus sprite. A zero or negative gain hides the whole row
		// object.
		if( loGame.win_exp_plus_result > 0 ){
			expPlusSprite.enabled = true;
		}else if( loGame.win_exp_plus_result < 0 ){
			expPlusObject.SetActive(false);
		}else{
			expPlusObject.SetActive(false);
		}
		
		if( loGame.win_money_plus_result > 0 ){
			coinPlusSprite.enabled = true;
		}else if( loGame.win_money_plus_result < 0 ){
			coinPlusObject.SetActive(false);
		}else{
			coinPlusObject.SetActive(false);
		}
		
		// When at least one gain is positive, each sprite moves left by its own number's width,
		// and both number anchors move left by the larger width minus 5.
		if( loGame.win_exp_plus_result > 0 || loGame.win_money_plus_result > 0 ){
			sa = bigNumberWidth - 5;
			
			float expNumWidth = expPlusDisp.TotalWidth;
			float coinNumWidth = coinPlusDisp.TotalWidth;
			
			Vector3 tempExp = expPlusSprite.transform.localPosition;
			tempExp.x -= expNumWidth;
			expPlusSprite.transform.localPosition = tempExp;
			
			Vector3 tempExpMinus = expMinusSprite.transform.localPosition;
			tempExpMinus.x -= expNumWidth;
			expMinusSprite.transform.localPosition = tempExpMinus;
			
			Vector3 tempExpNum = expNum.localPosition;
			tempExpNum.x -= sa;
			expNum.localPosition = tempExpNum;
			
			Vector3 tempCoin = coinPlusSprite.transform.localPosition;
			tempCoin.x -= coinNumWidth;
			coinPlusSprite.transform.localPosition = tempCoin;
			
			Vector3 tempCoinMinus = coinMinusSprite.transform.localPosition;
			tempCoinMinus.x -= coinNumWidth;
			coinMinusSprite.transform.localPosition = tempCoinMinus;
			
			Vector3 tempCoinNum = coinNum.localPosition;
			tempCoinNum.x -= sa;
			coinNum.localPosition = tempCoinNum;
		}
	}
	// アイテムオーバーの場合通知を行う
	bool	CoinOverNotificationPopup()
	{
		LdbUser		loUser		= LDBManager.Instance.GetTable< LdbUser >();

		// The overflow amount is written into the message with NGUI colour markup, and the popup's
		// button releases coinOverWaitFlg.
		int overflow = loUser.overflow_coin;
		
		if(loUser.overflow_coin <= 0)return false;
		

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message",
		                                                                 new Vector3(0, 0, -10),
		                                                                 																 this);
		popup.GetComponent<ui_popup_message>().SetTitle("所持アイテムオーバー");
		
		popup.GetComponent<ui_popup_message>().message.text = string.Format("\n[FF0000]{0}[-] コイン\n\n\n上記のアイテムは所持上限に達したため\n受け取ることができませんでした。",overflow);
		popup.GetComponent<OneButtonPopup>().onTouchButton = this.TouchCoinOverPopupButton;
		popup.GetComponent<ResizePopup>().SizeToFit();
		
		return true;
	}
	// アイテムオーバー終了通知イベント
	void	TouchCoinOverPopupButton()
	{
		coinOverWaitFlg  = false;
	}
	
  // タイムアタック地区？
  bool	IsTimeAttackCupArea()
  {
	// Returns true only in CUP mode when the time attack event is active, not finished, has event
	// info, and that info's cup area matches the current area.
	bool  flg = false;
  	if ( CheckGameMode() == LdbGame.GameMode.CUP )
	{
	  LdbEvent  le	= LDBManager.Instance.GetTable< LdbEvent >();
	  if ( true == le.IsActiveEvent( LdbEvent.Event_Type.TimeAttack, false ) && false == le.IsEventFinished( LdbEvent.Event_Type.TimeAttack ) )
	  {
		LdbEventTimeAtack  lta	        = LDBManager.Instance.GetTable< LdbEventTimeAtack >();
		if ( null != lta.event_info )
		{
		  	LdbGame	       lgGame			= LDBManager.Instance.GetTable< LdbGame >();
		  	if ( lgGame.area_id == lta.event_info.cup_area_id )
		  	{
				flg = true;
			}
		}
	  }
	}
    return flg;
  }


  // ゴールラッシュ地区？
  bool	IsGoalRushCupArea()
  {
	// Same checks as IsTimeAttackCupArea, applied to the goal rush event and its cup area.
	bool  flg = false;
  	if ( CheckGameMode() == LdbGame.GameMode.CUP )
	{
	  LdbEvent  le	= LDBManager.Instance.GetTable< LdbEvent >();
	  if ( true == le.IsActiveEvent( LdbEvent.Event_Type.GoalRush, false ) && false == le.IsEventFinished( LdbEvent.Event_Type.GoalRush ) )
	  {
		LdbEventGoalRush   lgr	        = LDBManager.Instance.GetTable< LdbEventGoalRush >();
		if ( null != lgr.event_info )
		{
		  	LdbGame	       lgGame			= LDBManager.Instance.GetTable< LdbGame >();
		  	if ( lgGame.area_id == lgr.event_info.cup_area_id )
		  	{
				flg = true;
			}
		}
	  }
	}
    return flg;
  }


  // イベント情報
  void	SetEventInfo()
  {
  	LdbGame	       lgGame		      = LDBManager.Instance.GetTable< LdbGame >();
  	LdbEventGoalRush   lgr	        = LDBManager.Instance.GetTable< LdbEventGoalRush >();

	// 両方非表示にしておく。
	if ( null != timeattack_info_root )  timeattack_info_root.SetActive( false );
	if ( null != goalrush_info_root  )   goalrush_info_root.SetActive( false );

	// At most one box is shown, and time attack is checked first. Each box needs a counted result
	// (cup_over_result 0) and assigned labels; time attack also needs a positive clear time.
	if (
		IsTimeAttackCupArea() &&
		0 == lgGame.cup_over_result &&
  		null != timeattack_info_root &&
  		null != label_timeattack_time &&
		0 < lgGame.clear_time
	)	// タイムアタック地区？
	{
		// Seconds are formatted as minutes and zero-padded seconds. For example, a clear_time of
		// 125 gives "2:05".
		label_timeattack_time.text = string.Format( "{0}:{1}", ( lgGame.clear_time / 60 ).ToString(), ( lgGame.clear_time % 60 ).ToString( "d2" ) );
        timeattack_info_root.SetActive( true );
	}
	else if ( IsGoalRushCupArea() && 0 == lgGame.cup_over_result && null != goalrush_info_root && null != label_goalrush_now_goal_count && null != label_goalrush_total_goal_count && null != lgr.record )	// ゴールラッシュ地区？
	{
	  	label_goalrush_now_goal_count.text = lgGame.goal_count.ToString();
 	  	// Label widths are set after the text, sizing each label to a fixed width: 45 for this
 	  	// match's goals and 125 for the running total.
 	  	UI_PDP_Utils.SetUILabelWidth( label_goalrush_now_goal_count, 45.0f );
 	 	label_goalrush_total_goal_count.text = lgr.record.user_goal_count.ToString();
 	  	UI_PDP_Utils.SetUILabelWidth( label_goalrush_total_goal_count, 125.0f );
        goalrush_info_root.SetActive( true );
	}
  }
}
