/*
 * Lays out a popup listing sub skills in a scroll area under a title, with an optional message and
 * a button. AddSubSkill stacks panels and grows the scroll collider. SetMessage must come before
 * SetLayout for the message to be counted. SetLayout calls SetSize to scale the window and place
 * each part from top to bottom, then aligns the scroll panel and bar.
 */
using UnityEngine;

public class ui_popup_subskill : OneButtonPopup
{
	public GameObject parent;
	public GameObject window;
	public GameObject scrollPanel;
	public GameObject scrollRoot;
	public GameObject scrollBar;
	public GameObject titleObj;
	public GameObject messageObj;
	public GameObject buttonObj;
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public GameObject skillPrefab;

	public float space = 20;
	public float marzin = 30;
	public float skillpanelOffset = 52;			//スキルパネルのオフセット
	public float skillpanelMaxSize = 640;		//表示スキルパネルゾーンのサイズ

	private int subskillNum;

	private bool isMessage = false;

	public void Awake()
	{
	}

	public void SetTitle(string title)
	{
		titleLabel.text = title;
		//矢印の表示位置を調整
		titleLabel.pivot = UIWidget.Pivot.Left;
		float xpos = titleLabel.transform.localPosition.x - 30f;
		titleArrowL.localPosition = new Vector3(xpos, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		titleLabel.pivot = UIWidget.Pivot.Right;
		xpos = titleLabel.transform.localPosition.x + 30f;
		titleArrowR.localPosition = new Vector3(xpos, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		//表示
		titleLabel.transform.parent.gameObject.SetActive(true);
	}

	public void SetMessage(string message)
	{
		messageObj.GetComponent<UILabel>().text = message;
		isMessage = true;
	}

	public void AddSubSkill(int subskillId)
	{
		GameObject newSkill = NGUITools.AddChild(scrollRoot, skillPrefab);
		newSkill.GetComponent<SubSkillPanel>().Init(subskillId);
		BoxCollider col = scrollRoot.GetComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(newSkill.transform);
		Vector3 parentSize = b.size;
		// The collider grows by each panel's height plus space, and it is recentred to extend
		// downward from the root's origin.
		col.size = new Vector3(col.size.x, col.size.y + parentSize.y + space, col.size.z);
		col.center = new Vector3(col.center.x, col.center.y, 0);
		col.center = new Vector3(col.center.x, -col.size.y/2, col.center.z);
		// Panels step down by their own height only. With 100-high panels, the third one
		// (subskillNum 2) sits at y = -200 - 52 = -252.
		newSkill.transform.localPosition = new Vector3(col.size.x / 2, subskillNum * -parentSize.y - skillpanelOffset, newSkill.transform.localPosition.z);
		subskillNum++;
	}

	public void SetLayout()
	{
		//scrollPanelのサイズを計算
		SetSize();
		//座標調整
		scrollRoot.transform.localPosition = new Vector3(scrollRoot.transform.localPosition.x, 0, scrollRoot.transform.localPosition.z);
		// This runs after SetSize has moved titleObj, so the scroll panel sits 40 units below the
		// title's new position. The scroll root's y from SetSize is replaced by 0.
		scrollPanel.transform.localPosition = new Vector3(scrollPanel.transform.localPosition.x, titleObj.transform.localPosition.y - 40, scrollPanel.transform.localPosition.z);
		scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, scrollPanel.transform.localPosition.y, scrollBar.transform.localPosition.z);
	}

	public void SetSize()
	{
		float height = 0f;
		Bounds bounds;
		//タイトル
		bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, titleLabel.transform);
		height += bounds.size.y;
		//スクロールエリア
		bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, scrollRoot.transform);
		float scrollHeight = bounds.size.y;
		// For example, 900 units of skills give a 640-high view.
		if (bounds.size.y >= skillpanelMaxSize) {
			scrollHeight = skillpanelMaxSize;
		}
		height = scrollHeight;

		//スキル表示部分のSIZE
		UIPanel panel = scrollPanel.GetComponent<UIPanel>();
		Vector4 clipRegion = panel.clipRange;
		// The clip region is 10 taller than the shown content and centred half its height below
		// the origin, so it hangs down from the panel.
		panel.clipRange = new Vector4(clipRegion.x-1, -(scrollHeight+10)/2, clipRegion.z+2, scrollHeight+10);

		//メッセージ
		if (isMessage) {
			bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, messageObj.transform);
			height += bounds.size.y;
		}
		//ボタン
		bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, buttonObj.transform);
		height += bounds.size.y;

		//全体のサイズ（水平方向区切り分）
		Vector3 scale = window.transform.localScale;
		// Example with no message: scroll 640 and button 80 give height 720, so the scale is 720 +
		// 60 + 60 = 840.
		scale.y = height + (marzin * 2) + (space * (isMessage ? 4 : 3));
		window.transform.localScale = scale;

		//要素分の位置調整
		float bottom = scale.y * 0.5f - marzin;
		bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, titleLabel.transform);
		Vector3 position = titleObj.transform.localPosition;
		position.y = bottom - (bounds.size.y * 0.5f);
		titleObj.transform.localPosition = position;
		bottom -= bounds.size.y + space;

		position = scrollRoot.transform.localPosition;
		position.y = bottom - (scrollHeight * 0.5f);
		scrollRoot.transform.localPosition = position;
		bottom -= scrollHeight + space;

		if (isMessage) {
			bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, messageObj.transform);
			position = messageObj.transform.localPosition;
			position.y = bottom - (bounds.size.y * 0.5f);
			messageObj.transform.localPosition = position;
			bottom -= bounds.size.y + space;
		}

		bounds = NGUIMath.CalculateRelativeWidgetBounds(parent.transform, buttonObj.transform);
		position = buttonObj.transform.localPosition;
		position.y = bottom - (bounds.size.y * 0.5f);
		buttonObj.transform.localPosition = position;
		bottom -= bounds.size.y + space;
	}
}
