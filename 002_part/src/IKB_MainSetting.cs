/*
 * Drives a player selection screen that can open in several modes (Baikyaku, Ikusei, Kakusei,
 * Touroku, SkillSyuutoku, SAPlayerSelect, ArenaPlayerSelect). Each Show... method sets screenMode,
 * resets the player-select setting on the LdbMyPlayer table, sets static flags on
 * PlayerIconSwitchInfoController and activates panels. Update notices when screenMode differs from
 * prevScreenMode and pushes the new mode once to the header, select, sort, team and tutorial
 * panels. Awake resets the shared static state, and Start reopens a mode from defaultScreenMode or
 * from the static prevMode that OnDestroy saved on the previous visit. A WaitPopup coroutine then
 * waits for data before notifying the team panels and enabling back navigation; the back,
 * study-abroad and arena actions end by changing sequence.
 */
using UnityEngine;
using System.Collections;
using System;

public class IKB_MainSetting : SeqBase
{
    public GameObject target;
	/// <summary>
	/// NONE and Top are aliases with value 0, so they equal None in every comparison and switch.
	/// Max is the initial value of prevScreenMode.
	/// </summary>
	public enum ScreenMode : int 
	{
		None = 0,
		Baikyaku,
		Ikusei,
		Kakusei,
		Touroku,
        SkillSyuutoku,
        SAPlayerSelect,
        ArenaPlayerSelect,
		Max,
		NONE = None,
		Top = None,		// 選択画面のトップ (モードなし)
	};

	/// <summary>
	/// Assigned in Awake and read through Instance. Nothing in this class clears it.
	/// </summary>
	private static IKB_MainSetting instance;
	public static IKB_MainSetting Instance {get {return instance;}}
		
	public ScreenMode screenMode;
	/// <summary>
	/// Starts at Max so that it differs from None, which makes the first Update (called from Awake)
	/// run UpdateScreenUI.
	/// </summary>
	private ScreenMode prevScreenMode = ScreenMode.Max;
	public ScreenMode defaultScreenMode;

	/// <summary>
	/// Static, so it outlives the component. OnDestroy writes the last screenMode here and the next
	/// Start reads it to reopen that mode.
	/// </summary>
	private static ScreenMode prevMode;

	public IKB_HeaderPanel headerPanelScript;
	public IKB_SelectPanel selectPanelScript;
	public IKB_SortPanel sortPanelScript;
	public IKB_TeamPanel teamPanelScript;
    public IKB_TeamPanel teamPanelScript_Baikyaku;
    public IKB_TutorialPanel tutorialPanel;

	public GameObject go_sortPanel;
	public GameObject go_teamPanel;
    public GameObject go_teamPanel_Baikyaku;
	public GameObject go_no_selecting_button; //選択オプションの歯車
	public GameObject go_selecting_button;    //選択オプションの歯車
    /// <summary>
    /// Method name that TouchBackButton sends to target. Because
    /// SendMessageOptions.DontRequireReceiver is used, a target without this method is silently
    /// ignored.
    /// </summary>
    public string backFunctionName = "TouchBackButton";

	/// <summary>
	/// Filled in Awake only if a waiting popup already exists, or opened by
	/// arenaEntryAndGotoArenaTop. It is set back to null after each Close so that nothing closes it
	/// twice.
	/// </summary>
	private ui_popup_waiting		pp_waiting;

	/// <summary>
	/// Static guard that lets only one back action proceed; it is set in TouchBackButton and
	/// cleared in both Awake and OnDestroy.
	/// </summary>
	private static bool 			is_finishing = false;
	public static bool IsFinishing {get{return is_finishing;}}


	//----------------------------
	//特殊演出用
    //----------------------------

	public bool add_button_start_flag = false;          //PUSH後から研究録だったら終了後の遷移先を変える必要がある
	public bool slot_stamen_start_flag = false;         //PUSH後から研究録だったら終了後の遷移先を変える必要がある
	public bool slot_bench_start_flag = false;          //PUSH後から研究録だったら終了後の遷移先を変える必要がある
    public bool slot_other_start_flag = false;          //PUSH後からライバル選手・引退選手だった時用

