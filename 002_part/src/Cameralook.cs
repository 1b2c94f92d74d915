/*
 * Each frame, turns this object toward target smoothly, covering a fraction 8 × deltaTime of the
 * remaining rotation.
 */
using UnityEngine;

public class Cameralook : MonoBehaviour {
	public Transform target;

	void Start () 
	{
	}
	
	void Update () 
	{
		transform.rotation = Quaternion.Slerp(transform.rotation, 
		                                      Quaternion.LookRotation(target.position - transform.position),
		                                      8.0f * Time.deltaTime);
	}
}
