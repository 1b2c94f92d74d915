/*
 * Handles a shortage of player slots. StartSequence adds the number of players the caller is about
 * to add to the result of CheckPlayerMaxOver and, if the sum is positive, asks whether to expand.
 * Yes leads to a cap-reached, ticket, golden-ball-shortage or golden-ball branch, while no opens a
 * train, awaken or sell menu whose back button either restarts the check or ends the sequence. The
 * settings given to CreateMe live in static fields, so every instance shares them and the next
 * CreateMe call overwrites them. Popups call back by method name.
 */
using UnityEngine;

public class LackPlayerStockSeqManager : SeqBase
{
	// 検査対象のパラメータ
	private const int NEED_GB_COUNT = 1;		// － 必要ゴールデンボール枚数
	private const int NEED_TICKET_COUNT = 1;	// － 必要「選手枠増加券」枚数

	/// <summary>
	/// Becomes true only when CreateMe actually instantiates the prefab. DestroyMe and OnDestroy
	/// clear it, so IsWorking reports whether such an instance is still alive.
	/// </summary>
	private static bool	is_working				= false;
	public static bool IsWorking() { return is_working; }

	// この呼び出し元で加算を期待する選手枠
	private static int	increase_player_count	= 0;

	// シーケンス終了の時は「育成・売却」メニューも抜けるか
	private static bool	is_end_at_ikb_finish = false;

	// ポップアップ絵の場所
	private static float pos_z = -10.0f;

	private GameObject		go_receiver		= null;
	private string			receiver_fuc_name	= string.Empty;

	// Use this for initialization
	void Start()
	{
		StartSequence();
	}

	/// <summary>
	/// Clears the flag even when the object is destroyed without going through DestroyMe.
	/// </summary>
	private void OnDestroy()
	{
		is_working= false;
	}

	// シーケンス開始
	private void StartSequence()
	{
		LdbUser							ldb_user	= LDBManager.Instance.GetTable<LdbUser>();

		// If CheckPlayerMaxOver returns -2 and 3 players are incoming, over_num is 1 and the popup
		// opens; with -3 it is 0 and the sequence ends.
		int over_num = ldb_user.CheckPlayerMaxOver() + increase_player_count;

		if( 0 < over_num ){
			// 「選手枠が足りません」ポップアップを作る
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_player_stock", new Vector3(0.0f, 0.0f, pos_z), this);
			if( null != go_popup ){
				ui_popup_lack_of_player_stock	popup_yesno = go_popup.GetComponent<ui_popup_lack_of_player_stock>();
				if( null != popup_yesno ){
					// The popup text gets the incoming count, not over_num.
					popup_yesno.SetContentsText(increase_player_count);
					popup_yesno.target				= gameObject;
					popup_yesno.yesFunctionName		= "ClickYes_LOPS";
					popup_yesno.noFunctionName		= "ClickNo_LOPS";
				}
			}
		}
		else{
			DestroyMe();
		}
	}

