/*
 * Passes the player id of the RentalHistory record given to Initialize to the PlayerIconSettings
 * on playerIconSettings.
 */
using UnityEngine;

public class PlayerRentalBonusHigherBanner : MonoBehaviour {

	public GameObject playerIconSettings;

	protected void Initialize(object information) {
		int id = ((LdbRentalList.RentalHistory)information).player_id;
		playerIconSettings.GetComponent<PlayerIconSettings>().player_id = id;
	}
}
