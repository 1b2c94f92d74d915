/*
 * Lets the player pick three clubs and three nationalities for one daily gacha entry and then asks
 * the server to replace that entry's lineup. Init stores the callbacks and starts _Init, which
 * reads the entry at index from the gacha table, fills the labels and unlocks the buttons. Each
 * slot button opens a list popup whose choice comes back through OnSelectClub or
 * OnSelectNationality into selectingClub or selectingNationality. The update button leads through
 * one or two yes/no popups to _ChangePickUpPlayer, and Finish_ChangeLineup handles the server's
 * result code. Most touch handlers share the same guards: finish_init, finish_tutorial_2,
 * IsClosing and isClickable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_dailygacha_settings : OneButtonPopup
{
	public UILabel headerLabel;
	public UILabel footerLabel;
	/// <summary>
	/// Slot labels indexed 0 to 2, matching the slot index passed to the list popup and the
	/// positions in selectingClub.
	/// </summary>
	public UILabel[] clubLabel = new UILabel[3];
	public UILabel[] nationalityLabel = new UILabel[3];
	public GameObject Dummy;
	public GameObject club_and_nationality;
	public GameObject buttons;
	public GameObject closeButton;
	public GameObject gachaTopButton;
	public GameObject updateButton;
	/// <summary>
	/// Current choices, sent to the server by the probability request and the lineup change, and
	/// shown in the confirmation text.
	/// </summary>
	private int[] selectingClub = new int[3];
	private int[] selectingNationality = new int[3];
	/// <summary>
	/// Copies of the values _Init loaded, taken before the player changes anything.
	/// </summary>
	private int[] selectedClub = new int[3];
	private int[] selectedNationality = new int[3];
	/// <summary>
	/// Hand-off values from OnSelectClub or OnSelectNationality to the matching OnDecide method.
	/// </summary>
	private int temp_index;
	private int temp_id;
	/// <summary>
	/// Cleared by a handler before it opens a child popup, and set again through that popup's close
	/// callback, so two overlapping child popups cannot be opened.
	/// </summary>
	private bool isClickable = true;
	/// <summary>
	/// Chooses which exit button shows, which confirmation path the update button takes, and
	/// whether the Golden_ball balance is sent with the lineup change.
	/// </summary>
	private bool is_auto_update;
	/// <summary>
	/// Position of this popup's entry in DailyGacha.infos.
	/// </summary>
	private int index;
	private System.Action on_change_select_settings;
	private System.Action on_change_lineup_players;
	/// <summary>
	/// Gets 1 when the popup is closed with the close button, and 2 when it leaves for the gacha
	/// top, the shop or a refresh.
	/// </summary>
	private System.Action<int> on_finished;
	private bool is_tutorial;
    /// <summary>
    /// Stays false until the coroutine in _Init finishes, so touches made during its first frame
    /// are ignored.
    /// </summary>
    private bool finish_init;
    /// <summary>
    /// Public, and true from Init unless in tutorial, so in tutorial every guarded handler stays
    /// blocked until other code sets it.
    /// </summary>
    public bool finish_tutorial_2 = false;
    /// <summary>
    /// Owner used to open the change-player popup, so that popup does not depend on this one, which
    /// closes right after.
    /// </summary>
    private SeqBase parent_seq_base;

	[SerializeField]
	public GameObject prob_button_tut;
	[SerializeField]
	public GameObject club_nat_tut;
	[SerializeField]
	public GameObject club_nat_base_tut;
	[SerializeField]
	public GameObject update_button_tut;

	/// <summary>
	/// Must be called before any guarded touch works, because finish_init only becomes true at the
	/// end of _Init.
	/// </summary>
	public void Init(bool _is_auto_update, int _index, System.Action _on_change_select_settings, System.Action _on_change_lineup_players, System.Action<int> _on_finished, SeqBase _parent_seq_base, bool _is_tutorial = false)
	{
		on_change_select_settings = _on_change_select_settings;
		on_change_lineup_players = _on_change_lineup_players;
		on_finished = _on_finished;
		is_tutorial = _is_tutorial;
        finish_tutorial_2 = !is_tutorial;
        parent_seq_base = _parent_seq_base;

		StartCoroutine (_Init (_is_auto_update, _index));
	}

	public IEnumerator _Init(bool _is_auto_update, int _index)
	{
        finish_init = false;
		// Waits one frame before reading the table and writing labels.
		yield return null;

		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		index = _index;

		// Requires at least three support_clubs and support_nationalities entries; their ids are
		// cast to int and used as keys into clubTable and country_name.
		selectingClub[0] = (int)lg.DailyGacha.infos[index].support_clubs[0].id;
		selectingClub[1] = (int)lg.DailyGacha.infos[index].support_clubs[1].id;
		selectingClub[2] = (int)lg.DailyGacha.infos[index].support_clubs[2].id;
		selectingNationality[0] = (int)lg.DailyGacha.infos[index].support_nationalities[0].id;
		selectingNationality[1] = (int)lg.DailyGacha.infos[index].support_nationalities[1].id;
		selectingNationality[2] = (int)lg.DailyGacha.infos[index].support_nationalities[2].id;

		// Club names are cut to five characters: an eight-character name shows its first five, a
		// name of five or fewer shows whole.
		clubLabel[0].text = SkillData.clubTable[selectingClub[0]].Length <= 5 ? SkillData.clubTable[selectingClub[0]] : SkillData.clubTable[selectingClub[0]].Substring(0, 5);
		clubLabel[1].text = SkillData.clubTable[selectingClub[1]].Length <= 5 ? SkillData.clubTable[selectingClub[1]] : SkillData.clubTable[selectingClub[1]].Substring(0, 5);
		clubLabel[2].text = SkillData.clubTable[selectingClub[2]].Length <= 5 ? SkillData.clubTable[selectingClub[2]] : SkillData.clubTable[selectingClub[2]].Substring(0, 5);
		nationalityLabel[0].text = LdbNationality.country_name[selectingNationality[0]].iso;
		nationalityLabel[1].text = LdbNationality.country_name[selectingNationality[1]].iso;
		nationalityLabel[2].text = LdbNationality.country_name[selectingNationality[2]].iso;

		selectedClub[0] = selectingClub[0];
		selectedClub[1] = selectingClub[1];
		selectedClub[2] = selectingClub[2];
		selectedNationality[0] = selectingNationality[0];
		selectedNationality[1] = selectingNationality[1];
		selectedNationality[2] = selectingNationality[2];

		headerLabel.text = lg.DailyGacha.infos[index].support_header_text;
		footerLabel.text = lg.DailyGacha.infos[index].support_footer_text;

		is_auto_update = _is_auto_update;			
		// Exactly one exit shows: auto update hides close and moves the update button to x=165,
		// otherwise the gacha-top button is hidden.
		if (is_auto_update) {
			closeButton.SetActive(false);
			updateButton.transform.localPosition = new Vector3(165, 0, 0);
		} else {
			gachaTopButton.SetActive(false);
		}

		// Resizes first, then puts club_and_nationality where Dummy sits; Dummy stays visible only
		// in tutorial.
		GetComponent<ResizePopup>().SizeToFit();
		club_and_nationality.transform.localPosition = Dummy.transform.localPosition;

		if (!is_tutorial) {
			Dummy.SetActive(false);
		}
        finish_init = true;
	}

	public void UnClickable()
	{
		isClickable = false;
	}

	public void Clickable()
	{
		isClickable = true;
	}

	/// <summary>
	/// Requests the drop rates for the current selection. On code 0 it opens the probability popup,
	/// on 1 an out-of-period message, and on any other code a fetch-failure message. After any code
	/// it closes the connecting popup and makes the buttons clickable again.
	/// </summary>
	public void TouchProbabilityButton()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

        // The connecting popup sits 20 units in front of this popup, and the result popups 15 in
        // front.
        GameObject connectingPopup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_connecting", new Vector3 (0, 0, gameObject.transform.localPosition.z - 20.0f), this);
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		lg.GetGachaDailyProbability (lg.DailyGacha.infos [index].daily_gacha_id, selectingNationality, selectingClub, delegate(int _error) {
			if(_error == 0)
			{
				GameObject prob = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_dailygacha_probability", new Vector3(0, 0, this.gameObject.transform.localPosition.z-15.0f), this);
				if(null != prob)
				{
					ui_popup_dailygacha_probability prob_popup = prob.GetComponent<ui_popup_dailygacha_probability>();
					if(null != prob_popup)
					{
						// Passes the array references themselves, so later slot changes here also
						// show through temp_club and temp_national.
						prob_popup.temp_club = selectingClub;
						prob_popup.temp_national = selectingNationality;

						prob_popup.Init(null, null, ui_popup_dailygacha_probability.Mode.GachaProb_No_MoveButton);
					}
				}
			}
			else if (_error == 1) {
				GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, this.gameObject.transform.localPosition.z - 15.0f), this);
				m.GetComponent<ui_popup_message>().SetTitle("エラー", false);
				m.GetComponent<ui_popup_message>().message.text = "ガチャ提供期間を過ぎています。";
				m.GetComponent<ResizePopup>().SizeToFit();
			}
			else
			{
				GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, this.gameObject.transform.localPosition.z - 15.0f), this);
				m.GetComponent<ui_popup_message>().SetTitle("エラー", false);
				m.GetComponent<ui_popup_message>().message.text = "ガチャ提供割合情報を取得することができませんでした。";
				m.GetComponent<ResizePopup>().SizeToFit();
			}	
            if (null != connectingPopup) {
                connectingPopup.GetComponent<SeqPopup>().Close();
            }
			Clickable();
			return;
		});
	}

	/// <summary>
	/// Builds the list for slot 0 without the ids held by slots 1 and 2, but keeps slot 0's own id.
	/// With settable ids 10, 11, 12, 13 and selection 10, 11, 12, the list is 10 and 13.
	/// </summary>
	private void TouchClubButton1()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		var settableClubIds = new List<int>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		for (var i = 0; i < lg.DailyGacha.infos[index].support_settable_clubs.Length; i++) {
			if (lg.DailyGacha.infos[index].support_settable_clubs[i] != selectingClub[1] && lg.DailyGacha.infos[index].support_settable_clubs[i] != selectingClub[2]) {
				settableClubIds.Add(lg.DailyGacha.infos[index].support_settable_clubs[i]);
			}
		}
		// The list popup's close callback restores isClickable, whether or not a choice was made.
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_dailygacha_setting_list", new Vector3 (0, 0, -30), this);
		// Slot index 0 is handed to the list popup and comes back as the first argument of
		// OnSelectClub.
		popup.GetComponent<ui_popup_dailygacha_setting_list>().Init(ui_popup_dailygacha_setting_list.Mode.Club, 0, "クラブ①", settableClubIds, OnSelectClub);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().SetFinishCloseCallBack(Clickable);
	}

	/// <summary>
	/// Same as TouchClubButton1 for slot 1, excluding slots 0 and 2.
	/// </summary>
	private void TouchClubButton2()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		var settableClubIds = new List<int>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		for (var i = 0; i < lg.DailyGacha.infos[index].support_settable_clubs.Length; i++) {
			if (lg.DailyGacha.infos[index].support_settable_clubs[i] != selectingClub[0] && lg.DailyGacha.infos[index].support_settable_clubs[i] != selectingClub[2]) {
				settableClubIds.Add(lg.DailyGacha.infos[index].support_settable_clubs[i]);
			}
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_dailygacha_setting_list", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().Init(ui_popup_dailygacha_setting_list.Mode.Club, 1, "クラブ②", settableClubIds, OnSelectClub);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().SetFinishCloseCallBack(Clickable);
	}

	/// <summary>
	/// Same for slot 2, excluding slots 0 and 1.
	/// </summary>
	private void TouchClubButton3()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		var settableClubIds = new List<int>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		for (var i = 0; i < lg.DailyGacha.infos[index].support_settable_clubs.Length; i++) {
			if (lg.DailyGacha.infos[index].support_settable_clubs[i] != selectingClub[0] && lg.DailyGacha.infos[index].support_settable_clubs[i] != selectingClub[1]) {
				settableClubIds.Add(lg.DailyGacha.infos[index].support_settable_clubs[i]);
			}
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_dailygacha_setting_list", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().Init(ui_popup_dailygacha_setting_list.Mode.Club, 2, "クラブ③", settableClubIds, OnSelectClub);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().SetFinishCloseCallBack(Clickable);
	}

	/// <summary>
	/// The index parameter hides the field of the same name; it is the slot index and not the gacha
	/// entry.
	/// </summary>
	private void OnSelectClub(int index, int id)
	{
		temp_index = index;
		temp_id = id;
		OnDecideClub ();
	}

	/// <summary>
	/// Uses the same five-character cut as _Init, so a label looks the same whether it was loaded
	/// or picked.
	/// </summary>
	private void OnDecideClub()
	{
		selectingClub[temp_index] = temp_id;
        string name = SkillData.clubTable [temp_id];
        if (name.Length > 5) {
            name = name.Substring(0, 5);
        }
		clubLabel[temp_index].text = name;
	}

	/// <summary>
	/// Nationality counterpart of TouchClubButton1: slot 0's list leaves out the ids of slots 1 and
	/// 2.
	/// </summary>
	private void TouchNationalityButton1()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		var settableNationalityIds = new List<int>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		for (var i = 0; i < lg.DailyGacha.infos[index].support_settable_nationalities.Length; i++) {
			if (lg.DailyGacha.infos[index].support_settable_nationalities[i] != selectingNationality[1] && lg.DailyGacha.infos[index].support_settable_nationalities[i] != selectingNationality[2]) {
				settableNationalityIds.Add(lg.DailyGacha.infos[index].support_settable_nationalities[i]);
			}
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_dailygacha_setting_list", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().Init(ui_popup_dailygacha_setting_list.Mode.nationality, 0, "国籍①", settableNationalityIds, OnSelectNationality);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().SetFinishCloseCallBack(Clickable);
	}

	/// <summary>
	/// Slot 1, excluding slots 0 and 2.
	/// </summary>
	private void TouchNationalityButton2()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		var settableNationalityIds = new List<int>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		for (var i = 0; i < lg.DailyGacha.infos[index].support_settable_nationalities.Length; i++) {
			if (lg.DailyGacha.infos[index].support_settable_nationalities[i] != selectingNationality[0] && lg.DailyGacha.infos[index].support_settable_nationalities[i] != selectingNationality[2]) {
				settableNationalityIds.Add(lg.DailyGacha.infos[index].support_settable_nationalities[i]);
			}
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_dailygacha_setting_list", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().Init(ui_popup_dailygacha_setting_list.Mode.nationality, 1, "国籍②", settableNationalityIds, OnSelectNationality);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().SetFinishCloseCallBack(Clickable);
	}

	/// <summary>
	/// Slot 2, excluding slots 0 and 1.
	/// </summary>
	private void TouchNationalityButton3()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		var settableNationalityIds = new List<int>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		for (var i = 0; i < lg.DailyGacha.infos[index].support_settable_nationalities.Length; i++) {
			if (lg.DailyGacha.infos[index].support_settable_nationalities[i] != selectingNationality[0] && lg.DailyGacha.infos[index].support_settable_nationalities[i] != selectingNationality[1]) {
				settableNationalityIds.Add(lg.DailyGacha.infos[index].support_settable_nationalities[i]);
			}
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_dailygacha_setting_list", new Vector3 (0, 0, -30), this);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().Init(ui_popup_dailygacha_setting_list.Mode.nationality, 2, "国籍③", settableNationalityIds, OnSelectNationality);
		popup.GetComponent<ui_popup_dailygacha_setting_list>().SetFinishCloseCallBack(Clickable);
	}

	private void OnSelectNationality(int index, int id)
	{
		temp_index = index;
		temp_id = id;
		OnDecideNationality ();
	}

	private void OnDecideNationality()
	{
		selectingNationality[temp_index] = temp_id;
		// The label shows the iso code, while the confirmation text uses the full name.
		nationalityLabel[temp_index].text = LdbNationality.country_name[temp_id].iso;
	}

	/// <summary>
	/// Shared by _ChangePickUpPlayer, which opens it, and Finish_ChangeLineup, which closes it.
	/// </summary>
	GameObject connectingPopup;
    private LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY[] temp_lineup_prob;
    private LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY[] temp_prob;

	/// <summary>
	/// Sends the current selection with Finish_ChangeLineup as the result callback. The last
	/// argument is the Golden_ball balance only for a manual update outside tutorial, and 0
	/// otherwise.
	/// </summary>
	public void _ChangePickUpPlayer()
	{
		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_connecting", new Vector3 (0, 0, gameObject.transform.localPosition.z - 10.0f), this);
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		var lu = LDBManager.Instance.GetTable<LdbUser>();
		lg.GetGachaDailyChangeLineup(lg.DailyGacha.infos[index].daily_gacha_id, selectingNationality, selectingClub, Finish_ChangeLineup,((!is_auto_update && !is_tutorial) ? lu.Golden_ball : 0));
	}

	/// <summary>
	/// Code 0 goes on to ChangePickUpPlayer. Codes 1 and -1 show titled errors. Codes 2, 3 and 4
	/// show a message whose button runs RefreshGacha. Any other code shows nothing. After any code
	/// the connecting popup is closed.
	/// </summary>
	private void Finish_ChangeLineup(int code)
	{
		if(code == 0)
		{
			StartCoroutine(ChangePickUpPlayer());
		}
		else if(code == 1)
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f), this);
			m.GetComponent<ui_popup_message>().SetTitle("エラー！", false);
			m.GetComponent<ui_popup_message>().SetMessage("このガチャは期間外です。");
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(code == 2)
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f), this);
			m.GetComponent<ui_popup_message>().SetMessage("プライベートガチャの排出選手が変更されたため\n選手更新を行わずにガチャTOPに戻ります。");
			m.GetComponent<ui_popup_message>().onTouchButton = RefreshGacha;
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(code == 3)
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f), this);
			m.GetComponent<ui_popup_message>().SetMessage("すでにGBを使用しての選手更新済みです。\nガチャTOPに戻ります。");
			m.GetComponent<ui_popup_message>().onTouchButton = RefreshGacha;
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(code == 4)
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f), this);
			m.GetComponent<ui_popup_message>().SetMessage("すでに無料での選手更新済みです。\nガチャTOPに戻ります。");
			m.GetComponent<ui_popup_message>().onTouchButton = RefreshGacha;
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(code == -1)
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, gameObject.transform.localPosition.z - 10.0f), this);
			m.GetComponent<ui_popup_message>().SetTitle("エラー！", false);
			m.GetComponent<ui_popup_message>().SetMessage("更新できませんでした。");
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		connectingPopup.GetComponent<ui_popup_connecting> ().Close ();
	}

	/// <summary>
	/// Runs the settings callback, then the lineup callback. It then opens the change-player popup
	/// from parent_seq_base, passing on_finished and the entry's lineup_players, and closes this
	/// popup one frame later.
	/// </summary>
	private IEnumerator ChangePickUpPlayer()
	{
		if (null != on_change_select_settings) {
			on_change_select_settings();
		}
		if (null != on_change_lineup_players) {
			on_change_lineup_players();
		}

		if (is_tutorial)
			TutorialManager.UpdateFlag();

		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		GameObject listPopup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_dailygacha_change_player", new Vector3 (0, 0, gameObject.transform.localPosition.z - 5.0f), parent_seq_base);
		listPopup.GetComponent<ui_popup_dailygacha_change_player> ().Init (PickUpPlayerPanel.Mode.update, lg.DailyGacha.infos [index].daily_gacha_id, string.Empty, "選手を入れ替えました！", 4, on_finished, 3, lg.DailyGacha.infos [index].lineup_players);
		yield return null;

		Close();
	}

	/// <summary>
	/// TotalHours is negative once relineup_date has passed, so a past time also asks. Example: 1.5
	/// hours left gives 1.5 ≤ 2 and shows the confirmation; 3 hours goes straight to
	/// _ChangePickUpPlayer.
	/// </summary>
	public void OpenPopupCheckTime()
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		var lg = LDBManager.Instance.GetTable<LdbGacha>();
		if( (float)(lg.DailyGacha.infos[index].relineup_date - lu.GetNow()).TotalHours <= 2.0f )
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message_yesno", new Vector3(0, 0, -30), this);
			m.GetComponent<ui_popup_message_yesno>().SetTitle("注意！", 0, 0, true);
			m.GetComponent<ui_popup_message_yesno>().SetMessage("このガチャは14:00に\n更新されます。\n更新を行いますか？");
			m.GetComponent<ui_popup_message_yesno>().target = gameObject;
			// The yes/no popup calls this method on target by its name string, so renaming
			// OpenPopupCheckProbability breaks this path and the one in TouchUpdateButton.
			m.GetComponent<ui_popup_message_yesno>().yesFunctionName = "OpenPopupCheckProbability";
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		else {
			_ChangePickUpPlayer();
		}
	}

	public void OpenPopupCheckProbability()
	{
		_ChangePickUpPlayer();
	}

	/// <summary>
	/// Checks only IsClosing, so it also works before init ends and during tutorial.
	/// </summary>
	public void TouchCloseButton()
	{
		if (IsClosing) {
			return;
		}

		if (null != on_finished) {
			on_finished(1);
		}
		Close ();
	}

	/// <summary>
	/// Auto update confirms and then goes to OpenPopupCheckProbability without the time check. A
	/// manual update either confirms the cost and then goes through OpenPopupCheckTime, or offers
	/// the shop when short. Each path's yes/no popup restores isClickable when it closes.
	/// </summary>
	public void TouchUpdateButton()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		if(is_auto_update)
		{
			GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message_yesno", new Vector3(0, 0, -30), this);
			m.GetComponent<ui_popup_message_yesno>().SetTitle("確認", 0, 0, true);
			m.GetComponent<ui_popup_message_yesno>().message.text = string.Format("現在の設定で選手を更新しますか？\n\nクラブ\n[FFFF00]{0}\n{1}\n{2}[-]\n\n国籍\n[FFFF00]{3}\n{4}\n{5}[-]",
				                                                                      SkillData.clubTable [selectingClub[0]],
				                                                                      SkillData.clubTable [selectingClub[1]],
				                                                                      SkillData.clubTable [selectingClub[2]],
				                                                                      LdbNationality.country_name[selectingNationality[0]].name,
				                                                                      LdbNationality.country_name[selectingNationality[1]].name,
				                                                                      LdbNationality.country_name[selectingNationality[2]].name);
			m.GetComponent<ui_popup_message_yesno>().target = gameObject;
			m.GetComponent<ui_popup_message_yesno>().yesFunctionName = "OpenPopupCheckProbability";
			m.GetComponent<ui_popup_message_yesno>().SetFinishCloseCallBack(Clickable);
			m.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			var lg = LDBManager.Instance.GetTable<LdbGacha>();
			// The cost equal to the balance is enough: cost 30 with balance 30 is confirmed.
			if( lg.DailyGacha.infos[index].lineup_gb_count <= lu.Golden_ball )
			{
				GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message_yesno", new Vector3(0, 0, -30), this);
				m.GetComponent<ui_popup_message_yesno>().message.text = string.Format("下記の設定で{0}GBを消費して\n選手を入れ替えますか？\n\nクラブ\n[FFFF00]{1}\n{2}\n{3}[-]\n\n国籍\n[FFFF00]{4}\n{5}\n{6}[-]",
				                                                                           lg.DailyGacha.infos[index].lineup_gb_count,
				                                                                       SkillData.clubTable [selectingClub[0]],
				                                                                       SkillData.clubTable [selectingClub[1]],
				                                                                       SkillData.clubTable [selectingClub[2]],
				                                                                       LdbNationality.country_name[selectingNationality[0]].name,
				                                                                       LdbNationality.country_name[selectingNationality[1]].name,
				                                                                       LdbNationality.country_name[selectingNationality[2]].name);
				m.GetComponent<ui_popup_message_yesno>().target = gameObject;
				m.GetComponent<ui_popup_message_yesno>().yesFunctionName = "OpenPopupCheckTime";
				m.GetComponent<ui_popup_message_yesno>().SetFinishCloseCallBack(Clickable);
				m.GetComponent<ResizePopup>().SizeToFit();
			}
			else
			{
				GameObject m = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message_yesno", new Vector3(0, 0, -30), this);
				m.GetComponent<ui_popup_message_yesno>().SetTitle(lg.DailyGacha.infos[index].gacha_name, 0, 0, true);
				// Shows the shortfall, e.g. cost 30 with balance 12 shows 18.
				m.GetComponent<ui_popup_message_yesno>().SetMessage("GBが" + (lg.DailyGacha.infos[index].lineup_gb_count - lu.Golden_ball).ToString() + "個不足しています。\n購入しますか？");
				m.GetComponent<ui_popup_message_yesno>().target = gameObject;
                m.GetComponent<ui_popup_message_yesno>().yesFunctionName = "GoGBshop";
				m.GetComponent<ui_popup_message_yesno>().SetFinishCloseCallBack(Clickable);
				m.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}

	/// <summary>
	/// Reports 2, closes, clears the stored gacha tab state so the top screen opens on the GB tab
	/// with no gacha selected, then changes sequence.
	/// </summary>
	public void TouchGachaTopButton()
	{
        if (!finish_init) {
            return;
        }

		if (!finish_tutorial_2) {
			return;
		}

		if (IsClosing) {
			return;
		}

		if (!isClickable) {
			return;
		}
		UnClickable ();

		if (null != on_finished) {
			on_finished (2);
		}
		Close();
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		lg.ResetGachaDoTab();
		lg.RestoreGachaId = -1;
		lg.RestoreGachaTab = LdbGacha.TabType.GB;
		SequenceManager.Instance.ChangeSequence("ui_gacha", true, false);
	}

    /// <summary>
    /// Runs only from the yes button of the shortfall popup, through its name string.
    /// </summary>
    public void GoGBshop()
    {
        if (null != on_finished)
        {
            on_finished(2);
        }
        Close();
        SequenceManager.Instance.ChangeSequence("ui_shop_GB", false, true);
    }

	/// <summary>
	/// Runs from the message button for codes 2 to 4. It sets force_gacha_communication before
	/// switching to ui_gacha.
	/// </summary>
	private void RefreshGacha()
	{
		if (null != on_finished) {
			on_finished (2);
		}
		Close();
		GachaTop.force_gacha_communication = true;
		SequenceManager.Instance.ChangeSequence("ui_gacha", true, false);
	}

	/// <summary>
	/// Ignored in tutorial; otherwise it goes the same way as the visible exit button.
	/// </summary>
	protected override void TouchButton()
	{
		if (is_tutorial) {
			return;
		}

		if (is_auto_update) {
			TouchGachaTopButton ();
		} else {
			TouchCloseButton();
		}
	}
}
