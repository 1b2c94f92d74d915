/*
 * Animates the post-match experience gauge from the pre-match level and experience toward the
 * stored current values, pausing at each level-up for an effect and a popup. Init picks the start
 * point and starts _startAction, which waits for the screen transition and then lets Update
 * advance the gauge each frame. A level-up in Update stops the gauge; the effect's callback
 * OnLevelupEffectFinished opens the popup, and its close handler TouchCloseButton advances level
 * and expMax and resumes. Finalize ends the animation, snapping to the stored values; a
 * progressExpTotal of -1 marks it finished.
 */
using UnityEngine;
using System;
using System.Collections;
using NoahUnity;

public class ResultWin1ExpBar : MonoBehaviour  {
	public GameObject levelupEffectPrefab;
	public ResultWin1 resultWin1;

	public UISlider slider;
	public SwitchableButton nextButton;

	private int level;
	/// <summary>
	/// Experience gained this match, the total the gauge animates through.
	/// </summary>
	private int exp;
	private int expMax;
	/// <summary>
	/// Experience shown within the current level; it can exceed expMax until TouchCloseButton
	/// subtracts it.
	/// </summary>
	private float progressExp;
	private GameObject levelupEffect;
	public float progressSpeed = 0.01f;

	/// <summary>
	/// Experience animated so far; -1 means not started or finished, which keeps Update idle and
	/// makes IsFinished true.
	/// </summary>
	private float progressExpTotal = -1;
	private bool sliderAnimationEnable = false;

	public UILabel addedExp;
	public UILabel levelUpExp;

	private int added_exp;
	private int nowExpMax;

	public void Init() {
		LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

		progressExpTotal = 0;
		exp = LDBManager.Instance.GetTable<LdbGame>().win_exp_result;

		// When experience was gained, start from the pre-match level (at least 1) and experience
		// so the gain can be replayed; otherwise show the current values as they are.
		if( exp != 0 ) {
			level = userData.BeforeLevel <= 0 ? 1 : userData.BeforeLevel;
			progressExp = userData.BeforeExp;
		} else {
			level = userData.Level;
			progressExp = userData.Exp;
		}

		// expMax is the experience needed for the next level, so the slider shows progress within
		// the current level.
		expMax = UserLevelTableManager.Instance.GetExp(level+1);

		slider.sliderValue = (float)progressExp / expMax;

		StartCoroutine("_startAction");
	}
	
	IEnumerator _startAction() {
		while(SequenceManager.Instance.IsChanging()) {
			yield return null;
		}
		// With nothing gained the gauge stays still and no sound starts, but the next button is
		// still enabled.
		if( !IsFinished() ) {
			sliderAnimationEnable = true;

			SoundManager.Instance.StartExpSe();
		}

		nextButton.isEnabled = true;
	}

	public void OnDestroy() {
		SoundManager.Instance.StopExpSe();
	}

	// アニメーション処理
	private void Update() {
		if( sliderAnimationEnable && progressExpTotal >= 0 ) {
			LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

			// Each frame adds a fixed share of the level's requirement, clamped so the total never
			// passes exp: with expMax 200 and speed 0.01 that is 2 per frame, and exp 5 gives 2,
			// 2, then 1 before Finalize.
			float progress = expMax * progressSpeed;
			progress = progressExpTotal + progress > exp ? exp - progressExpTotal : progress;

			progressExp += progress;
			progressExpTotal += progress;

			// Completion is checked before level-up, so a gain that ends exactly as the gauge
			// fills goes to Finalize, which plays the level-up itself.
			if( progressExpTotal >= exp ) {
				Finalize();
			} else if( progressExp >= expMax) {

				// At the level cap nothing can carry over, so the animation ends here.
				if( level >= userData.Level_max_cap ) {
					Finalize();

					return; // 終了
				}

				slider.sliderValue = 1;

				SoundManager.Instance.StopExpSe();

				if(levelupEffect != null) {
					UnityEngine.Object.Destroy(levelupEffect);
				}

				levelupEffect = NGUITools.AddChild( transform.parent.gameObject, levelupEffectPrefab );
				levelupEffect.GetComponent<LevelUpEffect>().EffectCameraPos = new Vector3( 1000, 1000, 0 );
				levelupEffect.GetComponent<LevelUpEffect>().Action(level+1, transform.localPosition, OnLevelupEffectFinished);

				{
					userData.RecoveryTpLocal();
					userData.RecoveryCpLocal();

					Singleton<Header>.Instance.Refresh();
				}

				SoundManager.Instance.PlaySE(SoundManager.SeId.UserLevelUp);

				nextButton.isEnabled = false;

				// The gauge stays paused until the popup's close handler resumes it; progressExp
				// keeps the overflow until then.
				sliderAnimationEnable = false;
			} else {
				slider.sliderValue = (float)progressExp / expMax;
			}
		}
	}

	public bool IsFinished() {
		return ( progressExpTotal == -1 || exp == 0 );
	}

