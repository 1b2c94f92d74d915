/*
 * Builds the grade button row from the super-class flag: it instantiates the button prefab once
 * per grade, hands each button its grade, centres the row, and greys out and disables buttons
 * whose collection stage is locked.
 */
using UnityEngine;

public class GradeButtonGenerator : MonoBehaviour {

	void GenerateButtons( bool isSuperClass ) {				// 現状の実装ではハードコーディング
		GameObject buttonPrefab = (GameObject)Resources.Load( "Prefabs/UI_Parts/ItemCollect/GradeButton" );
		float margin = isSuperClass ? 2 : 75;
		float buttonWidth;
		Vector3 bgScale = buttonPrefab.transform.Find( "Background" ).localScale;
		buttonWidth = bgScale.x + margin;
		LdbMyPage table = LDBManager.Instance.GetTable< LdbMyPage >();
		int gradeNum = isSuperClass ? ((int)ItemCollectEventTop.Grade.SUPER) + 1 : ((int)ItemCollectEventTop.Grade.SUPER);
		
		for( int i = 0; i < gradeNum; ++i ) {
			GameObject button = NGUITools.AddChild( this.gameObject, buttonPrefab );
			button.SendMessage( "SetInformation", (ItemCollectEventTop.Grade)i );
			// Spacing is the background's x scale plus the margin; with the super class there are
			// four grades and i − 1.5 gives x of −1.5w, −0.5w, 0.5w and 1.5w, without it three
			// grades and i − 1 gives −w, 0 and w, so either row is centred on this object.
			button.transform.localPosition = isSuperClass 
				? new Vector3( buttonWidth * ( i - ( ( (float)ItemCollectEventTop.Grade.SUPER ) / 2.0f ) ), 0, 0 )
				: new Vector3( buttonWidth * ( i - 1 ), 0, 0 );

			
			if( !table.IsLockedCollectionStage( i ) ) {
				continue;
			}

			DisableButton( button );
		}
	}

	private void DisableButton( GameObject button ) {
		if( null == button ) {
			return;
		}

		UIButton buttonScriptComponent = button.GetComponent< UIButton >();
		if( null != buttonScriptComponent ) {
			buttonScriptComponent.isEnabled = false;
		}

		UISprite[] sprites = button.GetComponentsInChildren< UISprite >();
		foreach( UISprite sprite in sprites ) {
			sprite.color = Color.gray;
		}

		UILabel[] labels = button.GetComponentsInChildren< UILabel >();
		foreach( UILabel label in labels ) {
			label.color = Color.gray;
		}
	}

}
