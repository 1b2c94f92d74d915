/*
 * Edits the friend event filter in a working copy, localSetting, and writes it to the
 * LdbFriendEvent table only when OnClickDecide validates it. Init must run first: it builds the
 * lookup tables, loads the saved filter through SetSetting and enables the buttons. The condition
 * and weather buttons open a PulldownWindow whose choice comes back to hidePulldownPanel, while
 * the condition-detail button opens a list popup whose OnDecide handler sets rule_param and the
 * label. Rule types 1, 2, 3, 4 and 9 pick nationality, rarity, type, cost and club, and 0 means no
 * restriction.
 */
using UnityEngine;
using System.Linq;

using System.Collections.Generic;
using System;

/// <summary>
/// Popup.
/// </summary>
public class ui_popup_friendevent_filter : SeqPopup
{
	// Members

	private GameObject go_receiver;
	private string receiver_fuc_name = string.Empty;

	[SerializeField]
	private UI_FriendEvent_Button_Label_Manager weatherManager;
	[SerializeField]
	private UI_FriendEvent_Button_Label_Manager conditionDropdownLabelManager;
	[SerializeField]
	private UI_FriendEvent_Button_Label_Manager conditionDetail1ButtonLabelManager;
	[SerializeField]
	private UI_FriendEvent_Button_Label_Manager keyNumberLabel;

	[SerializeField]
	private UISprite weatherSprite;

	public Transform contents_root_position;
	public Transform buttons_position;
	public Transform base_size;

	/// <summary>
	/// Slot 0 tracks the first condition's pulldown index and detail id, with -1 meaning nothing
	/// chosen; slot 1 is read by TouchPulldown1Button and reset by OnClickDefault.
	/// </summary>
	private int[] selected_condition_index = new int[] { -1, -1 };
	private int[] selected_condition_detail_id = new int[] { -1, -1, -1 };

	/// <summary>
	/// Both arrays are sized in Init, rare_settings to 1 and condition1_settings to 6, and are
	/// zeroed by OnClickDefault and SetSetting.
	/// </summary>
	private int[] rare_settings;
	private int[] condition1_settings;


	/// <summary>
	/// This order is the condition menu's order; each name must be a key of conditionDictionary,
	/// which turns it into a rule_type.
	/// </summary>
	private string[] pulldown_names_master = { "国籍", "クラブ", "属性", "レアリティ", "コスト", "無制限" };
	private string[] pulldown_type_master = { "POW", "SPE", "TCH" };
	private string[] pulldown_rare_master = { "★1以下", "★2以下", "★3以下", "★4以下", "★5以下", "★6以下", "★7以下" };
	/// <summary>
	/// Records which pulldown is open so hidePulldownPanel knows whether the returned index is a
	/// condition or a weather choice.
	/// </summary>
	private UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND pulldown_index = UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.NONE;

	/// <summary>
	/// Counts live instances: Awake adds one and OnDestroy takes one away.
	/// </summary>
	private static int is_selection_open = 0;
	public static int IsSelectionOpen { get { return is_selection_open; } }

	private SwitchableButton[] switchable_buttons;

	/// <summary>
	/// Instantiated through SequenceManager.AddUIObject each time a pulldown opens; pulldownWindow
	/// holds the live instance until it is destroyed.
	/// </summary>
	public GameObject pulldownWindowPrefab;
	private GameObject pulldownWindow;

	// クリックして決定しましたか？
	private bool isClickDecide;

	[SerializeField]
	private SwitchableButton condition_detail_button_1;
	[SerializeField]
	private SwitchableButton keyNumberButton;

	void Awake()
	{
		ui_popup_friendevent_filter.is_selection_open++;
	}

	// Use this for initialization
	void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	private new void Update()
	{
		base.Update();
	}

	protected void OnDestroy()
	{
		base.OnDestroy();

		// Releases assets left without references once the popup goes, and closes any connecting
		// popup it still owns.
		Resources.UnloadUnusedAssets();

		DismissConnectingPopup();

		ui_popup_friendevent_filter.is_selection_open--;
	}

