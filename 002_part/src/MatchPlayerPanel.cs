/*
 * Places a player's head-up UI above the head each frame and forwards name, stamina, status,
 * condition and balloon updates to its parts. The _isDisp flag, set by the player manager, both
 * shows the panel and is passed on to the status and condition parts.
 */
using UnityEngine;

/// <summary>
/// 選手の頭上パネル
/// </summary>
public class MatchPlayerPanel : MonoBehaviour
{
	public Transform _head;
	public Vector3 _offset;
	public bool _isDisp;

	public GameObject _panel;
	public UILabel _nameText;
	public UISprite _stamina;
	public NameBoard _nameBoard;
	public MatchPlayerStatus _status;
	public MatchPlayerCondition _condition;

	public GameObject _balloon2;
	public UISprite _balloon2Panel3;
	public UISprite _balloon2Panel4;
	public UISprite _balloon2Panel5;
	public UISprite _balloon2Panel6;

	public Camera _ui_camera;

	/// <summary>
	/// restart処理
	/// </summary>
	public void Restart()
	{
		_status.Restart();
	}
	
	
	void LateUpdate()
	{
		if( Camera.main == null ){ return; }
		if( _ui_camera == null ){ return; }

		Vector3 world_pos = _head.position;
		world_pos += _offset;

		// The head point is projected to the screen with the main camera, its depth scaled by
		// 0.001, and mapped back into the UI camera's space. Local depth is then forced to 100 and
		// shared by the status, condition and panel.
		Vector3 screen_pos = Camera.main.WorldToScreenPoint(world_pos);
		screen_pos.z *= 0.001f;
		Vector3 ui_pos = _ui_camera.ScreenToWorldPoint( screen_pos );
		_status.transform.position = ui_pos;

		Vector3 position = _status.transform.localPosition;
		position.z = 100f;
		_status.transform.localPosition = position;

		_condition.transform.localPosition = position;

		_panel.transform.localPosition = position;

		// The balloon sits 60 units above the other parts.
		_balloon2.transform.localPosition = position + new Vector3(0, 60f , 0);
		_panel.SetActive(_isDisp);
	}

	public bool DisplayBalloon(int side,bool isDisp)
	{
		// Returns true only when a hidden balloon is shown, restarting its animation; callers use
		// this to play a sound once.
		if( isDisp && ! _balloon2.activeSelf )
		{
			_balloon2.SetActive(isDisp);
			_balloon2.GetComponent<Animation>().Stop();
			_balloon2.GetComponent<Animation>().Play();
			return true;
		}
		else if( ! isDisp && _balloon2.activeSelf )
		{
			_balloon2.SetActive(isDisp);
		}
		return false;
	}

	public void SetName(string name)
	{
		float scale = 16.0f;
		// Names longer than four characters shrink in X, so an 8-character name gets scale 8
		// instead of 16.
		if( 4 < name.Length )
		{
			scale = 64.0f / name.Length;
		}
		_nameText.text = name;
		_nameText.transform.localScale = new Vector3( scale, 16.0f, 1.0f );
	}

	public void SetPanel(int type)
	{
		// Types outside 2 to 5 become -1, which hides all four balloon panels.
		if( type < 2 || 5 < type )
		{
			type = -1;
		}

		_balloon2Panel3.gameObject.SetActive( 2 == type );	// シュート
		_balloon2Panel4.gameObject.SetActive( 3 == type );	// ヤメロ！
		_balloon2Panel5.gameObject.SetActive( 4 == type );	// ナイスパス
		_balloon2Panel6.gameObject.SetActive( 5 == type );	// キタ！
	}

	public void SetStamina(float value)
	{
		_stamina.fillAmount = value;
	}

	public void SetNameFrameColor(int side)
	{
		_nameBoard.SetTeam(side);
	}
	
	public void SetStatus(int status_flag, int team_side, int index)
	{
		_status.SetStatus(status_flag, _isDisp, team_side, index);
	}

	public void SetCondition(MatchPlayerCondition.Condition condition)
	{
		_condition.SetCondition(condition, _isDisp);
	}

	public void SetAttribute(int attr)
	{
		_nameBoard.SetAttribute( attr );
	}

}
