/*
 * Shows a three-part prompt for the shoot button and mirrors it in the native flag through
 * SetShootButton. The flag is set true only when On is entered from Off, and false on Initialize,
 * Restart, Off and Success. While On, Update polls the native offense side and turns the prompt
 * off on -1 or 1. Coroutines are started and stopped by name so that On, Off and Success can
 * cancel each other's animations.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// シュートボタンの吹き出し.
/// </summary>
public class ShootSprite : MonoBehaviour {

	public GameObject _fukidasi;
	public GameObject	_kantoku;
	public GameObject	_moji;

	/// <summary>
	/// On raises this to at least COUNT (45), but nothing in this class decreases it. The prompt
	/// therefore ends only through Off, Success or the offense-side poll.
	/// </summary>
	public int	_counter;

	int			COUNT = 45;

	enum State{
		Off,
		On,
		Success,
	}
	State	_state;

	// Use this for initialization
	public void Initialize ()
	{
		_state = State.Off;
		NativeMatchPlugin.SetShootButton( false );
		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );
	}
	public void Restart ()
	{
		_state = State.Off;
		NativeMatchPlugin.SetShootButton( false );
		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );
	}

	// Update is called once per frame
	void Update () {

		switch( _state ){
		case State.On:
			// Only a result of 0 keeps the prompt shown. -1 and 1 both close it.
			switch( NativeMatchPlugin.Plugin_GetOffenseSide() ){
			case -1:
				Off();
				break;
			case 0:
				break;
			case 1:
				Off();
				break;
			}
			break;
		case State.Off:
			break;
		case State.Success:
			break;
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void On()
	{
		// 新規
		if( _state == State.Off ){
			// Stops a pending fade-out or success coroutine so its late SetActive(false) cannot
			// hide the newly shown parts.
			StopCoroutine( "_off" );
			StopCoroutine( "_success" );
			NativeMatchPlugin.SetShootButton( true );
			StartCoroutine( "_on" );
		}
		if( _state == State.On ){
			StartCoroutine( "_on" );
		}
		if( _counter < COUNT ){
			_counter = COUNT;
		}
	}
	/// <summary>
	/// Sets On before its first yield, fades the parts in over 0.2 s through ChangeAlpha messages,
	/// and waits for the clip to finish before starting a looping punch on _moji.
	/// </summary>
	private IEnumerator _on()
	{
		// 表示
		_state = State.On;
		_fukidasi.SetActive( true );
		_kantoku.SetActive( true );
		_moji.SetActive( true );

		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play( "ShootSprite" );

		iTween.ValueTo( _fukidasi, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 0.2f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _kantoku, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 0.2f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _moji, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", 0.2f, "onupdate", "ChangeAlpha" ) );

		while( GetComponent<Animation>().isPlaying ){
			yield return 0;
		}

		// The punch loops until Off or Success stops iTween on _moji.
		iTween.PunchScale( _moji, 
		                  iTween.Hash( "x", 0.7f, "y", 0.7f, "delay", 0.6f, "time", 0.4f, "looptype", iTween.LoopType.loop ) );
	}

	/// <summary>
	/// ボタンが押された.
	/// </summary>
	public void Off()
	{
		// 表示中
		if( _state == State.On ){
			// Acts only while On. Stopping iTween also ends the looping punch.
			StopCoroutine( "_on" );
			StopCoroutine( "_success" );
			iTween.Stop( _fukidasi );
			iTween.Stop( _kantoku );
			iTween.Stop( _moji );
			NativeMatchPlugin.SetShootButton( false );
			StartCoroutine( "_off" );
		}
	}
	private IEnumerator _off()
	{
		// Off takes effect at once, so an On call during the fade cancels this coroutine before it
		// hides the parts.
		_state = State.Off;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play( "ShootSpriteOff" );

		iTween.ValueTo( _fukidasi, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _kantoku, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _moji, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );

		// The 0.5 s wait matches the fade length, so the parts are hidden just as they reach zero
		// alpha.
		yield return new WaitForSeconds( 0.5f );

		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );
	}

	/// <summary>
	/// シュートした.
	/// </summary>
	public void Success()
	{
		// 表示中
		if( _state == State.On ){
			// Acts only while On. The button flag is cleared before the success animation starts.
			StopCoroutine( "_off" );
			StopCoroutine( "_on" );
			iTween.Stop( _fukidasi );
			iTween.Stop( _kantoku );
			iTween.Stop( _moji );
			NativeMatchPlugin.SetShootButton( false );
			StartCoroutine( "_success" );
		}
	}
	private IEnumerator _success()
	{
		// For 0.5 s the state stays Success, so IsActive returns true and On only tops up the
		// counter.
		_state = State.Success;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play( "ShootSpriteSuccess" );

		iTween.ValueTo( _fukidasi, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _kantoku, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _moji, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );

		yield return new WaitForSeconds( 0.5f );

		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );

		_state = State.Off;
	}

	/// <summary>
	/// IsActive
	/// </summary>
	public bool IsActive()
	{
		return (_state != State.Off);
	}
}
