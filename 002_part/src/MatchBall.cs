/*
 * Keeps the ball's shadow under the ball and switches two particle effects on and off. Each effect
 * shows only while both the in-play flag and its own flag are set. SetEffect, SetSkillEffect and
 * SetInplay only store flags, and LateUpdate acts on them. SetAnimation poses the ball from a
 * motion clip at a given frame.
 */
using UnityEngine;

public class MatchBall : MonoBehaviour
{
	public GameObject _ball;
	public GameObject _shadow;
	public GameObject _effect;
	public GameObject _effect_skill;
	bool _isBrakeEffect;
	bool _isSkillEffect;
	bool _isInplay;

	/// <summary>
	/// Name of the clip last added to the ball's Animation; it stays null until a clip loads.
	/// </summary>
	string _motion_name;

	void Start()
	{
		_motion_name = null;
	}

	public void Initialize()
	{
		Vector3 vec = _ball.transform.position;
		// The shadow copies the ball's x and z but stays at a fixed height of 0.01.
		vec.y = 0.01f;
		_shadow.transform.position = vec;

		_effect.SetActive(false);
		_effect_skill.SetActive(false);
	}

	void LateUpdate()
	{
		Vector3 vec = _ball.transform.position;
		vec.y = 0.01f;
		_shadow.transform.position = vec;

		// Changes happen only on a transition, inactive to enabled or active to disabled, so
		// running particles are not restarted every frame.
		var effect_enable = _isInplay && _isBrakeEffect;
		if (false == _effect.activeSelf && effect_enable) {
			// 効果をオンにした時にダッシュエフェクトを再生しなおす

			_effect.SetActive(true);
			var particles = GetComponentsInChildren<ParticleSystem>();
			foreach (var p in particles) {
				p.Play();
			}

		} else if(_effect.activeSelf && false == effect_enable) {
			var particles = _effect.GetComponentsInChildren<ParticleSystem>();
			foreach (var p in particles) {
				p.Stop();
			}
			_effect.SetActive(false);
		}

		// テクニカルスキルの効果線
		var effect_skill_enable = _isInplay && _isSkillEffect;
		if (false == _effect_skill.activeSelf && effect_skill_enable) {
			_effect_skill.SetActive(true);
			var particles = GetComponentsInChildren<ParticleSystem>();
			foreach (var p in particles) {
				p.Play();
			}
		} else if (_effect_skill.activeSelf && false == effect_skill_enable) {
			var particles = _effect_skill.GetComponentsInChildren<ParticleSystem>();
			foreach (var p in particles) {
				p.Stop();
			}
			_effect_skill.SetActive(false);
		}
	}

	public void SetAnimation(string name, float frame)
	{
		// A clip is swapped only when the name changes. The previous clip is removed first, so
		// this method keeps at most one of its clips on the Animation.
		if (_motion_name != name) {
			if (_motion_name != null) {
				_ball.GetComponent<Animation>().RemoveClip(_motion_name);
			}

			var clip = MotionDataManager.Instance.GetClip(name, false);

			if (null != clip) {
				_ball.GetComponent<Animation>().AddClip(clip, clip.name);
				_motion_name = name;
			} else {
				// If no clip is found, nothing is sampled and the pose is left as it was.
				return;
			}
		}

		foreach (AnimationState state in _ball.GetComponent<Animation>()) {
			state.enabled = true;
			// Frames are counted at 30 per second, so frame 45 maps to 1.5 s.
			state.time = frame / 30f;
			state.enabled = false;
		}

		// Play and Sample apply the pose at the set time at once, and Stop keeps the ball frozen
		// in that pose instead of animating.
		_ball.GetComponent<Animation>().Play(_motion_name);
		_ball.GetComponent<Animation>().Sample();
		_ball.GetComponent<Animation>().Stop();
	}

	public Vector3 GetPosition()
	{
		return _ball.transform.position;
	}

	public void SetEffect(bool on)
	{
		_isBrakeEffect = on;
	}

	public void SetSkillEffect(bool on) {
		_isSkillEffect = on;
	}

	public void SetInplay(bool on)
	{
		_isInplay = on;
		// 非インプレイに移行する場合は、ドリブルエフェクトの描画をやめる
		if (false == on) {
			var particles = GetComponentsInChildren<ParticleSystem>();
			foreach (var p in particles) {
				p.Stop();
			}
			_effect.SetActive(false);
		}
	}
}
