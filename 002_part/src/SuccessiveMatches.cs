using UnityEngine;

/// <summary>
/// A sequence with empty Start and Update; all of its behaviour comes from SeqBase.
/// </summary>
public class SuccessiveMatches : SeqBase {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
