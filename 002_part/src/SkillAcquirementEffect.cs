/*
 * Plays the animated result sequence for a skill (or team colour) acquisition attempt, then
 * reports completion through onFinish when the object is destroyed. Action fills the skill panel
 * and starts one of two intro coroutines, the standard one or the misanga one; both end by
 * starting _action2, which asks LdbMyPlayer whether the attempt succeeded. On success, fireworks
 * spawn until the next tap. On failure, the player either gets a retry popup chain ending in
 * RetrySkillSyuutoku, whose callback replays _action2, or sees a closing panel. OnClick zeroes the
 * wait fields to skip ahead until actionFinished is set, and after that it sets isFinish to end
 * the sequence.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// _action reads PlayerModelTextureManager from this same GameObject. Action may run before Start,
/// because both intro coroutines poll until contents3d exists.
/// </summary>
public class SkillAcquirementEffect : MonoBehaviour {

	public delegate void OnFinish();
	/// <summary>
	/// Invoked from OnDestroy, so it fires on every path that destroys this object: tap after
	/// fireworks, failure panel, error popup close, or the No button.
	/// </summary>
	public OnFinish onFinish;

	public ViewportAdjuster viewportAdjuster;
	public GameObject effectCameraPrefab;
	public GameObject contents3dPrefab;
	public GameObject fireworkEffectPrefab;

	public GameObject fade;
	public GameObject blackMask;
	public GameObject textContainer;
	public GameObject successText;
	public GameObject failureText;

	public GameObject skillContainer;
	public GameObject skillBackground;
	public UILabel	skillNameLabel;
	public UILabel skillDescriptionLabel;
	public UISprite skillIcon;
	public UISprite skillName;
	public UISprite skillBackground_l;
	public UISprite skillBackground_r;
	public UISprite successBase;


	/// <summary>
	/// Each is a duration in seconds consumed by the per-frame delta loops. OnClick sets
	/// beforeTouchWait through fadeInWait to zero directly, so they stay zero for the rest of this
	/// object's life, retries included.
	/// </summary>
	public float beforeTouchWait;
	public float touchWait;
	public float fadeOutWait;
	public float fadeWait;
	public float fadeInWait;
	public float oneShotWait;
	public float textActionWait;
	public float textShowWait;
	public float skillActionWait;

	public GameObject MisangaContainer=null;

	/// <summary>
	/// A far-off position, so the effect camera and the fireworks render apart from other content.
	/// Fireworks are scattered within ±2.5 of this x and y.
	/// </summary>
	private readonly Vector3 EFFECT_CAMERA_POS = new Vector3(-1000, -1000, -7.5f);

	private GameObject effectCamera;
	private IkuseiKakuseiEffectContents3D contents3d;
	/// <summary>
	/// Switches OnClick from skip mode to finish mode. It is set only at the end of the success
	/// branch or the final failure branch.
	/// </summary>
	private bool actionFinished=false;
	/// <summary>
	/// Polled every frame by _createFirework and _actionFailure. Each of them resets it to false on
	/// entry, so a tap before that point does not count.
	/// </summary>
	private bool isFinish;
	
	/// <summary>
	/// Resting height of the text, captured in Awake so TouchRetryYesButton can put the text back
	/// after it was moved to y 350.
	/// </summary>
	private float textContainer_y;
	/// <summary>
	/// Number of accepted retries. It is compared with Skill_syuutoku_retry_count_max, passed to
	/// RetrySkillSyuutoku, and decremented when the result code is 10.
	/// </summary>
	private int retryCount;

	/// <summary>
	/// These are the waits _action2 actually uses. OnClick zeroes them to skip, and
	/// OnSkillSyuutokuFinish restores them from the originals so a retry replays at full timing.
	/// </summary>
	private float oneShotWait_temp;
	private float textActionWait_temp;
	private float textShowWait_temp;
	private float skillActionWait_temp;

	//スキルではなくTC
	private string skill_name_text = "スキル";
	/// <summary>
	/// The two name texts are inserted into the retry popup messages; the remaining values restyle
	/// the panel in SetTeamColorInfo.
	/// </summary>
	private string team_color_name_text = "チームカラー";
	private string skill_name_sprite_name = "PL_profile_skill_text_teamcolor";
	Color base_color_l = new Color(1, 1, 0, 1);
	Color base_color_r = new Color(1, 1, 0, 0.5019608f);
	private float skill_name_offset = -104f;
	private float skill_name_scale = 123f;
	
	/// <summary>
	/// Passed to RetrySkillSyuutoku: 1 on the GB path, 0 when membership info allows a free retry.
	/// ShowRetryPopup sets it before opening any popup.
	/// </summary>
	int useItem = 1;						//ガチャチケットでのリトライ
	
	private void Awake(){
		// Existing models are cleared before this effect builds its own base and partner models.
		ModelManager.Instance.DeleteAllModel ();
		textContainer_y = textContainer.transform.localPosition.y;
		retryCount = 0;
		// The originals are copied here so that OnSkillSyuutokuFinish can restore the _temp values
		// after a skip zeroed them.
		oneShotWait_temp = oneShotWait;
		textActionWait_temp = textActionWait;
		textShowWait_temp = textShowWait;
		skillActionWait_temp = skillActionWait;
	}

	private void Start(){
		effectCamera = GameObject.Instantiate( effectCameraPrefab, EFFECT_CAMERA_POS, Quaternion.identity ) as GameObject;
		var effectCameraComp = effectCamera.GetComponent<Camera>();
		// Clearing depth only, at depth 6, lets this camera draw over cameras of lower depth
		// without wiping them; _createFirework later raises it to 8.
		effectCameraComp.clearFlags = CameraClearFlags.Depth;
		effectCameraComp.depth = 6;
		viewportAdjuster.SetCameraViewport( effectCamera );
		// The 3D contents are placed far above the origin; their own camera3D renders them and
		// gets the same viewport fit as the effect camera.
		var contents3dObj = GameObject.Instantiate( contents3dPrefab, new Vector3(0, 1000, 0), Quaternion.identity ) as GameObject;
		contents3d = contents3dObj.GetComponent<IkuseiKakuseiEffectContents3D>();
		viewportAdjuster.SetCameraViewport( contents3d.camera3D );	//3DBGや選手を表示するカメラ

		AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT);
		AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG);

		// Started here rather than in Action so the waiting popup closes even if Action is
		// delayed.
		StartCoroutine( WaitPopup() );
	}

	private IEnumerator WaitPopup()
	{
		// After 0.7 seconds, closes a waiting popup found by its clone name; if none exists,
		// nothing happens.
		yield return new WaitForSeconds( 0.7f );

		GameObject go = GameObject.Find( "ui_popup_waiting(Clone)" );
		if (null != go) {
			ui_popup_waiting w = go.GetComponent<ui_popup_waiting>();
			if( null != w )
			{
				w.Close( );
			}
		}
	}

	private void OnDestroy(){
		// Both objects were instantiated in Start without a parent, so they must be destroyed here
		// or they would outlive this effect.
		if(effectCamera != null){
			GameObject.Destroy(effectCamera);
		}
		if(contents3d != null){
			GameObject.Destroy(contents3d.gameObject);
		}
		
		if(onFinish != null){
			onFinish();
		}
	}
	
	/// <summary>
	/// Chooses the panel content and the intro. For example, with partner ids where only the second
	/// is a misanga, the loop stops at that id and the misanga intro runs; with an empty array the
	/// standard intro runs.
	/// </summary>
	public void Action(int[] partnerPlayerIds)
	{
		LdbMyPlayer l = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// The base player's master id is resolved from the management id stored in LdbMyPlayer;
		// the same lookup is repeated in each coroutine and in ShowRetryPopup.
		int base_ply_mst_id = l.GetPlayerByMngId(l.Skill_syuutoku_base_mng_id).player_id;
		PlayerMasterAsset ply_mst = PlayerMasterManager.Instance.Get(base_ply_mst_id);
		// Master position 6 selects team colour data instead of skill master data.
		if (6 == ply_mst.position)
		{
			//チームカラー
			SetTeamColorInfo(LDBManager.Instance.GetTable<LdbMyPlayer>().Skill_syuutoku_skill_id);
		}
		else
		{
			SetSkillInfo(LDBManager.Instance.GetTable<LdbMyPlayer>().Skill_syuutoku_skill_id);
		}

		bool ismisanga = false;
		foreach( int id in partnerPlayerIds )
		{
			if( ModelManager.IsMisanga(id) )
			{
				ismisanga = true;
				break;
			}
		}

		if( !ismisanga )
		{
			StartCoroutine("_action", partnerPlayerIds);
		}
		else
		{
			StartCoroutine("_misanga_action", partnerPlayerIds);
		}
	}
	
	/// <summary>
	/// Standard intro. It builds the base and partner models, then runs timed phases:
	/// beforeTouchWait; touch effect, black mask and flash for touchWait; fade to opaque over
	/// fadeOutWait; partners and effect hidden while covered; base switched to idle; hold fadeWait;
	/// fade back over fadeInWait; then _action2.
	/// </summary>
	private IEnumerator _action(int[] partnerPlayerIds)
	{
		while( contents3d == null ) yield return null;
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		PlayerModelTextureManager pmtm = GetComponent<PlayerModelTextureManager>();
		Animation anim = null;
		int base_ply_mst_id = lmp.GetPlayerByMngId(lmp.Skill_syuutoku_base_mng_id).player_id;
		// The variant is checked in a fixed order: EX model first, then head coach or coach for
		// head coach, then the regular model. The hide loop below uses the same order, so it
		// deactivates the same object it activated.
		if( ModelManager.IsExModelPlayer(base_ply_mst_id) )
		{
			contents3d.basePlayerEX.SetActive( true );
			contents3d.basePlayerEX.GetComponent<PlayerModelObject>().Init(base_ply_mst_id, pmtm);

			AnimationClip ac = MotionDataManager.Instance.GetClip( "SCE_CHNG_001_01_MN1", false );
			anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();
			// EX models get the clip added at runtime. AlwaysAnimate keeps it playing even when
			// the renderers are culled.
			if( null != ac && null != anim )
			{
				anim.AddClip( ac, ac.name );
				anim.wrapMode = WrapMode.Loop;
				anim.cullingType = AnimationCullingType.AlwaysAnimate;
				anim.Play( "SCE_CHNG_001_01_MN1" );
			}
		}
		else if( ModelManager.IsHeadCoach( base_ply_mst_id ) || ModelManager.IsCoachForHeadCoach( base_ply_mst_id ) )
		{
			contents3d.basePlayerHCO.SetActive( true );
			contents3d.basePlayerHCO.GetComponent<PlayerModelObject>().Init(base_ply_mst_id, pmtm);
		}
		else
		{
			contents3d.basePlayer.SetActive( true );
			contents3d.basePlayer.GetComponent<PlayerModelObject>().Init(base_ply_mst_id, pmtm);
		}
		// Partner slots are indexed in parallel with partnerPlayerIds, so each contents3d partner
		// array needs at least that many entries.
		for(int i = 0; i < partnerPlayerIds.Length; ++i)
		{
			if( ModelManager.IsExModelPlayer(partnerPlayerIds[i]) )
			{
				contents3d.partnerPlayersEX[i].SetActive( true );
				contents3d.partnerPlayersEX[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm);

				AnimationClip ac = MotionDataManager.Instance.GetClip( "SCE_CHNG_001_01_MN2", false );
				anim = contents3d.partnerPlayersEX[i].GetComponentInChildren<Animation>();
				if( null != ac && null != anim )
				{
					anim.AddClip( ac, ac.name );
					anim.wrapMode = WrapMode.Loop;
					anim.cullingType = AnimationCullingType.AlwaysAnimate;
					anim.Play( "SCE_CHNG_001_01_MN2" );
				}
			}
			else if( ModelManager.IsHeadCoach( partnerPlayerIds[i] ) || ModelManager.IsCoachForHeadCoach( partnerPlayerIds[i] ) )
			{
				contents3d.partnerPlayersHCO[i].SetActive( true );
				contents3d.partnerPlayersHCO[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm);
			}
			else
			{
				contents3d.partnerPlayers[i].SetActive( true );
				contents3d.partnerPlayers[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm);
			}
		}

		// Released only after every model has been initialised.
		PlayerModelHeadManager.Instance.Release();

		contents3d.InitAuraEffect();
		contents3d.InitOneShotAuraEffect();
		viewportAdjuster.SetParticleSystemSize( contents3d.auraEffect );
		viewportAdjuster.SetParticleSystemSize( contents3d.oneShotAuraEffect );
		
		// The one-shot aura stays off until _action2 toggles it on.
		contents3d.oneShotAuraEffect.SetActive( false );
		
		float delta = 0;
		// Each phase adds Time.deltaTime once per frame. Because the test is <=, a zero wait still
		// costs one frame: delta starts at 0, passes, yields, and then exceeds 0.
		while(delta <= beforeTouchWait){
			yield return null;
			delta += Time.deltaTime;
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectTouch);
		
		Transform eff_No28 = effectCamera.transform.Find("eff_No28");
		if( eff_No28 != null ) {
			eff_No28.gameObject.SetActive(true);
			eff_No28.transform.localPosition = new Vector3(0.0f, 0.2f, 1.8f);
		}
		
		blackMask.SetActive(true);
		
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectFlash);
	
			delta = 0;
			while(delta <= touchWait){
				yield return null;
				delta += Time.deltaTime;
			}
		}
		
		// iTween calls SetAlpha on the fade object each update, taking it from 0 to 1 linearly.
		// The partners are hidden only after this wait, while the screen is covered.
		iTween.ValueTo(fade, iTween.Hash("time", fadeOutWait, "from", 0.0f, "to", 1.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		
		delta = 0;
		while(delta <= fadeOutWait){
			yield return null;
			delta += Time.deltaTime;
		}
		for(int i = 0; i < partnerPlayerIds.Length; ++i)
		{
			if( ModelManager.IsExModelPlayer(partnerPlayerIds[i]) )
			{
				contents3d.partnerPlayersEX[i].SetActive( false );
			}
			else if( ModelManager.IsHeadCoach( partnerPlayerIds[i] ) || ModelManager.IsCoachForHeadCoach( partnerPlayerIds[i] ) )
			{
				contents3d.partnerPlayersHCO[i].SetActive( false );
			}
			else
			{
				contents3d.partnerPlayers[i].SetActive( false );
			}
		}
		
		eff_No28.gameObject.SetActive(false);
		
		blackMask.SetActive(false);

		anim = null;
		// Only the EX branch adds P_IDLE_XF here; the other variants rely on their Animation
		// already holding that clip.
		if( ModelManager.IsExModelPlayer(base_ply_mst_id) )
		{
			anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();
			AnimationClip ac = MotionDataManager.Instance.GetClip( "P_IDLE_XF", false );
			if( null != ac && null != anim )
			{
				anim.AddClip( ac, ac.name );
			}
		}
		else if( ModelManager.IsHeadCoach( base_ply_mst_id ) || ModelManager.IsCoachForHeadCoach( base_ply_mst_id ) )
		{
			anim = contents3d.basePlayerHCO.GetComponent<Animation>();
		}
		else
		{
			anim = contents3d.basePlayer.GetComponent<Animation>();
		}
		anim.wrapMode = WrapMode.Loop;
		// StopAll ends the looping clip started earlier, so only the idle clip plays.
		anim.Play( "P_IDLE_XF", PlayMode.StopAll );
		
		contents3d.auraEffect.transform.localPosition = Vector3.zero;
		
		delta = 0;
		while(delta <= fadeWait){
			yield return null;
			delta += Time.deltaTime;
		}
		
		iTween.ValueTo(fade, iTween.Hash("time", fadeInWait, "from", 1.0f, "to", 0.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		
		delta = 0;
		while(delta <= fadeInWait){
			yield return null;
			delta += Time.deltaTime;
		}
		
		// Deactivated once fully transparent so it no longer sits over the scene.
		fade.SetActive(false);
		
		contents3d.auraEffect.SetActive( false );
		contents3d.oneShotAuraEffect.transform.localPosition = Vector3.zero;
		StartCoroutine("_action2");
	}

	/// <summary>
	/// Misanga intro. The fade is set opaque instantly and faded out over fadeOutWait, then only
	/// the base model is built and set to idle. After a fade over fadeInWait, the misanga sprite
	/// drops in and shrinks away, and the flash effect plays before _action2 starts.
	/// </summary>
	private IEnumerator _misanga_action(int[] partnerPlayerIds)
	{
		while( contents3d == null ) yield return null;
		contents3d.auraEffect.SetActive( false );

		iTween.ValueTo(fade, iTween.Hash("time", 0, "from", 0.0f, "to", 1.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		while( contents3d == null ) yield return null;
		iTween.ValueTo(fade, iTween.Hash("time", fadeOutWait, "from", 1.0f, "to", 0.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		
		float delta = 0;
		while(delta <= fadeOutWait){
			yield return null;
			delta += Time.deltaTime;
		}

		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		PlayerModelTextureManager pmtm = GetComponent<PlayerModelTextureManager>();
		Animation anim = null;
		int base_ply_mst_id = lmp.GetPlayerByMngId(lmp.Skill_syuutoku_base_mng_id).player_id;
		if( ModelManager.IsExModelPlayer(base_ply_mst_id) )
		{
			contents3d.basePlayerEX.SetActive( true );
			contents3d.basePlayerEX.GetComponent<PlayerModelObject>().Init(base_ply_mst_id, pmtm);
			anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();

			AnimationClip ac = MotionDataManager.Instance.GetClip( "P_IDLE_XF", false );
			if( null != ac && null != anim )
			{
				anim.AddClip( ac, ac.name );
			}
		}
		else if( ModelManager.IsHeadCoach( base_ply_mst_id ) || ModelManager.IsCoachForHeadCoach( base_ply_mst_id ) )
		{
			contents3d.basePlayerHCO.SetActive( true );
			contents3d.basePlayerHCO.GetComponent<PlayerModelObject>().Init( base_ply_mst_id, pmtm );
			anim = contents3d.basePlayerHCO.GetComponent<Animation>();
		}
		else
		{
			contents3d.basePlayer.SetActive( true );
			contents3d.basePlayer.GetComponent<PlayerModelObject>().Init( base_ply_mst_id, pmtm );
			anim = contents3d.basePlayer.GetComponent<Animation>();
		}

		anim.wrapMode = WrapMode.Loop;
		anim.Play( "P_IDLE_XF", PlayMode.StopAll );

		PlayerModelHeadManager.Instance.Release();

		contents3d.InitAuraEffect();
		contents3d.InitOneShotAuraEffect();
		viewportAdjuster.SetParticleSystemSize( contents3d.auraEffect );
		viewportAdjuster.SetParticleSystemSize( contents3d.oneShotAuraEffect );
		
		contents3d.oneShotAuraEffect.SetActive( false );

		iTween.ValueTo(fade, iTween.Hash("time", fadeInWait, "from", 1.0f, "to", 0.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));

		delta = 0;
		while(delta <= fadeInWait){
			yield return null;
			delta += Time.deltaTime;
		}
		
		fade.SetActive(false);

		{
			// This path needs MisangaContainer assigned with a child named "Sprite"; the field
			// defaults to null.
			GameObject goMisanga = MisangaContainer.transform.Find("Sprite").gameObject;
			UISprite usp = goMisanga.GetComponent<UISprite>();
			if( null != usp )
			{
				// partnerPlayerIds[0] exists here because Action takes this path only when some id
				// is a misanga. Only the first id picks the sprite, even when the misanga was
				// found at a later index.
				if( ModelManager.IsExMisanga(partnerPlayerIds[0]) )
				{
					usp.spriteName = "PL_icon_img_eg_misanga_02";
				}
				else
				{
					usp.spriteName = "PL_icon_img_eg_misanga_01";
				}
			}

			goMisanga.SetActive(true);

			// Drops to local (0, -21) in 0.3 s and holds until 0.8 s. It then moves and scales
			// toward zero over 1.5 s, using an overload given no islocal option; the 1.3 s wait
			// ends before those tweens finish.
			iTween.MoveTo( goMisanga, iTween.Hash("x",0f,"y",-21f,"time",0.3f,"isLocal",true) );

			delta = 0;
			while(delta <= 0.8f)
			{
				yield return null;
				delta += Time.deltaTime;
			}

			iTween.MoveTo( goMisanga, new Vector3(0f,0f), 1.5f );
			iTween.ScaleTo( goMisanga, new Vector3(0f,0f), 1.5f );
			
			delta = 0;
			while(delta <= 1.3f){
				yield return null;
				delta += Time.deltaTime;
			}
		}

		Transform eff_No28 = effectCamera.transform.Find("eff_No28");
		if( eff_No28 != null ) {
			eff_No28.gameObject.SetActive(true);
			eff_No28.transform.localPosition = new Vector3(0.0f, 0.0f, 1.8f);
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectFlash);

		contents3d.auraEffect.SetActive( false );
		contents3d.oneShotAuraEffect.transform.localPosition = Vector3.zero;
		StartCoroutine("_action2");
	}

	/// <summary>
	/// Result phase, also replayed after each retry. Turning the one-shot aura off and on restarts
	/// it every time.
	/// </summary>
	private IEnumerator _action2(){
		
		contents3d.oneShotAuraEffect.SetActive(false);
		contents3d.oneShotAuraEffect.SetActive(true);
		SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlash);
		
		float delta = 0;
		while(delta <= oneShotWait_temp){
			yield return null;
			delta += Time.deltaTime;
		}

		LdbMyPlayer l = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// Success or failure is read from LdbMyPlayer, so a retry shows whatever result
		// RetrySkillSyuutoku produced.
		if(l.IsSkillSyuutokuSucceeded()){
			int base_ply_mst_id = l.GetPlayerByMngId(l.Skill_syuutoku_base_mng_id).player_id;
			// The success sprite changes only when ModelManager reports a head coach; Action's
			// panel choice uses position 6 instead.
			if (ModelManager.IsHeadCoach(base_ply_mst_id))
			{
				//TeamColor
				successBase.spriteName = "shutoku_text_teamcolor-shutoku";
			}
			//success
			successText.SetActive(true);
			// ScaleFrom starts the text at 10 times its size and shrinks it into place over
			// textActionWait_temp.
			iTween.ScaleFrom( textContainer, iTween.Hash( "time", textActionWait_temp, "x", 10, "y", 10, "islocal", true ) );
			delta = 0;
			while(delta <= textActionWait_temp){
				yield return null;
				delta += Time.deltaTime;
			}
			
			SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDark);

			delta = 0;
			while(delta <= textShowWait_temp){
				yield return null;
				delta += Time.deltaTime;
			}

			skillContainer.SetActive(true);
			// The panel slides in from SCREEN_WIDTH to the right of its resting x.
			iTween.MoveFrom( skillContainer, iTween.Hash( "time", skillActionWait_temp, "x", UiConfig.SCREEN_WIDTH, "islocal", true ) );
			delta = 0;
			while(delta <= skillActionWait_temp){
				yield return null;
				delta += Time.deltaTime;
			}
			
			StartCoroutine("_createFirework");
			// Set after the fireworks start, so the next tap ends the fireworks loop.
			actionFinished = true;
		}
		else{
			//failure
			failureText.SetActive(true);
			// Starting y is half of (screen height + text height), just above the top edge. For
			// example, a screen 1136 high and text 200 high give (1136 + 200) × 0.5 = 668; the
			// text then bounces down to rest.
			float y = (UiConfig.SCREEN_HEIGHT + NGUIMath.CalculateRelativeWidgetBounds(textContainer.transform).size.y) * 0.5f;
			iTween.MoveFrom( textContainer, iTween.Hash( "time", textActionWait_temp, "y", y, "islocal", true, "easetype", iTween.EaseType.easeOutBounce ) );
			delta = 0;
			while(delta <= textActionWait_temp){
				yield return null;
				delta += Time.deltaTime;
			}
			
			SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonRetire);

			delta = 0;
			while(delta <= textShowWait_temp){
				yield return null;
				delta += Time.deltaTime;
			}

			// A max of -1 means unlimited retries. Otherwise, with a max of 2, retries are offered
			// while retryCount is 0 or 1, and a third failure shows the final panel.
			bool enableRetry = (LDBManager.Instance.GetTable<LdbMyPlayer>().Skill_syuutoku_retry_count_max == -1 || retryCount < LDBManager.Instance.GetTable<LdbMyPlayer>().Skill_syuutoku_retry_count_max);
			if(enableRetry){
				// The text moves up to y 350 before the popup opens. actionFinished stays false,
				// so taps while the popup is up still act as a skip.
				iTween.MoveTo( textContainer, iTween.Hash( "time", textActionWait_temp, "y", 350, "islocal", true ) );
				delta = 0;
				while(delta <= textActionWait_temp){
					yield return null;
					delta += Time.deltaTime;
				}
				ShowRetryPopup();
			}
			else{
				// Setting z to -3 changes where the background sits in depth for the failure
				// panel.
				skillBackground.transform.localPosition = new Vector3(skillBackground.transform.localPosition.x, skillBackground.transform.localPosition.y, -3);
				skillContainer.SetActive(true);
				// The panel rises from the text's current y while SetPanelAlpha fades it from 0 to
				// 1 over the same time.
				iTween.MoveFrom( skillContainer, iTween.Hash( "time", skillActionWait_temp, "y", textContainer.transform.localPosition.y, "islocal", true ) );
				iTween.ValueTo( skillContainer, iTween.Hash( "time", skillActionWait_temp, "from", 0, "to", 1, "onupdatetarget", skillContainer, "onupdate", "SetPanelAlpha" ) );
				delta = 0;
				while(delta <= skillActionWait_temp){
					yield return null;
					delta += Time.deltaTime;
				}
				
				StartCoroutine("_actionFailure");
				actionFinished = true;
			}
		}
	}
	
	/// <summary>
	/// Raising the camera depth to 8 puts it above more cameras. A firework spawns at a random
	/// offset around EFFECT_CAMERA_POS every 0.2 to 0.5 s, each carrying a Deleter, until a tap
	/// sets isFinish. This object is then destroyed, which fires onFinish.
	/// </summary>
	private IEnumerator _createFirework(){
		effectCamera.GetComponent<Camera>().depth = 8;
		
		isFinish = false;
		while(!isFinish){
			GameObject firework = GameObject.Instantiate( fireworkEffectPrefab ) as GameObject;
			float x = Random.Range(-2.5f, 2.5f) + EFFECT_CAMERA_POS.x;
			float y = Random.Range(-2.5f, 2.5f) + EFFECT_CAMERA_POS.y;
			firework.transform.localPosition = new Vector3(x, y, 0);
			firework.AddComponent<Deleter>();
			float waitTime = Random.Range(0.2f, 0.5f);
			yield return new WaitForSeconds(waitTime);
		}
		GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// Waits for a tap, then slides the panel below the screen. It uses the original
	/// skillActionWait, which OnClick never zeroes, so this exit always plays at full length.
	/// </summary>
	private IEnumerator _actionFailure(){
		isFinish = false;
		while(!isFinish){
			yield return null;
		}
		
		iTween.MoveTo( skillContainer, iTween.Hash( "time", skillActionWait, "y", -UiConfig.SCREEN_HEIGHT, "islocal", true, "easetype", iTween.EaseType.easeOutQuad ) );
		yield return new WaitForSeconds( skillActionWait );
		GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// Tapping before the end zeroes the waits; running delta loops re-check their limit each frame
	/// and exit on the next frame. iTween tweens already started keep their own durations.
	/// </summary>
	private void OnClick(){
		if(actionFinished){
			isFinish = true;
		}
		else{
			beforeTouchWait = 0;
			touchWait = 0;
			fadeOutWait = 0;
			fadeWait = 0;
			fadeInWait = 0;
			oneShotWait_temp = 0;
			textActionWait_temp = 0;
			textShowWait_temp = 0;
			skillActionWait_temp = 0;
		}
	}
	
	/// <summary>
	/// Nothing opens without a SeqBase parent. For an expired premium member whose older info has
	/// larn_retry 1, the expired warning opens instead. Otherwise current info decides: null or
	/// larn_retry 0 takes the GB path, larn_retry 1 offers a free retry, and any other value opens
	/// no popup.
	/// </summary>
	private void ShowRetryPopup(){
		SeqBase seq = NGUITools.FindInParents<SeqBase>(gameObject);
		if(seq != null){
			LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
			LdbMyPlayer ldbMyplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
			//スキル習得に失敗
			string skill_name = skill_name_text;
			int base_ply_mst_id = ldbMyplayer.GetPlayerByMngId(ldbMyplayer.Skill_syuutoku_base_mng_id).player_id;
			PlayerMasterAsset ply_mst = PlayerMasterManager.Instance.Get(base_ply_mst_id);
			if (6 == ply_mst.position)
			{
				//チームカラー
				skill_name = team_color_name_text;
			}

			LdbUser.PREMIUM_MEMBERSHIP_INFO mbr = null;
			
			if(ldbUser.GetUserPremiumMemberType(true) == LdbUser.PremiumMemberType.EXPIRED){
				mbr = ldbUser.GetUserPremiumMemberShipInfo(false);
				if(mbr != null){
					if(mbr.larn_retry == 1){
						ShowPremiummemberExpired();
						return;
					}
				}
			}
			
			useItem = 1;

			mbr = ldbUser.GetUserPremiumMemberShipInfo(true);
			if(mbr == null || mbr.larn_retry == 0){
				useItem = 1;	//GB
				// With Golden_ball at or above the retry cost, a confirm popup opens; otherwise
				// the popup offers to buy GB.
				if(ldbUser.Golden_ball >= ldbMyplayer.Use_GB_for_skill_syuutoku_retry){
					//ガチャチケット使用不可
					GameObject ui_popup_message_yesno = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, transform.localPosition.z - 5), seq);
					ui_popup_message_yesno.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
					// Shows the balance before and after, wrapped in colour tags. For example, a
					// balance of 50 and a cost of 10 display 50 → 40.
					ui_popup_message_yesno.GetComponent<ui_popup_message_yesno>().SetMessage("GBを消費してもう一度\n" + skill_name + "習得に挑戦できます。\n\n所持数 " + ldbUser.Golden_ball + " → [FF0000]" + (ldbUser.Golden_ball - ldbMyplayer.Use_GB_for_skill_syuutoku_retry) + "[FFFFFF]\n\nリトライしますか?");
					// The yes handler is named by a string, so renaming TouchRetryYesButton means
					// updating this string too.
					ui_popup_message_yesno.GetComponent<YesNoButtonPopup>().target = gameObject;
					ui_popup_message_yesno.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchRetryYesButton";
					ui_popup_message_yesno.GetComponent<ResizePopup>().SizeToFit();
				}
				else{
					GameObject ui_popup_message_yesno = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, transform.localPosition.z - 5), seq);
					ui_popup_message_yesno.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
					// The shortfall is cost minus balance; for example, a cost of 10 and a balance
					// of 3 show 7.
					ui_popup_message_yesno.GetComponent<ui_popup_message_yesno>().SetMessage("GBを消費してもう一度\n" + skill_name+ "習得に挑戦できます。\n\nGB所持数が[FF0000]" + (ldbMyplayer.Use_GB_for_skill_syuutoku_retry - ldbUser.Golden_ball) + "個不足[FFFFFF]しています。\nGBを購入しますか？\n(購入しない場合はリトライできません)");
					ui_popup_message_yesno.GetComponent<YesNoButtonPopup>().target = gameObject;
					ui_popup_message_yesno.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfGBYesButton";
					ui_popup_message_yesno.GetComponent<ResizePopup>().SizeToFit();
				}
			}
			else if(mbr.larn_retry == 1){
				//ガチャチケット使用可能
				useItem = 0;	//チケット
				
				GameObject ui_popup_message_yesno = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, transform.localPosition.z - 5), seq);
				ui_popup_message_yesno.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
				ui_popup_message_yesno.GetComponent<ui_popup_message_yesno>().SetMessage("プレミアムパス特典にて、ＧＢを消費せず\n無料でリトライすることができます。\n\nリトライしますか?");
				ui_popup_message_yesno.GetComponent<YesNoButtonPopup>().target = gameObject;
				ui_popup_message_yesno.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchRetryYesButton";
				ui_popup_message_yesno.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}
	
	/// <summary>
	/// retryCount is incremented before the request, which is why error 10 rolls it back. The
	/// callback is registered before RetrySkillSyuutoku so the result is not missed.
	/// </summary>
	private void TouchRetryYesButton(){
		++retryCount;
		// Stops the upward move and restores the Awake height so the replayed _action2 animates
		// from the normal position.
		iTween.Stop( textContainer );
		failureText.SetActive(false);
		Vector3 v = textContainer.transform.localPosition;
		v.y = textContainer_y;
		textContainer.transform.localPosition = v;
		LdbMyPlayer l = LDBManager.Instance.GetTable<LdbMyPlayer>();
		l.onSkillSyuutokuFinish = OnSkillSyuutokuFinish;
		l.RetrySkillSyuutoku(retryCount,useItem);
	}
	
	/// <summary>
	/// Opens the GB shop; its button calls ShowRetryPopup again, which re-reads the balance.
	/// </summary>
	private void TouchLackOfGBYesButton(){
		SeqBase seq = NGUITools.FindInParents<SeqBase>(gameObject);
		if(seq != null){
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_shop", new Vector3(0, 0, transform.localPosition.z - 5), seq);
			go.GetComponent<ui_popup_shop>().Init(ui_shop_GB.ShopType.GbShop);
			go.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
			go.GetComponent<OneButtonPopup>().onTouchButton = ShowRetryPopup;
		}
	}
	
	/// <summary>
	/// Resets the premium info, then re-runs ShowRetryPopup so the popup choice follows the reset
	/// state.
	/// </summary>
	private void TouchBuyPremiumPassNoButton(){
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		ldbUser.ResetUserPremiumInfo();
		ShowRetryPopup();
	}

	/// <summary>
	/// Opens the membership shop; closing it goes through OnFinishShopPopup back to ShowRetryPopup.
	/// </summary>
	private void TouchBuyPremiumPassYesButton(){
		SeqBase seq = NGUITools.FindInParents<SeqBase>(gameObject);
		if(seq != null){
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_shop", new Vector3(0, 0, transform.localPosition.z - 5), seq);
			go.GetComponent<ui_popup_shop>().Init(ui_shop_GB.ShopType.MemberShip);
			go.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
			go.GetComponent<OneButtonPopup>().onTouchButton = OnFinishShopPopup;
		}
	}
	
	private void OnFinishShopPopup(){
		ShowRetryPopup();
	}
	
	/// <summary>
	/// Result code 10 leads to the expired-pass popup, any other nonzero code to a communication
	/// error popup that destroys this object, and 0 restores full timing and replays _action2.
	/// </summary>
	private void OnSkillSyuutokuFinish(){
		LdbMyPlayer l = LDBManager.Instance.GetTable<LdbMyPlayer>();
		if(l.Skill_syuutoku_res_error == 10){
			//再チャレンジの確認ポップアップ中にプレミアムパスの有効期限が切れた
			if (0 < retryCount)
			{
				//↑リトライならばリトライカウントを戻す
				--retryCount;
			}
			ShowPremiummemberExpired();
		}else if(l.Skill_syuutoku_res_error != 0){
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), IKB_MainSetting.Instance);
			go.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
			go.GetComponent<ui_popup_message>().message.text = "通信が正しく完了しませんでした";
			go.GetComponent<ui_popup_message>().SetTitle("通信失敗", false, 0);
			go.GetComponent<OneButtonPopup>().onTouchButton = OnCloseErrorPopup;
			go.GetComponent<ResizePopup>().SizeToFit();
		}else{
			oneShotWait_temp = oneShotWait;
			textActionWait_temp = textActionWait;
			textShowWait_temp = textShowWait;
			skillActionWait_temp = skillActionWait;
			StartCoroutine("_action2");
		}
	}
	
	private void OnCloseErrorPopup(){
		Destroy(gameObject);
	}
	
	private void TouchNoButton(){
		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Fits the labels by squeezing only the x scale. For example, an x scale of 24 and a relative
	/// width of 15 give 360, which is above 290, so the scale becomes 24 × 290 / 360 ≈ 19.33; y is
	/// left unchanged. Descriptions are capped at 574 the same way. A null icon name hides the
	/// icon.
	/// </summary>
	private void SetSkillInfo( int skill_id ) {
		LdbSkillMaster lsm = LDBManager.Instance.GetTable<LdbSkillMaster>();
		var skillData = lsm.GetSkill(skill_id);
		skillNameLabel.text = skillData.name;
		skillDescriptionLabel.text = skillData.description;
		
		Vector3 enterpriseSummaryScale = skillNameLabel.transform.localScale;
		if( 290f < enterpriseSummaryScale.x * skillNameLabel.relativeSize.x ) {
			float magnify = 290f / ( enterpriseSummaryScale.x * skillNameLabel.relativeSize.x );
			enterpriseSummaryScale.x = enterpriseSummaryScale.x * magnify;
			skillNameLabel.transform.localScale = enterpriseSummaryScale;
		}
		
		enterpriseSummaryScale = skillDescriptionLabel.transform.localScale;
		if( 574f < enterpriseSummaryScale.x * skillDescriptionLabel.relativeSize.x ) {
			float magnify = 574f / ( enterpriseSummaryScale.x * skillDescriptionLabel.relativeSize.x );
			enterpriseSummaryScale.x = enterpriseSummaryScale.x * magnify;
			skillDescriptionLabel.transform.localScale = enterpriseSummaryScale;
		}
		
		string iconSpriteName = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME) as string;
		if( iconSpriteName != null ) {
			skillIcon.spriteName = iconSpriteName;
			skillIcon.MakePixelPerfect();
		} else {
			skillIcon.enabled = false;
		}
	}
	
	/// <summary>
	/// Fills the panel from team colour data with the same width caps as SetSkillInfo, then swaps
	/// the name sprite, its x offset and x scale, and the background colours.
	/// </summary>
	private void SetTeamColorInfo(int id) {
		string name = UI_teamcolor_skill_datas.get_skill_data(id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
		string effect = UI_teamcolor_skill_datas.get_skill_data(id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
		string iconName = UI_teamcolor_skill_datas.get_skill_data(id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME) as string;
		skillNameLabel.text = name;
		skillDescriptionLabel.text = effect;
		Vector3 enterpriseSummaryScale = skillNameLabel.transform.localScale;
		if (290f < enterpriseSummaryScale.x * skillNameLabel.relativeSize.x)
		{
			float magnify = 290f / (enterpriseSummaryScale.x * skillNameLabel.relativeSize.x);
			enterpriseSummaryScale.x = enterpriseSummaryScale.x * magnify;
			skillNameLabel.transform.localScale = enterpriseSummaryScale;
		}
		enterpriseSummaryScale = skillDescriptionLabel.transform.localScale;
		if (574f < enterpriseSummaryScale.x * skillDescriptionLabel.relativeSize.x)
		{
			float magnify = 574f / (enterpriseSummaryScale.x * skillDescriptionLabel.relativeSize.x);
			enterpriseSummaryScale.x = enterpriseSummaryScale.x * magnify;
			skillDescriptionLabel.transform.localScale = enterpriseSummaryScale;
		}
		
		string iconSpriteName = iconName;
		if (iconSpriteName != null)
		{
			skillIcon.spriteName = iconSpriteName;
			skillIcon.MakePixelPerfect();
		}
		else
		{
			skillIcon.enabled = false;
		}

		//イメージ
		if(skillName != null){
			skillName.spriteName = skill_name_sprite_name;
			{
				Vector3 v = skillName.transform.localPosition;
				v.x = skill_name_offset;
				skillName.transform.localPosition = v;
			}
			{
				Vector3 v = skillName.transform.localScale;
				v.x = skill_name_scale;
				skillName.transform.localScale = v;
			}
		}
		else{
			skillName.enabled = false;
		}
		
		//カラー
		if(skillBackground_l != null){
			// Left background is opaque yellow; the right one is the same yellow at about half
			// alpha.
			skillBackground_l.color = base_color_l;
		}
		if(skillBackground_r != null){
			skillBackground_r.color = base_color_r;
		}
	}
	
	/// <summary>
	/// Opened from IKB_MainSetting.Instance rather than a SeqBase parent. Yes leads to the
	/// membership shop, and No resets premium info; both paths come back to ShowRetryPopup.
	/// </summary>
	private void ShowPremiummemberExpired(){
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -20), IKB_MainSetting.Instance);
		if(null != go){
			go.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
			go.GetComponent<ui_popup_message_yesno>().SetTitle("警告",0,0,true);
			go.GetComponent<ui_popup_message_yesno>().SetMessage("習得中にプレミアムパスの有効期限が切れました。\n継続してプレミアムパスを購入しますか？");
			go.GetComponent<YesNoButtonPopup>().target = gameObject;
			go.GetComponent<YesNoButtonPopup>().noFunctionName = "TouchBuyPremiumPassNoButton";
			go.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchBuyPremiumPassYesButton";
			go.GetComponent<ResizePopup>().SizeToFit();
		}
	}
}
