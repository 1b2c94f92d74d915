/*
 * Confirmation popup with a message and a title. SetTitle places an arrow 30 units outside each
 * edge of the title label, then shows the title row and puts it first in the ResizePopup's
 * contents.
 */
using UnityEngine;

public class ui_popup_event_representative_regist_confirm : YesNoButtonPopup
{
	public UILabel message;
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;

	public void SetTitle(string title)
	{
		titleLabel.text = title;
		titleLabel.pivot = UIWidget.Pivot.Left;
		// NGUI moves the label's transform when its pivot changes, so the x read after setting
		// Left is the left edge and the x read after setting Right is the right edge. The pivot is
		// left at Right.
		float left = titleLabel.transform.localPosition.x - 30;
		titleArrowL.localPosition = new Vector3(left, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		titleLabel.pivot = UIWidget.Pivot.Right;
		float right = titleLabel.transform.localPosition.x + 30;
		titleArrowR.localPosition = new Vector3(right, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		titleLabel.transform.parent.gameObject.SetActive (true);
		this.GetComponent<ResizePopup>().contents.Insert(0, titleLabel.transform.parent);
	}
}
