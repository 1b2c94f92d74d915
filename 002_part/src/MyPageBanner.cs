/*
 * Sets up the scrolling my-page banner panel. Awake caches the UIPanel, hooks drag-finish on the
 * draggable panel and calls Initialize. Initialize resets position, drag and timer state, destroys
 * existing banners and builds bannerInformation. When a mission is current, a mission banner is
 * placed ahead of the table banners; otherwise the table banners are used directly. SetBanners
 * then lays them out.
 */
using UnityEngine;

/// <summary>
/// マイページの橋のバナーの挙動を制御するスクリプト
/// </summary>
public class MyPageBanner : MyPageBannerBase
{
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		uiPanel = GetComponent<UIPanel>();
		GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;
		
		Initialize();
	}
	
	/// <summary>
	/// ほかのシーンから初回遷移時に呼ばれるメソッド
	/// </summary>
	protected override void Initialize()
	{
		transform.localPosition = Vector3.zero;
		dragStartPos = Vector3.zero;
		timer = 0.0f;
		isMoving = false;
		if (banners != null) {
			for (int i = 0; i < banners.Length; i++) {
				Destroy(banners[i]);
			}
		}
		
		bannerInformation = new LdbMyPage.Banner[LDBManager.Instance.GetTable<LdbMyPage>().banners.Length + 1];
		if (GetCurrentMission() == 0) {
			// This replaces the preallocated array with a reference to the table's own array, so
			// it has one entry fewer.
			bannerInformation = LDBManager.Instance.GetTable<LdbMyPage>().banners;
		}
		else {
			LdbMyPage.Banner mission = new LdbMyPage.Banner();;
			mission.image_id = GetCurrentMission();
			// Mission image 1 gets jump_id 4; any other mission gets 0.
			mission.jump_id = mission.image_id == 1 ? 4 : 0;
			bannerInformation[0] = mission;
		
			// Table banner i moves to slot i + 1, e.g. three table banners fill slots 1 to 3.
			for (int i = 0; i < bannerInformation.Length - 1; i++) {
				bannerInformation[i + 1] = LDBManager.Instance.GetTable<LdbMyPage>().banners[i];
			}
		}
		
		// Allocates one more slot than there are entries, e.g. 4 entries give 5 banner slots.
		numberOfBanner = bannerInformation.Length + 1;
		banners = new GameObject[numberOfBanner];
		SetBanners(Vector2.zero);
	}
}
