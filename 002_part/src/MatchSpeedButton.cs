/*
 * Cycles Time.timeScale through the speedTable entries on each click and shows the matching
 * sprite, with a short lockout after each click.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームの速度を管理するスクリプト
///
/// ボタン押下時にゲームの速度を 等倍/2倍 に切り替えて、
/// 速度に応じたボタン画像を表示する
/// 
/// 等倍 : Set( 0 )
/// 2倍  : Set( 1 )
/// 
/// 速度に応じて Time.timeScale を設定する
/// </summary>
public class MatchSpeedButton : MonoBehaviour {
	static string[]		buttonTable = { "btn_speedx1", "btn_speedx2", "btn_speedx1", "btn_speedx2",
										"btn_speedx1", "btn_speedx2",
										"btn_speedx1", "btn_speedx2" };
	static int[]		speedTable = { 1, 2 };
	public UISprite		_button;
	int					_speed;
	int					_count;
	/// <summary>
	/// Highest valid index, 1 with two speeds.
	/// </summary>
	int					_speed_max = speedTable.Length-1;

	public void Initialize(){
		_count = 0;
		Set( 0 );
	}

	void OnClick() {
		// Clicks are ignored while the lockout from the last click is still counting.
		if( 0 < _count ) return;

		_speed++;
		if( _speed > _speed_max ) _speed = 0;

		Set( _speed );

		StartCoroutine( wait() );
	}

	IEnumerator wait() {
		// _count is set to 10 and pre-decremented, so the coroutine yields 9 frames before
		// clearing the lockout.
		for ( _count = 10; 0 < --_count; ) {
			yield return 0;
		}
		_count = 0;
	}

	public void EnableSpeedButton(bool enable){
		if( _button.gameObject.activeSelf != enable ){
			_button.gameObject.SetActive(enable);
		}
		_count = 0;
	}

	public void Set( int speed ) {
		if( speed < 0 ) speed = 0;
		if( speed > _speed_max ) speed = _speed_max;
		_speed = speed;
		_button.spriteName = buttonTable[ _speed ];
		// frame maps the index through speedTable, so timeScale becomes 1 or 2.
		Time.timeScale = frame;
	}

	public int speed {
		get { return _speed; }
		set { _speed = value; }
	}

	public int frame {
		get { return speedTable[ _speed ]; }
	}
}
