/*
 * Loads the match player skill bundle, keeps the raw bytes of its text asset in the static Data,
 * and passes a copy of those bytes to the native match plugin. The count the plugin returns is
 * written into LoadSkillMaster's skillMaster. That loader's Instance and its skillMaster must
 * therefore already be set when this coroutine reaches that step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;

public class LoadMatchPlayerSkill : MonoBehaviour {

	static LoadMatchPlayerSkill instance;

    AssetBundle assetBundle;

	public static byte[] Data;

	string assetBundleFileName = "match_player_skill_data";

	public static LoadMatchPlayerSkill Instance {
		get {
			return instance;
		}
	}

	public bool IsLoaded {
		get;
		private set;
	}

	void Awake() {
		instance = this;
		IsLoaded = false;
	}

	public string GetUrl() {
		string url = AssetBundleManager.Instance.getCdnUrl();
		url = url + assetBundleFileName + "_" + AssetBundleManager.Instance.version_match_player_skill_data + ".unity3d";
		return url;
	}

	public void LoadAB() {
		StartCoroutine(LoadAssetBundle());
	}

	IEnumerator LoadAssetBundle() {
		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_match_player_skill_data;

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);

	    while (lfw.www_assetbundle == null) {
    	    yield return null;
    	}

    	assetBundle = lfw.www_assetbundle;

		Destroy (lfw);

		if (assetBundle != null) {
			Data = assetBundle.LoadAsset<TextAsset>(assetBundleFileName).bytes;
			// The native call takes unmanaged memory, so the bytes are copied into a block of
			// exactly Data.Length bytes.
			IntPtr ptr = Marshal.AllocHGlobal(Data.Length);
			Marshal.Copy(Data, 0, ptr, Data.Length);
			int count = NativeMatchPlugin.Plugin_MatchPlayerSkill(ptr);
			LoadSkillMaster.Instance.skillMaster.SkillNum = count;
			// The block is released right after the call, so the pointer is valid only while the
			// plugin call runs.
			Marshal.FreeHGlobal(ptr);
			IsLoaded = true;
		}

		assetBundle.Unload (false);
	}

	public void UnloadAB() {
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
		List<string> urls = new List<string>();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
		if( !Caching.IsVersionCached( GetUrl(), AssetBundleManager.Instance.version_match_player_skill_data ) ) {
			urls.Add( GetUrl() );
		}

		return urls;
	}
}
