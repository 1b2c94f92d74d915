/*
 * Loads one shared animation bundle and returns AnimationClips from it by name. req_loading
 * records that a load has started. A later LoadAssetBundle call therefore waits for that load
 * instead of downloading again, and unloading waits for a pending load before releasing the
 * bundle. The callbacks passed in run once the bundle is ready or released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MotionABManager : MonoBehaviour {


	private string ab_filename = "anims";
	/// <summary>
	/// A fixed version string placed in the URL. The cache check and the download both use version
	/// 1 instead.
	/// </summary>
	private string ab_ver_name = "170302";

	static MotionABManager instance = null;
	private AssetBundle assetbundle = null;
	private bool req_loading = false;

	public delegate void DelegateIconFaceTexture(int player_id, Texture2D tex);

	public static MotionABManager Instance {
		get {
			return instance;
		}
	}

	/*
	 * メソッド
	 */
	void Awake () {
		instance = this;
		this.assetbundle = null;
		this.req_loading = false;
	}

	/*
	 * url取得
	 * 
	 */
	public string GetUrl () {
		string url = AssetBundleManager.Instance.getCdnUrl ();
		url = url + ab_filename + "_" + ab_ver_name + ".unity3d";

		return url;
	}


	/*
	 * assetbundleロード
	 * 
	 */
	public void LoadAssetBundle( System.Action on_loaded ) {

		StartCoroutine (loadAssetBundle(on_loaded));
	}

	public IEnumerator loadAssetBundle( System.Action on_loaded ) {
		if (assetbundle == null && req_loading == false) {
			req_loading = true;
			string url = this.GetUrl ();

			LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW> ();
			lfw.LoadFromCacheOrDownload( url, 1 );

	    	while (lfw.www_assetbundle == null) {
    	    	yield return null;
    	  	}

    		assetbundle = lfw.www_assetbundle;

			Destroy (lfw);
		} else {
			// Another call already started the load, so this one only waits for it before calling
			// back.
			while (assetbundle == null) {
				yield return null;
			}
		}

		if( on_loaded != null ) {
			on_loaded();
		}

		yield return null;
	}

	public void UnloadAssetBundle( System.Action on_unloaded ) {

		StartCoroutine (unloadAssetBundle (on_unloaded));
	}

	public IEnumerator unloadAssetBundle( System.Action on_unloaded ) {
		if (req_loading) {
			while (assetbundle == null) {
				yield return null;
			}

			// Unload(false) keeps clips that were already handed out alive.
			assetbundle.Unload (false);
			assetbundle = null;
			req_loading = false;
		}

		if( on_unloaded != null ) {
			on_unloaded();
		}
	}



	// AnimationClip取得
	public AnimationClip GetAnimationClip( string clip_name ) {
		AnimationClip clip = null;

		// Returns null until loading has finished. It also returns null for an empty name or for
		// an asset that is not an AnimationClip.
		if( req_loading && assetbundle != null ) { 
			if (!string.IsNullOrEmpty (clip_name)) {
				clip = assetbundle.LoadAsset (clip_name) as AnimationClip;
			}
		}

		return clip;
	}

	/*
	 * ダウンロードする必要のあるurlリストを返す
	 * 
	 */
	public List<string> GetUrlsThatNeedToBeDownloaded() {
		List<string> urls = new List<string> ();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
		if( !Caching.IsVersionCached( GetUrl(), 1 ) ) {
			urls.Add( GetUrl() );
		}

		return urls;
	}

}
