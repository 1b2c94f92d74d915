/*
 * Drives a row of selection buttons for a friend-event setting screen. Each
 * UI_FriendEvent_ButtonController switches its own visuals (a red frame, or a pair of normal and
 * selected buttons with a text label) according to a selection status.
 * UI_FriendEvent_ButtonManager collects the controllers under it on Awake and seeds each one from
 * the inherited status store. It then turns clicks into status writes and frame changes and
 * reports the clicked index through clickAction. Button 0 acts as a reset button: clicking it sets
 * every other slot back to NOT_SELECT.
 */
using System;
using UnityEngine;

/// <summary>
/// フレンズチャンピオンシップ-対戦条件入力
/// </summary>
public class UI_FriendEvent_ButtonController : MonoBehaviour
{
	public GameObject go_frame; //←タイトルボタンの赤枠
	public UISprite sp_button_back; //ボタンの背景（非選択）
	/// <summary>
	/// For the WEATHER, CONDITION and MAXJOINNUM kinds, SettingButton shows exactly one of
	/// ui_button and ui_button_sel at a time.
	/// </summary>
	public UIButton ui_button;
	public UISprite sp_button_title; //ボタンのタイトル（非選択）
	public UILabel rare_button_title;

	public UISprite sp_button_back_sel; //ボタンの背景（選択中）
	public UIButton ui_button_sel;
	public UISprite sp_button_title_sel; //ボタンのタイトル（選択中）

	string[,] title_sp_names = new string[,] {
		{ "sort_btn02_text_of_00",              "sort_btn02_text_of_02",                    "sort_btn02_text_of_01" },              //所属選手
		{ "sort_btn02_text_df_00",              "sort_btn02_text_df_02",                    "sort_btn02_text_df_01" },              //ﾃﾞﾌｫﾙﾄ
		{ "sort_btn02_text_p_name_00",          "sort_btn02_text_p_name_01",                "sort_btn02_text_p_name_02" },          //選手名
		{ "sort_btn02_text_cost_00",            "sort_btn02_text_cost_02",                  "sort_btn02_text_cost_01" },            //ｺｽﾄ
		{ "sort_btn02_text_genkai_00",          "sort_btn02_text_genkai_02",                "sort_btn02_text_genkai_01" },          //限界突破
		{ "sort_btn02_text_rare_00",            "sort_btn02_text_rare_02",                  "sort_btn02_text_rare_01" },            //ﾚｱﾘﾃｨ
		{ "sort_btn02_text_lv_00",              "sort_btn02_text_lv_02",                    "sort_btn02_text_lv_01" },              //LV
		{ "sort_btn02_text_skill_00",           "sort_btn02_text_skill_01",                 "sort_btn02_text_skill_02" },           //ｽｷﾙ
		{ "sort_btn02_text_got_00",             "sort_btn02_text_got_02",                   "sort_btn02_text_got_01" },             //取得完了ｻﾎﾟｰﾄｶｰﾄﾞ
		{ "sort_btn02_text_study-abroad_00",    "sort_btn02_text_study-abroad_02",          "sort_btn02_text_study-abroad_01" },    //留学
		{ "sort_btn02_text_kokuseki_00",        "sort_btn02_text_kokuseki_01",              "sort_btn02_text_kokuseki_02" },        //国籍
		{ "sort_btn02_text_team_00",            "sort_btn02_text_team_01",                  "sort_btn02_text_team_02" },            //ﾁｰﾑ対戦特効
		{ "sort_btn02_text_teamcolor_00",       "sort_btn02_text_teamcolor_02",             "sort_btn02_text_teamcolor_01" },       //ﾁｰﾑｶﾗｰ
		{ "sort_btn02_text_kakutokubonus_00",   "sort_btn02_text_kakutokubonus_01",         "sort_btn02_text_kakutokubonus_02" }    //購入付与ﾎﾞｰﾅｽ
	};

