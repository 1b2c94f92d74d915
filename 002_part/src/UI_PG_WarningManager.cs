/*
 * Runs the warning step of the pre-game sequence on top of sub_seq_PG_base. Init sets the message
 * receiver and the base timer. It also loads a separate effect camera from Resources with its two
 * effects hidden, hides the touch guide, and makes this object the notice text's tween target.
 * StartAppear shows the effects, starts the notice animation and records in tween_count_a how many
 * completions to expect. StartContents shows the guide, and StartDisAppear and ForceDisAppear hide
 * the effects and the warning root.
 */
using UnityEngine;

public class UI_PG_WarningManager : sub_seq_PG_base {

  //EmergencyNotice
  public GameObject go_warning_root = null;

  //背景アニメーション終了後のタッチガイド
  public GameObject go_guide_text = null;

  //おしらせ位置
  public GameObject go_notice_text = null;
  public UI_PG_WarningNoticeTextManager notice_text = null;

  //おしらせ演出カメラ
  private GameObject go_effect_root = null;
  private GameObject go_effect_17 = null;
  private GameObject go_effect_18 = null;

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {
  }

  //破棄
  void OnDestroy() {
	//PreGameEffectCameraを削除
	if( null != this.go_effect_root ){
		// The camera was instantiated without a parent, so it is not destroyed with this object
		// and is removed here.
		Destroy( this.go_effect_root );
		this.go_effect_root = null;
	}
  }

  //--------------------------------------------------
  // Use this for initialization
  //--------------------------------------------------
  protected override void Start () {
	base.Start();
  }

  //--------------------------------------------------
  // Update is called once per frame
  //--------------------------------------------------
  protected override void Update () {
	base.Update();
  }

  //--------------------------------------------------
  // 初期化
  //--------------------------------------------------
  public void Init( GameObject _msg_receiver ) {

	//MsgReceiverが渡された場合はtimer_intervalの時間経過でTweenFinish完了メッセージを送る
	this.message_receiver	= _msg_receiver;

	this.is_use_timer = true;
	this.timer_interval = 3.0f;

	//演出カメラをロードしてエフェクトを非表示にする
	this.go_effect_root = (GameObject)Instantiate( Resources.Load( "Prefabs/UI_Parts/PreGame/PreGameEffectCamera" ) );
	if( null != this.go_effect_root ){
		Transform effect_root = this.go_effect_root.transform;
		if( null != effect_root ){
			this.go_effect_17 = effect_root.Find( "eff_No17" ).gameObject;
			if( null != this.go_effect_17 ){
				this.go_effect_17.SetActive( false );
			}
			this.go_effect_18 = effect_root.Find( "eff_No18" ).gameObject;
			if( null != this.go_effect_18 ){
				this.go_effect_18.SetActive( false );
			}
		}
	}

	//エフェクトカメラの座標移動
	if( null != this.go_effect_root ){
		Vector3 temp_v3 = this.go_effect_root.transform.localPosition;
		// The camera is raised 10 units from its loaded position, and depth 5 sets its draw order:
		// cameras with higher depth render later, on top of lower ones.
		temp_v3.y += 10;
		this.go_effect_root.transform.localPosition = temp_v3;

		Camera cmp_cam = this.go_effect_root.GetComponent<Camera>();
		if( null != cmp_cam ){
			cmp_cam.depth = 5.0f;
		}
	}

	//背景アニメ終了後タッチガイド
	if( null != this.go_guide_text ){
		this.go_guide_text.SetActive( false );
	}

	//おしらせ
	if( null != this.notice_text ){
		// Passing this object makes the notice text's counted tweens send OnFinishedAppearTween
		// here.
		this.notice_text.Init( this.gameObject );
	}
  }

  //--------------------------------------------------
  // 開始
  //--------------------------------------------------
  public override void StartAppear() {

	base.StartAppear();

	if( null != this.go_effect_17 ){
		this.go_effect_17.SetActive( true );
	}
	if( null != this.go_effect_18 ){
		this.go_effect_18.SetActive( true );
	}

	//Tween管理数初期化
	this.tween_count_a = 0;

	//おしらせ出現
	if( null != this.notice_text ){
		// Holds the notice text's return value: 2 when it has a completion target, otherwise 0.
		this.tween_count_a += this.notice_text.StartAppear();
	}

	//Tween数が無い場合は完了処理を呼び出して終了
	if( 0 == this.tween_count_a ){
		this.OnFinishAppear();	//出現完了
		return;
	}
  }

  //--------------------------------------------------
  // アニメ完了、タッチガイドを開始.
  //--------------------------------------------------
  public override void StartContents() {

	//タッチガイド表示
	if( null != this.go_guide_text ){
		// The guide is shown before the base takes over.
		this.go_guide_text.SetActive( true );
	}

	base.StartContents();
  }

  //--------------------------------------------------
  // 消滅開始
  //--------------------------------------------------
  public override void StartDisAppear() {

	base.StartDisAppear();

	if( null != this.go_effect_17 ){
		this.go_effect_17.SetActive( false );
	}
	if( null != this.go_effect_18 ){
		this.go_effect_18.SetActive( false );
	}
	if( null != this.go_warning_root ){
		this.go_warning_root.SetActive( false );
	}

	// Nothing animates on the way out: hiding is immediate and the finish is reported at once.
	this.OnFinishDisAppear();	//消滅完了
  }

  //--------------------------------------------------
  // 強制終了
  //--------------------------------------------------
  public void ForceDisAppear() {

	// Unlike StartDisAppear, this sets mode straight to ALL_OVER without calling
	// base.StartDisAppear or OnFinishDisAppear.
	this.mode = E_MODE.ALL_OVER;

	if( null != this.go_effect_17 ){
		this.go_effect_17.SetActive( false );
	}
	if( null != this.go_effect_18 ){
		this.go_effect_18.SetActive( false );
	}
	if( null != this.go_warning_root ){
		this.go_warning_root.SetActive( false );
	}
  }

  //--------------------------------------------------
  // 強制終了
  //--------------------------------------------------
  public override void FixAppear() {

	//強制終了
	if( null != this.notice_text ){
		// The notice text is set to its end state before the base runs its own handling.
		this.notice_text.FixAppear();
	}

	base.FixAppear();
  }

}