	public void Finalize() {
		progressExpTotal = -1;
		sliderAnimationEnable = false;

		SoundManager.Instance.StopExpSe();
		
		LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

		// ゲージを現在の経験値にリセット
		slider.sliderValue = (float)userData.Exp / (float)UserLevelTableManager.Instance.GetExp(userData.Level + 1);

		// レベルアップしていたら
		if( level < userData.Level ) {
			// level lags userData.Level when Finalize ran before the animation reached the final
			// level, so the effect jumps straight to the stored level.
			if(levelupEffect != null) {
				UnityEngine.Object.Destroy(levelupEffect);
			}

			levelupEffect = NGUITools.AddChild( transform.parent.gameObject, levelupEffectPrefab );
			levelupEffect.GetComponent<LevelUpEffect>().EffectCameraPos = new Vector3( 1000, 1000, 0 );
			levelupEffect.GetComponent<LevelUpEffect>().Action(userData.Level, transform.localPosition, OnLevelupEffectFinished);

			{
				userData.RecoveryTpLocal();
				userData.RecoveryCpLocal();

				Singleton<Header>.Instance.Refresh();
			}

			SoundManager.Instance.PlaySE(SoundManager.SeId.UserLevelUp);

			nextButton.isEnabled = false;
		}
		else {
			// The experience text is skipped only at the cap when the stored experience equals one
			// less than expMax.
			if( level < userData.Level_max_cap || expMax - 1 != userData.Exp ) {
				SetShowExp();
			}

			CheckTacticalSkillGet();
		}
	}

	public void DismissEffect() {
		if(levelupEffect != null) {
			UnityEngine.Object.Destroy(levelupEffect);
		}
	}
	
	private void OnLevelupEffectFinished() {
		LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

		if( IsFinished() ) {
			SetShowExp();
		}


		// The after level is the next one while animating, or the stored final level once
		// finished.
		GameObject popup = (GameObject)SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_levelup", new Vector3(0,0,-10), resultWin1);

		//表示するデータを送る①まえのデータ
		popup.GetComponent<ui_popup_levelup>().Init( level, !IsFinished() ? level+1 : userData.Level );

		popup.GetComponent<OneButtonPopup>().onTouchButton = TouchCloseButton;

		nextButton.isEnabled = true;
	}

	// ポップアップのOKが押されたたら
	private void TouchCloseButton() {

		level ++;
		// Carries the overflow into the new level, so 201 of a 200 requirement leaves 1.
		progressExp -= expMax;

		LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

		expMax = UserLevelTableManager.Instance.GetExp(level+1);

		// The first level-up ever queues four tutorial steps; Tutorial_3 resumes the gauge after
		// the last one is clicked.
		if(TutorialManager.HasPlayedTutorialEverAt( LdbTutorial.GuideMode.FirstLevelup ) == false) {
			TutorialManager.AddMethodOnClick(this.Tutorial_0);
			TutorialManager.AddMethodOnClick(this.Tutorial_1);
			TutorialManager.AddMethodOnClick(this.Tutorial_2);
			TutorialManager.AddMethodOnClick(this.Tutorial_3);
			TutorialManager.StartTutorial();
		}
		else if( level >= 10 && !userData.Is_review_done && !AmazonIAPBinding.isAmazonDevice() ) {

			Noah.Instance.Review(null);

			if( IsFinished() ) {
				CheckTacticalSkillGet();
			} else {
				sliderAnimationEnable = true;

				SoundManager.Instance.StartExpSe();
			}
		} else if( IsFinished() ) {
			CheckTacticalSkillGet();
		} else {
			sliderAnimationEnable = true;

			SoundManager.Instance.StartExpSe();
		}
	}

	private void TouchEventClearNextButton() {
		LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

		// レビュー
		if( level >= 10 && !userData.Is_review_done ) {
		
			Noah.Instance.Review(null);

		}

		// Same resume rule as after the popup: skill check if finished, otherwise restart the
		// gauge and its sound.
		if( IsFinished() ) {
			CheckTacticalSkillGet();
		} else {
			sliderAnimationEnable = true;

			SoundManager.Instance.StartExpSe();
		}
	}

	private void Tutorial_0() {
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat( table.GetMessage(250) );
	}
	
	private void Tutorial_1() {
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat( table.GetMessage(146) );
	}
	
	private void Tutorial_2() {
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat( table.GetMessage(251) );
	}

	private void Tutorial_3() {
		if( IsFinished() ) {
			CheckTacticalSkillGet();
		} else {
			sliderAnimationEnable = true;
			
			SoundManager.Instance.StartExpSe();
		}
		TutorialManager.FinalizeTutorial();
	}

	private void CheckTacticalSkillGet() {
		LdbUser userData = LDBManager.Instance.GetTable<LdbUser>();

		// Uses the stored level rather than the animated one, so unlocks follow the final level.
		UnlockTacticalSkillSeqManager.CreateMe(
			LdbTacticalSkill.UnlockTermsCategory.Start, userData.Level, -1, 
			GameObject.Find("UI Root (2D)/UICamera"), -10 );

	}

	// 加算された経験値のセット
	private void SetShowExp () {
		LdbUser userData = LDBManager.Instance.GetTable <LdbUser>();

		added_exp = userData.Exp;
		nowExpMax = UserLevelTableManager.Instance.GetExp(userData.Level+1);

		//表示する経験値の設定
		addedExp.text = added_exp.ToString() + "/";
		levelUpExp.text = nowExpMax.ToString();

		//次の経験値overをの開始位置の設定
		float size = addedExp.transform.localScale.x * addedExp.relativeSize.x;

		Vector3 pos = addedExp.transform.localPosition;
		pos.x += size ;
		levelUpExp.transform.localPosition = pos;
	}
}
