/*
 * Downloads the uniform texture bundle at the version held by AssetBundleManager and hands out its
 * assets by name, either untyped or as Texture2D. LoadAB starts at most one load, and IsLoaded
 * turns true only when a bundle arrived. UnloadAB waits for a load in progress, unloads the bundle
 * along with everything loaded from it, and sets is_unload_finish for callers that poll it.
 * GetUrlsThatNeedToBeDownloaded reports the URL when its version is not cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadABUniformTexture : MonoBehaviour 
{
	private static LoadABUniformTexture instance;
	public static LoadABUniformTexture Instance 
	{
		get { return instance; }
	}

	// 内部データ
	private bool is_loading;
	private bool is_loaded;
	private AssetBundle ab;

	// アンロード
	public bool is_unload_finish = false;

	// ファイル名
	string ab_filename = "uniform_texture";

	/// <summary>
	/// 読み込み済みかどうか
	/// </summary>
	public bool IsLoaded
	{
		get { return is_loaded; }
	}

	// Inspector上
	[SerializeField]
	void Awake()
	{
		instance = this;
		is_loading = false;
		is_loaded = false;
	}

	/// <summary>
	/// 取得するURLを生成する 
	/// </summary>
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl();
		// Example: version_uniform_texture 7 gives getCdnUrl() + "uniform_texture_7.unity3d".
		url += ab_filename + "_" + AssetBundleManager.Instance.version_uniform_texture + ".unity3d";
		return url;
	}

	/// <summary>
	/// アセットバンドルの取得 
	/// </summary>
	public void LoadAB()
	{
		// Ignored while loading or after a successful load; after UnloadAB it can load again.
		if (is_loading || is_loaded)
		{
			return;
		}

		// 読み込み用
		StartCoroutine(loadAssetBundle());
	}

	private IEnumerator loadAssetBundle()
    {
        // Set before the first yield, so an UnloadAB called right after LoadAB waits for this
        // load.
        is_loading = true;

		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_uniform_texture;

		// アセットバンドルの要求
		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		while (lfw.www_assetbundle == null)
		{
			// LoadFromWWW retries after failures, so this waits until a bundle arrives.
			yield return 0;
		}
		ab = lfw.www_assetbundle;
		Destroy(lfw);	// 終了

		// 空じゃなかったら読み込み済みとみなす
		if(ab != null)
		{
			is_loaded = true;
		}

		is_loading = false;
	}

	/// <summary>
	/// アセットバンドルのアンロード 
	/// </summary>
	public void UnloadAB()
	{
		is_unload_finish = false;
		StartCoroutine(_unload_asset_bundle());
	}
		
	/// <summary>
	/// アセットバンドルのアンロード
	/// </summary>
	private IEnumerator _unload_asset_bundle()
	{
		// Waiting here keeps the load from storing a bundle after this unload has already cleared
		// it.
		while (is_loading)
		{
			yield return 0;
		}

		// 終了 
		if (ab != null)
		{
			// Unload(true) also destroys textures already returned by GetUniformTexture or
			// GetObject.
			ab.Unload(true);
			ab = null;
		}
		is_loaded = false;
		is_unload_finish = true;
	}

	/// <summary>
	/// オブジェクトの取得 
	/// </summary>
	public Object GetObject(string _name)
	{
		// データが入ってない時は取れるわけがねーだろ 
		if (ab != null)
		{
			// Untyped; returns null when the name is missing.
			return ab.LoadAsset(_name);
		}

		return null;
	}

	/// <summary>
	/// ユニフォームテクスチャの取得 
	/// </summary>
	public Texture2D GetUniformTexture(string _name)
	{
		// データが入ってない時は取れるわけがねーだろ 
		if (ab != null)
		{
			// The cast gives null if the asset is not a Texture2D.
			return ab.LoadAsset(_name) as Texture2D;
		}

		return null;
	}

	/// <summary>
	/// ダウンロードが必要なURLを取得
	/// </summary>
	/// <returns></returns>
	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> list = new List<string>();

		// The URL goes in the list only if this version is missing from the cache.
		if (!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_uniform_texture))
		{
			list.Add(GetUrl());
		}

		return list;
	}
}
