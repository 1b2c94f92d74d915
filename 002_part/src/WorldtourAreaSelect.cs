/*
 * Runs the area selection screen for world tour or cup mode on the banner-list base class.
 * Initialize first waits for the time attack and goal rush event data, one request after another,
 * then Init hands control to the base initialization. The overridden hooks build banner data from
 * LdbMyPage (CreateBannerInformation), set the scroll offset (ShiftPanel) and pick a follow-up
 * once banners exist (PostGenerateBanner): an area-complete screen, a new-area release effect, a
 * tutorial or a tutorial check. The release effect is a chain of steps linked by SendMessage names
 * and callbacks: ShiftForNewArea, then the tween finish, then ShowNewAreaReleaseEffect, then the
 * white-out finish; EffectSkip can cut in at any point. Most branches depend on
 * newAreaHasBeenReleased and on the effect flags in LdbMyPage, which these steps clear or set.
 */
using UnityEngine;
using System.Collections;

public class WorldtourAreaSelect : SeqShowingBanners
{
	// 変数
	public bool isWorldtour = true;

	// ポップアップ
	private GameObject playerPopup; // プレイヤーポップアップ

	// ステージリリース演出
	public GameObject maskPrefab;
	private GameObject mask;
	/// <summary>
	/// Awake instantiates this without a parent, so it does not go down with this object; OnDestroy
	/// destroys it explicitly.
	/// </summary>
	public GameObject effectCameraPrefab;
	private GameObject effectCamera;

	// エリアコンプリート演出
	public GameObject areaCompScreenPrefab;
	/// <summary>
	/// Unlike areaCompScreenPrefab, instances of this are left without a parent in
	/// ShowAreaCompleteBonusScreen.
	/// </summary>
	public GameObject areaCompPrefab; // シーン切り替え時のエラーを防ぐためにPrehubを使用しない
	private GameObject effectScreen;

	// ホワイトアウト
	private GameObject whiteOut;
	public GameObject whiteOutPosition;
	public GameObject whiteOutPrefab;

	/// <summary>
	/// Starts false in Awake. ShiftForNewArea, ShowNewAreaReleaseEffect, EffectSkip and
	/// WhiteOutToNewArea set it true. While false and a release is pending, banner filtering,
	/// ShiftPanel offsets and the PostGenerateBanner choice all use their pre-release forms.
	/// </summary>
	private bool newAreaHasBeenReleased;
	/// <summary>
	/// Only EffectSkip sets this. ShiftForNewArea reads it after its 0.7 s wait to decide whether
	/// to start the scroll tween.
	/// </summary>
	private bool hasSkippedReleasingNewAreaEffect;

	/// <summary>
	/// Holds the posting popup opened by OpenSNSPopup.
	/// </summary>
	private GameObject postPopup;

	private void Awake()
	{
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		string seqName = SequenceManager.Instance.PrebPrefabName;
		newAreaHasBeenReleased = false;

		// The base class calls this delegate for the back button; EnableBackButton separately
		// controls the hardware back key.
		on_back_button = this.BackToMyPage;	// 戻るボタン
		
		// ステージリリース演出時の背景UI用カメラを生成
		effectCamera = Object.Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;


		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}

