/// <summary>
/// ローカルDBの定義
/// </summary>
public static class LDBConst
{
	/// <summary>
	/// 景品(ガチャのパネルなど)の種類. 値はアイテムID (LdbUser.ItemId)
	/// </summary>
	public enum AwardType
	{
		/// <summary>
		/// Members match item ids by value only. Their names differ from the ItemId names, so look
		/// at the right-hand id rather than the member name.
		/// </summary>
		EmptyNotExist				= LdbUser.ItemId.INVALID,		// なし
		Empty						= LdbUser.ItemId.SECRET,		// ひみつ
		/// <summary>
		/// Casting an ItemId that has no member here gives an unnamed AwardType value rather than
		/// an error.
		/// </summary>
		TacticsPlayers				= LdbUser.ItemId.GOLDEN_BALL,
		TicketTec					= LdbUser.ItemId.RECOVERY_BOTTLE,
		TicketGachaCont				= LdbUser.ItemId.CONTINUE_TICKET,
		TicketGacha6				= LdbUser.ItemId.PLAYER_MAX_TICKET,
		TicketGacha6_10pt			= LdbUser.ItemId.FRIEND_MAX_TICKET,
		ItemFP						= LdbUser.ItemId.BP_RECOVER_BOTTLE,
		ItemSpeed					= LdbUser.ItemId.CP_RECOVER_BOTTLE,
		ItemPremiumMedal3			= LdbUser.ItemId.MEDAL,
		TicketGacha6Pla				= LdbUser.ItemId.PLATINUM_GACHA_TICKET,
		TicketGacha6RarePlayer		= LdbUser.ItemId.SP_GACHA_TICKET,
		TicketGacha6Pickup			= LdbUser.ItemId.LIMITED_GACHA_TICKET,
		TicketGacha6SecretEvent		= LdbUser.ItemId.ROYAL_GACHA_TICKET,
		TicketGacha6Platinum		= LdbUser.ItemId.PREMIUM_GACHA_TICKET,
		StudyAbroadRegular			= LdbUser.ItemId.STUDY_ABROAD_TICKET,
		TicketGacha6Event			= LdbUser.ItemId.EVENT_GACHA_TICKET,
		ItemRareMedal03				= LdbUser.ItemId.RARE_MEDAL,
		TicketGacha6Rainbow			= LdbUser.ItemId.DREAM_GACHA_TICKET,
		TicketGacha6RareChigacha	= LdbUser.ItemId.EXCELLENT_GACHATICKET,
		StudyAbroadSpecial			= LdbUser.ItemId.SPECIAL_STUDY_ABROAD_TICKET,
		/// <summary>
		/// The three TicketGacha6Case members map to the gold treasure box, silver treasure box and
		/// treasure box key ids.
		/// </summary>
		TicketGacha6Case1			= LdbUser.ItemId.TREASURE_BOX_GOLD,
		TicketGacha6Case2			= LdbUser.ItemId.TREASURE_BOX_SILVER,
		TicketGacha6SuperCase		= LdbUser.ItemId.TREASURE_BOX_KEY,
		/// <summary>
		/// The club badge members take the bronze, silver and gold badge ids in that order.
		/// </summary>
		ItemClubBadge01				= LdbUser.ItemId.BADGE_BRONZE,
		ItemClubBadge02				= LdbUser.ItemId.BADGE_SILVER,
		ItemClubBadge03				= LdbUser.ItemId.BADGE_GOLD,
		/// <summary>
		/// TicketFukubiki takes the lottery gacha ticket id.
		/// </summary>
		TicketFukubiki				= LdbUser.ItemId.LOTTERY_GACHA_TICKET,
		TicketGacha6CollaboEvent	= LdbUser.ItemId.COLLABO_GACHA_TICKET,
		/// <summary>
		/// TicketGacha6Private takes the daily gacha ticket id.
		/// </summary>
		TicketGacha6Private			= LdbUser.ItemId.DAILY_GACHA_TICKET,
		TicketGacha6Hyper			= LdbUser.ItemId.HYPER_GACHA_TICKET,
		TicketGacha6Ultra			= LdbUser.ItemId.ULTRA_GACHA_TICKET,
		TicketGacha6Crystal			= LdbUser.ItemId.CRYSTAL_GACHA_TICKET,
		/// <summary>
		/// The two pass members take the regular pass and gold pass ids.
		/// </summary>
		TicketGbPass				= LdbUser.ItemId.REGULAR_PASS,
		TicketGbGold				= LdbUser.ItemId.GOLD_PASS,
	}
}
