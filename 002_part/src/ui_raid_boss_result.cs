/*
 * Shows the outcome of a raid boss match and animates the DP it cost. Awake picks the result icon,
 * and Start runs _action. _action waits for the network when the player did not retire, then fills
 * the DP rows and centres the total-damage line. It reveals the rows one per showWait, drains the
 * DP gauge, then opens a popup or the clear effect depending on event and raid state. The skip
 * flag is shared with TouchNextButton: a touch fast-forwards every wait, and once _action ends the
 * next touch leaves the screen. _showEffect and TouchEffectScreen share skipEffect the same way,
 * and the second touch clears the overlay and starts the tutorial.
 */
using System.Collections;
using UnityEngine;

public class ui_raid_boss_result : SeqBase
{
	public UISprite iconSprite;
	public UILabel gameStartItem;
	public UILabel gameDrawItem;
	public UILabel gameWinItem;
	public UILabel baseDamageItem;
	public UILabel fullpowerItem;
	public UILabel gameStartDP;
	public UILabel gameDrawDP;
	public UILabel gameWinDP;
	public UILabel baseDamageDP;
	public UILabel fullpowerDP;
	public GameObject damageContents;
	public DisplayDamagePoint damagePoint;
	public UISprite damage_goukei;
	public UISprite damage_p;
	public UISprite damage_text;
	public UISlider dpGauge;
	public UILabel dpGaugeLabel;
	public GameObject effectCameraPrefab;
	public ViewportAdjuster viewportAdjuster;
	public GameObject effectMask;
	public GameObject effectText;
	public GameObject guideLine;
	public string TEXT_MULTIPLY;
	public float showWait;
	public float progressSpeed;
	public float effectExplosionWait;
	public float effectTextAppearWait;
	public float effectFireworkWait;

