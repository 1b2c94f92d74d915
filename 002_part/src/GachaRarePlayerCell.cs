/*
 * One row of the rare-gacha list. It shows team name, player name, player icon and star, and
 * handles friend request, accept and reject taps for the row's user. GachaRarePlayer calls Init
 * with the user id and the screen objects, then the setters. Each tap action returns early while a
 * sequence change is in progress. Otherwise it empties GachaTop's back sequence, sends the request
 * through LdbFriend with a completion callback, opens a connecting popup and has the list hide
 * this user's buttons at once. The callback closes that popup and either opens an error popup or
 * restores the default back sequence. The close handlers of the error popup and the friend-limit
 * popup also restore it.
 */
using UnityEngine;
using System;

public class GachaRarePlayerCell : MonoBehaviour 
{
	public UISprite	buttonFriendShinseiBG;				// 申請ボタンの背景(使っているシーンの確認用参考画像)
	public UISprite	buttonFriendShinseiText;			// 申請ボタンのテキスト(使っているシーンの確認用参考画像)
	public UILabel labelTeamName;							// ユーザーのチーム名が表示される場所
	public UILabel labelPlayerName;						// 選手名が表示される場所
	public PlayerIconC 					playerIconC;					// プレイヤーのアイコン
	public PLayerIconColliderSimple 	icon_collider;		// プレイヤーのアイコン
	public GameObject		banIcon;						// BANアイコン
	public GameObject		starIcon;						// STARアイコン
	public GameObject		button_friend;					// フレンド申請ボタン
	public GameObject		button_accept_or_reject;		// 同意・却下申請ボタン

	public GachaTop sc_gacha_top;
	/// <summary>
	/// Holds the same GachaTop object; popups are opened with it as their owner.
	/// </summary>
	private SeqBase seq_base;
	private GachaRarePlayer sc_gacha_rare_player;
	/// <summary>
	/// Kept from sending a request until its completion callback, which closes it.
	/// </summary>
	private GameObject connectingPopup;
	
	public long	UserId{
		get{return user_id;}
	}
	private long user_id = 0;
	/// <summary>
	/// Set by SetPlayerIcon and passed to the detail popup when the icon is tapped; it stays 0 if
	/// SetPlayerIcon was never called.
	/// </summary>
	private long player_master_id = 0;
	
	/// <summary>
	/// Label widths in widget units; the team name width shrinks by 45 when a star is shown.
	/// </summary>
	const float TEAM_NAME_AREA_WIDTH    = 260f;
	const float PLAYER_NAME_AREA_WIDTH = 430f;


	private void Start () 
	{
	}
	
	private void Update () 
	{
		
	}

	/// <summary>
	/// Init the specified _user_id, _gacha_top and _gacha_rare_player.
	/// </summary>
	/// <param name="_user_id">User identifier.</param>
	/// <param name="_gacha_top">gacha_top</param>
	/// <param name="_gacha_rare_player">gacha_rare_player</param>
	public void Init(long _user_id, GachaTop _gacha_top, GachaRarePlayer _gacha_rare_player)
	{
		sc_gacha_top = _gacha_top;
		// The GachaTop object is also stored in its SeqBase form for opening popups.
		seq_base = _gacha_top;
		sc_gacha_rare_player = _gacha_rare_player;
		user_id = _user_id;
	}

