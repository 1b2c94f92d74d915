//
// エリアチャンプ.
//
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the area champion intro as a chain of iTween callbacks. StartAppear scales go_area_champ
/// in, and its oncomplete calls OnFinishedAreaChampFix. Each later step is started by the previous
/// tween's oncomplete, in this order: OnStartAppearEmblem, OnFinishedEmblemFix, OnFinishedSpark,
/// OnFinishedAppearAll. Init must run before StartAppear: it hides and enlarges both objects and
/// builds the VS effect camera.
/// </summary>
public class sub_seq_PG_area_champ : sub_seq_PG_base {

	// ----------------------------------------
	// public.

	// エリアチャンプ.
	public UI_PG_EmblemControllerL emblem_ctrl;

	// ----------------------------------------
	// private.

	// エリアチャンプ.
	public GameObject go_area_champ;

	// エンブレム.
	public GameObject go_emblem;

	// エフェクト用カメラ.
	private GameObject go_effect_root;

	// エフェクトの光線.
	private GameObject go_effect_19;
	// エフェクトの光線（裏）.
	private GameObject go_effect_16;

	// vsエフェクト用カメラ.
	private GameObject effectVsCamera = null;

	// Use this for initialization.
	void Awake()
	{
	}

	// Use this for initialization.
	protected override void Start()
	{
		base.Start();
	}

	// Update is called once per frame.
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public void Init(GameObject _msg_receiver, GameObject _go_effect_root, GameObject _go_effect_19, GameObject _go_effect_16)
	{
		message_receiver	= _msg_receiver;
		go_effect_root		= _go_effect_root;
		go_effect_19		= _go_effect_19;
		go_effect_16		= _go_effect_16;

		if (null != go_effect_root) {
			Camera pCamera = go_effect_root.GetComponent<Camera>();
			if (null != pCamera) {
				// Unity draws cameras with a higher depth on top of those with a lower one, so
				// depth 2 sets where the effect camera's output sits in that order.
				pCamera.depth = 2;
			}
		}

        // 最後のカード以外置いてあるエンブレム
		int nocard_emblem_no = 1;

		// 最終章
		LdbGame kGame = LDBManager.Instance.GetTable<LdbGame>();
		if (null != kGame) {
			if( null != kGame.op_emblem_ids && 0 < kGame.op_emblem_ids.Length){
				// The emblem defaults to 1. It is replaced by the last entry of op_emblem_ids only
				// when the table exists and the array is non-empty; for example {3, 5, 8} gives 8.
				nocard_emblem_no = kGame.op_emblem_ids[kGame.op_emblem_ids.Length-1];
			}
		}

		// エンブレム.
		if (null != emblem_ctrl) {
			emblem_ctrl.Init(nocard_emblem_no);
		}

		// エリアチャンプ.
		if (null != go_area_champ) {
			// Hidden and set to 10 times scale in x and y, so that the ScaleTo to 1 in StartAppear
			// or FixAppear shrinks it into place; z is left unchanged.
			go_area_champ.SetActive(false);

			Vector3 scale = go_area_champ.transform.localScale;
			scale.x = 10.0F;
			scale.y = 10.0F;
			go_area_champ.transform.localScale = scale;
		}

		// エンブレム.
		if (null != go_emblem) {
			// Prepared the same way as go_area_champ, ready for the scale-in in
			// OnStartAppearEmblem.
			go_emblem.SetActive(false);

			Vector3 scale = go_emblem.transform.localScale;
			scale.x = 10.0F;
			scale.y = 10.0F;
			go_emblem.transform.localScale = scale;
		}

		// vsカメラ
		if (null != go_effect_16) {
			// The VS camera is built only when go_effect_16 exists and the UI camera is found by
			// this path; otherwise effectVsCamera stays null and VsEffectOn does nothing.
			GameObject uiCamera = GameObject.Find("UI Root (2D)/UICamera");
			if (null != uiCamera) {
				effectVsCamera = Instantiate(Resources.Load("Prefabs/UI_Parts/PreGame/VsEffectCamera")) as GameObject;
				// Parenting with worldPositionStays false keeps the prefab's local transform under
				// the UI camera. The camera stays inactive until VsEffectOn turns it on.
				effectVsCamera.transform.SetParent(uiCamera.transform, false);
				effectVsCamera.transform.Find("MaskTexture").transform.localPosition = new Vector3(0.0f, -110.0f, 0);
				effectVsCamera.SetActive(false);
			}
		}
	}

