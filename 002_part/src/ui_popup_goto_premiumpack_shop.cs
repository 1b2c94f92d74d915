/*
 * Popup that points the player to the premium membership shop with a custom title and description.
 * Init fills the texts, places two arrows beside the title and resizes the popup. If on_finish is
 * set, it receives 2 from the shop button and 1 from the popup's own button. Without on_finish,
 * the shop button switches to the shop sequence on the membership tab.
 */
using System;
using UnityEngine;

public class ui_popup_goto_premiumpack_shop : OneButtonPopup
{
	public UILabel title;
	public UILabel description;

	public Transform titleArrowL;
	public Transform titleArrowR;

	public GameObject shopButton;

	// 終了時コールバック
	Action<int> on_finish;

	void Awake()
	{
		// The base popup's single button is routed to OnClose, which reports 1.
		onTouchButton = OnClose;
	}

	public void Init(
		string _title,
		string _description,
		Action<int> _on_finish = null,
		bool _show_shop_button = true,
		bool _reset_user_info = false)
	{
		on_finish = _on_finish;

		if(_reset_user_info) {
			LdbUser ldb = LDBManager.Instance.GetTable<LdbUser>();

			// リセット　引退サインポップアップ後に最新にしないと一瞬引退サインが未取得になっている
			ldb.ResetUserPremiumInfo();
		}

		// タイトル
		title.text = _title;
		title.pivot = UIWidget.Pivot.Left;
		// The pivot is set to Left, then Right, before each x is read. Each arrow is placed 30
		// units outside the position read for that side.
		float lx = title.transform.localPosition.x - 30;
		titleArrowL.localPosition = new Vector3(
			lx,
			titleArrowL.localPosition.y,
			titleArrowL.localPosition.z);
		title.pivot = UIWidget.Pivot.Right;
		float rx = title.transform.localPosition.x + 30;
		titleArrowR.localPosition = new Vector3(
			rx,
			titleArrowR.localPosition.y,
			titleArrowR.localPosition.z);

		// 説明文
		description.text = _description;

		// ショップ遷移ボタンの表示設定
		if(null != shopButton) {
			shopButton.SetActive(_show_shop_button);
		}

		// ポップアップ大きさ調整
		GetComponent<ResizePopup>().SizeToFit();
	}

	void TouchMembershipShopButton()
	{
		// Taps are ignored once closing has begun.
		if(IsClosing) {
			return;
		}

		if(null != on_finish) {
			on_finish(2);
		} else {
			ui_shop_GB.active_tab = ui_shop_GB.ShopType.MemberShip;
			// The footer's shop button is marked active only when the sequence change succeeds.
			if(ChangeSequence("ui_shop_GB")) {
				Singleton<Footer>.Instance.ShopButtonIsActive();
			}
		}

		Close();
	}

	void OnClose()
	{
		if(null != on_finish)
		{
			on_finish(1);
		}
	}
}
