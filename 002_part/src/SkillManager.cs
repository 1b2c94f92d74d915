/*
 * Works out each side's keyman, bench keyman and rental keyman skill IDs from the current game
 * table, then reads their effects from the loaded keyman skill table. Before a match, it writes
 * scaled multipliers onto the player entries of the team each effect targets. An effect is picked
 * by its sub index. Its team field, taken relative to the side, picks the players, and attribute,
 * nationality or club filters narrow them per player. Team color checks read a coach's color IDs,
 * pick one by index, and test the formation and each position's player conditions. The reduce and
 * counter queries return no skill, so the reduce rate comes only from the caller's arguments.
 */
using System.Collections.Generic;
using LANTEBEX;

/// <summary>
/// キーマンスキル(キーマン・ベンチキーマン・助っ人)とチームカラーの判定と、試合前の選手への反映.
/// side は 0 が自チーム、1 以上が相手チーム. スキルの効果 sub 番目は選手の offense_up[sub] などに入る
/// </summary>
public class SkillManager
{
	/// <summary>
	/// 試合中のスキル補正 (コンディション低下回避・スタミナ消費率) をチーム・選手ごとに保持する
	/// </summary>
	public static bool[,]	avoidCondition	= new bool[2, MatchManager.PLAYER_NUM];
	/// <summary>
	/// Same shape as avoidCondition: the first index is the team and the second is the player slot,
	/// up to MatchManager.PLAYER_NUM.
	/// </summary>
	public static float[,]	avoidStamina	= new float[2, MatchManager.PLAYER_NUM];

	/// <summary>
	/// Chooses which set of per-player fields an effect writes: keyman, bench keyman or rental
	/// keyman.
	/// </summary>
	private enum KIND { KEYMAN, BENCH, FRIEND }

	/// <summary>
	/// The table is looked up on every access rather than cached in a field.
	/// </summary>
	private static LdbGame Game { get { return LDBManager.Instance.GetTable<LdbGame>(); } }

	// ---- スキルID

	public static int GetKeymanSkillID(int side)
	{
		LdbGame g = Game;
		// Side 0 reads the user's team info and players; every other side reads the opponent's.
		LdbGame.TeamInfo info = (0 == side) ? g.my_team_info : g.op_team_info;
		return SkillOf((0 == side) ? g.my_players : g.op_players, info.keyman_mng_id, info.keyman_gp_id);
	}

	public static int GetBenchKeymanSkillID(int side)
	{
		LdbGame g = Game;
		LdbGame.TeamInfo info = (0 == side) ? g.my_team_info : g.op_team_info;
		// The bench keyman is searched among the bench players, not the starters.
		return SkillOf((0 == side) ? g.my_bench_players : g.op_bench_players, info.bench_keyman_mng_id, info.bench_keyman_gp_id);
	}

	public static int GetFriendKeymanSkillID(int side)
	{
		LdbGame g = Game;
		LdbGame.TeamInfo info = (0 == side) ? g.my_team_info : g.op_team_info;
		// The rental player is found only by management ID; gp_id -1 turns off the position
		// fallback.
		return SkillOf((0 == side) ? g.my_players : g.op_players, info.rental_mng_id, -1);
	}

	/// <summary>
	/// 管理IDで探し、見つからなければ gp_id の位置の選手のキーマンスキル (いなければ -1)
	/// </summary>
	private static int SkillOf(LdbGame.GamePlayer[] players, long mng_id, int gp_id)
	{
		if (null == players) {
			return -1;
		}
		for (int i = 0; i < players.Length; i++) {
			// A management ID of 0 or less never matches, so only the position fallback can apply.
			// Example: mng_id 0, gp_id 3 and six players give players[3]'s skill.
			if (0 < mng_id && players[i].player_mng_id == mng_id) {
				return players[i].skill_keyman_id;
			}
		}
		return (0 <= gp_id && gp_id < players.Length) ? players[gp_id].skill_keyman_id : -1;
	}

	// ---- スキルデータ

	public static int GetKeymanSkillEffectNum(int skill_id)
	{
		SkillData.KeymanSkillData[] skills = GetSkills(skill_id);
		return (null == skills) ? 0 : skills.Length;
	}

	public static SkillData.KeymanSkillData GetKeymanSkillData(int skill_id, int sub)
	{
		SkillData.KeymanSkillData[] skills = GetSkills(skill_id);
		// A sub out of range gives null instead of throwing, so callers can probe freely.
		return (null == skills || sub < 0 || sub >= skills.Length) ? null : skills[sub];
	}

