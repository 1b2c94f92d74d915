/*
 * Fills a one-button popup for a bonus item. It adds a BonusIcon child, toggles the NEW marker,
 * sets the title and description, and places arrows 30 units outside each side of the title.
 * Finally it resizes the popup to fit the new content.
 */
using UnityEngine;

public class ui_popup_item_detail : OneButtonPopup
{
	public UILabel titleLabel = null;
	public Transform titleArrowL = null;
	public Transform titleArrowR = null;
	public UILabel messageLabel = null;
	public GameObject iconParent;
	public GameObject newIcon;
	
	public void Init(
		int type,
		int param,
		string name,
		int num,
		bool is_new = false
		)
	{
		GameObject iconObj = NGUITools.AddChild(iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		iconObj.GetComponent<BonusIcon>().Init(new LdbUser.BonusData(type, param, name, num), PlayerIconManager.E_ICON_TYPE.NONE, null, null, true);
		newIcon.SetActive(is_new);
		
		titleLabel.text = name;
		// Reading localPosition.x with a Left pivot and then a Right pivot gives the two edges
		// where the arrows go. The pivot is left set to Right.
		titleLabel.pivot = UIWidget.Pivot.Left;
		float pos = titleLabel.transform.localPosition.x - 30;
		titleArrowL.localPosition =  new Vector3(pos, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		
		titleLabel.pivot = UIWidget.Pivot.Right;
		pos = titleLabel.transform.localPosition.x + 30;
		titleArrowR.localPosition =  new Vector3(pos, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		
		string comment = LdbUser.GetItemDescription((LdbUser.BonusType)type, param);
		messageLabel.text = comment;
		
		// ポップアップのサイズを調整する
		GetComponent<ResizePopup>().SizeToFit();
	}
}
