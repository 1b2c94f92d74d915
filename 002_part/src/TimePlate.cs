/*
 * Shows minutes and seconds on two number-sprite displays, passing the values through unchanged.
 */
using UnityEngine;

public class TimePlate : MonoBehaviour {

	public SetNumSprites _min;
	public SetNumSprites _sec;

	public void SetTime( int min, int sec )
	{
		_min.SetNum( min );
		_sec.SetNum( sec );
	}

}
