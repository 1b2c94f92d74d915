/// <summary>
/// 試合の結果画面から、モード専用の結果画面へ進み、最後にその試合を始めた画面へ戻る
/// </summary>
public static class ReturnSequenceManager
{
	/// <summary>
	/// カップ戦をイベントTOPから始めたか (イベントTOPへ戻す)
	/// </summary>
	public static bool from_event_top = false;

	/// <summary>
	/// When _next is null or empty, the next screen is worked out from the current prefab name.
	/// Example: after a RAID match's common result screen it is ui_raid_boss_result, and from there
	/// ui_event_raid_boss_top_pre.
	/// </summary>
	public static void ReturnFromMatch(SeqBase _seq, string _next = null)
	{
		if (string.IsNullOrEmpty(_next)) {
			_next = GetReturnSequence(SequenceManager.Instance.CurPrefabName);
		}
		_seq.ChangeSequence(_next, false, true);
	}

	/// <summary>
	/// 共通の結果画面の後に出す、モード専用の結果画面 (順に)
	/// </summary>
	private static string[] GetResultSequences(LdbGame _game)
	{
		switch (_game.game_mode) {
		case LdbGame.GameMode.COMPETITION:
			return new string[] { "ui_represent_stats", "ui_competition_point_accounting" };
		case LdbGame.GameMode.CUP:
			// CUP shows the item-collect result only when the cup was started from the event top;
			// otherwise it has no extra screen.
			return from_event_top ? new string[] { "ui_item_collect_result" } : new string[0];
		case LdbGame.GameMode.RAID:
			return new string[] { "ui_raid_boss_result" };
		case LdbGame.GameMode.REPRESENT:
			return new string[] { "ui_represent_stats" };
		}
		return new string[0];
	}

	private static string GetReturnSequence(string _cur)
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		// 共通の結果画面 (一覧にない画面) からは最初の専用画面へ、専用画面からはその次へ
		string[] results = GetResultSequences(game);
		// IndexOf gives -1 for a screen not in the list, so next becomes 0. For COMPETITION,
		// ui_represent_stats gives 1. The last entry gives next equal to Length, which falls
		// through to the mode's top screen.
		int next = System.Array.IndexOf(results, _cur) + 1;
		if (next < results.Length) {
			return results[next];
		}
		switch (game.game_mode) {
		case LdbGame.GameMode.LEAGUE:
			// The static tab is set before returning, so LEAGUE and COMPETITION share one screen
			// but open on different tabs.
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
		// Modes not listed here, and unknown modes, return to my page.
		return "ui_mypage";
	}
}
