/*
 * Popup showing one study-abroad result for a player. Init fills the title, club name and emblem,
 * the parameter bonuses and the list of gained sub skills. For the player's own team it also
 * offers deletion through two confirm popups. After the second confirmation the delete request is
 * sent, and WaitDeleteStudyResult polls flags set by LdbMyPlayer callbacks. On success, or after a
 * failure and a team reload, reloadInfo receives the player id and the popup closes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Study abroad player detail result.
/// </summary>
public class StudyAbroadPlayerDetailResult : SeqPopup
{
	/// <summary>
	/// Called with the player id once a deletion has been processed, so the opener can refresh its
	/// data.
	/// </summary>
	public delegate void ReloadInformation(long _player_id);

	public UILabel titleLabel;
	public UILabel areaLabel;
	public GameObject go_parameters;
	public UI_PDP_ParameterManager parameters;
	public GameObject subSkillRoot;
	public GameObject clubEmblemRoot;
	public GameObject clubEmblemSprite;

	public GameObject OneButton;
	public GameObject TwoButton;

	public ReloadInformation reloadInfo;

	private int club_icon_id = -1;
	private bool is_gk;
	private bool is_category_my = false;
	private bool player_is_studying = false;
	private int study_abroad_id = 0;
	private long player_id = -1;
	private GameObject connectingPopup;

	/// <summary>
	/// These flags are set by LdbMyPlayer callbacks and polled each frame by WaitDeleteStudyResult.
	/// Each is reset to false just before its request starts.
	/// </summary>
	private bool is_finish_study_result_delete = false;
	private bool is_reload_myteam_list = false;

	/// <summary>
	/// Init the specified study result.
	/// </summary>
	/// <param name="_study_param">_study_param.</param>
	/// <param name="_is_gk">If set to <c>true</c> is gk.</param>
	public void Init(LdbStudyAbroad.StudiedParam _study_param , int _study_num , long _player_id , bool _is_gk , bool _category_my)
	{
		LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();

		LdbMyPlayer.MyPlayer mp = lmp.GetPlayerByMngId(_player_id);

		is_category_my = _category_my;

		player_id = _player_id;

		player_is_studying = ( 1 == mp.is_studying );

		study_abroad_id = _study_num;

		// Only the single button shows for another team's player or for a player who is studying
		// now. Otherwise the buttons are left as they are in the prefab.
		if( ( false == is_category_my ) || (true == player_is_studying ) )
		{
			OneButton.SetActive( true );
			TwoButton.SetActive( false );
		}
		
		// Study numbers start at zero, so _study_num 0 shows "留学1回目結果".
		titleLabel.text = "留学" + ( _study_num + 1 ) + "回目結果";

		// The result stores country and club ids, which are converted to array indices before
		// countryData is indexed.
		int countryIndex = lsa.ChangeCountryIDToIndex(_study_param.country_id);
		int clubIndex = lsa.ChangeClubIDToIndex(_study_param.club_id);
		areaLabel.text = "留学先: " + lsa.countryData[countryIndex].club[clubIndex].name;
		club_icon_id = lsa.countryData[countryIndex].club[clubIndex].emblemId;
		LoadABEmblem.Instance.CreateEmblem(clubEmblemSprite , club_icon_id);
		// The emblem's asset bundle is unloaded right after the emblem is created.
		LoadABEmblem.Instance.UnloadAssetBundle();
		if( parameters != null )
		{
			// Only the bonus values are copied into a default PlayerParams, so the parameter
			// display shows what this study added.
			LdbGame.PlayerParams dummyParams = default(LdbGame.PlayerParams);
			dummyParams.shoot	= _study_param.bonus.shoot_bonus;
			dummyParams.dribble = _study_param.bonus.dribble_bonus;
			dummyParams.pass = _study_param.bonus.pass_bonus;
			dummyParams.tackle = _study_param.bonus.tackle_bonus;
			dummyParams.passcut = _study_param.bonus.passcut_bonus;
			dummyParams.saving = _study_param.bonus.saving_bonus;
			dummyParams.highball = _study_param.bonus.highball_bonus;
			dummyParams.pksave = _study_param.bonus.pk_save_bonus;
			dummyParams.feed = _study_param.bonus.feed_bonus;
			dummyParams.response = _study_param.bonus.response_bonus;
			dummyParams.stamina = _study_param.bonus.stamina_bonus;
			dummyParams.power = _study_param.bonus.power_bonus;
			dummyParams.speed = _study_param.bonus.speed_bonus;
			dummyParams.offense = _study_param.bonus.offense_bonus;
			dummyParams.defence = _study_param.bonus.defence_bonus;
			is_gk = _is_gk;
			// For the own team the rate is looked up with the player record's player_id; otherwise
			// _player_id itself is cast to int.
			int studiedRate = ( int )LdbGame.addStudiedRate( ( true == _category_my ) ? mp.player_id : ( int )_player_id );
			this.parameters.Init(dummyParams , this.is_gk , studiedRate);
		}
		if( null != _study_param.get_ability_id && 0 != _study_param.get_ability_id.Length )
		{
			// Each panel's position depends only on its index, so adding them in reverse still
			// lays them out top to bottom in array order.
			for( int ii = ( _study_param.get_ability_id.Length - 1 ) ; ii >= 0 ; -- ii )
			{
				AddSubSkill( _study_param.get_ability_id[ ii ] , ii );
			}
		}
	}

	/// <summary>
	/// Adds the sub skill.
	/// </summary>
	/// <param name="subskillId">Subskill identifier.</param>
	public void AddSubSkill(int subskillId , int subskillNum)
	{
		GameObject prefab = Resources.Load("Prefabs/UI_Parts/StudyAbroad/SubSkillPanel") as GameObject;
		GameObject go = NGUITools.AddChild(this.subSkillRoot, prefab);
		go.GetComponent<SubSkillPanel>().Init(subskillId);
		Vector3 bounds = NGUIMath.CalculateRelativeWidgetBounds(go.transform).size;
		// Panels stack by their own measured height: with a height of 60, index 2 sits at y =
		// -120. Bounds are measured after Init, so they include the filled-in panel.
		go.transform.localPosition = new Vector3(0f,subskillNum * bounds.y * -1 , go.transform.localPosition.z);
	}

	//閉じる
	private void OnClickClose()
	{
		// is_closing stops repeated taps from closing the popup twice.
		if (false == this.is_closing)
		{
			this.Close();
		}
	}

	//選手関連ページ削除ボタン押したら
	private void OnDeleteResult()
	{
		// Deletion is offered only for the own team; other categories ignore the tap.
		if (true == is_category_my)
		{
		  GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_confirm", new Vector3(0, 0, this.transform.localPosition.z - 10), this);
		  popup.GetComponent<ui_popup_confirm>().SetTitle("留学結果削除");
		  popup.GetComponent<ui_popup_confirm>().message.text = "削除した留学結果は元に戻せません\n留学結果を削除しますか？";
		  popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
		  // The yes button calls OnConfirmDeleteResult_1st by name on this object, which asks a
		  // second time before anything is sent.
		  popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnConfirmDeleteResult_1st";
		  popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private void OnConfirmDeleteResult_1st()
	{
	  GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_confirm", new Vector3(0, 0, this.transform.localPosition.z - 10), this);
	  popup.GetComponent<ui_popup_confirm>().SetTitle("留学結果削除");
	  popup.GetComponent<ui_popup_confirm>().message.text = "削除した場合、留学で得られた[FF0000]サブスキル[FFFFFF]や" +
		  "\n[FF0000]上昇分の能力[FFFFFF]も合わせて消えてしまいます" + "\n本当に削除しますか？";
	  popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
	  popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnConfirmDeleteResult_2nd";
	  popup.GetComponent<ResizePopup>().SizeToFit();
	}

	//選手関連ページ削除処理開始
	private void OnConfirmDeleteResult_2nd()
	{
		// A connecting popup left from an earlier attempt is closed first, so only one is open at
		// a time.
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

	  this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, this.transform.localPosition.z - 10), this);
	  LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
	  // The callback is registered and the flag reset before the request starts, so the wait loop
	  // cannot pick up a result from an earlier delete.
	  lmp.onStudyResultDeleteFinish = this.OnFinishStudyResultDelete;
	  is_finish_study_result_delete = false;
	  lmp.StartStudyResultDelete(player_id , study_abroad_id);
	  StartCoroutine("WaitDeleteStudyResult");
	}

	private void OnFinishStudyResultDelete()
	{
		is_finish_study_result_delete = true;
	}

	private void OnFinishReloadMyTeamList()
	{
	  is_reload_myteam_list = true;
	}

	//選手関連ページ削除結果返しを待つ
	private IEnumerator WaitDeleteStudyResult()
	{
	  // Polls once per frame until OnFinishStudyResultDelete sets the flag.
	  while (false == is_finish_study_result_delete)
	  {
		yield return null;
	  }

	  LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
	  //返事がEOSの返しがあったら
	  if (1 == lmp.Study_result_delete_res_error)
	  {
		// On error 1 the connecting popup is closed and an error message is shown. The team list
		// is reloaded only after that message has been dismissed.
		if (connectingPopup != null)
		{
		  connectingPopup.GetComponent<SeqPopup>().Close();
		  connectingPopup = null;
		}
		//通信中は消す

		//エラー表示
		GameObject error_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, this.transform.localPosition.z - 10), this);
		error_popup.GetComponent<ui_popup_message>().message.text = "削除がうまくできませんでした" + "\n情報を取得し直します";
		error_popup.GetComponent<ui_popup_message>().SetTitle("削除失敗");
		error_popup.GetComponent<ResizePopup>().SizeToFit();

		//選手情報が前と同じ場合もあるので、情報を取得し直す
		lmp.onReloadMyTeamListFinish = this.OnFinishReloadMyTeamList;
		is_reload_myteam_list = false;

		// Unity reports a destroyed object as equal to null, so this loop waits until the user
		// closes the message.
		while (error_popup != null)
		{
		  yield return null;
		}

		if (connectingPopup != null)
		{
		  connectingPopup.GetComponent<SeqPopup>().Close();
		  connectingPopup = null;
		}
		//通信中は消す


		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, this.transform.localPosition.z - 10), this);
		// The reload runs behind a new connecting popup; OnFinishReloadMyTeamList ends the wait
		// below.
		lmp.ReloadMyTeamList();

		while (false == is_reload_myteam_list)
		{
		  yield return null;
		}

		//保存しているデータを変える
		//あとは戻る

		reloadInfo(player_id);

		Close();

		if (connectingPopup != null)
		{
		  connectingPopup.GetComponent<SeqPopup>().Close();
		  connectingPopup = null;
		}
	  }
	  else if (0 == lmp.Study_result_delete_res_error)
	  {
		//エラーがでていない場合
		yield return new WaitForSeconds(0.5f);

		// On success the popup waits 0.5 seconds before refreshing and closing. reloadInfo is
		// invoked directly, so the opener assigns it before a delete can run.
		reloadInfo(player_id);
		Close();

		if (connectingPopup != null)
		{
		  connectingPopup.GetComponent<SeqPopup>().Close();
		  connectingPopup = null;
		  //通信中も合わせて消す

		  //成功表示
		  string popupName = "留学結果";
		  // The success message is shown only if a connecting popup was still open, and it is
		  // opened from this popup after Close has been called.
		  GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, this.transform.localPosition.z - 10), this);
		  popup.GetComponent<ui_popup_message>().message.text = popupName + "を削除しました。";
		  popup.GetComponent<ui_popup_message>().SetTitle("削除完了");
		  popup.GetComponent<ResizePopup>().SizeToFit();
		}

	  }

	}

}
