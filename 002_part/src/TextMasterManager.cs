/*
 * Downloads the text master asset bundle, copies each entry's text into an array slot given by its
 * index, and serves strings by id. LoadAB starts the load, and GetText returns real text only once
 * IsLoaded is true. GetUrlsThatNeedToBeDownloaded reports whether this bundle version is missing
 * from Unity's cache. The URL and the cache version both come from AssetBundleManager, so they
 * change together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextMasterManager : MonoBehaviour
{
    //--------------------------------------------------
    // 変数定義
    static TextMasterManager instance;

    bool is_loaded = false;
    AssetBundle ab;
    string ab_filename = "text_master";

    [SerializeField]
    private string[] text_master;

    //--------------------------------------------------
    // プロパティ(C#3.0形式記法)
    public static TextMasterManager Instance { get { return instance; } }

    public bool IsLoaded { get { return is_loaded; } }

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

        // For example, version 7 gives the CDN base followed by text_master_7.unity3d.
        url += ab_filename + 
            "_" + AssetBundleManager.Instance.version_text_master.ToString() + ".unity3d";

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
        int version = AssetBundleManager.Instance.version_text_master;

        LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
        lfw.LoadFromCacheOrDownload(url, version);

        // Polls every frame until LoadFromWWW exposes a bundle, with no timeout.
        while (lfw.www_assetbundle == null)
        {
            yield return null;
        }

        this.ab = lfw.www_assetbundle;

        // The helper component is only needed for the download, so it is removed once the bundle
        // has been taken.
        Destroy(lfw);

        if (this.ab != null)
        {
            Object[] objs = ab.LoadAllAssets(typeof(TextMasterAsset));

            if( objs.Length > 0 )
            {
                text_master = new string[objs.Length];

                int index = 0;
                TextMasterAsset asset;

                foreach (Object obj in objs)
                {
                    asset = (TextMasterAsset)obj;
                    // Each asset is instantiated, and its own index picks the slot. Indices must
                    // run from 0 to count minus one; for example, three assets with indices 0, 1
                    // and 2 fill the whole array.
                    TextMasterAsset cdr = (TextMasterAsset)Object.Instantiate(objs[index]);
                    text_master[cdr.index] = cdr.text;
                    index++;
                }
            }

            is_loaded = true;
        }

        // Unload(false) frees the bundle but keeps the instantiated copies, so the array stays
        // readable afterwards.
        this.ab.Unload(false);
    }

    public void UnloadAB()
    {
        if (this.ab != null)
        {
            this.ab.Unload(true);
        }
        is_loaded = false;
    }

    public string GetText(int _id)
    {
        // Returns an empty string before loading finishes, and a visible placeholder message for
        // ids at or past the end of the array.
        if (!is_loaded)
        {
            return string.Empty;
        }

        if (_id >= text_master.Length)
        {
            return string.Format("テキストが用意されていません！(ID={0})", _id);
        }

        return text_master[_id];
    }

    public List<string> GetUrlsThatNeedToBeDownloaded()
    {
        List<string> urls_that_need_to_be_downloaded = new List<string>();

        // Returns zero or one URL. It uses the same URL and version that loadAssetBundle requests.
        if (!Caching.IsVersionCached(this.GetUrl(), AssetBundleManager.Instance.version_text_master))
        {
            urls_that_need_to_be_downloaded.Add(this.GetUrl());
        }

        return urls_that_need_to_be_downloaded;
    }
}
