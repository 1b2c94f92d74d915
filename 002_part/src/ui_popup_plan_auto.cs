/*
 * A yes/no confirmation whose body lists each plan row as a numbered starter and bench pair.
 */
using System.Text;

/// <summary>
/// 作戦(交代プラン)のオート設定の確認. 設定される入れ替えの一覧を本文に出す
/// </summary>
public class ui_popup_plan_auto : ui_popup_message_yesno
{
	public void SetPlanData(LdbPlan.PlanData _plan)
	{
		StringBuilder sb = new StringBuilder("次の内容で設定します\n");
		for (int i = 0; i < _plan.player.Length; i++) {
			sb.AppendFormat("\n{0}. {1} ⇔ {2}", i + 1, Name(_plan.player[i].stamen_deck_ids), Name(_plan.player[i].bench_deck_ids));
		}
		SetMessage(sb.ToString());
	}

	private static string Name(int _id)
	{
		// Special index values map to words. Any other id is a 0-based deck slot shown 1-based, so
		// 4 becomes "5番".
		switch ((LdbPlan.eINDEX_TYPE)_id) {
		case LdbPlan.eINDEX_TYPE.OFFENCE:	return "攻撃重視";
		case LdbPlan.eINDEX_TYPE.DEFENCE:	return "守備重視";
		case LdbPlan.eINDEX_TYPE.NONE:		return "なし";
		case LdbPlan.eINDEX_TYPE.WARNING:	return "設定不可";
		}
		return (_id + 1).ToString() + "番";
	}
}
