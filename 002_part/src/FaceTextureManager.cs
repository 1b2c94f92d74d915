/*
 * Holds a versioned asset bundle of face textures and finds a player's texture through the face id
 * that PlayerMasterManager reports for that player. Loading and unloading run as coroutines that
 * share is_loading, so an unload requested mid-load waits for the load to end. is_unload_finish
 * lets callers poll for unload completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FaceTextureManager : MonoBehaviour
{
	static FaceTextureManager instance;
	string ab_filename = "face_texture";
	bool is_loading;
	bool is_loaded;
	AssetBundle ab;
	public bool is_unload_finish;
	
	public static FaceTextureManager Instance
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
		url += ab_filename + "_" + AssetBundleManager.Instance.version_face_texture + ".unity3d";
		return url;
	}

	public void LoadAB()
	{
		// Ignores repeat calls while a load is running or has finished, so only one coroutine ever
		// writes ab.
		if (!is_loading && !is_loaded)
			StartCoroutine(loadAssetBundle());
	}
	
	private IEnumerator loadAssetBundle()
	{
		is_loading = true;
		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_face_texture;
		
		LoadFromWWW lfw =  gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		
		while (lfw.www_assetbundle == null) { yield return null;}
		
		ab = lfw.www_assetbundle;
		Destroy(lfw);
			
		if (ab != null)
		{
			is_loaded = true;
		}
		
		// Clearing is_loading releases any unload coroutine that is waiting on this load.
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
			// Unload(true) also destroys textures already taken from the bundle, so earlier
			// GetTexture2D results stop being valid.
			ab.Unload(true);
			ab = null;
		}
		is_loaded = false;
		is_unload_finish = true;
	}

	public Texture2D GetTexture2D(int player_id)
	{
		Texture2D re = null;
		if (ab != null)
		{
			int alanface_id = PlayerMasterManager.Instance.Get(player_id).alanface_id;
			// The asset name is P plus the id zero-padded to five digits; for example, id 42 gives
			// P00042.
			string name = "P"+string.Format("{0:D5}", alanface_id);
			System.Object o = ab.LoadAsset(name);
			re = o as Texture2D;
		}
		return re;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> src = new List<string>();
		if(!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_face_texture))
			src.Add(GetUrl());
		
		return src;
	}
}
