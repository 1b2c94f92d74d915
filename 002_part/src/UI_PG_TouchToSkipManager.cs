using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//
//タッチドラッグ検知により任意の関数をコールバック
//

public class UI_PG_TouchToSkipManager : MonoBehaviour {

  public GameObject target;		//呼び出し先オブジェクト
  public string functionName;	//呼び出し先関数名
  private	bool	is_pressing	= false;	//クリック判定

  void Start(){
	// Started by name so OnDestroy can stop it by the same name.
	StartCoroutine("WatchTouch");
  }

  void OnDestroy(){
	StopCoroutine("WatchTouch");
  }

  IEnumerator WatchTouch() {
	while(true){
		// Waits each frame until a function name is given; the target falls back to this object.
		if( string.IsNullOrEmpty( functionName ) ){
			//呼び出し先関数名が未設定
			yield return null;
			continue;
		}

		if( target == null ){
			target = gameObject;
		}
		if( true == this.is_pressing ){
			// While held down, the callback repeats every 0.2 s, so a long press sends it many
			// times.
			target.SendMessage( functionName, this.gameObject, SendMessageOptions.DontRequireReceiver );
		}

		yield return new WaitForSeconds(0.2f);
	}
  }

  /// <summary>
  /// NGUI press event; records whether the control is held.
  /// </summary>
  void OnPress( bool pressed ){
	this.is_pressing = pressed;
  }
}
