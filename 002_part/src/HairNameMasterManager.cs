/*
 * Downloads a versioned bundle of HairNameMasterAsset entries, copies their names into a string
 * array indexed by each asset's index field, and serves names by id. After the names are copied,
 * the bundle is unloaded and only the array is kept. GetName returns an empty string until loading
 * has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HairNameMasterManager : MonoBehaviour
{
	static HairNameMasterManager instance;
	string ab_filename = "hair_name_master";
	
	bool is_loaded;
	
	AssetBundle ab;
	[SerializeField]
	string[] hair_name_master;
	
	
	
	public static HairNameMasterManager Instance
	{
		get { return instance; }
	}
	public bool IsLoaded
	{
		get { return is_loaded; }
	}
	void Awake()
	{
		instance = this;
		is_loaded = false;
	}
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl( );
		url += ab_filename +"_" + AssetBundleManager.Instance.version_hair_name_master + ".unity3d";
		return url;
	}

	public void LoadAB()
	{
		StartCoroutine(loadAssetBundle());
	}

	private System.Collections.IEnumerator loadAssetBundle()
	{
		string url = GetUrl();
		int version = AssetBundleManager.Instance.version_hair_name_master;

		LoadFromWWW lfw =  gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		
		while (lfw.www_assetbundle == null) { yield return null;}

		ab = lfw.www_assetbundle;
		Destroy(lfw);
			
		if (ab != null)
		{
			UnityEngine.Object[] objects = ab.LoadAllAssets(typeof(HairNameMasterAsset));
			if (objects.Length > 0)
			{
				hair_name_master = new string[objects.Length];
				int i = 0;
				foreach (UnityEngine.Object o in objects)
				{
					HairNameMasterAsset src = (HairNameMasterAsset)o;
					HairNameMasterAsset instanceObject = (HairNameMasterAsset)Instantiate(objects[i]);
					// The name is stored at the slot given by the asset's index, so the array
					// follows index values rather than load order.
					hair_name_master[instanceObject.index] = instanceObject.name;
					i++;
				}
			}
			is_loaded = true;
		}
		ab.Unload(false);
	}
	
	/// <summary>
	/// Only clears is_loaded; the name array stays allocated, so Length still reports its old size.
	/// </summary>
	public void UnloadAB()
	{
		if (ab != null)
		{
			ab.Unload(true);
		}
		is_loaded = false;
	}

	public string GetName(int _id)
	{
		string name = string.Empty;
		if (is_loaded)
		{
			name = hair_name_master[_id];
		}
		return name;
	}
	public int Length
	{
		get
		{
			// Reads the array with no load check, so it relies on hair_name_master being set
			// either by a finished load or through the Inspector.
			return hair_name_master.Length;
		}
	}

	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> src = new List<string>();
		if(!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_hair_name_master))
			src.Add(GetUrl());

		return src;
	}
	
}
