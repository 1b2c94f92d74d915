/*
 * Shows the deck-selection prompt in the header and relays the copy button click. Awake caches the
 * guide label. Init stores the object that receives the click. SetText picks a prompt by mode.
 */
using UnityEngine;

public class UI_DP_HeaderManager : MonoBehaviour {

	public enum E_MODE {
		SELECT_USE_DECK = 0,
		SELECT_COPY_SRC,
		SELECT_COPY_DST,
		SELECT_DELETE,

		MAX,
	}

	private GameObject go_text;
	private UILabel label_text;

	private GameObject message_receiver;

	/// <summary>
	/// The array is indexed by the E_MODE value, so its order must match the enum. MAX has no
	/// entry.
	/// </summary>
	private string[] text = {
		"設定するデッキを選んでください",
		"コピー元のデッキを選んでください",
		"コピー先のデッキを選んでください",
		"削除するデッキを選んでください",
	};

	// Use this for initialization
	private void Awake() {
		var transform = this.transform.Find ("GuideText/Label_Guide");
		if (null != transform) {
			this.go_text = transform.gameObject;
		}

		if (null != this.go_text) {
			this.label_text = this.go_text.GetComponent<UILabel> ();
		}
	}

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}

	public void Init( GameObject _message_receiver ) {
		this.message_receiver = _message_receiver;
	}

	public void SetText( E_MODE _mode ) {
		if (null != this.label_text) {
			this.label_text.text = this.text [(int)_mode];
		}
	}

	private void OnClickCopyButton() {
		if (null != this.message_receiver) {
			// BroadcastMessage calls OnClickCopy on the receiver and on all of its children.
			this.message_receiver.BroadcastMessage("OnClickCopy");
		}
	}
}
