/*
 * Builds and drives the gacha screen. On Start it refreshes gacha and discount data over the
 * network, filters and sorts the gacha entries, and instantiates one UI prefab per visible entry
 * into one of four tables: common, limited, member or daily. It then picks which tab to open. Each
 * tab's list is laid out lazily by the WaitComm coroutine the first time ChangeTab selects that
 * tab; WaitComm stacks the entries vertically, scrolls to a restored entry and may start a
 * tutorial. Awake must run before Init because it chooses which of four tab sets is live and
 * rebinds the tab references that ChangeTab recolors. Update counts down the applied discount pass
 * and, when it ends, switches to the best remaining pass and shows a notice whose button re-enters
 * the screen with a forced refresh through the static force_gacha_communication flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

using GachaTabType = LdbGacha.TabType;

public class GachaTop : SeqBase
{
    /// <summary>
    /// Tab layout chosen in Awake; WaitComm reads it to pick which daily tab object the
    /// daily-release guide points at. It stays SIMPLE when the user has neither a valid premium
    /// membership nor the daily gacha flag.
    /// </summary>
    private TAB_SET use_tab_set = TAB_SET.SIMPLE;
    /// <summary>
    /// One value per combination of premium membership and daily gacha flag, each matching one of
    /// the four tab root objects below.
    /// </summary>
    private enum TAB_SET
    {
        SIMPLE,
        WITH_MEMBER,
        WITH_DAILY,
        WITH_MEMBER_AND_DAILY
    }

    /// <summary>
    /// Debug switches read by Init. DEBUG_DISP_EVENT_BANNER hides the event banner even when one is
    /// configured. DEBUG_DISP_EVENT_GACHA forces the event gacha on outside the tutorial.
    /// </summary>
    public static bool DEBUG_DISP_EVENT_BANNER = false;
    public static bool DEBUG_DISP_EVENT_GACHA = false;
    public static bool DEBUG_DISP_EXTRA_GACHA = false;

    /// <summary>
    /// Back target set by Start unless the screen was entered from the owned item screen.
    /// </summary>
    public static string DEFAULT_BACK_SEQ = "ui_mypage";
    /// <summary>
    /// Gacha ids allowed through Init's play-count check even though their count is used up. Each
    /// id is removed as soon as one entry uses it, so it lets a single entry through once, not on
    /// every later build. Being static, it survives between screen instances.
    /// </summary>
    public static List<int> only_one_show_limit_count_gacha_id = new List<int>();
    /// <summary>
    /// Static message strings; the three TEXT_NO_* strings are shown in a popup when a tab that was
    /// selected, or that was to be restored, has no entries.
    /// </summary>
    public static string PLAYER_OVER_WARNING = "余剰選手は\nプレゼントBOXへ送られます。";
    public static string TEXT_NO_LIMITED_ITEM_MESSAGE = "期間限定ガチャはありません。";
    public static string TEXT_NO_MEMBER_ITEM_MESSAGE = "プレミアムパス専用ガチャはありません。";
    public static string TEXT_NO_DAILY_ITEM_MESSAGE = "プライベートガチャはありません。";

    // --------------------------------------------------
    // パラメータ
    public Color[] TAB_LINE_COLOR;

    /// <summary>
    /// Parents that receive instantiated gacha prefabs; Init adds the children and WaitComm
    /// positions them. The common and limited tables also get a widget collider after layout.
    /// </summary>
    public GameObject commonGachaTable;     // コモンガチャテーブル
    public GameObject limitedGachaTable;    // リミテッドガチャテーブル
    public GameObject memberGachaTable;     // プレミアムガチャテーブル
    public GameObject dailyGachaTable;      // デイリーガチャテーブル

    // タブ
    public GameObject CommonTab = null;     // コモンガチャタブ
    /// <summary>
    /// CommonTab, LimitedTab, MemberTab and DailyTab are the references ChangeTab works on; Awake
    /// may replace them with the variants below. All four must be set, because ChangeTab moves and
    /// recolors each one on every call.
    /// </summary>
    public GameObject LimitedTab = null;    // リミテッドガチャタブ
    public GameObject MemberTab = null;     // プレミアムガチャタブ
    public GameObject DailyTab = null;      // デイリーガチャタブ

    /// <summary>
    /// Variants swapped into CommonTab and LimitedTab by Awake when membership or the daily flag is
    /// present; each lives under its own tab root.
    /// </summary>
    public GameObject CommonTabWithMember = null;     // プレミアムパス獲得済みユーザ用のコモンガチャタブ
    public GameObject LimitedTabWithMember = null;    // プレミアムパス獲得済みユーザ用のリミテッドガチャタブ

    public GameObject CommonTabWithDaily = null;      // プライベートガチャ解放済みユーザ用のコモンガチャタブ
    public GameObject LimitedTabWithDaily = null;     // プライベートガチャ解放済みユーザ用のリミテッドガチャタブ

    public GameObject CommonTabWithMemberAndDaily = null;   // プレミアムパス獲得済み＋プライベートガチャ装備済みユーザ用のコモンガチャタブ
    public GameObject LimitedTabWithMemberAndDaily = null;  // プレミアムパス獲得済み＋プライベートガチャ装備済みユーザ用のリミテッドガチャタブ

    /// <summary>
    /// Bound to MemberTab and DailyTab only in the four-tab layout.
    /// </summary>
    public GameObject MemberTabWithDaily = null;    // プレミアムパス獲得済みユーザ用のプライベートガチャタブ
    public GameObject DailyTabWithMember = null;    // プライベートガチャ解放済みユーザ用のプレミアムガチャタブ

    // パネル
    public GameObject CommonPanel = null;     // コモンガチャパネル
    /// <summary>
    /// ChangeTab activates exactly one of these panels per selected tab and deactivates the other
    /// three.
    /// </summary>
    public GameObject LimitedPanel = null;    // リミテッドガチャパネル
    public GameObject MemberPanel = null;     // プレミアムガチャパネル
    public GameObject DailyPanel = null;      // デイリーガチャパネル

    // タブの格納フォルダ
    public GameObject SimpleTabRoot = null;
    /// <summary>
    /// Roots of the four tab layouts. Awake activates one and deactivates the others, except in the
    /// SIMPLE case, where it leaves all four as the scene has them.
    /// </summary>
    public GameObject WithMemberTabRoot = null;
    public GameObject WithDailyTabRoot = null;
    public GameObject WithMemberAndDailyTabRoot = null;

    /// <summary>
    /// When this panel's IsShown is true, IsDialogExists counts it as an open dialog, which delays
    /// the discount notice.
    /// </summary>
    public GachaDialogPanel gachaDialogPanel;   // ガチャコインが足りない時用

    public GameObject gachaEffectRoot;
    /// <summary>
    /// The GachaEventBanner component is looked up in Init only when disp_event_banner is set.
    /// Otherwise it stays null, and WaitComm's wait loop for it ends at once.
    /// </summary>
    public GameObject eventBanner;
    private GachaEventBanner event_banner;
    public GameObject eventBannerBase;
    /// <summary>
    /// Same pattern for the event gacha: Init looks up its component only when disp_event_gacha is
    /// set.
    /// </summary>
    public GameObject gachaEvent;
    private GachaEvent gacha_event;

    /// <summary>
    /// Block placed below the limited list by WaitComm and RepositionGachaTable.
    /// </summary>
    public GameObject gachaRarePlayerInfo;
    private GachaRarePlayer gacha_rare_player;

    public GameObject gachaNotify;

    /// <summary>
    /// Init chooses a prefab for each entry from its additional_banner_type (A, B or C) and falls
    /// back to gacha_rare_prefab for any other type.
    /// </summary>
    public GameObject gacha_rare_prefab;    // レアガチャ
    public GameObject gacha_rare_prefab_a;  // レアガチャ（Ａバナー用）
    public GameObject gacha_rare_prefab_b;  // レアガチャ（Ｂバナー用）
    public GameObject gacha_rare_prefab_c;  // レアガチャ（Ｃバナー用）
    /// <summary>
    /// Prefab used for gacha id 1 in the common and limited tables; Init may instantiate it twice,
    /// with the second copy marked IsMulti.
    /// </summary>
    public GameObject gacha_free_prefab;    // レアガチャ
    /// <summary>
    /// Prefab for every entry whose tab_flag is Daily, whatever its banner type.
    /// </summary>
    [SerializeField] private GameObject gacha_daily_prefab;    // デイリーガチャ

    /// <summary>
    /// Init shows this button only when the device check returns false and the offer flag is set;
    /// otherwise it is hidden.
    /// </summary>
    public GameObject buttonGetGB;//広告ボタン

    public GameObject[] go_content_panels; // 切り替え用のGo達(Common/Limited/Member)
    /// <summary>
    /// Toggled by SetColliderMask; with no object assigned, that call does nothing.
    /// </summary>
    public GameObject go_collider_mask;

    /// <summary>
    /// All gacha entries from LdbGacha, sorted ascending by order in Init. GachaLoadResources and
    /// CheckSecondaryDisplayUI also search this list for partner entries by additional_id.
    /// </summary>
    private List<LdbGacha.Gacha> gacha_list = new List<LdbGacha.Gacha>();
    /// <summary>
    /// UI objects instantiated per tab, in gacha_list order. WaitComm stacks them in this order,
    /// and the tab handlers use their Count to decide whether a tab has content.
    /// </summary>
    private List<GameObject> gos_common_gacha_ui = new List<GameObject>();
    private List<GameObject> gos_limited_gacha_ui = new List<GameObject>();
    private List<GameObject> gos_member_gacha_ui = new List<GameObject>();
    private List<GameObject> gos_daily_gacha_ui = new List<GameObject>();

    /// <summary>
    /// Vertical gaps used by the stacking math in WaitComm and RepositionGachaTable; the comment at
    /// the stacking cursor in WaitComm traces an example.
    /// </summary>
    private float gachaTablePaddingY_BannerToGacha; // バナーからガチャテーブルまでのオフセット
    private float gachaTablePaddingY; // ガチャからガチャの間隔
    /// <summary>
    /// The rare player's y adds gachaTablePaddingY back and subtracts this value. After the entry
    /// loop, the block therefore lands at the last entry's y minus its collider height, plus 2.
    /// </summary>
    private float gachaTablePaddingY_GachaToRarePlayer = -2f; // ガチャからレアプレイヤーの間隔

    public GameObject go_tut_root;
    /// <summary>
    /// Receives the one-ticket button references in TutFinish and takes over the button
    /// highlighting after the comment steps.
    /// </summary>
    public GachaTutorial gacha_tutolial;

    /// <summary>
    /// Scroll panels per tab. CueingPosition picks one by which UI list is being laid out, with
    /// go_clipping as the default for the common list.
    /// </summary>
    public GameObject go_clipping; // コモンガチャのドラッグエリア

    public GameObject go_clipping_limited; // リミテッドガチャのドラッグエリア
    public GameObject go_clipping_member; // メンバーガチャのドラッグエリア
    public GameObject go_clipping_daily; // デイリーガチャのドラッグエリア

    /// <summary>
    /// Set from CanMulti of the first free-gacha instance; when it is true, Init adds a second
    /// instance of the same prefab flagged IsMulti.
    /// </summary>
    private bool disp_free_gachaM;

    /// <summary>
    /// Set in Init; WaitComm and RepositionGachaTable read them to decide whether the banner and
    /// the event gacha take part in the limited-tab layout.
    /// </summary>
    private bool disp_event_banner = false;
    private bool disp_event_gacha = false;

    // --------------------------------------------------
    // メンバ
    private ui_popup_waiting pp_waiting;

    /// <summary>
    /// Button inside the tutorial gacha's prefab, found by child path in Init during the tutorial
    /// and handed to gacha_tutolial in TutFinish.
    /// </summary>
    private Transform tr_ticket1_button;
    private BoxCollider col_ticket1_button;
    private UIDragPanelContents dpc_ticket1_button;

    /// <summary>
    /// is_tutorial is true while the gacha guide has never been played. is_gacha_tutolial becomes
    /// true in TutFinish; from then on SetBackSequence clears the back target and
    /// OnStartDoGachaRare updates the tutorial flag.
    /// </summary>
    private bool is_tutorial = false;
    private bool is_gacha_tutolial = false;

    /// <summary>
    /// Set in Init when a tab to be restored is empty and the common tab opens instead. WaitComm
    /// then shows the matching empty-tab popup and clears all three flags.
    /// </summary>
    bool is_move_limited = false;
    bool is_move_member = false;
    bool is_move_daily = false;

    /// <summary>
    /// True until that tab's list has been handed to WaitComm. ChangeTab clears the flag when it
    /// starts WaitComm, so each list is laid out only once per screen instance.
    /// </summary>
    private bool limited_load_flag = true;
    private bool common_load_flag = true;
    private bool member_load_flag = true;
    private bool daily_load_flag = true;

    /// <summary>
    /// Closes a waiting popup that is still open, such as when the screen is left before WaitComm
    /// has closed it.
    /// </summary>
    private void OnDestroy()
    {
        if (null != this.pp_waiting)
        {
            this.pp_waiting.Close();
            this.pp_waiting = null;
        }
    }

    /// <summary>
    /// Looks up the user and gacha tables and picks the tab layout. With both membership and the
    /// daily flag, all four tab references are rebound to the four-tab variants. With only one of
    /// them, only CommonTab and LimitedTab are rebound. With neither, the inspector references and
    /// TAB_SET.SIMPLE are kept. This must finish before Init calls ChangeTab.
    /// </summary>
    void Awake()
    {
        this.ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        this.ldb_gacha = LDBManager.Instance.GetTable<LdbGacha>();

        if (this.ldb_user.IsValidPremiumMemberShip && this.ldb_gacha.DailyGacha.daily_gacha_flag)
        {
            this.SimpleTabRoot.SetActive(false);
            this.WithMemberTabRoot.SetActive(false);
            this.WithDailyTabRoot.SetActive(false);
            this.WithMemberAndDailyTabRoot.SetActive(true);
            this.CommonTab = this.CommonTabWithMemberAndDaily;
            this.LimitedTab = this.LimitedTabWithMemberAndDaily;
            this.MemberTab = this.MemberTabWithDaily;
            this.DailyTab = this.DailyTabWithMember;
            this.use_tab_set = TAB_SET.WITH_MEMBER_AND_DAILY;
        }
        else if (this.ldb_user.IsValidPremiumMemberShip)
        {
            this.SimpleTabRoot.SetActive(false);
            this.WithMemberTabRoot.SetActive(true);
            this.WithDailyTabRoot.SetActive(false);
            this.WithMemberAndDailyTabRoot.SetActive(false);
            this.CommonTab = this.CommonTabWithMember;
            this.LimitedTab = this.LimitedTabWithMember;
            this.use_tab_set = TAB_SET.WITH_MEMBER;
        }
        else if (this.ldb_gacha.DailyGacha.daily_gacha_flag)
        {
            this.SimpleTabRoot.SetActive(false);
            this.WithMemberTabRoot.SetActive(false);
            this.WithDailyTabRoot.SetActive(true);
            this.WithMemberAndDailyTabRoot.SetActive(false);
            this.CommonTab = this.CommonTabWithDaily;
            this.LimitedTab = this.LimitedTabWithDaily;
            this.use_tab_set = TAB_SET.WITH_DAILY;
        }

        // ヘッダー、フッター表示
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();
    }

    /// <summary>
    /// Chooses the back target and starts Init with the static force flag, which is cleared once
    /// consumed. When the previous prefab is the one named below, prebPrefabName keeps its earlier
    /// value, so returning from that prefab still remembers whether the gacha was opened from the
    /// owned item screen.
    /// </summary>
    void Start()
    {
        if (SequenceManager.Instance.PrebPrefabName != "ui_kakutoku_senshu_shosai")
        {
            prebPrefabName = SequenceManager.Instance.PrebPrefabName;
        }
        if (prebPrefabName == "ui_owned_item")
        {
            this.SetBackSequence("ui_owned_item");
        }
        else
        {
            this.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
        }
        // Unity cannot start a coroutine on an inactive GameObject, so Init runs only while the
        // object is active, and the force flag is cleared only in that case.
        if (this.gameObject.activeInHierarchy)
        {
            this.StartCoroutine(this.Init(GachaTop.force_gacha_communication));
            GachaTop.force_gacha_communication = false;
        }
    }

    /// <summary>
    /// Loads data and creates every tab's UI objects but does not lay them out; layout happens when
    /// ChangeTab starts WaitComm. Order matters: gacha info must finish loading before gacha_list
    /// is filled, and gacha_list must be complete before the build loop, because GachaLoadResources
    /// and CheckSecondaryDisplayUI search it for partners.
    /// </summary>
    IEnumerator Init( bool _force_gacha_communication = false )
    {
        // 画面切替演出待ち
        yield return new WaitForSeconds(0.45f);

        // ポップアップ表示
        GameObject go = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
        // This waiting popup stays open through Init and is closed at the end of the first
        // WaitComm run.
        if (null != go)
        {
            this.pp_waiting = go.GetComponent<ui_popup_waiting>();
        }

        // 戻るボタンを無効 なぜか入っていたので、OFF→ONにする！
        this.canReturnByHWButton = false;

        // 通信
            NwCmdGacha nc_gc = NetworkManager.Instance.GetCmd<NwCmdGacha>();
            // Gacha info is fetched again when forced and no fetch is running, or when
            // nc_gc.IsPastMinutes(1) reports true; otherwise the data already in LdbGacha is used.
            if ((_force_gacha_communication && !ldb_gacha.is_gacha_info_loading) ||
                nc_gc.IsPastMinutes(1))
            {
                this.ldb_gacha.NetworkGachaInfo();
            }

        // Waits for any fetch, whether started here or elsewhere, to finish before GachaList is
        // read.
        while (this.ldb_gacha.is_gacha_info_loading)
        {
            yield return null;
        }

        // ガチャ割引通信
        NwCmdGbDiscountInfo nc_gdc = NetworkManager.Instance.GetCmd<NwCmdGbDiscountInfo>();
        // The discount info command always runs and Init waits for it, because the discount UI at
        // the end reads LdbGbDiscount.OwnPasses.
        nc_gdc.ExecCmd();
        while( !nc_gdc.IsFinished() )
        {
            yield return null;
        }
        LdbGbDiscount ldc = LDBManager.Instance.GetTable<LdbGbDiscount>();

        // Entries are appended and then sorted ascending by order; the four UI lists are cleared
        // so the build below starts empty.
        this.gacha_list.AddRange(this.ldb_gacha.GachaList);
        this.gacha_list.Sort(this.GachaSortByOrder);
        this.gos_common_gacha_ui.Clear();
        this.gos_limited_gacha_ui.Clear();
        this.gos_member_gacha_ui.Clear();
        this.gos_daily_gacha_ui.Clear();

        // Tutorial mode hides the event gacha, lets gacha id 5200 into the common table, and later
        // makes WaitComm start the guide.
        this.is_tutorial = !TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Gacha);

        if (null != buttonGetGB)//広告ボタンを
        {
            bool disp = false;
            // The offer flag is queried only when the device check returns false; otherwise disp
            // stays false and the button is hidden.
            if (!AmazonIAPBinding.isAmazonDevice())
            {
                disp = NoahUnity.Noah.Instance.GetOfferFlag();
            }
            if (disp)
            {
                buttonGetGB.SetActive(true);
            }
            else
            {
                buttonGetGB.SetActive(false);
            }
        }

        // A negative base_banner_id means there is no event banner.
        this.disp_event_banner = 0 <= this.ldb_gacha.EventBannerInfo.base_banner_id;
        {
            if (DEBUG_DISP_EVENT_BANNER)
            {
                this.disp_event_banner = false;
            }
        }
        if (this.is_tutorial)
        {
            // チュートリアル中は出さない
            this.disp_event_gacha = false;
        }
        else
        {
            // Outside the tutorial, the event gacha shows when the EventRaid gacha is open.
            this.disp_event_gacha = this.ldb_gacha.IsOpen(LdbGacha.GachaId.EventRaid);
            {
                if (DEBUG_DISP_EVENT_GACHA)
                {
                    // 本来の描画状況を維持して、DEBUG強制表示
                    this.disp_event_gacha = true;
                }
            }
        }


        //gachaRarePlayerInfo
        if (null != this.gachaRarePlayerInfo)
        {
            this.gacha_rare_player = this.gachaRarePlayerInfo.GetComponent<GachaRarePlayer>();
        }

        if (  this.disp_event_banner
           && null != this.eventBanner
           )
        {
            this.event_banner = this.eventBanner.GetComponent<GachaEventBanner>();
            if (null != this.event_banner)
            {
                this.event_banner.LoadResources();
            }
        }

        // Each entry passes, in order, the primary check, the panel check, the display and open
        // check and the play-count check; it is then placed by gacha id or tab_flag. Because
        // gacha_list is already sorted, each table's children and UI list follow the order field.
        for (int index = 0; index < this.gacha_list.Count; index++)
        {
            LdbGacha.Gacha LG = this.gacha_list[index];

            // Non-primary entries never get their own UI; they appear through their primary's
            // additional_id. If the screen is restoring to such an entry, RestoreGachaId is
            // redirected to that entry's additional_id so the restore scroll in WaitComm can find
            // a displayed entry.
            if (LG.additional_priority != LdbGacha.AdditionalPriority.Primary)
            {
                if (LG.gacha_id == ldb_gacha.RestoreGachaId)
                {
                    ldb_gacha.RestoreGachaId = LG.additional_id;
                }

                continue;
            }

            // Applies to panel gachas whose own panel is not current. have_now_panel is true when
            // no panel in the step-up group is current. Such an entry is kept only in that case
            // and only when panel_index equals total_panel_count. Example: with panels 1 to 3 and
            // none current, only panel 3 stays.
            if (LG.panel_gacha_info.table_id != -1 && LG.panel_gacha_info.is_now_panel == false)
            {
                //期間切れパネルを含んでいる
                List<LdbGacha.Gacha> Gachas = ldb_gacha.GetPanelGachas(LG.stepup_group_id);
                bool have_now_panel = !Gachas.Exists(g => g.panel_gacha_info.is_now_panel);
                if (have_now_panel && LG.panel_gacha_info.panel_index == LG.panel_gacha_info.total_panel_count)
                {
                    //続きの現在パネルがない（次がなかった場合）、かつ、対象が最後のパネルの場合は、記述を表示する
                }
                else
                {
                    //期間切れパネル＆パネルのあるガチャの場合は非表示
                    continue;
                }
            }

            // The banner-type prefab is chosen even for entries skipped just below; gacha id 1 and
            // Daily entries ignore it and use their own prefabs.
            GameObject gacha_rare_prefab_instance = this.gacha_rare_prefab;
            switch (LG.additional_banner_type)
            {
                case LdbGacha.BannerLayoutType.A:
                    gacha_rare_prefab_instance = this.gacha_rare_prefab_a;
                    break;
                case LdbGacha.BannerLayoutType.B:
                    gacha_rare_prefab_instance = this.gacha_rare_prefab_b;
                    break;
                case LdbGacha.BannerLayoutType.C:
                    gacha_rare_prefab_instance = this.gacha_rare_prefab_c;
                    break;
            }

            // 表示条件を満たしていない
            if (LG.display != 1 || !ldb_gacha.IsOpen((LdbGacha.GachaId)LG.gacha_id))
            {
                continue;
            }

            // 回数制限
            if (LG.play_count_max >= 0 && LG.play_count >= LG.play_count_max)
            {
                // 片方のみ表示はOK
                if (LG.additional_button_flag == -1)
                {    //今回のガチャが二次広告の場合
                    // Reached only when play_count_max is 0 or more and play_count has reached it.
                    // An entry with additional_button_flag -1 is then hidden unless its id is
                    // listed in only_one_show_limit_count_gacha_id, which lets it through once and
                    // removes the id.
                    if (!only_one_show_limit_count_gacha_id.Contains(LG.gacha_id))
                    {
                        //片方のみ表示対象でない場合非表示
                        continue;
                    }
                    else
                    {
                        //片方のみ表示対象の場合は消して
                        only_one_show_limit_count_gacha_id.Remove(LG.gacha_id);
                    }
                }
                else//二次広告ではない場合
                {
                    // Other exhausted entries stay visible when CheckSecondaryDisplayUI finds a
                    // partner that can still be played; without one, the same one-time list
                    // decides.
                    if (!CheckSecondaryDisplayUI(LG))
                    {   //二次広告かつ表示すべき二次広告でなければをしなければ表示
                        if (!only_one_show_limit_count_gacha_id.Contains(LG.gacha_id))
                        {
                            //片方のみ表示対象でない場合非表示
                            continue;
                        }
                        else
                        {
                            //片方のみ表示対象の場合は消して
                            only_one_show_limit_count_gacha_id.Remove(LG.gacha_id);
                        }
                    }
                }
            }

            // Placement by id comes before tab_flag, so ids 4, 5200 and 2 go to their fixed tables
            // whatever their tab_flag. Each instance is moved to x 16 with its y and z kept;
            // WaitComm sets the final y.
            if (LG.gacha_id == 4)//コモン
            {
                if (null != gacha_rare_prefab_instance)
                {
                    go = NGUITools.AddChild(commonGachaTable, gacha_rare_prefab_instance);
                    if (null != go)
                    {
                        gos_common_gacha_ui.Add(go);
                        go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                        GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                        if (null != gacha)
                        {
                            this.GachaLoadResources(gacha, LG);
                        }
                    }
                }
            }
            else if (LG.gacha_id == 5200)//シリアルコード用
            {
                // Gacha id 5200 is added only in tutorial mode and is dropped otherwise. Its
                // one-ticket button is found by child path so the tutorial can highlight it later.
                if (is_tutorial && null != gacha_rare_prefab_instance)
                {
                    go = NGUITools.AddChild(commonGachaTable, gacha_rare_prefab_instance);

                    if (null != go)
                    {
                        gos_common_gacha_ui.Add(go);
                        go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                        GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                        if (null != gacha)
                        {
                            this.GachaLoadResources(gacha, LG);
                        }
                        if (is_tutorial)
                        {
                            tr_ticket1_button = go.transform.Find("GachaButtons/Button (1 ticket gacharu)");
                            if (null != tr_ticket1_button)
                            {
                                col_ticket1_button = tr_ticket1_button.gameObject.GetComponent<BoxCollider>();
                                dpc_ticket1_button = tr_ticket1_button.gameObject.GetComponent<UIDragPanelContents>();
                            }
                        }
                    }
                }
            }
            else if (LG.gacha_id == 2)//リミテッド
            {

                if (null != gacha_rare_prefab_instance)
                {
                    go = NGUITools.AddChild(limitedGachaTable, gacha_rare_prefab_instance);

                    if (null != go)
                    {
                        gos_limited_gacha_ui.Add(go);
                        go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                        GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                        if (null != gacha)
                        {
                            this.GachaLoadResources(gacha, LG);
                        }
                    }
                }
            }
            else if (LG.tab_flag == GachaTabType.FreeAndTicket)
            {   //フリータブ

                // FreeAndTicket entries go to the common table; the GB branch below does the same
                // for the limited table.
                if (null != commonGachaTable)
                {   //コモンタブのガチャ

                    // When the first instance of gacha id 1 reports CanMulti, a second instance of
                    // the same prefab is added right after it, flagged IsMulti. The two therefore
                    // sit next to each other in the list and in the layout.
                    if (LG.gacha_id == 1)
                    {
                        // 星５無料ガチャ

                        if (null != gacha_free_prefab)
                        {
                            go = NGUITools.AddChild(commonGachaTable, gacha_free_prefab);
                            if (null != go)
                            {
                                gos_common_gacha_ui.Add(go);
                                go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                                GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                                if (null != gacha)
                                {
                                    this.GachaLoadResources(gacha, LG);
                                    disp_free_gachaM = gacha.CanMulti();
                                }

                                if (disp_free_gachaM)
                                {
                                    go = NGUITools.AddChild(commonGachaTable, gacha_free_prefab);
                                    if (null != go)
                                    {
                                        gos_common_gacha_ui.Add(go);
                                        go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);

                                        gacha = go.GetComponent<GachaUiBase>();
                                        if (null != gacha)
                                        {
                                            gacha.IsMulti = true;
                                            this.GachaLoadResources(gacha, LG);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // レアガチャ
                        if (null != gacha_rare_prefab_instance)
                        {
                            go = NGUITools.AddChild(commonGachaTable, gacha_rare_prefab_instance);
                            if (null != go)
                            {
                                gos_common_gacha_ui.Add(go);
                                go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                                GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                                if (null != gacha)
                                {
                                    this.GachaLoadResources(gacha, LG);
                                }

                                if( LG.gacha_id == 2 && is_tutorial)
                                {
                                    tr_ticket1_button = go.transform.Find("GachaButtons/Button (1 ticket gacharu)");
                                    if( null != tr_ticket1_button)
                                    {
                                        col_ticket1_button = tr_ticket1_button.gameObject.GetComponent<BoxCollider>();
                                        dpc_ticket1_button = tr_ticket1_button.gameObject.GetComponent<UIDragPanelContents>();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (LG.tab_flag == GachaTabType.GB)
            {   //エーコインタブ

                if (null != limitedGachaTable)
                {   //リミテッドタブのガチャ

                    if (LG.gacha_id == 1)
                    {
                        // 星５無料ガチャ

                        if (null != this.gacha_free_prefab)
                        {
                            go = NGUITools.AddChild(this.limitedGachaTable, this.gacha_free_prefab);
                            if (null != go)
                            {
                                this.gos_limited_gacha_ui.Add(go);
                                go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                                GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                                if (null != gacha)
                                {
                                    this.GachaLoadResources(gacha, LG);
                                    this.disp_free_gachaM = gacha.CanMulti();
                                }

                                if (this.disp_free_gachaM)
                                {
                                    go = NGUITools.AddChild(this.limitedGachaTable, this.gacha_free_prefab);
                                    if (null != go)
                                    {
                                        this.gos_limited_gacha_ui.Add(go);
                                        go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);

                                        gacha = go.GetComponent<GachaUiBase>();
                                        if (null != gacha)
                                        {
                                            gacha.IsMulti = true;
                                            this.GachaLoadResources(gacha, LG);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // レアガチャ
                        if (null != gacha_rare_prefab_instance)
                        {
                            go = NGUITools.AddChild(this.limitedGachaTable, gacha_rare_prefab_instance);
                            if (null != go)
                            {
                                this.gos_limited_gacha_ui.Add(go);
                                go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                                GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                                if (null != gacha)
                                {
                                    this.GachaLoadResources(gacha, LG);
                                }

                                if (LG.gacha_id == 2 && is_tutorial)
                                {
                                    tr_ticket1_button = go.transform.Find("GachaButtons/Button (1 ticket gacharu)");
                                    if (null != tr_ticket1_button)
                                    {
                                        col_ticket1_button = tr_ticket1_button.gameObject.GetComponent<BoxCollider>();
                                        dpc_ticket1_button = tr_ticket1_button.gameObject.GetComponent<UIDragPanelContents>();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (LG.tab_flag == GachaTabType.Premium)
            {   //プレミアムタブ

                // リミテッドなし、プレミアムタブはプレミアムガチャテーブルに入れる
                if (LG.tab_flag == GachaTabType.Premium)
                {
                    // A Premium entry is dropped when memberGachaTable is missing or when no
                    // prefab was chosen for its banner type.
                    if (null != this.memberGachaTable && null != gacha_rare_prefab_instance)
                    {
                        go = NGUITools.AddChild(this.memberGachaTable, gacha_rare_prefab_instance);
                        if (null != go)
                        {
                            this.gos_member_gacha_ui.Add(go);

                            go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                            GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                            if (null != gacha)
                            {
                                this.GachaLoadResources(gacha, LG);
                            }
                        }
                    }
                }
            }
            else if (LG.tab_flag == GachaTabType.Daily)
            {
                // デイリータブはプライベートガチャに入れる
                if (LG.tab_flag == GachaTabType.Daily)
                {
                    // Daily entries need both dailyGachaTable and gacha_daily_prefab; otherwise
                    // they are dropped.
                    if (null != this.dailyGachaTable && null != this.gacha_daily_prefab)
                    {
                        go = NGUITools.AddChild(this.dailyGachaTable, this.gacha_daily_prefab);
                        if (null != go)
                        {
                            this.gos_daily_gacha_ui.Add(go);
                            go.transform.localPosition = new Vector3(16, go.transform.localPosition.y, go.transform.localPosition.z);
                            GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                            if (null != gacha)
                            {
                                this.GachaLoadResources(gacha, LG);
                            }
                        }
                    }
                }
            }
        }

        // イベントガチャ
        if (  this.disp_event_gacha
           && null != this.gachaEvent
           )
        {
            // The event gacha's resources are requested here; WaitComm waits for them when it lays
            // out the limited list.
            this.gacha_event = this.gachaEvent.GetComponent<GachaEvent>();
            if (null != this.gacha_event)
            {
                this.gacha_event.LoadResources();
            }
        }

        // ポップアップもう片方のガチャを選択中の場合、選択していたガチャを表示
        if (this.gameObject.activeInHierarchy)
        {
            // RestoreGachaTab takes priority over GachaDoTab. When neither is set, the tutorial
            // opens the common tab; otherwise the limited tab opens if it has entries, and the
            // common tab if not.
            GachaTabType restore_tab_type = GachaTabType.None;
            if (this.ldb_gacha.RestoreGachaTab != GachaTabType.None)
            {
                restore_tab_type = this.ldb_gacha.RestoreGachaTab;
            }
            else if (this.ldb_gacha.GachaDoTab != GachaTabType.None)
            {
                restore_tab_type = this.ldb_gacha.GachaDoTab;
            }

            if (restore_tab_type == GachaTabType.FreeAndTicket)
            {
                this.ChangeTab(GachaTabType.FreeAndTicket);
            }
            else if (restore_tab_type == GachaTabType.GB)
            {
                // An empty tab can't be restored to, so the common tab opens instead and the
                // is_move flag makes WaitComm explain why in a popup.
                if (this.gos_limited_gacha_ui.Count > 0)
                {
                    this.ChangeTab(GachaTabType.GB);
                }
                else
                {
                    this.is_move_limited = true;
                    ChangeTab(GachaTabType.FreeAndTicket);
                }
            }
            else if (restore_tab_type == GachaTabType.Premium)
            {
                // The premium tab opens as it is when it has entries or when the user has no valid
                // membership; only a member whose premium tab is empty is sent to the common tab.
                if (gos_member_gacha_ui.Count > 0 || !this.ldb_user.IsValidPremiumMemberShip)
                {
                    // プレミアムタブが空ではない、もしくは、プレミアムパス無しのユーザでプレミアムタブとして表示された場合はそのままタブ遷移
                    ChangeTab(GachaTabType.Premium);
                }
                else
                {
                    // プレミアムタブ空の時はノーマルタブ表示
                    this.is_move_member = true;
                    ChangeTab(GachaTabType.FreeAndTicket);
                }
            }
            else if (restore_tab_type == GachaTabType.Daily)
            {
                // Same rule for the daily tab, keyed on daily_gacha_flag instead of membership.
                if (gos_daily_gacha_ui.Count > 0 || !this.ldb_gacha.DailyGacha.daily_gacha_flag)
                {
                    // プライベートガチャが空ではない、もしくは、プライベートガチャ解放条件を満たしていないのにプライベートガチャとして表示された場合はそのままタブ遷移
                    ChangeTab(GachaTabType.Daily);
                }
                else
                {
                    // プライベートガチャの条件を満たしていないのにブライベートガチャ表示の時はノーマルタブ表示
                    this.is_move_daily = true;
                    ChangeTab(GachaTabType.FreeAndTicket);
                }
            }
            else if (this.is_tutorial)
            {
                this.ChangeTab(GachaTabType.FreeAndTicket);
            }
            else
            {
                if (this.gos_limited_gacha_ui.Count > 0)
                {
                    ChangeTab(GachaTabType.GB);
                }
                else
                {
                    ChangeTab(GachaTabType.FreeAndTicket);
                }
            }
        }

        // OnBackButton( SeqOwnedRestore の復帰先 ) でタブの復元に使用したので clear
        this.ldb_gacha.ResetGachaDoTab();

        // ガチャ割引表示
        this.isdiscounting = false;
        // The discount UI appears only when at least one pass is owned; isdiscounting then drives
        // the countdown in Update.
        if (ldc.OwnPasses.Count != 0)
        {
            this.isdiscounting = true;
            this.SetDiscountUI();
            this.SetDiscountTimer();
        }
    }

    /// <summary>
    /// Lays out one tab's UI list the first time ChangeTab selects it. The banner, event gacha and
    /// rare player are stacked only when the list is gos_limited_gacha_ui, compared by reference.
    /// Every run also closes the current waiting popup, may start a tutorial and shows any pending
    /// empty-tab popups. The hardware back button is blocked from the start and re-enabled only at
    /// the very end.
    /// </summary>
    IEnumerator WaitComm( List<GameObject> gos_gacha_ui )
    {
        this.canReturnByHWButton = false;

        while(ldb_gacha.is_gacha_info_loading )
        {
            yield return null;
        }

        // For the limited list, the event banner must be loaded and initialized before its size
        // can be measured below.
        if (gos_gacha_ui == gos_limited_gacha_ui)
        {
            while (null != this.event_banner)
            {
                if (this.event_banner.IsLoadedResources())
                {
                    break;
                }

                yield return null;
            }

            if (  null != this.eventBanner
               && this.disp_event_banner
               )
            {
                this.eventBanner.gameObject.SetActive(true);
                if (this.event_banner)
                {
                    this.event_banner.Init();
                    while (true)
                    {
                        if (this.event_banner.IsInit)
                        {
                            break;
                        }
                        yield return null;
                    }
                }
            }
        }

        //ガチャの位置情報計算
        BoxCollider ebBoxCollider = null;
        Vector3 ebSize = Vector3.zero;
        Vector3 ebPos = Vector3.zero;
        // Measures the banner so the first entry starts below it. For other lists ebPos and ebSize
        // stay zero, so stacking starts at y 0 minus gachaTablePaddingY_BannerToGacha.
        if (gos_gacha_ui == gos_limited_gacha_ui)
        {
            if (null != this.eventBanner
                && this.disp_event_banner
                )
            {
                ebBoxCollider = this.eventBanner.GetComponent<BoxCollider>();
                ebSize = ebBoxCollider.size;
                ebPos = this.eventBanner.transform.localPosition;

                //eventbannerの大きさ情報を取得
                GameObject eventbanner = this.eventBanner.transform.Find("AdditionalBanner").GetChild(0).gameObject;
                Vector3 temparray = eventbanner.transform.localPosition;
                Vector3 eventbanner_position = new Vector3(temparray.x, eventbanner.transform.localPosition.y - 25f, -3f);
                eventbanner.transform.localPosition = eventbanner_position;

                Vector3 tempscale = this.eventBannerBase.transform.localScale;
                Vector3 eventbaner_scale = new Vector3(tempscale.x, eventbanner.transform.localScale.y + 40, 0);
                this.eventBannerBase.transform.localScale = eventbaner_scale;
            }

            if (this.disp_event_banner)
            {   //バナーを表示
                this.eventBanner.gameObject.SetActive(true);
            }
            else
            {   //バナーを非表示
                this.eventBanner.gameObject.SetActive(false);
            }
        }
        // banner_pos holds the previous block's y minus the gap, and banner_size holds that
        // block's collider size, so each entry goes to banner_pos.y minus banner_size.y. Example:
        // banner at y 0 and 200 high, banner gap 10, entry gap 20. The first entry goes to -210;
        // if its collider is 300 high, the second goes to -210 - 20 - 300 = -530.
        Vector3 banner_size = ebSize;
        Vector3 banner_pos = ebPos;
        banner_pos.y -= this.gachaTablePaddingY_BannerToGacha;

        // Name-prefix counter for the event gacha and rare player; it starts at 100 and counts up
        // once per entry laid out.
        int index = 100;

        // チュートリアルのガチャ位置情報記録
        float rareTicket1_pos_y = float.MaxValue;

        // リボーン &　外部プレミアム遷移後の位置情報計算
        float restore_cueing_position_y = float.MaxValue;


        // Each entry is positioned before it finishes loading, then loaded, initialized and only
        // then activated, so it appears already in place. float.MaxValue in rareTicket1_pos_y and
        // restore_cueing_position_y means not found, and later steps check for it.
        foreach (GameObject go in gos_gacha_ui)
        {
            if (null != go)
            {
                GachaUiBase gacha_ui = go.GetComponent<GachaUiBase>();
                if (null != gacha_ui)
                {
                    Vector3 pos = go.transform.localPosition;
                    pos.y = (banner_pos.y - banner_size.y);
                    go.transform.localPosition = pos;

                    while (!gacha_ui.IsLoadedResources())
                    {
                        yield return null;
                    }

                    // Init receives this screen as an argument; the loop waits for IsInit before
                    // moving on, so entries initialize one at a time in list order.
                    gacha_ui.Init(this);
                    if (gacha_ui)
                    {
                        while (true)
                        {
                            if (gacha_ui.IsInit)
                            {
                                break;
                            }
                            yield return null;
                        }
                    }

                    // Records the y of the tutorial gacha, id 5200, for the scroll adjustment
                    // after layout.
                    if (is_tutorial && null != gacha_ui)
                    {
                        LdbGacha.Gacha ugacha = gacha_ui.GachaData;
                        if (ugacha.gacha_id == 5200)
                        {
                            rareTicket1_pos_y = pos.y;
                        }
                    }

                    pos.y = (pos.y - gachaTablePaddingY);

                    // The restore target is the entry whose id equals RestoreGachaId or whose
                    // step-up group equals RestoreStepupGacha. Only its non-IsMulti instance sets
                    // the position: its y after the gap, plus 186, or 266 when it has a multi
                    // form.
                    if (ldb_gacha.RestoreGachaId == gacha_ui.GachaData.gacha_id || (gacha_ui.GachaData.stepup_group_id >= 0 && gacha_ui.GachaData.stepup_group_id == ldb_gacha.RestoreStepupGacha))
                    {   // 戻って来た x selection の時　リ・ボーンボタンを down

                        if (!gacha_ui.IsMulti)
                        {
                            restore_cueing_position_y = pos.y;

                            if (!gacha_ui.CanMulti())
                            {
                                // 1box 10回 の枠の hight 分を　足す
                                restore_cueing_position_y += 186f;
                            }
                            else
                            {
                                // 1box 10回 と 10box 50回 の 枠の hight 分を　足す
                                restore_cueing_position_y += 266f;
                            }
                        }
                    }


                    // The entry becomes the cursor for the next one; it must carry a BoxCollider,
                    // since that collider's size supplies the height.
                    banner_pos = pos;
                    BoxCollider bc = go.GetComponent<BoxCollider>();
                    banner_size = bc.size;
                    index++;
                    go.SetActive(true);
                }
            }
        }

        // イベントガチャ
        if (gos_gacha_ui == gos_limited_gacha_ui)
        {
            // Waits for the event gacha resources requested in Init; the event gacha's Init is
            // then called without waiting for IsInit.
            while (null != this.gacha_event)
            {
                if (this.gacha_event.IsLoadedResources())
                {
                    break;
                }

                yield return null;
            }

            if (  null != this.gachaEvent
               && this.disp_event_gacha
               )
            {
                this.gachaEvent.gameObject.SetActive(true);
                if (this.gacha_event)
                {
                    this.gacha_event.Init();
                }
            }
        }

        BoxCollider geBoxCollider = null;
        Vector3 geSize = Vector3.zero;
        Vector3 gePos = Vector3.zero;
        // The event gacha goes directly under the last entry with no gap, and its name gets the
        // counter prefix; after three entries that prefix is 103_.
        if (  gos_gacha_ui == gos_limited_gacha_ui
           && null != this.gachaEvent
           && this.disp_event_gacha
           )
        {
            geBoxCollider = this.gachaEvent.GetComponent<BoxCollider>();
            geSize = geBoxCollider.size;
            gePos = this.gachaEvent.transform.localPosition;

            gePos.y = (banner_pos.y - banner_size.y);
            this.gachaEvent.transform.localPosition = gePos;
            this.gachaEvent.name = index.ToString("D2") + "_" + this.gachaEvent.name;

            banner_pos = gePos;
            banner_size = geSize;
            index++;
        }

        // rare player
        if (  gos_gacha_ui == gos_limited_gacha_ui
           && null != this.gachaRarePlayerInfo
           && null != this.gacha_rare_player
           )
        {
            this.gacha_rare_player.Init();
        }

        BoxCollider gtBoxCollider = null;
        Vector3 gtSize = Vector3.zero;
        Vector3 gtPos = Vector3.zero;
        if (gos_gacha_ui == gos_limited_gacha_ui)
        {
            if (null != this.gachaRarePlayerInfo)
            {
                gtBoxCollider = this.gachaRarePlayerInfo.GetComponent<BoxCollider>();
                gtSize = gtBoxCollider.size;
                gtPos = this.gachaRarePlayerInfo.transform.localPosition;
            }

            // After the entry loop this reduces to the last entry's y minus its collider height
            // plus 2, because the gap already in banner_pos is added back. After an event gacha,
            // whose position left no gap, the block sits 2 plus gachaTablePaddingY above that
            // event gacha's lower edge.
            gtPos.y = banner_pos.y - banner_size.y - this.gachaTablePaddingY_GachaToRarePlayer + this.gachaTablePaddingY;

            this.gachaRarePlayerInfo.transform.localPosition = gtPos;
            this.gachaRarePlayerInfo.name = index.ToString("D2") + "_" + this.gachaRarePlayerInfo.name;

            banner_pos = gtPos;
            banner_size = gtSize;
            index++;
        }

        // Scrolls this tab's panel so a restored entry is in view; CueingPosition does nothing
        // when no restore target was found.
        this.CueingPosition(gos_gacha_ui, restore_cueing_position_y);

        // コモン、リミテッドテーブルの扉に当たり判定を
        BoxCollider c_bc = NGUITools.AddWidgetCollider(this.commonGachaTable);
        // NGUITools.AddWidgetCollider sizes the collider to the table's widgets; only its center z
        // is then changed, to 0.1.
        if (  null != c_bc )
        {
            Vector3 center = c_bc.center;
            center.z = 0.1f;
            c_bc.center = center;
        }
        BoxCollider l_bc = NGUITools.AddWidgetCollider(this.limitedGachaTable);
        if (  null != l_bc )
        {
            Vector3 center = l_bc.center;
            center.z = 0.1f;
            l_bc.center = center;
        }

        if (null != this.go_clipping)
        {
            // ドラッグエリアの調整
            UIPanel panel = this.go_clipping.GetComponent<UIPanel>();

            yield return null;

            // Scrolls the common panel to the tutorial gacha. Moving the panel by -(y+100) and the
            // clip center by +(y+100) shifts the content while the visible window stays put.
            // Example: y -600 moves the panel up 500 and the clip center down 500.
            if (this.is_tutorial && rareTicket1_pos_y != float.MaxValue)
            {
                if (null != panel)
                {
                    Vector3 p010 = panel.transform.localPosition;
                    p010.y += -(rareTicket1_pos_y + 100f);
                    panel.transform.localPosition = p010;
                    
                    Vector4 vec4 = panel.clipRange;
                    vec4.y += (rareTicket1_pos_y + 100f);
                    panel.clipRange = vec4;
                }
            }            
        }

        // ポップアップ消去
        if (null != this.pp_waiting)
        {
            // Closes whichever waiting popup is current: Init's on the first run, ChangeTab's on
            // later first visits.
            this.pp_waiting.Close();
            this.pp_waiting = null;
        }

        // チュートリアルなのでスクロール禁止、戻るボタン禁止
        if (this.is_tutorial && rareTicket1_pos_y != float.MaxValue)
        {
            // back ボタン これからやるチュートリアルで消える処理があるのでここでは消せない
            this.SetBackSequence(string.Empty);

            // Registered in click order: four secretary comments, then TutFinish, which hands over
            // to gacha_tutolial.
            TutorialManager.AddMethodOnClick(this.Tut1stComment);
            TutorialManager.AddMethodOnClick(this.Tut2ndComment);
            TutorialManager.AddMethodOnClick(this.Tut3rdComment);
            TutorialManager.AddMethodOnClick(this.Tut4thComment);
            TutorialManager.AddMethodOnClick(this.TutFinish);

            TutorialManager.WaitForTutorial();
        }
        else if(ldb_gacha.DailyGacha.daily_gacha_flag && null != this.daily_gacha_release_tutorial)
        {
            // The daily-release guide runs only in layouts that have a daily tab and only until
            // its guide flag is set. WaitComm waits for the guide's completion callback before
            // showing the popups below.
            GameObject tabset = null;

            if (this.use_tab_set == TAB_SET.WITH_MEMBER_AND_DAILY)
            {
                tabset = this.daily_tab_at_4tab;
            }
            else if (this.use_tab_set == TAB_SET.WITH_DAILY)
            {
                tabset = this.daily_tab_at_3tab;
            }

            // In the SIMPLE and WITH_MEMBER layouts tabset stays null and no guide runs.
            if(null != tabset)
            {
                LdbTutorial tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
                if (!tutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaRelease))
                {
                    LdbGbDiscount ldc = LDBManager.Instance.GetTable<LdbGbDiscount>();

                    // y_offset is -40 when any discount pass is owned, the same condition under
                    // which Init shows the discount UI.
                    float y_offset = (ldc.OwnPasses.Count == 0) ? 0f : -40f;

                    bool is_finish_daily_release_tutorial = false;
                    this.daily_gacha_release_tutorial.StartTutorial(tabset, y_offset, this, delegate () { is_finish_daily_release_tutorial = true; });

                    while (!is_finish_daily_release_tutorial)
                    {
                        yield return null;
                    }
                }
            }
        }

        // Popups for tabs that were empty at restore time; the flags are cleared afterwards so
        // later WaitComm runs don't repeat them.
        if (is_move_limited)
        {
            GameObject go010 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            ui_popup_message pum010 = go010.GetComponent<ui_popup_message>();
            pum010.SetMessage(GachaTop.TEXT_NO_LIMITED_ITEM_MESSAGE);
            go010.GetComponent<ResizePopup>().SizeToFit();
        }
        if (is_move_member)
        {
            GameObject go010 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            ui_popup_message pum010 = go010.GetComponent<ui_popup_message>();
            pum010.SetMessage(GachaTop.TEXT_NO_MEMBER_ITEM_MESSAGE);
            go010.GetComponent<ResizePopup>().SizeToFit();
        }
        if (is_move_daily)
        {
            GameObject go010 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            ui_popup_message pum010 = go010.GetComponent<ui_popup_message>();
            pum010.SetMessage(GachaTop.TEXT_NO_DAILY_ITEM_MESSAGE);
            go010.GetComponent<ResizePopup>().SizeToFit();
        }

        this.is_move_limited = false;
        this.is_move_member  = false;
        this.is_move_daily   = false;

        {
            // Turns on blinking for each active discount bubble controller under this screen;
            // inactive children are not returned by GetComponentsInChildren.
            GachaDiscountFukidashiController[] gdfcs = this.gameObject.GetComponentsInChildren<GachaDiscountFukidashiController>();
            foreach (GachaDiscountFukidashiController gdfc in gdfcs)
            {
                gdfc.do_blink = true;
            }
        }

        // 戻るボタン有効ON
        this.canReturnByHWButton = true;
    }

    // --------------------------------------------------
    // Tutorial コメント
    // --------------------------------------------------
    private void Tut1stComment()
    {
        // Each TutNthComment shows one LdbMessage text, chosen by its id constant, in the small
        // secretary and sets its y to secretary_pos_y; the four differ only in the id.
        LdbMessage ldb_lm = LDBManager.Instance.GetTable<LdbMessage>();

        string message = ldb_lm.GetMessage(GachaTop.tutorial_msg_01);

        GameObject go_back = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        Vector3 p = go_back.transform.localPosition;
        p.y = secretary_pos_y;
        go_back.transform.localPosition = p;
    }

    private void Tut2ndComment()
    {
        LdbMessage ldb_lm = LDBManager.Instance.GetTable<LdbMessage>();

        string message = ldb_lm.GetMessage(GachaTop.tutorial_msg_02);

        GameObject go_back = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        Vector3 p = go_back.transform.localPosition;
        p.y = secretary_pos_y;
        go_back.transform.localPosition = p;
    }

    private void Tut3rdComment()
    {
        LdbMessage ldb_lm = LDBManager.Instance.GetTable<LdbMessage>();

        string message = ldb_lm.GetMessage(GachaTop.tutorial_msg_03);

        GameObject go_back = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        Vector3 p = go_back.transform.localPosition;
        p.y = secretary_pos_y;
        go_back.transform.localPosition = p;
    }

    private void Tut4thComment()
    {
        LdbMessage ldb_lm = LDBManager.Instance.GetTable<LdbMessage>();

        string message = ldb_lm.GetMessage(GachaTop.tutorial_msg_04);

        GameObject go_back = TutorialManager.ShowTheSmallSecretarySayingThat(message);
        Vector3 p = go_back.transform.localPosition;
        p.y = secretary_pos_y;
        go_back.transform.localPosition = p;
    }
    

    /// <summary>
    /// Last tutorial click: hides the tutorial image, ends the guide without updating its flag, and
    /// passes the captured one-ticket button to gacha_tutolial. The flag is updated later by
    /// OnStartDoGachaRare once is_gacha_tutolial is set; if gacha_tutolial is null, neither step
    /// happens.
    /// </summary>
    private void TutFinish()
    {
        TutorialManager.HideImage(0);
        TutorialManager.FinalizeTutorialNotUpdateFlag();

        if (  null != this.gacha_tutolial )
        {
            this.gacha_tutolial.tr_ticket1_button = this.tr_ticket1_button;
            this.gacha_tutolial.col_ticket1_button = this.col_ticket1_button;
            this.gacha_tutolial.dpc_ticket1_button = this.dpc_ticket1_button;
            this.gacha_tutolial.SetFrameButton();
            this.gacha_tutolial.ActivateMaskCollider(true);
            this.gacha_tutolial.MoveButtonToFront();

            // ガチャチュートリアル中
            this.is_gacha_tutolial = true;
        }
        
    }

    /// <summary>
    /// Called when a rare gacha starts; it updates the tutorial flag only while the post-guide
    /// gacha tutorial is running.
    /// </summary>
    public void OnStartDoGachaRare()
    {
        if( this.is_gacha_tutolial )
        {
            TutorialManager.UpdateFlag();
        }
    }

    public void FinishTutorial()
    {
        if ( null != this.gacha_tutolial)
        {
            this.gacha_tutolial.Fin();
        }
    }

    /// <summary>
    /// During the gacha tutorial the back target is always cleared, whatever is passed in.
    /// </summary>
    public void SetBackSequence( string _back_seq )
    {
        if(this.is_gacha_tutolial)
        {
            this.back_sequence = string.Empty;
        }
        else
        {
            this.back_sequence = _back_seq;
        }
    }

    /// <summary>
    /// Lays out the limited list and the rare player again, re-adds the limited table collider,
    /// then resets each tab's drag panel and sets its clip center x to 310. Unlike WaitComm, it
    /// does not stack the event gacha, its name counter starts at 0, and entries are waited on
    /// until IsInit but not loaded again. Its tutorial scroll looks for gacha id 2.
    /// </summary>
    IEnumerator RepositionGachaTable()
    {
        float rare1_pos_y = float.MaxValue;

        if (limitedGachaTable != null)
        {
            BoxCollider geBoxCollider = null;
            Vector3 geSize = Vector3.zero;
            Vector3 gePos = Vector3.zero;
            if (null != this.gachaEvent && this.disp_event_gacha)
            {
                geBoxCollider = this.gachaEvent.GetComponent<BoxCollider>();
                geSize = geBoxCollider.size;
                gePos = this.gachaEvent.transform.localPosition;
            }

            BoxCollider gtBoxCollider = null;
            Vector3 gtSize = Vector3.zero;
            Vector3 gtPos = Vector3.zero;
            if (null != this.gachaRarePlayerInfo)
            {
                gtBoxCollider = this.gachaRarePlayerInfo.GetComponent<BoxCollider>();
                gtSize = gtBoxCollider.size;
                gtPos = this.gachaRarePlayerInfo.transform.localPosition;
            }

            BoxCollider ebBoxCollider = null;
            Vector3 ebSize = Vector3.zero;
            Vector3 ebPos = Vector3.zero;
            if (  null != this.eventBanner
               && this.disp_event_banner
               )
            {
                ebBoxCollider = this.eventBanner.GetComponent<BoxCollider>();
                ebSize = ebBoxCollider.size;
                ebPos = this.eventBanner.transform.localPosition;
            }

            if (this.disp_event_banner)
            {   //バナーを表示
                this.eventBanner.gameObject.SetActive(true);
            }
            else
            {   //バナーを非表示
                this.eventBanner.gameObject.SetActive(false);
            }

            Vector3 banner_size = ebSize;
            Vector3 banner_pos = ebPos;
            banner_pos.y -= this.gachaTablePaddingY_BannerToGacha;

            //ガチャの位置設定
            int index = 0;
            index = 0;
            // Same stacking formula as WaitComm; null entries are skipped without moving the
            // cursor.
            while (index < gos_limited_gacha_ui.Count)
            {
                GameObject go = gos_limited_gacha_ui[index];

                if (null != go)
                {
                    GachaUiBase gub = go.GetComponent<GachaUiBase>();
                    if (null != gub)
                    {
                        while (true)
                        {
                            if (gub.IsInit)
                            {
                                break;
                            }
                            yield return null;
                        }
                    }

                    Vector3 pos = go.transform.localPosition;
                    pos.y = (banner_pos.y - banner_size.y);
                    go.transform.localPosition = pos;

                    if (is_tutorial)
                    {
                        GachaUiBase gacha = go.GetComponent<GachaUiBase>();
                        if (null != gacha)
                        {
                            if (gacha.GachaData.gacha_id == 2)
                            {
                                rare1_pos_y = pos.y;
                            }
                        }
                    }

                    pos.y = (pos.y - gachaTablePaddingY);
                    banner_pos = pos;
                    BoxCollider bc = go.GetComponent<BoxCollider>();
                    banner_size = bc.size;
                }

                index++;
            }
            
            // Same rare player formula as in WaitComm, applied after the limited entries.
            gtPos.y = (banner_pos.y - banner_size.y) - this.gachaTablePaddingY_GachaToRarePlayer + this.gachaTablePaddingY;
            gachaRarePlayerInfo.transform.localPosition = gtPos;
            gachaRarePlayerInfo.name = index.ToString("D2") + "_" + gachaRarePlayerInfo.name;
            index++;

            // コモン、リミテッドテーブルの扉に当たり判定を
            BoxCollider l_bc = NGUITools.AddWidgetCollider(limitedGachaTable);
            if (null != l_bc)
            {
                Vector3 center = l_bc.center;
                center.z = 0.1f;
                l_bc.center = center;
            }
        }

        if (null != this.go_clipping)
        {
            // ドラッグエリアの調整
            UIDraggablePanel drg = this.go_clipping.GetComponent<UIDraggablePanel>();
            if (null != drg)
            {
                drg.ResetPosition();
            }

            UIPanel panel = this.go_clipping.GetComponent<UIPanel>();
            if (null != panel)
            {
                Vector4 vec4 = panel.clipRange;
                vec4.x = 310;
                panel.clipRange = vec4;
            }

            yield return null;

            // Same tutorial scroll as in WaitComm, measured from the limited entries but applied
            // to go_clipping.
            if (this.is_tutorial && rare1_pos_y != float.MaxValue)
            {
                if (null != panel)
                {
                    Vector3 p010 = panel.transform.localPosition;
                    p010.y += -(rare1_pos_y + 100f);
                    panel.transform.localPosition = p010;

                    Vector4 vec4 = panel.clipRange;
                    vec4.y += (rare1_pos_y + 100f);
                    panel.clipRange = vec4;
                }
            }
        }

        if (null != this.go_clipping_member)
        {
            // ドラッグエリアの調整
            UIDraggablePanel drg = this.go_clipping_member.GetComponent<UIDraggablePanel>();
            if (null != drg)
            {
                drg.ResetPosition();
            }

            UIPanel panel = this.go_clipping_member.GetComponent<UIPanel>();
            if (null != panel)
            {
                Vector4 vec4 = panel.clipRange;
                vec4.x = 310;
                panel.clipRange = vec4;
            }

            yield return null;
        }

        if (null != this.go_clipping_daily)
        {
            // ドラッグエリアの調整
            UIDraggablePanel drg = this.go_clipping_daily.GetComponent<UIDraggablePanel>();

            if (null != drg)
            {
                drg.ResetPosition();
            }

            UIPanel panel = this.go_clipping_daily.GetComponent<UIPanel>();
            if (null != panel)
            {
                Vector4 vec4 = panel.clipRange;
                vec4.x = 310;
                panel.clipRange = vec4;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Returns to the owned item screen, after resetting the back sequence, when the gacha was
    /// opened from it; otherwise goes to my page.
    /// </summary>
    void TouchBackButton()
    {
        if (prebPrefabName != "ui_owned_item")
        {
            this.TouchBackMyPage();
        }
        else
        {
            SequenceManager.Instance.ResetBackSequence();
            ChangeSequence("ui_owned_item", false, true);
        }
    }

    /// <summary>
    /// Switches the offer web view to landscape and opens it with the login user id as a string.
    /// </summary>
    void OnGachaGetGoldenBallClick()
    {
        Debug.Log("OnGachaGetGoldenBallClick");

        LdbLogin ldb_Login = LDBManager.Instance.GetTable<LdbLogin>();
        NoahUnity.Noah.Instance.SetOfferWebViewOrientation(NoahUnity.Noah.Orientation.Landscape);
        NoahUnity.Noah.Instance.OfferGlobalOrientation(ldb_Login.User_id.ToString(), null);
    }

    /// <summary>
    /// Maps each manage id to its master player id through LdbMyPlayer, keeping the input order and
    /// length; an empty input gives an empty array.
    /// </summary>
    public static int[] ConvertManageIdToMasterId(long[] playerMngIdArray)
    {
        int nArraySize = playerMngIdArray.Length;

        int[] masterIdArray = new int[nArraySize];

        LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();

        int nIndex = 0;
        foreach (long manageId in playerMngIdArray)
        {
            LdbMyPlayer.MyPlayer myPlayer = ldbMyPlayer.GetPlayerByMngId(manageId);
            masterIdArray[nIndex++] = myPlayer.player_id;
        }

        return masterIdArray;
    }

    public void SetColliderMask(bool _set)
    {
        if (null != go_collider_mask)
        {
            go_collider_mask.SetActive(_set);
        }
    }

#region CommonTab
    /// <summary>
    /// Comparer for List.Sort, ascending by order; orders 3 and 5 return -2, so 3 comes first.
    /// </summary>
    int GachaSortByOrder(LdbGacha.Gacha _item_A, LdbGacha.Gacha _item_B)
    {
        return _item_A.order - _item_B.order;
    }

    void TouchCommonTab()
    {
        ChangeTab(GachaTabType.FreeAndTicket);
    }

    /// <summary>
    /// Switches tabs only when the limited tab has entries; otherwise it shows the empty-tab
    /// message and keeps the current tab. The member and daily handlers follow the same rule.
    /// </summary>
    void TouchLimitedTab()
    {
        if (gos_limited_gacha_ui.Count > 0)
        {
            ChangeTab(GachaTabType.GB);
        }
        else
        {
            GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            ui_popup_message pum010 = go.GetComponent<ui_popup_message>();
            pum010.SetMessage(GachaTop.TEXT_NO_LIMITED_ITEM_MESSAGE);
            go.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    void TouchMemberTab()
    {
        if (gos_member_gacha_ui.Count > 0)
        {
            ChangeTab(GachaTabType.Premium);
        }
        else
        {
            GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            ui_popup_message pum010 = go.GetComponent<ui_popup_message>();
            pum010.SetMessage(GachaTop.TEXT_NO_MEMBER_ITEM_MESSAGE);
            go.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    void TouchDailyTab()
    {
        if (gos_daily_gacha_ui.Count > 0)
        {
            ChangeTab(GachaTabType.Daily);
        }
        else
        {
            GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            ui_popup_message pum010 = go.GetComponent<ui_popup_message>();
            pum010.SetMessage(GachaTop.TEXT_NO_DAILY_ITEM_MESSAGE);
            go.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    /// <summary>
    /// Gives the selected tab z -3 and pushes the others back, colors it white and the rest grey,
    /// shows its panel, and starts WaitComm for its list the first time that tab is chosen. The
    /// very first call comes from Init, when all four load flags are still true, and reuses Init's
    /// waiting popup; later first visits open a new popup, which WaitComm closes.
    /// </summary>
    void ChangeTab(GachaTabType type)
    {
        if (type == GachaTabType.FreeAndTicket)
        {
            // TAB色変更と前有階層コントロール
            CommonTab.transform.localPosition = new Vector3(0f, 0f, -3f);
            LimitedTab.transform.localPosition = new Vector3(0f, 0f, -2f);
            MemberTab.transform.localPosition = new Vector3(0f, 0f, -1f);
            DailyTab.transform.localPosition = new Vector3(0f, 0f, 0f);
            ChangeColor(CommonTab, Color.white, 0);
            ChangeColor(LimitedTab, Color.grey, 1);
            ChangeColor(MemberTab, Color.grey, 2);
            ChangeColor(DailyTab, Color.grey, 3);

            // パネル制御
            CommonPanel.SetActive(true);
            LimitedPanel.SetActive(false);
            MemberPanel.SetActive(false);
            DailyPanel.SetActive(false);

            // 初回通信の場合
            if (common_load_flag && limited_load_flag && member_load_flag && daily_load_flag)
            {
                StartCoroutine(WaitComm(gos_common_gacha_ui));
                common_load_flag = false;
            }
            // コモンの読み込みはまだ行われてない
            else if (common_load_flag)
            {
                StartCoroutine(WaitComm(gos_common_gacha_ui));
                common_load_flag = false;

                // ポップアップ表示
                GameObject go = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
                if (null != go)
                {
                    this.pp_waiting = go.GetComponent<ui_popup_waiting>();
                }
            }
        }
        else if (type == GachaTabType.GB)
        {
            // TAB色変更と前有階層コントロール
            CommonTab.transform.localPosition = new Vector3(0f, 0f, -2f);
            LimitedTab.transform.localPosition = new Vector3(0f, 0f, -3f);
            MemberTab.transform.localPosition = new Vector3(0f, 0f, -1f);
            DailyTab.transform.localPosition = new Vector3(0f, 0f, 0f);
            ChangeColor(CommonTab, Color.grey, 0);
            ChangeColor(LimitedTab, Color.white, 1);
            ChangeColor(MemberTab, Color.grey, 2);
            ChangeColor(DailyTab, Color.grey, 3);

            // パネル制御
            CommonPanel.SetActive(false);
            LimitedPanel.SetActive(true);
            MemberPanel.SetActive(false);
            DailyPanel.SetActive(false);

            // まだ通信してない場合
            if (common_load_flag && limited_load_flag && member_load_flag && daily_load_flag)
            {
                StartCoroutine(this.WaitComm(this.gos_limited_gacha_ui));
                this.limited_load_flag = false;
            }
            // Once the first-call branch above has cleared the flag, this check is false, so
            // WaitComm starts only once.
            if (limited_load_flag)
            {
                StartCoroutine(this.WaitComm(this.gos_limited_gacha_ui));
                this.limited_load_flag = false;

                // ポップアップ表示
                GameObject go = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
                if (null != go)
                {
                    this.pp_waiting = go.GetComponent<ui_popup_waiting>();
                }
            }
        }
        else if (type == GachaTabType.Premium)
        {
            // TAB色変更と前有階層コントロール
            CommonTab.transform.localPosition = new Vector3(0f, 0f, -2f);
            LimitedTab.transform.localPosition = new Vector3(0f, 0f, -1f);
            MemberTab.transform.localPosition = new Vector3(0f, 0f, -3f);
            DailyTab.transform.localPosition = new Vector3(0f, 0f, 0f);
            ChangeColor(CommonTab, Color.grey, 0);
            ChangeColor(LimitedTab, Color.grey, 1);
            ChangeColor(MemberTab, Color.white, 2);
            ChangeColor(DailyTab, Color.grey, 3);

            // パネル制御
            CommonPanel.SetActive(false);
            LimitedPanel.SetActive(false);
            MemberPanel.SetActive(true);
            DailyPanel.SetActive(false);

            // まだ通信してない場合
            if (common_load_flag && limited_load_flag && member_load_flag && daily_load_flag)
            {
                StartCoroutine(this.WaitComm(this.gos_member_gacha_ui));
                this.member_load_flag = false;
            }
            if (this.member_load_flag)
            {
                StartCoroutine(this.WaitComm(this.gos_member_gacha_ui));
                this.member_load_flag = false;
                // ポップアップ表示
                GameObject go = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
                if (null != go)
                {
                    this.pp_waiting = go.GetComponent<ui_popup_waiting>();
                }
            }

        }
        else if (type == GachaTabType.Daily)
        {
            // TAB色変更と前有階層コントロール
            CommonTab.transform.localPosition = new Vector3(0f, 0f, -2f);
            LimitedTab.transform.localPosition = new Vector3(0f, 0f, -1f);
            MemberTab.transform.localPosition = new Vector3(0f, 0f, 0f);
            DailyTab.transform.localPosition = new Vector3(0f, 0f, -3f);
            ChangeColor(CommonTab, Color.grey, 0);
            ChangeColor(LimitedTab, Color.grey, 1);
            ChangeColor(MemberTab, Color.grey, 2);
            ChangeColor(DailyTab, Color.white, 3);

            // パネル制御
            CommonPanel.SetActive(false);
            LimitedPanel.SetActive(false);
            MemberPanel.SetActive(false);
            DailyPanel.SetActive(true);

            // まだ通信してない場合
            if (common_load_flag && limited_load_flag && member_load_flag && daily_load_flag)
            {
                StartCoroutine(this.WaitComm(this.gos_daily_gacha_ui));
                this.daily_load_flag = false;
            }
            if (daily_load_flag)
            {
                StartCoroutine(this.WaitComm(this.gos_daily_gacha_ui));
                this.daily_load_flag = false;
                // ポップアップ表示
                GameObject go = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
                if (null != go)
                {
                    this.pp_waiting = go.GetComponent<ui_popup_waiting>();
                }
            }

        }
    }

    /// <summary>
    /// Colors every UIWidget under the tab. Widgets named Line instead get
    /// TAB_LINE_COLOR[lineColorIndex] multiplied by the color channel by channel: with Color.grey
    /// (0.5, 0.5, 0.5, 1), a line color of (1, 0.8, 0.2, 1) becomes (0.5, 0.4, 0.1, 1).
    /// TAB_LINE_COLOR needs at least four entries, since ChangeTab passes indexes 0 to 3.
    /// </summary>
    public void ChangeColor(GameObject go, Color color, int lineColorIndex)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
        {
            if (widget.name.Equals("Line"))
            {
                Color c = TAB_LINE_COLOR[lineColorIndex];
                c.r *= color.r;
                c.g *= color.g;
                c.b *= color.b;
                c.a *= color.a;
                widget.color = c;
            }
            else
            {
                widget.color = color;
            }
        }
    }
    #endregion CommonTab

    /// <summary>
    /// Scrolls the list's clipping panel so the restored entry is in view. It moves the panel by
    /// -buzz and the clip center by +buzz, which shifts the content while the visible window stays
    /// put. It returns unchanged when the list is null, no restore position was found, or the panel
    /// or its UIPanel is missing.
    /// </summary>
    private void CueingPosition(List<GameObject> gos_gacha_ui, float restore_position)
    {
        // リボーン & 外部プレミアム遷移位置調整
        if (null == gos_gacha_ui)
        {
            return;
        }
        if (restore_position == float.MaxValue)
        {
            return;
        }

        GameObject go = this.go_clipping;
        if (gos_gacha_ui == this.gos_limited_gacha_ui)
        {
            go = this.go_clipping_limited;
        }
        else if (gos_gacha_ui == this.gos_member_gacha_ui)
        {
            go = this.go_clipping_member;
        }
        else if (gos_gacha_ui == this.gos_daily_gacha_ui)
        {
            go = this.go_clipping_daily;
        }

        if (null == go)
        {
            return;
        }

        UIPanel panel = go.GetComponent<UIPanel>();
        if (null == panel)
        {
            return;
        }

        float buzz_position_y = restore_position - 192f;

        Vector3 restore_local_position_y = panel.transform.localPosition;

        // When panel y minus buzz is negative, buzz becomes 0 and nothing scrolls; for example,
        // restore 300 with panel y 0 gives buzz 108, so there is no scroll.
        if (restore_local_position_y.y - buzz_position_y < 0)
        {
            buzz_position_y = 0;
        }

        // For every list except the limited one, the scroll is capped. The content height comes
        // from NGUIMath.CalculateRelativeWidgetBounds of the panel's first child.
        if ((restore_local_position_y.y - buzz_position_y) > 0 && gos_gacha_ui != this.gos_limited_gacha_ui)
        {
            // コモン&プレミアム&プライベートタブ
            // 枠の下端がクリップ範囲の下端より上に来る場合は下端に合わせる
            Transform content = panel.gameObject.transform.GetChild(0).transform;
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(content);
            float content_height = b.size.y;
            // Compares the content's bottom (its y minus the bounds height) with the clip's bottom
            // after the scroll (clip y plus buzz minus half the clip height). If the content's
            // bottom would sit higher, buzz is set so that the two coincide.
            if (content.localPosition.y - content_height > panel.clipRange.y + buzz_position_y - panel.clipRange.w / 2f)
            {
                buzz_position_y = content.localPosition.y - content_height + panel.clipRange.w / 2f - panel.clipRange.y;
            }
        }

        // Example on the limited tab: panel y 0 and restore -500 give buzz -692, so the panel
        // moves to 692 and the clip center to -692.
        restore_local_position_y.y += -buzz_position_y;

        panel.transform.localPosition = restore_local_position_y;

        Vector4 cr = panel.clipRange;
        cr.y += buzz_position_y;
        panel.clipRange = cr;
    }


    /// <summary>
    /// For an entry with additional_button_flag 1, the first gacha_list entry whose gacha_id equals
    /// additional_id is passed as its partner. Without a match, or with any other flag, the entry
    /// loads alone.
    /// </summary>
    private void GachaLoadResources(GachaUiBase gacha_ui, LdbGacha.Gacha gacha)
    {
        if (gacha.additional_button_flag == 1)
        {   //もう片方のボタンを表示する場合    基本的にTOPで使用
            foreach (LdbGacha.Gacha gacha_vacuume in gacha_list)
            {
                if (gacha_vacuume.gacha_id == gacha.additional_id)
                {
                    gacha_ui.LoadResources(gacha, gacha_vacuume);
                    return;
                }
            }
        }
        //基本的には単独でロード
        gacha_ui.LoadResources(gacha);
    }

    //セカンダリーの広告として表示されるべきものがあるか（基本的にチケットガチャの消費体力ガチャにある替え玉ガチャＯＲその逆
    private bool CheckSecondaryDisplayUI(LdbGacha.Gacha gacha)      
    {
        // Returns true when some gacha_list entry is this entry's partner (its gacha_id equals
        // additional_id) and has display 1, IsOpen passes for this entry's gacha_id, and the
        // partner is unlimited (play_count_max 0 or less) or has plays left, such as 2 of 3 used.
        // In every other case it returns false, including when no partner exists.
        foreach (LdbGacha.Gacha gacha_vacuume in gacha_list)
        {  //対象のガチャが二次広告のガチャとして設定されているかどうか
            if (gacha_vacuume.gacha_id == gacha.additional_id
                //表示中か　かつ　オープン中か
                && gacha_vacuume.display == 1
                && ldb_gacha.IsOpen((LdbGacha.GachaId)gacha.gacha_id))
            {
                //二次広告ガチャの無制限か
                if (gacha_vacuume.play_count_max <= 0) {
                    return true;
                }
                else if (gacha_vacuume.play_count < gacha_vacuume.play_count_max) {
                    return true;
                }
            }
        }
        return false;
    }

    //■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■■ 割引用UI表示
    [SerializeField] public GachaDailyTutorial_1 daily_gacha_tutorial_1 = null;
    [SerializeField] public GachaDailyTutorial_2 daily_gacha_tutorial_2 = null;
    [SerializeField] public GachaDailyTutorial_3 daily_gacha_tutorial_3 = null;
    [SerializeField] public GachaDailyTutorial_4 daily_gacha_tutorial_4 = null;
    [SerializeField] public GachaDailyTutorial_5 daily_gacha_tutorial_5 = null;

    /// <summary>
    /// Started from WaitComm with daily_tab_at_3tab or daily_tab_at_4tab, depending on the tab set.
    /// </summary>
    [SerializeField] public GachaDailyReleaseTutorial daily_gacha_release_tutorial = null;
    [SerializeField] public GameObject daily_tab_at_3tab;
    [SerializeField] public GameObject daily_tab_at_4tab;

    /// <summary>
    /// Set when a discount notice has to wait for an open dialog; Update shows the notice once no
    /// dialog remains.
    /// </summary>
    public bool do_refresh_because_discount_change = false;
    /// <summary>
    /// Text for that notice, chosen in Update depending on whether another pass took over or all
    /// passes ended.
    /// </summary>
    private string discount_change_message = string.Empty;

    public UnityEngine.GameObject[] expectMenu;
    public UnityEngine.GameObject[] scrollBars;     //gacha tab上部のスクロールバーの表記
    /// <summary>
    /// Activated by SetDiscountUI.
    /// </summary>
    public UnityEngine.GameObject[] gos_DiscountUI;
    public UISprite discount_now_sprite;
    public UILabel  discountCondition_Label;
    public GameObject detail_button;                //not in use

    public UILabel timer_Label;
    TimeSpan span_toLimit_fromNow;
    /// <summary>
    /// Limit of the applied pass, set by SetDiscountTimer; until then it holds DateTime.MinValue,
    /// so CheckDiscount shows the no-pass message.
    /// </summary>
    public DateTime endTime;
    bool isdiscounting = false;
    /// <summary>
    /// Distance SetDiscountUI moves each expectMenu object down.
    /// </summary>
    float expectMenu_down_value = 50.0f;

    /// <summary>
    /// Y that each tutorial comment gives the secretary.
    /// </summary>
    float secretary_pos_y = -300.0f;

    LdbUser  ldb_user = null;
    LdbGacha ldb_gacha = null;

    /// <summary>
    /// LdbMessage ids for the four tutorial comments, used in the order 210, 211, 213, 212.
    /// </summary>
    const int tutorial_msg_01 = 210;
    const int tutorial_msg_02 = 211;
    const int tutorial_msg_03 = 213;
    const int tutorial_msg_04 = 212;

    /// <summary>
    /// Makes room for the discount bar. Each expectMenu object moves down by expectMenu_down_value,
    /// and any child named Gacha Clip gets a fixed NGUI clip range of center (310, -215) and size
    /// 680 by 460. The scroll bars shrink to 0.9 height, and each discount object is activated.
    /// </summary>
    private void SetDiscountUI()
    {
        //トップ表示をずらす

        if (this.expectMenu != null && this.expectMenu.Length != 0)
        {
            for (int i = 0; i < this.expectMenu.Length; i++)
            {
                this.expectMenu[i].transform.localPosition -= new UnityEngine.Vector3(0, this.expectMenu_down_value, 0);
                if (this.expectMenu[i].transform.Find("Gacha Clip") != null)
                {
                    this.expectMenu[i].transform.Find("Gacha Clip").GetComponent<UIPanel>().clipRange = new UnityEngine.Vector4(310, -215, 680, 460);
                }
            }
        }

        for (int i = 0; i < this.scrollBars.Length; i++)
        {
            this.scrollBars[i].transform.localScale = new UnityEngine.Vector3(1f, 0.9f, 1);
        }

        for (int u = 0; u < this.gos_DiscountUI.Length; u++)
        {
            this.gos_DiscountUI[u].SetActive(true);
        }
    }

    /// <summary>
    /// Opens the discount detail popup while the applied pass has not ended; otherwise it opens a
    /// message popup saying that no pass applies.
    /// </summary>
    public void CheckDiscount()
    {
        if (endTime >= ldb_user.GetNow())
        {
            UnityEngine.GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_discount", new UnityEngine.Vector3(0f, 0f, -15f), this);
            ui_popup_discount script = go.GetComponent<ui_popup_discount>();
            script.Init();
        }
        else
        {
            UnityEngine.GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new UnityEngine.Vector3(0f, 0f, -15f), this);
            ui_popup_message pum1 = go.GetComponent<ui_popup_message>();
            pum1.SetTitle("ガチャ割引詳細", false, 0);
            pum1.SetMessage("現在適用されているガチャ割引パスはありません。");
            go.GetComponent<ResizePopup>().SizeToFit();
        }
    }

    /// <summary>
    /// Reads the pass flagged applying, stores its limit in endTime, and writes the remaining time
    /// and the rate. The hours include whole days and are padded to at least three digits, so 1 day
    /// 2 h 3 min 4 s gives 026:03:04. The [FFFF00]…[-] tags are NGUI color markup that shows the
    /// rate and condition in yellow.
    /// </summary>
    private void SetDiscountTimer()
    {
        LdbGbDiscount ldc = LDBManager.Instance.GetTable<LdbGbDiscount>();
        List<LdbGbDiscount.OWN_PASS> list = ldc.OwnPasses;
        LdbGbDiscount.OWN_PASS passData = list.Find(x => x.applying == true);
        this.endTime = passData.limit;
        this.span_toLimit_fromNow = this.endTime - this.ldb_user.GetNow();
        int Hours = (this.span_toLimit_fromNow.Days * 24) + this.span_toLimit_fromNow.Hours;
        string timeString = "あと " + string.Format("{0:D3}:{1:D2}:{2:D2}", Hours, this.span_toLimit_fromNow.Minutes, this.span_toLimit_fromNow.Seconds);
        this.timer_Label.text = timeString;
        this.discountCondition_Label.text = "割引率：   [FFFF00]" + passData.backpre + "%[-]\n適用条件：[FFFF00]10GB以上のガチャ[-]";
        
    }

    // Update is called once per frame
    void Update()
    {
        // While a discount is active, the label is refreshed every frame. Once endTime passes,
        // expired passes are flagged not applying. The unexpired pass with the highest backpre
        // becomes applying, ties going to the later entry because the comparison is >=, and the
        // timer restarts from it. With no unexpired pass, the label shows zero in grey and the
        // countdown stops. Either way a notice follows.
        if (this.isdiscounting)
        {
            DateTime nowTime = ldb_user.GetNow();

            if (this.endTime >= nowTime)
            {
                this.span_toLimit_fromNow = this.endTime - nowTime;
                int Hours = (this.span_toLimit_fromNow.Days * 24) + this.span_toLimit_fromNow.Hours;

                string timeString = "あと " + string.Format("{0:D3}:{1:D2}:{2:D2}", Hours, this.span_toLimit_fromNow.Minutes, this.span_toLimit_fromNow.Seconds);
                this.timer_Label.text = timeString;
            }
            else
            {
                //現在のガチャ割引を取得
                LdbGbDiscount ldc   = LDBManager.Instance.GetTable<LdbGbDiscount>();
                int           count = 0;
                for (int i = 0; i < ldc.OwnPasses.Count; i++)
                {
                    if (ldc.OwnPasses[i].limit >= nowTime)
                    {
                        count++;
                    }
                }
                if (count > 0)
                {
                    LdbGbDiscount.OWN_PASS backpallet     = null;
                    int                    nowbackprecent = -1;

                    //持っているガチャ割引で残り時間のあるものを抽出
                    for (int i = 0; i < ldc.OwnPasses.Count; i++) 
                    {
                        if (ldc.OwnPasses[i].limit < nowTime) //現在の残り時間がなかったら
                        {
                            ldc.OwnPasses[i].applying = false;
                        }
                        else if(ldc.OwnPasses[i].backpre >= nowbackprecent)
                        {
                            backpallet = ldc.OwnPasses[i];
                            nowbackprecent = ldc.OwnPasses[i].backpre;
                        }
                    }
                    if (backpallet != null)
                    {
                        backpallet.applying = true;
                    }
                    this.SetDiscountTimer();
                    this.discount_change_message = "適用中のガチャ割引パスの残り時間が切れたため、\nパスの割引率が変更されました";
                }
                else
                {
                    this.discount_now_sprite.spriteName = "txt_gb_waribiki";
                    string suspendString = "[808080]あと 000:00:00[-]";
                    this.timer_Label.text = suspendString;
                    this.isdiscounting = false;

                    this.discount_change_message = "ガチャ割引パスの残り時間が切れました";
                }

                DiscountPassStatusIsChangeOrExpired();
            }
        }

        // Deferred notice from DiscountPassStatusIsChangeOrExpired, shown on the first frame with
        // no dialog open.
        if (do_refresh_because_discount_change && !IsDialogExists())
        {
            do_refresh_because_discount_change = false;

            this.ShowDiscountPassStatusIsChangeOrExpired();
        }

        base.Update();
    }

    /// <summary>
    /// Shows the notice now, defers it through do_refresh_because_discount_change while a dialog is
    /// open, or drops it while the sequence is changing.
    /// </summary>
    private void DiscountPassStatusIsChangeOrExpired()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        if (this.IsDialogExists())
        {
            do_refresh_because_discount_change = true;
            return;
        }

        this.ShowDiscountPassStatusIsChangeOrExpired();
    }

    /// <summary>
    /// The popup's button calls ForceRefresh, which changes to the ui_gacha sequence with
    /// force_gacha_communication set.
    /// </summary>
    private void ShowDiscountPassStatusIsChangeOrExpired()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }

        UnityEngine.GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new UnityEngine.Vector3(0f, 0f, -15f), this);
        ui_popup_message pum1 = go.GetComponent<ui_popup_message>();
        pum1.SetMessage(discount_change_message);
        
        go.GetComponent<OneButtonPopup>().onTouchButton = this.ForceRefresh;        
        go.GetComponent<ResizePopup>().SizeToFit();
    }

    /// <summary>
    /// A dialog counts as open when gachaDialogPanel is shown or any active SeqPopup exists in the
    /// scene; FindObjectOfType returns only active objects.
    /// </summary>
    private bool IsDialogExists()
    {
        bool is_dialog_exist = false;

        if (null != this.gachaDialogPanel)
        {            
            is_dialog_exist = this.gachaDialogPanel.IsShown();
        }

        SeqPopup exist_popup = UnityEngine.Object.FindObjectOfType(typeof(SeqPopup)) as SeqPopup;

        return is_dialog_exist || (null != exist_popup);
    }

    /// <summary>
    /// Sets the static flag that the next Start reads, so Init fetches gacha info again even when
    /// the last fetch is recent.
    /// </summary>
    private void ForceRefresh()
    {
        force_gacha_communication = true;
        SequenceManager.Instance.ChangeSequence("ui_gacha", true, false);
    }


    //others
    public static bool force_gacha_communication = false;

    /// <summary>
    /// Static, so it keeps the previous screen's name across GachaTop instances; Start updates it
    /// and TouchBackButton reads it.
    /// </summary>
    private static string prebPrefabName = "ui_mypage";

}
