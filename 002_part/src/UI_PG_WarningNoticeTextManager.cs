/*
 * Plays the two-stage notice animation. Init stores the completion target and hides both sprites
 * assigned in the inspector, lowering the second one. StartAppear makes the warning sprite blink;
 * after a 2 s timer tween, OnFinishWarning fades the warning out and brings in the second sprite
 * with a move, a fade and a sound. Only the move and the fade send OnFinishedAppearTween to the
 * target. FixAppear stops everything and sets the final state directly.
 */
using UnityEngine;

//
//お知らせ表示
//
public class UI_PG_WarningNoticeTextManager : MonoBehaviour {

  //【お知らせ】表示
  public GameObject go_warning = null;
  public UISprite sp_warning = null;

  //【お知らせが表示されます】表示
  public GameObject go_appear = null;
  public UISprite sp_appear = null;

  //CompleteTweenターゲット
  private GameObject	go_tw_comp_msg_target = null;	//Tween完了コールバックを返すobj

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {
  }

  //--------------------------------------------------
  // Use this for initialization
  //--------------------------------------------------
  void Start () {

  }

  //--------------------------------------------------
  // Update is called once per frame
  //--------------------------------------------------
  void Update () {

  }

  //--------------------------------------------------
  // 初期化
  //--------------------------------------------------
  public void Init( GameObject _tween_comp_message_target ){

	// Must be set before StartAppear, which starts nothing without it.
	this.go_tw_comp_msg_target = _tween_comp_message_target;

	//アルファ値初期化
	if( null != this.sp_warning ){
		Color temp_col = this.sp_warning.color;
		temp_col.a = 0;
		this.sp_warning.color = temp_col;
	}

	// The second sprite starts at y = -100 and transparent; OnFinishWarning brings it to (0, 0)
	// and full alpha.
	if( null != this.go_appear ){
		Vector3 temp_v3 = this.go_appear.transform.localPosition;
		temp_v3.y = -100.0f;
		this.go_appear.transform.localPosition = temp_v3;
	}
	if( null != this.sp_appear ){
		Color temp_col = this.sp_appear.color;
		temp_col.a = 0;
		this.sp_appear.color = temp_col;
	}
  }

