/*
 * Sets the background's y position from the table by order: order 2 gives -45, and order 0 leaves
 * it in place.
 */
using UnityEngine;

public class MyPageBackGround : MonoBehaviour {

	float[] position = new float[6]{
		-65,-45,-15,20,55,55
	};

	void SetOrder(int order) {
		if(order == 0) {
			return;
		}

		transform.localPosition = new Vector3(transform.localPosition.x, position[order - 1], transform.localPosition.z);
	}
}