	private static SkillData.KeymanSkillData[] GetSkills(int skill_id)
	{
		SkillData.KeymanSkillData[] skills = null;
		// Skill IDs of 0 or less mean no skill and give null without touching the table.
		if (0 < skill_id && null != LoadKeymanSkill.keymanSkillTable) {
			LoadKeymanSkill.keymanSkillTable.TryGetValue(skill_id, out skills);
		}
		return skills;
	}

	/// <summary>
	/// 効果が向くチーム: 0 自チーム, 1 相手チーム, -1 効果なし
	/// </summary>
	public static int GetKeymanSkillTargetTeam(int side, int sub)		{ return TargetTeam(GetKeymanSkillID(side), sub); }
	public static int GetBenchKeymanSkillTargetTeam(int side, int sub)	{ return TargetTeam(GetBenchKeymanSkillID(side), sub); }
	public static int GetFriendKeymanSkillTargetTeam(int side, int sub)	{ return TargetTeam(GetFriendKeymanSkillID(side), sub); }

	private static int TargetTeam(int skill_id, int sub)
	{
		SkillData.KeymanSkillData d = GetKeymanSkillData(skill_id, sub);
		if (null == d || USER_SIDE.NONE == d.team) {
			return -1;
		}
		// Every team value other than NONE and USER counts as the opponent team.
		return (USER_SIDE.USER == d.team) ? 0 : 1;
	}

	// ---- 対象選手

	/// <summary>
	/// キーマンスキルの自チームへの効果の対象選手 (side のチームの選手の位置)
	/// </summary>
	public static List<long> GetKeymanSkillTargetPlayers(int side)			{ return OwnTargets(side, GetKeymanSkillID(side)); }
	public static List<long> GetFriendKeymanSkillTargetPlayers(int side)	{ return OwnTargets(side, GetFriendKeymanSkillID(side)); }

