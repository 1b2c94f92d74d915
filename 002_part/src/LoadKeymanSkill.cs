/*
 * Loads the keyman skill bundle for the configured version and turns its single asset into a
 * dictionary from entry index to that entry's skill array. The dictionary is static, so all
 * instances share it, and UnloadAB does not clear it. IsLoaded reports only this instance's last
 * load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class LoadKeymanSkill : MonoBehaviour {


	static LoadKeymanSkill instance;


	AssetBundle assetBundle;

	string assetBundleFileName = "keyman_skill_data";

	[SerializeField]
	public static Dictionary<int, SkillData.KeymanSkillData[]> keymanSkillTable;

	public static LoadKeymanSkill Instance {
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
		url = url + assetBundleFileName + "_" + AssetBundleManager.Instance.version_keyman_skill_data + ".unity3d";
		return url;
	}

	public void LoadAB () {
		StartCoroutine (LoadAssetBundle ());
	}

	IEnumerator LoadAssetBundle () {
		string url = GetUrl ();
		int version = AssetBundleManager.Instance.version_keyman_skill_data;

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW> ();
		lfw.LoadFromCacheOrDownload (url, version);

	    // Waits frame by frame until the temporary helper component holds the bundle, then the
	    // helper is removed.
	    while (lfw.www_assetbundle == null) {
    	    yield return null;
    	}

    	assetBundle = lfw.www_assetbundle;

		Destroy (lfw);

		if (assetBundle != null) {
			SkillData skillData = (SkillData)assetBundle.LoadAsset<SkillData> (assetBundleFileName);
			// A new dictionary replaces any table from an earlier load rather than merging into
			// it.
			keymanSkillTable = new Dictionary<int, SkillData.KeymanSkillData[]> ();
			foreach (SkillData.KeymanSkillEntry entry in skillData.table) {
				// Dictionary.Add throws on a repeated key, so each entry index in the asset must
				// be unique.
				keymanSkillTable.Add (entry.index, entry.skills);
			}
			IsLoaded = true;
		}

		assetBundle.Unload (false);
	}

	public void UnloadAB () {
		if (assetBundle != null) {
            assetBundle.Unload(true);
        }
        IsLoaded = false;
	}






	/*
	 * ダウンロードする必要のあるurlリストを返す
	 * 
	 */
	public List<string> GetUrlsThatNeedToBeDownloaded() {
		List<string> urls = new List<string> ();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
		if( !Caching.IsVersionCached( GetUrl(), AssetBundleManager.Instance.version_keyman_skill_data ) ) {
			urls.Add( GetUrl() );
		}

		return urls;
	}
}
