/*
 * Downloads the ability skill bundle, loads from it the AbilitySkillData asset named like the file
 * into the public ability field, and then unloads the bundle while keeping that asset. GetUrl and
 * GetUrlsThatNeedToBeDownloaded use the version held by AssetBundleManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadAbilitySkill : MonoBehaviour
{
	private static LoadAbilitySkill instance;
	public static LoadAbilitySkill Instance
	{
		get { return instance; }
	}

	// 内部データ
	private bool is_loaded;
	private AssetBundle ab;

	/// <summary>
	/// Filled from the bundle by loadAssetBundle; being serialized, it can also hold a value set in
	/// the Inspector.
	/// </summary>
	[SerializeField]
	public AbilitySkillData ability;

	// ファイル名 
	private string AB_FILENAME = "ability_skill_data";
	
	/// <summary>
	/// 読み込み済みかどうか
	/// </summary>
	public bool IsLoaded
	{
		get { return is_loaded; }
	}

	void Awake()
	{
		instance = this;
		is_loaded = false;
	}

	/// <summary>
	/// 取得するURLを生成する 
	/// </summary>
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl();
		// Example: version 4 gives getCdnUrl() + "ability_skill_data_4.unity3d".
		url += AB_FILENAME + "_" + AssetBundleManager.Instance.version_ability_skill_data + ".unity3d";
		return url;
	}

	/// <summary>
	/// アセットバンドルの取得 
	/// </summary>
	public void LoadAB()
	{
        // There is no loading check here, so each call starts its own download coroutine.
        StartCoroutine(loadAssetBundle());
	}

	private IEnumerator loadAssetBundle()
    {
        string url = GetUrl();
        int version = AssetBundleManager.Instance.version_ability_skill_data;

        // アセットバンドルの要求
        LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
        lfw.LoadFromCacheOrDownload(url, version);
        while (lfw.www_assetbundle == null)
        {
            yield return 0;
        }
        ab = lfw.www_assetbundle;
        Destroy(lfw);   // 終了

        // 空じゃなかったら読み込み済みとみなす
        if (ab != null)
        {
            // The asset inside the bundle has the same name as the bundle file,
            // "ability_skill_data".
            ability = ab.LoadAsset<AbilitySkillData>(AB_FILENAME);
            is_loaded = true;
        }

		// Unload(false) frees the bundle but keeps the loaded asset in ability.
		ab.Unload(false);
    }

	/// <summary>
	/// アセットバンドルのアンロード
	/// </summary>
	public void UnloadAB()
	{
        if (ab != null)
        {
            ab.Unload(true);
        }
        is_loaded = false;
	}

	/// <summary>
	/// ダウンロードが必要なURLを取得
	/// </summary>
	/// <returns></returns>
	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> list = new List<string>();

		// The URL goes in the list only if this version is not cached.
		if (!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_ability_skill_data))
		{
			list.Add(GetUrl());
		}

		return list;
	}
}
