using UnityEngine;
using System;

/// <summary>
/// 編成画面のピッチのエリア表示. 選手をドラッグしている間、得意エリアの色分け(基底クラス)に加えて、
/// 今いるエリアの線 (子の "Line_" + エリア名) を出す
/// </summary>
public class UI_PH_AreaManager : UI_PDP_AreaManager
{
	/// <summary>
	/// エリアの色分けをすべて消す
	/// </summary>
	public void Clear()
	{
		foreach (GameObject go in go_area) {
			if (null != go) {
				go.SetActive(false);
			}
		}
		if (null != go_area_lsmf_d) {
			go_area_lsmf_d.SetActive(false);
		}
		if (null != go_area_rsmf_d) {
			go_area_rsmf_d.SetActive(false);
		}
	}

	/// <summary>
	/// エリアの線をすべて消す
	/// </summary>
	public void ClearLines()
	{
		SetLines(UI_formation_datas.E_AREA.MAX);
	}

	/// <summary>
	/// 指定エリアの線だけを出す (MAX ならどれも出さない)
	/// </summary>
	public void SetLines(UI_formation_datas.E_AREA _area)
	{
		for (int i = 0; i < Convert.ToInt32(UI_formation_datas.E_AREA.MAX); i++) {
			Transform line = transform.Find("Line_" + dic_keys[i]);
			if (null != line) {
				line.gameObject.SetActive(i == Convert.ToInt32(_area));
			}
		}
	}
}
