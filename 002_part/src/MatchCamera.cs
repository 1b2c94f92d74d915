/*
 * Drives the match camera. In Restart and Play it eases a target point toward the ball, places
 * itself at a fixed height in front of or behind that point depending on the phase, and recomputes
 * FOV and viewport every frame. Skill hands the camera to iTween tweens for 2.1 s, then returns to
 * Play. Initialize reads the weather table to decide whether the effect camera renders into a
 * texture shared with HeatDistortionCamera. SetBallObject must be called before Initialize,
 * because Initialize and Update_Play read _ball.
 */
using UnityEngine;
using System.Collections;

public class MatchCamera : MonoBehaviour
{
	public Light _light;
	[SerializeField]
	HeatDistortionCamera heatDistortionCamera;
	float _prevLightIntensity;

	public enum State
	{
		Restart,
		Play,
		OutOfPlay,
		Skill,
	}

	public enum SubMode
	{
		PHASE_1ST,
		PHASE_2ND,
	}

	[Range(30f, 90f)]
	public float _fov = 60f;
	[Range(1f, 20f)]
	public float _z = 12f;
	[Range(0f, 20f)]
	public float _x = 7f;

	State _state;
	SubMode _sub_mode;

	GameObject _ball;
	Vector3 _player;
	Vector3 _target;

	public Camera _effectCamera;
	private RenderTexture targetTexture;


	private bool useHeatDistortion;

	//HUD(薄霧エフェクト)考慮版
	public int manualWidth = 640;
	public int manualHeight = 960;
	public float defaultAspect = 3f / 2;

	void Start()
	{
		CalcFovAndRect();
	}

	//---------------------------------------------
	// 蜃気楼用のカメラ初期化
	//---------------------------------------------
	private void InitTargetTexture(bool heatDistortion)
	{
		int height = manualHeight;
		// Texture width follows the clamped aspect; for example, 960 / 1.5 gives 640.
		int width = (int)(height / CalcAspect());

		heatDistortionCamera.gameObject.SetActive(heatDistortion);

		if (heatDistortion) {
			// 蜃気楼用に蜃気楼以外のオブジェクトを描画する画面サイズを生成
			if (targetTexture == null) {
				// Created once and reused by later Initialize calls.
				targetTexture = new RenderTexture(width, height, 24);
				targetTexture.Create();
			}

			// エフェクト用カメラの描画設定
			_effectCamera.targetTexture = targetTexture;
			heatDistortionCamera.SetRenderTexture(targetTexture);
		} else {
			// 夏用高負荷モード以外は、エフェクト用のカメラを無効にする
			_effectCamera.targetTexture = null;
		}

		// ゲーム画面の更新が入る前に一度エフェクト用カメラを映しておく
		var cullingMask = _effectCamera.cullingMask;
		_effectCamera.cullingMask = 0; // ※11rd でこれがないとバグる

		// エフェクト用カメラの描画サイズをゲーム画面の描画幅と同じにする
		_effectCamera.rect = new Rect(0, 0, 1, 1);
		_effectCamera.Render();

		_effectCamera.cullingMask = cullingMask;
	}

	//---------------------------------------------
	// 画面比率計算
	//---------------------------------------------
	private float CalcAspect()
	{
		// Height over width is raised to at least defaultAspect. A 768x1024 portrait screen gives
		// 1.333, which becomes 1.5; a 1080x1920 screen keeps 1.777.
		float aspect = (float)Screen.height / (float)Screen.width;

		if (aspect < defaultAspect) {
			aspect = defaultAspect;
		}

		return aspect;
	}

	//---------------------------------------------
	// FOV,rect計算
	//---------------------------------------------
	private void CalcFovAndRect(float fov = -1)
	{
		float aspect = CalcAspect();
		int width = (int)(aspect * manualWidth);

		// offsetY is the fraction of the screen left free below both viewports. At aspect 1.5,
		// width is 960, so offsetY is 0.4167, ratioY is 0.5833, and the default FOV of 60 becomes
		// 35.
		float offsetY = 400f / width;

		float ratioY = 1.0f - offsetY;

		// A negative argument, the default, uses _fov; the Skill tween passes its current value
		// instead.
		fov = (fov < 0 ? _fov : fov) * ratioY;

		//レンダリングカメラ
		GetComponent<Camera>().fieldOfView = fov;
		//レンダリングカメラ(エフェクト)
		_effectCamera.fieldOfView = fov;

		GetComponent<Camera>().rect = new Rect(0, offsetY, 1f, ratioY);
		_effectCamera.rect = new Rect(0, offsetY, 1f, ratioY);
	}

	public void Initialize()
	{
		// ライトの明るさをもとに戻す
		this.SetLightIntensity(1.4f);
		// グローバルフォグを切る
		this.SetGlobalFogIntensity(false);

		_state = State.Restart;
		_sub_mode = SubMode.PHASE_1ST;

		_target = _ball.transform.position;

		if (_effectCamera != null) {
			// エフェクト用カメラの描画設定
			LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
			// production_id is one-based, and subtracting 1 maps it onto MatchWeather.TYPE.
			var weather_id = (MatchWeather.TYPE)(table.WeatherInfomation.production_id-1);
			useHeatDistortion = weather_id == MatchWeather.TYPE.SUMMER_HARD;
			// ※11rd エフェクトカメラが夏用モードで併用すると描画されない原因が不明であった為
			//          夏高負荷時のみ、エフェクトカメラをオフにして蜃気楼と通常のエフェクトとを強制的に見せた後に有効に戻す
			InitTargetTexture(useHeatDistortion);

			// With distortion on, the effect camera clears its texture to a color; otherwise it
			// clears nothing.
			_effectCamera.clearFlags = useHeatDistortion ? CameraClearFlags.Color : CameraClearFlags.Nothing;
		}

		StartCoroutine(_start());
	}

