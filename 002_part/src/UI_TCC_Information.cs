/*
 * Builds the one-line text for a team colour condition and looks up, per deck position, the
 * condition a team colour sets. Init walks the parallel conditionType and conditionValue arrays,
 * adding one space-ended fragment per entry, then trims the end. Both static checks go through
 * GetCondition, which returns the first condition whose position matches.
 */
using UnityEngine;

/// <summary>
/// チームカラー詳細の装着条件1つ分の表示と、ポジションごとの条件判定
/// </summary>
public class UI_TCC_Information : MonoBehaviour
{
	public UILabel label_condition;

	/// <summary>
	/// Indexed by an ATTRIBUTE condition's value, 0 to 2. Any other value adds nothing to the text.
	/// </summary>
	private static readonly string[] attribute_name = { "パワー", "スピード", "テクニック" };

	public void Init(TeamColorData.Condition _condition)
	{
		string text = string.Empty;
		// conditionValue is read at the same index, so it must be at least as long as
		// conditionType. Types not handled below add nothing.
		for (int k = 0; k < _condition.conditionType.Length; k++) {
			int v = _condition.conditionValue[k];
			string club;
			switch (_condition.conditionType[k]) {
			case TeamColorData.ConditionType.ATTRIBUTE:
				// Example: value 1 adds "スピード属性 ".
				text += (0 <= v && v < attribute_name.Length) ? attribute_name[v] + "属性 " : string.Empty;
				break;
			case TeamColorData.ConditionType.RARITY:
				text += "★" + v + "以上 ";
				break;
			case TeamColorData.ConditionType.NATION:
				text += (0 <= v && v < LdbNationality.country_name.Length) ? LdbNationality.country_name[v].name + " " : string.Empty;
				break;
			case TeamColorData.ConditionType.CLUB:
				// A null table or a club id missing from it drops the entry instead of failing.
				text += (null != SkillData.clubTable && SkillData.clubTable.TryGetValue(v, out club)) ? club + " " : string.Empty;
				break;
			}
		}
		if (null != label_condition) {
			// Trim removes the space left by the last fragment. When no entry matched, the label
			// becomes empty.
			label_condition.text = text.Trim();
		}
	}

	/// <summary>
	/// チームカラー _team_color_id に _position の装着条件があるか
	/// </summary>
	public static bool CheckPositionCondition(int _position, int _team_color_id)
	{
		return null != GetCondition(_position, _team_color_id);
	}

	/// <summary>
	/// 今のデッキの _position の選手が、フォーメーションを問わずその条件に合うか
	/// </summary>
	public static bool IsTeamColorConditionWithoutFormation(int _position, int _team_color_id)
	{
		TeamColorData.Condition c = GetCondition(_position, _team_color_id);
		long[] ids = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck().player_mng_id;
		// A missing condition, no id array, a position outside the array or an empty slot (id 0 or
		// below) all count as not meeting the condition.
		if (null == c || null == ids || _position < 0 || _position >= ids.Length || 0 >= ids[_position]) {
			return false;
		}
		return SkillManager.IsConditionPlayer(c, UI_get_comm_datas.GetMasterId(ids[_position]));
	}

	private static TeamColorData.Condition GetCondition(int _position, int _team_color_id)
	{
		TeamColorData.Data data = (null != LoadTeamColor.Instance) ? LoadTeamColor.Instance.GetTeamColorInfo(_team_color_id) : null;
		if (null == data || null == data.conditions) {
			return null;
		}
		// Only the first condition for a position is used. Later ones with the same position are
		// never reached.
		foreach (TeamColorData.Condition c in data.conditions) {
			if (c.position == _position) {
				return c;
			}
		}
		return null;
	}
}
