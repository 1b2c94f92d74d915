/*
 * Fills one row of a probability list: the name label capped at 400 width, the chance as a
 * three-decimal percentage, and the new marker toggled; the overloads differ by colouring the row
 * or adding a lineup number.
 */
using UnityEngine;

public class GachaProbPopup03PartsCtrl : MonoBehaviour
{
	public UILabel label_name;
	public UILabel label_prob;
	public GameObject go_new;
	public UILabel label_lineupnum;

	public GachaProbPopup03PartsCtrl()
	{
	}

	public void Init(string name, double probability, bool show_new)
	{
		label_name.text = name;
		UI_PDP_Utils.SetUILabelWidth(label_name, 400f);
		// F3 rounds to three decimals, so 12.34567 shows as "12.346%".
		label_prob.text = probability.ToString("F3") + "%";
		go_new.SetActive(show_new);
		label_lineupnum.gameObject.SetActive(false);
	}

	public void Init(string name, double probability, bool show_new, bool isBelonging)
	{
		// The same colour tag prefixes both name and probability, so a belonging entry shows
		// yellow across the row.
		string color = isBelonging ? "[FFFF00]" : "[FFFFFF]";
		label_name.text = color + name;
		UI_PDP_Utils.SetUILabelWidth(label_name, 400f);
		label_prob.text = color + probability.ToString("F3") + "%";
		go_new.SetActive(show_new);
		label_lineupnum.gameObject.SetActive(false);
	}

	public void Init(int lineupNum, string disp_name, double probability, bool show_new)
	{
		string lineUpNumberStr = string.Empty;
		// Only 1 to 8 get a circled digit; any other value leaves the prefix empty, and this
		// overload never changes the lineup label's active state.
		switch( lineupNum ){
		case 1: lineUpNumberStr = "① "; break;
		case 2: lineUpNumberStr = "② "; break;
		case 3: lineUpNumberStr = "③ "; break;
		case 4: lineUpNumberStr = "④ "; break;
		case 5: lineUpNumberStr = "⑤ "; break;
		case 6: lineUpNumberStr = "⑥ "; break;
		case 7: lineUpNumberStr = "⑦ "; break;
		case 8: lineUpNumberStr = "⑧ "; break;
		}
		label_lineupnum.text = lineUpNumberStr;

		label_name.text = disp_name;
		UI_PDP_Utils.SetUILabelWidth(label_name, 400f);
		label_prob.text = probability.ToString("F3") + "%";
		go_new.SetActive(show_new);
	}
}