    /// <summary>
    /// Keeps -1 unless one of the ...WithDefaultPlayer methods or the TourokuSlot... methods
    /// assigns a player id.
    /// </summary>
    public long default_set_ply_mng_id = -1;            // PUSH後からの遷移や、デフォルト指定されたら、指定mng_idの
                                                        // 選手を選択状態とする

    public bool can_goto_ikusei_from_player_detail = true;




	/// <summary>
	/// Sets instance first, then clears the static flags left over from an earlier visit, so that a
	/// new screen never starts blocked by them.
	/// </summary>
	void Awake() 
	{
        instance = this;
		is_finishing = false;
		is_arena_player_select_decided = false;

		IKB_DragDropItem.is_enable_drag = true;

        // When the previous prefab was this same screen, back goes to ui_player_top; otherwise it
        // uses the generic "back". WaitPopup later overwrites this with "back".
        if (SequenceManager.Instance.PrebPrefabName == "ui_ikusei_kakusei_baikyaku_touroku")
        {
            back_sequence = "ui_player_top";
        }
        else
        {
            back_sequence = "back";
        }

		// Finds a waiting popup opened before this scene by its clone name. If none exists,
		// pp_waiting stays null and WaitPopup skips the Close.
		GameObject waiting_obj = GameObject.Find("ui_popup_waiting(Clone)");
		if (waiting_obj != null) {
			pp_waiting = waiting_obj.GetComponent<ui_popup_waiting>();
		}

        if (SequenceManager.Instance != null)
        {
            SequenceManager.Instance.HideHeader();
            SequenceManager.Instance.HideFooter();
        }

		// Resets screenMode to None so that Start can tell whether a Show... call set a mode
		// between Awake and Start.
		screenMode = ScreenMode.None;

		// Called directly so that, before the first frame, the panels receive the None mode and
		// canReturnByHWButton is set. This works because prevScreenMode is still Max.
		Update();
	}

	void Start()
	{
		// Restores a mode only when no Show... call has already set screenMode before Start. On a
		// first visit prevMode holds None (the enum default), so only defaultScreenMode can be shown here.
		// defaultScreenMode takes priority over prevMode.
		if((prevMode != ScreenMode.None || defaultScreenMode != ScreenMode.None) && screenMode == ScreenMode.None)
		{
			// Makes sure the mode chosen below differs from prevScreenMode, so the next Update
			// refreshes the panels.
			prevScreenMode = ScreenMode.None;

			if(defaultScreenMode != ScreenMode.None)
			{
				// None and Max match no case, so no Show... method runs for them.
				switch(defaultScreenMode)
				{
				case ScreenMode.Ikusei:				ShowIkusei ();			break;
				case ScreenMode.Kakusei:			ShowKakusei();			break;
				case ScreenMode.Baikyaku:			ShowBaikyaku();			break;
                case ScreenMode.Touroku:            ShowTouroku();          break;
                case ScreenMode.SkillSyuutoku:      ShowSkillSyuutoku();     break;
                case ScreenMode.SAPlayerSelect:     ShowSAPlayerSelect();     break;
                case ScreenMode.ArenaPlayerSelect:  ShowArenaPlayerSelect();  break;
				}
			}
			else
			{
				switch(prevMode)
				{
				case ScreenMode.Ikusei:				ShowIkusei ();			break;
				case ScreenMode.Kakusei:			ShowKakusei();			break;
				case ScreenMode.Baikyaku:			ShowBaikyaku();			break;
                case ScreenMode.Touroku:            ShowTouroku();          break;
                case ScreenMode.SkillSyuutoku:      ShowSkillSyuutoku();    break;
                case ScreenMode.SAPlayerSelect:     ShowSAPlayerSelect();   break;
                case ScreenMode.ArenaPlayerSelect:  ShowArenaPlayerSelect();break;
                }
			}
		}

		// Runs even when no mode was restored, so the waiting popup is always closed and back
		// navigation is always set up.
		StartCoroutine(WaitPopup());
	}

