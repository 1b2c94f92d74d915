/*
 * Shows the rental history as a scrolling list of banners and lets the user act on each listed
 * player's friend status from it. Initialize first refreshes the friend list and only then runs
 * the base banner setup, so banners are drawn against current friend data. CreateBannerInformation
 * feeds the history in, and PostGenerateBanner adds the close button, wires the hardware back
 * button and may start the tutorial. Touching a banner leads to a friend request, an acceptance or
 * a chain of stock-full popups. A request or acceptance opens a connecting popup, waits 0.3 s,
 * calls the friend table and ends by re-running Initialize, which closes that popup.
 */
using UnityEngine;
using System.Collections;

public class PlayerRentalBonus : SeqPopupShowingBanners
{
	/// <summary>
	/// Connecting popup opened by Application, Accept or waitGachaNetwork; Initialize closes it and
	/// clears the field when it is still set.
	/// </summary>
	private GameObject connectingPopup;
	
	/// <summary>
	/// Receives OnPopupClose when this popup is destroyed, but only after a close through OnClick;
	/// a missing receiver is tolerated.
	/// </summary>
	public GameObject target;
	
	public GameObject closeButtonPrefab;
	private GameObject closeButton;
	/// <summary>
	/// Set only by OnClick, so a destroy that comes some other way does not notify target.
	/// </summary>
	private bool isTouched = false;
	
	/// <summary>
	/// The base Initialize is registered as the friend-list callback instead of being called
	/// directly, so banners are built only after GetFriendList finishes; RequireFriend and
	/// OnFriendAcceptationFinish come back here to redraw after a status change.
	/// </summary>
	protected override void Initialize()
	{
		if(connectingPopup != null)
		{
			connectingPopup.SendMessage("Close");
			connectingPopup = null;
		}

		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
		lf.onGetFriendListFinish = base.Initialize;
		lf.GetFriendList();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(isTouched && target != null)
		{
			target.SendMessage("OnPopupClose", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update()
	{
		base.Update();
	}
	
	protected override void ShiftPanel()
	{
		// Centres one banner row in the clip area: with clipAreaHeight 600, bannerHeight 100 and
		// bannerInterval 20, h is 120 and the offset is (600 - 120) / 2 = 240.
		int h = bannerHeight + bannerInterval;
		float offset = (clipAreaHeight - h) / 2f;
		scrollPanel.SendMessage("SetInitialPosition", offset);
	}
	
	protected override void CreateBannerInformation()
	{
		// Each rental history entry becomes one banner, in table order; an empty history gives no
		// banners.
		LdbRentalList.RentalHistory[] histories = LDBManager.Instance.GetTable<LdbRentalList>().Rental_history;
		for (int i = 0; i < histories.Length; i++)
		{
			bannerInformationArray.Add(histories[i]);
		}
	}
	
	protected override void PostGenerateBanner ()
	{
		LoadABEmblem.Instance.UnloadAssetBundle();
		scrollPanel.SendMessage("ResetPosition"); // ここでResetPositionを呼ばないと、画面表示が終了してから呼ばれる
		SetCloseButton();
		
		// Hardware back uses OnClick, so it behaves like the close button and also sets isTouched.
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		
		on_back_button = new SeqPopup.OnBackButton(this.OnClick);
		
		// The tutorial starts only if the rental bonus guide has never been played.
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.RentalBonus))
		{
			this.SendMessage("ShowTutorial", this);
		}
	}
	// 閉じるボタンをcloseボタンに置き換える
	private void SetCloseButton()
	{
		// The guard keeps repeated calls from adding a second close button.
		if (closeButton != null) { return; }
		// The new button is parented under the existing CloseButton at zero position and unit
		// scale, so it sits on top of it; that path must exist under this object.
		GameObject prev = transform.Find("Anchor/Panel/CloseButton").gameObject;
		closeButton = (GameObject)Instantiate(closeButtonPrefab, Vector3.zero, Quaternion.identity);
		closeButton.transform.parent = prev.transform;
		closeButton.transform.localPosition = Vector3.zero;
		closeButton.transform.localScale = Vector3.one;
		
		closeButton.GetComponent<UIButtonMessage>().target = this.gameObject;
		closeButton.GetComponent<UIButtonMessage>().functionName = "OnClick";
	}
	
	private void OnClick()
	{
		isTouched = true;
		Close();
	}
	
	/// <summary>
	/// Friend and Require statuses and a user id of -1 do nothing. A full stock shows a popup
	/// instead. No, Cancel and Dissolve send a new request, and WaitResponse accepts. Any other
	/// status is ignored.
	/// </summary>
	public void TouchBanner(int userId, LdbFriend.FriendStatus status)
	{
		if (userId == -1) { return; }
		if (status == LdbFriend.FriendStatus.Friend) { return; }
		if (status == LdbFriend.FriendStatus.Require) { return; }
		if (FriendIsFullOn(status)) 
		{
			ShowPopup();
			return;
		}

		if(status == LdbFriend.FriendStatus.No || status == LdbFriend.FriendStatus.Cancel || status == LdbFriend.FriendStatus.Dissolve)
		{
			Application(userId);
		}
		else if(status == LdbFriend.FriendStatus.WaitResponse)
		{
			Accept(userId);
		}
	}

	/// <summary>
	/// Accepting (WaitResponse) compares Friend_num with Friend_max; every other status compares
	/// the stock count. With Friend_max 50, Friend_num 50 and stock 48, accepting counts as full
	/// but sending a request does not.
	/// </summary>
	private bool FriendIsFullOn(LdbFriend.FriendStatus status)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int friendMax = user.Friend_max;
		int friendNum = user.Friend_num;
		int stockNum = LDBManager.Instance.GetTable<LdbFriend>().GetFriendStockCount();
		
		return status != LdbFriend.FriendStatus.WaitResponse ? stockNum == friendMax : friendNum == friendMax;

	}

