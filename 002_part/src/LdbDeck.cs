using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Bench of a deck: the bench players' management ids (-1 for an empty slot) and the bench keyman.
/// </summary>
public class BenchInfo
{
	public long[] player_mng_ids = new long[0];
	public long keyman_mng_id = -1;
}

/// <summary>
/// The user's decks (teams) as the server last sent them; slot index = deck_id, LdbUser.Deck_id is the current one.
/// </summary>
public class LdbDeck : LDBTableBase
{
	public const int DECK_MAX = 30;

	public delegate void OnDeleteDeckFinish();

	/// <summary>
	/// One deck; an empty slot has deck_id -1 and no member array.
	/// </summary>
	public class Deck
	{
		public int deck_id = -1;
		public string deck_name = string.Empty;
		public int formation;
		public long keyman_player_mng_id = -1;
		public long ck_player_mng_id = -1;
		public long fk_player_mng_id = -1;
		public long pk_player_mng_id = -1;
		public long headcoach_mng_id = -1;
		public long[] player_mng_id;
		public Vector2[] field_pos = new Vector2[0];
		public BenchInfo bench_info = new BenchInfo();
		public LdbPlan plan = new LdbPlan();
		public int[] tactikal_skill_ids = new int[0];
		public int[] ex_tactikal_skill_ids = new int[0];
		// A rental player put into the deck for one match, and the own player it replaced (-1 when none).
		public long deck_in_rental_player_mng_id = -1;
		public long deck_out_my_player_mng_id = -1;
	}

	public Deck[] decks = new Deck[0];
	public int deck_num = 0;
	public bool is_finish_update_deck = true;
	public OnDeleteDeckFinish onDeleteDeckFinish;

	/// <summary>
	/// Replaces every deck from the reply: a list keyed "00","01",... of decks, each with "00" deck id (1-based),
	/// "01" name, "02" formation, "03" keyman, "04" ck, "05" fk, "06" pk, "07" head coach, "08" member ids,
	/// "09" member positions ("00" x, "01" y, times 10000), "10" bench ids, "11" bench keyman,
	/// "12" plans (each six indexes: three starters then three bench), "13" tactical and "14" ex tactical skill ids.
	/// </summary>
	public void GetAllDeck(JsonData j)
	{
		decks = new Deck[DECK_MAX];
		for (int i = 0; i < DECK_MAX; i++) {
			decks[i] = new Deck();
		}
		deck_num = 0;
		for (int i = 0; i < j.Count; i++) {
			JsonData d = j[string.Format("{0:D2}", i)];
			int index = (int)d["00"] - 1;
			if (index < 0 || DECK_MAX <= index) {
				continue;
			}
			Deck deck = decks[index];
			deck.deck_id = index;
			deck.deck_name = d["01"].ToString();
			deck.formation = (int)d["02"];
			deck.keyman_player_mng_id = long.Parse(d["03"].ToString());
			deck.ck_player_mng_id = long.Parse(d["04"].ToString());
			deck.fk_player_mng_id = long.Parse(d["05"].ToString());
			deck.pk_player_mng_id = long.Parse(d["06"].ToString());
			deck.headcoach_mng_id = long.Parse(d["07"].ToString());
			deck.player_mng_id = ReadLongs(d["08"]);
			deck.field_pos = new Vector2[d["09"].Count];
			for (int k = 0; k < deck.field_pos.Length; k++) {
				JsonData p = d["09"][string.Format("{0:D2}", k)];
				deck.field_pos[k] = new Vector2((int)p["00"] / 10000f, (int)p["01"] / 10000f);
			}
			deck.bench_info.player_mng_ids = ReadLongs(d["10"]);
			deck.bench_info.keyman_mng_id = long.Parse(d["11"].ToString());
			for (int p = 0; p < LdbPlan.PLAN_NUM && p < d["12"].Count; p++) {
				long[] idx = ReadLongs(d["12"][string.Format("{0:D2}", p)]);
				for (int k = 0; k < LdbPlan.PLAN_PLAYER_NUM; k++) {
					deck.plan.data[p].player[k].stamen_deck_ids = (int)idx[k];
					deck.plan.data[p].player[k].bench_deck_ids = (int)idx[LdbPlan.PLAN_PLAYER_NUM + k];
				}
			}
			deck.tactikal_skill_ids = ReadInts(d["13"]);
			deck.ex_tactikal_skill_ids = ReadInts(d["14"]);
			deck_num++;
		}
	}

