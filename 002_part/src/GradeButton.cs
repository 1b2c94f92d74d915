/*
 * Drives one grade button: SetInformation stores the grade and passes it to the Grade child and
 * that grade's TP cost to the TP child, and a click sends the grade to the event top screen
 * object.
 */
using UnityEngine;

public class GradeButton : MonoBehaviour {

	ItemCollectEventTop.Grade grade;
	
	void SetInformation( ItemCollectEventTop.Grade grade ) {
		this.grade = grade;
		transform.Find( "Grade" ).gameObject.SendMessage( "SetSprite", this.grade );
		int tp = GetTP( this.grade );
		transform.Find( "TP" ).gameObject.SendMessage( "SetTPLabel", tp );
	}

	int GetTP( ItemCollectEventTop.Grade grade ) {
		LdbMyPage table = LDBManager.Instance.GetTable< LdbMyPage >();
		return table.GetCupStage( table.GetCollectionStageId( (int)grade ) ).tp_num;
	}

	void OnClickButton() {
		GameObject.Find( "ui_item_collect_event_top(Clone)" ).SendMessage( "OnClickClassSelectButton", grade ); 
	}

}
