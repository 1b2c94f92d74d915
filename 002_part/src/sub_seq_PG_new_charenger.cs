/*
 * Plays the pre-game intro for a new challenger. The area champion badge shrinks in first, then
 * the emblem, then a spark effect, then a VS effect, and each step is started by the previous
 * iTween's oncomplete callback sent to this object. Init must run first: it hides both badges at
 * scale 10, picks the emblem id, and builds a VS camera under the 2D UI camera. StartAppear starts
 * the chain and FixAppear jumps straight to its final look. StartDisAppear hides the effects and
 * destroys the VS camera that Init made. Tweens with time 0 and delay 1 only act as one-second
 * waits before the next callback.
 */
using UnityEngine;
using System.Collections;

public class sub_seq_PG_new_charenger : sub_seq_PG_base
{
	public UI_PG_EmblemControllerL emblem_ctrl;
	public GameObject go_area_champ;
	public GameObject go_emblem;
	private GameObject go_effect_root;
	private GameObject go_effect_19;
	private GameObject go_effect_16;
	private GameObject effectVsCamera;

	void Awake()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	public void Init(GameObject _msg_receiver, GameObject _go_effect_root, GameObject _go_effect_19, GameObject _go_effect_16)
	{
		message_receiver = _msg_receiver;
		go_effect_root = _go_effect_root;
		go_effect_19 = _go_effect_19;
		go_effect_16 = _go_effect_16;

		if (null != go_effect_root)
		{
			Camera _camera = go_effect_root.GetComponent<Camera>();
			if(null != _camera)
			{
				// Gives the effect camera depth 2, so it draws after cameras with a lower depth.
				_camera.depth = 2.0f;
			}
		}

		int _new_emblem_id = 1;	// デフォルトのエンブレム
		LdbGame _game_table = LDBManager.Instance.GetTable<LdbGame>();
		if (null != _game_table && null != _game_table.op_emblem_ids && 0 < _game_table.op_emblem_ids.Length)
		{
			// Takes the last entry of op_emblem_ids; if the table is missing or the array is
			// empty, the emblem id stays 1.
			_new_emblem_id = _game_table.op_emblem_ids[_game_table.op_emblem_ids.Length - 1];
		}

		if (null != emblem_ctrl)
		{
			emblem_ctrl.Init(_new_emblem_id);
		}

		// エリア王者のデフォルト表示
		if (null != go_area_champ)
		{
			go_area_champ.SetActive(false);
			Vector3 _scale = go_area_champ.transform.localScale;
			// The badge starts at ten times its size so the 0.3 s ScaleTo in StartAppear can
			// shrink x and y to 1; z is left as it is.
			_scale.x = 10.0f;
			_scale.y = 10.0f;
			go_area_champ.transform.localScale = _scale;
		}

		// エンブレムのデフォルト表示
		if (null != go_emblem)
		{
			go_emblem.SetActive(false);
			Vector3 _scale = go_emblem.transform.localScale;
			_scale.x = 10.0f;
			_scale.y = 10.0f;
			go_emblem.transform.localScale = _scale;
		}

		// エフェクト「16」
		// (Init が毎回呼ばれるので、ここで)
		if (null != go_effect_16)
		{
			// 本家Pちの 2D 表示カメラを探して、VSエフェクトを
			// その子供としてインスタンス化する
			GameObject _cameraPlayField = GameObject.Find(
				"UI Root (2D)/UICamera"
			);
			// If the UI camera is not found, no VS camera is made; VsEffectOn and StartDisAppear
			// both check it for null.
			if(null != _cameraPlayField)
			{
				effectVsCamera = (GameObject)Object.Instantiate(
					Resources.Load("Prefabs/UI_Parts/PreGame/VsEffectCamera")
				);
				// Passing false keeps the prefab's local transform, so it is placed relative to
				// the UI camera. It stays hidden until VsEffectOn turns it on.
				effectVsCamera.transform.SetParent(_cameraPlayField.transform, false);
				effectVsCamera.transform.Find("MaskTexture").
					transform.localPosition = new Vector3(0, -110, 0);
				effectVsCamera.SetActive(false);
			}
		}
	}
	// エリア王者出現演出後半の終了
	private void OnFinishedAreaChampFix()
	{
		if (null != go_area_champ)
		{
			// A MoveTo to the current x with time 0 moves nothing; the delay of 1 makes it call
			// OnStartAppearEmblem one second later.
			iTween.MoveTo(go_area_champ,
				iTween.Hash("x",	go_area_champ.transform.localPosition.x,
				            "islocal", true,
				            "time", 0,
				            "delay", 1,
				            "easetype", iTween.EaseType.linear,
				            "oncompletetarget", gameObject,
				            "oncomplete", "OnStartAppearEmblem"
				            ));
		}
	}

	/// <summary>
	/// エンブレム出現演出の開始
	/// </summary>
	private void OnStartAppearEmblem()
	{
		if (null != go_emblem)
		{
			go_emblem.SetActive(true);
			iTween.ScaleTo(go_emblem,
			iTween.Hash("x", (int)1,
                        "y", (int)1,
            			"islocal", true,
			            "time", 0.3,
			            "delay", 0,
			            "easetype", iTween.EaseType.easeInCubic,
			            "oncompletetarget", gameObject,
			            "oncomplete", "OnFinishedEmblemFix"
				));
		}
	}

	/// <summary>
	/// エンブレム出現演出の終了 ＆ スパーク演出の開始
	/// </summary>
	private void OnFinishedEmblemFix()
	{
		// SE再生 火花が散る音
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect3);

