/*
 * Stacks one section prefab per probability table under tr_probability_root, or under this
 * transform when that is unset, placing each at the running offset_y. After a section is
 * initialised, Stack measures its widget bounds and moves offset_y down by that height plus a gap,
 * so sections of different heights do not overlap.
 */
using UnityEngine;

/// <summary>
/// ガシャの提供割合表示. 段(確率テーブル)ごとに GachaProbPopup01PartsCtrl を作り、上から順に積む
/// </summary>
public class GachaProbabilityViewController : MonoBehaviour
{
	public Transform	tr_probability_root;	// 段を積む親
	public GameObject	prefab_prob;			// GachaProbPopup01PartsCtrl のプレハブ

	/// <summary>
	/// Neither Init overload resets this value, so a second Init continues below the sections
	/// already added.
	/// </summary>
	private float offset_y = 0.0f;

	public void Init(LdbGacha.Gacha gacha_data, LdbGacha.PROBABILITY_DETAIL prob_detail)
	{
		int count = prob_detail.probabilities.Length;
		for (int i = 0; i < count; i++)
		{
			GachaProbPopup01PartsCtrl ctrl = AddParts();
			if (null != ctrl)
			{
				// 最後の段の下には仕切りを出さない
				ctrl.Init(i, gacha_data, prob_detail, i < count - 1, count);
			}
			Stack(ctrl);
		}
	}

	/// <summary>
	/// デイリーガシャ. type 0 は単一の確率、1 はラインナップごとの確率
	/// </summary>
	public void Init(LdbGacha.DAILY_GACHA gacha_data, LdbGacha.DAILY_PROBABILITY_DETAIL prob_detail, int type)
	{
		// Type 0 builds a single section; any other type builds one section per lineup_probability
		// entry.
		int count = (type == 0) ? 1 : prob_detail.lineup_probability.Length;
		for (int i = 0; i < count; i++)
		{
			GachaProbPopup01PartsCtrl ctrl = AddParts();
			if (null != ctrl)
			{
				ctrl.Init(i, gacha_data, prob_detail, false, count, type);
			}
			Stack(ctrl);
		}
	}

	private GachaProbPopup01PartsCtrl AddParts()
	{
		Transform root = (null != tr_probability_root) ? tr_probability_root : transform;
		GameObject go = NGUITools.AddChild(root.gameObject, prefab_prob);
		if (null == go)
		{
			return null;
		}
		// Only y is set, so the prefab keeps its own x and z.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, offset_y, go.transform.localPosition.z);
		return go.GetComponent<GachaProbPopup01PartsCtrl>();
	}

	private void Stack(GachaProbPopup01PartsCtrl ctrl)
	{
		if (null == ctrl)
		{
			return;
		}
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ctrl.transform.parent, ctrl.transform);
		// For example, a section 300 high moves the offset from 0 to -320.
		offset_y -= bounds.size.y + 20.0f;
	}
}
