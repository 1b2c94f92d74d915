/*
 * Shows one arena result bonus item as "name×count" in a label limited to 420 wide, with a
 * BonusIcon child built from a copy of the bonus data.
 */
using UnityEngine;

public class ResultArenaItemList : MonoBehaviour {
	public UILabel itemNameLabel;
	public GameObject iconParent;
	private const float NAME_AREA_WIDTH = 420f;
	
	public void Init(LdbUser.BonusData data, int num) {
		itemNameLabel.text = data.name + "×" + num;
		UI_PDP_Utils.SetUILabelWidth (itemNameLabel, NAME_AREA_WIDTH);
		LdbUser.BonusData bonusData = new LdbUser.BonusData(data.type, data.param, data.name, data.num);
		
		GameObject icon = NGUITools.AddChild (iconParent, Resources.Load ("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		icon.GetComponent<BonusIcon>().Init(bonusData, PlayerIconManager.E_ICON_TYPE.I_NP);
	}
}
