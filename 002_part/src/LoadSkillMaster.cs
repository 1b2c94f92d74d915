/*
 * Loads the player skill bundle for the version AssetBundleManager reports and keeps the
 * SkillMaster asset from it in skillMaster. LoadMatchPlayerSkill writes its skill count into this
 * object, so this load has to finish first. Awake is the only place that sets the static
 * reference, so it must run before Instance is read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadSkillMaster : MonoBehaviour
{
    static LoadSkillMaster instance;

    AssetBundle assetBundle;


    [SerializeField]
    public SkillMaster skillMaster;

    string assetBundleFilename = "player_skill_data";

    public static LoadSkillMaster Instance {
        get	{
			return instance;
		}
	}

	public bool IsLoaded {
		get;
		private set;
	}

    void Awake ()
    {
		instance = this;
		IsLoaded = false;
	}

    public string GetUrl ()
    {
		string url = AssetBundleManager.Instance.getCdnUrl ();
        url = url + assetBundleFilename + "_" + AssetBundleManager.Instance.version_player_skill_data + ".unity3d";
		return url;
	}

    public void LoadAB ()
    {
		StartCoroutine (LoadAssetBundle ());
	}

    IEnumerator LoadAssetBundle ()
    {
        string url = GetUrl();
        int version = AssetBundleManager.Instance.version_player_skill_data;

        LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
        lfw.LoadFromCacheOrDownload(url, version);

        while (lfw.www_assetbundle == null)
        {
            yield return null;
        }

        assetBundle = lfw.www_assetbundle;

        Destroy(lfw);

        if (assetBundle != null) {
            skillMaster = (SkillMaster)assetBundle.LoadAsset<SkillMaster>(assetBundleFilename);
            IsLoaded = true;
        }

        // Unload(false) frees the bundle's memory while leaving skillMaster usable.
        assetBundle.Unload(false);
    }

    public void UnloadAB ()
    {
		if (assetBundle != null) {
            assetBundle.Unload(true);
		}
		IsLoaded = false;
	}

    /*
	 * ダウンロードする必要のあるurlリストを返す
	 * 
	 */
    public List<string> GetUrlsThatNeedToBeDownloaded ()
    {
		List<string> urls = new List<string> ();

		// 現在アップロードしているバージョンファイルがキャッシュにない？
        if (!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_player_skill_data)) {
			urls.Add( GetUrl() );
        }

		return urls;
	}


}
