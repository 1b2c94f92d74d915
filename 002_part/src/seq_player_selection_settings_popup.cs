/*
 * Runs a popup for editing player selection settings: Init loads the rarity, two genre and two
 * condition arrays from the LdbMyPlayer table, labels the buttons, and may shift the layout for
 * the ikusei mode. Child popups for rarity, genres and condition details report back through named
 * callbacks or a delegate, and a pulldown window picks the kind for each of the two conditions.
 * The selected_condition_index and selected_condition_detail_id pairs track each condition's
 * chosen kind and detail, and they decide which buttons are enabled and which pulldown may open.
 * Decide writes every array back to the table, saves it, messages the receiver and closes, while
 * Default zeroes the arrays without saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class seq_player_selection_settings_popup : SeqPopup
{
	/// <summary>
	/// Counts live instances: Awake adds one and OnDestroy removes one, so a non-zero value means
	/// at least one popup of this type exists.
	/// </summary>
	private static int is_selection_open = 0;
	public static int IsSelectionOpen { get{ return is_selection_open; } }

	private void Awake()
	{
		is_selection_open ++;
	}

	protected override void Start()
	{
		base.Start();
	}

	private void Update()
	{
		base.Update();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Resources.UnloadUnusedAssets();
		is_selection_open --;
	}

	/// <summary>
	/// Target object and method name that OnClickDecide messages after saving; SetMessageReceiver
	/// sets both.
	/// </summary>
	private GameObject go_receiver=null;
	private string receiver_fuc_name = string.Empty;

	//default-off状態のスプライト保持ラベルは編集対象がへるので、編集ボタンとして扱う。他はデフォルトオフ
	public UI_PSS_ButtonManager type_manager=null;//button
	public UI_PSS_ButtonManager position_manager=null;//button
	public UI_PSS_ButtonManager ikusei_material_manager=null;//button
	public UI_PSS_Button_Label_Manager rare_title_manager=null;//label
	public UI_PSS_Button_Label_Manager genre_1_title_manager=null;//label
	public UI_PSS_Button_Label_Manager genre_2_title_manager=null;//label
	public UI_PSS_Button_Label_Manager condition_1_dropdwn_label_manager=null;//label
	public UI_PSS_Button_Label_Manager condition_2_dropdwn_label_manager=null;//label
	public UI_PSS_Button_Label_Manager condition_1_button_label_manager=null;//label
	public UI_PSS_Button_Label_Manager condition_2_button_label_manager=null;//label
	public Transform contents_root_position=null;//タイトルを下げた分、ポップアップ全体を下げる処理。下げる中身はここから。
	public Transform genre_position=null;//並び順ジャンルの１（親）
	public Transform buttons_position=null;//決定とデフォルト
	public Transform base_size=null;//ベースのスケール。insetパネルを下に伸ばすため
	/// <summary>
	/// Setting arrays loaded in Init. Child popups and the pulldown replace or edit them, and only
	/// OnClickDecide writes them back to the table.
	/// </summary>
	private int[] rare_settings;
	private int[] genre1_settings;
	private int[] genre2_settings;
	private int[] condition1_settings;
	private int[] condition2_settings;
	/// <summary>
	/// Entry 0 is the no-condition choice. Entry k+1 matches condition kind k and slot k of the
	/// condition arrays, as the index arithmetic below relies on.
	/// </summary>
	private string[] pulldown_names_master = new string[]{ "ALL", "国籍", "クラブ", "称号", "全国選手権"};
	/// <summary>
	/// Copy of the master list made each time a pulldown opens, with entries removed;
	/// hidePulldownPanel maps a picked position back to the master index by name.
	/// </summary>
	private List<string> pulldown_names;
	private SwitchableButton[] switchable_buttons = null;

	/// <summary>
	/// Must run before any other handler, because it loads every setting array and fills
	/// switchable_buttons, which later calls use.
	/// </summary>
	public void Init(GameObject _go_receiver, string _fuc_name, float _pos_z=-10f, bool _is_ikusei=false)
	{
		is_ikusei = _is_ikusei;

		LdbMyPlayer my_player_table = (LdbMyPlayer)(LDBManager.Instance.GetTable <LdbMyPlayer>());
		rare_settings = my_player_table.GetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE);
		genre1_settings = my_player_table.GetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1);
		genre2_settings = my_player_table.GetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2);
		condition1_settings = my_player_table.GetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1);
		condition2_settings = my_player_table.GetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2);

		//ラベル変化
		rare_title_manager.SetButtonLabel(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE, rare_settings, 0);
		genre_1_title_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1, genre1_settings, 0);
		genre_2_title_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2, genre2_settings, 0);
		condition_1_dropdwn_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 1);
		condition_2_dropdwn_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 1);
		condition_1_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 2);
		condition_2_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 2);
		//どこにいる
		SetMessageReceiver (_go_receiver, _fuc_name);
		//位置
		Vector3 pos = transform.localPosition;
		pos.z = _pos_z;
		// Only the depth changes; x and y keep their current values.
		transform.localPosition = pos;
		//育成素材方式
		if (ikusei_material_manager != null) {
			ikusei_material_manager.gameObject.SetActive (is_ikusei);
		}

		// The content root moves up by half the distance that the genre block and buttons move
		// down, 57.5 against 115, and the base scale grows by the same 115.
		if (is_ikusei) {
			//タイトルを下げた分、ポップアップ全体を下げる処理。下げる中身はここから。
			Vector3 context_pos = contents_root_position.localPosition;
			context_pos.y +=  57.5f;
			contents_root_position.localPosition = context_pos;
			//並び順ジャンルの１（親）
			Vector3 gen_pos = genre_position.localPosition;
			gen_pos.y -=  115;
			genre_position.localPosition = gen_pos;
			//決定とデフォルト
			Vector3 buttons_pos = buttons_position.localPosition;
			buttons_pos.y -=  115;
			buttons_position.localPosition = buttons_pos;
			//ベースのスケール。insetパネルを下に伸ばすため
			Vector3 base_scale = base_size.localScale;
			base_scale.y += 115;
			base_size.localScale = base_scale;
		}
		// Collected after the layout change; SetEnableSwitchableButtons walks this array, so it
		// must be filled before that call.
		switchable_buttons = gameObject.GetComponentsInChildren<SwitchableButton>();
		// Restores each condition from the saved arrays: a stored kind k becomes index k+1 with
		// its id, and no kind gives index 0 with id -1.
		PlayerSorter.S_CONDKIND_ID cond_kind_id_1 = PlayerSorter.GetSettedCondition (condition1_settings);
		PlayerSorter.S_CONDKIND_ID cond_kind_id_2 = PlayerSorter.GetSettedCondition (condition2_settings);
		if (cond_kind_id_1.kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE) {
			selected_condition_index [0] = (int)cond_kind_id_1.kind + 1;
			selected_condition_detail_id [0] = cond_kind_id_1.id;
		} else {
			selected_condition_index [0] = 0;
			selected_condition_detail_id [0] = -1;
		}
		if (cond_kind_id_2.kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE) {
			selected_condition_index [1] = (int)cond_kind_id_2.kind + 1;
			selected_condition_detail_id [1] = cond_kind_id_2.id;
		} else {
			selected_condition_index [1] = 0;
			selected_condition_detail_id [1] = -1;
		}
		SetEnableSwitchableButtons (true);

		// Routes the hardware back button to OnFinishToBack, which closes without saving.
		InitBackSequence();
	}

	private void InitBackSequence()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnFinishToBack;
	}

	//setter
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		this.go_receiver = _go_receiver;
		this.receiver_fuc_name = _fuc_name;
	}

	/// <summary>
	/// Callback named in OnClickRare. The decided array replaces the current one, which stays
	/// unsaved until Decide runs.
	/// </summary>
	public void SetRareSelectionPopupDecide(int[] _stats)
	{
		rare_settings = _stats;
		//ラベル変化
		rare_title_manager.SetButtonLabel(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE, rare_settings, 0);
	}
	/// <summary>
	/// Genre callbacks named in OnClickGenre1 and OnClickGenre2; each replaces only its own array.
	/// </summary>
	public void SetGenre1SelectionPopupDecide(int[] _stats)
	{
		genre1_settings = _stats;
		//ラベル変化
		genre_1_title_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1, genre1_settings, 0);
	}
	public void SetGenre2SelectionPopupDecide(int[] _stats)
	{
		genre2_settings = _stats;
		//ラベル変化
		genre_2_title_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2, genre2_settings, 0);
	}

	//button
	private void OnClickRare()
	{
//		ゲームシーケンマネージャー
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_rare_settings", new Vector3(0, 0, -30), this);
		popup.GetComponent<ui_popup_rare_settings> ().Init (gameObject, "SetRareSelectionPopupDecide", rare_settings);
	}
	private void OnClickGenre1()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_genre_settings", new Vector3(0, 0, -30), this);
		// The genre popup gets the edited genre's array first and the other genre's array second,
		// with 0 or 1 saying which genre is edited.
		popup.GetComponent<ui_popup_genre_settings> ().Init (0, gameObject, "SetGenre1SelectionPopupDecide", genre1_settings, genre2_settings);
	}
	private void OnClickGenre2()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_genre_settings", new Vector3(0, 0, -30), this);
		popup.GetComponent<ui_popup_genre_settings>().Init(1, gameObject, "SetGenre2SelectionPopupDecide", genre2_settings, genre1_settings);
	}

	/// <summary>
	/// Closes without saving, and destroys any open pulldown first so it does not outlive the
	/// popup.
	/// </summary>
	private void OnFinishToBack()
	{
		SetDisableAllButton();
		if (pulldownWindow != null) {
			Destroy (pulldownWindow);
		}
		Close();
	}

	private void OnClickClose()
	{
		OnFinishToBack();
	}

	private void OnClickDecide()
	{
		// Colliders go off first, so no button on the popup reacts to further taps while it saves
		// and closes.
		SetDisableAllButton();

		if (type_manager != null) {
			type_manager.SaveSettings ();
		}
		if (position_manager != null) {
			position_manager.SaveSettings ();
		}
		if (ikusei_material_manager != null) {
			ikusei_material_manager.SaveSettings ();
		}

		// Each array is stored, the table is saved once, and only then is the receiver messaged,
		// so the receiver sees the saved settings.
		LdbMyPlayer my_player_table = (LdbMyPlayer)(LDBManager.Instance.GetTable <LdbMyPlayer>());
		my_player_table.SetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE, 	rare_settings);
		my_player_table.SetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1, genre1_settings);
		my_player_table.SetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2, genre2_settings);
		my_player_table.SetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, 	condition1_settings);
		my_player_table.SetPLayerSelectionSettings (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, 	condition2_settings);
		my_player_table.SavePLayerSelectionSettings();

		if (go_receiver != null && !string.IsNullOrEmpty (receiver_fuc_name)) {
			go_receiver.SendMessage (receiver_fuc_name);
		}

		Close();
	}

	/// <summary>
	/// Resets the sub-managers and zeroes every array in place but saves nothing; the change lasts
	/// only if Decide follows.
	/// </summary>
	private void OnClickDefault()
	{
		if (type_manager != null) {
			type_manager.SetDefault ();
		}
		if (position_manager != null) {
			position_manager.SetDefault ();
		}
		if (ikusei_material_manager != null) {
			ikusei_material_manager.SetDefault ();
		}

		for(int i=0;i<rare_settings.Length;i++ )
		{
			rare_settings [i] = 0;
		}
		for(int i=0;i<genre1_settings.Length;i++ )
		{
			genre1_settings [i] = 0;
		}
		for(int i=0;i<genre2_settings.Length;i++ )
		{
			genre2_settings [i] = 0;
		}
		for(int i=0;i<condition1_settings.Length;i++ )
		{
			condition1_settings [i] = 0;
		}
		for(int i=0;i<condition2_settings.Length;i++ )
		{
			condition2_settings [i] = 0;
		}

		//ラベル変化
		rare_title_manager.SetButtonLabel(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE, rare_settings, 0);
		genre_1_title_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1, genre1_settings, 0);
		genre_2_title_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2, genre2_settings, 0);
		condition_1_dropdwn_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 1);
		condition_2_dropdwn_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 1);
		condition_1_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 2);
		condition_2_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 2);
		// Both indices become -1, the value showPulldownPanel uses for an unchosen condition,
		// unlike the 0 that Init uses when no kind is stored.
		selected_condition_index [0] = -1;
		selected_condition_detail_id [0] = -1;

		selected_condition_index [1] = -1;
		selected_condition_detail_id [1] = -1;

		SetEnableSwitchableButtons (true);
	}

	private void SetDisableAllButton()
	{
		// Turns off every BoxCollider under the popup, not only those of buttons with handlers.
		BoxCollider[] btn_colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider btn_collider in btn_colliders){
			btn_collider.enabled = false;
		}
	}


	//絞り込む。。。

	[SerializeField]SwitchableButton condition_detail_button_1 = null;
	[SerializeField] SwitchableButton condition_detail_button_2 = null;
	/// <summary>
	/// Per condition: -1 while unset or while its pulldown is open, 0 for the first master entry,
	/// and k+1 for condition kind k. A detail id of -1 means no detail is chosen.
	/// </summary>
	private int[] selected_condition_index = new int[2] {-1,-1};
	private int[] selected_condition_detail_id = new int[2] {-1,-1};



//--------------------


	private void SetEnableSwitchableButtons(bool _enable)
	{
		foreach (SwitchableButton switch_btn in switchable_buttons) {

			if (condition_detail_button_1 == switch_btn) {
				//絞り込みの一は、ドロップダウンが未選択(0以下)のときだけ
				PlayerSorter.S_CONDKIND_ID cond_kind_id = PlayerSorter.GetSettedCondition (condition1_settings);
				if( selected_condition_index[0] <= 0 && switch_btn.isEnabled2 ){
					switch_btn.isEnabled2 = false;
				}else if( selected_condition_index[0] < 0 
					&& cond_kind_id.kind!=LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE
					&& !switch_btn.isEnabled2
					&& _enable != false
				){
					switch_btn.isEnabled2 = true;
				}else if( selected_condition_index[0] > 0 && !switch_btn.isEnabled2 ){
					if (_enable) {
						switch_btn.isEnabled2 = _enable;
					}
				}
			} else if( _enable && condition_detail_button_2 == switch_btn ) {
				PlayerSorter.S_CONDKIND_ID cond_kind_id = PlayerSorter.GetSettedCondition (condition2_settings);
				//絞り込みの二は、ドロップダウンが未選択(0以下)のときだけ
				if( selected_condition_index[1] <= 0 && switch_btn.isEnabled2 ){
					switch_btn.isEnabled2 = false;
				}else if( selected_condition_index[1] < 0 
					&& cond_kind_id.kind!=LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE
					&& !switch_btn.isEnabled2
					&& _enable != false
				){
					switch_btn.isEnabled2 = true;
				}else if( selected_condition_index[1] > 0 && !switch_btn.isEnabled2 ){
					if (_enable) {
						switch_btn.isEnabled2 = _enable;
					}
				}
			}else{
				switch_btn.isEnabled2 = _enable;
			}
		}


	}

	/// <summary>
	/// Does nothing until a kind is chosen for condition 1. It opens the detail popup for kind
	/// index-1 and passes condition 2's current kind and id.
	/// </summary>
	private void OnClickConditionDetail1()
	{
		if (0 >= selected_condition_index [0]) {
			return;
		}
		PlayerSorter.S_CONDKIND_ID cond_kind_id = PlayerSorter.GetSettedCondition (condition2_settings);
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_sort_condition_detail", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_sort_condition_detail> ().Init (
			LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1,
			(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND)(selected_condition_index [0] - 1),
			cond_kind_id.kind,
			cond_kind_id.id,
			OnDecideConditionDetail);
	}


	/// <summary>
	/// Mirror of OnClickConditionDetail1, passing condition 1's current kind and id.
	/// </summary>
	private void OnClickConditionDetail2()
	{
		if (0 >= selected_condition_index [1]) {
			return;
		}
		PlayerSorter.S_CONDKIND_ID cond_kind_id = PlayerSorter.GetSettedCondition (condition1_settings);
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_sort_condition_detail", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_sort_condition_detail> ().Init (
			LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2,
			(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND)(selected_condition_index [1] - 1),
			cond_kind_id.kind,
			cond_kind_id.id,
			OnDecideConditionDetail);
	}



	/// <summary>
	/// Stores the id in the slot indexed by the kind and relabels only the condition button, e.g.
	/// condition 1 with kind 2 and id 7 sets condition1_settings[2] to 7.
	/// </summary>
	private void OnDecideConditionDetail(LdbMyPlayer.E_PLAYER_SELECTION_KIND _condition_1_or_2, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _condition_kind, int _detail_id)
	{
		if (_condition_1_or_2 == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1) {
			selected_condition_detail_id [0] = _detail_id;
			condition1_settings[ (int)_condition_kind ] = selected_condition_detail_id [0];
			condition_1_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 2, null);
		} else if(_condition_1_or_2 == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2){
			selected_condition_detail_id [1] = _detail_id;
			condition2_settings[ (int)_condition_kind ]  = selected_condition_detail_id [1];
			condition_2_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 2, null);
		}

	}


	//本開始
	private void TouchPulldown1Button()
	{
		// Ignored while a sequence change is in progress.
		if( SequenceManager.Instance.IsChanging ()){
			return;
		}
		//条件２を選んで、かつ、絞込条件を選択していないならプルダウンを開けさせない
		if (selected_condition_index [1] > 0 
			&& selected_condition_detail_id [1] <= 0
		) {
			return;
		}

		showPulldownPanel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1);
	}

	private void TouchPulldown2Button()
	{
		if (SequenceManager.Instance.IsChanging ()) {
			return;
		}
		//条件１を選んで、かつ、絞込条件を選択していないならプルダウンを開けさせない
		if (selected_condition_index [0] > 0 
			&& selected_condition_detail_id [0] <= 0
		) {
			return;
		}

		showPulldownPanel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2);
	}



	//絞り込むだんだん

	public GameObject pulldownWindowPrefab;
	private GameObject pulldownWindow = null;
	private LdbMyPlayer.E_PLAYER_SELECTION_KIND pulldown_index=LdbMyPlayer.E_PLAYER_SELECTION_KIND.NONE;

	private bool is_ikusei=false;
	public void showPulldownPanel(LdbMyPlayer.E_PLAYER_SELECTION_KIND _condition_kind)
	{
		// The switchable buttons stay off while the pulldown is open; hidePulldownPanel turns them
		// back on.
		SetEnableSwitchableButtons (false);

		pulldown_index = _condition_kind;

		float pos_x = 0;
		float pos_y = 0;
		// Opening a pulldown clears that condition's index and detail id to -1 before anything is
		// chosen.
		if (pulldown_index == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1) {
			selected_condition_index [0] = -1;
			selected_condition_detail_id [0] = -1;
			pos_x = -88.0f;
		}
		if (pulldown_index == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2) {
			selected_condition_index [1] = -1;
			selected_condition_detail_id [1] = -1;
			pos_x = 222.0f;
		}
		if (is_ikusei) {
			pos_y = -104.0f;
		} else {
			pos_y = -164.0f;
		}

		pulldown_names = new List<string>(pulldown_names_master);
	
		// Scans the other condition's array, and its first positive slot i removes master entry
		// i+1, so the kind already used there is not offered. For example, if condition 2 has slot
		// 1 set, condition 1's list loses the third master entry.
		int[] settings = pulldown_index == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1 ? condition2_settings : condition1_settings;
		for (int i = 0; i < settings.Length; i++) {
			if (0 < settings [i]) {
				pulldown_names.RemoveAt (i + 1);
				break;
			}
		}

		// The check also clears slot 3 of this condition's array when it returns true. The removal
		// by name does nothing if that entry is already gone.
		if (ResetRepresentSettingsIfExpired (_condition_kind)) {//教えるので代表もリストから除外
			pulldown_names.Remove("全国選手権");
		}

		pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);
		// hidePulldownPanel is passed as the callback and receives a position in pulldown_names,
		// not in the master list.
		pulldownWindow.GetComponent<PulldownWindow>().Init(pulldown_names.ToArray()
			, hidePulldownPanel
			, new Vector3(pos_x, pos_y, -10f)
			, 10
			, 145f //UI_PSS_Button_Label_Manager:to.y
			,false
		);	
	}
	public void hidePulldownPanel(int _selected_index)
	{
		if (pulldown_index == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1 || pulldown_index == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2) {
			// Maps the shown position back to its master index by name; with the third master
			// entry removed, position 2 shows the fourth name and becomes index 3.
			string name = pulldown_names [_selected_index];
			for (int i = 0; i < pulldown_names_master.Length; i++) {
				if (pulldown_names_master [i] == name) {
					_selected_index = i;
					break;
				}
			}
			if (pulldown_index == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1) {
				selected_condition_index [0] = _selected_index;

				// Picking a kind zeroes all of that condition's slots and blanks its button label
				// until a detail is chosen.
				for(int i=0;i<condition1_settings.Length;i++){
					condition1_settings [i] = 0;
				}
				condition_1_dropdwn_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 1, name);
				condition_1_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1, condition1_settings, 2, string.Empty);
			} else {
				selected_condition_index [1] = _selected_index;

				for(int i=0;i<condition2_settings.Length;i++){
					condition2_settings [i] = 0;
				}
				condition_2_dropdwn_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 1, name);
				condition_2_button_label_manager.SetButtonLabel (LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2, condition2_settings, 2, string.Empty);
			}
		}

		// Runs for any pulldown_index, so the window is always destroyed and the buttons
		// re-enabled, even when neither condition was being edited.
		Destroy (pulldownWindow);
		pulldownWindow = null;
		SetEnableSwitchableButtons (true);
	}


	/// <summary>
	/// Returns true when the Daihyo event is inactive or finished, and in that case clears slot 3
	/// of the given condition's array if it is positive. Otherwise it returns false and changes
	/// nothing.
	/// </summary>
	private bool ResetRepresentSettingsIfExpired(
		LdbMyPlayer.E_PLAYER_SELECTION_KIND _condition_kind
	){
		bool is_expired = false;

		LdbEvent event_table = LDBManager.Instance.GetTable<LdbEvent> ();
		if (!event_table.IsActiveEvent (LdbEvent.Event_Type.Daihyo)|| event_table.IsEventFinished (LdbEvent.Event_Type.Daihyo)) {

			int[] condition_settings = (_condition_kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1)
					? condition1_settings
					: condition2_settings;
			if (0 < condition_settings [3]) {
				condition_settings [3] = 0;
				if (_condition_kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1) {
					condition1_settings = condition_settings;
				} else {
					condition2_settings = condition_settings;
				}
			}
			is_expired = true;
		}


		return is_expired;
	}


}
