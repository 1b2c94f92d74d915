/*
 * Shows one banner whose id a subclass supplies: Start requests its download, then a coroutine
 * polls every frame until that id's data is ready and builds the sprite under this object.
 */
using UnityEngine;
using System.Collections;

public abstract class BannerImageDownloader : MonoBehaviour {

	protected virtual void Start () {
		DownloadBannerImages();
		this.StartCoroutine( GenerateBanner() );
	}

	private void DownloadBannerImages() {
		BannerManager.Instance.StartDownload( new int[] { GetBannerId() } );
	}

	protected virtual IEnumerator GenerateBanner() {
		int id = GetBannerId();
		while( !BannerManager.Instance.isReadyData( id ) ) {
			yield return null;
		}
		BannerManager.Instance.CreateBannerSprite( id, this.gameObject, Vector3.zero, Vector3.zero );
	}

	protected abstract int GetBannerId();

}
