/*
 * Collects an event name: on decide, the text in textSpace is checked against the LdbBadword
 * table, and if it passes and a callback is set, invisible characters are stripped before the
 * callback gets it and the popup closes. Otherwise the ui_popup_eventname_badword popup opens with
 * textSpace, which that popup clears when it closes.
 */
using UnityEngine;

public class ui_popup_eventname_input : SeqPopup
{
	[SerializeField]
	private UILabel textSpace;
	[SerializeField]
	private UIInput entryform;

	private System.Action< string > decideAction;

	void Awake()
	{
		entryform.validator = EmojiValidator.ValidatorWithCheckInvisible;
		EmojiValidator.useFont = this.entryform.label.font;
	}

	public void Init( string labelText, System.Action< string > decideAction )
	{
		this.textSpace.text = labelText;
		this.decideAction = decideAction;
	}

	private void OnClickDecide()
	{
		bool isAvailable = false;
		string str = this.textSpace.text;
		var badwordTable = LDBManager.Instance.GetTable< LdbBadword >();

		// ブワワードの検索
		isAvailable = badwordTable.CheckAvailable( str );

		// A null decideAction also takes the error branch, even for an accepted name.
		if( isAvailable && this.decideAction != null )
		{
			// 見えない文字を削除
			// emoji文字は見えない文字の扱いにしないと文字化けが起きて
			// 備考欄に ??? が表示される
			str = UI_PDP_Utils.RemoveInVisibleChar( entryform.label.font, str );

			this.decideAction.Invoke( str );

			this.Close();
		}
		else
		{
			// 検索エラー
			// 備考欄には予約語を登録できないという内容を表示する
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup(
				"ui_popup_eventname_badword", new Vector3(0, 0, -35), this);
			popup.GetComponent<ui_popup_eventname_badword>().Init( this.textSpace );
		}
	}

	private void OnClickClose()
	{
		// 閉じる
		this.Close();
	}
}
