/*
 * Bobs this object up and down by moveY along its local y axis, in half-second linear moves that
 * ping-pong forever.
 */
using UnityEngine;

public class NewIcon : MonoBehaviour {

    public float moveY;
 	
	// Use this for initialization
	void Start () {
		
        iTween.MoveTo(gameObject, iTween.Hash(
			"time", 0.5f, 
			"y", transform.localPosition.y + moveY, 
			"islocal", true,
			"easetype",iTween.EaseType.linear, 
			"looptype",iTween.LoopType.pingPong
			)
		);
        
	}
	
}
