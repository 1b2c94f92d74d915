// イクセレーションバトル2014 : セレクトパネル
using System.Collections.Generic;
using UnityEngine;

/*** 説明 : IKB_SelectPanel
 
	イクセレーションバトルのセレクト画面を制御する。

 説明終わり ***/
public class IKB_SelectPanel : SeqBase
{
    /// <summary>
    /// Each drag item found in the main table's boxes has its parent reset to this team panel, but
    /// only when OnFinishMakeTeamPanel runs while this panel is active in the hierarchy.
    /// </summary>
    [SerializeField]
    IKB_TeamPanel teamPanel = null;		// セレクトパネルで選択されたメンバー・チームパネル側のメンバーに設定される。

    // 育成のタイトル
    public GameObject TitleRoot = null;
    // 育成のタイトル
    public GameObject baikyakuSelectTitle = null;	// 売却セレクトタイトル
    public GameObject ikuseiSelectTitle = null;     // 育成セレクトタイトル
    public GameObject kakuseiSelectTitle = null;    // 覚醒セレクトタイトル
    public GameObject skillSyuutokuSelectTitle = null;  // スキル習得セレクトタイトル
    // 覚醒コーチに関する警告メッセージ
    // 説明文自体はPrefab側の"KakuseiCoachDetailLabel"で指定する
    public string kakuseiCoachWarning;	

	/// <summary>
	/// InitMainTable adds no boxes to this table; it takes the IKB_SelectBox children already under
	/// it, sorts them by name and uses them as the main select boxes.
	/// </summary>
	public GameObject selectTable = null;			// メインテーブル
	/// <summary>
	/// InitTourokuTables adds one copy of this prefab under tableParent for each of the
	/// numberOfTables tables. The root needs a UITable, and a UIDragPanelContents on it, if
	/// present, is tied to the shared draggable panel.
	/// </summary>
	public GameObject selectTableTourokuPrefab = null;	// メンバー登録テーブル縦持ちプレハブ
	public GameObject selectBoxPrefab = null;		// セレクトボックスプレハブ
	/// <summary>
	/// AddCoachesToMainTable adds one instance of this prefab for each distinct coach id. Once
	/// master data is found, the code uses its BoxCollider, IKB_IconPlayer and playerIconTypeC
	/// without null checks.
	/// </summary>
	public GameObject iconPlayerPrefab = null;		// プレイヤーアイコンプレハブ

	/// <summary>
	/// Awake reads the UIDraggablePanel from this object. Update then pins its local y and z to
	/// selectClipOffset every frame, so only x can change.
	/// </summary>
	public GameObject tableParent = null;			// セレクトテーブルの親

	/// <summary>
	/// SetScreenUI hides the button panel and both arrows for every mode, then shows them again
	/// only in Touroku mode.
	/// </summary>
	public GameObject buttonPanel = null;			// 登録画面用ボタンパネル左右スクロールボタン表示非表示制御
	public GameObject nextButton = null;
	public GameObject prevButton = null;

	/// <summary>
	/// ChangeTab and ChangeStartBenchTab swap the two tab roots: the shown one is put at local y 0
	/// and the other at y 560.
	/// </summary>
	public GameObject touroku_common_tab;			// 登録メンバー上段テーブル
	public GameObject touroku_bench_tab;			// 登録メンバー下段テーブル
	public GameObject AddBenchPrefab = null;		// ベンチ枠追加ボタンプレハブ

	/// <summary>
	/// Update rewrites this label every frame from LdbUser.GetDispMoney, but only while the label's
	/// own GameObject is active.
	/// </summary>
	public UILabel moneyLabel = null;				// お金ラベル
	public UILabel numPlayerLabel = null;           // 選択済み選手インデックス
	public UILabel numPlayerTotalLabel = null;      // 選択済み選手数　

	public Ikusei_Popup ikuseiPopup = null;			// 育成ポップアップ
	public BaikyakuPopup baikyakuPopup = null;   // 売却ポップアップ
	public Touroku_Popup tourokuPopup = null;		// 登録ポップアップ
    /// <summary>
    /// InitTourokuTables assigns this object as both the drag and the drop sync object of every
    /// touroku box highlight.
    /// </summary>
    public GameObject dragDropHighlightSyncObj = null;	// ハイライト同期オブジェクト

    // メンバスワップ用ダミータブ
    public GameObject TabCommon = null;				// 登録メンバー上段ダミー
    public GameObject TabBench = null;				// 登録メンバー下段ダミー

	// 行内で最大4体まで表示する。(このテーブルに入る人数。)
	int boxesPerTable = 4;
    /// <summary>
    /// Three tables of four boxes make twelve boxes. Since only eleven are counted here, the
    /// twelfth box created is made invisible and renamed as a ghost.
    /// </summary>
    int totalBoxes = 11;
    /// <summary>
    /// The first time the bench tab is shown, by ChangeTab or ChangeStartBenchTab, this flag is
    /// cleared and the bench tutorial starts, so the tutorial starts at most once per instance.
    /// </summary>
    bool first_bench_flag = true;
    /// <summary>
    /// Cleared on the first switch to the common tab whatever the screen mode, so the common
    /// tutorial starts only if that first switch happens in Touroku mode.
    /// </summary>
    bool first_common_flag = true;

    /// <summary>
    /// Sizes selectBoxArrayTouroku and bounds every table loop. It is also the upper clamp in the
    /// next-table checks, so nextIndex equal to this value means there is no next table.
    /// </summary>
    int numberOfTables = 3;

	// 歯車とドラッグドロップ時変更後に再描画するためにメンバへ登録
	private GameObject mainTable;

	/// <summary>
	/// Zero-based index into tableList. It starts at 0, and only ScrollNextTable and
	/// ScrollPrevTable change it, at the moment a spring starts rather than when it finishes.
	/// </summary>
	private int currentTableIndex;
	/// <summary>
	/// Update keeps the panel's current local x here and moves the previous distinct x into
	/// lastOffsetX. CenterOnNearestTable reads the pair as the direction of the last drag movement.
	/// </summary>
	private float currentOffsetX = 0f;
	private float lastOffsetX = 0f;
	/// <summary>
	/// Horizontal spacing between touroku tables. InitTourokuTables places them at 0, 496 and 992,
	/// and RepositionTourokuTable2 later moves them to 72, 568 and 1064.
	/// </summary>
	private float offsetBetweenTables = 496f;
	/// <summary>
	/// Rest offset of tableParent. Its y and z are pinned every frame, and its x is added to each
	/// table's negated x to get the spring target for that table.
	/// </summary>
	private Vector3 selectClipOffset = new Vector3(72f, -10f, -1f);

	/// <summary>
	/// Touroku table roots in creation order; tableList[i] is the table for index i in the
	/// navigation code.
	/// </summary>
	private List<GameObject> tableList = null;
	/// <summary>
	/// Main-table boxes sorted by name. AddCoachesToMainTable fills them in this order, and
	/// ReduceSelectPanel packs icons toward the front of it.
	/// </summary>
	private List<GameObject> selectBoxList = null;
	/// <summary>
	/// One list per touroku table, holding that table's boxes, ghosts included, sorted by name.
	/// </summary>
	private List<GameObject>[] selectBoxArrayTouroku = null;

    UIDraggablePanel draggablePanel;

    /// <summary>
    /// Runs before Start, so draggablePanel is already set when InitTourokuTables hands it to each
    /// new table's UIDragPanelContents.
    /// </summary>
    void Awake() {
        draggablePanel = tableParent.GetComponent<UIDraggablePanel>();
        draggablePanel.onDragFinished = OnDragFinished;
        draggablePanel.repositionClipping = true;
    }

    // Use this for initialization
    void Start()
    {
        // The order matters: SetTourokuFormation walks tableList, which InitTourokuTables fills,
        // and the final position reset overrides any movement made while the tables were built.
        InitMainTable();
        InitTourokuTables();
        SetTourokuFormation(); // ポゼッションタブの作成
        tableParent.transform.localPosition = selectClipOffset;
    }

    /// <summary>
    /// Runs every frame. It records drag movement, refreshes the money label when the database
    /// manager exists, and holds tableParent to a horizontal-only position.
    /// </summary>
    void Update()
    {
        Vector3 ppos = draggablePanel.gameObject.transform.localPosition;
        // Only a change in x shifts the pair. For example, a panel at x -40 after -35 leaves
        // currentOffsetX -40 and lastOffsetX -35 until x moves again.
        if (currentOffsetX != ppos.x) {
            lastOffsetX = currentOffsetX;
            currentOffsetX = ppos.x;
        }

        if (LDBManager.Instance != null)
        {
            // マネー数更新
            int money = LDBManager.Instance.GetTable<LdbUser>().GetDispMoney();
            string moneyStr = money.ToString();
            if (moneyLabel != null && moneyLabel.gameObject.activeSelf) { moneyLabel.text = moneyStr; }
        }

        // Drags may only move the strip along x; y and z are forced back to the clip offset every
        // frame.
        Vector3 ltp = tableParent.transform.localPosition;
        ltp.y = selectClipOffset.y;
        ltp.z = selectClipOffset.z;
        tableParent.transform.localPosition = ltp;
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Invoked by the draggable panel when a drag ends. It snaps to a table first, because
    /// CenterOnNearestTable can change currentTableIndex before the button and mask states are
    /// worked out from it.
    /// </summary>
    void OnDragFinished()
    {
        print("OnDragFinished");
        CenterOnNearestTable();

        // With three tables and index 2, nextIndex becomes 3, which is not below 3, so Next is
        // disabled. With index 0, prevIndex becomes -1 and Prev is disabled.
        int nextIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(nextIndex < numberOfTables);
        int prevIndex = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prevIndex > -1);

        // The current table's visible boxes get ShowMask and its neighbours get HideMask. A table
        // two steps away keeps whatever mask state it had.
        EnableTourokuTableItems(currentTableIndex, true);
        if (nextIndex < numberOfTables) {
            EnableTourokuTableItems(nextIndex, false);
        }
        if (prevIndex > -1) {
            EnableTourokuTableItems(prevIndex, false);
        }

    }

