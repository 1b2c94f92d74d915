using System;
using System.Collections.Generic;
using UnityEngine;
using LANTEBEX;

/// <summary>
/// 監督スキル管理（MatchManager 用）
/// Keeps each team's head coach skill (team 0 = user, 1 = enemy): who it targets, how long it
/// lasts on the match clock, and undoes its lasting effect when the time is up.
/// </summary>
public class HeadCoach
{
	public enum TeamColorType
	{
		Consciousness,		// 意識
	}

	private HeadCoachSkillData.Data[] _skill = new HeadCoachSkillData.Data[2];
	private bool[] _active = new bool[2];
	private int[] _endTime = new int[2];			// 終了時刻（試合通算秒）
	private int[] _nowTime = new int[2];
	private int[] _targetSide = { -1, -1 };
	private List<int>[] _targetPlayers = { new List<int>(), new List<int>() };
	private LdbGame.GamePlayer[][] _targetArray = new LdbGame.GamePlayer[2][];
	private Action[] _callback = new Action[2];
	private float[] _defenseBase = new float[2];	// サイドごとの守備力総和
	private float[] _defenseRate = { 1.0f, 1.0f };	// PARAM_DEFENCE の倍率
	private HashSet<int> _firedEnemyCmd = new HashSet<int>();

	/// <summary>
	/// Starts team's skill at min:sec and applies its effect. Returns NONE when the coach has no skill.
	/// </summary>
	public HeadCoachSkillData.Effect ActivateSkill(int min, int sec, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players, int team)
	{
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		int skill_id = (team == 0) ? ldbGame.my_coach_player.skill_coach : ldbGame.op_coach_player.skill_coach;
		if (skill_id <= 0) {
			return HeadCoachSkillData.Effect.NONE;
		}
		HeadCoachSkillData.Data data = LoadHeadCoachSkill.Instance.GetSkillInfo(skill_id);
		if (data == null) {
			return HeadCoachSkillData.Effect.NONE;
		}

		// USER は発動したチーム、ENEMY はその相手
		int side = (data.team == USER_SIDE.ENEMY) ? team ^ 1 : team;
		_skill[team] = data;
		_targetSide[team] = side;
		_targetArray[team] = (side == 0) ? my_players : op_players;
		_targetPlayers[team] = ListTargets((int)data.target, data.targetValue, _targetArray[team]);
		_nowTime[team] = min * 60 + sec;
		_endTime[team] = _nowTime[team] + data.duration;
		_active[team] = data.duration > 0;
		_callback[team] = null;

		ApplyEffect(team, true);
		return data.effect;
	}

	public int GetSkillTargetTeam(int team)
	{
		return _targetSide[team];
	}

	public List<int> GetSkillTargetPlayerIndiceds(int team)
	{
		return _targetPlayers[team];
	}

	/// <summary>
	/// The callback runs once when team's skill time is up.
	/// </summary>
	public void SetCallback(Action callback, int team)
	{
		_callback[team] = callback;
	}

