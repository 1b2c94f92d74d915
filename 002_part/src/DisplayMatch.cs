using UnityEngine;

public class DisplayMatch : DisplayNumber {
	
	// Use this for initialization
	void Start () {
		// The number shown here is always 9, set on Start.
		SetNumber(9);
	}
}
