/*
 * Runs the friend search screen. It shows the player's own id and, on submit, parses the input as
 * a number. An id other than the player's own starts a server search under a connecting popup. If
 * a user is found, the Yes button on the match popup reloads the friend list. That reload then
 * either explains an existing relationship, sends a friend request when stock is below the
 * maximum, or leads through slot expansion and golden ball popups. inputCode and connectingPopup
 * are shared state across these callbacks.
 */
using UnityEngine;
using UIInput_Custom = UIInput;

public class ui_search_username : SeqBase
{
	public UILabel myUserId;//	自id
	public UIInput_Custom friendUserIdInput;//id入力
	public string TEXT_SEARCH_MY_ID_ERROR;//自分のフレンドidを検索した場合に表示されるテキスト。
	public string TEXT_SEARCH_FRIEND_ERROR;//フレンドを検索した場合に表示されるテキスト。
	public string TEXT_SEARCH_REQUIRE_ERROR;//フレンド申請しているユーザーを検索した場合に表示されるテキスト。
	public string TEXT_SEARCH_WAIT_RESPONSE_ERROR;//フレンド申請を受けているユーザーを検索した場合に表示されるテキスト。
	public string TEXT_SEARCH_REJECT_ERROR;//フレンド申請を拒否しているユーザーを検索した場合に表示されるテキスト。
	public string TEXT_FRIEND_REQUIRE_ERROR;//フレンド申請に失敗した場合に表示されるテキスト。
	private GameObject connectingPopup;
	/// <summary>
	/// Set by OnSubmit and compared later in OnGetFriendListFinish, so the relationship check uses
	/// the last submitted id.
	/// </summary>
	private int inputCode;

	private void Awake()
	{
		//ヘッダーとフッターを表示する
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		// Hardware back presses go to TouchBackButton, which ignores them during transitions.
		on_back_button = new OnBackButton(TouchBackButton);

		LdbLogin loginTable = LDBManager.Instance.GetTable<LdbLogin>();
		// Appends the id to whatever prefix text the label already holds.
		myUserId.text += loginTable.User_id.ToString();
		friendUserIdInput.validator = EmojiValidator.Validator;
	}

