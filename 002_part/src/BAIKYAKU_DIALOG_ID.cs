/// <summary>
/// 売却画面のダイアログ (Baikyaku_Dialog.DialogId と同じ値)
/// </summary>
public enum BAIKYAKU_DIALOG_ID
{
	/// <summary>
	/// Each member copies its value from Baikyaku_Dialog.DialogId, so casting between the two enums
	/// keeps the same dialog, and changing an id there changes it here too.
	/// </summary>
	SELL_GK_PLAYER			= Baikyaku_Dialog.DialogId.SellGoalKeeperDialog,
	SELL_RARE_PLAYER		= Baikyaku_Dialog.DialogId.SellRarePlayerDialog,
	SELL_DECK_MEMBER		= Baikyaku_Dialog.DialogId.SellDeckPlayerDialog,
	SELL_STARTING_MEMBER	= Baikyaku_Dialog.DialogId.SellStartingMemberDialog,
	BAIKYAKU_CONFIRM		= Baikyaku_Dialog.DialogId.BaikyakuConfirmationDialogBox,
	PROFITS_EARNED			= Baikyaku_Dialog.DialogId.ProfitsEarnedDialogBox,
	/// <summary>
	/// SELL_LOCKED_PLAYER and SELL_FEW_REMAIN map to LockedPlayerDialog and FewPlayersDialog, whose
	/// names differ from these members.
	/// </summary>
	SELL_LOCKED_PLAYER		= Baikyaku_Dialog.DialogId.LockedPlayerDialog,
	SELL_FEW_REMAIN			= Baikyaku_Dialog.DialogId.FewPlayersDialog,
	MEDAL_GET				= Baikyaku_Dialog.DialogId.MedalGetDialogBox,
	AFTER_MONEY_STOCKOVER	= Baikyaku_Dialog.DialogId.AfterMoneyStockOverDialog,
	AFTER_MEDAL_STOCKOVER	= Baikyaku_Dialog.DialogId.AfterMedalStockOverDialog,
	AFTER_ALL_STOCKOVER		= Baikyaku_Dialog.DialogId.AfterBothStockOverDialog,
}
