/*
 * A general yes/no popup with a title, a message and an optional callback. SetOnFinished hooks the
 * base onSelected to OnFinished, which turns the yes/no result into RESULT. The callback is
 * cleared after it runs, so it fires at most once.
 */
using System;
using UnityEngine;

/// <summary>
/// 一般的なメッセージポップアップ.
/// </summary>
public class ui_popup_message_yesno : YesNoButtonPopup
{
	public UILabel message; //!< メッセージコンポーネント.
	public UILabel titleLabel; //!< タイトルコンポーネント.
	public Transform titleArrowL; //!< タイトル左矢印.
	public Transform titleArrowR; //!< タイトル右矢印.

	private Action<RESULT> onFinished;

	public enum RESULT
	{
		YES,
		NO
	}

	/// <summary>
	/// タイトルを決定する.
	/// </summary>
	/// <param name='title'>
	/// 決定するタイトル.
	/// </param>
	/// <param name="font_size_x">フォントサイズX</param>
	/// <param name="font_size_y">フォントサイズY</param>
	/// <param name="with_arrow">タイトル左右の矢印を表示する場合は「true」</param>
	public void SetTitle(string title, int font_size_x = 0, int font_size_y = 0, bool with_arrow = true)
	{
		// A size of 0 or less keeps the label's current scale on that axis. For example, (0, 40)
		// keeps x and sets y to 40.
		Vector3 scale = new Vector3(0 >= font_size_x ? titleLabel.transform.localScale.x : font_size_x
										 , 0 >= font_size_y ? titleLabel.transform.localScale.y : font_size_y
										 , titleLabel.transform.localScale.z);

		titleLabel.transform.localScale = scale;

		titleLabel.text = title;

		// Arrows are placed 30 units outside the x read after each pivot switch. When arrows are
		// off, they are hidden and never placed.
		if (with_arrow == true)
		{
			// 表示する場合のみ設定
			// 左テキスト
			titleLabel.pivot = UIWidget.Pivot.Left;
			float l_Pos = titleLabel.transform.localPosition.x - 30;
			titleArrowL.localPosition = new Vector3(l_Pos, titleArrowL.localPosition.y, titleArrowL.localPosition.z);

			titleLabel.pivot = UIWidget.Pivot.Right;
			float r_Pos = titleLabel.transform.localPosition.x + 30;
			titleArrowR.localPosition = new Vector3(r_Pos, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		}
		else
		{
			// 表示しない場合はずっと非表示
			titleArrowL.gameObject.SetActive(false);
			titleArrowR.gameObject.SetActive(false);
		}

		titleLabel.transform.parent.gameObject.SetActive(true);
		// The title row is inserted first in the layout list. SizeToFit is not called here.
		this.gameObject.GetComponent<ResizePopup>().contents.Insert(0, titleLabel.transform.parent);
	}

	/// <summary>
	/// メッセージを決定する.
	/// </summary>
	/// <param name='msg'>
	/// 決定するメッセージ.
	/// </param>
	public void SetMessage(string msg)
	{
		message.text = msg;
	}

	/// <summary>
	/// はい/いいえ ボタン押下時のコールバック通知
	/// </summary>
	/// <param name="on_finished"></param>
	public void SetOnFinished(Action<RESULT> on_finished)
	{
		onFinished = on_finished;
		// Replaces any handler already set on onSelected.
		onSelected = OnFinished;
	}

	/// <summary>
	/// はい/いいえ 選択時処理
	/// </summary>
	/// <param name="is_yes"></param>
	private void OnFinished(bool is_yes)
	{
		if(onFinished != null)
		{
			onFinished(is_yes ? RESULT.YES : RESULT.NO);
			// Cleared after the first call, so later selections report nothing.
			onFinished = null;
		}
	}
}
