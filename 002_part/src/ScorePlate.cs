using UnityEngine;

public class ScorePlate : MonoBehaviour {
	public UISprite _half;
	
	public SetNumSprites	_home;
	public SetNumSprites	_away;

	string[]	spriteTable = {
		"text_1st-half",
		"text_2nd-half",
	};

	/// <summary>
	/// ハーフ設定.
	/// </summary>
	/// <param name="half">Half.0:前半 1:後半.</param>
	public void SetHalf( int half )
	{
		// Half must be 0 or 1, matching the two entries in spriteTable.
		_half.spriteName = spriteTable[half];
	}

	/// <summary>
	/// スコア設定.
	/// </summary>
	/// <param name="h">Home.</param>
	/// <param name="a">Away.</param>
	public void SetScore( int h, int a )
	{
		_home.SetNum( h );
		_away.SetNum( a );
	}
	public void SetScoreHome( int h )
	{
		_home.SetNum( h );
	}
	public void SetScoreAway( int a )
	{
		_away.SetNum( a );
	}
}