	/// <summary>
	/// Set by TouchNextButton to cut waits short and by _action when it finishes; while true, the
	/// next button touch returns from the match.
	/// </summary>
	private bool skip;
	/// <summary>
	/// Set by the first effect-screen touch to cut the effect's waits, and by _showEffect when it
	/// ends; while true, the next touch hides the effect and starts the tutorial.
	/// </summary>
	private bool skipEffect;

	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.HideFooter();

		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		switch (lg.result) {
		case LdbGame.GameResult.WIN:
			iconSprite.spriteName = "icon_result_win";
			break;
		case LdbGame.GameResult.LOSE:
			iconSprite.spriteName = "icon_result_lose";
			break;
		case LdbGame.GameResult.DRAW:
			iconSprite.spriteName = "icon_result_draw";
			break;
		// Any other result leaves the sprite name as it was.
		default:
			break;
		}
		iconSprite.MakePixelPerfect();
	}

	void Start()
	{
		StartCoroutine("_action");
	}

	IEnumerator _action()
	{
		// 通信終了を待つ
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		// A retired game skips waiting for the network flag.
		if (!lg.is_retire) {
			// 通信が終わっていなければ、通信中ダイアログを出す
			if (!lg.is_ready_network_event_raid) {
				GameObject connectingPopup;
				// The connecting popup stays open while the flag is polled once a frame, and
				// closes as soon as it turns true.
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
				while(!lg.is_ready_network_event_raid) {
					yield return null;
				}
				connectingPopup.GetComponent<SeqPopup>().Close();
			}
		}

		// Result

		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();

		// WIN charges the start and win costs, LOSE charges only the start cost (none when
		// retired), DRAW charges the start and draw costs; a game_start_dp of 10 shows "-10 DP".
		switch (lg.result) {
		case LdbGame.GameResult.WIN:
			gameStartDP.text = "-" + ler.game_start_dp + " DP";
			gameDrawDP.text = "0 DP";
			gameWinDP.text = "-" + ler.game_result_win_dp + " DP";
			break;
		case LdbGame.GameResult.LOSE:
			// リタイアなら開始payは無しで
			if (lg.is_retire) {
				gameStartDP.text = "0 DP";
			} else {
				gameStartDP.text = "-" + ler.game_start_dp + " DP";
			}
			gameDrawDP.text = "0 DP";
			gameWinDP.text = "0 DP";
			break;
		case LdbGame.GameResult.DRAW:
			gameStartDP.text = "-" + ler.game_start_dp + " DP";
			gameDrawDP.text = "-" + ler.game_result_draw_dp + " DP";
			gameWinDP.text = "0 DP";
			break;
		default:
			break;
		}

		var specialPlayerPoint = 0;
		var teamOffense = 0;
		// CalcBaseDP returns the base damage and fills the two values used as format arguments
		// below.
		var baseDamage = ler.CalcBaseDP (out specialPlayerPoint, out teamOffense);
		if (baseDamage > 0) {
			// The label's own text serves as the format string and is overwritten with the result;
			// when base damage is not positive the row stays hidden and only its y position is
			// used later.
			baseDamageItem.text = string.Format (baseDamageItem.text, lg.my_team_info.score, specialPlayerPoint, teamOffense);
			baseDamageDP.text = "= " + (baseDamage <= 0 ? string.Empty : "-") + baseDamage + " DP";
		}
		
		int normalAttackDamage = ler.CalcDP(false);
		// With a normal attack damage of 120 and a full_power_attack_rate of 3, this shows "-120"
		// + TEXT_MULTIPLY + "3".
		fullpowerDP.text = (normalAttackDamage <= 0 ? string.Empty : "-") + normalAttackDamage + TEXT_MULTIPLY + ler.full_power_attack_rate;

		// 総合ダメージ

		damagePoint.SetDamagePoint(ler.CalcDP(true));
		// The gauge starts at the pre-match DP share: 500 of 1000 gives 0.5.
		dpGauge.sliderValue = (float)ler.dp_before / (float)ler.dp_max_before;
		dpGaugeLabel.text = "DP " + ler.dp_before;

		// ダメージ表示の整形

		float sumWidth = damage_goukei.transform.localScale.x + 
				damagePoint.TotalWidth + 
				damage_p.transform.localScale.x + 5 + 
				damage_text.transform.localScale.x;

		// The four pieces plus a 5-unit gap are centred by starting at minus half the total width
		// and moving right by each width. Widths 40, 100, 20 and 60 sum to 225, placing the pieces
		// at -112.5, -72.5, 27.5 and 52.5.
		float left = -sumWidth * 0.5f;
		Vector3 pos = damage_goukei.transform.localPosition;
		pos.x = left;
		left += damage_goukei.transform.localScale.x;
		damage_goukei.transform.localPosition = pos;

		pos = damagePoint.transform.localPosition;
		pos.x = left;
		left += damagePoint.TotalWidth;
		damagePoint.transform.localPosition = pos;

		pos = damage_p.transform.localPosition;
		pos.x = left;
		left += damage_p.transform.localScale.x + 5;
		damage_p.transform.localPosition = pos;

		pos = damage_text.transform.localPosition;
		pos.x = left;
		damage_text.transform.localPosition = pos;

		// アイテム

		var delta = 0.0f;
		// Each wait adds frame time until showWait; once skip is set the remaining waits end at
		// once, so the rest of the rows appear in the same frame.
		while(!skip && delta < showWait) {
			yield return null;
			delta += Time.deltaTime;
		}
		
		gameStartItem.gameObject.SetActive(true);
		gameStartDP.gameObject.SetActive(true);
		delta = 0.0f;
		while(!skip && delta < showWait) {
			yield return null;
			delta += Time.deltaTime;
		}
		
		gameDrawItem.gameObject.SetActive(true);
		gameDrawDP.gameObject.SetActive(true);
		delta = 0.0f;
		while(!skip && delta < showWait) {
			yield return null;
			delta += Time.deltaTime;
		}
		
		gameWinItem.gameObject.SetActive(true);
		gameWinDP.gameObject.SetActive(true);
		delta = 0.0f;
		while(!skip && delta < showWait) {
			yield return null;
			delta += Time.deltaTime;
		}

		// The base damage row shows only for positive damage; otherwise the full-power row moves
		// up into its slot.
		if (baseDamage > 0) {
			baseDamageItem.gameObject.SetActive(true);
			baseDamageDP.gameObject.SetActive(true);
			delta = 0.0f;
			while (!skip && delta < showWait) {
				yield return null;
				delta += Time.deltaTime;
			}
		} else {
			// 達人攻撃回数がなかった時はアイテム名のy座標を調整する
			pos = fullpowerItem.transform.localPosition;
			pos.y = baseDamageItem.transform.localPosition.y;
			fullpowerItem.transform.localPosition = pos;
			pos = fullpowerDP.transform.localPosition;
			pos.y = baseDamageItem.transform.localPosition.y;
			fullpowerDP.transform.localPosition = pos;
		}
		
		// The full-power row shows only for a full-power attack with positive damage.
		if (ler.IsFullPowerAttack() && normalAttackDamage > 0) {
			fullpowerItem.gameObject.SetActive(true);
			fullpowerDP.gameObject.SetActive(true);
			delta = 0.0f;
			while(!skip && delta < showWait) {
				yield return null;
				delta += Time.deltaTime;
			}
		}
		
		pos = damageContents.transform.localPosition;
		pos.z = 0;
		damageContents.transform.localPosition = pos;

		// DPゲージスライド

		delta = 0.0f;
		while(!skip && delta < showWait) {
			yield return null;
			delta += Time.deltaTime;
		}

		int curDP = ler.dp_before;
		int damage = ler.CalcDP(true);
		while (damage > 0) {
			// Each frame removes progressSpeed of the max DP, at least 1. With a max of 1000 and a
			// speed of 0.02 the step is 20, so damage 50 drains as 20, 20, 10 over three frames.
			// Once curDP hits 0, any damage left is dropped.
			int progress = (int)Mathf.Max(1, ler.dp_max_before * progressSpeed);
			if (progress < damage) {
				curDP = Mathf.Max(0, curDP - progress);
				damage = curDP <= 0 ? 0 : damage - progress;
			} else {
				curDP = Mathf.Max(0, curDP - damage);
				damage = 0;
			}

			dpGauge.sliderValue = (float)curDP / (float)ler.dp_max_before;
			dpGaugeLabel.text = "DP " + curDP;

			// Skipping jumps straight to the end value, dp_before minus the total damage clamped
			// at 0, the same value the loop reaches.
			if (skip) {
				curDP = Mathf.Max(0, ler.dp_before - ler.CalcDP(true));
				damage = 0;
				dpGauge.sliderValue = (float)curDP / (float)ler.dp_max_before;
				dpGaugeLabel.text = "DP " + curDP;
				break;
			}
			
			yield return null;
		}

		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		var raidBoss = ler.GetRaidStatus(ler.GetRaidBossId());
		// Only the first matching case applies: the event close flag, then the game-over raid
		// status, then the current boss status. The popup's button is given a navigation handler
		// only when Rental_user_id is -1.
		if (ler.gameover_event_close_flg == -1) {
			// イベント自然終了
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("イベント終了", false);
			popup.GetComponent<ui_popup_message>().message.text = "残念ながら\nイベント終了時刻を過ぎています。";
			if (lu.Rental_user_id == -1) {
				popup.GetComponent<ui_popup_message>().message.text += "\n\nホーム画面へ戻ります。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = BackToHome;
			}
			popup.GetComponent<ResizePopup>().SizeToFit();
		} else if (ler.gameover_raid_status == 2) {
			// 退散していたら
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("ライバルクラブ退散", false);
			popup.GetComponent<ui_popup_message>().message.text = "残念ながらライバルクラブが\n退散してしまいました…";
			if (lu.Rental_user_id == -1) {
				popup.GetComponent<ui_popup_message>().message.text += "\n\nイベントTOPへ戻ります。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = BackToEventTop;
			}
			popup.GetComponent<ResizePopup>().SizeToFit();
		} else if (raidBoss.status == 2) {
			// 誰かがSettleで撃破していたら

			// クリア演出
			if (ler.gameover_raid_status == 1) {
				StartCoroutine("_showEffect");
			} else {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetTitle("フレンドが撃破", false);
				popup.GetComponent<ui_popup_message>().message.text = "フレンドが既にライバルクラブを\n撃破していました。";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}

		// Marks the result finished so the next button touch returns from the match; a clear
		// effect started above keeps running on its own.
		skip = true;
	}
	
	private void TouchNextButton()
	{
		// Touches are ignored while a sequence change is in progress.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		
		// スキップ可能ならスキップして終わる
		if (!skip)
		{
			skip = true;
		}
		else
		{
			// 前のシーケンスに戻る
			ReturnSequenceManager.ReturnFromMatch(this, null);
		}
	}

	private void BackToEventTop() {
		ChangeSequence("ui_event_raid_boss_top_pre");
	}

	private void BackToHome() {
		ChangeSequence("ui_mypage");
	}

	IEnumerator _showEffect() {
		var effectCamera = Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Camera camera = effectCamera.GetComponent<Camera>();
		// Depth-only clearing at camera depth 4 draws the effect over cameras of lower depth
		// without erasing them.
		camera.clearFlags = CameraClearFlags.Depth;
		camera.depth = 4.0f;
		viewportAdjuster.SetCameraViewport(effectCamera);

		// 背景
		effectMask.SetActive(true);

		// 撃破演出
		Transform no29Transform = effectCamera.transform.Find("eff_No29");
		// A missing effect child is skipped rather than failing the effect.
		if (no29Transform != null) {
			no29Transform.gameObject.SetActive(true);
			no29Transform.localPosition = new Vector3(0f, 0f, 1.8f);
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiExplosion);

		var waitTime = 0f;
		while (!skipEffect && waitTime < effectExplosionWait) {
			yield return null;
			waitTime += Time.deltaTime;
		}

		// 「撃破」の文字を表示する
		effectText.SetActive(true);
		// The text grows from zero scale over effectTextAppearWait, the same length as the wait
		// below.
		iTween.ScaleFrom(effectText, iTween.Hash("time", effectTextAppearWait, "x", 0, "y", 0));

		waitTime = 0f;
		while (!skipEffect && waitTime < effectTextAppearWait) {
			yield return null;
			waitTime += Time.deltaTime;
		}

		// 花火を打ち上げる
		Transform no19Transform = effectCamera.transform.Find("eff_No19");
		if (no19Transform != null) {
			no19Transform.gameObject.SetActive(true);
			Vector3 pos = no19Transform.localPosition;
			pos.y = 0;
			no19Transform.localPosition = pos;
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDamage1);
		
		waitTime = 0f;
		while (!skipEffect && waitTime < effectFireworkWait) {
			yield return null;
			waitTime += Time.deltaTime;
		}

		// カメラ削除
		Destroy (effectCamera);

		// ガイドを表示する
		guideLine.SetActive(true);

		// Lets the next effect-screen touch clear the overlay even if no touch skipped the effect.
		skipEffect = true;
	}

	private void TouchEffectScreen() {
		// A first touch only shortens the waits; the remaining steps still run in order.
		if (!skipEffect) {
			skipEffect = true;
		} else {
			guideLine.SetActive(false);
			effectText.SetActive(false);
			effectMask.SetActive(false);
			// The rival owner comment is registered before the step that finalizes the tutorial.
			TutorialManager.AddMethodOnClick(ShowRivalClubOwner);		// ライバルクラブ主のコメント
			TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorialNotUpdateFlag);	// チュートリアル終了
			TutorialManager.StartTutorial();
		}
	}

	private void ShowRivalClubOwner() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowRivalClubOwner("event_EF_RIVALCLUB_kantoku_02", lm.GetMessage(524));
	}
}
