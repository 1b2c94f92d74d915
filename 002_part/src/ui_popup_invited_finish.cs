/*
 * Fills the invited-reward popup as soon as it exists. Awake reads invited_reward from LdbReward
 * and puts its name into the label's format string. It then picks an icon sprite from the reward
 * type and resizes the popup to fit the new content. Awake runs before Start, so the popup is laid
 * out before its first frame.
 */
using UnityEngine;

public class ui_popup_invited_finish : OneButtonPopup
{
	public UILabel messageLabel;
	public UISprite bonusIconSprite;

	void Awake()
	{
		var reward = LDBManager.Instance.GetTable<LdbReward>();
		messageLabel.text = string.Format(messageLabel.text, reward.invited_reward.name);
		SetBonusIcon(reward.invited_reward.type, reward.invited_reward.param);
		GetComponent<ResizePopup>().SizeToFit();		
	}
	
	/// <summary>
	/// Maps each reward type to a fixed sprite name. Any type not listed falls back to
	/// "ticket_gacha".
	/// </summary>
	private void SetBonusIcon(LdbPresent.PresentType itemId, int param)
	{
		switch (itemId) {
		case LdbPresent.PresentType.GoldenBall:
			bonusIconSprite.spriteName = "image_goldenball_XL";
			break;
			
		case LdbPresent.PresentType.RecoverBottle:
			bonusIconSprite.spriteName = "image_bottle_XL";
			break;
			
		case LdbPresent.PresentType.BpRecoveryBottle:
			bonusIconSprite.spriteName = "image_bottle_bp_XL";
			break;

		case LdbPresent.PresentType.CpRecoveryBottle:
			bonusIconSprite.spriteName = "image_bottle_cp_XL";
			break;
			
		case LdbPresent.PresentType.Money:
			// The coin image picks one of three sizes from param, clamped to 1..3. So param 5
			// gives "image_coin_03_XL" and param 0 gives "image_coin_01_XL".
			bonusIconSprite.spriteName = "image_coin_0" + Mathf.Clamp(param, 1, 3) + "_XL";
			break;
			
		case LdbPresent.PresentType.FriendPoint:
			bonusIconSprite.spriteName = "image_friendpoint_XL";
			break;
			
		case LdbPresent.PresentType.Medal:
			bonusIconSprite.spriteName = "image_medal03_XL";
			break;
		case LdbPresent.PresentType.RareMedal:
			bonusIconSprite.spriteName = "image_raremedal03_XL";
			break;
			
		case LdbPresent.PresentType.TreasureBoxGold:
			bonusIconSprite.spriteName = "image_boxgold_XL";
			break;
		case LdbPresent.PresentType.TreasureBoxSilver:
			bonusIconSprite.spriteName = "image_boxsilver_XL";
			break;
		case LdbPresent.PresentType.TreasureBoxKey:
			bonusIconSprite.spriteName = "image_key_XL";
			break;
			
		case LdbPresent.PresentType.BadgeBronze:
			bonusIconSprite.spriteName = "image_badge03_XL";
			break;
		case LdbPresent.PresentType.BadgeSilver:
			bonusIconSprite.spriteName = "image_badge02_XL";
			break;
		case LdbPresent.PresentType.BadgeGold:
			bonusIconSprite.spriteName = "image_badge01_XL";
			break;
		case LdbPresent.PresentType.Uniform:
			bonusIconSprite.spriteName = "image_ex_uniform_XL";
			break;
		case LdbPresent.PresentType.Emblem:
			bonusIconSprite.spriteName = "image_ex_emblem_XL";
			break;
		case LdbPresent.PresentType.GbPass:
			bonusIconSprite.spriteName = "image_gacha_waribiki_ticket_XL";
			break;
		default :
			bonusIconSprite.spriteName = "ticket_gacha";
			break;
		}
		
		// Resizes the sprite to the native size of whichever image was chosen, since the images
		// may differ in size.
		bonusIconSprite.MakePixelPerfect();
	}
}