	/// <summary>
	/// Init the specified receiver and funcName.
	/// </summary>
	/// <param name="receiver">Receiver.</param>
	/// <param name="funcName">Func name.</param>
	public void Init( GameObject receiver, string funcName, float _pos_z = -10.0f )
	{
		// Stores the SendMessage target, then prepares state in the order later calls need:
		// icon_weather and conditionDictionary must exist and localSetting must be created before
		// SetSetting reads them, and switchable_buttons must be collected before
		// SetEnableSwitchableButtons.
		go_receiver = receiver;
		receiver_fuc_name = funcName;
		switchable_buttons = base.gameObject.GetComponentsInChildren<SwitchableButton>();

		// クリックして決定するボタンを
		// 押していない状態で
		// フィルター閉じようとした場合
		// 絞り込み条件の保存をしない関係で
		// たまに表示がおかしくなるので
		// ここでも表示を初期化する

		icon_weather = new Dictionary<string, string>();
		// Maps weather names shown on the label to sprite name parts; with iconWeatherFormat, 小雨
		// becomes icon_weather_rain_S.
		icon_weather.Add( "快晴", "sunny" );
		icon_weather.Add( "小雨", "rain" );
		icon_weather.Add( "大雨", "rain" );
		icon_weather.Add( "小雪", "snow" );
		icon_weather.Add( "大雪", "snow" );
		icon_weather.Add( "真夏", "hot" );
		icon_weather.Add( "猛暑", "hot" );

		var friendevetTable = LDBManager.Instance.GetTable< LdbFriendEvent >();
		var info = friendevetTable.info;
		{
			// The values are the rule_type numbers; SetSetting also looks names up by value, so
			// each value must stay unique.
			conditionDictionary = new Dictionary<string, int>()
			{
				{ "国籍", 1 },
				{ "クラブ", 9 },
				{ "属性", 3 },
				{ "レアリティ", 2 },
				{ "コスト", 4 },
				{ "無制限", 0 },
			};
		}

		// クリックして決定していない。
		this.isClickDecide = false;

		LdbMyPlayer LMP = LDBManager.Instance.GetTable<LdbMyPlayer>();
		rare_settings = new int[1];

		LdbFriendEvent.EVENT_FILTER friendevent_filter = LDBManager.Instance.GetTable<LdbFriendEvent>().event_filter;
		condition1_settings = new int[6];

		this.localSetting = new LdbFriendEvent.EVENT_FILTER();

		// Copies the saved filter into localSetting and refreshes every label; only OnClickDecide
		// writes it back.
		this.SetSetting( friendevent_filter );
		this.SetEnableSwitchableButtons( true );
		// 背景SpriteがZ=10に配置してあるので
		// それより前に持ってくる
		Vector3 localPosition = this.transform.localPosition;
		localPosition.z = _pos_z;
		this.transform.localPosition = localPosition;

		// 設定してある条件を読取
		var CSID = PlayerSorter.GetSettedCondition( condition1_settings );

		// ラベル項目の表示をしてある通りのものにする。
		if( CSID.kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE )
		{
			// 設定してある条件で表示をする
			this.selected_condition_index[ 0 ] = (int)CSID.kind + 1;
			this.selected_condition_detail_id[ 0 ] = CSID.id;
		}
		else
		{
			// 保存されていない、もしくはおかしい値が保存されているので
			// 何も書かれていない状態で表示をする
			this.selected_condition_index[ 0 ] = 0;
			this.selected_condition_detail_id[ 0 ] = -1;
		}


		this.InitBackSequence ();
	}

	/// <summary>
	/// Backキー機能を初期化する
	/// </summary>
	void InitBackSequence()
	{
		// The back button goes through OnFinishToBack, the same path as the close button, so
		// buttons are disabled and any open pulldown is destroyed before closing.
		this.canReturnByHWButton = true;
		this.back_sequence = string.Empty;

		this.on_back_button = this.OnFinishToBack;
	}

	public void SetMessageReceiver( GameObject _go_receiver, string _fuc_name )
	{
		this.go_receiver = _go_receiver;
		this.receiver_fuc_name = _fuc_name;
	}

