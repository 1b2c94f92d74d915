using UnityEngine;

/// <summary>
/// Plain class with no behaviour; Start and Update here are not called by Unity.
/// </summary>
public class PlayerIconSpriteController {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
