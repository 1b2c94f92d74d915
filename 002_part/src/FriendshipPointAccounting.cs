/*
 * Runs the screen for the current rental player's owner. At start it hides the footer, captures
 * that player and refreshes the friend list. Depending on the friend status, it either creates no
 * friend button or creates an apply or accept button whose UIButtonMessage calls back into this
 * object. Each touch checks friend capacity first and shows capacity popups when full. Otherwise
 * it opens a connecting popup and, after 0.3 seconds, sends the request to LdbFriend with a
 * completion callback. That callback closes the popup and either leaves via OnClickNextButton or
 * shows an error. GetStatus and GetRentalPlayerOwnerInformation are static so the sibling layout
 * components can share them.
 */
using UnityEngine;
using System.Collections;
public class FriendshipPointAccounting : SeqBase
{
	/// <summary>
	/// Indexed with ACCEPT (0) and APPLICATION (1), so the inspector must fill both slots in that
	/// order.
	/// </summary>
	public GameObject[]	friendButtons = new GameObject[2];
	public GameObject buttonObject{ get; private set; }
	public GameObject nextButton{ get; private set; }
	private GameObject connectingPopup;
	/// <summary>
	/// Not used in this class; the info card and main panel lower their local y by this amount when
	/// no friend button is created.
	/// </summary>
	public const float SHIFT_AMOUNT = 95.0f;
	private const int INVALID = -1;
	private const int ACCEPT = 0;
	private const int APPLICATION = 1;
	/// <summary>
	/// Captured once in Start; the request coroutines read its user_id as the target of the friend
	/// update or application.
	/// </summary>
	private LdbRentalList.RentalPlayer rentalPlayer;


	private void Awake()
	{
		SequenceManager.Instance.HideFooter();
	}

	void Start()
	{
		// Must be assigned before any button can be touched, because UpdateStatus and
		// RequireFriend dereference it.
		rentalPlayer = GetRentalPlayerOwnerInformation();
		Initialize();
	}
	
	private void Initialize()
	{
		LdbFriend ldbFriend = LDBManager.Instance.GetTable< LdbFriend >();
		ldbFriend.GetFriendList();
		SetFriendButton();
		SetNextButton();

		//チュートリアル
		if( TutorialManager.HasPlayedTutorialEverAt( LdbTutorial.GuideMode.FriendOffer ) == false )
		{
			// Sent to every component on this GameObject that has a ShowTutorial method, only
			// while the FriendOffer guide has never been played.
			SendMessage( "ShowTutorial" );
		}
	}
	
	private void SetFriendButton()
	{
		GameObject background = transform.Find("Anchor").Find("Panel").Find("Main").Find("Button").gameObject;
		GameObject button = null;
		LdbFriend.FriendStatus status = GetStatus();
		
		//フレンドボタンを生成しない場合
		if ( LdbFriend.FriendStatus.Friend == status )
		{
			return ;
		}
		else if ( LdbFriend.FriendStatus.Require == status )
		{
			return;
		}
		else if ( LdbFriend.FriendStatus.Reject == status )
		{
			return;
		}
		
		//生成するフレンドボタンを渡す
		if ( LdbFriend.FriendStatus.No == status )
		{
			button = this.friendButtons[FriendshipPointAccounting.APPLICATION];
		}
		
		if ( LdbFriend.FriendStatus.WaitResponse == status )
		{
			button = this.friendButtons[FriendshipPointAccounting.ACCEPT];
		}
		
		this.buttonObject = Instantiate ( button, Vector3.zero, Quaternion.identity ) as GameObject;
		// Scale and position are reset after reparenting so the button sits at the parent's origin
		// at unit scale.
		this.buttonObject.transform.parent = background.transform;
		this.buttonObject.transform.localScale = Vector3.one;
		this.buttonObject.transform.localPosition = Vector3.zero;
		UIButtonMessage buttonMessage = this.buttonObject.GetComponent<UIButtonMessage>();
		
		// UIButtonMessage sends functionName to this GameObject, which is how the private
		// TouchAcceptButton and TouchApplicationButton get called.
		buttonMessage.target = gameObject;
		
		if ( LdbFriend.FriendStatus.WaitResponse == status )
		{
			buttonMessage.functionName = "TouchAcceptButton";
		}
		
		if ( LdbFriend.FriendStatus.No == status )
		{
			buttonMessage.functionName = "TouchApplicationButton";
		}
	}
	
	private void SetNextButton()
	{
		this.nextButton = transform.Find("Anchor").Find("Panel").Find("NextButton").gameObject;
	}
	
