/*
 * Holds a shared static badge offset of twenty units on x and y.
 */
using UnityEngine;

public class MyPageConstants : MonoBehaviour {

	public static	Vector3	BADGE_OFFSET = new Vector3(20.0f, 20.0f, 0.0f);
	
}
