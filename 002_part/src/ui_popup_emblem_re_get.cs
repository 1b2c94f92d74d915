/*
 * Shows an emblem received again: it adds a bonus icon for the emblem, fills in its name and fills
 * in the message.
 */
using UnityEngine;

public class ui_popup_emblem_re_get : OneButtonPopup
{
	[SerializeField]
	private GameObject icon_root;

	[SerializeField]
	private UILabel lbl_emblem_name;

	[SerializeField]
	private UILabel lbl_message;

	public void Init(int emblem_id)
	{
		GameObject icon = NGUITools.AddChild(icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		icon.GetComponent<BonusIcon>().Init(new LdbUser.BonusData(LdbUser.BonusData.TYPES.EMBLEM, emblem_id, string.Empty, 1), PlayerIconManager.E_ICON_TYPE.NONE, null, null, true);
		LdbMasterDatas ldb_master = LDBManager.Instance.GetTable<LdbMasterDatas>();
		lbl_emblem_name.text = ldb_master.GetEmblemName(emblem_id);
		Vector3 localScale = lbl_emblem_name.transform.localScale;
		// Names wider than 574 units are squeezed horizontally, so a 700-unit name gets its x
		// scale multiplied by about 0.82.
		if (574f < localScale.x * lbl_emblem_name.relativeSize.x)
		{
			float scale = 574f / (localScale.x * lbl_emblem_name.relativeSize.x);
			localScale.x *= scale;
			lbl_emblem_name.transform.localScale = localScale;
		}
		// The label's own text serves as the format, with 3000 filling its first placeholder.
		lbl_message.text = string.Format(lbl_message.text, 3000);
	}
}
