/*
 * Plays a reward reveal over the result display. A banner slides in; when StartAction receives a
 * stock record, a ball textured by rarity also spins, shakes, flashes and splits open to show a
 * player figure or item sprite, an optional count, the name board, a new icon and a rarity label.
 * StartAction fills the sprites, label text and player model first, then starts the _action
 * coroutine. _action runs _actionEffect alongside it for the flash and rarity twinkle, seen
 * through a separately instantiated effect camera. After a tap it hands off to _actionTutorial or
 * destroys the object, and OnDestroy then fires onFinished and removes the spawned camera and
 * twinkle.
 */
using UnityEngine;
using System.Collections;

public class AsshoEffect : ResultEffect
{
	public GameObject 	assho;
	public GameObject 	asshoPlate;
	public GameObject 	ball;
	public GameObject 	ballScale;
	public GameObject 	ball_Left;
	public GameObject 	ball_Right;
	public GameObject 	ballBackEffect;
	public GameObject 	stockImageParent;
	public GameObject 	stockPlayerText;
	public GameObject 	stockPlayerName;
	public GameObject	stockPlayerNamePlate;
	public UISprite	stockItemSprite;
	public GameObject	newIcon;
	public UISprite	rarityText;
	public GameObject guideline;
	
	public GameObject effectCameraPrefab;
	public ViewportAdjuster viewportAdjuster;
	private GameObject effectCamera;						// エフェクトカメラ
	/// <summary>
	/// Rarity twinkle created by _actionEffect without a parent, so it is not removed with this
	/// object; it is kept here so OnDestroy can destroy it.
	/// </summary>
	private GameObject twinkleEffect;
	
	public GameObject eff_No24;
	public GameObject eff_No25;
	public GameObject eff_No26;
	public GameObject eff_No27;
	/// <summary>
	/// The effect camera is spawned here, far from the UI, and the twinkle is placed relative to
	/// this point so it sits in front of that camera.
	/// </summary>
	private readonly Vector3 EFFECT_CAMERA_POS		= new Vector3(-1000, -1000, 0);
	// ガシャガチャボール背面テクスチャ
	private string[] BALL_LEFT_TEXTURE_NAME	= 
		new string[]{	"gacha_ball_rare1_a",
						"gacha_ball_rare2_a",
						"gacha_ball_rare3_a",
						"gacha_ball_rare4_a",
						"gacha_ball_rare5_a"};
	// ガシャガチャボール前面テクスチャ
	private string[] BALL_RIGHT_TEXTURE_NAME = 
		new string[]{	"gacha_ball_rare1_b",
						"gacha_ball_rare2_b",
						"gacha_ball_rare3_b",
						"gacha_ball_rare4_b",
						"gacha_ball_rare5_b"};

	public GameObject 	stockCountImageParent;	// 出しているアイテムの数にまつわる表示群


	/// <summary>
	/// These are durations in seconds for each stage of _action, used both as tween times and as
	/// the waits that follow them. asshoWait is an extra pause after the banner.
	/// </summary>
	public float asshoAppear;
	public float asshoWait = 0.0f;
	public float ballAppear;
	public float ballShakingWait;
	public float flashEffectWait;
	public float ballOpen;
	public float playerNameBoardAppear;
	
	public float stockCountAppear;			// ストック数表示の上昇時間
	public float stockCountScaleDefault;	// ストック数表示のスケールを元に戻すまでの時間
	
	/// <summary>
	/// Only the two-argument StartAction sets this; its readers in _action and _actionEffect run
	/// only when isAddStock is true.
	/// </summary>
	private LdbGame.Stock stockInfo;
	private bool isAddStock;
	private int stock_count;		// ガシャでの抽選数
	public DisplayStockCount disp_stock_count;
	/// <summary>
	/// This is the shift for two-digit counts in SetDispCountPos; the three- and four-digit shifts
	/// there are literals.
	/// </summary>
	private const float disp_count_offset = 50.0f;
	
