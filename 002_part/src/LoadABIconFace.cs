/*
 * Supplies player face icon textures through a callback. The first request downloads the icon
 * bundle, and requests that arrive meanwhile wait until it is stored. Each request then looks up
 * its player in the master data: players at position 8 get one of two textures set on this
 * component, chosen by ModelManager.IsExMisanga, and all other players get the texture "P" plus a
 * five-digit icon id from the bundle. Unloading waits for a download that was started, then
 * releases the bundle so the next request downloads it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadABIconFace : MonoBehaviour
{
	/// <summary>
	/// tex may be null; key is passed back unchanged so the caller can match a reply to its
	/// request.
	/// </summary>
	public delegate void DelegateIconFaceTexture(int player_id, Texture2D tex, int key);

	private static LoadABIconFace instance;
	public static LoadABIconFace Instance
	{
		get { return instance; }
	}

	// 内部データ 
	private AssetBundle assetbundle;
	/// <summary>
	/// True from the start of a download until unload; it stops a second download from starting
	/// while the bundle is still null.
	/// </summary>
	private bool req_loading = false;
	private WWW www;

	// ミサンガ用 
	public Texture2D tex_misanga = null;

	// アリーナ用misanga
	[SerializeField]
	private Texture2D tex_arena_misanga = null;

	// アンロード 
	public bool is_unload_finish = false;

	// ファイル名 
	string ab_filename = "icon_face";

	/// <summary>
	/// ロードの進捗Read 
	/// </summary>
	public float LoadProgress
	{
		// Reports 1 when there is no WWW request to measure.
		get
		{
			if (www != null)
			{
				return www.progress;
			}
			else
			{
				return 1.0f;
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		instance = this;
		assetbundle = null;
		req_loading = false;
	}

	// テクスチャ元のアイコンIDを取得 
	private int GetIconIdFromPlayerId(int player_id)
	{
		// 選手データ取得 
		PlayerMasterAsset pm = PlayerMasterManager.Instance.Get(player_id);
		// The texture is named by the player's icon_id from master data, not by player_id.
		return pm.icon_id;
	}

	/// <summary>
	/// 取得するURLを生成 
	/// </summary>
	public string GetUrl()
	{
		string url = AssetBundleManager.Instance.getCdnUrl();
		url += ab_filename + "_" + AssetBundleManager.Instance.version_icon_face + ".unity3d";
		return url;
	}

	/// <summary>
	/// 取得処理呼び出し
	/// </summary>
	public void GetIconFaceTexture(int player_id, DelegateIconFaceTexture delegate_func, int key=-1)
	{
		// The callback runs on a later frame, after the bundle is available; key defaults to -1.
		StartCoroutine(loadAssetBundle(player_id, delegate_func, key));
	}

	/// <summary>
	/// テクスチャの取得処理 + デリゲートで返却 
	/// </summary>
	private IEnumerator loadAssetBundle(int player_id, DelegateIconFaceTexture delegate_func, int key)
	{
		// アセット
		if ((assetbundle == null) && !req_loading)
		{
			//今回のリクエストでロード開始はこれで防ぐ 
			req_loading = true;

			// Only the first request takes this branch; later ones wait in the else branch until
			// assetbundle is set.
			string url = GetUrl();
			int version = AssetBundleManager.Instance.version_icon_face;

			// アセットバンドルの要求
			LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>();
			lfw.LoadFromCacheOrDownload(url, version);
			while (lfw.www_assetbundle == null)
			{
				yield return 0;
			}
			// Setting this releases every request waiting in the else branch.
			assetbundle = lfw.www_assetbundle;
			Destroy(lfw); // 終了
		}
		else
		{
			// ロード中だったら待つ 
			while ((assetbundle == null))
			{
				yield return 0;
			}
		}

		// 顔テクスチャの取得 
		Texture2D tex = null;
		// A negative player_id skips the lookup, and the callback receives a null texture.
		if (player_id >= 0)
		{
			// 選手データ 
			PlayerMasterAsset pm = PlayerMasterManager.Instance.Get(player_id);
			if (pm != null)
			{
				// ミサンガは特殊テクスチャなので、判定を挟む
				if (pm.position == 8)
				{
					// Players at position 8 get textures assigned to this component instead of
					// textures from the bundle.
					if (ModelManager.IsExMisanga(player_id))
					{
						// 開始時にロードされたアリーナ用テクスチャを返す
						tex = tex_arena_misanga;
					}
					else
					{
						// 開始時にロードされたテクスチャを返す
						tex = tex_misanga;
					}
				}
				else
				{
					// テクスチャ名取得 
					int icon_id = GetIconIdFromPlayerId(player_id);
					// Example: icon_id 123 gives "P00123".
					string texturename = "P" + string.Format("{0:D5}", icon_id);

					// テクスチャ取得 
					tex = assetbundle.LoadAsset(texturename) as Texture2D;
				}
			}
		}

		if (delegate_func != null)
		{
			// The callback runs even when no texture was found.
			delegate_func(player_id, tex, key);
		}

		www = null;
		yield return 0;
	}

	/// <summary>
	/// アンロード処理
	/// </summary>
	public void UnloadAssetBundle()
	{
		is_unload_finish = false;
		StartCoroutine(_unload_asset_bundle());
	}

	/// <summary>
	/// アンロードの内部処理 
	/// </summary>
	private IEnumerator _unload_asset_bundle()
	{
		// If no download was ever started, there is nothing to release and the unload finishes at
		// once.
		if (req_loading)
		{
			// DLロード中だったら待て 
            while ((assetbundle == null))
            {
                yield return 0;
            }

			// 終了
			assetbundle.Unload(false);
			assetbundle = null;
			// Clearing this lets the next request start a fresh download.
			req_loading = false;
		}

		is_unload_finish = true;
	}

	/// <summary>
	/// ダウンロードが必要なURLを取得
	/// </summary>
	/// <returns></returns>
	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> list = new List<string>();

		// The URL goes in the list only if this version of the icon bundle is missing from the
		// cache.
		if (!Caching.IsVersionCached(GetUrl(), AssetBundleManager.Instance.version_icon_face))
		{
			list.Add(GetUrl());
		}

		return list;
	}
}
