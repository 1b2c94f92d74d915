/*
 * Checks whether the incoming players would exceed the absolute player limit. It reacts only when
 * Player_max has reached Player_max_cap and CheckPlayerMaxCapOver plus the incoming count is
 * positive, and then opens a train, awaken or sell menu set up with the incoming count. The menu's
 * back button, like the no-overflow case, ends the sequence through DestroyMe, which notifies the
 * receiver. The incoming count is static and set by CreateMe.
 */
using UnityEngine;

public class LackTotalPlayerStockSeqManager : SeqBase
{
	private static bool	is_working				= false;
	public static bool IsWorking() { return is_working; }

	// この呼び出し元で加算を期待する選手枠
	private static int	increase_player_count	= 0;

	private GameObject		go_receiver		= null;
	private string			receiver_fuc_name	= string.Empty;

	// Use this for initialization
	void Start()
	{
		StartSequence();
	}

	private void OnDestroy()
	{
		is_working= false;
	}

	// シーケンス開始
	private void StartSequence()
	{
		// 自分の選手上限枠 と　自分の選手上限プロフィールをDBから取得し上限を超えているかチェック
		LdbUser							ldb_user	= LDBManager.Instance.GetTable<LdbUser>();
		int player_max_cap	= ldb_user.Player_max_cap;		// 現在の選手保有上限プロフィール数
		int player_max		= ldb_user.Player_max;			// 現在の選手保有上限枠数
		// Both conditions must hold. With player_max 100 and player_max_cap 200, the object ends
		// at once whatever total_over_num is.
		int total_over_num	= ldb_user.CheckPlayerMaxCapOver() + increase_player_count; // 上限数超えていたら 正になる

		// 最大枠限界チェック
		if( player_max >= player_max_cap && 0 < total_over_num ){
			// 「選手の保有最大枠最大値に達しました」ポップアップを作る
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_ikuksei_kakusei_baikyaku_by_total_over", new Vector3(0.0f, 0.0f, -10.0f), this);
			if( null != go_popup ){
				ui_popup_ikusei_kakusei_baikyaku_by_total_over	popup_tpfin	= go_popup.GetComponent<ui_popup_ikusei_kakusei_baikyaku_by_total_over>();
				if( null != popup_tpfin ){
					popup_tpfin.Init(increase_player_count);
					// 戻る
					popup_tpfin.target			= gameObject;
					// Back ends the sequence and does not run the check again.
					popup_tpfin.backFunctionName	= "ReturnToParent";
				}
			}
		}
		else{
			DestroyMe();
		}
	}

	// 最初に戻る
	private void ReturnToSeqStart()
	{
		StartSequence();
	}

	// 親に戻る
	private void ReturnToParent()
	{
		DestroyMe();
	}

	// このオブジェクトを生成
	public static GameObject CreateMe(GameObject _go_parent, int _increase_player_count)
	{
		GameObject		ret_obj		= null;

		// Written before the parent is checked, so the value changes even when nothing is created.
		increase_player_count	= _increase_player_count;

		GameObject		go_parent	= _go_parent;

		if( null != go_parent ){
			ret_obj = NGUITools.AddChild( go_parent, Resources.Load("Prefabs/UI_Parts/Gacha/LackTotalPlayerStockSeqManager") as GameObject );
			if( null != ret_obj ){
				ret_obj.transform.localPosition = new Vector3(0.0f, 0.0f, -9.9f);
				is_working				= true;
			}
		}

		return ret_obj;
	}

	// このオブジェクトを消す
	public void DestroyMe()
	{
		// Cleared before the message is sent, so the receiver already sees IsWorking as false.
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