	private static List<long> OwnTargets(int side, int skill_id)
	{
		List<long> list = new List<long>();
		LdbGame.GamePlayer[] players = (0 == side) ? Game.my_players : Game.op_players;
		// The bound is recomputed on each pass. Effects whose team is not USER are skipped, so
		// only effects aimed at the skill owner's own team collect targets.
		for (int sub = 0; sub < GetKeymanSkillEffectNum(skill_id); sub++) {
			SkillData.KeymanSkillData d = GetKeymanSkillData(skill_id, sub);
			if (USER_SIDE.USER != d.team || null == players) {
				continue;
			}
			for (int i = 0; i < players.Length; i++) {
				// Contains keeps a player hit by several effects to one entry. The entries are
				// array positions stored as long.
				if (IsTarget(players[i], d) && !list.Contains(i)) {
					list.Add(i);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// side のキーマンスキル sub 番目の効果の対象選手 (効果が向くチームの選手の位置)
	/// </summary>
	public static List<long> GetKeymanSkillTargetPlayers(int side, int sub, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
	{
		List<long> list = new List<long>();
		// Unlike OwnTargets, this follows one sub to whichever team it targets and does not merge
		// positions across effects.
		SkillData.KeymanSkillData d = GetKeymanSkillData(GetKeymanSkillID(side), sub);
		LdbGame.GamePlayer[] players = (null == d) ? null : TargetPlayers(side, d, my_players, op_players);
		if (null != players) {
			for (int i = 0; i < players.Length; i++) {
				if (IsTarget(players[i], d)) {
					list.Add(i);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// side のチームの ridx 番目の選手がスキルの sub 番目の効果の対象か
	/// </summary>
	public static bool IsKeymanSkillTargetPlayer(int side, int ridx, int skill_id, int sub, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
	{
		SkillData.KeymanSkillData d = GetKeymanSkillData(skill_id, sub);
		LdbGame.GamePlayer[] players = (0 == side) ? my_players : op_players;
		// The short-circuit order checks ridx against the array length before the array is read.
		return null != d && null != players && 0 <= ridx && ridx < players.Length && IsTarget(players[ridx], d);
	}

	private static LdbGame.GamePlayer[] TargetPlayers(int side, SkillData.KeymanSkillData d, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
	{
		// A USER effect targets the skill owner's own team: side 0 gets my_players and side 1 gets
		// op_players. Any other team value swaps the two. Example: side 1 with a USER effect gives
		// true == false, which is false, so op_players.
		bool to_my = (USER_SIDE.USER == d.team) == (0 == side);
		return to_my ? my_players : op_players;
	}

	private static bool IsTarget(LdbGame.GamePlayer p, SkillData.KeymanSkillData d)
	{
		if (KEYMAN_SKILL_TARGET.NONE == d.target) {
			// With no target filter, every slot holding a real player (player_id above 0) is a
			// target.
			return 0 < p.player_id;
		}
		PlayerMasterAsset master = PlayerMasterManager.Instance.Get(p.player_id);
		if (null == master) {
			// A player with no master data never passes an attribute, nation or club filter.
			return false;
		}
		switch (d.target) {
		case KEYMAN_SKILL_TARGET.ATTRIBUTE:	return master.attribute == d.target_value;
		case KEYMAN_SKILL_TARGET.NATION:	return master.nationality == d.target_value;
		case KEYMAN_SKILL_TARGET.CLUB:
			string club;
			// The club filter maps target_value to a club name and compares it with the player's
			// former team name; a missing table or ID gives false.
			return null != SkillData.clubTable && SkillData.clubTable.TryGetValue(d.target_value, out club) && club == master.former_position_team_name;
		}
		// Any other target kind matches no player.
		return false;
	}

	// ---- 発動条件

	/// <summary>
	/// ディフェンスゲージ残量(%)が条件を満たすか. ゲージ以外の条件のときは満たすとする
	/// </summary>
	public static bool IsKeymanSkillDefenseGaugeCondition(float now_rate, int skill_id, int sub)
	{
		SkillData.KeymanSkillData d = GetKeymanSkillData(skill_id, sub);
		if (null == d) {
			return false;
		}
		switch (d.condition) {
		case KEYMAN_SKILL_CONDITION.DEFENSE_L:	return now_rate <= d.condition_value;
		case KEYMAN_SKILL_CONDITION.DEFENSE_G:	return now_rate >= d.condition_value;
		// The crossing condition is never met by the current level alone; it is checked with the
		// previous rate in the CL method.
		case KEYMAN_SKILL_CONDITION.DEFENSE_CL:	return false;
		}
		// Conditions that are not about the gauge pass here, so callers can ask every effect the
		// same question.
		return true;
	}

	/// <summary>
	/// ディフェンスゲージ残量(%)が条件の値を上から下へ横切ったか
	/// </summary>
	public static bool IsKeymanSkillDefenseGaugeConditionCL(float prev_rate, float now_rate, int skill_id, int sub)
	{
		SkillData.KeymanSkillData d = GetKeymanSkillData(skill_id, sub);
		// Example with a value of 50: prev 55 and now 48 give true. Prev 50 and now 40 give false,
		// because the previous rate must be strictly above the value.
		return null != d && KEYMAN_SKILL_CONDITION.DEFENSE_CL == d.condition && prev_rate > d.condition_value && now_rate <= d.condition_value;
	}

	// ---- 試合前の反映

	public static void EffectKeymanSkill(int side, int sub, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players, bool is_reduce = false, int reduce_skill_id = -1, float reduce_rate = 0f, int counter_skill_id = -1, float counter_rate = 0f)
	{
		// The reduction is used only when is_reduce is set and the reduce skill ID is above 0;
		// otherwise the effect applies at full strength.
		Effect(KIND.KEYMAN, side, GetKeymanSkillID(side), sub, my_players, op_players, is_reduce && 0 < reduce_skill_id ? reduce_rate : 0f);
	}

	public static void EffectBenchKeymanSkill(int side, int sub, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players, bool is_reduce = false, int reduce_skill_id = -1, float reduce_rate = 0f, int counter_skill_id = -1, float counter_rate = 0f)
	{
		Effect(KIND.BENCH, side, GetBenchKeymanSkillID(side), sub, my_players, op_players, is_reduce && 0 < reduce_skill_id ? reduce_rate : 0f);
	}

	public static void EffectFriendKeymanSkill(int side, int sub, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players, bool is_reduce = false, int reduce_skill_id = -1, float reduce_rate = 0f, int counter_skill_id = -1, float counter_rate = 0f)
	{
		Effect(KIND.FRIEND, side, GetFriendKeymanSkillID(side), sub, my_players, op_players, is_reduce && 0 < reduce_skill_id ? reduce_rate : 0f);
	}

	/// <summary>
	/// キーマン以外から付くスキル (sub が負ならすべての効果)
	/// </summary>
	public static void EffectAdditionalKeymanSkill(int side, int sub, int skill_id, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
	{
		// Added skills write into the keyman fields, the same ones the main keyman skill uses.
		for (int i = 0; i < GetKeymanSkillEffectNum(skill_id); i++) {
			if (sub < 0 || sub == i) {
				Effect(KIND.KEYMAN, side, skill_id, i, my_players, op_players, 0f);
			}
		}
	}

	/// <summary>
	/// キーマンスキルを弱めるスキル. この版のスキル効果にはないので、どちらのチームも無し
	/// </summary>
	public static void EffectKeymanSkillReduce(out int my_skill_id, out int op_skill_id, out float my_rate, out float op_rate)
	{
		my_skill_id = op_skill_id = -1;
		my_rate = op_rate = 0f;
	}

	/// <summary>
	/// キーマンスキルを返すスキル. この版のスキル効果にはないので、どちらのチームも無し
	/// </summary>
	public static void EffectKeymanSkillCounter(out int my_skill_id, out int op_skill_id, out float my_rate, out float op_rate)
	{
		my_skill_id = op_skill_id = -1;
		my_rate = op_rate = 0f;
	}

	/// <summary>
	/// 効果を対象の選手に入れる. 効果量は% (20 なら 1.2 倍). reduce の割合だけ弱める
	/// </summary>
	private static void Effect(KIND kind, int side, int skill_id, int sub, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players, float reduce)
	{
		SkillData.KeymanSkillData d = GetKeymanSkillData(skill_id, sub);
		LdbGame.GamePlayer[] players = (null == d) ? null : TargetPlayers(side, d, my_players, op_players);
		if (null == players) {
			return;
		}
		// Example: effect_value 20 with reduce 0.5 gives 1 + 20 × 0.01 × 0.5 = 1.1. A negative
		// effect_value gives a rate below 1.
		float rate = 1f + d.effect_value * 0.01f * (1f - reduce);
		for (int i = 0; i < players.Length; i++) {
			if (!IsTarget(players[i], d)) {
				continue;
			}
			switch (d.effect) {
			case KEYMAN_SKILL_EFFECT.OFFENSE:
				SetOffense(ref players[i], kind, sub, rate);
				break;
			case KEYMAN_SKILL_EFFECT.DEFENSE:
				SetDefense(ref players[i], kind, rate);
				break;
			case KEYMAN_SKILL_EFFECT.OFFENSEDEFENSE:
				SetOffense(ref players[i], kind, sub, rate);
				SetDefense(ref players[i], kind, rate);
				break;
			case KEYMAN_SKILL_EFFECT.CONDITION:
				// Condition stores the raw effect value, not the rate; ResetPlayersCondition sets
				// it back to 0.
				players[i].conditionByKeyman = (int)d.effect_value;
				break;
			case KEYMAN_SKILL_EFFECT.STAMINA:
				// Stamina is multiplied in place, so applying the same effect twice compounds it,
				// e.g. 1.1 twice gives 1.21.
				players[i].stamina *= rate;
				break;
			}
		}
	}

	private static void SetOffense(ref LdbGame.GamePlayer p, KIND kind, int sub, float rate)
	{
		// Each kind has its own offense array, indexed by sub. A missing array, or a sub past its
		// end, writes nothing.
		float[] up = (KIND.BENCH == kind) ? p.bench_offense_up : (KIND.FRIEND == kind) ? p.friend_offense_up : p.offense_up;
		if (null != up && sub < up.Length) {
			up[sub] = rate;
		}
	}

	private static void SetDefense(ref LdbGame.GamePlayer p, KIND kind, float rate)
	{
		// Rates of 1 or more go to the up field and rates below 1 to the down field, so a
		// weakening effect does not overwrite a boost.
		bool is_up = (1f <= rate);
		switch (kind) {
		case KIND.BENCH:	if (is_up) p.bench_defense_up = rate; else p.bench_defense_down = rate;		break;
		case KIND.FRIEND:	if (is_up) p.friend_defense_up = rate; else p.friend_defense_down = rate;	break;
		default:			if (is_up) p.defense_up = rate; else p.defense_down = rate;					break;
		}
	}

	/// <summary>
	/// キーマンスキルで変えたコンディションを戻す
	/// </summary>
	public static void ResetPlayersCondition(LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
	{
		// Either team array may be null; the loop condition skips it.
		LdbGame.GamePlayer[][] teams = { my_players, op_players };
		foreach (LdbGame.GamePlayer[] players in teams) {
			for (int i = 0; null != players && i < players.Length; i++) {
				players[i].conditionByKeyman = 0;
			}
		}
	}

	// ---- チームカラー (監督が持つ)

	public static bool hasTeamColor(int index)
	{
		// Uses the coach currently selected in the team panel, which may differ from the deck's
		// coach read by IsTeamColorCondition.
		return GetTeamColorData(hco_select_TeamPanel.GetHcoTeamColorIds(hco_select_TeamPanel.GetCurrentHcoManageId()), index) != null;
	}

	public static bool IsTeamColorCondition(int index)
	{
		return IsTeamColorCondition(index, -1);
	}

	/// <summary>
	/// 自チームの監督の index 番目のチームカラーの条件を今のデッキが満たすか (eslot_id の枠は数えない)
	/// </summary>
	public static bool IsTeamColorCondition(int index, int eslot_id)
	{
		LdbDeck.Deck deck = LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck();
		TeamColorData.Data data = GetTeamColorData(hco_select_TeamPanel.GetHcoTeamColorIds(deck.headcoach_mng_id), index);
		if (null == data || null == deck.player_mng_id) {
			return false;
		}
		int[] master_ids = new int[deck.player_mng_id.Length];
		for (int i = 0; i < master_ids.Length; i++) {
			// A slot that is empty (ID 0 or less), or excluded by eslot_id, gets -1, which
			// IsCondition treats as a missing player. Example: eslot_id 2 tests the deck as if
			// slot 2 were empty.
			master_ids[i] = (i == eslot_id || 0 >= deck.player_mng_id[i]) ? -1 : UI_get_comm_datas.GetMasterId(deck.player_mng_id[i]);
		}
		return IsCondition(data, deck.formation, master_ids);
	}

	/// <summary>
	/// 相手チームの監督 coach の index 番目のチームカラーの条件を満たすか
	/// </summary>
	public static bool IsTeamColorCondition(int index, int formation, LdbGame.GamePlayer[] players, LdbGame.GamePlayer coach)
	{
		List<int> ids = new List<int>();
		if (null != coach.team_color) {
			foreach (LdbMyPlayer.TeamColor tc in coach.team_color) {
				// Only IDs above 0 are kept, so index counts valid colors only.
				if (0 < tc.id) ids.Add(tc.id);
			}
		}
		TeamColorData.Data data = GetTeamColorData(ids, index);
		if (null == data || null == players) {
			return false;
		}
		int[] master_ids = new int[players.Length];
		for (int i = 0; i < players.Length; i++) {
			// These player_id values are already master IDs, unlike the deck path, which converts
			// management IDs.
			master_ids[i] = players[i].player_id;
		}
		return IsCondition(data, formation, master_ids);
	}

	private static TeamColorData.Data GetTeamColorData(List<int> ids, int index)
	{
		// An index out of range, or no loaded color table, gives null, which callers treat as the
		// condition not met.
		if (null == ids || index < 0 || index >= ids.Count || null == LoadTeamColor.Instance) {
			return null;
		}
		return LoadTeamColor.Instance.GetTeamColorInfo(ids[index]);
	}

	/// <summary>
	/// フォーメーション指定が合い、条件の各ポジションに選手がいて属性などの条件に合うか
	/// </summary>
	private static bool IsCondition(TeamColorData.Data data, int formation, int[] master_ids)
	{
		// A color formation of 0 or less means any formation is accepted.
		if (0 < data.formation && data.formation != formation) {
			return false;
		}
		if (null == data.conditions) {
			// With no condition list, the formation check alone decides.
			return true;
		}
		foreach (TeamColorData.Condition c in data.conditions) {
			// A condition on a position outside the slots, or on an empty slot, fails the whole
			// color.
			if (c.position < 0 || c.position >= master_ids.Length || 0 > master_ids[c.position]) {
				return false;
			}
			if (!IsConditionPlayer(c, master_ids[c.position])) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 選手(マスターID)がチームカラーの条件 (属性・レアリティ以上・国籍・クラブ) に合うか
	/// </summary>
	public static bool IsConditionPlayer(TeamColorData.Condition c, int master_id)
	{
		PlayerMasterAsset master = (0 <= master_id) ? PlayerMasterManager.Instance.Get(master_id) : null;
		if (null == master) {
			return false;
		}
		// Every listed condition must hold, and types not handled in the switch pass. Example:
		// RARITY 4 accepts rarity 4 or 5 and rejects 3.
		for (int k = 0; k < c.conditionType.Length; k++) {
			int v = c.conditionValue[k];
			string club;
			switch (c.conditionType[k]) {
			case TeamColorData.ConditionType.ATTRIBUTE:	if (master.attribute != v) return false;		break;
			case TeamColorData.ConditionType.RARITY:	if (master.rarity < v) return false;			break;
			case TeamColorData.ConditionType.NATION:	if (master.nationality != v) return false;		break;
			case TeamColorData.ConditionType.CLUB:
				if (null == SkillData.clubTable || !SkillData.clubTable.TryGetValue(v, out club) || club != master.former_position_team_name) return false;
				break;
			}
		}
		return true;
	}
}

namespace SBI
{
	/// <summary>
	/// 試合側からの呼び名 (SBI.SkillManager)
	/// </summary>
	public class SkillManager : global::SkillManager
	{
	}
}
