/*
 * Plays a full-screen effect for a player, then shows the parameters from the player's own master
 * record and from the record named by after_awake_id. Start creates an effect camera and a
 * separate 3D contents object. Action, called with the player and partner ids, builds both
 * parameter tables, works out the bonus pair and starts _wait. _wait waits for Start's contents,
 * activates one model per player in the matching slot and then runs _action, a timed sequence of
 * flashes, fades, model changes, text and fireworks that can end with a bonus popup. A click skips
 * the remaining waits or, once actionFinished is set, destroys the object, and OnDestroy then
 * removes the camera and contents and calls onFinish.
 */
using UnityEngine;
using System.Collections;

public class KakuseiEffect : MonoBehaviour
{
	public delegate void OnFinish();
	/// <summary>
	/// Called from OnDestroy, so it fires whenever this object is destroyed, whether by OnClick or
	/// otherwise.
	/// </summary>
	public OnFinish onFinish;
	
	/// <summary>
	/// Fits both cameras' viewports and the aura particle size to the screen.
	/// </summary>
	public ViewportAdjuster viewportAdjuster;
	
	public GameObject effectCameraPrefab;
	public GameObject contents3dPrefab;
	public GameObject fireworkEffectPrefab;
	
	public GameObject fade;
	public GameObject blackMask;
	
	public GameObject kakuseiText_Kaku;
	public GameObject kakuseiText_Sei;
	public GameObject kakuseiText_Exclamation;
	
	public GameObject beforeParameter;
	public GameObject afterParameter;
	public GameObject parameterArrow; 
	public GameObject studyParamUpPopupMask;
	

	/// <summary>
	/// Durations in seconds for each phase of _action; OnClick sets all of them to 0 to skip ahead.
	/// </summary>
	public float beforeTouchWait;
	public float touchWait;
	public float fadeOutWait;
	public float fadeWait;
	public float fadeInWait;
	public float textAppear;
	public float titleEffectWait;
	public float showParameterTiming;
	
	/// <summary>
	/// Created in Start and destroyed in OnDestroy; _action looks up its eff_No28 and eff_No30
	/// children.
	/// </summary>
	GameObject effectCamera;
	/// <summary>
	/// Null until Start runs; _wait polls for it before it touches any model.
	/// </summary>
	IkuseiKakuseiEffectContents3D contents3d;
	
	LdbMyPlayer.MyPlayer beforePlayer;
	int[] partnerPlayerIds;

	/// <summary>
	/// Set only at the end of _action, after any bonus popup closes; until then a click skips ahead
	/// instead of closing.
	/// </summary>
	bool actionFinished = false;
	bool isFinish = false;
	
	PlayerMasterAsset pma_before;
	PlayerMasterAsset pma_after;
	
	
	/// <summary>
	/// These stay 0 unless Action finds both master records and the player is a bonus player;
	/// _showTokkouBonusUp compares them.
	/// </summary>
	int tokkouBonusBefore ;
	int tokkouBonusAfter ;
	
	/// <summary>
	/// Position of the effect camera; fireworks are placed relative to this point.
	/// </summary>
	readonly Vector3 EFFECT_CAMERA_POS = new Vector3(-1000,-1000,-7.5f);
	
	void Awake()
	{
		// Deletes every model ModelManager holds before Start builds this effect's own models.
		ModelManager.Instance.DeleteAllModel();
	}

	
	void Start()
	{
		effectCamera = Instantiate(effectCameraPrefab, EFFECT_CAMERA_POS, Quaternion.identity) as GameObject;
		// A depth-only clear at depth 6 draws this camera over lower-depth cameras without wiping
		// their image; _action later raises the depth to 8.
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera.GetComponent<Camera>().depth = 6.0f;
		
		viewportAdjuster.SetCameraViewport(effectCamera);
		
		GameObject _contents3d = Instantiate(contents3dPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		contents3d = _contents3d.GetComponent<IkuseiKakuseiEffectContents3D>();
		
		viewportAdjuster.SetCameraViewport(contents3d.camera3D);
		
		Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_KAKUSEI_EFFECT);
		Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG);
		
