/*
 * Ping-pongs a value from 0 to 1 and back, one second each way, sending each step to
 * SetAlphaInChildren on this object.
 */
using UnityEngine;

public class NowDownloading : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		iTween.ValueTo( gameObject, iTween.Hash(
			"time"		, 1f ,
			"from"		, 0f ,
			"to"		, 1f ,
			"onupdate"  , "SetAlphaInChildren" , 
			"onupdatetarget" , gameObject,
			"looptype"	, iTween.LoopType.pingPong
		) );
	}
}