	/// <summary>
	/// For Ikusei, Kakusei and SkillSyuutoku it requests a staffroom list refresh and checks
	/// Is_update_staffroom_list every frame until it becomes true. Until then, the team panels are
	/// not notified, the waiting popup stays open and the back handler is not installed. Every
	/// other mode waits a fixed 0.7 seconds instead.
	/// </summary>
	IEnumerator WaitPopup()
	{
        if( screenMode == ScreenMode.Ikusei    || 
            screenMode == ScreenMode.Kakusei   || 
            screenMode == ScreenMode.SkillSyuutoku) {
            LdbMyPlayer	    lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
            lmp.UpdateStaffroomList();
            while(lmp.Is_update_staffroom_list == false) {
                yield return null;
            }        
        }
        else {
		    yield return new WaitForSeconds(0.7f);
        }

		// The team panels are notified only after the wait, so they read the data once it is
		// ready.
		if(teamPanelScript != null)
			teamPanelScript.OnReadyNetworkData();

        if(teamPanelScript_Baikyaku != null)
            teamPanelScript_Baikyaku.OnReadyNetworkData();

        if(pp_waiting != null) {
			pp_waiting.Close();
		    pp_waiting = null;
        }

		// Replaces the back_sequence chosen in Awake. TouchBackButton itself checks PrebPrefabName
		// for the ui_player_top case.
		back_sequence = "back";
		on_back_button = TouchBackButton;

		// Update may turn this back off on the next frame if a tutorial, a popup or a dialog is
		// active.
		canReturnByHWButton = true;
	}

    /// <summary>
    /// True while a dialog has disabled the hardware back button. While it is true, Update leaves
    /// canReturnByHWButton as it is.
    /// </summary>
    bool is_open_dialog = false;
    /// <summary>
    /// Passing false blocks hardware back and records that a dialog is open; passing true
    /// re-enables back and clears that record.
    /// </summary>
    public void enable_hw_back_button_from_dialog(bool _enable) {
        canReturnByHWButton = _enable;
        is_open_dialog = !_enable;
    }

	void Update()
	{
		// UpdateScreenUI runs only on frames where screenMode has changed, so a Show... call
		// reaches the panels within one frame.
		if(prevScreenMode != screenMode)
		{
			UpdateScreenUI();
		}

        // Decides hardware back in priority order: the listed tutorial guide modes, then an open
        // player detail popup, then an open selection settings popup, then an open dialog. Only
        // when none of them applies is back enabled again.
        if (TutorialManager.currentMode == LdbTutorial.GuideMode.Ikusei         ||
            TutorialManager.currentMode == LdbTutorial.GuideMode.PlayerEntry    ||
            TutorialManager.currentMode == LdbTutorial.GuideMode.SkillSyuutoku  ||
            TutorialManager.currentMode == LdbTutorial.GuideMode.BenchSetting   ||
            TutorialManager.currentMode == LdbTutorial.GuideMode.StudyAbroadPlayer||
            TutorialManager.currentMode == LdbTutorial.GuideMode.Kakusei        ||
            TutorialManager.currentMode == LdbTutorial.GuideMode.ArenaPlayerRegist) { 

            canReturnByHWButton = false;
        }
        else if (seq_player_detail_popup.IsOpen != 0) {
            canReturnByHWButton = false;
        }
        else if (seq_player_selection_settings_popup.IsSelectionOpen != 0) {
            canReturnByHWButton = false;
        }
		else if(is_open_dialog == false) {
            canReturnByHWButton = true;
        }

		// Runs after canReturnByHWButton has been settled for this frame.
		base.Update();
	}

