/*
 * Runs the options screen. Awake instantiates the game-settings panel, takes over its four
 * switches and adjusts the layout. Start loads the stored options from LdbOption into the switches
 * and volume sliders, and hooks press events on the volume controls. Switch changes are kept in
 * fields until OnDestroy calls SaveOptions. SaveOptions writes every field back, registers or
 * unregisters push notifications, and sends the profile-visibility setting only if it was changed
 * here.
 */
using UnityEngine;

public class seq_option : SeqBase
{
	/// <summary>
	/// Each switch field holds 0 or 1: 0 is the slider's RIGHT state and 1 its LEFT state.
	/// </summary>
	private int controller_switch = 0;
	private int push_switch = 0;
	private int weather_switch = 0;
	private int match_speed_switch = 0;

	public UI_OPT_FlipFlopSlider hand_setting = null;
	public UI_OPT_FlipFlopSlider push_setting = null;
	public UI_OPT_FlipFlopSlider weather_setting = null;
	public UI_OPT_FlipFlopSlider match_speed_setting = null;

	public UISlider bgm_setting = null;
	public UISlider se_setting = null;

	public UISlider bgm_slider = null;
	public Transform bgm_thumb = null;
	public UISlider se_slider = null;
	public Transform se_thumb = null;
    private int manager_prof_brows_setting = -1;    // ユーザの情報を参照できるかどうか初期値は設定なし

	/// <summary>
	/// Volumes are 0 to 1 here and are stored as 0 to 255 in LdbOption.
	/// </summary>
	public float bgm_volume = 1.0f;
	public float se_volume = 1.0f;

	public GameObject go_contents_root = null;

	private UI_OPT_GameSettingsSetting game_setting = null;


	// Use this for initialization
	void Awake () 
	{
		back_sequence = "back";

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		string resource_path = "Prefabs/UI_Parts/Option/GameSettings_Android2";
		
		if (null != go_contents_root && false == string.IsNullOrEmpty(resource_path))
		{
			// The panel prefab is parented under go_contents_root and raised to y = 205.
			GameObject go = NGUITools.AddChild(go_contents_root, Resources.Load(resource_path) as GameObject);
			if (null != go)
			{
				go.name = "01_GameSettings";
				Vector3 pos = go.transform.localPosition;
				pos.y = 85f + 120f;
				go.transform.localPosition = pos;

				game_setting = go.GetComponent<UI_OPT_GameSettingsSetting>();
				if (null != game_setting)
				{
					// Init runs first so the switches send their messages to this object; the
					// switch fields are then taken from the panel so that Start can initialise
					// them.
					game_setting.Init(gameObject);

					hand_setting = game_setting.hand_setting;
					push_setting = game_setting.push_setting;
					weather_setting = game_setting.weather_setting;
					match_speed_setting = game_setting.match_speed_setting;
				}
			}
		}

		{ // ウィンドウ枠の拡大
			// These fixed offsets enlarge the window and shift the sound and transfer rows.
			// Transform.Find returns null for a missing path, so each path must exist in the
			// hierarchy or the next line throws.
			Transform tr = transform.Find("Anchor_Center/Panel_BG/Base");
			GameObject go = tr.gameObject;
			go.transform.localScale += new Vector3(0, 30, 0);
		}

		{//各セットメニューのY座標位置強制移動
			Transform tr = transform.Find("Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/02_Sound/BGM");
			GameObject go = tr.gameObject;
			go.transform.localPosition += new Vector3(0, -60, 0);
		}
		{
			Transform tr = transform.Find("Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/02_Sound/BGM/Slider");
			GameObject go = tr.gameObject;
			go.transform.localPosition += new Vector3(0, 9, 0);
		}
		{
			Transform tr = transform.Find("Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/02_Sound/SE");
			GameObject go = tr.gameObject;
			go.transform.localPosition += new Vector3(0, -30, 0);
		}
		{
			Transform tr = transform.Find("Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/02_Sound/SE/Slider");
			GameObject go = tr.gameObject;
			go.transform.localPosition += new Vector3(0, 9, 0);
		}


		{//下の操作メニューのY座標位置強制移動
			Transform tr = transform.Find("Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/03_FromMe");
			GameObject go = tr.gameObject;
			go.transform.localPosition += new Vector3(0, -10, 0);
		}
		{
			Transform tr = transform.Find("Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/04_ToMe");
			GameObject go = tr.gameObject;
			go.transform.localPosition += new Vector3(0, -10, 0);
		}

	}

