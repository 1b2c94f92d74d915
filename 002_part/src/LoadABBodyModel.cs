/*
 * Keeps a versioned bundle of body models open and hands out its assets by name. A load coroutine
 * and an unload coroutine share is_loading, so an UnloadAB call made during a download waits for
 * that download. It then releases the bundle together with every asset taken from it.
 * is_unload_finish shows when that has happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LoadABBodyModel : MonoBehaviour
{
	static LoadABBodyModel instance;
	string ab_filename = "body_models";
	bool is_loading;
	bool is_loaded;
	AssetBundle ab;
	public bool is_unload_finish;
	
	public static LoadABBodyModel Instance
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
		url += ab_filename + "_" + AssetBundleManager.Instance.version_body_model + ".unity3d";
		return url;
	}

	public void LoadAB()
	{
		// This guard stops a second coroutine from racing the first one to write ab.
		if (!is_loading && !is_loaded)
			StartCoroutine(loadAssetBundle());
	}
	
	private IEnumerator loadAssetBundle()
	{
		is_loading = true;
		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_body_model;
		LoadFromWWW lfw =  gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		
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
	/// Returns the raw asset without a cast, or null when no bundle is held.
	/// </summary>
	public UnityEngine.Object GetObject(string _name)
	{
		if(ab != null)
		{
			return ab.LoadAsset(_name);	
		}
		return null;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> src = new List<string>();
		// The cache check uses the same version number that is built into the URL, so a version
		// bump makes the bundle count as not cached.
		if(!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_body_model))
			src.Add(GetUrl());

		return src;
	}
}
