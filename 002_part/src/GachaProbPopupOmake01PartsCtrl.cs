/*
 * Sets the title and adds one row prefab per omake entry under go_prob_root, or under this object
 * when that is unset, each row row_height below the previous one.
 */
using UnityEngine;

/// <summary>
/// おまけの提供割合の1段: 見出しと、アイテムごとの行 (GachaProbPopupOmake02PartsCtrl) を上から並べる
/// </summary>
public class GachaProbPopupOmake01PartsCtrl : MonoBehaviour
{
	public UILabel		label_title;
	public GameObject	go_prob_root;		// 行を並べる親
	public GameObject	prefab_prob;		// GachaProbPopupOmake02PartsCtrl のプレハブ
	public float		row_height = 40f;

	public void Init(string title, LdbGacha.OmakeProbability[] omakes)
	{
		if (null != label_title) {
			label_title.text = title;
		}
		GameObject root = (null != go_prob_root) ? go_prob_root : gameObject;
		// A null omakes array adds no rows. A row that fails to instantiate is skipped but still
		// leaves its gap, because the position uses i.
		for (int i = 0; null != omakes && i < omakes.Length; i++) {
			GameObject go = NGUITools.AddChild(root, prefab_prob);
			if (null == go) {
				continue;
			}
			go.transform.localPosition = new Vector3(0f, -row_height * i, 0f);
			GachaProbPopupOmake02PartsCtrl ctrl = go.GetComponent<GachaProbPopupOmake02PartsCtrl>();
			if (null != ctrl) {
				ctrl.Init(omakes[i]);
			}
		}
	}
}