	//ハードウェアバックボタンを押す
	void TouchBackButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		TouchBack();
	}

	void OnSubmit(string inputString)
	{
		// Non-numeric input is ignored. Note that a failed TryParse still sets inputCode to 0.
		if(int.TryParse(inputString,out inputCode))
		{
			LdbLogin loginTable = LDBManager.Instance.GetTable<LdbLogin>();
			if(inputCode == loginTable.User_id)
			{
				//自分のフレンドidを検索した場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
				popup.GetComponent<ui_popup_message>().message.text = TEXT_SEARCH_MY_ID_ERROR;
				popup.GetComponent< ResizePopup >().SizeToFit();

			}
			else
			{
				LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
				// The callback is assigned before the search starts, so it is in place when the
				// search finishes.
				friendTable.onSearchUserFinish = OnSearchUserFinish;
				friendTable.StartSearchUser( inputCode );
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this );

			}

		}
	}

	void OnSearchUserFinish()
	{
		DismissConnectingPopup();
		LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
		// Only the first search result is shown and used later for the request.
		if( friendTable.Search_result.Length > 0 )
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_search_result_match", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<YesNoButtonPopup>().target = gameObject;
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchSearchResultMatchYesButton";
			ui_popup_search_result_match popupObject = popup.GetComponent<ui_popup_search_result_match>();
			popupObject.Init( friendTable.Search_result[0] );

		}
		else
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_search_result_not_found", new Vector3(0f, 0f, -10f), this );
		}
	}

	void TouchSearchResultMatchYesButton()
	{
		//フレンドリストを取得して検索したユーザーとの関係を確認する
		LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
		friendTable.onGetFriendListFinish = OnGetFriendListFinish;
		friendTable.GetFriendList();
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this );
	}

	void OnGetFriendListFinish()
	{
		LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
		string text = string.Empty;
		// Stops at the first entry with the searched id. A status not listed here leaves text
		// empty, so the request path is taken.
		foreach (LdbFriend.Friend friend in friendTable.friend)
		{
			if (inputCode == friend.user_id)
			{
				if (friend.status == LdbFriend.FriendStatus.Friend)
				{
					text = TEXT_SEARCH_FRIEND_ERROR;
				}
				else if (friend.status == LdbFriend.FriendStatus.Require)
				{
					text = TEXT_SEARCH_REQUIRE_ERROR;
				}
				else if (friend.status == LdbFriend.FriendStatus.WaitResponse)
				{
					text = TEXT_SEARCH_WAIT_RESPONSE_ERROR;
				}
				else if (friend.status == LdbFriend.FriendStatus.Reject)
				{
					text = TEXT_SEARCH_REJECT_ERROR;
				}
				break;
			}
		}

		if (string.IsNullOrEmpty(text))
		{
			//フレンド申請枠のチェック
			LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
			LdbFriend tab = LDBManager.Instance.GetTable<LdbFriend>();
			// With a max of 30, a stock of 29 sends the request, and the connecting popup stays
			// open until OnRequireFinish; a stock of 30 closes it and shows capacity popups.
			if (tab.GetFriendStockCount() < userTable.Friend_max)
			{
				friendTable.onRequireFinish = OnRequireFinish;
				friendTable.RequireFriend(friendTable.Search_result[0].user_id);
			}
			else
			{
				DismissConnectingPopup();

				//拡張可能な枠の上限がMAXの場合のポップアップ表示
				if (userTable.Friend_max >= userTable.Friend_max_cap)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_is_max", new Vector3(0f, 0f, -10f), this );
				}
				else
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_friend_stock", new Vector3(0f, 0f, -10f), this );
					popup.GetComponent<YesNoButtonPopup>().target = gameObject;
					popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfFriendStockYesButton";
				}
			}
		}
		else
		{
			DismissConnectingPopup();
			
			//検索したユーザーとの関係に応じたテキストを表示する
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<ui_popup_message>().message.text = text;
			popup.GetComponent< ResizePopup >().SizeToFit();
		}
	}

	//フレンドの拡張可能数が不足している時の処理
	private void TouchLackOfFriendStockYesButton()
	{
		LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
		
		//フレンド申請枠UPアイテムが使用可能な場合
		if (userTable.Friend_max_increase_ticket > 0)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_item", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<YesNoButtonPopup>().target = gameObject;
			// Yes on either extension popup re-runs TouchSearchResultMatchYesButton, which reloads
			// the list and checks stock again.
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchSearchResultMatchYesButton";
		}
		//ゴールデンボール(以下GB)で拡張する場合
		//所持しているGBの量によって表記を差し替える
		else if (userTable.Golden_ball > 0)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_GB", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<YesNoButtonPopup>().target = gameObject;
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchSearchResultMatchYesButton";
		}
		else
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -10f), this );
			// With no tickets and no golden balls, the shortage popup asks for 1, and its Yes
			// button leads to the shop.
			popup.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			popup.GetComponent<YesNoButtonPopup>().target = gameObject;
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfGBYesButton";
		}
	}

	//GB購入画面へ遷移する
	void TouchLackOfGBYesButton()
	{
		ChangeSequence("ui_shop_GB", false, true);
	}
	
	//フレンド申請完了
	private void OnRequireFinish()
	{
		DismissConnectingPopup();
		
		LdbFriend friendTable = LDBManager.Instance.GetTable<LdbFriend>();
		// Only positive results are reported: 4 shows the refused-user text, and other positive
		// values show the configured failure text. Zero shows nothing.
		if (friendTable.friend_require_result > 0)
		{
			//フレンド申請に失敗した場合に表示されるテキスト。
			string text = TEXT_FRIEND_REQUIRE_ERROR;
			
			if (friendTable.friend_require_result == 4)
			{
				text = "フレンド申請拒否のユーザーです。";
			}
			
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<ui_popup_message>().message.text = text;
			popup.GetComponent< ResizePopup >().SizeToFit();
		}
	}

	private void DismissConnectingPopup()
	{
		// The field is cleared after closing, so calls after the first do nothing until a new
		// popup is opened.
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}
}
