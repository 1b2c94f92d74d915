/*
 * Animates the two-part special-match notice. Init stores the object that gets tween-completion
 * messages and moves both sprites away from their final places: the upper one lowered and
 * transparent, the lower one pushed right. StartAppear starts iTween moves and a fade toward the
 * final positions, each sending OnFinishedAppearTween to the stored target, and returns how many
 * such messages to expect. FixAppear stops them and sets the end state at once. Init must run
 * before StartAppear, since with no target no tween starts.
 */
using UnityEngine;

//
//特別試合発生表示
//
public class UI_PG_SplMatchNoticeTextManager : MonoBehaviour {

  //特別試合表示
  private GameObject go_special_match = null;
  private UISprite sp_special_match = null;

  //試合発生表示
  private GameObject go_occur = null;

  //CompleteTweenターゲット
  private GameObject	go_tw_comp_msg_target = null;	//Tween完了コールバックを返すobj

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//特別試合表示取得
	Transform child_special_match = this.transform.Find( "Sprite_UpperText" );
	if( null != child_special_match ){
		this.go_special_match = child_special_match.gameObject;
	}
	if( null != this.go_special_match ){
		this.sp_special_match = this.go_special_match.GetComponent<UISprite>();
	}

	//試合発生表示取得
	Transform child_occur = this.transform.Find( "Sprite_LowerText" );
	if( null != child_occur ){
		this.go_occur = child_occur.gameObject;
	}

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

	// Gets OnFinishedAppearTween once per counted tween; when null, StartAppear starts nothing and
	// returns 0.
	this.go_tw_comp_msg_target = _tween_comp_message_target;

	//初期座標移動
	if( null != this.go_special_match ){
		Vector3 temp_v3 = this.go_special_match.transform.localPosition;
		// Starts at y = -100 with x untouched; StartAppear moves it to (0, 0).
		temp_v3.y = -100.0f;
		this.go_special_match.transform.localPosition = temp_v3;
	}
	if( null != this.sp_special_match ){
		Color temp_col = this.sp_special_match.color;
		temp_col.a = 0;
		this.sp_special_match.color = temp_col;
	}

	//初期座標移動
	if( null != this.go_occur ){
		Vector3 temp_v3 = this.go_occur.transform.localPosition;
		// Starts at x = 800 with y untouched; StartAppear slides it to (0, -100).
		temp_v3.x = 800.0f;
		this.go_occur.transform.localPosition = temp_v3;
	}

  }

  //--------------------------------------------------
  // 開始
  //--------------------------------------------------
  public int StartAppear() {

	int tween_cnt = 0;

	if( null != this.go_tw_comp_msg_target ){
		//特別試合表示
		if( null != this.go_special_match ){
			// Upper text: waits 2 s, then rises to (0, 0) over 1 s at a linear rate.
			iTween.MoveTo(
				this.go_special_match,
				iTween.Hash(
					"x", 0,
					"y", 0,
					"islocal", true,
					"time", 1.0f,
					"delay", 2.0f,
					"easetype", iTween.EaseType.linear,
					"oncompletetarget", this.go_tw_comp_msg_target,
					"oncomplete", "OnFinishedAppearTween"
				)
			);
			tween_cnt ++;
			// Runs on this object, so iTween calls UpdateHandler here with values from 0 to 1 on
			// the same 2 s delay and 1 s length, fading the upper sprite in as it moves. It also
			// reports to the target, hence the second count.
			iTween.ValueTo(
				this.gameObject,
				iTween.Hash(
					"from", 0,
					"to", 1,
					"time", 1.0f,
					"delay", 2.0f,
					"onupdate", "UpdateHandler",
					"oncompletetarget", this.go_tw_comp_msg_target,
					"oncomplete", "OnFinishedAppearTween"
				)
			);
			tween_cnt ++;
		}

		//試合発生表示
		if( null != this.go_occur ){
			// Lower text: waits 3 s, then slides to (0, -100) over 0.5 s with easeOutQuint. It
			// ends at 3.5 s, after the upper part has finished at 3 s.
			iTween.MoveTo(
				this.go_occur,
				iTween.Hash(
					"x", 0,
					"y", -100,
					"islocal", true,
					"time", 0.5f,
					"delay", 3,
					"easetype", iTween.EaseType.easeOutQuint,
					"oncompletetarget", this.go_tw_comp_msg_target,
					"oncomplete", "OnFinishedAppearTween"
				)
			);
			tween_cnt ++;
		}
	}

	//SE再生
	SoundManager.Instance.PlaySE( SoundManager.SeId.PreGameEffect2 );

	// Returns 3 when both parts exist, 2 with only the upper one, 1 with only the lower one, and 0
	// with neither or with no target; the sound plays in every case.
	return tween_cnt;
  }

  /// <summary>
  /// Changes only the alpha of the upper sprite, keeping its colour.
  /// </summary>
  private void UpdateHandler( float _val ){
	if( null != this.sp_special_match ){
		Color temp_col = this.sp_special_match.color;
		temp_col.a = _val;
		this.sp_special_match.color = temp_col;
	}
  }

  //--------------------------------------------------
  // 強制終了
  //--------------------------------------------------
  public void FixAppear() {

	//Tweenをストップ
	if( null != this.go_special_match ){
		// Running tweens are stopped before zero-time moves place each sprite at its end point;
		// those moves have no oncomplete, so no OnFinishedAppearTween is sent from here.
		iTween.Stop( this.go_special_match );
		iTween.MoveTo(
			this.go_special_match,
			iTween.Hash(
				"x", 0,
				"y", 0,
				"islocal", true,
				"time", 0,
				"delay", 0,
				"easetype", iTween.EaseType.linear
			)
		);
		// Stops the fade ValueTo on this object and then sets full alpha directly.
		iTween.Stop( this.gameObject );
		UpdateHandler( 1.0f );
	}
	if( null != this.go_occur ){
		iTween.Stop( this.go_occur );
		iTween.MoveTo(
			this.go_occur,
			iTween.Hash(
				"x", 0,
				"y", -100,
				"islocal", true,
				"time", 0,
				"delay", 0,
				"easetype", iTween.EaseType.easeOutQuint
			)
		);
	}

  }

}
