using UnityEngine;

/// <summary>
/// 作戦(交代プラン)の1枠の設定. 選択肢のボタン (名前が選ぶ値: -1 なし, 100 攻撃重視, 101 守備重視, 0.. デッキの枠) を押すと
/// 受け取り先に値を送って閉じる
/// </summary>
public class seq_plan_settings : SeqPopup
{
	public GameObject go_items_root;		// 選択肢のボタンの親

	private GameObject	receiver;
	private string		receiver_func;

	/// <summary>
	/// _deck_type (スタメン/ベンチ) の枠の今の値 _select_id を選択中にして開く
	/// </summary>
	public void Init(GameObject _receiver, string _func, int _deck_type, int _select_id, LdbPlan.PlanData _plan, float _z)
	{
		receiver = _receiver;
		receiver_func = _func;
		Vector3 pos = transform.localPosition;
		pos.z = _z;
		transform.localPosition = pos;
		if (null == go_items_root) {
			return;
		}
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
		if (IsClosing || !int.TryParse(_item.name, out id)) {
			return;
		}
		Close();
		if (null != receiver) {
			receiver.SendMessage(receiver_func, id, SendMessageOptions.DontRequireReceiver);
		}
	}
}