	private void OnClickFriendShinsei()
	{
		if(true == SequenceManager.Instance.IsChanging())
		{
			return;
		}
		
		// セットバック
		if (null != sc_gacha_top) 
		{
			// The back sequence stays empty until a completion, error-popup or limit-popup handler
			// sets it to GachaTop.DEFAULT_BACK_SEQ.
			sc_gacha_top.SetBackSequence(string.Empty);
		}
		
		//フレンド上限確認
		LdbUser _ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		int _f_max = _ldb_user.Friend_max;
		LdbFriend _ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();
		// For a request, the limit is checked against the stock count from LdbFriend; accepting
		// checks Friend_num from LdbUser instead.
		int _f_num = _ldb_friend.GetFriendStockCount();
		
		// At or over the limit, no request is sent. The lack-friend-stock popup opens and later
		// sends OnFinishLFSSM to this object.
		if(_f_num >= _f_max)
		{
			GameObject _lfs_popup_obj = LackFriendStockSeqManager.CreateMe();
			LackFriendStockSeqManager seq_lfssm = (null != _lfs_popup_obj) ? _lfs_popup_obj.GetComponent<LackFriendStockSeqManager>() : null;
			if(null != seq_lfssm)
			{
				seq_lfssm.SetMessageReceiver(gameObject, "OnFinishLFSSM");
			}
		}
		else
		{
			//フレンド申請
			_ldb_friend.onRequireFinish = OnFinishReqFriend;
			// The callback is set just before the request, so OnFinishReqFriend runs when this
			// request finishes. Convert.ToInt32 throws OverflowException for ids outside the int
			// range.
			_ldb_friend.RequireFriend(Convert.ToInt32(user_id));
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting"
			                                           , new Vector3(0, 0, -10)
			                                            , seq_base);

			//申請ボタンを非表示
			if(null != sc_gacha_rare_player)
			{
				// Buttons are hidden and Require is recorded before the server answers, and they
				// are not restored if the request fails.
				sc_gacha_rare_player.RequireButtonsRenewal(user_id, LdbFriend.FriendStatus.Require);
			}
		}
	}

	/// <summary>
	/// 申請許可ボタン選択
	/// </summary>
	private void TouchAcceptationButton()
	{
		if(true == SequenceManager.Instance.IsChanging()){
			return;
		}
		
		// セットバック
		if (null != sc_gacha_top) 
		{
			sc_gacha_top.SetBackSequence(string.Empty);
		}
		
		//フレンド上限確認
		LdbUser _ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		int _f_max = _ldb_user.Friend_max;
		LdbFriend _ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();
        int _f_num = _ldb_user.Friend_num;
		
		if(_f_num >= _f_max)
		{
			GameObject _lfs_popup_obj = LackFriendStockSeqManager.CreateMe();
			LackFriendStockSeqManager seq_lfssm = (null != _lfs_popup_obj) ? _lfs_popup_obj.GetComponent<LackFriendStockSeqManager>() : null;
			if(null != seq_lfssm)
			{
				seq_lfssm.SetMessageReceiver(gameObject, "OnFinishLFSSM");
			}
		}
		else
		{
			_ldb_friend.onUpdateFinish = OnFinishAccFriend;
			// Accepting is sent as a status update to Friend; OnFinishAccFriend handles the
			// result.
			_ldb_friend.UpdateFriend(Convert.ToInt32(user_id), LdbFriend.FriendStatus.Friend);
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting"
			                                           , new Vector3(0, 0, -10)
			                                            , seq_base);

			// 申請ボタン、許可・却下ボタンを非表示
			if(null != sc_gacha_rare_player)
			{
				sc_gacha_rare_player.RequireButtonsRenewal(user_id, LdbFriend.FriendStatus.Friend);
			}
		}
	}

	/// <summary>
	/// 申請却下ボタン選択
	/// </summary>
	private void TouchRejectionButtonButton()
	{
		if(true == SequenceManager.Instance.IsChanging()){
			return;
		}
		
		// セットバック
		if (null != sc_gacha_top) 
		{
			sc_gacha_top.SetBackSequence(string.Empty);
		}

		LdbFriend _ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();
		_ldb_friend.onUpdateFinish = OnFinishRejFriend;
		// Rejecting has no friend-limit check, because it does not add a friend.
		_ldb_friend.UpdateFriend(Convert.ToInt32(user_id), LdbFriend.FriendStatus.Reject);
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting"
		                                           , new Vector3(0, 0, -10)
		                                            , seq_base);

		// 申請ボタン、許可・却下ボタンを非表示
		if(null != sc_gacha_rare_player)
		{
			sc_gacha_rare_player.RequireButtonsRenewal(user_id, LdbFriend.FriendStatus.Reject);
		}
	}

	/// <summary>
	/// フレンド申請処理
	/// </summary>
	private void OnFinishReqFriend()
	{
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		LdbFriend _ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();			
		// A positive result opens an error popup; result 4 chooses a different comment text. Zero
		// or below counts as success and restores the default back sequence.
		if (0 < _ldb_friend.friend_require_result) 
		{
			// エラーポップを開く
			GameObject takeover_id_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error"
			                                           , new Vector3(0, 0, -10)
			                                            , seq_base);
			if(null != takeover_id_popup)
			{
				seq_takeoverID_error_popup seq_toidp = takeover_id_popup.GetComponent<seq_takeoverID_error_popup>();
				if(null != seq_toidp)
				{
					seq_toidp.SetTitleText("申請失敗");
					
					string _comment = "フレンド申請できませんでした。";
					if(_ldb_friend.friend_require_result == 4)
					{
						_comment = "フレンド申請拒否のユーザーです。";
					}
					seq_toidp.SetCommentText(_comment);
					seq_toidp.SetMessageReceiver(gameObject, "OnFinishErrorPopup");
				}
			}
		}
		else
		{
			if (null != sc_gacha_top) 
			{
				sc_gacha_top.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
			}
		}
	}

	/// <summary>
	/// フレンド許可処理
	/// </summary>
	private void OnFinishAccFriend()
	{
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		LdbFriend _ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();			
		// Accept and reject both read friend_list_update_result; a positive value means failure.
		if (0 < _ldb_friend.friend_list_update_result) 
		{
			// エラーポップを開く
			GameObject takeover_id_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error"
			                                           , new Vector3(0, 0, -10)
			                                            , seq_base);
			if(null != takeover_id_popup)
			{
				seq_takeoverID_error_popup seq_toidp = takeover_id_popup.GetComponent<seq_takeoverID_error_popup>();
				if(null != seq_toidp)
				{
					seq_toidp.SetTitleText("許可失敗");
					seq_toidp.SetCommentText("相手側のフレンド枠が一杯な為、承認できません。");
					seq_toidp.SetMessageReceiver(gameObject, "OnFinishErrorPopup");
				}
			}
		}
		else
		{
			if (null != sc_gacha_top) 
			{
				sc_gacha_top.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
			}
		}
	}

	/// <summary>
	/// フレンド拒否処理
	/// </summary>
	private void OnFinishRejFriend()
	{
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		LdbFriend _ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();			
		if (0 < _ldb_friend.friend_list_update_result) 
		{
			// エラーポップを開く
			GameObject takeover_id_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error"
			                                           , new Vector3(0, 0, -10)
			                                            , seq_base);
			if(null != takeover_id_popup)
			{
				seq_takeoverID_error_popup seq_toidp = takeover_id_popup.GetComponent<seq_takeoverID_error_popup>();
				if(null != seq_toidp)
				{
					seq_toidp.SetTitleText("拒否失敗");
					seq_toidp.SetCommentText("拒否できませんでした。");
					seq_toidp.SetMessageReceiver(gameObject, "OnFinishErrorPopup");
				}
			}
		}
		else
		{
			if (null != sc_gacha_top) 
			{
				sc_gacha_top.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
			}
		}
	}

	/// <summary>
	/// Invoked by name as the limit popup's message receiver, so renaming it breaks that link.
	/// </summary>
	private void OnFinishLFSSM()
	{
		if (null != sc_gacha_top) 
		{
			sc_gacha_top.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
	}

	/// <summary>
	/// エラーポップ確認ボタン
	/// </summary>
	private void OnFinishErrorPopup()
	{
		if (null != sc_gacha_top) 
		{
			sc_gacha_top.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
	}

	/// <summary>
	/// プレイヤーアイコン選択
	/// </summary>
	void OnClickPLayerIcon() 
	{
		if (true == SequenceManager.Instance.IsChanging() ) {
			return ;
		}

		// Opens the detail popup only when none is open, so repeated icon taps do not stack
		// popups.
		if (0 == seq_player_detail_popup.IsOpen) {
			GameObject _pd_popup = SequenceManager.Instance.OpenPopupFromSeqBase (
				                                        "ui_popup_player_detail",
				                                       new Vector3 (0, 0, 0),
				                                       seq_base
			                                       );
			if (null != _pd_popup) {
				seq_player_detail_popup _sc_pd_popup = _pd_popup.GetComponent<seq_player_detail_popup> ();
				if (null != _sc_pd_popup) {
					_sc_pd_popup.Init (player_master_id,
					                   UI_PDP_ButtonsController.MODE.ONE_BUTTON,
					                   seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER
										);
				}
			}
		}
	}
	
	/// <summary>
	/// フレンド申請ボタン表示
	/// </summary>
	public void ShowFriendButton(bool _show)
	{
		if(null != button_friend)
		{
			button_friend.SetActive(_show);
		}
	}

	/// <summary>
	/// 同意・却下ボタン表示
	/// </summary>
	public void ShowAorRButton(bool _show)
	{
		if(null != button_accept_or_reject)
		{
			button_accept_or_reject.SetActive(_show);
		}
	}	

	/// <summary>
	/// チーム名セット
	/// </summary>
	/// <param name="name">チーム名</param>
	public void SetTeamName(string name)
	{
		labelTeamName.text = name;
		UI_PDP_Utils.SetUILabelWidth( labelTeamName, TEAM_NAME_AREA_WIDTH );
	}

	/// <summary>
	/// 選手名セット
	/// </summary>
	/// <param name="name">選手名</param>
	public void SetPlayerName(string name)
	{
		labelPlayerName.text = name;
		UI_PDP_Utils.SetUILabelWidth( labelPlayerName, PLAYER_NAME_AREA_WIDTH );
	}
	
	public void SetPlayerIcon(int _player_mst_id)
	{
		player_master_id = _player_mst_id;
		
		if(null != playerIconC)
		{
			// The icon is set up without its warning and level displays.
			playerIconC.Init(_player_mst_id, false, false, -2);
			playerIconC.ShowWarning(false, string.Empty);
			playerIconC.ShowLevel(false);
		}
		
		if(null != icon_collider)
		{
			// The collider sends "OnClickPLayerIcon" to this object, so that string must match the
			// method name.
			icon_collider.Init(player_master_id, gameObject, true, "OnClickPLayerIcon");
		}
	}

	/// <summary>
	/// The body is empty, so the ban flag changes nothing here; in SetStarIcon it still stops the
	/// star from showing.
	/// </summary>
	public void SetBanIcon(bool _isBan)
	{
	}
	
	/// <summary>
	/// STARアイコン表示
	/// </summary>
	public void SetStarIcon(bool _isBan, int _star_count)
	{
		// Banned rows and star counts of zero or less leave the star icon in its prefab state.
		if (_isBan || 0 >= _star_count)
		{
			return ;
		}

		string _star_sp_name = UI_get_comm_datas.GetStarIconSprName(_star_count, true);
		if (false == string.IsNullOrEmpty(_star_sp_name))
		{
			UISprite _star_sp 	= starIcon.GetComponent<UISprite>();
			_star_sp.spriteName = _star_sp_name;
			_star_sp.MakePixelPerfect();
			starIcon.SetActive(true);
			// The team label moves right by 45 to make room for the star, and its width drops from
			// 260 to 215.
			labelTeamName.gameObject.transform.localPosition += new Vector3(45f, 0f, 0f);
			UI_PDP_Utils.SetUILabelWidth( labelTeamName, (TEAM_NAME_AREA_WIDTH-45f) );	//★アイコン分少し縮める
		}
	}
}
