/*
 * Downloads one asset bundle per ID from the CDN and puts its texture into the material of the
 * matching UIAtlas prefab from Resources. An ID indexes both infos and data, so infos must follow
 * the enum order. GetAssetBundle stores the bundle and marks its slot ready. SetTexture then reads
 * that bundle and applies the texture. The release methods unload bundles with Unload(false) and
 * clear the ready flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AtlasTextureABManager : Singleton<AtlasTextureABManager>
{
	#region データ
	// データIDの定義列挙型
	public enum ID
	{
		ATLAS_SKILL_SHUTOKU_EFFECT_BG = 0,
		ATLAS_KAKUSEI_EFFECT_BG,
		ATLAS_IKUSEI_EFFECT_BG,
		ATLAS_STUDYABROAD_RESULT_EFFECT_BG,
		ATLAS_PRE_GAME_BG_S,
		ATLAS_PRE_GAME_SPECIALMATCH,
		ATLAS_IKUSEI_KAKUSEI_EFFECT,
		ATLAS_SKILL_SHUTOKU_EFFECT,
		ATLAS_TACTICAL_SKILL_L,
		ATLAS_TREASUREBOX_EFFECT,
		ATLAS_PRE_GAME_RENSEN,
		ATLAS_STUDYABROAD_RESULT_EFFECT,
		/// <summary>
		/// MAX is the count of IDs, not an atlas; it sizes data and bounds every loop.
		/// </summary>
		MAX
	}
	// アトラスの情報保持用構造体
	public struct DataInfo
	{
		public string image_name;
		public string ver_name;
		public bool do_cache;

		public DataInfo(string _image_name, string _ver_name, bool _do_cache)
		{
			image_name = _image_name;
			ver_name = _ver_name;
			do_cache = _do_cache;
		}
	}
	// 同アトラスを他のシーンからも使う為保持する
	public DataInfo[] infos = new DataInfo[]
	{
		// DataInfo　の引数の統一【(アトラス名, バージョン, キャッシュ保持を行うか)】
		new DataInfo("atlas_skill_shutoku_BG", "170302", true),
		new DataInfo("atlas_kakusei_effect_BG", "170302", true),
		new DataInfo("atlas_ikusei_effect_BG", "170302", true),
		new DataInfo("atlas_studyabroad_result_effect_bg", "170302", true),
		new DataInfo("atlas_pre_game_bg_s", "170302", true),
		new DataInfo("atlas_pre_game_specialmatch", "170302", false),
		new DataInfo("atlas_ikusei_kakusei_effect", "170302", false),
		new DataInfo("atlas_skill_shutoku_effect", "170302", false),
		new DataInfo("atlas_tactical_skill_L", "170302", false),
		new DataInfo("atlas_treasurebox_effect", "170302", false),
		new DataInfo("atlas_pre_game_rensen", "170302", false),
		new DataInfo("atlas_studyabroad_result_effect", "170302", false)
	};

	// 保持キャッシュ
	private Data[] data = new Data[(int)ID.MAX];
	
	// 全てのassetbundleのキャッシュ取得
	public void LoadAllAssetBundle()
	{
		StartCoroutine( loadAllAssetBundle() );
	}
	public IEnumerator loadAllAssetBundle()
	{
		// Bundles load one after another, because each yield waits for the previous download. Only
		// do_cache entries get their texture applied here.
		for(int i = 0; i < (int)ID.MAX; ++i)
		{
			// ロードが終わったと同じにしたいので、コルーチンで呼びます。
			yield return StartCoroutine( GetAssetBundle((ID)i) );
			// キャッシュ保持を行うかを設定から参照し、呼び出してあげます。
			if(infos[i].do_cache && data[i].isReady)
			{
				SetTexture((ID)i);
			}
		}
	}

	// ロードして取得したAssetBundleをdataに入れて返す
	private IEnumerator GetAssetBundle(ID _id)
	{
		// この処理に掛かる間、false
		data[(int)_id].isReady = false;
		// 各アトラスのURL等作成に使う文字列を取得
		string abURL = AssetBundleManager.Instance.getCdnUrl();
		// For example, "atlas_tactical_skill_L" with version "170302" gives the CDN base followed
		// by "atlas_tactical_skill_L_170302.unity3d".
		abURL += infos[(int)_id].image_name + "_" + infos[(int)_id].ver_name + ".unity3d" ;
		// BundleのURLをロードします
		LoadFromWWW lfw = gameObject.AddComponent<LoadFromWWW>() ;
		// 第二引数にバージョンをしてすると、ここでキャッシュするタイミングにてしてしたバージョン番号で保存されます。
		lfw.LoadFromCacheOrDownload( abURL , 1);
		
		// Checks once per frame until the LoadFromWWW component exposes the downloaded bundle.
		while(lfw.www_assetbundle == null)
		{
			yield return null;
		}
		// キャッシュしておい た値を入れます。
		data[(int)_id].ab = lfw.www_assetbundle;
		// Each load adds its own temporary LoadFromWWW component, and it is removed here once the
		// bundle is taken.
		Destroy( lfw );
		
		// ここから呼出元の処理に戻ります
		if( null != data[(int)_id].ab)
		{
			data[(int)_id].isReady = true;
		}
	}
	
	// Textureに情報を渡す
	public void SetTexture(ID _id)
	{
		// 取得したAssetBundleをTextureに
		if( null != data[(int)_id].ab)
		{
			GameObject obj;
			UIAtlas atlas;
			Texture2D tex;

			// The atlas prefab is found in Resources under the same image_name that names the
			// texture inside the bundle.
			obj = Resources.Load("AssetBundleAtlases/"+ infos[(int)_id].image_name, typeof(GameObject)) as GameObject;
			if(null == obj)	return;
			atlas = obj.GetComponent<UIAtlas>();
			if(null == atlas) return;
			
			// 毎回ロード処理を呼ばないように、キャッシュ保持を行うかを確認します。
			tex = data[(int)_id].tex;
			// For a do_cache entry, the texture kept in data skips LoadAsset on later calls. Other
			// entries read the texture from the bundle on every call.
			if( tex == null )
			{
				tex = data[(int)_id].ab.LoadAsset(infos[(int)_id].image_name, typeof(Texture2D))as Texture2D;
				// キャッシュ保持を行う場合、canchのtexにロードしたものを保持
				if( infos[(int)_id].do_cache )
				{
					data[(int)_id].tex = tex;
				}
			}
			if( tex == null ) return;
			
			atlas.spriteMaterial.mainTexture = tex;
		}
	}
	
	public void SetTextureWithLoad(ID _id)
	{
		StartCoroutine( setTextureWithLoad(_id) );
	}
	private IEnumerator setTextureWithLoad(ID _id)
	{
		if( null != data[(int)_id].ab)
		{
			// Unload(false) drops the old bundle but keeps textures already loaded from it, so the
			// atlas keeps showing one until the reload replaces it.
			data[(int)_id].ab.Unload(false);
		}
		yield return StartCoroutine ( GetAssetBundle(_id) );
		SetTexture(_id);
	}
	
	
	// 解放
	// アトラスの解放
	public void ReleaseAssetBundle(ID _id)
	{
		// The ID is range-checked before data is indexed.
		if( _id < ID.MAX && (int)_id < data.Length && data != null)
		{
			// Clearing tex makes the next SetTexture read the texture from a fresh bundle.
			data[(int)_id].tex = null;
			if( null != data[(int)_id].ab)
			{
				// リソースを閉じるだけで、Textureは閉じない
				// リソースを閉じておく
				data[(int)_id].ab.Unload(false);
			}
			data[(int)_id].isReady = false;
		}
	}
	
	// 全てのアトラスの解放
	public void ReleaseAllAssetBundle()
	{
		for(int i = 0; i < (int)ID.MAX; ++i)
		{
			ReleaseAssetBundle((ID)i);
		}
	}
	
	// ロード終了しているかの取得
	public bool IsReady(ID _id)
	{
		return data[(int)_id].isReady;
	}
	
	// 全てロード終了しているかの取得
	public bool IsAllReady()
	{
		// Returns false at the first ID that is not ready, and true only when all of them are.
		for(int i = 0; i < (int)ID.MAX; ++i)
		{
			if( !IsReady((ID)i) )
			{
				return false;
			}
		}
		return true;
	}
	
	// ダウンロード未了のアセットのURLのリストを取得
	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> urls = new List<string>();
		for(int i = 0; i < (int)ID.MAX; ++i)
		{
			// 各アトラスのURL等作成に使う文字列を取得

			string abURL = AssetBundleManager.Instance.getCdnUrl();
			abURL += infos[i].image_name + "_" + infos[i].ver_name + ".unity3d" ;
			// Version 1 matches the one used by LoadFromCacheOrDownload, so a URL is listed only
			// when that cached copy is missing.
			if( ! Caching.IsVersionCached(abURL, 1) )
			{
				urls.Add(abURL);
			}
		}
		return urls;
	}
	
		// データの保持用構造体
	private struct Data
	{
		/// <summary>
		/// Set by GetAssetBundle and unloaded by the release methods.
		/// </summary>
		public AssetBundle ab;
		/// <summary>
		/// Set only for do_cache entries.
		/// </summary>
		public Texture2D tex;
		/// <summary>
		/// False while a load is running and after a release. True once a bundle has been stored.
		/// </summary>
		public bool isReady;
	}
	#endregion
}
