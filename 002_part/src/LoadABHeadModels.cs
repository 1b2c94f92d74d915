/*
 * Downloads the head model bundle at the version held by AssetBundleManager and hands out its
 * assets by name. LoadAB starts at most one load; UnloadAB waits for any load in progress, unloads
 * the bundle along with everything loaded from it, and sets is_unload_finish for callers that poll
 * it. GetUrlsThatNeedToBeDownloaded lists the URL only when that version is not yet in the local
 * cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 空間作成オブジェクト読み込み
/// </summary>
public class LoadABHeadModels : MonoBehaviour 
{
	private static LoadABHeadModels instance;
	public static LoadABHeadModels Instance 
	{
		get { return instance; }
	}

	// 内部データ
	bool is_loading;
	private bool is_loaded;
	private AssetBundle ab;

	// アンロード
	public bool is_unload_finish = false;

	// ファイル名
	string ab_filename = "head_models";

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
		// Example: version_head_models 5 gives getCdnUrl() + "head_models_5.unity3d".
		url += ab_filename + "_" + AssetBundleManager.Instance.version_head_models + ".unity3d";
		return url;
	}

	/// <summary>
	/// アセットバンドルの取得 
	/// </summary>
	public void LoadAB()
	{
		// Ignored while a load is running or after one has succeeded; after UnloadAB it can load
		// again.
		if (is_loading || is_loaded)
		{
			return;
		}

		// 読み込み用
		StartCoroutine(loadAssetBundle());
	}

	private IEnumerator loadAssetBundle()
	{
		is_loading = true;

		string url = GetUrl();
		// The same version is used for the URL and the cache lookup, so the cached copy matches
		// what GetUrl names.
		int version = AssetBundleManager.Instance.version_head_models;
			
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
	    // ロード中だったら待て 
		while (is_loading)
		{
			yield return 0;
		}

		// 終了時にモデルを破棄する 
		if (ab != null)
		{
			// Unload(true) also destroys the assets loaded from the bundle, so objects returned by
			// GetModel stop being valid.
			ab.Unload(true);
			ab = null;
		}
		is_loaded = false;
		is_unload_finish = true;
	}

	/// <summary>
	/// モデルの取得 
	/// </summary>
	public Object GetModel(string _name)
	{
		// データが入ってない時は取れるわけがねーだろ 
		if (ab != null)
		{
			// Returns an untyped Object; the caller casts it, and gets null if the name is
			// missing.
			return ab.LoadAsset(_name);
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

		// The URL goes in the list only if this exact version is missing from the cache.
		if (!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_head_models))
		{
			list.Add(GetUrl());
		}

		return list;
	}
}
