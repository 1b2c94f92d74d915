/// <summary>
/// 試合の結果画面から、その試合を始めた画面へ戻る
/// </summary>
public static class ReturnSequenceManager
{
	/// <summary>
	/// カップ戦をイベントTOPから始めたか (イベントTOPへ戻す)
	/// </summary>
	public static bool from_event_top = false;

	public static void ReturnFromMatch(SeqBase _seq, string _next = null)
	{
		if (string.IsNullOrEmpty(_next)) {
			_next = GetReturnSequence();
		}
		_seq.ChangeSequence(_next, false, true);
	}

	private static string GetReturnSequence()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		switch (game.game_mode) {
		case LdbGame.GameMode.LEAGUE:
			ui_league_top2.currentTab = ui_league_top2.TabType.League;
			return "ui_league_top2";
		case LdbGame.GameMode.COMPETITION:
			ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
			return "ui_league_top2";
		case LdbGame.GameMode.WORLD_TOUR:
			return "ui_worldtour_stage_select";
		case LdbGame.GameMode.CUP:
			return from_event_top ? "ui_item_collect_event_top" : "ui_cup_stage_select";
		case LdbGame.GameMode.RAID:
			return "ui_event_raid_boss_top_pre";
		case LdbGame.GameMode.REPRESENT:
			return "ui_represent_top";
		case LdbGame.GameMode.ARENA:
			return "ui_arena_top";
		case LdbGame.GameMode.FRIENDLY:
			return "ui_friend_list";
		case LdbGame.GameMode.FRIEND_EVENT:
			return "ui_friend_event_top";
		}
		return "ui_mypage";
	}
}