	void OnDestroy()
	{
		// All settings are written once, when this screen's object is destroyed.
		SaveOptions();
	}

	// Use this for initialization
	void Start () 
	{
		LdbOption option_db = LDBManager.Instance.GetTable<LdbOption>();

		controller_switch = option_db.hand_mode;
		weather_switch = option_db.weather_mode;
        match_speed_switch = option_db.match_speed_mode;
		push_switch = option_db.IsDisablePush()? 1 : 0;	// 通知機能
		push_switch = option_db.IsDisablePush()? 1 : 0;	// 発信機能

		if (null != hand_setting)
		{
			// Init(true) puts the thumb at the right stop, so a stored 0 shows as RIGHT, which
			// matches the 0 the switch reports for that side.
			hand_setting.Init(controller_switch == 0);
		}
		
		if (null != push_setting)
		{
			push_setting.Init(push_switch == 0);
		}
		
		if (null != bgm_setting)
		{
			// Stored levels run from 0 to 255; for example, 128 / 255 gives about 0.502, and
			// assigning it to sliderValue also moves the slider.
			bgm_volume = bgm_setting.sliderValue = System.Convert.ToSingle(option_db.bgm_level) / 255;
		}
		
		if (null != se_setting)
		{
			se_volume = se_setting.sliderValue = System.Convert.ToSingle(option_db.se_level) / 255;
		}

		if (null != weather_setting)
		{
			weather_setting.Init(weather_switch == 0);
		}
		
		if (null != match_speed_setting)
		{
			match_speed_setting.Init(match_speed_switch == 0);
		}
		
		if (Application.isPlaying)
		{
			// Both the thumb and the slider bar are hooked, so releasing either one commits the
			// volume.
			if (bgm_thumb != null && bgm_thumb.GetComponent<Collider>() != null)  
			{
				UIEventListener listener = UIEventListener.Get(bgm_thumb.gameObject);
				listener.onPress += OnPressBgmThumb;
			}
			
			if (bgm_slider != null && bgm_slider.transform.GetComponent<Collider>() != null)
			{
				UIEventListener listener = UIEventListener.Get(bgm_slider.gameObject);
				listener.onPress += OnPressBgmThumb;
			}
			
			if (se_thumb != null && se_thumb.GetComponent<Collider>() != null)  
			{
				UIEventListener listener = UIEventListener.Get(se_thumb.gameObject);
				listener.onPress += OnPressSeThumb;
			}

			if (se_slider != null && se_slider.transform.GetComponent<Collider>() != null)
			{
				UIEventListener listener = UIEventListener.Get(se_slider.gameObject);
				listener.onPress += OnPressSeThumb;
			}
		}
	}

	private void SaveOptions()
	{
		LdbOption option_db = LDBManager.Instance.GetTable<LdbOption>();
		option_db.hand_mode = controller_switch;
		option_db.weather_mode = weather_switch;
		option_db.match_speed_mode = match_speed_switch;
		// A push_switch of 1 means push is disabled.
		option_db.SetDisablePush(1 == push_switch);
		// For example, 0.502 * 255 = 128.01 rounds to 128, so a loaded level survives a save
		// unchanged.
		option_db.bgm_level = System.Convert.ToInt32(bgm_volume * 255);
		option_db.se_level = System.Convert.ToInt32(se_volume * 255);
		option_db.UpdateOption();
		
		
		LdbLogin login_db = LDBManager.Instance.GetTable<LdbLogin>();
		// Push registration follows the switch on every save: 0 registers with the user id from
		// LdbLogin, and any other value unregisters.
		if (push_switch == 0)
		{
			string regist_id = login_db.User_id.ToString();
			PnoteManager.Instance.Regist(regist_id);
		}
		else
		{
			PnoteManager.Instance.Unregist();
		}
		
        // 管理者情報公開設定の反映
        if (-1 != manager_prof_brows_setting)
        {
            NwCmdOptionSetting cmd_opt = NetworkManager.Instance.GetCmd<NwCmdOptionSetting>();
            cmd_opt.ExecCmd();
        }
	}


	/// <summary>
	/// 内部ポップアップを閉じる。
	/// </summary>
	private void OnClosePopup()
	{
		back_sequence = "back";
	}

	void OnFinishToBack()
	{
		SequenceManager.Instance.BackSequence();
	}