	public void UpdateTime(int min, int sec, int team)
	{
		_nowTime[team] = min * 60 + sec;
		if (!_active[team] || _nowTime[team] < _endTime[team]) {
			return;
		}
		_active[team] = false;
		ApplyEffect(team, false);
		Action callback = _callback[team];
		_callback[team] = null;
		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// An enemy command fires once its time has come and no enemy skill is active (both checked by
	/// the caller); a repeat of 0 fires only once.
	/// </summary>
	public bool CheckEnemySkill(LdbGame.HeadCoachCommand cmd, int index, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
	{
		if (cmd.repeat == 0 && _firedEnemyCmd.Contains(index)) {
			return false;
		}
		_firedEnemyCmd.Add(index);
		return true;
	}

	/// <summary>
	/// Stores side's new defence total and sends the maximum, with an active PARAM_DEFENCE rate, to
	/// the engine.
	/// </summary>
	public void RecalcDefense(USER_SIDE side, float[] stamenDefense, float total, int team)
	{
		_defenseBase[(int)side] = total;
		SetDefenseMax((int)side);
	}

	public bool IsSkillActive(int side)
	{
		return _active[side];
	}

	/// <summary>
	/// 残り時間（秒）。発動していなければ 0
	/// </summary>
	public int GetSkillDurationTime(int side)
	{
		return _active[side] ? _endTime[side] - _nowTime[side] : 0;
	}

	/// <summary>
	/// Adds the consciousness (意識) effects of each coach's team colours whose conditions the
	/// lineup meets to isiki[side, player][slot].
	/// </summary>
	public void ApplyTeamColor(TeamColorType type, LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players, int[,][] isiki)
	{
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		if (LoadTeamColor.Instance == null) {
			return;
		}
		for (int side = 0; side < 2; side++) {
			LdbGame.GamePlayer coach = (side == 0) ? ldbGame.my_coach_player : ldbGame.op_coach_player;
			LdbGame.GamePlayer[] players = (side == 0) ? my_players : op_players;
			if (coach.team_color == null) {
				continue;
			}
			for (int index = 0; index < coach.team_color.Length; index++) {
				if (coach.team_color[index].id <= 0) {
					continue;
				}
				bool ok = (side == 0) ? SBI.SkillManager.IsTeamColorCondition(index)
					: SBI.SkillManager.IsTeamColorCondition(index, ldbGame.op_team_formation, players, coach);
				TeamColorData.Data data = LoadTeamColor.Instance.GetTeamColorInfo(coach.team_color[index].id);
				if (!ok || data == null || data.effects == null) {
					continue;
				}
				foreach (TeamColorData.Effect effect in data.effects) {
					int slot = (int)effect.effectType - (int)TeamColorData.EffectType.CONSCIOUNESS_SHOOT;
					if (slot < 0 || effect.targets == null) {
						continue;
					}
					int target_side = (effect.team == USER_SIDE.ENEMY) ? side ^ 1 : side;
					LdbGame.GamePlayer[] target_players = (target_side == 0) ? my_players : op_players;
					foreach (TeamColorData.Target target in effect.targets) {
						foreach (int i in ListTargets((int)target.effectTarget, target.effectTargetValue, target_players)) {
							isiki[target_side, i][slot] += effect.effectValue;
						}
					}
				}
			}
		}
	}

	private void ApplyEffect(int team, bool on)
	{
		HeadCoachSkillData.Data data = _skill[team];
		int side = _targetSide[team];
		switch (data.effect) {
		case HeadCoachSkillData.Effect.PARAM_OFFENSE:
			foreach (int i in _targetPlayers[team]) {
				_targetArray[team][i].headcoach_offense_up = on ? data.effectValue : 1.0f;
			}
			break;
		case HeadCoachSkillData.Effect.PARAM_DEFENCE:
			if (_defenseBase[side] <= 0.0f) {
				_defenseBase[side] = NativeMatchPlugin.Plugin_GetDefenseValueMax(side) / _defenseRate[side];
			}
			_defenseRate[side] = on ? data.effectValue : 1.0f;
			SetDefenseMax(side);
			break;
		case HeadCoachSkillData.Effect.DF_DAMAGE:
		case HeadCoachSkillData.Effect.DF_RECOVER:
			if (on) {
				// effectValue is a rate of the gauge maximum
				float max = NativeMatchPlugin.Plugin_GetDefenseValueMax(side);
				float value = NativeMatchPlugin.Plugin_GetDefenseValue(side);
				value += ((data.effect == HeadCoachSkillData.Effect.DF_DAMAGE) ? -max : max) * data.effectValue;
				NativeMatchPlugin.Plugin_SetDefenseValue(side, Mathf.Clamp(value, 0.0f, max));
			}
			break;
		}
	}

	private void SetDefenseMax(int side)
	{
		int max = Mathf.RoundToInt(_defenseBase[side] * _defenseRate[side]);
		NativePluginMatchTeam.PluginTeam_SetDefenseValueMax((TEAM_SIDE)side, max);
		if (NativeMatchPlugin.Plugin_GetDefenseValue(side) > max) {
			NativeMatchPlugin.Plugin_SetDefenseValue(side, max);
		}
	}

	/// <summary>
	/// Regular indices (0-10) of players matching a target of HeadCoachSkillData.Target or
	/// TeamColorData.EffectTarget (the two share their numbers); positions come from field_pos.
	/// </summary>
	private static List<int> ListTargets(int target, int value, LdbGame.GamePlayer[] players)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < MatchManager.PLAYER_NUM; i++) {
			int pos = (int)UI_formation_datas.GetPosition(players[i].field_pos.x, players[i].field_pos.y);
			bool hit = false;
			switch ((HeadCoachSkillData.Target)target) {
			case HeadCoachSkillData.Target.POS_FRONT:	hit = pos >= 8; break;
			case HeadCoachSkillData.Target.POS_MIDDLE:	hit = pos >= 4 && pos <= 7; break;
			case HeadCoachSkillData.Target.POS_BACK:	hit = pos >= 1 && pos <= 3; break;
			case HeadCoachSkillData.Target.POS_LSIDE:	hit = pos == 1 || pos == 5 || pos == 8; break;
			case HeadCoachSkillData.Target.POS_RSIDE:	hit = pos == 2 || pos == 6 || pos == 9; break;
			case HeadCoachSkillData.Target.POS_CENTER:	hit = pos == 3 || pos == 4 || pos == 7 || pos == 10; break;
			case HeadCoachSkillData.Target.POS_BSDF:	hit = pos == 1 || pos == 2; break;
			case HeadCoachSkillData.Target.POS_BSMF:	hit = pos == 5 || pos == 6; break;
			case HeadCoachSkillData.Target.POS_BWING:	hit = pos == 8 || pos == 9; break;
			case HeadCoachSkillData.Target.POS_BSIDE:	hit = pos == 1 || pos == 2 || pos == 5 || pos == 6 || pos == 8 || pos == 9; break;
			case HeadCoachSkillData.Target.ALL:
			case HeadCoachSkillData.Target.TEAM:		hit = true; break;
			case HeadCoachSkillData.Target.ATTRIBUTE:
			case HeadCoachSkillData.Target.NATION:
			case HeadCoachSkillData.Target.CLUB:
				PlayerMasterAsset master = PlayerMasterManager.Instance.Get(players[i].player_id);
				if (master == null) {
					break;
				}
				if ((HeadCoachSkillData.Target)target == HeadCoachSkillData.Target.ATTRIBUTE) {
					hit = master.attribute == value;
				} else if ((HeadCoachSkillData.Target)target == HeadCoachSkillData.Target.NATION) {
					hit = master.nationality == value;
				} else {
					hit = SkillData.clubTable != null && SkillData.clubTable.ContainsKey(value) && SkillData.clubTable[value] == master.former_position_team_name;
				}
				break;
			default:					hit = pos == target; break;
			}
			if (hit) {
				list.Add(i);
			}
		}
		return list;
	}
}
