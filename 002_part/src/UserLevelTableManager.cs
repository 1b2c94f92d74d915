/*
 * Loads the user level table from its asset bundle and returns exp, tp_max and cost_max per level.
 * Rows sit at the slot equal to their level, and slot 0 is left empty. Every getter returns -1,
 * and GetTable returns null, until loading finishes. The URL and the cache version both come from
 * AssetBundleManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserLevelTableManager : MonoBehaviour
{
    //--------------------------------------------------
    // 変数定義
    static UserLevelTableManager instance;

    bool is_loaded = false;
    AssetBundle ab;
    string ab_filename = "user_level_table";
    [SerializeField]
    UserLevelTable[] level_table;

    //--------------------------------------------------
    // プロパティ(C#3.0形式記法)
    public static UserLevelTableManager Instance { get { return instance; } }

    public bool IsLoaded { get { return is_loaded; } }

    /// <summary>
    /// Returns the stored array itself rather than a copy, and it may contain null slots.
    /// </summary>
    public UserLevelTable[] GetTable
    {
        get
        {
            if (!is_loaded)
            {
                return null;
            }
            return level_table;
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

        // For example, version 9 gives the CDN base followed by user_level_table_9.unity3d.
        url += ab_filename + 
            "_" + AssetBundleManager.Instance.version_user_level_table.ToString() + ".unity3d";

        return url;
    }

    //--------------------------------------------------
    public void LoadAB()
    {
        StartCoroutine(loadAssetBundle());
    }

    IEnumerator loadAssetBundle()
    {   
        string url = GetUrl();
        int version = AssetBundleManager.Instance.version_user_level_table;

        LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
        lfw.LoadFromCacheOrDownload(url, version);

        // Polls every frame until LoadFromWWW exposes a bundle, with no timeout.
        while (lfw.www_assetbundle == null)
        {
            yield return null;
        }

        this.ab = lfw.www_assetbundle;

        Destroy(lfw);

        if (this.ab != null)
        {
            Object[] objs = ab.LoadAllAssets(typeof(UserLevelTable));

            if (objs.Length > 0)
            {
                // Two extra slots are allocated because rows go to slot level, so levels 1 to N
                // need N+1 slots with slot 0 left null. For example, 50 rows at levels 1 to 50
                // give an array of 52 with slots 1 to 50 filled.
                level_table = new UserLevelTable[objs.Length + 2];

                int index = 0;
                UserLevelTable asset;

                foreach (Object obj in objs)
                {
                    asset = (UserLevelTable)obj;
                    UserLevelTable cdr = (UserLevelTable)Object.Instantiate(objs[index]);
                    level_table[cdr.level] = cdr;
                    index++;
                }
            }

            is_loaded = true;
        }

        // Unload(false) frees the bundle but keeps the instantiated rows held in the table.
        this.ab.Unload(false);
    }

    public int GetExp(int level)
    {
        if (!is_loaded)
        {
            return -1;
        }

        // Only GetExp checks the level against the array. It returns -1 both before loading and
        // when the level is at or past the array length.
        if (level >= level_table.Length)
        {
            return -1;
        }

        return level_table[level].exp;
    }

    public int GetTpMax(int level)
    {
        if (!is_loaded)
        {
            return -1;
        }

        // There is no bounds check here, so the level must be a filled slot of the table.
        return level_table[level].tp_max;
    }

    public int GetCostMax(int level)
    {
        if (!is_loaded)
        {
            return -1;
        }

        // Same precondition as GetTpMax: the level must be a filled slot.
        return level_table[level].cost_max;
    }

    public List<string> GetUrlsThatNeedToBeDownloaded()
    {
        List<string> urls_that_need_to_be_downloaded = new List<string>();

        // Returns zero or one URL, checked against the same version used for the load.
        if (!Caching.IsVersionCached(this.GetUrl(), AssetBundleManager.Instance.version_user_level_table))
        {
            urls_that_need_to_be_downloaded.Add(this.GetUrl());
        }

        return urls_that_need_to_be_downloaded;
    }
}
