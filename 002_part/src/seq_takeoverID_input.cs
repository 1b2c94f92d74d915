/*
 * Runs the screen where a user enters a user ID and a transfer code to move their data to this
 * device. The input handlers keep the two texts. OnClickDecide starts SequenceManager.Transfer,
 * registers OnTransferFinished and shows a connecting popup, and is_checking blocks the return
 * button until the result arrives. OnTransferFinished closes that popup and, for the error codes,
 * opens an error popup whose closing restores the back key through OnCloseIdErrorPopup.
 */
using UnityEngine;

public class seq_takeoverID_input : SeqBase
{
	private	bool is_checking = false;
	public GameObject go_root = null;

	private	GameObject go_popup_checking	= null;
	private const string TITLE_SEQ_NAME = "ui_title_first";
	
	private string submit_text_uid = null;
	private string submit_text_code = null;

	private string decided_submit_code = string.Empty;
	private int decided_submit_user_id = -1;

	void Awake()
	{
		back_sequence = "back";

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		// 絵文字対策のvalidatorを設定
    	UIInput ui_input = GetComponentInChildren<UIInput>();
		if (null != ui_input)
		{
			// Only the first UIInput found under this object gets the emoji validator.
			ui_input.validator = EmojiValidator.Validator;
		}
	}

	void OnFinishToBack()
	{
		string prev_seq = SequenceManager.Instance.PrebPrefabName;
		// When this screen was reached from the title sequence, go_root is hidden before going
		// back.
		if (prev_seq.CompareTo(TITLE_SEQ_NAME) == 0)
		{
			if (null != go_root )
			{
				go_root.SetActive(false);
			}
		}

		Footer.Instance.Enabled();
		TouchBack();
	}

	void OnCloseIdCorrectPopup()
	{
		// Closing the success popup leaves this screen the same way the return button does.
		OnFinishToBack();
	}

	void OnCloseIdErrorPopup()
	{
		// Restores the back key cleared in OnClickDecide, since an error leaves the user on this
		// screen to try again.
		back_sequence = "back";
	}

	private void OnClickReturnBack()
	{
		if (is_checking)
		{
			// 確認中なので、何もしない
		}
		else
		{
			OnFinishToBack();
		}
	}
	
	/// <summary>
	/// Texts are only stored here; validation waits until OnClickDecide.
	/// </summary>
	private void OnSubmitUserId(string _submit_text)
	{
		submit_text_uid = _submit_text;
	}

	private void OnSubmitTransferCode(string _submit_text)
	{
		submit_text_code = _submit_text;
	}

	private void OnClickDecide()
	{
		// どっちかが空の場合は、バリデートしない
		if (		false == string.IsNullOrEmpty(submit_text_uid) 
				&&	false == string.IsNullOrEmpty(submit_text_code))
		{
			// uid が int に変換できなければ、バリデートしない
			int user_id;
			// An ID that is not numeric, such as 12a, or one outside int range fails TryParse, and
			// the click then does nothing, with no sound or message.
			bool success = int.TryParse(submit_text_uid, out user_id);
			if (success)
			{
				SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

				back_sequence = string.Empty;	// ポップアップ表示中にai-側で行った Footer.Enable() でBackキー有効にならないよう空にしておく。

				// この段階では情報登録をしない
				decided_submit_user_id = user_id;
				decided_submit_code = submit_text_code;

				// Set before the request, so the return button is ignored until OnTransferFinished
				// clears it.
				is_checking = true;
				
				// 引継ぎ実行
				SequenceManager.Instance.Transfer(decided_submit_user_id, decided_submit_code);
				
				// 確認中ポップアップ
				SequenceManager.Instance.onTransferFinish = OnTransferFinished;
				go_popup_checking = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
				// The returned popup is used without a null check, so the popup prefab must exist
				// and carry ConnectingMessage.
				ConnectingMessage CM = go_popup_checking.GetComponent<ConnectingMessage>();
				CM.SetComment("入力した引継ぎIDをチェックしています。\nしばらくお待ちください。");
			}
		}
	}

	private void OnTransferFinished(int result)
	{
		// The connecting popup is closed immediately, before any error popup opens.
		is_checking = false;
		if( go_popup_checking != null )
		{
			SeqPopup seqPopup = go_popup_checking.GetComponent<SeqPopup>();
			seqPopup.CloseImmediate();

			go_popup_checking = null;
		}



		GameObject go_popup_instance = null;
		// Success opens nothing here. Only -1 to -4 open the error popup, each with its own title
		// and text, and each one routes the popup's closing to OnCloseIdErrorPopup.
		if(0 <= result)	// 0以上なら成功
		{
		}
		else if(-1 == result)	// 見つからない
		{
			go_popup_instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error", new Vector3(0, 0, -10), this);
			if (null != go_popup_instance)
			{
				seq_takeoverID_error_popup error_popup = go_popup_instance.GetComponent<seq_takeoverID_error_popup>();
				if (null != error_popup)
				{
					error_popup.SetTitleText("認証エラー");
					error_popup.SetCommentText("ユーザーＩＤまたは引き継ぎＩＤが\n間違っています。\n\nＩＤを入力しなおしてください。");
					error_popup.SetMessageReceiver(this.gameObject, "OnCloseIdErrorPopup");
				}
			}
		}
		else if (-2 == result)	// 機種非対応
		{
			go_popup_instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error", new Vector3(0, 0, -10), this);
			if (null != go_popup_instance)
			{

				seq_takeoverID_error_popup error_popup = go_popup_instance.GetComponent<seq_takeoverID_error_popup>();
				if (null != error_popup)
				{
					error_popup.SetTitleText("機種非対応");
					error_popup.SetCommentText("この機種は非対応です。\n\nデータの引き継ぎができません。");
					error_popup.SetMessageReceiver(this.gameObject, "OnCloseIdErrorPopup");
				}
			}
		}
		else if (-3 == result)	// 同じ端末間は引き継ぎ不要
		{
			go_popup_instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error", new Vector3(0, 0, -10), this);
			if (null != go_popup_instance)
			{
				
				seq_takeoverID_error_popup error_popup = go_popup_instance.GetComponent<seq_takeoverID_error_popup>();
				if (null != error_popup)
				{
					error_popup.SetTitleText("引き継ぎ不要");
					error_popup.SetCommentText("同じ端末への引き継ぎは必要ありません。");
					error_popup.SetMessageReceiver(this.gameObject, "OnCloseIdErrorPopup");
				}
			}
		}
		else if (-4 == result)	// 引き継ぎ設定後一定期間経過しないと再引き継ぎできない
		{
			go_popup_instance = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_take_over_id_error", new Vector3(0, 0, -10), this);
			if (null != go_popup_instance)
			{
				
				seq_takeoverID_error_popup error_popup = go_popup_instance.GetComponent<seq_takeoverID_error_popup>();
				if (null != error_popup)
				{
					error_popup.SetTitleText("引き継ぎ不可");
					error_popup.SetCommentText("一定期間経過しないと\n再引継ぎできません。");
					error_popup.SetMessageReceiver(this.gameObject, "OnCloseIdErrorPopup");
				}
			}
		}
	}
}