	private void ShowPopup()
	{
		// The popup is placed 30 units lower in z than this popup.
		GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_lack_of_friend_stock", new Vector3(0, 0, this.transform.localPosition.z - 30), this);
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int item = user.Friend_max_increase_ticket;
		int gb = user.Golden_ball;
		int friendMax = user.Friend_max;
		int friendMaxCap = user.Friend_max_cap;
		
		// Yes goes to ShowFriendMaxPopup when Friend_max equals the cap. Otherwise it goes to the
		// golden-ball path if there are no tickets and to the ticket path if there are. With
		// Friend_max 50, cap 100 and 0 tickets, this picks ShowIncreaseFriendMaxPopupByGB.
		go.GetComponent<YesNoButtonPopup>().yesFunctionName = 
			friendMax != friendMaxCap ? (item <= 0 ? "ShowIncreaseFriendMaxPopupByGB" : "ShowIncreaseFriendMaxPopupByItem") : "ShowFriendMaxPopup";
		go.GetComponent<YesNoButtonPopup>().target = this.gameObject;
	}
	
	private void ShowIncreaseFriendMaxPopupByItem()
	{
		SequenceManager.Instance.OpenPopupFromPopup("ui_popup_friend_stock_extension_by_item", new Vector3(0, 0, -30), this);
	}
	
