/*
 * Popup showing a user's IDs, club name, a count and a message, with buttons to open a stored URL
 * and to copy the user ID to the clipboard. Init fills and width-limits the labels, keeps the URL
 * and user ID for the button handlers, and makes the content draggable.
 */
using UnityEngine;



public class ui_popup_userinfo_at_service_termination : OneButtonPopup {

	[SerializeField]
	private UILabel label_user_id;

	[SerializeField]
	private UILabel label_transfer_id;

	[SerializeField]
	private UILabel label_club_name;

	[SerializeField]
	private UILabel label_gb_count;

	[SerializeField]
	private UILabel label_message;

	[SerializeField]
	private GameObject contents_root;

	private string jump_url;

	private string user_id;

	/// <summary>
	/// The four data labels are limited to 360 units; the message label is not.
	/// </summary>
	public void Init( string _user_id, string _transfer_id, string _club_name, int _gb_count, string message, string url )
	{
		//ラベルの横幅指定
		float area_width = 360f;

		//user_id
		user_id = _user_id;
		label_user_id.text = user_id;
		UI_PDP_Utils.SetUILabelWidth( label_user_id, area_width );

		//transfer_id
		label_transfer_id.text = _transfer_id;
		UI_PDP_Utils.SetUILabelWidth( label_transfer_id, area_width );

		//club
		label_club_name.text = _club_name;
		UI_PDP_Utils.SetUILabelWidth( label_club_name, area_width );

		//GB枯渇回数
		label_gb_count.text = _gb_count.ToString();
		UI_PDP_Utils.SetUILabelWidth( label_gb_count, area_width );

		//メッセージ
		label_message.text = message;

		//URL
		jump_url = url;

		//スクロールできるようにする			
		contents_root.AddComponent(typeof(UIDragPanelContents));
		// A drag collider over the contents, with its centre moved to z -1, lets the content
		// scroll.
		BoxCollider drag_collider = NGUITools.AddWidgetCollider( contents_root );
		Vector3 tmp = drag_collider.center;
		tmp.z = -1f;
		drag_collider.center = tmp;
	}


	
	//購入履歴ページに飛ばすボタンのタッチ
	private void TouchJumpToPayBackPageButton()
	{
		if (IsClosing) return;
		
		// A null or empty URL makes the button do nothing.
		if( string.IsNullOrEmpty(jump_url) )
		{
			return;
		}
	
		Application.OpenURL( jump_url );
	}


	//ユーザーID（トラブルシューティング）をコピー
	private void TouchCopyButton()
	{
		// Copies the user ID, not the transfer ID.
		if (IsClosing) return;
		
		//クリップボードにコピー
		ClipboardHelper.value = user_id;
	}


}
