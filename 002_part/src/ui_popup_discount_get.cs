/*
 * Fills the popup shown when a discount pass is obtained, given its rate _backpre and end time
 * _limit. Init looks for an owned pass with the same rate in LdbGbDiscount. If that owned pass
 * ends at or after the new limit, the popup says the end time was not changed and shows the owned
 * limit. If the new limit is later, it says the end time was updated and shows the new limit. With
 * no same-rate pass, or no passes at all, the pass is shown as newly obtained with yellow rate and
 * end-time text. SetTitle places arrows on both sides of the title and registers the title block
 * for resizing.
 */
using UnityEngine;
using System;

/// <summary>
/// ガチャ割引パス獲得ポップアップ制御クラス
/// </summary>
public class ui_popup_discount_get : OneButtonPopup
{
	/// <summary>
	/// タイトルラベル
	/// </summary>
	public UILabel titleLabel;
	/// <summary>
	/// タイトル左側の矢印
	/// </summary>
	public Transform titleArrowL;
	/// <summary>
	/// タイトル右側の矢印
	/// </summary>
	public Transform titleArrowR;

	/// <summary>
	/// 説明ラベル
	/// </summary>
	public UILabel explain_Label;

	/// <summary>
	/// ラインオブジェクト
	/// </summary>
	public GameObject line_one;

	/// <summary>
	/// 割増ラベル
	/// </summary>
	public UILabel Percentage_label;

	/// <summary>
	/// Shows the end date and time as yyyy/MM/dd HH:mm:ss in yellow.
	/// </summary>
	public UILabel end_label;

	/// <summary>
	/// ラインツーオブジェクト
	/// </summary>
	public GameObject line_Two;

	/// <summary>
	/// 詳細ラベル
	/// </summary>
	public UILabel detail_label;

	DateTime gachaTopStartTime;
	DateTime gachaTopEndTime;


	/// <summary>
	/// ボタンオブジェクト
	/// </summary>
	public GameObject buttons;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int _backpre, DateTime _limit, bool _appluing)
	{
		// SetTitle inserts the title block at index 0 of the ResizePopup contents, so it is laid
		// out above everything else.
		SetTitle("ガチャ割引パス獲得");

		LdbGbDiscount ld = LDBManager.Instance.GetTable<LdbGbDiscount>();

		if (ld.OwnPasses.Count != 0)
		{
			// Find returns the first owned pass with the same rate, or null when no pass has that
			// rate.
			LdbGbDiscount.OWN_PASS afterPass = ld.OwnPasses.Find(x => x.backpre == _backpre);
			if (afterPass != null)
			{
				// Equal limits count as not extended; the owned pass's own limit is the one
				// displayed.
				if (afterPass.limit >= _limit) // 延長できない
				{
					string text = "適用中の同割引率のパスの残り時間より";
					text += "\n";
					text += string.Format("持続時間が短いため、[FFFF00]パスの終了時刻が変更しませんでした。[-]");
					explain_Label.text = text;
					// In this branch the rate line has no colour tag, unlike the new-pass
					// branches.
					Percentage_label.text = "割引率                                                 " + afterPass.backpre + "%";
					end_label.text = "[FFFF00]終了日時                  " + string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}[-]",
						afterPass.limit.Year,
						afterPass.limit.Month,
						afterPass.limit.Day,
						afterPass.limit.Hour,
						afterPass.limit.Minute,
						afterPass.limit.Second);

					string text2 = "※複数のガチャ割引パスを持っている場合、";
					text2 += "\n";
					text2 += "一番割引率の高いパスが適用されます。";
					detail_label.text = text2;
				}
				else // 延長できる
				{
					string text = string.Format("[FFFF00]パスの終了時刻が更新されました！[-]");
					explain_Label.text = text;
					Percentage_label.text = "割引率                                                 " + _backpre + "%";
					end_label.text = "[FFFF00]終了日時                  " + string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}[-]",
						_limit.Year,
						_limit.Month,
						_limit.Day,
						_limit.Hour,
						_limit.Minute,
						_limit.Second);

					string text2 = "※複数のガチャ割引パスを持っている場合、";
					text2 += "\n";
					text2 += "一番割引率の高いパスが適用されます。";
					detail_label.text = text2;
				}
			}
			else // 他の割引率で延長できない
			{
				explain_Label.text = "新しいガチャ割引パスを獲得しました";

				Percentage_label.text = "[FFFF00]割引率                                                 " + _backpre + "%[-]";

				end_label.text = "[FFFF00]終了日時                  " + string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}[-]",
					_limit.Year,
					_limit.Month,
					_limit.Day,
					_limit.Hour,
					_limit.Minute,
					_limit.Second);

				string text2 = "※複数のガチャ割引パスを持っている場合、";
				text2 += "\n";
				text2 += "一番割引率の高いパスが適用されます。";
				detail_label.text = text2;
			}
		}
		else // 持っている割引パスがない
		{
			explain_Label.text = "新しいガチャ割引パスを獲得しました";

			Percentage_label.text = "[FFFF00]割引率                                                 " + _backpre + "%[-]";

			end_label.text = "[FFFF00]終了日時                  " + string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}[-]",
				_limit.Year,
				_limit.Month,
				_limit.Day,
				_limit.Hour,
				_limit.Minute,
				_limit.Second);

			string text2 = "※複数のガチャ割引パスを持っている場合、";
			text2 += "\n";
			text2 += "一番割引率の高いパスが適用されます。";
			detail_label.text = text2;
		}
	}

	/// <summary>
	/// 獲得したパスで初期化
	/// </summary>
	public void Init(LdbGbDiscount.OWN_PASS _pass, bool _appluing)
	{
		// Forwards the pass's rate and limit to the main overload.
		Init(_pass.backpre, _pass.limit, _appluing);
	}

	/// <summary>
	/// ボタンで閉じたときのコールバック
	/// </summary>
	public void setCallBackSeqChange(System.Action _on_close)
	{
		// Stores the callback in the inherited onClose field.
		onClose = _on_close;
	}

	/// <summary>
	/// ラベルを設定する
	/// </summary>
	/// <param name="title">ラベル文字列</param>
	void SetTitle(string title)
	{
		titleLabel.text = title;
		// Left pivot, then right pivot: reading localPosition after each change gives the title's
		// left and right edges, and each arrow is placed 30 units outside its edge. The label is
		// left with a right pivot.
		titleLabel.pivot = UIWidget.Pivot.Left;
		float left = titleLabel.transform.localPosition.x - 30;
		titleArrowL.localPosition = new Vector3(left, titleArrowL.localPosition.y, titleArrowL.localPosition.z);

		titleLabel.pivot = UIWidget.Pivot.Right;
		float right = titleLabel.transform.localPosition.x + 30;
		titleArrowR.localPosition = new Vector3(right, titleArrowR.localPosition.y, titleArrowR.localPosition.z);

		// ウィンドウリサイズ対象にセット
		titleLabel.transform.parent.gameObject.SetActive(true);
		// Assumes the ResizePopup's contents list already exists, since Insert is called on it
		// directly.
		this.GetComponent<ResizePopup>().contents.Insert(0, titleLabel.transform.parent);
	}
}
