/*
 * On start, launches the rigidbody flat, with x and y speeds of 1.5 to 3.5 in either direction and
 * a z spin of 4 to 8 in either direction.
 */
using UnityEngine;

public class BreakparentUI : Breakparent {
    private void Start() {
		Vector3 v = Random.insideUnitSphere * 2f;
		v.x += (v.x > 0f)?1.5f:-1.5f;
		v.y += (v.y > 0f)?1.5f:-1.5f;
		v.z = 0f;
		GetComponent<Rigidbody>().velocity = v;
		float a = Random.Range(0f, 4f) + 4f;
		GetComponent<Rigidbody>().angularVelocity = new Vector3(0f, 0f, (Random.Range(0, 2) != 0) ? -a : a);
    }
}