	/// <summary>
	/// Sets rule_type straight from the button; 0 also resets the key number to the placeholder and
	/// clears the key number button's hover and press look, while any other value hovers it.
	/// </summary>
	void OnClickTargetButton( int num )
	{
		this.localSetting.rule_type = num;

		if ( num == 0 )
		{
			this.localSetting.key_number = "_ _ _";
			this.keyNumberLabel.ButtonLabel.text = "_ _ _";
			var lmButton = this.keyNumberLabel.GetComponentInChildren< SwitchableButton >();
			lmButton.OnHover( false );
			lmButton.OnPress( false );
		}
		else
		{
			var lmButton = this.keyNumberLabel.GetComponentInChildren< UIButton >();
			lmButton.OnHover( true );
		}
	}

	/// <summary>
	/// Opens the key number input with the current label text; it reports back through SetKeyNumber
	/// or ClearKeyNumber.
	/// </summary>
	public void OnClickKeyNumber()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_keynumber_input", new Vector3( 0, 0, -40 ), this );
		popup.GetComponent< ui_popup_keynumber_input >().Init( this.keyNumberLabel.ButtonLabel.text, this.SetKeyNumber, this.ClearKeyNumber, false );
	}

	void SetKeyNumber( string keyNumber )
	{
		this.localSetting.key_number = keyNumber;
		this.keyNumberLabel.ButtonLabel.text = keyNumber;
	}

	/// <summary>
	/// The stored key number becomes the placeholder while the label is emptied, then a message
	/// confirms the removal.
	/// </summary>
	void ClearKeyNumber()
	{
		this.localSetting.key_number = "_ _ _";
		this.keyNumberLabel.ButtonLabel.text = string.Empty;

		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_message", new Vector3( 0, 0, -40 ), this );
		popup.GetComponent< ui_popup_message >().SetMessage( "設定していたキーナンバーを取り消しました。" );
		popup.GetComponent< ResizePopup >().SizeToFit();
	}

	/// <summary>
	/// Opens the detail list for the current rule_type, each with its own handler; rule_type 0, a
	/// negative value or any other number opens nothing. Rarity lists ids 0 to 6 and type 0 to 2,
	/// matching their master arrays, while cost, nationality and club ids come from the event
	/// table's settable lists.
	/// </summary>
	void OnClickConditionDetail1()
	{
		int ruleType = this.localSetting.rule_type;

		var LFE = LDBManager.Instance.GetTable< LdbFriendEvent >();

		if ( ruleType == 2 )
		{
			List< int > ids = new List< int >();
			for ( int ii = 0; ii < this.pulldown_rare_master.Length; ii++ )
			{
				ids.Add( ii );
			}

			var popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_friendevent_setting_list", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_friendevent_setting_list >().Init( ui_popup_friendevent_setting_list.Mode.Rare, 0, "レアリティ", ids, this.OnDecideRare );
		}
		else if ( ruleType == 3 )
		{
			List< int > ids = new List< int >();
			ids.Add( 0 );
			ids.Add( 1 );
			ids.Add( 2 );

			var popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_friendevent_setting_list", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_friendevent_setting_list >().Init( ui_popup_friendevent_setting_list.Mode.Type, 0, "属性", ids, this.OnDecideType );
		}
		else if ( ruleType == 4 )
		{
			List< int > ids = new List< int >();
			foreach ( int id in LFE.info.settable_rule_cost_ids )
			{
				ids.Add( id );
			}

			var popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_friendevent_setting_list", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_friendevent_setting_list >().Init( ui_popup_friendevent_setting_list.Mode.Cost, 0, "コスト", ids, this.OnDecideCost );
		}
		else if ( ruleType == 1 )
		{
			List< int > ids = new List< int >();
			foreach ( int id in LFE.info.settable_rule_nationality_ids )
			{
				ids.Add( id );
			}

			var popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_friendevent_setting_list", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_friendevent_setting_list >().Init( ui_popup_friendevent_setting_list.Mode.nationality, 0, "国籍", ids, this.OnDecideNationality1 );
		}
		else if ( ruleType == 9 )
		{
			List< int > ids = new List< int >();
			foreach ( int id in LFE.info.settable_rule_club_ids )
			{
				ids.Add( id );
			}

			var popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_friendevent_setting_list", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_friendevent_setting_list >().Init( ui_popup_friendevent_setting_list.Mode.Club, 0, "クラブ", ids, this.OnDecideClub1 );
		}
	}

	/// <summary>
	/// Disables every collider first so no tap reaches the popup while it closes, and destroys an
	/// open pulldown, which is a separate UI object, so it does not outlive the popup.
	/// </summary>
	void OnFinishToBack()
	{
		this.SetDisableAllButton();
		if ( null != this.pulldownWindow )
		{
			Destroy( this.pulldownWindow );
		}

		this.Close();
	}

	void OnClickClose()
	{
		this.OnFinishToBack();
	}

	/// <summary>
	/// Saves only when Validate accepts localSetting; otherwise the first matching check picks the
	/// message and the popup stays open, and if no check matches, nothing is shown. The weather and
	/// key number messages appear when their method returns true.
	/// </summary>
	void OnClickDecide() 
	{
		LdbFriendEvent.INFO info = LDBManager.Instance.GetTable<LdbFriendEvent>().info;
		if ( this.localSetting.Validate( info ) )
		{
			LDBManager.Instance.GetTable<LdbFriendEvent>().event_filter = this.localSetting;
			LDBManager.Instance.GetTable<LdbFriendEvent>().event_filter.Save();

			// go_receiver must be non-null whenever a method name is set.
			if ( string.IsNullOrEmpty( receiver_fuc_name ) == false )
			{
				go_receiver.SendMessage( receiver_fuc_name );
			}

			this.SetDisableAllButton();
			this.Close();
		}
		else if ( this.localSetting.rule_type > 0 && this.localSetting.rule_param == -1 )
		{
			// A restricting rule (rule_type above 0) with rule_param -1 means no detail was
			// chosen, as happens right after a new condition is picked in the pulldown.
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_message", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_message >().SetMessage( "参加条件の詳細欄が未設定です。\n設定内容をご確認ください。" );
			popup.GetComponent< ResizePopup >().SizeToFit();
		}
		else if ( this.localSetting.ValidateWeather( info ) )
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_message", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_message >().SetMessage( "天候が不正です。\n設定内容をご確認ください。" );
			popup.GetComponent< ResizePopup >().SizeToFit();
		}
		else if ( this.localSetting.ValidateKeyNumber( info ) )
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_message", new Vector3( 0, 0, -40 ), this );
			popup.GetComponent< ui_popup_message >().SetMessage( "キーナンバーが不正です。\n設定内容をご確認ください。" );
			popup.GetComponent< ResizePopup >().SizeToFit();
		}
	}

	/// <summary>
	/// Resets to defaults: SetDefault puts -1 or empty into localSetting, then SetSetting refreshes
	/// labels from it. With rule_type -1 no detail handler runs, the key label shows _ _ _, the
	/// weather and condition labels are emptied, and the detail button stays disabled.
	/// </summary>
	void OnClickDefault()
	{
		for ( int ii = 0; ii < this.rare_settings.Length; ii++ )
		{
			this.rare_settings[ ii ] = 0;
		}
		for ( int ii = 0; ii < this.condition1_settings.Length; ii++ )
		{
			this.condition1_settings[ ii ] = 0;
		}
		
		this.conditionDropdownLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.condition1_settings, 1 );
		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.condition1_settings, 2 );

		this.selected_condition_index[ 0 ] = -1;
		this.selected_condition_detail_id[ 0 ] = -1;

		this.selected_condition_index[ 1 ] = -1;
		this.selected_condition_detail_id[ 1 ] = -1;

		this.SetDefault();
		this.SetSetting( this.localSetting );
		this.SetEnableSwitchableButtons( true );
	}

	/// <summary>
	/// すべてのボタンを無効にする
	/// </summary>
	void SetDisableAllButton()
	{
		// Turning off each child BoxCollider stops taps on the buttons; both callers then close
		// the popup.
		var colliders = base.gameObject.GetComponentsInChildren< BoxCollider >();
		foreach ( var col in colliders )
		{
			col.enabled = false;
		}
	}

	/// <summary>
	/// false disables every button; true enables all but the condition-detail button, which is
	/// enabled only for rule_type above 0, so 無制限 (0) and the unset value -1 leave it off.
	/// </summary>
	public void SetEnableSwitchableButtons( bool _enable )
	{
		int ruleType = this.localSetting.rule_type;

		foreach ( var sb in this.switchable_buttons )
		{
			if ( _enable == false )
			{
				sb.isEnabled2 = _enable;
			}
			else if ( this.condition_detail_button_1 == sb )
			{
				if ( ruleType == 0 || ruleType < 0 )
				{
					sb.isEnabled2 = false;
				}
				else
				{
					sb.isEnabled2 = true;
				}
			}
			else
			{
				sb.isEnabled2 = _enable;
			}
				
		}
	}

	/// <summary>
	/// rule_param is cleared first, so any kind other than CONDITION_1 leaves it unset; for
	/// CONDITION_1 the detail id goes into both rule_param and the condition1_settings slot for
	/// that kind.
	/// </summary>
	void OnDecideConditionDetail( LdbMyPlayer.E_PLAYER_SELECTION_KIND _condition_1_or_2, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _condition_kind, int _detail_id )
	{
		this.localSetting.rule_param = -1;
		if ( _condition_1_or_2 == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1 )
		{
			this.selected_condition_detail_id[ 0 ] = _detail_id;
			this.localSetting.rule_param = this.selected_condition_detail_id[ 0 ];
			this.condition1_settings[ (int)_condition_kind ] = this.selected_condition_detail_id[ 0 ];
			this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.condition1_settings, 2 );
		}
	}

	/// <summary>
	/// Stores the id even when it is 0 or below, where the label becomes empty; club names longer
	/// than five characters are cut to their first five.
	/// </summary>
	void OnDecideClub1( int index, int id )
	{
		this.localSetting.rule_param = id;

		string nameString;
		if ( id > 0 )
		{
			nameString = SkillData.clubTable[ id ];
			if ( nameString.Length > 5 )
			{
				nameString = nameString.Substring( 0, 5 );
			}
		}
		else
		{
			nameString = string.Empty;
		}

		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.CLUB, nameString );
	}

	/// <summary>
	/// An id of -1 or below leaves the label empty; otherwise the label shows the country's iso
	/// code from LdbNationality.
	/// </summary>
	void OnDecideNationality1( int index, int id )
	{
		this.localSetting.rule_param = id;

		string iso = id <= -1 ? string.Empty : LdbNationality.country_name[ id ].iso;

		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NATIONALITY, iso );
	}

	/// <summary>
	/// id must be 0, 1 or 2, giving POW, SPE or TCH.
	/// </summary>
	void OnDecideType( int index, int id )
	{
		this.localSetting.rule_param = id;

		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.TYPE, this.pulldown_type_master[ id ] );
	}

	/// <summary>
	/// Stores the list index plus one: picking ★3以下 (index 2) saves rule_param 3, and SetSetting
	/// subtracts one again to relabel.
	/// </summary>
	void OnDecideRare( int index, int id )
	{
		this.localSetting.rule_param = id + 1;

		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.RARE, this.pulldown_rare_master[ id ] );
	}

	/// <summary>
	/// The id is the cost itself: id 25 saves 25 and shows 25以下.
	/// </summary>
	void OnDecideCost( int index, int id )
	{
		this.localSetting.rule_param = id;

		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.COST, string.Format( "{0}以下", id ) );
	}

	/// <summary>
	/// rule_param is cleared before the guards, so even a blocked tap forgets the chosen detail;
	/// nothing opens during a sequence change or when a second condition is picked without its
	/// detail.
	/// </summary>
	void TouchPulldown1Button()
	{
		this.localSetting.rule_param = -1;

		if ( SequenceManager.Instance.IsChanging() )
		{
			return;
		}

		if ( this.selected_condition_index[ 1 ] > 0 && this.selected_condition_detail_id[ 1 ] <= 0 )
		{
			return;
		}

		this.showPulldownPanel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.pulldown_names_master );
	}

	void TouchWeatherPulldownButton()
	{
		if ( SequenceManager.Instance.IsChanging() )
		{
			return;
		}

		var LFE = LDBManager.Instance.GetTable< LdbFriendEvent >();
		var weather_table = LDBManager.Instance.GetTable< LdbWeather >();
		List< string > weatherList = new List< string >();
		// List order follows settable_rule_weather_ids, so hidePulldownPanel maps the returned
		// index back to an id through the same list.
		foreach ( var id in LFE.info.settable_rule_weather_ids )
		{
			weatherList.Add( weather_table.GetWeatherInfo( id ).type_name );
		}

		this.showPulldownPanel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER, weatherList.ToArray() );
	}

	/// <summary>
	/// Disables the popup's buttons until hidePulldownPanel re-enables them. Position defaults to
	/// (0, 0) with a scroll height of 150; the condition menu moves to (20, 185) with 180 and
	/// clears slot 0 of the selection, and a kind whose value is 0 overrides the position with (25,
	/// -2).
	/// </summary>
	public void showPulldownPanel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND _condition_kind, String[] names )
	{
		this.SetEnableSwitchableButtons( false );

		this.pulldown_index = _condition_kind;

		float x = 0.0f;
		float y = 0.0f;
		float scrollHeightPixelSize = 150.0f;
		if ( this.pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION )
		{
			this.selected_condition_index[ 0 ] = -1;
			this.selected_condition_detail_id[ 0 ] = -1;
			x = 20.0f;
			y = 185.0f;
			// プルダウンメニュー全体にかかる、スクロール出来る領域が表示からはみ出るので
			// 念のため纏め条件だとスクロール画面の表示がいっぱいいっぱいな気もするので
			// 高さを変える
			scrollHeightPixelSize = 180.0f;
		}
		if ( ( int )_condition_kind == (int)Enum.ToObject( typeof ( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND ), 0 ) )
		{
			x = 25.0f;
			y = -2.0f;
		}

		this.pulldown_names = new List< string >( names );
		// The window reports its choice to hidePulldownPanel as an index into pulldown_names.
		this.pulldownWindow = SequenceManager.Instance.AddUIObject( this.pulldownWindowPrefab );
		this.pulldownWindow.GetComponent< PulldownWindow >().Init( this.pulldown_names.ToArray(), this.hidePulldownPanel, new Vector3( x, y, -40 ), 10, scrollHeightPixelSize, false );
	}

	/// <summary>
	/// Turns the returned index into a setting based on pulldown_index, then destroys the window
	/// and re-enables the buttons, which reapplies the rule_type rule to the condition-detail
	/// button.
	/// </summary>
	public void hidePulldownPanel( int _selected_index )
	{
		if ( this.pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION ||
		     this.pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION )
		{
			string selected_name = pulldown_names[ _selected_index ];
			// Finds the chosen name's position in pulldown_names_master; if it is missing, the
			// window's index is kept.
			for ( int ii = 0; ii < this.pulldown_names_master.Length; ii++ )
			{
				if ( this.pulldown_names_master[ ii ] == selected_name )
				{
					_selected_index = ii;
					break;
				}
			}
			if ( this.pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION )
			{
				this.selected_condition_index[ 0 ] = _selected_index;
				for ( int ii = 0; ii < this.condition1_settings.Length; ii++ )
				{
					this.condition1_settings[ ii ] = 0;
				}

				// Picking クラブ gives rule_type 9; rule_param stays -1 from TouchPulldown1Button, so
				// until a detail is chosen OnClickDecide can show the unset-detail message.
				localSetting.rule_type = conditionDictionary[ selected_name ];
				this.conditionDropdownLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.condition1_settings, 1, selected_name );
				this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.condition1_settings, 2, string.Empty );
			}
		}
		else if ( this.pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER )
		{
			var LFE = LDBManager.Instance.GetTable< LdbFriendEvent >();

			this.localSetting.weather_id = LFE.info.settable_rule_weather_ids[ _selected_index ];
			// The sprite lookup uses the label text as key, so every weather name the label can
			// show must be one of the seven icon_weather keys; 大雨 gives icon_weather_rain_S.
			this.weatherManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER, null, 0, null, this.localSetting.weather_id );

			// 天候アイコンのセット
			this.weatherSprite.spriteName = string.Format( iconWeatherFormat, this.icon_weather[ this.weatherManager.ButtonLabel.text ] );
		}
		Destroy( this.pulldownWindow );
		this.pulldownWindow = null;

		this.SetEnableSwitchableButtons( true );
	}

	/// <summary>
	/// Held so the connecting popup opens at most once and can be closed from OnDestroy.
	/// </summary>
	GameObject connectingPopup;

	void ShowConnectingPopup()
	{
		if ( this.connectingPopup == null )
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_connecting", new UnityEngine.Vector3( 0, 0, -40 ), this );
		}
	}

	void DismissConnectingPopup()
	{
		if ( this.connectingPopup != null )
		{
			this.connectingPopup.GetComponent< SeqPopup >().Close();
			this.connectingPopup = null;
		}
	}

	private LdbFriendEvent.EVENT_FILTER localSetting;

	/// <summary>
	/// Copies the four fields of settings into localSetting, then rebuilds each label; the detail
	/// handlers also rewrite rule_param with the same value.
	/// </summary>
	public void SetSetting( LdbFriendEvent.EVENT_FILTER settings )
	{
		this.conditionDetail1ButtonLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.rare_settings, 2, string.Empty );
		for ( int ii = 0; ii < this.condition1_settings.Length; ii++ )
		{
			this.condition1_settings[ ii ] = 0;
		}

		// 設定をコピー
		this.localSetting.key_number = settings.key_number;
		this.localSetting.rule_type = settings.rule_type;
		this.localSetting.rule_param = settings.rule_param;
		this.localSetting.weather_id = settings.weather_id;

		// とりあえず参加条件だけ
		switch ( settings.rule_type )
		{
		// A rule_type not listed here leaves the detail label cleared.
		case 9:
			this.OnDecideClub1( 0, settings.rule_param );
			break;
		case 1:
			this.OnDecideNationality1( 0, settings.rule_param );
			break;
		case 2:
			this.OnDecideRare( 0, settings.rule_param - 1 );
			break;
		case 3:
			this.OnDecideType( 0, settings.rule_param );
			break;
		case 4:
			this.OnDecideCost( 0, settings.rule_param );
			break;
		case 0:
			break;
		}

		// キーナンバー
		if ( string.IsNullOrEmpty( settings.key_number ) == false )
		{
			this.keyNumberLabel.ButtonLabel.text = settings.key_number;
		}
		else
		{
			this.keyNumberLabel.ButtonLabel.text = "_ _ _";
		}


		// 天候
		if ( settings.weather_id >= 0 )
		{
			// weather_id is 0 or above here; a negative id empties the label and keeps the current
			// icon.
			this.weatherManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER, null, 0, null, settings.weather_id );

			// 天候アイコンのセット
			this.weatherSprite.spriteName = string.Format( iconWeatherFormat, this.icon_weather[ this.weatherManager.ButtonLabel.text ] );
		}
		else
		{
			this.weatherManager.ButtonLabel.text = string.Empty;
		}


		// セレクション条件
		if ( settings.rule_type >= 0 )
		{
			// Reverse lookup by value: rule_type 3 gives 属性. A rule_type of 0 or above that is not
			// 0, 1, 2, 3, 4 or 9 makes First throw.
			string key = conditionDictionary.First( x => x.Value == settings.rule_type ).Key;
			this.conditionDropdownLabelManager.SetButtonLabel( UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, this.condition1_settings, 1, key );
		}
		else
		{
			this.conditionDropdownLabelManager.ButtonLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Sets every field to its unset value (-1 or empty) and the weather icon to the 快晴 sprite;
	/// labels are left to SetSetting.
	/// </summary>
	private void SetDefault()
	{
		var table = LDBManager.Instance.GetTable< LdbFriendEvent >();

		// 設定をコピー
		this.localSetting.key_number = string.Empty;
		this.localSetting.rule_type = -1;
		this.localSetting.rule_param = -1;
		this.localSetting.weather_id = -1;

		// 天候アイコンのセット
		this.weatherSprite.spriteName = string.Format( this.iconWeatherFormat, this.icon_weather[ "快晴" ] );
	}

	private List< string > pulldown_names;

	private string iconWeatherFormat = "icon_weather_{0}_S";
	private Dictionary< string, string > icon_weather;
	private Dictionary< string, int > conditionDictionary;
}
