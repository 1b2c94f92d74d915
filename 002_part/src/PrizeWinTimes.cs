/*
 * Sets a UISprite to a text image chosen by its Num setting and the day passed to ShowInformation.
 * Days below 5 use the win-count set and later days use the weekend result set. After choosing,
 * the transform is scaled to the sprite's inner size and shrunk to 60% unless the object is marked
 * as a popup.
 */
using UnityEngine;

/// <summary> 勝利数表示用画像 </summary>
public class PrizeWinTimes : MonoBehaviour {
	
	public enum Num {  //< どの勝利数表示画像か
		ONE,
		TWO,
		THREE
	};
	/// <summary>
	/// When true, the image keeps its full inner size; when false, it is scaled down to 60%.
	/// </summary>
	public bool isPopup;
	public Num num;
	UISprite sprite;
	
	void Awake()
	{
		sprite = GetComponent<UISprite>();
	}

	public void ShowInformation( int day )
	{
		// For example, day 4 with num TWO shows "reward_text_2win", and day 5 with num TWO shows
		// "reward_text_shokaku".
		if( day < 5 ) {
			ShowWeekDay();
		}
		else {
			ShowWeekEnd();
		}
	}

	/// <summary> 平日を表示 </summary>
	void ShowWeekDay()
	{
		switch( num ) {
			case Num.ONE   : sprite.spriteName = "reward_text_1win"; break;
			case Num.TWO   : sprite.spriteName = "reward_text_2win"; break;
			case Num.THREE : sprite.spriteName = "reward_text_3win"; break;
		}

		float width  = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		transform.localScale = new Vector3(width,height,1f);

		// ポップアップじゃなかったら60%サイズ
		if( !isPopup ){
			// Example: an inner size of 100×30 outside a popup ends as (60, 18, 0.6), because z is
			// scaled as well.
			transform.localScale *= 0.6f;
		}
	}

	/// <summary> 週末を表示 </summary>
	void ShowWeekEnd()
	{
		switch( num ) {
			case Num.ONE   : sprite.spriteName = "reward_text_zanryu";     break;
			case Num.TWO   : sprite.spriteName = "reward_text_shokaku";    break;
			case Num.THREE : sprite.spriteName = "reward_text_hatsu-shokaku"; break;
		}
		
		float width  = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		transform.localScale = new Vector3(width,height,1f);
		
		// ポップアップじゃなかったら60%サイズ
		if( !isPopup ){
			transform.localScale *= 0.6f;
		}
	}
}
