/*
 * Shows an error popup for the account-transfer flow, with a title and comment set by the caller.
 * Closing it, by button or hardware back, sends the receiver's method name if both are set, then
 * closes the popup.
 */
using UnityEngine;


public class seq_takeoverID_error_popup : SeqPopup
{
	public UILabel label_title = null;
	public UILabel label_comment = null;
	public GameObject go_header_arrow_L = null;
	public GameObject go_header_arrow_R = null;
	private GameObject go_receiver = null;
	private string receiver_fuc_name = string.Empty;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnFinishToBack;
	}

	private void OnFinishToBack()
	{
		if (null != go_receiver && false == string.IsNullOrEmpty(receiver_fuc_name))
		{
			go_receiver.SendMessage(receiver_fuc_name);
		}
		Close();
	}

	private void OnClickClose()
	{
		OnFinishToBack();
	}

	public void SetTitleText(string _title)
	{
		if (null != label_title)
		{
			label_title.text = _title;

			// title text 表長が変わるとキーの位置も変わる
			if ( (null != go_header_arrow_L) && (null != go_header_arrow_R))
			{
				// The arrows sit 40 units outside the title's rendered width on each side: a width
				// of 200 puts them at -140 and 140.
				float text_width = label_title.transform.localScale.x * label_title.relativeSize.x;

				Vector3 v = go_header_arrow_L.transform.localPosition;
				v.x = -(((text_width / 2.0f) + 40.0f));
				go_header_arrow_L.transform.localPosition = v;

				v = go_header_arrow_R.transform.localPosition;
				v.x = ((text_width / 2.0f) + 40.0f);
				go_header_arrow_R.transform.localPosition = v;
			}
		}
	}
	
	public void SetCommentText(string _comment)
	{
		if (null != label_comment)
		{
			label_comment.text = _comment;
		}
	}

	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;
	}

}
