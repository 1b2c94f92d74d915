/*
 * Builds the crown match detail popup from the LdbCrownMatch event info. It downloads the detail
 * banner and places it under the scroll offset, sets the message label just below the banner, and
 * adds a collider to the scroll panel. Init starts the coroutine. The banner is created only after
 * BannerManager stops loading, because both positions depend on the banner's local scale.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_crownmatch_detail : OneButtonPopup {

	public GameObject scrollPanel;
	public GameObject scrollPanel_Offset;
	public GameObject message;

	private GameObject goBanner;

	public void Init() {
		StartCoroutine( DetailSetting() );
	}
	IEnumerator DetailSetting() {
		LdbCrownMatch ldbInfo = LDBManager.Instance.GetTable<LdbCrownMatch>();
		ldbInfo.GetEventInfo();

		BannerManager.Instance.StartDownload( new int[]{ ldbInfo.event_info.detail_banner_id } );
		while( BannerManager.Instance.isLoading() ) {
			yield return null;
		}
		
		goBanner = BannerManager.Instance.CreateBannerSprite( ldbInfo.event_info.detail_banner_id, scrollPanel_Offset, Vector3.zero, Vector3.zero , null);
		
		Vector3 tmpPos = goBanner.transform.localPosition;
		tmpPos += new Vector3( 0 , -goBanner.transform.localScale.y / 2, 0 ); // 幅の半分ずらす
		goBanner.transform.localPosition = tmpPos;

		message.transform.parent = scrollPanel_Offset.transform;
		message.transform.localPosition = Vector3.zero;
		// The offset is added to the banner's already shifted position, so a banner scale.y of 300
		// puts the message at y = -150 - 200 = -350.
		tmpPos += new Vector3( 0 , -goBanner.transform.localScale.y * 0.66666667f , 0 );
		message.transform.localPosition = tmpPos;

		UILabel messageLabel = message.GetComponent<UILabel>();
		messageLabel.text = ldbInfo.event_info.detail_message;

		BoxCollider col = NGUITools.AddWidgetCollider( scrollPanel.gameObject );
		var tmpCenter = col.center;
		tmpCenter.z = -1.0f; // ボタンとの前後関係を入れておく
		col.center = tmpCenter;
	}

}
