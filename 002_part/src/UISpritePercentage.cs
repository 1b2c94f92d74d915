/*
 * Shows an integer as three digit sprites, each named by putting the digit into
 * NumberSpriteFormat, and optionally hides leading zeros.
 */
using UnityEngine;

public class UISpritePercentage : MonoBehaviour {

  	[SerializeField]
    private UISprite onePlace;
    [SerializeField]
    private UISprite tensPlace;
    [SerializeField]
    private UISprite hundredsPlace;

    [SerializeField]
    private string numberSpriteFormat = "event_text_rannyu_num_{0}";
    public string NumberSpriteFormat
    {
        get { return numberSpriteFormat; }
        set { numberSpriteFormat = value; }
    }

	public void SetPercentage ( int percent ,bool hideZero=true ){
		// The value is split into digits, so 57 gives 0, 5, 7 and 100 gives 1, 0, 0.
		int hundredsPlaceValue = percent / 100;
		int tensPlaceValue = ( percent % 100 ) / 10;
		int onePlaceValue = percent % 10;

		hundredsPlace.spriteName = System.String.Format ( numberSpriteFormat, hundredsPlaceValue );
		tensPlace.spriteName = System.String.Format ( numberSpriteFormat, tensPlaceValue );
		onePlace.spriteName = System.String.Format ( numberSpriteFormat, onePlaceValue );

		// 57 hides the hundreds sprite, and 7 also hides the tens sprite, while 100 keeps its tens
		// zero. The ones digit is never hidden. With hideZero false, visibility is left unchanged.
		if ( hideZero ) {
			if( hundredsPlaceValue == 0 ){
				hundredsPlace.gameObject.SetActive ( false );
			}else{
				hundredsPlace.gameObject.SetActive ( true );
			}

			if ( tensPlaceValue == 0 && percent != 100 ) {
				tensPlace.gameObject.SetActive ( false );
			} else {
				tensPlace.gameObject.SetActive ( true );
			}
		}
	}
}
