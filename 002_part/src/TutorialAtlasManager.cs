/*
 * Fetches one tutorial asset bundle from the CDN URL that AssetBundleManager provides, keeps it in
 * ab, and fills textures of tutorial atlas prefabs from it. SetTexture starts a coroutine; if no
 * bundle is loaded yet, the coroutine starts the load and waits for it. It then loads the atlas
 * prefab from Resources and assigns the bundle texture with the same name, but only when the
 * material has no texture yet. GetUrlsThatNeedToBeDownloaded returns the bundle URL when version 1
 * of it is not in Unity's cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAtlasManager : Singleton<TutorialAtlasManager>
{

	/////////////////////////////////////////////////////////
	// プロパティー
	/////////////////////////////////////////////////////////
	private AssetBundle ab = null;
	public  bool is_loaded_ab { get; private set; }

	/////////////////////////////////////////////////////////
	// メソッド
	/////////////////////////////////////////////////////////

	/// <summary>
	/// 他のクラスから呼び出すメソッド
	/// </summary>
	public void LoadAssetBundle(){
		// Started through the string overload, so the coroutine is found by the method name
		// GetAssetBundle.
		this.StartCoroutine( "GetAssetBundle" );
	}

	private IEnumerator GetAssetBundle(){
		if( null == this.ab ){
			this.is_loaded_ab = false;
			yield return this.StartCoroutine( this.loadAssetBundle() );
		}
		SetTexture("atlas_Tutorial");
	}

	private IEnumerator loadAssetBundle(){
		// テクスチャ AssetBundleデータのロード
		this.is_loaded_ab = false;

		// ロードパス
		string abURL = AssetBundleManager.Instance.getCdnUrl();
		abURL += ASSETBUNDLE_FILE_NAME;
		// ダウンロードとロード
		LoadFromWWW lfw = this.gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(abURL,1);
		// Polls once per frame until LoadFromWWW exposes the bundle, then keeps the bundle and
		// removes the helper component.
		while(lfw.www_assetbundle == null){
			yield return null;
		}
		this.ab = lfw.www_assetbundle;
		// 後始末
		Destroy( lfw );

		// 完了フラグの更新
		this.is_loaded_ab = true;
	}

	//////////////////////////////////////////////

	public void SetTexture(string imageName)
	{
		StartCoroutine(setTexture(imageName));
	}

	private IEnumerator setTexture(string imageName)
	{
		if( null == this.ab ){
			StartCoroutine( this.loadAssetBundle() );
			while( null == this.ab ){
				yield return null;
			}
		}
    GameObject go = (GameObject)Resources.Load("TutorialAtlas/" + imageName, typeof(GameObject));
		UIAtlas refAtlas = go.GetComponent<UIAtlas>();

		// A texture that is already on the material is kept, so repeated calls for the same atlas
		// read from the bundle only once.
		if (refAtlas.spriteMaterial.mainTexture != null)
		{
			yield break;
		}

		Texture2D tex = ab.LoadAsset<Texture2D> (imageName);
		refAtlas.spriteMaterial.mainTexture = tex;
	}
	/// <summary>
	/// ダウンロードが必要なURL取得
	/// </summary>
	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> retList = new List<string>();
		string abURL = AssetBundleManager.Instance.getCdnUrl();
		abURL += ASSETBUNDLE_FILE_NAME;
		if (!Caching.IsVersionCached(abURL, 1))
		{
			retList.Add(abURL);
		}
		return retList;
	}

	// AssetBundle名
	private const string ASSETBUNDLE_FILE_NAME = "tutorial_img_181101.unity3d";
}
