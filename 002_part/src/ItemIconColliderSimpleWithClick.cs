/*
 * Extends the simple item-icon collider with a tap callback. Init passes the usual settings to the
 * base class and stores the delegate. OnClick runs the delegate only while is_long_tapped is
 * false, so a long tap does not also count as a click.
 */
using UnityEngine;

/// <summary>
/// タップ時の長押し用スクリプトが付いているアイテムアイコン.
/// </summary>
public class ItemIconColliderSimpleWithClick : ItemIconColliderSimple
{
	private OnClickIcon onClickIcon;
	
	public delegate void OnClickIcon();
	
	// クリック/ロングタップ時の分岐があるパターン.
	public void Init(int _item_id, GameObject _message_receiver, bool _is_clickable, string _click_message_receiver_func_name,
					 bool _make_collider, OnClickIcon _on_click)
	{
		base.Init(_item_id, _message_receiver, _is_clickable, _click_message_receiver_func_name, _make_collider);
		
		onClickIcon = _on_click;
	}
	
	void OnClick()
	{
		if (is_long_tapped == false && onClickIcon != null)
		{
			onClickIcon();
		}
	}
}
