/*
 * Manages a versioned bundle of hair textures that callers fetch by asset name. Load and unload
 * run as coroutines linked by is_loading. LoadAB starts only when nothing is loading or loaded.
 * UnloadAB waits for any running load, then calls Unload(true) and sets is_unload_finish for
 * callers that poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class HairTextureManager : MonoBehaviour
{
	static HairTextureManager instance;
	string ab_filename = "hair_texture";
	bool is_loading;
	bool is_loaded;
	AssetBundle ab;
	public bool is_unload_finish;
	
	public static HairTextureManager Instance
	{
		get { return instance; }
	}
	
	public bool IsLoaded
	{
		get { return is_loaded; }
	}
	
	[SerializeField]
		void Awake()
	{
		instance = this;
		is_loading = false;
		is_loaded = false;
	}
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl( );
		url += ab_filename + "_" + AssetBundleManager.Instance.version_hair_texture + ".unity3d";
		return url;
	}

	public void LoadAB()
	{
		if (!is_loading && !is_loaded)
			StartCoroutine(loadAssetBundle());
	}
	
	private IEnumerator loadAssetBundle()
	{
		is_loading = true;
		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_hair_texture;
		LoadFromWWW lfw =  gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		
		// Waits one frame at a time for the download helper; the helper is destroyed once the
		// bundle reference has been kept.
		while (lfw.www_assetbundle == null) { yield return null;}
		
		ab = lfw.www_assetbundle;
		
		
		Destroy(lfw);
			
		if (ab != null)
		{
			is_loaded = true;
		}
		
		is_loading = false;
	}
	
	public void UnloadAB()
	{
		is_unload_finish = false;
		StartCoroutine(_unload_asset_bundle());
	}

	private IEnumerator _unload_asset_bundle()
	{
		while(is_loading)
			yield return null;

		if (ab != null)
		{
			ab.Unload(true);
			ab = null;
		}
		is_loaded = false;
		is_unload_finish = true;
	}


	/// <summary>
	/// Returns null before loading, after unloading, or when the named asset is missing or is not a
	/// Texture2D.
	/// </summary>
	public Texture2D GetTexture2D(string hair_name)
	{
		Texture2D re = null;
		if (ab != null)
		{
			System.Object o = ab.LoadAsset(hair_name);
			re = o as Texture2D;
		}
		return re;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> src = new List<string>();
		// Reports the URL only when this exact version is not in Unity's cache, so callers can
		// collect pending downloads before calling LoadAB.
		if(!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_hair_texture))
			src.Add(GetUrl());

		return src;
	}
}
