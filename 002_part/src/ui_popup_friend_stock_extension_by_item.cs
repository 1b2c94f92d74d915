/*
 * Confirmation popup for raising the friend stock maximum by using one increase ticket. Awake
 * previews the new maximum (+5, clamped to Friend_max_cap) and the ticket count before and after,
 * but only when at least one ticket is held. TouchYesButton registers OnUpdateFinished as the
 * completion callback, sends the increase request for one FRIEND_MAX_TICKET and shows the
 * connecting popup.
 */
using UnityEngine;

/// <summary>
/// フレンドストック拡張ポップアップ制御クラス(アイテム使用)
/// </summary>
public class ui_popup_friend_stock_extension_by_item : UserDataUpdatePopup
{
	/// <summary>
	/// コンテンツラベル
	/// </summary>
	public UILabel contents;

	/// <summary>
	/// 保有拡張チケット数ラベル(数値使用前)
	/// </summary>
	public UILabel prevTicketLabel;

	/// <summary>
	/// 保有拡張チケット数ラベル(数値使用後)
	/// </summary>
	public UILabel nextTicketLabel;

	/// <summary>
	/// フレンドストック最大数ラベル(数値使用前)
	/// </summary>
	public UILabel prevFriendMaxLabel;

	/// <summary>
	/// フレンドストック最大数ラベル(数値使用後)
	/// </summary>
	public UILabel nextFriendMaxLabel;

	/// <summary>
	/// 最大プレイヤー数ラベル
	/// </summary>
	public UILabel maxPlayerLabel;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		LdbUser ldu = LDBManager.Instance.GetTable<LdbUser>();

		if (ldu.Friend_max_increase_ticket > 0)
		{
			// For example, with a maximum of 47 and a cap of 50, temp is clamped from 52 to 50 and
			// add becomes 3.
			int add = 5;
			int temp = ldu.Friend_max + add;
			if (temp > ldu.Friend_max_cap)
			{
				temp = ldu.Friend_max_cap;
				add = temp - ldu.Friend_max;
			}

			// The label's existing text serves as the format template, with {0} replaced by the
			// amount added.
			contents.text = string.Format(contents.text, add);
			prevTicketLabel.text = ldu.Friend_max_increase_ticket.ToString();
			nextTicketLabel.text = (ldu.Friend_max_increase_ticket - 1).ToString();
			prevFriendMaxLabel.text = ldu.Friend_max.ToString();
			nextFriendMaxLabel.text = temp.ToString();
			maxPlayerLabel.text = "(最大:" + ldu.Friend_max_cap + ")";
		}
	}

	/// <summary>
	/// YESボタンクリック時処理
	/// </summary>
	private void TouchYesButton()
	{
		LdbUser ldu = LDBManager.Instance.GetTable<LdbUser>();
		// The callback is assigned before the request so it is already in place when the request
		// reports completion.
		ldu.onFriendMaxIncreaseFinish = OnUpdateFinished;
		ldu.FriendMaxIncrease(LdbUser.ItemId.FRIEND_MAX_TICKET, 1);

		ShowConnectingPopup();
	}
}
