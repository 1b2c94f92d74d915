/*
 * Confirmation popup for raising the friend stock maximum by spending one golden ball. Awake
 * previews the new maximum (+5, clamped to Friend_max_cap) and the ball count before and after,
 * but only when at least one ball is held. TouchYesButton registers OnUpdateFinished as the
 * completion callback, sends the increase request for one GOLDEN_BALL and shows the connecting
 * popup.
 */
using UnityEngine;

/// <summary>
/// フレンドストック拡張ポップアップ制御クラス(ゴールデンボール使用)
/// </summary>
public class ui_popup_friend_stock_extension_by_GB : UserDataUpdatePopup
{
	/// <summary>
	/// コンテンツラベル
	/// </summary>
	public UILabel contents;

	/// <summary>
	/// 保有ゴールデンボール数ラベル(数値使用前)
	/// </summary>
	public UILabel prevGBLabel;

	/// <summary>
	/// 保有ゴールデンボール数ラベル(数値使用後)
	/// </summary>
	public UILabel nextGBLabel;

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

		if (ldu.Golden_ball > 0)
		{
			// For example, with a maximum of 48 and a cap of 50, temp is clamped from 53 to 50 and
			// add becomes 2.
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
			prevGBLabel.text = ldu.Golden_ball.ToString();
			nextGBLabel.text = (ldu.Golden_ball - 1).ToString();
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
		ldu.FriendMaxIncrease(LdbUser.ItemId.GOLDEN_BALL, 1);

		ShowConnectingPopup();
	}
}
