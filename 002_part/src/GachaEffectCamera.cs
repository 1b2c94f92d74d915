/*
 * Moves the camera toward its target on x and z only, keeping the offset captured when the target
 * was set; its height never changes.
 */
using UnityEngine;

public class GachaEffectCamera : MonoBehaviour {

	[HideInInspector] public float springStrength;	// 追従

	private Transform target;	// 注視対象

	// オフセット
	private Vector3 offset;

	// ターゲット設定
	public void SetTarget(Transform t) {
		target = t;
		if (target != null) offset = transform.position - target.position;
	}

	void Update() {
		if (target != null) {
			var delta = target.position;
			delta.x += offset.x;
			delta.y = transform.position.y;
			delta.z += offset.z;

			var direction = Vector3.Normalize(delta - transform.position);
			var distance = Vector3.Distance(delta, transform.position);
			if (distance > 0.01f) {
				// Each frame covers springStrength of the remaining gap, so 0.1 turns a 1.0 gap
				// into 0.9; under 0.01 it snaps.
				var step = direction * distance * springStrength;
				transform.position += step;
			} else {
				transform.position = delta;
			}
		}
	}

}
