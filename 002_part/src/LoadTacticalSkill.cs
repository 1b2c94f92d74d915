/*
 * Loads the tactical skill bundle and keeps its TacticalSkillData asset in tactical. A private
 * flag tracks whether the load has finished and is exposed read-only through IsLoaded. tactical
 * stays unset until the coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadTacticalSkill : MonoBehaviour {


	static LoadTacticalSkill instance;


	string AB_FILENAME = "tactical_skill_data";
	bool is_loaded;

	AssetBundle ab;

	[SerializeField]
	public TacticalSkillData tactical;

	public static LoadTacticalSkill Instance {
		get {
			return instance;
		}
	}

	public bool IsLoaded {
		get {
			return is_loaded;
		}
	}

	void Awake () {
		instance = this;
		is_loaded = false;
	}

	public string GetUrl () {
		string url = AssetBundleManager.Instance.getCdnUrl ();
		url = url + AB_FILENAME + "_" + AssetBundleManager.Instance.version_tactical_skill_data + ".unity3d";
		return url;
	}

	public void LoadAB () {
		StartCoroutine (loadAssetBundle ());
	}

	/// <summary>
	/// Runs over several frames: it starts the download through a temporary LoadFromWWW component
	/// and waits until that component holds the bundle. It then removes the component and reads the
	/// asset.
	/// </summary>
	IEnumerator loadAssetBundle () {
		string url = GetUrl ();
		int version = AssetBundleManager.Instance.version_tactical_skill_data;

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW> ();
		lfw.LoadFromCacheOrDownload (url, version);

	    while (lfw.www_assetbundle == null) {
    	    yield return null;
    	}

    	ab = lfw.www_assetbundle;

		Destroy (lfw);

		if (ab != null) {
			tactical = (TacticalSkillData)ab.LoadAsset<TacticalSkillData> (AB_FILENAME);
			is_loaded = true;
		}

		ab.Unload (false);
	}

	public void UnloadAB () {
		if (ab != null) {
            ab.Unload(true);
        }
        // The flag goes false even if no bundle was ever loaded.
        is_loaded = false;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded () {
		List<string> urls = new List<string> ();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
		if( !Caching.IsVersionCached( GetUrl(), AssetBundleManager.Instance.version_tactical_skill_data ) ) {
			urls.Add( GetUrl() );
		}

		return urls;
	}


}
