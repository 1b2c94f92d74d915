/*
 * Downloads a versioned asset bundle of ExpTable assets, copies each asset into an array slot
 * chosen by its growth_type, and answers experience lookups by type and level from that array.
 * LoadAB must finish before GetTable or GetExp return data; until then they give null or -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ExpTableManager : MonoBehaviour
{
	static ExpTableManager instance;
	string ab_filename = "exp_table";

	bool is_loaded;

	AssetBundle ab;
	[SerializeField]
	ExpTable[] exp_table;
	
	
	public static ExpTableManager Instance
	{
		get { return instance; }
	}
	public bool IsLoaded
	{
		get { return is_loaded; }
	}
	public ExpTable[] GetTable
	{
		get
		{
			if (!is_loaded) return null;
			return exp_table;
		}
	}
	void Awake()
	{
		instance = this;
		is_loaded = false;
	}
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl( );
		// The URL is the CDN base, then the bundle name, an underscore, the current version number
		// and .unity3d; the same version number keys the cache check in
		// GetUrlsThatNeedToBeDownloaded.
		url += ab_filename + "_"+AssetBundleManager.Instance.version_exp_table + ".unity3d";
		return url;
	}


	public void LoadAB()
	{
		StartCoroutine(loadAssetBundle());
	}

	private System.Collections.IEnumerator loadAssetBundle()
	{
		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_exp_table;
		
		LoadFromWWW lfw =  gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		
		// Polls once per frame until the LoadFromWWW helper exposes a bundle, and only then
		// removes the helper component.
		while (lfw.www_assetbundle == null) { yield return null;}
		
		ab = lfw.www_assetbundle;
		Destroy(lfw);
			
		if (ab != null)
		{
			UnityEngine.Object[] objects = ab.LoadAllAssets(typeof(ExpTable));
			if (objects.Length > 0)
			{
				exp_table = new ExpTable[objects.Length];
				int i = 0;
				foreach (UnityEngine.Object o in objects)
				{
					ExpTable src = (ExpTable)o;
					ExpTable instanceObject = (ExpTable)Instantiate(objects[i]);
					// Each copy goes to the slot named by its own growth_type, not to its load
					// position, so array positions line up with the indexes that ConvGrowthType
					// produces.
					exp_table[instanceObject.growth_type] = instanceObject;
					i++;
				}
			}
			is_loaded = true;
		}
		// Unload(false) releases the bundle but leaves the instantiated copies in exp_table
		// usable.
		ab.Unload(false);
	}
	
	public int GetExp(int type, int level)
	{
		int _type = ConvGrowthType(type);
		
		if ( ! is_loaded ) return -1;
		
		return exp_table[_type].exp[level];
	}
	
	private static int[] growth_conv = new int[] {1,0,2};
	int ConvGrowthType(int _type)
	{
		if (_type >= 200 )
			_type -= 130;
		
		// Example: 231 is first reduced to 101, giving item_type 9, growth_spec 1, growth_conv[1]
		// = 0 and result 27; 12 gives item_type 0, growth_spec 2 and result 2.
		int item_type = (_type / 10) - 1;
		if (item_type < 0) item_type = 0;
		int growth_spec = _type % 10;
		int growth = growth_conv[growth_spec];
		
		return (item_type * 3) + growth;
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> src = new List<string>();
		if(!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_exp_table))
			src.Add(GetUrl());
		
		return src;
	}
}
