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
		// The hardware back button acts the same as choosing No.
		this.on_back_button = TouchNoButton;
	}

	// 初期化
	protected override void Start()
	{
		base.Start();
		// Uses the icon's current z, so it keeps its depth in the scene.
		playerIcon.GetComponent<PlayerIconBase>().Init(
			iFiid          :	1,
			isBurst        :	false,
			isSupport      :	false,
			posZ           :	playerIcon.transform.localPosition.z,
			isLocal        :	false,
			isTouchBurstCutin:	true,
			isOverwriteMask:	false,
			isNewCard      :	false,
			rarity         : -1,
			lv             : -1,
			isCharacterIllustZ : true);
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