	/// <summary>
	/// The row is chosen by the button index and the column by the status cast to int. For example,
	/// index 2 with a status whose value is 1 reads "★3以上". The index must stay below 8.
	/// </summary>
	string[,] rare_title_strings = new string[,] {
		{ "★1", "★1以上", "★1以下", "★1のみ" },
		{ "★2", "★2以上", "★2以下", "★2のみ" },
		{ "★3", "★3以上", "★3以下", "★3のみ" },
		{ "★4", "★4以上", "★4以下", "★4のみ" },
		{ "★5", "★5以上", "★5以下", "★5のみ" },
		{ "★6", "★6以上", "★6以下", "★6のみ" },
		{ "★7", "★7以上", "★7以下", "★7のみ" },
		{ "ALL", "ALL",  "ALL",      "ALL" }
	};

	/// <summary>
	/// Stays -1 until Init or AllButtonInit runs. It is used both as the text row and as the value
	/// passed to the manager on click.
	/// </summary>
	int index = -1;
	UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND kind;
	LdbMyPlayer.E_PLAYER_SELECTION_STATUS stat;
	UI_FriendEvent_ButtonManager manager;

	/// <summary>
	/// Stores the context first, because SettingButton reads the stored kind and index rather than
	/// taking them as arguments.
	/// </summary>
	public void Init(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND _kind, int _index, LdbMyPlayer.E_PLAYER_SELECTION_STATUS _stat, UI_FriendEvent_ButtonManager _manager)
	{
		kind = _kind;
		index = _index;
		stat = _stat;
		manager = _manager;
		SettingButton(stat);
	}
	public void AllButtonInit(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND _kind, int _index, UI_FriendEvent_ButtonManager _manager, bool _show)
	{
		kind = _kind;
		index = _index;
		manager = _manager;
		SetAllButton(_show);
	}
	/// <summary>
	/// Leaves manager as it was, so clicks on this button reach no manager unless one was set
	/// earlier.
	/// </summary>
	public void AllButtonInit(UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND _kind, int _index, bool _show)
	{
		kind = _kind;
		index = _index;
		SetAllButton(_show);
	}