	/// <summary>
	/// Passes the current mode to each panel that is assigned and skips any that are null.
	/// </summary>
	void UpdateScreenUI()
	{
		if(headerPanelScript != null)
			headerPanelScript.SetScreenUI(screenMode);

		if(selectPanelScript != null)
			selectPanelScript.SetScreenUI(screenMode);

		if(sortPanelScript != null)
			sortPanelScript.SetScreenUI(screenMode);

		if(teamPanelScript != null)
			teamPanelScript.SetScreenUI(screenMode);

		if(tutorialPanel != null)
			tutorialPanel.SetScreenUI(screenMode);

		// Recorded last, so that Update calls this once for each change of mode.
		prevScreenMode = screenMode;
	}

    /// <summary>
    /// Does nothing when no tutorial panel is assigned.
    /// </summary>
    public void StartBenchTutorial() {
        if(tutorialPanel != null) {
            tutorialPanel.SetBenchTutorial();
        }
    }

    public void StartCommonTourokuTutorial() {
        if(tutorialPanel != null) {
            tutorialPanel.SetCommonTourokuTutorial();
        }
    }

	/// <summary>
	/// The only Show... methods that set is_ikusei to true are this one and
	/// ShowIkuseiWithDefaultPlayer. The common tab is selected only when both touroku tab
	/// references exist on the select panel.
	/// </summary>
	void ShowIkusei()
	{
		screenMode = ScreenMode.Ikusei;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();
        PlayerIconSwitchInfoController.is_ikusei = true;
		PlayerIconSwitchInfoController.showSeson = true;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);

