/*
 * Drives the game-settings panel: it points the four switches' messages at one receiver and shows
 * the current manager-profile visibility choice from the user table. Call Init before the switches
 * are used, since it is what routes their messages.
 */
using UnityEngine;

public class UI_OPT_GameSettingsSetting : MonoBehaviour 
{
	public UI_OPT_FlipFlopSlider hand_setting;
	public UI_OPT_FlipFlopSlider push_setting;
	public UI_OPT_FlipFlopSlider weather_setting;
	public UI_OPT_FlipFlopSlider match_speed_setting;

	GameObject message_receiver;

	// 管理者情報公開設定
    [SerializeField]
    private UILabel label_manag_prof;
    private string[] manag_prof_btn_txt = new string[]
        {   "制限なし",
            "フレンドのみ",
            "閲覧不可"};

	public void Init(GameObject _message_receiver)
	{
		message_receiver = _message_receiver;

        // 管理者情報公開設定ボタンの表示設定
        SetManagerProfButton();

        if (null != hand_setting)
		{
			hand_setting.event_receiver = _message_receiver;
		}

		if (null != push_setting)
		{
			push_setting.event_receiver = _message_receiver;
		}

		if (null != weather_setting)
		{
			weather_setting.event_receiver = _message_receiver;
		}

		if (null != match_speed_setting)
		{
			match_speed_setting.event_receiver = _message_receiver;
		}
        
	}

    /// <summary>
    /// 管理者情報公開設定ボタンのクリック処理
    /// </summary>
    private void OnClickBrowsSetting()
    {
        // Forwards the click by name to the receiver, such as seq_option, whose handler of the
        // same name opens the choice popup.
        if (null != message_receiver)
        {
            message_receiver.SendMessage("OnClickBrowsSetting");
        }
    }

    /// <summary>
    /// 管理者情報公開設定ボタンの表示を設定する
    /// </summary>
    public void SetManagerProfButton()
    {
        LdbUser user_db = LDBManager.Instance.GetTable<LdbUser>();
        // manager_prof_brows indexes manag_prof_btn_txt, so only 0 to 2 change the label; a value
        // such as -1 or 3 leaves the previous text in place.
        if ((0 <= user_db.Option_Settings.manager_prof_brows) &&
            (manag_prof_btn_txt.Length > user_db.Option_Settings.manager_prof_brows))
        {
            label_manag_prof.text = manag_prof_btn_txt[user_db.Option_Settings.manager_prof_brows];
        }
    }
}