	void OpenTakeOverIdOutputPopup()
	{
		GameObject popup_instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_output", new Vector3(0, 0, -10), this);
		seq_takeoverID_popup output_popup = popup_instance == null? null : popup_instance.GetComponent<seq_takeoverID_popup>();
		if (null != output_popup)
		{
			// The popup is told to call OnClosePopup by name when it closes, which restores the
			// back key.
			output_popup.SetMessageReceiver(this.gameObject, "OnClosePopup");
			back_sequence = string.Empty;	// ポップアップ表示中にBackキー押されても反応しないように空にしておく。
		}
	}

	void GotoTakeOverIdInput()
	{
		ChangeSequence("ui_take_over_id_input", false, true);
	}


	private void OnClickReturnBack()
	{
		OnFinishToBack();
	}

	private void OnClickTakeOverIdFromMe()
	{
		OpenTakeOverIdOutputPopup();
	}

	private void OnClickTakeOverIdToMe()
	{
		GotoTakeOverIdInput();
	}

    /// <summary>
    /// 管理者情報公開設定ボタンのクリック処理
    /// </summary>
    private void OnClickBrowsSetting()
    {
        // The popup receives the currently stored value, with OnCloseBrowsSetting as its result
        // callback.
        GameObject popup_instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_option_prof_blows_setting", new Vector3(0, 0, -10), this);
        ui_popup_option_prof_blows_setting blows_setting = popup_instance == null ? null : popup_instance.GetComponent<ui_popup_option_prof_blows_setting>();
        if (null != blows_setting)
        {
            LdbUser user_db = LDBManager.Instance.GetTable<LdbUser>();
            blows_setting.Init(user_db.Option_Settings.manager_prof_brows, OnCloseBrowsSetting);
            back_sequence = string.Empty;	// ポップアップ表示中にBackキー押されても反応しないように空にしておく
        }
    }

    /// <summary>
    /// 管理者情報公開設定ボタン設定ダイアログのクリック処理
    /// </summary>
    /// <param name="_result">結果 -1:キャンセル</param>
    private void OnCloseBrowsSetting(int _result)
    {
        // Any result other than -1 is stored at once in the user table and in
        // manager_prof_brows_setting for SaveOptions, and the panel label is refreshed; the back
        // key is restored in both cases.
        if (-1 != _result)
        {
            manager_prof_brows_setting = _result;
            LdbUser user_db = LDBManager.Instance.GetTable<LdbUser>();
            // Option_Settings is read, changed and assigned back as a whole.
            LdbUser.OptionSettings opt = user_db.Option_Settings;
            opt.manager_prof_brows = manager_prof_brows_setting;
            user_db.Option_Settings = opt;

            if (null != game_setting)
            {
                game_setting.SetManagerProfButton();
            }
        }

        OnClosePopup();
    }

	private void OnBgmSliderChange(float _val)
	{

	}

	private void OnSeSliderChange(float _val)
	{
	
	}

	private void OnWeatherSwitchChange(int _val)
	{
		// Only the two E_SWITCH_STATE values are accepted; any other value is ignored, with no
		// sound.
		if (_val == 0 || _val == 1)
		{	
			weather_switch = _val;
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		}
	}

	private void OnControllerSwitchChange(int _val)
	{
		if (_val == 0 || _val == 1)
		{	
			controller_switch = _val;
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		}
	}

	private void OnPushSwitchChange(int _val)
	{
		if (_val == 0 || _val == 1)
		{
			push_switch = _val;
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		}
	}

    private void OnMatchSpeedSwitchChange(int _val)
    {
        if (_val == 0 || _val == 1)
        {
            match_speed_switch = _val;
            SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
        }
    }


	/// <summary>
	/// Runs on press and on release of the BGM thumb or bar. On release, the slider's value is kept
	/// for SaveOptions and also written to LdbOption at once.
	/// </summary>
	void OnPressBgmThumb(GameObject go, bool pressed)
	{
		if (!pressed)
		{
			if (null != bgm_slider)
			{
				bgm_volume = bgm_slider.sliderValue;
				LdbOption option_db = LDBManager.Instance.GetTable<LdbOption>();
				option_db.SetBgmVolume(bgm_volume);
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
		}
	}
	
	/// <summary>
	/// Works like OnPressBgmThumb, for the sound-effect volume.
	/// </summary>
	void OnPressSeThumb(GameObject go, bool pressed)
	{
		if (!pressed)
		{
			if (null != se_slider)
			{
				se_volume = se_slider.sliderValue;
				LdbOption option_db = LDBManager.Instance.GetTable<LdbOption>();
				option_db.SetSeVolume(se_volume);
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
			}
		}
	}
}
