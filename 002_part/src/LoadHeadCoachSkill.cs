/*
 * Fetches the head coach skill asset bundle for the current version, from Unity's cache or from
 * the CDN, and keeps the asset read from it for lookups by id. LoadAB starts the loading
 * coroutine, which fills data and sets IsLoaded. GetSkillInfo reads data directly, so it needs
 * that load to have finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadHeadCoachSkill : MonoBehaviour {


	static LoadHeadCoachSkill instance;


	AssetBundle ab;

	public HeadCoachSkillData data;

	string assetBundleFileName = "headcoach_skill_data";

	public static LoadHeadCoachSkill Instance {
		get {
			return instance;
		}
	}

	public bool IsLoaded {
		get;
		private set;
	}

	void Awake () {
		instance = this;
		IsLoaded = false;
	}

	public string GetUrl () {
		string url = AssetBundleManager.Instance.getCdnUrl ();
		// Version 4 would give "<cdn url>headcoach_skill_data_4.unity3d", and the same number is
		// the key used for the cache.
		url = url + assetBundleFileName + "_" + AssetBundleManager.Instance.version_headcoach_skill_data + ".unity3d";
		return url;
	}

	public void LoadAB () {
		StartCoroutine (LoadAssetBundle ());
	}

	IEnumerator LoadAssetBundle () {
		string url = GetUrl ();
		int version = AssetBundleManager.Instance.version_headcoach_skill_data;

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW> ();
		lfw.LoadFromCacheOrDownload (url, version);

	    while (lfw.www_assetbundle == null) {
    	    yield return null;
    	}

    	ab = lfw.www_assetbundle;

		Destroy (lfw);

		if (ab != null) {
			data = (HeadCoachSkillData)ab.LoadAsset<HeadCoachSkillData> (assetBundleFileName);
			IsLoaded = true;
		}

		// Unload(false) releases the bundle's own memory but leaves data usable.
		ab.Unload (false);
	}

	public void UnloadAB () {
		if (ab != null) {
            ab.Unload(true);
        }
        IsLoaded = false;
	}

	public HeadCoachSkillData.Data GetSkillInfo(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// Ids are 1-based, so id 3 reads table[2]. Zero, negative and past-the-end ids give null.
		return id <= data.table.Length ? data.table[id-1] : null;
	}






	/*
	 * ダウンロードする必要のあるurlリストを返す
	 * 
	 */
	public List<string> GetUrlsThatNeedToBeDownloaded() {
		List<string> urls = new List<string> ();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
		if( !Caching.IsVersionCached( GetUrl(), AssetBundleManager.Instance.version_headcoach_skill_data ) ) {
			urls.Add( GetUrl() );
		}

		return urls;
	}
}
