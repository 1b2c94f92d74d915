/*
 * Sets the inherited onSelected delegate in Awake, so a yes answer quits the application and a no
 * runs on_return_back when one is assigned.
 */
using UnityEngine;

/// <summary>
/// アプリ終了の確認. はいで終了し、いいえ(戻る)なら on_return_back を呼ぶ
/// </summary>
public class ApplicationQuitConfirmation : YesNoButtonPopup
{
	public System.Action on_return_back;

	void Awake()
	{
		onSelected = OnSelected;
	}

	private void OnSelected(bool _is_yes)
	{
		if (_is_yes) {
			Application.Quit();
		} else if (null != on_return_back) {
			on_return_back();
		}
	}
}
