/*
 * Places a mark for each position from normalized formation coordinates and colors it by its
 * condition state. A mark with no condition is hidden unless the whole formation is shown.
 */
using UnityEngine;

/// <summary>
/// チームカラー詳細のフォーメーション図. 11のポジションの印を置き、装着条件の判定で色を変える
/// </summary>
public class UI_TCC_Formation : MonoBehaviour
{
	public enum AreaCondition
	{
		NONE,			// 条件なし
		MATCH_FREE,		// 条件あり (判定しない)
		MATCH_SUCCESS,	// 条件に合う
		MATCH_FAIL,		// 条件に合わない
	}

	public Vector2		field_size = new Vector2(400f, 500f);
	public UISprite[]	sp_marks = new UISprite[UI_formation_datas.USER_PLAYER_MAX];
	/// <summary>
	/// Indexed by the AreaCondition value cast to int, so this array's order must match the enum.
	/// </summary>
	public Color[]		condition_colors = { Color.gray, Color.white, Color.green, Color.red };	// AreaCondition の順

	/// <summary>
	/// _positions が空(フォーメーション指定なし)なら印の位置はそのまま
	/// </summary>
	public void Init(int _formation_id, UI_formation_datas.s_position_data[] _positions, AreaCondition[] _conditions, bool _is_all_player_formation)
	{
		for (int i = 0; i < sp_marks.Length; i++) {
			if (null == sp_marks[i]) {
				continue;
			}
			if (null != _positions && i < _positions.Length) {
				// Coordinates are scaled by half the field size, so 1 reaches the edge. Example: x
				// 0.5 on a width of 400 gives 100, which is then snapped to the grid.
				Vector3 pos = new Vector3(_positions[i].position_x * (field_size.x / 2), _positions[i].position_y * (field_size.y / 2), 0f);
				sp_marks[i].transform.localPosition = UI_formation_datas.AdjustGrid(pos);
			}
			AreaCondition c = (null != _conditions && i < _conditions.Length) ? _conditions[i] : AreaCondition.NONE;
			sp_marks[i].color = condition_colors[(int)c];
			sp_marks[i].gameObject.SetActive(_is_all_player_formation || AreaCondition.NONE != c);
		}
	}
}
