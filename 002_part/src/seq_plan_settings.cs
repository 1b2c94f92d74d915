/*
 * Fills go_items_root with player icons from PlanPlayerList and marks the item whose name equals
 * the current value. A press becomes one message to the receiver. Option buttons and player icons
 * both end in Decide, which closes the popup before sending.
 */
using UnityEngine;

/// <summary>
/// 作戦(交代プラン)の1枠の設定. 選択肢のボタン (名前が選ぶ値: -1 なし, 100 攻撃重視, 101 守備重視) と、PlanPlayerList が作る
/// 選手 (スタメンはポジション順、ベンチはデッキ順. 名前がデッキの枠) を押すと受け取り先に値を送って閉じる
/// </summary>
public class seq_plan_settings : SeqPopup
{
	public GameObject go_items_root;		// 選択肢のボタンの親

	private GameObject	receiver;
	private string		receiver_func;
	private PlanPlayerList	player_list = new PlanPlayerList();

	/// <summary>
	/// _deck_type (スタメン/ベンチ) の枠の今の値 _select_id を選択中にして開く
	/// </summary>
	public void Init(GameObject _receiver, string _func, int _deck_type, int _select_id, LdbPlan.PlanData _plan, float _z)
	{
		receiver = _receiver;
		receiver_func = _func;
		// Only z changes, so the popup stacks at the depth the caller chose.
		Vector3 pos = transform.localPosition;
		pos.z = _z;
		transform.localPosition = pos;
		if (null == go_items_root) {
			return;
		}
		// 選手: ほかの行で設定済みの選手はマスクして押せなくする
		player_list.CreateList(_deck_type, _select_id, LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck(), _plan);
		for (int i = 0; i < player_list.GetLength(); i++) {
			// Entries with no player (id 0 or below) get no icon.
			if (0 >= player_list.GetMngId(i)) {
				continue;
			}
			GameObject item = NGUITools.AddChild(go_items_root);
			// The item name carries the deck slot, which OnClickItem would parse back as the
			// chosen value.
			item.name = player_list.GetDeckIndex(i).ToString();
			PlanPlayerIcon icon = GetComponent<PlanIconManager>().CreateIcon(item).GetComponent<PlanPlayerIcon>();
			icon.SetPlayerIcon(gameObject, item, player_list.GetMngId(i));
			if ((int)LdbPlan.DeckType.STAMEN == _deck_type) {
				icon.SetPosition(player_list.GetArea(i));
			}
			icon.SetMask(player_list.GetIsPlanSet(i));
			icon.SetCollider(!player_list.GetIsPlanSet(i));
		}
		// The Selected mark is matched by name, so it covers both the option buttons and the new
		// icons. With _select_id -1, only the "none" button is marked.
		foreach (Transform item in go_items_root.transform) {
			Transform mark = item.Find("Selected");
			if (null != mark) {
				mark.gameObject.SetActive(item.name == _select_id.ToString());
			}
		}
	}

	void OnClickItem(GameObject _item)
	{
		int id;
		// Items whose name is not a number are ignored.
		if (int.TryParse(_item.name, out id)) {
			Decide(id);
		}
	}

	// 選手アイコン (PlanPlayerIcon が管理IDで呼ぶ): その選手のデッキの枠
	void OnClickPlayerIcon(long _player_mng_id)
	{
		// A management id that is not in the list does nothing.
		for (int i = 0; i < player_list.GetLength(); i++) {
			if (_player_mng_id == player_list.GetMngId(i)) {
				Decide(player_list.GetDeckIndex(i));
				return;
			}
		}
	}

	private void Decide(int id)
	{
		// A second press while the popup is closing sends nothing.
		if (IsClosing) {
			return;
		}
		Close();
		if (null != receiver) {
			receiver.SendMessage(receiver_func, id, SendMessageOptions.DontRequireReceiver);
		}
	}
}
