/*
 * Shows the user id, fetches a transfer id over the network and displays it once the request
 * reports back. Awake runs Init, which fills the user id, registers OnGetCodeFinished on LdbUser
 * before starting the request, and opens a connecting popup on top; the callback closes that popup
 * and shows the code. Closing by button or hardware back goes through OnFinishToBack, which first
 * notifies any receiver set by SetMessageReceiver.
 */
using UnityEngine;

public class seq_takeoverID_popup : SeqPopup {

	public UILabel take_over_user_id;
	public UILabel take_over_id;

	private GameObject go_receiver = null;
	private string receiver_fuc_name = string.Empty;

	private GameObject go_popup_getting_code = null;

	// --------------------------------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake() {
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnFinishToBack;
		Init();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Init() {

		LdbLogin login_ldb = LDBManager.Instance.GetTable<LdbLogin>();
		
		if(null != take_over_user_id) {
			take_over_user_id.text = login_ldb.User_id.ToString();
		}

		LdbUser user_ldb = LDBManager.Instance.GetTable<LdbUser>();
		user_ldb.onGetTransferIdFinish = OnGetCodeFinished;
		user_ldb.NetworkGetTransferId();
		
		// 引き継ぎIDの取得中を表示.
		go_popup_getting_code = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0.0f, 0.0f, -20.0f), this);
		ConnectingMessage connecting = go_popup_getting_code.GetComponent<ConnectingMessage>();
		connecting.SetComment("引き継ぎIDを取得しています。\n\nしばらくお待ちください。");
	}
	
	/// <summary>
	/// メッセージのターゲットを設定.
	/// </summary>
	/// <param name="_go_receiver">_go_receiver.</param>
	/// <param name="_fuc_name">_fuc_name.</param>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name) {

		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;
	}

	/// <summary>
	/// 引き継ぎ情報取得終了.
	/// </summary>
	/// <param name="_code">_code.</param>
	private void OnGetCodeFinished(string _code) {
		
		// 表示されている取得中のポップアップを消す.
		if(null != go_popup_getting_code) {
			SeqPopup popup = go_popup_getting_code.GetComponent<SeqPopup>();
			popup.CloseImmediate();
			go_popup_getting_code = null;
		}
		
		// 正常に取得できていたら表示する.
		if(!string.IsNullOrEmpty(_code) && null != take_over_id) {
			take_over_id.text = _code;
		}
	}

	// --------------------------------------------------------
	/// <summary>
	/// 戻る遷移の最後に呼び出す.
	/// Close で起動する.
	/// </summary>
	private void OnFinishToBack() {
		// メッセージの送信先にクローズ通知を送信しておく.
		if(null != go_receiver && !string.IsNullOrEmpty(receiver_fuc_name)) {
			go_receiver.SendMessage(receiver_fuc_name);
		}
		Close();
	}

	/// <summary>
	/// クローズを押された.
	/// </summary>
	private void OnClickClose() {
		OnFinishToBack();
	}
}