	private static long[] ReadLongs(JsonData j)
	{
		long[] ret = new long[j.Count];
		for (int i = 0; i < ret.Length; i++) {
			ret[i] = long.Parse(j[string.Format("{0:D2}", i)].ToString());
		}
		return ret;
	}

	private static int[] ReadInts(JsonData j)
	{
		int[] ret = new int[j.Count];
		for (int i = 0; i < ret.Length; i++) {
			ret[i] = (int)j[string.Format("{0:D2}", i)];
		}
		return ret;
	}

	public Deck GetDeck(int deck_id)
	{
		return decks[deck_id];
	}

	public Deck GetCurDeck()
	{
		return decks[LDBManager.Instance.GetTable<LdbUser>().Deck_id];
	}

	private static bool Contains(long[] ids, long player_mng_id)
	{
		return ids != null && 0 <= Array.IndexOf(ids, player_mng_id);
	}

	/// <summary>
	/// True when the player is a starter of the given deck.
	/// </summary>
	public bool CheckDeckMember(int deck_id, long player_mng_id)
	{
		return 0 <= deck_id && deck_id < decks.Length && Contains(decks[deck_id].player_mng_id, player_mng_id);
	}

	/// <summary>
	/// True when the player is a starter of any deck.
	/// </summary>
	public bool CheckDeckMember(long player_mng_id)
	{
		for (int i = 0; i < decks.Length; i++) {
			if (CheckDeckMember(i, player_mng_id)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the player is on the bench of the given deck.
	/// </summary>
	public bool CheckDeckBench(int deck_id, long player_mng_id)
	{
		return 0 <= deck_id && deck_id < decks.Length && Contains(decks[deck_id].bench_info.player_mng_ids, player_mng_id);
	}

	/// <summary>
	/// True when the player is on the bench of any deck.
	/// </summary>
	public bool CheckDeckBench(long player_mng_id)
	{
		for (int i = 0; i < decks.Length; i++) {
			if (CheckDeckBench(i, player_mng_id)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the player is a starter, on the bench or the head coach of the current deck.
	/// </summary>
	public bool CheckCurDeckMember(long player_mng_id)
	{
		return InDeck(LDBManager.Instance.GetTable<LdbUser>().Deck_id, player_mng_id);
	}

	/// <summary>
	/// True when the player is a starter, on the bench or the head coach of any deck.
	/// </summary>
	public bool CheckAnyDeckMember(long player_mng_id)
	{
		for (int i = 0; i < decks.Length; i++) {
			if (InDeck(i, player_mng_id)) {
				return true;
			}
		}
		return false;
	}

	private bool InDeck(int deck_id, long player_mng_id)
	{
		return CheckDeckMember(deck_id, player_mng_id) || CheckDeckBench(deck_id, player_mng_id) || decks[deck_id].headcoach_mng_id == player_mng_id;
	}

	/// <summary>
	/// The starters and bench players of a deck (empty slots left out).
	/// </summary>
	public List<long> GetDeckMemberIds(int deck_id)
	{
		List<long> ret = new List<long>();
		if (deck_id < 0 || decks.Length <= deck_id) {
			return ret;
		}
		foreach (long[] ids in new long[][] { decks[deck_id].player_mng_id, decks[deck_id].bench_info.player_mng_ids }) {
			if (ids == null) {
				continue;
			}
			foreach (long id in ids) {
				if (0 < id) {
					ret.Add(id);
				}
			}
		}
		return ret;
	}

	public int CalcDeckTotalCost(int deck_id)
	{
		Deck deck = decks[deck_id];
		return UI_get_comm_datas.GetTotalCostMyDeck(deck) + UI_get_comm_datas.GetBenchTotalCostMyDeck(deck) + UI_get_comm_datas.GetHeadCoachCostMyDeck(deck);
	}

	public int CalcDeckTotalOffence(int deck_id)
	{
		Deck deck = decks[deck_id];
		return UI_get_comm_datas.GetTotalOffenceMyDeck(deck) + UI_get_comm_datas.GetBenchTotalOffenceMyDeck(deck) + UI_get_comm_datas.GetCoachOffenceMyDeck(deck);
	}

	public int CalcDeckTotalDefence(int deck_id)
	{
		Deck deck = decks[deck_id];
		return UI_get_comm_datas.GetTotalDefenceMyDeck(deck) + UI_get_comm_datas.GetBenchTotalDefenceMyDeck(deck) + UI_get_comm_datas.GetCoachDiffenceMyDeck(deck);
	}

	/// <summary>
	/// True when the current deck's cost (starters, bench, head coach) is within the user's maximum plus the coach bonus.
	/// </summary>
	public bool CheckCurrentDeckCost()
	{
		int deck_id = LDBManager.Instance.GetTable<LdbUser>().Deck_id;
		int max_cost = LDBManager.Instance.GetTable<LdbUser>().Formation_cost_max + UI_get_comm_datas.GetBonusCostMyDeck(decks[deck_id]);
		return CalcDeckTotalCost(deck_id) <= max_cost;
	}

	/// <summary>
	/// Swaps the keyman, CK, FK and PK roles of two players: the old player's go to the new one and the new one's to the old.
	/// </summary>
	public static void ReplaceRoll(Deck deck, long _old_id, long _new_id)
	{
		deck.keyman_player_mng_id = SwapId(deck.keyman_player_mng_id, _old_id, _new_id);
		deck.ck_player_mng_id = SwapId(deck.ck_player_mng_id, _old_id, _new_id);
		deck.fk_player_mng_id = SwapId(deck.fk_player_mng_id, _old_id, _new_id);
		deck.pk_player_mng_id = SwapId(deck.pk_player_mng_id, _old_id, _new_id);
	}

	private static long SwapId(long id, long _a, long _b)
	{
		return (id == _a) ? _b : (id == _b) ? _a : id;
	}

	/// <summary>
	/// Puts the own player back in place of the rental player in the current deck.
	/// </summary>
	public void RevertRentalPlayerCurDeck()
	{
		Deck deck = GetCurDeck();
		if (UI_get_comm_datas.IsRentalPlayerInCurrentDeck() && deck.player_mng_id != null) {
			for (int i = 0; i < deck.player_mng_id.Length; i++) {
				if (deck.player_mng_id[i] == deck.deck_in_rental_player_mng_id) {
					deck.player_mng_id[i] = deck.deck_out_my_player_mng_id;
				}
			}
		}
		deck.deck_in_rental_player_mng_id = -1;
		deck.deck_out_my_player_mng_id = -1;
	}

	/// <summary>
	/// Chooses the bench keyman of a deck from its bench players, as the keyman is chosen from the starters.
	/// </summary>
	public void SetBenchKeyman(int deck_index)
	{
		Deck bench = new Deck();
		bench.player_mng_id = decks[deck_index].bench_info.player_mng_ids;
		decks[deck_index].bench_info.keyman_mng_id = UI_get_comm_datas.ReSetRoll(bench, UI_get_comm_datas.E_ROLL.KEYMAN);
	}

	/// <summary>
	/// Places the current deck's starters on the positions of its formation, snapped to the field grid.
	/// </summary>
	public void SetFirstTeamPosition()
	{
		Deck deck = GetCurDeck();
		deck.field_pos = new Vector2[UI_formation_datas.USER_PLAYER_MAX];
		for (int i = 0; i < deck.field_pos.Length; i++) {
			UI_formation_datas.s_position_data data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(deck.formation, (UI_formation_datas.FORMATION_DATA_INDEX)((int)UI_formation_datas.FORMATION_DATA_INDEX.POSITION_01 + i));
			Vector2 pos = UI_formation_datas.AdjustGrid(new Vector2(data.position_x * 192.5f, data.position_y * 255.0f));
			deck.field_pos[i] = new Vector2(pos.x / 192.5f, pos.y / 255.0f);
		}
	}

	/// <summary>
	/// Empties a slot locally.
	/// </summary>
	public void ClearDeck(int deck_index)
	{
		if (0 <= decks[deck_index].deck_id) {
			deck_num--;
		}
		decks[deck_index] = new Deck();
	}

	/// <summary>
	/// Sends the current deck; is_finish_update_deck turns true when the server has answered.
	/// </summary>
	public void UpdateNetworkDeck()
	{
		UpdateNetworkDeck(LDBManager.Instance.GetTable<LdbUser>().Deck_id);
	}

	/// <summary>
	/// Sends one deck; is_finish_update_deck turns true when the server has answered.
	/// </summary>
	public void UpdateNetworkDeck(int deck_id)
	{
		UpdateNetworkDecks(new int[] { deck_id });
	}

	/// <summary>
	/// Sends the given decks one after another.
	/// </summary>
	public void UpdateNetworkDecks(int[] deck_ids)
	{
		is_finish_update_deck = false;
		StartCoroutine(_update_network_decks(deck_ids));
	}

	IEnumerator _update_network_decks(int[] deck_ids)
	{
		foreach (int deck_id in deck_ids) {
			Deck deck = decks[deck_id];
			int[][] plan_array = new int[LdbPlan.PLAN_NUM][];
			for (int p = 0; p < LdbPlan.PLAN_NUM; p++) {
				plan_array[p] = new int[LdbPlan.PLAN_PLAYER_NUM * 2];
				for (int k = 0; k < LdbPlan.PLAN_PLAYER_NUM; k++) {
					plan_array[p][k] = deck.plan.data[p].player[k].stamen_deck_ids;
					plan_array[p][LdbPlan.PLAN_PLAYER_NUM + k] = deck.plan.data[p].player[k].bench_deck_ids;
				}
			}
			NwCmdDeckUpdate nc = NetworkManager.Instance.GetCmd<NwCmdDeckUpdate>();
			nc.ExecCmd(deck_id + 1, deck.keyman_player_mng_id, deck.ck_player_mng_id, deck.fk_player_mng_id, deck.pk_player_mng_id,
			           deck.formation, LdbGame.Attribute.POWER, deck.player_mng_id ?? new long[0], deck.field_pos,
			           deck.bench_info.player_mng_ids, plan_array, deck.headcoach_mng_id,
			           deck.tactikal_skill_ids, deck.ex_tactikal_skill_ids, deck.deck_name ?? string.Empty);
			while (!nc.IsFinished()) {
				yield return null;
			}
		}
		is_finish_update_deck = true;
	}

	/// <summary>
	/// Deletes a deck on the server; onDeleteDeckFinish is called when it has answered.
	/// </summary>
	public void DeleteDeck(int deck_index)
	{
		StartCoroutine(_delete_deck(deck_index));
	}

	IEnumerator _delete_deck(int deck_index)
	{
		NwCmdDeckDelete nc = NetworkManager.Instance.GetCmd<NwCmdDeckDelete>();
		nc.ExecCmd(deck_index, LDBManager.Instance.GetTable<LdbUser>().Deck_id);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (onDeleteDeckFinish != null) {
			onDeleteDeckFinish();
		}
	}
}
