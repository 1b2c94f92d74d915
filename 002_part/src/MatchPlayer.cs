/*
 * Holds one player's model parts and poses them each frame from a stored motion name and frame.
 * SetAnimation only records the pose. Update swaps in the matching clip, samples it at that frame
 * and snaps the shadow and effect to the hip. Awake and Initialize create and attach the head
 * panel.
 */
using UnityEngine;

/// <summary>
/// 試合中の選手
/// </summary>
public class MatchPlayer : MonoBehaviour
{
	public GameObject _player;
	public GameObject _body;
	public GameObject _arm;
	public GameObject _gk_arm;
	public GameObject _hip;
	public GameObject _shadow;
	public GameObject _effect;
	public GameObject _head;

	public string _motion_name;
	public float _motion_frame;
	public bool _motion_flip;
	public AnimationClip _motion_clip;

	public GameObject prefab_Panel;
	public MatchPlayerPanel _playerPanel;

	void Awake()
	{
		_playerPanel = ((GameObject)Object.Instantiate(prefab_Panel)).GetComponent<MatchPlayerPanel>();
		_playerPanel._head = _head.transform;
	}

	/// <summary>
	/// Regular index 0 gets the goalkeeper arm and every other index the normal arm. The motion is
	/// cleared so Update loads a clip on its first frame.
	/// </summary>
	public void Initialize(int side,int index,Transform ui,Camera camera)
	{
		_playerPanel.name = "PlayerPanel:"+side+":"+index;
		_playerPanel.gameObject.transform.parent = ui;
		_playerPanel.gameObject.transform.localPosition = Vector3.zero;
		_playerPanel.gameObject.transform.localScale = Vector3.one;
		_playerPanel._ui_camera = camera;

		if(index==0){
			_arm.SetActive(false);
			_gk_arm.SetActive(true);
		}
		else{
			_arm.SetActive(true);
			_gk_arm.SetActive(false);
		}
		_effect.SetActive(false);

		_motion_name = null;
		_motion_clip = null;
		_motion_frame = 0f;
	}

	void Update()
	{
		// On that one device model, an off-screen body skips all animation and shadow work.
		if( SystemInfo.deviceModel == "iPhone3,1" && _body.GetComponent<Renderer>().isVisible == false ){ return; }
		
		//--------------------------------------
		//	アニメーションの再起動
		//--------------------------------------
		if( _motion_clip == null || _motion_clip.name != _motion_name )
		{
			// A clip is reloaded only when none is held or its name differs from the requested
			// one, and the old clip is removed first.
			if( _motion_clip ){
				_player.GetComponent<Animation>().RemoveClip(_motion_clip);
				_motion_clip = null;
			}
			_motion_clip = MotionDataManager.Instance.GetClip(_motion_name, false);
			if( null != _motion_clip )
			{
				_player.GetComponent<Animation>().AddClip(_motion_clip,_motion_clip.name);
			}
		}
		foreach(AnimationState animeState in _player.GetComponent<Animation>())
		{
			animeState.enabled = true;
			// Frames are taken at 30 per second, so frame 45 samples 1.5 seconds.
			animeState.time = _motion_frame / 30f;
			animeState.enabled = false;
		}
		if( null != _motion_clip )
		{
			// Play, Sample and Stop apply the pose at that time once, without letting the clip
			// advance on its own.
			_player.GetComponent<Animation>().Play(_motion_clip.name);
			_player.GetComponent<Animation>().Sample();
			_player.GetComponent<Animation>().Stop();
		}
		
		//--------------------------------------
		//	影とエフェクトの位置補正
		//--------------------------------------
		Vector3 shadow_position = this._hip.transform.position;
		// The shadow sits just above the ground under the hip, and the effect shares that point
		// while facing the main camera.
		shadow_position.y = 0.01f;
		this._shadow.transform.eulerAngles = new Vector3(270.0f,0.0f,0.0f);
		this._shadow.transform.position = shadow_position;
		this._effect.transform.position = shadow_position;
		this._effect.transform.LookAt( Camera.main.transform );
	}

	public void SetAnimation(string name,float frame,bool flip)
	{
		_motion_name = name;
		_motion_frame = frame;
		_motion_flip = flip;
	}

	public void SetParameter(int side,string name,int attr)
	{
		_playerPanel.SetName( name );
		_playerPanel.SetNameFrameColor(side);
		_playerPanel.SetAttribute(attr);
	}

}
