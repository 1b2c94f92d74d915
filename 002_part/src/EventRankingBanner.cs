/*
 * Fills one row of an event ranking list and handles taps on it. Init writes the user name, two
 * titled score lines, the rank display (hidden for a negative order, a crown for order 1, a
 * numbered badge otherwise), the club emblem, a player icon and an optional star icon. It also
 * stores the user id, player management id and callbacks that later taps use. A banner tap either
 * runs a supplied callback or requests the team profile behind a connecting popup and opens the
 * team profile popup once that popup finishes closing. A tap on the player icon fetches the player
 * profile in a coroutine and then opens a player detail popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------
// イベント：ランキング細バナー
// ユーザー名に、星ボールかBanフラグがついたら左に開ける
//--------------------------------------------------
public class EventRankingBanner : MonoBehaviour
{
	public UISprite background;
	public RankBadge rankBadge;
	public UILabel teamNameLabel;
	public UILabel topLabel;
	public UILabel upperLabel;
	public UILabel middleLabel_L;
	public UILabel middleLabel_R;
	public UILabel lowerLabel_L;
	public UILabel lowerLabel_R;
	public GameObject emblem;
	public GameObject playerIconPrefab;
	public GameObject playerIconParent;
	public BonusInfoManager currentBonus;
	public GameObject ofdf;
	public UILabel offenseLabel;
	public UILabel defenseLabel;
	public GameObject champion;
	public GameObject banIcon;
	public GameObject starIcon;
	public GameObject numberParent;
	public UISprite rankBase;
	public GameObject	separatorLine;
	public const float BANNER_HEIGHT = 176f;

	private int userId;
	private int phaseId;
	private bool isCurrentMe;
	/// <summary>
	/// Callbacks stored by Init; any of them may be null, and each use checks for that.
	/// </summary>
	private System.Action onTapBanner;
	private System.Action onOpenPopUp;
	private OneButtonPopup.OnTouchButton onClosePopUp;
	private System.Action<int> onTapDetailButton;
	//　詳細ボタン
	public GameObject	go_detail_button;
	
	/// <summary>
	/// Set from keymanMngId in Init and read later by both the player detail request and the team
	/// profile popup.
	/// </summary>
	private long playerMngId = 0;
	
	/// <summary>
	/// Set by OnClick and cleared by OnGetTeamProfileFinished; it stays null when neither an open
	/// parent popup nor a sequence base could host the popup.
	/// </summary>
	private GameObject connectingPopup;
	
	public DisplayNumber rankNumber;
	public UISprite rank;
	
	public UISprite	sp_join_team_name_base;
	
/// <summary>
/// Depth offset for popups opened from this banner. Under a parent popup it is added to that
/// popup's z, so a parent at -20 gives -35.
/// </summary>
public const float OPEN_POPUP_Z = -15.0f;
	
	public void Init(
		ui_event_ranking.Mode event_mode,
		int userId,
		string userName,
		string score1_title,
		string score1,
		string score2_title,
		string score2,
		int keymanMstId,
		long keymanMngId,
		int emblemId,
		int order,
		bool isBan,
		int starCount,
		bool cahngeMyBase = true,
		System.Action _onTapBanner = null,
		System.Action onOpenPopUp = null,
		OneButtonPopup.OnTouchButton onClosePopUp = null,
		System.Action<int> onTapDetailButton = null,
		bool show_info_separator = true
	)
	{
		// ユーザー情報
		upperLabel.text = userName;
		
		middleLabel_L.text = score1_title;
		middleLabel_R.text = score1;

		separatorLine.SetActive( show_info_separator );

		lowerLabel_L.text = score2_title;
		lowerLabel_R.text = score2;
		this.onTapBanner = _onTapBanner;
		this.onOpenPopUp = onOpenPopUp;
		this.onClosePopUp = onClosePopUp;
		LdbLogin loginTable = LDBManager.Instance.GetTable<LdbLogin>();

		// 詳細ボタン表示分岐
		this.onTapDetailButton = onTapDetailButton;
		// The detail button appears only when a callback is supplied and the row is not the
		// logged-in user.
		if( ( onTapDetailButton == null) || ( loginTable.User_id == userId ) ){
			// 自分自身のイベント専用ランキングには表示しない
			go_detail_button.SetActive( false );
		}else{
			// 他人のイベント専用ランキングには表示する
			go_detail_button.SetActive( true );
		}

		// A negative order, such as -1, hides the crown, number and rank base together.
		if (order < 0) {
			champion.SetActive (false);
			rank.gameObject.SetActive (false);
			rankBase.gameObject.SetActive (false);
		} else {
			// For first place the number sprite is hidden and no number is set, so rankNumber is
			// left untouched.
			if (order == 1) {
				// 王冠表示
				champion.SetActive (true);
				rank.gameObject.SetActive (false);
				rankBase.spriteName = "rank_base_1";
			} else {
				// Both messages are sent by name, and Init is sent before SetNumber.
				rankNumber.SendMessage ("Init");
				rankNumber.SendMessage ("SetNumber", order);
				
				// This shifts the number's parent left by the x-centre of its bounds, so the
				// digits are centred on the parent's starting point. For example, a centre of 12
				// moves the parent 12 units left.
				var size = NGUIMath.CalculateRelativeWidgetBounds (numberParent.transform);
				var pos = numberParent.transform.localPosition;
				pos.x -= size.center.x;
				numberParent.transform.localPosition = pos;
				
				// Orders 2 and 3 get their own base. Every other non-negative order, including 0,
				// uses rank_base_4.
				switch (order) {
				case 2:
					rankBase.spriteName = "rank_base_2";
					break;
				case 3:
					rankBase.spriteName = "rank_base_3";
					break;
				default:
					rankBase.spriteName = "rank_base_4";
					break;
				}
			}
		}
		
		// The grey base marks the logged-in user's own row, and only when the caller allows it;
		// otherwise the background is left as it is.
		if (cahngeMyBase) {
			if (userId == LDBManager.Instance.GetTable<LdbLogin> ().User_id) {
				background.spriteName = "common_banner_base_gr";
			}
		}
		
		// 所属クラブエンブレム
		LoadABEmblem.Instance.CreateEmblem(emblem, emblemId);
		
		// プレイヤーアイコン
		GameObject playerIcon = NGUITools.AddChild(playerIconParent, playerIconPrefab);

		// Each Init call adds a new icon child under playerIconParent.
		playerIcon.GetComponent<PlayerIconBase>().Init(keymanMstId, false, false, 0f, true, false, false, false, -1,-1, true);
		this.userId = userId;
		playerMngId = keymanMngId;
		var colliderSimple = playerIcon.AddComponent<PLayerIconColliderSimple>();
		// The collider gets this banner object and the method name TouchPlayerIcon, which is the
		// handler for taps on the icon.
		colliderSimple.Init(keymanMngId, gameObject, true, "TouchPlayerIcon", true);

		// Lets drags that start on the icon scroll the surrounding NGUI panel.
		playerIcon.AddComponent<UIDragPanelContents>();
		
		isBan = false;
		// Width budget for the name. A shown star takes 45 of it, leaving 275, and pushes the
		// label 45 units right.
		int letterMaxWidth = 320; // ユーザー名の最大幅
		if (0 < starCount){
			string starImagePath = UI_get_comm_datas.GetStarIconSprName( starCount, true );
			if (string.IsNullOrEmpty (starImagePath) == false) {
				UISprite starSprite = starIcon.GetComponent<UISprite>();
				starSprite.spriteName = starImagePath;
				starSprite.MakePixelPerfect ();
				starIcon.SetActive(true);
				upperLabel.gameObject.transform.localPosition += new Vector3(45, 0, 0);
				letterMaxWidth -= (int)(45/*StarIconWidth*/);
			}
		}
        
         
        // ユーザー名が長い場合は切り詰め
		Vector3 sca = upperLabel.transform.localScale;
        // Rendered width is the x scale times the label's relative size. For example, 22 × 16 =
        // 352 is over 320, so the rate is 320/352 ≈ 0.909 and scale.x becomes 20. Only the width
        // shrinks.
        float letterWidth = sca.x * upperLabel.relativeSize.x;
        if (letterMaxWidth < letterWidth) {
        	// NGUIはラベルの文字数でしか切り詰めできないのでスケール変更で頑張る
        	float rate = (float)letterMaxWidth / letterWidth;
        	sca.x *= rate;
        	upperLabel.transform.localScale = sca;
        }
	}
	
	private void TouchPlayerIcon( long playerMngId )
	{
		// A coroutine is used because the profile request completes through a callback.
		StartCoroutine(ShowPlayerDetail( playerMngId ));
	}

	
	/// <summary>
	/// The parameter is only compared against deck players' player_id. The request itself uses the
	/// playerMngId field.
	/// </summary>
	IEnumerator ShowPlayerDetail( long playerMasterId )
	{
		LdbProfile lp = LDBManager.Instance.GetTable<LdbProfile>();
		bool finished = false;
		// The callback is set before the request so its completion is not missed. The loop below
		// polls this flag once per frame and ends only when the callback runs.
		lp.actionGetPlayerProfileFinish = () => {
			finished = true;
		};
		lp.GetPlayerProfile( this.userId , playerMngId);
		
		while ( !finished ){
			yield return null;
		}
		var profile = lp.player_profile;

		// --------------------------------------
		// ポップアップ呼出し
		GameObject popup = null;

		// The z given to the detail popup matches the z its window was opened at: parent z +
		// OPEN_POPUP_Z under a popup, otherwise OPEN_POPUP_Z.
		float popup_z_pos = OPEN_POPUP_Z;
		SeqPopup seqPopup = NGUITools.FindInParents<SeqPopup>( gameObject );
		// The popup is attached to an enclosing popup that is not closing, otherwise to the
		// sequence base when no sequence change is in progress. If neither applies, popup stays
		// null and nothing opens.
		if ( seqPopup != null && seqPopup.IsClosing == false ) {
			popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_detail",
				new Vector3( 0, 0, seqPopup.transform.localPosition.z + OPEN_POPUP_Z ), seqPopup );
			popup_z_pos = seqPopup.transform.localPosition.z + OPEN_POPUP_Z;
		} else {
			SeqBase seqBase = NGUITools.FindInParents<SeqBase>( gameObject );
			if ( seqBase != null && SequenceManager.Instance.IsChanging() == false ) {
				popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail",
					new Vector3( 0, 0, OPEN_POPUP_Z ), seqBase );
			}
		}
		// ----------------------------------------

		if ( popup != null ) {
			// When isCurrentMe is set, the popup is initialised from the current deck entry whose
			// master id matches. If no entry matches, the popup opens without Init.
			if ( isCurrentMe ) {
				LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
				LdbDeck deckTable = LDBManager.Instance.GetTable<LdbDeck>();
				
				LdbDeck.Deck deck = deckTable.GetCurDeck();
				
				foreach (long pmId in deck.player_mng_id) {
					if (lmp.GetPlayerMasterByMngId(pmId).player_id == playerMasterId) {
						popup.GetComponent<seq_player_detail_popup>().Init(pmId, UI_PDP_ButtonsController.MODE.ONE_BUTTON,
						                                                   seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
						                                                   popup_z_pos, null, string.Empty, false, -1, -1, -1);
						break;
					
					}
				}
			
			} else {
				
				// For other users the popup is built from the fetched profile. Cost-up is zeroed
				// on both stat sets, team colours are empty and coach skill is -1.
				seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM();
				param.master_id = profile.player_id;
				param.level = profile.level;
				param.skill_id_1 = profile.skill_id_1;
				param.skill_id_2 = profile.skill_id_2;
				param.skill_id_3 = profile.skill_id_3;
				param.skill_id_4 = profile.skill_id_4;
				param.skill_lv_1 = profile.skill_level_1;
				param.skill_lv_2 = profile.skill_level_2;
				param.skill_lv_3 = profile.skill_level_3;
				param.skill_lv_4 = profile.skill_level_4;
				param.param_current = profile.current;
				param.param_bonus = profile.bonus;
				param.skill_coach = -1;
				param.team_color = new LdbMyPlayer.TeamColor[]{};
				param.param_current.costup = 0;
				param.param_bonus.costup = 0;
				param.param_study_bonus = profile.studied_param;
				
				popup.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, popup_z_pos, null, string.Empty, false, -1, -1, -1, -1, false);
			}
		}
	}

	void OnClick()
	{
		// onOpenPopUp runs before the sound, whether or not a tap callback replaces the default
		// flow.
		if (this.onOpenPopUp != null) {
			this.onOpenPopUp();
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		
		// A supplied tap callback replaces the whole team profile request and popup flow.
		if (this.onTapBanner != null) {
			this.onTapBanner();
			return;
		}
		
		LdbProfile lp = LDBManager.Instance.GetTable<LdbProfile>();
		// The finish callback is registered before the request is sent.
		lp.onGetTeamProfileFinish = OnGetTeamProfileFinished;
		lp.GetTeamProfile( this.userId );
		// --------------------------------------
		// ポップアップ呼出し
		SeqPopup seqPopup = NGUITools.FindInParents<SeqPopup>( gameObject );
		if ( seqPopup != null && seqPopup.IsClosing == false ) {
			connectingPopup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_connecting",
				new Vector3( 0, 0, seqPopup.transform.localPosition.z + OPEN_POPUP_Z), seqPopup );
		} else {
			SeqBase seqBase = NGUITools.FindInParents<SeqBase>( gameObject );
			if ( seqBase != null && SequenceManager.Instance.IsChanging() == false ) {
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting",
					new Vector3( 0, 0, OPEN_POPUP_Z ), seqBase );
			}
		}
		// ----------------------------------------
	}

	/// <summary>
	/// Forwards this row's user id to the caller's handler.
	/// </summary>
	void TouchDetailButton()
	{
		// 詳細ボタンを押下された時の処理
		// チーム詳細ポップアップの呼出しを行うが、
		// 処理を分かりやすくするために、コールバック関数を用意してコールバックする前で親クラスの呼出しを行う。
		if (this.onTapDetailButton != null) {
			this.onTapDetailButton( userId );
		}
	}

	void OnGetTeamProfileFinished()
	{
		// No team profile popup opens unless the connecting popup exists, because the profile
		// popup is opened from that popup's finish handler.
		if (connectingPopup != null)
		{
// The finish handler is assigned before Close, so it is in place when the closing completes.
connectingPopup.GetComponent<ui_popup_connecting>().onFinish = 	OnFinishTeamProfileConnectingPopup;
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}

	void OnFinishTeamProfileConnectingPopup()
	{
		SeqPopup seqPopup = NGUITools.FindInParents<SeqPopup>( gameObject );
		GameObject popup = null;
		if ( seqPopup != null && seqPopup.IsClosing == false ) {
			popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_friend_profile",
				new Vector3( 0, 0, seqPopup.transform.localPosition.z + OPEN_POPUP_Z), seqPopup );
		} else {
			SeqBase seqBase = NGUITools.FindInParents<SeqBase>( gameObject );
			if ( seqBase != null && SequenceManager.Instance.IsChanging() == false ) {
				popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_friend_profile",
					new Vector3( 0, 0, OPEN_POPUP_Z ), seqBase );
			}
		}

		if (null != popup) {

			// The team profile popup's button handler is replaced only when the caller supplied
			// one.
			if (this.onClosePopUp != null) {
				popup.GetComponent<ui_popup_team_profile>().onTouchButton = onClosePopUp;
			}


			popup.GetComponent<ui_popup_team_profile>().Init(
				ui_popup_team_profile.Type.Other,
				0,
				playerMngId,
				true,
				null,
				null
			);
		}
	}
}
