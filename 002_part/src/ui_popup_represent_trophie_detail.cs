/*
 * Shows how many trophies of one colour were won at each of the grades 1, 2 and 3. The title names
 * the colour through a format template.
 */
using UnityEngine;

public class ui_popup_represent_trophie_detail : OneButtonPopup 
{
	[SerializeField]
	private UILabel titleLabel;

    public Transform titleArrowL;
    public Transform titleArrowR;

	[SerializeField]
	private UILabel grade1_count;

	[SerializeField]
	private UILabel grade2_count;

	[SerializeField]
	private UILabel grade3_count;

    public void Init(LdbRepresent.HISTORY_INFO.TROPHY_TYPE _trophy_type)
	{
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent> ();

		// {0} receives the colour name. Any trophy type other than the three colours returns
		// before any label is written.
		string title = "{0}のトロフィー内訳";

		switch (_trophy_type) {
		case LdbRepresent.HISTORY_INFO.TROPHY_TYPE.GOLD:
			title = string.Format (title, "金");
			break;
		case LdbRepresent.HISTORY_INFO.TROPHY_TYPE.SILVER:
			title = string.Format (title, "銀");
			break;
		case LdbRepresent.HISTORY_INFO.TROPHY_TYPE.BRONZE:
			title = string.Format (title, "銅");
			break;
		default:
			return;
		}
		titleLabel.text = title;

		// The count is queried separately for each of the grades 1 to 3, and each count is shown
		// with a counter suffix.
		int gradeCount = lr.GetGradeTrophyCount (_trophy_type, 1);
		int gradeCount2 = lr.GetGradeTrophyCount (_trophy_type, 2);
		int gradeCount3 = lr.GetGradeTrophyCount (_trophy_type, 3);

        grade1_count.text = 
			string.Format ("{0}個", gradeCount.ToString ());

		grade2_count.text = 
			string.Format ("{0}個", gradeCount2.ToString ());

		grade3_count.text = 
			string.Format ("{0}個", gradeCount3.ToString ());

	}
}
