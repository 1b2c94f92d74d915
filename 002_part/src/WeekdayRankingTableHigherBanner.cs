/*
 * Sets a player icon from an Adversary entry: it copies the keyman id and clears is_master_id when
 * the entry's user_id is the logged-in user's.
 */
using UnityEngine;

public class WeekdayRankingTableHigherBanner : MonoBehaviour {
	public	PlayerIconSettings	playerIcon;
	
	public void Initialize(object information)
	{
		LdbLeagueInfo.Adversary adversaryInformation = (LdbLeagueInfo.Adversary)information;
		
		long mngId = adversaryInformation.keyman_player_mng_id;
		playerIcon.player_id = mngId;
		if(adversaryInformation.user_id == LDBManager.Instance.GetComponent<LdbLogin>().User_id)
		{
			playerIcon.is_master_id = false;
		}
	}
}
