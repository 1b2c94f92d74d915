/*
 * Creates emblem sprite objects under the UI camera and fills their atlas from asset bundles split
 * by texture size and emblem category. An emblem id splits into a category (id / 10000) and a
 * texture number (id % 10000); the category and a size picked from the object's x scale choose the
 * bundle URL, and all three choose the texture name inside it. Loaded bundles are kept in a
 * dictionary keyed by URL plus version, so later requests reuse a bundle or wait for a download
 * already under way. ab_wait_counter counts loads in progress so that unloading waits for them.
 * DownloadAll fetches every category and size one at a time, unloading after each, to fill the
 * cache and report progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エンブレムデータ読み込み
/// </summary>
public class LoadABEmblem : MonoBehaviour
{
	// エンブレムの種類
	public enum EmblemCategory : int
	{
		/// <summary>
		/// Each value indexes url_cat and the texture name tables, and equals emblem_id / 10000, so
		/// id 40007 is ORG_RED; MAX (8) is the count that the download loops use.
		/// </summary>
		EURO = 0,
		ORG_BLUE,
		ORG_GREEN,
		ORG_PURPLE,
		ORG_RED,
		ORG_YELLOW,
		OTHER,
		EX,
		MAX,
	}

	// エンブレムのテクスチャサイズ
	public enum EmblemSize : int
	{
		/// <summary>
		/// Each value indexes url_size, so SIZE_125 (1) selects "125" in both the bundle URL and
		/// the texture name.
		/// </summary>
		SIZE_64 = 0,
		SIZE_125,
		SIZE_250,
	}

	/// <summary>
	/// Set in Awake; if several components wake, the last one is what Instance returns.
	/// </summary>
	private static LoadABEmblem instance;
	public static LoadABEmblem Instance
	{
		get { return instance; }
	}

	public GameObject prefab_emblem_sprite;
	private GameObject ui_camera;
	/// <summary>
	/// Keyed by url + version string; an entry whose assetBundle is still null marks a download in
	/// progress.
	/// </summary>
	private Dictionary<string, AssetBundleRef> dictAssetBundleRefs;
	/// <summary>
	/// Raised once a load coroutine has done its cache lookup and lowered after the texture is
	/// applied; while it is above zero, _unload_asset_bundle keeps waiting.
	/// </summary>
	private int ab_wait_counter;

	// エンブレムのアトラスURL
	private string[] url_size = { 
		                             "64", "125", "250"
	                             };

	/// <summary>
	/// Must stay in EmblemCategory order, with one entry for each value below MAX.
	/// </summary>
	private string[] url_cat = { 
		                             "_euro", "_org_blue", "_org_green", "_org_purple", "_org_red", "_org_yellow", "_other", "_ex"
	                             };

	// 内部データ
	EmblemCategory cur_category;
	EmblemSize cur_size;
	/// <summary>
	/// One flag shared by all load coroutines: each sets it at start and clears it at end, so when
	/// loads overlap it clears as soon as any one of them finishes.
	/// </summary>
	bool is_loading;

	// アンロード
	public bool is_unload_finish = false;

	// DLの進行状況
	public float download_progress = 0.0f;

	// DL終了判定
	public bool is_download_all_finish = false;

	void Awake()
	{
		instance = this;
		dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
		ab_wait_counter = 0;
		// Looked up by name once; CreateEmblem parents every new emblem to this object.
		ui_camera = GameObject.Find("UICamera");
	}

	void Start()
	{
	}

	public bool isLoading
	{
		get { return is_loading; }
	}

	// エンブレムの取得をURLで指定
	public string GetUrl(int size, int category)
	{
		// URL生成
		string url = AssetBundleManager.Instance.getCdnUrl();
		// Example: size 1 and category 4 give getCdnUrl() + "emblem_" + version_emblem +
		// "/emblem125_org_red.unity3d".
		url += "emblem_" + AssetBundleManager.Instance.version_emblem + "/emblem" + url_size[size] + url_cat[category] + ".unity3d";
		return url;
	}

	/// <summary>
	/// エンブレムの新規作成
	/// </summary>
	public GameObject CreateEmblem(int emblem_id, Vector3 pos, Vector3 scale)
	{
		// 生成
		GameObject obj = (GameObject)Instantiate(prefab_emblem_sprite, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
		// Parenting comes before scale and position so that both are applied relative to the UI
		// camera.
		obj.transform.parent = ui_camera.transform;
		obj.transform.localScale = scale;
		obj.transform.localPosition = pos;
		ChangeAtlasTexture catex = obj.GetComponent<ChangeAtlasTexture>();
		// The x scale picks the texture resolution, e.g. 100 gives SIZE_125.
		EmblemSize size = getSize(scale.x);

		// Returns at once; the texture appears when the coroutine finishes, which may be frames
		// later.
		StartCoroutine(loadAssetBundle(emblem_id, size, catex));
		
		return obj;
	}

	// 生成済み GameObjectに対して、エンブレム画像を再生成する
	public void CreateEmblem(GameObject spr_obj, int emblem_id)
	{
		ChangeAtlasTexture catex = spr_obj.GetComponent<ChangeAtlasTexture>();
		EmblemSize size = getSize(spr_obj.transform.localScale.x);
		StartCoroutine(loadAssetBundle(emblem_id, size, catex));
	}

	private IEnumerator loadAssetBundle(int emblem_id, EmblemSize size, ChangeAtlasTexture catex)
	{
		is_loading = true;

		EmblemCategory category = GetCategory(emblem_id);

		string url = GetUrl((int)size, (int)category);
		int version = AssetBundleManager.Instance.version_emblem;

		// アトラス変更はこのクラスが行っているので、Textureのロードはここで行う
		AssetBundle ab = getAssetBundle(url, version);
		// Counted before the first yield, so an unload started in the meantime sees this load.
		++ab_wait_counter;
		if (null == ab)
		{
			string keyName = url + version.ToString();
			// A key with no bundle means another coroutine is downloading the same bundle; poll
			// each frame until it stores the result.
			if (dictAssetBundleRefs.ContainsKey(keyName))
			{
				while(null == ab)
				{
					ab = getAssetBundle(url, version);
					yield return 0;
				}
			}
			else
			{
				// Registered before the download starts so that concurrent requests for the same
				// URL wait here instead of starting a second download.
				AssetBundleRef abRef = new AssetBundleRef(url, version);
				dictAssetBundleRefs.Add(keyName, abRef);

				LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
				lfw.LoadFromCacheOrDownload(url, version);
				// LoadFromWWW retries after each failure, so this loop only ends once a bundle
				// arrives.
				while (lfw.www_assetbundle == null)
				{
					yield return 0;
				}
				ab = lfw.www_assetbundle;
				Destroy(lfw); // 終了

				// Storing the bundle releases any coroutines waiting on this key.
				abRef.assetBundle = ab;
			}
		}

		string texname = get_texture_name(emblem_id, size);
		// catex is null when DownloadAll calls this, because it only needs the bundle in the
		// cache.
		if (catex != null)
		{
			// Atlasの作成
			Texture2D tex = ab.LoadAsset(texname) as Texture2D;
			catex.createAtlas(tex);
		}
		--ab_wait_counter;
		is_loading = false;
	}

	// テクスチャ名の取得
	private string get_texture_name(int emblem_id, EmblemSize size)
	{
		// エンブレムの種別
		string[] texname_cat					= {
			                                          "_euro_","_original_","_original_","_original_","_original_","_original_","_other_","_ex_",
		                                          };

		// エンブレムの色
		string[] texname_color = {
			                         "-","-blue_","-green_","-purple_","-red_","-yellow_","-","-",
		                         };

		// エンブレム毎で違う値
		int no_emblem2 = GetTextuerNo(emblem_id);

		EmblemCategory cat = GetCategory(emblem_id);
		// Numbers of zero or below become 1, so the base id of a category (e.g. 10000) loads
		// texture 01.
		if (no_emblem2 <= 0) { no_emblem2 = 1; }
		string texname_emblemnum = string.Empty;

		// Pads to at least two digits: 7 gives "07", 123 gives "123".
		texname_emblemnum = string.Format("{0:D2}", no_emblem2);

		// エンブレムの種別とサイズ
		string texname_color_id = texname_color[(int)cat];
		// Example: id 40007 at SIZE_64 gives "clublogo_original_64-red_07"; id 5 at SIZE_250 gives
		// "clublogo_euro_250-05".
		string texturename = "clublogo" +
			texname_cat[(int)cat] +
				url_size[(int)size] +
					texname_color_id +
						texname_emblemnum;

		return texturename;
	}

	// エンブレムのカテゴリー取得
	public EmblemCategory GetCategory(int emblem_id)
	{
		// Integer division: ids 0–9999 are EURO, and 10000–19999 are ORG_BLUE.
		return (EmblemCategory)(emblem_id / 10000);
	}

	// エンブレムの番号取得
	public int GetTextuerNo(int emblem_id)
	{
		return emblem_id % 10000;
	}

	/// <summary>
	/// アセットバンドルのアンロード
	/// </summary>
	public void UnloadAssetBundle()
	{
		is_unload_finish = false;
		StartCoroutine(_unload_asset_bundle());
	}

	/// <summary>
	/// アセットバンドルのアンロード
	/// </summary>
	private IEnumerator _unload_asset_bundle()
	{
		// Each pass unloads the ready bundles; the loop repeats every frame until a pass finds no
		// pending download and no load in flight.
		while (true)
		{
			bool is_loading = false;
			foreach (KeyValuePair<string, AssetBundleRef> byteData in dictAssetBundleRefs)
			{
				AssetBundleRef abRef = byteData.Value;
				// リフレッシュ中だった場合は待つ
				if (null == abRef.assetBundle || 0 < ab_wait_counter)
				{
					is_loading = true;
				}
				else
				{
					// Unload(false) frees the bundle but keeps assets already loaded from it, such
					// as atlas textures in use.
					abRef.assetBundle.Unload(false);
				}
			}

			if (!is_loading)
			{
				break;
			}

			yield return 0;
		}

		// Once the dictionary is empty, the next request for any emblem loads its bundle again,
		// from the cache or the network.
		dictAssetBundleRefs.Clear();

		is_unload_finish = true;
	}

	EmblemSize getSize(float width)
	{
		// Thresholds by width: up to 72 gives 64, up to 150 gives 125, and anything larger gives
		// 250; e.g. 73 gives SIZE_125.
		EmblemSize size = EmblemSize.SIZE_250;

		if (width <= 72.0f)
		{
			size = EmblemSize.SIZE_64;
		}
		else if (width <= 150.0f)
		{
			size = EmblemSize.SIZE_125;
		}

		return size;
	}
		
	// すでにキャッシュされていたら返す
	private AssetBundle getAssetBundle(string url, int version)
	{
		// Same key format as in loadAssetBundle, so both look up the same entries.
		string key = url + version.ToString();
		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue(key, out abRef))
		{
			return abRef.assetBundle;
		}

		return null;
	}

	private void Unload(string url, int version, bool allObjects)
	{
		string key = url + version.ToString();
		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue(key, out abRef))
		{
			abRef.assetBundle.Unload(allObjects);
			abRef.assetBundle = null;
			// Removing the entry makes the next request start a new load for this URL.
			dictAssetBundleRefs.Remove(key);
		}
	}

	// 一括ダウンロード
	public void DownloadAll()
	{
		is_download_all_finish = false;
		StartCoroutine(_download_all());
	}

	private IEnumerator _download_all()
	{
		// Waits for any emblem load in progress so the bundles fetched here do not overlap with
		// it.
		while (is_loading)
		{
			yield return 0;
		}

		int category_num = (int)EmblemCategory.MAX;
		int size_num = 3;

		download_progress = 0;
		// Each of the 8 × 3 = 24 bundles adds 1/24 to download_progress.
		float progress_rate = 1.0f/(category_num*size_num);

		for(int i=0; i<category_num; ++i)
		{
			// The base id of each category selects its bundle; the texture number does not matter
			// because catex is null.
			int emblem_id = i*10000;

			for(int j=0; j<size_num; ++j)
			{
				EmblemSize size = (EmblemSize)j;
				// loadAssetBundle sets is_loading before its first yield, so the wait below does
				// not pass straight through.
				StartCoroutine(loadAssetBundle(emblem_id, size, null));

				while (is_loading)
				{
					yield return 0;
				}

				// Unloading after each bundle means only one is held in memory at a time, while
				// the download stays in the cache.
				UnloadAssetBundle();

				while (!is_unload_finish)
				{
					yield return 0;
				}

				download_progress += progress_rate;
			}
		}

		is_download_all_finish = true;
	}

	public bool IsExistAllFiles()
	{
		bool is_return = true;

		// Passing true stops at the first missing file, which is enough to decide the result.
		is_return = (0 == GetUrlsThatNeedToBeDownloaded(true).Count);

		return is_return;
	}

	/// <summary>
	/// ダウンロードが必要なURLを取得
	/// </summary>
	/// <returns></returns>
	public List<string> GetUrlsThatNeedToBeDownloaded(bool discontinue_if_not_exist)
	{
		List<string> list = new List<string>();

		int version = AssetBundleManager.Instance.version_emblem;
		int category_num = (int)EmblemCategory.MAX;
		int size_num = 3;

		for (int i = 0; i < category_num; ++i)
		{
			for (int j = 0; j < size_num; ++j)
			{
				string url = GetUrl (j, i);

				// Each of the 24 URLs is checked against the local cache for version_emblem.
				if (!Caching.IsVersionCached(url, version))
				{
					list.Add (url);

					// Ends the size loop; the check below then ends the category loop as well.
					if (discontinue_if_not_exist) { break; }
				}
			}

			if (discontinue_if_not_exist && 0 < list.Count) { break; }
		}

		return list;
	}

	/// <summary>
	/// One record per bundle URL and version; assetBundle stays null until its download finishes.
	/// </summary>
	class AssetBundleRef
	{
		public AssetBundle assetBundle;
		public int version;
		public string url;
		public AssetBundleRef(string strUrlIn, int intVersionIn) 
		{ 
			url = strUrlIn;
			version = intVersionIn;
		}
	};
}
