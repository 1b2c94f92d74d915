/*
 * Runs the stage-select screen for world tour (normal or hard, chosen by the cached isHard) and
 * for cup mode (chosen by isWorldtour). It fills the base class's bannerInformationArray with the
 * current area's stages, places the scroll panel, and then, once banners exist, picks one pending
 * effect: area clear, stage complete or new-stage release. Effect prefabs are told this GameObject
 * through "SetTarget" and call back by method name (ShowAreaClearBonusScreen, ReturnFrom...,
 * OnFinishWhiteOut, ShowNewStageReleaseEffect), and most callbacks end by running Initialize
 * again. The static bonus records which effect screen is open, so SNS posting can restore it.
 * Touching a banner checks TP, stores the chosen stage in LdbGame and changes the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldtourStageSelect : SeqShowingBanners
{
	/// <summary>
	/// Signature of the static afterPopupMethod callback that ClosePopup invokes.
	/// </summary>
	public delegate void AfterPopup();

	/// <summary>
	/// Values for the static bonus field, which is reset to INVALID in Awake and in both return
	/// handlers, set by ShowAreaClearScreen or ShowStageCompleteScreen, and read by OpenSNSPopup
	/// and ReturnFromSNSPopup to pick the screen to init or restore.
	/// </summary>
	public enum Bonus {
		INVALID,		//無効
		STAGE_COMP,		//ステージコンプ
		AREA_COMP,		//エリアコンプ（未実装）
		AREA_CLEAR		//エリアクリア
	}

	public GameObject areaClearScreenPrefab = null;			//エリアクリア演出画面のプレファブ
	public GameObject stageCompScreenPrefab = null;			//ステージコンプ演出画面のプレファブ

	/// <summary>
	/// Holds the player detail popup; TouchIcon and TouchPlayerItemIcon open no new player popup
	/// while this is non-null.
	/// </summary>
	private GameObject playerPopup = null;		//選手ポップアップ
	private GameObject missionPopup = null;		//ミッションポップアップ
	public GameObject maskPrefab = null;		//新ステージ演出表示時のマスクプレファブ
	private GameObject mask = null;				//新ステージ演出表示時のマスク

	// bonusがAREA_CLEARの場合、CLEAR画面とボーナス画面の表示を１つのファイルで管理している
	public GameObject areaClearPrefab = null;		//エリアボーナスのプレファブ
	public GameObject stageCompPrefab = null;		//ステージボーナスのプレファブ
	/// <summary>
	/// Instantiated at scene root rather than under this object, so OnDestroy destroys it
	/// explicitly; ReturnFromSNSPopup looks up the AreaClearScreen or StageCompScreen child inside
	/// it.
	/// </summary>
	public GameObject effectScreen = null;			//ボーナス演出画面

	// 新ステージ解放演出用
	private bool newStageIsReleased = false;			//新ステージが解放されたか
	/// <summary>
	/// Set only by EffectSkip; ShiftForNewStage checks it after its 0.7 s wait so a skip during the
	/// wait stops the scroll tween from ever starting.
	/// </summary>
	private bool hasSkipped = false;					//演出がスキップされたか
	public GameObject effectCameraPrefab = null;		//演出用カメラのプレファブ
	private GameObject effectCamera = null;				//演出用カメラ
	public GameObject whiteOut = null;					//白フィルタ用
	public GameObject whiteOutPrefab = null;			//白フィルタ用のプレファブ

    public static bool backFromAreaClear = false;					// エリアクリア画面から戻った時のみ、戻り先画面での演出を行う

	public GameObject CupBannerBase;

	// ボーナス演出状態
	public static Bonus bonus = Bonus.INVALID; 

	// ポップアップのあとの処理(デリゲート)
	private static AfterPopup afterPopupMethod;

	// エリアごとのワールドグループ確率
	int[,] area_weather_prob;

	// 表示用天気プレハブ
	public GameObject wInfoPrefab;

	// 親
	public GameObject wInfoParent;

	// 天気用プロパティ
	bool isHard = false;
	
	public GameObject ruleButton;
	[SerializeField]
	private GameObject penetrateEventDetailButton;
	private ui_popup_waiting pp_waiting = null;

	#region イベント1

	/// <summary>
	/// タイムアタックイベント情報ルート.
	/// </summary>
	[SerializeField]
	private GameObject TimeAttackInfoRoot;

	/// <summary>
	/// ゴールラッシュイベント情報ルート.
	/// </summary>
	[SerializeField]
	private GameObject GoalRushInfoRoot;

	#region ラベル

	/// <summary>
	/// タイムアタック時間ラベル.
	/// </summary>
	[SerializeField]
	private UILabel LabelTimeAttackTime;

	/// <summary>
	/// タイムアタック順位ラベル.
	/// </summary>
	[SerializeField]
	private UILabel LabelTimeAttackRank;

	/// <summary>
	/// ゴールラッシュ連続数ラベル.
	/// </summary>
	[SerializeField]
	private UILabel LabelGoalRushCount;

	/// <summary>
	/// ゴールラッシュ合計ゴール数ラベル.
	/// </summary>
	[SerializeField]
	private UILabel LabelGoalRushTotalCount;

	/// <summary>
	/// ゴールラッシュ順位ラベル.
	/// </summary>
	[SerializeField]
	private UILabel LabelGoalRushRank;

	#endregion
	
	#region アイコン

	/// <summary>
	/// ルールアイコンルート.
	/// </summary>
	[SerializeField]
	private GameObject RuleIconRoot;

	/// <summary>
	/// タイムアタックイベントアイコンルート.
	/// </summary>
	[SerializeField]
	private GameObject TimeAttackIconRoot;

	/// <summary>
	/// ゴールラッシュイベントアイコンルート.
	/// </summary>
	[SerializeField]
	private GameObject GoalRushIconRoot;

	#endregion




	#endregion











	/// <summary>
	/// Selects world-tour data (true) or cup data (false); nearly every method branches on it,
	/// including Awake, so it must be set before the object wakes.
	/// </summary>
	public bool isWorldtour = true;


	/// <summary>
	/// Runs before banners exist: it caches mode data, resolves clashing effect flags, creates the
	/// effect camera and sets up cup-only UI and the rule button.
	/// </summary>
	void Awake()
	{
		on_back_button = BackToAreaSelect;
		// Cached once here; later methods use it to choose the Hwt_ arrays over the Wt_ arrays in
		// world tour mode.
		isHard = LDBManager.Instance.GetTable<LdbGame>().is_hard;
		
		// データの取得
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		// A pending area clear suppresses the stage clear flag, so CreateBannerInformation marks
		// no banner NEW_EFFECT and ShiftPanel adds no pre-release offset; the cup flags get the
		// same treatment on the next check.
		if (ldbMyPage.is_area_clear_effect_flag) {
			ldbMyPage.is_stage_clear_effect_flag = false;
		}
		if (ldbMyPage.is_cup_area_clear_effect_flag) {
			ldbMyPage.is_cup_stage_clear_effect_flag = false;
		}
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.Normal);
		// Static, so a value left over from an earlier screen would otherwise make OpenSNSPopup
		// and ReturnFromSNSPopup pick the wrong screen.
		bonus = Bonus.INVALID;

		// Created at scene root; ShowNewStageReleaseEffect and EffectSkip send it messages, and
		// OnDestroy removes it.
		effectCamera = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
		newStageIsReleased = false;
		hasSkipped = false;

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		Footer.Instance.Enabled();

		// Auto-opens the regulation popup only when SequenceManager's current prefab name is one
		// of the two area-select screens and the area is still NEW_AREA; OpenRegulationPopup
		// itself returns early if the area has no enabled regulation.
		if (SequenceManager.Instance.CurPrefabName == "ui_worldtour_area_select2"
		    || SequenceManager.Instance.CurPrefabName == "ui_cup_area_select") {
			if (isWorldtour) {
				LdbMyPage.WTArea area3 = ldbMyPage.GetArea(ldbGame.area_id);
				if (area3.status == (int)LdbMyPage.STATUS.NEW_AREA) {
					OpenRegulationPopup();
				}
			} else {
				LdbMyPage.CUPArea area3 = ldbMyPage.GetCupArea(ldbGame.area_id);
				if (area3.status == (int)LdbMyPage.STATUS.NEW_AREA) {
					OpenRegulationPopup();
				}
			}
		}

		if (!isWorldtour)
		{
			LdbItemShop ldbitemShop = LDBManager.Instance.GetTable<LdbItemShop>();
			// The item shop button is shown only while LdbItemShop reports shop time as open.
			transform.Find("Anchor(Center)").Find("Panel").Find("Header").Find("ItemShopButton").gameObject.SetActive(ldbitemShop.IsShopTimeOk());

			// CUPバナー表示
			LdbMyPage.CUPArea cupAre = ldbMyPage.GetCupArea(ldbGame.area_id);
			
			GameObject bannerParent = transform.Find("Anchor(Center)").Find("Panel").Find("Banner").gameObject;
			// The area's banner is requested for download and a sprite for it is created under the
			// Banner node at the node's origin.
			BannerManager.Instance.StartDownload (new int[] { cupAre.banner_id }); 
			GameObject banner = BannerManager.Instance.CreateBannerSprite (cupAre.banner_id, bannerParent, Vector3.zero, new Vector3 (0, 0, 0));
			
			
			//			バナーを持ち上げる
			Vector3 posB = banner.transform.localPosition;
			// Raised to z -2 so it draws in front of CupBannerBase.
			posB.z = -2f;
			banner.transform.localPosition = posB;
			// The base plate is shown only when the Banner node holds more than one child; it is
			// 670 wide and 30 taller than the banner's y scale, e.g. a y scale of 100 gives 670 by
			// 130.
			if (bannerParent.transform.childCount > 1)
			{
				this.CupBannerBase.SetActive(true);
				this.CupBannerBase.transform.localScale = new Vector3(670f, banner.transform.localScale.y + 30f, 1f);
			}
			
			// Both helpers first hide their roots, so stale event UI never stays visible for an
			// area without a matching event.
			SetCupEventInformation();
			SetCupEventIcon();
		}


		int areaid = ldbGame.area_id;
		
		bool existRegulation = false;
		if( isWorldtour ) {
			existRegulation = ldbMyPage.GetArea( areaid ).regulation.IsEnable();
		} else {
			existRegulation = ldbMyPage.GetCupArea( areaid ).regulation.IsEnable();
		}

		// Hidden when the area has no enabled regulation; wait_penetrate_info may later move it to
		// x 190 when it stays visible.
		if( existRegulation == false )
		{
			ruleButton.SetActive( false );
		}
	}



	/// <summary>
	/// CUPイベントの情報を表示する.
	/// </summary>
	private void SetCupEventInformation()
	{
		// Each root stays hidden unless every check below passes: the event type is found, not
		// finished, has event_info for this cup area, has a record, and all its labels are
		// assigned.
		if( null != TimeAttackInfoRoot )
		{
			this.TimeAttackInfoRoot.SetActive( false );
		}
		if( null != GoalRushInfoRoot )
		{
			this.GoalRushInfoRoot.SetActive( false );
		}
		
		LdbGame ldbGame = LDBManager.Instance.GetTable< LdbGame >();
		LdbEvent ldbEvent = LDBManager.Instance.GetTable< LdbEvent >();
		
		LdbEvent.EventInfo timeAttackEventInfo = ldbEvent.SearchEvent( LdbEvent.Event_Type.TimeAttack );
		LdbEvent.EventInfo goalRushEventInfo = ldbEvent.SearchEvent( LdbEvent.Event_Type.GoalRush );
		
		// タイムアタックイベントの状態.
		if( LdbEvent.Event_Type.TimeAttack == timeAttackEventInfo.type )
		{
			if( false == ldbEvent.IsEventFinished( LdbEvent.Event_Type.TimeAttack ) )
			{
				// タイムアタック.
				LdbEventTimeAtack ldbEventTimeAttack = LDBManager.Instance.GetTable< LdbEventTimeAtack >();
				if( null != ldbEventTimeAttack.event_info )
				{
					// CUPステージ選択エリアとイベント情報のエリアが同じか
					if( ldbGame.area_id == ldbEventTimeAttack.event_info.cup_area_id )
					{
						if( ldbEventTimeAttack.record != null )
						{
							if( null != LabelTimeAttackTime && null != LabelTimeAttackRank )
							{
								// タイムアタックの時間と順位
								int clear_time = ldbEventTimeAttack.record.GetTotalClearTime();
								var rank = ldbEventTimeAttack.record.GetRank();
								if( -1 == clear_time )
								{
									LabelTimeAttackTime.text = "----:--";
								}
								else
								{
									// The value is split into minutes and two-digit seconds, e.g.
									// 125 gives "2:05"; -1 means no recorded time and shows
									// "----:--".
									LabelTimeAttackTime.text = string.Format( "{0}:{1}", ( clear_time / 60 ).ToString(), ( clear_time % 60 ).ToString( "d2" ) );
								}
								
								if( -1 == rank )
								{
									LabelTimeAttackRank.text = "未参加";
								}
								else
								{
									LabelTimeAttackRank.text = string.Format( "{0}位", rank );
								}
								
								
								if( null != TimeAttackInfoRoot )
								{
									this.TimeAttackInfoRoot.SetActive( true );
								}
							}
						}
					}
				}
			}
		}
		// ゴールラッシュイベントの状態.
		if( LdbEvent.Event_Type.GoalRush == goalRushEventInfo.type )
		{
			if( false == ldbEvent.IsEventFinished( LdbEvent.Event_Type.GoalRush ) )
			{
				// ゴールラッシュ.
				LdbEventGoalRush ldbEventGoalRush = LDBManager.Instance.GetTable< LdbEventGoalRush >();
				if( null != ldbEventGoalRush.event_info )
				{
					// CUPステージ選択エリアとイベント情報のエリアが同じか
					if( ldbGame.area_id == ldbEventGoalRush.event_info.cup_area_id )
					{
						if( ldbEventGoalRush.record != null )
						{
							if( null != LabelGoalRushCount && null != LabelGoalRushTotalCount && null != LabelGoalRushRank )
							{
								// Counts get the 回 suffix; a rank of -1 shows 未参加 and any other
								// rank n shows "n位".
								LabelGoalRushCount.text = string.Format( "{0}回", ldbEventGoalRush.record.user_goal_count );
								LabelGoalRushTotalCount.text = string.Format( "{0}回", ldbEventGoalRush.record.total_goal_count );
								LabelGoalRushRank.text = string.Format( "{0}", ( ldbEventGoalRush.record.rank != -1 ? ( ldbEventGoalRush.record.rank.ToString() + "位" ) : "未参加" ) );
								
								
								if( null != GoalRushInfoRoot )
								{
									this.GoalRushInfoRoot.SetActive( true );
								}
							}
						}
					}
				}
			}
		}




	}

	/// <summary>
	/// CUPイベントのアイコンを表示する.
	/// </summary>
	private void SetCupEventIcon()
	{
		// Same event checks as SetCupEventInformation minus the record and label checks; either
		// active event for this area hides the rule icon, and both event icons can be shown at
		// once.
		if( null != TimeAttackIconRoot )
		{
			this.TimeAttackIconRoot.SetActive( false );
		}
		if( null != GoalRushIconRoot )
		{
			this.GoalRushIconRoot.SetActive( false );
		}
		
		LdbGame ldbGame = LDBManager.Instance.GetTable< LdbGame >();
		LdbEvent ldbEvent = LDBManager.Instance.GetTable< LdbEvent >();
		LdbEvent.EventInfo timeAttackEventInfo = ldbEvent.SearchEvent( LdbEvent.Event_Type.TimeAttack );
		LdbEvent.EventInfo goalRushEventInfo = ldbEvent.SearchEvent( LdbEvent.Event_Type.GoalRush );
		
		// タイムアタックイベントの状態.
		if( LdbEvent.Event_Type.TimeAttack == timeAttackEventInfo.type )
		{
			if( false == ldbEvent.IsEventFinished( LdbEvent.Event_Type.TimeAttack ) )
			{
				// タイムアタック.
				LdbEventTimeAtack ldbEventTimeAttack = LDBManager.Instance.GetTable< LdbEventTimeAtack >();
				if( null != ldbEventTimeAttack.event_info )
				{
					// CUPステージ選択エリアとイベント情報のエリアが同じか
					if( ldbGame.area_id == ldbEventTimeAttack.event_info.cup_area_id )
					{
						// ルールアイコン.
						if( null != RuleIconRoot )
						{
							this.RuleIconRoot.SetActive( false );
						}
						
						// タイムアタックアイコン.
						if( null != TimeAttackIconRoot )
						{
							this.TimeAttackIconRoot.SetActive( true );
						}
					}
				}
			}
		}
		// ゴールラッシュイベントの状態.
		if( LdbEvent.Event_Type.GoalRush == goalRushEventInfo.type )
		{
			if( false == ldbEvent.IsEventFinished( LdbEvent.Event_Type.GoalRush ) )
			{
				// ゴールラッシュ.
				LdbEventGoalRush ldbEventGoalRush = LDBManager.Instance.GetTable< LdbEventGoalRush >();
				if( null != ldbEventGoalRush.event_info )
				{
					// CUPステージ選択エリアとイベント情報のエリアが同じか
					if( ldbGame.area_id == ldbEventGoalRush.event_info.cup_area_id )
					{
						// ルールアイコン.
						if( null != RuleIconRoot )
						{
							this.RuleIconRoot.SetActive( false );
						}
						
						 // ゴールラッシュアイコン.
						if( null != GoalRushIconRoot )
						{
							this.GoalRushIconRoot.SetActive( true );
						}
					}
				}
			}
		}
	}




	/// <summary>
	/// Forces the world tour area clear flag so the next PostGenerateBanner plays the area clear
	/// screen.
	/// </summary>
	void ForDebugMethod()
	{
		// ワールドツアーエリアクリアチェック
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		ldbMyPage.is_area_clear_effect_flag = true;
	}

	/// <summary>
	/// Re-run by many effect callbacks; each call restarts wait_penetrate_info, which in turn runs
	/// base.Initialize.
	/// </summary>
	protected override void Initialize()
	{
		canReturnByHWButton = false;		// 運営お知らせが表示され終わるまでハードウェアバックキーを受け取らない
		Footer.Instance.Enabled();

		StartCoroutine(wait_penetrate_info());
	}

	/// <summary>
	/// In world tour mode base.Initialize is delayed until LdbPenetrateEvent reports its event info
	/// fetch finished; cup mode goes straight to it.
	/// </summary>
	IEnumerator wait_penetrate_info ()
	{
		if (isWorldtour) {
			LdbPenetrateEvent lpe = LDBManager.Instance.GetTable<LdbPenetrateEvent> ();
			
			if (!lpe.on_finished_get_event_info) {
				// The null check keeps a second waiting popup from opening if one is already held;
				// it is opened at z -20 and closed once the flag turns true.
				if (pp_waiting == null) {
					GameObject po = ui_popup_waiting.Open (new Vector3 (0, 0, -20));
					if (po != null) {
						pp_waiting = po.GetComponent<ui_popup_waiting> ();	
					}
				}

				while (!lpe.on_finished_get_event_info) {
					yield return null;	
				}

				if (pp_waiting != null) {
					pp_waiting.Close ();
					pp_waiting = null;
				}
			}
		}

		// Runs only after the wait above, so in world tour mode the base set-up never starts
		// before the event info is in.
		base.Initialize ();

		if (isWorldtour) {
			LdbPenetrateEvent lpe = LDBManager.Instance.GetTable<LdbPenetrateEvent> ();
			// Either non-empty term list shows the event detail button and shifts the rule button
			// to x 190 to make room.
			if ((lpe.HomeInfoBattleTerms != null && 0 < lpe.HomeInfoBattleTerms.Count) || (lpe.HomeInfoEventTerms != null && 0 < lpe.HomeInfoEventTerms.Count)) {
				penetrateEventDetailButton.gameObject.SetActive (true);
				ruleButton.gameObject.transform.SetLocalPositionX (190);
			}
		
			StartCoroutine (SetPenetrateTex ());
		}
	}

	/// <summary>
	/// Collects this area's stages into bannerInformationArray, from the highest stage index down
	/// to 0, and records the same indices in areaStageIndex for the weather summary.
	/// </summary>
	protected override void CreateBannerInformation()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		int maxStage;
		if (isWorldtour) {
			// The stage count comes from the array the loop below reads, so the index range always
			// matches that array.
			maxStage = (!isHard ? ldbMyPage.Wt_stage.Length : ldbMyPage.Hwt_stage.Length);
		} else {
			maxStage = ldbMyPage.Cup_stage.Length;
		}
		// データの取得
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		int areaID = ldbGame.area_id;

		List<int> areaStageIndex = new List<int>();
		bool newStageExist = false;

		// Iterating downward means bannerInformationArray[0] is the area's highest-index stage.
		for (int i = (maxStage - 1); i >= 0; i--) {
			if (isWorldtour) {
				if (!isHard) {
					LdbMyPage.WTStage wdata = ldbMyPage.Wt_stage[i];

					if (ldbMyPage.Wt_stage[i].area_group_id == areaID) {
						LdbMyPage lm = LDBManager.Instance.GetTable<LdbMyPage> ();
						{
							// A NEW_AREA stage is turned into NEW_EFFECT only before the release
							// effect has played, while the stage clear flag is set, and only when
							// the previous index belongs to the same area, so an area's
							// lowest-index stage is never marked.
							if (!newStageIsReleased && ldbMyPage.Wt_stage[i].status == (int)LdbMyPage.STATUS.NEW_AREA
								&& lm.is_stage_clear_effect_flag && i > 0 && ldbMyPage.Wt_stage [i].area_group_id == ldbMyPage.Wt_stage [i - 1].area_group_id) {
								wdata.status = (int)LdbMyPage.STATUS.NEW_EFFECT;
							}
						}
						if (wdata.status == (int)LdbMyPage.STATUS.NEW_EFFECT) {
							newStageExist = true;
						}

						areaStageIndex.Add (i);
						// The possibly rewritten wdata is what gets stored, so ShiftPanel and the
						// banners see NEW_EFFECT rather than the table's status.
						bannerInformationArray.Add (wdata);
					}
				}
				else {
					LdbMyPage.WTStage wdata = ldbMyPage.Hwt_stage[i];

					if (ldbMyPage.Hwt_stage[i].area_group_id == areaID) {
						LdbMyPage lm = LDBManager.Instance.GetTable<LdbMyPage> ();
						{
							if (!newStageIsReleased && ldbMyPage.Hwt_stage[i].status == (int)LdbMyPage.STATUS.NEW_AREA
							    && lm.is_stage_clear_effect_flag && i > 0 && ldbMyPage.Hwt_stage [i].area_group_id == ldbMyPage.Hwt_stage [i - 1].area_group_id) {
								wdata.status = (int)LdbMyPage.STATUS.NEW_EFFECT;
							}
						}
						if (wdata.status == (int)LdbMyPage.STATUS.NEW_EFFECT) {
							newStageExist = true;
						}
						
						areaStageIndex.Add (i);
						bannerInformationArray.Add(wdata);
					}
				}
			} else {
				LdbMyPage.CUPStage cdata = ldbMyPage.Cup_stage[i];
				
				if (ldbMyPage.Cup_stage[i].area_group_id == areaID) {
					areaStageIndex.Add (i);
					bannerInformationArray.Add(cdata);
				}
			}
		}

		// Cup stages are marked in a second pass over the collected list: a NEW_AREA_STAGE entry
		// becomes NEW_EFFECT_STAGE only if it is first in the list or the entry before it was
		// already converted, so marks chain from the top and stop at the first gap. E.g.
		// [NEW_AREA_STAGE, NEW_AREA_STAGE, FREE] with the flag set converts entries 0 and 1.
		if (!isWorldtour) {
			LdbMyPage lm = LDBManager.Instance.GetTable<LdbMyPage> ();
			for (int i=0; i<bannerInformationArray.Count; i++) {
				LdbMyPage.CUPStage sdata = (LdbMyPage.CUPStage)bannerInformationArray[i];
				
				// 解放済みでないコア1つ前のステージデータを取得
				LdbMyPage.CUPStage previousData;
				if (0 <= (i - 1)) {
					previousData = (LdbMyPage.CUPStage)bannerInformationArray[i - 1];
				} else {
					// Gives the local a value for the i == 0 case; the i == 0 test below makes
					// this value unused.
					previousData.status = -1;
				}
				
				// カップ用コアは上のコアが解放されていなければ、解放状態を無効にする
				if (!newStageIsReleased && sdata.status == (int)LdbMyPage.STATUS.NEW_AREA_STAGE
				    && lm.is_cup_stage_clear_effect_flag) {
					if (i == 0 || previousData.status == (int)LdbMyPage.STATUS.NEW_EFFECT_STAGE) {
						sdata.status = (int)LdbMyPage.STATUS.NEW_EFFECT_STAGE;
						// sdata is a copy taken from the list, so the change must be written back
						// or ShiftPanel would not see it.
						bannerInformationArray[i] = sdata;
					}
				}
				
				if (sdata.status == (int)LdbMyPage.STATUS.NEW_EFFECT_STAGE) {
					newStageExist = true;
				}
			}

			// 演出しない場合は演出フラグを解除
			if (ldbMyPage.is_cup_stage_clear_effect_flag && false == newStageExist) {
				ldbMyPage.is_cup_stage_clear_effect_flag = false;
			}
		}

		// The weather icons are built only once per screen; the repeated Initialize calls would
		// otherwise add a second set under wInfoParent.
		if( ! AlreadyCreateWeatherInfo() )
			SetWeatherGroupProb (areaStageIndex);
	}

	/// <summary>
	/// Treats any child under wInfoParent as proof the weather icons were already built.
	/// </summary>
	bool AlreadyCreateWeatherInfo ()
	{
		bool existFlag = false;
		int childCount = wInfoParent.transform.childCount;
		if (childCount > 0)
			existFlag = true;
		return existFlag;
	}

	// banner生成後に呼ばれるメソッド
	protected override void PostGenerateBanner()
	{
		// 動いている時はスクロールバーを表示する
		transform.Find("SlidPanel").Find("PlayerIconManager").Find("Panel_PlayerIcon_Lower").Find("ScrollBar").Find("Foreground").GetComponent<UISprite>().enabled = true;
		// Unloads the emblem asset bundle once the banners have been generated.
		LoadABEmblem.Instance.UnloadAssetBundle();

		// 一番奥のバナーについている赤矢印を削除する
		if (bannerArray.Count > 0) {
			GameObject firstBanner = (GameObject)bannerArray[0];
			GameObject arrow = (GameObject)firstBanner.transform.Find("Arrow").gameObject;
			Destroy(arrow);
		}

		// Only the first pending effect in this order plays (area clear, then stage complete, then
		// new-stage release), and each handler clears its own flag so it is not chosen again;
		// world tour and cup each read their own flags.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		if (isWorldtour) {
			// エリアクリア演出
			if (ldbMyPage.is_area_clear_effect_flag) {
				ShowAreaClearScreen();
				return;
			}
			
			// ステージコンプ演出
			if (ldbMyPage.is_stage_complete_effect_flag) {
				ShowStageCompleteScreen();
				return;
			}
			
			// 新ステージ解放演出
			if (ldbMyPage.is_stage_clear_effect_flag) {
				StartCoroutine("ShiftForNewStage");
				return;
			}
		} else {
			// エリアクリア演出
			if (ldbMyPage.is_cup_area_clear_effect_flag) {
				ShowAreaClearScreen();
				return;
			}
			
			// ステージコンプ演出
			if (ldbMyPage.is_cup_stage_complete_effect_flag) {
				ShowStageCompleteScreen();
				return;
			}
			
			// 新ステージ解放演出
			if (ldbMyPage.is_cup_stage_clear_effect_flag) {
				StartCoroutine("ShiftForNewStage");
				return;
			}
		}

		// 現在挑戦できるエリアの挑戦が終わった時の演出を再生　
		if (true == ldbMyPage.is_area_clear_effect_flag_2 && 
			false == ldbMyPage.is_area_clear_effect_flag && 
			false == UserClearedAllArea()) {
			// These checks do not branch on isWorldtour. UserClearedAllArea runs only when the
			// first two conditions hold, and it clears is_area_clear_effect_flag_2 when the last
			// area is FREE.
			ChangeSequence ("ui_worldtour_area_select2");
			return;
		}
		if (true == ldbMyPage.is_area_complete_effect_flag) {
			ChangeSequence ("ui_worldtour_area_select2");
			return;
		}
		if (true == ldbMyPage.is_cup_area_complete_effect_flag) {
			ChangeSequence ("ui_cup_area_select");
			return;
		}

		// チュートリアルチェック
		if (isWorldtour && !TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Worldtour)) {
			SendMessage("ShowWorldtourTutorial", this);
			return;
		}
		
		// ミッションチェック
		if (!newStageIsReleased)
			SendMessage("Check", this);
	}

	/// <summary>
	/// Treats the final world tour area (hard or normal by isHard) being FREE as every area
	/// cleared; it expects at least one area and reads world tour data even in cup mode.
	/// </summary>
	bool UserClearedAllArea()
	{
		// エリア
		LdbMyPage.WTArea[] areaDataList;
		if( isHard ) {
			areaDataList = LDBManager.Instance.GetTable<LdbMyPage>().Hwt_area;
		}
		else {
			areaDataList = LDBManager.Instance.GetTable<LdbMyPage>().Wt_area;
		}

		// 限界ステージをクリアしたかどうかチェックする
		bool areaCleared = (areaDataList[areaDataList.Length-1].status == (int)LdbMyPage.STATUS.FREE);

		// ステージクリア時にアラートが出ないようにするがかかるフラグ
		if( areaCleared )
		{
			LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
			ldbMyPage.is_area_clear_effect_flag_2 = false;
		}

		return areaCleared;
	}

	/// <summary>
	/// Invokes whatever AfterPopup callback is stored in the static afterPopupMethod.
	/// </summary>
	private void ClosePopup()
	{
		afterPopupMethod();
	}

	// ポップアップに続く処理
	void ShowAreaClearScreen()
	{
		// The AddChild here is matched by RemoveChild in ReturnFromAreaClearBonusScreen. The
		// screen sits under this object at z -25 and is given this GameObject as its target for
		// callbacks.
		AddChild();
		bonus = Bonus.AREA_CLEAR;
		GameObject areaClearScreen = (GameObject)Instantiate(areaClearScreenPrefab, Vector3.zero, Quaternion.identity);
		areaClearScreen.transform.parent = transform;
		areaClearScreen.transform.localScale = Vector3.one;
		areaClearScreen.transform.localPosition = new Vector3(0, 0, -25f);
		areaClearScreen.SendMessage("SetTarget", gameObject);
		
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// Both the world tour and the cup flag are cleared so the clear screen never replays when
		// Initialize runs again.
		ldbMyPage.is_area_clear_effect_flag = false;
        ldbMyPage.is_cup_area_clear_effect_flag = false;

		Footer.Instance.Disabled();
	}
	
	/// <summary>
	/// Called by name from the clear screen; the result is kept in effectScreen at scene root so
	/// ReturnFromSNSPopup can find its AreaClearScreen node and OnDestroy can remove it.
	/// </summary>
	void ShowAreaClearBonusScreen()
	{
		effectScreen = (GameObject)Instantiate(areaClearPrefab, Vector3.zero, Quaternion.identity);
		effectScreen.transform.localScale = Vector3.one;
		effectScreen.transform.localPosition = new Vector3(0, 0, -20f);
		effectScreen.transform.Find("UICamera").Find("AreaClearScreen").SendMessage("SetTarget", gameObject);
	}
	
	/// <summary>
	/// Closes the area clear flow: it balances AddChild, turns the UI camera back on and resets
	/// bonus; a first-time area clear shows the tutorial instead of running Initialize.
	/// </summary>
	void ReturnFromAreaClearBonusScreen()
    {
		RemoveChild();

		// エリアクリアテキストが表示されている間も、UITapを有効にする
		UICamera ui = UnityEngine.GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>();
		ui.enabled = true;

		bonus = Bonus.INVALID;
		
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.AreaClear)) {
			SendMessage("ShowAreaClearTutorial", this);
			return;
		}
		
		Initialize();
	}
	
	/// <summary>
	/// Same pattern as ShowAreaClearScreen; both stage complete flags are cleared so the screen
	/// plays once.
	/// </summary>
	void ShowStageCompleteScreen()
	{
		AddChild();
		GameObject stageCompScreen = (GameObject)Instantiate(stageCompScreenPrefab, Vector3.zero, Quaternion.identity);
		stageCompScreen.transform.parent = transform;
		stageCompScreen.transform.localScale = Vector3.one;
		stageCompScreen.transform.localPosition = new Vector3(0, 0, -25f);
		stageCompScreen.SendMessage("SetTarget", gameObject);

		bonus = Bonus.STAGE_COMP;

		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		ldbMyPage.is_stage_complete_effect_flag = false;
		ldbMyPage.is_cup_stage_complete_effect_flag = false;

		Footer.Instance.Disabled();
	}

	/// <summary>
	/// Looks up the current stage in the table for the active game mode and returns true only for
	/// comp_bonus_type 2 with comp_bonus_param 1.
	/// </summary>
	private bool CompBonusIsGB() {
		int stageID = LDBManager.Instance.GetTable<LdbGame>().stage_id;
		int bonusType = 0;
		int bonusParam = 0;
		if (LDBManager.Instance.GetTable<LdbGame>().game_mode == LdbGame.GameMode.WORLD_TOUR)
		{
			LdbMyPage.WTStage stage = LDBManager.Instance.GetTable<LdbMyPage>().GetStage(stageID);
			bonusType = stage.comp_bonus_type;
			bonusParam = LDBManager.Instance.GetTable<LdbMyPage>().GetStage(stageID).comp_bonus_param;
		}
		else
		{
			LdbMyPage.CUPStage stage = LDBManager.Instance.GetTable<LdbMyPage>().GetCupStage(stageID);
			bonusType = stage.comp_bonus_type;
			bonusParam = LDBManager.Instance.GetTable<LdbMyPage>().GetCupStage(stageID).comp_bonus_param;
		}

		return bonusType == 2 && bonusParam == 1;
	}
	
	/// <summary>
	/// Any earlier effectScreen is destroyed first, so only one bonus screen object is held at a
	/// time.
	/// </summary>
	void ShowStageCompleteBonusScreen()
	{
		if (effectScreen != null) {
			Destroy(effectScreen);
		}
		effectScreen = (GameObject)Instantiate(stageCompPrefab, Vector3.zero, Quaternion.identity);
		effectScreen.transform.localScale = Vector3.one;
		effectScreen.transform.localPosition = new Vector3(0, 0, -20f);
		effectScreen.transform.Find("UICamera").Find("StageCompScreen").SendMessage("SetTarget", gameObject);
	}
	
	/// <summary>
	/// Used after the stage complete flow; bonus is reset on both paths, but Initialize runs only
	/// when the stage complete tutorial has already been played.
	/// </summary>
	void ReturnFromAreaCompleteBonusScreen()
	{
		RemoveChild();

		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StageComplete)) {
			SendMessage("ShowStageCompTutorial", this);

			bonus = Bonus.INVALID;
		} else {
			bonus = Bonus.INVALID;
			Initialize();
		}
	}
	
	/// <summary>
	/// Both stage clear flags are cleared at once, so a skip or a later Initialize cannot restart
	/// this effect. The mask at z -30 blocks other input and routes its taps to EffectSkip.
	/// </summary>
	private IEnumerator ShiftForNewStage()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		ldbMyPage.is_stage_clear_effect_flag = false;
		ldbMyPage.is_cup_stage_clear_effect_flag = false;
		
		mask = (GameObject)Instantiate(maskPrefab, Vector3.zero, Quaternion.identity);
		mask.transform.parent = transform;
		mask.transform.localScale = Vector3.one;
		mask.transform.localPosition = new Vector3(0, 0, -30f);
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().target = gameObject;
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().functionName = "EffectSkip";
		
		// Hides the scroll bar during the effect; PostGenerateBanner turns it back on.
		transform.Find("SlidPanel").Find("PlayerIconManager").Find("Panel_PlayerIcon_Lower").Find("ScrollBar").Find("Foreground").GetComponent<UISprite>().enabled = false;

		yield return new WaitForSeconds(0.7f);
		
		// Moves the panel down by one banner slot, bannerHeight + bannerInterval, e.g. 120 + 20 =
		// 140 units; when the tween finishes it calls ShowNewStageReleaseEffect.
		if (!hasSkipped) {
			TweenPosition tweenPosition = scrollPanel.GetComponent<TweenPosition>();
			tweenPosition.from = scrollPanel.transform.localPosition;
			int plusDistance = bannerHeight + bannerInterval;
			tweenPosition.to = new Vector3(scrollPanel.transform.localPosition.x, scrollPanel.transform.localPosition.y - plusDistance, scrollPanel.transform.localPosition.z);
			tweenPosition.eventReceiver = gameObject;
			tweenPosition.callWhenFinished = "ShowNewStageReleaseEffect";
			tweenPosition.enabled = true;
			
			scrollPanel.SendMessage("StartAnimation");
		}
	}
	
	// 新ステージの演出のスキップ
	private void EffectSkip()
	{
		hasSkipped = true;
		// The mask that sends this exists only while the release effect runs, whose start has
		// already cleared the stage-clear flags, so a skip always counts as released.
		newStageIsReleased = true;
		
		// The camera is reset, the mask collider disabled so a second tap cannot re-enter, and the
		// tween stopped so ShowNewStageReleaseEffect is not called later.
		if (effectCamera != null) {
			effectCamera.SendMessage("Reset");
		}
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().enabled = false;
		scrollPanel.GetComponent<TweenPosition>().enabled = false;
		
		// Instantiate names the copy "WhiteOut(Clone)"; if ShowNewStageReleaseEffect already made
		// one it is reused, otherwise a new one is made with OnFinishWhiteOut and its own
		// AddChild.
		if (whiteOut.transform.Find("WhiteOut(Clone)") == null) {
			GameObject newWhiteOut = (GameObject)Instantiate(whiteOutPrefab, whiteOut.transform.position, Quaternion.identity);
			newWhiteOut.transform.parent = whiteOut.transform;
			newWhiteOut.SendMessage("SetTarget", gameObject);
			newWhiteOut.transform.localScale = Vector3.one;
			newWhiteOut.GetComponent<WhiteOut>().on_finish = OnFinishWhiteOut;
			AddChild();
		}
		
		whiteOut.transform.Find("WhiteOut(Clone)").SendMessage("FadeOut");

		// Initialize re-enters the normal flow, and the hardware back button stays off until
		// something turns it on again.
		Initialize();
		EnableBackButton(false);
	}
	
	/// <summary>
	/// The RemoveChild here balances the AddChild made when the white-out was created.
	/// </summary>
	private void OnFinishWhiteOut()
	{
		// チュートリアルチェック
		SendMessage("Check", this);
		
		RemoveChild();
	}
	
	/// <summary>
	/// Called by name when the scroll tween finishes. newStageIsReleased is read by later
	/// CreateBannerInformation and ShiftPanel passes.
	/// </summary>
	private void ShowNewStageReleaseEffect()
	{
		// ステージ解放演出
		newStageIsReleased = true;
		
		scrollPanel.SendMessage("StopAnimation");
		if (isWorldtour) {
			effectCamera.SendMessage("ReleaseMiddleBanner");
		} else {
			effectCamera.SendMessage("ReleaseCupStageMiddleBanner");
		}
		
		GameObject newWhiteOut = (GameObject)Instantiate(whiteOutPrefab, this.whiteOut.transform.position, Quaternion.identity);
		newWhiteOut.transform.parent = this.whiteOut.transform;
		newWhiteOut.SendMessage("SetTarget", gameObject);
		newWhiteOut.transform.localScale = Vector3.one;
		
		newWhiteOut.SendMessage("PlayEffect");
		
		WhiteOut whiteOut = newWhiteOut.GetComponent<WhiteOut>();
		if( null != whiteOut )
		{
			whiteOut.on_finish = OnFinishWhiteOut;
			// AddChild happens only when a WhiteOut component was found, because only then is
			// OnFinishWhiteOut wired to call the matching RemoveChild.
			AddChild();
		}
	}
	
	/// <summary>
	/// Called by name; it re-runs Initialize.
	/// </summary>
	private void ReleaseNewStage()
	{
		Initialize();
	}

	/// <summary>
	/// バナーをシフトする
	/// </summary>
    override protected void ShiftPanel()
	{
		// Works out the scroll panel's start y from how many banners are cleared or new and
		// whether a release is still pending, then passes it to the scroll panel.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		int plusDistance = bannerHeight + bannerInterval;
		int clearedBannerNum = 0;
		int newBannerNum = 0;
		if (isWorldtour) {
			for (int i=0; i<bannerInformationArray.Count; i++) {
				LdbMyPage.WTStage wdata = (LdbMyPage.WTStage)bannerInformationArray[i];
				if (wdata.status == (int)LdbMyPage.STATUS.FREE) {
					clearedBannerNum++;
				}
				LdbMyPage.WTStage wdataNew = (LdbMyPage.WTStage)bannerInformationArray[i];
				if (wdataNew.status == (int)LdbMyPage.STATUS.NEW_EFFECT) {
					newBannerNum++;
				}
			}
		} else {
			for (int i=0; i<bannerInformationArray.Count; i++) {
				LdbMyPage.CUPStage cdataNew = (LdbMyPage.CUPStage)bannerInformationArray[i];
				if (cdataNew.status == (int)LdbMyPage.STATUS.NEW_EFFECT_STAGE) {
					newBannerNum++;
				}
			}
			// In cup mode every banner that is not new, except one, counts as cleared: e.g. 5
			// banners with 1 new gives 3; a pending stage clear flag before release adds 1.
			clearedBannerNum = bannerInformationArray.Count - newBannerNum - 1;

			if (newStageIsReleased == false) {
                if (ldbMyPage.is_stage_clear_effect_flag || ldbMyPage.is_cup_stage_clear_effect_flag )
                {
                    clearedBannerNum += 1;
                }
			}
		}
		
		float yPosition = 0;
		// クリアしてないエリアがない場合は位置変更なし
		if (newBannerNum == 0) {
			if (newStageIsReleased) {
				yPosition = 0;
			} else {
				yPosition = (clipAreaHeight - plusDistance) / 2f + (bannerInterval / 2);
			}
		} else if (clearedBannerNum >= bannerInformationArray.Count - 1) {
			if (!newStageIsReleased && (ldbMyPage.is_stage_clear_effect_flag || ldbMyPage.is_cup_stage_clear_effect_flag)) {
				yPosition = plusDistance * (bannerInformationArray.Count - clearedBannerNum);
			} else {
				yPosition = plusDistance * (bannerInformationArray.Count - clearedBannerNum - 1);
			}
		} else if (clearedBannerNum == 0) {
			if (!newStageIsReleased && (ldbMyPage.is_stage_clear_effect_flag || ldbMyPage.is_cup_stage_clear_effect_flag)) {
				yPosition = plusDistance * (bannerInformationArray.Count - clearedBannerNum -1) - (bannerInterval / 2);
			} else {
				if(newStageIsReleased && ldbMyPage.is_stage_clear_effect_flag == false)
					yPosition = plusDistance * (bannerInformationArray.Count - clearedBannerNum - 2);
				else
					yPosition = plusDistance * (bannerInformationArray.Count - 1) - (clipAreaHeight - plusDistance) / 2f - bannerInterval / 2;
			}
		} else {
			// E.g. world tour, 5 banners, 3 FREE, 1 NEW_EFFECT and the flag pending gives 140 × (5
			// − 3) = 280 with a 140 slot.
			if (!newStageIsReleased && (ldbMyPage.is_stage_clear_effect_flag || ldbMyPage.is_cup_stage_clear_effect_flag)) {
				yPosition = plusDistance * (bannerInformationArray.Count - clearedBannerNum);
			} else {
				yPosition = plusDistance * (bannerInformationArray.Count - clearedBannerNum - 1) - (bannerInterval / 2);
			}
		}
		scrollPanel.SendMessage("SetInitialCupWorldPosition", yPosition);
	}

	/// <summary>
	/// Both objects live outside this object's hierarchy, so they are destroyed here with the
	/// screen.
	/// </summary>
	void OnDestroy()
	{
		Destroy(effectScreen);
		Destroy(effectCamera);
	}

	// バナータッチ時
	protected void TouchBanner(int stageId)
	{
		// Taps are ignored while a popup collision mask exists beside this screen.
		if (this.transform.parent.Find("popup_collision_mask_panel(Clone)") != null) {
			return;
		}
		int currentTP = LDBManager.Instance.GetTable<LdbUser>().GetCurrentTp();

		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		int tpNum;
		if (isWorldtour) {
			LdbMyPage.WTStage stageData = ldbMyPage.GetStage(stageId);
			tpNum = stageData.tp_num;
		} else {
			LdbMyPage.CUPStage stageData = ldbMyPage.GetCupStage(stageId);
			tpNum = stageData.tp_num;
		}

		int maxTp = LDBManager.Instance.GetTable<LdbUser>().Tp_max;

		// When current TP is below the stage cost, a popup opens and nothing else happens; 999 or
		// more goes to the separate popup.
		if (currentTP < tpNum) {
			// Line Pay用に 999 TP以上の時は別ポップアップ表示　
			if (currentTP >= 999) {
				ShowNotEnoughTPPopup();
			} else {
				ShowPopup();
			}
			return;
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		int area_id = ldbGame.area_id;

		LdbPenetrateEvent lpe = LDBManager.Instance.GetTable<LdbPenetrateEvent> ();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO info = null;
		// Looks up the penetrate battle for this area and stage at the current time; without it
		// event_id and branch_number stay 0.
		if (lpe.event_info != null) {
			info = lpe.event_info.GetBattleInfo (area_id, stageId, user.GetNow ());
		}

		if (isWorldtour) {
			int event_id = 0;
			int branch_number = 0;
			if (info != null) {
				event_id = info.event_id;
				branch_number = info.branch_number;
			}
			LDBManager.Instance.GetTable<LdbGame>().SetupWorldTour(area_id, stageId, event_id, branch_number);
		} else {
			// CUPの挑戦するステージ情報をLDBGameに保存
			LDBManager.Instance.GetTable<LdbGame>().SetupCup(area_id, stageId);
		}

		ReturnSequenceManager.from_event_top = false;
		// The rate screen opens only strictly inside the battle term (start < now < end);
		// otherwise the rental check decides the next screen.
		if (info != null && info.term.end > user.GetNow () && user.GetNow () > info.term.start) {
			ChangeSequence ("ui_penetrate_rate");
		} else {
			DecideSequence();
		}
	}

	/// <summary>
	/// With no rental players, all three rental ids are set to -1 and the default pre-game confirm
	/// screen opens; otherwise rental select comes first.
	/// </summary>
	void DecideSequence()
	{
		LdbRentalList.RentalPlayer[] ldbRentalList = LDBManager.Instance.GetTable<LdbRentalList>().Rental_players;

		//			レンタル選手の有無でレンタル選手選択画面 か プレチャレ確認画面に遷移する
		if (ldbRentalList == null || ldbRentalList.Length == 0) {
			LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = -1;
			LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = -1;
			LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = -1;
			seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
			ChangeSequence ("ui_pre_game_confirm");
		} else {
			GoToRentalPlayerSelect();
		}
	}

	/// <summary>
	/// ペネトレ参加時にデッキ編成しなおし画面を挟んで直接プレチャレを飛ばしていないため
	/// 進もうとしていたゲームモードがレンタル選手選択の場合は、レンタル選手選択を挟む.
	/// </summary>
	void GoToRentalPlayerSelect()
	{
		this.ChangeSequence( "ui_rental_player_select" );
	}

    // ボタン押下
	void BackToAreaSelect()
	{
		// Wired to on_back_button in Awake; same popup-mask guard as TouchBanner.
		if (this.transform.parent.Find("popup_collision_mask_panel(Clone)") != null) {
			return;
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
		if (isWorldtour) {
			ChangeSequence("ui_worldtour_area_select2");
		} else {
			ChangeSequence("ui_cup_area_select");
		}
	}

	void ShowNotEnoughTPPopup()
	{
		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_not_enough_tp", new Vector3(0, 0, -30), this);
	}

	/// <summary>
	/// Offers the first resource the user has: recovery bottles, then Golden_ball; with neither,
	/// the purchase guide's Yes button calls BuyGB by name.
	/// </summary>
	void ShowPopup()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int recoveryTPNum = ldbUser.Recovery_bottle;
		int gbNum = ldbUser.Golden_ball;

		GameObject popup = null;

		if (recoveryTPNum > 0)
		{
            popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_TP_recovery_by_item_in_stageselect", new Vector3( 0, 0, -16f ), this );
            popup.GetComponent<ui_popup_TP_recovery_by_item>().target = this.gameObject;
		}
		else if (gbNum > 0)
		{
            popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_GB_in_stageselect", new Vector3(0, 0, -16f), this);
            popup.GetComponent<ui_popup_TP_recovery_by_GB>().target = this.gameObject;
		}
		else
		{


			//回復アイテム、グリーンボールともに無かった場合は、購入案内ポップアップを表示
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB_in_stageselect", new Vector3(0, 0, -16f), this);
            popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
            popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "BuyGB";
		}

	}

	void BuyGB()
	{
		ChangeSequence("ui_shop_GB");
	}

	/// <summary>
	/// Misanga ids open the skill popup, except ex-misanga ids which open nothing; other ids open
	/// the player popup, which is the only one stored in playerPopup.
	/// </summary>
	void TouchIcon(int id)
	{
		if (playerPopup != null) {
			return;
		}

		// ミサンガはitem//MstSkill_MISNALグループで
		// ミサンガ+はMstMasterCard//MstSkillグループで参照
		if (ModelManager.IsMisanga(id))
		{
			if (!ModelManager.IsExMisanga (id)) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_skill4_detail", new Vector3 (0, 0, -20f), this);
				seq_skill4_detail_popup popScript = popup.GetComponent<seq_skill4_detail_popup> ();
				popScript.Init (id, -25f, true);
			}
		}
		else
		{
			playerPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -20f), this);
			playerPopup.GetComponent<seq_player_detail_popup>().Init((long)id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -25f);
		}
	}

    /// <summary>
    /// Type 1 is handled like TouchIcon with param as the id; every other type opens the item
    /// detail popup with the bonus's type, param, name and count.
    /// </summary>
    void TouchPlayerItemIcon(LdbUser.BonusData bonusData)
    {
        if (bonusData.type == 1)
        {
            if (playerPopup != null) {
                return;
            }
	
			if (ModelManager.IsMisanga(bonusData.param))
			{
				if (!ModelManager.IsExMisanga (bonusData.param)) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_skill4_detail", new Vector3 (0, 0, -20f), this);
					seq_skill4_detail_popup popScript = popup.GetComponent<seq_skill4_detail_popup> ();
					popScript.Init (bonusData.param, -25f, true);
				}
			}
			else
			{
				playerPopup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_player_detail", new Vector3 (0, 0, -20f), this);
				playerPopup.GetComponent<seq_player_detail_popup> ().Init ((long)bonusData.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -25f);
			}
        }
        else
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_detail", new Vector3(0, 0, -20f), this);
            popup.GetComponent<ui_popup_item_detail>().Init(bonusData.type, bonusData.param, bonusData.name, bonusData.num, false);
		}
	}

	void ShowMissionClear()
	{
		missionPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event1_clear", new Vector3(0, 0, -20f), this);
		missionPopup.SendMessage("SetTarget", gameObject);
	}

	// バナーの色を一旦グレーにして、２秒後に S or A ランクが光る
	void ShowNextMission()
	{
		// AddChild here is balanced by RemoveChild in ShowPopupForBeginner. The grayout sprite is
		// hidden, then shown after 1.2 s together with PlayMissionEffect(2).
		AddChild();
		TutorialManager.SetGrayout();
		TutorialManager.grayout.GetComponent<UISprite>().enabled = false;
		StartCoroutine("WaitForNextMissionPopup");
	}

	IEnumerator WaitForNextMissionPopup()
	{
		yield return new WaitForSeconds(1.2f);
		TutorialManager.grayout.GetComponent<UISprite>().enabled = true;
		SendMessage("PlayMissionEffect", 2);
	}

	// SorA がひかった状態で、初心者用ポップアップを表示する
	void ShowPopupForBeginner()
	{
		RemoveChild();
		missionPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_for_beginner2", new Vector3(0, 0, -20f), this);
		missionPopup.SendMessage("SetTarget", gameObject);
	}

	void AfterNextMission()
	{
		Initialize();
	}

	/// <summary>
	/// Returns the last element of bannerArray, so it needs at least one banner.
	/// </summary>
	public GameObject GetFrameTargetBanner()
	{
		return (GameObject)bannerArray[bannerArray.Count - 1];
	}

	GameObject postPopup;
	/// <summary>
	/// bonus decides which init runs; when it is INVALID neither does, and the popup opens
	/// uninitialised.
	/// </summary>
	private void OpenSNSPopup(ui_popup_posting.SnsType snsType)
	{
		postPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_posting", new Vector3(0, 0, -30), this);

		// メッセージを中身を入力してSNSポップアップを呼び出す
		int areaId = LDBManager.Instance.GetTable<LdbGame>().area_id;
		int stageId = LDBManager.Instance.GetTable<LdbGame>().stage_id;

		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		string areaName;
		if (isWorldtour) {
			LdbMyPage.WTArea areaData = ldbMyPage.GetArea(areaId);
			areaName = areaData.area_name;
		} else {
			LdbMyPage.CUPArea areaData = ldbMyPage.GetCupArea(areaId);
			areaName = areaData.area_name;
		}
		string stageName;
		if (isWorldtour)
		{
			stageName = ldbMyPage.GetStage(stageId).stage_name;
		}else
		{
			stageName = ldbMyPage.GetCupStage(stageId).stage_name;
		}

		if (bonus == Bonus.STAGE_COMP) {
			postPopup.GetComponent<ui_popup_posting>().InitStageComp(snsType, stageName, areaId, stageId, isWorldtour, isHard);
		} else if (bonus == Bonus.AREA_CLEAR) {
			postPopup.GetComponent<ui_popup_posting>().InitAreaClear(snsType, areaName, areaId, isWorldtour, isHard);
		}

		postPopup.GetComponent<ui_popup_posting>().onPostingFinished = ReturnFromPosting;
		postPopup.GetComponent<ui_popup_posting>().onPostingCanceled = ReturnFromSNSPopup;
		postPopup.GetComponent<ui_popup_posting>().onTouchButton = OnTouchButton;

		StartCoroutine("EnabledUITap");
	}

	/// <summary>
	/// Turns the UI camera back on 0.2 s after the posting popup opens; OnTouchButton turns it off
	/// again.
	/// </summary>
	IEnumerator EnabledUITap()
	{
		yield return new WaitForSeconds(0.2f);
		
		UICamera ui = UnityEngine.GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>();
		ui.enabled = true;
	}

	// ポップアップボタンを操作した時はUIをTapできないようにする
	private void OnTouchButton()
	{
		UICamera ui = UnityEngine.GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>();
		ui.enabled = false;
	}

	/// <summary>
	/// Runs the normal return first, then disables both post buttons, which must exist in the scene
	/// for the lookups to succeed.
	/// </summary>
	private void ReturnFromPosting()
	{
		ReturnFromSNSPopup();

		//ポスト後にフェイスブックとツイッターボタンの選択と操作を殺し、これ以上ポストさせないようにする。
		GameObject twitterButton = GameObject.Find("TwitterButton");
		twitterButton.GetComponent<UIButton>().isEnabled = false;
		GameObject facebookButton = GameObject.Find("FacebookButton");
		facebookButton.GetComponent<UIButton>().isEnabled = false;
	}
	
	/// <summary>
	/// Reactivates the screen node named by bonus inside effectScreen and tells it to resume; this
	/// relies on effectScreen having been made by one of the bonus-screen methods.
	/// </summary>
	private void ReturnFromSNSPopup()
	{
		string objectName = "";
		if (bonus == Bonus.STAGE_COMP) {
			objectName = "StageCompScreen";
		} else if (bonus == Bonus.AREA_CLEAR ) {
			objectName = "AreaClearScreen";
		}
		effectScreen.transform.Find("UICamera").Find(objectName).gameObject.SetActive(true);
		
		effectScreen.transform.Find("UICamera").Find(objectName).gameObject.SendMessage("ReturnFromSNSPopup");
	}

	/// <summary>
	/// Sets the base flag that controls whether the hardware back key is accepted.
	/// </summary>
	public void EnableBackButton(bool _enable)
	{
		canReturnByHWButton = _enable;
	}

	// アイテムショップ画面に飛ばす
	void TouchItemShopButton()
	{
		ChangeSequence("ui_item_shop");
	}

	////////////////
	/// 天気用
	/// ///////////////

	/// <summary>
	/// 天気確率を求める
	/// </summary>
	/// <param name="stages">最小、最高ステージ</param>
		void SetWeatherGroupProb (List<int> stages)
	{

		// Sums each weather group's probability over the given stages and divides by the stage
		// count, giving the area's average per group. E.g. stage A with group 1 at 60 and group 2
		// at 40, and stage B with group 1 at 100, sum to {1:160, 2:40} and average 80 and 20.
		LdbWeather ldbWeather = LDBManager.Instance.GetTable<LdbWeather> ();
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage> ();

		// 対象ステージが持つ天気IDから
		// キー：天気グループID、　値：確率
		Dictionary<int, float> group_probDict = new Dictionary<int, float> ();
		
		// With no stages the loop does nothing, the dictionary stays empty and no division happens
		// below.
		for (int i=0; i<stages.Count; i++) {
			// 対象ステージが持つ天気確率分ループ
			if (isWorldtour) {
				if (!isHard) {
					for (int j = 0; j < ldbMyPage.Wt_stage [stages [i]].w_prob.Length; j++) {
						int groupid = ldbWeather.GetWeatherGroupId (ldbMyPage.Wt_stage [stages [i]].w_prob [j].weather_id);
						if (!group_probDict.ContainsKey (groupid)) {
							group_probDict.Add (groupid, ldbMyPage.Wt_stage [stages [i]].w_prob [j].probability);
						} else {
							group_probDict [groupid] += ldbMyPage.Wt_stage [stages [i]].w_prob [j].probability;
						}
					}
				}
				else {
					for (int j = 0; j < ldbMyPage.Hwt_stage [stages [i]].w_prob.Length; j++) {

						int groupid = ldbWeather.GetWeatherGroupId (ldbMyPage.Hwt_stage [stages [i]].w_prob [j].weather_id);
						if (!group_probDict.ContainsKey (groupid)) {
							group_probDict.Add (groupid, ldbMyPage.Hwt_stage [stages [i]].w_prob [j].probability);
						} else {
							group_probDict [groupid] += ldbMyPage.Hwt_stage [stages [i]].w_prob [j].probability;
						}
					}
				}
			} else {
				for (int j = 0; j < ldbMyPage.Cup_stage[stages[i]].w_prob.Length; j++) {
					int groupid = ldbWeather.GetWeatherGroupId (ldbMyPage.Cup_stage[stages[i]].w_prob [j].weather_id);
					if (!group_probDict.ContainsKey (groupid)) {
						group_probDict.Add (groupid, ldbMyPage.Cup_stage[stages[i]].w_prob [j].probability);
					} else {
						group_probDict [groupid] += ldbMyPage.Cup_stage[stages[i]].w_prob [j].probability;
					}
				}
			}
		}

		// ker is filled in keyList order, so ker[index] always belongs to the current key.
		List<int> keyList = new List<int> (group_probDict.Keys);
		List<float> ker =new List<float> ();
		List<KeyValuePair<int,float>> pairs = new List<KeyValuePair<int, float>> ();


		// 天気をソートする
		keyList.Sort ();
		keyList.Reverse ();

		float probValue = 0;
		int index = 0;
		foreach (int key in keyList)
		{
			ker.Add(group_probDict[key]);
			probValue = ker[index] / stages.Count;
			pairs.Add(new KeyValuePair<int, float>(key, probValue));
			index++;
		}

		// 天気パラメータを表示にセットする
		SetWeatherInfo (pairs);
	}
	
	/// <summary>
	/// 表示する天気情報をセットする
	/// </summary>
		void SetWeatherInfo (List<KeyValuePair<int,float>> pairs)
	{
		// Adds one icon per group in reverse weather_order order, skipping groups with a zero
		// average and groups missing from weather_order; each icon moves 66 units further left,
		// e.g. the third sits at x − 132.
		int index = 0;
		float maxPrarm = 66f;
		LdbWeather.GameWindow gameWindow;
		// This local hides the field: the square style is used only in hard world tour, and cup
		// mode always uses the normal style.
		bool isHard = false;
		if (isWorldtour && this.isHard) {
			isHard = true;
		}
		if (isWorldtour) {
			 gameWindow = LdbWeather.GameWindow.WT_STAGE;
		} else {
			 gameWindow = LdbWeather.GameWindow.CUP_STAGE;
		}
		for (int g=LdbWeather.weather_order.Length-1; g>=0; g--)
		{
			// 対象ステージの天気数分ループ
			for (int i=0; i<pairs.Count; i++)
			{
				if (pairs[i].Key == LdbWeather.weather_order[g])
				{
					if (pairs[i].Value != 0)
					{
						GameObject info = NGUITools.AddChild(wInfoParent, wInfoPrefab);
						
						WeatherProbInfo script = info.GetComponent<WeatherProbInfo>();
						script.Init(pairs[i].Key, pairs[i].Value, gameWindow);
						// 位置セット
						Vector3 prePos = info.transform.localPosition;
						prePos.x = prePos.x - (maxPrarm * index);
						prePos.z = -3;
						info.transform.localPosition = prePos;
		
						index++;
						
						// ヒンバンの時は角ばったボタン
						script.SetType(isHard);
					}
				}
			}
		}
	}

	public void TouchPenetrateEventDetail ()
	{
		ChangeSequence ("ui_penetrate_event_detail");
	}
	
	/// <summary>
	/// Returns silently when ruleButton is unassigned.
	/// </summary>
	public void TouchRuleButton()
	{
		if( ruleButton == null )
		{
			return;
		}
		
		OpenRegulationPopup();
	}
	
	/// <summary>
	/// Opens the rule popup only for an enabled regulation and passes it as a one-element array;
	/// the popup's jump to the player hensei screen goes to TouchPlayerHensei.
	/// </summary>
	public void OpenRegulationPopup()
	{
		LdbMyPage mypage = LDBManager.Instance.GetTable< LdbMyPage >();
		LdbGame game = LDBManager.Instance.GetTable< LdbGame >();
		int areaid = game.area_id;
		bool existRegulation = false;
		if( isWorldtour ) {
			existRegulation = mypage.GetArea( areaid ).regulation.IsEnable();
		} else {
			existRegulation = mypage.GetCupArea( areaid ).regulation.IsEnable();
		}

		if( existRegulation == false )
		{
			// レギュレーションが存在しないの場合はここでハネ
			return;
		}
		
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_event_representative_rule_detail", new Vector3( 0, 0, -20f ), this );
		
		LdbRegulation regulation;
		if( isWorldtour ) {
			regulation = mypage.GetArea( areaid ).regulation;
		} else {
			regulation = mypage.GetCupArea( areaid ).regulation;
		}
		popup.GetComponent< ui_popup_event_representative_rule_datail >().Init( new LdbRegulation[] { regulation }, null, true );
		popup.GetComponent< ui_popup_event_representative_rule_datail >().jumpPlayerHensei 
			= TouchPlayerHensei;
	}
	
	/// <summary>
	/// Ignored while a sequence change is already running.
	/// </summary>
	public void TouchPlayerHensei()
	{
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		this.ChangeSequence( "ui_player_hensei" );
	}

	#region イベント1

	/// <summary>
	/// タイムアタック用ランキング画面へ遷移.
	/// </summary>
	private void TouchTimeAttackRankingButton()
	{
		// 遷移中は遷移不可.
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		
		// タイムアタック
		ui_event_ranking.mode = ui_event_ranking.Mode.TimeAttack;
		// The static mode is set before the change so the ranking screen opens on the time attack
		// board.
		ChangeSequence( "ui_event_ranking" );
	}
	
	/// <summary>
	/// タイムアタック用詳細ポップアップを開く.
	/// </summary>
	private void TouchTimeAttackDetailButton()
	{
		// 遷移中は遷移不可.
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		
		// Both detail buttons share this popup and differ only in the Mode passed to Init.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_cup_event_detai", new Vector3( 0, 0, -20f ), this );
		popup.GetComponent< ui_popup_cup_event_detai >().Init( CupEventDetaiPopupBase.Mode.TimeAttack, this );
	}
	
	/// <summary>
	/// ゴールラッシュ用ランキング画面へ遷移.
	/// </summary>
	private void TouchGoalRushRankingButton()
	{
		// 遷移中は遷移不可.
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		
		// ゴールラッシュ
		ui_event_ranking.mode = ui_event_ranking.Mode.GoalRush;
		// Same as the time attack ranking path, but with GoalRush mode.
		ChangeSequence( "ui_event_ranking" );
	}
	
	/// <summary>
	/// ゴールラッシュ用詳細ポップアップを開く.
	/// </summary>
	private void TouchGoalRushDetailButton()
	{
		// 遷移中は遷移不可.
		if( SequenceManager.Instance.IsChanging() )
		{
			return;
		}
		
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_cup_event_detai", new Vector3( 0, 0, -20f ), this );
		popup.GetComponent< ui_popup_cup_event_detai >().Init( CupEventDetaiPopupBase.Mode.GoalRush, this );
	}

	#endregion


	/// <summary>
	/// Every 3 s, for as long as the object lives, shows the penetrate icon on each banner whose
	/// stage has battle or notice info at the current time and hides it otherwise; each pass first
	/// waits for event_info to be non-null.
	/// </summary>
	IEnumerator SetPenetrateTex ()
	{
		if (isWorldtour) {
			int areaID = LDBManager.Instance.GetTable<LdbGame> ().area_id;
			LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser> ();
			LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent> ();
			while (true) {
				while (ldbPenetrateEvent.event_info == null) {
					yield return null;
				}
			
				System.DateTime nowTime = ldbUser.GetNow ();
			
				foreach (var elm in bannerArray) {
					WorldtourStageSelectBanner banner = ((GameObject)elm).gameObject.GetComponent<WorldtourStageSelectBanner> ();
						// ペネトレ通常 & 非番狂わせ or ペネトレLC
					LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO stageInfo = ldbPenetrateEvent.event_info.GetBattleInfo (areaID, banner.StageID, nowTime);
						LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO notice = ldbPenetrateEvent.event_info.GetNoticeInfo (areaID, banner.StageID, nowTime);
						if (stageInfo != null || notice != null) {
							banner.PenetrateIcon.Init (notice, stageInfo);
							banner.PenetrateIcon.gameObject.SetActive (true);
						} else {
							banner.PenetrateIcon.gameObject.SetActive (false);
						}
					}
			
				yield return new WaitForSeconds (3.0f);
			}
		}
	}


}
