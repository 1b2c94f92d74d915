/*
 * Yes/No popup shown when BP runs short. Callers set the title, comment, item cost and owned
 * count, and optionally a receiver object and method name. Yes with enough items requests BP
 * recovery behind a connecting popup, then refreshes the header and sends true to the receiver.
 * Yes without enough items opens the shop for golden balls and closes without notifying. No or the
 * back button sends false.
 */
using UnityEngine;

public class seq_lack_of_bp_popup : SeqPopup
{
	public UILabel	label_title;
	public UILabel	label_comment;
	public GameObject go_header_arrow_L;
	public GameObject go_header_arrow_R;
	
	private string receiver_fuc_name = string.Empty;
	private GameObject go_receiver   = null;
	/// <summary>
	/// Defaults are one golden ball against zero owned, so without SetUseItem a Yes always takes
	/// the shop branch.
	/// </summary>
	private LdbUser.ItemId use_item  = LdbUser.ItemId.GOLDEN_BALL;
	private int use_item_count = 1;
	private int remain_item_count = 0;

	protected GameObject connectingPopup;

	void Awake()
	{
		this.canReturnByHWButton = true;
		back_sequence = string.Empty;
		
		this.on_back_button = OnClickNo;
	}

	void OnClickYes()
	{
		// Equal counts are enough; for example, using 1 with 1 owned requests recovery.
		if(use_item_count <= remain_item_count)// 各アイテム数以下なら
		{
			this.canReturnByHWButton = false;
			LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
			ler.onRecoveryBpFinish = OnUpdateFinished;
			ler.RecoveryBp( use_item, use_item_count );
		
			// The connecting popup is placed 5 units below this popup's z.
			connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0f, 0f, this.transform.localPosition.z - 5.0f), this);
		}
		else// 各アイテム数以上なら
		{
			// 購入画面へ
			if( use_item == LdbUser.ItemId.GOLDEN_BALL ){
				// Only golden balls lead to a shop; other items just close.
				ChangeSequence( "ui_shop_GB" , false );
			}
			
			// This path closes without calling the receiver.
			Close();
		}
		
	}
	
	void OnClickNo()
	{
		OnClose(false);
	}
	
	//クローズ
	void OnClose( bool _yes)
	{
		if( go_receiver != null && string.IsNullOrEmpty( receiver_fuc_name ) == false )
		{
			// The method is called by name with the Yes/No result as its argument.
			go_receiver.SendMessage(receiver_fuc_name, _yes);
		}
		Close();
	}
	
	//有無のポップアップ時の処理
	void OnUpdateFinished(bool is_error)
	{
		if( connectingPopup != null )
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		// The header is refreshed and true is reported even when is_error is set.
		Singleton< Header >.Instance.Refresh();
		
		OnClose(true);
	}

	/// <summary>
	/// ポップアップにタイトルを設定する
	/// </summary>
	/// <param name="_title">設定するタイトル</param>
	public void SetTitleText(string _title)
	{
		if( null != label_title )
		{
			label_title.text = _title;

			if( (null != go_header_arrow_L)&&(null != go_header_arrow_R) )
			{
				// -------------------
				// 矢印の位置調整
				float label_width = label_title.transform.localScale.x * label_title.relativeSize.x;
				// The arrows sit at ±(half the label width + 40). For example, a 200-wide title
				// puts them at -140 and 140.
				go_header_arrow_L.transform.localPosition = new Vector3( (((label_width/2f) + 40f) * -1), go_header_arrow_L.transform.localPosition.y, go_header_arrow_L.transform.localPosition.z );
				go_header_arrow_R.transform.localPosition = new Vector3(  ((label_width/2f) + 40f), 		 go_header_arrow_R.transform.localPosition.y, go_header_arrow_R.transform.localPosition.z );

			}			
		}
	}
	
	/// <summary>
	/// ポップアップにコメントを設定する
	/// </summary>
	/// <param name="_comment">設定するコメント文</param>
	public void SetCommentText(string _comment)
	{
		if( null != label_comment )
		{
			label_comment.text = _comment;
		}
	}
	
	/// <summary>
	/// ポップアップのYesNo終了時に呼び出す関数を登録する
	/// </summary>
	/// <param name="_go_receiver">呼び出し先となるゲームオブジェクト</param>
	/// <param name="_fuc_name">呼び出すオブジェクトの関数名</param>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;
	}

	/// <summary>
	/// 所持アイテム数が使用アイテム数より小さい場合のセットアップ
	/// </summary>
	/// <param name="_use_item"> 使用アイテム種類 </param>
	/// <param name="_use_count"> 使用アイテム数 </param>
	/// <param name="_remain_count"> 所持アイテム数 </param>
	public void SetUseItem( LdbUser.ItemId _use_item, int _use_count, int _remain_count )
	{
		use_item = _use_item;
		use_item_count = _use_count;
		remain_item_count = _remain_count;
	}
}
