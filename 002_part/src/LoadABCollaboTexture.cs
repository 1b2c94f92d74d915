/*
 * Loads a versioned bundle of UI atlases along with a CollaboAtlasesInfoData table that maps atlas
 * names to the sprite names each atlas holds. Callers fetch an atlas either by its name or by a
 * sprite name, which is found by a linear scan of that table. Load and unload coroutines share
 * is_loading, so an unload waits for a running load. The download list is empty whenever
 * LdbCollaboration.DoCollaboration is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LoadABCollaboTexture : MonoBehaviour
{
	private static LoadABCollaboTexture instance;
	string ab_filename = "collabo_atlases";
	bool is_loading;
	bool is_loaded;
	AssetBundle ab;

	public CollaboAtlasesInfoData info;
	public bool is_unload_finish;

	public static LoadABCollaboTexture Instance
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
		url += ab_filename + "_" + AssetBundleManager.Instance.version_collabo_texture + ".unity3d";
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
		int version = AssetBundleManager.Instance.version_collabo_texture;
		LoadFromWWW lfw =  gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		
		while (lfw.www_assetbundle == null) { yield return null;}
		
		ab = lfw.www_assetbundle;
		
		Destroy(lfw);
			
		if (ab != null)
		{
			is_loaded = true;
			// The lookup table is read once at load time; if it is missing, info stays null and
			// every sprite lookup returns null.
			info = ab.LoadAsset("collabo_atlas_data", typeof(CollaboAtlasesInfoData)) as CollaboAtlasesInfoData;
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
	
	public UnityEngine.Object GetObject(string _name)
	{
		if(ab != null)
		{
			return ab.LoadAsset(_name);	
		}
		return null;
	}

	public UIAtlas GetAtlasByAtlasName(string _name)
	{
		if(ab != null)
		{
			// This loads by the exact asset name and returns null when that asset is missing or is
			// not a UIAtlas.
			return ab.LoadAsset(_name, typeof(UIAtlas)) as UIAtlas;
		}

		return null;
	}

	public UIAtlas GetAtlasBySpriteName(string _sprite_name)
	{
		if (ab != null && info != null)
		{
			// Scans every entry and each of its sprite names in order; the first atlas that lists
			// the sprite wins, so a sprite name listed twice resolves to the earlier entry.
			foreach(CollaboAtlasesInfoData.Data src in info.table)
			{
				foreach(string tmp in src.sprite_name)
				{
					if(tmp == _sprite_name)
					{
						// Here the atlas is loaded as a prefab GameObject named after the atlas
						// with .prefab added, and its UIAtlas component is taken. The material
						// shader is set to the premultiplied unlit shader before the atlas is
						// returned.
						UIAtlas atlas = ab.LoadAsset<GameObject>(src.atlas_name+".prefab").GetComponent<UIAtlas>();
						atlas.spriteMaterial.shader = Shader.Find("Unlit/Premultiplied Colored");
						return atlas;
					}
				}
			}
		}
		return null;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> src = new List<string>();

		//collaboration off -> dl cancel
		if(!LdbCollaboration.DoCollaboration)
			return src;

		if(!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_collabo_texture))
			src.Add(GetUrl());

		return src;
	}
}