	// チュートリアル関連
	private bool hasFinishedTutorial;

	/// <summary>
	/// Runs on instantiation, before StartAction, so models already loaded are cleared before this
	/// effect builds its own figure.
	/// </summary>
	private void Awake()
	{
		ModelManager.Instance.DeleteAllModel(); // 選手モデル削除
	}
	
	private void Start()
	{
		// Start runs after the manager's StartAction call, so the camera exists only from the next
		// frame. _action does not touch it until _actionEffect starts after several waits.
		effectCamera = Instantiate(effectCameraPrefab, EFFECT_CAMERA_POS, Quaternion.identity) as GameObject;
		// Clearing depth only lets this camera draw over the scene, and depth 3 places it above
		// cameras with lower depth.
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera.GetComponent<Camera>().depth = 3;
		viewportAdjuster.SetCameraViewport(effectCamera);			// ビューポート設定
	}

	protected  void OnDestroy()
	{
		// The base call fires onFinished, then the unparented camera and twinkle are destroyed
		// here.
		base.OnDestroy();
		
		// 生成したカメラを削除
		if(effectCamera != null) {
			Destroy(effectCamera);
		}
		
		if(twinkleEffect != null) {
			Destroy(twinkleEffect);
		}
	}
	
	// ストック追加した際のエフェクトを実行
	public void StartAction(LdbGame.Stock _stockInfo, int _stock_count)
	{
		// Marks the full reward branch and stores the record and draw count that _action reads
		// later.
		isAddStock = true;
		stockInfo = _stockInfo;
		stock_count = _stock_count;
		
		// ガシャガチャボール設定
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		int rate = lu.GetBonusRarity(stockInfo.type, stockInfo.param);
		// Rarity is clamped into the five ball textures. For example, 0 gives index 0 and 7 gives
		// index 4.
		int ballIndex = Mathf.Clamp(rate, 1, 5) - 1;
		ball_Left.GetComponent<UISprite>().spriteName = BALL_LEFT_TEXTURE_NAME[ballIndex];
		ball_Left.GetComponent<UISprite>().MakePixelPerfect();
		ball_Right.GetComponent<UISprite>().spriteName  = BALL_RIGHT_TEXTURE_NAME[ballIndex];
		ball_Right.GetComponent<UISprite>().MakePixelPerfect();

		// itemId stays -1 except for items, where it is the item parameter, and for misanga.
		int type = stockInfo.type;
		int itemId = -1;
		if(type == 2) {
			itemId = stockInfo.param;
		}
		// ミサンガはアイテムとして表示
		if(type == 1 && ModelManager.IsMisanga(stockInfo.param)) {
			// A misanga player record is shown through the item branch, keyed by 2000 in the item
			// switch below.
			type = 2;
			itemId = 2000;
		}

		// Types with no case, such as 7, leave the label and sprite as the prefab has them.
		switch(type)
		{
		// 選手
		case 1:
			
			stockItemSprite.enabled = false;
			stockPlayerName.GetComponent<UILabel>().text = stockInfo.name;
			
			// Only rates 3, 4 and 5 or more pick a rarity sprite. _action shows it under the same
			// rarity-3 condition.
			if(rate >= 3) {	// Sレア
				if(rate == 3) {
					rarityText.spriteName = "gacha_EF_text_rare";
				}
				else if(rate == 4) {
					rarityText.spriteName = "gacha_EF_text_geki-rare";
				}
				else {
					rarityText.spriteName = "gacha_EF_text_cho-rare";
				}
				rarityText.MakePixelPerfect();
			}
			
			//　選手生成
			if(ModelManager.Instance != null && PlayerMasterManager.Instance != null && LDBManager.Instance != null && PlayerModelHeadManager.Instance != null) {
				// プレイヤーモデル(頭なし) 取得
				PlayerMasterAsset temp = PlayerMasterManager.Instance.Get(stockInfo.param);
				// The figure is built under stockImageParent at 300 scale, so it appears when that
				// parent is activated and scaled in _action.
				GameObject GO_model = ModelManager.Instance.CreatePlayerFigure(
								 stockImageParent,
								 Vector3.zero,
								 new Vector3(300, 300, 1),
								 temp.player_id
								);
	
				// The first flag is true when position is 0. The user's uniform and the home
				// variant select the textures.
				Texture2D [] textures = GetComponent<PlayerModelTextureManager>().GetTextures(
								temp.position == 0 ? true : false,
								temp.skincolor_id,
								lu.Uniform,
								PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME,
								temp.player_id
								);
	
				ModelManager.Instance.ChangeTextures(GO_model, textures);
				ModelManager.Instance.SetPlayerFigureMotion(GO_model, temp.player_id, false);
				ModelManager.Instance.ChangePedestalTexture(GO_model, temp.player_id);
				
				// モデルのheadbone下に頭モデルを追加する
				PlayerModelHeadManager.Instance.AttachHeadToModelManager(GO_model, temp.player_id);
				// Release follows the head attachment, which is the last use of the head manager
				// here.
				PlayerModelHeadManager.Instance.Release();
			}
			break;		
		case 2:	// アイテム

			// Quantities above one are appended; for example, num 3 gives the name followed by "
			// ×3".
			if(stockInfo.num > 1) {
				stockPlayerName.GetComponent<UILabel>().text = stockInfo.name + " ×" + stockInfo.num;
			}
			else {
				stockPlayerName.GetComponent<UILabel>().text = stockInfo.name;
			}
			
			 // Item ids with no case fall back to the ticket sprite.
			 switch(itemId) {
			case 2000:		// ミサンガ
				stockItemSprite.spriteName = "image_misanga01_XL";
				break;
			case 1:							// 飛行機パス
				stockItemSprite.spriteName = "image_goldenball_XL";
				break;
			case 2:							// VIP飛行機パス
				stockItemSprite.spriteName = "image_bottle_XL";
				break;	
			case 8:															// 限定ユニフォームチケット
				stockItemSprite.spriteName = "image_bottle_bp_XL";
				break;				
			case 9:															// 限定エンブレムチケット
				stockItemSprite.spriteName = "image_bottle_cp_XL";
				break;		
			case 10:															// ガチャ割引チケット
				stockItemSprite.spriteName = "image_medal03_XL";
				break;		
			case 18:	// レアメダル
				stockItemSprite.spriteName = "image_raremedal03_XL";
				break;
			case 23:			//金箱
				stockItemSprite.spriteName = "image_boxgold_XL";
				break;
			case 24:		//銀箱
				stockItemSprite.spriteName = "image_boxsilver_XL";
				break;
			case 25:				//鍵
				stockItemSprite.spriteName = "image_key_XL";
				break;
			case 26:		//虎バッジ
				stockItemSprite.spriteName = "image_badge03_XL";
				break;
			case 27:		//龍バッジ
				stockItemSprite.spriteName = "image_badge02_XL";
				break;
			case 28:	//朱雀バッジ
				stockItemSprite.spriteName = "image_badge01_XL";
				break;
			default:
				stockItemSprite.spriteName = "ticket_gacha";
				break;
			}
			break;
		// コイン
		case 3:

			stockPlayerName.GetComponent<UILabel>().text = stockInfo.num + " コイン";
			// The coin sprite suffix is the parameter clamped to 1..3; for example, param 5 gives
			// image_coin_03_XL.
			stockItemSprite.spriteName = "image_coin_0" + Mathf.Clamp(stockInfo.param, 1, 3) + "_XL";
			break;
			
		// FP
		case 4:
			
			stockPlayerName.GetComponent<UILabel>().text = stockInfo.num + " FP";
			stockItemSprite.spriteName = "image_friendpoint_XL";
			break;
			
		// チケット・顔
		case 5:
		case 6:
			
			stockPlayerName.GetComponent<UILabel>().text = stockInfo.name;
			stockItemSprite.spriteName = "game_text_cont09";
			break;

		// ユニフォーム
		case 8:
			
			stockPlayerName.GetComponent<UILabel>().text = stockInfo.name;
			stockItemSprite.spriteName = "image_ex_uniform_XL";
			break;
		// エンブレム
		case 9:
			
			stockPlayerName.GetComponent<UILabel>().text = stockInfo.name;
			stockItemSprite.spriteName = "image_ex_emblem_XL";
			break;
		// 割引チケット
		case 10:
			
			stockPlayerName.GetComponent<UILabel>().text = stockInfo.name;
			stockItemSprite.spriteName = "image_gacha_waribiki_ticket_XL";
			break;
		}
		
		// The name width is limited to 600 before the sprite is resized to its native pixels.
		UI_PDP_Utils.SetUILabelWidth(stockPlayerName.GetComponent<UILabel>(), 600.0f);
		stockItemSprite.MakePixelPerfect();
		StartCoroutine("_action");
	}

