/*
 * Switches a banner between a player icon and a ball icon, and each Show method hides the other
 * icon. The ball sprite name comes from the rarity stored in the common player data for the given
 * master id.
 */
using UnityEngine;

public class BannerIconManager : MonoBehaviour {

	const int PLAYER = 0;
	const int RARE1_3 = 1;

	void HideIcon() {
		transform.FindChild("BallIcon").GetComponent<UISprite>().enabled = false;
		transform.FindChild("PlayerIconSettings").gameObject.SetActive(false);
	}

	void ShowPlayerIcon(int playerId) {
		GameObject icon = transform.FindChild("PlayerIconSettings").gameObject;
		icon.SetActive(true);
		icon.GetComponent<PlayerIconSettings>().player_id = playerId;
		transform.FindChild("BallIcon").GetComponent<UISprite>().enabled = false;
	}

	void ShowBallIcon(int masterId) {
		UISprite ballIcon = transform.FindChild("BallIcon").GetComponent<UISprite>();
		ballIcon.spriteName = GetSpriteNameFrom(masterId);
		transform.FindChild("PlayerIconSettings").gameObject.SetActive(false);
	}

	/// <summary>
	/// Rarity is read as an object and converted to an int, so rarity 3 gives
	/// "icon_bonus_ball_rare3".
	/// </summary>
	string GetSpriteNameFrom(int playerId) {
		int rarity = 0;
		object rarityAsObject = UI_get_comm_datas.get_player_data(playerId, UI_get_comm_datas.PLAYER_DATA_INDEX.RARITY);
		rarity = System.Convert.ToInt32(rarityAsObject);
		return "icon_bonus_ball_rare"+rarity.ToString();
	}
}
