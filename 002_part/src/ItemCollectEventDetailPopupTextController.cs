/*
 * Fills the popup's title and two message labels from the event collection table, then stacks them
 * top to bottom, each placed below the previous label's height plus space, and finally reports
 * itself ready to the contents controller.
 */
using UnityEngine;

public class ItemCollectEventDetailPopupTextController : MonoBehaviour {

	public UILabel label_title = null;

	public UILabel label_message1 = null;

	public UILabel label_message2 = null;

	public float space = 0f;

	public ItemCollectEventDetailPopupContentsController contents_controller = null;

	private void Start () {

		LdbEventCollection table = LDBManager.Instance.GetTable< LdbEventCollection >();

		// メッセージの設定
		if( null != label_title ) {
			label_title.text    = table.detail_message;
		}

		if( null != label_message1 ) {
			label_message1.text = table.detail_message_2;
		}

		if( null != label_message2 ) {
			label_message2.text = table.detail_message_3;
		}

		// 説明文の配置位置の調整
		float currentY = 0f;											// 上から配置していく前提

		Bounds absBounds = new Bounds(Vector3.zero, Vector3.zero);		// ローカル空間での描画領域
		
		// 配置
		Vector3 pos = label_title.transform.localPosition;				// タイトルは左上に固定
		// Bounds are measured relative to this object, so size.y is the label's rendered height in
		// local units.
		absBounds = NGUIMath.CalculateRelativeWidgetBounds( base.transform, label_title.transform );

		currentY  = pos.y;
		currentY -= absBounds.size.y;
		currentY -= space;


		// 文章１				
		pos = label_message1.transform.localPosition;
		// Example: a title at y 0 with height 40 and space 10 puts message1 at −50; a message1
		// height of 60 then puts message2 at −120.
		pos.y = currentY;
		label_message1.transform.localPosition = pos;
		absBounds = NGUIMath.CalculateRelativeWidgetBounds( base.transform, label_message1.transform );

		currentY -= absBounds.size.y;
		currentY -= space;


		// 文章２
		pos = label_message2.transform.localPosition;
		pos.y = currentY;
		label_message2.transform.localPosition = pos;

		if( null != contents_controller ) {
			contents_controller.OnReadyChild( gameObject );
		}
	}

}