	private void ShowIncreaseFriendMaxPopupByGB()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int gb = user.Golden_ball;
		GameObject go = null;
		// With no golden balls, the lack-of-GB popup asks for 1, and its yes button calls BuyGB on
		// this object.
		if (gb == 0)
		{
			go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_lack_of_GB", new Vector3(0, 0, -30), this);
			go.GetComponent<ui_popup_lack_of_GB>().SetGBCount(1);
			go.GetComponent<ui_popup_lack_of_GB>().yesFunctionName = "BuyGB";
			go.GetComponent<ui_popup_lack_of_GB>().target = this.gameObject;
		}
		else
		{
			go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_friend_stock_extension_by_GB", new Vector3(0, 0, -30), this);
		}
	}

	private void ShowFriendMaxPopup()
	{
		SequenceManager.Instance.OpenPopupFromPopup("ui_popup_friend_stock_is_max", new Vector3(0, 0, -30), this);
	}
	
	private void BuyGB()
	{
		// Moves to the golden-ball shop and disables the footer.
		ChangeSequence("ui_shop_GB",false);
		Singleton<Footer>.Instance.Disabled();
	}
	
	private void Application(int userId)
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		// The stock is checked again with >=, so a full stock opens the max popup and sends no
		// request.
		if(LDBManager.Instance.GetTable<LdbFriend>().GetFriendStockCount() >= LDBManager.Instance.GetTable<LdbUser>().Friend_max)
		{
			SequenceManager.Instance.OpenPopupFromPopup("ui_popup_friend_stock_is_max", new Vector3(0, 0, -30), this);
		}
		else
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, -30), this);			
			StartCoroutine("RequireFriend", userId);
		}
	}
	
	/// <summary>
	/// After 0.3 s the request is sent, with Initialize as the completion callback; Initialize
	/// closes the connecting popup and redraws the list.
	/// </summary>
	private IEnumerator RequireFriend(int userId)
	{
		yield return new WaitForSeconds(0.3f);
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
		lf.onRequireFinish = this.Initialize;
		lf.RequireFriend(userId);
	}
	
	private void Accept(int userId)
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, -30), this);
		StartCoroutine("UpdateStatus", userId);
	}
	
	/// <summary>
	/// After 0.3 s the status is updated to Friend, and OnFriendAcceptationFinish handles the
	/// result.
	/// </summary>
	private IEnumerator UpdateStatus(int userId)
	{
		yield return new WaitForSeconds(0.3f);
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
		lf.onUpdateFinish = this.OnFriendAcceptationFinish;
		lf.UpdateFriend(userId, LdbFriend.FriendStatus.Friend);
	}
	
	private void OnFriendAcceptationFinish()
	{
		connectingPopup.SendMessage("Close");
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
		
		// A result of 0 redraws the list. Any other value leaves the list as it is and shows a
		// failure message saying the other user's friend slots are full.
		if (lf.friend_list_update_result == 0)
		{
			Initialize();
		}
		else
		{
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0, 0, this.transform.localPosition.z - 20), this);
			go.GetComponent<ui_popup_message>().SetTitle("許可失敗", false, 0);
			go.GetComponent<ui_popup_message>().message.text = "相手側のフレンド枠が一杯な為、承認できません。";
			go.GetComponent<ResizePopup>().SizeToFit();
		}
	}
	
	private void TouchGachaButton()
	{
		StartCoroutine(waitGachaNetwork());
	}
	
	/// <summary>
	/// GoFreeGachaTab runs only once the gacha tutorial has been played. The connecting popup then
	/// stays open while this polls every frame until both gacha and daily gacha data are ready, and
	/// only then is the screen changed to ui_gacha.
	/// </summary>
	private IEnumerator waitGachaNetwork()
	{
		if (TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Gacha))
		{
			GoFreeGachaTab();
		}
		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, -30), this);

		LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
		while (!gacha.IsReadyGacha || !gacha.IsReadyDailyGacha)
		{
			yield return null;
		}

		connectingPopup.SendMessage("Close");
		ChangeSequence("ui_gacha", false);
	}
	
	/// <summary>
	/// Lets other objects turn hardware back handling on or off.
	/// </summary>
	public void EnableBackButton(bool _enable)
	{
		canReturnByHWButton = _enable;
	}
	
	/// <summary>
	/// Makes the gacha screen reopen on the free-and-ticket tab with gacha id 1.
	/// </summary>
	private void GoFreeGachaTab()
	{
		LdbGacha gachaTable = LDBManager.Instance.GetTable<LdbGacha>();
		gachaTable.RestoreGachaTab = LdbGacha.TabType.FreeAndTicket;
		gachaTable.RestoreGachaId = 1;
	}
}
