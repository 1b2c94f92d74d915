/*
 * Shows a titled text popup. Init fills the labels, adds a collider sized to the text, and spreads
 * the two header arrows around the title. Both the hardware back key and the close button go
 * through OnFinishToBack. OnFinishToBack notifies an optional receiver set by SetMessageReceiver
 * and then closes the popup.
 */
using UnityEngine;

public class seq_help_popup : SeqPopup 
{
	public UILabel label_title;
	public UILabel label_text;
	public GameObject go_header_arrow_L;
	public GameObject go_header_arrow_R;

	private GameObject go_receiver = null;
	private string receiver_fuc_name = string.Empty;
	
	//------------------------------------------------------
	void Awake()
	{
		// An empty back_sequence with on_back_button set means the back key only runs
		// OnFinishToBack and opens no other sequence.
		this.canReturnByHWButton = true;
		this.back_sequence = string.Empty;
		this.on_back_button = this.OnFinishToBack;
	}
	
	//------------------------------------------------------
	protected override void Start()
	{
		base.Start();
	}
	
	//----------------------------------------------------------------
	public void Init(string _title, string _text)
	{
		if ((null != this.label_title) && (null != this.label_text)) {
			this.label_title.text = _title;
			this.label_text.text = _text;

			// verticalSpacing is a property of the label's font rather than the label, and it is
			// set to 0 here, on close and on destroy.
			if (this.label_text != null)
				this.label_text.font.verticalSpacing = 0;

			// 追加した当たり判定のサイズを自動調整
			GameObject go = this.label_text.gameObject;
			if (null != go) {
				NGUITools.AddWidgetCollider(go);
			}
					
			// タイトル幅にあわせて矢印を移動
			if (null != this.label_title && null != this.go_header_arrow_L && null != this.go_header_arrow_R) {
				// The rendered title width is its scale times its relative size.
				float title_width = this.label_title.transform.localScale.x * this.label_title.relativeSize.x;
				
				Vector3 pos = this.go_header_arrow_L.transform.localPosition;
				// Each arrow sits 40 units outside the title's edge; a 200-wide title puts them at
				// -140 and 140.
				pos.x = ((title_width / 2.0f) + 40.0f) * -1;
				this.go_header_arrow_L.transform.localPosition = pos;
				
				pos = this.go_header_arrow_R.transform.localPosition;
				pos.x = (title_width / 2.0f) + 40.0f;
				this.go_header_arrow_R.transform.localPosition = pos;				
			}
		}
	}
	
	//------------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (this.label_text != null)
			this.label_text.font.verticalSpacing = 0;
	}
	
	//------------------------------------------------------
	void OnFinishToBack()
	{
		// The receiver is called only when both a target and a method name are set, and it is
		// called by name through SendMessage.
		if (null != this.go_receiver && !string.IsNullOrEmpty(this.receiver_fuc_name)) {
			this.go_receiver.SendMessage(this.receiver_fuc_name);
		}

		if (this.label_text != null)
			this.label_text.font.verticalSpacing = 0;

		this.Close();
	}
	
	//----------------------------------------------------------------
	void OnClickClose()
	{
		this.OnFinishToBack();
	}
	
	/// <summary>
	/// Pass the object and method name to notify when the popup is dismissed; leaving either unset
	/// skips the notification.
	/// </summary>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		this.go_receiver = _go_receiver;
		this.receiver_fuc_name = _fuc_name;
	}
}
