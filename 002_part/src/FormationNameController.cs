/*
 * Shows the current deck's formation name in a label and lays the two arrows out on either side of
 * it.
 */
using UnityEngine;

public class FormationNameController : MonoBehaviour
{
	// Inspector attach object.
	public	GameObject			go_name_arrow_L;
	public	GameObject			go_name_arrow_R;
	public	UILabel				label_formation_name;

	// Use this for initialization
	public void Start ()
	{
		UpdateFormationName();
	}

	public void UpdateFormationName()
	{
		// Reads the deck that LdbDeck reports as current; Start calls this once.
		LdbDeck.Deck	mydeck	= LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck();
		SetFormationName(mydeck.formation);
	}

	public void SetFormationName(int _formation_id)
	{
		if ( null != label_formation_name)
		{
			label_formation_name.text = UI_formation_datas.get_formation_data(_formation_id, UI_formation_datas.FORMATION_DATA_INDEX.NAME) as string;

			// ラベル幅のデータを元に矢印をずらす.
			if( null != go_name_arrow_L && null != go_name_arrow_R )
			{
				// アンカーが左であることが前提.
				float	label_width	= label_formation_name.transform.localScale.x * label_formation_name.relativeSize.x;

				// 左側は移動なし、右は label_width + 左側の矢印謝りを指定
				Vector3	l_arr_pos = go_name_arrow_L.transform.localPosition;
					// Trace with the left arrow at x=-100 and a label width of 80: the label moves
					// to -90 and the right arrow to -90+90=0, while y and z follow the left arrow.
					l_arr_pos.x	= l_arr_pos.x + 10;
				label_formation_name.gameObject.transform.localPosition = l_arr_pos;

					l_arr_pos = label_formation_name.gameObject.transform.localPosition;
				l_arr_pos.x	= l_arr_pos.x + (label_width + 10);
				go_name_arrow_R.transform.localPosition = l_arr_pos;
			}
		}
	}
}