	/// <summary>
	/// Branches on the stored kind, not on _stat. Kinds other than TARGET, WEATHER, CONDITION and
	/// MAXJOINNUM leave the visuals untouched.
	/// </summary>
	public void SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS _stat)
	{
		//********TARGETへの設定(枠表示：項目選択時、補正値)***************
		switch (kind)
		{
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.TARGET:
			// For TARGET, the frame is lit for every status except NOT_SELECT.
			if (null != go_frame)
			{
				LdbMyPlayer.E_PLAYER_SELECTION_STATUS temp_stat = _stat;
				switch (temp_stat)
				{
				case LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT:
					go_frame.SetActive (false);
					break;
				default:
					go_frame.SetActive(true);
					break;
				}
			}

			break;
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER:
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION:
		case UI_FriendEvent_Setting_accessor.E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM:
			LdbMyPlayer.E_PLAYER_SELECTION_STATUS temp_stat2 = _stat;
			switch (temp_stat2) {
			case LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT:
				if (null != ui_button) ui_button.gameObject.SetActive (true);
				if (rare_title_strings != null) {
					// rare_button_title is written in both branches, so it must be assigned for
					// these three kinds.
					rare_button_title.text = rare_title_strings [index, (int)temp_stat2];
				}
				if (null != ui_button_sel) ui_button_sel.gameObject.SetActive (false);
				break;
			default:
				if (null != ui_button_sel) ui_button_sel.gameObject.SetActive (true);
				if (rare_title_strings != null) {
					rare_button_title.text = rare_title_strings [index, (int)temp_stat2];
				}
				if (null != ui_button) ui_button.gameObject.SetActive (false);
				break;
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Touches only go_frame, so the button and title visuals stay as SettingButton last left them.
	/// </summary>
	public void SetAllButton(bool _show)
	{
		if (null != go_frame)
		{
			if (_show)
			{
				go_frame.SetActive(true);
			}
			else
			{
				go_frame.SetActive(false);
			}
		}
	}

	void OnClickButton()
	{
		if (null != manager)
		{
			manager.OnClickButton(index);
		}
	}
}

/// <summary>
/// Subclass of UI_FriendEvent_Setting_accessor; kind, GetStatus and SetStatus come from the base
/// class.
/// </summary>
public class UI_FriendEvent_ButtonManager : UI_FriendEvent_Setting_accessor
{
	/// <summary>
	/// Held in the order GetComponentsInChildren returns them. Position 0 is treated as the reset
	/// button.
	/// </summary>
	UI_FriendEvent_ButtonController[] btn_ctrls;
	
	public Action<int> clickAction;

	protected override void Awake()
	{
		base.Awake ();
		
		btn_ctrls = GetComponentsInChildren<UI_FriendEvent_ButtonController> ();
		bool flag = true;
		for (int i = 0; i < btn_ctrls.Length; i++)
		{
			if (i != 0)
			{
				// Controller i is seeded from status slot i - 1. For example, controller 1 shows
				// slot 0.
				btn_ctrls[i].Init(kind, i, GetStatus(i - 1), this);
				// flag survives only if every seeded slot is NOT_SELECT. In that case button 0's
				// frame is shown by the call below.
				if (GetStatus(i - 1) != LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT) {
					flag = false;
				}
			}
		}
		if (btn_ctrls.Length > 0)
		{
			btn_ctrls[0].AllButtonInit(kind, 0, this, flag);
		}
	}

	/// <summary>
	/// Needs at least two controllers when _index &gt; 0, because btn_ctrls[1] is addressed
	/// directly.
	/// </summary>
	public void OnClickButton(int _index)
	{
		if (_index > 0)
		{
			btn_ctrls[0].SetAllButton(false);
			// Always lights button 1's frame, whichever index was clicked.
			btn_ctrls[1].SetAllButton(true);
			SetStatus(_index, LdbMyPlayer.E_PLAYER_SELECTION_STATUS.SELECT_01);
		}
		else
		{
			btn_ctrls[_index].SetAllButton(true);
			SetDefault();
		}
		if (null != clickAction)
		{
			clickAction.Invoke(_index);
		}
	}

	/// <summary>
	/// Needs at least one controller. Slots 1 upward become NOT_SELECT and are redrawn, then slot 0
	/// becomes SELECT_01 with its frame on.
	/// </summary>
	public void SetDefault()
	{
		for (int i = 1; i < btn_ctrls.Length; i++)
		{
			SetStatus(i,LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
			btn_ctrls[i].SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT);
		}
		SetStatus(0,LdbMyPlayer.E_PLAYER_SELECTION_STATUS.SELECT_01);
		btn_ctrls[0].SetAllButton (true);
	}

	/// <summary>
	/// Returns true if any slot from 0 to btn_ctrls.Length - 1, other than _index, is not
	/// NOT_SELECT. With no controllers it returns false.
	/// </summary>
	public bool isOtherButtonOn(int _index)
	{
		bool _ret = false;
		for (int i = 0; i < btn_ctrls.Length; i ++)
		{
			if (_index != i && GetStatus(i) != LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
			{
				_ret = true;
				break;
			}
		}
		return _ret;
	}
	
	/// <summary>
	/// ボタンのインデックスを取得
	/// </summary>
	public int OnButtuonNumberTop()
	{
		// Keeps overwriting on each hit, so the result is the highest selected slot, or 0 when
		// none is selected. For example, slots 1 and 3 selected gives 3.
		int btnNumberTop = 0;
		for (int i = 0; i < btn_ctrls.Length; i++)
		{
			if (GetStatus(i) != LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
			{
				btnNumberTop = i;
			}
		}
		return btnNumberTop;
	}
}
