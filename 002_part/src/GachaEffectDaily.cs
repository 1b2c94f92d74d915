/*
 * Plays the reveal sequence for a daily gacha draw: a kicker model shoots a ball at a goal made of
 * numbered panels, the hit panel breaks, and the drawn player appears from an opening ball, once
 * for each entry in the outlet list. Init copies the lineup and outlet arrays and shifts
 * lineup_index values above 4 up by one, so entries land on panels 1–9 and skip panel 5. It then
 * runs two coroutines side by side. _waitPanel waits for the 3D contents built in Start, requests
 * face icons (whose callback delegate_icon_face dresses each panel) and sets up the kicker;
 * _startAction picks the aura effect from the first outlet's rarity and shows the gacha button.
 * TouchGachaButton either upgrades the aura or launches _action for outletItems[0]; _action
 * removes that entry and then either finishes through onGachaEffectFinished and self-destruction,
 * or waits for OnClick and repeats with the next entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaEffectDaily : MonoBehaviour
{
	/// <summary>
	/// Init only ever assigns Normal10 or Rare10. The Rare1 branches below are reached only if mode
	/// is set some other way, and Normal1 has no aura case in TouchGachaButton.
	/// </summary>
	public enum GachaMode
	{
		Normal1 = 0,
		Normal10,
		Rare1,
		Rare10
	}

	public delegate void OnGachaEffectFinished();
	/// <summary>
	/// Invoked once the last outlet entry has been shown, or immediately from TouchSkipButton, just
	/// before this object destroys itself.
	/// </summary>
	public OnGachaEffectFinished onGachaEffectFinished = null;

	public ViewportAdjuster viewportAdjuster;

	public GameObject gachaButton;
	public GameObject skipButton;
	public GameObject oneMore;

	public GameObject contents3dPrefab;
	
	/// <summary>
	/// This is a probability in the 0–1 range, compared against Random.Range(0, 1) in _startAction.
	/// For example, 0.3 makes about 30% of rarity 4+ draws in rare mode open with the rarity-3
	/// aura; the first tap then swaps in the true-rarity aura.
	/// </summary>
	public float effectLevelupRatio;

	public GameObject kickerEffect_Flash1;
	public GameObject kickerEffect_Flash2;
	public GameObject kickerEffect_Fire1_Rarity3;
	public GameObject kickerEffect_Fire1_Rarity4;
	public GameObject kickerEffect_Fire1_Rarity5;
	public GameObject kickerEffect_Fire2_Rarity3;
	public GameObject kickerEffect_Fire2_Rarity4;
	public GameObject kickerEffect_Fire2_Rarity5;
	public GameObject kickerEffect_StrongFire1_Rarity3;
	public GameObject kickerEffect_StrongFire1_Rarity4;
	public GameObject kickerEffect_StrongFire1_Rarity5;
	public GameObject kickerEffect_StrongFire2_Rarity3;
	public GameObject kickerEffect_StrongFire2_Rarity4;
	public GameObject kickerEffect_StrongFire2_Rarity5;

	public GameObject ball;
	public GameObject ballScale;
	public GameObject ball_Left;
	public GameObject ball_Right;
	public GameObject ballBackEffect;

	public GameObject playerFigure;
	public GameObject stockPlayerName;
	public GameObject stockPlayerNamePlate;

	public UISprite rarityTextSprite;

	public GameObject bonus;

	public GameObject guideline;
	public GameObject effectCameraPrefab;
	public GameObject eff_No24;
	public GameObject eff_No25;
	public GameObject eff_No26;
	public GameObject eff_No27;

	/// <summary>
	/// These six values are durations in seconds, used by _action both as iTween times and as
	/// WaitForSeconds delays between reveal steps.
	/// </summary>
	public float ballAppear;
	public float ballShakingWait;
	public float flashEffectWait;
	public float ballOpen;
	public float playerNameBoardAppear;
	public float playerShowWait;
	
	// 状態
	private GachaMode mode;

	// 描画カメラ
	private GameObject effectCamera;

	// やっぱり必要
	private GachaEffectContents3D contents3d;
	
	// 弾きの操作受付中かどうか
	private bool isBallShaking = false;
	
	// ボールの中に登場するプレイヤーのテクスチャ
	private GameObject playerFigureTexture;
	
	// プレイヤー登場パーティクルエフェクト
	private GameObject twinkleEffect;
	
	// ガチャの最高レア産出度
	private int maxRarity;

	// レア度が高いのでエフェクトが変わる
	private bool effectLevelup;

	// ガチャ引いたら良かった…
	private List<LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER> panelItems;
	/// <summary>
	/// Works as a queue consumed from the front. Each run of _action shows outletItems[0] and
	/// removes it at the end, so index 0 is always the draw in progress.
	/// </summary>
	private List<LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER> outletItems;

	/// <summary>
	/// Set as _MainTex on the left goal bar of the panel goal in _waitPanel.
	/// </summary>
	[SerializeField]
	private Texture2D  goldGoal;

    [SerializeField]
    private UIAtlas prizeAtlas;

    [SerializeField]
    private UIAtlas tacticalSkillAtlas;

    [SerializeField]
    private UIAtlas playerIconLowerAtlas;

    [SerializeField]
    private UIAtlas playerIconAtlas;    //ゲームサイズのアトラス(作成テクスチャ、サイズ演算用)

	/// <summary>
	/// Set at the end of _waitPanel, after the panels and the kicker are prepared; _startAction
	/// checks it before posing the kicker.
	/// </summary>
	private bool is_initialyze_finished = false;

    // NGUIで作られた#00003_24294_WIN_IN_REALITY_FW_01.pngをそのまま使えなかったから、同じ作りに変換
    private string[] spname_posmark_base = new string[] {
        "PL_icon_posi_plate_FW"    ,  //FW
        "PL_icon_posi_plate_MF"    ,  //MF
        "PL_icon_posi_plate_DF"    ,  //DF
        "PL_icon_posi_plate_GK"    ,  //GK
        "PL_icon_posi_plate_CO"    ,  //CO
        "PL_icon_posi_plate_SP"    ,  //SP
        "PL_icon_posi_plate_HCO"   ,  //Head Coach
        "PL_icon_posi_plate_SCO"   ,  //Skill Coach
        "PL_icon_posi_plate_EQ"       //Equipment
    };
	/// <summary>
	/// Indexed by rarity minus one after the rarity is clamped to 1..5 in _action. For example,
	/// rarity 5 gives index 4, and an out-of-range rarity of 7 also gives index 4.
	/// BALL_RIGHT_TEXTURE_NAME follows the same indexing, so the two arrays must stay the same
	/// length and order.
	/// </summary>
	private string[] BALL_LEFT_TEXTURE_NAME = {
		"gacha_ball_rare1_a",
		"gacha_ball_rare2_a",
		"gacha_ball_rare3_a",
		"gacha_ball_rare4_a",
		"gacha_ball_rare5_a",
	};
	
	private string[] BALL_RIGHT_TEXTURE_NAME = {
		"gacha_ball_rare1_b",
		"gacha_ball_rare2_b",
		"gacha_ball_rare3_b",
		"gacha_ball_rare4_b",
		"gacha_ball_rare5_b",
	};

	/// <summary>
	/// Clears every model held by ModelManager before this sequence creates its own player figure
	/// through it in _action.
	/// </summary>
	void Awake()
	{
		ModelManager.Instance.DeleteAllModel();
	}
	
	/// <summary>
	/// contents3d is instantiated at the scene root, not under this object. _waitPanel polls this
	/// field because Init can start that coroutine before Start has run.
	/// </summary>
	void Start()
	{
		var contents3dObj = Instantiate( contents3dPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
		contents3d = contents3dObj.GetComponent<GachaEffectContents3D>();
		viewportAdjuster.SetCameraViewport( contents3d.gachaEffectCamera.gameObject );
	}
	
	/// <summary>
	/// The effect camera, the twinkle effect and the contents3d object are all instantiated without
	/// a parent, so they are not destroyed along with this object. They must be destroyed
	/// explicitly here.
	/// </summary>
	void OnDestroy()
	{
		if ( PlayerModelHeadManager.Instance != null )
		{
			PlayerModelHeadManager.Instance.Release();
		}

		if ( effectCamera != null )
		{
			Destroy( effectCamera );
		}

		if ( twinkleEffect != null )
		{
			Destroy( twinkleEffect );
		}
		
		if ( contents3d != null )
		{
			Destroy( contents3d.gameObject );
		}
	}

	/// <summary>
	/// all_players and outlet_players must not be null, because List.AddRange throws
	/// ArgumentNullException on null. An empty outlet array makes _startAction end the sequence
	/// right away.
	/// </summary>
	public void Init(bool isRare,LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER[] all_players, LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER[] outlet_players)
	{
		if (isRare)
		{
			mode = GachaMode.Rare10;
		}
		else
		{
			mode = GachaMode.Normal10;
		}

		panelItems = new List<LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER>();
		panelItems.AddRange(all_players);
		for (int i=0; i<panelItems.Count; ++i)
		{
			// This shift leaves panel 5 free. Indices 1–4 keep their value and 5–8 become 6–9, so
			// eight lineup entries map onto Panel_1..4 and Panel_6..9. The entry is read into tmp,
			// changed and stored back, because a list indexer returns a copy when the element is a
			// value type.
			if (4 < panelItems[i].lineup_index)
			{
				LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER tmp;
				tmp = panelItems[i];
				tmp.lineup_index += 1;
				panelItems[i] = tmp;
			}
		}

		outletItems = new List<LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER>();
		outletItems.AddRange(outlet_players);
		for (int i=0; i < outletItems.Count; ++i)
		{
			if (4 < outletItems[i].lineup_index)
			{
				LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER tmp;
				tmp = outletItems[i];
				tmp.lineup_index = outletItems[i].lineup_index + 1;
				outletItems[i] = tmp;
			}
		}

		// Both coroutines start in the same call. _waitPanel prepares the panels and the kicker,
		// and _startAction uses is_initialyze_finished to tell whether that work has completed.
		StartCoroutine("_waitPanel");
		StartAction();
	}

	private void StartAction()
	{
		StartCoroutine(_startAction());
	}

	IEnumerator _startAction()
	{
		if ( !is_initialyze_finished )
		{
			yield return null;
		}

		// With no outlet entries left, this takes the same path as a skip: it notifies the
		// listener and destroys the object.
		if (0 >= outletItems.Count)
		{
			TouchSkipButton();
			yield break;
		}

		// キッカーのポーズ 
		contents3d.kicker.GetComponent<PlayerModelObject>().SetPose("RS_PKK_SHT_001_01_BLH", 0);

		#region ガチャ前演出
		{
			// Only the first remaining outlet is checked. maxRarity is reset for each draw, so it
			// holds the rarity of the current draw only.
			maxRarity = 0;
			// Only the rarity of the draw about to be shown is considered. A missing master asset
			// leaves maxRarity at 0, which selects the lowest aura tier below.
			PlayerMasterAsset pma = PlayerMasterManager.Instance.Get( outletItems[0].player_master_id );
			if ( pma != null )
			{
				// 最高レア度
				if ( maxRarity < pma.rarity )
				{
					maxRarity = pma.rarity;
				}
			}
			
			// The level-up roll happens only for rarity 4 or 5 in rare modes. For example, in
			// Rare10 with maxRarity 5, effectLevelupRatio 0.3 and a roll of 0.2,
			// StrongFire1_Rarity3 is shown now, and StrongFire1_Rarity5 replaces it on the first
			// tap. effectLevelup is not cleared here; TouchGachaButton clears it.
			if (maxRarity > 3)
			{
				if (mode == GachaMode.Rare1 || mode == GachaMode.Rare10)
				{
					if (Random.Range(0.0f, 1.0f) <= effectLevelupRatio)
					{
						effectLevelup = true;
					}
					
				}
			}

			GameObject auraEffect = null;
			
			// 演出読み込み
			if(mode == GachaMode.Normal10)
			{
				auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Flash1);
			}
			else if (mode == GachaMode.Rare1)
			{
				// 通常演出だけど、救済演出かも
				if (effectLevelup || (maxRarity <= 3))		// 救済演出 || ☆3以下の最高レア
				{
					// ☆３以下
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity3);
				}
				else if (maxRarity == 4)
				{
					// ☆４
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity4);
				}
				else
				{
					// ☆５
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity5);
				}
			}
			else if (mode == GachaMode.Rare10)
			{
				// 通常演出だけど、救済演出かも
				if (effectLevelup || (maxRarity <= 3))	// 救済演出 || ☆3以下の最高レア
				{
					// ☆３以下
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity3);
				}
				else if (maxRarity == 4)
				{
					// ☆４
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity4);
				}
				else
				{
					// ☆５
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity5);
				}
			}
			if (auraEffect != null)
			{
				// Scales the new particle system to the current viewport. The same call follows
				// every aura spawn in this class.
				viewportAdjuster.SetParticleSystemSize(auraEffect);
			}

			// カメラ移動
			GameObject cam = contents3d.GetComponentInChildren<Camera>().gameObject;
			// Puts the camera back in its starting pose for every draw, because the previous
			// draw's tweens and its SetTarget call at the ball moved it.
			cam.transform.localPosition = new Vector3(-0.1f, 1.628f, 28.288f);
			cam.transform.localRotation = new Quaternion(0f,0f,0f, cam.transform.localRotation.w);
			// Clears the follow target that _action sets to the ball, so the camera does not track
			// the ball while in the pre-shot pose.
			contents3d.gachaEffectCamera.SetTarget( null );
			contents3d.ball.transform.localPosition = Vector3.zero;
			cam.GetComponent<Camera>().enabled = true;

			// The camera holds still for 1.5 seconds, then tweens its position and yaw (to -10
			// degrees) toward the goal over 1 second.
			yield return new WaitForSeconds(1.5f);
			
			Hashtable moveArgs = new Hashtable();
			moveArgs.Add("islocal", true);
			moveArgs.Add("position", new Vector3(0.4768814f, 1, 19.30614f));
			moveArgs.Add("time", 1f);
			iTween.MoveTo(cam, moveArgs);
			
			Hashtable RotateArgs = new Hashtable();
			RotateArgs.Add("islocal", true);
			RotateArgs.Add("x", 0);
			RotateArgs.Add("y", -10);
			RotateArgs.Add("z", 0);
			RotateArgs.Add("time", 1f);
			iTween.RotateTo (cam, RotateArgs);
		}
		#endregion

		// This wait matches the 1-second tween time, so the gacha button appears only after the
		// camera has settled.
		yield return new WaitForSeconds(1.0f);
		
		gachaButton.SetActive(true);
	}

	/// <summary>
	/// Polls every frame until Start has assigned contents3d, because Init can run first.
	/// </summary>
	IEnumerator _waitPanel()
	{
		while (null == contents3d)
		{
			// wait 1 frame
			yield return null;
		}

		contents3d.normalGoal.SetActive(false);
		contents3d.panelGoal.SetActive(true);
		// Swaps the normal goal for the panel goal and gives the left bar the goldGoal texture.
		contents3d.panelGoal.transform.Find("left_goal/left_ber").gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", goldGoal);

		contents3d.panelDaily.SetActive(true);
		// Walks panels 1 through 9 and skips panel 5, matching the index shift in Init.
		for(int i=1; i <= 9; i++)
		{
			if (5 == i)
				continue;
			
			// panel_listを探索してdata_idを見つける
			int iSearchedIndex = panelItems.FindIndex( delegate(LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER itm){ return itm.lineup_index == i ;} );
			// FindIndex returns -1 when no lineup entry uses this panel, and that panel is hidden.
			// Otherwise the face icon is requested with lineup_index as the extra argument, which
			// delegate_icon_face receives as outletId to find Panel_<n>.
			if ( 0 > iSearchedIndex )
			{
				// 該当selbetがなかったので非表示
				contents3d.panelDaily.transform.Find("Panel_" + i).gameObject.SetActive(false);
			}
			else
			{
				// 該当があったのでロード
                LoadABIconFace.Instance.GetIconFaceTexture(panelItems[iSearchedIndex].player_master_id, delegate_icon_face, panelItems[iSearchedIndex].lineup_index);
			}
		}

		// キッカー設定
		PlayerModelTextureManager pmta = GetComponent<PlayerModelTextureManager>();

		// プレイヤー
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck deck = ld.GetCurDeck();
		// The kicker is the current deck's keyman. Its management id is converted to a player_id
		// through LdbMyPlayer before the model is initialized.
		int kickerMngId = (int)deck.keyman_player_mng_id;

		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int kickerId = lmp.GetPlayerByMngId(kickerMngId).player_id;

		contents3d.kicker.SetActive(true);
		contents3d.kicker.GetComponent<PlayerModelObject>().Init(kickerId, pmta, false);

		// Set only after the panels have been requested and the kicker has been initialized.
		is_initialyze_finished = true;

		yield break;
	}

	/// <summary>
	/// Callback for each requested face icon; icon_id is the player_master_id. It builds frame and
	/// inner colors, a lower background texture and a top texture, then applies them to every
	/// renderer under the panel. It does nothing when tex2d is null.
	/// </summary>
	private void delegate_icon_face( int icon_id, Texture2D  tex2d, int outletId )
	{
		if( null != tex2d )
		{
			PlayerMasterAsset master = PlayerMasterManager.Instance.Get( icon_id );

            Transform panelObj = contents3d.panelDaily.transform.Find("Panel_" + outletId);

			Color FRAME_COLOR = Color.white;
			Color INNER_COLOR = Color.white;

			// Attributes 0, 1 and 2 each set their own frame and inner colors; any other value
			// keeps both white. The category branches below can then override either color.
			switch ( master.attribute )
			{
			case 0:
				FRAME_COLOR = new Color( 254/255.0f, 0x00/255.0f, 0x00/255.0f, 255/255.0f );
				INNER_COLOR = new Color( 254/255.0f, 127/255.0f, 127/255.0f, 255/255.0f );
				break;
			case 1:
				FRAME_COLOR = new Color( 0x00/255.0f, 152/255.0f, 0x00/255.0f, 255/255.0f );
				INNER_COLOR = new Color( 127/255.0f, 203/255.0f, 127/255.0f, 255/255.0f );
				break;
			case 2:
				FRAME_COLOR = new Color( 0x00/255.0f, 80/255.0f, 248/255.0f, 255/255.0f );
				INNER_COLOR = new Color( 127/255.0f, 166/255.0f, 251/255.0f, 255/255.0f );
				break;
			}

            // 下段背景画像の選択
            string LOWER_FIGURE = string.Empty;

            // The category checks run in order and the first match wins, so a card passing several
            // checks takes the earliest branch. Every lookup indexes by rarity minus one, so
            // rarity must be at least 1.
            if( ModelManager.IsLimitBreakCoach( icon_id ) ){
                // 限界状態監督(黄色)
                LOWER_FIGURE = PlayerIconBase.spname_win_in_reality_limit_break_coach[ master.rarity - 1 ];
                INNER_COLOR = new Color( 0xdf/255.0f, 0x86/255.0f, 0x3f/255.0f, 255/255.0f );
            }else if( ModelManager.IsSkillAddCoach( icon_id ) || PlayerMasterManager.Instance.IsSkillLevelUpCoach (icon_id)){
                // 追加スキル監督(オレンジ)
                LOWER_FIGURE = PlayerIconBase.spname_win_in_reality_skill_coach[ master.rarity - 1 ];
                INNER_COLOR = new Color( 254/255.0f, 169/255.0f, 0x00/255.0f, 255/255.0f );
            }else if( ModelManager.IsCoach( icon_id ) ){
                // 監督(水色)
				LOWER_FIGURE = PlayerIconBase.spname_win_in_reality_coach[ master.rarity - 1 ];
                INNER_COLOR = new Color( 162/255.0f, 176/255.0f, 203/255.0f, 255/255.0f );
            }else if( ModelManager.IsSponsor( icon_id ) ){
                // スポンサー(ゴールド)
				LOWER_FIGURE = PlayerIconBase.spname_win_in_reality_sponser[ master.rarity - 1 ];
                FRAME_COLOR = new Color( 178/255.0f, 142/255.0f, 36/255.0f, 255/255.0f );
                INNER_COLOR = new Color( 203/255.0f, 183/255.0f, 121/255.0f, 255/255.0f );
            }else if( ModelManager.IsCoachForHeadCoach( icon_id ) ){
                // 監督(水色)
				LOWER_FIGURE = PlayerIconBase.spname_win_in_reality_coach_for_hco[ master.rarity - 1 ];
                INNER_COLOR = new Color( 162/255.0f, 176/255.0f, 203/255.0f, 255/255.0f );
            }else if( ModelManager.IsMisanga( icon_id ) ){
                // ミサンガ(オリジナル)
				LOWER_FIGURE = PlayerIconBase.spname_win_in_reality_misanga[ master.rarity - 1 ];
                FRAME_COLOR = new Color( 233/255.0f, 1/255.0f, 226/255.0f, 255/255.0f ); //#E901E2
                INNER_COLOR = new Color( 254/255.0f, 127/255.0f, 127/255.0f, 255/255.0f );
            }else{
            	// The plain-player table is two-dimensional, indexed by rarity and by attribute.
            	LOWER_FIGURE = PlayerIconBase.spname_win_in_reality[ master.rarity - 1, master.attribute ];
            }

            // ☆2以下はアイコン下部背景無し
            if( 2 >= master.rarity ){
                // Rarity 1 and 2 get no lower background. BGTexGame then stays null and _RareTex
                // is left untouched on the materials.
                LOWER_FIGURE = string.Empty;
            }

            // ゲーム用テクスチャ化
            Texture2D BGTexGame = null;
            UIAtlas.Sprite bgSprite ;
            if( !string.IsNullOrEmpty( LOWER_FIGURE ) ) {
                bgSprite= playerIconLowerAtlas.GetSprite(LOWER_FIGURE);
                
                // The sprite is cut out of the atlas into a standalone texture, so the shader can
                // sample it without atlas UVs. Repeat wrapping lets that sampling tile.
                BGTexGame = Create2dTextureFromNguiSprite (playerIconLowerAtlas.texture as Texture2D, (UIAtlas.Sprite)bgSprite);
                BGTexGame.wrapMode = TextureWrapMode.Repeat;
            }
			
			// ゲーム用テクスチャ化   #00003_24404_WL_POP_UP_A
			Texture2D TopTexGame = CreateTopTexture( master.rarity, master.position, icon_id );

            // Accessing Renderer.material gives each renderer its own material instance, so these
            // settings affect only this panel's children.
            foreach (Transform child in panelObj.transform)
            {
				child.GetComponent<Renderer>().material.SetColor("_FrameColor", FRAME_COLOR );
				child.GetComponent<Renderer>().material.SetColor("_InnerColor", INNER_COLOR );
                if( null != BGTexGame ) {
					child.GetComponent<Renderer>().material.SetTexture("_RareTex", BGTexGame);
                }
				child.GetComponent<Renderer>().material.SetTexture("_DecalTex", tex2d);
				child.GetComponent<Renderer>().material.SetTexture("_TopTex", TopTexGame);
				child.GetComponent<Renderer>().material.GetTexture("_FrameTex").filterMode = FilterMode.Trilinear;
            }
        }

		return;
	}	

    /// <summary>
    /// NGUI sprite rectangles are measured from the top-left, while GetPixels counts from the
    /// bottom-left. The y origin is therefore flipped: with an atlas 1024 pixels high, inner.y 100
    /// and height 50, y becomes 1024-100-50 = 874, then 873 after the -1. The origin comes from the
    /// inner rectangle, while the copied size comes from the outer rectangle.
    /// </summary>
    private Texture2D Create2dTextureFromNguiSprite( Texture2D atlasTexture, UIAtlas.Sprite sprite )
    {
        Vector2 wholeSize = new Vector2((float)atlasTexture.width, (float)atlasTexture.height);
        Vector2 tpos = new Vector2(sprite.inner.x / wholeSize.x,
                                    ((wholeSize.y - sprite.inner.y - sprite.inner.height) / wholeSize.y));

        Texture2D tgtTex = new Texture2D((int)sprite.outer.width, (int)sprite.outer.height);
        Color[] colors = atlasTexture.GetPixels((int)(wholeSize.x * tpos.x) - 1, (int)(wholeSize.y * tpos.y) - 1, (int)sprite.outer.width, (int)sprite.outer.height);	// ?-1の補正で画素合わせをやってるので注意する
        tgtTex.SetPixels(colors);
        tgtTex.Apply();

        return tgtTex;
    }

    // #00003_24404_WL_POP_UP_A相当の図形をもったテクスチャを作成する
	private Texture2D CreateTopTexture( int rarity, int posi, int _player_mst_id )
    {
        // Builds a 100×100 overlay with the rarity badge drawn at (1, 55) and the position plate
        // at (55, 70). From those origins the badge has 99×45 pixels of room and the plate 45×30.
        UIAtlas.Sprite raritySprite = playerIconAtlas.GetSprite("icon_rarelity_S_" + rarity);
        Texture2D raritySpriteTexture = Create2dTextureFromNguiSprite(playerIconAtlas.texture as Texture2D, (UIAtlas.Sprite)raritySprite);

        PlayerIconBase.E_PLAYER_POSITION position = GetPlayerPosition(_player_mst_id, posi);
        // The position enum's integer value indexes spname_posmark_base directly, so the array
        // order must line up with the enum values.
        UIAtlas.Sprite middleSprite = playerIconAtlas.GetSprite(this.spname_posmark_base[(int)position]);
        Texture2D middleSpriteTexture = Create2dTextureFromNguiSprite(playerIconAtlas.texture as Texture2D, (UIAtlas.Sprite)middleSprite);

        // Every pixel is first set to fully transparent, so only the two copied sprites show in
        // the final overlay.
        Texture2D texTopObj = new Texture2D(100, 100);

        // 下地完全透明を作成
        for (int y = 0; y < 100; y++)
        {
            for (int x = 0; x < 100; x++)
            {
                texTopObj.SetPixel(x, y, new Color(0f, 0f, 0f, 0f));
            }
        }

        // ここで是非そのまま作成してくだされ
        texTopObj.SetPixels(
            1,
            55, 
            (int)raritySprite.outer.width,
            (int)raritySprite.outer.height,
            raritySpriteTexture.GetPixels()
        );

        texTopObj.SetPixels(
            55,
            70,
            (int)middleSprite.outer.width,
            (int)middleSprite.outer.height,
            middleSpriteTexture.GetPixels()
        );

        // Apply uploads the CPU-side pixel edits so the texture can be used in rendering.
        texTopObj.Apply();

        return texTopObj;
    }

    // ポジション変換
    protected PlayerIconBase.E_PLAYER_POSITION GetPlayerPosition(int _player_mst_id, int position)
    {
        // FW is the fallback for any value that no case matches. The CO case splits into SP when
        // the card passes the sponsor check.
        PlayerIconBase.E_PLAYER_POSITION _position = PlayerIconBase.E_PLAYER_POSITION.FW;
        switch( (UI_get_comm_datas.E_PLAYER_POSITION)position ){
            case UI_get_comm_datas.E_PLAYER_POSITION.FW   :     //< フォワード
                _position = PlayerIconBase.E_PLAYER_POSITION.FW;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.MF   :     //< ミッドフィルター
                _position = PlayerIconBase.E_PLAYER_POSITION.MF;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.DF   :     //< ディフェンダー
                _position = PlayerIconBase.E_PLAYER_POSITION.DF;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.GK   :     //< ゴールキーパー
                _position = PlayerIconBase.E_PLAYER_POSITION.GK;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.CO   :     //< 監督コーチ
                if( ModelManager.IsSponsor(_player_mst_id) )
                    _position = PlayerIconBase.E_PLAYER_POSITION.SP;
                else
                    _position = PlayerIconBase.E_PLAYER_POSITION.CO;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.SP   :     //< スポンサー
                _position = PlayerIconBase.E_PLAYER_POSITION.SP;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.HCO  :     //< ヘッドコーチ
                _position = PlayerIconBase.E_PLAYER_POSITION.HCO;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.SCO  :     //< スキルコーチ
                _position = PlayerIconBase.E_PLAYER_POSITION.SCO;
                break;

            case UI_get_comm_datas.E_PLAYER_POSITION.EQ   :     //< 装備品
                _position = PlayerIconBase.E_PLAYER_POSITION.EQ;
                break;
        }

        return _position;
    }

	private void OnClick()
	{
		// Clearing this flag releases the wait loop at the end of _action, which then starts the
		// next draw.
		isBallShaking = false;
	}

	/// <summary>
	/// Runs one full draw. panelIndex is the shifted lineup_index, so it matches both the
	/// PanelBallAnim_&lt;n&gt; clip name and the Panel_&lt;n&gt; object. The steps are timed with
	/// fixed waits and the six configurable durations.
	/// </summary>
	IEnumerator _action(int panelIndex)
	{
		contents3d.kicker.GetComponent<PlayerModelObject>().PlayAnimation("RS_PKK_SHT_001_01_BLH");
		
		yield return new WaitForSeconds(0.75f);

		// ボール切り替え（パネル）
		if (panelItems != null)
		{
			string animationName = "PanelBallAnim_" + panelIndex.ToString();
			
			contents3d.ball.GetComponent<Animation>().Play(animationName);
			// The fire trail plays the same panel clip, but only in rare modes. It is turned off
			// about 0.8 seconds later whatever the mode.
			if (mode == GachaMode.Rare1 || mode == GachaMode.Rare10)
			{
				contents3d.ballEffect_Fire.SetActive(true);
				contents3d.ballEffect_Fire.GetComponent<Animation>().Play(animationName);
			}

			// The camera follows the ball from here on; _startAction clears this target for the
			// next draw.
			contents3d.gachaEffectCamera.SetTarget( contents3d.ball.transform );
		}
		
		yield return new WaitForSeconds(0.7f);
		
		// GKのリアクション
		SoundManager.Instance.PlaySE( SoundManager.SeId.GachaEffectShoot );
		contents3d.gk.GetComponent<PlayerModelObject>().PlayAnimation("G_JUMP_RW_MISS_PAUSE");
		
		yield return new WaitForSeconds(0.5f);

		if(panelItems != null)	// 大量の疑問符が…
		{
			Transform targetPanel = contents3d.panelDaily.transform.Find("Panel_" + panelIndex);
			
			Breakparent[] breakparents = targetPanel.GetComponentsInChildren<Breakparent>();
			
			foreach (Breakparent breakparent in breakparents)
			{
				// Enabling each Breakparent component under the hit panel starts its breaking
				// behaviour.
				breakparent.enabled = true;
			}

			// エフェクト
			Transform guideLine = contents3d.panelDaily.transform.Find( "Effect" );
			if ( guideLine != null )
			{
				guideLine.gameObject.SetActive( true );
				// Places the guide effect 0.4 units below the hit panel.
				Vector3 pos = targetPanel.transform.localPosition;
				pos.y = pos.y - 0.4f;
				guideLine.localPosition = pos;
			}
		}
		
		yield return new WaitForSeconds(0.3f);
		contents3d.ballEffect_Fire.SetActive(false);

		yield return new WaitForSeconds(0.2f);
		// ここから引いた選手の情報に書き換え +++++++
		
		PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get( outletItems[0].player_master_id );
		if ( playerMasterAsset != null )
		{
			stockPlayerName.GetComponent<UILabel>().text = playerMasterAsset.name_l;
			
            // レアリティ（ボール）
            int rarityIndex = Mathf.Clamp(playerMasterAsset.rarity, 1, 5) - 1;
            ball_Left.GetComponent<UISprite>().spriteName = BALL_LEFT_TEXTURE_NAME[rarityIndex];
            ball_Left.GetComponent<UISprite>().MakePixelPerfect();
            ball_Right.GetComponent<UISprite>().spriteName = BALL_RIGHT_TEXTURE_NAME[rarityIndex];
            ball_Right.GetComponent<UISprite>().MakePixelPerfect();
			
			// テクスチャ取得
			LdbUser ldu = LDBManager.Instance.GetTable<LdbUser>();
			Texture2D[] textures = GetComponent<PlayerModelTextureManager>().GetTextures( 
				(playerMasterAsset.position == (int)E_POSI.GK), 
			    playerMasterAsset.skincolor_id,
			    ldu.Uniform, 
			    PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME,
			    playerMasterAsset.player_id
			);
			
			// 入れ替え
			playerFigureTexture = ModelManager.Instance.CreatePlayerFigure( playerFigure, Vector3.zero, new Vector3( 300, 300, 1 ), playerMasterAsset.player_id );
			ModelManager.Instance.ChangeTextures( playerFigureTexture, textures );
			ModelManager.Instance.SetPlayerFigureMotion( playerFigureTexture, playerMasterAsset.player_id, false );
			ModelManager.Instance.ChangePedestalTexture( playerFigureTexture, playerMasterAsset.player_id );
			PlayerModelHeadManager.Instance.AttachHeadToModelManager(playerFigureTexture, playerMasterAsset.player_id);
			
			// レアリティ（テキスト）
			if (playerMasterAsset.rarity >= 3)	// ☆3 - ☆5
			{
				// Rarity 3 maps to the rare text, 4 to geki-rare, and 5 or higher to cho-rare.
				// Below 3 the sprite is left unchanged and is never activated.
				switch (playerMasterAsset.rarity)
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
		
		// カメラ変更
		effectCamera = (GameObject)Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity);
        // Clearing only depth keeps the scene already drawn by other cameras. Depth 6 draws this
        // camera after any camera with a lower depth.
        effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        effectCamera.GetComponent<Camera>().depth = 6;
		viewportAdjuster.SetCameraViewport(effectCamera);
		
		// 当選時のボール表示
		ball.SetActive(true);	// workaround
		// The ball spins once per second on a loop while scaling in from 10× its size over
		// ballAppear seconds.
		iTween.RotateBy(ball, iTween.Hash("time", 1.0f, "z", -1.0f, "easetype" ,iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
		iTween.ScaleFrom(ballScale, iTween.Hash("time", ballAppear, "x", 10, "y", 10, "easetype", iTween.EaseType.linear));
		ballBackEffect.SetActive(true);	// workaround
		iTween.RotateBy(ballBackEffect, iTween.Hash("time", 1.0f, "z", -1.0f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
		iTween.ScaleFrom(ballBackEffect, iTween.Hash("time", ballAppear, "x", 10, "y", 10, "easetype", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(ballAppear);
		
		iTween.Stop(ballScale);
		ballScale.transform.localScale = Vector3.one;
		iTween.ScaleTo(ballScale, iTween.Hash("time", 0.05f, "x", 1.1f, "y", 1.1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		
		// 弾ける
		iTween.Stop(ballScale);
		ballScale.transform.localScale = Vector3.one;

		if (playerMasterAsset != null)
		{
			// Started only after the effect camera exists, because _actionEffect looks up its
			// child eff_No28.
			StartCoroutine("_actionEffect", playerMasterAsset.player_id);
		}

		yield return new WaitForSeconds(flashEffectWait);
		
		// Stops the loops and zeroes the rotations so the two halves open from an upright ball.
		iTween.Stop(ball);
		iTween.Stop(ballBackEffect);
		ball.transform.localRotation = Quaternion.identity;
		ballBackEffect.transform.localRotation = Quaternion.identity;
		ballBackEffect.SetActive(false);	// workaround
		
		// 左右のボール
		ball_Left.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomRight;
		// With pivots at their bottom inner corners, the halves rotate ±60 degrees around the
		// point where they meet, opening outward over ballOpen seconds.
		iTween.RotateTo(ball_Left.gameObject, iTween.Hash("time", ballOpen, "z", 60.0f));
		ball_Right.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
		iTween.RotateTo(ball_Right.gameObject, iTween.Hash("time", ballOpen, "z", -60.0f));
		
		playerFigure.SetActive(true);
		iTween.ScaleFrom(playerFigure, iTween.Hash("time", ballOpen, "x", 0, "y", 0, "z", 0, "islocal", true));
		SoundManager.Instance.PlaySE( SoundManager.SeId.GachaStockEffect );
		
		yield return new WaitForSeconds(ballOpen);
		
		// プレイヤー名の下地表示
		stockPlayerName.SetActive(true);
		iTween.MoveFrom(stockPlayerName, iTween.Hash("time", playerNameBoardAppear, "x", -1));
		
		// 楕円プレート
		stockPlayerNamePlate.SetActive(true);
		iTween.ScaleFrom(stockPlayerNamePlate, iTween.Hash("time", playerNameBoardAppear, "y", 0));
		
		// The rarity text appears only for rarity 3 and above, the same range that set its sprite.
		if ((playerMasterAsset != null) && (playerMasterAsset.rarity >= 3))
		{
			rarityTextSprite.gameObject.SetActive(true);
		}
		
		yield return new WaitForSeconds(playerNameBoardAppear);
		
		
		yield return new WaitForSeconds(playerShowWait);

		// 各種リセット
		ball.SetActive(false);
		// Restores the rotations and the centre pivots changed during the opening, so the next
		// draw starts from the same layout.
		ball_Left.transform.localRotation = Quaternion.identity;
		ball_Left.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		ball_Right.transform.localRotation = Quaternion.identity;
		ball_Right.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		bonus.SetActive(false);

		// The twinkle effect exists only when _actionEffect created one, which requires rarity 2
		// or more.
		if (twinkleEffect != null)
		{
			Destroy(twinkleEffect);
			twinkleEffect = null;
		}

		// プレイヤー非表示
		playerFigure.SetActive(false);
		Destroy(playerFigureTexture);
		
		stockPlayerName.SetActive(false);
		stockPlayerNamePlate.SetActive(false);
		rarityTextSprite.gameObject.SetActive(false);
		
		// A new effect camera is instantiated for every draw, so this one must be destroyed here.
		Destroy( effectCamera );

		// ここからワンモアチャレンジ +++++++
		outletItems.RemoveAt(0);
		// The entry just shown has been removed. An empty list ends the sequence; otherwise the
		// one-more prompt waits for a click.
		if (0 >= outletItems.Count)
		{
			if ( onGachaEffectFinished != null ){
				onGachaEffectFinished();
			}

			if ( null != gameObject ) {
				Destroy( gameObject );
			}
		}
		else
		{
			oneMore.SetActive(true);
			// Input is accepted only after 0.2 seconds. The loop then yields every frame until
			// OnClick clears isBallShaking, and StartAction reruns the camera reset and aura
			// choice for the new outletItems[0].
			yield return new WaitForSeconds(0.2f);
			isBallShaking = true;
			while (isBallShaking)
			{
				yield return null;
			}
			
			oneMore.SetActive(false);
			StartAction();
		}
	}
	
	/// <summary>
	/// Shows the eff_No28 child of the effect camera for 1 second, then spawns a rarity-based
	/// twinkle: rarity 2 uses No24, 3 uses No25, 4 uses No26, and 5 or more uses No27. Rarity 1 or
	/// a missing asset spawns nothing.
	/// </summary>
	IEnumerator _actionEffect(int playerId)
	{
		Transform angel = effectCamera.transform.Find("eff_No28");
		if (angel != null)
		{
			angel.gameObject.SetActive(true);
			angel.localPosition = new Vector3(0f, 0.1f, 1.8f);
			yield return new WaitForSeconds(1f);
			angel.gameObject.SetActive(false);
		}

		GameObject twinkleEffectPrefab = null;
		PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(playerId);
		if ((playerMasterAsset != null) && (playerMasterAsset.rarity > 1))
		{
			switch (playerMasterAsset.rarity)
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
			twinkleEffect = GameObject.Instantiate(twinkleEffectPrefab) as GameObject;
			twinkleEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 6.5f);
		}
	}
	
	private void TouchGachaButton()
	{
		// エフェクト消す
		for ( int i = 0; i < contents3d.kickerEffect.transform.childCount; ++i )
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed during this
			// loop and every child is removed.
			Destroy( contents3d.kickerEffect.transform.GetChild( i ).gameObject );
		}
		
		// With effectLevelup set, the first tap only replaces the decoy aura with the true-rarity
		// one. The gacha button stays visible and the flag is cleared, so the next tap starts the
		// shot.
		if (effectLevelup)
		{
			// 炎演出（確定演出）へ移行
			effectLevelup = false;
			
			GameObject auraEffect = null;
			if (mode == GachaMode.Rare1)
			{
				// maxRarity can only be 4 or 5 here, because effectLevelup is set only above
				// rarity 3. Any value other than 4 takes the rarity-5 aura.
				if (maxRarity == 4)
				{
					// ☆４
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity4);
				}
				else
				{
					// ☆５
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire1_Rarity5);
				}
			}
			else if (mode == GachaMode.Rare10)
			{

				if (maxRarity == 4)
				{
					// ☆４
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity4);
				}
				else
				{
					// ☆５
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire1_Rarity5);
				}
			}
			
			if (auraEffect != null)
			{
				viewportAdjuster.SetParticleSystemSize(auraEffect);
				SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlame);
			}
		}
		else
		{
			// The shot itself then starts through _action, with outletItems[0].lineup_index as the
			// panel to hit. Normal1 has no case in the switch below, so it spawns no aura.
			gachaButton.SetActive(false);
			skipButton.SetActive(true);
			
			GameObject auraEffect = null;
			switch(mode)
			{
			case GachaMode.Normal10:
				auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Flash2);
				SoundManager.Instance.PlaySE( SoundManager.SeId.GachaEffectFlash );
				break;
			case GachaMode.Rare1:
				if (maxRarity <= 3)
				{
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire2_Rarity3);
				}
				else if (maxRarity == 4)
				{
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire2_Rarity4);
				}
				else
				{
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_Fire2_Rarity5);
				}
				SoundManager.Instance.PlaySE( SoundManager.SeId.GachaEffectFlame );
				break;
			case GachaMode.Rare10:
				if (maxRarity <= 3)
				{
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire2_Rarity3);
				}
				else if (maxRarity == 4)
				{
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire2_Rarity4);
				}
				else
				{
					auraEffect = NGUITools.AddChild(contents3d.kickerEffect, kickerEffect_StrongFire2_Rarity5);
				}
				SoundManager.Instance.PlaySE( SoundManager.SeId.GachaEffectFlame );
				break;
			}
			
			if (auraEffect != null)
			{
				viewportAdjuster.SetParticleSystemSize(auraEffect);
			}
			
			// ガチャ開始
			StartCoroutine("_action", outletItems[0].lineup_index);
		}
	}
	
	/// <summary>
	/// This is also called from _startAction when no outlet entries remain. Destroying the object
	/// runs OnDestroy, which releases the objects created at runtime.
	/// </summary>
	private void TouchSkipButton()
	{
		// ガチャ終わった事を通知
		if ( onGachaEffectFinished != null ){
			onGachaEffectFinished();
		}	

		// ガチャ演出を解放
		if ( null != gameObject ){
			Destroy( gameObject );
		}	
	}
}
