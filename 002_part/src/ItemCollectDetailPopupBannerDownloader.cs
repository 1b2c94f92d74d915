/*
 * Adds a second step to the base banner download: a coroutine waits each frame for a child named
 * EmblemSprite(Clone), anchors that sprite at its top with z −1, then tells the contents
 * controller this child is ready.
 */
using UnityEngine;
using System.Collections;

public class ItemCollectDetailPopupBannerDownloader : BannerImageDownloader {

	public ItemCollectEventDetailPopupContentsController contents_controller;

	protected override void Start() {
		base.Start();

		this.StartCoroutine( "SetPivot" );
	}

	protected IEnumerator SetPivot() {
		while( null == transform.Find( "EmblemSprite(Clone)" ) ) {
			yield return true;
		}

		GameObject spriteObject = transform.Find( "EmblemSprite(Clone)" ).gameObject;
		spriteObject.GetComponent< UISprite >().pivot = UIWidget.Pivot.Top;
		spriteObject.transform.localPosition = new Vector3( 0f, 0f, -1f );

		if( null != contents_controller ) {
			contents_controller.OnReadyChild( gameObject );
		}
	}

	protected override int GetBannerId() {
		return LDBManager.Instance.GetTable< LdbEventCollection >().detail_banner_id;
	}

}