	IEnumerator _start()
	{
		yield break;
	}

	void Update()
	{
		// Restart follows the ball like Play. Skill has no case, so the iTween tweens control the
		// camera during a skill.
		switch (_state)
		{
			case State.Restart:
				Update_Play();
				break;

			case State.Play:
				Update_Play();
				break;

			case State.OutOfPlay:
				Update_OutOfPlay();
				break;
		}
	}

	void Update_OutOfPlay()
	{

	}

	void Update_Play()
	{
		Vector3 pos = _ball.transform.position;

		// The followed point is held inside x ±21 and z ±32.4, so the camera stops at those
		// limits.
		pos.x = Mathf.Clamp(pos.x, -21f, 21f);
		pos.z = Mathf.Clamp(pos.z, -32.4f, 32.4f);

		// The easing step repeats once per whole or partial unit of timeScale: 0.5 runs once, 2
		// runs twice, and 0 freezes the target.
		for (int i = 0; i < Time.timeScale; i++)
		{
			Vector3 v = (pos - _target);
			v.y = 0;
			// The step fraction is 0.05 times the squared horizontal distance, capped at 0.1. At
			// distance 1 it moves 5%; from about 1.41 on, it moves 10%.
			float ratio = v.sqrMagnitude * 0.05f;

			if (ratio > 0.1f)
				ratio = 0.1f;

			_target.x += v.x * ratio;
			_target.z += v.z * ratio;
		}

		//---

		float z = _z;

		// In the first phase the camera sits at target.z minus _z, and in the second phase at plus
		// _z. x stays 0 and the height comes from _x.
		if (_sub_mode != SubMode.PHASE_2ND)
			z = -z;

		transform.position = new Vector3(0, _x, _target.z + z);
		transform.LookAt(new Vector3(_target.x, 1f, _target.z));

		CalcFovAndRect();
	}

	#region ● リスタート

	public void Restart()
	{
		// The target snaps to the ball so the restart does not ease from the old spot.
		_target = _ball.transform.position;
		_state = State.Play;
	}

	#region ● アウトオブプレイ

	public void OutOfPlay()
	{
		_state = State.OutOfPlay;
	}


	#endregion

	#endregion

	public void Skill(Vector3 player)
	{
		_player = player;
		_state = State.Skill;
		StartCoroutine(_skill());
	}

	IEnumerator _skill() {
		var to = _player;
		to.y = 0.5f;

		// The camera turns toward the player at height 0.5 while the FOV tweens to half over 0.5 s
		// through CalcFovAndRect. After 2.1 s, Play restores position, look and FOV.
		iTween.LookTo(gameObject, iTween.Hash("looktarget", to, "time", 0.5f));
		iTween.ValueTo(gameObject, iTween.Hash("from", _fov, "to", _fov * 0.5f, "time", 0.5f, "onupdate", "CalcFovAndRect"));

		yield return new WaitForSeconds(2.1f);
		iTween.Stop(gameObject);
		_state = State.Play;
	}

	#region ● フェーズ切り替え

	public void changePhase(SubMode phase) {
		_sub_mode = phase;
	}

	#endregion


	#region ● 設定

	public void SetBallObject(GameObject ball)
	{
		_ball = ball;
	}

	#endregion

	#region ● 終了

	public void Finalize()
	{
		// 霧を切る
		RenderSettings.fog = false;
		// ライトの明るさをもとに戻す
		this.SetLightIntensity(1.4f);
		this.SetGlobalFogIntensity(false);
	}

	#endregion

	public void InitializeDistortion(bool b) {
		if (heatDistortionCamera != null) {
			heatDistortionCamera.InitializeDistortion(b);
		}
	}

	private void SetLightIntensity(float intensity) {
		this._light.intensity = intensity;
	}

	private void SetGlobalFogIntensity(bool b) {
		// Requires a GlobalFog component on the same object.
		this.gameObject.GetComponent<GlobalFog>().globalDensity = b ? 0.5f : 0.0f;
	}

	public void SetHikariPlay() {
		// The previous intensity is saved only if it is not already 2.4, so repeated calls keep
		// the original value for ResetHikariPlay.
		if (_light.intensity != 2.4f) {
			this._prevLightIntensity = _light.intensity;
		}
		// ライトの明るさをあげる
		this.SetLightIntensity(2.4f);
		// グローバルフォグを有効にする
		this.SetGlobalFogIntensity(true);
		// With distortion active, the effect camera draws straight to the screen and clears only
		// depth until ResetHikariPlay restores the texture and color clear.
		if (heatDistortionCamera != null && this.useHeatDistortion) {
			// 蜃気楼関連のカメラを消す（ゆがみはTVとの映像に乗って表現される）
			heatDistortionCamera.gameObject.SetActive(false);
			// エフェクト用カメラの描画設定
			_effectCamera.targetTexture = null;
			_effectCamera.clearFlags = CameraClearFlags.Depth;
		}
	}

	public void ResetHikariPlay() {
		// ライトの明るさをもとに戻す
		this.SetLightIntensity(_prevLightIntensity);
		// グローバルフォグを切る
		this.SetGlobalFogIntensity(false);
		if (heatDistortionCamera != null && this.useHeatDistortion) {
			heatDistortionCamera.gameObject.SetActive(true);
			// エフェクト用カメラの描画設定
			_effectCamera.targetTexture = targetTexture;
			_effectCamera.clearFlags = CameraClearFlags.Color;
		}
	}
}