	private void ForDebugMethod()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		ldbMyPage.is_area_clear_effect_flag_2 = true;
	}

	/// <summary>
	/// Base initialization is deferred: the coroutine calls Init, and Init calls base.Initialize
	/// only after the event requests finish.
	/// </summary>
	protected override void Initialize()
	{
		StartCoroutine(initWithEventInfo());
	}

	private void Init()
	{
		// Re-enables the footer that ShowAreaCompleteScreen disables, because
		// ReturnFromAreaCompleteBonusScreen and EffectSkip come back through here.
		Singleton<Footer>.Instance.Enabled();
		base.Initialize();
	}

	/// <summary>
	/// イベント情報の取得完了後に実行
	/// </summary>
	/// <returns></returns>
	IEnumerator initWithEventInfo()
	{
		// The connecting popup stays open until both event fetches below have finished;
		// CloseConnectingPopup comes just before Init.
		OpenConnectingPopup();

		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// This is an if, not a loop, so during a network check the coroutine yields a single frame
		// and then carries on.
		if (ldbMyPage.IsNetworkChecking)
		{
			yield return null;
		}

		LdbEvent ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
		if (ldbEvent.IsActiveEvent(LdbEvent.Event_Type.TimeAttack, true))
		{
			LdbEventTimeAtack ldbTimeAtack = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
			bool connecting = true;
			// The callback is assigned before the request starts, so even a completion reported
			// during GetTimeAtackEventInfo clears the flag. The while loop then polls once per
			// frame. If the callback never fires, the coroutine never reaches Init.
			ldbTimeAtack.actionGetTimeAtackEventInfoFinish = () =>
			{
				connecting = false;
			};
			ldbTimeAtack.GetTimeAtackEventInfo();
			while (connecting)
			{
				yield return null;
			}

			// The same local flag is reused, so the record request starts only after the
			// event-info request has reported back.
			connecting = true;
			ldbTimeAtack.actionGetTimeAtackRecordFinish = () =>
			{
				connecting = false;
			};
			ldbTimeAtack.GetTimeAtackRecord();
			while (connecting)
			{
				yield return null;
			}
		}

		if (ldbEvent.IsActiveEvent(LdbEvent.Event_Type.GoalRush, false))
		{
			LdbEventGoalRush ldbEventGoalRush = LDBManager.Instance.GetTable<LdbEventGoalRush>();

			// Same two-step pattern as the time attack block: event info first, then the record,
			// each awaited by polling its finish callback.
			bool connecting = true;
			ldbEventGoalRush.actionGetGoalRushEventInfoFinish = () =>
			{
				connecting = false;
			};
			ldbEventGoalRush.GetGoalRushEventInfo();
			while (connecting)
			{
				yield return null;
			}

			connecting = true;
			ldbEventGoalRush.actionGetGoalRushRecordFinish = () =>
			{
				connecting = false;
			};
			ldbEventGoalRush.GetGoalRushRecord();
			while (connecting)
			{
				yield return null;
			}
		}

		CloseConnectingPopup();
		this.Init();
	}

	/// <summary>
	/// バナーの情報を生成
	/// </summary>
	protected override void CreateBannerInformation()
	{
		LdbMyPage ldbMypage = LDBManager.Instance.GetTable<LdbMyPage>();

		// Cup mode uses Cup_area and world tour uses Wt_area; all the indexing below goes into
		// whichever array is selected here.
		int bannerCount = isWorldtour ? ldbMypage.Wt_area.Length : ldbMypage.Cup_area.Length;
		int maxAreaGroupId = GetMaxAreaGroupId();

		// Walks from the last area to the first, so bannerInformationArray receives the areas in
		// reverse order.
		for (int i = bannerCount - 1; i >= 0; i--)
		{
			if (isWorldtour)
			{
				// While a release is pending (isReleasingNewArea is true and
				// newAreaHasBeenReleased is false), areas with area_id >= maxAreaGroupId are
				// skipped. For example, with maxAreaGroupId 5 the banners stop at id 4, and area 5
				// appears only when the list is rebuilt after the release.
				LdbMyPage.WTArea wtArea = ldbMypage.Wt_area[i];

				//リリースエフェクトを再生するときは初期化
				if (!newAreaHasBeenReleased && isReleasingNewArea() && wtArea.area_id > maxAreaGroupId - 1)
					continue;

				// Areas beyond the area of the current stage are never listed. When
				// GetMaxAreaGroupId returns 9999, nothing is filtered.
				if (wtArea.area_id > maxAreaGroupId)
					continue;
				// A status-1 area is shown as status 3 until the release has played, so the banner
				// keeps its cleared look during the effect. WTArea is a struct, so this changes only
				// the copy in the banner list, not LdbMyPage's record.
				if (!newAreaHasBeenReleased && ldbMypage.Wt_area[i].status == 1 && ldbMypage.is_area_clear_effect_flag_2)
					wtArea.status = 3;
				bannerInformationArray.Add(wtArea);
			}
			else // on cup
			{
				// Cup areas have no id filter, so every Cup_area entry gets a banner.
				LdbMyPage.CUPArea cupArea = ldbMypage.Cup_area[i];


				if (!newAreaHasBeenReleased && cupArea.status == 1 && ldbMypage.is_area_clear_effect_flag_2)
					cupArea.status = 3;
				bannerInformationArray.Add(cupArea);
			}

		}
	}

	/// <summary>
	/// Returns true only if the clear-effect flag is set, the mode is world tour, and the first
	/// status-1 area found from index 1 onward has a different area_id from the entry before it.
	/// Index 0 is never tested. Example: ids [1,2,3] with index 2 at status 1 gives 3 != 2, so
	/// true.
	/// </summary>
	private bool isReleasingNewArea()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// 演出中ではない場合はfalse
		if (!ldbMyPage.is_area_clear_effect_flag_2)
			return false;
		//Worldtourでない場合はfalse
		if (!isWorldtour)
			return false;

		for (int i = 1; i < ldbMyPage.Wt_area.Length; i++)
		{
			LdbMyPage.WTArea area = ldbMyPage.Wt_area[i];
			LdbMyPage.WTArea beforeWtArea = ldbMyPage.Wt_area[i - 1];
			if (area.status == 1)
			{
				if (area.area_id != beforeWtArea.area_id)
					return true;
				else
					return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Finds the first stage with status 1. Its area_group_id is used as a 1-based index into
	/// Wt_area, so group 3 returns Wt_area[2].area_id. If no stage has status 1, the result is
	/// 9999. An area_group_id below 1 would index out of range.
	/// </summary>
	private int GetMaxAreaGroupId()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		for (int i = 0; i < ldbMyPage.Wt_stage.Length; i++)
		{
			if (ldbMyPage.Wt_stage[i].status == 1)
				return ldbMyPage.Wt_area[ldbMyPage.Wt_stage[i].area_group_id - 1].area_id;
		}
		return 9999;
	}

	/// <summary>
	/// バナー生成後処理
	/// </summary>
	protected override void PostGenerateBanner()
	{
		// 進行バーの先端を表示
		transform.Find("SlidPanel")
			.Find("PlayerIconManager")
			.Find("Panel_PlayerIcon_Lower")
			.Find("ScrollBar")
			.Find("Foreground")
			.GetComponent<UISprite>().enabled = true;

		// Unloads the emblem bundle after banners exist. Whether later emblem loads reload it is
		// decided by LoadABEmblem.
		LoadABEmblem.Instance.UnloadAssetBundle();
		if (isWorldtour)
		{
			GameObject bannerObject = (GameObject)bannerArray[0];
			GameObject arrowObject = bannerObject.transform.Find("Arrow").gameObject;
			Object.Destroy(arrowObject);
		}

		// Precedence: the area-complete screen comes before the release effect, and each returns
		// early, which skips the tutorial check below. In cup mode only the complete screen can be
		// chosen here.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		
		// ステージリリース演出が実行されるかの判定
		if (!newAreaHasBeenReleased)
		{
			if (isWorldtour)
			{
				if (ldbMyPage.is_area_complete_effect_flag)
				{
					ShowAreaCompleteScreen();
					return;
				}
				else if (!newAreaHasBeenReleased && ldbMyPage.is_area_clear_effect_flag_2)
				{
					// Starts the release chain. Because the coroutine sends no Check itself, the
					// tutorial check arrives later through OnFinishWhiteOut.
					StartCoroutine("ShiftForNewArea");
					return;
				}
			}
			else
			{
				if (ldbMyPage.is_cup_area_complete_effect_flag)
				{
					ShowAreaCompleteScreen();
					return;
				}
			}
		}

		// チュートリアルの確認
		if (isWorldtour)
		{
			// A first-time tutorial returns early, so Check is not sent in the same pass.
			if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Worldtour))
			{
				SendMessage("ShowTutorial", this);
				return;
			}
		}
		else if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Cup))
		{
			SendMessage("ShowCupTutorial", this);
			return;
		}

		// After a release has played, Check is left to OnFinishWhiteOut, so it is not sent twice.
		if (!newAreaHasBeenReleased)
			SendMessage("Check", this);	// チュートリアルを表示するかどうかを判定
	}

	// エリア完了演出
	private void ShowAreaCompleteScreen()
	{
		AddChild();

		LdbMyPage ldbMypage = LDBManager.Instance.GetTable<LdbMyPage>();
		// Both mode flags are cleared before the screen is built, so a later pass through
		// PostGenerateBanner (after Init) does not show it again.
		ldbMypage.is_area_complete_effect_flag = false;
		ldbMypage.is_cup_area_complete_effect_flag = false;

		// Stays AREA_COMP until ReturnFromAreaCompleteBonusScreen sets it back to INVALID.
		WorldtourStageSelect.bonus = WorldtourStageSelect.Bonus.AREA_COMP;

		// Any earlier effect screen is destroyed first, so effectScreen refers to a single
		// instance.
		if (effectScreen != null) {
			Destroy(effectScreen);
		}

		effectScreen = Object.Instantiate(areaCompScreenPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		effectScreen.transform.parent = base.transform;
		effectScreen.transform.localScale = Vector3.one;
		// z of -20 puts the screen in front of the banners; the skip mask uses -30.
		effectScreen.transform.localPosition = new Vector3(0f, 0f, -20f);
		// Gives the screen this object as the receiver for its messages.
		effectScreen.SendMessage("SetTarget", base.gameObject);
		Singleton<Footer>.Instance.Disabled();
	}

	/// <summary>
	/// エリア完了ボーナス画面に遷移
	/// </summary>
	private void ShowAreaCompleteBonusScreen() {
		if (effectScreen != null) {
			Destroy(effectScreen);
		}

		// Replaces the complete screen with the bonus screen. ReturnFromSNSPopup later relies on
		// this instance having UICamera/AreaCompScreen.
		effectScreen = Object.Instantiate(areaCompPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		effectScreen.transform.localScale = Vector3.one;
		effectScreen.transform.localPosition = new Vector3(0f, 0f, -20f);
		effectScreen.transform.Find("UICamera").Find("AreaCompScreen").SendMessage("SetTarget", base.gameObject);
	}

	/// <summary>
	/// エリア完了ボーナス画面から戻る
	/// </summary>
	private void ReturnFromAreaCompleteBonusScreen()
	{
		// Undoes the AddChild made in ShowAreaCompleteScreen.
		RemoveChild();
		
		WorldtourStageSelect.bonus = WorldtourStageSelect.Bonus.INVALID;

		// If the area-complete tutorial has not been seen, it is shown and Init is not called from
		// here.
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.AreaComplete))
		{
			SendMessage("ShowAreaCompTutorial", this);
		}
		else
		{
			Init();
		}
	}

	private IEnumerator ShiftForNewArea()
	{
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// Cleared first, so banner building and ShiftPanel after any later Init take their
		// non-effect branches.
		ldbMyPage.is_area_clear_effect_flag_2 = false;
		ldbMyPage.is_cup_area_clear_effect_flag_2 = false;

		//マスクを生成する
		mask = Object.Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// At z -30 the mask sits in front of everything the effect adds, and its collider sends
		// EffectSkip to this object, so any tap during the effect skips it.
		mask.transform.parent = base.transform;
		mask.transform.localScale = Vector3.one;
		mask.transform.localPosition = new Vector3(0f, 0f, -30f);
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().target = base.gameObject;
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().functionName = "EffectSkip";

		//待機時間があるので先端を隠す
		transform.Find("SlidPanel")
			.Find("PlayerIconManager")
			.Find("Panel_PlayerIcon_Lower")
			.Find("ScrollBar")
			.Find("Foreground")
			.GetComponent<UISprite>().enabled = false;


		//何秒間かエリアに移動する前の状態でステージを表示する
		yield return new WaitForSeconds(0.7f);

		// エフェクトをスキップしていない場合、バナーのシフト演出を行う
		if (!hasSkippedReleasingNewAreaEffect)
		{
			// バナー領域のシフト移動（スクロールのシフト処理）
			// 現時点ではシフトすべきバナーが未定のため、TweenPositionコンポーネントの設定を直接書き換えて実施。
			TweenPosition scrollPanelTweenPosition = scrollPanel.GetComponent<TweenPosition>();
			// The tween moves the panel down by exactly one banner pitch. For example,
			// bannerHeight 200 and bannerInterval 20 move it from y to y - 220.
			scrollPanelTweenPosition.from = scrollPanel.transform.localPosition;
			int shiftPitch = bannerHeight + bannerInterval;
			scrollPanelTweenPosition.to = new Vector3(scrollPanel.transform.localPosition.x, scrollPanel.transform.localPosition.y - shiftPitch, scrollPanel.transform.localPosition.z);
			scrollPanelTweenPosition.eventReceiver = base.gameObject;
			scrollPanelTweenPosition.callWhenFinished = "ShowNewAreaReleaseEffect";	// バナー情報を更新
			// Enabling the component starts the tween; its finish calls ShowNewAreaReleaseEffect
			// by name.
			scrollPanelTweenPosition.enabled = true;
			//スクロールパネルのアニメーション開始
			scrollPanel.SendMessage("StartAnimation");
		}

		// Set after the wait whether or not the tween started.
		newAreaHasBeenReleased = true;
	}

	private void ShowNewAreaReleaseEffect()
	{
		//最後のアニメーションは停止させる
		scrollPanel.SendMessage("StopAnimation");
		
		//EffectCameraを使ってステージリリースアニメーションを生成する

		if (effectCamera != null)
		{
			effectCamera.SendMessage("ReleaseMiddleBanner");
		}

		//ホワイトアウトを生成
		whiteOut = Object.Instantiate(whiteOutPrefab, whiteOutPosition.transform.position, Quaternion.identity) as GameObject;
		// The white-out is parented to whiteOutPosition, not to this object; WhiteOutToNewArea
		// later spawns a nested one under it.
		whiteOut.transform.parent = whiteOutPosition.transform;
		whiteOut.SendMessage("SetTarget", base.gameObject);
		whiteOut.transform.localScale = Vector3.one;
		whiteOut.SendMessage("PlayEffect");
		// on_finish is hooked and AddChild called only when the WhiteOut component exists;
		// OnFinishWhiteOut makes the matching RemoveChild.
		WhiteOut whiteOutScript = whiteOut.GetComponent<WhiteOut>();
		if (null != whiteOutScript)
		{
			whiteOutScript.on_finish = OnFinishWhiteOut;
			AddChild();
		}

		newAreaHasBeenReleased = true;
	}

	//ホワイトアウト完了時
	private void OnFinishWhiteOut()
	{
		//show tutorial if it's necessary
		SendMessage("Check", this);	//for tutorial, Check()
		// Check is sent before RemoveChild, so the tutorial check runs while the effect still
		// counts as a child.
		RemoveChild();
	}

	private void EffectSkip()
	{
		hasSkippedReleasingNewAreaEffect = true;
		
		// EffectFinish is true
		// ShiftForNewArea has already cleared the clear-effect flags when its mask sends this,
		// and sets the flag itself only after its wait, so a skip during the wait sets it here.
		newAreaHasBeenReleased = true;

		if (effectCamera != null)
		{
			// Reset is sent only when the effect camera exists.
			effectCamera.SendMessage("Reset");
		}

		// Disabling the collider's message makes further taps on the mask do nothing, so the skip
		// runs once.
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().enabled = false;

		//移動を止める
		scrollPanel.GetComponent<TweenPosition>().enabled = false;

		//ホワイトアウトを生成
		if (whiteOut == null)
		{
			// A white-out is created here only when none exists yet. This happens when the skip
			// comes before ShowNewAreaReleaseEffect; a white-out that already exists is reused.
			whiteOut = Object.Instantiate(whiteOutPrefab, whiteOutPosition.transform.position, Quaternion.identity) as GameObject;
			whiteOut.transform.parent = whiteOutPosition.transform;
			whiteOut.SendMessage("SetTarget", base.gameObject);
			whiteOut.transform.localScale = Vector3.one;
			whiteOut.GetComponent<WhiteOut>().on_finish = OnFinishWhiteOut;
			AddChild();
		}

		// The new or reused white-out is faded out rather than played. The Init that follows
		// rebuilds the banners with newAreaHasBeenReleased true, so the new area is listed.
		whiteOut.SendMessage("FadeOut");

		
		//バナーの位置を修正
		Init();
		
		this.EnableBackButton(false);

	}

	/// <summary>
	/// ShiftPanel Wolrd/Cupともに実行する
	/// </summary>
	protected override void ShiftPanel()
	{
		// Picks the first matching case to compute itemInterval, the start offset sent to the
		// scroll panel. Status 2 and status 3 banners are counted separately. In cup mode
		// worldClearCount stays 0, so cup lists never get past the third case.
		int bannerAllHeight = bannerHeight + bannerInterval;
		int worldReleaseCount = 0;
		int worldClearCount = 0;
		if (isWorldtour)
		{
			for (int i = bannerInformationArray.Count - 1; i >= 0; i--)
			{
				LdbMyPage.WTArea wtArea = (LdbMyPage.WTArea)bannerInformationArray[i];
				if (wtArea.status == 2)
					worldReleaseCount++;
			}

			for (int i = bannerInformationArray.Count - 1; i >= 0; i--)
			{
				LdbMyPage.WTArea wtArea = (LdbMyPage.WTArea)bannerInformationArray[i];
				if (wtArea.status == 3)
					worldClearCount++;
			}
		}
		else
		{
			for (int i = 0; i < bannerInformationArray.Count; i++)
			{
				LdbMyPage.CUPArea cupArea = (LdbMyPage.CUPArea)bannerInformationArray[i];
				if (cupArea.status == 2)
					worldReleaseCount++;
			}
		}

		float itemInterval = 0f;
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		if (bannerInformationArray.Count < 3) // 画面内に3つも収まっていない場合
		{

			if (ldbMyPage.is_area_clear_effect_flag_2)
			{
				itemInterval = 0f;
			}
			else
			{
				// Centres one banner pitch in the clip area, with 15 extra in world tour. For
				// example, clipAreaHeight 600 and pitch 220 give 190 + 15 = 205.
				itemInterval = (clipAreaHeight - bannerAllHeight) / 2f + (isWorldtour ? 15 : 0);
			}
		}
		else if (worldReleaseCount == bannerInformationArray.Count)
		{
			if (ldbMyPage.is_area_clear_effect_flag_2)
			{
				itemInterval = 0f;
			}
			else
			{
				itemInterval = (clipAreaHeight - bannerAllHeight) / 2f + (isWorldtour ? 15 : 0);
			}

		}
		else if (worldClearCount == 0)
		{
			if (newAreaHasBeenReleased)
			{
				itemInterval = 0f;
			}
			else
			{
				itemInterval = (clipAreaHeight - bannerAllHeight) / 2f + (isWorldtour ? 15 : 0);
			}
		}
		else if (worldReleaseCount == 0)
		{
			if (!newAreaHasBeenReleased && ldbMyPage.is_area_clear_effect_flag_2)
			{
				// worldReleaseCount is 0 in this case, so the offset is count - 1 pitches less one
				// interval. For example, 5 banners with pitch 220 and interval 20 give 220 * 4 -
				// 20 = 860.
				itemInterval = bannerAllHeight * (bannerInformationArray.Count - worldReleaseCount - 1) - bannerInterval;
			}
			else if (newAreaHasBeenReleased && !ldbMyPage.is_area_clear_effect_flag_2)
			{
				// One pitch less than before the release, e.g. 220 * 3 - 20 = 640, because the
				// list now holds one more banner.
				itemInterval = bannerAllHeight * (bannerInformationArray.Count - worldReleaseCount - 2) - bannerInterval;
			}
			else
			{
				itemInterval = bannerAllHeight * (bannerInformationArray.Count - 1) - (clipAreaHeight - bannerAllHeight) / 2f - bannerInterval;
			}
		}
		else if (!newAreaHasBeenReleased && ldbMyPage.is_area_clear_effect_flag_2)
		{
			itemInterval = bannerAllHeight * (bannerInformationArray.Count - worldReleaseCount);
		}
		else
		{
			// Scrolls past every status-3 banner, e.g. 2 of them with pitch 220 give 440.
			itemInterval = bannerAllHeight * worldClearCount;
		}

		// The offset is sent as a float by message name; the scroll panel decides how to apply it.
		scrollPanel.SendMessage("SetInitialCupWorldPosition", itemInterval);
	}

	/// <summary>
	/// バナーをタッチした際の処理
	/// </summary>
	protected void TouchBanner(int areaId)
	{
		// Touches during a sequence change are ignored, so only one transition starts.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// ポップアップが表示されている間はタッチしない
		if (transform.parent.Find ("popup_collision_mask_panel(Clone)") != null) {
			return;
		}

		SoundManager.Instance.PlaySE (SoundManager.SeId.Ok);

		if (isWorldtour)
		{
			LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
			// area_id is stored before the sequence change so the stage select screen can read it;
			// OpenSNSPopup also reads this value.
			ldbGame.area_id = areaId;
			ChangeSequence("ui_worldtour_stage_select");
		}
		else
		{
			LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
			ldbGame.area_id = areaId;
			ChangeSequence("ui_cup_stage_select");
		}
	}

	private void OnDestroy()
	{
		// effectCamera has no parent, so it would outlive this screen without this call.
		Object.Destroy(effectCamera);
	}

	// Effect Camera側からの受信：新エリアリリースの通知
	private void ReleaseNewArea()
	{
		// バナー情報を更新
		Init();
	}

	// Effect Camera側からの受信：バナースクロールの開始を指示
	private void ShowNewArea()
	{
		// Tells the scroll panel to scroll by sending it the "Down" message.
		scrollPanel.SendMessage("Down");
	}

	private void WhiteOutToNewArea()
	{
		// Needs the whiteOut from ShowNewAreaReleaseEffect or EffectSkip, because the new
		// white-out is positioned and parented under it.
		effectCamera.transform.Find("NewAreaStageRelease").gameObject.SendMessage("ReleaseMiddleBanner");

		GameObject newWhiteOut = Object.Instantiate(whiteOutPrefab, whiteOut.transform.position, Quaternion.identity) as GameObject;
		newWhiteOut.transform.parent = whiteOut.transform;
		newWhiteOut.transform.localScale = Vector3.one;
		newWhiteOut.SendMessage("PlayEffect");
		WhiteOut whiteOutScript = newWhiteOut.GetComponent<WhiteOut>();
		if (null != whiteOutScript)
		{
			whiteOutScript.on_finish = OnFinishWhiteOut;
			// Each white-out adds a child here, and its own on_finish removes it again through
			// OnFinishWhiteOut.
			AddChild();
		}

		newAreaHasBeenReleased = true;
	}

	private void TouchCupTab()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		ChangeSequence("ui_cup_area_select");
	}

	private void TouchWorldtourTab()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		ChangeSequence("ui_worldtour_area_select");
	}

	private void BackToMyPage()
	{
		// ポップアップが表示されている間はタッチしない
		if (transform.parent.Find ("popup_collision_mask_panel(Clone)") != null) {
			return;
		}

		// touch cancel footer
		SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);

		// alert mypage change
		ChangeSequence("ui_mypage");
	}

	private void TouchBonusIcon(int id)
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// Only one player popup at a time while playerPopup is set; skill popups are not tracked.
		if (null != playerPopup)
		{
			return;
		}
		if (ModelManager.IsMisanga(id))
		{
			// Misanga ids that are also Ex open no popup at all.
			if (!ModelManager.IsExMisanga(id))
			{
				GameObject result = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0F, 0F, 0F), this);
				seq_skill4_detail_popup seq = result.GetComponent<seq_skill4_detail_popup>();
				seq.Init(id, -25.0f);
			}
		}
		else
		{
			// 所持選手
			playerPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0F, 0F, 0F), this);
			playerPopup.GetComponent<seq_player_detail_popup>().Init((long)id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -25.0f);
		}
	}

	private void TouchPlayerItemIcon(LdbUser.BonusData bonusData)
	{
		// Type 1 follows the same player/misanga split as TouchBonusIcon, but the popups open at z
		// -20. Every other type opens the item detail popup.
		if (bonusData.type == 1) // プレイヤーかそれ以外の判定
		{
			if (null != playerPopup)
			{
				return;
			}
			if (ModelManager.IsMisanga(bonusData.param))
			{
				if (!ModelManager.IsExMisanga(bonusData.param))
				{
					GameObject result = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0F, 0F, -20F), this);
					seq_skill4_detail_popup seq = result.GetComponent<seq_skill4_detail_popup>();
					seq.Init(bonusData.param, -25.0f);
				}
			}
			else
			{
				// 所持選手
				playerPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0F, 0F, -20F), this);
				playerPopup.GetComponent<seq_player_detail_popup>().Init(bonusData.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -25.0f);
			}
		}
		else
		{
			GameObject popupObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_detail", new Vector3(0F, 0F, -20F), this);
			ui_popup_item_detail popup = popupObject.GetComponent<ui_popup_item_detail>();
			popup.Init(bonusData.type, bonusData.param, bonusData.name, bonusData.num, false);
		}
	}

	public GameObject GetFrameTargetBanner()
	{
		// Returns the last banner in bannerArray, so at least one banner must exist.
		return (GameObject)bannerArray[bannerArray.Count - 1];
	}

	private void OpenSNSPopup(ui_popup_posting.SnsType snsType) {

		// The area name comes from whichever area_id LdbGame holds now, looked up in the Wt or Cup
		// table according to the mode.
		this.postPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_posting", new Vector3(0f, 0f, -30f), this);
		int areaID = LDBManager.Instance.GetTable<LdbGame> ().area_id;
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage> ();
		string areaName = this.isWorldtour ? ldbMyPage.GetWtArea (areaID).area_name : ldbMyPage.GetCupArea (areaID).area_name;
		this.postPopup.GetComponent<ui_popup_posting>().InitAreaComp(snsType, areaName, areaID, this.isWorldtour);
		this.postPopup.GetComponent<ui_popup_posting>().onPostingFinished = this.ReturnFromPosting;
		this.postPopup.GetComponent<ui_popup_posting>().onPostingCanceled = this.ReturnFromSNSPopup;
		this.postPopup.GetComponent<ui_popup_posting>().onTouchButton = this.OnTouchButton;

		// Taps come back 0.2 s after opening; OnTouchButton turns the same UICamera off again.
		StartCoroutine("EnabledUITap");
	}

	/// <summary>
	/// A little because to improve the user experience.
	/// It has been so Experience a little has pressed SNS button.
	/// </summary>
	/// <returns>The UI tap.</returns>
	private IEnumerator EnabledUITap() {
		yield return new WaitForSeconds(0.2f);
		// Turns input back on by enabling this UICamera.
		GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>().enabled = true;
	}

	private void OnTouchButton() {
		GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>().enabled = false;
	}

	// Posting完了時によばれる
	private void ReturnFromPosting () {
		this.ReturnFromSNSPopup();
		// After a finished post both SNS buttons are disabled; a cancelled post goes straight to
		// ReturnFromSNSPopup and leaves them enabled.
		GameObject.Find("TwitterButton").GetComponent<UIButton>().isEnabled = false;
		GameObject.Find("FacebookButton").GetComponent<UIButton>().isEnabled = false;
	}

	// Posting画面から戻った時によばれる
	private void ReturnFromSNSPopup () {
		string MethodNameString = string.Empty;
		MethodNameString = "AreaCompScreen";

		// Turns off the header's UICamera before the area-complete screen is reactivated.
		GameObject.Find("ui_header(Clone)").transform.parent.GetComponent<UICamera>().enabled = false;
		// Expects effectScreen to be the bonus screen built in ShowAreaCompleteBonusScreen, which
		// contains UICamera/AreaCompScreen.
		effectScreen.transform.Find("UICamera").Find(MethodNameString).gameObject.SetActive(true);
		effectScreen.transform.Find("UICamera").Find(MethodNameString).gameObject.SendMessage("ReturnFromSNSPopup");
	}

	public void EnableBackButton(bool _enable)
	{
		// Only the hardware back key is affected; EffectSkip calls this with false.
		this.canReturnByHWButton = _enable;
	}

}
