/*
 * Runs a popup chain for when the friend list is full. It compares the user's friend limit with
 * the stored friend count and, if the list is full, asks whether to enlarge the limit. On yes, one
 * branch is picked in this order: the cap is already reached, an increase ticket is used, there
 * are too few golden balls (offer the shop), or golden balls are spent. Popups call back into this
 * object through target plus a method name string, so those private methods are reached only by
 * name and must keep their names. Each exit that ends the chain goes through DestroyMe, which
 * notifies the receiver set by SetMessageReceiver.
 */
using UnityEngine;

public class LackFriendStockSeqManager : SeqBase
{
	// 検査対象のパラメータ
	private const int NEED_GB_COUNT = 1;		// － 必要ゴールデンボール枚数
	private const int NEED_TICKET_COUNT = 1;	// － 必要「友人枠増加券」枚数

	private GameObject		go_receiver		= null;
	private string			receiver_fuc_name	= string.Empty;

	// Use this for initialization
	void Start()
	{
		StartSequence();
	}

	// シーケンス開始
	private void StartSequence()
	{
		LdbUser			ldb_user	= LDBManager.Instance.GetTable<LdbUser>();
		int				max			= ldb_user.Friend_max;
		LdbFriend		ldb_friend	= LDBManager.Instance.GetTable<LdbFriend>();
		// The list counts as full once the count reaches the limit. With Friend_max 50 and 50
		// stored friends the popup opens; with 49 the sequence ends at once.
		int				friend_count= ldb_friend.GetFriendStockCount();

		// 友人枠の不足チェック
		if( max <= friend_count ){
			// 「友人枠が足りません」ポップアップを作る
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_friend_stock", new Vector3(0.0f, 0.0f, -10.0f), this);
			if( null != go_popup ){
				YesNoButtonPopup	popup_yesno = go_popup.GetComponent<YesNoButtonPopup>();
				if( null != popup_yesno ){
					// The popup invokes these names on target, so the strings must match method
					// names of this class. A no answer ends the sequence.
					popup_yesno.target				= gameObject;
					popup_yesno.yesFunctionName		= "ClickYes_LOFS";
					popup_yesno.noFunctionName		= "DestroyMe";
				}
			}
		}
		else{
			// Even with no popup the receiver is still notified, so a caller gets its callback
			// whether or not anything was shown.
			DestroyMe();
		}
	}

	// ポップアップ「はい」が押された時の処理
	private void ClickYes_LOFS()
	{
		// 友人枠増加券枚数の検索
		LdbUser		ldb_user		= LDBManager.Instance.GetTable<LdbUser>();
		int			ticket			= LDBManager.Instance.GetTable<LdbUser>().Friend_max_increase_ticket;
		// The cap check comes first, so at the cap neither a ticket nor golden balls is offered,
		// even when the user holds them.
		if( ldb_user.Friend_max >= ldb_user.Friend_max_cap ){
			// 「友人枠の上限に達しました」ポップアップを作る
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_is_max", new Vector3(0.0f, 0.0f, -10.0f), this);
			if( null != go_popup ){
				OneButtonPopup	popup_oneb	= go_popup.GetComponent<OneButtonPopup>();
				if( null != popup_oneb ){
					// The one-button popup takes a delegate rather than a method name, so this
					// callback is bound at compile time.
					popup_oneb.onTouchButton		= this.ClickClose_FSIM; 
				}
			}
		}
		else if( NEED_TICKET_COUNT <= ticket ){
			// 友人枠増加券を消費するかどうか選ばせる
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_item", new Vector3(0.0f, 0.0f, -10.0f), this);
			if( null != go_popup ){
				ui_popup_friend_stock_extension_by_item	popup_yesno = go_popup.GetComponent<ui_popup_friend_stock_extension_by_item>();
				if( null != popup_yesno ){
					popup_yesno.target				= gameObject;
					popup_yesno.yesFunctionName		= "DestroyMe";
					// Declining goes back to StartSequence, which reads the friend count again
					// from the table before deciding what to show.
					popup_yesno.noFunctionName		= "ReturnToSeqStart";
				}
			}
		}
		else{
			// ゴールデンボール枚数の検索
			int		gb_count		= ldb_user.Golden_ball;

			// With NEED_GB_COUNT 1 this holds only when Golden_ball is 0 or less. With 0 balls,
			// SetGBCount receives the shortfall 1 - 0 = 1.
			if( NEED_GB_COUNT > gb_count ){
				// 「ゴールデンボールが足りません」ポップアップ画像を作る
				GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0.0f, 0.0f, -10.0f), this);
				if( null != go_popup ){
					ui_popup_lack_of_GB	popup_yesno = go_popup.GetComponent<ui_popup_lack_of_GB>();
					if( null != popup_yesno ){
						popup_yesno.target				= gameObject;
						popup_yesno.yesFunctionName		= "BuyGB";
						popup_yesno.noFunctionName		= "ReturnToSeqStart";
						popup_yesno.SetGBCount( NEED_GB_COUNT - gb_count );
					}
				}
			}
			else{
				// ゴールデンボールを消費するかどうか選ばせる
				GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_GB", new Vector3(0.0f, 0.0f, -10.0f), this);
				if( null != go_popup ){
					ui_popup_friend_stock_extension_by_GB	popup_yesno = go_popup.GetComponent<ui_popup_friend_stock_extension_by_GB>();
					if( null != popup_yesno ){
						popup_yesno.target				= gameObject;
						popup_yesno.yesFunctionName		= "DestroyMe";
						popup_yesno.noFunctionName		= "ReturnToSeqStart";
					}
				}
			}
		}
	}

	// 「友人枠の上限に達しました」ポップアップを閉じた時の処理
	private void ClickClose_FSIM()
	{
		// このオブジェクトを消す
		DestroyMe();
	}

	// 最初に戻る
	private void ReturnToSeqStart()
	{
		StartSequence();
	}

	// ゴールデンボール購入画面へ
	private void BuyGB()
	{
		// Reached by name from the yes button of the golden ball shortage popup. DestroyMe is not
		// called here, so the receiver gets no message from this path.
		ChangeSequence("ui_shop_GB", false, true);
	}

	// このオブジェクトを生成
	public static GameObject CreateMe()
	{
		GameObject		ret_obj		= null;

		// The parent is found by a fixed scene path, so creation works only while that gacha UI
		// clone exists under the 2D UI camera. Otherwise null is returned and nothing is added.
		GameObject		go_parent	= GameObject.Find("UI Root (2D)/UICamera/ui_gacha(Clone)");

		if( null != go_parent ){
			ret_obj = NGUITools.AddChild( go_parent, Resources.Load("Prefabs/UI_Parts/Gacha/LackFriendStockSeqManager") as GameObject );
			if( null != ret_obj ){
				// The manager sits at local z -9.9, while the popups it opens use z -10.
				ret_obj.transform.localPosition = new Vector3(0.0f, 0.0f, -9.9f);
			}
		}

		return ret_obj;
	}

	// このオブジェクトを消す
	public void DestroyMe()
	{
		// A message goes out only when both a target and a non-empty method name were set, and it
		// is sent before Destroy is requested.
		if( null != go_receiver && false == string.IsNullOrEmpty(receiver_fuc_name) ){
			go_receiver.SendMessage(receiver_fuc_name);
		}
		GameObject.Destroy(gameObject);
	}

	// メッセージ送信先を設定する
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		// Must be called in the same frame as CreateMe. Start may end the sequence at once, and a
		// receiver set later would miss that callback.
		go_receiver		= _go_receiver;
		receiver_fuc_name	= _fuc_name;
	}
}
