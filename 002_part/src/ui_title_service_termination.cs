/*
 * Title screen shown at service termination. Each handler opens a popup at z -10 and fills it from
 * the login table's service_termination_info: payback text and URL, user details, or the notice
 * list.
 */
using UnityEngine;

/// <summary> サービス終了画面 </summary>
public class ui_title_service_termination : TitleBase
{
	public GameObject startButton;
	public GameObject invitationCodeButton;
	public GameObject loadDataButton;

	/// <summary> スタートして直ぐの処理 </summary>
	protected override void Start()
	{
		base.Start();
		SetOnBackButton();
	}

	/// <summary> お金のお返しボタンを押した時の処理 </summary>
	private void TouchPayBackButton()
	{
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_about_payback", new Vector3( 0, 0, -10) , this );
		ui_popup_about_payback popup = go_popup.GetComponent<ui_popup_about_payback>();
		popup.Init( ll.service_termination_info.payback_info.text, ll.service_termination_info.payback_info.url );
	}

	/// <summary> ユーザー情報ボタンを押した時の処理 </summary>
	private void TouchUserInfoButton()
	{
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_userinfo_at_service_termination", new Vector3( 0, 0, -10) , this );
		ui_popup_userinfo_at_service_termination popup = go_popup.GetComponent<ui_popup_userinfo_at_service_termination>();
		// Passes the user id, transfer id, name, payment data and text, plus the payback URL taken
		// from payback_info as the last argument.
		popup.Init( ll.service_termination_info.user_info.user_id, ll.service_termination_info.user_info.transfer_id, ll.service_termination_info.user_info.user_name,
					ll.service_termination_info.user_info.payment_gb,
					ll.service_termination_info.user_info.text, 
					ll.service_termination_info.payback_info.url );
	}

	/// <summary> 運営からのお知らせボタンを押した時の処理 </summary>
	private void TouchInfoButton()
	{
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_information", new Vector3( 0, 0, -10) , this );
		// Passes info_array to the information popup, with false before it and true after it.
		popup.GetComponent<ui_popup_information>().Init( false, ll.service_termination_info.info_array, true );

	}
}