	// ポップアップ「はい」が押された時の処理
	private void ClickYes_LOPS()
	{
		int								ticket		= LDBManager.Instance.GetTable<LdbUser>().Player_max_increase_ticket;
		LdbUser							ldb_user	= LDBManager.Instance.GetTable<LdbUser>();
		int								max			= ldb_user.Player_max_cap;
		int								my_max		= ldb_user.Player_max;

		// Checked first, so at Player_max_cap no ticket or golden ball option is offered. Closing
		// this notice leads into the same sell menu as answering no.
		if( my_max >= max ){
			// 「選手枠の上限に達しました」ポップアップを作る
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_stock_is_max", new Vector3(0.0f, 0.0f, pos_z), this);
			if( null != go_popup ){
				OneButtonPopup	popup_oneb	= go_popup.GetComponent<OneButtonPopup>();
				if( null != popup_oneb ){
					popup_oneb.onTouchButton		= this.ClickNo_LOPS; 
				}
			}
		}
		else if( ticket >= NEED_TICKET_COUNT ){
			// 選手枠増加券を消費するかどうか選ばせる
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_stock_extension_by_item", new Vector3(0.0f, 0.0f, pos_z), this);
			if( null != go_popup ){
				ui_popup_player_stock_extension_by_item	popup_yesno = go_popup.GetComponent<ui_popup_player_stock_extension_by_item>();
				if( null != popup_yesno ){
					popup_yesno.target				= gameObject;
					// After a ticket is used, ClickYes_PSEB_I checks the overflow again, so the
					// chain repeats while over_num stays above 0.
					popup_yesno.yesFunctionName		= "ClickYes_PSEB_I";
					popup_yesno.noFunctionName		= "ReturnToSeqStart";
				}
			}
		}
		else{
			// ゴールデンボール枚数の検索
			LdbUser							ldb_user_gb	= LDBManager.Instance.GetTable<LdbUser>();
			int		gb_count		= ldb_user_gb.Golden_ball;

			if( NEED_GB_COUNT > gb_count ){
				// 「ゴールデンボールが足りません」ポップアップ画像を作る
				GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0.0f, 0.0f, pos_z), this);
				if( null != go_popup ){
					ui_popup_lack_of_GB	popup_yesno = go_popup.GetComponent<ui_popup_lack_of_GB>();
					if( null != popup_yesno ){
						popup_yesno.target				= gameObject;
						popup_yesno.yesFunctionName		= "BuyGB";
						popup_yesno.noFunctionName		= "ReturnToSeqStart";
						// With NEED_GB_COUNT 1 and 0 balls, the popup is told the shortfall is 1.
						popup_yesno.SetGBCount( NEED_GB_COUNT - gb_count );
					}
				}
			}
			else{
				// ゴールデンボールを消費するかどうか選ばせる
				GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_stock_extension_by_GB", new Vector3(0.0f, 0.0f, pos_z), this);
				if( null != go_popup ){
					ui_popup_player_stock_extension_by_GB	popup_yesno = go_popup.GetComponent<ui_popup_player_stock_extension_by_GB>();
					if( null != popup_yesno ){
						popup_yesno.target				= gameObject;
						popup_yesno.yesFunctionName		= "ClickYes_PSEB_GB";
						popup_yesno.noFunctionName		= "ReturnToSeqStart";
					}
				}
			}
		}
	}

	// ポップアップ「いいえ」が押された時の処理（「育成・覚醒・売却」メニューを開く）
	private void ClickNo_LOPS()
	{
		GameObject	ret_obj	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_ikuksei_kakusei_baikyaku", new Vector3(0.0f, 0.0f, pos_z), this);

		if( null != ret_obj ){
			ui_popup_ikusei_kakusei_baikyaku	popup_medal_n	= ret_obj.GetComponent<ui_popup_ikusei_kakusei_baikyaku>();
			if( null != popup_medal_n ){
				popup_medal_n.SetContentsText(increase_player_count);
				popup_medal_n.target			= gameObject;
				// By default, back restarts the slot check. With is_end_at_ikb_finish passed as
				// true to CreateMe, back ends the sequence and notifies the receiver instead.
				popup_medal_n.backFunctionName	= false == is_end_at_ikb_finish ? "ReturnToSeqStart" : "DestroyMe";
			}
		}
	}

	// 最初に戻る
	private void ReturnToSeqStart()
	{
		StartSequence();
	}

	// 選手枠増加券で拡張した後の処理
	private void ClickYes_PSEB_I()
	{
		LdbUser		ldb_user		= LDBManager.Instance.GetTable<LdbUser>();
		// Reads the user table again. If the sum is still above 0 the shortage popup is shown
		// again; otherwise the sequence ends.
		int			over_num		= ldb_user.CheckPlayerMaxOver() + increase_player_count;

		if( 0 < over_num ){
			ReturnToSeqStart();
		}
		else{
			DestroyMe();
		}
	}

	// ゴールデンボールで拡張した後の処理
	private void ClickYes_PSEB_GB()
	{
		LdbUser		ldb_user	= LDBManager.Instance.GetTable<LdbUser>();
		// Includes the incoming count, like the ticket path.
		int			over_num	= ldb_user.CheckPlayerMaxOver() + increase_player_count;

		if( 0 < over_num ){
			ReturnToSeqStart();
		}
		else{
			DestroyMe();
		}
	}

	// ゴールデンボール購入画面へ
	private void BuyGB()
	{
		ChangeSequence("ui_shop_GB", false, true);
	}

	// このオブジェクトを生成
	// _increase_player_count	: この呼び出し元で選手所持枠を加算するかどうか
	// _pos_z					: ポップアップ絵の場所
	// _is_end_at_ikb_finish	：シーケンス終了の時は「育成・売却」メニューも抜けるか
	public static GameObject CreateMe(GameObject _go_parent, int _increase_player_count = 0, float _pos_z = -10.0f, bool _is_end_at_ikb_finish = false)
	{
		GameObject		ret_obj		= null;

		// These statics are written before the parent is checked, so they change even when nothing
		// is created. They stay in effect until the next CreateMe call.
		increase_player_count	= _increase_player_count;
		pos_z					= _pos_z;
		is_end_at_ikb_finish	= _is_end_at_ikb_finish;

		GameObject		go_parent	= _go_parent;

		if( null != go_parent ){
			ret_obj = NGUITools.AddChild( go_parent, Resources.Load("Prefabs/UI_Parts/Gacha/LackPlayerStockSeqManager") as GameObject );
			if( null != ret_obj ){
				ret_obj.transform.localPosition = new Vector3(0.0f, 0.0f, -9.9f);
				// Set only after the prefab was actually added, so a null parent or a failed load
				// leaves the flag untouched.
				is_working				= true;
			}
		}

		return ret_obj;
	}

	// このオブジェクトを消す
	public void DestroyMe()
	{
		// The flag is cleared before SendMessage, so a receiver that checks IsWorking during the
		// callback already sees false.
		is_working				= false;

		if( null != go_receiver && false == string.IsNullOrEmpty(receiver_fuc_name) ){
			go_receiver.SendMessage(receiver_fuc_name);
		}
		GameObject.Destroy(gameObject);
	}

	// メッセージ送信先を設定する
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		go_receiver		= _go_receiver;
		receiver_fuc_name	= _fuc_name;
	}
}
