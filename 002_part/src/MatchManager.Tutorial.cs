/*
 * Runs the match's pause-driven flows: the retire popup (opened by the retire button or when the
 * app is backgrounded), the colored skill-burst effect with its sound, and a set of step-by-step
 * tutorial coroutines. Most tutorials follow one pattern. They freeze play with _pauseTutorial and
 * Time.timeScale = 0, move chosen HUD parts to layer 15, and register message callbacks with
 * TutorialManager in display order. They then start it and aim its frames and arrows at HUD
 * targets. Each then polls hasFinishedTutorial once per frame until the sequence ends, puts layers
 * back to 8 and restores the time scale from MatchSpeedButton.frame. All tutorials share
 * hasFinishedTutorial and the Frames/Arrows slots, so they are meant to run one at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*--------------------------------------------------------------------------------
-
-	＜ゲームの進行管理: MatchManager＞
-
-	概要:ゲームの進行を管理する
-
--------------------------------------------------------------------------------*/

public partial class MatchManager : MonoBehaviour
{
	/// <summary>
	/// Unity calls this with true when the app loses focus to the background, so leaving the app
	/// mid-match brings up the same retire popup as the button, subject to the same guards.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){
			// The GameObject argument is not read by OnClickRetireButton, so passing this object
			// is enough.
			OnClickRetireButton(this.gameObject);
		}
	}
	/*--------------------------------------------------------------------------------
	-	OnClickRetireButton
	-　	------------------------------
	-	処理概要
	-　	リタイヤボタン押下時
	--------------------------------------------------------------------------------*/
	private void OnClickRetireButton(GameObject go)
	{
		// When tutorial_stage is 0 the retire popup is never offered, whether from the button or
		// from backgrounding the app.
		if(tutorial_stage == 0){
			return;
		}
		// A second popup is not stacked on an existing pause, whichever flow opened it.
		if(IsPause()){
			return;
		}
		if(SoundManager.Instance){
			SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonRetire);
		}
		// The popup receives this object and the two handler names as strings, so those strings
		// must stay in step with the OnClickRetireYes and OnClickRetireNo method names below.
		_ui_manager.CreateRetirePopup(this.gameObject, "OnClickRetireYes", "OnClickRetireNo");
		// _pauseRetire and the zero time scale stay set until one of the two handlers clears them;
		// nothing else here resumes play.
		_pauseRetire = true;
		Time.timeScale = 0.0f;
		return;
	}
	/*--------------------------------------------------------------------------------
	-	OnClickRetireYes
	-　	------------------------------
	-	処理概要
	-　	リタイヤポップアップで「はい」を押したときの処理
	--------------------------------------------------------------------------------*/
	private void OnClickRetireYes()
	{
		// Switching the UI camera to Skybox clearing is done first, before any result handling,
		// per the existing note about the color timer.
		_ui_camera.clearFlags = CameraClearFlags.Skybox;	// カラータイマーの色が画面横をチラつく問題に対処
		if(SoundManager.Instance){
			SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonConfirm);
		}
		// With no _ldbGame there is no result to record, so the else branch simply resumes play,
		// behaving like the No button.
		if(_ldbGame)
		{		
			// スコア修正部分の対処（BugID:11325）
			if(_ldbGame.game_mode == LdbGame.GameMode.WORLD_TOUR &&
			   _ldbGame.sub_game_mode == LdbGame.SubGameMode.PENETRATE && !_ldbGame.is_skip_normal_game_on_penetrate) {
				// In world-tour penetrate mode without the normal-game skip, retiring is scored as
				// a fixed loss of 0 to 1. Control goes straight to OnResultEffectFinished, so
				// SetResultRetire and Finalize are not called on this path.
				this._score[0] = 0;		// 自分
				this._score[1] = 1;		// 相手
				this.OnResultEffectFinished();
				return;
			}
			
			{
				// リタイヤの設定
				_ldbGame.my_team_info.score = _score[0];
				// Scores are copied into the team info before SetResultRetire so the retire result
				// is recorded with the current score; index 0 is this side and index 1 the
				// opponent.
				_ldbGame.op_team_info.score = _score[1];
				_ldbGame.SetResultRetire(); //リタイヤをクリックしたら、手持ちコマンドに反映
				// Finalize runs last, after the result is stored. The time scale is not restored
				// on this path, so the match stays frozen while it closes.
				Finalize();
			}
		}
		else
		{
			_pauseRetire = false;
			// The speed button's frame value becomes the new time scale; for example, a frame of 2
			// resumes play at 2.0.
			Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
			return;
		}
	}
	/*--------------------------------------------------------------------------------
	-	OnClickRetireNo
	-　	------------------------------
	-	処理概要
	-　	リタイヤポップアップで「いいえ」を押したときの処理
	--------------------------------------------------------------------------------*/
	private void OnClickRetireNo()
	{
		if(SoundManager.Instance){
			SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonConfirm);
		}
		// Clearing _pauseRetire before restoring time lets IsPause stop reporting this pause once
		// play resumes.
		_pauseRetire = false;
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
	}
	/*--------------------------------------------------------------------------------
	-	OnTapScreen
	-　	------------------------------
	-	処理概要
	-　	画面タップ時の処理
	--------------------------------------------------------------------------------*/
	private void OnTapScreen(GameObject go)
	{
		// Any tap just hides the tap-to-start prompt; the tapped object is not examined.
		_tapToStart.SetActive(false);
	}
	/*--------------------------------------------------------------------------------
	-	CreateSkillEffect
	-　	------------------------------
	-	処理概要
	-　	スキル炸裂演出を生成する
	--------------------------------------------------------------------------------*/
	public void CreateSkillEffect(int id, Vector3 pos)
	{
		// The order of this table matters: the skill's color enum value is cast to int and used as
		// the index, so it must have an entry for every color value.
		Color[] color = {
			Color.black,
			Color.yellow,
			Color.green,
			Color.blue,
			new Color(0.5f, 0.0f, 0.5f),
			new Color(1.0f, 0.5f, 0.0f),
			new Color(0.2f, 1.0f, 1.0f),
			Color.magenta,
			Color.red,
		};
		// These defaults are used when no LDBManager exists. In that case the effect is the LV5
		// prefab tinted with the table entry for PLEFF_COLOR_PURPLE, and the LV5 offense sound
		// plays.
		SkillMaster.Color skill_color = SkillMaster.Color.PLEFF_COLOR_PURPLE;
		SkillMaster.Type skill_level  = SkillMaster.Type.PLEFF_TYPE_LV5;
		
		if (LDBManager.Instance) 
		{
			LdbSkillMaster skill_master 	= LDBManager.Instance.GetTable<LdbSkillMaster>();
			// Color and type both come from the skill master record for id; the type also picks
			// the prefab and the sound below.
			SkillMaster.Data skill_data 	= skill_master.GetSkill(id);
			skill_color 					= skill_data.color;
			skill_level 					= skill_data.type;
		}
		
		// prefab_SkillEffect is indexed by the skill type cast to int, so it needs one prefab slot
		// for each type value.
		GameObject effect = (GameObject)Instantiate(prefab_SkillEffect[(int)skill_level], pos, Quaternion.identity);
		// The instance is scheduled for removal 3 seconds after creation, so callers need not
		// clean it up.
		Destroy(effect, 3.0f);

		Renderer[] _renderers = effect.GetComponentsInChildren<Renderer>();
		ParticleSystem[] _core = effect.GetComponentsInChildren<ParticleSystem>();

		foreach ( Renderer _r in _renderers )
		{
			// Reading Renderer.material gives each renderer its own material instance, so setting
			// _TintColor here tints only this effect and not the shared prefab material.
			_r.material.SetColor("_TintColor", color[(int)skill_color]);
		}

		foreach ( ParticleSystem _p in _core )
		{
			ParticleSystem.MinMaxGradient _s = _p.main.startColor;
			// The table's red, green and blue replace the particle start color while its alpha is
			// kept. For example, a start alpha of 0.6 with the yellow entry becomes (1, 0.92,
			// 0.016, 0.6).
			_s.color = new Color(color[(int)skill_color].r,
			                     color[(int)skill_color].g,
			                     color[(int)skill_color].b,
			                     _s.color.a);

			// MinMaxGradient is a struct copy, so the changed value must be written back through
			// the main module; editing _s alone would leave the particles unchanged.
			ParticleSystem.MainModule main = _p.main;

			main.startColor = _s;
		}
		
		if (SoundManager.Instance)
		{
			// Types with no case here play no sound; the _D types use the defense sounds and LV3
			// to LV5 the offense ones.
			switch (skill_level)
			{
			case SkillMaster.Type.PLEFF_TYPE_LV1:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillCommon_1);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV2:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillCommon_2);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV3:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillOffense_3);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV4:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillOffense_4);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV5:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillOffense_5);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV3_D:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillDefense_3);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV4_D:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillDefense_4);
				break;
			case SkillMaster.Type.PLEFF_TYPE_LV5_D:
				SoundManager.Instance.PlaySE(SoundManager.SeId.SkillDefense_5);
				break;
			}
		}
	}
	/*--------------------------------------------------------------------------------
	-	TutorialSpecialMatch
	-　	------------------------------
	-	処理概要
	-　	ゲームメインのチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialSpecialMatch(){
		// Pausing before the messages appear keeps the match from advancing while the player reads
		// them.
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		hasFinishedTutorial = false;
		// Callbacks are shown in the order they are added, one per click; the final fin entry
		// closes the sequence.
		TutorialManager.AddMethodOnClick(comment_117);
		TutorialManager.AddMethodOnClick(comment_223);
		TutorialManager.AddMethodOnClick(fin);
		TutorialManager.StartTutorial();
		// yield returns resume once per rendered frame even at a time scale of 0, so this loop
		// keeps polling while the match is frozen.
		while(!hasFinishedTutorial){
			yield return 0;
		}
		// The match speed is read again here rather than saved earlier, so a speed change made
		// elsewhere during the pause is honored.
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	private void comment_117(){
		LdbMessage lms = LDBManager.Instance.GetTable<LdbMessage>();
		// Message 117 is looked up in the message table each time the step is reached and shown
		// through TutorialManager.
		TutorialManager.ShowTheSmallSecretarySayingThat(lms.GetMessage(117));
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialShootButton
	-　	------------------------------
	-	処理概要
	-　	シュートボタンのチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialShootButton(){
		// タイミングがおかしいので少し間を置く
		yield return null;
		
		// ポーズを設定
		_pauseTutorial = true;
		// The shoot sprite is switched off before the freeze so it is not left showing behind the
		// tutorial overlay.
		_shootSprite.Off();
		Time.timeScale = 0.0f;
		
		// シュートボタンをマスクで隠し、触れなくする
		_ui_manager.SetShootButtonLayer(15);		// INGAME_LPOPにしとく
		// The shoot button is disabled while the messages play, so clicking it cannot skip the
		// reading steps.
		_ui_manager.EnableShootButton(false);
		
		hasFinishedTutorial = false;
		
		
		// フレームとメッセージの登録
		TutorialManager.AddMethodOnClick(comment_118);
		TutorialManager.AddMethodOnClick(comment_224);
		// A null entry takes the place of fin here. The coroutine then goes on past the message
		// loop to a second wait, which ends only on a real shoot button press.
		TutorialManager.AddMethodOnClick(null);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		// All frames and arrows are hidden first, so the next ShowFrameAndArrow fills slot 0,
		// which the lines below then resize.
		TutorialManager.HideFrameAndArrow();
		// シュートボタンが上からいくらでも押せるように
		TutorialManager.ShowFrameAndArrow(_ui_manager.mShootButton);
		TutorialManager.Frames[0].transform.localScale = new Vector3(300,150,0);
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0,0,-10);
		// The frame is 300 by 150 and centered at 0, so its top edge is at y 75. The arrow root is
		// placed on that edge and turned 180 degrees to point down into the button.
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0,75,-10);
		TutorialManager.Arrows[0].transform.localEulerAngles = new Vector3(0,0,180);
		}
		while(!hasFinishedTutorial){
			yield return null;
		}
		// The button is enabled only after the messages finish; only then can the press it is
		// waiting for be made.
		_ui_manager.EnableShootButton(true);
		// The flag is cleared before waiting so that a press made earlier in the match cannot end
		// the tutorial at once.
		tutorialShootButtonClicked = false;
		while(!tutorialShootButtonClicked){
			yield return null;	// ボタンが押されるまで待機	
		}
		
		// チュートリアル終了
		TutorialManager.HideFrameAndArrow();
		// FinalizeTutorial is called here, on the button-press path; the plain message tutorials
		// that end with fin do not call it.
		TutorialManager.FinalizeTutorial();
		// The button goes back from layer 15 to layer 8 only after the overlay is gone, so it is
		// never left on the popup layer.
		_ui_manager.SetShootButtonLayer(8);		// INGAME_HUDに戻す
		
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	private void fin_()
	{
		// Setting this flag is what releases any tutorial coroutine waiting in its
		// hasFinishedTutorial loop.
		hasFinishedTutorial = true;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialPressButton
	-　	------------------------------
	-	処理概要
	-　	プレッシャーボタンのチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialPressButton(){
		// タイミングがおかしいので少し間を置く
		yield return null;
		
		// ポーズを設定
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		// Here the sprite is switched off after the freeze, the reverse of the shoot tutorial's
		// order; both happen before the next frame.
		_pressSprite.Off();
		
		// プレスボタンを押せなくする
		_ui_manager.SetPressButtonLayer(15);		// INGAME_LPOPにしとく
		// As with the shoot button, presses are blocked until the message steps are done.
		_ui_manager.EnablePressButton(false);
		
		hasFinishedTutorial = false;
		
		
		// フレームとメッセージの登録
		TutorialManager.AddMethodOnClick(comment_120);
		TutorialManager.AddMethodOnClick(comment_121);
		// The null entry leaves the ending to the press-button wait below instead of fin.
		TutorialManager.AddMethodOnClick(null);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		// The press button is the only target, so its frame and arrow are in slot 0.
		TutorialManager.ShowFrameAndArrow(_ui_manager.mPressButton);
		TutorialManager.Frames[0].transform.localScale = new Vector3(300,150,1);
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0,0,-10);
		// The arrow's final position is y 75, the top edge of the 150-high frame, pointing down
		// after the 180-degree turn.
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0,75,-10);
		TutorialManager.Arrows[0].transform.localEulerAngles = new Vector3(0,0,180);
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		// プレスボタンを押せるようにする
		_ui_manager.EnablePressButton(true);
		// Cleared before the wait so only a press made after the messages counts.
		tutorialPressButtonClicked = false;
		while(!tutorialPressButtonClicked){
			yield return 0;	// ボタンが押されるまで待機	
		}
		
		// チュートリアル終了
		TutorialManager.HideFrameAndArrow();
		// Overlay cleanup comes before the layer reset, matching the shoot tutorial.
		TutorialManager.FinalizeTutorial();
		_ui_manager.SetPressButtonLayer(8);		// INGAME_HUDに戻す
		
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialFinish
	-　	------------------------------
	-	処理概要
	-　	チュートリアル終了
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialFinish(){
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		hasFinishedTutorial = false;
		// Three message steps are queued before fin; the whole tutorial run is closed here.
		TutorialManager.AddMethodOnClick(comment_123);
		TutorialManager.AddMethodOnClick(comment_227);
		TutorialManager.AddMethodOnClick(comment_315);
		TutorialManager.AddMethodOnClick(fin);
		TutorialManager.StartTutorial();
		while(!hasFinishedTutorial){
			yield return 0;
		}
		LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
		// The first-tutorial progress is stored as Game before play resumes, after the player has
		// read every step.
		lt.UpdateFirstTutorialMode(LdbTutorial.FirstTutorialMode.Game);
		
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage1_StartMatch
	-　	------------------------------
	-	処理概要
	-　	スペ大会ステージ1でゲームが始まったときに実行する処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage1_StartMatch(){
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		
		// Only the defense gauge is moved to layer 15, so it stays visible above the tutorial mask
		// while it is being explained.
		_ui_manager.SetDefenseGaugeLayer(15);		// INGAME_LPOPにしとく
		
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_255);
		TutorialManager.AddMethodOnClick(comment_149);
		TutorialManager.AddMethodOnClick(comment_256);
		TutorialManager.AddMethodOnClick(comment_150);
		// Four message steps are followed by fin, which ends the wait loop below.
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		// The gauge header is the single target, so its frame and arrow take slot 0.
		TutorialManager.ShowFrameAndArrow(_ui_manager.mDefenseGaugeHeader);
		// The frame is 600 by 75 and centered, so it spans y -37.5 to 37.5. The arrow root at y
		// -50 sits just below the gauge.
		TutorialManager.Frames[0].transform.localScale = new Vector3(600, 75, 0);
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, -50, -10);
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		// Here the time scale is restored before the overlay is hidden; FinalizeTutorial is not
		// called in this flow.
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		
		TutorialManager.HideFrameAndArrow();
		// The gauge is returned to layer 8 last, once the frame no longer highlights it.
		_ui_manager.SetDefenseGaugeLayer(8);		// INGAME_HUDに戻しとく
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage1_DefenseGauge
	-　	------------------------------
	-	処理概要
	-　	スペ大会ステージ1の防衛ゲージのチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage1_DefenseGauge(){
		// タイミングがおかしいので少し間を置く
		yield return null;
		
		// ポーズを設定
		Time.timeScale = 0.0f;
		_pauseTutorial = true;
		
		// Layer 15 lifts the gauge above the mask the existing note describes.
		_ui_manager.SetDefenseGaugeLayer(15);		// 防衛ゲージをマスクで隠し、触れなくする
		
		hasFinishedTutorial = false;
		
		// フレームとメッセージの登録
		TutorialManager.AddMethodOnClick(comment_153);
		TutorialManager.AddMethodOnClick(comment_154);
		TutorialManager.AddMethodOnClick(comment_155);
		TutorialManager.AddMethodOnClick(comment_353);
		TutorialManager.AddMethodOnClick(comment_319);
		// Five message steps are queued ahead of fin.
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		TutorialManager.ShowFrameAndArrow(_ui_manager.mDefenseGaugeHeader);
		// Uses the same 600 by 75 frame and the arrow at y -50 as the stage 1 opening, so both
		// point at the gauge in the same way.
		TutorialManager.Frames[0].transform.localScale = new Vector3(600, 75, 0);
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, -50, -10);
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		// チュートリアル終了
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		TutorialManager.HideFrameAndArrow();
		_ui_manager.SetDefenseGaugeLayer(8);
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage1_DefenseBreakAway
	-　	------------------------------
	-	処理概要
	-　	スペ大会ステージ1で敵に自陣PTが破られたときに発動するチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage1_DefenseBreakAway(){
		// タイミングがおかしいので少し間を置く
		yield return null;
		
		// ポーズを設定
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		
		// 防衛ゲージ, シュートボタンを触れないようにする
		_ui_manager.SetDefenseGaugeLayer(15);		// INGAME_LPOPにしとく
		// Both the gauge and the shoot button are raised, because this tutorial highlights the two
		// together.
		_ui_manager.SetShootButtonLayer(15);
		
		hasFinishedTutorial = false;
		
		// フレームとメッセージの登録
		TutorialManager.AddMethodOnClick(comment_156);
		TutorialManager.AddMethodOnClick(comment_157);
		// Two message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();	// フレームと矢印をすべて隠す
		TutorialManager.ShowFrameAndArrow(_ui_manager.mDefenseGaugeHeader);	// 防衛ゲージのフレームと矢印を使う
		TutorialManager.Frames[0].transform.localScale = new Vector3(600, 75, 0);	// フレームの大きさ指定
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);	// フレームの中央を指定
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, -50, -10);	// 矢印の中央を指定（矢印の根元が指定個所）
		// Because slot 0 is already taken by the gauge, this second call fills slot 1, which the
		// following lines set up for the shoot button.
		TutorialManager.ShowFrameAndArrow(_ui_manager.mShootButton);	// シュートボタンのフレームと矢印を使う
		TutorialManager.Frames[1].transform.localScale = new Vector3(300, 150, 0);
		TutorialManager.Frames[1].transform.localPosition = new Vector3(0, 0, -10);
		// The frame is 300 by 150, so y 75 puts the arrow root on its top edge, turned to point
		// down at the button.
		TutorialManager.Arrows[1].transform.localPosition = new Vector3(0, 75, -10);
		TutorialManager.Arrows[1].transform.localEulerAngles = new Vector3(0,0,180);	// マイナス角指定不可（逆回転）
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		// チュートリアル終了
		TutorialManager.HideFrameAndArrow();
		// Unlike other fin-closed tutorials, this one also calls FinalizeTutorial after hiding the
		// overlay.
		TutorialManager.FinalizeTutorial();
		// ↓それぞれ元に戻す
		_ui_manager.SetShootButtonLayer(8);		// INGAME_HUDにしとく
		// Both raised parts go back to layer 8 before play resumes, so neither stays above the
		// HUD.
		_ui_manager.SetDefenseGaugeLayer(8);
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage1_DefenseBreakHome
	-　	------------------------------
	-	処理概要
	-　	スペ大会ステージ1で敵に自陣PTが攻められたときに発動するチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage1_DefenseBreakHome(){
		// タイミングがおかしいので少し間を置く
		yield return null;
		
		// ポーズを設定
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		
		// 防衛ゲージ, プレスボタンを触れないようにする
		_ui_manager.SetDefenseGaugeLayer(15);		// INGAME_LPOPにしとく
		// This is the home-side counterpart of the break-away tutorial, using the press button in
		// slot 1 instead of the shoot button.
		_ui_manager.SetPressButtonLayer(15);
		
		hasFinishedTutorial = false;
		
		// フレームとメッセージの登録
		TutorialManager.AddMethodOnClick(comment_158);
		TutorialManager.AddMethodOnClick(comment_159);
		// Two message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();	// フレームと矢印をすべて隠す
		TutorialManager.ShowFrameAndArrow(_ui_manager.mDefenseGaugeHeader);	// 防衛ゲージのフレームと矢印を使う
		TutorialManager.Frames[0].transform.localScale = new Vector3(600, 75, 0);	// フレームの大きさ指定
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);	// フレームの中央を指定
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, -50, -10);	// 矢印の中央を指定（矢印の根元が指定個所）
		// The second target call after the reset fills slot 1.
		TutorialManager.ShowFrameAndArrow(_ui_manager.mPressButton);	// プレスボタンのフレームと矢印を使う
		TutorialManager.Frames[1].transform.localScale = new Vector3(300, 150, 0);
		TutorialManager.Frames[1].transform.localPosition = new Vector3(0, 0, -10);
		// Same geometry as the shoot-button highlight: a 300 by 150 frame and an arrow root on its
		// top edge at y 75.
		TutorialManager.Arrows[1].transform.localPosition = new Vector3(0, 75, -10);
		TutorialManager.Arrows[1].transform.localEulerAngles = new Vector3(0,0,180);	// マイナス角指定不可（逆回転）
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		// チュートリアル終了
		TutorialManager.HideFrameAndArrow();
		// FinalizeTutorial is called here too, before the layers are restored.
		TutorialManager.FinalizeTutorial();
		// ↓それぞれ元に戻す
		_ui_manager.SetPressButtonLayer(8);		// INGAME_HUDにしとく
		// The press button and the gauge both return to layer 8.
		_ui_manager.SetDefenseGaugeLayer(8);
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage2_StartMatch
	-　	------------------------------
	-	処理概要
	-　	ステージ2でゲームが始まったときの処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage2_StartMatch(){
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		
		_ui_manager.SetDefenseGaugeLayer(15);		// INGAME_LPOPにしとく
		// The attribute icon is raised along with the gauge because both are highlighted in this
		// run.
		_ui_manager.SetAttributeIconLayer(15);
		
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_260);
		TutorialManager.AddMethodOnClick(comment_160);
		TutorialManager.AddMethodOnClick(comment_261);
		TutorialManager.AddMethodOnClick(comment_161);
		TutorialManager.AddMethodOnClick(comment_320);
		TutorialManager.AddMethodOnClick(comment_321);
		// Six message steps are queued before fin.
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		TutorialManager.ShowFrameAndArrow(_ui_manager.mDefenseGaugeHeader);
		TutorialManager.Frames[0].transform.localScale = new Vector3(600, 75, 0);
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, -50, -10);
		// The attribute icon is the second target, so it takes slot 1 and is set up through
		// Frames[1] and Arrows[1].
		TutorialManager.ShowFrameAndArrow(_ui_manager.mAttributeIcon);
		// The frame is 120 by 120 and centered, so its bottom edge is at y -60. The arrow root at
		// y -70 sits just below it.
		TutorialManager.Frames[1].transform.localScale = new Vector3(120,120, 0);
		TutorialManager.Frames[1].transform.localPosition = new Vector3(0, 0, -10);
		TutorialManager.Arrows[1].transform.localPosition = new Vector3(0, -70, -10);
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		
		TutorialManager.HideFrameAndArrow();
		_ui_manager.SetDefenseGaugeLayer(8);		// INGAME_HUDに戻しとく
		// Both raised elements return to layer 8 after the overlay is hidden.
		_ui_manager.SetAttributeIconLayer(8);
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage2_DefenseGauge
	-　	------------------------------
	-	処理概要
	-　	ステージ2の防衛値のチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage2_DefenseGauge(){
		// タイミングがおかしいので少し間を置く
		yield return null;
		
		// ポーズを設定
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		
		// LayerMask DefenseValue
		changeLayersRecursively(_defenseValue.transform, 15);		// INGAME_LPOPにしとく
		
		hasFinishedTutorial = false;
		
		// フレームとメッセージの登録
		TutorialManager.AddMethodOnClick(comment_162);
		TutorialManager.AddMethodOnClick(comment_262);
		TutorialManager.AddMethodOnClick(comment_163);
		// Three message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		// The defense value's own GameObject is the target, in slot 0.
		TutorialManager.ShowFrameAndArrow(_defenseValue.gameObject);
		// The frame is 300 by 120, so its bottom edge is at y -60. The arrow root at y -75 sits
		// below it.
		TutorialManager.Frames[0].transform.localScale = new Vector3(300, 120, 0);
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, -75, -10);
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		// The layer is put back before the overlay is hidden. The whole child tree returns to 8,
		// including any child that had another layer before.
		changeLayersRecursively(_defenseValue.transform, 8);		// INGAME_HUDに戻す
		TutorialManager.HideFrameAndArrow();
		
		// チュートリアル終了
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}

	/// <summary>
	/// Sets the layer on the given transform, then recurses into each direct child, so every
	/// descendant at any depth ends up on the same layer; a transform with no children is just the
	/// one object.
	/// </summary>
	private void changeLayersRecursively(Transform trans, int layer){
		trans.gameObject.layer = layer;
		foreach(Transform child in trans){
			changeLayersRecursively(child, layer);
		}
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage3_StartMatch
	-　	------------------------------
	-	処理概要
	-　	ステージ3で試合が始まったときの処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage3_StartMatch(){
		// This opening has no frame or arrow; it only pauses and shows the queued messages.
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_356);
		TutorialManager.AddMethodOnClick(comment_357);
		TutorialManager.AddMethodOnClick(comment_358);
		// Three message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		
		TutorialManager.StartTutorial();
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage4_StartMatch
	-　	------------------------------
	-	処理概要
	-　	ステージ4で試合が始まったときの処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage4_StartMatch(){
		_pauseTutorial = true;
		Time.timeScale = 0.0f;
		
		hasFinishedTutorial = false;
		
		// Four message steps are queued before fin.
		TutorialManager.AddMethodOnClick(comment_263);
		TutorialManager.AddMethodOnClick(comment_164);
		TutorialManager.AddMethodOnClick(comment_264);
		TutorialManager.AddMethodOnClick(comment_322);
		TutorialManager.AddMethodOnClick(fin);
		
		{	
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		// Slot 0 highlights the stage-three button panel, not a UI manager element.
		TutorialManager.ShowFrameAndArrow(tutorial_stage3_button_panel);
		TutorialManager.Frames[0].transform.localScale = new Vector3(600,200,0);
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0, 0, -10);
		// The frame is 600 by 200, so its top edge is at y 100. The arrow root at y 120, turned
		// 180 degrees, points down at the panel from above.
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0, 120, -10);
		TutorialManager.Arrows[0].transform.localEulerAngles = new Vector3(0,0,180);
		}
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		
		// After the tutorial, the panel and all four of its direction and speed buttons are
		// deactivated so none stays on screen during play.
		tutorial_stage3_button_panel.SetActive(false);
		tutorial_stage3_button_fast.SetActive(false);
		tutorial_stage3_button_slow.SetActive(false);
		tutorial_stage3_button_rside.SetActive(false);
		tutorial_stage3_button_lside.SetActive(false);
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage5_StartMatch
	-　	------------------------------
	-	処理概要
	-　	ステージ5で試合が始まったときの処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage5_StartMatch(){
		// This opening shows only messages, with no highlighted HUD part.
		Time.timeScale = 0.0f;
		_pauseTutorial = true;
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_268);
		TutorialManager.AddMethodOnClick(comment_174);
		TutorialManager.AddMethodOnClick(comment_269);
		TutorialManager.AddMethodOnClick(comment_175);
		TutorialManager.AddMethodOnClick(comment_270);
		TutorialManager.AddMethodOnClick(comment_176);
		TutorialManager.AddMethodOnClick(comment_271);
		TutorialManager.AddMethodOnClick(comment_323);
		TutorialManager.AddMethodOnClick(comment_324);
		// Nine message steps are queued before fin, the longest sequence here.
		TutorialManager.AddMethodOnClick(fin);
		
		TutorialManager.StartTutorial();
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage5_Skill
	-　	------------------------------
	-	処理概要
	-　	ステージ5でスキル発動時に発動するチュートリアル
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage5_Skill(){
		// WaitForSeconds counts scaled time, so the delay shrinks with match speed; at a time
		// scale of 2 it ends after about 1.5 real seconds, and it would never end while the time
		// scale is 0.
		yield return new WaitForSeconds(3);
		Time.timeScale = 0.0f;
		_pauseTutorial = true;
		// The flag is cleared only after the delay, so a fin reached during those seconds would
		// not count for this run.
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_178);
		TutorialManager.AddMethodOnClick(comment_272);
		TutorialManager.AddMethodOnClick(comment_179);
		// Three message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		
		TutorialManager.StartTutorial();
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialAssho
	-　	------------------------------
	-	処理概要
	-　	ステージ6で「あっしょい」を発動した時の試合前処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialAssho(){
		_pauseTutorial = true;
		// This tutorial does not touch the time scale; it only sets _pauseTutorial while it
		// decides and runs.
		LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
		// When the guide flag for Game_Assho is false, the pause flag is released and the
		// coroutine ends without showing anything.
		if(!lt.GetGuideFlag(LdbTutorial.GuideMode.Game_Assho)){
			_pauseTutorial = false;
			yield break;
		}
		
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_180);
		TutorialManager.AddMethodOnClick(comment_181);
		// Two message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		TutorialManager.StartTutorial();
		while(!hasFinishedTutorial){
			yield return 0;
		}
		_pauseTutorial = false;
		// The guide is updated only after the player has gone through every step; ending early
		// through the flag check above skips this update.
		lt.UpdateGuide(LdbTutorial.GuideMode.Game_Assho);
		yield break;
	}
	
	/*--------------------------------------------------------------------------------
	-	TutorialStage6_StartMatch
    -　	------------------------------
    -	処理概要
	-　	ステージ6で試合が始まったときの処理
	--------------------------------------------------------------------------------*/
	private IEnumerator TutorialStage6_StartMatch(){
		// This opening has no frame or arrow; it pauses and plays the queued messages.
		Time.timeScale = 0.0f;
		_pauseTutorial = true;
		hasFinishedTutorial = false;
		
		TutorialManager.AddMethodOnClick(comment_362);
		TutorialManager.AddMethodOnClick(comment_363);
		TutorialManager.AddMethodOnClick(comment_364);
		// Three message steps are followed by fin.
		TutorialManager.AddMethodOnClick(fin);
		
		TutorialManager.StartTutorial();
		while(!hasFinishedTutorial){
			yield return 0;
		}
		
		Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
		_pauseTutorial = false;
		yield break;
	}

    // ヘッドコーチスキル
    /*--------------------------------------------------------------------------------
	-	TutorialStage7_StartMatch
	-　	------------------------------
	-	処理概要
	-　	ステージ7で試合が始まったときの処理
	--------------------------------------------------------------------------------*/
    private IEnumerator TutorialStage7_StartMatch() {
        // タイミングがおかしいので少し間を置く
        yield return null;

        // ポーズを設定
        _pauseTutorial = true;
        Time.timeScale = 0.0f;

		// The head coach skill button controller is initialized before the button is disabled and
		// highlighted, so it is set up while the tutorial is showing it.
		_hcoBtnController.Initialize();
        _ui_manager.SetHCOSkillButtonLayer(15);
		// The skill button cannot be used while the messages play.
		_ui_manager.EnableHCOSkillButton(false);

        hasFinishedTutorial = false;

        // フレームとメッセージの登録
        TutorialManager.AddMethodOnClick(comment_687);
        TutorialManager.AddMethodOnClick(comment_688);
        TutorialManager.AddMethodOnClick(comment_689);
		TutorialManager.AddMethodOnClick(comment_690);
		// Four message steps are followed by null instead of fin.
		TutorialManager.AddMethodOnClick(null);
		
		{	
		// チュートリアルを開始
		TutorialManager.StartTutorial();
		TutorialManager.HideFrameAndArrow();
		// The head coach skill button is the only target, in slot 0.
		TutorialManager.ShowFrameAndArrow(_ui_manager.mHeadCoachSkillButton);
		TutorialManager.Frames[0].transform.localScale = new Vector3(200,120,1);
		// The frame is 200 by 120 and moved down 15, so it spans y -75 to 45. The arrow root at y
		// 60 sits just above it, pointing down after the 180-degree turn.
		TutorialManager.Frames[0].transform.localPosition = new Vector3(0,-15,-10);
		TutorialManager.Arrows[0].transform.localPosition = new Vector3(0,60,-10);
		TutorialManager.Arrows[0].transform.localEulerAngles = new Vector3(0,0,180);
        }
		while(!hasFinishedTutorial){
			yield return null;
		}

		// Unlike the shoot and press tutorials, there is no wait for a press: the button is
		// enabled and the tutorial closes at once.
		_ui_manager.EnableHCOSkillButton(true);

        // チュートリアル終了
        TutorialManager.HideFrameAndArrow();
		// The overlay is hidden and FinalizeTutorial runs before the button goes back to the HUD
		// layer.
		TutorialManager.FinalizeTutorial();

        _ui_manager.SetHCOSkillButtonLayer(8);

        // Play resumes at the speed button's current frame value, as in the other tutorials.
        Time.timeScale = (float)(gameObject.GetComponent<MatchSpeedButton>().frame);
        _pauseTutorial = false;
        yield break;
    }
}
