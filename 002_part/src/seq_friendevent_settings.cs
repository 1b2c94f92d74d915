/*
 * Drives the settings screen for a friend event: a working RULE held in localSetting is edited
 * through pulldowns, list popups and text-input popups, and each choice is mirrored onto button
 * labels. Init loads either defaults or the registered rule, and SetSetting redraws every label
 * from a RULE by replaying the same OnDecide handlers the popups call. The screen numbers rule
 * types 0 to 5 by their position in pulldown_names_master, and ConvertRule/ConvertRuleType
 * translate to and from the numbering stored in LdbFriendEvent. Confirming compacts and orders the
 * three condition params, then either registers the rule and moves to the pre-game confirm
 * sequence or saves it as the favorite.
 */
using UnityEngine;
using System.Collections.Generic;

public class seq_friendevent_settings : SeqBase
{
	/// <summary>
	/// Static counter shared by all instances and read through IsSelectionOpen; this class
	/// decrements it in OnDestroy.
	/// </summary>
	private static int is_selection_open = 0;
	public static int IsSelectionOpen
	{
		get { return seq_friendevent_settings.is_selection_open; }
	}

	/// <summary>
	/// Receiver object and method name stored by SetMessageReceiver.
	/// </summary>
	private GameObject go_receiver = null;
	private string receiver_fuc_name = string.Empty;

	[SerializeField]				UI_FriendEvent_ButtonManager								targetManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				weatherManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				joinsNumManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				conditionDropdownLabelManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				conditionDetail1ButtonLabelManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				conditionDetail2ButtonLabelManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				conditionDetail3ButtonLabelManager;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				eventNameLabel;
	[SerializeField]				UI_FriendEvent_Button_Label_Manager				keyNumberLabel;
	[SerializeField]				UISprite																	weatherSprite;
	private							string 																		eventNameFormat = "{0}限定！選手権";
	/// <summary>
	/// Same order as the first five entries of pulldown_names_master, so index n is the name of
	/// rule type n; the unlimited type has no entry here.
	/// </summary>
	private							string[] 																	gameTypeName = new string[] { "国籍", "クラブ", "属性", "レアリティ", "コスト" };
	/// <summary>
	/// Placeholder event name; DataCheck rejects a rule whose event name still equals it.
	/// </summary>
	private							string 																		defaultEventName = "_ _ _ _ _ _ _ _ _ _ _ _";
	[SerializeField]				List<SwitchableButton>								pulldownButtons;
	public							ui_popup_friendevent_selection_settings target = null;
	public							Transform                             contents_root_position = null;
	public							Transform                             buttons_position = null;
	public							Transform                             base_size = null;

	/// <summary>
	/// Label scratch arrays, allocated in Init before SetSetting runs: rare_settings has 1 slot and
	/// condition1_settings has 6, one per rule type.
	/// </summary>
	private							int[]       rare_settings = null;
	private							int[]       condition1_settings = null;
	private							const int  defaultID = -1;
	/// <summary>
	/// Index 0 holds the chosen condition pulldown row, with -1 meaning none; TouchPulldown1Button
	/// reads index 1.
	/// </summary>
	private							int[]       selected_condition_index = new int[] { defaultID, defaultID };
	/// <summary>
	/// Detail ids for the three condition slots; OnDecideConditionDetail writes slot 0, 1 or 2.
	/// </summary>
	private							int[]       selected_condition_detail_id = new int[] { defaultID, defaultID, defaultID };
	/// <summary>
	/// Row n is rule type n in screen numbering: 0 nationality, 1 club, 2 attribute, 3 rarity, 4
	/// cost, 5 unlimited.
	/// </summary>
	private							string[]		pulldown_names_master = new string[] { "国籍", "クラブ", "属性", "レアリティ", "コスト", "無制限" };
	/// <summary>
	/// Attribute names indexed by attribute id 0 to 2, so OnDecideType* ids must stay in that
	/// range.
	/// </summary>
	private							string[]		pulldown_type_master = new string[] { "POW", "SPE", "TCH" };
	/// <summary>
	/// Seven rarity rows; OnDecideRare stores row index + 1, so a stored rarity param runs from 1
	/// to 7.
	/// </summary>
	private							string[]		pulldown_rare_master = new string[] { "★1以下", "★2以下", "★3以下", "★4以下", "★5以下", "★6以下", "★7以下" };
	/// <summary>
	/// Records which pulldown is open so hidePulldownPanel knows how to read the selected row.
	/// </summary>
	private							UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND pulldown_index = UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.NONE;
	private							SwitchableButton[] switchable_buttons = null;

	public							GameObject pulldownWindowPrefab = null;
	private							GameObject pulldownWindow = null;
	[SerializeField]											GameObject grayMask;

	private							bool isClickDecide = false;

	[SerializeField]				SwitchableButton						condition_detail_button_1;
	[SerializeField]				SwitchableButton						condition_detail_button_2;
	[SerializeField]				SwitchableButton						condition_detail_button_3;
	[SerializeField]				SwitchableButton						keyNumberButton;

	private							GameObject connectingPopup = null;
	/// <summary>
	/// Maps weather label text to the middle part of a sprite name; Init replaces this dictionary
	/// with seven entries.
	/// </summary>
	private							Dictionary<string, string> icon_weather = new Dictionary<string, string>();
	/// <summary>
	/// For example the label 快晴 maps to sunny, which gives the sprite name icon_weather_sunny_S.
	/// </summary>
	private							string iconWeatherFormat = "icon_weather_{0}_S";

	/// <summary>
	/// Working rule in screen type numbering; every handler reads and writes this object, so it
	/// must be non-null before Init calls SetEnableSwitchableButtons.
	/// </summary>
	private							LdbFriendEvent.RULE		localSetting = null;

	private							const string						DEFAULT_BACK_SEQ = "back";

	/// <summary>
	/// Copy of the rows shown in the open pulldown, used to map the selected row back to its text.
	/// </summary>
	private							List<string>	pulldown_names = null;
	private							string user_count_format = "{0}人";

	/// <summary>
	/// Hides the header and footer and resets the world position before Start runs Init.
	/// </summary>
	private void Awake()
	{
		back_sequence = DEFAULT_BACK_SEQ;
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		this.gameObject.transform.position = new Vector3(0f, 0f, 0f);
		PlayerIconSwitchInfoController.showSeson = true;
	}

