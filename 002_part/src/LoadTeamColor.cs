/*
 * Loads the team colour bundle and keeps its TeamColorData asset. It then answers lookups either
 * by 1-based id or by code string. Both lookups read data.table directly, so they need a finished
 * load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadTeamColor : MonoBehaviour {


	static LoadTeamColor instance;


	AssetBundle ab;

	public TeamColorData data;

	string assetBundleFileName = "teamcolor_data";

	public static LoadTeamColor Instance {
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
		url = url + assetBundleFileName + "_" + AssetBundleManager.Instance.version_teamcolor_data + ".unity3d";
		return url;
	}

	public void LoadAB () {
		StartCoroutine (LoadAssetBundle ());
	}

	IEnumerator LoadAssetBundle () {
		string url = GetUrl ();
		int version = AssetBundleManager.Instance.version_teamcolor_data;

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW> ();
		lfw.LoadFromCacheOrDownload (url, version);

	    while (lfw.www_assetbundle == null) {
    	    yield return null;
    	}

    	ab = lfw.www_assetbundle;

		Destroy (lfw);

		if (ab != null) {
			data = (TeamColorData)ab.LoadAsset<TeamColorData> (assetBundleFileName);
			IsLoaded = true;
		}

		ab.Unload (false);
	}

	public void UnloadAB () {
		if (ab != null) {
            ab.Unload(true);
        }
        IsLoaded = false;
	}

	public TeamColorData.Data GetTeamColorInfo(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// Id 1 reads table[0]. Zero, negative and too-large ids give null.
		return id <= data.table.Length ? data.table[id-1] : null;
	}

	public TeamColorData.Data GetTeamColorInfo(string code)
	{
		// A linear search over the table, in which the first entry whose code equals the argument
		// wins.
		int id = 0;
		for (int i = 0; i < data.table.Length; i++) {
			if (code == data.table [i].code) {
				id = i;
				break;
			}
		}

		// When no code matches, id stays 0, so the first entry is returned rather than null. An
		// empty table makes this index throw.
		return data.table[id];
	}





	/*
	 * ダウンロードする必要のあるurlリストを返す
	 * 
	 */
	public List<string> GetUrlsThatNeedToBeDownloaded() {
		List<string> urls = new List<string> ();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
		if( !Caching.IsVersionCached( GetUrl(), AssetBundleManager.Instance.version_teamcolor_data ) ) {
			urls.Add( GetUrl() );
		}

		return urls;
	}
}
