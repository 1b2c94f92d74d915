/*
 * Sets up the base carousel with 200-unit slots and drag recentering, and rebuilds it from the
 * current page table on each Initialize.
 */
using UnityEngine;

public class MyPageBannerRepresent : MyPageBannerBase
{
	protected override void Awake ()
	{
			screenWidth = 200;
			uiPanel = GetComponent<UIPanel> ();
			GetComponent<UIDraggablePanel> ().onDragFinished = OnDragFinished;
			Initialize ();
	}
	
	protected override void Initialize ()
	{
			transform.localPosition = Vector3.zero;
			dragStartPos = Vector3.zero;
			timer = 0;
			isMoving = false;

			//破棄
			if (banners != null) {
					for (int i = 0; i < banners.Length; i++) {
							GameObject.Destroy (banners [i]);
					}			
			}

			bannerInformation = LDBManager.Instance.GetTable<LdbMyPage> ().banners;
			numberOfBanner = bannerInformation.Length + 1; // 広告＋最初の広告をコピーして右に置くため
			banners = new GameObject[numberOfBanner];
			SetBanners (new Vector2(200,200));
	}

}
