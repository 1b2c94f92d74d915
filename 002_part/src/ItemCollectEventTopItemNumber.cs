/*
 * Shows the collected item count in the Number child, or the no-rank state when the count is
 * negative, then positions it.
 */
using UnityEngine;

public class ItemCollectEventTopItemNumber : PopupRankIndicator {
	
	void Start() {
		rank = GetRank();
		numberObject = transform.Find( "Number" ).gameObject;
		if( 0 <= rank ) {
			numberObject.SendMessage( "SetNumber", rank );
		}
		else {
			SetNoRank();
		}
		SetPosition();
	}

	protected override int GetRank() {
		return LDBManager.Instance.GetTable<LdbEventCollection>().item_num;
	}
}
