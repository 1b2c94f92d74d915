using UnityEngine;
using System.Collections;

public class LoadFromWWW : MonoBehaviour
{
	/// <summary>
	/// Stays null until a load succeeds; callers wait on this field.
	/// </summary>
	public AssetBundle www_assetbundle;

	// リトライ用
	private int retry_version = 0;
	private string retry_url = string.Empty;


	// アセットバンドルの取得 
	public void LoadFromCacheOrDownload(string _url, int _version)
	{
		www_assetbundle = null;
		// Kept so that warningDelegate can repeat this exact request.
		retry_url = _url;
		retry_version = _version;

		StartCoroutine(_load_assetbundle(_url, _version));
	}

	private IEnumerator _load_assetbundle(string _url, int _version)
	{
		// バージョンが一致しているかどうかの確認 
		if (Caching.IsVersionCached(_url, _version))
		{
			// Cacheから読み込み
			WWW www = WWW.LoadFromCacheOrDownload(_url, _version);
			// Yielding the WWW waits until the cache read is complete.
			yield return www;
			// On a cache read error a warning is shown and its delegate starts a retry.
			if (www.error == null) 
			{
	        	www_assetbundle = www.assetBundle;
			} 
			else
			{
				WarningManager.Instance.SetDelegate(WarningDelegate, 0);
				WarningManager.Instance.PopupWarning("通信エラー", "データがダウンロード\nできませんでした。", true);
			}
		}
		else
		{
			// Without a network connection the download is not attempted; the warning's retry
			// tries again later.
			if (!IsConnected())
			{
				WarningManager.Instance.SetDelegate(WarningDelegate, 0);
				WarningManager.Instance.PopupWarning("通信エラー", "電波のよいところで\n再度お試しください。", true);
				yield break;
			}

			// こちらから読み込み
			WWW www = WWW.LoadFromCacheOrDownload(_url, _version);
			if (www == null)
			{
				WarningManager.Instance.SetDelegate(WarningDelegate, 0);
				WarningManager.Instance.PopupWarning("通信エラー", "電波のよいところで\n再度お試しください。", true);
				yield break;
			}

			// 沈黙 
			while (!www.isDone)
			{
				// 切断警告 
				if (!IsConnected())
				{
					// Connection is checked every frame during the download; losing it abandons
					// this attempt.
					if (www != null)
					{
						if(null != www.assetBundle)
						{
							www.assetBundle.Unload(false);
						}
					}

					WarningManager.Instance.SetDelegate(WarningDelegate, 0);
					WarningManager.Instance.PopupWarning("通信エラー", "電波のよいところで\n再度お試しください。", true);
					yield break;
				}

				yield return 0;
			}

			// エラー処理 
			if (!string.IsNullOrEmpty (www.error))
			{
				// Any error text counts as a failure; the partial bundle is unloaded before the
				// retry warning.
				if (www != null)
				{
					if(null != www.assetBundle)
					{
						www.assetBundle.Unload(false);
					}
				}

				WarningManager.Instance.SetDelegate(WarningDelegate, 0);
				WarningManager.Instance.PopupWarning("通信エラー", "データがダウンロード\nできませんでした。", true);
				yield break;
			}

			// Publishing the bundle here ends the caller's polling loop.
			www_assetbundle = www.assetBundle;
		}

		yield return 0;
	}

	// 接続確認 
	private bool IsConnected()
	{
		// Any reachability other than NotReachable counts as connected, whether over Wi-Fi or
		// mobile data.
		return (NetworkReachability.NotReachable != Application.internetReachability);
	}

	// デリゲート 
	private void WarningDelegate (int param)
	{
		// param is ignored; the retry always uses the stored URL and version.
		StartCoroutine(warningDelegate());
	}

	// デリゲート処理実体 
	private IEnumerator warningDelegate()
	{
		// せめて2秒は表示 
		yield return new WaitForSeconds(2.0f);

		// The retry resets www_assetbundle to null and runs the whole load again.
		LoadFromCacheOrDownload(retry_url, retry_version);
	}
}
