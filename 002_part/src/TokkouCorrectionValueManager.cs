/*
 * Loads the tokkou correction table from its asset bundle and returns correction values by level.
 * Rows are stored with level 1 at index 0. GetTable returns null and GetCorrectionValue returns -1
 * until loading finishes. The URL and the cache version both come from AssetBundleManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TokkouCorrectionValueManager : MonoBehaviour
{
	//--------------------------------------------------
	// 変数定義
	static TokkouCorrectionValueManager instance;

	bool is_loaded = false;
	AssetBundle ab;
	private string ab_filename = "tokkou_correction_data";
	[SerializeField]
	TokkouCorrectionValueAsset[] correction_value_table;

	//--------------------------------------------------
	// プロパティ(C#3.0形式記法)
	public static TokkouCorrectionValueManager Instance { get { return instance; } }

	public bool IsLoaded { get { return is_loaded; } }

	/// <summary>
	/// Returns the stored array itself rather than a copy, so a caller's changes reach the table.
	/// </summary>
	public TokkouCorrectionValueAsset[] GetTable
	{
		get
		{
			if (!is_loaded)
			{
				return null;
			}
			return this.correction_value_table;
		}
	}

	//--------------------------------------------------
	void Awake()
	{
		instance = this;
		is_loaded = false;
	}

	//--------------------------------------------------
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl();

		// For example, version 4 gives the CDN base followed by tokkou_correction_data_4.unity3d.
		url += this.ab_filename +
			"_" + AssetBundleManager.Instance.version_tokkou_correction_value_data.ToString() + ".unity3d";

		return url;
	}

	public void UnloadAB()
	{
		if (this.ab != null)
		{
			this.ab.Unload(true);
		}

		is_loaded = false;
	}

	public void LoadAB()
	{
		StartCoroutine(loadAssetBundle());
	}

	IEnumerator loadAssetBundle()
	{  
		string url = this.GetUrl();
		int version = AssetBundleManager.Instance.version_tokkou_correction_value_data;

		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);

		// Polls every frame until LoadFromWWW exposes a bundle, with no timeout.
		while( lfw.www_assetbundle == null )
		{
			yield return null;
		}

		this.ab = lfw.www_assetbundle;
		Destroy( lfw );

		if( this.ab != null )
		{
			Object[] objs = ab.LoadAllAssets(typeof(TokkouCorrectionValueAsset));

			if( objs.Length > 0 )
			{
				this.correction_value_table = new TokkouCorrectionValueAsset[objs.Length];

				int index = 0;
				TokkouCorrectionValueAsset asset;

				foreach( Object obj in objs )
				{
					asset = (TokkouCorrectionValueAsset)obj;
					TokkouCorrectionValueAsset cdr = (TokkouCorrectionValueAsset)Object.Instantiate(objs[index]);
					// Level L goes to slot L-1, so levels must run from 1 to the asset count. For
					// example, five assets with levels 1 to 5 fill slots 0 to 4.
					this.correction_value_table[cdr.level - 1] = cdr;
					index++;
				}
			}

			is_loaded = true;
		}

		// Unload(false) frees the bundle but keeps the instantiated rows held in the table.
		this.ab.Unload(false);
	}

	public int GetCorrectionValue(int level)
	{
		if (!is_loaded)
		{
			return -1;
		}

		// The level must lie between 1 and the table length; for example, level 3 reads slot 2.
		return correction_value_table[level - 1].correction_value;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> urls_that_need_to_be_downloaded = new List<string>();

		// Returns zero or one URL, checked against the same version used for the load.
		if (!Caching.IsVersionCached(this.GetUrl(), AssetBundleManager.Instance.version_tokkou_correction_value_data))
		{
			urls_that_need_to_be_downloaded.Add(this.GetUrl());
		}

		return urls_that_need_to_be_downloaded;
	}
}
