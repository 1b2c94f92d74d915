/*
 * Fills one stock item row: adds a bonus icon under iconParent, sets the name label by reward type
 * and toggles the new marker.
 */
using UnityEngine;

public class StockItemObject : MonoBehaviour {
	public GameObject iconParent; 
	public UILabel nameLabel;
	public UISprite newIcon;

	public void Init(int type, int param, string name, int num, bool is_new) {
		GameObject o = NGUITools.AddChild( iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		o.GetComponent<BonusIcon>().Init(new LdbUser.BonusData(type, param, name, num), PlayerIconManager.E_ICON_TYPE.NONE, null);
		// Types 3 and 4 show the count with a currency suffix; other types append ×num only when
		// more than one.
		switch (type) {
				case 3:
						nameLabel.text = num + " コイン";
						break;
				case 4:
						nameLabel.text = num + " FP";
						break;
				default:
						if (num > 1) {
								nameLabel.text = name + " ×" + num;
						} else {
								nameLabel.text = name;
						}
						break;
		}
		newIcon.enabled = is_new;
	}
}
