/*
 * Builds the shared title screen. Start hides the header, footer and background mask. It opens the
 * noah banner unless isAmazonDevice() is true, plays the title BGM, shows the version, and renders
 * topCamera into a new RenderTexture shown on effectTex. A looping coroutine then sweeps the
 * reflection object across. OnDestroy reverses the mask and banner steps and releases the texture.
 * noah_connect is a coroutine that subclasses can wait on.
 */
using System.Collections;
using UnityEngine;

public class TitleBase : SeqBase {
	public UILabel version;
	public UITexture effectTex;
	public Camera topCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public GameObject reflection;

	public string TEXT_INVITE_ERROR;
		
	public string TEXT_CAMPAIGN_ERROR;
		
	public string TEXT_CAMPAIGN_DUPLICATION_ERROR;

	public string TEXT_JIZEN_ERROR;
		
	public string TEXT_JIZEN_DUPLICATION_ERROR;

	public string TEXT_TERMS_OF_SERVICE_ERROR;

	// プレイビットエラー
	public const string TEXT_PLAYBIT_GET_REWARD = "ポイントの交換が完了いたしました。\nプレゼントＢＯＸにてアイテムをお受け取りください。";

	public const string TEXT_PLAYBIT_USERID_ERROR = "ユーザー登録がまだできていない為、\nアイテムを受け取ることができませんでした。\nチュートリアル終了後に再度交換を\n行っていただくようお願いいたします。";

	public const string TEXT_PLAYBIT_AUTHENTICATE_ERROR = "キャンペーンの認証に失敗しました。\n再度お試しください。";

	public const string TEXT_PLAYBIT_ALREADY_TRADE_ERROR = "すでにポイントは交換済みの為、\nアイテムを受け取ることができませんでした。";

	public float reflectionMove = 0.8f;

	public float reflectionWait = 3.0f;

	public GameObject debugLabel;

	private RenderTexture renderTexture;

	public UILabel userIdLabel;
	public GameObject cacheClearButton;
	public GameObject userClearButton;

	public UILabel label_message;

	protected bool is_noah_connected = false;

	protected virtual void Start()
	{
		//サブ画面(ヘッダとフッタ)クローズ
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		
		SequenceManager.Instance.HideBgMask();

		// 開始時にノア広告
		if (!AmazonIAPBinding.isAmazonDevice()) {
		  SequenceManager.Instance.OpenNoahBanner();
		}

		// BGM
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.Title);

		version.text = "ver." + NwConfig.client_ver_string;

		var camera = NGUITools.FindCameraForLayer(8);
		var top = camera.WorldToScreenPoint(topLeft.position);
		var bottom = camera.WorldToScreenPoint(bottomRight.position);

		// This is the area between topLeft and bottomRight as fractions of the screen, and only
		// its height is used. On 1280x720, with top at (100,600) and bottom at (500,200), the
		// height is 400/720 ≈ 0.56, which becomes the orthographic size.
		var rect = new Rect(top.x / Screen.width, bottom.y / Screen.height, (bottom.x - top.x) / Screen.width, (top.y - bottom.y) / Screen.height);
		topCamera.orthographicSize = rect.height;
		Vector3 size = effectTex.transform.localScale;
		// The pixel size comes from effectTex's local scale, cut to int, and the texture has no
		// depth buffer.
		renderTexture = new RenderTexture((int)size.x, (int)size.y, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		effectTex.mainTexture = renderTexture;
		topCamera.targetTexture = renderTexture;
		topCamera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

		StartCoroutine("_action");
	}
	
	IEnumerator _action()
	{
		// Each cycle waits reflectionWait, slides the reflection to local x 640 over
		// reflectionMove, stops the tween and snaps it back to the start. With the defaults one
		// cycle takes 3.8 seconds.
		yield return new WaitForSeconds(reflectionWait);
		Vector3 pos = reflection.transform.localPosition;
		
		while(true)
		{
			iTween.MoveTo(reflection, iTween.Hash("time", reflectionMove, "x", 640, "islocal", true, "easetype", iTween.EaseType.linear));
			
			yield return new WaitForSeconds(reflectionMove);
			
			iTween.Stop(reflection);
			
			reflection.transform.localPosition = pos;
			
			yield return new WaitForSeconds(reflectionWait);
		}
	}

	protected virtual void OnDestroy()
	{
		SequenceManager.Instance.ShowBgMask();

		// 閉じるタイミングでノア広告
		if (!AmazonIAPBinding.isAmazonDevice()) {
		    SequenceManager.Instance.CloseNoahBanner();
		}
		// Frees the texture created in Start.
		renderTexture.Release();
	}

	// Update is called once per frame
	protected void Update() {
	
		base.Update();
		
		// Rewritten every frame, so any change to LdbLogin's User_id shows without another call.
		userIdLabel.text = "UserID:" + LDBManager.Instance.GetTable<LdbLogin>().User_id;
	}
	
	protected void TouchAndroidBackKey()
	{
		// アプリケーション終了確認ポップアップ
		GameObject app_quit = SequenceManager.Instance.OpenPopupFromSeqBase("ui_application_quit_confirm", new Vector3(0.0f, 0.0f, -10.0f), this);
		// When the confirmation returns, SetOnBackButton puts this handler back, so the back key
		// opens it again.
		app_quit.GetComponent<ApplicationQuitConfirmation> ().on_return_back = SetOnBackButton;
	}

	protected void SetOnBackButton()
	{
		on_back_button = TouchAndroidBackKey;
	}


	protected IEnumerator noah_connect() {
	  is_noah_connected = false; // 時間差により猶予を与える

	  if (AmazonIAPBinding.isAmazonDevice ()) {
	    yield break;
	  }

	  // NOAHバナー取得
	  NoahHandler.is_usable = true;
	  NoahHandler.ConnectStart();

	  bool is_noah_warning = false;
	  int noah_retry_count = 0;
	  var nm = NetworkManager.Instance;
	  // Polls once per frame until noah_id is non-empty. On a connect error it restarts up to
	  // three times (counts 0 to 2) and then gives up. is_noah_connected becomes true either way,
	  // so it marks the end of the wait, not success.
	  while (nm.noah_id == string.Empty) {
	    if (NoahHandler.is_connect_err) {
	      // リトライ
	      if (noah_retry_count < 3) {
		if (!is_noah_warning) {
		  	is_noah_warning = true;
		}
	      	NoahHandler.ConnectStart();
		noah_retry_count++;
	      } else {
		// 結局、ゲームは継続する
		if (is_noah_warning) {
		  is_noah_warning = false;
		}
		break;
	      }
	    }
	    yield return null;
	  }

	  is_noah_connected = true;
	  yield return null;
	}
}