		if(selectPanelScript != null)
		{	
			selectPanelScript.gameObject.SetActive(true);

			if(selectPanelScript.touroku_common_tab != null && selectPanelScript.touroku_bench_tab != null)
				TouchCommonTab();
		}
	}

    /// <summary>
    /// Same steps as ShowIkusei, and then the given id is stored as the player to preselect.
    /// </summary>
    void ShowIkuseiWithDefaultPlayer(long _default_ply_mng_id) 
    {
		screenMode = ScreenMode.Ikusei;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();
        PlayerIconSwitchInfoController.is_ikusei = true;
		PlayerIconSwitchInfoController.showSeson = true;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);

		if(selectPanelScript != null)
		{
			selectPanelScript.gameObject.SetActive(true);

			if(selectPanelScript.touroku_common_tab != null && selectPanelScript.touroku_bench_tab != null)
				TouchCommonTab();
		}

        default_set_ply_mng_id = _default_ply_mng_id;
    }

	void ShowKakusei()
	{
        ShowKakuseiMain();
	}

    /// <summary>
    /// Turns off the jump to Ikusei from player detail before showing Kakusei.
    /// </summary>
    void ShowKakuseiWithOutGotoIkusei() {
        can_goto_ikusei_from_player_detail = false;
        ShowKakuseiMain();
    }

    /// <summary>
    /// Stores the id after ShowKakuseiMain has run, so the mode is already set when the id is
    /// assigned.
    /// </summary>
    void ShowKakuseiWithDefaultPlayer(long _default_ply_mng_id) {
        ShowKakuseiMain();
        default_set_ply_mng_id = _default_ply_mng_id;
    }

    /// <summary>
    /// Unlike ShowIkusei, this calls TouchCommonTab without checking the tabs; TouchCommonTab only
    /// checks that selectPanelScript is not null. It also records the current time from LdbUser
    /// into nowTime.
    /// </summary>
    void ShowKakuseiMain() {
        print("IKB Main - Show Kakusei");
        screenMode = ScreenMode.Kakusei;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);

		if(selectPanelScript != null)
			selectPanelScript.gameObject.SetActive(true);

		TouchCommonTab();

        LdbUser     user_table  = LDBManager.Instance.GetTable<LdbUser>();
        nowTime     = user_table.GetNow();
    }

	void ShowBaikyaku()
	{
        ShowBaikyakuMain();
    }

    void ShowBaikyakuWithOutGotoIkusei() {
        can_goto_ikusei_from_player_detail = false;
        ShowBaikyakuMain();
    }

    /// <summary>
    /// Activates go_teamPanel_Baikyaku instead of go_teamPanel. It neither activates the select
    /// panel nor touches a tab. It moves the sort panel to y = 270 and keeps its x and z.
    /// </summary>
    void ShowBaikyakuMain() {
		screenMode = ScreenMode.Baikyaku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

		if(go_teamPanel_Baikyaku != null)
			go_teamPanel_Baikyaku.SetActive(true);

		if(go_sortPanel != null)
		{
			Vector3 pos = go_sortPanel.transform.localPosition;
			pos.y = 270f;
			go_sortPanel.transform.localPosition = pos;
		}
	}

	void ShowTouroku()
	{
		ShowTourokuMain();
	}

	/// <summary>
	/// Activates the team and select panels and selects the common tab. showSeson stays true.
	/// </summary>
	void ShowTourokuMain()
	{
		screenMode = ScreenMode.Touroku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);

		if(selectPanelScript != null)
        {	
			selectPanelScript.gameObject.SetActive(true);
        }

		TouchCommonTab();
	}

    void ShowSkillSyuutoku() {
        ShowSkillSyuutokuMain();
    }

    void ShowSkillSyuutokuWithOutGotoIkusei() {
        can_goto_ikusei_from_player_detail = false;
        ShowSkillSyuutokuMain();
    }

    void ShowSkillSyuutokuWithDefaultPlayer(long _default_ply_mng_id) {
        ShowSkillSyuutokuMain();
        default_set_ply_mng_id = _default_ply_mng_id;
    }

    /// <summary>
    /// Same panel steps as Touroku, with screenMode set to SkillSyuutoku.
    /// </summary>
    void ShowSkillSyuutokuMain() {
		screenMode = ScreenMode.SkillSyuutoku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);

		if(selectPanelScript != null)
        {	
			selectPanelScript.gameObject.SetActive(true);
        }

		TouchCommonTab();
    }

    void ShowSAPlayerSelect() {
        ShowSAPlayerSelectMain();
    }

    /// <summary>
    /// Turns showSeson off and activates only the team panel; the select panel is left as it is.
    /// </summary>
    void ShowSAPlayerSelectMain() {
        print("IKB Main - Show SAPlayerSelect");
        screenMode = ScreenMode.SAPlayerSelect;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = false;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);
    }

    /// <summary>
    /// Same steps as SAPlayerSelect, but for ArenaPlayerSelect and without the log line.
    /// </summary>
    void ShowArenaPlayerSelect() {
        screenMode = ScreenMode.ArenaPlayerSelect;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = false;

		if(go_teamPanel != null)
			go_teamPanel.SetActive(true);
    }

    void ShowTourokuAddBench() {
        ShowTourokuAddBenchMain();
    }

    /// <summary>
    /// Uses Touroku mode with add_button_start_flag set and showSeson off, and does not select a
    /// tab.
    /// </summary>
    void ShowTourokuAddBenchMain()
    {
        screenMode = ScreenMode.Touroku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = false;

        add_button_start_flag = true;

        if(go_teamPanel != null)
            go_teamPanel.SetActive(true);

        if(selectPanelScript != null) {
            selectPanelScript.gameObject.SetActive(true);
        }
    }

    void ShowTourokuSlotStamen(long _player_id)
    {
        ShowTourokuSlotStamenMain(_player_id);
    }

    /// <summary>
    /// Uses Touroku mode, sets slot_stamen_start_flag and preselects the given player, then selects
    /// the common tab.
    /// </summary>
    void ShowTourokuSlotStamenMain(long _player_id)
    {
        screenMode = ScreenMode.Touroku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

        slot_stamen_start_flag = true;
        default_set_ply_mng_id = _player_id;

        if(go_teamPanel != null)
            go_teamPanel.SetActive(true);

        if(selectPanelScript != null) {
            selectPanelScript.gameObject.SetActive(true);
        }

        TouchCommonTab();
    }

    void ShowTourokuSlotBench(long _player_id)
    {
        ShowTourokuSlotBenchMain(_player_id);
    }

    /// <summary>
    /// Like the stamen slot, but it sets slot_bench_start_flag and does not call TouchCommonTab.
    /// </summary>
    void ShowTourokuSlotBenchMain(long _player_id)
    {
        screenMode = ScreenMode.Touroku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

        slot_bench_start_flag = true;
        default_set_ply_mng_id = _player_id;

        if(go_teamPanel != null)
            go_teamPanel.SetActive(true);

        if(selectPanelScript != null) {
            selectPanelScript.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Like the stamen slot, but it sets slot_other_start_flag. None of the three slot flags or
    /// add_button_start_flag is ever cleared in this class.
    /// </summary>
    void ShowTourokuSlotOther(long _player_id)
    {
        screenMode = ScreenMode.Touroku;

		LdbMyPlayer	lmp	= LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = true;

        slot_other_start_flag = true;
        default_set_ply_mng_id = _player_id;

        if(go_teamPanel != null)
            go_teamPanel.SetActive(true);

        if(selectPanelScript != null) {
            selectPanelScript.gameObject.SetActive(true);
        }

        TouchCommonTab();
    }

	#region WindowController

	/// <summary>
	/// Ignored while a sequence change is in progress. The popup is told to call
	/// OnDecideSelectionSettings on this object, and the last Init argument is true only in Ikusei
	/// mode.
	/// </summary>
	void OnClickSelection()
	{
		if(SequenceManager.Instance.IsChanging())
			return;

		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_selection_settings2", new Vector3(0,0,-10), this);	
		if(go != null)
		{
			seq_player_selection_settings_popup seq = go.GetComponent<seq_player_selection_settings_popup>();
			if(seq != null)
			{
				if(screenMode == ScreenMode.Ikusei) {
					seq.Init(gameObject, "OnDecideSelectionSettings", -15f, true);
                }
				else {
					seq.Init(gameObject, "OnDecideSelectionSettings", -15f, false);
                }
			}
		}
	}

	/// <summary>
	/// Shows the "selecting" gear when the sorter is not on its default setting. It then re-sorts
	/// and refreshes the Baikyaku team panel in Baikyaku mode and the main team panel in every
	/// other mode, followed by the header and select panels.
	/// </summary>
	void OnDecideSelectionSettings()
	{
		bool isDefault = PlayerSorter.IsDefaultSetting();
		if(isDefault == false)
			ShowSelectingButton(true);
		else
			ShowSelectingButton(false);

		PlayerSorter.SortInfo2();
		PlayerIconBase.ResetGametime();
		if(sortPanelScript != null)
			sortPanelScript.SortTeamMembers();

        if(screenMode == ScreenMode.Baikyaku) {
		    if(teamPanelScript_Baikyaku != null)
			    teamPanelScript_Baikyaku.RefleshSortTeamMembers();
        }
        else {
            if(teamPanelScript != null) {
			    teamPanelScript.RefleshSortTeamMembers();
            }
        }

		if(headerPanelScript != null)
			headerPanelScript.SortTeamMembers();

		if(selectPanelScript != null)
			selectPanelScript.SortTeamMembers();
	}

	#endregion

	/// <summary>
	/// is_finishing is set before any other step, so repeated taps are ignored; it stays true until
	/// OnDestroy or the next Awake.
	/// </summary>
	void TouchBackButton()
	{
		if(is_finishing)
			return;

		if(SequenceManager.Instance.IsChanging())
			return;
		
		print("IKB_MainSetting: TouchBack!!");

        is_finishing = true;

		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = false;
		
        if(DragDropRoot.root != null)
            Destroy(DragDropRoot.root.gameObject);

		// When a target is assigned, the back action is handed to it through backFunctionName, and
		// no sequence change happens here.
		if(target != null)
        {
			target.SendMessage(backFunctionName, SendMessageOptions.DontRequireReceiver);
        }
		else
		{
			if(Footer.Instance != null)
				Footer.Instance.methodOnClick = null;
		
            // The previous-prefab check runs before the mode check. In SAPlayerSelect a waiting
            // popup is opened and then closed again if ChangeSequence returns false.
            if(SequenceManager.Instance.PrebPrefabName == "ui_ikusei_kakusei_baikyaku_touroku") {
                ChangeSequence("ui_player_top", false, true);
            }
			else if(screenMode == ScreenMode.SAPlayerSelect) {
				GameObject waiting = ui_popup_waiting.Open(new Vector3(0,0,-20));
				if( !ChangeSequence("ui_study_abroad_content", false, true) && waiting != null) {
					waiting.GetComponent<ui_popup_waiting>().Close();
				}
			}
            else {
                TouchBack();
            }
		}
	}

	/// <summary>
	/// Same transition as the SAPlayerSelect back path, but without the is_finishing and IsChanging
	/// guards.
	/// </summary>
	public void TouchSAPlayerSelectDecideButton()
	{
        GameObject waiting = ui_popup_waiting.Open(new Vector3(0,0,-20));
        if( !ChangeSequence("ui_study_abroad_content", false, true) && waiting != null) {
            waiting.GetComponent<ui_popup_waiting>().Close();
        }
	}

	/// <summary>
	/// Stops a second arena confirmation from opening. Set true only once the confirm popup
	/// component is found; cleared again on any result that does not lead to arena entry.
	/// </summary>
	bool is_arena_player_select_decided = false;
	public void TouchArenaPlayerSelectDecideButton(long decided_mng_id)
	{
		if(SequenceManager.Instance.IsChanging())
			return;

		if(is_arena_player_select_decided)
			return;

		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_arena_player_reg_confirm", new Vector3(0,0,-10), this);	
		if(go != null) {
			ui_popup_arena_player_reg_confirm seq = go.GetComponent<ui_popup_arena_player_reg_confirm>();
			if(seq != null) {
				is_arena_player_select_decided = true;
				// A positive result goes on to arena entry with that id. A result of -1 cancels
				// the base player choice and allows another try. Zero or any other negative value
				// only allows another try.
				seq.Init(decided_mng_id, (long result) => {
					if(0 < result) {
						GoToArenaTopWhenPlayerDecided(result);
					}
					else if(result == -1) {
						CancelBasePlayer();
						is_arena_player_select_decided = false;
					}
					else {
						is_arena_player_select_decided = false;
					}
				});
				// Called without a null check, so it relies on the confirm popup prefab having a
				// ResizePopup component.
				go.GetComponent<ResizePopup>().SizeToFit();
			}
		}
    }

	void GoToArenaTopWhenPlayerDecided(long decided_ply_mng_id) {

		// A non-positive id only clears the guard flag.
		if(0 < decided_ply_mng_id)
			StartCoroutine(arenaEntryAndGotoArenaTop(decided_ply_mng_id));
		else
			is_arena_player_select_decided = false;
	}

	/// <summary>
	/// Reuses the waiting popup if WaitPopup has not already closed it, so only one is open.
	/// </summary>
	IEnumerator arenaEntryAndGotoArenaTop(long decided_ply_mng_id)
	{
		if(pp_waiting == null) {
			GameObject waiting = ui_popup_waiting.Open(new Vector3(0,0,-20));
			pp_waiting = waiting.GetComponent<ui_popup_waiting>();
		}

		// -99 marks that no result has arrived yet; the loop below waits each frame until the
		// Entry callback stores another value.
		int entry_err = -99;
		LdbArena	    la	= LDBManager.Instance.GetTable<LdbArena>();
		la.Entry(decided_ply_mng_id, (int err) => { entry_err = err; });
		while(entry_err == -99) {
			yield return null;
		}

		string goto_seq = string.Empty;
		bool pp_closed = false;
		switch(entry_err) {
		// Code 0 goes to ui_arena_top. Code 1 shows a message and then also goes to ui_arena_top.
		// Code 2 and every other code show a message and stay on this screen.
		case 0:
			goto_seq = "ui_arena_top";
			break;

		case 1: // 参加権がない
			pp_closed = false;
			GameObject msg_go1 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0,0,-40), this);
			msg_go1.GetComponent<ui_popup_message>().SetTitle("参加権不足");
			msg_go1.GetComponent<ui_popup_message>().SetMessage("本日はこれ以上アリーナ戦に参加できません。\n（参加権は0時に回復します）");
			msg_go1.GetComponent<OneButtonPopup>().onTouchButton = () => {
				pp_closed = true;
			};
			msg_go1.GetComponent<ResizePopup>().SizeToFit();
			while(pp_closed == false) {
				yield return null;
			}

			goto_seq = "ui_arena_top";
			break;

		case 2: //登録してはいけない選手
			pp_closed = false;
			GameObject msg_go2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0,0,-40), this);
			msg_go2.GetComponent<ui_popup_message>().SetTitle("登録選手不適");
			msg_go2.GetComponent<ui_popup_message>().SetMessage("登録しようとしている選手が\n適切ではありません。");
			msg_go2.GetComponent<OneButtonPopup>().onTouchButton = () => {
				pp_closed = true;
			};
			msg_go2.GetComponent<ResizePopup>().SizeToFit();
			while(pp_closed == false) {
				yield return null;
			}
			break;

		default: //エラー
			pp_closed = false;
			GameObject msg_go3 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0,0,-40), this);
			msg_go3.GetComponent<ui_popup_message>().SetTitle("エラー");
			msg_go3.GetComponent<ui_popup_message>().SetMessage("選手登録できませんでした。");
			msg_go3.GetComponent<OneButtonPopup>().onTouchButton = () => {
				pp_closed = true;
			};
			msg_go3.GetComponent<ResizePopup>().SizeToFit();
			while(pp_closed == false) {
				yield return null;
			}
			break;
		}

		// The waiting popup is closed only after any message has been dismissed, so it stays up
		// behind the message.
		if(pp_waiting != null) {
			pp_waiting.Close();
		    pp_waiting = null;
        }

		if(!string.IsNullOrEmpty(goto_seq)) {
			PlayerIconSwitchInfoController.is_ikusei = false;
			PlayerIconSwitchInfoController.showSeson = false;
			ChangeSequence(goto_seq, false, true);
		}

		// Cleared in every case so that, when the screen stays, the player can choose again.
		is_arena_player_select_decided = false;
	}

	/// <summary>
	/// Dereferences headerPanelScript without a null check and asks its arena select popup, if
	/// present, to cancel the base player.
	/// </summary>
	void CancelBasePlayer() {
		if(headerPanelScript.arenaPlayerSelectPopup != null)
			headerPanelScript.arenaPlayerSelectPopup.CancelBasePlayer();
	}

    /// <summary>
    /// Clears both icon flags before leaving for ui_player_hensei.
    /// </summary>
    void GoToHensei() {
		PlayerIconSwitchInfoController.is_ikusei = false;
		PlayerIconSwitchInfoController.showSeson = false;
		ChangeSequence("ui_player_hensei", false, true);
    }

    /// <summary>
    /// Saves the mode for the next Start and clears the static back guard.
    /// </summary>
    void OnDestroy() {
		prevMode = screenMode;
		is_finishing = false;
    }

    public void TouchBenchTab() {
		if(selectPanelScript != null)
			selectPanelScript.ChangeTab(IKB_SelectPanel.TabType.Bench);
    }

	public void TouchCommonTab() {
		if(selectPanelScript != null)
			selectPanelScript.ChangeTab(IKB_SelectPanel.TabType.Common);
    }

	/// <summary>
	/// Exactly one of the two gear objects is active afterwards. Both references must be assigned.
	/// </summary>
	public void ShowSelectingButton(bool _show)
	{
		if(_show)
		{
			go_selecting_button.SetActive(true);
			go_no_selecting_button.SetActive(false);
		}
		else
		{
			go_selecting_button.SetActive(false);
			go_no_selecting_button.SetActive(true);
		}
	}
	/// <summary>
	/// Set only in ShowKakuseiMain; in every other mode it keeps the default DateTime.
	/// </summary>
	public DateTime nowTime;
}