	private void Start()
	{
		this.Init();
	}

	private void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Frees unused assets, closes any connecting popup still open and decrements the shared
	/// counter.
	/// </summary>
	protected void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		DismissConnectingPopup();
		is_selection_open--;
	}

	/// <summary>
	/// Builds the screen state: chooses the starting rule, redraws every label from it and wires up
	/// the target buttons and the back button. _pos_z sets the local z depth.
	/// </summary>
	public void Init(float _pos_z = -10f)
	{
		// Collects every SwitchableButton under this object once; SetEnableSwitchableButtons walks
		// this array.
		switchable_buttons = this.gameObject.GetComponentsInChildren<SwitchableButton>();

		// Label texts must match these keys exactly, or the weather sprite lookups in SetSetting
		// and hidePulldownPanel throw KeyNotFoundException.
		icon_weather = new Dictionary<string, string>();
		icon_weather.Add("快晴", "sunny");
		icon_weather.Add("小雨", "rain");
		icon_weather.Add("大雨", "rain");
		icon_weather.Add("小雪", "snow");
		icon_weather.Add("大雪", "snow");
		icon_weather.Add("真夏", "hot");
		icon_weather.Add("猛暑", "hot");

		LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();

		isClickDecide = false;

		// Coming from the event top screen starts from defaults; any other previous screen resumes
		// the registered rule, converted from stored to screen type numbering.
		if (SequenceManager.Instance.PrebPrefabName == "ui_friend_event_top")
		{
			SetDefault();
		}
		else
		{
			localSetting = ConvertRule(LDBManager.Instance.GetTable<LdbFriendEvent>().regist_rule, false);
		}
		SetEnableSwitchableButtons(true);

		LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// These arrays must exist before SetSetting, which indexes condition1_settings by
		// rule_type and passes rare_settings to the label managers.
		rare_settings = new int[1];
		condition1_settings = new int[6];

		// SetSetting keeps a reference to localSetting itself, so the later edits change this same
		// object.
		SetSetting(localSetting);

		Vector3 pos = this.transform.localPosition;
		pos.z = _pos_z;
		this.transform.localPosition = pos;

		targetManager.clickAction = OnClickTargetButton;

		// SetSetting marked condition1_settings[rule_type] with 1; the result's kind + 1 becomes
		// the pulldown row, and a NONE kind gives row 0.
		PlayerSorter.S_CONDKIND_ID setted_condition = PlayerSorter.GetSettedCondition(condition1_settings);
		if (setted_condition.kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE)
		{
			selected_condition_index[0] = (int)(setted_condition.kind + 1);
			selected_condition_detail_id[0] = setted_condition.id;
		}
		else
		{
			selected_condition_index[0] = 0;
			selected_condition_detail_id[0] = defaultID;
		}

		// Runs last so the hardware back button calls OnFinishToBack, replacing the "back"
		// sequence set in Awake.
		InitBackSequence();
	}

	/// <summary>
	/// 戻るボタンの設定
	/// </summary>
	private void InitBackSequence()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnFinishToBack;
	}

	/// <summary>
	/// Stores a receiver object and method name for later use.
	/// </summary>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;
	}

	/// <summary>
	/// num is the target button index; 0 is treated as a target other than friend, so the key
	/// number cannot be used.
	/// </summary>
	private void OnClickTargetButton(int num)
	{
		localSetting.rule_target = num;
		//対象が「フレンド」以外のとき、キーナンバーは表示しない
		if (num == 0)
		{
			// Wipes any key number, shows the placeholder, cancels the key number button's hover
			// and press state and covers it with the gray mask.
			localSetting.rule_key_number = string.Empty;
			keyNumberLabel.ButtonLabel.text = "_ _ _";
			SwitchableButton button = keyNumberLabel.GetComponentInChildren<SwitchableButton>();
			button.OnHover(false);
			button.OnPress(false);
			grayMask.SetActive(true);
		}
		else
		{
			// Any other target restores the hover state and lifts the gray mask so a key number
			// can be entered.
			UIButton button = keyNumberLabel.GetComponentInChildren<UIButton>();
			button.OnHover(true);
			grayMask.SetActive(false);
		}
	}

	/// <summary>
	/// 「お気に入りの呼び出し」ボタンを押した
	/// </summary>
	private void OnClickLoadFavorite()
	{
		// The connecting popup stays up until LoadFavorite runs as the load callback and dismisses
		// it.
		ShowConnectingPopup();
		LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		event_table.LoadFavoriteRule(LoadFavorite);
	}

	/// <summary>
	/// 「お気に入りイベント条件に保存」ボタンを押した
	/// </summary>
	private void OnClickSaveFavorite()
	{
		// Clearing the flag routes the yes answer of this popup to the save-favorite branch of
		// TouchYesButton.
		isClickDecide = false;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0.0f, 0.0f, -30.0f), this);
		popup.GetComponent<ui_popup_message_yesno>().SetTitle("お気に入りイベント条件　保存", 0, 0, true);
		popup.GetComponent<ui_popup_message_yesno>().SetMessage("現在設定しているイベント条件を、\nお気に入りに保存しますか？\n\n※既に保存されているイベント条件がある場合、\n条件は上書き保存されます。\nご注意ください。");
		popup.GetComponent<ui_popup_message_yesno>().target = this.gameObject;
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// Handles a yes answer; isClickDecide, set by OnClickDecide and cleared by
	/// OnClickSaveFavorite, chooses between registering the rule and saving it as the favorite.
	/// </summary>
	private void TouchYesButton()
	{
		if (isClickDecide)
		{
			// DataCheck needs a non-placeholder event name and at least one set condition for the
			// chosen type; otherwise a warning popup appears and nothing changes.
			if (DataCheck())
			{
				// Disables every collider so no more taps land while the sequence changes.
				SetDisableAllButton();
				// Works on a fresh copy so the compaction below leaves localSetting, and so the
				// labels, as they are.
				LdbFriendEvent.RULE setRule = new LdbFriendEvent.RULE();

				setRule.rule_event_name = localSetting.rule_event_name;
				setRule.rule_key_number = localSetting.rule_key_number;
				setRule.rule_param1 = localSetting.rule_param1;
				setRule.rule_param2 = localSetting.rule_param2;
				setRule.rule_param3 = localSetting.rule_param3;
				setRule.rule_target = localSetting.rule_target;
				setRule.rule_type = localSetting.rule_type;
				setRule.rule_user_max = localSetting.rule_user_max;
				setRule.rule_weather_id = localSetting.rule_weather_id;

				// Packs the set params to the front; for example (-1, 5, 7) becomes (5, 7, -1) and
				// (-1, -1, 7) becomes (7, -1, -1).
				if (setRule.rule_param1 < 0)
				{
					if (setRule.rule_param2 < 0)
					{
						setRule.rule_param1 = setRule.rule_param3;
						setRule.rule_param3 = -1;
					}
					else
					{
						setRule.rule_param1 = setRule.rule_param2;
						setRule.rule_param2 = setRule.rule_param3;
						setRule.rule_param3 = -1;
					}
				}
				// Closes a gap in the middle slot: (4, -1, 9) becomes (4, 9, -1).
				if (setRule.rule_param2 < 0)
				{
					setRule.rule_param2 = setRule.rule_param3;
					setRule.rule_param3 = -1;
				}
				// Attribute rules, where 0 is a real id: zero is moved to the front and neighbours
				// out of order are swapped. For example (2, 0, 1) becomes (0, 2, 1) and then (0,
				// 1, 2).
				if (setRule.rule_type == 2)
				{
					if (setRule.rule_param1 != 0 && setRule.rule_param2 == 0)
					{
						setRule.rule_param2 = setRule.rule_param1;
						setRule.rule_param1 = 0;
					}
					if (setRule.rule_param1 != 0 && setRule.rule_param3 == 0)
					{
						setRule.rule_param3 = setRule.rule_param1;
						setRule.rule_param1 = 0;
					}
					// Each swap only happens when the right-hand value is above 0, so an unset -1
					// slot is never moved forward.
					if (setRule.rule_param1 > setRule.rule_param2 && setRule.rule_param2 > 0)
					{
						int swap = setRule.rule_param2;
						setRule.rule_param2 = setRule.rule_param1;
						setRule.rule_param1 = swap;
					}
					if (setRule.rule_param2 > setRule.rule_param3 && setRule.rule_param3 > 0)
					{
						int swap = setRule.rule_param3;
						setRule.rule_param3 = setRule.rule_param2;
						setRule.rule_param2 = swap;
					}
				}
				// Stored back in the table's numbering, since localSetting uses screen numbering.
				LDBManager.Instance.GetTable<LdbFriendEvent>().regist_rule = ConvertRule(setRule, true);

				// The request type must be set before the sequence change so the confirm screen
				// opens in host deck mode.
				seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_HOST;
				ChangeSequence("ui_pre_game_confirm");
			}
			else
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
				popup.GetComponent<ui_popup_message>().SetMessage("未設定の条件があります。\n設定内容をご確認ください。");
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
		else
		{
			// Shown before validation; the failure branch dismisses it again, and on success it
			// stays up until OpenPopupSaveFavorite closes it.
			ShowConnectingPopup();
			if (DataCheck())
			{
				LdbFriendEvent.RULE setRule = new LdbFriendEvent.RULE();

				setRule.rule_event_name = localSetting.rule_event_name;
				setRule.rule_key_number = localSetting.rule_key_number;
				setRule.rule_param1 = localSetting.rule_param1;
				setRule.rule_param2 = localSetting.rule_param2;
				setRule.rule_param3 = localSetting.rule_param3;
				setRule.rule_target = localSetting.rule_target;
				setRule.rule_type = localSetting.rule_type;
				setRule.rule_user_max = localSetting.rule_user_max;
				setRule.rule_weather_id = localSetting.rule_weather_id;

				// Only the shift for an empty first slot is applied here before the attribute
				// ordering below.
				if (setRule.rule_param1 < 0)
				{
					if (setRule.rule_param2 < 0)
					{
						setRule.rule_param1 = setRule.rule_param3;
						setRule.rule_param3 = -1;
					}
					else
					{
						setRule.rule_param1 = setRule.rule_param2;
						setRule.rule_param2 = setRule.rule_param3;
						setRule.rule_param3 = -1;
					}
				}
				// Same attribute ordering as in the decide branch, for example (1, 2, 0) becomes
				// (0, 2, 1) and then (0, 1, 2).
				if (setRule.rule_type == 2)
				{
					if (setRule.rule_param1 != 0 && setRule.rule_param2 == 0)
					{
						setRule.rule_param2 = setRule.rule_param1;
						setRule.rule_param1 = 0;
					}
					if (setRule.rule_param1 != 0 && setRule.rule_param3 == 0)
					{
						setRule.rule_param3 = setRule.rule_param1;
						setRule.rule_param1 = 0;
					}
					if (setRule.rule_param1 > setRule.rule_param2 && setRule.rule_param2 > 0)
					{
						int swap = setRule.rule_param2;
						setRule.rule_param2 = setRule.rule_param1;
						setRule.rule_param1 = swap;
					}
					if (setRule.rule_param2 > setRule.rule_param3 && setRule.rule_param3 > 0)
					{
						int swap = setRule.rule_param3;
						setRule.rule_param3 = setRule.rule_param2;
						setRule.rule_param2 = swap;
					}
				}
				// Sends the rule to the table; OpenPopupSaveFavorite runs as the callback.
				SaveFavorite(setRule);
			}
			else
			{
				// The connecting popup must close first, or it would sit over the warning.
				DismissConnectingPopup();
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
				popup.GetComponent<ui_popup_message>().SetMessage("未設定の条件があります。\n設定内容をご確認ください。");
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}

	/// <summary>
	/// キーナンバー選択ボタンを押した
	/// </summary>
	public void OnClickKeyNumber()
	{
		// Target 0 blocks key number input and shows a message instead.
		if (localSetting.rule_target == 0)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_message>().SetMessage("キーナンバーは、\n「フレンド」選択中のみ設定可能です。");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_keynumber_input", new Vector3(0.0f, 0.0f, -30.0f), this);
			ui_popup_keynumber_input popup = go_popup.GetComponent<ui_popup_keynumber_input>();
			// The current label text, which may be the "_ _ _" placeholder, is passed as the
			// initial value; SetKeyNumber and ClearKeyNumber handle the result.
			popup.Init(keyNumberLabel.ButtonLabel.text, SetKeyNumber, ClearKeyNumber, true);
		}
	}
	private void SetKeyNumber(string keyNumber)
	{
		localSetting.rule_key_number = keyNumber;
		keyNumberLabel.ButtonLabel.text = keyNumber;
	}
	private void ClearKeyNumber()
	{
		// Clearing resets both the rule and the label to the placeholder, then confirms with a
		// message.
		localSetting.rule_key_number = string.Empty;
		keyNumberLabel.ButtonLabel.text = "_ _ _";
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
		popup.GetComponent<ui_popup_message>().SetMessage("設定していたキーナンバーを取り消しました。");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// イベント名選択ボタンを押した
	/// </summary>
	public void OnClickEventName()
	{
		GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_eventname_input", new Vector3(0.0f, 0.0f, -30.0f), this);
		ui_popup_eventname_input popup = go_popup.GetComponent<ui_popup_eventname_input>();
		// The current label seeds the input; SetEventName writes both the rule and the label.
		popup.Init(eventNameLabel.ButtonLabel.text, SetEventName);
	}

	private void SetEventName(string eventName)
	{
		localSetting.rule_event_name = eventName;
		eventNameLabel.ButtonLabel.text = eventName;
	}

	/// <summary>
	/// 条件１の選択ボタンを押した
	/// </summary>
	private void OnClickConditionDetail1()
	{
		// Opens a list popup whose entries depend on the rule type; type 5 opens nothing, and
		// SetEnableSwitchableButtons also disables this button for it.
		int ruleType = localSetting.rule_type;
		LdbFriendEvent ruleInfo = LDBManager.Instance.GetTable<LdbFriendEvent>();
		if (ruleType == 3)
		{
			List<int> rareList = new List<int>();
			// Rarity rows are the indices 0 to 6 of pulldown_rare_master, not stored values;
			// OnDecideRare adds 1.
			for (int i = 0; i < pulldown_rare_master.Length; i++)
			{
				rareList.Add(i);
			}
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Rare, 0, "レアリティ", rareList, OnDecideRare);
		}
		else if (ruleType == 2)
		{
			List<int> typeList = new List<int>();
			// Attributes 0 to 2, leaving out any id already held by slot 2 or 3 so no attribute is
			// picked twice.
			for (int i = 0; i < 3; ++i)
			{
				if (i != localSetting.rule_param2 && i != localSetting.rule_param3)
				{
					typeList.Add(i);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Type, 0, "属性①", typeList, OnDecideType);
		}
		else if (ruleType == 4)
		{
			List<int> costList = new List<int>();
			// Cost choices come straight from the table's settable ids, with no exclusion since
			// only slot 1 is used.
			foreach (int cost_id in ruleInfo.info.settable_rule_cost_ids)
			{
				costList.Add(cost_id);
			}
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Cost, 0, "コスト", costList, OnDecideCost);
		}
		else if (ruleType == 0)
		{
			List<int> nationalityIDList = new List<int>();
			foreach (int nationality_id in ruleInfo.info.settable_rule_nationality_ids)
			{
				// Leaves out ids already chosen in the other two slots, so the three nationality
				// slots stay distinct; the club branch below does the same.
				if (localSetting.rule_param2 != nationality_id && localSetting.rule_param3 != nationality_id)
				{
					nationalityIDList.Add(nationality_id);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.nationality, 0, "国籍①", nationalityIDList, OnDecideNationality1);
		}
		else if (ruleType == 1)
		{
			List<int> clubIDList = new List<int>();
			foreach (int club_id in ruleInfo.info.settable_rule_club_ids)
			{
				if (localSetting.rule_param2 != club_id && localSetting.rule_param3 != club_id)
				{
					clubIDList.Add(club_id);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Club, 0, "クラブ①", clubIDList, OnDecideClub1);
		}
	}

	private void OnClickConditionDetail2()
	{
		// Slot 2 exists only for nationality, club and attribute; for the other types no popup
		// opens.
		int ruleType = localSetting.rule_type;
		LdbFriendEvent ruleInfo = LDBManager.Instance.GetTable<LdbFriendEvent>();
		if (ruleType == 0)
		{
			List<int> nationalityIDList = new List<int>();
			foreach (int nationality_id in ruleInfo.info.settable_rule_nationality_ids)
			{
				if (localSetting.rule_param1 != nationality_id && localSetting.rule_param3 != nationality_id)
				{
					nationalityIDList.Add(nationality_id);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.nationality, 1, "国籍②", nationalityIDList, OnDecideNationality2);
		}
		else if (ruleType == 1)
		{
			List<int> clubIDList = new List<int>();
			foreach (int club_id in ruleInfo.info.settable_rule_club_ids)
			{
				if (localSetting.rule_param1 != club_id && localSetting.rule_param3 != club_id)
				{
					clubIDList.Add(club_id);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Club, 1, "クラブ②", clubIDList, OnDecideClub2);
		}
		else if (ruleType == 2)
		{
			List<int> typeList = new List<int>();
			for (int i = 0; i < 3; ++i)
			{
				if (i != localSetting.rule_param1 && i != localSetting.rule_param3)
				{
					typeList.Add(i);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Type, 0, "属性②", typeList, OnDecideType2);
		}
	}

	private void OnClickConditionDetail3()
	{
		// Slot 3 follows the same rules as slot 2, excluding the values held in slots 1 and 2.
		LdbFriendEvent ruleInfo = LDBManager.Instance.GetTable<LdbFriendEvent>();
		int ruleType = localSetting.rule_type;
		if (ruleType == 0)
		{
			List<int> nationalityIDList = new List<int>();
			foreach (int nationality_id in ruleInfo.info.settable_rule_nationality_ids)
			{
				if (localSetting.rule_param1 != nationality_id && localSetting.rule_param2 != nationality_id)
				{
					nationalityIDList.Add(nationality_id);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.nationality, 2, "国籍③", nationalityIDList, OnDecideNationality3);
		}
		else if (ruleType == 1)
		{
			List<int> clubIDList = new List<int>();
			foreach (int club_id in ruleInfo.info.settable_rule_club_ids)
			{
				if (localSetting.rule_param1 != club_id && localSetting.rule_param2 != club_id)
				{
					clubIDList.Add(club_id);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Club, 2, "クラブ③", clubIDList, OnDecideClub3);
		}
		else if (ruleType == 2)
		{
			List<int> typeList = new List<int>();
			for (int i = 0; i < 3; ++i)
			{
				if (i != localSetting.rule_param2 && i != localSetting.rule_param1)
				{
					typeList.Add(i);
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_setting_list", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_friendevent_setting_list>().Init(ui_popup_friendevent_setting_list.Mode.Type, 0, "属性③", typeList, OnDecideType3);
		}
	}

	/// <summary>
	/// 戻るボタンを押した
	/// </summary>
	private void OnFinishToBack()
	{
		// Colliders are disabled and any open pulldown is destroyed before leaving for the event
		// top screen.
		SetDisableAllButton();
		if (null != pulldownWindow)
		{
			Destroy(pulldownWindow);
		}
		ChangeSequence("ui_friend_event_top");
	}

	/// <summary>
	/// ×ボタンを押した
	/// </summary>
	private void OnClickClose()
	{
		// The close button takes the same path as the back button.
		OnFinishToBack();
	}

	/// <summary>
	/// 「この条件を設定」ボタンを押した
	/// </summary>
	private void OnClickDecide()
	{
		// Setting the flag routes the yes answer to the register branch of TouchYesButton.
		isClickDecide = true;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0.0f, 0.0f, -30.0f), this);
		ui_popup_message_yesno yesno_popup = popup.GetComponent<ui_popup_message_yesno>();
		yesno_popup.target = this.gameObject;
		yesno_popup.SetMessage("この入力内容で\nイベント条件を設定しますか？");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// 「初期化する」ボタンを押した
	/// </summary>
	private void OnClickDefault()
	{
		// Clears the label scratch arrays so the four condition labels redraw as empty.
		for (int i = 0; i < this.rare_settings.Length; i++)
		{
			rare_settings[i] = 0;
		}
		for (int i = 0; i < this.condition1_settings.Length; i++)
		{
			condition1_settings[i] = 0;
		}

		conditionDropdownLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 1);
		conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2);
		conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2);
		conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2);
		// Both tracked condition selections go back to -1, meaning none chosen.
		selected_condition_index[0] = -1;
		selected_condition_detail_id[0] = -1;
		selected_condition_index[1] = -1;
		selected_condition_detail_id[1] = -1;

		// Resets localSetting in place to the default rule, the unlimited type.
		SetDefault();

		// Redraws every label from the reset rule, including event name, key number, target,
		// member count and weather.
		SetSetting(localSetting);

		SetEnableSwitchableButtons(true);
	}

	/// <summary>
	/// すべてのボタンを押せなくする
	/// </summary>
	private void SetDisableAllButton()
	{
		// GetComponentsInChildren without includeInactive skips inactive children; nothing in this
		// class turns these colliders back on, so it runs just before a sequence change.
		BoxCollider[] boxArray = this.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider box in boxArray)
		{
			box.enabled = false;
		}
	}

	/// <summary>
	/// ボタン全体をタッチ可能/不可にする
	/// </summary>
	public void SetEnableSwitchableButtons(bool _enable)
	{
		// Passing false disables every button; passing true applies the per-type rules below.
		int ruleType = localSetting.rule_type;
		foreach (SwitchableButton button in switchable_buttons)
		{
			if (false == _enable)
			{
				button.isEnabled2 = _enable;
			}
			else if (button == condition_detail_button_1)
			{
				// The first detail button has nothing to choose under the unlimited type 5.
				if (ruleType == 5)
				{
					button.isEnabled2 = false;
				}
				else
				{
					button.isEnabled2 = true;
				}
			}
			else if (button == condition_detail_button_2 || button == condition_detail_button_3)
			{
				// Detail buttons 2 and 3 are enabled only for nationality, club and attribute; for
				// rarity, cost and unlimited they end up disabled.
				if (ruleType == 1 || ruleType == 0 || ruleType == 2)
				{
					button.isEnabled2 = true;
					continue;
				}
				if (selected_condition_index[0] <= 0 && button.isEnabled2)
				{
					button.isEnabled2 = false;
				}
				else
				{
					button.isEnabled2 = false;
				}
			}
			else
			{
				button.isEnabled2 = _enable;
			}
		}
	}

	/// <summary>
	/// プルダウンから条件が決定された時に呼ばれる
	/// </summary>
	private void OnDecideConditionDetail(LdbMyPlayer.E_PLAYER_SELECTION_KIND _condition_1_or_2, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _condition_kind, int _detail_id)
	{
		// Clears all three params first, so only the slot chosen below keeps a value.
		localSetting.rule_param1 = -1;
		localSetting.rule_param2 = -1;
		localSetting.rule_param3 = -1;

		if (_condition_1_or_2 == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1)
		{
			selected_condition_detail_id[0] = _detail_id;
			localSetting.rule_param1 = selected_condition_detail_id[0];
			// The value is also written into condition1_settings at the condition kind's index,
			// which the label manager reads to draw the slot.
			condition1_settings[(int)_condition_kind] = selected_condition_detail_id[0];
			conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2);
		}
		else if (_condition_1_or_2 == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2)
		{
			selected_condition_detail_id[1] = _detail_id;
			localSetting.rule_param2 = selected_condition_detail_id[1];
			condition1_settings[(int)_condition_kind] = selected_condition_detail_id[1];
			conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2);
		}
		else
		{
			selected_condition_detail_id[2] = _detail_id;
			localSetting.rule_param3 = selected_condition_detail_id[2];
			condition1_settings[(int)_condition_kind] = selected_condition_detail_id[2];
			conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2);
		}
	}

	private void OnDecideClub1(int index, int id)
	{
		// Stores the club id in slot 1 and draws its name; 0 or -1 gives an empty label.
		localSetting.rule_param1 = id;

		string clubStr;
		if (id > 0)
		{
			clubStr = SkillData.clubTable[id];
			// Long names are cut to their first 5 characters, so an 8-character name shows only
			// its first 5.
			if (clubStr.Length > 5)
			{
				clubStr = clubStr.Substring(0, 5);
			}
		}
		else
		{
			clubStr = string.Empty;
		}
		conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.CLUB, clubStr);
	}

	private void OnDecideClub2(int index, int id)
	{
		localSetting.rule_param2 = id;

		string clubStr;
		if (id > 0)
		{
			clubStr = SkillData.clubTable[id];
			if (clubStr.Length > 5)
			{
				clubStr = clubStr.Substring(0, 5);
			}
		}
		else
		{
			clubStr = string.Empty;
		}
		conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.CLUB, clubStr);
	}

	private void OnDecideClub3(int index, int id)
	{
		localSetting.rule_param3 = id;

		string clubStr;
		if (id > 0)
		{
			clubStr = SkillData.clubTable[id];
			if (clubStr.Length > 5)
			{
				clubStr = clubStr.Substring(0, 5);
			}
		}
		else
		{
			clubStr = string.Empty;
		}
		conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.CLUB, clubStr);
	}

	private void OnDecideNationality1(int index, int id)
	{
		{
			localSetting.rule_param1 = id;

			string nationalityStr;
			// Nationality ids from 0 upward are looked up, unlike clubs, which need an id above 0;
			// -1 clears the label.
			if (id > -1)
			{
				nationalityStr = LdbNationality.country_name[id].iso;
			}
			else
			{
				nationalityStr = string.Empty;
			}
			conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NATIONALITY, nationalityStr);
		}
	}

	private void OnDecideNationality2(int index, int id)
	{
		{
			localSetting.rule_param2 = id;

			string nationalityStr;
			if (id > -1)
			{
				nationalityStr = LdbNationality.country_name[id].iso;
			}
			else
			{
				nationalityStr = string.Empty;
			}
			conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NATIONALITY, nationalityStr);
		}
	}

	private void OnDecideNationality3(int index, int id)
	{
		localSetting.rule_param3 = id;

		string nationalityStr;
		if (id > -1)
		{
			nationalityStr = LdbNationality.country_name[id].iso;
		}
		else
		{
			nationalityStr = string.Empty;
		}
		conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NATIONALITY, nationalityStr);
	}

	private void OnDecideType(int index, int id)
	{
		// id indexes pulldown_type_master, so it must be 0, 1 or 2.
		localSetting.rule_param1 = id;
		conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.TYPE, pulldown_type_master[id]);
	}

	private void OnDecideType2(int index, int id)
	{
		localSetting.rule_param2 = id;
		conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.TYPE, pulldown_type_master[id]);
	}

	private void OnDecideType3(int index, int id)
	{
		localSetting.rule_param3 = id;
		conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.TYPE, pulldown_type_master[id]);
	}

	private void OnDecideRare(int index, int id)
	{
		// A negative index is ignored; SetSetting passes param1 - 1, so an unset -1 becomes -2 and
		// leaves the label alone.
		if (id < 0)
		{
			return;
		}

		// Row index 2, for example, is stored as 3 and drawn as the third rarity row.
		localSetting.rule_param1 = id + 1;
		conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.RARE, pulldown_rare_master[id]);
	}

	private void OnDecideCost(int index, int id)
	{
		// Ids of 0 or below, including an unset -1, leave the param and label unchanged.
		if (id <= 0)
		{
			return;
		}

		localSetting.rule_param1 = id;
		// The label is the cost id followed by 以下, for example 25 shows as 25以下.
		conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.COST, id + "以下");
	}

	/// <summary>
	/// 条件選択ボタンを押した時に呼ばれる
	/// </summary>
	private void TouchPulldown1Button()
	{
		// The params are cleared before the guards below, so an early return still leaves all
		// three at -1.
		localSetting.rule_param1 = -1;
		localSetting.rule_param2 = -1;
		localSetting.rule_param3 = -1;

		// Taps during a sequence change are ignored.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// Blocked while a second condition row is chosen but its detail id is still 0 or below.
		if (0 < selected_condition_index[1])
		{
			if (selected_condition_detail_id[1] <= 0)
			{
				return;
			}
		}

		// The full master list is shown, so the selected row equals the rule type.
		showPulldownPanel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, pulldown_names_master);
	}

	/// <summary>
	/// 対戦環境ボタンを押した時
	/// </summary>
	private void TouchWeatherPulldownButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		LdbWeather table = LDBManager.Instance.GetTable<LdbWeather>();
		List<string> weatherNameList = new List<string>();
		// Rows follow the order of settable_rule_weather_ids, and hidePulldownPanel maps the row
		// index back through the same array.
		foreach (int weatherId in event_table.info.settable_rule_weather_ids)
		{
			weatherNameList.Add(table.GetWeatherInfo(weatherId).type_name);
		}
		showPulldownPanel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER, weatherNameList.ToArray());
	}

	/// <summary>
	/// 参加上限人数ボタンを押した時
	/// </summary>
	private void TouchMaxJoinNumPulldownButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		List<string> userCountList = new List<string>();
		// One row per count from min to max inclusive; with min 2 and max 4 the rows are 2人, 3人
		// and 4人.
		for (int i = event_table.info.settable_rule_user_count_min; i <= event_table.info.settable_rule_user_count_max; i++)
		{
			userCountList.Add(string.Format(user_count_format, i));
		}
		showPulldownPanel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM, userCountList.ToArray());
	}

	public void showPulldownPanel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND _condition_kind, string[] names)
	{
		// Every switchable button stays disabled until hidePulldownPanel re-enables them.
		SetEnableSwitchableButtons(false);
		// Remembered so hidePulldownPanel can tell which kind of choice came back.
		pulldown_index = _condition_kind;
		float offsetX = 0.0f;
		float offsetY = 0.0f;
		float width = 145.0f;
		// Picking a new condition row forgets the previous one, and this pulldown is placed and
		// sized differently from the others.
		if (pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION)
		{
			selected_condition_index[0] = defaultID;
			selected_condition_detail_id[0] = defaultID;
			offsetX = 60;
			offsetY = -130;
			width = 180;
		}
		if (_condition_kind == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM)
		{
			offsetX = 210;
			offsetY = 40;
		}
		if (_condition_kind == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER)
		{
			offsetX = 210;
			offsetY = 160;
		}
		// A copy is kept so the selected row can be turned back into its text after the window
		// closes.
		pulldown_names = new List<string>(names);

		pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);
		// hidePulldownPanel is the selection callback and receives the chosen row index.
		pulldownWindow.GetComponent<PulldownWindow>().Init(pulldown_names.ToArray(), hidePulldownPanel, new Vector3(offsetX, offsetY, -10), 10, width, false);
	}

	public void hidePulldownPanel(int _selected_index)
	{
		// Both sides of this test compare against CONDITION, so only the condition pulldown enters
		// this branch.
		if (pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION || pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION)
		{
			// Finds the master index of the chosen text; if no master entry matches, the row index
			// is kept.
			string word = this.pulldown_names[_selected_index];
			for (int i = 0; i < this.pulldown_names_master.Length; i++)
			{
				if (this.pulldown_names_master[i] == word)
				{
					_selected_index = i;
					break;
				}
			}
			if (pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION)
			{
				// The master index doubles as the new rule type in screen numbering.
				selected_condition_index[0] = _selected_index;

				// Changing the type drops all previous detail choices, and the three detail labels
				// are reset to empty.
				for (int i = 0; i < condition1_settings.Length; i++)
				{
					condition1_settings[i] = 0;
				}
				localSetting.rule_type = _selected_index;

				conditionDropdownLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 1, word);
				conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2, string.Empty);
				conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2, string.Empty);
				conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 2, string.Empty);

				bool isDefaultEventName = false;
				if ((eventNameLabel.ButtonLabel.text == defaultEventName)
					|| (eventNameLabel.ButtonLabel.text == string.Format(eventNameFormat, gameTypeName[0]))
					|| (eventNameLabel.ButtonLabel.text == string.Format(eventNameFormat, gameTypeName[1]))
					|| (eventNameLabel.ButtonLabel.text == string.Format(eventNameFormat, gameTypeName[2]))
					|| (eventNameLabel.ButtonLabel.text == string.Format(eventNameFormat, gameTypeName[3]))
					|| (eventNameLabel.ButtonLabel.text == string.Format(eventNameFormat, gameTypeName[4]))
				)
				{
					isDefaultEventName = true;
				}
				if (isDefaultEventName)
				{
					if (localSetting.rule_type == 5)
					{
						eventNameLabel.ButtonLabel.text = defaultEventName;
					}
					else
					{
						// For example, if the dropdown label reads クラブ, the name becomes
						// クラブ限定！選手権.
						eventNameLabel.ButtonLabel.text = string.Format(eventNameFormat, conditionDropdownLabelManager.ButtonLabel.text);
					}
				}
				// Copied from the label so a custom name the user typed is kept as it is.
				localSetting.rule_event_name = eventNameLabel.ButtonLabel.text;
			}
		}
		else
		{
			if (pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER)
			{
				LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();
				// The row index maps into the same settable id array that built the rows.
				localSetting.rule_weather_id = event_table.info.settable_rule_weather_ids[_selected_index];
				weatherManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER, null, 0, null, localSetting.rule_weather_id);
				// Needs the label text set just above to be a key of icon_weather.
				weatherSprite.spriteName = string.Format(iconWeatherFormat, icon_weather[weatherManager.ButtonLabel.text]);
			}
			else if (pulldown_index == UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM)
			{
				LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();
				// Row 0 is the minimum count, so with a minimum of 2, row 1 gives 3.
				localSetting.rule_user_max = (_selected_index + event_table.info.settable_rule_user_count_min);
				joinsNumManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM, null, 0, null, localSetting.rule_user_max);
			}
		}

		// The window is destroyed on every path, and then the buttons come back under the per-type
		// rules.
		Destroy(pulldownWindow);
		pulldownWindow = null;
		SetEnableSwitchableButtons(true);
	}

	private void ShowConnectingPopup()
	{
		// At most one connecting popup is tracked; a second request while one is open does
		// nothing.
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0.0f, 0.0f, -40.0f), this);
		}
	}

	private void DismissConnectingPopup()
	{
		if (this.connectingPopup != null)
		{
			// The field is cleared so a later Show opens a new popup and OnDestroy does not close
			// this one again.
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}

	public void SetSetting(LdbFriendEvent.RULE settings)
	{
		// Keeps the given object itself, so later edits go into the caller's RULE; ConvertRule
		// callers pass a fresh object.
		localSetting = settings;

		// Resets the three detail labels before the per-type replay below fills in the slots that
		// are set.
		conditionDetail1ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, rare_settings, 2, string.Empty);
		conditionDetail2ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, rare_settings, 2, string.Empty);
		conditionDetail3ButtonLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, rare_settings, 2, string.Empty);

		for (int i = 0; i < condition1_settings.Length; i++)
		{
			condition1_settings[i] = 0;
		}

		// rule_type must be 0 to 5, since it indexes the 6-entry master list and
		// condition1_settings.
		string name = this.pulldown_names_master[settings.rule_type];
		int ruleType = settings.rule_type;
		switch (ruleType)
		{
			case 1:
			{
				// Replays the OnDecide handlers, which write the params back into localSetting and
				// redraw each label.
				OnDecideClub1(0, settings.rule_param1);
				OnDecideClub2(1, settings.rule_param2);
				OnDecideClub3(2, settings.rule_param3);
				break;
			}

			case 0:
			{
				OnDecideNationality1(0, settings.rule_param1);
				OnDecideNationality2(1, settings.rule_param2);
				OnDecideNationality3(2, settings.rule_param3);
				break;
			}

			case 3:
			{
				// Rarity is stored as 1 to 7, so 1 is taken off to get the row index; stored 3,
				// for example, becomes row 2.
				OnDecideRare(0, settings.rule_param1 - 1);
				break;
			}

			case 2:
			{
				// Slot 1 is always replayed, but slots 2 and 3 only when above 0, so an attribute
				// id of 0 there keeps its empty label.
				OnDecideType(0, settings.rule_param1);
				if (settings.rule_param2 > 0)
				{
					OnDecideType2(0, settings.rule_param2);
				}
				if (settings.rule_param3 > 0)
				{
					OnDecideType3(0, settings.rule_param3);
				}
				break;
			}

			case 4:
			{
				OnDecideCost(0, settings.rule_param1);
				break;
			}

			case 5:
			{
				break;
			}
		}
		// Marks the active type; Init passes this array to PlayerSorter.GetSettedCondition.
		condition1_settings[settings.rule_type] = 1;

		if (!string.IsNullOrEmpty(settings.rule_key_number))
		{
			keyNumberLabel.ButtonLabel.text = settings.rule_key_number;
		}
		else
		{
			keyNumberLabel.ButtonLabel.text = "_ _ _";
		}

		eventNameLabel.ButtonLabel.text = settings.rule_event_name;

		// Selects the target button and then applies its rules; target 0 also wipes the key number
		// label set just above.
		targetManager.OnClickButton(settings.rule_target);
		OnClickTargetButton(settings.rule_target);
		conditionDropdownLabelManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION, condition1_settings, 1, name);
		joinsNumManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM, null, 0, null, settings.rule_user_max);
		weatherManager.SetButtonLabel(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER, null, 0, null, settings.rule_weather_id);
		// The label drawn from the weather id must be a key of icon_weather.
		weatherSprite.spriteName = string.Format(iconWeatherFormat, icon_weather[weatherManager.ButtonLabel.text]);
	}

	private void SetDefault()
	{
		// Creates the rule only when none exists; otherwise it resets the current object in place.
		if (localSetting == null)
		{
			localSetting = new LdbFriendEvent.RULE();
		}
		LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();

		localSetting.rule_event_name = defaultEventName;
		localSetting.rule_key_number = string.Empty;
		// -1 marks an unset condition slot throughout this class.
		localSetting.rule_param1 = -1;
		localSetting.rule_param2 = -1;
		localSetting.rule_param3 = -1;
		localSetting.rule_target = 0;
		// Type 5 is unlimited in screen numbering, so no condition is needed.
		localSetting.rule_type = 5;
		// Defaults to the largest allowed member count and the first settable weather, so
		// settable_rule_weather_ids must not be empty.
		localSetting.rule_user_max = friendEvent.info.settable_rule_user_count_max;
		localSetting.rule_weather_id = friendEvent.info.settable_rule_weather_ids[0];
		// Set directly to the sunny sprite rather than looked up from the weather label.
		weatherSprite.spriteName = "icon_weather_sunny_S";
	}

	private void SaveFavorite(LdbFriendEvent.RULE rule)
	{
		LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		// The type goes to the table in stored numbering; the params are sent as already compacted
		// by TouchYesButton.
		event_table.SaveFavoriteRule(rule.rule_weather_id, rule.rule_target, rule.rule_user_max, rule.rule_key_number, ConvertRuleType(rule.rule_type, true), rule.rule_param1, rule.rule_param2, rule.rule_param3, rule.rule_event_name, OpenPopupSaveFavorite);
	}

	private void OpenPopupSaveFavorite(int errorCode)
	{
		this.DismissConnectingPopup();

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
		// Error code 0 means success; any other code shows the failure message.
		popup.GetComponent<ui_popup_message>().SetMessage(errorCode == 0 ? "お気に入りイベント条件を保存しました。" : "お気に入りイベント条件を保存できませんでした。");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	private void LoadFavorite(int errorCode)
	{
		this.DismissConnectingPopup();
		// On success the selection popup calls back by method name, "SetFavorite", on this object;
		// any non-zero code shows that no favorite is saved.
		if (errorCode == 0)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_selection_settings", new Vector3(0.0f, 0.0f, -40.0f), this);
			popup.GetComponent<ui_popup_friendevent_selection_settings>().Init(this.gameObject, "SetFavorite", -20f);
			popup.GetComponent<ui_popup_friendevent_selection_settings>().target = this;
		}
		else
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
			popup.GetComponent<ui_popup_message>().SetMessage("保存中のお気に入りイベント条件は\nありません。");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private void SetFavorite()
	{
		LdbFriendEvent event_table = LDBManager.Instance.GetTable<LdbFriendEvent>();

		// The favorite is stored in table numbering, so it is converted into a new RULE in screen
		// numbering before SetSetting takes it.
		SetSetting(ConvertRule(event_table.favorite_rule, false));
		SetEnableSwitchableButtons(true);
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -30.0f), this);
		popup.GetComponent<ui_popup_message>().SetMessage("お気に入りイベント条件が\n設定に反映されました。");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	private bool DataCheck()
	{
		// Valid only when the event name is not the placeholder and the chosen type has at least
		// one usable condition.
		bool dataCheckResult = false;

		// イベント名
		bool eventNameCheckResult = localSetting.rule_event_name != defaultEventName;

		// 条件指定
		dataCheckResult = true;
		// Unlimited needs no condition, so only the event name decides.
		if (localSetting.rule_type != 5)
		{
			if (localSetting.rule_type == 1 || localSetting.rule_type == 0)
			{
				// Nationality and club need at least one slot above 0; for example (-1, 12, -1)
				// passes and (-1, -1, -1) fails.
				dataCheckResult = localSetting.rule_param1 > 0 || localSetting.rule_param2 > 0 || localSetting.rule_param3 > 0;
			}
			else if (localSetting.rule_type == 2)
			{
				// Attribute ids start at 0, so any slot at 0 or above counts as set.
				dataCheckResult = localSetting.rule_param1 >= 0 || localSetting.rule_param2 >= 0 || localSetting.rule_param3 >= 0;
			}
			else
			{
				// Rarity and cost use only slot 1, which must not be the unset -1.
				dataCheckResult = localSetting.rule_param1 != -1;
			}
		}
		dataCheckResult = eventNameCheckResult && dataCheckResult;

		return dataCheckResult;
	}

	private LdbFriendEvent.RULE ConvertRule(LdbFriendEvent.RULE src, bool is_src_ui_type)
	{
		// Copies src into a new RULE and converts only that copy's type, so src keeps its own
		// rule_type.
		LdbFriendEvent.RULE ret = new LdbFriendEvent.RULE();
		ret.Set(src);
		ret.rule_type = this.ConvertRuleType(src.rule_type, is_src_ui_type);
		return ret;
	}

	private int ConvertRuleType(int type, bool is_src_ui_type)
	{
		// Stays -1 when no row of the table holds the value.
		int new_value = -1;
		// Column 0 holds screen numbering and column 1 stored numbering; when converting from
		// screen values the lookup reads column 0 and returns column 1.
		int src_index = (is_src_ui_type ? 0 : 1);
		// XOR with 1 picks the other column: source 0 gives destination 1, and source 1 gives 0.
		int dest_index = src_index ^ 1;

		// Scans the six table rows, and the first row whose source column matches supplies the
		// result.
		for (int i = 0; i < 6; ++i)
		{
			if (UI_FriendEvent_Setting_accessor.rule_type_dict[i, src_index] == type)
			{
				new_value = UI_FriendEvent_Setting_accessor.rule_type_dict[i, dest_index];
				break;
			}
		}

		return new_value;
	}
}
