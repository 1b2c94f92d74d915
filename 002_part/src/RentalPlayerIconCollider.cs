/*
 * On click, asks the open rental player select screen to pop up the details for this icon's
 * player.
 */
using UnityEngine;

public class RentalPlayerIconCollider : MonoBehaviour {

	public long playerId;

	void OnClick() {
		GameObject.Find(SequenceList.ui_rental_player_select + "(Clone)").SendMessage("PopupPlayerDetail", playerId);
	}
}
