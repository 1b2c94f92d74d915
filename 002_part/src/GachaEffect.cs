/*
 * Plays the draw presentation in two stages: a 3D penalty kick in which the deck's key player
 * shoots, then a 2D ball that is opened once for each drawn player. Start spawns the 3D contents,
 * and one of the Init overloads picks the mode and starts a setup coroutine. That coroutine waits
 * for the contents, poses the models, finds the highest rarity among the results, attaches a
 * charge-up aura and then shows the gacha button. TouchGachaButton either upgrades the aura once
 * or runs _action, which plays the shot and waits for a tap (OnClick) before opening each result
 * ball. The panel variant also fills board panels with icons cut from NGUI atlases and aims the
 * ball at one panel. Finishing or skipping calls onGachaEffectFinished and destroys this object,
 * and OnDestroy removes the separately spawned camera, twinkle and contents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector fields provide the prefabs, UI nodes and timings. Setup writes mode, maxRarity and
/// effectLevelup, and the button handlers and _action read them later, so those three fields are
/// the link between the stages.
/// </summary>
public class GachaEffect : MonoBehaviour
{
	/// <summary>
	/// Callback type with no arguments, raised once when the presentation ends.
	/// </summary>
	public delegate void OnGachaEffectFinished();
	/// <summary>
	/// Invoked from TouchSkipButton or at the end of _action, just before Destroy(gameObject). It
	/// is null-checked, so having no listener is allowed.
	/// </summary>
	public OnGachaEffectFinished onGachaEffectFinished;
	
	/// <summary>
	/// Fits the contents camera and every per-result effect camera to the screen, and rescales
	/// every aura and shot effect attached under contents3d.kickerEffect.
	/// </summary>
	public ViewportAdjuster viewportAdjuster;
	
	// ガチャボタン
	public GameObject gachaButton;
	
	// スキップボタン
	public GameObject skipButton;
	
	// 3Dコンテンツプレハブ
	public GameObject contents3dPrefab;
	
	// 出現率アップ時効果変更
	public float effectLevelupRatio;
	
	/// <summary>
	/// Charge-up aura for Normal10 only, attached during setup. Normal1 gets no aura at all.
	/// </summary>
	public GameObject kickerEffect_Flash1;			// ノーマルシュート準備効果
	/// <summary>
	/// Shot effect for Normal10, attached when the gacha button is pressed, together with the flash
	/// sound.
	/// </summary>
	public GameObject kickerEffect_Flash2;			// ノーマルシュート起動効果

	/// <summary>
	/// Charge-up auras for Rare1, chosen by maxRarity. The Rarity3 one is also shown first when a
	/// level-up is pending, and the first button press replaces it with the 4 or 5 variant.
	/// </summary>
	public GameObject kickerEffect_Fire1_Rarity3;	// レアシュート準備効果
	public GameObject kickerEffect_Fire1_Rarity4;	// レアシュート準備効果
	public GameObject kickerEffect_Fire1_Rarity5;	// レアシュート準備効果
	
	/// <summary>
	/// Shot effects for Rare1 on the second stage of the press: maxRarity 3 or less uses Rarity3, 4
	/// uses Rarity4, and anything higher uses Rarity5.
	/// </summary>
	public GameObject kickerEffect_Fire2_Rarity3;	// レアシュート起動効果
	public GameObject kickerEffect_Fire2_Rarity4;	// レアシュート起動効果
	public GameObject kickerEffect_Fire2_Rarity5;	// レアシュート起動効果
	
	/// <summary>
	/// Rare10 counterparts of the Fire1 auras, picked by the same maxRarity and level-up rules.
	/// </summary>
	public GameObject kickerEffect_StrongFire1_Rarity3;		// 10連レアシュート準備効果
	public GameObject kickerEffect_StrongFire1_Rarity4;		// 10連レアシュート準備効果
	public GameObject kickerEffect_StrongFire1_Rarity5;		// 10連レアシュート準備効果
	
	/// <summary>
	/// Rare10 counterparts of the Fire2 shot effects.
	/// </summary>
	public GameObject kickerEffect_StrongFire2_Rarity3;		// 10連レアシュート起動効果
	public GameObject kickerEffect_StrongFire2_Rarity4;		// 10連レアシュート起動効果
	public GameObject kickerEffect_StrongFire2_Rarity5;		// 10連レアシュート起動効果
	
	/// <summary>
	/// Root of the 2D result ball. It spins in a loop while shown and is hidden again after each
	/// result.
	/// </summary>
	public GameObject ball;					// カードの入ったボール
	/// <summary>
	/// Separate scale node, so the grow-in and shake tweens do not fight the spin tween running on
	/// ball.
	/// </summary>
	public GameObject ballScale;			// ボールのscale操作オブジェクト
	/// <summary>
	/// The two halves get their sprite set per result from the rarity texture tables, and they
	/// rotate apart about their bottom corners to open.
	/// </summary>
	public GameObject ball_Left;			// ボール左側
	public GameObject ball_Right;			// ボール右側
	/// <summary>
	/// Swirl behind the ball. It spins and grows in with the ball and is hidden before the ball
	/// opens.
	/// </summary>
	public GameObject ballBackEffect;		// ボールの後ろの渦巻き
	public GameObject playerFigure;			// フィギュア表示部分
	public GameObject stockPlayerName;		// 選手名
	public GameObject stockPlayerNamePlate;	// プレート
	/// <summary>
	/// Set to the rare, very-rare or super-rare text and shown only when the result's rarity is 3
	/// or more.
	/// </summary>
	public UISprite rarityTextSprite;		// レアリティテキスト
	public GameObject bonus;				// 能力ボーナス
	public GameObject guideline;			// ナビゲーションテキスト
	
	// カメラプレハブ	
	public GameObject effectCameraPrefab;
	
	// トゥインクル
	public GameObject eff_No24;
	/// <summary>
	/// Together with eff_No24 these twinkle prefabs are picked in _actionEffect by rarity: 2 uses
	/// No24, 3 uses No25, 4 uses No26, and 5 or above uses No27. Rarity 1 gets none.
	/// </summary>
	public GameObject eff_No25;
	public GameObject eff_No26;
	public GameObject eff_No27;
	
	// 各演出時間調整用
	public float ballAppear;		// ボール出現
	public float ballShakingWait;	// ボール揺れる
	/// <summary>
	/// Seconds between the tap that stops the shaking and the ball opening. _actionEffect runs
	/// during this gap.
	/// </summary>
	public float flashEffectWait;	// 光エフェクト
	/// <summary>
	/// Duration of the half rotations and of the figure's grow-in; _action then waits this long
	/// before showing the name.
	/// </summary>
	public float ballOpen;			// ボールオープン
	/// <summary>
	/// Duration of the name slide-in and the plate scale-in, which is also waited out.
	/// </summary>
	public float playerNameBoardAppear;	// プレイヤー名盤
	/// <summary>
	/// Extra hold after the name board appears, before the result is cleared and the next one
	/// starts.
	/// </summary>
	public float playerShowWait;	// 吉報ウエイト
	
	/// <summary>
	/// Stays Normal1 until an Init overload overwrites it from the result count and the rare flag.
	/// </summary>
	private GachaMode mode = GachaMode.Normal1;
	/// <summary>
	/// Recreated for every result in _action and destroyed at the end of that iteration.
	/// _actionEffect looks up eff_No28 under it, so it must be set before that coroutine starts.
	/// </summary>
	private GameObject effectCamera = null;
	/// <summary>
	/// Null until Start instantiates the contents prefab. Both setup coroutines poll until it is
	/// set, so Init may be called before Start has run.
	/// </summary>
	private GachaEffectContents3D contents3d = null;
	
	/// <summary>
	/// Set true just before the per-result shake wait and cleared by OnClick. Because it is reset
	/// first, taps made earlier in the same result are ignored.
	/// </summary>
	private bool isBallShaking = true;
	
	/// <summary>
	/// Holds the figure object returned by CreatePlayerFigure for the current result; it is
	/// destroyed when that result is cleared.
	/// </summary>
	private GameObject playerFigureTexture = null;
	/// <summary>
	/// Created by _actionEffect and destroyed at the end of each result or in OnDestroy.
	/// </summary>
	private GameObject twinkleEffect = null;
	
	/// <summary>
	/// Highest rarity among the results. It starts at 1, so lower or missing master entries never
	/// reduce it; for rarities 2, 4 and 3 it ends at 4. It is only ever raised, so it accumulates
	/// if setup runs twice.
	/// </summary>
	private int maxRarity = 1;
	
	/// <summary>
	/// Rolled during setup. When true, the first button press only swaps the aura to the 4 or 5
	/// variant and clears the flag, and the second press starts the shot.
	/// </summary>
	private bool effectLevelup = false;
	
	// 確率ガチャ演出用
	private LdbGacha.Gacha.PANEL_GACHA.ITEM[] panelItems = null;
	/// <summary>
	/// Both arrays are set only by the panel Init overload. A non-null panelItems is what switches
	/// _action to the panel ball animation and panel break.
	/// </summary>
	private LdbGacha.Gacha.PANEL_GACHA.PROBABILITY[] panelProbabilities = null;

	// 確率ガチャ演出用
	[UnityEngine.SerializeField] private UnityEngine.Texture2D goldGoal = null;
	/// <summary>
	/// Source atlas for the item, coin, FP, club exp, uniform, emblem and pass icons drawn onto
	/// panels.
	/// </summary>
	[UnityEngine.SerializeField] private UIAtlas prizeAtlas = null;
	/// <summary>
	/// Source atlas for the tactical skill icons and the skill slot icon.
	/// </summary>
	[UnityEngine.SerializeField] private UIAtlas tacticalSkillAtlas = null;
	/// <summary>
	/// Holds the tall frame sprites used as the _RareTex of player panels.
	/// </summary>
	[UnityEngine.SerializeField] private UIAtlas playerIconLowerAtlas = null;
	/// <summary>
	/// Holds the rarity star and position plate sprites that CreateTopTexture combines.
	/// </summary>
	[UnityEngine.SerializeField] private UIAtlas playerIconAtlas = null;
	/// <summary>
	/// Indexed by the int value of the position that GetPlayerPosition returns, so the entries must
	/// stay in the same order as that enum.
	/// </summary>
	private string[] spname_posmark_base = new string[]{
		"PL_icon_posi_plate_FW",
		"PL_icon_posi_plate_MF",
		"PL_icon_posi_plate_DF",
		"PL_icon_posi_plate_GK",
		"PL_icon_posi_plate_CO",
		"PL_icon_posi_plate_SP",
		"PL_icon_posi_plate_HCO",
		"PL_icon_posi_plate_SCO",
		"PL_icon_posi_plate_EQ",
	};
	// ボールのレアリティ背景テクスチャ名
	private string[] BALL_LEFT_TEXTURE_NAME = new string[]{
		"gacha_ball_rare1_a",
		"gacha_ball_rare2_a",
		"gacha_ball_rare3_a",
		"gacha_ball_rare4_a",
		"gacha_ball_rare5_a",
	};
	/// <summary>
	/// Like the left table, this is indexed by Mathf.Clamp(rarity, 1, 5) - 1. Rarity 7 gives index
	/// 4 and rarity 0 gives index 0, so any rarity stays in range.
	/// </summary>
	private string[] BALL_RIGHT_TEXTURE_NAME = new string[]{
		"gacha_ball_rare1_b",
		"gacha_ball_rare2_b",
		"gacha_ball_rare3_b",
		"gacha_ball_rare4_b",
		"gacha_ball_rare5_b",
	};
	/// <summary>
	/// Init picks the mode from the rare flag and from whether more than one result exists. Any
	/// count of two or more counts as a 10-draw.
	/// </summary>
	public enum GachaMode
	{
		Normal1,		// 単発
		Normal10,		// 10連
		Rare1,			// レア単発
		Rare10,			// レア10連
	}
	
	/// <summary>
	/// Clears existing models before Start spawns the kicker and goalkeeper into the contents.
	/// </summary>
	void Awake ()
	{
		ModelManager.Instance.DeleteAllModel();
	}
	
	/// <summary>
	/// Instantiated at the scene root, not under this object, which is why OnDestroy destroys it
	/// explicitly.
	/// </summary>
	void Start ()
	{
		GameObject contentsObject = (GameObject)Instantiate(contents3dPrefab, Vector3.zero, Quaternion.identity);
		contents3d = contentsObject.GetComponent<GachaEffectContents3D>();
		
		viewportAdjuster.SetCameraViewport(contents3d.gachaEffectCamera.gameObject);
	}
	
	/// <summary>
	/// The camera, twinkle and contents are created at the scene root, so destroying this object
	/// does not remove them; they are destroyed here one by one. Head resources are released only
	/// if that manager still exists.
	/// </summary>
	void OnDestroy ()
	{
		if (PlayerModelHeadManager.Instance != null)
		{
			PlayerModelHeadManager.Instance.Release();
		}
		if (effectCamera != null)
		{
			Destroy(effectCamera);
		}
		if (twinkleEffect != null)
		{
			Destroy(twinkleEffect);
		}
		if (contents3d != null)
		{
			Destroy(contents3d.gameObject);
		}
	}
	
	/// <summary>
	/// Result count and flag decide the mode: rare with ten results gives Rare10, and non-rare with
	/// one result gives Normal1. It then starts the guide blink and the _wait setup coroutine.
	/// </summary>
	public void Init (bool isRare)
	{
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		bool isTen = lg.GachaResultPlayers.Length > 1;
		if( isRare )
		{
			mode = (isTen ? GachaMode.Rare10 : GachaMode.Rare1);
		}
		else
		{
			mode = (isTen ? GachaMode.Normal10 : GachaMode.Normal1);
		}
		
		// 点滅開始
		Transform touch = guideline.transform.Find("Touch");
		// The Touch child is optional; without it no blinking starts.
		if (touch != null)
		{
			// Every update, iTween sends SetAlpha to the Touch object with a value moving 0 to 1
			// over 0.5 s and back, repeating.
			iTween.ValueTo (touch.gameObject, iTween.Hash (
				iT.ValueTo.time, 0.5f,
				iT.ValueTo.from, 0.0f,
				iT.ValueTo.to, 1.0f,
				iT.ValueTo.onupdate, "SetAlpha",
				iT.ValueTo.onupdatetarget, touch.gameObject,
				iT.ValueTo.looptype, iTween.LoopType.pingPong
			));
		}
		
		// Started by name, so it could also be stopped by name.
		StartCoroutine("_wait");
	}
	
	// 確率ガチャ演出用
	public void Init (bool isRare, LdbGacha.Gacha.PANEL_GACHA.ITEM[] items, LdbGacha.Gacha.PANEL_GACHA.PROBABILITY[] probabilities)
	{
		// Same mode choice and blink as the other overload. It then keeps the panel arrays and
		// runs _waitPanel instead of _wait.
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		bool isTen = lg.GachaResultPlayers.Length > 1;
		if( isRare )
		{
			mode = (isTen ? GachaMode.Rare10 : GachaMode.Rare1);
		}
		else
		{
			mode = (isTen ? GachaMode.Normal10 : GachaMode.Normal1);
		}
		
		// 点滅開始
		Transform touch = guideline.transform.Find("Touch");
		if (touch != null)
		{
			iTween.ValueTo (touch.gameObject, iTween.Hash (
				iT.ValueTo.time, 0.5f,
				iT.ValueTo.from, 0.0f,
				iT.ValueTo.to, 1.0f,
				iT.ValueTo.onupdate, "SetAlpha",
				iT.ValueTo.onupdatetarget, touch.gameObject,
				iT.ValueTo.looptype, iTween.LoopType.pingPong
			));
		}
		
		// Stored before the coroutine starts because both _waitPanel and _action read them.
		this.panelItems = items;
		this.panelProbabilities = probabilities;
		
		StartCoroutine("_waitPanel");
	}
	
	/// <summary>
	/// Waits for the contents, places the key player as kicker and the deck's first slot as
	/// goalkeeper, computes maxRarity and the level-up roll, attaches the aura, and finally shows
	/// the button.
	/// </summary>
	IEnumerator _wait ()
	{
		// Start may not have run yet, so this polls every frame until contents3d exists.
		while (contents3d == null)
		{
			yield return null;
		}
		// The contents camera is turned on only once contents3d exists.
		contents3d.transform.GetComponentInChildren<Camera>().enabled = true;
		
		PlayerModelTextureManager ptm = GetComponent<PlayerModelTextureManager>();
		
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		
		LdbDeck.Deck deck = ld.GetCurDeck();
		
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		
		LdbMyPlayer.MyPlayer keyman = lmp.GetPlayerByMngId(deck.keyman_player_mng_id);
		int kickerId = keyman.player_id;
		
		// The first entry of the deck's player list is used as the goalkeeper.
		LdbMyPlayer.MyPlayer gkman = lmp.GetPlayerByMngId(deck.player_mng_id[0]);
		int gkId = gkman.player_id;
		
		// キッカー
		contents3d.kicker.SetActive(true);
		contents3d.kicker.GetComponent<PlayerModelObject>().Init(kickerId, ptm);
		// Holds the first frame of the kick clip; _action later plays the same clip from this
		// pose.
		contents3d.kicker.GetComponent<PlayerModelObject>().SetPose("RS_PKK_SHT_001_01_BLH",0f);
		
		// ゴールキーパー
		contents3d.gk.SetActive(true);
		contents3d.gk.GetComponent<PlayerModelObject>().Init(gkId, ptm);
		// Turned 180 degrees about Y to face the kicker.
		contents3d.gk.transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);
		contents3d.gk.GetComponent<PlayerModelObject>().SetPose("G_IDLE_XF", 0f);
		
		// レアシュート演出の有無
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		// Results with no master entry are skipped and cannot raise maxRarity.
		foreach (LdbMyPlayer.MyPlayer player in lg.GachaResultPlayers)
		{
			PlayerMasterAsset player_info = PlayerMasterManager.Instance.Get(player.player_id);
			if( null != player_info && player_info.rarity > this.maxRarity)
			{
				this.maxRarity = player_info.rarity;
			}
		}
		
		// レア選手が含まれていたらもまれに圧倒的レアシュート演出をする
		if( this.maxRarity > 3 ) // レア以上
		{
			// The level-up roll happens only in the rare modes and only when a result is rarer
			// than 3.
			if( GachaMode.Rare1 == this.mode || GachaMode.Rare10 == this.mode )
			{
				// Random.Range on floats can return either end, so a ratio of 1 always levels up.
				// With a ratio of 0.2, roughly one rare draw in five levels up.
				if( UnityEngine.Random.Range( 0.0f, 1.0f ) <= effectLevelupRatio )
				{
					this.effectLevelup = true;
				}
			}
		}
		
		// オーラ
		GameObject auraEffect = null;
		// Normal1 matches no branch, so auraEffect stays null and nothing is resized.
		if (mode == GachaMode.Normal10)
		{
			auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Flash1);
		}
		if (mode == GachaMode.Rare1)
		{
			// A pending level-up or maxRarity of 3 or less both start with the Rarity3 aura. For
			// example, maxRarity 5 with a level-up shows Rarity3 first, while maxRarity 4 without
			// one goes straight to Rarity4.
			if(this.effectLevelup || 3 >= this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity3);
			}
			else if(4 == this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity4);
			}
			else
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity5);
			}
		}
		else if (mode == GachaMode.Rare10)
		{
			// Same choice as Rare1, using the stronger Rare10 prefabs.
			if(this.effectLevelup || 3 >= this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity3);
			}
			else if(4 == this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity4);
			}
			else
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity5);
			}
		}
		// エフェクトサイズ調整
		if (auraEffect != null)
		{
			viewportAdjuster.SetParticleSystemSize(auraEffect);
		}
		
		// Shown last, so no press can happen before maxRarity, effectLevelup and the aura are
		// ready.
		gachaButton.SetActive(true);
	}
	
	// 確率ガチャ演出用
	IEnumerator _waitPanel ()
	{
		// Panel setup: waits for the contents, switches to the gold goal and board, fills or hides
		// each panel, places the camera and kicker, repeats the rarity and aura logic, then turns
		// the camera before showing the button.
		while (contents3d == null)
		{
			yield return null;
		}
		
		// テクスチャを金ゴールにする
		contents3d.normalGoal.SetActive(false);
		contents3d.panelGoal.SetActive(true);
		// Only the left bar of the panel goal gets the gold texture.
		contents3d.panelGoal.transform.Find("left_goal/left_ber").gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", goldGoal);
		
		// ボードパネルを表示させる
		contents3d.panel.SetActive(true);
		
		// 期待度のテーブルにあるIDのみ残す
		var probabilitiesOutletIds = new List<int>();
		// Only outlets listed in the probability table stay visible. With probabilities for
		// outlets 1, 3 and 5, an item on outlet 2 has its Panel_2 hidden.
		foreach(var probability in this.panelProbabilities)
		{
			probabilitiesOutletIds.Add(probability.outlet_id);
		}
		foreach(var item in this.panelItems)
		{
			if(probabilitiesOutletIds.IndexOf(item.outlet_id) == -1)
			{
				contents3d.panel.transform.Find("Panel_"+item.outlet_id).gameObject.SetActive(false);
			}
			else
			{
				// item.type picks the icon source and item.param is passed on. Type 1 loads a face
				// texture asynchronously and applies it in delegate_icon_face, types 2 to 10 draw
				// immediately, and any other type leaves the panel unchanged.
				if(item.type == 1)
				{
					// 選手の場合はサーバからテクスチャを取ってきたいのでキャラデータのみ設定
					LoadABIconFace.Instance.GetIconFaceTexture(item.param, delegate_icon_face, item.outlet_id);
				}
				else if(item.type == 2)
				{
					// アイテムアイコンを設定
					this.SetItemIcon(item.outlet_id, item.param);
				}
				else if(item.type == 3)
				{
					// コインアイコンを設定
					this.SetCoinIcon(item.outlet_id, item.param);
				}
				else if(item.type == 4)
				{
					// fpアイコンを設定
					this.SetFPIcon(item.outlet_id, item.param);
				}
				else if(item.type == 5)
				{
					// 得意技を設定
					this.SetTacticalSkillIcon(item.outlet_id, item.param);
				}
				else if(item.type == 6)
				{
					// 得意技スロットを設定
					this.SetTacticalSkillSlotIcon(item.outlet_id, item.param);
				}
				else if(item.type == 7)
				{
					// クラブexpを設定
					this.SetExpIcon(item.outlet_id, item.param);
				}
				else if(item.type == 8)
				{
					// ユニフォームパーツを設定
					this.SetUniformIcon(item.outlet_id, item.param);
				}
				else if(item.type == 9)
				{
					// エンブレムパーツを設定
					this.SetEmblemIcon(item.outlet_id, item.param);
				}
				else if(item.type == 10)
				{
					// 割引パスを設定
					this.SetGbPassIcon(item.outlet_id, item.param);
				}
			}
		}
		
		// カメラの位置を調整
		GameObject cam = contents3d.transform.GetComponentInChildren<Camera>().gameObject;
		// Fixed local start position for the camera facing the board, before the turn toward the
		// kicker.
		cam.transform.localPosition = new Vector3(-0.1f, 1.628f, 28.288f);
		cam.transform.localRotation = new Quaternion( 0.0f, 0.0f, 0.0f, cam.transform.localRotation.w );

		// キッカーを配置する
		PlayerModelTextureManager ptm = GetComponent<PlayerModelTextureManager>();
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck deck = ld.GetCurDeck();
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// Only the kicker is placed here; unlike _wait, no goalkeeper model is initialised.
		LdbMyPlayer.MyPlayer keyman = lmp.GetPlayerByMngId(deck.keyman_player_mng_id);
		int kickerId = keyman.player_id;
		contents3d.kicker.SetActive(true);
		contents3d.kicker.GetComponent<PlayerModelObject>().Init(kickerId, ptm);
		contents3d.kicker.GetComponent<PlayerModelObject>().SetPose("RS_PKK_SHT_001_01_BLH",0f);
		
		// レアシュート演出の有無
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		// Same maxRarity scan and level-up roll as in _wait.
		foreach (LdbMyPlayer.MyPlayer player in lg.GachaResultPlayers)
		{
			PlayerMasterAsset player_info = PlayerMasterManager.Instance.Get(player.player_id);
			if( null != player_info && player_info.rarity > this.maxRarity)
			{
				this.maxRarity = player_info.rarity;
			}
		}
		// レア選手が含まれていたらもまれに圧倒的レアシュート演出をする
		if( this.maxRarity > 3 ) // レア以上
		{
			if( GachaMode.Rare1 == this.mode || GachaMode.Rare10 == this.mode )
			{
				if( UnityEngine.Random.Range( 0.0f, 1.0f ) <= effectLevelupRatio )
				{
					this.effectLevelup = true;
				}
			}
		}
		
		// オーラ
		GameObject auraEffect = null;
		if (mode == GachaMode.Normal10)
		{
			auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Flash1);
		}
		if (mode == GachaMode.Rare1)
		{
			if(this.effectLevelup || 3 >= this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity3);
			}
			else if(4 == this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity4);
			}
			else
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity5);
			}
		}
		else if (mode == GachaMode.Rare10)
		{
			if(this.effectLevelup || 3 >= this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity3);
			}
			else if(4 == this.maxRarity)
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity4);
			}
			else
			{
				auraEffect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity5);
			}
		}
		// エフェクトサイズ調整
		if (auraEffect != null)
		{
			viewportAdjuster.SetParticleSystemSize(auraEffect);
		}
		
		// ちょっと待って、カメラを振り向かせる
		cam.GetComponent<Camera>().enabled = true;
		yield return new WaitForSeconds(1.5f);
		System.Collections.Hashtable moveArgs = new System.Collections.Hashtable();
		moveArgs.Add("islocal", true);
		// Local target position; the islocal entry makes iTween treat it relative to the parent.
		moveArgs.Add("position", new Vector3(0.4768814f, 1f, 19.30614f));
		moveArgs.Add("time", 1f);
		iTween.MoveTo( cam, moveArgs );
		
		System.Collections.Hashtable RotateArgs = new System.Collections.Hashtable();
		RotateArgs.Add("islocal", true);
		RotateArgs.Add("x", 0);
		// Ends at -10 degrees about Y in local space over the same second as the move.
		RotateArgs.Add("y", -10);
		RotateArgs.Add("z", 0);
		RotateArgs.Add("time", 1f);
		iTween.RotateTo( cam, RotateArgs );

		yield return new WaitForSeconds(1.0f);
		gachaButton.SetActive(true);
	}
	
	// 選手テクスチャ
	private void delegate_icon_face(int icon_id, Texture2D tex2d, int outletId)
	{
		// Receives the face texture for the player icon id, to be shown on Panel_<outletId>. A
		// null texture leaves that panel as it was.
		if( null != tex2d )
		{
			// テクスチャを取得できたら、3Dをそれで変える
			PlayerMasterAsset player_info = PlayerMasterManager.Instance.Get(icon_id);
			Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
			
			// 枠と、書体の色
			Color frame_color = Color.white;
			Color font_color = Color.white;
			// Attack, defence and normal attributes set the frame and inner colours; any other
			// value keeps both white.
			switch(player_info.attribute)
			{
				case (int)ModelManager.E_ATTRIBUTE.ATTACK:
					frame_color = new Color( 0.996078431372549f, 0, 0, 1 );
					font_color = new Color( 0.996078431372549f, 0.498039215686275f, 0.498039215686275f, 1 );
					break;
				case (int)ModelManager.E_ATTRIBUTE.DIFENCE:
					frame_color = new Color( 0, 0.596078431372549f, 0, 1 );
					font_color = new Color( 0.498039215686275f, 0.796078431372549f, 0.498039215686275f, 1 );
					break;
				case (int)ModelManager.E_ATTRIBUTE.NORMAL:
					frame_color = new Color( 0, 0.313725490196078f, 0.972549019607843f, 1 );
					font_color = new Color( 0.498039215686275f, 0.650980392156863f, 0.984313725490196f, 1 );
					break;
			}
			
			// 縦長の選手の場合
			string tate_name = string.Empty;
			// Checked in order and the first match wins, so a limit-break coach never reaches the
			// skill-coach branch. Each table is indexed by rarity - 1, so rarity 3 reads index 2.
			if( ModelManager.IsLimitBreakCoach(icon_id) )
			{
				tate_name = PlayerIconBase.spname_win_in_reality_limit_break_coach[player_info.rarity-1];
				font_color = new Color( 0.874509803921569f, 0.525490196078431f, 0.247058823529412f, 1 );
			}
			else if( ModelManager.IsSkillAddCoach(icon_id) || PlayerMasterManager.Instance.IsSkillLevelUpCoach(icon_id) )
			{
				tate_name = PlayerIconBase.spname_win_in_reality_skill_coach[player_info.rarity-1];
				font_color = new Color( 0.996078431372549f, 0.662745098039216f, 0, 1 );
			}
			else if(ModelManager.IsCoach(icon_id))
			{
				tate_name = PlayerIconBase.spname_win_in_reality_coach[player_info.rarity-1];
				font_color = new Color( 0.635294117647059f, 0.690196078431373f, 0.796078431372549f, 1 );
			}
			else if(ModelManager.IsSponsor(icon_id))
			{
				tate_name = PlayerIconBase.spname_win_in_reality_sponser[player_info.rarity-1];
				frame_color = new Color( 0.698039215686275f, 0.556862745098039f, 0.141176470588235f, 1 );
				font_color = new Color( 0.796078431372549f, 0.717647058823529f, 0.474509803921569f, 1 );
			}
			else if(ModelManager.IsCoachForHeadCoach(icon_id))
			{
				tate_name = PlayerIconBase.spname_win_in_reality_coach_for_hco[player_info.rarity-1];
				font_color = new Color( 0.635294117647059f, 0.690196078431373f, 0.796078431372549f, 1 );
			}
			else if(ModelManager.IsMisanga(icon_id))
			{		
				tate_name = PlayerIconBase.spname_win_in_reality_misanga[player_info.rarity-1];
				frame_color = new Color( 0.9137255f, 0.003921569f, 0.8862745f, 1 );
				font_color = new Color( 0.996078431372549f, 0.498039215686275f, 0.498039215686275f, 1 );
			}
			else
			{
				// Regular players use a two-dimensional table indexed by rarity - 1 and attribute.
				tate_name = PlayerIconBase.spname_win_in_reality[player_info.rarity-1, player_info.attribute];	
			}

			// Rarity 1 or 2 gets no tall frame, so _RareTex is left as the material already had
			// it.
			if( 2 >= player_info.rarity )
			{
				tate_name = string.Empty;
			}
			
			Texture2D rare_icon = null;
			if( string.IsNullOrEmpty(tate_name) == false )
			{
				// Cut from the lower atlas and set to repeat wrapping before being assigned as
				// _RareTex.
				UIAtlas.Sprite icon01Sprite = playerIconLowerAtlas.GetSprite(tate_name);
				rare_icon = Create2dTextureFromNguiSprite(playerIconLowerAtlas.texture as Texture2D, icon01Sprite);
				rare_icon.wrapMode = TextureWrapMode.Repeat;
			}
			UIAtlas.Sprite top01Sprite = playerIconAtlas.GetSprite("icon_rarelity_S_"+player_info.rarity);
			Create2dTextureFromNguiSprite(playerIconAtlas.texture as Texture2D, top01Sprite);
			// Combined star and position plate image used as _TopTex.
			Texture2D icon_top = CreateTopTexture( player_info.rarity, player_info.position, icon_id	); 
			// Every child renderer of the panel gets the same colours and textures, so all faces
			// of the panel match.
			foreach(Transform child in panel.transform)
			{
				child.gameObject.GetComponent<Renderer>().material.SetColor("_FrameColor", frame_color);
				child.gameObject.GetComponent<Renderer>().material.SetColor("_InnerColor", font_color);
				if( null != rare_icon )
				{
					child.gameObject.GetComponent<Renderer>().material.SetTexture("_RareTex", rare_icon);
				}
				child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
				child.gameObject.GetComponent<Renderer>().material.SetTexture("_TopTex", icon_top);
				child.gameObject.GetComponent<Renderer>().material.GetTexture("_FrameTex").filterMode = FilterMode.Trilinear;
			}
		}
	}
	
	// アイテムアイコン設定
	private void SetItemIcon(int outletId, int type)
	{
		// Turns the award type passed in as param into a prize sprite, pads it to a square and
		// puts it on every face of the outlet's panel.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		string spriteName = string.Empty;
		// Compared in order and the first match wins. Any type not listed falls through to the
		// generic gacha ticket sprite.
		if( type == (int)LDBConst.AwardType.EmptyNotExist )
		{
			spriteName = "PL_icon_bonus_none";
		}
		else if( type == (int)LDBConst.AwardType.Empty )
		{
			spriteName = "PL_icon_bonus_secret";
		}
		else if( type == (int)LDBConst.AwardType.TacticsPlayers )
		{
			spriteName = "icon_GB_L";
		}
		else if( type == (int)LDBConst.AwardType.TicketTec )
		{
			spriteName = "PL_icon_img_bottle";
		}
		else if( type == (int)LDBConst.AwardType.TicketGachaCont )
		{
			spriteName = "PL_icon_img_ticket_continue";
		}
		else if( type == (int)LDBConst.AwardType.TicketGacha6 )
		{
			spriteName = "PL_icon_img_ticket_stock+";
		}
		// ガチャチケット(ラウンジガチャ用)
		else if( type == (int)ModelManager.E_AWARD_TYPE.LOUNGE_GACHA_TICKET6 ){
			spriteName = "PL_icon_img_ticket_loungestock+";
		}
		else if( type == (int)LDBConst.AwardType.TicketGacha6_10pt )	// +10pt
		{
			spriteName = "PL_icon_img_ticket_friend+";
		}
		else if( type == (int)LDBConst.AwardType.ItemFP )
		{
			spriteName = "PL_icon_img_bp-bottle";	// バックパス
		}
		else if( type == (int)LDBConst.AwardType.ItemSpeed )
		{
			spriteName = "PL_icon_img_cp-bottle";	// センターパス
		}
		else if( type == (int)LDBConst.AwardType.ItemPremiumMedal3 )
		{
			spriteName = "PL_icon_img_medal03";	// プレミアムメダル3
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Pla) 
		{
			spriteName = "PL_icon_img_ticket_pratinum";	// プラチナ
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6RarePlayer) 
		{
			spriteName = "PL_icon_img_ticket_special";	// レア確定
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Pickup) 
		{
			spriteName = "PL_icon_img_ticket_red";	// 赤い小鳥（ピックアップ確定）
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6SecretEvent) 
		{
			spriteName = "PL_icon_img_ticket_purple";	// 紫の小鳥（シークレットイベント確定）
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Case2) 
		{
			spriteName = "PL_icon_img_box02";	// トルネコ小箱02
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Case1) 
		{
			spriteName = "PL_icon_img_box01";	// トルネコ小箱01
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6SuperCase) 
		{
			spriteName = "PL_icon_img_key01";	// トルネコ鍵
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Platinum) 
		{
			spriteName = "PL_icon_img_ticket_pleminum";	// プラチナ
		}
		else if(type == (int)LDBConst.AwardType.StudyAbroadRegular) 
		{
			spriteName = "icon_study-abroad_ticket";	// 留学チケット
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Event) 
		{
			spriteName = "PL_icon_img_ticket_event";	// イベント
		}
		else if(type == (int)LDBConst.AwardType.ItemRareMedal03) 
		{
			spriteName = "PL_icon_img_raremedal03";	// レアメダル
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6Rainbow) 
		{
			spriteName = "PL_icon_img_ticket_rainbow";	// レインボー
		}
		else if(type == (int)LDBConst.AwardType.TicketGacha6RareChigacha) 
		{
			spriteName = "PL_icon_img_ticket_green";	// レアちぎガチャ
		}
		else if(type == (int)LDBConst.AwardType.StudyAbroadSpecial) 
		{
			spriteName = "icon_study-abroad_ticket_special";	// 留学スペシャルチケット
		}
		else if( type == (int)LDBConst.AwardType.ItemClubBadge03 )
		{
			spriteName = "PL_icon_img_badge03";	// チームバッジ（ゴールド）
		}
		else if( type == (int)LDBConst.AwardType.ItemClubBadge02 )
		{
			spriteName = "PL_icon_img_badge02";	// チームバッジ（シルバー）
		}
		else if( type == (int)LDBConst.AwardType.ItemClubBadge01 )
		{
			spriteName = "PL_icon_img_badge01";	// チームバッジ（ブロンズ）
		}
		else if(type == (int)LDBConst.AwardType.TicketGbPass) 
		{
			spriteName = "icon_regular_pass";	// 割引パス
		}
		else if(type == (int)LDBConst.AwardType.TicketGbGold) 
		{
			spriteName = "icon_gold_pass";	// ゴールド割引パス
		}
		// 福引チケット
		else if(type == (int)LDBConst.AwardType.TicketFukubiki) 
		{
			spriteName = "PL_icon_img_ticket_hukubiki";	
		}	
		// コラボイベントチケット
		else if(type == (int)LDBConst.AwardType.TicketGacha6CollaboEvent) 
		{
			spriteName = "PL_icon_img_ticket_collaboevent";
		}
		// プライベートチケット
		else if(type == (int)LDBConst.AwardType.TicketGacha6Private) 
		{
			spriteName = "PL_icon_img_ticket_private";
		}
		// ハイパーチケット
		else if(type == (int)LDBConst.AwardType.TicketGacha6Hyper) 
		{
			spriteName = "PL_icon_img_ticket_hyper";
		}
		// ウルトラチケット
		else if(type == (int)LDBConst.AwardType.TicketGacha6Ultra) 
		{
			spriteName = "PL_icon_img_ticket_ultra";
		}
		// クリスタルチケット
		else if(type == (int)LDBConst.AwardType.TicketGacha6Crystal) 
		{
			spriteName = "PL_icon_img_ticket_crystal";
		}
		else
		{
			spriteName = "PL_icon_img_ticket_gacha";
		}
		// The sprite rectangle is read from the atlas and then cut out of the atlas pixels below.
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite(spriteName);
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		// NGUI measures sprite rects from the top while GetPixels counts from the bottom, so Y is
		// flipped. With atlas height 1024, inner y 100 and height 64, the read starts at row 860.
		// The origin comes from inner and the size from outer.
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		// This texture is replaced in both branches below by a padded square one.
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		// Pads to a square with an 8 px margin and centres the short side. A 120x80 sprite gives a
		// 136 px square with the sprite at (8, 28); an 80x120 sprite is placed at (28, 8).
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			// Fills the whole square with transparent pixels so the padding around the sprite is
			// see-through.
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		// Apply uploads the pixel changes to the GPU before the texture is assigned.
		tex2d.Apply();
		
		// Assigned as _DecalTex on every child renderer of the panel.
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// コインアイコン設定
	private void SetCoinIcon(int outletId, int type)
	{
		// Always draws the coin sprite, using the same cut, flip and square padding as
		// SetItemIcon.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite("icon_money_L");
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// fpアイコン設定
	private void SetFPIcon(int outletId, int type)
	{
		// Always draws the FP sprite, using the same padded square as SetItemIcon.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite("PL_icon_img_fp");
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// 得意技アイコン設定
	private void SetTacticalSkillIcon(int outletId, int id)
	{
		// Looks up the skill by id and formats its icon number to at least two digits: IconId 7
		// gives s_skill_icon_07 and 123 gives s_skill_icon_123.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		
		LdbTacticalSkill tacticsTable = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		TacticalSkillData.Data skill = tacticsTable.GetSkillInfo(id);
		
		string spriteName = string.Format("s_skill_icon_{0:D2}", skill.IconId);
		
		UIAtlas.Sprite sprite = tacticalSkillAtlas.GetSprite(spriteName);
		Texture2D atlasTexture = tacticalSkillAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(tacticalSkillAtlas.texture.width, tacticalSkillAtlas.texture.height);
		// Same top-to-bottom Y flip as in SetItemIcon, but against the tactical skill atlas size.
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		// Same 8 px padded square as SetItemIcon, so every panel decal has the same framing.
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// 得意技スロットアイテムアイコン設定
	private void SetTacticalSkillSlotIcon(int outletId, int id)
	{
		// Always draws the fixed skill slot sprite from the tactical skill atlas, padded the same
		// way.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		
		string spriteName = "icon_s_skill_slot";
		
		UIAtlas.Sprite sprite = tacticalSkillAtlas.GetSprite(spriteName);
		Texture2D atlasTexture = tacticalSkillAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(tacticalSkillAtlas.texture.width, tacticalSkillAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// クラブexpアイコン設定
	private void SetExpIcon(int outletId, int id)
	{
		// Always draws the club exp sprite from the prize atlas, padded the same way.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite("icon_club_exp");
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// ユニフォームパーツアイコン設定
	private void SetUniformIcon(int outletId, int id)
	{
		// Always draws the uniform parts sprite from the prize atlas, padded the same way.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite("PL_icon_img_ex_uniform");
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}
	
	// エンブレムパーツアイコン設定
	private void SetEmblemIcon(int outletId, int id)
	{
		// Always draws the emblem parts sprite from the prize atlas, padded the same way.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite("PL_icon_img_ex_emblem");
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}

	// 割引パスのアイコン設定
	private void SetGbPassIcon(int outletId, int id)
	{
		// Always draws the discount pass sprite from the prize atlas, padded the same way.
		Transform panel = contents3d.panel.transform.Find("Panel_"+outletId);
		
		UIAtlas.Sprite sprite = prizeAtlas.GetSprite("PL_icon_gacha_waribiki_pass_s");
		Texture2D atlasTexture = prizeAtlas.texture as Texture2D;
		Vector2 atlasSize = new Vector2(prizeAtlas.texture.width, prizeAtlas.texture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x), (int)(atlasSize.y * lowerLeft.y), (int)sprite.outer.width, (int)sprite.outer.height);
		if (sprite.outer.width > sprite.outer.height)
		{
			int hdiff = (int)(sprite.outer.width - sprite.outer.height);
			int size = (int)sprite.outer.width + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8, 8 + hdiff / 2, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		else
		{
			int wdiff = (int)(sprite.outer.height - sprite.outer.width);
			int size = (int)sprite.outer.height + 16;
			tex2d = new Texture2D(size, size);
			for (int y =0; y < size; y ++)
			{
				for (int x = 0; x < size; x ++)
				{
					tex2d.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
				}
			}
			tex2d.SetPixels(8 + wdiff / 2, 8, (int)sprite.outer.width, (int)sprite.outer.height, pixels);
		}
		tex2d.Apply();
		
		foreach(Transform child in panel.transform)
		{
			child.gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
		}
	}

	// UITextureをTexture2Dに変換する
	private Texture2D Create2dTextureFromNguiSprite(Texture2D atlasTexture, UIAtlas.Sprite sprite)
	{
		// Copies one atlas sprite into its own texture of outer size with no padding. It uses the
		// same Y flip, but starts the read one pixel left of and one below the computed corner; an
		// inner x of 50 starts reading at column 49.
		Vector2 atlasSize = new Vector2(atlasTexture.width, atlasTexture.height);
		Vector2 lowerLeft = new Vector2(sprite.inner.x / atlasSize.x, (atlasSize.y - sprite.inner.y - sprite.inner.height) / atlasSize.y);
		
		Texture2D tex2d = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
		Color[] pixels = atlasTexture.GetPixels((int)(atlasSize.x * lowerLeft.x) - 1, (int)(atlasSize.y * lowerLeft.y) - 1, (int)sprite.outer.width, (int)sprite.outer.height);
		// GetPixels returned exactly width times height colours, which matches the new texture's
		// size, so the whole array fills it.
		tex2d.SetPixels(pixels);
		tex2d.Apply();
		
		return tex2d;
	}

	// 「S★12」マーク・ポジションと連結した画像を作る
	private Texture2D CreateTopTexture(int rarity, int posi, int _player_mst_id)
	{
		// Builds a 100x100 transparent canvas with the rarity star at (1, 55) and the position
		// plate at (55, 70), both measured from the bottom-left corner.
		UIAtlas.Sprite rarityStar = playerIconAtlas.GetSprite("icon_rarelity_S_"+rarity);
		Texture2D rarityStarTexture = Create2dTextureFromNguiSprite(playerIconAtlas.texture as Texture2D, rarityStar);
		
		// The master position is turned into the displayed position first, and its enum value then
		// indexes the plate name table.
		UIAtlas.Sprite positionSprite = playerIconAtlas.GetSprite(spname_posmark_base[(int)GetPlayerPosition(_player_mst_id, posi)]);
		Texture2D positionTexture = Create2dTextureFromNguiSprite(playerIconAtlas.texture as Texture2D, positionSprite);
		
		Texture2D texture = new Texture2D(100, 100);
		
		// 透明で埋める
		for (int y = 0; y < 100; y ++)
		{
			for (int x = 0; x < 100; x ++)
			{
				texture.SetPixel(x, y, new Color(0.0f, 0.0f, 0.0f, 0.0f));
			}
		}
		
		texture.SetPixels(1, 55, (int)rarityStar.outer.width, (int)rarityStar.outer.height, rarityStarTexture.GetPixels());
		texture.SetPixels(55, 70, (int)positionSprite.outer.width, (int)positionSprite.outer.height, positionTexture.GetPixels());
		
		texture.Apply();
		
		return texture;
	}
	
	/// @brief 指定の位置と、レギュレーションに則したポジション（HCO、SCO、CO、SP）を返す.
	/// @note  ある項目が表示されない場合があった為、関数化
	protected PlayerIconBase.E_PLAYER_POSITION GetPlayerPosition( int _player_mst_id, int position )
	{
		// Position values that no case matches fall back to FW.
		PlayerIconBase.E_PLAYER_POSITION playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.FW;
		switch (position)
		{
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.FW:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.FW;
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.MF:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.MF;
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.DF:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.DF;
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.GK:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.GK;
			}	break;
			// A CO entry that is a sponsor shows the SP plate; any other CO shows the CO plate.
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.CO:
			{
				if( ModelManager.IsSponsor(_player_mst_id) )
				{	// 監督
					playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.SP;
				}
				else
				{	// 監督以外のコーチ
					playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.CO;
				}
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.SP:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.SP;
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.HCO:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.HCO;
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.SCO:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.SCO;
			}	break;
			case (int)UI_get_comm_datas.E_PLAYER_POSITION.EQ:
			{
				playerRegulatedPosition = PlayerIconBase.E_PLAYER_POSITION.EQ;
			}	break;
		}
		return playerRegulatedPosition;
	}
	
	void OnClick ()
	{
		// A tap ends the current result's shake wait in _action. Because _action sets the flag
		// back to true before it starts waiting, early taps have no effect.
		isBallShaking = false;
	}
	
	/// <summary>
	/// Calls the callback and destroys this object. That also stops any running coroutines, and
	/// OnDestroy then removes the root-level objects.
	/// </summary>
	void TouchSkipButton ()
	{
		if (onGachaEffectFinished != null)
		{
			onGachaEffectFinished();
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Two-stage button. With a level-up pending, the first press only upgrades the aura and
	/// returns; otherwise it swaps the button for skip, adds the shot effect and sound, and runs
	/// _action.
	/// </summary>
	void TouchGachaButton ()
	{
		// Destroy is deferred to the end of the frame, so childCount stays the same while this
		// loop removes every aura child.
		for (int i = 0; i < contents3d.kickerEffect.transform.childCount; i++)
		{
			Destroy(contents3d.kickerEffect.transform.GetChild(i).gameObject);
		}
		
		// effectLevelup can only be true when maxRarity is above 3, so the upgrade is always the 4
		// or 5 variant.
		if (effectLevelup == true)
		{
			effectLevelup = false;
			
			GameObject effectLv = null;
			
			if (mode == GachaMode.Rare1)
			{
				if(4 == this.maxRarity){ effectLv = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity4); }
				else{ effectLv = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity5); }
			}
			else if (mode == GachaMode.Rare10)
			{
				if(4 == this.maxRarity){ effectLv = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity4); }
				else{ effectLv = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity5); }
			}
			
			// エフェクトサイズ調整
			if (effectLv != null)
			{
				viewportAdjuster.SetParticleSystemSize(effectLv);
				
				SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlame);
			}
			
			// The button stays visible and the flag is cleared, so the next press takes the shot
			// path.
			return;
		}
		gachaButton.SetActive(false);
		skipButton.SetActive(true);
		
		// エフェクト
		GameObject effect = null;
		// Normal1 has no case here, so it gets no shot effect and no sound.
		switch(mode)
		{
			case GachaMode.Normal10:
				effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Flash2);
				SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlash);
				break;
			case GachaMode.Rare1:
				if(3 >= this.maxRarity){ effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire2_Rarity3); }
				else if(4 == this.maxRarity){ effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire2_Rarity4); }
				else{ effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire2_Rarity5); }
				SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlame);
				break;
			case GachaMode.Rare10:
				if(3 >= this.maxRarity){ effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire2_Rarity3); }
				else if(4 == this.maxRarity){ effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire2_Rarity4); }
				else{ effect = (GameObject)NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire2_Rarity5); }
				SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlame);
				break;
		}
		// エフェクトサイズ調整
		if (effect != null)
		{
			viewportAdjuster.SetParticleSystemSize(effect);
		}
		
		StartCoroutine("_action");
	}
	
	IEnumerator _action ()
	{
		// Plays the kick, sends the ball (along a panel path in panel mode), breaks the chosen
		// panel, then reveals each result in turn, waiting for a tap on each. When all results are
		// shown it raises the callback and destroys this object.
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		
		contents3d.kicker.GetComponent<PlayerModelObject>().PlayAnimation("RS_PKK_SHT_001_01_BLH");
		// 0.75 s into the kick clip, the ball animation starts.
		yield return new WaitForSeconds(0.75f);
		
		// 確率ガチャ演出時は各パネルに設定されたアニメーションを再生する
		int panelIndex = -1;
		if(this.panelItems != null)
		{
			var omake = lg.Panel_omake;
			// The bonus outlet id picks PanelBallAnim_1 to PanelBallAnim_9. Any value outside 1 to
			// 9, for example 12, falls back to animation 1 and Panel_1.
			if( 1 <= omake.outlet_table_id && 9 >= omake.outlet_table_id)
			{
				panelIndex = omake.outlet_table_id;
			}
			else
			{
				// デフォルトは１とする
				panelIndex = 1;
			}
			var animName = "PanelBallAnim_"+panelIndex;
			contents3d.ball.GetComponent<Animation>().Play(animName);
			if (mode == GachaMode.Rare1 || mode == GachaMode.Rare10)
			{
				contents3d.ballEffect_Fire.SetActive(true);
				contents3d.ballEffect_Fire.GetComponent<Animation>().Play(animName);
			}
			// The effect camera follows the ball during its flight.
			contents3d.gachaEffectCamera.SetTarget(contents3d.ball.transform);
		}
		else
		{
			contents3d.ball.GetComponent<Animation>().Play("No23anim");
			if (mode == GachaMode.Rare1 || mode == GachaMode.Rare10)
			{
				contents3d.ballEffect_Fire.SetActive(true);
				contents3d.ballEffect_Fire.GetComponent<Animation>().Play("No23anim");
			}
			contents3d.gachaEffectCamera.SetTarget(contents3d.ball.transform);
		}
		// 0.7 s after the ball starts, the shot sound plays and the goalkeeper dives.
		yield return new WaitForSeconds(0.7f);
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectShoot);
		contents3d.gk.GetComponent<PlayerModelObject>().PlayAnimation("G_JUMP_RW_MISS_PAUSE");
		yield return new WaitForSeconds(0.5f);
		
		// 確率ガチャ演出用
		if(this.panelItems != null)
		{
			// The panel with the same index as the ball animation is the one that breaks, by
			// enabling every Breakparent component under it.
			Transform panel = contents3d.panel.transform.Find("Panel_" + panelIndex);
			foreach (Breakparent breakparent in panel.GetComponentsInChildren<Breakparent>())
		    {
		        breakparent.enabled = true;
		    }
			
			Transform effect = contents3d.panel.transform.Find("Effect");
			if(effect != null)
			{
				effect.gameObject.SetActive(true);
				Vector3 pos = panel.transform.localPosition;
				// The break effect is placed at the panel's position, 0.4 units lower.
				pos.y = pos.y - 0.4f;
				effect.localPosition = pos;
			}
		}
			

		// ちょっと待って、ボールを演出を始める
		yield return new WaitForSeconds(0.3f);
		// The fire trail is hidden 0.3 s after the impact, and the result loop begins 0.2 s later.
		contents3d.ballEffect_Fire.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		
		// One reveal per result, in the order of the result array. A result with no master entry
		// still shows the ball but no figure, name text or rarity text.
		foreach (LdbMyPlayer.MyPlayer player in lg.GachaResultPlayers)
		{
			// プレイヤー情報を取得
			PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(player.player_id);
			
			// プレイヤーモデルを組むのに必要な情報を取得
			if (pma != null)
			{
				stockPlayerName.GetComponent<UILabel>().text = pma.name_l;
				
				// Clamping keeps the index between 0 and 4 for any rarity value.
				int ball_rarity = Mathf.Clamp(pma.rarity, 1, 5) - 1;
				ball_Left.GetComponent<UISprite>().spriteName = BALL_LEFT_TEXTURE_NAME[ball_rarity];
				ball_Left.GetComponent<UISprite>().MakePixelPerfect();
				ball_Right.GetComponent<UISprite>().spriteName = BALL_RIGHT_TEXTURE_NAME[ball_rarity];
				ball_Right.GetComponent<UISprite>().MakePixelPerfect();
				
				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				// The first argument is true when the master position is 0. Uniform textures come
				// from the user's current uniform in the home variant.
				Texture2D[] textures = GetComponent<PlayerModelTextureManager>().GetTextures((pma.position == 0), pma.skincolor_id, user.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, pma.player_id );
				// The figure is created under playerFigure at scale 300, then retextured, given
				// its motion, pedestal texture and head.
				playerFigureTexture = ModelManager.Instance.CreatePlayerFigure(playerFigure, Vector3.zero, new Vector3(300f, 300f, 1f), pma.player_id);
				ModelManager.Instance.ChangeTextures(playerFigureTexture, textures);
				ModelManager.Instance.SetPlayerFigureMotion(playerFigureTexture, pma.player_id);
				ModelManager.Instance.ChangePedestalTexture(playerFigureTexture, pma.player_id);
				
				// 頭つける
				PlayerModelHeadManager.Instance.AttachHeadToModelManager(playerFigureTexture, pma.player_id);
				
				// ☆3以上のプレイヤーには「レア」「激レア」「超レア」の文言が付く
				if (pma.rarity >= 3)
				{
					// Rarity 3 shows the rare text, 4 the very-rare text, and 5 or above the
					// super-rare text.
					switch (pma.rarity)
					{
					case 3:
						rarityTextSprite.spriteName = "gacha_EF_text_rare";
						break;
					case 4:
						rarityTextSprite.spriteName = "gacha_EF_text_geki-rare";
						break;
					default:
						rarityTextSprite.spriteName = "gacha_EF_text_cho-rare";
						break;
					}
					rarityTextSprite.MakePixelPerfect();
				}
			}
			
			// 連続再生するので、カメラを追加して表示状態に
			effectCamera = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
			// Clears only depth and uses depth 6, so it draws over cameras with a lower depth
			// without wiping their image.
			effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
			effectCamera.GetComponent<Camera>().depth = 6.0f;
			
			viewportAdjuster.SetCameraViewport(effectCamera);
	
			ball.SetActive(true);
			// iTween RotateBy counts in full turns, so z -1 over 1 s spins the ball one turn per
			// second, looping.
			iTween.RotateBy(ball, iTween.Hash(
				iT.RotateBy.time, 1.0f,
				iT.RotateBy.z, -1.0f,
				iT.RotateBy.easetype, iTween.EaseType.linear,
				iT.RotateBy.looptype, iTween.LoopType.loop
			));
			// ScaleFrom starts at 10x and shrinks to the current scale over ballAppear seconds.
			iTween.ScaleFrom(ballScale, iTween.Hash(
				iT.ScaleFrom.time, ballAppear,
				iT.ScaleFrom.x, 10,
				iT.ScaleFrom.y, 10,
				iT.ScaleFrom.easetype, iTween.EaseType.linear
			));
			
			ballBackEffect.SetActive(true);
			iTween.RotateBy(ballBackEffect, iTween.Hash(
				iT.RotateBy.time, 1.0f,
				iT.RotateBy.z, -1.0f,
				iT.RotateBy.easetype, iTween.EaseType.linear,
				iT.RotateBy.looptype, iTween.LoopType.loop
			));
			iTween.ScaleFrom(ballBackEffect, iTween.Hash(
				iT.ScaleFrom.time, ballAppear,
				iT.ScaleFrom.x, 10,
				iT.ScaleFrom.y, 10,
				iT.ScaleFrom.easetype, iTween.EaseType.linear
			));
			
			yield return new WaitForSeconds(ballAppear);
			
			// ボール半分見えてくるのでガイドライン出す
			guideline.SetActive(true);
			
			// Stopping the tween and setting scale 1 gives the shake a clean starting point.
			iTween.Stop(ballScale);
			ballScale.transform.localScale = Vector3.one;
			
			// ボール揺らし入れる
			iTween.ScaleTo(ballScale, iTween.Hash(
				iT.ScaleTo.time, 0.05f,
				iT.ScaleTo.x, 1.1f,
				iT.ScaleTo.y, 1.1f,
				iT.ScaleTo.easetype, iTween.EaseType.linear,
				iT.ScaleTo.looptype, iTween.LoopType.pingPong
			));
			// The shake ping-pongs the scale between 1 and 1.1 every 0.05 s until OnClick clears
			// this flag.
			isBallShaking = true;
			
			while (isBallShaking == true)
			{
				yield return null;
			}
			
			guideline.SetActive(false);
			
			iTween.Stop(ballScale);
			ballScale.transform.localScale = Vector3.one;
			
			// _actionEffect runs alongside this loop during flashEffectWait, while effectCamera
			// still belongs to this result.
			if (pma != null)
			{
				StartCoroutine("_actionEffect", pma.player_id);
			}
			yield return new WaitForSeconds(flashEffectWait);
			
			// The spin is stopped and rotations reset so the halves open from an upright ball.
			iTween.Stop(ball);
			iTween.Stop(ballBackEffect);
			ball.transform.localRotation = Quaternion.identity;
			ballBackEffect.transform.localRotation = Quaternion.identity;
			ballBackEffect.SetActive(false);
			
			// Moving the pivots to the inner bottom corners makes the halves swing outward: left
			// to +60 degrees, right to -60 degrees.
			ball_Left.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomRight;
			iTween.RotateTo(ball_Left.gameObject, iTween.Hash(
				iT.RotateTo.time, ballOpen,
				iT.RotateTo.z, 60f
			));
			ball_Right.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
			iTween.RotateTo(ball_Right.gameObject, iTween.Hash(
				iT.RotateTo.time, ballOpen,
				iT.RotateTo.z, -60f
			));
			
			playerFigure.SetActive(true);
			// The figure grows from zero to its local scale over the same time as the opening.
			iTween.ScaleFrom(playerFigure, iTween.Hash(
				iT.ScaleFrom.time, ballOpen,
				iT.ScaleFrom.x, 0,
				iT.ScaleFrom.y, 0,
				iT.ScaleFrom.z, 0,
				iT.ScaleFrom.islocal, true
			));
			
			SoundManager.Instance.PlaySE(SoundManager.SeId.GachaStockEffect);
			yield return new WaitForSeconds(ballOpen);
			
			stockPlayerName.SetActive(true);
			// The name slides in from x = -1 while the plate grows in height from zero, both over
			// playerNameBoardAppear.
			iTween.MoveFrom(stockPlayerName, iTween.Hash(
				iT.MoveFrom.time, playerNameBoardAppear,
				iT.MoveFrom.x, -1
			));
			
			stockPlayerNamePlate.SetActive(true);
			iTween.ScaleFrom(stockPlayerNamePlate, iTween.Hash(
				iT.ScaleFrom.time, playerNameBoardAppear,
				iT.ScaleFrom.y, 0
			));
			
			if (pma != null && pma.rarity >= 3)
			{
				rarityTextSprite.gameObject.SetActive(true);
			}
			
			yield return new WaitForSeconds(playerNameBoardAppear);
			yield return new WaitForSeconds(playerShowWait);
			
			// Everything is reset to the closed, hidden state so the next result starts the same
			// way.
			ball.SetActive(false);
			ball_Left.transform.localRotation = Quaternion.identity;
			ball_Left.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			ball_Right.transform.localRotation = Quaternion.identity;
			ball_Right.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			
			bonus.SetActive(false);
			
			if (twinkleEffect != null)
			{
				Destroy(twinkleEffect);
				twinkleEffect = null;
			}
			
			playerFigure.SetActive(false);
			Destroy(playerFigureTexture);
			
			stockPlayerName.SetActive(false);
			stockPlayerNamePlate.SetActive(false);
			rarityTextSprite.gameObject.SetActive(false);
			
			// カメラ消してまた作る
			Destroy(effectCamera);
		} // foreach
		
		// GachaEffectEndDelegateで大抵親をDestroyするので比較は入れておく
		if (onGachaEffectFinished != null)
		{
			// The callback runs before Destroy, and Destroy also stops this coroutine and triggers
			// OnDestroy cleanup.
			onGachaEffectFinished();
		}
		Destroy(gameObject);
	}
	
	IEnumerator _actionEffect (int playerId)
	{
		// No28はキッカーごと動く
		Transform eff_No28 = effectCamera.transform.Find("eff_No28");
		// Runs alongside _action for one result. The optional eff_No28 under the current effect
		// camera is shown at a fixed offset for 1 s, then the twinkle chosen by rarity is spawned.
		if (eff_No28 != null)
		{
			eff_No28.gameObject.SetActive(true);
			eff_No28.localPosition = new Vector3(0.0f, 0.1f, 1.8f);
			yield return new WaitForSeconds(1.0f);
			eff_No28.gameObject.SetActive(false);
		}
			
		// トゥインクル演出
		GameObject twinkleEffectPrefab = null;
		PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(playerId);
		// Rarity 1, or no master entry, leaves the prefab null, so no twinkle is created.
		if (pma != null && pma.rarity > 1)
		{
			switch (pma.rarity)
			{
				case 2:
					twinkleEffectPrefab = eff_No24;
					break;
				case 3:
					twinkleEffectPrefab = eff_No25;
					break;
				case 4:
					twinkleEffectPrefab = eff_No26;
					break;
				default:
					twinkleEffectPrefab = eff_No27;
					break;
			}
		}
		if (twinkleEffectPrefab != null)
		{
			// Created at the scene root at z 6.5 and kept in twinkleEffect so the result cleanup
			// or OnDestroy can destroy it.
			twinkleEffect = (GameObject)Instantiate(twinkleEffectPrefab);
			twinkleEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 6.5f);
		}
	}
	
	private int GetTotalBonus(LdbMyPlayer.MyPlayer player)
	{
		// Adds the fifteen bonus stats into one total; if every field were 2, the result would be
		// 30.
		int sum = 0;
		sum += player.bonus.offense;
		sum += player.bonus.defence;
		sum += player.bonus.shoot;
		sum += player.bonus.dribble;
		sum += player.bonus.pass;
		sum += player.bonus.passcut;
		sum += player.bonus.tackle;
		sum += player.bonus.saving;
		sum += player.bonus.pksave;
		sum += player.bonus.feed;
		sum += player.bonus.response;
		sum += player.bonus.highball;
		sum += player.bonus.power;
		sum += player.bonus.speed;
		sum += player.bonus.stamina;
		return sum;
	}
}