		StartCoroutine(WaitPopup());
	}
	
	/// <summary>
	/// Closes the scene's waiting popup, if one exists, 0.7 seconds after Start.
	/// </summary>
	IEnumerator WaitPopup()
	{
		yield return new WaitForSeconds(0.7f);
		
		GameObject go = GameObject.Find("ui_popup_waiting(Clone)");
		if(null != go)
		{
			ui_popup_waiting popup = go.GetComponent<ui_popup_waiting>();
			if(null != popup)
			{
				popup.Close();
			}
		}
	}
	
	/// <summary>
	/// Removes the root objects that Start created, then reports completion through onFinish.
	/// </summary>
	void OnDestroy()
	{
		if(effectCamera != null)
		{
			Destroy(effectCamera);
		}
		
		if(contents3d != null)
		{
			Destroy(contents3d.gameObject);
		}
		
		if(onFinish != null)
		{
			onFinish();
		}
	}
	
	/// <summary>
	/// beforePlayer supplies the id, bonus and studied_param; the after table reuses the same bonus
	/// and studied values with the after_awake_id master record.
	/// </summary>
	public void Action(LdbMyPlayer.MyPlayer _beforePlayer, int[] _partnerPlayerIds)
	{
		beforePlayer = _beforePlayer;
		partnerPlayerIds = _partnerPlayerIds;
		
		pma_before = PlayerMasterManager.Instance.Get(beforePlayer.player_id);

		if(pma_before != null)
		{
			// Position codes 0 and 6 set the isGK and isOP flags from the before record, and the
			// after table reuses both flags.
			bool isGK = (pma_before.position == 0);
			bool isOP = (pma_before.position == 6);
			LdbGame.PlayerParams param_before = new LdbGame.PlayerParams();
			param_before.shoot = pma_before.p2_shoot;
			param_before.dribble = pma_before.p2_dribble;
			param_before.pass = pma_before.p2_pass;
			param_before.tackle = pma_before.p2_tackle;
			param_before.passcut = pma_before.p2_passcut;
			param_before.saving = pma_before.p2_saving;
			param_before.highball = pma_before.p2_highball;
			param_before.pksave = pma_before.p2_pksave;
			param_before.feed = pma_before.p2_feed;
			param_before.response = pma_before.p2_response;
			param_before.stamina = pma_before.p2_stamina;
			param_before.power = pma_before.p2_power;
			param_before.speed = pma_before.p2_speed;
			param_before.offense = pma_before.p2_offense;
			param_before.defence = pma_before.p2_defence;
			param_before.costup = pma_before.cost_up;
			
			// The table is added as an NGUI child of beforeParameter and given its layer; _action
			// activates beforeParameter later.
			GameObject beforeTable = NGUITools.AddChild(beforeParameter, Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerParamTable") as GameObject);
			NGUITools.SetLayer(beforeTable, beforeParameter.layer);
			beforeTable.GetComponent<PlayerParamTable>().Init(beforePlayer.player_id, param_before, beforePlayer.bonus, beforePlayer.studied_param, isGK, isOP, Color.white, pma_before.rarity);
			
			
			// With no after record, no after table is built and both bonus values keep their
			// default of 0.
			pma_after = PlayerMasterManager.Instance.Get(pma_before.after_awake_id);
			

			if(pma_after != null)
			{
				LdbGame.PlayerParams param_after = new LdbGame.PlayerParams();
				param_after.shoot = pma_after.p2_shoot;
				param_after.dribble = pma_after.p2_dribble;
				param_after.pass = pma_after.p2_pass;
				param_after.tackle = pma_after.p2_tackle;
				param_after.passcut = pma_after.p2_passcut;
				param_after.saving = pma_after.p2_saving;
				param_after.highball = pma_after.p2_highball;
				param_after.pksave = pma_after.p2_pksave;
				param_after.feed = pma_after.p2_feed;
				param_after.response = pma_after.p2_response;
				param_after.stamina = pma_after.p2_stamina;
				param_after.power = pma_after.p2_power;
				param_after.speed = pma_after.p2_speed;
				param_after.offense = pma_after.p2_offense;
				param_after.defence = pma_after.p2_defence;
				param_after.costup = pma_after.cost_up;
				
				GameObject afterTable = NGUITools.AddChild(afterParameter, Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerParamTable") as GameObject);
				NGUITools.SetLayer(afterTable, afterParameter.layer);
				// Drawn in yellow, against white for the before table, with the after id and the
				// after record's rarity.
				afterTable.GetComponent<PlayerParamTable>().Init(pma_before.after_awake_id, param_after, beforePlayer.bonus, beforePlayer.studied_param, isGK, isOP, Color.yellow, pma_after.rarity);
				
				//特攻ボーナス
				LdbCompetition compdb = LDBManager.Instance.GetTable<LdbCompetition>();
				// The bonus is computed only when the current player is a bonus player. For
				// example, a level bonus of 10 plus a limit break bonus of 5 before, against 20
				// plus 5 after, gives 15 and 25, which later opens the popup.
				if (compdb.IsBonusPlayer(beforePlayer.player_id) == true)
				{
					//レベルボーナス
					int levelBonusBefore = compdb.GetBonusPlayerLevelBonusValue( beforePlayer.player_id, beforePlayer.level );
					// The after level bonus is taken at the after record's level_max rather than
					// the current level, while both limit break bonuses use
					// beforePlayer.bonus.offense.
					int levelBonusAfter  = compdb.GetBonusPlayerLevelBonusValue( pma_before.after_awake_id, pma_after.level_max );
					
					//限界突破ボーナス
					int limitBreakBonusBefore = ( compdb.IsBonusPlayer( beforePlayer.player_id ) == true ) ? compdb.GetBonusPlayerLimitBreakBonusValue( beforePlayer.player_id, beforePlayer.bonus.offense ) : 0;
					int limitBreakBonusAfter  = ( compdb.IsBonusPlayer( pma_before.after_awake_id ) == true ) ? compdb.GetBonusPlayerLimitBreakBonusValue( pma_before.after_awake_id, beforePlayer.bonus.offense ) : 0;
					
					//特攻ボーナス
					tokkouBonusBefore = levelBonusBefore + limitBreakBonusBefore;
					tokkouBonusAfter  = levelBonusAfter + limitBreakBonusAfter;
				}
				else
				{
					tokkouBonusBefore = 0;
					tokkouBonusAfter = 0;
					
				}
				
			}

		}
		
		
		
		// Models are set up in _wait rather than here because contents3d may not exist yet;
		// starting by name is also used for _action.
		StartCoroutine("_wait");
	}
	
	IEnumerator _wait()
	{
		// contents3d is assigned in Start, which may not have run when Action is called, so this
		// yields one frame at a time until it is set.
		while(contents3d == null)
			yield return null; // wait.
		
		PlayerModelTextureManager pmtm = this.GetComponent<PlayerModelTextureManager>();
		Animation a = null;
		
		// Each player goes into one of three model slots by type: EX models, head coach or coach
		// models, and regular models. Only EX models get an extra looping clip added here.
		if(ModelManager.IsExModelPlayer(beforePlayer.player_id))
		{
			contents3d.basePlayerEX.SetActive(true);
			contents3d.basePlayerEX.GetComponent<PlayerModelObject>().Init(beforePlayer.player_id, pmtm);
			
			AnimationClip ac = MotionDataManager.Instance.GetClip("SCE_CHNG_001_01_MN1");			
			a = contents3d.basePlayerEX.GetComponentInChildren<Animation>();

			if(ac != null && a != null)
			{
				a.AddClip(ac, ac.name);
				a.wrapMode = WrapMode.Loop;
				a.cullingType = AnimationCullingType.AlwaysAnimate;
				a.Play("SCE_CHNG_001_01_MN1");	
			}
			
		}
		else if(ModelManager.IsHeadCoach(beforePlayer.player_id) || ModelManager.IsCoachForHeadCoach(beforePlayer.player_id))
		{
			contents3d.basePlayerHCO.SetActive(true);
			contents3d.basePlayerHCO.GetComponent<PlayerModelObject>().Init(beforePlayer.player_id, pmtm);
		}
		else
		{
			contents3d.basePlayer.SetActive(true);
			contents3d.basePlayer.GetComponent<PlayerModelObject>().Init(beforePlayer.player_id, pmtm);
		}
		
		// Partner i uses slot i of whichever partner array matches its type, so the id array must
		// not be longer than those arrays.
		for(int i=0; i<partnerPlayerIds.Length; ++i)
		{
			a = null;
			
			if(ModelManager.IsExModelPlayer(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersEX[i].SetActive(true);
				contents3d.partnerPlayersEX[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm);			
				
				AnimationClip ac = MotionDataManager.Instance.GetClip("SCE_CHNG_001_01_MN2");				
				a = contents3d.partnerPlayersEX[i].GetComponentInChildren<Animation>();
				
				if(ac != null && a != null)
				{
					a.AddClip(ac, ac.name);
					a.wrapMode = WrapMode.Loop;
					a.cullingType = AnimationCullingType.AlwaysAnimate;
					a.Play("SCE_CHNG_001_01_MN2");	
				}
				
			}
			else if(ModelManager.IsHeadCoach(partnerPlayerIds[i]) || ModelManager.IsCoachForHeadCoach(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersHCO[i].SetActive(true);
				contents3d.partnerPlayersHCO[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm);

			}
			else
			{
				contents3d.partnerPlayers[i].SetActive(true);
				contents3d.partnerPlayers[i].GetComponent<PlayerModelObject>().Init(partnerPlayerIds[i], pmtm);
			}
		}
		
		// Called once, after every model above has been initialised.
		PlayerModelHeadManager.Instance.Release();
		 
		// The aura is created and then sized for the screen before the timed sequence starts.
		contents3d.InitAuraEffect();
		
		viewportAdjuster.SetParticleSystemSize(contents3d.auraEffect);
		
		StartCoroutine("_action");
	}
	
	IEnumerator _action()
	{
		// Each wait yields first and adds deltaTime afterwards, looping while d <= the duration. A
		// duration of 0 still costs one frame, and 0.5 seconds at 60 fps takes 31 frames.
		float d = 0.0f;
		while( d <= beforeTouchWait)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectTouch);
		
		// The touch flash is a child of the effect camera, placed 1.8 units along its local z, and
		// is shown together with blackMask.
		Transform eff_No28 = effectCamera.transform.Find("eff_No28");
		if(eff_No28 != null)
		{
			eff_No28.gameObject.SetActive(true);
			eff_No28.transform.localPosition = new Vector3(0.0f, 0.2f, 1.8f);
		}
		
		blackMask.SetActive(true);
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiEffectFlash);
		
		d = 0.0f;
		while(d <= touchWait)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		// iTween calls SetAlpha on fade with values from 0 to 1 over fadeOutWait; the loop below
		// waits the same time, so the screen is fully faded before the models change.
		iTween.ValueTo(fade, iTween.Hash("time", fadeOutWait, "from", 0.0f, "to", 1.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		
		d = 0.0f;
		while(d <= fadeOutWait)
		{
			yield return null;
			d += Time.deltaTime;
		}
		

		// 旧モデルのNULLセット
		for(int i=0; i<partnerPlayerIds.Length; ++i)
		{
			// While the screen is covered, hides each partner in the same slot _wait chose, using
			// the same type checks.
			if(ModelManager.IsExModelPlayer(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersEX[i].SetActive(false);
			}
			else if(ModelManager.IsHeadCoach(partnerPlayerIds[i]) || ModelManager.IsCoachForHeadCoach(partnerPlayerIds[i]))
			{
				contents3d.partnerPlayersHCO[i].SetActive(false);
			}
			else
			{
				contents3d.partnerPlayers[i].SetActive(false);
			}
		}
		
		eff_No28.gameObject.SetActive(false);
		blackMask.SetActive(false);
		
		// 新モデルのアニメーション変更
		Animation ani = null;
		// The base player switches to P_IDLE_XF. Only the EX model has the clip added here, so for
		// the other two types the clip must already be on their Animation.
		if(ModelManager.IsExModelPlayer(beforePlayer.player_id))
		{
			ani = contents3d.basePlayerEX.GetComponentInChildren<Animation>();
			AnimationClip ac = MotionDataManager.Instance.GetClip("P_IDLE_XF");			
			if(ac != null && ani != null)
			{
				ani.AddClip(ac, ac.name);
			}
		}
		else if(ModelManager.IsHeadCoach(beforePlayer.player_id) || ModelManager.IsCoachForHeadCoach(beforePlayer.player_id))
		{
			ani = contents3d.basePlayerHCO.GetComponent<Animation>();
		}
		else
		{
			ani = contents3d.basePlayer.GetComponent<Animation>();
		}
		ani.wrapMode = WrapMode.Loop;
		// StopAll stops any clip still playing, such as the one looped in _wait for EX models.
		ani.Play("P_IDLE_XF", PlayMode.StopAll);
		
		
		contents3d.auraEffect.transform.localPosition = Vector3.zero;
		
		d = 0.0f;
		while(d <= fadeWait)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		// The reverse tween, from 1 to 0 over fadeInWait, reveals the new state; fade is then
		// deactivated so it no longer covers the screen.
		iTween.ValueTo(fade, iTween.Hash("time", fadeInWait, "from", 1.0f, "to", 0.0f, "onupdate", "SetAlpha", "onupdatetarget", fade, "easetype", iTween.EaseType.linear));
		
		d = 0.0f;
		while(d <= fadeInWait)
		{
			yield return null;
			d += Time.deltaTime;
		}
		fade.SetActive(false);
		
		// The three text parts appear one after another, each scaled from 10 times its local scale
		// down to its own scale over textAppear.
		kakuseiText_Kaku.SetActive(true);
		iTween.ScaleFrom(kakuseiText_Kaku, iTween.Hash("time", textAppear, "x", 10.0f, "y", 10.0f, "islocal", true));
		d = 0.0f;
		while(d <= textAppear)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		kakuseiText_Sei.SetActive(true);
		iTween.ScaleFrom(kakuseiText_Sei, iTween.Hash("time", textAppear, "x", 10.0f, "y", 10.0f, "islocal", true));
		d = 0.0f;
		while(d <= textAppear)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		kakuseiText_Exclamation.SetActive(true);
		iTween.ScaleFrom(kakuseiText_Exclamation, iTween.Hash("time", textAppear, "x", 10.0f, "y", 10.0f, "islocal", true));
		d = 0.0f;
		while(d <= textAppear)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		// Second dark phase: blackMask and eff_No30 stay on for titleEffectWait, then both are
		// turned off.
		blackMask.SetActive(true);
		
		Transform eff_No30 = effectCamera.transform.Find("eff_No30");
		if(eff_No30 != null)
		{
			eff_No30.gameObject.SetActive(true);
			eff_No30.transform.localPosition = new Vector3(0.0f, 0.75f, 1.8f);
		}	
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDark);
		
		d = 0.0f;
		while(d <= titleEffectWait)
		{
			yield return null;
			d += Time.deltaTime;
		}
		
		blackMask.SetActive(false);
		
		if(eff_No30 != null)
		{
			eff_No30.gameObject.SetActive(false);
		}
		
		// isFinish is only ever set to false in this class, so fireworks keep spawning until the
		// component is destroyed, which stops its coroutines. The effect camera's depth rises from
		// 6 to 8 for this phase.
		isFinish = false;
		effectCamera.GetComponent<Camera>().depth = 8.0f;
		StartCoroutine("_createFirework");
				
		// The before table, arrow and after table appear showParameterTiming apart. A
		// WaitForSeconds that has already been created keeps its duration, so zeroing the field in
		// OnClick only shortens waits that have not yet started.
		beforeParameter.SetActive(true);
		yield return new WaitForSeconds(showParameterTiming);
		parameterArrow.SetActive(true);
		yield return new WaitForSeconds(showParameterTiming);
		afterParameter.SetActive(true);
		
		// actionFinished is set only after the popup, if one opened, has been closed.
		yield return StartCoroutine( _showTokkouBonusUp() );
		
		actionFinished = true;
	}
	
	IEnumerator _showTokkouBonusUp()
	{
		// The popup opens only when the after bonus is strictly higher, so equal values, including
		// 0 and 0, skip it.
		if(tokkouBonusBefore < tokkouBonusAfter )
		{
			yield return new WaitForSeconds(0.8f);
			
			SeqBase seq = NGUITools.FindInParents<SeqBase>(this.gameObject);
			// Opened through the nearest SeqBase above this object, at 5 less than this object's
			// local z.
			GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tokkou_bonus_up", new Vector3(0.0f, 0.0f, transform.localPosition.z-5), seq);
			
			obj.GetComponent<ui_popup_tokkou_bonus_up>().Init(false, false, true, tokkouBonusBefore, tokkouBonusAfter);
			
			bool closed = false;
			// The button handler ends the polling loop below and hides the mask that is shown
			// while the popup is open.
			obj.GetComponent<OneButtonPopup>().onTouchButton = delegate()
			{
				closed = true;
				studyParamUpPopupMask.SetActive(false);
			};
			
			studyParamUpPopupMask.SetActive(true);
		
			while( !closed )
				yield return null;
		}
	}
	
	IEnumerator _createFirework()
	{
		while(isFinish == false)
		{
			// Each firework is placed within ±2.5 of the camera's x and at 3.2 ±0.8 above its y.
			// With the camera at -1000, y falls between -997.6 and -996.0. A Deleter is added to
			// each instance.
			GameObject go = Instantiate(fireworkEffectPrefab) as GameObject;
			float x = UnityEngine.Random.Range(-2.5f, 2.5f) + EFFECT_CAMERA_POS.x;	
			float y = UnityEngine.Random.Range( -0.8f, 0.8f) + EFFECT_CAMERA_POS.y + 3.2f;
			go.transform.localPosition = new Vector3(x, y, 0.0f);
			go.AddComponent<Deleter>();
			
			// The next firework follows after a random 0.2 to 0.5 seconds.
			float waitTime = UnityEngine.Random.Range(0.2f, 0.5f);
			yield return new WaitForSeconds(waitTime);
		}
	}
	
	/// <summary>
	/// NGUI sends OnClick when this object is clicked. Once the sequence has finished, this
	/// destroys the object and so triggers OnDestroy; before that, it zeroes every duration so each
	/// remaining frame-counted wait in _action takes one frame.
	/// </summary>
	void OnClick()
	{
		if(actionFinished)
		{
			Destroy(gameObject);
		}
		else
		{			
			// 演出時間を0にして演出を飛ばす
			beforeTouchWait = 0.0f;
			touchWait = 0.0f;
			fadeOutWait = 0.0f;
			fadeWait = 0.0f;
			fadeInWait = 0.0f;
			textAppear = 0.0f;
			titleEffectWait = 0.0f;
			showParameterTiming = 0.0f;
		}
	}
}