	/// <summary>
	/// エリアチャンプ拡大フィックス.
	/// </summary>
	void OnFinishedAreaChampFix()
	{
		if (null != go_area_champ) {
			// A MoveTo to the current x with time 0 moves nothing; with delay 1 it acts as a
			// one-second timer that then calls OnStartAppearEmblem.
			iTween.MoveTo(go_area_champ, iTween.Hash("x", go_area_champ.transform.localPosition.x, "islocal", true, "time", 0, "delay", 1, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnStartAppearEmblem"));
		}
	}


	/// <summary>
	/// エンブレム拡大開始
	/// </summary>
	void OnStartAppearEmblem()
	{
		if (null != go_emblem) {
			go_emblem.SetActive(true);

			// Same 0.3 second scale-in from 10 to 1 as the area champ, continuing the chain in
			// OnFinishedEmblemFix.
			iTween.ScaleTo(go_emblem, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.3, "delay", 0, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishedEmblemFix"));
		}
	}
	/// <summary>
	/// エンブレム拡大終了
	/// </summary>
	void OnFinishedEmblemFix()
	{
		// サウンド.
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect3);

		// エフェクト発生.
		if (null != go_effect_19) {
			// The light effect is placed at y -0.4 while shown; StartDisAppear puts it back at
			// -0.15.
			Vector3 vPos = go_effect_19.transform.localPosition;
			vPos.y = -0.4F;
			go_effect_19.transform.localPosition = vPos;

			go_effect_19.SetActive(true);
		}

		if (null != go_emblem) {
			// A one-second wait, using the same zero-time MoveTo, before OnFinishedSpark.
			iTween.MoveTo(go_emblem, iTween.Hash("x", go_emblem.transform.localPosition.x, "islocal", true, "time", 0, "delay", 1, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishedSpark"));
		}
	}



	/// <summary>
	/// スパーク終了
	/// </summary>
	void OnFinishedSpark()
	{
		if (null != go_effect_19) {
			go_effect_19.SetActive(false);
		}
		if (null != go_effect_16) {
			go_effect_16.SetActive(true);

			// go_effect_16 turns on now, and VsEffectOn turns the VS camera on 0.3 seconds later.
			StartCoroutine(VsEffectOn());
		}

		if (null != go_emblem) {
			// Another one-second wait before OnFinishedAppearAll ends the appear phase.
			iTween.MoveTo(go_emblem, iTween.Hash("x", go_emblem.transform.localPosition.x, "islocal", true, "time", 0, "delay", 1, "easetype", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishedAppearAll"));
		}

		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect4);
	}



	/// <summary>
	/// 表示終了.
	/// </summary>
	void OnFinishedAppearAll()
	{
		// 追加表示完了
		OnFinishedAppearTween();
	}


	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();

		// The count becomes 1 only when go_area_champ exists. The chain's single
		// OnFinishedAppearTween call brings it back to 0 and finishes the appear. Without the
		// object, contents start at once.
		tween_count_a = 0;
		if (null != go_area_champ) {
			go_area_champ.SetActive(true);

			iTween.ScaleTo(go_area_champ, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.3, "delay", 0, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishedAreaChampFix"));
			tween_count_a++;
		}

		if (tween_count_a == 0) {
			OnFinishAppear();
		}
	}

	/// <summary>
	/// コンテンツ開始.
	/// </summary>
	public override void StartContents()
	{
		base.StartContents();
	}

	/// <summary>
	/// 非表示開始
	/// </summary>
	public override void StartDisAppear()
	{
		base.StartDisAppear();

		if (null != go_effect_19) {
			Vector3 vPos = go_effect_19.transform.localPosition;
			vPos.y = -0.15F;
			go_effect_19.transform.localPosition = vPos;

			go_effect_19.SetActive(false);
		}
		if (null != go_effect_16) {
			go_effect_16.SetActive(false);
		}
		if (effectVsCamera != null) {
			// The VS camera is destroyed here rather than only hidden. Disappearing then completes
			// at once: the mode becomes ALL_OVER and OnNext is sent.
			Destroy(effectVsCamera);
		}

		OnFinishDisAppear();
	}

	/// <summary>
	/// 強制表示.
	/// </summary>
	public override void FixAppear()
	{
		if (null != go_area_champ) {
			go_area_champ.SetActive(true);

			// Stopping the pending tweens also drops their oncomplete callbacks, so the delayed
			// chain steps cannot fire after the forced final state.
			iTween.Stop(go_area_champ);

			iTween.ScaleTo(go_area_champ, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeInCubic));
		}

		if (null != go_emblem) {
			go_emblem.SetActive(true);

			iTween.Stop(go_emblem);

			iTween.ScaleTo(go_emblem, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeInCubic));
		}
		
		if (null != go_effect_19) {
			go_effect_19.SetActive(false);
		}
		if (null != go_effect_16) {
			go_effect_16.SetActive(true);
			// The spark step is skipped, and the end state of OnFinishedSpark is applied directly.
			StartCoroutine(VsEffectOn());
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect4);

		// base.FixAppear goes through OnFinishAppear, which resets the tween count and starts the
		// contents timer.
		base.FixAppear();
	}

	private IEnumerator VsEffectOn()
	{
		// effectVsCamera can be null here if no UI camera was found, so it is checked after the
		// wait.
		yield return new WaitForSeconds(0.3F);
		if (effectVsCamera != null) {
			effectVsCamera.SetActive (true);
		}
	}
}
