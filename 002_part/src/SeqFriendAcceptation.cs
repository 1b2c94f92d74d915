/*
 * Runs a friend-acceptance popup that sets up its player icon on Start and closes whichever button
 * is chosen. The hardware back button is routed to the No handler.
 */
using UnityEngine;

public class SeqFriendAcceptation : SeqPopup
{
	public  ChangeAtlasTexture emblem_sprite;
	public  GameObject         playerIcon;
	public  GameObject         rentalPlayerBanner;

	void Awake()
	{
		this.canReturnByHWButton = true;
		this.back_sequence = string.Empty;
		// Hardware back behaves exactly like No.
		this.on_back_button = TouchNoButton;
	}

	// 初期化
	protected override void Start()
	{
		base.Start();
		// Passes the icon's current local z so that Init does not change the icon's depth.
		playerIcon.GetComponent<PlayerIconBase>().Init(
			1,
			false,
			false,
			playerIcon.transform.localPosition.z,
			false,
			true,
			false,
			false,
			-1,
			-1,
			true);
	}

	// 更新
	void Update()
	{
		base.Update();
	}

	//Yesを選んだ時の挙動
	void TouchYesButton()
	{
		Close();
	}

	//Noを選んだ時の挙動
	void TouchNoButton()
	{
		Close();
	}

	void SetBannerInformation()
	{
	}
}
