/*
 * Plays the result effect shown after a player is trained, limit-broken or team-strengthened, then
 * walks through the follow-up popups. Action stores the before and after player snapshots, derives
 * the skill, limit-break, tokkou bonus and level-max reward flags, builds the parameter tables and
 * starts _wait. _wait switches on the 3D models and hands off to _action, or to _misanga_action
 * when any partner id is a Misanga. Those coroutines play timed touch, fade and limit-break stages
 * and then set isExpAnimating, which Update uses to fill the exp bar frame by frame, pausing at
 * each full bar for a LevelUpEffect whose callback resumes it. When the bar reaches the after
 * values, ShowParameter starts a chain of steps that each open a popup whose button calls the next
 * step, or move straight on, until actionFinished is set. OnClick first skips to the final values
 * and, once actionFinished is set, destroys the object, and OnDestroy removes the spawned objects
 * and then invokes onFinish.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// State is filled in by Action and then advanced by the coroutines, Update and OnClick; isSkipped
/// and actionFinished are only ever set to true inside this class, so one instance runs the
/// sequence once.
/// </summary>
public class IkuseiEffect : MonoBehaviour
{
	// 育成・上限開放・チーム力強化が終了した時のコールバック関数
	public delegate void OnFinish();
	/// <summary>
	/// Invoked from OnDestroy, so it fires whenever this object is destroyed, including the Destroy
	/// that OnClick performs once actionFinished is set.
	/// </summary>
	public OnFinish onFinish;
	
	/// <summary>
	/// The mode picks the touch effect object under the effect camera (eff_No28, eff_No29 or
	/// eff_No30), the flash or explosion sound, and whether bakuhatuText or daiBakuhatuText is
	/// scaled in and later slid away.
	/// </summary>
	public enum EffectMode
	{
		Normal,		// 育成・チーム力強化
		Bakuhatu,	// 上限開放
		DaiBakuhatu // 上限開放(絆)
	}
	
    /// <summary>
    /// Fits the effect camera and the 3D content camera to the screen in Start, and sizes the aura
    /// particles in _wait.
    /// </summary>
    public ViewportAdjuster viewportAdjuster = null;

	public GameObject effectCameraPrefab = null;
	public GameObject	levelupEffectPrefab = null;
	/// <summary>
	/// Each LevelUpEffect instance is added under this object and moved onto its layer, subtree
	/// included, by ChangeLayer.
	/// </summary>
	public GameObject	levelupEffectParent = null;
	
	public GameObject contents3dPrefab = null;
	public GameObject fade = null;
	public GameObject blackMask = null;
	/// <summary>
	/// Shown while a follow-up popup is open and hidden again by that popup's close handler.
	/// </summary>
	public GameObject skillupPopupMask = null;

	// 演出用
	// 暗黒
	public GameObject bakuhatuText = null;
	// 明光
	public GameObject daiBakuhatuText = null;
	// 上限開放 覚醒！
	public GameObject limitBreak = null;
	// 上限開放 演出用
	public GameObject limitBreak_Gen = null;
	public GameObject limitBreak_Kai = null;
	public GameObject limitBreak_To = null;
	public GameObject limitBreak_Pa = null;
	public GameObject limitBreak_Exclamation = null;

	/// <summary>
	/// beforeParameter and afterParameter receive PlayerParamTable children in Action but are only
	/// activated, with parameterArrow between them, by _showParameter.
	/// </summary>
	public GameObject beforeParameter = null;
	public GameObject afterParameter = null;
	public GameObject parameterArrow = null;
	/// <summary>
	/// Activated by the intro coroutines after the fade-out; its local position is passed to
	/// LevelUpEffect as where the effect appears.
	/// </summary>
	public GameObject expBar = null;
	
	/// <summary>
	/// Shows exp / expMax for the level currently being animated, or 1.0 when there is no next
	/// level.
	/// </summary>
	public UISlider slider = null;
	// 経験値ゲージ上昇スピード(％)。経験値ゲージの上限に対して増加させる割合
	public float progressSpeed = 0.0f;

	public float touchEffectPosZ = 0.0f;

	/// <summary>
	/// These waits are read live by the coroutine loops; OnClick sets most of them to 0, so a loop
	/// still running or not yet started finishes within one more frame. Tweens already started keep
	/// their own times, and skillupPopupWait, skillPowerUpWait and lvMaxRewardWait are never
	/// zeroed.
	/// </summary>
	public float beforeTouchWait	= 0.0f;	// タッチ前
	public float touchWait			= 0.0f;	// タッチしてから薬品
	public float fadeOutWait		= 0.0f;	// 薬剤を振りかけフェードアウト
	public float fadeWait			= 0.0f;	// フェードアウトしてからフェードイン
	public float fadeInWait			= 0.0f;	// 選手が膨らんでからフェードイン
	public float limitBreakTiming	= 0.0f;	// 上限開放演出のタイミング
	public float textAppear			= 0.0f;	// 画像登場時間
	public float showParameterTiming = 0.0f;
	public float skillupPopupWait	= 0.0f;
	
	/// <summary>
	/// Used twice in _showSkillPowerUp: once before the texts slide away and again before the awake
	/// popup opens.
	/// </summary>
	public float skillPowerUpWait	= 0.0f;
	public float lvMaxRewardWait	= 0.0f;

	/// <summary>
	/// Spawned in Start and destroyed in OnDestroy; the touch effects are looked up among its
	/// children by name.
	/// </summary>
	private GameObject effectCamera = null;

	/// <summary>
	/// At most one level-up effect is kept: Update and OnClick destroy the previous one before
	/// adding a new one.
	/// </summary>
	private GameObject levelupEffect = null;
	
	/// <summary>
	/// Assigned in Start; _wait polls until it is set, so Action may be called before Start has
	/// run.
	/// </summary>
	private IkuseiKakuseiEffectContents3D contents3d = null;
	
	/// <summary>
	/// Snapshots passed to Action: before drives the starting bar, the 3D model and the master data
	/// lookups, after gives the target level and exp.
	/// </summary>
	private LdbMyPlayer.MyPlayer before = default(LdbMyPlayer.MyPlayer);
	private LdbMyPlayer.MyPlayer after = default(LdbMyPlayer.MyPlayer);
	
	private int basePlayerId = 0;
	/// <summary>
	/// Partner ids from Action; index i also selects the matching slot in contents3d's partner
	/// arrays.
	/// </summary>
	private int[] partnerPlayerIds = null;
	
	private EffectMode mode = EffectMode.Normal;
	
	/// <summary>
	/// level and exp are the values the bar currently shows, moving from before toward after; exp
	/// counts within the current level and is reset to 0 on each level-up. expMax is the exp needed
	/// for the next level, and 0 when there is no next level, which Update treats as finished.
	/// </summary>
	private int level			= 0;
	private float exp			= 0.0f;
	private int expMax			= 0;
	/// <summary>
	/// Set by the intro coroutines, by OnLevelupEffectFinished and by OnClick; while true, Update
	/// advances the bar each frame.
	/// </summary>
	private bool isExpAnimating = false;			// 経験値バーアニメ中
	/// <summary>
	/// Once true, the next OnClick destroys this object.
	/// </summary>
	private bool actionFinished = false;			// 演出終了
	/// <summary>
	/// Set by the first OnClick and also by ShowSkillupPopup; while set, clicks do nothing until
	/// actionFinished.
	/// </summary>
	private bool isSkipped		= false;
	private bool isLimitBreak	= false;
	private bool isSkillup		= false;			// スキルレベルアップ
	/// <summary>
	/// True while a LevelUpEffect plays; each popup coroutine waits for it to clear before opening.
	/// </summary>
	private bool levelupAnimating = false;			// レベルアップエフェクト中
	/// <summary>
	/// Both increases stay 0 unless the player is a tokkou bonus player and not a head coach;
	/// StartTokkouBonusUp opens its popup only when one of them is positive.
	/// </summary>
	private int tokkouBonusUpByLevel = 0;			// キャラクターのレベルアップ増加分
	private int tokkouBonusUpByLimitBreak = 0;		// キャラクターの上限解放増加分
	private int tokkouBonusBefore = 0;				// キャラクターの特訓ボーナス増加前
	private int tokkouBonusAfter = 0;				// キャラクターの特訓ボーナス増加後
	
	private bool isLvMaxflag = false;				// レベル上限ボーナス報酬フラグ
	private bool isSkillAwake = false;				// スキル解放フラグ
    public GameObject skillAwakeText = null;		// スキル解放テキスト
	public float skillAwakeTextWait = 0.0f;			// テキスト表示時間
	public float textMovingWait = 0.0f;				// 画像移動時間
    private string lvMaxRewardName = string.Empty;	// レベルMAX報酬アイテム名
	private int lvMaxRewardType = 0;				// レベルMAX報酬種別
	private int lvMaxRewardParam = 0;				// レベルMAX報酬変数

    public GameObject teamColorAwakeText = null;	// チームカラー解放テキスト
	public float teamColorAwakeTextWait = 0.0f;		// テキスト表示時間
	/// <summary>
	/// Replaced by the array passed to Action; for a head coach it is compared slot by slot with
	/// after.team_color, and it is passed on to the skill popups.
	/// </summary>
	private LdbMyPlayer.TeamColor[] before_team_color = new LdbMyPlayer.TeamColor[3];	// before_teamcolor
	/// <summary>
	/// Chooses whether _showSkillPowerUp slides in the skill awake text or the team color awake
	/// text.
	/// </summary>
	private bool isHeadCoach = false;				// ヘッドコーチフラグ
    /// <summary>
    /// Holds a child named Sprite that _misanga_action uses as the template for every Misanga icon.
    /// </summary>
    public GameObject MisangaContainer = null;		// ミサンガ画像親
	
	/// <summary>
	/// Runs before Start, so models already loaded are cleared before this effect spawns its own 3D
	/// content.
	/// </summary>
	private void Awake()
	{
		// テクスチャー削除
		ModelManager.Instance.DeleteAllModel();
	}

	private void Start()
	{
		// エフェクトカメラ生成
		effectCamera = Instantiate(effectCameraPrefab, new Vector3(10000, 10000, 0), Quaternion.identity) as GameObject;
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera.GetComponent<Camera>().depth = 6;
		
        viewportAdjuster.SetCameraViewport(effectCamera);
		
		// 3D出す専用のコンテンツ生成(カメラとライトが含まれている)
		GameObject contents3d = Instantiate(contents3dPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		this.contents3d = contents3d.GetComponent<IkuseiKakuseiEffectContents3D>();

        // The 3D content prefab brings its own camera, which is fitted to the screen the same way
        // as the effect camera.
        viewportAdjuster.SetCameraViewport(this.contents3d.camera3D);

		// テクスチャセット
		AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_KAKUSEI_EFFECT);
		AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG);

		StartCoroutine(WaitPopup());
	}

	/// <summary>
	/// Waits a fixed 0.7 s, then closes the waiting popup if an object with that default clone name
	/// exists; if none exists nothing happens.
	/// </summary>
	IEnumerator WaitPopup()
	{
		yield return new WaitForSeconds(0.7f);

		// 最低1秒表示されていたい
		GameObject wait = GameObject.Find("ui_popup_waiting(Clone)");
		if (null != wait)
		{
			ui_popup_waiting popup = wait.GetComponent<ui_popup_waiting>();
			if (null != popup)
			{
				popup.Close();
			}
		}
	}

	/// <summary>
	/// Removes the objects this component created outside its own hierarchy, then notifies the
	/// caller through onFinish.
	/// </summary>
	private void OnDestroy()
	{
		// エフェクトカメラの削除
		if (effectCamera != null)
		{
			Destroy(effectCamera);
		}
		// レベルアップエフェクトの削除
		if (levelupEffect != null)
		{
			Destroy(levelupEffect);
		}
		// プレイヤー3Dの削除
		if (contents3d != null)
		{
			Destroy(contents3d.gameObject);
		}
		if (onFinish != null)
		{
			onFinish();
		}
	}
	
	// 育成データ登録
	public void Action(LdbMyPlayer.MyPlayer beforeBasePlayer, LdbMyPlayer.MyPlayer afterBasePlayer, int[] _partnerPlayerIds, EffectMode _mode, LdbMyPlayer.TeamColor[] _before_team_color)
	{
		// Stores the run's data and prepares the static UI; the 3D part and all timing begin in
		// _wait. _partnerPlayerIds must not be null, and for a head coach _before_team_color needs
		// at least as many entries as after.team_color.
		LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbCompetition ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition>();		
		before = beforeBasePlayer;
		after = afterBasePlayer;
		
		partnerPlayerIds = _partnerPlayerIds;
		mode = _mode;

		// Any increase of limit_break turns on the five-part limit-break animation, whatever the
		// mode.
		isLimitBreak = before.limit_break < after.limit_break;
		before_team_color = _before_team_color;

		// Looked up by before.player_id; its position is read just below to split head coaches
		// from regular players.
		PlayerMasterAsset masterAsset = PlayerMasterManager.Instance.Get(before.player_id);
		tokkouBonusUpByLevel = 0;
		tokkouBonusUpByLimitBreak = 0;
		// Position 6 is the same value used for is_headcoach further down; a head coach has no
		// skill slots here, so both skill flags come from its team colors.
		if (masterAsset.position == 6)
		{
			isHeadCoach = true;

			// スキルレベルアップ判定
			isSkillup = false;
			// One slot whose level rose is enough; e.g. levels [2,1,1] before and [2,2,1] after
			// set isSkillup at index 1 and stop the loop.
			for (int i = 0; i < after.team_color.Length; i++)
			{
				if (before_team_color[i].level < after.team_color[i].level)
				{
					isSkillup = true;
					break;
				}
			}

			// スキルアップ判定
			isSkillAwake = false;
			for (int i = 0; i < after.team_color.Length; i++)
			{
				// For team colors awakening means a rise in id, while for regular players below
				// any change of a skill id counts.
				if (before_team_color[i].id < after.team_color[i].id)
				{
					isSkillAwake = true;
					break;
				}
			}
		}
		else
		{
			// Regular players compare their four skill slots directly between the two snapshots;
			// the tokkou bonus is only computed for bonus players, so for everyone else both
			// increases stay 0.
			isHeadCoach = false;

			// スキルレベルアップ判定
			isSkillup = before.skill_level_1 < after.skill_level_1
				|| before.skill_level_2 < after.skill_level_2
				|| before.skill_level_3 < after.skill_level_3
				|| before.skill_level_4 < after.skill_level_4;

			// スキルアップ判定
			isSkillAwake = before.skill_id_1 != after.skill_id_1
				|| before.skill_id_2 != after.skill_id_2
				|| before.skill_id_3 != after.skill_id_3
				|| before.skill_id_4 != after.skill_id_4;

			// 特訓ボーナス発生判定
			if (ldbCompetition.IsBonusPlayer(before.player_id))
			{
				// キャラクターのレベルアップに伴う増加
				int beforePlayerBonusValueByLevel = ldbCompetition.GetBonusPlayerLevelBonusValue(before.player_id, before.level);
				int afterPlayerBonusValueByLevel = ldbCompetition.GetBonusPlayerLevelBonusValue(after.player_id, after.level);
				// Example: a level bonus of 10 at the before level and 15 at the after level gives
				// tokkouBonusUpByLevel 5.
				tokkouBonusUpByLevel = afterPlayerBonusValueByLevel - beforePlayerBonusValueByLevel;

				// キャラクターの上限解放ボーナス増加
				int beforePlayerBonusValueByLimitBreak = (!ldbCompetition.IsBonusPlayer(before.player_id)) ? 0 : ldbCompetition.GetBonusPlayerLimitBreakBonusValue(before.player_id, before.bonus.offense);
				// The limit-break part of the bonus is looked up from bonus.offense of each
				// snapshot, with the after side checked on after.player_id.
				int afterPlayerBonusValueByLimitBreak = (!ldbCompetition.IsBonusPlayer(after.player_id)) ? 0 : ldbCompetition.GetBonusPlayerLimitBreakBonusValue(after.player_id, after.bonus.offense);
				tokkouBonusUpByLimitBreak = afterPlayerBonusValueByLimitBreak - beforePlayerBonusValueByLimitBreak;

				// 演出前後の値
				tokkouBonusBefore = beforePlayerBonusValueByLevel + beforePlayerBonusValueByLimitBreak;
				// Totals shown in the bonus popup; e.g. level parts 10 and 15 with limit-break
				// parts 20 and 20 give 30 before and 35 after.
				tokkouBonusAfter = afterPlayerBonusValueByLevel + afterPlayerBonusValueByLimitBreak;
			}
		}

		// レベル上限ボーナス報酬判定
		isLvMaxflag = (ldbMyPlayer.Ikusei_res_lv_max_flag == 1);
		// The reward values are read from the player table as it stands when Action runs; a flag
		// value of 1 adds the reward popup to the chain.
		lvMaxRewardName = ldbMyPlayer.Ikusei_res_lv_max_reward_name;
		lvMaxRewardType = ldbMyPlayer.Ikusei_res_lv_max_reward_type;
		lvMaxRewardParam = ldbMyPlayer.Ikusei_res_lv_max_reward_param;

		// The bar starts from the before snapshot and Update then climbs toward after.
		level = before.level;
		exp = before.exp;
		if (masterAsset != null)
		{
			// Below the level cap expMax becomes the threshold for level + 1; e.g. exp 300 against
			// a threshold of 1200 shows the slider at 0.25.
			if (before.level < masterAsset.level_max)
			{
				expMax = ExpTableManager.Instance.GetExp(masterAsset.growth_type, level + 1);
			}
			else
			{
				// At the cap expMax is not set, so on a fresh component it stays 0, the slider is
				// shown full and Update ends the exp animation on its first frame.
				exp = after.exp;
			}

			bool is_pitcher = (masterAsset.position == 0);
			bool is_headcoach = (masterAsset.position == 6);
			// パラメータ表示
			GameObject param1 = NGUITools.AddChild(beforeParameter, Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerParamTable") as GameObject);
			// Both tables are built from the same prefab and put on their parent's layer; the
			// before table is drawn in white and the after table in yellow.
			NGUITools.SetLayer(param1, beforeParameter.layer);
			param1.GetComponent<PlayerParamTable>().Init(before.player_id, before.current, before.bonus, before.studied_param, is_pitcher, is_headcoach, Color.white, -1);

			GameObject param2 = NGUITools.AddChild(afterParameter, Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerParamTable") as GameObject);
			NGUITools.SetLayer(param2, afterParameter.layer);
			param2.GetComponent<PlayerParamTable>().Init(after.player_id, after.current, after.bonus, before.studied_param, is_pitcher, is_headcoach, Color.yellow, -1);
		}

		// 経験値
		if (expMax > 0)
		{
			// Dividing only when expMax is positive avoids a division by zero when there is no
			// next level.
			slider.sliderValue = exp / (float)expMax;
		}
		else
		{
			slider.sliderValue = 1.0f;
		}

		// 上限解放だったら位置調整
		if (isLimitBreak && mode != EffectMode.Normal)
		{
			// With a limit break in a non-Normal mode, the limit-break text is moved to local y
			// 390 and both mode texts to local y 290.
			limitBreak.transform.localPosition = new Vector3(limitBreak.transform.localPosition.x, 390.0f, limitBreak.transform.localPosition.z);
			bakuhatuText.transform.localPosition = new Vector3(bakuhatuText.transform.localPosition.x, 290.0f, bakuhatuText.transform.localPosition.z);
			daiBakuhatuText.transform.localPosition = new Vector3(daiBakuhatuText.transform.localPosition.x, 290.0f, daiBakuhatuText.transform.localPosition.z);
		}

		StartCoroutine("_wait");
	}
	
	/// <summary>
	/// Waits for Start to create contents3d, then shows one model variant for the base player and
	/// for each partner, chosen in the order EX model, head coach or coach, then regular. Only EX
	/// models get the looping SCE_CHNG clip added here.
	/// </summary>
	IEnumerator _wait()
	{
		while (contents3d == null)
		{
			yield return null;
		}

		//3Dモデル表示設定
		PlayerModelTextureManager pmtm = this.GetComponent<PlayerModelTextureManager>();
		if (ModelManager.IsExModelPlayer(before.player_id))
		{
			contents3d.basePlayerEX.SetActive(true);
			contents3d.basePlayerEX.GetComponent<PlayerModelObject>().Init(before.player_id, pmtm, true);

			// 選手の専用モーションを設定
			AnimationClip clip = MotionDataManager.Instance.GetClip("SCE_CHNG_001_01_MN1", false);
			Animation anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();
			if (null != clip && null != anim)
			{
				anim.AddClip(clip, clip.name);
				anim.wrapMode = WrapMode.Loop;
				anim.cullingType = AnimationCullingType.AlwaysAnimate;
				anim.Play("SCE_CHNG_001_01_MN1");
			}
		}
		else if (ModelManager.IsHeadCoach(before.player_id) || ModelManager.IsCoachForHeadCoach(before.player_id))
		{
			contents3d.basePlayerHCO.SetActive(true);
			contents3d.basePlayerHCO.GetComponent<PlayerModelObject>().Init(before.player_id, pmtm, true);
		}
		else
		{
			contents3d.basePlayer.SetActive(true);
			contents3d.basePlayer.GetComponent<PlayerModelObject>().Init(before.player_id, pmtm, true);
		}
		
        // Index 0 counts partners that get a 3D model; index 1 counts Misanga partners, which get
        // no model and are shown later as icons.
        int[] cntPertner = new int[2] { 0, 0 };
		for (int i = 0; i < partnerPlayerIds.Length; ++i)
		{
			if (ModelManager.IsExModelPlayer(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersEX[i].SetActive(true);
				contents3d.partnerPlayersEX[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm, true);

				// 選手の専用モーションを設定
				AnimationClip clip = MotionDataManager.Instance.GetClip("SCE_CHNG_001_01_MN2", false);
				Animation anim = contents3d.partnerPlayersEX[i].GetComponentInChildren<Animation>();
				if (null != clip && null != anim)
				{
					anim.AddClip(clip, clip.name);
					anim.wrapMode = WrapMode.Loop;
					anim.cullingType = AnimationCullingType.AlwaysAnimate;
					anim.Play("SCE_CHNG_001_01_MN2");
				}
                cntPertner[0]++;
			}
			else if (ModelManager.IsHeadCoach(partnerPlayerIds[i]) || ModelManager.IsCoachForHeadCoach(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersHCO[i].SetActive(true);
				contents3d.partnerPlayersHCO[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm, true);
                cntPertner[0]++;
			}
			else if(ModelManager.IsMisanga(partnerPlayerIds[i]))
            {//Misanga
                cntPertner[1]++;
            }
            else
            {
				contents3d.partnerPlayers[i].SetActive(true);
				contents3d.partnerPlayers[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm, true);
                cntPertner[0]++;
			}			
		}
		// Released only after every model has been initialised.
		PlayerModelHeadManager.Instance.Release();
        
        // Without Misanga partners the aura is initialised and the plain intro runs; with any, the
        // aura and black mask are turned off and _misanga_action receives the counts.
        if (cntPertner[1] <= 0)
        {
            contents3d.InitAuraEffect();

            // サイズ調整
            viewportAdjuster.SetParticleSystemSize(contents3d.auraEffect);
            StartCoroutine("_action");
        }
        else
        {            
            contents3d.auraEffect.SetActive(false);

            blackMask.SetActive(false);

            StartCoroutine("_misanga_action", cntPertner);
        }
	}
	
	/// <summary>
	/// Intro for runs without Misanga partners: wait, touch effect and sounds, fade to opaque, hide
	/// the partners and switch the base player to idle, fade back, optional limit-break letters,
	/// the mode text scaled to 1 over textAppear without waiting, then the exp bar starts.
	/// </summary>
	IEnumerator _action()
	{
		float delta = 0.0f;
		
		// delta sums frame times, so each loop lasts until more than the given seconds have
		// passed, in whole frames.
		while (delta <= beforeTouchWait)
		{
			yield return null;
			delta += Time.deltaTime;
		}
		
		// タッチSEを再生
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectTouch);
		string effectName = "eff_No28";
		if (mode == EffectMode.Bakuhatu)
		{
			effectName = "eff_No29";
		}
		else if (mode == EffectMode.DaiBakuhatu)
		{
			effectName = "eff_No30";
		}
		// Found by name among the effect camera's children and placed at a fixed local offset in
		// front of it.
		Transform touchEffect = effectCamera.transform.Find(effectName);
		if (touchEffect != null)
		{
			touchEffect.gameObject.SetActive(true);
			touchEffect.transform.localPosition = new Vector3(0.0f, 0.2f, 1.8f);
		}
		
		// タッチ効果音を再生
		if (mode == EffectMode.Normal)
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectFlash);
		}
		else
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiExplosion);
		}
		
		blackMask.SetActive(true);
		delta = 0.0f;
		while (delta <= touchWait)
		{
			yield return null;
			delta += Time.deltaTime;
		}

		// 薬品エフェクトが亜終わったらフェードアウト開始
		iTween.ValueTo(fade, iTween.Hash("time", fadeOutWait, "from", (float)0, "to", (float)1, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		delta = 0.0f;
		while (delta <= fadeOutWait)
		{
			yield return null;
			delta += Time.deltaTime;
		}

		// Partners are hidden while the fade is opaque, using the same classification as _wait to
		// pick which slot to turn off.
		for (int i = 0; i < partnerPlayerIds.Length; ++i)
		{
			if (ModelManager.IsExModelPlayer(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersEX[i].SetActive(false);
			}
			else if (ModelManager.IsHeadCoach(partnerPlayerIds[i]) || ModelManager.IsCoachForHeadCoach(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersHCO[i].SetActive(false);
			}
			else
			{
				contents3d.partnerPlayers[i].SetActive(false);
			}
		}
		
		touchEffect.gameObject.SetActive(false);

		blackMask.SetActive(false);
		
		// Switches the base player to the looping P_IDLE_XF clip; PlayMode.StopAll also stops the
		// SCE_CHNG loop on EX models. Only the EX branch adds the clip first, so the other models'
		// Animation must already contain it.
		Animation anim = null;
		
		// 選手の待機モーションの設定
		if (ModelManager.IsExModelPlayer(before.player_id))
		{
			anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();
			
			AnimationClip clip = MotionDataManager.Instance.GetClip("P_IDLE_XF", false);
			if (null != clip && null != anim)
			{
				anim.AddClip(clip, clip.name);
			}
		}
		else if (ModelManager.IsHeadCoach(before.player_id) || ModelManager.IsCoachForHeadCoach(before.player_id))
		{
			anim = contents3d.basePlayerHCO.GetComponent<Animation>();
		}
		else
		{
			anim = contents3d.basePlayer.GetComponent<Animation>();
		}
		anim.wrapMode = WrapMode.Loop;
		anim.Play("P_IDLE_XF", PlayMode.StopAll);

		// 輪っか
		contents3d.auraEffect.transform.localPosition = Vector3.zero;

		expBar.SetActive(true);
		
		// 少し待つ
		delta = 0.0f;
		while (delta <= fadeWait)
		{
			yield return null;
			delta += Time.deltaTime;
		}
		
		// 選手が膨らんでからフェード開放
		iTween.ValueTo(fade, iTween.Hash("time", fadeInWait, "from", (float)1, "to", (float)0, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		delta = 0.0f;
		while (delta <= fadeInWait)
		{
			yield return null;
			delta += Time.deltaTime;
		}

		fade.SetActive(false);

		// 上限開放演出
		if (isLimitBreak == true)
		{
			// The five limit-break pieces appear one after another, each scaled down from 10x to
			// its set scale over limitBreakTiming, so the whole part takes about five times that
			// value.
			limitBreak_Gen.SetActive(true);
			iTween.ScaleFrom(limitBreak_Gen, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_Kai.SetActive(true);
			iTween.ScaleFrom(limitBreak_Kai, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_To.SetActive(true);
			iTween.ScaleFrom(limitBreak_To, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_Pa.SetActive(true);
			iTween.ScaleFrom(limitBreak_Pa, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_Exclamation.SetActive(true);
			iTween.ScaleFrom(limitBreak_Exclamation, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}
		}

		// 上限開放の"爆発！"、"大爆発！"を表示
		if (mode == EffectMode.Bakuhatu)
		{
			// 出現
			iTween.ScaleTo(bakuhatuText, iTween.Hash("time", textAppear, "x", 1.0f, "y", 1.0f, "z", 1.0f, "islocal", true));
		}
		else if (mode == EffectMode.DaiBakuhatu)
		{
			// 出現
			iTween.ScaleTo(daiBakuhatuText, iTween.Hash("time", textAppear, "x", 1.0f, "y", 1.0f, "z", 1.0f, "islocal", true));
		}

		// 経験値アニメスタート
		if (isSkipped == false)
		{
			// After a skip OnClick has already set isExpAnimating, so the bar animation is only
			// started here when no skip happened.
			isExpAnimating = true;
			// 経験値SE再生
			SoundManager.Instance.StartExpSe();
		}
	}

    /// <summary>
    /// Intro used when at least one partner is a Misanga. The touch and fade stage runs only when
    /// model partners exist too; then the base player idles, one icon per Misanga partner is laid
    /// out, dropped, pulled in and hidden, the touch effect is replayed, and the limit-break and
    /// mode text steps follow as in _action before a 0.5 s pause and the exp bar.
    /// </summary>
    IEnumerator _misanga_action(int[] cntPertner)
    {
		float delta = 0.0f;
		Transform touchEffect = null;
        if (cntPertner[0] > 0)
        {
		    while (delta <= beforeTouchWait)
		    {
			    yield return null;
			    delta += Time.deltaTime;
		    }
        		
		    // タッチSEを再生
		    SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectTouch);
		    string effectName = "eff_No28";
		    if (mode == EffectMode.Bakuhatu)
		    {
			    effectName = "eff_No29";
		    }
		    else if (mode == EffectMode.DaiBakuhatu)
		    {
			    effectName = "eff_No30";
		    }
		    touchEffect = effectCamera.transform.Find(effectName);
		    if (touchEffect != null)
		    {
			    touchEffect.gameObject.SetActive(true);
			    touchEffect.transform.localPosition = new Vector3(0.0f, 0.2f, 1.8f);
		    }
        		
		    // タッチ効果音を再生
		    if (mode == EffectMode.Normal)
		    {
			    SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectFlash);
		    }
		    else
		    {
			    SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiExplosion);
		    }
        		
		    blackMask.SetActive(true);
		    delta = 0.0f;
		    while (delta <= touchWait)
		    {
			    yield return null;
			    delta += Time.deltaTime;
		    }

		    // 薬品エフェクトが亜終わったらフェードアウト開始
		    iTween.ValueTo(fade, iTween.Hash("time", fadeOutWait, "from", (float)0, "to", (float)1, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		    delta = 0.0f;
		    while (delta <= fadeOutWait)
		    {
			    yield return null;
			    delta += Time.deltaTime;
		    }

		    for (int i = 0; i < partnerPlayerIds.Length; ++i)
		    {
			    if (ModelManager.IsExModelPlayer(partnerPlayerIds[i]))
			    {
				    contents3d.partnerPlayersEX[i].SetActive(false);
			    }
			    else if (ModelManager.IsHeadCoach(partnerPlayerIds[i]) || ModelManager.IsCoachForHeadCoach(partnerPlayerIds[i]))
			    {
				    contents3d.partnerPlayersHCO[i].SetActive(false);
			    }
			    else
			    {
				    contents3d.partnerPlayers[i].SetActive(false);
			    }
		    }
		
		    touchEffect.gameObject.SetActive(false);

		    blackMask.SetActive(false);

		    // 少し待つ
		    delta = 0.0f;
		    while (delta <= fadeWait)
		    {
			    yield return null;
			    delta += Time.deltaTime;
		    }
		
		    // 選手が膨らんでからフェード開放
		    iTween.ValueTo(fade, iTween.Hash("time", fadeInWait, "from", (float)1, "to", (float)0, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		    delta = 0.0f;
		    while (delta <= fadeInWait)
		    {
			    yield return null;
			    delta += Time.deltaTime;
		    }

		    fade.SetActive(false);
        }
        // Same idle setup as in _action; it runs even when the touch and fade stage was skipped.
        Animation anim = null;
		// 選手の待機モーションの設定
		if (ModelManager.IsExModelPlayer(before.player_id))
		{
			anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();
			
			AnimationClip clip = MotionDataManager.Instance.GetClip("P_IDLE_XF", false);
			if (null != clip && null != anim)
			{
				anim.AddClip(clip, clip.name);
			}
		}
		else if (ModelManager.IsHeadCoach(before.player_id) || ModelManager.IsCoachForHeadCoach(before.player_id))
		{
			anim = contents3d.basePlayerHCO.GetComponent<Animation>();
		}
		else
		{
			anim = contents3d.basePlayer.GetComponent<Animation>();
		}
		anim.wrapMode = WrapMode.Loop;
		anim.Play("P_IDLE_XF", PlayMode.StopAll);

		// 輪っか
		contents3d.auraEffect.transform.localPosition = Vector3.zero;

		expBar.SetActive(true);

        if(cntPertner[1] > 0)
        {
            // The template is shown, cloned once per Misanga partner and hidden again, so only the
            // clones remain visible.
            GameObject goMisanga = MisangaContainer.transform.Find("Sprite").gameObject;
            goMisanga.SetActive(true);
            
            // Layouts exist for one to five icons at local y 255: one at x 0, two at ±150, three
            // at -150, 0 and 150, four at ±70 and ±210, five at 0, ±120 and ±240.
            GameObject[] goMisangaBuffer = new GameObject[1];
            switch (cntPertner[1])
            { 
                case 1:
                    goMisangaBuffer = new GameObject[1];
                    goMisangaBuffer[0] = GameObject.Instantiate(goMisanga) as GameObject;
                    // The first argument is 1-based: clone k takes the sprite of the k-th Misanga
                    // id in partner order.
                    SetMisangaSpriteName(1, goMisangaBuffer[0], partnerPlayerIds);
                    goMisangaBuffer[0].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[0].transform.localPosition = new Vector3(0.0f, 255.0f, 10.0f);
                    goMisangaBuffer[0].transform.localScale = new Vector3(100.0f, 100.0f);
                    break;
                case 2:
                    goMisangaBuffer = new GameObject[2];
                    goMisangaBuffer[0] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(1, goMisangaBuffer[0], partnerPlayerIds);
                    goMisangaBuffer[0].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[0].transform.localPosition = new Vector3(-150.0f, 255.0f, 10.0f);
                    goMisangaBuffer[0].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[1] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(2, goMisangaBuffer[1], partnerPlayerIds);
                    goMisangaBuffer[1].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[1].transform.localPosition = new Vector3(150.0f, 255.0f, 10.0f);
                    goMisangaBuffer[1].transform.localScale = new Vector3(100.0f, 100.0f);
                    break;
                case 3:
                    goMisangaBuffer = new GameObject[3];
                    goMisangaBuffer[0] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(1, goMisangaBuffer[0], partnerPlayerIds);
                    goMisangaBuffer[0].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[0].transform.localPosition = new Vector3(-150.0f, 255.0f, 10.0f);
                    goMisangaBuffer[0].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[1] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(2, goMisangaBuffer[1], partnerPlayerIds);
                    goMisangaBuffer[1].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[1].transform.localPosition = new Vector3(0.0f, 255.0f, 10.0f);
                    goMisangaBuffer[1].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[2] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(3, goMisangaBuffer[2], partnerPlayerIds);
                    goMisangaBuffer[2].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[2].transform.localPosition = new Vector3(150.0f, 255.0f, 10.0f);
                    goMisangaBuffer[2].transform.localScale = new Vector3(100.0f, 100.0f);
                    break;
                case 4:
                    goMisangaBuffer = new GameObject[4];
                    goMisangaBuffer[0] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(1, goMisangaBuffer[0], partnerPlayerIds);
                    goMisangaBuffer[0].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[0].transform.localPosition = new Vector3(-210.0f, 255.0f, 10.0f);
                    goMisangaBuffer[0].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[1] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(2, goMisangaBuffer[1], partnerPlayerIds);
                    goMisangaBuffer[1].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[1].transform.localPosition = new Vector3(-70.0f, 255.0f, 10.0f);
                    goMisangaBuffer[1].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[2] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(3, goMisangaBuffer[2], partnerPlayerIds);
                    goMisangaBuffer[2].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[2].transform.localPosition = new Vector3(70.0f, 255.0f, 10.0f);
                    goMisangaBuffer[2].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[3] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(4, goMisangaBuffer[3], partnerPlayerIds);
                    goMisangaBuffer[3].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[3].transform.localPosition = new Vector3(210.0f, 255.0f, 10.0f);
                    goMisangaBuffer[3].transform.localScale = new Vector3(100.0f, 100.0f);
                    break;
                case 5:
                    goMisangaBuffer = new GameObject[5];
                    goMisangaBuffer[0] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(1, goMisangaBuffer[0], partnerPlayerIds);
                    goMisangaBuffer[0].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[0].transform.localPosition = new Vector3(-240.0f, 255.0f, 10.0f);
                    goMisangaBuffer[0].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[1] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(2, goMisangaBuffer[1], partnerPlayerIds);
                    goMisangaBuffer[1].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[1].transform.localPosition = new Vector3(-120.0f, 255.0f, 10.0f);
                    goMisangaBuffer[1].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[2] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(3, goMisangaBuffer[2], partnerPlayerIds);
                    goMisangaBuffer[2].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[2].transform.localPosition = new Vector3(0.0f, 255.0f, 10.0f);
                    goMisangaBuffer[2].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[3] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(4, goMisangaBuffer[3], partnerPlayerIds);
                    goMisangaBuffer[3].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[3].transform.localPosition = new Vector3(120.0f, 255.0f, 10.0f);
                    goMisangaBuffer[3].transform.localScale = new Vector3(100.0f, 100.0f);

                    goMisangaBuffer[4] = GameObject.Instantiate(goMisanga) as GameObject;
                    SetMisangaSpriteName(5, goMisangaBuffer[4], partnerPlayerIds);
                    goMisangaBuffer[4].transform.parent = this.MisangaContainer.transform;
                    goMisangaBuffer[4].transform.localPosition = new Vector3(240.0f, 255.0f, 10.0f);
                    goMisangaBuffer[4].transform.localScale = new Vector3(100.0f, 100.0f);
                    break;
            }

            goMisanga.SetActive(false);
            foreach (GameObject go in goMisangaBuffer)
            {
                // Each icon keeps its x and drops to local y -21 over 0.5 s; the 1 s loop below
                // leaves the icons at rest for about half a second.
                iTween.MoveTo(go, iTween.Hash("x", go.transform.localPosition.x, "y", -21.0f, "time", 0.5f, "isLocal", true));
            }

            delta = 0.0f;
            while (delta <= 1.0f)
            {
                yield return null;
                delta += Time.deltaTime;
            }

            foreach (GameObject go in goMisangaBuffer)
            {
                // Moves every icon toward (0, 0) and shrinks it to nothing over 1.5 s; the icons
                // are deactivated after 1.3 s, before those tweens end.
                iTween.MoveTo(go, new Vector3(0.0f, 0.0f), 1.5f);
                iTween.ScaleTo(go, new Vector3(0.0f, 0.0f), 1.5f);
            }

            delta = 0.0f;
            while (delta <= 1.3f)
            {
                yield return null;
                delta += Time.deltaTime;
            }

            foreach (GameObject go in goMisangaBuffer)
            {
                go.SetActive(false);
            }

            // The mode's touch effect is shown again, this time at local y 0, and stays on through
            // the limit-break step.
            string effectName = "eff_No28";
		    if (mode == EffectMode.Bakuhatu)
		    {
			    effectName = "eff_No29";
		    }
		    else if (mode == EffectMode.DaiBakuhatu)
		    {
			    effectName = "eff_No30";
		    }
		    touchEffect = effectCamera.transform.Find(effectName);
		    if (touchEffect != null)
		    {
			    touchEffect.gameObject.SetActive(true);
			    touchEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 1.8f);
		    }
        }
		// 上限開放演出
		if (isLimitBreak == true)
		{
			limitBreak_Gen.SetActive(true);
			iTween.ScaleFrom(limitBreak_Gen, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_Kai.SetActive(true);
			iTween.ScaleFrom(limitBreak_Kai, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_To.SetActive(true);
			iTween.ScaleFrom(limitBreak_To, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_Pa.SetActive(true);
			iTween.ScaleFrom(limitBreak_Pa, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			limitBreak_Exclamation.SetActive(true);
			iTween.ScaleFrom(limitBreak_Exclamation, iTween.Hash("time", limitBreakTiming, "x", 10.0f, "y", 10.0f, "islocal", true));
			delta = 0.0f;
			while (delta <= limitBreakTiming)
			{
				yield return null;
				delta += Time.deltaTime;
			}
            // With a limit break the touch effect is hidden as soon as the letters finish;
            // otherwise it is hidden after the pause below.
            touchEffect.gameObject.SetActive(false);
		}

		// 上限開放の"爆発！"、"大爆発！"を表示
		if (mode == EffectMode.Bakuhatu)
		{
			// 出現
			iTween.ScaleTo(bakuhatuText, iTween.Hash("time", textAppear, "x", 1.0f, "y", 1.0f, "z", 1.0f, "islocal", true));
		}
		else if (mode == EffectMode.DaiBakuhatu)
		{
			// 出現
			iTween.ScaleTo(daiBakuhatuText, iTween.Hash("time", textAppear, "x", 1.0f, "y", 1.0f, "z", 1.0f, "islocal", true));
		}
		

		// 上限解放演出終わって、吹き出し終わるのを待つため、一定時間待つ
		delta = 0.0f;
		// Fixed 0.5 s pause, which a skip does not shorten.
		while (delta <= 0.5f)
		{
			yield return null;
			delta += Time.deltaTime;
		}

		touchEffect.gameObject.SetActive(false);

		// 経験値アニメスタート
		if (isSkipped == false)
		{
			isExpAnimating = true;
			// 経験値SE再生
			SoundManager.Instance.StartExpSe();
		}
	}
    /// <summary>
    /// Finds the index-th Misanga id (1-based) in partner_ids and sets the target's sprite from it;
    /// e.g. with ids [model, Misanga A, Misanga B], index 2 picks Misanga B. With no such id or no
    /// UISprite, the clone keeps the template's sprite.
    /// </summary>
    private void SetMisangaSpriteName(int index, GameObject target, int[] partner_ids)
    {
        int cntMisanga = 0;
        int partnerId = -1;
        for (int i = 0; i < partner_ids.Length; ++i)
        {
            if (ModelManager.IsMisanga(partner_ids[i]))
            {
                cntMisanga++;
                if (index == cntMisanga)
                {
                    partnerId = partner_ids[i];
                    break;
                }
            }
        }

        if (partnerId == -1)
        {
            return;    
        }

        UISprite sprite = target.GetComponent<UISprite>();
        if (null != sprite)
        {
            // EX Misanga ids use the _02 icon and every other Misanga id the _01 icon.
            if(ModelManager.IsExMisanga(partnerId))
            {
                sprite.spriteName = "PL_icon_img_eg_misanga_02";
            }
            else
            {
                sprite.spriteName = "PL_icon_img_eg_misanga_01";
            }
        }
    }

	/// <summary>
	/// Moves the exp bar one step per frame while isExpAnimating is set. With progressSpeed 0.05,
	/// before at level 5 with 900 of 1000 and after at level 6 with 200: steps of 50 reach 1000, a
	/// level-up effect pauses the bar, its callback sets level 6 and exp 0; with a new expMax of
	/// 1000, 50, 100 and 150 follow, then 150 + 50 reaches 200, exp snaps to 200 and the next frame
	/// ends the run.
	/// </summary>
	private void Update()
	{
		if (isExpAnimating)
		{
			// Finished when there is no next level (expMax 0) or both targets are reached; exp is
			// only compared once level has reached after.level, so a high exp on a lower level
			// does not end the run.
			if (expMax == 0 || (level >= after.level && exp >= after.exp))
			{ // 経験値アニメ完了
				isExpAnimating = false;
				SoundManager.Instance.StopExpSe();

				// The final slider is full at the level cap, otherwise after.exp over the final
				// level's expMax, and then ShowParameter starts the popup chain.
				PlayerMasterAsset masterAsset = PlayerMasterManager.Instance.Get(before.player_id);
				if (masterAsset != null)
				{
					if (after.level >= masterAsset.level_max)
					{ // レベルMAX
						slider.sliderValue = 1.0f;
					}
					else if (expMax > 0)
					{ // レベルMAX以外
						slider.sliderValue = after.exp / (float)expMax;
					}
					
					// 上昇したパラメータを表示
					ShowParameter();
				}
				else
				{
					// Without master data the run ends here with no parameters or popups.
					actionFinished = true;
				}
			}
			else
			{
				// The step is a fixed share of the current level's threshold, so every level fills
				// in the same number of frames whatever its threshold.
				float nextExp = (float)expMax * progressSpeed;
                // On the final level the value snaps to after.exp instead of overshooting; on
                // earlier levels it is capped at expMax so a full bar triggers a level-up.
                if (level == after.level && exp + nextExp >= after.exp)
                {
                    exp = after.exp;
                }
				else if (exp + nextExp >= expMax)
				{
					exp = expMax;
				}
				else
				{
					exp += nextExp;
				}
				
				// A full bar stops the exp sound and the bar and shows a LevelUpEffect with the
				// new level number; OnLevelupEffectFinished then starts the next level's fill.
				if (exp >= expMax)
				{
					slider.sliderValue = 1.0f;
					SoundManager.Instance.StopExpSe();
					
					if (levelupEffect != null)
					{
						Destroy(levelupEffect);
					}
					
					levelupEffect = NGUITools.AddChild(levelupEffectParent, levelupEffectPrefab) as GameObject;
					ChangeLayer(levelupEffect.transform, levelupEffectParent.layer);
					// Set to (-10000, -10000, 0), the opposite corner from where the effect camera
					// was spawned.
					levelupEffect.GetComponent<LevelUpEffect>().EffectCameraPos = new Vector3(-10000, -10000, 0);
					levelupEffect.GetComponent<LevelUpEffect>().Action(level + 1, expBar.transform.localPosition, OnLevelupEffectFinished);
					
					levelupAnimating = true;
					SoundManager.Instance.PlaySE(SoundManager.SeId.PlayerLevelUp);
					isExpAnimating = false;
				}
				else if( expMax > 0 )
				{
					slider.sliderValue = exp / (float)expMax;
				}
			}
		}
	}
	
	/// <summary>
	/// The first click skips: waits are zeroed, the bar jumps to the after values and
	/// isExpAnimating lets Update finish on the next frame. Later clicks do nothing until
	/// actionFinished, and then a click destroys the object, which triggers onFinish.
	/// </summary>
	private void OnClick()
	{
		if (actionFinished)
		{
			Destroy(this.gameObject);
		}
		else if (!isSkipped)
		{
			isSkipped = true;
			
			// Zeroing these lets running intro loops and later WaitForSeconds steps pass within a
			// frame.
			beforeTouchWait = 0.0f;
			touchWait = 0.0f;
			fadeOutWait = 0.0f;
			fadeWait = 0.0f;
			fadeInWait = 0.0f;
			limitBreakTiming = 0.0f;
			textAppear = 0.0f;
			showParameterTiming = 0.0f;

			SoundManager.Instance.StopExpSe();
			
			// そもそも経験値が増えない場合は、やらない
			PlayerMasterAsset masterAsset = PlayerMasterManager.Instance.Get(after.player_id);
			if (masterAsset != null)
			{
				// expMax is recomputed for after.level so Update's final slider value matches the
				// skipped-to state; at the cap expMax becomes 0 and the bar is shown full.
				if (after.level < masterAsset.level_max)
				{
					expMax = ExpTableManager.Instance.GetExp(masterAsset.growth_type, after.level + 1);
					slider.sliderValue = after.exp / (float)expMax;
				}
				else
				{
					expMax = 0;
					slider.sliderValue = 1.0f;
				}
			}
			
			// If levels remain to be shown, one level-up effect with the final level replaces any
			// running one; its callback only clears levelupAnimating, so the bar does not move
			// again, while the popup coroutines still wait on that flag.
			if (level < after.level)
			{
				if (levelupEffect != null)
				{
					Destroy(levelupEffect);
				}
				
				levelupEffect = NGUITools.AddChild(levelupEffectParent, levelupEffectPrefab) as GameObject;
				ChangeLayer(levelupEffect.transform, levelupEffectParent.layer);
				levelupEffect.GetComponent<LevelUpEffect>().EffectCameraPos = new Vector3(-10000, -10000, 0);
				levelupEffect.GetComponent<LevelUpEffect>().Action(after.level, expBar.transform.localPosition, OnLevelupEffectFinishInSkip);
				
				levelupAnimating = true;
				SoundManager.Instance.PlaySE(SoundManager.SeId.PlayerLevelUp);
			}
			
			// Jumping straight to the targets makes Update's completion check pass on the next
			// frame.
			level = after.level;
			exp = after.exp;
			isExpAnimating = true;
		}
	}
	
	/// <summary>
	/// Called by LevelUpEffect when its animation ends during normal play: moves to the next level
	/// with an empty bar and resumes filling. Reaching the cap sets exp to after.exp and expMax to
	/// 0, which ends the animation on the next Update.
	/// </summary>
	void OnLevelupEffectFinished()
	{
		levelupAnimating = false;
		
		level++;
		exp = 0.0f;
		
		PlayerMasterAsset masterAsset = PlayerMasterManager.Instance.Get(before.player_id);
		if (masterAsset != null)
		{
			if (level < masterAsset.level_max)
			{
				expMax = ExpTableManager.Instance.GetExp(masterAsset.growth_type, level + 1);
			}
			else
			{
				exp = after.exp;
				expMax = 0;
			}
		}
		
		isExpAnimating = true;
		SoundManager.Instance.StartExpSe();
	}
	
	/// <summary>
	/// Skip variant: the bar is already at its final values, so only the flag the popup coroutines
	/// wait on is cleared.
	/// </summary>
	void OnLevelupEffectFinishInSkip()
	{
		levelupAnimating = false;
	}

	/// <summary>
	/// The parameter tables are shown only after a level gain or a limit break; otherwise the chain
	/// goes straight to the level-max reward step.
	/// </summary>
	private void ShowParameter()
	{
		if (isLimitBreak || before.level < after.level)
		{
			// 上昇したパラメータを表示
			StartCoroutine("_showParameter");
		}
		else
		{
			StartLvMaxReward();
		}
	}

	/// <summary>
	/// Reveals the before table, the arrow and the after table with showParameterTiming between
	/// them, which is 0 after a skip.
	/// </summary>
	private IEnumerator _showParameter()
	{
		beforeParameter.SetActive(true);
		yield return new WaitForSeconds(showParameterTiming);

		parameterArrow.SetActive(true);
		yield return new WaitForSeconds(showParameterTiming);
		
		afterParameter.SetActive(true);

		StartLvMaxReward();
	}

	private void StartLvMaxReward()
	{
		// The reward popup only appears when the level-max flag read in Action was 1.
		if (isLvMaxflag)
		{
			StartCoroutine("_showLvMaxReward");
		}
		else
		{
			ShowSkillupPopup();
		}
	}

	/// <summary>
	/// Waits for any level-up effect and lvMaxRewardWait, then opens the reward popup through the
	/// SeqBase found among this object's parents; its button continues the chain through
	/// CloseLvMaxReward.
	/// </summary>
	private IEnumerator _showLvMaxReward()
	{
		// レベルアップエフェクトが終わるのを待機。
		while (levelupAnimating)
		{
			yield return null;
		}

		yield return new WaitForSeconds(lvMaxRewardWait);

		// シーケンスを取る
		SeqBase seqBase = NGUITools.FindInParents<SeqBase>(this.gameObject);
		if (seqBase != null)
		{
			SequenceManager sequenceManager = SequenceManager.Instance;
			GameObject popup = sequenceManager.OpenPopupFromSeqBase("ui_popup_lvmax_reward", new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 5.0f), seqBase);
			
			// The popup receives a single reward entry built from the name, type and param read in
			// Action.
			LdbUser.BonusData[] item_data = new LdbUser.BonusData[1];
			item_data[0].name = lvMaxRewardName;
			item_data[0].type = lvMaxRewardType;
			item_data[0].param = lvMaxRewardParam;
			popup.GetComponent<ui_popup_lvmax_reward>().Init(item_data);
			popup.GetComponent<OneButtonPopup>().onTouchButton = CloseLvMaxReward;

			skillupPopupMask.SetActive(true);
		}
	}

	private void CloseLvMaxReward()
	{
		skillupPopupMask.SetActive(false);
		ShowSkillupPopup();
	}

	// スキルレベルアップポップアップを表示
	private void ShowSkillupPopup()
	{
		// The bar is final by now, so isSkipped is set to make further clicks do nothing until
		// actionFinished.
		isSkipped = true;

		if (isSkillup)
		{
			StartCoroutine("_showSkillLevelupPopup");
		}
		else
		{
			StartSkillPowerUp();
		}
	}
	
	/// <summary>
	/// Same pattern as the reward step: wait for the level-up effect and skillupPopupWait, open the
	/// skill level-up popup with both snapshots and the before team colors, and go on to
	/// StartSkillPowerUp when its button is pressed.
	/// </summary>
	private IEnumerator _showSkillLevelupPopup()
	{
		// レベルアップエフェクトが終わるのを待機。
		while (levelupAnimating)
		{
			yield return null;
		}

		yield return new WaitForSeconds(skillupPopupWait);

		// シーケンスを取る
		SeqBase seqBase = NGUITools.FindInParents<SeqBase>(this.gameObject);
		if (seqBase != null)
		{
			SequenceManager sequenceManager = SequenceManager.Instance;
			GameObject popup = sequenceManager.OpenPopupFromSeqBase("ui_popup_skill_levelup", new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 5.0f), seqBase);
			popup.GetComponent<ui_popup_skill_levelup>().Init(before, after, before_team_color);
			popup.GetComponent<OneButtonPopup>().onTouchButton = CloseSkillPopup;

			skillupPopupMask.SetActive(true);
		}
	}

	private void CloseSkillPopup()
	{
		skillupPopupMask.SetActive(false);
		StartSkillPowerUp();
	}

	/// <summary>
	/// When isSkillAwake is set the run finishes after the awake popup, and StartTokkouBonusUp is
	/// not reached.
	/// </summary>
	private void StartSkillPowerUp()
	{
		if (isSkillAwake)
		{
            StartCoroutine("_showSkillPowerUp");
		}
		else
		{
			StartTokkouBonusUp();
		}
	}

    /// <summary>
    /// Clears the screen for the awake text: the mode text and limit-break letters slide to local x
    /// -1000 over textMovingWait, then after limitBreakTiming the skill or team color awake text
    /// slides to x 0, and after skillPowerUpWait the awake popup opens.
    /// </summary>
    private IEnumerator _showSkillPowerUp()
    {
		// レベルアップエフェクトが終わるのを待機。
		while (levelupAnimating)
		{
			yield return null;
		}

		yield return new WaitForSeconds(skillPowerUpWait);

        // 上限解放の"爆発！"、"大爆発！"を表示
		// 移動
		if (mode == EffectMode.Bakuhatu)
		{
			// 出現
			iTween.MoveTo(bakuhatuText, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
		}
		else if (mode == EffectMode.DaiBakuhatu)
		{
			// 出現
			iTween.MoveTo(daiBakuhatuText, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
		}

		// 上限開放演出

		if (isLimitBreak == true)
		{
		    // 移動
		    iTween.MoveTo(limitBreak_Gen, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
            iTween.MoveTo(limitBreak_Kai, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
            iTween.MoveTo(limitBreak_To, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
            iTween.MoveTo(limitBreak_Pa, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
            iTween.MoveTo(limitBreak_Exclamation, iTween.Hash("time", textMovingWait, "x", -1000.0f, "islocal", true));
		}
        // limitBreakTiming is reused here as the pause between the texts leaving and the awake
        // text arriving; after a skip it is 0.
        yield return new WaitForSeconds(limitBreakTiming);

        // 移動
        if (!isHeadCoach)
        {
            iTween.MoveTo(skillAwakeText, iTween.Hash("time", skillAwakeTextWait, "x", 0.0f, "islocal", true));
        }
        else
        {
            iTween.MoveTo(teamColorAwakeText, iTween.Hash("time", teamColorAwakeTextWait, "x", 0.0f, "islocal", true));
        }
        yield return new WaitForSeconds(skillPowerUpWait);
        
		// シーケンスを取る
		SeqBase seqBase = NGUITools.FindInParents<SeqBase>(this.gameObject);
		if (seqBase != null)
		{
			SequenceManager sequenceManager = SequenceManager.Instance;
			GameObject popup = sequenceManager.OpenPopupFromSeqBase("ui_popup_skill_awake", new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 5.0f), seqBase);
			popup.GetComponent<ui_popup_skill_awake>().Init(before, after, before_team_color);
			popup.GetComponent<OneButtonPopup>().onTouchButton = CloseSkillPowerUpPopup;

			skillupPopupMask.SetActive(true);
		}
    }

    private void CloseSkillPowerUpPopup()
    { 
        skillupPopupMask.SetActive(false);
        // Closing the awake popup finishes the run directly.
        actionFinished = true;
    }

    /// <summary>
    /// The bonus popup appears only when the level or limit-break part of the tokkou bonus grew;
    /// otherwise the run is finished here.
    /// </summary>
    private void StartTokkouBonusUp()
	{
		if (0 < tokkouBonusUpByLevel || 0 < tokkouBonusUpByLimitBreak)
		{
            StartCoroutine(_startTokkouBonusUp());
		}
		else
		{
			actionFinished = true;
		}
	}

    /// <summary>
    /// Waits for any level-up effect, then opens the bonus popup with which parts grew and the
    /// before and after totals from Action; closing it finishes the run.
    /// </summary>
    private IEnumerator _startTokkouBonusUp()
    {
		// レベルアップエフェクトが終わるのを待機。
		while (levelupAnimating)
		{
			yield return null;
		}

        SeqBase seqBase = NGUITools.FindInParents<SeqBase>(this.gameObject);
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tokkou_bonus_up", new Vector3(0.0f, 0.0f, this.transform.localPosition.z - 5.0f), seqBase);
		popup.GetComponent<ui_popup_tokkou_bonus_up>().Init(0 < tokkouBonusUpByLevel, 0 < tokkouBonusUpByLimitBreak, false, tokkouBonusBefore, tokkouBonusAfter);
		popup.GetComponent<OneButtonPopup>().onTouchButton = CloseTokkouBonusUpPopup;

		skillupPopupMask.SetActive(true);
    }

	private void CloseTokkouBonusUpPopup()
	{
		skillupPopupMask.SetActive(false);
		actionFinished = true;
	}

	/// <summary>
	/// Sets the layer on the whole subtree recursively, so every child of the level-up effect uses
	/// the parent's layer and not only its root.
	/// </summary>
	private void ChangeLayer(Transform parent, int layer)
	{
		parent.gameObject.layer = layer;

		for (int i = 0; i < parent.childCount; i++)
		{
			Transform trfChild = parent.GetChild(i);
			ChangeLayer(trfChild, layer);
		}
	}
}
