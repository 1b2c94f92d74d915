/*
 * Fills the status area of a league result. RankUpTo, StayAt and RankDownTo each set the sprites
 * of the status text and the comment, size them to their atlas pixels, and pass the league number
 * to the DisplayNumber child by SendMessage. Awake must run first, because it finds the three
 * children the other methods use.
 */
using UnityEngine;

public class LeagueStatus : MonoBehaviour
{
	private GameObject status;
	private GameObject comment;

	private GameObject leagueNumber;
	private const float shiftAmount = 25f;
	void Awake ()
	{
		status = gameObject.transform.Find ("ShokakuZanryuKokaku").gameObject;
		comment = gameObject.transform.Find ("Comment").gameObject;
		leagueNumber = gameObject.transform.Find ("DisplayNumber").gameObject;
		// Shrinks the number once, in Awake; for example, a scale of (30, 30, 1) becomes (20, 20,
		// 1). The other methods only move it.
		leagueNumber.transform.localScale /= 1.5f;
	}
	
	private void RankUpTo (int league)
	{
		int selected_station_index = 1;
		if (selected_station_index == 4) {
			status.GetComponent<UISprite> ().spriteName = "league_popup_text_zanryu";
		} else {
			status.GetComponent<UISprite> ().spriteName = "league_popup_shoukaku_text_shoukaku";
		}
		ShowImageAtTheSameSize (status);
		
		if (selected_station_index == 4) {
			comment.GetComponent<UISprite> ().spriteName = "league_popup_shoukaku_text_omedeto";
		} else {
			comment.GetComponent<UISprite> ().spriteName = "league_popup_shoukaku_text_omedeto";
		}
		ShowImageAtTheSameSize (comment);
		
		leagueNumber.SendMessage ("SetNumber", league);
		
		if (selected_station_index == 4) {
			leagueNumber.transform.localPosition -= new Vector3 (shiftAmount, 0, 0);
			status.transform.localPosition -= new Vector3 (shiftAmount, 0, 0);
			transform.Find ("League").localPosition -= new Vector3 (shiftAmount, 0, 0);
		}
	}
	
	private void StayAt (int league)
	{
		status.GetComponent<UISprite> ().spriteName = "league_popup_text_zanryu";
		ShowImageAtTheSameSize (status);
		
		int selected_station_index = 1;
		if (selected_station_index == 4) {
			comment.GetComponent<UISprite> ().spriteName = "league_popup_zaneryu_text";
		} else {
			comment.GetComponent<UISprite> ().spriteName = "league_popup_kokaku&zaneryu_text";
		}
		ShowImageAtTheSameSize (comment);
		
		leagueNumber.SendMessage ("SetNumber", league);
		
		// These shifts use -=, so they add up: each call moves the number, the status text and the
		// League child another 25 units left, and a second call would leave them 50 units off.
		leagueNumber.transform.localPosition -= new Vector3 (shiftAmount, 0, 0);
		status.transform.localPosition -= new Vector3 (shiftAmount, 0, 0);
		transform.Find ("League").localPosition -= new Vector3 (shiftAmount, 0, 0);
	}
	
	private void RankDownTo (int league)
	{
		status.GetComponent<UISprite> ().spriteName = "league_popup_text_koukaku";
		ShowImageAtTheSameSize (status);
		
		comment.GetComponent<UISprite> ().spriteName = "league_popup_kokaku&zaneryu_text";
		ShowImageAtTheSameSize (comment);
		
		leagueNumber.SendMessage ("SetNumber", league);
		
		leagueNumber.transform.localPosition -= new Vector3 (shiftAmount, 0, 0);
		status.transform.localPosition -= new Vector3 (shiftAmount, 0, 0);
		transform.Find ("League").localPosition -= new Vector3 (shiftAmount, 0, 0);
	}
	
	/// <summary>
	/// Sets the local scale to the size of the sprite's inner rectangle in the atlas, so an inner
	/// rect of 200×40 gives a scale of (200, 40, 1). Call it after changing spriteName so the size
	/// matches the new sprite.
	/// </summary>
	private void ShowImageAtTheSameSize (GameObject go)
	{
		float initialWidth = go.GetComponent<UISprite> ().GetAtlasSprite ().inner.width;
		float initialHeight = go.GetComponent<UISprite> ().GetAtlasSprite ().inner.height;
		go.transform.localScale = new Vector3 (initialWidth, initialHeight, 1);
	}
}
