/*
 * Fills one phase's ranking-history panel with that phase's name as the title. If the phase is not
 * final and still waiting, it only shows a mask with the given text. Otherwise it lays out one
 * banner per entrant in rank order and, outside the final phase, places a border line labelled
 * with the advance rank. A coroutine then sizes the parent's collider to the laid-out banners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RepresentRankingHistoryContents : MonoBehaviour {
    // タイトルラベル
    public UILabel		titleLabel;

	// バナープレハブ
	public GameObject bannerPrefab;
	// プレハブ配置オブジェクト
	public GameObject bannerParent;

	// 境界線オブジェクト
	public GameObject borderLine;
	// 境界線オブジェクト(L)
	public UISprite borderLineL;
	// 境界線オブジェクト(R)
	public UISprite borderLineR;

	// 集計中のマスクオブジェクト
	public GameObject mask;
	// マスクテキスト（集計中・開催待ち）
	public UILabel label_mask_text;

	/**
	 * 初期化
	 */
	public void init(LdbRepresent.RANK_HISTORY.RANK_INFO _info, int _user_id, bool _is_final_phase, String _next_phase_name, string _mask_text) {

		titleLabel.text = _info.phase_name;

		if (!_is_final_phase && _info.user_status == LdbRepresent.RankingStreaningStatus.Waiting) {
			// 集計中の場合はマスク表示
			label_mask_text.text = _mask_text;
			mask.SetActive(true);
			return;

		} else {

			List<LdbRepresent.RepresentAdversary> list = new List<LdbRepresent.RepresentAdversary>();
			foreach (LdbRepresent.RepresentAdversary data in _info.ranking_data) {
				// Entries with user_id -1 get no banner and take no slot.
				if (data.user_id == -1) {
					continue;
				}
				list.Add(data);
			}
			list.Sort((a, b) => a.order - b.order);
			// In the final phase this starts true, so no border line is ever placed.
			bool is_lineSet = _is_final_phase;
			// Walking from the worst rank upward lets the first entry within border_rank be the
			// lowest one that advances. For example, with border_rank 3 and orders 1–5, the line
			// goes in at i=2, at -528.
			for (int i = list.Count - 1; i >= 0; --i) {
				LdbRepresent.RepresentAdversary data = list[i];
				if (!is_lineSet && data.order <= _info.border_rank) {
					// 境界線の設定
					borderLine.SetActive(true);
					// Banners already created here sit below the line (orders 4 and 5 in the
					// example), so they are shifted down by the line's height plus its y offset.
					foreach(Transform trans in bannerParent.transform){
						// 境界線の下にあるアイテムを少し下に下げる
						if(!trans.gameObject.Equals(borderLine)){
							Vector3 pos = trans.localPosition;
							pos.y = pos.y - (NGUIMath.CalculateRelativeWidgetBounds(borderLine.transform).size.y + borderLine.transform.localPosition.y);
							trans.localPosition = pos;
						}
					}
					UILabel label = borderLine.GetComponentInChildren<UILabel>();
					label.text = " " + _info.border_rank + "位以上で" + _next_phase_name + "進出 ";
					label.pivot = UIWidget.Pivot.Left;
					// Each side line's x scale is its distance to the label's position, measured
					// with the label pivoted to the matching edge. The pivot is reset to Center
					// afterwards.
					float width = Mathf.Abs(borderLineL.transform.localPosition.x - label.transform.localPosition.x) ;
					borderLineL.transform.localScale = new Vector3(width, 1.0f, 1.0f);
					label.pivot = UIWidget.Pivot.Right;
					width = Mathf.Abs(borderLineR.transform.localPosition.x - label.transform.localPosition.x);
					borderLineR.transform.localScale = new Vector3(width, 1.0f, 1.0f);
					label.pivot = UIWidget.Pivot.Center;
					borderLine.transform.localPosition = new Vector3(0, (float)(-BANNER_HEIGHT * (i + 1)), 0f);
					is_lineSet = true;
				}

				// 表示アイテムの生成
				GameObject banner = NGUITools.AddChild(this.bannerParent, this.bannerPrefab);
				banner.transform.localPosition = new Vector3(0, (float)(-BANNER_HEIGHT * i), 0f);
				banner.GetComponent<RepresentRankingBannerSimple>().Init(data, _info.border_rank, _is_final_phase, data.user_id == _user_id, _is_final_phase);

			}

			StartCoroutine("_initCollider");

		}

	}

	const float BANNER_HEIGHT = 176f;

	// コライダー情報の更新
	private IEnumerator _initCollider() {
		BoxCollider collider = bannerParent.GetComponent<BoxCollider>();
		if (collider != null) {
			// Measuring is delayed one frame, until the banners added this frame are in place.
			yield return null;
			float height = NGUIMath.CalculateRelativeWidgetBounds(bannerParent.transform).size.y;
			// Banners extend downward from the parent's origin, so the collider's center is half
			// the height below it.
			collider.center = new Vector3(0, -height * 0.5f, 0);
			collider.size = new Vector3(UiConfig.SCREEN_WIDTH, height, 0);
		}
	}

}
