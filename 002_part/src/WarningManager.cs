/*
 * A lazily created singleton that opens the warning popup prefab and runs one stored callback when
 * its button is pressed. SetDelegate stores the callback and its argument on the shared instance.
 * Each popup reads them only when its button is pressed, so whichever popup is pressed first uses
 * the callback set at that time. The callback is cleared after one call.
 */
using UnityEngine;

/// <summary>
/// 通信エラーなどの警告ポップアップ. ボタンを押すと SetDelegate で渡した処理が (渡した値で) 呼ばれる.
/// PopupWarning はお問い合わせ用にユーザーIDを添える
/// </summary>
public class WarningManager
{
	public delegate void OnClose(int _param);

	private static WarningManager instance;
	public static WarningManager Instance
	{
		get {
			if (null == instance) {
				instance = new WarningManager();
			}
			return instance;
		}
	}

	private OnClose on_close;
	private int close_param;

	public void SetDelegate(OnClose _on_close, int _param)
	{
		on_close = _on_close;
		close_param = _param;
	}

	public void PopupWarning(string _message, bool _closable = false)
	{
		PopupWarning(string.Empty, _message, _closable);
	}

	public void PopupWarning(string _title, string _message, bool _closable)
	{
		// The user ID is appended after a blank line, with or without a title.
		int user_id = LDBManager.Instance.GetTable<LdbLogin>().User_id;
		Open(_title, _message + "\n\nID:" + user_id, _closable);
	}

	public void PopupWarningWithoutUserID(string _message, bool _closable)
	{
		Open(string.Empty, _message, _closable);
	}

	public void PopupWarningWithoutUserID(string _title, string _message, bool _closable)
	{
		Open(_title, _message, _closable);
	}

	/// <summary>
	/// _closable: 呼び出し側が閉じるボタンつきを求めるか (警告ポップアップはいつもボタンひとつ)
	/// </summary>
	private void Open(string _title, string _message, bool _closable)
	{
		GameObject prefab = Resources.Load("Prefabs/UI_Popup/ui_popup_warning_message") as GameObject;
		GameObject go = SequenceManager.Instance.AddUIObject(prefab);
		go.transform.localPosition = new Vector3(0f, 0f, -100f);
		ui_popup_warning_message popup = go.GetComponent<ui_popup_warning_message>();
		if (null == popup) {
			popup = go.AddComponent<ui_popup_warning_message>();
		}
		// If the prefab's message field is unset, the popup opens with no text.
		if (null != popup.message) {
			popup.SetMessage(string.IsNullOrEmpty(_title) ? _message : _title + "\n" + _message);
		}
		// 押した時点で設定されている処理を呼ぶ (表示のあとで SetDelegate されることもある)
		popup.onTouchButton = () => {
			// The callback is taken and cleared before it runs. A second press therefore does
			// nothing, and a SetDelegate call made inside the callback is kept for the next popup.
			OnClose cb = on_close;
			on_close = null;
			if (null != cb) {
				cb(close_param);
			}
		};
		popup.OpenPopupFromSeqBase(null);
	}
}
