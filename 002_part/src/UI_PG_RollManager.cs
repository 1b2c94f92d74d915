/*
 * Owns the five role slots found by child name (KeyMan, CK, FK, PK, Coach). Init fills each slot
 * from the ids in UI_get_comm_datas and passes this object as the receiver, so slot clicks come
 * back to OnClickPLayerIcon here. The manager also moves drop highlights across the slots and
 * forwards render-texture resets. It opens the player detail popup, picking the button mode from
 * the active SeqBase's name, IsHeadCoach and IsStudyingPlayer. For head coaches, the popup's
 * team-colour callback is relayed through on_delete_team_color.
 */
using UnityEngine;
using PlayerHensei = seq_pre_game_confirm;
using System.Collections.Generic;	// Listを使う時に必要

public class UI_PG_RollManager : MonoBehaviour
{
	public delegate void onDeleteTeamColor();

	//キーマンGO
	private GameObject go_keyman = null;
	private UI_PG_RollController keyman = null;
	//CKGO
	private GameObject go_CK = null;
	private UI_PG_RollController CK = null;
	//FKGO
	private GameObject go_FK = null;
	private UI_PG_RollController FK = null;
	//PKGO
	private GameObject go_PK = null;
	private UI_PG_RollController PK = null;
	//監督GO
	private GameObject go_Coach = null;
	private UI_PG_RollController Coach = null;
	//**********************************
	//選手カードチーム色を外したタイミングで呼び出されるデリゲート
	public onDeleteTeamColor on_delete_team_color;
	//**********************************


	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Awake() {

		// Any slot whose child or component is missing stays null, and every method below skips
		// it.
		Transform tr;

		//キーマン
		tr = transform.Find( "KeyMan" );
		if( null != tr ) {
			go_keyman = tr.gameObject;
		}
		if( null != go_keyman ) {
			keyman = go_keyman.GetComponent<UI_PG_RollController>();
		}
		//CK
		tr = transform.Find( "CK" );
		if( null != tr ) {
			go_CK = tr.gameObject;
		}
		if( null != go_CK ) {
			CK = go_CK.GetComponent<UI_PG_RollController>();
		}
		//FK
		tr = transform.Find( "FK" );
		if( null != tr ) {
			go_FK = tr.gameObject;
		}
		if( null != go_FK ) {
			FK = go_FK.GetComponent<UI_PG_RollController>();
		}
		//PK
		tr = transform.Find( "PK" );
		if( null != tr ) {
			go_PK = tr.gameObject;
		}
		if( null != go_PK ) {
			PK = go_PK.GetComponent<UI_PG_RollController>();
		}
		//監督
		tr = transform.Find( "Coach" );
		if( null != tr ) {
			go_Coach = tr.gameObject;
		}
		if( null != go_Coach ) {
			Coach = go_Coach.GetComponent<UI_PG_RollController>();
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

		//IDを取得
		long keyman_id = UI_get_comm_datas.GetKeymanId( false );
		long ck_id = UI_get_comm_datas.GetCkId();
		long fk_id = UI_get_comm_datas.GetFkId();
		long pk_id = UI_get_comm_datas.GetPkId();
		long coach_id = UI_get_comm_datas.GetHeadCoachId();

		//キーマン
		if( null != keyman ) {
			// Each slot gets this GameObject as its message receiver; a negative id leaves that
			// slot empty.
			keyman.Init( this.gameObject, keyman_id );	//自身を渡す
		}
		//CK
		if( null != CK ) {
			CK.Init( this.gameObject, ck_id );
		}
		//FK
		if( null != FK ) {
			FK.Init( this.gameObject, fk_id );
		}
		//PK
		if( null != PK ) {
			PK.Init( this.gameObject, pk_id );
		}
		//監督
		if( null != Coach ) {
			Coach.Init( this.gameObject, coach_id );
		}
	}

	/// <summary>
	/// renderタイプの場合のみ登録されているレンダーテクスチャを削除する
	/// これを削除しないと、次に構築した際のRenderTextureManager.OnComponentDataComplitedで
	/// ターゲットが見つからず大きなリソースが残ってしまう事象が発生してしまう
	/// hco_rental_status_manager.csから呼び出す
	/// </summary>
	public void ResetRenderTexture() {
		//キーマン
		if( null != keyman ) {
			keyman.ResetRenderTexture();
		}
		//CK
		if( null != CK ) {
			CK.ResetRenderTexture();
		}
		//FK
		if( null != FK ) {
			FK.ResetRenderTexture();
		}
		//PK
		if( null != PK ) {
			PK.ResetRenderTexture();
		}
		//監督
		if( null != Coach ) {
			Coach.ResetRenderTexture();
		}
	}

	/// <summary>
	/// ドラッグ中のオブジェクトがドラッグオーバーしてきた
	/// </summary>
	/// <param name="_place">ドラッグオーバー先</param>
	public void SetDragOverEffect( PlayerIconDDManager.E_PLACE _place ) {
		// Only four slots are cleared and lit; the coach slot never gets a drop highlight.
		if( null != keyman ) {
			keyman.ShowDropEffect( false );
		}
		if( null != CK ) {
			CK.ShowDropEffect( false );
		}
		if( null != FK ) {
			FK.ShowDropEffect( false );
		}
		if( null != PK ) {
			PK.ShowDropEffect( false );
		}
		switch( _place ) {
		// FIELD_END lights the key man slot. ROLL_END, and any place not listed, leaves all four
		// slots cleared.
		case PlayerIconDDManager.E_PLACE.FIELD_END:
			if( null != keyman ) {
				keyman.ShowDropEffect( true );
			}
			break;
		case PlayerIconDDManager.E_PLACE.CK:
			if( null != CK ) {
				CK.ShowDropEffect( true );
			}
			break;
		case PlayerIconDDManager.E_PLACE.FK:
			if( null != FK ) {
				FK.ShowDropEffect( true );
			}
			break;
		case PlayerIconDDManager.E_PLACE.PK:
			if( null != PK ) {
				PK.ShowDropEffect( true );
			}
			break;
		case PlayerIconDDManager.E_PLACE.ROLL_END:
			break;
		}
	}

	/// <summary>
	/// UI_PG_RollControllerからのコールバック
	/// 選手アイコンがクリックされた
	/// </summary>
	/// <param name="_player_id">選手ID</param>
	void OnClickPLayerIcon( long _player_id ) {

		//シークエンスが変化中の場合は何もしない
		if( SequenceManager.Instance.IsChanging() ) {
			// Ignores clicks while a sequence is changing.
			return;
		}


		//選手詳細ポップアップ表示
		if( 0 == seq_player_detail_popup.IsOpen ) {
			//ひとつ開いた時点で何らかの処理を止める
			GameObject go_popup = null;
			// The name stays empty if the camera or SeqBase is missing, and an empty name is
			// handled as not the formation screen.
			GameObject go_sequence_camera = GameObject.Find( "UI Root (2D)/UICamera" );
			string hit_gameobject_name = string.Empty;
			SeqBase seqbase = null;
			if( null != go_sequence_camera ) {
				//判定用にGO名を取得しておく
				//このGOがインスペクタで変更されていると、判定できないはず
				seqbase = go_sequence_camera.GetComponentInChildren<SeqBase>();
				if( null != seqbase ) {
					go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0f, 0f, 0f ), seqbase );
					// The name recorded here decides the branch below.
					hit_gameobject_name = seqbase.gameObject.name;
				}
			}

			if( null != go_popup ) {
				seq_player_detail_popup player_detail_popup = go_popup.GetComponent<seq_player_detail_popup>();

				// && binds tighter than ||, so the test is "empty OR (not the clone name AND not
				// the plain name)". For example, "ui_player_hensei(Clone)" fails both inequalities
				// and goes to the else branch, while any other non-empty name gets one-button
				// mode.
				if( string.IsNullOrEmpty( hit_gameobject_name ) ||
					hit_gameobject_name.CompareTo( "ui_player_hensei(Clone)" ) != 0 &&
					hit_gameobject_name.CompareTo( "ui_player_hensei" ) != 0 ) {

					//編成シーンで呼ばれていない

					if( null != player_detail_popup ) {
						player_detail_popup.Init( _player_id,
							UI_PDP_ButtonsController.MODE.ONE_BUTTON,
							seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
							-10f );	//モンスターバトルと同じ angle

						// Only a head coach's popup gets the team-colour callback; other players
						// open without it.
						if( hco_select_TeamPanel.IsHeadCoach( _player_id ) ) {									//監督であったら
							//**********************************
							//選手詳細進化ポップアップのチーム色削除タイミングを取得する
							player_detail_popup.on_delete_team_color = OnDeleteTeamColor;
							//**********************************
						}
					}
				}
				else {
					//編成シーンから呼ばれている

					if( null != player_detail_popup ) {

						// In the formation screen the mode is THREE_BUTTON_IKUSEI_HCOSENTAKU for a
						// head coach, TWO_BUTTON_TOUROKU when IsStudyingPlayer is true, and
						// THREE_BUTTON otherwise.
						if( hco_select_TeamPanel.IsHeadCoach( _player_id ) ) {									//監督であったら
							player_detail_popup.Init( _player_id,
								UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_HCOSENTAKU,
								seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
								-10f );	//モンスターバトルと同じ angle
							//**********************************
							//選手詳細進化ポップアップのチーム色削除タイミングを取得する
							player_detail_popup.on_delete_team_color = OnDeleteTeamColor;
							//**********************************
						}
						else {

							//修正要望対応：育成強化禁止
							LdbStudyAbroad stu_table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
							bool is_studying = stu_table.IsStudyingPlayer( _player_id );

							if( is_studying ) {
								player_detail_popup.Init( _player_id,
									UI_PDP_ButtonsController.MODE.TWO_BUTTON_TOUROKU,
									seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
									-10f );	//モンスターバトルと同じ angle
							}
							else {
								player_detail_popup.Init( _player_id,
									UI_PDP_ButtonsController.MODE.THREE_BUTTON,
									seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
									-10f );	//モンスターバトルと同じ angle
							}
						}
					}

					// デフェンスアタッカーの補正ラベル点滅強制停止
					if( null != seqbase ) {
						( seqbase as PlayerHensei ).CancelDefAttrChangeEffect();
					}
				}
			}
		}
	}

	/// <summary>
	/// 選手カードチーム色を外したタイミングで呼び出される関数
	/// </summary>
	private void OnDeleteTeamColor()
	{
		// With no subscriber, the popup's callback does nothing.
		if( on_delete_team_color != null )
		{
			on_delete_team_color();
		}
	}
}