    /// <summary>
    /// Set as SpringPanel.onFinished by the scroll methods. It recomputes the arrow and mask states
    /// for the index those methods already stored.
    /// </summary>
    void OnSpringFinished()
    {
        print("OnSpringFinished");
        int nextIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(nextIndex < numberOfTables);    
        int prevIndex = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prevIndex > -1);

        EnableTourokuTableItems(currentTableIndex, true);
        if (nextIndex < numberOfTables) {
            EnableTourokuTableItems(nextIndex, false);
        }
        if (prevIndex > -1) {
            EnableTourokuTableItems(prevIndex, false);
        }
    }

    /// <summary>
    /// Both arrows are reset before being enabled from currentTableIndex, so a stale enabled state
    /// from an earlier Touroku session is not carried over.
    /// </summary>
    void InitTourokuNaviButtons()
    {
        nextButton.GetComponent<UIButton>().isEnabled = false; // false -> normal
        prevButton.GetComponent<UIButton>().isEnabled = false; // false -> normal

        int nextIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(nextIndex < numberOfTables);
        int prevIndex = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prevIndex > -1);
    }

    void EnableNextButton(bool enable)
    {
        nextButton.GetComponent<UIButton>().isEnabled = enable;
    }

    void EnablePrevButton(bool enable)
    {
        prevButton.GetComponent<UIButton>().isEnabled = enable;
    }

    // メインテーブル選択ボックス作成
    void InitMainTable()
    {
        // Without both references the main table is never set up. mainTable then stays null, and
        // every main-table helper below skips its work.
        if (selectTable == null || selectBoxPrefab == null) {
            print("Script IKB_SelectPanelInit : selectTablePrefab or selectBoxPrefab not set.");
            return;
        }

        mainTable = selectTable;
        UITable table = mainTable.GetComponent<UITable>();
        // After each layout pass of this UITable, RepositionMainTable overwrites the positions it
        // chose with a fixed row.
        table.onReposition += RepositionMainTable;

        if (selectBoxList == null) {
            selectBoxList = new List<GameObject>();
        }

        // Only boxes already under the table are collected. Sorting by name below makes the list
        // order follow the numbering in the box names instead of hierarchy order.
        IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
        foreach (var box in selectBoxes) {
            box.gameObject.SetActive(true); // Active
            box.SetParentTable(table); // Set Parent.

            // BoxのZ軸を設定する
            Transform tform = box.transform;
            Vector3 lpos = tform.localPosition;
            // Boxes are placed at z -1, and coach icons added inside them are placed at z -2.
            lpos.z = -1.0f;
            tform.localPosition = lpos;

            // Main-table boxes get the drag, drop, hover and swap callbacks but no isDroppable
            // check, unlike the touroku boxes.
            IKB_DragDropContainer drag = box.gameObject.GetComponent<IKB_DragDropContainer>();
            if (drag != null) {
                drag.onDragContainer += OnDragSelectBox;
                drag.onDropContainer += OnDropSelectBox;
                drag.onHoverContainer += OnHoverSelectBox;
                drag.onSwapContainer += OnSwapSelectBox;
            }

            selectBoxList.Add (box.gameObject);
        }

        // Sort Select Box Collection
        selectBoxList.Sort(CompareListObjectsByName);
       
        // Asks the UITable to lay out again, which in turn calls RepositionMainTable.
        table.repositionNow = true;
    }
    
    // コーチだけ横幅中心寄せしてライン揃える
    public bool AddCoachesToMainTable(LdbMyPlayer.MyPlayer[] coachArray, LdbMyPlayer.MyPlayer[] requiredCoachArray)
    {
        // coachList collects each distinct coach id already handled, and the two count lists are
        // rebuilt for every new id. Empty input returns false, because coachFullCount stays 0.
        List<LdbMyPlayer.MyPlayer> coachNumList = new List<LdbMyPlayer.MyPlayer>();
        List<LdbMyPlayer.MyPlayer> requiredCoachNumList = new List<LdbMyPlayer.MyPlayer>();
        List<LdbMyPlayer.MyPlayer> coachList = new List<LdbMyPlayer.MyPlayer>();
        int coachFullCount = 0;
        int coachNotEnoughCount = 0;
        int selectBoxIndex = 0;

        // まとめて序盤に判定しとく
        EnableDragDropMainTable(false);
        // Every main-table box collider is turned off and highlights are cleared, so the coach
        // boxes cannot be dragged or dropped onto while they show coaches.
        HideHighlightMainTable();

        // Each distinct player_id in requiredCoachArray gets one box; later repeats of an id are
        // skipped, because coachList already holds it.
        foreach (LdbMyPlayer.MyPlayer requiredCoach in requiredCoachArray) {
            bool listed = false;
            foreach (LdbMyPlayer.MyPlayer c in coachList) {
                if (c.player_id == requiredCoach.player_id) {
                    listed = true;
                    break;
                }
            }
            if (listed) continue;

            // Boxes are used in sorted order with no bounds check, so selectBoxList needs at least
            // one box per distinct required coach id.
            GameObject mybox = selectBoxList[selectBoxIndex];
            coachNumList.Clear(); // リストを一度クリア
            requiredCoachNumList.Clear(); // リストを一度クリア
            // Only the counts of these two lists are used: how many times the id is required and
            // how many matching coaches the player owns.
            foreach (LdbMyPlayer.MyPlayer rc in requiredCoachArray) {
                if (rc.player_id == requiredCoach.player_id) {
                    requiredCoachNumList.Add(requiredCoach);
                }
            }
            foreach (LdbMyPlayer.MyPlayer c in coachArray) {
                if (c.player_id == requiredCoach.player_id) {
                    coachNumList.Add(c);
                }
            }

			// 重複排除用
			coachList.Add(requiredCoach);
            // コーチマネージャーIDリスト分表示
            int reqCount = requiredCoachNumList.Count; // 選択が必要なリストの数をリストから取得する
            int iconCount = coachNumList.Count; // 所持しているコーチの数をリストから取得する
            // For example, if A is required twice and owned once, 1 >= 2 fails and A counts as not
            // enough. If B is required once and owned twice, B counts as full.
            bool isCoachCountFull = (iconCount >= reqCount);
            if (isCoachCountFull) {
                coachFullCount++;
            } else {
                coachNotEnoughCount++;
            }

            // The icon is placed at z -2 inside its box, in front of the box at -1.
            GameObject go = NGUITools.AddChild(mybox, iconPlayerPrefab);
            Transform tform = go.transform;
            Vector3 lpos = tform.localPosition;
            lpos.z = -2.0f;
            tform.localPosition = lpos;

            // The icon starts with its collider off and gets it back only when master data exists,
            // so an icon with no master asset stays untappable and keeps the prefab's name.
            BoxCollider coll = go.GetComponent<BoxCollider>();
            if (coll != null) {
                coll.enabled = false;
            }

            PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(requiredCoach.player_id);
            if (pma != null) {
                string playerName = pma.name_l;
                go.name = playerName;
                coll = go.GetComponent<BoxCollider>();
                coll.enabled = true;

                IKB_IconPlayer icp = go.GetComponent<IKB_IconPlayer>();
                IKB_DragDropItem ddi = go.GetComponent<IKB_DragDropItem>();
                // Coach icons can only be tapped; the tap goes to OnTapCoach, and drag, drop,
                // hover and swap are all disabled.
                if (ddi != null) {
                    ddi.enableDrag = false;
                    ddi.enableDrop = false;
                    ddi.enableHover = false;
                    ddi.enableSwap = false;
                    ddi.enableTap = true;
                    ddi.onTapPlayerIcon = OnTapCoach;
                }

                bool is_Highlite = false;
                bool is_Tamashii = false;
                // is_mine is true when the coach's player_id equals its player_mng_id, the same
                // test OnTapCoach uses to choose how it opens the detail popup.
                bool is_mine = (requiredCoach.player_id == requiredCoach.player_mng_id);
                float apj = 0.0f;
                const bool uq = true;

                PlayerIconC pic = icp.playerIconTypeC;
                // コーチは魂アイコンなし
                Vector3 pos = pic.transform.localPosition;
                // The local position is saved before Init and restored after it, so the icon keeps
                // its place inside the box whatever Init does to the transform.
                pic.Init(requiredCoach.player_mng_id, is_Highlite, is_Tamashii, apj, is_mine, uq, false, false, -1, -1, true);
                pic.UseStudyingMaskSprite(true); // ぼりぼりサインを入れる
                pic.transform.localPosition = pos;

                // The warning reads owned count, a slash, required count, then
                // kakuseiCoachWarning, for example "1 / 2 " followed by the warning text.
                string msg = iconCount.ToString() + " / " + reqCount.ToString() + " " + kakuseiCoachWarning;
                pic.ShowWarning(true, msg);
                pic.SetFavoriteLock(false);

                // セレクトボックスでのマスク処理（コーチの分が埋まっているボックスにはマスクを後でかける処理があり、それを利用）
                if (!isCoachCountFull) pic.ShowMaskSprite(true);
            }

            selectBoxIndex++;
        }

        // True only when no coach id fell short and at least one id was processed. With A short
        // and B full, the result is false.
        bool result = coachNotEnoughCount == 0 && coachFullCount > 0; // 全ての覚醒コーチが揃っているかどうか
        return result;
    }

    // セレクトボックス内で、空いているものを取得
    public IKB_SelectBox GetEmptySelectBox()
    {
        // Returns the first box, in sorted name order, that has no IKB_IconPlayer child. It
        // returns null when every box is filled or the list was never built.
        IKB_SelectBox selectBox = null;
        if (selectBoxList != null) {
            foreach (GameObject go in selectBoxList) {
                IKB_IconPlayer icp = go.GetComponentInChildren<IKB_IconPlayer>();
                if (icp == null) {
                    selectBox = go.GetComponent<IKB_SelectBox>();
                    break;
                }
            }
        }
        return selectBox;
    }

    /// <summary>
    /// Returns the first main-table box whose icon has the given management id, or null if none
    /// does.
    /// </summary>
    public IKB_SelectBox GetSelectBox(long _player_manage_id)
    {
        IKB_SelectBox selectBox = null;
        if (selectBoxList != null) {
            foreach (GameObject go in selectBoxList) {
                IKB_IconPlayer icp = go.GetComponentInChildren<IKB_IconPlayer>();
                if (icp != null && icp.GetPlayerManageId() == _player_manage_id) {
                    selectBox = go.GetComponent<IKB_SelectBox>();
                    break;
                }
            }
        }
        return selectBox;
    }

    public List<long> GetSelectBoxPlayerList()
    {
        // Ids come back in box order and empty boxes are skipped, so list positions do not match
        // box positions once there are gaps.
        List<long> playerList = new List<long>();

        if (selectBoxList != null) {
            foreach (GameObject go in selectBoxList) {
                IKB_IconPlayer icp = go.GetComponentInChildren<IKB_IconPlayer>();
                if (icp != null) {
                    long PlayerManageId = icp.GetPlayerManageId();
                    playerList.Add(PlayerManageId);
                }
            }
        }

        return playerList;
    }

    public void RemoveCoachesFromMainTable()
    {
        // Removes every icon in the main-table boxes, not only coach icons.
        if (selectBoxList != null) {
            foreach (GameObject go in selectBoxList) {
                IKB_IconPlayer icp = go.GetComponentInChildren<IKB_IconPlayer>();
                if (icp != null) {
                    // DestroyImmediate removes the icon at once, so lookups run later in the same
                    // frame, such as GetEmptySelectBox, already see the box as empty.
                    DestroyImmediate(icp.gameObject);
                    icp = null;
                }
            }
        }
    }

    // 特定のプレイヤーをセレクトパネルから削除する
    public void RemovePlayerFromMainTable(long _player_manage_id)
    {
		// The loop does not stop at the first match, so every icon with this id is removed. The
		// gaps left behind stay until ReduceSelectPanel is called.
		if (selectBoxList != null) {
            foreach (GameObject go in selectBoxList) {
                IKB_IconPlayer icp = go.GetComponentInChildren<IKB_IconPlayer>();
                if (icp != null) {
                    if (icp.GetPlayerManageId() == _player_manage_id) {
                        DestroyImmediate(icp.gameObject);
                    }
                }
            }
        }
    }

	// セレクトパネル内密着配置
	public void ReduceSelectPanel() {
        if(selectBoxList == null) {
            return;
        }

        // This is a single forward pass, and each empty box pulls the icon from the nearest filled
        // box after it. Moving the icon leaves that box empty, so later passes fill it in turn.
        // A run of several empty boxes in a row is closed in one call.
        for (int i = 0; i < selectBoxList.Count; i++) {
            IKB_IconPlayer icp = selectBoxList[i].GetComponentInChildren<IKB_IconPlayer>();
            // An empty last box has no later box to pull from, so it is skipped.
            if (icp == null && i + 1 < selectBoxList.Count) {
                IKB_IconPlayer t_icp = null;
                // Searches forward until the first later box that holds an icon.
                for (int j = i + 1; j < selectBoxList.Count && t_icp == null; j++) {
                    t_icp = selectBoxList[j].GetComponentInChildren<IKB_IconPlayer>();
                }
                if (t_icp != null) {
                    Transform icpTrans = t_icp.transform;
                    // Reparenting moves the icon immediately, so when the loop later reaches the
                    // box it came from, that box is found empty and filled from further on.
                    icpTrans.parent = selectBoxList[i].transform;
                    Vector3 v = icpTrans.localPosition;
                    // x and y are zeroed to center the icon in its new box; z is kept, so a coach
                    // icon stays at -2.
                    v.x = v.y = 0;
                    icpTrans.localPosition = v;
                    // Lets NGUI know the widget's parent changed, so the widget re-resolves its
                    // panel under the new box.
                    NGUITools.MarkParentAsChanged(t_icp.gameObject);
                }
            }
        }

        // ハイライトを正常に適用しなおす
        foreach (var selectBoxGo in selectBoxList) {
            // Filled boxes lose their highlight, and empty boxes get the DRAG highlight. Both
            // kinds have their fukidashi hidden.
            IKB_IconPlayer icp = selectBoxGo.GetComponentInChildren<IKB_IconPlayer>();
            IKB_SelectBox sB = selectBoxGo.GetComponentInChildren<IKB_SelectBox>();

            if (null != sB) {
                if (icp != null) {
                    sB.HideDragDropHighlight ();
                    sB.HideFukidashi();
                } else {
                    sB.ShowDragDropHighlight (IKB_DragDropHighlight.HighlightDragEventType.DRAG);
                    sB.HideFukidashi();
                }
            }
        }
        return;
    }

	// 同じ選手が選択されているかどうか。
	public bool IsSetPartnerPlayer(long _player_manage_id)
    {
        // Checks only the main table; touroku tables and the bench are not searched.
        if (selectBoxList != null) {
            foreach (GameObject go in selectBoxList) {
                IKB_IconPlayer icp = go.GetComponentInChildren<IKB_IconPlayer>();
                if (icp != null) {
                    if (icp.GetPlayerManageId() == _player_manage_id) { 
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    // チームパネル側の準備が整ったら呼ばれる
    public void OnFinishMakeTeamPanel()
    {
		// Drag items are re-parented only while this panel is active in the hierarchy. The
		// bench-tab switch below happens either way.
		if(gameObject.activeInHierarchy) {
	        if (selectBoxList != null) {
	            foreach (GameObject go in selectBoxList) {
	                IKB_DragDropItem ddi = go.GetComponentInChildren<IKB_DragDropItem>();
	                if (ddi != null) {
	                    ddi.ResetParent(teamPanel);
	                }
	            }
	        }
		}

        // Either start flag in IKB_MainSetting opens on the bench tab. ChangeStartBenchTab is used
        // because it is the entry point meant for system calls.
        if (IKB_MainSetting.Instance.add_button_start_flag || IKB_MainSetting.Instance.slot_bench_start_flag)
        {
            ChangeStartBenchTab();
        }
    }

    /// <summary>
    /// Lays the boxes out as one row in sorted order. The first sits at x 63 and each next one 126
    /// to the right, giving 63, 189, 315, 441, all at y -71.
    /// </summary>
    void RepositionMainTable()
    {
        float MEMBER_LEFT_POS = 63.0f;
        Vector3 SELECTBOX_PAD = new Vector3(126.0f, 130.0f, 1f);

        if (selectBoxList == null) {
            return;
        }

        int count = selectBoxList.Count;
        IKB_SelectBox prevBox = null;

        for (int i = 0; i < count; i++) {
            GameObject obj = selectBoxList[i];
            IKB_SelectBox box = obj.GetComponent<IKB_SelectBox>();
            Vector3 tmpPos = box.transform.localPosition;

            if (i == 0) {
                tmpPos.x = MEMBER_LEFT_POS;
            }

            // Boxes after the first take their x from the previous box's x, which was already set
            // in this loop.
            if (prevBox) {
                Vector3 pad = SELECTBOX_PAD;
                tmpPos.x = prevBox.transform.localPosition.x + pad.x;
            }

            tmpPos.y = -71f;
            box.transform.localPosition = tmpPos;
            prevBox = box;

        }
    }

    void RepositionTourokuTable()
    {
        float MEMBER_LEFT_POS = 63.0f;
        Vector3 SELECTBOX_PAD = new Vector3(126.0f, 130.0f, 1f);

        for (int tableIndex = 0; tableIndex < numberOfTables; tableIndex++) {
            List<GameObject> selectBoxGameObjects = selectBoxArrayTouroku[tableIndex];
            int numSelectBoxes = selectBoxGameObjects.Count;
            IKB_SelectBox prevBox = null;

            for (int i = 0; i < numSelectBoxes; i++) {
                GameObject selectBoxGameObject = selectBoxGameObjects[i];
                IKB_SelectBox box = selectBoxGameObject.GetComponent<IKB_SelectBox>();
                Vector3 tmpPos = box.transform.localPosition;

                if (i == 0) {
                    tmpPos.x = MEMBER_LEFT_POS;
                }

                if (prevBox) {
                    Vector3 pad = SELECTBOX_PAD;
                    tmpPos.x = prevBox.transform.localPosition.x + pad.x;
                }
                
                tmpPos.y = -71f;
                box.transform.localPosition = tmpPos;
                prevBox = box;
            }
        }

        if (draggablePanel != null) {
            UIPanel panel = draggablePanel.gameObject.GetComponent<UIPanel>();
            Vector4 clipRange = panel.clipRange;
            clipRange.x = 252f;
            clipRange.y = -60f;
            panel.clipRange = clipRange;
        }

        tableParent.transform.localPosition = selectClipOffset;
    }

    /// <summary>
    /// Runs as the onReposition callback of every touroku table. It places the tables at x 72, 568
    /// and 1064 and sets the clip window to 480 by 180, centered at (320, -70).
    /// </summary>
    void RepositionTourokuTable2()
    {
        float PADDING = 72.0f;
        int tableCount = tableList.Count;

        // PADDING starts at 72 and grows by offsetBetweenTables after each table, so table i ends
        // up at 72 + 496 * i.
        for (int i = 0; i < tableCount; i++) {
            GameObject table = tableList[i];
            Vector3 tablePos = table.transform.localPosition;
            tablePos.x = PADDING;
            table.transform.localPosition = tablePos;
            PADDING += offsetBetweenTables;
        }

        if (draggablePanel != null) {
            UIPanel panel = draggablePanel.gameObject.GetComponent<UIPanel>();
            Vector4 clipRange = panel.clipRange;
            clipRange.x = 320f;
            clipRange.y = -70f;
            clipRange.z = 480f;
            clipRange.w = 180f;
            panel.clipRange = clipRange;

            // The panel's own x goes back to 0, the resting position for table 0, which gives a
            // spring target of -72 + 72 = 0.
            Vector3 clipPos = panel.gameObject.transform.localPosition;
            clipPos.x = 0f;
            panel.gameObject.transform.localPosition = clipPos;
            // SetScreenUI writes 0 to scale.x and this callback writes (1, 0, 0), so whichever of
            // the two runs last decides whether the strip can be dragged sideways.
            Vector3 sc = new Vector3(1f, 0f, 0f);
            draggablePanel.scale = sc;
        }
    }

    /// <summary>
    /// Compares two GameObjects by name in runs. Each name is split into runs of digits and
    /// non-digits, so "SelectBox 10" gives "SelectBox " and then "10".
    /// </summary>
    static int CompareListObjectsByName(object a, object b)
    {
        GameObject A = (GameObject)a;
        GameObject B = (GameObject)b;
 
        string x = A.name;
        string xp = B.name;
        int xpLength = xp.Length, xLength = x.Length;
        int xpLengthloop = 0, xLengthloop = 0;

        // Compares the names run by run, and the first run that differs decides the result.
        while (xpLengthloop < xpLength && xLengthloop < xLength) {
            char cxp = xp[xpLengthloop];
            char cx = x[xLengthloop];
            
            char[] subxp = new char[xpLength];
            int subxpIndex = 0;
            
            char[] subx = new char[xLength];
            int subxIndex = 0;

            // Collects characters while each one stays in the same digit or non-digit class as the
            // first character of the run, and stops at the end of the name.
            do {
                subxp[subxpIndex++] = cxp;
                xpLengthloop++;
                if (xpLengthloop < xpLength) cxp = xp[xpLengthloop];
                else break;
            } while (char.IsDigit(cxp) == char.IsDigit(subxp[0]));

            do {
                subx[subxIndex++] = cx;
                xLengthloop++;
                if (xLengthloop < xLength) cx = x[xLengthloop];
                else break;
            } while (char.IsDigit(cx) == char.IsDigit(subx[0]));
            
            string xps = new string(subxp);
            string xs = new string(subx);
            int resultSub;

            // When both runs start with a digit, they are parsed with int.Parse and compared as
            // numbers; otherwise they are compared with string.CompareTo.
            if (char.IsDigit(subxp[0]) && char.IsDigit(subx[0])) {
                int xpSub = int.Parse(xps);
                int xSub = int.Parse(xs);
                resultSub = xSub.CompareTo(xpSub);
            } else {
                resultSub = xs.CompareTo(xps);
            }

            if (resultSub != 0)
                return resultSub;          
        }
        
        // When every compared run is equal, the shorter name sorts first.
        return xLength - xpLength;
    }

    // 編成テーブルは選択される度に描画する
    public int NumberOfTourokuTables()
    {
        // Always 3, from numberOfTables; the number of tables does not depend on how many members
        // are registered.
        return numberOfTables;
    }

    // 登録用テーブル作成
    void InitTourokuTables()
    {
        // tableList is created even when the prefab check below fails, so later loops over it find
        // an empty list rather than null.
        if (tableList == null) {
            tableList = new List<GameObject>();
        }

        // 登録用作成テーブルの先付引数が無ければ作成しない
        if (selectTableTourokuPrefab == null || selectBoxPrefab == null) {
            print("Script IKB_SelectPanelInit : selectTableTourokuPrefab or selectBoxPrefab not set.");
            return;
        }
        // The per-table lists are created only once. If this method ran again, new boxes would be
        // added to the existing lists.
        if (selectBoxArrayTouroku == null) {
            selectBoxArrayTouroku = new List<GameObject>[numberOfTables];
            for (int i = 0; i < numberOfTables; i++) {
                selectBoxArrayTouroku[i] = new List<GameObject>();
            }
        }

        int usedBoxes = 0;
        for (int i = 0; i < numberOfTables; i++) {
            // Each new table is given the shared draggable panel, so dragging on its contents
            // scrolls the whole strip.
            GameObject tableGo = NGUITools.AddChild(tableParent, selectTableTourokuPrefab);
            UIDragPanelContents panelContents = tableGo.GetComponent<UIDragPanelContents>();
            if (panelContents) {
                panelContents.draggablePanel = draggablePanel;
            }

            tableList.Add(tableGo);

            // The name carries the table index; Touroku Table 0 is tableList[0].
            tableGo.name = "Touroku Table " + i.ToString();

            Transform tform = tableGo.transform;
            Vector3 lpos = tform.localPosition;
            // Starting x is 496 times the table index. RepositionTourokuTable2 later shifts every
            // table right by 72.
            lpos.x = offsetBetweenTables * i;
            lpos.z = 0f;
            tform.localPosition = lpos;

            UITable table = tableGo.GetComponent<UITable>();

            // テーブルに入れられるセレクトボックスの作成
            for (int j = 0; j < boxesPerTable; j++) {
                // Each box is named "SelectBox j" by its index within its table, because
                // SetTourokuFormation finds boxes by that exact name.
                GameObject go = NGUITools.AddChild(tableGo, selectBoxPrefab);
                go.GetComponent<IKB_SelectBox>().Init();
                go.SetActive(true);
                go.name = "SelectBox " + j.ToString();
                go.GetComponent<IKB_SelectBox>().SetParentTable(table);
                go.GetComponent<IKB_SelectBox>().SetPadding(1.0f);

                IKB_DragDropContainer drag = (go.gameObject.GetComponent<IKB_DragDropContainer>());
                if (drag != null) {
                    drag.onDragContainer += OnDragSelectBox;
                    drag.onDropContainer += OnDropSelectBox;
                    drag.onHoverContainer += OnHoverSelectBox;
                    // Only touroku boxes ask IsDroppableSelectBox before accepting a drop; the
                    // main-table boxes have no such check.
                    drag.isDroppable += IsDroppableSelectBox;
                    drag.onSwapContainer += OnSwapSelectBox;
                }

                IKB_DragDropHighlight highlight = (go.gameObject.GetComponent<IKB_DragDropHighlight>());
                if (highlight != null) {
                    highlight.dragHighlightSyncObj = dragDropHighlightSyncObj;
                    highlight.dropHighlightSyncObj = dragDropHighlightSyncObj;
                }

                // Boxの位置調整
                Transform objTrans = go.transform;
                Vector3 lpos2 = objTrans.localPosition;
                lpos2.z = -1; // z : -1,
                objTrans.localPosition = lpos2;

				// usedBoxes counts across all tables. With four boxes per table, the count reaches
				// 12 at box 3 of table 2, so that box is hidden and named SelectBoxGhost12.
				++usedBoxes;
				if(usedBoxes > totalBoxes) {
					go.GetComponent<IKB_SelectBox>().SetInvisible();
					go.name = "SelectBoxGhost" + usedBoxes;
				}
				selectBoxArrayTouroku[i].Add(go);
			}

            List<GameObject> selectBoxGameObjects = selectBoxArrayTouroku[i];
            // Sorting by name puts the list in numeric name order; a ghost's changed name can give
            // it a different place than its creation order.
            selectBoxGameObjects.Sort(CompareListObjectsByName);
            // Each table triggers RepositionTourokuTable2, which lays out all tables and not only
            // the one that called it.
            table.onReposition += RepositionTourokuTable2;
            table.repositionNow = true;
        }
    }

    void SetTourokuFormation()
    {
        // Looks up the formation of the user's current deck. When no deck matches, formationId
        // stays 0.
        int deckId = LDBManager.Instance.GetTable<LdbUser>().Deck_id;
        LdbDeck.Deck[] decks = LDBManager.Instance.GetTable<LdbDeck>().decks;
        int formationId = 0;

        foreach (var deck in decks) {
            if (deck.deck_id == deckId) {
                formationId = deck.formation;
                break;
            }
        }

        // pos counts visible boxes across all tables in order, so each one gets the next formation
        // slot. Table 0 takes 0 to 3, table 1 takes 4 to 7, and table 2 takes 8 to 10.
        int pos = 0; // index

        foreach (var t in tableList) {
            // The child count is used as the upper bound of box numbers, and names that are
            // missing, like the renamed ghost, are skipped.
            for (int i = 0; i < t.transform.GetChildCount(); i++) {
                Transform tr = t.transform.Find("SelectBox " + i);
                if (tr == null) continue;
                IKB_SelectBox sb = tr.GetComponent<IKB_SelectBox>();
                // Ghost boxes are skipped and do not advance pos, so formation slots line up with
                // visible boxes only.
                if (sb.IsInvisible()) { continue; }
                UI_formation_datas.s_position_data forPos = (UI_formation_datas.s_position_data)
                    UI_formation_datas.get_formation_data(formationId, UI_formation_datas.FORMATION_DATA_INDEX.FORM_TABLE + pos);
              
                // The formation data's area_detail value is cast directly to a SelectBoxStyle.
                sb.SetBoxStyle((IKB_SelectBox.SelectBoxStyle)forPos.area_detail);
                pos++;
            }
        }
    }

    // テーブルなどエリア選択
    public void EnableTourokuTableItems(int tableIndex, bool enable)
    {
        GameObject tableGameObject = null;

        // An index outside tableList, such as -1 or 3, does nothing, so callers can pass neighbour
        // indexes without their own check.
        if (tableIndex < 0 || tableIndex >= tableList.Count) return;
        tableGameObject = tableList[tableIndex];
        if (tableGameObject == null) return;

        UITable table = tableGameObject.GetComponent<UITable>();
        if (table == null) return;

        IKB_SelectBox[] selectBoxes = table.gameObject.GetComponentsInChildren<IKB_SelectBox>();

        foreach (var selectBox in selectBoxes) {
            // Ghost boxes are never masked or unmasked.
            if (selectBox.IsInvisible()) continue;
            if (enable) {
                selectBox.ShowMask();
            } else {
                selectBox.HideMask();
            }
        }

    }

	// 選択ボックスが移動したときにマスクを付け外しする。
	public void SetIconMaskTouroku(bool mask, long _player_manage_id) {
        // Searches every touroku table, and the break stops only the search of the current table,
        // so a matching icon in each table gets the same mask state.
        foreach (GameObject tableGameObject in tableList) {
            if (tableGameObject == null) continue;
            
            UITable table = tableGameObject.GetComponent<UITable>();
            if (table == null) continue;

            IKB_IconPlayer[] iconPlayerComponents = table.gameObject.GetComponentsInChildren<IKB_IconPlayer>();

            // Icons are matched by player management id; an id that matches nothing changes
            // nothing.
            foreach(var icp in iconPlayerComponents) {
                if(icp.GetPlayerManageId() == _player_manage_id) {
                    PlayerIconC pic = icp.playerIconTypeC;
                    pic.ShowMaskSprite(mask);
                    break;
				}
			}
		}
	}

	// ベンチ
	public void SetBenchIconMaskTouroku (bool mask, long _player_manage_id, IKB_IconPlayer.IconKind _kind) {

		// Only the first match in the popup's bench table is changed.
		bool find = false;
		bool is_addbench = false;

		IKB_IconPlayer[] iconPlayerComponents = tourokuPopup.benchSelectTable.GetComponentsInChildren<IKB_IconPlayer>();
		foreach (IKB_IconPlayer icp in iconPlayerComponents) {
			// When ADDBENCH is requested, the first add-bench icon matches regardless of the id.
			// Any other icon falls through to the id comparison.
			if (_kind == IKB_IconPlayer.IconKind.ADDBENCH && icp.iconKind == _kind) {
				find = true;
				is_addbench = true;
			} else if (icp.GetPlayerManageId () == _player_manage_id) {
				find = true;
				is_addbench = false;
			}

			if (find) {
				// The add-bench icon masks through its PlayerIconBase child, and player icons mask
				// through playerIconTypeC.
				if (is_addbench) {
					PlayerIconBase pic = icp.GetComponentInChildren<PlayerIconBase> ();
					pic.ShowMaskSprite (mask);
				} else {
					PlayerIconC pic = icp.playerIconTypeC;
					pic.ShowMaskSprite (mask);
				}
				break;
			}
		}
	}




	/// <summary>
	/// Finds the add-bench icon by its GameObject name "AddBench" rather than by its icon kind;
	/// returns null if there is none.
	/// </summary>
	public IKB_IconPlayer GetAddBenchTouroku() {
		IKB_IconPlayer icp = null;

		IKB_IconPlayer[] iconPlayerComponents = tourokuPopup.benchSelectTable.GetComponentsInChildren<IKB_IconPlayer>();
		foreach(var t in iconPlayerComponents) {
			if(t != null && t.gameObject.name == "AddBench") {
				icp = t;
				break;
			}
		}
		return icp;
	}

    public IKB_SelectBox GetSelectBoxTouroku(long _player_manage_id)
    {
        IKB_SelectBox selectBox = null;

        // The break leaves only the inner loop, so if the id were in more than one table, the
        // match from the highest table index would be returned.
        for (int j = 0; j < numberOfTables; j++) {
            List<GameObject> selectBoxGameObjects = selectBoxArrayTouroku [j];
            if (selectBoxGameObjects != null) {

                foreach (GameObject selectBoxGameObject in selectBoxGameObjects) {
                    IKB_IconPlayer iconPlayer = selectBoxGameObject.GetComponentInChildren<IKB_IconPlayer>();
                    if (iconPlayer != null) {
                        if (iconPlayer.GetPlayerManageId() == _player_manage_id) {
                            selectBox = selectBoxGameObject.GetComponent<IKB_SelectBox>();
                            break;
                        }
                    }
                }

            }
        }

        return selectBox;
    }

	/// <summary>
	/// Searches the touroku tables first and the popup's bench table only if that finds nothing, so
	/// a table icon wins over a bench icon with the same id.
	/// </summary>
	public IKB_IconPlayer GetIconPlayerTouroku(long _player_manage_id) {
		IKB_IconPlayer _icp = null;
		for (int j = 0; j < numberOfTables; j++) {
			List<GameObject> selectBoxGameObjects = selectBoxArrayTouroku [j];
			if (selectBoxGameObjects != null) {
				foreach (GameObject selectBoxGameObject in selectBoxGameObjects) {
					IKB_IconPlayer iconPlayer = selectBoxGameObject.GetComponentInChildren<IKB_IconPlayer>();
					if (iconPlayer != null) {
						if (iconPlayer.GetPlayerManageId() == _player_manage_id) {
							_icp = iconPlayer;
							break;
						}
					}
				}
			}
		}

		// テーブルに無ければベンチから探す
		if (_icp == null) {
			IKB_IconPlayer[] iconPlayerComponents = tourokuPopup.benchSelectTable.GetComponentsInChildren<IKB_IconPlayer>();
			foreach(var t in iconPlayerComponents) {
				if(t != null && t.GetPlayerManageId() == _player_manage_id) {
					_icp = t;
					break;
				}
			}
		}
		return _icp;
	}

	// タップが確定したアイコンのindexを返す
	public int GetBenchIconIndexTouroku(IKB_IconPlayer _icp)
	{
        int index = 0;

        // Bench slots are found by the names IKB_SelectBox_1 to IKB_SelectBox_5, and all five are
        // expected to exist.
        for (int i = 0; i < 5; i++) {
            Transform tform = tourokuPopup.benchSelectTable.transform.Find("IKB_SelectBox_" + (i + 1));
            IKB_IconPlayer iconPlayer = tform.GetComponentInChildren<IKB_IconPlayer>();
            if (iconPlayer != null && iconPlayer == _icp) { index = i; break; }
        }
        // Returns a zero-based slot index; when the icon is in no slot, the result is 0, the same
        // as for the first slot.
        return index;
    }

    // ベンチアイコンリストを返す ※アイコン生成順にソートしてある
    public IKB_IconPlayer[] GetBenchIconList()
    {
        List<IKB_IconPlayer> iconList = new List<IKB_IconPlayer>();      

        // Icons come back in slot order with empty slots left out, so an array index equals its
        // slot index only while no earlier slot is empty.
        for (int i = 0; i < 5; i++) {
            Transform tform = tourokuPopup.benchSelectTable.transform.Find("IKB_SelectBox_" + (i + 1));
            IKB_IconPlayer iconPlayer = tform.GetComponentInChildren<IKB_IconPlayer>();
            if (iconPlayer != null) iconList.Add(iconPlayer);
        }

        IKB_IconPlayer[] array = iconList.ToArray();
        return array;
    }

    // ベンチアイコンに指定の選手が含まれているかどうか確認
    public bool IsBenchSlotMember(long _player_id)
    {
        bool is_find = false;
        // Compares the argument against each bench icon's player_mng_id.
        IKB_IconPlayer[] ary = GetBenchIconList();

        foreach(var t in ary) {
            if(t.GetMyPlayer().player_mng_id == _player_id) {
                is_find = true;
                return is_find;
            }
        }
        return is_find;
    }

    //--------------
    // PRIVATE METHODS
    void SetActiveMainTable(bool active)
    {
        // After toggling, each table asks for a new layout, which runs that table's onReposition
        // callback again.
        if (mainTable != null) {
            mainTable.SetActive(active);
            UITable table = mainTable.GetComponent<UITable>();
            table.repositionNow = true;
        }
    }

    void SetActiveTourokuTables(bool active)
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                tableGameObject.SetActive(active);
                UITable table = tableGameObject.GetComponent<UITable>();
                table.repositionNow = true;
            }
        }
    }

    void SetScreenUIMainTable(IKB_MainSetting.ScreenMode screenMode)
    {
        // Does nothing while the main table is inactive, so the None mode's call after hiding the
        // table changes no boxes.
        if (mainTable != null) {
            if (mainTable.activeSelf) {
                IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
                foreach (var box in selectBoxes) {
                    box.SetScreenUI(screenMode);
                }
            }
        }
    }

    void SetScreenUITourokuTables(IKB_MainSetting.ScreenMode screenMode)
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                if (tableGameObject.activeSelf) {
                    IKB_SelectBox[] selectBoxes = tableGameObject.GetComponentsInChildren<IKB_SelectBox>();
                    foreach (var box in selectBoxes) {
                        box.SetScreenUI(screenMode);
                    }
                }
            }
        }
    }

    // スクロールビューの表示なしは上手くいかないので、0.0fで
    public void SetScreenUI(IKB_MainSetting.ScreenMode screenMode)
    {
        // Navigation is hidden and horizontal drag is zeroed for every mode first; the Touroku
        // case then turns the navigation back on.
        if (buttonPanel != null) {
            buttonPanel.SetActive(false);
        }
        if (nextButton != null) {
            nextButton.SetActive(false);
        }
        if (prevButton != null) {
            prevButton.SetActive(false);
        }
        if (draggablePanel != null) {
            draggablePanel.scale.x = 0.0f;
        }

        // Each mode shows at most one of the four title objects. None hides both tables, Touroku
        // shows only the touroku tables, and every other mode shows only the main table.
        switch (screenMode) {
            case IKB_MainSetting.ScreenMode.None:
                if (baikyakuSelectTitle != null) baikyakuSelectTitle.SetActive(false);    // 売却タイトル非表示
                if (ikuseiSelectTitle != null) ikuseiSelectTitle.SetActive(false);      // 育成タイトル非表示
                if (kakuseiSelectTitle != null) kakuseiSelectTitle.SetActive(false);     // 覚醒タイトル非表示
                if (null != skillSyuutokuSelectTitle) skillSyuutokuSelectTitle.SetActive(false);   // スキル習得タイトル非表示

                SetActiveMainTable(false);
                SetActiveTourokuTables(false);
                SetScreenUIMainTable(screenMode);
                break;

            case IKB_MainSetting.ScreenMode.Baikyaku:
                if(baikyakuSelectTitle != null) baikyakuSelectTitle.SetActive(true);   // 売却タイトル表示
                if (ikuseiSelectTitle != null) ikuseiSelectTitle.SetActive(false);      // 育成タイトル非表示
                if (kakuseiSelectTitle != null) kakuseiSelectTitle.SetActive(false);     // 覚醒タイトル非表示
                if (null != skillSyuutokuSelectTitle) skillSyuutokuSelectTitle.SetActive(false);   // スキル習得タイトル非表示

                SetActiveMainTable(true);
                SetActiveTourokuTables(false);
                SetScreenUIMainTable(screenMode);
                break;

            case IKB_MainSetting.ScreenMode.Ikusei:
                if (baikyakuSelectTitle != null) baikyakuSelectTitle.SetActive(false);    // 売却タイトル非表示
                if (ikuseiSelectTitle != null) ikuseiSelectTitle.SetActive(true);      // 育成タイトル表示
                if (kakuseiSelectTitle != null) kakuseiSelectTitle.SetActive(false);     // 覚醒タイトル非表示
                if (null != skillSyuutokuSelectTitle) skillSyuutokuSelectTitle.SetActive(false);   // スキル習得タイトル非表示

                SetActiveMainTable(true);
                SetActiveTourokuTables(false);
                SetScreenUIMainTable(screenMode);
                break;

            case IKB_MainSetting.ScreenMode.Kakusei:
                if (baikyakuSelectTitle != null) baikyakuSelectTitle.SetActive(false);    // 売却タイトル非表示
                if (ikuseiSelectTitle != null) ikuseiSelectTitle.SetActive(false);      // 育成タイトル非表示
                if (kakuseiSelectTitle != null) kakuseiSelectTitle.SetActive(true);     // 覚醒タイトル表示
                if (null != skillSyuutokuSelectTitle) skillSyuutokuSelectTitle.SetActive(false);   // スキル習得タイトル非表示

                SetActiveMainTable(true);
                SetActiveTourokuTables(false);
                SetScreenUIMainTable(screenMode);
                break;

            case IKB_MainSetting.ScreenMode.Touroku:
                if (baikyakuSelectTitle != null) baikyakuSelectTitle.SetActive(false);    // 売却タイトル非表示
                if (ikuseiSelectTitle != null) ikuseiSelectTitle.SetActive(false);      // 育成タイトル非表示
                if (kakuseiSelectTitle != null) kakuseiSelectTitle.SetActive(false);     // 覚醒タイトル非表示
                if (null != skillSyuutokuSelectTitle) skillSyuutokuSelectTitle.SetActive(false);   // スキル習得タイトル非表示

                if (buttonPanel != null) { buttonPanel.SetActive(true); }
                if (nextButton != null) { nextButton.SetActive(true); }
                if (prevButton != null) { prevButton.SetActive(true); }
                if (null != draggablePanel) { draggablePanel.scale.x = 0.0f; }

                SetActiveMainTable(false);
                SetActiveTourokuTables(true);
                // InitTourokuNaviButtons runs after the tables are made active, so the arrow
                // states start from the stored currentTableIndex.
                InitTourokuNaviButtons();
                SetScreenUITourokuTables(screenMode);
                // Resets the strip to its clip offset. currentTableIndex is left unchanged, so it
                // may no longer match the table on screen.
                tableParent.transform.localPosition = selectClipOffset;
                break;

            case IKB_MainSetting.ScreenMode.SkillSyuutoku:
                if (baikyakuSelectTitle != null) baikyakuSelectTitle.SetActive(false);    // 売却タイトル非表示
                if (ikuseiSelectTitle != null) ikuseiSelectTitle.SetActive(false);      // 育成タイトル非表示
                if (kakuseiSelectTitle != null) kakuseiSelectTitle.SetActive(false);     // 覚醒タイトル非表示
                if (null != skillSyuutokuSelectTitle) skillSyuutokuSelectTitle.SetActive(true);   // スキル習得タイトル表示

                SetActiveMainTable(true);
                SetActiveTourokuTables(false);
                SetScreenUIMainTable(screenMode);
                break;

        }
    }

    public void DispTitle(bool _disp)
    {
        // Switches TitleRoot on or off; nothing happens when TitleRoot is unset.
        if (null != TitleRoot) {
            TitleRoot.SetActive(_disp);
        }
    }

    /// <summary>
    /// Springs the strip to the next table. At the last table it re-centers the current table
    /// instead, so a further scroll request never goes past the end.
    /// </summary>
    void ScrollNextTable()
    {
        print("ScrollNextTable");
        if (draggablePanel != null) {
		    int nextIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
            if (nextIndex < numberOfTables) {
                print("GO Spring!");
                GameObject nextView = tableList[nextIndex];
                Vector3 pos = nextView.transform.localPosition;
                // The spring target is the negated table x plus the clip x. Table 1 at x 568 gives
                // -568 + 72 = -496, which brings it to the same spot as table 0 at rest.
                pos.x = -pos.x;
                pos.y = selectClipOffset.y;
                pos.z = selectClipOffset.z;
                pos.x = pos.x + selectClipOffset.x;
                // Strength 8 is passed to SpringPanel.Begin, and the scroll methods then set
                // onFinished on the SpringPanel on the draggable panel, which OnSpringFinished
                // needs.
                SpringPanel.Begin(draggablePanel.gameObject, pos, 8);
                SpringPanel sp = draggablePanel.gameObject.GetComponent<SpringPanel>();
                sp.onFinished = OnSpringFinished;
                // The index moves when the spring starts, so code running mid-animation already
                // sees the target table as current.
                currentTableIndex = nextIndex;
            } else {
                print("Finish Spring...");
                ScrollCurrentTable();
            }
        }
    }

    void ScrollPrevTable()
    {
        print("ScrollPrevTable");
        if (draggablePanel != null) {
		    // Mirror of ScrollNextTable: at index 0 there is no previous table, so the current
		    // table is re-centered instead.
		    int prevIndex = Mathf.Max(-1, currentTableIndex - 1);
            if (prevIndex > -1) {
                print("GO Spring!");
                GameObject prevView = tableList[prevIndex];
                Vector3 pos = prevView.transform.localPosition;
                print("Prev Table Pos: " + pos.ToString());
                pos.x = -pos.x;
                pos.y = selectClipOffset.y;
                pos.z = selectClipOffset.z;
                pos.x = pos.x + selectClipOffset.x;
                print("Spring -To- Pos: " + pos.ToString());
                SpringPanel.Begin(draggablePanel.gameObject, pos, 8);
                SpringPanel sp = draggablePanel.gameObject.GetComponent<SpringPanel>();
                sp.onFinished = OnSpringFinished;
                currentTableIndex = prevIndex;
            } else {
                print("Finish Spring...");
                ScrollCurrentTable();
            }
        }
    }

    /// <summary>
    /// Springs back to the table at currentTableIndex without changing the index.
    /// </summary>
    void ScrollCurrentTable()
    {
        print("ScrollCurrentTable");
        if (draggablePanel != null) {
            // A negative index skips the spring, and OnSpringFinished is called directly so the
            // arrow and mask states are still refreshed.
            int currentIndex = Mathf.Max(-1, currentTableIndex);
            if (currentIndex > -1) {
                print("GO Spring!");
                GameObject currentView = tableList[currentIndex];
                Vector3 pos = currentView.transform.localPosition;
                pos.x = -pos.x;
                pos.y = selectClipOffset.y;
                pos.z = selectClipOffset.z;
                pos.x = pos.x + selectClipOffset.x;
                SpringPanel.Begin(draggablePanel.gameObject, pos, 8);
                SpringPanel sp = draggablePanel.gameObject.GetComponent<SpringPanel>();
                sp.onFinished = OnSpringFinished;
            } else {
                print("Finish Spring...");
                OnSpringFinished();
            }
        }
    }

    /// <summary>
    /// Decides where to snap after a drag, from the direction of the last frame's movement and
    /// which side of the current table's rest position the strip is on.
    /// </summary>
    void CenterOnNearestTable()
    {
        print("SelectPanel - CenterOnNearestTable");
        float absX = Mathf.Abs(currentOffsetX);
        float absLastX = Mathf.Abs(lastOffsetX);
        // Positive dX means the strip's distance from 0 grew in the last movement; with the strip
        // at negative x, that means it was dragged toward later tables.
        float dX = Mathf.Floor(absX) - Mathf.Floor(absLastX);
        // This check comes after dX is computed but before tableList is indexed; currentTableIndex
        // is used without a range check.
        if (tableList == null) return;

        GameObject go = tableList[currentTableIndex];
        Vector3 pos = go.gameObject.transform.localPosition;
        pos.x = -pos.x;
        pos.y = selectClipOffset.y;
        pos.z = selectClipOffset.z;
        pos.x = pos.x + selectClipOffset.x;

        // The rest x for the current table, worked out the same way as the spring target in the
        // scroll methods.
        float centerPosition = pos.x;

        // For example, at table 0 (center 0), moving from -35 to -40 gives dX 5 and -40 < 0, so
        // the strip goes to the next table. Movement the other way past the center goes back one
        // table, and anything else re-centers.
        if (dX > 0f && currentOffsetX < centerPosition) {
            print("Centering On Next");
            ScrollNextTable();
        } else if (dX < 0f && currentOffsetX > centerPosition) {
            print("Centering On Previous");
            ScrollPrevTable();
        } else {
            print("Centering On Current");
            ScrollCurrentTable();
        }
    }

    /// <summary>
    /// Highlights every box in the main table, filled or empty, and only while that table is
    /// active.
    /// </summary>
    void ShowHighlightMainTable(IKB_DragDropHighlight.HighlightDragEventType eventType)
    {
        if (mainTable != null) {
            if (mainTable.activeSelf) {
                IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
                foreach (var box in selectBoxes) {
                    box.ShowDragDropHighlight(eventType);
                }
            }
        }
    } 

    /// <summary>
    /// Highlights only the boxes that have no icon, marking where a dragged player could go.
    /// </summary>
    void ShowHighlightMainTable_OnlyNotSetPlayer(IKB_DragDropHighlight.HighlightDragEventType eventType)
    {
        if (mainTable != null) {
            if (mainTable.activeSelf) {
                IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
                foreach (var box in selectBoxes) {
                    IKB_IconPlayer icp = box.gameObject.GetComponentInChildren<IKB_IconPlayer>();
                    if (null == icp) {
                        box.ShowDragDropHighlight(eventType);
                    }
                }
            }
        }
    }

    /// <summary>
    /// DispHighLite is called on every main-table box; inactive tables are skipped here as well.
    /// </summary>
    void DispHighLiteMainTable(bool _disp)
    {
        if (mainTable != null) {
            if (mainTable.activeSelf) {
                IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
                foreach (var box in selectBoxes) {
                    box.DispHighLite(_disp);
                }
            }
        }
    }

    void ShowHighlightTourokuTables(IKB_DragDropHighlight.HighlightDragEventType eventType)
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                if (tableGameObject.activeSelf) {
                    IKB_SelectBox[] selectBoxes = tableGameObject.GetComponentsInChildren<IKB_SelectBox>();
                    foreach (var box in selectBoxes) {
                        box.ShowDragDropHighlight(eventType);
                    }
                }
            }
        }
    }

    void ShowHighlightTourokuTables_OnlyNotSetPlayer(IKB_DragDropHighlight.HighlightDragEventType eventType)
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                if (tableGameObject.activeSelf) {
                    IKB_SelectBox[] selectBoxes = tableGameObject.GetComponentsInChildren<IKB_SelectBox>();
                    foreach (var box in selectBoxes) {
                        IKB_IconPlayer icp = box.gameObject.GetComponentInChildren<IKB_IconPlayer>();
                        if (null == icp) {
                            box.ShowDragDropHighlight(eventType);
                        }
                    }
                }
            }
        }
    }

    void DispHighLiteTourokuTables(bool _disp)
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                if (tableGameObject.activeSelf) {
                    IKB_SelectBox[] selectBoxes = tableGameObject.GetComponentsInChildren<IKB_SelectBox>();
                    foreach (var box in selectBoxes) {
                        box.DispHighLite(_disp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also called by AddCoachesToMainTable before coach icons are placed.
    /// </summary>
    void HideHighlightMainTable()
    {
        if (mainTable != null) {
            if (mainTable.activeSelf) {
                IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
                foreach (var box in selectBoxes) {
                    box.HideDragDropHighlight();
                }
            }
        }
    }

    void HideHighlightTourokuTables()
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                if (tableGameObject.activeSelf) {
                    IKB_SelectBox[] selectBoxes = tableGameObject.GetComponentsInChildren<IKB_SelectBox>();
                    foreach (var box in selectBoxes) {
                        box.HideDragDropHighlight();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Box colliders are what receive drag and drop, so turning them off blocks dragging and
    /// dropping on the main table.
    /// </summary>
    void EnableDragDropMainTable(bool enable)
    {
        if (mainTable != null && mainTable.activeSelf) {
            IKB_SelectBox[] selectBoxes = mainTable.GetComponentsInChildren<IKB_SelectBox>();
            foreach (var box in selectBoxes) {
                box.EnableBoxCollider(enable);
            }
        }
    }

    void EnableDragDropTourokuTables(bool enable)
    {
        if (tableList != null) {
            foreach (GameObject tableGameObject in tableList) {
                if (tableGameObject.activeSelf) {
                    IKB_SelectBox[] selectBoxes = tableGameObject.GetComponentsInChildren<IKB_SelectBox>();
                    foreach (var box in selectBoxes) {
                        box.EnableBoxCollider(enable);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both helpers skip inactive tables, so only the table set shown for the current mode gets
    /// highlighted.
    /// </summary>
    public void ShowDragDropHighlighting(IKB_DragDropHighlight.HighlightDragEventType eventType)
    {
        ShowHighlightMainTable(eventType);
        ShowHighlightTourokuTables(eventType);
    }


    /// <summary>
    /// Highlights only empty boxes in every active table.
    /// </summary>
    public void ShowDragDropHighlighting_OnlyNotSetPlayer(IKB_DragDropHighlight.HighlightDragEventType eventType)
    {
        ShowHighlightMainTable_OnlyNotSetPlayer(eventType);
        ShowHighlightTourokuTables_OnlyNotSetPlayer(eventType);
    }

    /// <summary>
    /// Runs the touroku tables first and then the main table; each skips tables that are inactive.
    /// </summary>
    public void DispDragDropHighlighting(bool _disp)
    {
        DispHighLiteTourokuTables(_disp);
        DispHighLiteMainTable(_disp);
    }

    /// <summary>
    /// Clears the highlight on every box in every active table.
    /// </summary>
    public void HideDragDropHighlighting()
    {
        HideHighlightMainTable();
        HideHighlightTourokuTables();
    }

    /// <summary>
    /// Turns the box colliders on or off on both the main table and every active touroku table.
    /// </summary>
    public void EnableDragDrop(bool enable)
    {
        EnableDragDropMainTable(enable);
        EnableDragDropTourokuTables(enable);
    }

    //-----------------
    // Callback Methods

    public void OnDragSelectBox(GameObject partner) 
    {
        print("OnDragSelectBox!");
        if (null != ikuseiPopup && ikuseiPopup.gameObject.activeSelf) {
        }
        if (null != baikyakuPopup && baikyakuPopup.gameObject.activeSelf) {
        }
        if (null != tourokuPopup && tourokuPopup.gameObject.activeSelf) {
        }
    }

    // ボックスの間で移動完了したときに呼ばれる！
    // ボックスに触っても呼ばれるらしい
    public void OnDropSelectBox(GameObject partner)
    {
        if (null != ikuseiPopup && ikuseiPopup.gameObject.activeSelf) {
        }

        if (null != baikyakuPopup && baikyakuPopup.gameObject.activeSelf) {
        }

        if (null != tourokuPopup && tourokuPopup.gameObject.activeSelf) {
        }
    }

    public void OnHoverSelectBox(GameObject partner)
    {
        if (null != ikuseiPopup && ikuseiPopup.gameObject.activeSelf) {
        }

        if (null != baikyakuPopup && baikyakuPopup.gameObject.activeSelf) {
        }

        if (null != tourokuPopup && tourokuPopup.gameObject.activeSelf) {
        }
    }

    public void OnSwapSelectBox(GameObject go)
    {
        if (null != tourokuPopup && tourokuPopup.gameObject.activeSelf) {
        }
    }

    /// <summary>
    /// Hooked up only on touroku boxes. While the touroku popup is active, the popup decides;
    /// otherwise any drop is allowed.
    /// </summary>
    public bool IsDroppableSelectBox(GameObject dropObject, GameObject srcContainer, GameObject dstContainer)
    {
        if (null != tourokuPopup && tourokuPopup.gameObject.activeSelf) {
            return tourokuPopup.IsDroppable(dropObject, srcContainer, dstContainer);
        }

        return true;
    }


    //--------------
    // Get/Set
    public GameObject GetCurrentTable()
    {
        // Returns null when currentTableIndex is out of range. tableList itself must already be
        // built.
        if (0 <= currentTableIndex && currentTableIndex < tableList.Count) {
            return tableList[currentTableIndex];
        }

        return null;
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers that change it change the panel's tables.
    /// </summary>
    public List<GameObject> GetTableList()
    {
        return tableList;
    }

    // コーチ用
    void OnTapCoach(GameObject coach)
    {
        // 遷移中なら反応しない
        if (SequenceManager.Instance.IsChanging()) { return; }

        // Taps are ignored while a sequence transition is in progress, so no detail popup opens
        // during a screen change.
        IKB_IconPlayer ikp = coach.GetComponent<IKB_IconPlayer>();
        int player_id = ikp.GetMyPlayer().player_id;
        long player_mng_id = ikp.GetMyPlayer().player_mng_id;
        print("Tap Coach!");
        print("Coach: " + ikp.GetMyPlayer().name + " Id: " + ikp.GetMyPlayer().player_id + " MngId: " + ikp.GetMyPlayer().player_mng_id);

        GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, 0f), this);
        if (null != go) {
            seq_player_detail_popup popup_seq = go.GetComponent<seq_player_detail_popup>();
            if (null != popup_seq) {
                // When player_id equals player_mng_id, the popup opens by player_id with the OTHER
                // category; otherwise it opens by player_mng_id with KAKUSEI_DISP.
                if (player_id == player_mng_id) {
                    popup_seq.Init(player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -10f, null, string.Empty, false, -1, -1, -1);
                } else {
                    popup_seq.Init(player_mng_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.KAKUSEI_DISP, -10f, null, string.Empty, false, -1, -1, -1);
                }
            }
        }
    }

    // ソート完了時に呼ばれる
    public void SortTeamMembers()
    {
        // Calls SetSwitchInfo on every IKB_IconPlayer under this panel, across the main table, the
        // touroku tables and any other children.
        IKB_IconPlayer[] iconNodes = gameObject.GetComponentsInChildren<IKB_IconPlayer>();
        foreach (var t in iconNodes) {
            t.playerIconTypeC.SetSwitchInfo();
        }
    }

    // 下部テーブルはベンチの操作に使う
    public enum TabType {
        /// <summary>
        /// The values are also the indexes into TAB_LINE_COLOR passed to ChangeColor: 0 for common,
        /// 1 for bench.
        /// </summary>
        Common = 0, 
        Bench = 1, 
    }

    public void ChangeTab(TabType _type)
    {
        if (_type == TabType.Bench) {

            // The bench branch puts the common tab at y 560 and the bench tab at y 0; the common
            // branch does the reverse.
            Vector3 p = touroku_common_tab.transform.localPosition;
            p.y = 560.0f;
            touroku_common_tab.transform.localPosition = p;

            p = touroku_bench_tab.transform.localPosition;
            p.y = 0.0f;
            touroku_bench_tab.transform.localPosition = p;

            // Table navigation arrows are hidden on the bench tab and shown again on the common
            // tab.
            nextButton.SetActive(false);
            prevButton.SetActive(false);

            // The selected dummy tab is set to z -1 and the other to z 0.
            p = TabBench.transform.localPosition;
            p.z = -1.0f;
            TabBench.transform.localPosition = p;

            p = TabCommon.transform.localPosition;
            p.z = 0.0f;
            TabCommon.transform.localPosition = p;

            // The selected tab gets white and the other gray. Line widgets take the tab's own line
            // color multiplied by that tint.
            ChangeColor(TabBench, Color.white, 1);
            ChangeColor(TabCommon, Color.gray, 0);
            // Shares first_bench_flag with ChangeStartBenchTab, so the bench tutorial starts at
            // most once, whichever method shows the bench first.
            if (first_bench_flag == true) {
                first_bench_flag = false;
                IKB_MainSetting.Instance.StartBenchTutorial();
            }

        } else if (_type == TabType.Common) {

            Vector3 p = touroku_bench_tab.transform.localPosition;
            p.y = 560.0f;
            touroku_bench_tab.transform.localPosition = p;

            p = touroku_common_tab.transform.localPosition;
            p.y = 0.0f;
            touroku_common_tab.transform.localPosition = p;

            nextButton.SetActive(true);
            prevButton.SetActive(true);

            p = TabBench.transform.localPosition;
            p.z = 0.0f;
            TabBench.transform.localPosition = p;

            p = TabCommon.transform.localPosition;
            p.z = -1.0f;
            TabCommon.transform.localPosition = p;

            ChangeColor(TabCommon, Color.white, 0);
            ChangeColor(TabBench, Color.gray, 1);

            if (first_common_flag == true) {
                first_common_flag = false;
                // The flag is cleared even outside Touroku mode, and in that case the common
                // tutorial is not started from here later.
                if (IKB_MainSetting.Instance.screenMode == IKB_MainSetting.ScreenMode.Touroku) {
                    IKB_MainSetting.Instance.StartCommonTourokuTutorial();
                }
            }
        }
    }

    // 編成パネル初期化遅延の関係上、直接システムで呼ぶ。
    // イベント(UI選択)からは呼んじゃだめぜったい
    public void ChangeStartBenchTab()
    {
        // Same steps as the bench branch of ChangeTab, used when the bench tab has to be shown at
        // startup.
        Vector3 p = touroku_common_tab.transform.localPosition;
        p.y = 560.0f;
        touroku_common_tab.transform.localPosition = p;

        p = touroku_bench_tab.transform.localPosition;
        p.y = 0.0f;
        touroku_bench_tab.transform.localPosition = p;

        nextButton.SetActive(false);
        prevButton.SetActive(false);

        p = TabBench.transform.localPosition;
        p.z = -1.0f;
        TabBench.transform.localPosition = p;

        p = TabCommon.transform.localPosition;
        p.z = 0.0f;
        TabCommon.transform.localPosition = p;

        ChangeColor(TabBench, Color.white, 1);
        ChangeColor(TabCommon, Color.gray, 0);
        if (first_bench_flag == true) {
            first_bench_flag = false;
            IKB_MainSetting.Instance.StartBenchTutorial();
        }
    }
    /// <summary>
    /// Needs at least two entries, index 0 for the common tab and index 1 for the bench tab,
    /// because ChangeColor indexes it with those values.
    /// </summary>
    public Color[] TAB_LINE_COLOR;

    /// <summary>
    /// Tints every UIWidget under the tab. Widgets named "Line" get the tab's line color multiplied
    /// by the tint, and all others get the tint itself.
    /// </summary>
    void ChangeColor(GameObject go, Color color, int lineColorIndex)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        foreach(var w in widgets) {
            if(w.name.Equals ("Line")) {
                // ラインはタブごとの色に乗算する
                Color lineColor = TAB_LINE_COLOR[lineColorIndex];
                // Multiplied per channel: gray (0.5, 0.5, 0.5, 1) times a line color of (1, 0.8,
                // 0, 1) gives (0.5, 0.4, 0, 1).
                lineColor.r = lineColor.r * color.r;
                lineColor.g = lineColor.g * color.g;
                lineColor.b = lineColor.b * color.b;
                lineColor.a = lineColor.a * color.a;
                w.color = lineColor;
            }else{
                w.color = color;
            }
        }
    }
}
