/*
 * Shows or hides the key man and helper skill panels found under KeyMan and Friend. Start calls
 * Init. Init activates each panel and passes it the skill name and icon id only when that panel's
 * condition holds; otherwise it deactivates the panel.
 */
using UnityEngine;
using System.Collections.Generic;	// Listを使う時に必要

public class UI_PG_SkillManager : MonoBehaviour
{
	//キーマンGO
	private GameObject go_keyman = null;
	private UI_PG_SkillController keyman = null;
	//フレンドGO
	private GameObject go_friand = null;
	private UI_PG_SkillController friand = null;


	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Awake() {

		Transform tr;

		//キーマン
		tr = transform.Find( "KeyMan" );
		if( null != tr ) {
			go_keyman = tr.gameObject;
		}
		if( null != go_keyman ) {
			keyman = go_keyman.GetComponent<UI_PG_SkillController>();
		}
		//助っ人
		tr = transform.Find( "Friend" );
		if( null != tr ) {
			go_friand = tr.gameObject;
		}
		if( null != go_friand ) {
			friand = go_friand.GetComponent<UI_PG_SkillController>();
		}
	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Start() {
		Init();
	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Update() {
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {

		//キーマン
		if( UI_get_comm_datas.IsKeymanHasKeymanSkill() ) {	//キーマンが保持しているか判定
			//IDを取得
			string keyman_skill_name = UI_get_comm_datas.GetKeymanSkillName();
			// The name and icon id are only read after the skill check passes.
			int keyman_skill_icon_id = UI_get_comm_datas.GetKeymanSkillIconId();

			if( null != go_keyman ) {
				go_keyman.SetActive( true );
			}
			// If the child exists but has no UI_PG_SkillController, it is still shown with the
			// text it already had.
			if( null != keyman ) {
				keyman.Init( keyman_skill_name, keyman_skill_icon_id );
			}
		}
		else {
			if( null != go_keyman ) {
				go_keyman.SetActive( false );
			}
		}

		//助っ人
		if( UI_get_comm_datas.IsFriendKeymanHasKeymanSkill() &&
			0 <= UI_get_comm_datas.GetRentalPlayerId( false ) &&
			UI_get_comm_datas.IsRentalPlayerInCurrentDeck() ) {	//助っ人が保持しているか判定

			//IDを取得
			string friand_skill_name = UI_get_comm_datas.GetFriendSkillName();
			// This branch needs a friend key man skill, a non-negative rental player id, and the
			// rental player in the current deck, all at once.
			int friand_skill_icon_id = UI_get_comm_datas.GetFriendSkillIconId();

			if( null != go_friand ) {
				go_friand.SetActive( true );
			}
			if( null != friand ) {
				friand.Init( friand_skill_name, friand_skill_icon_id );
			}
		}
		else {
			if( null != go_friand ) {
				// The helper panel is hidden when any one of the three conditions fails.
				go_friand.SetActive( false );
			}
		}
	}
}
