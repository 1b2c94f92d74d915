/*
 * Confirmation popup for restoring TP with one golden ball. Awake treats the label's own text as a
 * format template and fills it with the ball count before and after, the current and max TP, the
 * TP after recovery, and an optional note. It also shows the item shop link when the shop is open.
 * The yes button runs the caller's callback once and then closes.
 */
using System;
using UnityEngine;

public class ui_popup_TP_recovery_by_GB_penetrate_event : UserDataUpdatePopup {

	/*==========================================================================================================
	定　義
	==========================================================================================================*/
	/// <summary>説明テキスト</summary>
	public UILabel	contents;
	/// <summary>アイテムショップへの誘導関連</summary>
	public GameObject	itemShopContents;
	/// <summary>「はい」を選択した場合に実行される処理</summary>
	public Action yesFunction;


	/*==========================================================================================================
	パブリックメソッド
	==========================================================================================================*/
	void Awake()
	{
		LdbUser _user_table = LDBManager.Instance.GetTable<LdbUser>();
		int _current_tp = _user_table.GetCurrentTp();
		int _max_tp		= _user_table.Tp_max;

		string _less100Guysha = string.Empty;
		// One use restores max TP but never less than 100: with a max of 80 the restore is 100 and
		// the note line is added.
		int _tp_recovery = _max_tp;
		if (100 > _max_tp)
		{
			_less100Guysha = "TP上限が100未満の場合は100回復します。\n";
			_tp_recovery = 100;
		}

		string _recoveredTp;
		// The result is wrapped in NGUI red color markup when it exceeds max: current 30, max 80
		// gives 130, shown in red.
		if (_current_tp + _tp_recovery > _max_tp)
		{
			_recoveredTp = string.Format("[FF0000]{0:D}[-]", _current_tp + _tp_recovery);
		}
		else
		{
			_recoveredTp = string.Format("{0:D}", _current_tp + _tp_recovery);
		}

		int _after_count = LDBManager.Instance.GetTable<LdbUser>().Golden_ball;
		// With no golden balls the template text is left unformatted.
		if (0 < _after_count)
		{
			contents.text = string.Format(contents.text,
											_after_count,
												_after_count - 1,
													_current_tp,
														_max_tp,
															_recoveredTp, 
																_less100Guysha);
		}

		// アイテムショップへの誘導関連のオン
		if (LDBManager.Instance.GetTable<LdbItemShop>().IsShopTimeOk() &&
			null != itemShopContents)
		{
			itemShopContents.SetActive(true);
			
			// 見た目を整える
			GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private void TouchYesButton()
	{
		if(null != yesFunction)
		{
			yesFunction();
			// Cleared after running, so a second tap cannot run it again.
			yesFunction = null;
		}
		
		Close();
	}

	// アイテムボタンを押したときの処理
	private void TouchItemShopButton()
	{
		ChangeSequence( "ui_item_shop", false );
	}
}
