/*
 * Downloads one asset bundle whose version the caller supplies, and hands out GameObjects from it
 * by name. LoadAB starts at most one load, UnloadAB waits for that load before releasing the
 * bundle, and GetModel returns null until the bundle is present.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 空間作成オブジェクト読み込み
/// </summary>
public class LoadABEventModel : MonoBehaviour 
{
	private static LoadABEventModel instance;
	public static LoadABEventModel Instance 
	{
		get { return instance; }
	}

	// 内部データ
	bool is_loading;
	/// <summary>
	/// Set only when a non-null bundle arrived; together with is_loading it makes repeated LoadAB
	/// calls do nothing.
	/// </summary>
	private bool is_loaded;
	private AssetBundle ab;

	// ファイル名
	string ab_filename = "event_model";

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
	/// アセットバンドルの取得 
	/// </summary>
	public void LoadAB(int _ab_version)
	{
		if (is_loading || is_loaded)
		{
			return;
		}

		StartCoroutine(loadAssetBundle(_ab_version));
	}

	private IEnumerator loadAssetBundle(int _ab_version)
	{
		is_loading = true;

		string url = AssetBundleManager.Instance.getCdnUrl();
		// Example: version 12 gives getCdnUrl() + "event_model_12.unity3d".
		url += ab_filename + "_" + _ab_version + ".unity3d";

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, _ab_version);
		// LoadFromWWW retries after failures, so this waits until a bundle actually arrives.
		while (lfw.www_assetbundle == null)
		{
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
		StartCoroutine(_unload_asset_bundle());
	}
	private IEnumerator _unload_asset_bundle()
	{
		while (is_loading)
		{
			yield return 0;
		}

		if (ab != null)
		{
			// Unload(false) keeps models already loaded from the bundle.
			ab.Unload(false);
		}
		ab = null;
		is_loaded = false;
	}

	/// <summary>
	/// モデルの取得
	/// </summary>
	public GameObject GetModel(string _name)
	{
		GameObject obj = null;
		if (ab != null)
		{
			Object ab_obj = ab.LoadAsset(_name);
			if (null != ab_obj)
			{
				// The cast gives null if the asset with this name is not a GameObject.
				obj = ab_obj as GameObject;
			}
		}

		return obj;
	}
}
