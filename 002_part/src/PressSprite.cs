/*
 * Shows a three-part prompt (_fukidasi, _kantoku, _moji) driven by an Off, On and Success state
 * machine, and keeps a native team-skill count in step with it. Entering On from Off calls
 * ExecTeamSkill(0, 3, 0), while Initialize, Restart, Off and Success call Plugin_ResetTeamSkill(0,
 * 3). While On, Update counts _counter down once per frame and also polls the native offense side.
 * Coroutines are started and stopped by name so that On, Off and Success can cancel each other's
 * animations.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// プレスボタンの吹き出し.
/// </summary>
public class PressSprite : MonoBehaviour {

	public GameObject _fukidasi;
	public GameObject	_kantoku;
	public GameObject	_moji;

	/// <summary>
	/// Frames left before the prompt turns itself off. On raises it to at least COUNT (45), which
	/// is 0.75 s at 60 frames per second.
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
		NativeMatchPlugin.Plugin_ResetTeamSkill( 0, 3 );
		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );
	}
	public void Restart ()
	{
		_state = State.Off;
		NativeMatchPlugin.Plugin_ResetTeamSkill( 0, 3 );
		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );
	}

	// Update is called once per frame
	void Update () {

		switch( _state ){
		case State.On:
			// StartCoroutine runs _off up to its first yield, so _state is already Off here. Any
			// Off call from the poll below is then a no-op.
			_counter -= 1;
			if( _counter <= 0 ){
				Off();
			}
			switch( NativeMatchPlugin.Plugin_GetOffenseSide() ){
			// A result of -1 from the native plugin closes the prompt. 0 and 1 keep it open.
			case -1:
				Off();
				break;
			case 0:
				break;
			case 1:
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
			// プレスカウントアップ
			NativeMatchPlugin.ExecTeamSkill( 0, 3, 0 );
			StartCoroutine( "_on" );
		}
		if( _state == State.On ){
			StartCoroutine( "_on" );
		}
		// The counter is only raised, never lowered: with 10 frames left it returns to 45, while a
		// higher value is kept.
		if( _counter < COUNT ){
			_counter = COUNT;
		}
	}
	/// <summary>
	/// Sets On before its first yield, so the caller sees On on return. It fades each part from 0
	/// to 1 over 0.2 s through ChangeAlpha messages, then waits for the clip to end before starting
	/// a looping punch on _moji.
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
			// Yielding 0 waits one frame.
			yield return 0;
		}

		// Loops until iTween.Stop is called on _moji in Off or Success.
		iTween.PunchScale( _moji, 
		                  iTween.Hash( "x", 0.5f, "y", 0.5f, "delay", 0.6f, "time", 0.4f, "looptype", iTween.LoopType.loop ) );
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
			NativeMatchPlugin.Plugin_ResetTeamSkill( 0, 3 );
			StartCoroutine( "_off" );
		}
	}
	private IEnumerator _off()
	{
		// Off takes effect at once, so an On call during the 0.5 s fade cancels this coroutine
		// before it hides the parts.
		_state = State.Off;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play( "ShootSpriteOff" );

		iTween.ValueTo( _fukidasi, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.25f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _kantoku, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.25f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _moji, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.25f, "onupdate", "ChangeAlpha" ) );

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
			// Acts only while On, so Success during Off or an earlier Success is ignored.
			StopCoroutine( "_off" );
			StopCoroutine( "_on" );
			iTween.Stop( _fukidasi );
			iTween.Stop( _kantoku );
			iTween.Stop( _moji );
			NativeMatchPlugin.Plugin_ResetTeamSkill( 0, 3 );
			StartCoroutine( "_success" );
		}
	}
	private IEnumerator _success()
	{
		// For 0.5 s the state stays Success, so IsActive and IsSuccess return true. On only tops
		// up the counter during this time.
		_state = State.Success;
		
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play( "ShootSpriteSuccess" );

		iTween.ValueTo( _fukidasi, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _kantoku, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );
		iTween.ValueTo( _moji, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "ChangeAlpha" ) );

		yield return new WaitForSeconds( 0.5f );

		iTween.Stop( _fukidasi );
		iTween.Stop( _kantoku );
		iTween.Stop( _moji );
		_fukidasi.SetActive( false );
		_kantoku.SetActive( false );
		_moji.SetActive( false );

		_state = State.Off;
	}

	/// <summary>
	/// IsOn
	/// </summary>
	public bool IsOn()
	{
		return (_state == State.On);
	}

	/// <summary>
	/// IsActive
	/// </summary>
	public bool IsActive()
	{
		// True both while On and during the Success window. False during the Off fade.
		return (_state != State.Off);
	}

	/// <summary>
	/// IsSuccess
	/// </summary>
	public bool IsSuccess()
	{
		return (_state == State.Success);
	}
}
