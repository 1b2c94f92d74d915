using UnityEngine;

public class RotateZ : MonoBehaviour {
	public	float			rotateAnglePerSecond;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates around -Z, so a positive rate turns clockwise when viewed from the camera, and
		// the speed follows Time.timeScale.
		transform.Rotate( Vector3.back, rotateAnglePerSecond * Time.deltaTime );
	}
}
