/*
 * Puts the adversary's keyman player id on the icon, and for the logged-in user's own entry also
 * clears is_master_id.
 */
using UnityEngine;

public class TodaysMatchHigherBanner : MonoBehaviour {
	public PlayerIconSettings playerIcon;

	private void Initialize (object information) {
		LdbLeagueInfo.Adversary adversaryInformation = (LdbLeagueInfo.Adversary) information;
		playerIcon.player_id = adversaryInformation.keyman_player_mng_id;

		// 自分の場合だけ
		if (adversaryInformation.user_id == LDBManager.Instance.GetComponent <LdbLogin> ().User_id) {
			playerIcon.is_master_id = false;
		}
	}
}
