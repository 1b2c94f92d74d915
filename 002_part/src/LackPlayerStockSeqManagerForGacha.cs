/*
 * Before a gacha draw, checks whether the incoming players would overflow the player slots and, if
 * so, asks whether to draw anyway. The caller's receiver method is then sent a RETURN_STATUS. The
 * incoming count and popup depth are static and are set by CreateMe, and is_working marks a live
 * instance.
 */
using UnityEngine;

public class LackPlayerStockSeqManagerForGacha : SeqBase
{
	/// <summary>
	/// Sent as the SendMessage argument. DO_GACHA means the user confirmed the draw despite the
	/// shortage. ANOTHER covers both a refusal and the case where there was no overflow at all.
	/// </summary>
	public enum RETURN_STATUS
	{
		DO_GACHA,
		ANOTHER,
	};


	private static bool	is_working				= false;
	public static bool IsWorking() { return is_working; }

	// この呼び出し元で加算を期待する選手枠
	private static int	increase_player_count	= 0;

	// ポップアップ絵の場所
	private static float pos_z = -10.0f;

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
		LdbUser							ldb_user	= LDBManager.Instance.GetTable<LdbUser>();

		// For example, a CheckPlayerMaxOver result of 0 with 1 incoming player gives 1, so the
		// confirmation opens; a result of -1 gives 0, and ANOTHER is sent at once.
		int over_num = ldb_user.CheckPlayerMaxOver() + increase_player_count;

		if( 0 < over_num ){
			// 「選手保有枠不足です!」確認ポップアップを作る
			GameObject	go_popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_confirm", new Vector3(0.0f, 0.0f, pos_z), this);
			if( null != go_popup ){
				string str = "選手枠を拡大せずに\nガチャを引きますか？\n余剰選手は\nプレゼントBOXへ送られます。";
				go_popup.GetComponent<ui_popup_confirm>().message.text = str;
				go_popup.GetComponent<ui_popup_confirm>().SetTitle("選手保有枠不足です!");
				// The popup prefab is expected to carry ui_popup_confirm, YesNoButtonPopup and
				// ResizePopup, since each GetComponent result is used without a null check.
				go_popup.GetComponent<YesNoButtonPopup>().target				= gameObject;
				go_popup.GetComponent<YesNoButtonPopup>().yesFunctionName		= "ClickYes_StartGacha";
				go_popup.GetComponent<YesNoButtonPopup>().noFunctionName		= "ClickNo_StartGacha";

				// サイズ再考
				go_popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
		else{
			DestroyMe(RETURN_STATUS.ANOTHER);
		}
	}

	// ガチャを引く処理
	private void ClickYes_StartGacha()
	{
		DestroyMe(RETURN_STATUS.DO_GACHA);
	}

	// 戻る
	private void ClickNo_StartGacha()
	{
		DestroyMe(RETURN_STATUS.ANOTHER);
	}

	// このオブジェクトを生成
	// _increase_player_count	: この呼び出し元で選手所持枠を加算するかどうか
	// _pos_z					: ポップアップ絵の場所
	public static GameObject CreateMe(GameObject _go_parent, int _increase_player_count = 0, float _pos_z = -10.0f)
	{
		GameObject		ret_obj		= null;

		increase_player_count	= _increase_player_count;
		pos_z					= _pos_z;

		GameObject		go_parent	= _go_parent;

		if( null != go_parent ){
			ret_obj = NGUITools.AddChild( go_parent, Resources.Load("Prefabs/UI_Parts/Gacha/LackPlayerStockSeqManagerForGacha") as GameObject );
			if( null != ret_obj ){
				ret_obj.transform.localPosition = new Vector3(0.0f, 0.0f, -9.9f);
				is_working				= true;
			}
		}

		return ret_obj;
	}

	// このオブジェクトを消す
	public void DestroyMe(RETURN_STATUS _ret_status = RETURN_STATUS.ANOTHER)
	{
		is_working				= false;

		if( null != go_receiver && false == string.IsNullOrEmpty(receiver_fuc_name) ){
			// The status is the single SendMessage argument, so the receiver's method must accept
			// a RETURN_STATUS parameter.
			go_receiver.SendMessage(receiver_fuc_name, _ret_status);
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
