/*
 * Helpers for the deck's head coach. They tell coaches from other entries, read the current or a
 * given deck's head-coach id, and read that coach's cost bonus, coach skill and team colours from
 * the player tables. CheckDeckCost adds a candidate coach's own cost to the deck's starter and
 * bench cost. It compares the total with the user's cost cap raised by that candidate's bonus.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 監督(ヘッドコーチ)選択まわりの共通処理: 監督かどうか、デッキの監督、監督のスキルとチームカラー、監督を変えたときのコスト判定
/// </summary>
public static class hco_select_TeamPanel
{
	/// <summary>
	/// 自分の選手なら管理ID、そうでなければマスターIDとして見る
	/// </summary>
	private static int ToMasterId(long _player_id)
	{
		// The same long can mean either id kind, depending on whether IsMyPlayer recognises it as
		// one of the user's players.
		return UI_get_comm_datas.IsMyPlayer(_player_id) ? UI_get_comm_datas.GetMasterId(_player_id) : (int)_player_id;
	}

	public static bool IsHeadCoach(long _player_id)
	{
		return ModelManager.IsHeadCoach(ToMasterId(_player_id));
	}

	public static bool IsHeadCoachOrCoachForHeadCoach(long _player_id)
	{
		int master_id = ToMasterId(_player_id);
		return ModelManager.IsHeadCoach(master_id) || ModelManager.IsCoachForHeadCoach(master_id);
	}

	/// <summary>
	/// 今のデッキの監督の管理ID (いなければ 0 以下)
	/// </summary>
	public static long GetCurrentHcoManageId()
	{
		return LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck().headcoach_mng_id;
	}

	public static long GetSelectHcoManageId(int _deck_id)
	{
		return LDBManager.Instance.GetTable<LdbDeck>().GetDeck(_deck_id).headcoach_mng_id;
	}

	/// <summary>
	/// 今のデッキの監督で上がる編成コスト
	/// </summary>
	public static int GetCurrentHcoCostBonus()
	{
		return GetCostBonus(GetCurrentHcoManageId());
	}

	private static int GetCostBonus(long _hco_mng_id)
	{
		// Zero or negative means no coach, so there is no bonus.
		if (0 >= _hco_mng_id) {
			return 0;
		}
		return System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_hco_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COST_UP_TOTAL));
	}

	public static List<int> GetHcoSkillIds(long _hco_mng_id)
	{
		List<int> ids = new List<int>();
		// The list holds at most one id. A missing coach, or a coach skill of 0 or below, gives an
		// empty list.
		if (0 < _hco_mng_id) {
			int id = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_hco_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COACH_SKILL));
			if (0 < id) {
				ids.Add(id);
			}
		}
		return ids;
	}

	/// <summary>
	/// All three lists come from the same filtered entries, so index i refers to the same team
	/// colour in each.
	/// </summary>
	public static List<int> GetHcoTeamColorIds(long _hco_mng_id)		{ return GetTeamColors(_hco_mng_id, 0); }
	public static List<int> GetHcoTeamColorLevels(long _hco_mng_id)	{ return GetTeamColors(_hco_mng_id, 1); }
	public static List<int> GetHcoTeamColorTypes(long _hco_mng_id)		{ return GetTeamColors(_hco_mng_id, 2); }

	/// <summary>
	/// 監督の持つチームカラー (IDのあるものだけ) の ID(0) / レベル(1) / 種類(2)
	/// </summary>
	private static List<int> GetTeamColors(long _hco_mng_id, int _element)
	{
		List<int> list = new List<int>();
		if (0 >= _hco_mng_id) {
			return list;
		}
		LdbMyPlayer.TeamColor[] colors = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(_hco_mng_id).team_color;
		if (null == colors) {
			return list;
		}
		foreach (LdbMyPlayer.TeamColor tc in colors) {
			if (0 < tc.id) {
				// Entries with id 0 or below are skipped. Any _element other than 0 or 1 returns
				// the type.
				list.Add(0 == _element ? tc.id : (1 == _element ? tc.level : tc.type));
			}
		}
		return list;
	}

	/// <summary>
	/// 監督を _new_hco_mng_id (-1 で外す) にすると今のデッキのコストが上限を超えるか. 超えて _show_popup なら知らせる
	/// </summary>
	public static bool CheckDeckCost(long _new_hco_mng_id, bool _show_popup, SeqBase _sb)
	{
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		// The deck is picked by the user's Deck_id from decks, not through GetCurDeck.
		LdbDeck.Deck deck = ld.decks[LDBManager.Instance.GetTable<LdbUser>().Deck_id];
		int cost = UI_get_comm_datas.GetTotalCostMyDeck(deck) + UI_get_comm_datas.GetBenchTotalCostMyDeck(deck);
		if (0 < _new_hco_mng_id) {
			cost += System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_new_hco_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COST));
		}
		// The bonus belongs to the new coach, so removing the coach (-1) drops the bonus to 0.
		// Example: deck cost 95, new coach cost 5, cap 90 and bonus 8 give 100 against 98, which
		// is over.
		int max_cost = LDBManager.Instance.GetTable<LdbUser>().Formation_cost_max + GetCostBonus(_new_hco_mng_id);
		// A cost equal to the cap is allowed.
		bool is_over = (cost > max_cost);
		if (is_over && _show_popup) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), _sb);
			popup.GetComponent<ui_popup_message>().SetMessage("編成コストが上限を超えます");
		}
		return is_over;
	}
}
