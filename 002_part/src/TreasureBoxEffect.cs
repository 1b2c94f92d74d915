/*
 * Plays a treasure-box opening sequence for each entry in LdbUser.TreasureItems, revealing it
 * either as a 3D player figure or as an item sprite with a name plate. Init stores the box tier
 * and starts _wait, which holds until Start has built the 3D contents and then calls
 * TouchGachaButton to launch the _action coroutine. _action walks the entries in order and shares
 * the touched, skip and next flags with the click handlers: touched ends the per-item waits, skip
 * cuts each entry down to its reveal, and next advances past a reveal in skip mode. Entries whose
 * state is 1 get an extra bingo phase that renders the effect camera into a render texture behind
 * a fade. After the last entry the finished callback runs and the object destroys itself, which
 * lets OnDestroy free the camera, twinkle effect and 3D contents.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;

public class TreasureBoxEffect : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Callback signature invoked once by _action after the last treasure entry has been shown,
    /// just before this object is destroyed.
    /// </summary>
    public delegate void OnGachaEffectFinished();
    
    /// <summary>
    /// Optional listener; _action checks it for null before calling, so leaving it unset is
    /// allowed.
    /// </summary>
    public OnGachaEffectFinished onGachaEffectFinished;
    
    public ViewportAdjuster viewportAdjuster;
    
    public GameObject gachaButton;
    
    public GameObject skipButton;
    
    public GameObject contents3dPrefab;
    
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
    
    public UISprite stockItemSprite;
    
    public UIAtlas atlasLoginBonus;
    
    public UIAtlas atlasTacticalSkill;
    
    public GameObject treasureboxCoverOpen;
    
    public GameObject treasureboxCoverClose;
    
    public GameObject treasureboxCoverClose2;
    
    public GameObject treasureboxContainer;
    
    /// <summary>
    /// Duration of the ball scale-in at the start of each unskipped entry, and the time _action
    /// waits for it.
    /// </summary>
    public float ballAppear;
    
    public float ballShakingWait;
    
    /// <summary>
    /// Pause after the early twinkle effect for a non-bingo player entry, before the touch prompt
    /// appears.
    /// </summary>
    public float flashEffectWait;
    
    /// <summary>
    /// Duration of the player figure's scale-up from zero, and the wait that follows it.
    /// </summary>
    public float ballOpen;
    
    /// <summary>
    /// Duration of the name plate's slide and scale animations; the player branch also waits this
    /// long before playerShowWait.
    /// </summary>
    public float playerNameBoardAppear;
    
    /// <summary>
    /// Time a revealed entry stays on screen before it is torn down or, in skip mode, before
    /// waiting for next.
    /// </summary>
    public float playerShowWait;
    
    public GameObject fade;
    
    public GameObject effectTex;
    
    /// <summary>
    /// Chooses index 1 rather than 0 into the four box sprite-name arrays below.
    /// </summary>
    private bool isGold;
    
    private GameObject effectCamera;

    /// <summary>
    /// Created in Start; _wait polls it so that TouchGachaButton never runs before this exists.
    /// </summary>
    private GachaEffectContents3D contents3d;

    /// <summary>
    /// Set by OnClick and cleared by _action and StartBingoEffect before each wait that a tap is
    /// allowed to end.
    /// </summary>
    private bool touched;

    private GameObject playerFigureTexture;

    /// <summary>
    /// Rarity effect for the current entry; _action destroys it and sets it back to null at the end
    /// of each entry, so a null value means none has been spawned for this entry yet.
    /// </summary>
    private GameObject twinkleEffect;

    private int maxRarity;

    private bool effectLevelup;

    /// <summary>
    /// Set by the first skip-button press and never cleared, so all later entries skip the ball,
    /// shake and touch phases.
    /// </summary>
    private bool skip;

    /// <summary>
    /// Set by later skip-button presses; _action clears it at the start of each entry, and in skip
    /// mode it releases the wait after each reveal.
    /// </summary>
    private bool next;

    /// <summary>
    /// The four sprite-name arrays are indexed by treasureboxIndex in _action, so each needs at
    /// least two entries: index 0 for the normal box and index 1 when isGold is true.
    /// </summary>
    private string[] treasureboxCoverOpenTextureName = new string[]
    {
        "tresure_box_rare1_b",
        "tresure_box_rare2_b"
    };

    private string[] treasureboxCoverCloseTextureName = new string[]
    {
        "tresure_box_rare1_a",
        "tresure_box_rare2_a"
    };

    private string[] treasureboxCoverClose2TextureName = new string[]
    {
        "tresure_box_rare1_d",
        "tresure_box_rare2_d"
    };

    private string[] treasureboxContainerTextureName = new string[]
    {
        "tresure_box_rare1_c",
        "tresure_box_rare2_c"
    };
    private void Awake()
    {
        // Clears every model held by ModelManager before Start runs, so figures created later for
        // this sequence are the only ones it manages.
        ModelManager.Instance.DeleteAllModel();
    }
    
    private void Start()
    {
        // Builds the 3D contents at the origin; its ball and shadow are hidden because this screen
        // animates its own ball object instead.
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.contents3dPrefab, Vector3.zero, Quaternion.identity);
        this.contents3d = gameObject.GetComponent<GachaEffectContents3D>();
        this.contents3d.ball.SetActive(false);
        this.contents3d.shadow.SetActive(false);
        GameObject gameObject2 = this.contents3d.gachaEffectCamera.gameObject;
        Vector3 localPosition = gameObject2.transform.localPosition;
        // Keeps the camera's y and z but moves it to x = 0 and resets its rotation, so the scene
        // is framed straight on before the viewport is fitted.
        gameObject2.transform.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
        gameObject2.transform.rotation = Quaternion.identity;
        this.viewportAdjuster.SetCameraViewport(gameObject2);
        gameObject2.GetComponent<Camera>().enabled = true;
        // Requests the tactical-skill and treasure-box atlas textures that the item sprites and
        // box sprites draw from.
        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_TACTICAL_SKILL_L);
        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_TREASUREBOX_EFFECT);
    }
    
    private void OnDestroy()
    {
        // Tears down everything _action and Start created outside this object's hierarchy; each is
        // null-checked because the object can be destroyed before they exist.
        if (PlayerModelHeadManager.Instance != null)
        {
            PlayerModelHeadManager.Instance.Release();
        }
        if (this.effectCamera != null)
        {
            UnityEngine.Object.Destroy(this.effectCamera);
        }
        if (this.twinkleEffect != null)
        {
            UnityEngine.Object.Destroy(this.twinkleEffect);
        }
        if (this.contents3d != null)
        {
            UnityEngine.Object.Destroy(this.contents3d.gameObject);
        }
    }
    
    /// <summary>
    /// Entry point: isRare picks the box sprite set, the guideline's Touch child gets a 0.5 s alpha
    /// ping-pong loop, and the sequence starts once Start has run.
    /// </summary>
    public void Init(bool isRare)
    {
        this.isGold = isRare;
        Transform transform = this.guideline.transform.Find("Touch");
        if (transform != null)
        {
            iTween.ValueTo(transform.gameObject, iTween.Hash(new object[]
            {
                "time",
                0.5f,
                "from",
                0f,
                "to",
                1f,
                "onupdate",
                "SetAlpha",
                "onupdatetarget",
                transform.gameObject,
                "looptype",
                iTween.LoopType.pingPong
            }));
        }
        // Started by name, so StopCoroutine("_wait") could also stop it.
        base.StartCoroutine("_wait");
    }

    /// <summary>
    /// Polls every frame until Start has assigned contents3d; Init can be called in the same frame
    /// the object is created, before Start, and TouchGachaButton reads contents3d.
    /// </summary>
    private System.Collections.IEnumerator _wait()
    {
        while (this.contents3d == null)
        {
            yield return null;
        }
        this.TouchGachaButton();
    }
    
    /// <summary>
    /// Records a tap; it is only read by the waiting loops in _action and StartBingoEffect.
    /// </summary>
    private void OnClick()
    {
        this.touched = true;
    }
    
    /// <summary>
    /// The first press turns skip on and swaps the button's label sprite; every later press sets
    /// next, which _action uses to leave a finished reveal in skip mode.
    /// </summary>
    private void TouchSkipButton()
    {
        if (!this.skip)
        {
            GameObject gameObject = this.skipButton.transform.Find("Sprite").gameObject;
            UISprite component = gameObject.GetComponent<UISprite>();
            component.spriteName = "common_btn_txt_next";
            component.MakePixelPerfect();
            this.skip = true;
        }
        else
        {
            this.next = true;
        }
    }
    
    /// <summary>
    /// Clears any previous kicker effects, then either adds a flame effect (when effectLevelup is
    /// set, clearing it) or hides the gacha button, shows the skip button, adds a flash effect and
    /// starts _action.
    /// </summary>
    private void TouchGachaButton()
    {
        int i = 0;
        // Destroy takes effect at the end of the frame, so childCount stays constant during this
        // loop and every child is visited.
        while (i < this.contents3d.kickerEffect.transform.childCount)
        {
            UnityEngine.Object.Destroy(this.contents3d.kickerEffect.transform.GetChild(i).gameObject);
            i++;
        }
        if (this.effectLevelup)
        {
            this.effectLevelup = false;
            GameObject gameObject = NGUITools.AddChild(this.contents3d.kickerEffect, this.kickerEffect_Fire1_Rarity4);
            if (gameObject != null)
            {
                this.viewportAdjuster.SetParticleSystemSize(gameObject);
                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlame);
            }
        }
        else
        {
            this.gachaButton.SetActive(false);
            this.skipButton.SetActive(true);
            GameObject gameObject2 = NGUITools.AddChild(this.contents3d.kickerEffect, this.kickerEffect_Flash2);
            if (gameObject2 != null)
            {
                this.viewportAdjuster.SetParticleSystemSize(gameObject2);
            }
            base.StartCoroutine("_action");
        }
    }
    
    private System.Collections.IEnumerator _action()
    {
        // Selects the box sprite set: 0 for the normal box, 1 when isGold is true.
        int treasureboxIndex = ((!this.isGold) ? 0 : 1);
        this.treasureboxCoverOpen.GetComponent<UISprite>().spriteName = this.treasureboxCoverOpenTextureName[treasureboxIndex];
        this.treasureboxCoverClose.GetComponent<UISprite>().spriteName = this.treasureboxCoverCloseTextureName[treasureboxIndex];
        this.treasureboxCoverClose2.GetComponent<UISprite>().spriteName = this.treasureboxCoverClose2TextureName[treasureboxIndex];
        this.treasureboxContainer.GetComponent<UISprite>().spriteName = this.treasureboxContainerTextureName[treasureboxIndex];
        this.treasureboxCoverOpen.SetActive(false);
        bool first = true;
        // Each loop pass below shows one entry of lu.TreasureItems in array order; with an empty
        // array the loop does nothing and the callback runs at once.
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        for (int index = 0; index < lu.TreasureItems.Length; index++)
        {
            LdbUser.TreasureItemData data = lu.TreasureItems[index];
            this.next = false;
            // The box is reset to closed with no item sprite for the first entry, and for every
            // entry while skip is off; in skip mode later entries keep whatever the previous
            // reveal left.
            if (first || !this.skip)
            {
                this.stockItemSprite.gameObject.SetActive(false);
                this.treasureboxCoverClose.SetActive(true);
                this.treasureboxCoverOpen.SetActive(false);
            }
            first = false;
            PlayerMasterAsset pma = null;
            LdbUser.BonusType bonus_type = (LdbUser.BonusType) data.type;

            int item_id = -1;
            if (bonus_type == LdbUser.BonusType.ITEM)
            {
                item_id = data.param;
            }

            // A PLAYER entry whose param passes ModelManager.IsMisanga is shown as an item with id
            // 2000, so it gets the item sprite instead of a player figure.
            if (bonus_type == LdbUser.BonusType.PLAYER)
            {
                if (ModelManager.IsMisanga( data.param) )
                {
                    bonus_type = LdbUser.BonusType.ITEM;
                    item_id = 2000;
                }

            }

            // Only the PLAYER case sets pma; every other type fills the label and stockItemSprite,
            // and a null pma sends the entry down the item branch further on.
            switch (bonus_type)
            {
                case LdbUser.BonusType.PLAYER:
                    int playerID = data.param;
                    pma = PlayerMasterManager.Instance.Get(playerID);
                    break;
                case LdbUser.BonusType.ITEM:
                    // Counts above one are appended to the name, e.g. name "X" with num 3 gives "X
                    // ×3"; a count of 1 or less shows the name alone.
                    if (1 < data.num) this.stockPlayerName.GetComponent<UILabel>().text = data.name + " ×" + data.num;
                    else this.stockPlayerName.GetComponent<UILabel>().text = data.name;

                    this.stockItemSprite.atlas = this.atlasLoginBonus;
                    // Maps known item ids to large item sprites in the login-bonus atlas; any id
                    // not listed, including the -1 left when no item id was set, falls back to
                    // "ticket_gacha".
                    switch (item_id)
                    {
                        case 1: // ゴールデンボール
                            this.stockItemSprite.spriteName = "image_goldenball_XL";
                            break;
                        case 2:
                            this.stockItemSprite.spriteName = "image_bottle_XL";
                            break;
                        case 8:
                            this.stockItemSprite.spriteName = "image_bottle_bp_XL";
                            break;
                        case 9:
                            this.stockItemSprite.spriteName = "image_bottle_cp_XL";
                            break;
                        case 10:
                            this.stockItemSprite.spriteName = "image_medal03_XL";
                            break;
                        case 18:
                            this.stockItemSprite.spriteName = "image_raremedal03_XL";
                            break;
                        case 23: // ゴールド箱
                            this.stockItemSprite.spriteName = "image_boxgold_XL";
                            break;
                        case 24: // シルバー箱
                            this.stockItemSprite.spriteName = "image_boxsilver_XL";
                            break;
                        case 25:
                            this.stockItemSprite.spriteName = "image_key_XL";
                            break;
                        case 26:
                            this.stockItemSprite.spriteName = "image_badge03_XL";
                            break;
                        case 27:
                            this.stockItemSprite.spriteName = "image_badge02_XL";
                            break;
                        case 28:
                            this.stockItemSprite.spriteName = "image_badge01_XL";
                            break;
                        case 2000: // ミサンガ
                            this.stockItemSprite.spriteName = "image_misanga01_XL";
                            break;
                        default:
                            this.stockItemSprite.spriteName = "ticket_gacha";
                            break;

                    }
                    this.stockItemSprite.MakePixelPerfect();
                    break;
                case LdbUser.BonusType.MONEY:
                    this.stockItemSprite.atlas = this.atlasLoginBonus;
                    this.stockPlayerName.GetComponent<UILabel>().text = data.num + " コイン";
                    // param is clamped to 1..3 to pick one of three coin sprites, e.g. param 5
                    // gives "image_coin_03_XL" and param 0 gives "image_coin_01_XL".
                    this.stockItemSprite.spriteName = "image_coin_0" + (Mathf.Clamp(data.param, 1, 3)) + "_XL";
                    this.stockItemSprite.MakePixelPerfect();
                    break;
                case LdbUser.BonusType.FRIEND_POINT:
                    this.stockItemSprite.atlas = this.atlasLoginBonus;
                    this.stockPlayerName.GetComponent<UILabel>().text = data.num + " FP";
                    this.stockItemSprite.spriteName = "image_friendpoint_XL";
                    this.stockItemSprite.MakePixelPerfect();
                    break;
                case LdbUser.BonusType.TACTICAL_SKILL:
                case LdbUser.BonusType.TACTICAL_SKILL_SLOT:
                    this.stockItemSprite.atlas = this.atlasTacticalSkill;
                    this.stockPlayerName.GetComponent<UILabel>().text = data.name;
                    LdbTacticalSkill t_db = LDBManager.Instance.GetTable<LdbTacticalSkill>();
                    TacticalSkillData.Data t_data = t_db.GetSkillInfo(data.param);
                    // The skill's IconId is zero-padded to two digits, e.g. IconId 7 gives
                    // "s_skill_icon_l_07".
                    this.stockItemSprite.spriteName = "s_skill_icon_l_" + (string.Format("{0:D2}", t_data.IconId));
                    this.stockItemSprite.MakePixelPerfect();
                    break;
                case LdbUser.BonusType.UNIFORM:
                    this.stockItemSprite.atlas = this.atlasLoginBonus;
                    this.stockPlayerName.GetComponent<UILabel>().text = data.name;
                    this.stockItemSprite.spriteName = "image_ex_uniform_XL";
                    this.stockItemSprite.MakePixelPerfect();
                    break;
                case LdbUser.BonusType.EMBLEM:
                    this.stockItemSprite.atlas = this.atlasLoginBonus;
                    this.stockPlayerName.GetComponent<UILabel>().text = data.name;
                    this.stockItemSprite.spriteName = "image_ex_emblem_XL";
                    this.stockItemSprite.MakePixelPerfect();
                    break;
                case LdbUser.BonusType.GB_PASS:
                    this.stockItemSprite.atlas = this.atlasLoginBonus;
                    this.stockPlayerName.GetComponent<UILabel>().text = data.name;
                    this.stockItemSprite.spriteName = "image_gacha_waribiki_ticket_XL";
                    this.stockItemSprite.MakePixelPerfect();
                    break;
            }
            // Player reveal setup: the figure is built at 300x scale, textured for the home
            // uniform of lu.Uniform, posed, given its pedestal texture and head, and the label
            // switches to the player's name.
            if (pma != null)
            {
                this.stockPlayerName.GetComponent<UILabel>().text = pma.name_l;
                Texture2D[] textures = base.GetComponent<PlayerModelTextureManager>().GetTextures(pma.position == 0, pma.skincolor_id, lu.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, pma.player_id);
                this.playerFigureTexture = ModelManager.Instance.CreatePlayerFigure(this.playerFigure, Vector3.zero, new Vector3(300f, 300f, 1f), pma.player_id);
                ModelManager.Instance.ChangeTextures(this.playerFigureTexture, textures);
                ModelManager.Instance.SetPlayerFigureMotion(this.playerFigureTexture, pma.player_id, false);
                ModelManager.Instance.ChangePedestalTexture(this.playerFigureTexture, pma.player_id);
                PlayerModelHeadManager.Instance.AttachHeadToModelManager(this.playerFigureTexture, pma.player_id);
                // Rarity text is only set for rarity 3 and above: 3 and 4 each have a sprite, and
                // anything from 5 up uses the default one.
                if (3 <= pma.rarity)
                {
                    switch (pma.rarity)
                    {
                        case 3:
                            this.rarityTextSprite.spriteName = "gacha_EF_text_rare";
                            break;
                        case 4:
                            this.rarityTextSprite.spriteName = "gacha_EF_text_geki-rare";
                            break;
                        default:
                            this.rarityTextSprite.spriteName = "gacha_EF_text_cho-rare";
                            break;
                    }
                    this.rarityTextSprite.MakePixelPerfect();
                }
            }

            // Forces a 600 wide label so the name fits on one line.
            UI_PDP_Utils.SetUILabelWidth(this.stockPlayerName.GetComponent<UILabel>(), 600f); // １行に収まるように幅を強制指定

            // The effect camera is created once and reused for every entry; OnDestroy destroys it.
            if (this.effectCamera == null)
            {
                this.effectCamera = (UnityEngine.Object.Instantiate(this.effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject);
            }
            // Resets the camera to draw over the scene at depth 4 straight to the screen, undoing
            // the render-texture setup a previous bingo entry left behind.
            this.effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
            this.effectCamera.GetComponent<Camera>().depth = 4f;
            this.effectCamera.GetComponent<Camera>().targetTexture = null;
            // state 1 marks a bingo entry, which adds the StartBingoEffect and EndBingoEffect
            // phases and delays the twinkle effect until the reveal.
            bool bingo = data.state == 1;
            // The ball, shake and touch phase is skipped entirely once skip is on; skip mode goes
            // straight to the reveal.
            if (!this.skip)
            {
                this.ball.SetActive(true);
                // The ball grows from ten times its size down to its normal scale over ballAppear
                // seconds.
                iTween.ScaleFrom(this.ballScale, iTween.Hash(new object[]
                {
                    "time",
                    this.ballAppear,
                    "x",
                    10,
                    "y",
                    10,
                    "easetype",
                    iTween.EaseType.linear
                }));
                yield return new WaitForSeconds(this.ballAppear);
                // A non-bingo player entry shows its rarity twinkle before the tap; bingo entries
                // keep it for the reveal.
                if (pma != null && !bingo)
                {
                    this._actionEffect(pma.player_id);
                    yield return new WaitForSeconds(this.flashEffectWait);
                }
                this.guideline.SetActive(true);
                iTween.Stop(this.ballScale);
                this.ballScale.transform.localScale = Vector3.one;
                // A -2 degree tilt is set before the shake coroutine starts; _shakeTreasureBox
                // waits one second before it overwrites the rotation.
                this.ballScale.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -2f));
                // Started by name so the StopCoroutine("_shakeTreasureBox") calls here and in
                // StartBingoEffect can stop it.
                this.StartCoroutine("_shakeTreasureBox");
                this.touched = false;
                // Waits for a tap or the skip button; pressing skip here lets the current entry
                // run on to its reveal.
                while (!this.touched && !this.skip)
                {
                    yield return null;
                }
                this.touched = false;
                this.guideline.SetActive(false);
                iTween.Stop(this.ballScale);
                this.ballScale.transform.localRotation = Quaternion.identity;
                this.ballScale.transform.localScale = Vector3.one;
                iTween.Stop(this.ball);
                this.ball.transform.localRotation = Quaternion.identity;
                // Calling an iterator method runs none of its body, so for non-bingo entries this
                // line has no effect.
                IEnumerator cor = this.StartBingoEffect();
                if (bingo)
                {
                    // Runs the bingo phase to completion; a tap or skip during it shortens its
                    // waits.
                    yield return StartCoroutine(cor);
                }
               
                // Depth 6 puts the effect camera above the layers it was under at depth 4.
                this.effectCamera.GetComponent<Camera>().depth = 6f;
                // The squash and light ring play unless skip was pressed or a tap cut the bingo
                // phase short; StartBingoEffect clears touched, so a tap there leaves it set here.
                if (!this.skip && !this.touched)
                {
                    this.StartCoroutine(this._scaleBox());
                    this.StartCoroutine(this._lightRing());
                    yield return new WaitForSeconds(0.3f);
                }
                // Swaps both closed covers for the open cover and stops the shake so the box rests
                // level for the reveal.
                this.treasureboxCoverClose.SetActive(false);
                this.treasureboxCoverClose2.SetActive(false);
                this.treasureboxCoverOpen.SetActive(true);
                this.StopCoroutine("_shakeTreasureBox");
                this.ballScale.transform.localRotation = Quaternion.identity;
                if (bingo)
                {
                    // Passes the last value StartBingoEffect yielded, its bingo effect object, so
                    // it can be destroyed while the fade clears.
                    yield return StartCoroutine(EndBingoEffect(cor.Current as GameObject));
                }
            }
            // Player reveal; the item reveal is in the else branch below.
            if (pma != null)
            {
                // Spawns the twinkle here when none was spawned earlier, as for bingo entries or
                // in skip mode.
                if (this.twinkleEffect == null)
                {
                    this._actionEffect(pma.player_id);
                    this.effectCamera.GetComponent<Camera>().depth = 6f;
                }
                this.playerFigure.SetActive(true);
                // The figure grows from zero in local scale over ballOpen seconds while the reveal
                // sound plays.
                iTween.ScaleFrom(this.playerFigure, iTween.Hash(new object[]
                {
                    "time",
                    this.ballOpen,
                    "x",
                    0,
                    "y",
                    0,
                    "z",
                    0,
                    "islocal",
                    true
                }));
                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaStockEffect);
                yield return new WaitForSeconds(this.ballOpen);
                this.stockPlayerName.SetActive(true);
                // The name slides in from x = -1 while the plate grows from zero height, both over
                // playerNameBoardAppear seconds.
                iTween.MoveFrom(this.stockPlayerName, iTween.Hash(new object[]
                {
                    "time",
                    this.playerNameBoardAppear,
                    "x",
                    -1
                }));
                this.stockPlayerNamePlate.SetActive(true);
                iTween.ScaleFrom(this.stockPlayerNamePlate, iTween.Hash(new object[]
                {
                    "time",
                    this.playerNameBoardAppear,
                    "y",
                    0
                }));
                if (pma != null && 3 <= pma.rarity)
                {
                    this.rarityTextSprite.gameObject.SetActive(true);
                }
                yield return new WaitForSeconds(this.playerNameBoardAppear);
                yield return new WaitForSeconds(this.playerShowWait);
                // In skip mode every entry but the last waits for next or a tap, so the player can
                // read each reveal; outside skip mode it moves on after playerShowWait.
                if (this.skip && index != lu.TreasureItems.Length - 1)
                {
                    this.touched = false;
                    while (!this.next && !this.touched)
                    {
                        yield return null;
                    }
                }
                // Hides the reveal and destroys the figure and twinkle before the next entry, so
                // each pass starts with twinkleEffect null.
                this.bonus.SetActive(false);
                if (this.twinkleEffect != null)
                {
                    UnityEngine.Object.Destroy(this.twinkleEffect);
                    this.twinkleEffect = null;
                }
                this.playerFigure.SetActive(false);
                UnityEngine.Object.Destroy(this.playerFigureTexture);
                this.stockPlayerName.SetActive(false);
                this.stockPlayerNamePlate.SetActive(false);
                this.rarityTextSprite.gameObject.SetActive(false);
                this.effectTex.SetActive(false);
            }
            else
            {
                // Item reveals only get a twinkle on bingo entries, always using eff_No25 through
                // _actionItemEffect.
                if (this.twinkleEffect == null)
                {
                    if (bingo)
                    {
                        this._actionItemEffect();
                        this.effectCamera.GetComponent<Camera>().depth = 6f;
                    }
                }
                this.stockPlayerName.SetActive(true);
                this.stockPlayerNamePlate.SetActive(true);
                iTween.ScaleFrom(this.stockPlayerNamePlate, iTween.Hash(new object[]
                {
                    "time",
                    this.playerNameBoardAppear,
                    "y",
                    0
                }));
                this.stockItemSprite.gameObject.SetActive(true);
                this.stockItemSprite.MakePixelPerfect();
                // The item sprite grows from zero width and height over playerNameBoardAppear
                // seconds.
                iTween.ScaleFrom(this.stockItemSprite.gameObject, iTween.Hash(new object[]
                {
                    "time",
                    this.playerNameBoardAppear,
                    "x",
                    0,
                    "y",
                    0
                }));
                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaStockEffect);
                yield return new WaitForSeconds(this.playerShowWait);
                // Same skip-mode hold as the player branch: every entry but the last waits for
                // next or a tap.
                if (this.skip && index != lu.TreasureItems.Length - 1)
                {
                    this.touched = false;
                    while (!this.next && !this.touched)
                    {
                        yield return null;
                    }
                }
                this.stockPlayerName.SetActive(false);
                this.stockPlayerNamePlate.SetActive(false);
                this.stockItemSprite.gameObject.SetActive(false);
                if (this.twinkleEffect != null)
                {
                    UnityEngine.Object.Destroy(this.twinkleEffect);
                    this.twinkleEffect = null;
                }
                this.effectTex.SetActive(false);
            }
        }
        
        // All entries have been shown; the listener runs before this object and, through
        // OnDestroy, its helpers are destroyed.
        if (this.onGachaEffectFinished != null)
        {
            this.onGachaEffectFinished();
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }
    
    /// <summary>
    /// Squashes the ball's scaler to 0.8 height in 0.1 s, holds for 0.2 s from the start, then
    /// restores height 1.0 in 0.1 s.
    /// </summary>
    private System.Collections.IEnumerator _scaleBox()
    {
        
        iTween.ScaleTo(this.ballScale, iTween.Hash(new object[]
		{
            "time",
            0.1,
            "y",
            0.8,
            "easetype",
            iTween.EaseType.linear
        }));
        yield return new WaitForSeconds(0.2f);
        iTween.ScaleTo(this.ballScale, iTween.Hash(new object[]
		{
            "time",
            0.1,
            "y",
            1.0,
            "easetype",
            iTween.EaseType.linear
        }));
        yield break;
    }
    
    /// <summary>
    /// Shows the eff_No28 child of the effect camera at a fixed offset for one second, then hides
    /// it; nothing happens if that child is missing.
    /// </summary>
    private System.Collections.IEnumerator _lightRing()
    {
        Transform eff_No28 = this.effectCamera.transform.Find("eff_No28");
        if (eff_No28 != null)
        {
            eff_No28.gameObject.SetActive(true);
            eff_No28.localPosition = new Vector3(0f, 0.1f, 1.8f);
            yield return new WaitForSeconds(1f);
            eff_No28.gameObject.SetActive(false);
        }
        yield break;
    }
    
    /// <summary>
    /// Runs until stopped by name: after a one-second delay it rocks the ball's scaler in bursts,
    /// pausing two seconds level between bursts.
    /// </summary>
    private System.Collections.IEnumerator _shakeTreasureBox()
    {
        float angle = 0f;
        float PI2 = 6.28318548f;
        yield return new WaitForSeconds(1f);
        while (true)
        {
            // The angle advances 3 × 2π / 0.3 ≈ 62.8 radians per second, so one burst of three
            // sine cycles takes about 0.3 s.
            angle += 3f * PI2 / 0.3f * Time.deltaTime;
            // The tilt swings between -5 and +5 degrees about the z axis.
            float rotZ = 5f * Mathf.Sin(angle);
            this.ballScale.transform.localRotation = Quaternion.Euler(0f, 0f, rotZ);
            // After three full cycles the tilt is set back to zero and the angle restarts,
            // followed by the two-second rest.
            if (PI2 * 3.0 < (double)angle)
            {
                this.ballScale.transform.localRotation = Quaternion.identity;
                angle = 0f;
                yield return new WaitForSeconds(2f);
            }
            yield return 0;
        }
    }
    
    /// <summary>
    /// Spawns the rarity twinkle for a player: rarity 2, 3 and 4 each have an effect and 5 or above
    /// uses eff_No27; rarity 1 or lower, or an unknown player, spawns nothing and leaves
    /// twinkleEffect as it was.
    /// </summary>
    private void _actionEffect(int playerId)
    {
        GameObject original = null;
        PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(playerId);
        if (pma != null && 1 < pma.rarity)
        {
            switch (pma.rarity)
            {
                case 2:
                    original = this.eff_No24;
                    break;
                case 3:
                    original = this.eff_No25;
                    break;
                case 4:
                    original = this.eff_No26;
                    break;
                default:
                    original = this.eff_No27;
                    break;
            }
        }
        if (original != null)
        {
            this.twinkleEffect = (UnityEngine.Object.Instantiate(original) as GameObject);
            // The twinkle is placed 6.5 units along z from the origin.
            this.twinkleEffect.transform.localPosition = new Vector3(0f, 0f, 6.5f);
        }
    }
    
    /// <summary>
    /// Item counterpart of _actionEffect: always spawns eff_No25 at the same place as the player
    /// twinkle.
    /// </summary>
    private void _actionItemEffect()
    {
        this.twinkleEffect = (UnityEngine.Object.Instantiate(this.eff_No25) as GameObject);
        this.twinkleEffect.transform.localPosition = new Vector3(0f, 0f, 6.5f);
    }
    
    /// <summary>
    /// Adds up the fifteen bonus stats of a player, e.g. offense 2 and speed 3 with all others 0
    /// gives 5.
    /// </summary>
    private int GetTotalBonus(LdbMyPlayer.MyPlayer player)
    {
        int totalbonus = 0;
        totalbonus += player.bonus.offense;
        totalbonus += player.bonus.defence;
        totalbonus += player.bonus.shoot;
        totalbonus += player.bonus.dribble;
        totalbonus += player.bonus.pass;
        totalbonus += player.bonus.passcut;
        totalbonus += player.bonus.tackle;
        totalbonus += player.bonus.saving;
        totalbonus += player.bonus.pksave;
        totalbonus += player.bonus.feed;
        totalbonus += player.bonus.response;
        totalbonus += player.bonus.highball;
        totalbonus += player.bonus.power;
        totalbonus += player.bonus.speed;
        totalbonus += player.bonus.stamina;
        return totalbonus;
    }
    
    /// <summary>
    /// Bingo phase: it stops the shake, hides any twinkle, shows the second closed cover, spawns a
    /// large eff_No25, and redirects the effect camera into a transparent render texture shown by
    /// effectTex.
    /// </summary>
    private IEnumerator StartBingoEffect()
    {
        this.StopCoroutine("_shakeTreasureBox");
        this.ballScale.transform.localRotation = Quaternion.identity;
        if (this.twinkleEffect != null)
        {
            this.twinkleEffect.SetActive(false);
        }
        this.treasureboxCoverClose.SetActive(false);
        this.treasureboxCoverClose2.SetActive(true);
        GameObject bingoEffect = UnityEngine.Object.Instantiate(this.eff_No25) as GameObject;
        bingoEffect.transform.localPosition = new Vector3(0f, -7.67f, 1.06f);
        bingoEffect.transform.localScale = new Vector3(10f, 10f, 1f);
        this.effectTex.SetActive(true);
        Vector3 size = this.effectTex.transform.localScale;
        // The texture takes its pixel size from effectTex's local scale, with no depth buffer,
        // e.g. a scale of 512 x 256 gives a 512x256 texture.
        RenderTexture rt = new RenderTexture((int)size.x,(int)size.y, 0, RenderTextureFormat.ARGB32);
        rt.Create();
        this.effectTex.GetComponent<UITexture>().mainTexture = rt;
        Camera cam = this.effectCamera.GetComponent<Camera>();
        // Clearing to transparent each frame lets only the effect show through effectTex.
        cam.clearFlags = CameraClearFlags.Color;
        cam.backgroundColor = Color.clear;
        cam.targetTexture = rt;
        
        // Holds for up to three seconds; a tap or the skip button ends the hold early.
        float waitTime = 3f;
        this.touched = false;
        while (0f < waitTime && !this.skip && !this.touched)
        {
            yield return null;
            waitTime = waitTime - Time.deltaTime;
        }
        // Starts a 1.2 s fade to full alpha; the loop below stops waiting early on a tap or skip,
        // while the tween itself keeps running.
        float fadeoutTime = 1.2f;
        this.fade.SetActive(true);
        iTween.ValueTo(this.fade, iTween.Hash(new object[]
        {
            "time",
                fadeoutTime,
                "from",
            0f,
                "to",
            1f,
                "onupdate",
            "SetAlpha",
                "onupdatetarget",
            this.fade,
                "easetype",
            iTween.EaseType.linear
        }));
        while (0f < fadeoutTime && !this.skip && !this.touched)
        {
            yield return null;
            fadeoutTime = fadeoutTime - Time.deltaTime;
        }
        // The final yield hands the effect object to _action, which passes it to EndBingoEffect to
        // destroy.
        yield return bingoEffect;
    }
    
    /// <summary>
    /// Destroys the bingo effect, shows the twinkle again and fades the overlay back out over 0.3
    /// s; only skip ends the wait early, and the fade object is hidden afterwards.
    /// </summary>
    private IEnumerator EndBingoEffect( GameObject bingoEffect)
    {
        if (bingoEffect != null)
        {
            UnityEngine.Object.Destroy(bingoEffect);
            bingoEffect = null;
        }

        if (this.twinkleEffect != null)
        {
            this.twinkleEffect.SetActive(true);
        }
        float fadeinTime = 0.3f;
        iTween.ValueTo(this.fade, iTween.Hash(new object[]
        {
            "time",
                fadeinTime,
                "from",
            1f,
                "to",
            0f,
                "onupdate",
            "SetAlpha",
                "onupdatetarget",
            this.fade,
                "easetype",
            iTween.EaseType.linear
        }));
        // Only skip cuts this wait short; a tap does not.
        while (0f < fadeinTime && !this.skip)
        {
            yield return null;
            fadeinTime = fadeinTime - Time.deltaTime;
        }
        this.fade.SetActive(false);
        
    }
}
