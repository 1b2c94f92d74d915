/*
 * Shows the current beginner-mission banner on my page. Awake's CheckMission sets the static
 * currentMission from whichever LdbMyPage mission time string is non-empty, checking mission 1
 * before mission 2. It hides this object or the sibling WindowPanel accordingly. Start's SetBanner
 * refreshes the child Label, then starts the image download and a coroutine that builds the sprite
 * once the data is ready. StartMission1 sets mission 1's time and a 12-hour limit, reruns both
 * steps and moves the banner under Header.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// マイページのミッションバナーの挙動を制御するスクリプト
/// </summary>
public class MyPageMissionBanner : MonoBehaviour {
	
	/// <summary>
	/// 現在適応中のミッション
	/// </summary>
	public static Mission currentMission { get; private set; }
	
	/// <summary>
	/// マイページ基準のバナーの座標
	/// </summary>
	private Vector3 positionInMyPage = new Vector3(0.0f, 141.0f, 0.0f);
	
	/// <summary>
	/// 現在適応中のミッション
	/// </summary>
	public enum Mission {
		INVALID = -1,
		AREA_CLEAR = 1,
		/// <summary>
		/// LV10 follows AREA_CLEAR and so equals 2; these values are used directly as banner ids.
		/// </summary>
		LV10,
	}
	
	//
	// メソッド
	//
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake() {
		CheckMission();
	}
	
	/// <summary>
	/// 初回更新
	/// </summary>
	void Start () {
		SetBanner();
	}
	
	/// <summary>
	/// （ミッション１）
	/// 　バナーをマイページに移動させます
	/// </summary>
	void StartMission1() {
		GetComponent<SwitchEffect>().enabled = false;
		LDBManager.Instance.GetTable<LdbMyPage>().mission_time_1 = "12:00:00";
		
		// ミッション１の制限時間を１２時間後に設定する
		System.TimeSpan offset = new System.TimeSpan(12, 0, 1); // 1秒ロスを入れた
		// The limit is 12 h 0 m 1 s after the user's current time. It goes in slot 0, which the
		// label reads for mission value 1.
		LDBManager.Instance.GetTable<LdbMyPage>().missionTimeLimit[0] =
			LDBManager.Instance.GetTable<LdbUser>().GetNow().Add(offset);
		
		// mission_time_1 is now non-empty, so CheckMission picks AREA_CLEAR and SetBanner goes on
		// to download it.
		CheckMission();
		SetBanner();
		
		// Reparented before moving, so positionInMyPage is relative to the new Header parent.
		transform.parent = transform.parent.Find("Header");
		transform.localPosition = positionInMyPage;
	}
	
	/// <summary>
	/// バナーのセット
	/// </summary>
	private void SetBanner() {
		// バナーが消えてしまう場合は、テキストも消す
		transform.Find("Label").SendMessage("SetMissionInformation");
		if (currentMission == Mission.INVALID) {
			gameObject.SetActive(false);
			return;
		}
		
		// The download is started before the coroutine that polls isReadyData for the same id.
		DownloadBannerImages();
		StartCoroutine(GenerateBanner());
	}
	
	/// <summary>
	/// どのミッションが現在適応中かを確認する
	/// </summary>
	private void CheckMission() {
		string mission1 = LDBManager.Instance.GetTable<LdbMyPage>().mission_time_1;
		string mission2 = LDBManager.Instance.GetTable<LdbMyPage>().mission_time_2;
		
		currentMission =
			(mission1 != string.Empty) ? Mission.AREA_CLEAR :
			(mission2 != string.Empty) ? Mission.LV10 :
			Mission.INVALID;
		
		// もしもMissionが行われてなかったら背景下地も消しちゃうよ。
		if (currentMission == Mission.INVALID) {
			gameObject.SetActive(false);
		}
		else {
			// WindowPanel を非表示にする
			transform.parent.Find("WindowPanel").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// バナーのダウンロード処理
	/// </summary>
	private void DownloadBannerImages() {
		// The enum value doubles as the banner id, e.g. LV10 requests banner 2.
		int[] bannerIds = new int[] { (int)currentMission };
		BannerManager.Instance.StartDownload(bannerIds);
	}
	
	/// <summary>
	/// バナーの生成処理
	/// </summary>
	private IEnumerator GenerateBanner() {
		while (!BannerManager.Instance.isReadyData((int)currentMission)) {
			yield return null;
		}
		
		GameObject bannerSprite = BannerManager.Instance.CreateBannerSprite(
			(int)currentMission, gameObject, Vector3.zero, Vector3.zero);
		float sprite_width = bannerSprite.GetComponent<UISprite>().GetAtlasSprite().inner.width;
		float sprite_height = bannerSprite.GetComponent<UISprite>().GetAtlasSprite().inner.height;
		// The banner is scaled to its atlas sprite's inner size, in the same way EventItemSprite
		// scales its icon.
		bannerSprite.transform.localScale = new Vector3(sprite_width, sprite_height, 1);
	}

	/// <summary>
	/// バナー（サムネイル）を触った処理
	/// </summary>
	private void TouchBanner() {
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		// Sends TouchWorldTourButton to the my-page object, which is located by its clone name.
		GameObject.Find("ui_mypage(Clone)").SendMessage("TouchWorldTourButton");
	}
}