		if (null != go_effect_19)
		{
			// エフェクト位置調整
			Vector3 _v = go_effect_19.transform.localPosition;
			// Lowers the spark effect to y -0.4 while it plays; StartDisAppear sets it back to
			// -0.15.
			_v.y = -0.4f;
			go_effect_19.transform.localPosition = _v;

			// エフェクト表示
			go_effect_19.SetActive(true);
		}

		if (null != go_emblem)
		{
			iTween.MoveTo(go_emblem,
				iTween.Hash("x",	go_emblem.transform.localPosition.x,
				            "islocal", true,
				            "time", 0,
				            "delay", 1,
				            "easetype", iTween.EaseType.linear,
				            "oncompletetarget", gameObject,
				            "oncomplete", "OnFinishedSpark"
				            ));
		}
	}

	/// <summary>
	/// スパーク演出の終了
	/// バラバラになって、「VS」演出に入る
	/// </summary>
	private void OnFinishedSpark()
	{
		if (null != go_effect_19)
		{				
			// エフェクト非表示
			go_effect_19.SetActive(false);
		}

		// VSエフェクト表示
		if (null != go_effect_16)
		{
			go_effect_16.SetActive(true);
			// The VS camera is turned on 0.3 s later by VsEffectOn, not here.
			StartCoroutine(VsEffectOn());
		}

		if (null != go_emblem)
		{
			iTween.MoveTo(go_emblem,
				iTween.Hash("x",	go_emblem.transform.localPosition.x,
				            "islocal", true,
				            "time", 0,
				            "delay", 1,
				            "easetype", iTween.EaseType.linear,
				            "oncompletetarget", gameObject,
				            "oncomplete", "OnFinishedAppearAll"
				            ));
		}

		// SE再生 重なる音
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect4);
	}

	/// <summary>
	/// 全ての出現演出の終了
	/// </summary>
	private void OnFinishedAppearAll()
	{
		// Hands the end of the callback chain to the base class.
		OnFinishedAppearTween();
	}

	/// <summary>
	/// 出現演出開始
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();

		// tween_count_a counts the tweens started here. With no area champion it stays 0, so the
		// appear is finished at once and the sequence does not stall.
		tween_count_a = 0;

		if(null != go_area_champ)
		{
			go_area_champ.SetActive(true);
			iTween.ScaleTo(go_area_champ,
			iTween.Hash("x", (int)1,
                        "y", (int)1,
            			"islocal", true,
			            "time", 0.3,
			            "delay", 0,
			            "easetype", iTween.EaseType.easeInCubic,
			            "oncompletetarget", gameObject,
			            "oncomplete", "OnFinishedAreaChampFix"
				));
			tween_count_a ++;
		}

		// なにもしなかった場合の動作
		if(0 == tween_count_a)
		{
			OnFinishAppear();
		}
	}

	/// <summary>
	/// 演出切り替えの為の通知
	/// </summary>
	public override void StartContents()
	{
		base.StartContents();
	}

	/// <summary>
	/// 消滅演出開始
	/// </summary>
	public override void StartDisAppear()
	{
		base.StartDisAppear();

		// エフェクトを非表示
		if (null != go_effect_19)
		{
			// エフェクトの縦位置を戻す
			Vector3 _v = go_effect_19.transform.localPosition;
			_v.y = -0.15f;
			go_effect_19.transform.localPosition = _v;

			go_effect_19.SetActive(false);
		}
		if (null != go_effect_16)
		{
			go_effect_16.SetActive(false);
		}
		if (null != effectVsCamera)
		{
			// Init makes a new VS camera on each call, so it is destroyed here each time.
			Object.Destroy(effectVsCamera);
		}
		OnFinishDisAppear();
	}

	/// <summary>
	/// 出現演出の強制終了
	/// </summary>
	public override void FixAppear()
	{
		if(null != go_area_champ)
		{
			go_area_champ.SetActive(true);
			// iTween.Stop removes every tween on the object, including the one-second wait tweens,
			// so the callback chain does not go on after the forced finish.
			iTween.Stop(go_area_champ);
			// Time 0 sets the scale to 1 at once, and no oncomplete is given, so nothing follows
			// this tween.
			iTween.ScaleTo(go_area_champ,
			iTween.Hash("x", (int)1,
                        "y", (int)1,
            			"islocal", true,
			            "time", 0,
			            "delay", 0,
			            "easetype", iTween.EaseType.easeInCubic
				));
		}
		if(null != go_emblem)
		{
			go_emblem.SetActive(true);
			iTween.Stop(go_emblem);
			iTween.ScaleTo(go_emblem,
			iTween.Hash("x", (int)1,
                        "y", (int)1,
            			"islocal", true,
			            "time", 0,
			            "delay", 0,
			            "easetype", iTween.EaseType.easeInCubic
				));
		}
		
		// スパークを消してVSエフェクトを表示
		if (null != go_effect_19)
		{
			go_effect_19.SetActive(false);
		}
		if (null != go_effect_16)
		{
			go_effect_16.SetActive(true);
			StartCoroutine(VsEffectOn());
		}

		// SE再生 重なる音
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect4);

		base.FixAppear();
	}

	IEnumerator VsEffectOn()
	{
        yield return new WaitForSeconds(0.3f);
		// The VS camera may have been destroyed by StartDisAppear during the 0.3 s wait, or never
		// made if the UI camera was not found.
		if(effectVsCamera != null)
		{
			effectVsCamera.SetActive(true);
		}
	}
}
