/*
 * Fills a premium-member benefit detail popup and stacks its text blocks vertically, then opens a
 * follow-up LOGBO detail popup on request. Init must run first: it stores logbo_id, which
 * TouchLogboDetailButton later reads, and lays out the title arrows, top text, detail, optional
 * LOGBO block and attention text. Each block's parent is pushed down by the running total of the
 * heights above it, and the drag collider is sized last, over the finished layout.
 */
using UnityEngine;

public class ui_popup_premium_member_benefit_datail : OneButtonPopup
{
	public const int GOLD_ATTENTION_TEXT_ID = 733;
	public const int SILVER_ATTENTION_TEXT_ID = 732;

	// public
	public GameObject drag_colider;	//ドラッグ用のコライダー
	public UILabel label_title;		//タイトル
	public UILabel label_top_text;	//トップに表示されるテキスト
	public UILabel label_detail;	//詳しい内容
	public UILabel label_logbo;		//LOGBO紹介
	public UILabel label_attention;	//アテンション
	public Transform titleArrowL;
	public Transform titleArrowR;

	public const float SPACE = 40f;	//間隔密度

	/// <summary>
	/// -1 means there is no LOGBO link: Init hides that block, and TouchLogboDetailButton does
	/// nothing.
	/// </summary>
	int logbo_id;

	/// <summary>
	/// 文言変更処理
	/// </summary>

	public void Init(string _title, string _top_text, string _detail, int _logbo_id, string _attention){

		logbo_id = _logbo_id;

		label_title.text = _title;

		label_title.pivot = UIWidget.Pivot.Left;
		// The x read after switching the pivot to Left relies on NGUI moving the transform when
		// the pivot changes, so it is the title's left edge; the arrow sits 30 px outside it.
		float left_px = label_title.transform.localPosition.x - 30;
		titleArrowL.localPosition = new Vector3(left_px, titleArrowL.localPosition.y, titleArrowL.localPosition.z);

		// The pivot is left at Right after this, so the right arrow sits 30 px past the right
		// edge.
		label_title.pivot = UIWidget.Pivot.Right;
		float right_px = label_title.transform.localPosition.x + 30;
		titleArrowR.localPosition = new Vector3(right_px, titleArrowR.localPosition.y, titleArrowR.localPosition.z);

		float height = 0;

		// トップに表示される文言----------
		label_top_text.text = _top_text;

		// ボトムの位置設定
		label_top_text.transform.parent.transform.localPosition = new Vector3 (
			label_top_text.transform.parent.transform.localPosition.x ,
			label_top_text.transform.parent.transform.localPosition.y - height ,
			label_top_text.transform.parent.transform.localPosition.z ) ;

		//高さを取得して設定
		Bounds box = NGUIMath.CalculateRelativeWidgetBounds(label_top_text.transform.parent, label_top_text.transform);
		// Example: a top text 100 tall makes height 140, so the detail block below moves down by
		// 140.
		height += box.size.y + SPACE;

		// 内容------
		label_detail.text = _detail;

		// ボトムの位置設定
		label_detail.transform.parent.transform.localPosition = new Vector3 (
			label_detail.transform.parent.transform.localPosition.x ,
			label_detail.transform.parent.transform.localPosition.y - height ,
			label_detail.transform.parent.transform.localPosition.z );

		//高さを取得して設定
		box = NGUIMath.CalculateRelativeWidgetBounds(label_detail.transform.parent, label_detail.transform);
		// With a detail 200 tall, height becomes 380, and the next block moves down by that much.
		height += box.size.y + SPACE;

		// LOGBOリンク文言------
		// -1の場合は表示しない
		if (logbo_id != -1) {
			
			// ボトムの位置設定
			label_logbo.transform.parent.transform.localPosition = new Vector3 (
				label_logbo.transform.parent.transform.localPosition.x ,
				label_logbo.transform.parent.transform.localPosition.y - height ,
				label_logbo.transform.parent.transform.localPosition.z );

			//高さを取得して設定
			box = NGUIMath.CalculateRelativeWidgetBounds(label_logbo.transform.parent.transform.parent, label_logbo.transform.parent.transform);
			// These bounds are taken one level higher than for the other blocks, from the label's
			// parent and its own parent.
			height += box.size.y + SPACE;

		}else{

			// A hidden LOGBO block adds nothing to height, so the attention text moves up into its
			// place.
			label_logbo.transform.parent.gameObject.SetActive(false);
		}

		// 注意文------
		label_attention.text = _attention;

		// ボトムの位置設定
		label_attention.transform.parent.transform.localPosition = new Vector3 (
			label_attention.transform.parent.transform.localPosition.x ,
			label_attention.transform.parent.transform.localPosition.y - height ,
			label_attention.transform.parent.transform.localPosition.z );

		//高さを取得して設定
		box = NGUIMath.CalculateRelativeWidgetBounds(label_attention.transform.parent, label_attention.transform);
		height += box.size.y + SPACE;

		// This runs after every block has moved, so the collider covers the final laid-out
		// content.
		NGUITools.AddWidgetCollider(drag_colider);
	}

	/// <summary>
	/// LOGBOに飛ぶボタンをタップしたとき
	/// </summary>

	void TouchLogboDetailButton(){

		
		if (logbo_id != -1) {

			// The new popup is added as a sibling of this one, under the same parent.
			GameObject logbo_detail_pop = (GameObject)NGUITools.AddChild (this.transform.parent.gameObject, (UnityEngine.Resources.Load ("Prefabs/UI_Popup/ui_popup_platinum_logbo_detail") as GameObject));
			// Its z is offset by -10 from this popup's, and its layer is copied next so it renders
			// together with this one.
			logbo_detail_pop.transform.localPosition = new Vector3(0.0f, 0.0f, (this.transform.localPosition.z - 10));
			logbo_detail_pop.GetComponent <SeqPopup>().OpenPopupFromSeqBase(null);
			logbo_detail_pop.GetComponent <SeqPopup>().SetLayer( gameObject.layer );
			logbo_detail_pop.GetComponent<ui_popup_platinum_logbo_detail> ().Init (false, logbo_id, null);

		}
	}

}
