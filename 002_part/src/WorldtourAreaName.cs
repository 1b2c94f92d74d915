/*
 * Builds the area title shown in a UILabel when the object starts, using the current area id from
 * the game table. World tour areas read the normal or hard name table and use the white or yellow
 * tint; cup areas show the bare cup name. In every case the label is then squeezed along x only,
 * so its drawn width stays within 340 units.
 */
using UnityEngine;

public class WorldtourAreaName : MonoBehaviour {
    private const int AREA_NAME_MAX_WIDTH = 340;
	public bool isWorldtour = true;	// false:カップ
	private Color[] colors = {new Color(1, 1, 1, 1),new Color(1, 0.91764705882352942f, 0.49803921568627452f, 1)} ;
	// Use this for initialization
	void Start () {
		SetAreaName();
	}
	private void	SetAreaName() {
		LdbGame game_ldb = LDBManager.Instance.GetTable<LdbGame>();
		int area_id = game_ldb.area_id;
		string area_name = string.Empty;
		UILabel label = GetComponent<UILabel>();
		if (isWorldtour) {
			if( false == game_ldb.is_hard) {
				LdbMyPage.WTArea wt_area = LDBManager.Instance.GetTable<LdbMyPage>().GetWtArea(area_id);
				area_name = wt_area.area_name;
				label.text = "エリア" + area_id + " " + area_name;
				label.color = colors[0];
			} else {
				LdbMyPage.WTArea wt_area = LDBManager.Instance.GetTable<LdbMyPage>().GetHwtArea(area_id);
				area_name = wt_area.area_name;
				// Hard area ids carry an offset of 10000, so id 10003 is shown as area 3.
				label.text = "エリア" + (area_id - 10000) + " " + area_name;
				label.color = colors[1];
			}
			Vector3 scale = label.transform.localScale;
			if (AREA_NAME_MAX_WIDTH < scale.x * label.relativeSize.x) {
				// Squeezes x only, keeping the height. For example, scale.x 1 and relativeSize.x
				// 425 give 340/425 = 0.8, so the width drops to exactly 340.
				float factor = AREA_NAME_MAX_WIDTH/ (scale.x * label.relativeSize.x);
				scale.x *= factor;
				label.transform.localScale = scale;
			}
		} else {						// カップの時
			LdbMyPage.CUPArea cup_area = LDBManager.Instance.GetTable<LdbMyPage>().GetCupArea(area_id);
			area_name = cup_area.area_name;
			label.text = area_name;
			Vector3 scale = label.transform.localScale;
			if (AREA_NAME_MAX_WIDTH < scale.x * label.relativeSize.x) {
				float factor = AREA_NAME_MAX_WIDTH/ (scale.x * label.relativeSize.x);
				scale.x *= factor;
				label.transform.localScale = scale;
			}
		}
	}
}