	// べつの演出
	public void StartAction()
	{
		// This is the banner-only path: stockInfo stays unset and _action skips the ball sequence.
		isAddStock = false;
		StartCoroutine("_action");
	}
	
	protected override IEnumerator _action ()
	{
		assho.SetActive(true);
		asshoPlate.SetActive(true);
		// The banner slides in from x=640 while its plate grows from zero height.
		iTween.MoveFrom(assho, iTween.Hash("time", asshoAppear, "x", 640, "islocal", true));
		iTween.ScaleFrom(asshoPlate, iTween.Hash("time", asshoAppear, "y", 0, "islocal", true));
		SoundManager.Instance.PlaySE(SoundManager.SeId.ResultAssho);
		yield return new WaitForSeconds(asshoAppear);		
		
		yield return new WaitForSeconds(asshoWait);
		
		if(isAddStock)
		{
			ball.SetActive(true);
			ballBackEffect.SetActive(true);
			
			// RotateBy counts in full turns, so this spins the ball one turn clockwise per second
			// until stopped.
			iTween.RotateBy(ball, iTween.Hash("time", 1.0f, "z", -1.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
			// The ball shrinks from 10x to its prefab scale over ballAppear.
			iTween.ScaleFrom(ballScale, iTween.Hash("time", ballAppear, "x", 10, "y", 10, "islocal", true, "easetype", iTween.EaseType.linear));
			
			iTween.RotateBy(ballBackEffect, iTween.Hash("time", 1.0f, "z", -1.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
			iTween.ScaleFrom(ballBackEffect, iTween.Hash("time", ballAppear, "x", 10, "y", 10, "islocal", true, "easetype", iTween.EaseType.linear));
			
			yield return new WaitForSeconds(ballAppear);	
			// Stopping can leave the tween mid-way, so the scale is reset before the shake starts.
			iTween.Stop(ballScale);
			ballScale.transform.localScale = Vector3.one;
			// The shake ping-pongs between 1.0 and 1.1 scale every 0.05 s for ballShakingWait.
			iTween.ScaleTo(ballScale, iTween.Hash("time", 0.05f, "x", 1.1f, "y", 1.1f, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	
			yield return new WaitForSeconds(ballShakingWait);
			iTween.Stop(ballScale);
			ballScale.transform.localScale = Vector3.one;
	
			// The flash runs concurrently; this coroutine only waits flashEffectWait before
			// opening the ball.
			StartCoroutine("_actionEffect");	// 光のエフェクト開始
			yield return new WaitForSeconds(flashEffectWait);	
			
			iTween.Stop(ball);
			iTween.Stop(ballBackEffect);
			// Rotations are zeroed so both halves open from upright.
			ball.transform.localRotation = Quaternion.identity;
			ballBackEffect.transform.localRotation = Quaternion.identity;
			ballBackEffect.SetActive(false);
			// The halves swing 60 degrees apart in opposite directions while the reward grows from
			// zero.
			iTween.RotateTo(ball_Left, iTween.Hash("time", ballOpen, "z", 60.0f, "islocal", true));
			iTween.RotateTo(ball_Right, iTween.Hash("time", ballOpen, "z", -60.0f, "islocal", true));
			
			stockImageParent.SetActive(true);
			iTween.ScaleFrom(stockImageParent, iTween.Hash("time", ballOpen, "x", 0, "y", 0, "z", 0, "islocal", true));
			SoundManager.Instance.PlaySE(SoundManager.SeId.StockEffect);
			yield return new WaitForSeconds(ballOpen);	
			
			//数字表示
			if(stock_count > 1) {
				//追加の表示挿入
				stockCountImageParent.transform.Find("BySprite").gameObject.SetActive(true);
				// The position is shifted for the digit count before Init fills the display.
				SetDispCountPos(stock_count);
				disp_stock_count.Init(stock_count);
				// The count pops past full size to 1.4 and then settles back to 1.0 over
				// stockCountScaleDefault.
				iTween.ScaleFrom(stockCountImageParent, iTween.Hash("time", stockCountAppear, "x", 0.0f, "y", 0.0f, "z", 0, "islocal", true));
				iTween.ScaleTo(stockCountImageParent, iTween.Hash("time", stockCountAppear, "x", 1.4f, "y", 1.4f, "islocal", true));
				yield return new WaitForSeconds(stockCountAppear);		
				
				iTween.ScaleTo(stockCountImageParent, iTween.Hash("time", stockCountScaleDefault, "x", 1.0f, "y", 1.0f, "islocal", true));
				yield return new WaitForSeconds(stockCountScaleDefault);	
			}
			
			//名前などを表示
			stockPlayerText.SetActive(true);
			stockPlayerName.SetActive(true);
			stockPlayerNamePlate.SetActive(true);
			iTween.MoveFrom(stockPlayerName, iTween.Hash("time", playerNameBoardAppear, "x", -640.0f, "islocal", true));
			iTween.ScaleFrom(stockPlayerNamePlate, iTween.Hash("time", playerNameBoardAppear, "y", 0, "islocal", true));
			yield return new WaitForSeconds(playerNameBoardAppear);		
			// The new icon shows only when get_flag is 0.
			newIcon.SetActive(stockInfo.get_flag == 0 ? true : false);	// 初めての取得演出
			
			// This is the same rarity lookup StartAction used to choose the rarity sprite.
			int rarity = LDBManager.Instance.GetTable<LdbUser>().GetBonusRarity(stockInfo.type, stockInfo.param);
			
			// 選手獲得ならレアリティを表示
			if(stockInfo.type == 1 && rarity >= 3 && !ModelManager.IsMisanga(stockInfo.param)) {
				rarityText.gameObject.SetActive(true);
				iTween.MoveFrom(rarityText.gameObject, iTween.Hash("time", 0.5f, "x", 640.0f, "islocal", true));
				yield return new WaitForSeconds(0.5f);	
				// The rarity label slides in over 0.5 s and replaces stockPlayerText.
				stockPlayerText.SetActive(false);
			}

			// タップガイド表示
			guideText.SetActive(true);			
			// waitEnd is set by TouchScreen only once guideText is active, so taps before this
			// point are ignored.
			while(!waitEnd) {
				yield return null;
			}

			LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
			// チュートリアル関連
			if(	lt.GetGameTutorialMode() != 0 &&
			   	!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Game_Assho)) {
				StartCoroutine("_actionTutorial");
				// yield break skips the Destroy below, because _actionTutorial destroys the object
				// when it ends.
				yield break;
			}
		}
		else {
			guideText.SetActive(true);			
			while(!waitEnd) {
				yield return null;
			}
		}	
		// Destroying fires OnDestroy, which calls onFinished and cleans up the camera and twinkle.
		Destroy(gameObject);
	}
	
	private IEnumerator _actionEffect()
	{
		if(effectCamera != null) {
			// The flash is a child of the effect camera, shown for one second at a fixed offset in
			// front of it.
			Transform trans = effectCamera.transform.Find("eff_No28");
			if(trans != null) {
				trans.gameObject.SetActive(true);
				trans.localPosition = new Vector3(0.0f, 0.3f, 1.8f); 
				yield return new WaitForSeconds(1.0f);
				trans.gameObject.SetActive(false);
			}
			
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			int rarity = lu.GetBonusRarity(stockInfo.type, stockInfo.param);
	
			GameObject twinkleEffectPrefab = null;
			// Rarity 1 or less gets no twinkle. Rarity 2, 3 and 4 map to eff_No24, eff_No25 and
			// eff_No26, and 5 or more maps to eff_No27.
			if(rarity > 1) {
				switch(rarity) {
				case 2:
					twinkleEffectPrefab = eff_No24;		// Sレア
					break;
				case 3:
					twinkleEffectPrefab = eff_No25;		// "SSレア";
					break;				
				case 4:
					twinkleEffectPrefab = eff_No26;		// "スーパーレア";
					break;
				default:
					twinkleEffectPrefab = eff_No27;		// "ミラクルレア";
					break;
				}
			}
			
			if(twinkleEffectPrefab != null) {
				twinkleEffect = Instantiate(twinkleEffectPrefab) as GameObject;
				// With no parent, this sets the world position: (-1000, -999.2, 6.5), just in
				// front of the effect camera at z 0.
				twinkleEffect.transform.localPosition = new Vector3(EFFECT_CAMERA_POS.x, EFFECT_CAMERA_POS.y + 0.8f, 6.5f); 
			}
		}
	}

	/// <summary>
	/// The base sets waitEnd only while guideText is active.
	/// </summary>
	protected void TouchScreen()
	{
		base.TouchScreen();
	}
	
	private void comment_180() {
		TutorialManager.ShowTheLargeSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(180));
	}
	
	private void comment_274() {
		TutorialManager.ShowTheLargeSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(274));
	}
	
	private void comment_181() {
		TutorialManager.ShowTheLargeSecretarySayingThat(LDBManager.Instance.GetTable<LdbMessage>().GetMessage(181));
	}
	
	/// <summary>
	/// The handlers are registered in this order. Only the last one, _endTutorial, sets the flag
	/// polled below.
	/// </summary>
	private IEnumerator _actionTutorial() {
		this.hasFinishedTutorial = false;
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(comment_180));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(comment_274));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(comment_181));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this._endTutorial));
		TutorialManager.StartTutorial();
		while(!this.hasFinishedTutorial) {
			yield return 0;
		}
		// Destroying here fires onFinished, just as the end of _action does on the non-tutorial
		// path.
		Destroy(gameObject);
	}
	
	private void _endTutorial() {
		TutorialManager.FinalizeTutorial();
		this.hasFinishedTutorial = true;
	}

	private void SetDispCountPos(int stock_num)
	{
		// The count shifts right by digit count: 5 stays put, 42 moves +50, 250 moves +100 and
		// 1500 moves +150.
		Vector3 pos = disp_stock_count.transform.localPosition;
		if(stock_num >= 10 && stock_num < 100)
		{
			pos.x += disp_count_offset;
		}
		else if(stock_num >= 100 && stock_num < 1000)
		{
			pos.x += 100.0f;
		}
		else if(stock_num >= 1000)
		{
			pos.x += 150.0f;
		}

		disp_stock_count.transform.localPosition = pos;
	}
}