  //--------------------------------------------------
  // 開始
  //--------------------------------------------------
  public int StartAppear() {

	int tween_cnt = 0;

	// The first ValueTo swings the warning alpha between 0.5 and 1 every 0.2 s and loops until
	// stopped. The second changes nothing and only acts as a timer, calling OnFinishWarning here
	// after 2 s plus 0.1 s.
	if( null != this.go_tw_comp_msg_target ){
		//急告文字表示
		if( null != this.go_warning ){
			//繰り返すアニメーション
			iTween.ValueTo(
				this.gameObject,
				iTween.Hash(
					"from", 0.5f,
					"to", 1,
					"time", 0.2f,
					"delay", 0,
					"onupdate", "UpdateWarning",
					"looptype", iTween.LoopType.pingPong
				)
			);

			//繰り返しアニメーションの終了を待ち、終了処理を呼び出す.
			iTween.ValueTo(
				this.gameObject,
				iTween.Hash(
					"from", 0,
					"to", 0,
					"time", 0.1f,
					"delay", 2,
					"onupdate", "UpdateDummy",
					"oncompletetarget", this.gameObject,
					"oncomplete", "OnFinishWarning"
				)
			);

			// Played only when the warning sprite exists, while the PreGameEffect2 sound below
			// plays on every call.
			SoundManager.Instance.PlaySE( SoundManager.SeId.PreGameEffect5 );
		}
		// Counts the two tweens in OnFinishWarning that report to the target; the blink and timer
		// tweens report to this object and are left out. The 2 is added whenever a target is set.
		tween_cnt += 2;
	}

	//SE再生
	SoundManager.Instance.PlaySE( SoundManager.SeId.PreGameEffect2 );

	return tween_cnt;
  }
  /// <summary>
  /// The update handlers change only the alpha, leaving the sprite's colour as it was.
  /// </summary>
  private void UpdateWarning( float _val ){
	if( null != this.sp_warning ){
		Color temp_col = this.sp_warning.color;
		temp_col.a = _val;
		this.sp_warning.color = temp_col;
	}
  }
  private void UpdateAppear( float _val ){
	if( null != this.sp_appear ){
		Color temp_col = this.sp_appear.color;
		temp_col.a = _val;
		this.sp_appear.color = temp_col;
	}
  }
  /// <summary>
  /// Gives ValueTo the onupdate callback that iTween requires even when a tween is used only for
  /// its timing.
  /// </summary>
  private void UpdateDummy( float _val ){
  }
  //Warningのアニメーション終了後、お知らせの@sp_appear文字が表示される処理を実行する
  private void OnFinishWarning(){
	// Stops every iTween on this object, which ends the looping blink.
	iTween.Stop( this.gameObject );

	if( null != this.go_warning ){
		// The warning fades to 0 over 0.2 s through NGUI's TweenAlpha rather than iTween.
		TweenAlpha.Begin( this.go_warning, 0.2f, 0 );
	}

	if( null != this.go_appear ){
		// Timed from this call, the fade runs from 1 s to 2.5 s and the move from 1.3 s to 2.8 s;
		// each then sends OnFinishedAppearTween to the target.
		iTween.MoveTo(
			this.go_appear,
			iTween.Hash(
				"x", 0,
				"y", 0,
				"islocal", true,
				"time", 1.5f,
				"delay", 1.3f,
				"easetype", iTween.EaseType.easeOutQuint,
				"oncompletetarget", this.go_tw_comp_msg_target,
				"oncomplete", "OnFinishedAppearTween"
			)
		);
		iTween.ValueTo(
			this.gameObject,
			iTween.Hash(
				"from", 0,
				"to", 1,
				"time", 1.5f,
				"delay", 1,
				"onupdate", "UpdateAppear",
				"oncompletetarget", this.go_tw_comp_msg_target,
				"oncomplete", "OnFinishedAppearTween"
			)
		);
		// Zero-length timer that fires at 1 s, when the fade begins, so OnStartAppearSprite plays
		// its sound just as the sprite starts to show.
		iTween.ValueTo(
			this.gameObject,
			iTween.Hash(
				"from", 0,
				"to", 0,
				"time", 0.0f,
				"delay", 1,
				"onupdate", "UpdateDummy",
				"oncompletetarget", this.gameObject,
				"oncomplete", "OnStartAppearSprite"
			)
		);
	}
  }
  //表示タイミングにSEを鳴らすため、コールバックを受け取る関数を用意.
  private void OnStartAppearSprite(){
	SoundManager.Instance.PlaySE( SoundManager.SeId.PreGameEffect6 );
  }

  //--------------------------------------------------
  // 強制終了
  //--------------------------------------------------
  public void FixAppear() {

	//Tweenをストップ
	if( null != this.go_warning ){
		// Stopping this object's tweens ends the blink; the warning is then made transparent and
		// deactivated.
		iTween.Stop( this.gameObject );
		this.UpdateWarning( 0 );
		this.go_warning.SetActive( false );
	}

	if( null != this.go_appear ){
		// The second sprite's move is stopped and it is placed at (0, 0); the second Stop on this
		// object ends its fade, and the alpha is then set to 1 directly.
		iTween.Stop( this.go_appear );
		iTween.MoveTo(
			this.go_appear,
			iTween.Hash(
				"x", 0,
				"y", 0,
				"islocal", true,
				"time", 0,
				"delay", 0,
				"easetype", iTween.EaseType.easeOutQuint
			)
		);
		iTween.Stop( this.gameObject );
		this.UpdateAppear(1.0f);
	}
  }

}
