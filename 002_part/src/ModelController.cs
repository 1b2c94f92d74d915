/*
 * Drives a model's Animation component. Clips come from MotionDataManager, are added to the
 * Animation and played, and a pose is a clip sampled at a given frame. Figures are mirrored when
 * the dominant foot is 1, and Update spins them each frame while is_rotate is set.
 */
using UnityEngine;

/// <summary>
/// 3Dモデル(選手・フィギュア)のプレハブにつける. モデルを置く親、再生するモーション、フィギュアの台座と回転を受け持つ
/// </summary>
public class ModelController : MonoBehaviour
{
	public GameObject	go_model_root;			// モデルを置く親
	public GameObject	go_player_root;			// 選手の体を置く親
	public Transform	tr_bone_root;			// 体の骨の根元
	public GameObject	go_pedestal;			// フィギュアの台座
	public string[]		figure_pose_clips;		// フィギュアのポーズIDごとのモーション名
	public float		rotate_speed = 30f;		// フィギュアを回すときの角速度 (度/秒)

	private bool is_rotate = false;

	private Animation Anim
	{
		// Looked up on every access: the Animation under go_player_root when it is set, otherwise
		// any one in this object's children.
		get { return (null != go_player_root) ? go_player_root.GetComponentInChildren<Animation>() : GetComponentInChildren<Animation>(); }
	}

	void Update()
	{
		if (is_rotate && null != go_model_root) {
			// Multiplies in a per-frame Y rotation, so the root turns at rotate_speed degrees per
			// second; at 30 and 60 fps each frame adds 0.5 degrees.
			go_model_root.transform.localRotation = go_model_root.transform.localRotation * Quaternion.Euler(0f, rotate_speed * Time.deltaTime, 0f);
		}
	}

	public void PlayAnimation(string _anim_name, WrapMode _wrap_mode)
	{
		Play(_anim_name, false, _wrap_mode);
	}

	/// <summary>
	/// _frame (30fps) の姿勢で止める
	/// </summary>
	public void SetPose(string _anim_name, int _frame)
	{
		SetPose(_anim_name, _frame, false);
	}

	/// <summary>
	/// フィギュアのポーズをつける. 左利きは左右反転、_rotate なら回し続ける
	/// </summary>
	public void SetPlayerFigureMotion(int _pose_id, int _rarity, int _position, bool _rotate, int _dominant_foot)
	{
		is_rotate = _rotate;
		if (null != figure_pose_clips && 0 < figure_pose_clips.Length) {
			// An out-of-range pose ID falls back to the first clip, so pose 9 with 4 clips uses
			// clip 0.
			int index = (0 <= _pose_id && _pose_id < figure_pose_clips.Length) ? _pose_id : 0;
			SetPose(figure_pose_clips[index], 0, true);
		}
		if (null != go_player_root) {
			Vector3 scale = go_player_root.transform.localScale;
			// The absolute value is taken first, so repeated calls never flip twice: foot 1 gives
			// a negative X scale and any other value a positive one.
			scale.x = Mathf.Abs(scale.x) * ((1 == _dominant_foot) ? -1f : 1f);
			go_player_root.transform.localScale = scale;
		}
	}

	public void ShowFigurePedestal(bool _show)
	{
		if (null != go_pedestal) {
			go_pedestal.SetActive(_show);
		}
	}

	private AnimationState Play(string _anim_name, bool _for_figure, WrapMode _wrap_mode)
	{
		AnimationClip clip = MotionDataManager.Instance.GetClip(_anim_name, _for_figure);
		Animation anim = Anim;
		if (null == clip || null == anim) {
			return null;
		}
		// The clip is added under its own name before playing, so anim[clip.name] finds its state.
		anim.AddClip(clip, clip.name);
		anim[clip.name].wrapMode = _wrap_mode;
		anim.Play(clip.name);
		return anim[clip.name];
	}

	private void SetPose(string _anim_name, int _frame, bool _for_figure)
	{
		AnimationState state = Play(_anim_name, _for_figure, WrapMode.Default);
		if (null != state) {
			state.enabled = true;
			// Frames count at 30 fps, so frame 45 is 1.5 seconds into the clip; Sample applies
			// that pose at once.
			state.time = _frame / 30.0f;
			Anim.Sample();
		}
	}
}
