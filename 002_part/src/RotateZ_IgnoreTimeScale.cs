/*
 * Spins the object around -Z by rotateAnglePerSecond / targetFrameRate each frame when a target
 * rate is set, and by deltaTime otherwise.
 */
using UnityEngine;

public class RotateZ_IgnoreTimeScale : MonoBehaviour {
	public	float			rotateAnglePerSecond;

	void Update () {
		if ( 0 < Application.targetFrameRate ) { 
			transform.Rotate( Vector3.back, rotateAnglePerSecond / Application.targetFrameRate );
		} else {
			transform.Rotate( Vector3.back, rotateAnglePerSecond * Time.deltaTime );
		}
	}
}
