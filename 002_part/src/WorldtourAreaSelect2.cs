/*
 * Drives an area selection screen for a tour that has a normal and a hard variant, chosen by
 * LdbGame.is_hard when the object wakes. Awake sets up the tabs, the panel and the reset buttons.
 * Initialize fetches event data behind a waiting popup before calling base.Initialize. The
 * overridden SeqShowingBanners hooks then filter the area list, place the scroll position and pick
 * a follow-up effect. The new-area reveal chains ShiftForNewArea, a scroll tween,
 * ShowNewAreaReleaseEffect, a white-out, OnFinishWhiteOut and DeleteMaskCheck, and startInit waits
 * on the shared isEffect flag until that chain ends. SetPenetrateTex then refreshes the banner
 * event icons and scroll-bar markers every five seconds for the life of the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// bannerArray, bannerInformationArray, scrollPanel, bannerHeight, bannerInterval, clipAreaHeight,
/// canReturnByHWButton, AddChild and RemoveChild are used here as members inherited from
/// SeqShowingBanners.
/// </summary>
public class WorldtourAreaSelect2 : SeqShowingBanners {
    /// <summary>
    /// Set when a player detail popup opens, and both bonus-icon handlers return early while it is
    /// non-null, so only one opens at a time. Unity's overloaded null check turns true once the
    /// popup object is destroyed, which lets the next one open.
    /// </summary>
    GameObject playerPopup;

	// ツアークリア演出用マスク
	public GameObject maskPrefab;
	/// <summary>
	/// Created either by ShiftForNewArea, which sends its taps to EffectSkip, or by EnableTouch,
	/// which sends them to DisableButton. EnableTouch(true) only deactivates it, while
	/// DeleteMaskCheck waits for it to be destroyed.
	/// </summary>
	GameObject mask;

	// ガチャ台用カメラ
	public GameObject effectCameraPrefab = null;
	/// <summary>
	/// Instantiated in Awake with its Camera disabled and enabled only for the reveal effect. Both
	/// branches of startInit destroy it before showing their tutorials.
	/// </summary>
	GameObject effectCamera;
	
	// ツアークリアボーナスオブジェクト
	public GameObject areaCompScreenPrefab;
	public GameObject areaCompPrefab;

    // ツアーリセットボタン
    [SerializeField]
    GameObject wt_reset_button_enabled;
    [SerializeField]
    GameObject wt_reset_button_disabled;
    [SerializeField]
    GameObject tt_reset_button_enabled;
    [SerializeField]
    GameObject tt_reset_button_disabled;
    /// <summary>
    /// Copied from LdbMyPage in Awake and used only to pick which reset button shows. reset_tour
    /// writes the new status back to the table, not to these fields.
    /// </summary>
    LdbMyPage.TOUR_RESET_STATUS wt_reset_status = LdbMyPage.TOUR_RESET_STATUS.NONE;
    LdbMyPage.TOUR_RESET_STATUS tt_reset_status = LdbMyPage.TOUR_RESET_STATUS.NONE;
    /// <summary>
    /// Shared by get_penetrate_info and reset_tour. Each opens a popup only when this is null and
    /// clears it after closing, and OnDestroy closes any that is still open.
    /// </summary>
    ui_popup_waiting pp_waiting = null;

    // 超いんぷれ
    [SerializeField]
    GameObject wt_penetrate_tab_icon;
    [SerializeField]
    GameObject hwt_penetrate_tab_icon;
    [SerializeField] GameObject penetrate_skip_button;

    /// <summary>
    /// Holds whichever area-complete screen is current. Both show methods destroy the previous one
    /// before creating theirs, and ReturnFromSNSPopup reaches into it by child path.
    /// </summary>
    GameObject effectScreen;

    GameObject whiteOut;
	public GameObject whiteOutPosition;
	public GameObject whiteOutPrefab;
	
	/// <summary>
	/// Fixed for the lifetime of this instance. The tab handlers change LdbGame.is_hard and reload
	/// the whole sequence rather than toggling this field.
	/// </summary>
	bool isHard;
	
	// 新エリア解放演出済みフラグ
	bool newAreaHasBeenReleased;
	
	// ガチャ演出スキップフラグ
	bool hasSkippedReleasingNewAreaEffect;
	
	// ツアー切り替えタブ
	public GameObject Tab;

    /// <summary>
    /// Starts from the tutorial guide flag. startInit sets it after the hard-mode release check,
    /// and TouchHardWorldtourTab reads it to decide whether switching is allowed.
    /// </summary>
    bool isHardRelease;

    /// <summary>
    /// True from the moment PostGenerateBanner starts the reveal until DeleteMaskCheck sees the
    /// mask destroyed. It keeps startInit's tutorials from overlapping the reveal.
    /// </summary>
    bool isEffect;

    /// <summary>
    /// Cycles through the banners that OnClickPenetrateSkip jumps to, one step per press.
    /// </summary>
    int show_penetrate_index = 0;
	
	void Awake() {
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		string mode = SequenceManager.Instance.PrebPrefabName;
		
		newAreaHasBeenReleased = false;
		
		// バックボタン処理
		on_back_button = BackToMyPage;
		
		// ガチャ演出用カメラ
		effectCamera = (GameObject)Object.Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
		// Kept disabled so it renders nothing until ShowNewAreaReleaseEffect turns it on.
		effectCamera.GetComponent<Camera>().enabled = false;

		// ヘッダーとフッターを表示
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		// ハードモードのフラグ
		// ゲームで収録しているのでこれでOK
        isHard = LDBManager.Instance.GetTable<LdbGame>().is_hard;
		
		// タブの設定
		Tab.GetComponent<WorldTourTabManager>().SetTabSetting(isHard);

        // チュートリアル設定
        LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();

        // The HWTRelease guide flag marks whether the hard tour has already been unlocked. It also
        // decides which branch startInit takes.
        isHardRelease = lt.GetGuideFlag(LdbTutorial.GuideMode.HWTRelease);

        // パネル生成
        gameObject.GetComponent<MyPageWindow>().Init(isHardRelease);

        // 選手招待リセットボタンのセッティング
        LdbMyPage lm = LDBManager.Instance.GetTable<LdbMyPage>();

        // Each tour has its own reset status, and only the one for the tour on show is applied
        // below.
        wt_reset_status = lm.World_tour_reset_status;
        tt_reset_status = lm.Technical_tour_reset_status;

        // テクニカルの場合
        if (isHard)
        {
            // Only RESETABLE shows the active button and only RESETED shows the inactive one.
            // NOT_CLEARED and any unknown value hide both buttons.
            switch (tt_reset_status)
            {
                case LdbMyPage.TOUR_RESET_STATUS.NOT_CLEARED:
                    tt_reset_button_enabled.SetActive(false);
                    tt_reset_button_disabled.SetActive(false);
                    break;
                case LdbMyPage.TOUR_RESET_STATUS.RESETABLE:
                    tt_reset_button_enabled.SetActive(true);
                    tt_reset_button_disabled.SetActive(false);
                    break;
                case LdbMyPage.TOUR_RESET_STATUS.RESETED:
                    tt_reset_button_enabled.SetActive(false);
                    tt_reset_button_disabled.SetActive(true);
                    break;
                default:
                    tt_reset_button_enabled.SetActive(false);
                    tt_reset_button_disabled.SetActive(false);
                    break;
            }
            // The buttons of the tour not on show are always hidden, so at most one reset button
            // appears.
            wt_reset_button_enabled.SetActive(false);
            wt_reset_button_disabled.SetActive(false);
        }
        else
        {
            switch (wt_reset_status)
            {
                case LdbMyPage.TOUR_RESET_STATUS.NOT_CLEARED:
                    wt_reset_button_enabled.SetActive(false);
                    wt_reset_button_disabled.SetActive(false);
                    break;
                case LdbMyPage.TOUR_RESET_STATUS.RESETABLE:
                    wt_reset_button_enabled.SetActive(true);
                    wt_reset_button_disabled.SetActive(false);
                    break;
                case LdbMyPage.TOUR_RESET_STATUS.RESETED:
                    wt_reset_button_enabled.SetActive(false);
                    wt_reset_button_disabled.SetActive(true);
                    break;
                default:
                    wt_reset_button_enabled.SetActive(false);
                    wt_reset_button_disabled.SetActive(false);
                    break;
            }
            tt_reset_button_enabled.SetActive(false);
            tt_reset_button_disabled.SetActive(false);
        }
	}

	/// <summary>
	/// Runs after the reveal or tutorial choice in PostGenerateBanner. If the hard tour is locked
	/// but GetMaxHardAreaGroupId reports a reached or cleared hard area above 0, it plays the
	/// mode-release tutorial. If the hard tour is unlocked and the normal tour is showing with
	/// is_area_hwt_open_flag set, it plays the area-open popup instead. Both branches wait for
	/// isEffect to clear, block touches with the mask during the popup and clear the open flag so
	/// the popup plays once.
	/// </summary>
	IEnumerator startInit() {
		LdbMyPage lm = LDBManager.Instance.GetTable<LdbMyPage>();
		if(!isHardRelease) {
			// ハードモード解放チュートリアル
			if(GetMaxHardAreaGroupId() > 0) {
				// ハードモード解放チュートリアル
				HardWorldTourTutorial hwtt = GetComponent<HardWorldTourTutorial>();
				if(hwtt != null) {
					// 演出再生中待ち
					while(isEffect) yield return null;
					
					if(effectCamera != null) {
						Destroy(effectCamera.gameObject);
					}
					
					// 終わったら演出フラグを折る
					lm.is_area_hwt_open_flag = false;
				
					// 誤動作阻止
					EnableTouch(false);

					// 解放チュートリアル表示
					hwtt.ShowModeReleaseTutorial();

					// チュートリアル終了待ち
					while (hwtt.IsTutorialing)
						yield return null;
					
					// Only hides the mask and does not destroy it, so DeleteMaskCheck is not
					// affected.
					EnableTouch(true);
				}
				// Set even when no HardWorldTourTutorial component exists, so the hard tab unlocks
				// whether or not the tutorial was shown.
				isHardRelease = true;
			}
		}//モードが解放されている場合
		else{
			// Limited to the normal tour, so opening the hard tour itself never shows this popup.
			if(!isHard && lm.is_area_hwt_open_flag) {
				HardWorldTourTutorial hwtt = GetComponent<HardWorldTourTutorial>();
				if(hwtt != null) {
					// 演出再生中待ち
					while(isEffect) yield return null;
					
					// 演出再生フラグを折る
					lm.is_area_hwt_open_flag = false;
					
					// 誤動作阻止
					EnableTouch(false);
				
					// ガチャ用カメラを捨てます
					if(effectCamera != null) {
						Destroy(effectCamera.gameObject);
					}
				
					// エリア・ステージ解放チュートリアル表示
					hwtt.ShowAreaOpenPopup();
				
					// ポップアップ消えるまで検査
					while(hwtt.IsTutorialing) yield return null;
				
					// タッチ開始
					EnableTouch(true);
				}
			}
		}
	}

	void ForDebugMethod() {
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		// Forcing this flag makes the next banner generation hide the newest area and take the
		// reveal path in PostGenerateBanner.
		ldbMyPage.is_area_clear_effect_flag_2 = true;
	}
	

	protected override void Initialize() {
		// Keeps the hardware back button from acting during setup. EnableBackButton is the only
		// other writer in this class.
		canReturnByHWButton = false;
		
		// フッターをEnable
		Singleton<Footer>.Instance.Enabled();
        // base.Initialize is deferred into this coroutine, so banners are built only after the
        // event info request answers.
        StartCoroutine(get_penetrate_info());
	}

    IEnumerator get_penetrate_info()
    {
        // 待機ポップアップを生成
        if (null == pp_waiting)
        {
            // The waiting popup sits at z -20, in front of the screen, for the length of the
            // request.
            GameObject obj = ui_popup_waiting.Open(new Vector3(0, 0, -20));
            if (null != obj)
                pp_waiting = obj.GetComponent<ui_popup_waiting>();
        }

        LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        bool is_connecting = true;
        // The callback only flips the local flag, and the loop below polls it once per frame.
        ldbPenetrateEvent.GetEventInfo(() =>
        {
            is_connecting = false;
        });

        while (is_connecting)
            yield return null;

        // 待機ポップアップを消す
        if (null != pp_waiting)
        {
            pp_waiting.Close();
            pp_waiting = null;
        }

        // Banner generation, and with it the reveal and tutorial choices, starts here.
        base.Initialize();
    }

    /// <summary>
    /// Rebuilds the banners without fetching event info again. The bonus-screen return, EffectSkip
    /// and ReleaseNewArea use it, and enabling the footer here undoes the Disabled call in
    /// ShowAreaCompleteScreen.
    /// </summary>
    void Init() {
		// フッターをEnable
		Singleton<Footer>.Instance.Enabled();
		base.Initialize();
	}

	protected override void CreateBannerInformation() {
		// バナーに格納する情報を作る時に呼ばれます。
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
        // Hard area ids carry a 10000 offset, which the hard branch below strips before it
        // compares them.
        int size = isHard? ldbMyPage.Hwt_area.Length: ldbMyPage.Wt_area.Length;

		// Walks the table from last to first, so bannerInformationArray receives areas in reverse
		// table order.
		for(int i = size - 1; i >= 0; --i) {
			if(!isHard) { // ワールド
				LdbMyPage.WTArea wtInfo = ldbMyPage.Wt_area[i];
				// The same value on every pass, recomputed from the stage table each time.
				int mxAreaGroupId = GetMaxAreaGroupId();

				// While a reveal is pending, the newest reached area is also held back so the
				// effect can show it. For example, with a maximum of 5, areas with area_id 5 or
				// higher are skipped and 4, 3, 2 and 1 are added.
				if(!newAreaHasBeenReleased && isReleasingNewArea() &&
                        wtInfo.area_id > mxAreaGroupId - 1)
					continue;
				if(wtInfo.area_id > mxAreaGroupId)
					continue;
				// A status 1 area shown while the clear-effect flag is still set enters the list
				// as status 3. ShiftPanel counts status 3 when it places the scroll position.
				if(!newAreaHasBeenReleased && ldbMyPage.Wt_area[i].status == 1 && ldbMyPage.is_area_clear_effect_flag_2)
					wtInfo.status = 3;

				bannerInformationArray.Add(wtInfo);
			} else { // ハード
                LdbMyPage.WTArea hwtInfo = ldbMyPage.Hwt_area[i];
                int mxAreaGroupId = GetMaxHardAreaGroupId();

                // Example: area_id 10003 becomes 3 before it is compared with the hard maximum,
                // which is already offset-free.
                if (!newAreaHasBeenReleased && isReleasingNewHardArea() &&
                        hwtInfo.area_id - 10000 > mxAreaGroupId - 1)
                    continue;
                if (hwtInfo.area_id - 10000 > mxAreaGroupId)
                    continue;
                if (!newAreaHasBeenReleased && ldbMyPage.Hwt_area[i].status == 1 && ldbMyPage.is_area_clear_effect_flag_2)
					hwtInfo.status = 3;

				bannerInformationArray.Add(hwtInfo);
			}
		}
	}

	// 新エリア解放演出をするかどうか
	bool isReleasingNewArea() {
		// Returns true only when the clear-effect flag is set and the first entry from index 1
		// onward with status 1 has a different area_id from the entry before it. If that entry
		// repeats its predecessor's id, or no such entry exists, the result is false. Index 0 is
		// only ever examined as a predecessor.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		if(!ldbMyPage.is_area_clear_effect_flag_2)
			return false;

		for(int i = 1; i < ldbMyPage.Wt_area.Length; ++i) {
			LdbMyPage.WTArea iWTArea = ldbMyPage.Wt_area[i];
			LdbMyPage.WTArea i1WTArea = ldbMyPage.Wt_area[i - 1];
			if(iWTArea.status == 1) {
				if(iWTArea.area_id != i1WTArea.area_id)
					return true;
				return false;
			}
		}
		return false;
	}
	
	// 新ハードエリア解放演出をするかどうか
	bool isReleasingNewHardArea() {
		// Same rule as isReleasingNewArea, applied to the hard area table.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		if(!ldbMyPage.is_area_clear_effect_flag_2)
			return false;

		for(int i = 1; i < ldbMyPage.Hwt_area.Length; ++i) {
			LdbMyPage.WTArea iHWTArea = ldbMyPage.Hwt_area[i];
			LdbMyPage.WTArea i1HWTArea = ldbMyPage.Hwt_area[i - 1];
			if(iHWTArea.status == 1) {
				if(iHWTArea.area_id != i1HWTArea.area_id)
					return true;
				return false;
			}
		}
		return false;
	}
	
	// プレイヤーが到達したエリアの中から最大のエリアＩＤを取る
	int GetMaxAreaGroupId() {
        // Takes the first stage in table order with status 1 and maps its 1-based area_group_id to
        // an index into Wt_area. For example, group 3 returns Wt_area[2].area_id. When no stage
        // has status 1 the sentinel 9999 is returned, which lets every area pass the filter in
        // CreateBannerInformation.
        LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

        for (int i = 0; i < ldbMyPage.Wt_stage.Length; ++i)
        {
            if (ldbMyPage.Wt_stage[i].status == 1)
            {
                return ldbMyPage.Wt_area[ldbMyPage.Wt_stage[i].area_group_id - 1].area_id;
            }
        }

        return 9999;
	}
	
	// プレイヤーが到達したハードエリアの中から最大のエリアＩＤを取る
	int GetMaxHardAreaGroupId() {
		// Hard group ids start above 10000. For example, group 10004 indexes Hwt_area[3], and if
		// that entry's id is 10004 the result is 4. It becomes 3 when IsShowArea rejects the
		// group.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

        for (int i = 0; i < ldbMyPage.Hwt_stage.Length; ++i)
        {
            if (ldbMyPage.Hwt_stage[i].status == 1)
            {
                int area_id = ldbMyPage.Hwt_area[ldbMyPage.Hwt_stage[i].area_group_id - 10000 - 1].area_id - 10000;
                if (ldbMyPage.IsShowArea(ldbMyPage.Hwt_stage[i].area_group_id))
                    return area_id;
                else
                    return area_id - 1;
            }
        }

        // With no status 1 stage, this falls back to the highest area among stages with status 2,
        // or 0 when there are none. A result of 0 makes startInit skip the hard release tutorial.
        int max_id = 0;
        for (int i = 0; i < ldbMyPage.Hwt_stage.Length; ++i)
        {
            if (ldbMyPage.Hwt_stage[i].status != 2)	// ステージをクリアした
                continue;

            if (max_id < ldbMyPage.Hwt_area[ldbMyPage.Hwt_stage[i].area_group_id - 10000 - 1].area_id - 10000)
                max_id = ldbMyPage.Hwt_area[ldbMyPage.Hwt_stage[i].area_group_id - 10000 - 1].area_id - 10000;
        }

        return max_id;
	}

	// エリア生成し終わった時に呼ばれます。
	protected override void PostGenerateBanner() {
		// 2013/6/21 ライフベント(新エリア解放時)の対応。
		// (GRA-3328))
		// スクロールバーのイメージを見えるようにしてやる。
		// バナーが正常に生成されていないので、Start()時には
		// イメージを見えなくしてあるので、今、見えるようにする
		// 2013/6/25 Relese Fileに対応
		gameObject.transform.Find("SlidPanel").Find("PlayerIconManager").Find("Panel_PlayerIcon_Lower").Find("ScrollBar").Find("Foreground").GetComponent<UISprite>().enabled = true;
		
		// 2013/06/12 マスターアップ1日前になって何故だかワールドツアーの画像が見えないバグが発覚
		// 致し方ないのでアセットバンドルをここで終了する
		LoadABEmblem.Instance.UnloadAssetBundle();


        // With no banners everything below is skipped, including the reveal, the tutorials and the
        // icon refresh loop.
        if (bannerArray.Count <= 0)
            return;

        SetPanetrateAttentionToScrollBar();

        // 超いんぷれ
        LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        // The result is a bit mask, with bit 1 for the normal tour tab and bit 2 for the hard tour
        // tab. For example, 3 lights both icons, and missing event info counts as 0.
        int penetrate_now = (null == ldbPenetrateEvent.event_info) ? 0 : ldbPenetrateEvent.event_info.isPenetrateNow(LDBManager.Instance.GetTable<LdbUser>().GetNow());
        wt_penetrate_tab_icon.SetActive(!(0 == (penetrate_now & 1)));
        hwt_penetrate_tab_icon.SetActive(!(0 == (penetrate_now & 2)));
        // Starts the refresh loop that keeps the icons and markers in step with the clock.
        StartCoroutine(SetPenetrateTex());


		// 先頭バナーの矢印は表示しない
		GameObject cup = (GameObject)bannerArray[0];
		GameObject arrow = cup.transform.Find("Arrow").gameObject;
		Destroy(arrow);
		
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		// 新エリア解放演出へ
		if(!newAreaHasBeenReleased) {
			// クリア後一発目にエリア選択が呼ばれた場合は終了演出を再生
			// クリアフラグを折るのはボーナスを閉じた段階で
			if(ldbMyPage.is_area_complete_effect_flag) {
				ShowAreaCompleteScreen();
			}else if(!newAreaHasBeenReleased && ldbMyPage.is_area_clear_effect_flag_2) {
				// Set before either coroutine starts so that startInit's first check already sees
				// the effect running.
				isEffect = true;
				StartCoroutine("ShiftForNewArea");
				StartCoroutine(startInit());
			}else{
				// チュートリアルが再生されていない場合は再生
				if(!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Worldtour)) {
					// Sent by name to every component on this GameObject, and the tutorial handler
					// receives this screen as its argument.
					SendMessage("ShowTutorial", this);
				}else{
					StartCoroutine(startInit());
				}
			}
		}else if(!newAreaHasBeenReleased) {
            SendMessage("Check", this);
        }
	}

    // スクロールバーにパネ告演出の印をつけます。
    void SetPanetrateAttentionToScrollBar()
    {
        // スクロールバーを集めれるだけ全部集める。（すくなくともいまとなっては一個か二個）
        ScrollBarAttentioner[] scrollBars = GetComponentsInChildren<ScrollBarAttentioner>();
        // Scroll bars are told apart by Identifier, with 1 for the normal tour and 2 for the hard
        // tour. If several share an identifier, the last one found is used.
        ScrollBarAttentioner wt_Fscrollbar = null;
        ScrollBarAttentioner hwt_Fscrollbar = null;

        foreach (ScrollBarAttentioner fsb in scrollBars)
        {
            if (fsb.Identifier == 1)
            {
                wt_Fscrollbar = fsb;
            }
            else if (fsb.Identifier == 2)
            {
                hwt_Fscrollbar = fsb;
            }
        }

        // エリアのバナー数から必要なサイズだけを指定
        List<float> wtPenLocations = new List<float>();
        List<float> htwPenLocations = new List<float>();
        // Each banner owns an equal slice of the bar, and its marker sits at the slice's centre.
        // With 4 banners the divider is 0.25, so banner 2 is marked at 0.625.
        float divider = 1.0f / bannerArray.Count;
        float half = divider * 0.5f;
        for (int i = 0; i < bannerArray.Count; ++i)
        {
            // Only banners flagged isWorldtour are considered. Attention 1 goes to the normal-tour
            // bar and attention 2 to the hard-tour bar.
            WorldtourAreaSelectBanner bner = ((GameObject)bannerArray[i]).GetComponent<WorldtourAreaSelectBanner>();
            if (null != bner && bner.isWorldtour)
            {
                if (bner.penetrateAttention == 1)
                {
                    wtPenLocations.Add(((float)i * divider) + half);
                }
                else if (bner.penetrateAttention == 2)
                {
                    htwPenLocations.Add(((float)i * divider) + half);
                }
            }
        }

        // The marker callbacks below copy this animator's Value into the alpha of every widget
        // under a marker, so all markers fade together.
        AnimateChildWidget anim = transform.GetComponentInChildren<AnimateChildWidget>();

        if(null != wt_Fscrollbar)
            wt_Fscrollbar.Init(wtPenLocations.ToArray(), (go) =>
            {
                UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget wt in widgets)
                {
                    Color c = wt.color;
                    c.a = anim.Value;
                    wt.color = c;
                }
            });
        if(null != hwt_Fscrollbar)
            hwt_Fscrollbar.Init(htwPenLocations.ToArray(), (go) =>
            {
                UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget wt in widgets)
                {
                    Color c = wt.color;
                    c.a = anim.Value;
                    wt.color = c;
                }
            });

        // アニメータを初期化
        if (null != anim)
            anim.WaitRefresh();

        // スキップボタンを表示
        if (null != penetrate_skip_button)
        {
            // The skip button appears only when at least one banner has attention 2 and there are
            // more than three banners.
            if ((0 != htwPenLocations.Count) && (3 < bannerArray.Count))
            {
                penetrate_skip_button.SetActive(true);
            }
            else
            {
                penetrate_skip_button.SetActive(false);
            }
        }
    }

    // ツアークリア演出
    void ShowAreaCompleteScreen() {
		// 演出開始。
		// 上に行くゲームなので演出はあまりややこしいことはしません。
		AddChild();

		// Both complete flags are cleared as the screen opens, so it plays only once per clear.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		ldbMyPage.is_area_complete_effect_flag = false;
		ldbMyPage.is_cup_area_complete_effect_flag = false;
		
		// ボーナス獲得演出は直でエリア演出
		// 誤動作防止の為
		WorldtourStageSelect.bonus = WorldtourStageSelect.Bonus.AREA_COMP;
		
		if(effectScreen != null) {
			Destroy(effectScreen);
		}
		
		// エリアコンプ演出
		effectScreen = (GameObject)Instantiate(areaCompScreenPrefab, Vector3.zero, Quaternion.identity);
		effectScreen.transform.parent = transform;
		effectScreen.transform.localScale = Vector3.one;
		effectScreen.transform.localPosition = new Vector3(0, 0, -20);
		effectScreen.SendMessage("SetTarget", gameObject);
		
		// Footerを押せなくする
		Singleton<Footer>.Instance.Disabled();
	}	
	
	/// <summary>
	/// Unlike the complete screen, this one is not parented here, so its local position is set in
	/// world space. SetTarget goes to the UICamera/AreaCompScreen child, the same path
	/// ReturnFromSNSPopup uses later.
	/// </summary>
	void ShowAreaCompleteBonusScreen() {
		if(effectScreen != null) {
			Destroy(effectScreen);
		}
		effectScreen = (GameObject)Instantiate(areaCompPrefab, Vector3.zero, Quaternion.identity);
		effectScreen.transform.localScale = Vector3.one;
		effectScreen.transform.localPosition = new Vector3(0, 0, -20);
		effectScreen.transform.Find("UICamera").Find("AreaCompScreen").SendMessage("SetTarget", gameObject);
	}
	
	/// <summary>
	/// RemoveChild balances the AddChild in ShowAreaCompleteScreen. The area-complete tutorial runs
	/// if it has not been seen, and otherwise Init rebuilds the banners.
	/// </summary>
	void ReturnFromAreaCompleteBonusScreen() {
		RemoveChild();
		
		WorldtourStageSelect.bonus = WorldtourStageSelect.Bonus.INVALID;
        // guide check
        if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.AreaComplete))
        {
            SendMessage("ShowAreaCompTutorial2", this);
        }
        else
        {
            Init();
        }
	}
	
	// 新エリア解放演出
	IEnumerator ShiftForNewArea() {
		// Clears both clear-effect flags first, so later banner rebuilds treat the list as
		// settled.
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		ldbMyPage.is_area_clear_effect_flag_2 = false;
		ldbMyPage.is_cup_area_clear_effect_flag_2 = false;
		
		// マスクを付ける
		mask =(GameObject) Instantiate(maskPrefab, Vector3.zero, Quaternion.identity);
		mask.transform.parent = transform;
		mask.transform.localScale = Vector3.one;
		mask.transform.localPosition = new Vector3(0, 0, -30);
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().target = gameObject;
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().functionName = "EffectSkip";
		
		// スクロールバーを非表示
		gameObject.transform.Find("SlidPanel").Find("PlayerIconManager").Find("Panel_PlayerIcon_Lower").Find("ScrollBar").Find("Foreground").GetComponent<UISprite>().enabled = false;
		
		// A tap during this 0.7 second wait sets hasSkippedReleasingNewAreaEffect, and the scroll
		// tween below then never starts.
		yield return new WaitForSeconds(0.7f);
		
		if(!hasSkippedReleasingNewAreaEffect) {
			// ガチャ演出が飛んでいない時の処理。
			// 現エリアのタイルが「クリア！」状態のエリアタイルとほぼ同じ位置になるよう調整。
			// こうすることで最下部タイルの位置関係があわなくなります。(ClipArea無し)

			// 現在の位置からbannerHeight + bannerIntervalを引く
			
			// スクロールバーも一緒に行く
			TweenPosition tpos = scrollPanel.GetComponent<TweenPosition>();
			tpos.from = scrollPanel.transform.localPosition;
			// One banner slot is bannerHeight plus bannerInterval. For example, with 200 and 20
			// the panel moves down by 220.
			int d = bannerHeight + bannerInterval;
			tpos.to = new Vector3(scrollPanel.transform.localPosition.x, scrollPanel.transform.localPosition.y - d, scrollPanel.transform.localPosition.z);
			
			tpos.eventReceiver = gameObject;
			// When the tween finishes, it calls ShowNewAreaReleaseEffect by name on this object.
			tpos.callWhenFinished = "ShowNewAreaReleaseEffect";
			tpos.enabled = true;
			scrollPanel.SendMessage("StartAnimation");
		}
		
		// Set whether or not the effect was skipped.
		newAreaHasBeenReleased = true;
	}
	
	void ShowNewAreaReleaseEffect() {
        // Starts the reveal proper. It turns on the effect camera and plays a white-out at
        // whiteOutPosition whose finish handler is OnFinishWhiteOut.
        scrollPanel.SendMessage("StopAnimation");
        if (effectCamera != null)
        {
            effectCamera.GetComponent<Camera>().enabled = true;
            effectCamera.SendMessage("ReleaseMiddleBanner");
        }
        whiteOut = (GameObject)Instantiate(whiteOutPrefab, whiteOutPosition.transform.position, Quaternion.identity);
        whiteOut.transform.parent = whiteOutPosition.transform;
        whiteOut.SendMessage("SetTarget", gameObject);
        whiteOut.transform.localScale = Vector3.one;
        whiteOut.SendMessage("PlayEffect");

		WhiteOut wo = whiteOut.GetComponent<WhiteOut>();
		if(null != wo) {
			wo.on_finish = OnFinishWhiteOut;
			// AddChild runs only when a WhiteOut component exists, matching the RemoveChild in
			// OnFinishWhiteOut that its finish callback triggers.
			AddChild();
		}
		
		newAreaHasBeenReleased = true;
	}
	
	/// <summary>
	/// Ends a white-out by sending Check, starting the wait for the mask and balancing the earlier
	/// AddChild.
	/// </summary>
	void OnFinishWhiteOut() {
		// 白→黒で、マスクが消えるのを待つ
		SendMessage("Check", this);
		
		StartCoroutine("DeleteMaskCheck");
		
		RemoveChild();
	}
	
	IEnumerator DeleteMaskCheck() {
		// Only destruction makes mask null. A mask that EnableTouch merely deactivated keeps this
		// loop waiting.
		while(mask != null) {
            yield return null;
        }
		isEffect = false;
	}
	
	// ガチャ演出スキップ
	void EffectSkip() {
		// Handles a tap on the reveal mask. It stops the camera effect and the scroll tween, makes
		// sure a white-out exists and fades it out, rebuilds the banners at once and blocks the
		// back button.
		hasSkippedReleasingNewAreaEffect = true;
		
		// The clear-effect flags were cleared when ShiftForNewArea started, which sets this only
		// after its wait, so a skip during the wait sets it here.
		newAreaHasBeenReleased = true;
        
		if(effectCamera != null) {
			effectCamera.GetComponent<Camera>().enabled = false;
			effectCamera.SendMessage("Reset");
		}
		
		// マスクのタッチを無効化
		mask.transform.Find("Collider").GetComponent<UIButtonMessage>().enabled = false;
		// スクロールを止める
		scrollPanel.GetComponent<TweenPosition>().enabled = false;
		
		// If the skip came before ShowNewAreaReleaseEffect, no white-out exists yet, so one is
		// made without PlayEffect but with the same finish handler.
		if(whiteOut == null) {
			whiteOut = (GameObject)Instantiate(whiteOutPrefab, whiteOutPosition.transform.position, Quaternion.identity);
			whiteOut.transform.parent = whiteOutPosition.transform;
			whiteOut.SendMessage("SetTarget", gameObject);
			whiteOut.transform.localScale = Vector3.one;
			whiteOut.GetComponent<WhiteOut>().on_finish = OnFinishWhiteOut;
			AddChild();
		}
		
		whiteOut.SendMessage("FadeOut");
		
		Init();
		EnableBackButton(false);
	}
	
	// スクロール
	protected override void ShiftPanel() {
		// Works out the initial scroll offset from the status counts, with status 2 as mxClear and
		// status 3 as mxTitle, then hands it to the scroll panel.
		int addHeight = bannerHeight + bannerInterval;
		
		int mxClear = 0;
		for(int i = bannerInformationArray.Count - 1; i >= 0; --i) {
			LdbMyPage.WTArea wta = (LdbMyPage.WTArea)bannerInformationArray[i];
			if(wta.status == 2) {
				++mxClear;
			}
		}
		
		int mxTitle = 0;
		
		for(int i = bannerInformationArray.Count - 1; i >= 0; --i) {
			LdbMyPage.WTArea wta = (LdbMyPage.WTArea)bannerInformationArray[i];
			if(wta.status == 3) {
				++mxTitle;
			}
		}
		
		float scrollHeight = 0;
		LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
		
		// Lists shorter than three entries, or lists with every area cleared, use 0 during a
		// pending reveal and a centred value otherwise. For example, a 600 clip and a 220 slot
		// give (600 - 220) / 2 + 15 = 205.
		if(bannerInformationArray.Count < 3) { // エリアが二つ以下の時は真ん中に配置
			if(ldbMyPage.is_area_clear_effect_flag_2) {
				scrollHeight = 0;
			} else {
				scrollHeight = (clipAreaHeight - addHeight) / 2f + 15f;
			}
		}else if(mxClear == bannerInformationArray.Count) {
			if(ldbMyPage.is_area_clear_effect_flag_2) {
				scrollHeight = 0;
			}else {
				scrollHeight = (clipAreaHeight - addHeight) / 2f + 15f;
			}
		} else if(mxTitle == 0) { // スターリーダーがない時は一番下ではなく、一番上までのスクロールをする
			if(newAreaHasBeenReleased) {
				scrollHeight = 0;
			} else {
				scrollHeight = (clipAreaHeight - addHeight) / 2f + 15f;
			}
		} else if(mxClear == 0) { // エリア１以こ
			if(!newAreaHasBeenReleased && ldbMyPage.is_area_clear_effect_flag_2)
				scrollHeight = addHeight * (bannerInformationArray.Count - mxClear - 1) - bannerInterval;
			else if(newAreaHasBeenReleased && !ldbMyPage.is_area_clear_effect_flag_2)
				scrollHeight = addHeight * (bannerInformationArray.Count - mxClear - 2) - bannerInterval;
			else
				scrollHeight = addHeight * (bannerInformationArray.Count - 1) - (clipAreaHeight - addHeight) / 2f - bannerInterval;
		}else {
			if(!newAreaHasBeenReleased && ldbMyPage.is_area_clear_effect_flag_2)
				scrollHeight = addHeight * (bannerInformationArray.Count - mxClear);
			else
				scrollHeight = addHeight * mxTitle;
		}
		
		scrollPanel.SendMessage("SetInitialCupWorldPosition", scrollHeight);
	}

	// バナーがタッチされたときに呼ばれます。
	// 現在ある進行状況がわかる「現在エリアラベル」の部分や、「クリア！」ラベルの部分、
	// そして「ボーナス！」ラベルの部分はこれよりも前で制御します。
	// paramは、指定したバナーにリンクさせている「エリアid」になります。
	// ※エリアidそのものではありません。
	protected void TouchBanner(int areaId) {
		// Taps are ignored during a sequence change and while a popup collision mask panel exists
		// beside this object.
		if(SequenceManager.Instance.IsChanging())
			return;
		
		if(transform.parent.Find("popup_collision_mask_panel(Clone)") != null) {
			return;
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		// The stage select screen opened next receives the value through LdbGame.area_id, the same
		// field OpenSNSPopup reads.
		ldbGame.area_id = areaId;

		ChangeSequence("ui_worldtour_stage_select", false, true);
	}
	
	void OnDestroy() {
		// Removes the camera made in Awake, which is not parented to this object, and closes any
		// waiting popup left open.
		GameObject.Destroy(effectCamera);

        // 待機ポップアップを消す
        if (null != pp_waiting)
        {
            pp_waiting.Close();
            pp_waiting = null;
        }
	}
	
	void ReleaseNewArea() {
		// None of the three methods below has a caller in this class. They rebuild the banners,
		// scroll the panel down, or play a second white-out.
		Init();
	}
	
	void ShowNewArea() {
		scrollPanel.SendMessage("Down");
	}
	
	void WhiteOutToNewArea() {
		// Needs an existing whiteOut and effectCamera. The new white-out nests under the old one
		// and finishes through OnFinishWhiteOut.
		effectCamera.transform.Find("NewAreaStageRelease").gameObject.SendMessage("ReleaseMiddleBanner");
		
		GameObject newWhiteOut = (GameObject)Instantiate(whiteOutPrefab, whiteOut.transform.position, Quaternion.identity);
		newWhiteOut.transform.parent = whiteOut.transform;
		newWhiteOut.transform.localScale = Vector3.one;
		newWhiteOut.SendMessage("PlayEffect");
		WhiteOut wo = newWhiteOut.GetComponent<WhiteOut>();
		if(null != wo) {
			wo.on_finish = OnFinishWhiteOut;
			AddChild();
		}
		
		newAreaHasBeenReleased = true;
	}
	
	void TouchHardWorldtourTab() {
		if(SequenceManager.Instance.IsChanging())
			return;
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

		// Once unlocked, switching sets is_hard and reloads this same sequence, so Awake reruns in
		// hard mode. Before that, only a warning popup opens.
		if (isHardRelease) {
			LDBManager.Instance.GetTable<LdbGame>().is_hard = true;
			ForceChangeSequence("ui_worldtour_area_select2");
		}
		else {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			popup.GetComponent<ui_popup_message>().message.text = "エリア２０をクリアする事で開放されます";
			popup.GetComponent<ui_popup_message>().SetTitle("警告！", false);
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}
	
	void TouchWorldtourTab() {
		if(SequenceManager.Instance.IsChanging())
			return;
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

		// Same reload, back to the normal tour.
		LDBManager.Instance.GetTable<LdbGame>().is_hard = false;

		ForceChangeSequence("ui_worldtour_area_select2");
	}
	
	void BackToMyPage() {
		// 二つ以上幕が降りている時は戻るボタンを反応させない
		if(transform.parent.Find("popup_collision_mask_panel(Clone)") != null) {
			return;
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
		
		ChangeSequence("ui_mypage", false, true);
	}

    // 超いんぷれです。
    void OnClickPenetrateSkip()
    {
        if (SequenceManager.Instance.IsChanging())
            return;

        // Jumps the scroll to the next banner with attention 2, whose position is its index times
        // one slot. The position is clamped between 183 and the bottom limit.
        float save_y = 0.0f;

        int d = bannerHeight + bannerInterval;
        float min_scroll_y = 183.0f;
        // For example, with a 220 slot, 6 banners, a 20 interval and a 600 clip, the limit is 1320
        // - 20 + 183 - 600 + 15 = 898. The minimum is applied second, so it wins if the limits
        // cross.
        float max_scroll_y = (d * bannerArray.Count) - bannerInterval + min_scroll_y - clipAreaHeight + 15.0f;

        List<float> prev_hwts = new List<float>();

        for (int i = 0; i < bannerArray.Count; ++i)
        {
            WorldtourAreaSelectBanner scp = ((GameObject)bannerArray[i]).GetComponent<WorldtourAreaSelectBanner>();
            if (null == scp)
            {
                continue;
            }
            if (scp.isWorldtour)
            {
                if (scp.penetrateAttention == 2)
                {
                    prev_hwts.Add((float)(i * d));
                }
            }
        }

        if (0 < prev_hwts.Count)
        {
            // Wraps the saved index when the number of target banners has changed since the last
            // press.
            show_penetrate_index %= prev_hwts.Count;
            save_y = prev_hwts[show_penetrate_index];
        }

        if (save_y >= max_scroll_y)
        {
            save_y = max_scroll_y;
        }
        if (save_y <= min_scroll_y)
        {
            save_y = min_scroll_y;
        }
        
        scrollPanel.SendMessage("SetInitialCupWorldPosition", save_y);
        ++show_penetrate_index;
        show_penetrate_index %= prev_hwts.Count;
    }

    // リセットボタンに対する処理
    void OnClickReset()
    {
        if (SequenceManager.Instance.IsChanging())
            return;

        // Confirming calls ResetTour by message on this object.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -20), this);
        popup.GetComponent<ui_popup_message_yesno>().SetTitle(string.Format("{0}ツアーリセット", !isHard? "ワールド": "テクニカル"), 0, 0, true);
        popup.GetComponent<ui_popup_message_yesno>().SetMessage(string.Format("リセットを行うと\n進行状況がクリアされエリア１から開始されます\nクリア報酬とコンプリートボーナスが再度獲得でき\n各ステージでの選手獲得率が0％に戻ります\n\n[FFFF00]各ツアーのリセットは1回のみです\n関連するミッション達成状況はリセットされません[-]\n\n{0}ツアーをリセットしますか？", !isHard ? "ワールド" : "テクニカル"));
        popup.GetComponent<ui_popup_message_yesno>().target = gameObject;
        popup.GetComponent<ui_popup_message_yesno>().yesFunctionName = "ResetTour";
        popup.GetComponent<ResizePopup>().SizeToFit();
    }

    void ResetTour()
    {
        StartCoroutine(reset_tour());
    }

    IEnumerator reset_tour()
    {
        // 待機ポップアップを生成
        if (null == pp_waiting)
        {
            GameObject obj = ui_popup_waiting.Open(new Vector3(0, 0, -20));
            if (null != obj)
                pp_waiting = obj.GetComponent<ui_popup_waiting>();
        }

        LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();

        bool is_connecting = true;
        int error = -1;
        // The reset request sends 1 for the hard tour and 0 for the normal one. Any error other
        // than 0, including the -1 kept when the callback gives no error value, shows the failure
        // popup and stops.
        lmp.TourReset(isHard ? 1 : 0, (err) =>
        {
            error = err;
            is_connecting = false;
        });

        while (is_connecting)
            yield return null;

        // 待機ポップアップを消す
        if (null != pp_waiting)
        {
            pp_waiting.Close();
            pp_waiting = null;
        }

        if (0 != error)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
            popup.GetComponent<ui_popup_message>().message.text = "リセットが行われませんでした";
            popup.GetComponent<ui_popup_message>().SetTitle(string.Format("{0}ツアーリセット", !isHard ? "ワールド" : "テクニカル"), false);
            popup.GetComponent<ResizePopup>().SizeToFit();
            yield break;
        }

        // Writes RESETED to the table, so the reload below shows the reset button disabled.
        if (isHard)
            lmp.Technical_tour_reset_status = LdbMyPage.TOUR_RESET_STATUS.RESETED;
        else
            lmp.World_tour_reset_status = LdbMyPage.TOUR_RESET_STATUS.RESETED;

        GameObject popup2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
        popup2.GetComponent<ui_popup_message>().message.text = string.Format("{0}ツアーをリセットしました！", !isHard ? "ワールド" : "テクニカル");
        popup2.GetComponent<ui_popup_message>().SetTitle("リセット完了", false);
        // Closing the success popup reloads this sequence.
        popup2.GetComponent<ui_popup_message>().onTouchButton = RefreshAreaSelect;
        popup2.GetComponent<ResizePopup>().SizeToFit();

    }

    void RefreshAreaSelect()
    {
        ForceChangeSequence("ui_worldtour_area_select2");
    }
    
    // ボーナスアイコンに対する処理
	void TouchBonusIcon(int id) {
		if(SequenceManager.Instance.IsChanging())
			return;
        if (null != playerPopup)
			return;
		
		if(ModelManager.IsMisanga(id)) {
			if(!ModelManager.IsExMisanga(id)) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, 0), this);
				seq_skill4_detail_popup ssdp = popup.GetComponent<seq_skill4_detail_popup>();
				ssdp.Init(id, -25f, true);
			}
			return;
        }

        playerPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, 0), this);
        playerPopup.GetComponent<seq_player_detail_popup>().Init((long)id,
            UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, 
            -25f, null, "", false);
    }

    void TouchPlayerItemIcon(LdbUser.BonusData bonusData)
    {
        // Type 1 follows the same rules as TouchBonusIcon but places popups at z -20. Any other
        // type opens an item detail popup that playerPopup does not track.
        if (bonusData.type == 1)
        {
            if (null != playerPopup)
                return;

            if (ModelManager.IsMisanga(bonusData.param))
            {
                if (!ModelManager.IsExMisanga(bonusData.param))
                {

                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, -20), this);
                    seq_skill4_detail_popup ssdp = popup.GetComponent<seq_skill4_detail_popup>();
                    ssdp.Init(bonusData.param, -25f, true);

                }
                return;
            }

            playerPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -20), this);
            playerPopup.GetComponent<seq_player_detail_popup>().Init((long)bonusData.param,
                UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                -25f, null, "", false);
        }
        else
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_detail", new Vector3(0, 0, -20), this);
            popup.GetComponent<ui_popup_item_detail>().Init(bonusData.type, bonusData.param, bonusData.name, bonusData.num);
        }
    }
	
	/// <summary>
	/// Callers need at least one generated banner, because an empty list gives index -1.
	/// </summary>
	public GameObject GetFrameTargetBanner() {
		// ここでは配列内バナー情報(bannerArray)の最後のgameObjectを返しています。
		return (GameObject)bannerArray[bannerArray.Count - 1];
	}

    GameObject postPopup;
    void OpenSNSPopup(ui_popup_posting.SnsType snsType)
    {
        // The area name comes from the hard or normal table, depending on the tour on show, and is
        // looked up by the area id stored by TouchBanner.
        postPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_posting", new Vector3(0, 0, -30), this);
		
		int areaId = LDBManager.Instance.GetTable<LdbGame>().area_id;

        LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
        string areaName = isHard ? ldbMyPage.GetHwtArea(areaId).area_name : ldbMyPage.GetWtArea(areaId).area_name;

        postPopup.GetComponent<ui_popup_posting>().InitAreaComp(snsType,
			areaName,
			areaId, true, isHard);
        postPopup.GetComponent<ui_popup_posting>().onPostingFinished = ReturnFromPosting;
        postPopup.GetComponent<ui_popup_posting>().onPostingCanceled = ReturnFromSNSPopup;
        postPopup.GetComponent<ui_popup_posting>().onTouchButton = OnTouchButton;

        // The UI camera is turned back on 0.2 seconds after the popup opens, and OnTouchButton
        // turns it off again.
        StartCoroutine("EnabledUITap");
    }

    IEnumerator EnabledUITap()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>().enabled = true;
    }

    void OnTouchButton()
    {
        GameObject.Find("UI Root (2D)").transform.Find("UICamera").GetComponent<UICamera>().enabled = (false);
    }

    void ReturnFromPosting()
    {
        ReturnFromSNSPopup();
        // After a successful post, both posting buttons are disabled so the same area cannot be
        // posted twice from this screen.
        GameObject.Find("TwitterButton").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("FacebookButton").GetComponent<UIButton>().isEnabled = false;
    }

    void ReturnFromSNSPopup()
    {
        string className = string.Empty;
        className = "AreaCompScreen";

        // Disables the UICamera on the header's parent and reactivates the AreaCompScreen child of
        // the bonus screen, which then gets its own ReturnFromSNSPopup.
        GameObject.Find("ui_header(Clone)").transform.parent.GetComponent<UICamera>().enabled = false;

        effectScreen.transform.Find("UICamera").Find(className).gameObject.SetActive(true);
        effectScreen.transform.Find("UICamera").Find(className).gameObject.SendMessage("ReturnFromSNSPopup");
    }
	
    public void EnableBackButton(bool _enable)
    {
        canReturnByHWButton = _enable;
    }

    public void EnableTouch(bool _enable)
    {
        // true only deactivates the mask, so it can be reused. false creates the mask if needed,
        // re-parents it at z -30 and sends its taps to DisableButton, which swallows them.
        if (_enable)
        {
            if (mask != null)
            {
                mask.SetActive(false);
            }
        }
        else
        {
            if (mask == null)
            {
                mask = (GameObject)Instantiate(maskPrefab, Vector3.zero, Quaternion.identity);
            }
            mask.SetActive(true);

            mask.transform.parent = transform;
            mask.transform.localScale = Vector3.one;
            mask.transform.localPosition = new Vector3(0, 0, -30);
            mask.transform.Find("Collider").GetComponent<UIButtonMessage>().target = gameObject;
            mask.transform.Find("Collider").GetComponent<UIButtonMessage>().functionName = "DisableButton";
            // Turning the collider back on matters because EffectSkip disables it on the same
            // mask.
            mask.transform.Find("Collider").GetComponent<UIButtonMessage>().enabled = true;
        }
    }


    /// <summary>
    /// マスクがタッチされた時の受け口（何もしない）
    /// </summary>
    public void DisableButton()
    {

    }

    // 超いんぷれのアイコンを初期化
    IEnumerator SetPenetrateTex()
    {
        LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

        // Runs until this object is destroyed. It first waits for event info, so the first refresh
        // comes five seconds after that info exists.
        while (true)
        {
            // 超いんぷれのイベント情報が取得できるまで待機
            while (null == ldbPenetrateEvent.event_info)
            {
                yield return null;
            }

            // 5秒ごとに
            yield return new WaitForSeconds(5.0f);

            System.DateTime nowTime = ldbUser.GetNow();
            foreach (GameObject go in bannerArray)
            {
                WorldtourAreaSelectBanner wasb = go.gameObject.GetComponent<WorldtourAreaSelectBanner>();
                if (null == wasb)
                {
                    continue;
                }
                if (null == ldbPenetrateEvent.event_info)
                {
                    continue;
                }

                LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO notice_info = ldbPenetrateEvent.event_info.GetNoticeInfo(wasb.Id, nowTime);
                LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO battle_info = ldbPenetrateEvent.event_info.GetBattleInfo(wasb.Id, nowTime);

                // Battle info gives attention 2, notice info alone gives 1, and neither hides the
                // icon with 0. The scroll markers and tab icons are rebuilt from these values
                // right after.
                if ((null != battle_info) || (null != notice_info))
                {
                    // 超いんぷれ演出対象なので再設定する。
                    wasb.PenetrateIcon.Init(notice_info, battle_info);
                    wasb.PenetrateIcon.gameObject.SetActive(true);
                    wasb.penetrateAttention = (null == battle_info) ? 1 : 2;
                } else {
                    wasb.PenetrateIcon.gameObject.SetActive(false);
                    wasb.penetrateAttention = 0;
                }
            }
            SetPanetrateAttentionToScrollBar();

            int penetrate_now = (null != ldbPenetrateEvent.event_info)? ldbPenetrateEvent.event_info.isPenetrateNow(nowTime): 0;
            wt_penetrate_tab_icon.SetActive(!(0 == (penetrate_now & 1)));
            hwt_penetrate_tab_icon.SetActive(!(0 == (penetrate_now & 2)));

        }
    }
}
