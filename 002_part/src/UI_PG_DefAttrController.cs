/*
 * Shows a defence attribute sprite plus a glowing copy whose alpha pulses, and runs a timed scale
 * pulse when the attribute changes. Init picks both sprite names from the enum's integer value and
 * starts an endless alpha tween on this object. StartDefAttrChangeEffect pulses the root's scale
 * for two seconds, and CancelDefAttrChangeEffect stops it early and snaps the scale back to 1.
 */
using UnityEngine;
using System;

public class UI_PG_DefAttrController : MonoBehaviour {
	private	static string[]	sprite_name = new string[3] {
		"text_POW",
		"text_SPE",
		"text_TCH"
	};
	private static string[]	sprite_name_upper = new string[3] {
		"text_POW_light",
		"text_SPE_light",
		"text_TCH_light"
	};

	// 指定する水増し表示用のオブジェクト
	public	GameObject		go_def_attr_root;

	// 指定するオブジェクト
	public	GameObject		go_def_attr;
	public	UISprite		sp_def_attr;

	// 指定する光を放つオブジェクト
	public	GameObject		go_def_attr_upper;
	public	UISprite		sp_def_attr_upper;
	
    void Awake(){
	}

    void Start(){
	}

    void Update(){
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( UI_get_comm_datas.E_DEFENCE_ATTRIBUTE _attribute ){

		// This integer indexes both three-entry name arrays, so it must be 0, 1 or 2.
		int attribute = Convert.ToInt32(_attribute);
		
		if (null != sp_def_attr) {
			sp_def_attr.spriteName = sprite_name[attribute];
		}
		if (null != sp_def_attr_upper) {
			sp_def_attr_upper.spriteName = sprite_name_upper[attribute];
			Color col = sp_def_attr_upper.color;
			// Alpha starts at 0 so the glow fades in from invisible. The ping-pong tween then
			// swings it between 0 and 1, taking 0.5 seconds in each direction.
			col.a = 0f;
			sp_def_attr_upper.color = col;
			iTween.ValueTo (
	            gameObject,
	            iTween.Hash(
	                "from",			0,
	                "to",			1,
	                "time",			0.5,
	                "delay",		0,
	                "onupdate",		"UpdateAlpha",
					"looptype",		iTween.LoopType.pingPong
				)
	        );
		}
	}
	
	/// <summary>
	/// テクスチャのアルファ値を更新コールバック
	/// </summary>
	/// <param name="_val">_val.</param>
	private void UpdateAlpha( float _val ){
		if (null != sp_def_attr_upper) {
			Color col = sp_def_attr_upper.color;
			col.a = _val;
			sp_def_attr_upper.color = col;
		}
	}
	
	/// <summary>
	/// 守備属性変更演出 開始
	/// </summary>
	public void StartDefAttrChangeEffect(){
		
		iTween.ScaleTo(
			go_def_attr_root,
			iTween.Hash(
				"x",			1.2,
				"y",			1.2,
				"islocal",		true,
                "time",	 		0.5,
				"delay", 		0,
				"easetype",		iTween.EaseType.easeInCubic,
				"looptype",		iTween.LoopType.pingPong
			)
		);
		
		// This serves as a two-second timer. Its completion is sent back to this object, whose
		// OnFinishChangeEffect stops every tween on the root and so ends the scale pulse. Starting
		// from scale 1, that is four 0.5-second legs, ending near 1.
		iTween.ValueTo( 
			go_def_attr_root,
			iTween.Hash(
				"from",				0,
				"to",				1,
				"time", 			2,
				"delay",			0,
				"onupdate", 		"UpdateDummy",
				"oncompletetarget",	gameObject,
				"oncomplete",		"OnFinishChangeEffect"
			)
		);
	}

	/// <summary>
	/// 守備属性変更演出 キャンセル
	/// </summary>
	public void CancelDefAttrChangeEffect(){
	
		iTween.Stop(go_def_attr_root);
		iTween.ScaleTo(
			go_def_attr_root,
			iTween.Hash(
				"x",			1,
				"y",			1,
				"islocal",		true,
                "time",	 		0,
				"delay", 		0,
				"easetype",		iTween.EaseType.easeInCubic
			)
		);
	}

	// ValueToのCallBackのためにダミーメソッドを定義
	private void UpdateDummy(){}

	/// <summary>
	/// 完了時のトリガー
	/// </summary>
	private void OnFinishChangeEffect(){
		iTween.Stop(go_def_attr_root);
	}

	/// <summary>
	/// iTweenをポーズ・再開します
	/// </summary>
	/// <param name="_pause">If set to <c>true</c> pause.</param>
	public void PauseEffectAnimation( bool _pause ){
		if( _pause ){
			// This pauses only tweens on this object, which means the alpha pulse; the scale
			// tweens sit on go_def_attr_root.
			iTween.Pause(gameObject);
		} else{
			iTween.Resume(gameObject);
		}
	}
}
