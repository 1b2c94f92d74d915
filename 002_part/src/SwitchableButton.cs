/*
 * Extends the UI button so that isEnabled2 also switches every child button and swaps the sprite
 * between the enabled and disabled names. The child list is collected on first use and reused
 * until CheckChildren is called.
 */
using UnityEngine;

/// <summary>
/// 有効/無効の切り替えでスプライトも差し替えるボタン.
/// isEnabled はこのボタンだけ、isEnabled2 は子のボタンも合わせて切り替える
/// </summary>
public class SwitchableButton : UIButton
{
	public UISprite	switchSprite;		// 差し替えるスプライト(未設定なら同じオブジェクトのもの)
	public string	enableSpriteName;
	public string	disableSpriteName;

	private UIButton[] children;

	public bool isEnabled2
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			if (children == null) {
				CheckChildren();
			}
			// The collected list includes this button itself, so it is skipped here after being
			// set above.
			foreach (UIButton button in children) {
				if (button != this && button != null) {
					button.isEnabled = value;
				}
			}
			SwitchSprite(value);
		}
	}

	/// <summary>
	/// 子のボタンを集め直す(子にボタンを足したあとに呼ぶ)
	/// </summary>
	public void CheckChildren()
	{
		children = GetComponentsInChildren<UIButton>(true);
	}

	/// <summary>
	/// ボタンを出す / 消す
	/// </summary>
	public void Show()		{ gameObject.SetActive(true); }
	public void Dissmiss()	{ gameObject.SetActive(false); }

	private void SwitchSprite(bool _enable)
	{
		if (switchSprite == null) {
			switchSprite = GetComponent<UISprite>();
		}
		string sprite_name = _enable ? enableSpriteName : disableSpriteName;
		// An empty name leaves the current sprite unchanged.
		if (switchSprite != null && !string.IsNullOrEmpty(sprite_name)) {
			switchSprite.spriteName = sprite_name;
		}
	}
}
