/*
 * Relays the prize messages that BonusEffectManager sends to the spawned root on to its child
 * UICamera/Prize object.
 */
using UnityEngine;

public class BonusEffectPrizeCamera : MonoBehaviour {
	GameObject prize;

	void Awake() {
		prize = transform.Find( "UICamera" ).transform.Find( "Prize" ).gameObject;
	}

	void SetEventReceiver(GameObject go) {
		prize.SendMessage( "SetEventReceiver", go );
	}
	
	void ScaleUp() {
		prize.SendMessage( "ScaleUp" );
	}	
	
	void Rise() {
		prize.SendMessage( "Rise" );
	}
}
