/*
 * Shows a newly unlocked emblem with its icon and name, shrinks a long name to fit, then resizes
 * the popup to its contents.
 */
using UnityEngine;

public class ui_popup_emblem_unlock : OneButtonPopup
{
	[SerializeField] private GameObject icon_root;
	[SerializeField] private UILabel lbl_emblem_name;

	public void Init(int emblem_id)
	{
		LdbMasterDatas ldb_master = LDBManager.Instance.GetTable<LdbMasterDatas>();
		string name = ldb_master.GetEmblemName(emblem_id);

		GameObject icon = NGUITools.AddChild(icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		// Unlike the re-get popup, this one also passes the emblem name into the bonus data.
		icon.GetComponent<BonusIcon>().Init(new LdbUser.BonusData(LdbUser.BonusData.TYPES.EMBLEM, emblem_id, name, 1), PlayerIconManager.E_ICON_TYPE.NONE, null, null, true);

		lbl_emblem_name.text = name;
		Vector3 scl = lbl_emblem_name.transform.localScale;
		if (574f < scl.x * lbl_emblem_name.relativeSize.x)
		{	/* ラベルのサイズより表示文字数が多い場合は縮小 */
			float scale = 574f / (scl.x * lbl_emblem_name.relativeSize.x);
			scl.x *= scale;
			lbl_emblem_name.transform.localScale = scl;
		}
		// Resizing comes last so it sees the final name scale; the object must carry a ResizePopup
		// component.
		GetComponent<ResizePopup>().SizeToFit();
	}
}
