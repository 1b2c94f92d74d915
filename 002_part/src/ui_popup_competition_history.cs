/*
 * Lists competition history rows under a total star count, and shrinks the window when the rows
 * need less height than the scroll area. Init sums the stars into the label and icon, then clones
 * a hidden template row for each entry, stacking the clones downward by the template's height. If
 * the stacked rows are shorter than the panel's clip height, it recomputes the window height and
 * repositions the header, contents and close button from the top edge. It ends by adding a drag
 * collider.
 */
using UnityEngine;

public class ui_popup_competition_history : OneButtonPopup
{
	public GameObject info_template;
	public UILabel total_star_label;
	public UIPanel scroll_panel;
	public Transform headder;
	public Transform contents;
	public Transform close_button;
	public Transform window;
	public UISprite star_sprite;

	public GameObject go_drag_collider;

	//============================================================================
	//初期化メソッド
	//============================================================================
	public void Init(LdbCompetition.HISTORY_INFO[] _history_info)
	{
		int total_star = 0;
		foreach (LdbCompetition.HISTORY_INFO data in _history_info)
		{
			total_star += data.star;
		}
		total_star_label.text = ("スター獲得総数：" + total_star.ToString());

		string star_sprite_name = UI_get_comm_datas.GetStarIconSprName(total_star, false);
		// The star icon is shown only when a sprite name comes back and the total is above zero;
		// otherwise the icon is hidden.
		if (!string.IsNullOrEmpty(star_sprite_name) && 0 < total_star)
		{
		    star_sprite.gameObject.SetActive(true);
			star_sprite.spriteName = star_sprite_name;
			star_sprite.MakePixelPerfect();
		}
		else
		{
			star_sprite.gameObject.SetActive(false);
		}


		// The template is measured once, and every row steps down by that same height.
		Bounds child_bounds = NGUIMath.CalculateRelativeWidgetBounds(info_template.transform.parent.transform, info_template.transform);
		float cur_y = 0f;

		for (int i = 0; i < _history_info.Length; ++i)
		{
			GameObject copy = UI_PDP_Utils.CopyGameObject(info_template, Vector3.zero, Vector3.one, info_template.transform.parent.gameObject, false, true);
			copy.SetActive(true);
			copy.transform.localPosition = new Vector3(copy.transform.localPosition.x, cur_y, copy.transform.localPosition.z);
			cur_y = cur_y - child_bounds.size.y;
			// The second argument is true only for the last row.
			copy.GetComponent<CompetitionHistoryInfoPartsController>().Init(_history_info[i], i == _history_info.Length - 1);

		}

		// The template itself stays in the hierarchy but hidden, so only the clones, which were
		// activated explicitly, appear as rows.
		info_template.SetActive(false);

		// When the rows are at least as tall as the clip range, the window keeps its size and the
		// rows scroll instead.
		if(scroll_panel.clipRange.w > Mathf.Abs(cur_y))
		{
			float ofs = 20f;

			Bounds h = NGUIMath.CalculateRelativeWidgetBounds(headder.parent.transform, headder);
			float h_y = h.size.y;

			float cont_y = Mathf.Abs(cur_y);

			Bounds ct = NGUIMath.CalculateRelativeWidgetBounds(close_button.parent.transform, close_button);
			float ct_y = ct.size.y;

			// For example, with ofs 20, header 60, two 100-high rows (cont_y 200) and a close
			// button 80 high, all_y = 20+60+20+200+20+80+20 = 420.
			float all_y = ofs + h_y + ofs + cont_y + ofs + ct_y + ofs;

			window.localScale = new Vector3(window.localScale.x, all_y, window.localScale.z);

			// Positions are measured down from the top edge at all_y / 2. With the numbers above,
			// the header goes to 210 - 40 = 170, contents to 210 - 380 = -170 and the close button
			// to 210 - 350 = -140.
			headder.localPosition = new Vector3(headder.localPosition.x, (all_y / 2) - (ofs + ofs), headder.localPosition.z);
			contents.localPosition = new Vector3(contents.localPosition.x, (all_y / 2) - (ofs + h_y + ofs + 280f), contents.localPosition.z);
			close_button.localPosition = new Vector3(close_button.localPosition.x, (all_y / 2) - (ofs + h_y + ofs + cont_y + ofs + 30f), close_button.localPosition.z);

		}


		//ドラッグエリア追加
		if (null != go_drag_collider)
		{
			NGUITools.AddWidgetCollider(go_drag_collider);
		}


	}
}
