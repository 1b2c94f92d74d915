/*
 * Confirms spending one limit-increase ticket to raise the player limit. It shows the same before
 * and after values as the golden ball version. Yes starts the increase request with the ticket
 * item and shows a connecting popup until OnUpdateFinished is called.
 */
using UnityEngine;

/// <summary>
/// 選手保有枠拡張確認ポップアップ.
/// アイテムで拡張する時の確認.
/// </summary>
public class ui_popup_lounge_stock_extension_by_item : UserDataUpdatePopup
{
	public UILabel contents; //!< 説明文.
	public UILabel prevTicketLabel; //!< 使用する前の100ランクチケット数.
	public UILabel nextTicketLabel; //!< 使用後の100ランクチケット数.
	public UILabel prevPlayerMaxLabel; //!< 使用する前の最大在籍数.
	public UILabel nextPlayerMaxLabel; //!< 使用後の最大在籍数.
	public UILabel maxPlayerLabel; //!< (最大: xxxxx)

	// ポップアップ生成時.
	void Awake()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// With no tickets, all labels keep their prefab text.
		if (ldbUser.Lounge_player_max_increase_ticket > 0)
		{
			// 拡張数は5固定.
			int uppNum = 5;
			int NextMax = ldbUser.Lounge_player_max + uppNum;
			// The raise is capped. For a max of 97 and a cap of 100, the next max is 100 and the
			// shown raise is 3.
			if (NextMax > ldbUser.Lounge_player_max_cap)
			{
				NextMax = ldbUser.Lounge_player_max_cap;
				uppNum = NextMax - ldbUser.Lounge_player_max;
			}

			this.contents.text = string.Format(this.contents.text, uppNum);
			this.prevTicketLabel.text = ldbUser.Lounge_player_max_increase_ticket.ToString();
			this.nextTicketLabel.text = (ldbUser.Lounge_player_max_increase_ticket - 1).ToString();
			this.prevPlayerMaxLabel.text = ldbUser.Lounge_player_max.ToString();
			this.nextPlayerMaxLabel.text = NextMax.ToString();
			this.maxPlayerLabel.text = "(最大:" + ldbUser.Lounge_player_max_cap + ")";
		}
	}

	// [はい]ボタン入力後の処理.
	void TouchYesButton()
	{
		// 最大数を増加する処理呼び出し、終了後 OnUpdateFinished を呼ぶ.
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// The handler is set before the request so that the reply reaches OnUpdateFinished.
		ldbUser.onLoungeMaxIncreaseFinish = this.OnUpdateFinished;
		ldbUser.LoungeMaxIncrease(LdbUser.ItemId.LOUNGE_MAX_TICKET, 1);
		ShowConnectingPopup();
	}
}
