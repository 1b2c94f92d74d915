using UnityEngine;

/// <summary>
/// Shows only the icon of a rental player, looked up by master id.
/// </summary>
public class RentalPlayerSelectHigherBanner : MonoBehaviour {
	public PlayerIconSettings playerIconSettings;

	/// <summary>
	/// Initialize the specified rentalPlayer.
	/// </summary>
	/// <param name="rentalPlayer">Rental player.</param>
	public void Initialize(LdbRentalList.RentalPlayer rentalPlayer) {
		int playerId = rentalPlayer.player_id;
		playerIconSettings.player_id = playerId;
		playerIconSettings.is_master_id = true;
	}
}