	private void OnClickNextButton()
	{
		// Taps during a sequence transition are ignored; the two callbacks also come through here,
		// so they get the same guard and sound.
		if (SequenceManager.Instance.IsChanging()) return;
		SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );
		ReturnSequenceManager.ReturnFromMatch(this, null);
	}
	
	private void TouchAcceptButton()
	{
		if (SequenceManager.Instance.IsChanging()) return;
		// Passing WaitResponse makes FriendIsFullOn compare the current friend count rather than
		// the stock count.
		if ( true == this.FriendIsFullOn( LdbFriend.FriendStatus.WaitResponse ) )
		{
			this.ShowPopup();
			return ;
		}
		
		// Kept so OnFriendAcceptationFinish can close it when the server replies.
		this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_connecting",
			new Vector3(0.0f, 0.0f, -30.0f),
			this
		);

		SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );
		StartCoroutine("UpdateStatus");
	}
	
	private IEnumerator UpdateStatus()
	{
		// The 0.3 second wait delays the request after the connecting popup has been opened.
		yield return new WaitForSeconds(0.3f);
		
		LdbFriend lf = LDBManager.Instance.GetTable< LdbFriend >();
		// The callback is set before UpdateFriend is called, so it is in place when the update
		// finishes.
		lf.onUpdateFinish = OnFriendAcceptationFinish;
		lf.UpdateFriend( rentalPlayer.user_id, LdbFriend.FriendStatus.Friend); 
	}

	private void TouchApplicationButton()
	{
		if (SequenceManager.Instance.IsChanging()) return;
		if ( true == this.FriendIsFullOn( LdbFriend.FriendStatus.No ) )
		{
			this.ShowPopup();
			return ;
		}
		
		// Removes the instantiated application button by its clone name so it cannot be tapped
		// again while the request runs.
		Destroy( GameObject.Find( "FriendApplicationButton(Clone)" ) );
		
		this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_connecting",
			new Vector3(0.0f, 0.0f, -30.0f),
			this
		);
		
		StartCoroutine("RequireFriend");
	}
	
	//フレンド枠が一杯かどうかを確認
	private bool FriendIsFullOn(LdbFriend.FriendStatus status)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		//拡張された後のフレンド枠の数
		int maxFriend = user.Friend_max;
		//拡張された後の現在フレンドになっている数
		int friendAratioNum = user.Friend_num;
		//フレンド枠の広場内での使用数
		LdbFriend friend = LDBManager.Instance.GetTable< LdbFriend >();
		int friendStockCount = friend.GetFriendStockCount();
		
		// For WaitResponse, full means Friend_num equals Friend_max; for any other status, full
		// means GetFriendStockCount equals Friend_max. For example, with a max of 50 and a stock
		// of 50, an application is blocked.
		return ( LdbFriend.FriendStatus.WaitResponse != status ) ? friendStockCount == maxFriend : friendAratioNum == maxFriend;
	}
	
	//フレンド申請ができなかった際の処理
	private void ShowPopup()
	{
		//フレンド枠が足りない場合
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase
			(
				"ui_popup_lack_of_friend_stock",
				new Vector3(0.0f, 0.0f, transform.localPosition.z - 30f),
				this
			);
		
		//ユーザーのデータを取得
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		//フレンド枠拡張アイテムの数
		int GBNum = user.Friend_max_increase_ticket;
		//ゴールデンボールの数
		int GblCount = user.Golden_ball;
		//拡張された後のフレンド枠の数
		int maxFriend = user.Friend_max;
		//拡張できるフレンドの枠の上限
		int max = user.Friend_max_cap;
		
		// Below the cap, the Yes button goes to the item popup when at least one ticket is held,
		// else to the GB popup; at the cap it goes to the max popup. For example, max 50, cap 100
		// and 0 tickets choose ShowIncreaseFriendMaxPopupByGB.
		popup.GetComponent<YesNoButtonPopup>().yesFunctionName = ( maxFriend != max ) ? ( ( GBNum > 0 ) ? "ShowIncreaseFriendMaxPopupByItem" : "ShowIncreaseFriendMaxPopupByGB" ) : "ShowFriendMaxPopup";
		
		popup.GetComponent<YesNoButtonPopup>().target = gameObject;
	}
	
	//フレンド拡張枠アイテムを使用した場合のポップアップを表示する
	private void ShowIncreaseFriendMaxPopupByItem()
	{
		SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_friend_stock_extension_by_item",
			new Vector3(0f, 0f, -10f),
			this
		);
	}
	
	//GBを使ってフレンド拡張枠を拡張する場合のポップアップを表示する
	private void ShowIncreaseFriendMaxPopupByGB()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int GBNum = user.Golden_ball;
		GameObject popup = null;
		
		//持っているGBが0の場合
		if (0 == GBNum)
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_lack_of_GB",
				new Vector3(0f, 0f, -30f),
				this
			);
			
			// With no golden balls, the shortage popup is shown with a count of 1, and its Yes
			// button routes to BuyGB on this object.
			popup.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			popup.GetComponent<ui_popup_lack_of_GB>().yesFunctionName = "BuyGB";
			popup.GetComponent<ui_popup_lack_of_GB>().target = gameObject;
		}
		//GBを持っている場合
		else
		{
			popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_friend_stock_extension_by_GB",
				new Vector3(0f, 0f, -30f),
				this
			);
		}
	}
	
	//フレンド枠が最大の場合のポップアップ表示する
	private void ShowFriendMaxPopup()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_friend_stock_is_max",
			new Vector3(0f, 0f, -30f),
			this
		);
	}

	//GB購入画面へ移動する
	private void BuyGB()
	{
		ChangeSequence("ui_shop_GB", false, true);
		//連打防止の為にフッターを押下不可にしておく
		Footer.Instance.Disabled();
	}

	private IEnumerator RequireFriend()
	{
		yield return new WaitForSeconds(0.3f);
		
		LdbFriend lf = LDBManager.Instance.GetTable< LdbFriend >();
		lf.onRequireFinish = OnFriendApplicationFinish;
		lf.RequireFriend( rentalPlayer.user_id );
	}

	//フレンド申請承認の完了
	private void OnFriendAcceptationFinish()
	{
		// Closes the popup opened in TouchAcceptButton through its Close message handler.
		connectingPopup.SendMessage( "Close" );
		
		LdbFriend tab = LDBManager.Instance.GetTable<LdbFriend>();
		// Zero means the acceptance succeeded and the screen is left. Any other value shows a
		// failure popup saying the other side's friend slots are full. The friend list is
		// refreshed either way.
		if ( tab.friend_list_update_result == 0 )
		{
			OnClickNextButton();
			tab.GetFriendList();
		}
		else
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase
				(
					"ui_popup_message",
					new Vector3(0.0f, 0.0f, transform.localPosition.z - 20.0f),
					this
				);
			popup.GetComponent<ui_popup_message>().SetTitle( "許可失敗",false,0f );
			popup.GetComponent<ui_popup_message>().message.text = "相手側のフレンド枠が一杯な為、承認できません。";	
			popup.GetComponent<ResizePopup>().SizeToFit();
			tab.GetFriendList();
		}
	}
	
	//フレンド申請の完了
	private void OnFriendApplicationFinish()
	{
		connectingPopup.SendMessage( "Close" );
		
		LdbFriend tab = LDBManager.Instance.GetTable<LdbFriend>();
		// Zero is success. A value of 4 shows the refused-user text, and any other nonzero value
		// keeps the generic failure text.
		if ( tab.friend_require_result == 0 )
		{
			OnClickNextButton();
			tab.GetFriendList();
		}
		else
		{
			string errorMessage = "フレンド申請に失敗しました。";
			
			if ( tab.friend_require_result == 4 )
			{
				errorMessage = "フレンド申請拒否のユーザーです。";
			}
			
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase
				(
					"ui_popup_message",
					new Vector3(0.0f, 0.0f, transform.localPosition.z - 20.0f),
					this
				);
			popup.GetComponent<ui_popup_message>().message.text = errorMessage;
			popup.GetComponent<ResizePopup>().SizeToFit();
			tab.GetFriendList();
		}
	}
	
	//画面に表示するプレイヤーの情報を取得する為の補助関数
	public static LdbRentalList.RentalPlayer GetRentalPlayerOwnerInformation()
	{
		LdbRentalList rentalList = LDBManager.Instance.GetTable<LdbRentalList>();
		return rentalList.Cur_rental_player;
	}
	
	//画面に表示するプレイヤーの情報を取得する為の補助関数
	public static LdbFriend.FriendStatus GetStatus()
	{
		LdbFriend ldbFriend = LDBManager.Instance.GetTable< LdbFriend >();
		// Scans the friend array for the id in LdbUser.Rental_user_id and returns the first
		// match's status. An empty array or no match gives FriendStatus.No.
		LdbFriend.Friend[] d = ldbFriend.friend;
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int playersId = user.Rental_user_id;
		
		for ( int i = 0; i < d.Length; i++ )
		{
			int currentFriendId = d[i].user_id;
			
			if ( currentFriendId != playersId )
			{
				continue;
			}
			
			return d[i].status;
		}
		
		return LdbFriend.FriendStatus.No;
	}
}
