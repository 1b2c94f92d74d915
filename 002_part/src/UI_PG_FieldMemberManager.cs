/*
 * Drives the formation field widget: it finds eleven field slots, five bench slots and an optional
 * coach under its own transform, initialises their UI_PG_FieldMemberController components, places
 * the field slots from normalised positions, and stacks them by height. Init must run first
 * because it fills the member arrays that every other method reads; ResetRenderTexture releases
 * the controllers and empties those arrays again. SetPlayerCondition applies one stage of keyman
 * skill effects to the LdbGame player tables, then copies the resulting conditions onto the icons.
 * Drag, drop, press and click handlers are reached by Unity message name and forward the events as
 * messages to go_root, the receiver passed to Init, or base_object.
 */
using UnityEngine;
using PlayerHensei = seq_pre_game_confirm;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Owns one side's field, bench and coach icons; is_my_team picks which half of the LdbGame tables
/// it reads and which skill stage it runs.
/// </summary>
public class UI_PG_FieldMemberManager : MonoBehaviour
{
	//Debug
	public bool	is_use_skill_effect = true;

	/// <summary>
	/// Screen root: its name selects the resolution mode, the popup buttons and the route for move
	/// and swap messages, and Awake searches it for the SeqBase.
	/// </summary>
	public GameObject	go_root = null;

	/// <summary>
	/// Speech bubble shown next to the drop target highlighted during a drag, and hidden at the
	/// start of every drag-over update.
	/// </summary>
	public GameObject	go_fukidashi = null;

	/// <summary>
	/// Allocated in Init with one entry per bench slot, holding each slot's "PlayerIconCollider"
	/// child, which is switched on only for occupied slots.
	/// </summary>
	private GameObject[]					go_player_collider = null;

	/// <summary>
	/// Found in Awake under go_root; without it, clicking a player opens no detail popup.
	/// </summary>
	private SeqBase sequence_base = null;
	/// <summary>
	/// Skill stage passed to SetPlayerCondition; each value runs a different group of keyman skill
	/// effects before the conditions are copied onto the icons.
	/// </summary>
	public enum E_SKILL_EFFECT_ORDER
	{
		DEFAULT,
		KEYMAN,
		FRIEND,
		BENCH,
		FINISH
			
	}

	/// <summary>
	/// Full field size in local units; the half sizes scale the normalised positions in SetPosition
	/// and bound the drop clamp in OnDropInContainer.
	/// </summary>
	private const float	field_width = 385.0f;
	private const float	field_height = 510.0f;
	private const float	pre_game_field_width = 370.0f;
	private const float	pre_game_field_height = 410.0f;
	/// <summary>
	/// Passed to every controller's Init and ResetRenderTexture.
	/// </summary>
	public string		collider_name = string.Empty;

	/// <summary>
	/// Multiplies grid-snapped coordinates, both in SetPosition and when a drop lands in
	/// OnDropInContainer.
	/// </summary>
	public float		field_width_scale = 1.0f;
	public float		field_height_scale = 1.0f;

	/// <summary>
	/// Receives the press and release forwards; stays null until Init, so those messages are
	/// dropped before then.
	/// </summary>
	private GameObject message_receiver;

	/// <summary>
	/// Depth range for the eleven field sprites: 6 to 16 gives one distinct depth per field slot,
	/// and the top of the range is used for a selected player.
	/// </summary>
	private const int	sp_depth_min = 6;
	private const int	sp_depth_max = 16;

	/// <summary>
	/// Target of the empty-bench click message.
	/// </summary>
	public GameObject base_object = null;

	/// <summary>
	/// Coach slot, looked up and initialised only when Init gets a coach id of zero or more.
	/// </summary>
	private GameObject	go_coach = null;
	private UI_PG_FieldMemberController	coach = null;

	/// <summary>
	/// Field slots are found by the child names "01" to "11", so index n holds the child named n+1
	/// in two digits.
	/// </summary>
	private GameObject[]					go_member = new GameObject[11];
	private UI_PG_FieldMemberController[]	member = new UI_PG_FieldMemberController[11];
	/// <summary>
	/// Bench slots are found under "Bench/Grid" as "B_01" to "B_05".
	/// </summary>
	private GameObject[]					go_bench_member = new GameObject[5];
	private UI_PG_FieldMemberController[]	bench_member = new UI_PG_FieldMemberController[5];

	/// <summary>
	/// Runs before Init, so sequence_base is ready for any click; GetComponentInChildren also
	/// checks go_root itself.
	/// </summary>
	void Awake()
	{
		if (null != go_root) {
			this.sequence_base = this.go_root.GetComponentInChildren<SeqBase> ();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Chooses side 0 (own team) or 1 (opponent) in SetPlayerCondition and which LdbGame arrays it
	/// reads.
	/// </summary>
	private bool is_my_team = true;

	/// <summary>
	/// _player_ids needs an entry for every found field slot, since it is read by slot index 0 to
	/// 10 with no length check, and _player_poses is changed in place. Bench ids beyond the five
	/// found slots are skipped by the null check.
	/// </summary>
	public void Init(GameObject _message_receiver, Vector2[] _player_poses, long[] _player_ids, long[] _bench_player_ids, long	_coach_layer_ids, bool _is_use_master_id = false, bool _is_my_team = true, bool _is_use_marks = false)
	{
		this.message_receiver	= _message_receiver;

		this.is_my_team = _is_my_team;

		// Both pre-game screens initialise their icons in the lower resolution mode unless the
		// game mode is COMPETITION; every other root keeps the double resolution mode.
		bool is_double_res = true;
		if (null != this.go_root) {
			if (this.go_root.name == "ui_pre_game_confirm(Clone)"
				|| this.go_root.name == "ui_pre_game(Clone)"
				) {
				LdbGame game_table = LDBManager.Instance.GetTable<LdbGame> ();
				if (game_table.game_mode != LdbGame.GameMode.COMPETITION) {
					is_double_res = false;
				}
			}
		}
		// A missing child leaves both the object and the controller slot null, and later loops
		// skip null slots.
		for (int loop = 0; loop < 11; ++loop) {

			{
				Transform field_player_tr = this.transform.Find ((loop + 1).ToString ("D2"));
				if (null != field_player_tr) {
					go_member [loop] = field_player_tr.gameObject;
				}
			}

			if (null != go_member [loop]) {
				member [loop] = go_member [loop].GetComponent<UI_PG_FieldMemberController> ();
			}
		}

		// Reallocated on every Init, so colliders found by an earlier call are dropped.
		go_player_collider = new GameObject[5];
		for (int loop = 0; loop < 5; ++loop) {

			{
				Transform field_player_tr = this.transform.Find ("Bench/Grid/B_" + (loop + 1).ToString ("D2"));
				if (null != field_player_tr) {
					go_bench_member [loop] = field_player_tr.gameObject;
				}
			}

			if (null != go_bench_member [loop]) {
				bench_member [loop] = go_bench_member [loop].GetComponent<UI_PG_FieldMemberController> ();
				// Read only when the bench slot's controller exists, and the slot is expected to
				// have a "PlayerIconCollider" child.
				go_player_collider[loop] = bench_member[loop].transform.Find("PlayerIconCollider").gameObject;
			}
		}

		// A negative coach id skips the coach entirely, so coach stays null and ResetRenderTexture
		// ignores it.
		if (_coach_layer_ids >= 0) {
			{
				Transform coach_tr = this.transform.Find ("Coach");
				if (null != coach_tr) {
					go_coach = coach_tr.gameObject;
				}
			}
			if (null != go_coach) {
				coach = go_coach.GetComponent<UI_PG_FieldMemberController> ();
			}

			PlayerIconBase.E_SKILL_EFFECT_TYPE skill = PlayerIconBase.E_SKILL_EFFECT_TYPE.NOT_USE;
			if (null != coach) {
				this.coach.Init (this.gameObject, _coach_layer_ids, this.collider_name, _is_use_master_id, _is_my_team, _is_use_marks, skill, is_double_res);
			}
		}

		// All icons start with NOT_USE; skill effects reach them later only as conditions, through
		// SetPlayerCondition.
		for (int loop = 0; loop < 11; ++loop) {
			PlayerIconBase.E_SKILL_EFFECT_TYPE skill = PlayerIconBase.E_SKILL_EFFECT_TYPE.NOT_USE;
			if (null != member [loop]) {
				member [loop].Init (this.gameObject, _player_ids [loop], this.collider_name, _is_use_master_id, _is_my_team, _is_use_marks, skill, is_double_res);
			}
		}
		for (int loop = 0; loop < _bench_player_ids.Length; ++loop) {
			PlayerIconBase.E_SKILL_EFFECT_TYPE skill = PlayerIconBase.E_SKILL_EFFECT_TYPE.NOT_USE;
			// A bench id of zero or less marks an empty slot: its collider is hidden so it can't
			// be grabbed, but the controller is still initialised with that id.
			if (_bench_player_ids[loop] > 0) {
				if (null != bench_member [loop]) {
					if (null != go_player_collider [loop]) {
						go_player_collider [loop].SetActive (true);
					}
					bench_member [loop].Init (this.gameObject, _bench_player_ids [loop], this.collider_name, _is_use_master_id,_is_my_team, _is_use_marks, skill, is_double_res);
				}
			} else {
				if (null != bench_member [loop]) {
					if (null != go_player_collider [loop]) {
						go_player_collider [loop].SetActive (false);
					}
					bench_member [loop].Init (this.gameObject, _bench_player_ids [loop], this.collider_name, _is_use_master_id, _is_my_team, _is_use_marks, skill, is_double_res);
				}
			}
		}

		// Slot 0 always goes to this fixed normalised position whatever the caller sent, and the
		// caller's array sees the change.
		_player_poses[0] = new Vector2 (0.0f, -0.8627451f);

		// Positions must be final before ReSetPriority, because the draw order is worked out from
		// each slot's local y.
		SetPosition (_player_poses);

		this.ReSetPriority ();
	}

	/// <summary>
	/// Releases each controller's render texture and then nulls the reference, so later calls skip
	/// those slots until Init runs again.
	/// </summary>
	public void ResetRenderTexture()
	{
		if (null != coach) {
			coach.ResetRenderTexture (this.collider_name);
			coach = null;
		}

		for (int loop = 0; loop < member.Length; ++loop) {
			if (null != member [loop]) {
				member [loop].ResetRenderTexture (this.collider_name);
				member [loop] = null;
			}
		}

		for (int loop = 0; loop < bench_member.Length; ++loop) {
			if (null != bench_member [loop]) {
				bench_member [loop].ResetRenderTexture (this.collider_name);
				bench_member [loop] = null;
			}
		}
	}

	/// <summary>
	/// Returns the condition boost for a special player only when a Collection event is active, the
	/// mode is CUP and the current area is the event collection area; otherwise, or with no
	/// LDBManager, it returns 0.
	/// </summary>
	private int GetSpecialPlayerConditionUpValue(int _player_master_id)
	{
		if (null == LDBManager.Instance) {
			return 0;
		}
		LdbGame game_table = LDBManager.Instance.GetTable<LdbGame>();
		LdbEvent event_table = LDBManager.Instance.GetTable<LdbEvent>();

		int up_value = 0;
		if (event_table.IsActiveEvent(LdbEvent.Event_Type.Collection)  
			&& game_table.game_mode == LdbGame.GameMode.CUP
			&& game_table.IsEventCollectionArea()
			) {

			LdbEventCollection event_table_collection = LDBManager.Instance.GetTable<LdbEventCollection>();
			if (event_table_collection.IsSpecialPlayer(_player_master_id)) {
				up_value = game_table.SpecialConditionUp(_player_master_id);
			}
		}

		return up_value;
	}

	/// <summary>
	/// Applies the special player boost straight to the stored conditions of side 0 (own) or side 1
	/// (opponent) players.
	/// </summary>
	private void SetSpecialPlayerCondition(int _side)
	{
		if (null == LDBManager.Instance) {
			return;
		}
		LdbGame game_table = LDBManager.Instance.GetTable<LdbGame>();

		LdbGame.GamePlayer[] game_players = _side == 0 ? game_table.my_players : game_table.op_players;	//元の特殊状態	

		for (int loop = 0; loop < game_players.Length; ++loop) {
			int up_value = GetSpecialPlayerConditionUpValue(game_players[loop].player_id);
			if (up_value != 0) {
				// Lowering the enum value moves a player toward VeryGood: with a boost of 2, a
				// stored value of 1 becomes -1, which the next check pins to VeryGood.
				game_players[loop].condition -= up_value;
				// Keeps the result inside the VeryGood to VeryBad range.
				if (game_players[loop].condition < 0) {
					game_players[loop].condition = MatchPlayerCondition.Condition.VeryGood;
				} else if (game_players[loop].condition > MatchPlayerCondition.Condition.VeryBad) {
					game_players[loop].condition = MatchPlayerCondition.Condition.VeryBad;
				}
			}
		}
	}

	/// <summary>
	/// Each call runs one skill stage on the shared LdbGame tables, then rebuilds this side's field
	/// conditions from conditionByKeyman and pushes them to the icons; bench icons get their stored
	/// condition unchanged.
	/// </summary>
	public void SetPlayerCondition(E_SKILL_EFFECT_ORDER _order)
	{
		int target_team = -1;									//-1:スキル無効, 0:プレイヤー, 1:対戦相手
		int side = this.is_my_team ? 0 : 1;									//0:プレイヤー, 1:対戦相手
		int skill_num = -1;
		// Index 0 is the player's reduce and counter data, index 1 the opponent's; the
		// opponent-targeting effects in DEFAULT use index 1.
		int[] default_reduce_skill_id = new int[2];
		float[] default_reduce_rate = new float[2];
		SkillManager.EffectKeymanSkillReduce(out default_reduce_skill_id[0], out default_reduce_skill_id[1], out default_reduce_rate[0], out default_reduce_rate[1]);
		int[] counter_skill_id = new int[2];
		float[] counter_rate= new float[2];
		SkillManager.EffectKeymanSkillCounter(out counter_skill_id[0], out counter_skill_id[1], out counter_rate[0], out counter_rate[1]);

		// The Effect calls below take these table arrays as arguments, and the loops at the end
		// read the same arrays back.
		LdbGame game_table = LDBManager.Instance.GetTable<LdbGame>();
		switch(_order) {
		// For the own team this stage only reapplies the special player boost. For the opponent it
		// runs the player's bench, friend and keyman skills, in that order, that target team 1,
		// with the reduce and counter arguments.
		case E_SKILL_EFFECT_ORDER.DEFAULT:
			if (this.is_my_team) {
				//After中以外はコンディションをデフォルトに戻す
				this.SetSpecialPlayerCondition (0);
			} else {
				//ベンチキーマンスキル発動
				skill_num = SkillManager.GetKeymanSkillEffectNum (SkillManager.GetBenchKeymanSkillID (0));
				// Each effect slot is checked on its own, so a skill with several effects may hit
				// the opponent with only some of them.
				for (int loop = 0; loop < skill_num; ++loop) {
					target_team = SkillManager.GetBenchKeymanSkillTargetTeam (0, loop);
					if (target_team == 1) {
						// Each effect runs twice, once on the field arrays and once on the bench
						// arrays.
						SkillManager.EffectBenchKeymanSkill (0, loop, game_table.my_players, game_table.op_players, true, default_reduce_skill_id [1], default_reduce_rate [1], counter_skill_id[1], counter_rate[1]);
						SkillManager.EffectBenchKeymanSkill (0, loop, game_table.my_bench_players, game_table.op_bench_players, true, default_reduce_skill_id [1], default_reduce_rate [1], counter_skill_id[1], counter_rate[1]);
					}
				}

				//味方キーマンスキル発動
				skill_num = SkillManager.GetKeymanSkillEffectNum (SkillManager.GetFriendKeymanSkillID (0));
				for (int loop = 0; loop < skill_num; ++loop) {
					target_team = SkillManager.GetFriendKeymanSkillTargetTeam (0, loop);
					if (target_team == 1) {
						SkillManager.EffectFriendKeymanSkill (0, loop, game_table.my_players, game_table.op_players, true, default_reduce_skill_id [1], default_reduce_rate [1], counter_skill_id[1], counter_rate[1]);
						SkillManager.EffectFriendKeymanSkill (0, loop, game_table.my_bench_players, game_table.op_bench_players, true, default_reduce_skill_id [1], default_reduce_rate [1], counter_skill_id[1], counter_rate[1]);
					}
				}

				//キーマンスキル発動
				skill_num = SkillManager.GetKeymanSkillEffectNum (SkillManager.GetKeymanSkillID (0));
				for (int loop = 0; loop < skill_num; ++loop) {
					target_team = SkillManager.GetKeymanSkillTargetTeam (0, loop);
					if (target_team == 1) {
						SkillManager.EffectKeymanSkill (0, loop, game_table.my_players, game_table.op_players, true, default_reduce_skill_id[1], default_reduce_rate[1], counter_skill_id[1], counter_rate[1]);
						SkillManager.EffectKeymanSkill (0, loop, game_table.my_bench_players, game_table.op_bench_players, true, default_reduce_skill_id[1], default_reduce_rate[1], counter_skill_id[1], counter_rate[1]);
					}
				}
			}
			break;
		// Runs this side's keyman skill effects that target team 0.
		case E_SKILL_EFFECT_ORDER.KEYMAN:
			//キーマンスキル発動
			skill_num = SkillManager.GetKeymanSkillEffectNum( SkillManager.GetKeymanSkillID(side) );
			// Zero effects leaves the loop body unused, so nothing is applied.
			for (int loop = 0; loop < skill_num; ++loop) {
				target_team = SkillManager.GetKeymanSkillTargetTeam (side, loop);
				if (target_team == 0) {
					SkillManager.EffectKeymanSkill (side, loop, game_table.my_players, game_table.op_players);
					SkillManager.EffectKeymanSkill (side, loop, game_table.my_bench_players, game_table.op_bench_players);
				}
			}

			//追加キーマンスキル発動
			if (game_table.game_mode == LdbGame.GameMode.ARENA && side == 0) {
				// Arena extras apply only to side 0: the profit list is read first, then the
				// unprofit list. With 2 profit and 1 unprofit entries the array has length 3, and
				// index 2 reads unprofit entry 0.
				LdbArena arena = LDBManager.Instance.GetTable<LdbArena> ();
				int[] add_condition_skill_id = new int[arena.NextMatch.add_conds_profit.Count + arena.NextMatch.add_conds_unprofit.Count];
				for (int loop = 0; loop < arena.NextMatch.add_conds_profit.Count + arena.NextMatch.add_conds_unprofit.Count; ++loop) {
					if (loop < arena.NextMatch.add_conds_profit.Count) {
						add_condition_skill_id [loop] = arena.NextMatch.add_conds_profit [loop].skill_id;
					} else {
						add_condition_skill_id [loop] = arena.NextMatch.add_conds_unprofit [loop - arena.NextMatch.add_conds_profit.Count].skill_id;
					}
				}
				// Each extra skill goes through EffectAdditionalKeymanSkill with side 0 and -1, on
				// the field arrays and then the bench arrays.
				for (int loop = 0; loop < add_condition_skill_id.Length; ++loop) {
					SkillManager.EffectAdditionalKeymanSkill (0, -1, add_condition_skill_id [loop], game_table.my_players, game_table.op_players);
					SkillManager.EffectAdditionalKeymanSkill (0, -1, add_condition_skill_id [loop], game_table.my_bench_players, game_table.op_bench_players);
				}
			}
			break;
		// Same pattern as KEYMAN, for the friend keyman skill.
		case E_SKILL_EFFECT_ORDER.FRIEND:
			//味方キーマンスキル発動
			skill_num = SkillManager.GetKeymanSkillEffectNum( SkillManager.GetFriendKeymanSkillID(side) );
			for (int loop = 0; loop < skill_num; ++loop) {
				target_team = SkillManager.GetFriendKeymanSkillTargetTeam (side, loop);
				if (target_team == 0) {
					SkillManager.EffectFriendKeymanSkill (side, loop, game_table.my_players, game_table.op_players);
					SkillManager.EffectFriendKeymanSkill (side, loop, game_table.my_bench_players, game_table.op_bench_players);
				}
			}
			break;
		// Same pattern as KEYMAN, for the bench keyman skill.
		case E_SKILL_EFFECT_ORDER.BENCH:
			//ベンチキーマンスキル発動
			skill_num = SkillManager.GetKeymanSkillEffectNum( SkillManager.GetBenchKeymanSkillID(side) );
			for (int loop = 0; loop < skill_num; ++loop) {
				target_team = SkillManager.GetBenchKeymanSkillTargetTeam (side, loop);
				if (target_team == 0) {
					SkillManager.EffectBenchKeymanSkill (side, loop, game_table.my_players, game_table.op_players);
					SkillManager.EffectBenchKeymanSkill (side, loop, game_table.my_bench_players, game_table.op_bench_players);
				}
			}
			break;
		// Only the own-team manager acts here: it runs side 1's bench, friend and keyman effects
		// that target team 1, and for each one calls with null arrays before the field and bench
		// arrays.
		case E_SKILL_EFFECT_ORDER.FINISH:
			if (this.is_my_team) {
				//終了後はベンチが自チーム
				//ベンチキーマンスキル発動
				skill_num = SkillManager.GetKeymanSkillEffectNum (SkillManager.GetBenchKeymanSkillID (side + 1));
				for (int loop = 0; loop < skill_num; ++loop) {
					target_team = SkillManager.GetBenchKeymanSkillTargetTeam (side + 1, loop);
					if (target_team == 1) {
						// The null-array call comes first for every matching effect, before the
						// two table calls.
						SkillManager.EffectBenchKeymanSkill (side + 1, loop, null, null);
						SkillManager.EffectBenchKeymanSkill (side + 1, loop, game_table.my_players, game_table.op_players);
						SkillManager.EffectBenchKeymanSkill (side + 1, loop, game_table.my_bench_players, game_table.op_bench_players);
					}
				}

				//味方キーマンスキル発動
				skill_num = SkillManager.GetKeymanSkillEffectNum (SkillManager.GetFriendKeymanSkillID (side + 1));
				for (int loop = 0; loop < skill_num; ++loop) {
					target_team = SkillManager.GetFriendKeymanSkillTargetTeam (side + 1, loop);
					if (target_team == 1) {
						SkillManager.EffectFriendKeymanSkill (side + 1, loop, null, null);
						SkillManager.EffectFriendKeymanSkill (side + 1, loop, game_table.my_players, game_table.op_players);
						SkillManager.EffectFriendKeymanSkill (side + 1, loop, game_table.my_bench_players, game_table.op_bench_players);
					}
				}

				//キーマンスキル発動
				skill_num = SkillManager.GetKeymanSkillEffectNum (SkillManager.GetKeymanSkillID (side + 1));
				for (int loop = 0; loop < skill_num; ++loop) {
					target_team = SkillManager.GetKeymanSkillTargetTeam (side + 1, loop);
					if (target_team == 1) {
						SkillManager.EffectKeymanSkill (side + 1, loop, null, null);
						SkillManager.EffectKeymanSkill (side + 1, loop, game_table.my_players, game_table.op_players);
						SkillManager.EffectKeymanSkill (side + 1, loop, game_table.my_bench_players, game_table.op_bench_players);
					}
				}
			}
			break;

		}

		//スキル反映後のMatchPlayer取得
		LdbGame.GamePlayer[] game_players = !this.is_my_team ? game_table.op_players : game_table.my_players;	//スキル適用後の状態	
		// Both arrays are the post-skill tables for this manager's side, read after the stage
		// above has changed them.
		LdbGame.GamePlayer[] game_bench_players = !this.is_my_team ? game_table.op_bench_players : game_table.my_bench_players;	//スキル適用後の状態	

		//コンディションセット
		for (int loop = 0; loop < member.Length; ++loop) {
			// Indexes game_players by field slot, so the table needs an entry for every found
			// slot.
			if (null != member [loop]) {
				// The condition is rebuilt from the keyman result each time, so anything set
				// earlier is overwritten. For example, conditionByKeyman 0 gives enum value 2, and
				// 3 gives -1, which the clamp below turns into VeryGood.
				game_players[loop].condition = (MatchPlayerCondition.Condition)(2 - (int)game_players[loop].conditionByKeyman);
				// The special player boost is added only in the own team's DEFAULT stage, so it
				// doesn't remain in the other stages.
				if (this.is_my_team && _order == E_SKILL_EFFECT_ORDER.DEFAULT) {
					game_players[loop].condition -= GetSpecialPlayerConditionUpValue(game_players[loop].player_id);
				}
				// Same clamp to the VeryGood to VeryBad range as in SetSpecialPlayerCondition.
				if (game_players[loop].condition < 0) {
					game_players[loop].condition = MatchPlayerCondition.Condition.VeryGood;
				} else if (game_players[loop].condition > MatchPlayerCondition.Condition.VeryBad) {
					game_players[loop].condition = MatchPlayerCondition.Condition.VeryBad;
				}

				MatchPlayerCondition.Condition condition = game_players[loop].condition;
				member [loop].SetPlayerCondition (condition);
			}
		}

		//ベンチプレイヤーは選手デフォルトのコンディションセット
		for (int loop = 0; loop < game_bench_players.Length; ++loop) {
			// The loop is bounded by the table length, not the five slots; occupied entries with a
			// player_mng_id above zero get their stored condition, and the others keep their
			// current icon state.
			if (null != bench_member [loop]) {
				if (game_bench_players.Length > 0 && game_bench_players[loop].player_mng_id > 0) {
					MatchPlayerCondition.Condition condition = game_bench_players[loop].condition;
					bench_member [loop].SetPlayerCondition (condition);
				}
			}
		}
	}
	
	/// <summary>
	/// Turns normalised coordinates into local positions by scaling with the half field size; in
	/// double resolution mode the result is then snapped by AdjustGrid and scaled by the field
	/// scales.
	/// </summary>
	public void SetPosition(Vector2[] _player_poses)
	{
		bool is_double_res = true;
		// Normal field: half sizes 192.5 by 255, so a pose of (0.5, -1) lands at (96.25, -255)
		// before snapping.
		float width = (field_width / 2.0f);
		float height = (field_height / 2.0f);
		// Only this root name uses the 185 by 205 half sizes and skips grid snapping, whatever the
		// game mode.
		if (null != this.go_root && this.go_root.name == "ui_pre_game(Clone)") {
			is_double_res = false;
			width = 370.0f/2.0f;
			height = 410.0f/2.0f;
		}

		// Only x and y are changed; the existing z is kept until ReSetPriority sets it.
		for (int loop = 0; loop < 11; ++loop) {
			if (null != go_member [loop]) {
				Vector3	member_pos = this.go_member [loop].transform.localPosition;
				member_pos.x = _player_poses [loop].x * width;
				member_pos.y = _player_poses [loop].y * height;
				if (is_double_res) {
					Vector2 adjust_club_grid_pos = UI_formation_datas.AdjustGrid (member_pos);
					member_pos.x = adjust_club_grid_pos.x * this.field_width_scale;
					member_pos.y = adjust_club_grid_pos.y * this.field_height_scale;
				}
				this.go_member [loop].transform.localPosition = member_pos;
			}
		}
	}

	/// <summary>
	/// Stacks the field slots by height: the lowest slot on screen gets the highest sprite depth
	/// and the z nearest the camera, so lower players draw over higher ones.
	/// </summary>
	public void ReSetPriority()
	{
		// Keyed by slot index, so each slot keeps its identity through the sort.
		Dictionary<int,float>	ys = new Dictionary<int, float>();
		for (int loop = 0; loop < go_member.Length; ++loop) {
			if (null != go_member[loop]) {
				ys[loop] = go_member[loop].transform.localPosition.y;
			}
		}

		List<KeyValuePair<int,float>> list = new List<KeyValuePair<int, float>>(ys);
		// The comparer orders by descending y, and the Reverse below leaves the list ascending,
		// lowest slot first.
		list.Sort((kvp1, kvp2) =>
		          {
			if (0 > kvp2.Value - kvp1.Value) {
				return -1;
			}else if(0 < kvp2.Value - kvp1.Value){
				return 1;
			}
			return 0;
		});
		list.Reverse();

		UISprite sprite;
		// With 11 slots, loop 0 (lowest y) gets depth 16 and z -1.0, and loop 10 (highest y) gets
		// depth 6 and z 0, filling the sp_depth range exactly.
		for (int loop = 0; loop < list.Count; ++loop) {
			if (null != go_member[list[loop].Key]) {
				sprite = (null == member[list[loop].Key].go_render_tex_sprite) ? null : member[list[loop].Key].go_render_tex_sprite.GetComponent<UISprite>();
				if (null != sprite) {
					sprite.depth = list.Count-1-loop + sp_depth_min;		//0,1,2,3,4 +6
				}

				Vector3 pos;
				pos = go_member[list[loop].Key].transform.localPosition;
				// z follows the same rank as depth, so the order in 3D agrees with the sprite
				// order.
				pos.z = (list.Count-1-loop) * -0.1f;							//0.0,-0.1,-0.2,-0.3,-0.4
				go_member[list[loop].Key].transform.localPosition = pos;
			}
		}
	}

	/// <summary>
	/// Lifts one field slot to the top depth and shifts the slots above its old depth down by one,
	/// so the depths stay in one unbroken run.
	/// </summary>
	public void ReSetPriority(int _field_player_index) {
		// Indexes outside 0 to 10 are ignored.
		if (0 > _field_player_index || 11 <= _field_player_index) {
			return;
		}

		GameObject sprite_go = member[_field_player_index].go_render_tex_sprite;
		if( null != sprite_go){
			UISprite sprite = sprite_go.GetComponent<UISprite>();
			if (null != sprite) {
				// The selected sprite's current depth is the pivot: at 10, sprites at 11 to 16
				// move to 10 to 15 and the selected one moves to 16.
				int		min_depth = sprite.depth;

				// Every field controller is read here, with no null slot check.
				foreach (UI_PG_FieldMemberController _member in this.member) {
					GameObject element_sprite_go = _member.go_render_tex_sprite;
					if (null != element_sprite_go) {
						UISprite element_sprite = element_sprite_go.GetComponent<UISprite> ();
						if (null != element_sprite) {

							// Matched by depth value, so any sprite at the pivot depth is raised
							// to 16 and given z -1.0.
							if (min_depth == element_sprite.depth) {		//自分の順位を最大にする
								element_sprite.depth = sp_depth_max;
								Vector3 pos;
								pos = _member.transform.localPosition;
								pos.z = -1.0f;
								_member.transform.localPosition = pos;
							} else if (min_depth < element_sprite.depth) {	//自分との大小関係を考慮して他の順位を1つづつ小さくする
								// Sprites below the pivot keep their depth and z.
								element_sprite.depth--;

								Vector3 pos;
								pos = _member.transform.localPosition;
								// z is recomputed from the new depth, so depth 6 gives 0 and depth
								// 15 gives -0.9.
								pos.z = (element_sprite.depth - sp_depth_min) * -0.1f;
								_member.transform.localPosition = pos;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// マークをリセットします
	/// </summary>
	public void ResetMarks() {
		// 11人のフィールドプレイヤーのマーク情報をリセットします
		for (int i = 0; i < 11; i++) {
			// Empty slots are skipped.
			if (null != this.member[i]) {
				this.member[i].ResetMark();
			}
		}
	}

	/// <summary>
	/// ドラッグ中のエフェクトをセット
	/// </summary>
	public void SetDragOverEffect(PlayerIconDDManager.E_PLACE _place)
	{
		// The bubble is hidden first and shown again only if one of the helpers highlights a slot.
		if (null != this.go_fukidashi) {
			this.go_fukidashi.SetActive (false);
		}

		// Places 0 to 10 go to the field helper and 16 to 20 to the bench helper; other values are
		// ignored, except NONE.
		if (0 <= (int)_place && (int)_place < 11) {
			this.DragOverMemberEffect (_place);
		} else if (16 <= (int)_place && (int)_place < 21) {
			this.DragOverBenchMemberEffect (_place);
		} else if(_place == PlayerIconDDManager.E_PLACE.NONE){
			// NONE runs both helpers, so field and bench slots are set again together.
			this.DragOverMemberEffect (_place);
			this.DragOverBenchMemberEffect (_place);
		}
	}

	/// <summary>
	/// Highlights the slot at the place minus FIELD_START with the bubble and clears the drop
	/// effect on every other field slot.
	/// </summary>
	private void DragOverMemberEffect(PlayerIconDDManager.E_PLACE _place)
	{
		for (int i = 0; i < 11; ++i) {
			if (null != member [i]) {
				// The slot at index i is the target when i plus FIELD_START equals the place.
				if (i == Convert.ToInt32 (_place) - Convert.ToInt32 (PlayerIconDDManager.E_PLACE.FIELD_START)) {
					member [i].ShowDropEffect (true, this.go_fukidashi);
				} else {
					member [i].ShowDropEffect (false, null);
				}
			}
		}
	}

	/// <summary>
	/// Same as the field helper for the bench, with FRIEND_END as the base, so the target slot is
	/// the place minus FRIEND_END.
	/// </summary>
	private void DragOverBenchMemberEffect(PlayerIconDDManager.E_PLACE _place)
	{
		for (int i = 0; i < this.go_bench_member.Length; ++i) {
			if (null != bench_member [i]) {
				// A place whose offset is outside 0 to 4 matches no slot, and every bench slot is
				// cleared.
				if (i == Convert.ToInt32 (_place) - Convert.ToInt32 (PlayerIconDDManager.E_PLACE.FRIEND_END)) {
					bench_member [i].ShowDropEffect (true, this.go_fukidashi);
				} else {
					bench_member [i].ShowDropEffect (false, null);
				}
			}
		}
	}

	/// <summary>
	/// プレイヤーが押された
	/// </summary>
	/// <param name="_player_id">Player identifier.</param>
	private void OnClickPLayerIcon(long _player_id)
	{
		// アニメーション中は選択できない
		if (SequenceManager.Instance.IsChanging()) {
			// Clicks during a scene change are ignored.
			return;
		}

		// 現在プレイヤー詳細が出ていなければ
		if (seq_player_detail_popup.IsOpen == 0) {
			// The popup opens only when go_root and sequence_base are both set. Afterwards, if no
			// popup was already open, the clicked player's slot is raised with ReSetPriority, even
			// when no popup opened; an unknown number outside 0 to 10 is ignored there.
			GameObject go_popup_new = null;
			string go_root_name = string.Empty;
			// The popup is opened through the screen's SeqBase.
			if (null != go_root && null != this.sequence_base) {
				// 親の編成画面からプレイヤー詳細を表示。
				go_popup_new = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, 0.0f), this.sequence_base);
				go_root_name = go_root.name;
			}

			// The button layout depends on the root screen: on the formation screen, a head coach
			// gets the coach-select layout, a studying-abroad player the two-button layout, and
			// others THREE_BUTTON.
			if (null != go_popup_new) {
				// The detail category is MYSTAFF for the player's own players and RIVAL for
				// others.
				seq_player_detail_popup.E_PLAYER_CATEGORY category = UI_get_comm_datas.IsMyPlayer (_player_id) ? seq_player_detail_popup.E_PLAYER_CATEGORY.MYSTAFF : seq_player_detail_popup.E_PLAYER_CATEGORY.RIVAL;
				var spdp = go_popup_new.GetComponent<seq_player_detail_popup> ();
				spdp.player_mng_id_work = _player_id;
				// The name match accepts the root with or without the "(Clone)" suffix.
				if (!string.IsNullOrEmpty (go_root_name)
				    && (go_root_name.CompareTo ("ui_player_hensei(Clone)") == 0 || go_root_name.CompareTo ("ui_player_hensei") == 0)) {
					if (null != spdp) {
						if (hco_select_TeamPanel.IsHeadCoach (_player_id)) {
							spdp.Init (
								_player_id,
								UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_HCOSENTAKU,
								category
							);
						} else {
							LdbStudyAbroad studyabroad_table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
							bool is_studying_player = studyabroad_table.IsStudyingPlayer(_player_id);
							if (is_studying_player) {
								spdp.Init (_player_id, UI_PDP_ButtonsController.MODE.TWO_BUTTON_TOUROKU, category);
							} else {
								spdp.Init (_player_id, UI_PDP_ButtonsController.MODE.THREE_BUTTON, category);
							}
						}
					}
					// sequence_base is cast to the formation sequence type before
					// CancelDefAttrChangeEffect is called.
					if (null != this.sequence_base) {
						(this.sequence_base as PlayerHensei).CancelDefAttrChangeEffect ();
					}
				} else if (!string.IsNullOrEmpty (go_root_name)) {
					// The top screen follows the formation screen's rules, except that ordinary
					// players get THREE_BUTTON_IKUSEI_TOUROKU.
					if (go_root_name.CompareTo ("ui_player_top(Clone)") == 0 || go_root_name.CompareTo ("ui_player_top") == 0) {
						if (null != spdp) {
							if (hco_select_TeamPanel.IsHeadCoach (_player_id)) {
								spdp.Init (
									_player_id,
									UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_HCOSENTAKU,
									category
								);
							} else {
								LdbStudyAbroad studyabroad_table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
								bool is_studying_player = studyabroad_table.IsStudyingPlayer(_player_id);
								if (is_studying_player) {
									spdp.Init (_player_id, UI_PDP_ButtonsController.MODE.TWO_BUTTON_TOUROKU, category);
								} else {
									spdp.Init (_player_id, UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_TOUROKU, category);
								}
							}
						}
					} else {
						// Any other named root gets the one-button layout.
						if (null != spdp) {
							spdp.Init (_player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, category);
						}
					}
				} else {
					// An empty root name also gets the one-button layout.
					if (null != spdp) {
						spdp.Init (_player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, category);
					}
				}
			}
			// ポップアップで画像キャッシュをクリアするので優先度を戻す。
			this.ReSetPriority (UI_get_comm_datas.GetMyPlayerNumber (_player_id));
		}
	}

	
	/// <summary>
	/// 配置換え
	/// </summary>
	/// <param name="_gos">0:ドラッグ中のオブジェクト,1:ドロップ先のオブジェクト </param>
	private void OnDropInContainer(GameObject[] _gos)
	{
		// Index 0 is the dragged object and index 1 the drop target; both entries must be present.
		if (null != _gos) {
			// The dragged object's local position is its offset from the target.
			Vector3 pos = _gos [1].transform.localPosition;
			Vector3 offset = _gos [0].transform.localPosition;
			float width = field_width;
			float height = field_height;

			// Normalised with the full field size: an offset of (96.25, -127.5) becomes (0.5,
			// -0.5).
			Vector3 pre_offset = offset;
			pre_offset.z = 0.0f;
			pre_offset.x = pre_offset.x / (width / 2.0f);
			pre_offset.y = pre_offset.y / (height / 2.0f);

			// The target moves by the offset and the dragged object returns to local (0, 0), so
			// the icon ends up at the new spot.
			pos.x += offset.x;
			pos.y += offset.y;
			offset.x = 0.0f;
			offset.y = 0.0f;
			_gos [0].transform.localPosition = offset;

			Vector3 grid_pos = pos;
			// Keeps the target 20 units inside the field edges: x between -172.5 and 172.5, y
			// between -235 and 235.
			grid_pos.x = Mathf.Clamp (grid_pos.x, -1.0f * (width / 2.0f - 20), (width / 2.0f - 20));
			grid_pos.y = Mathf.Clamp (grid_pos.y, -1.0f * (height / 2.0f - 20), (height / 2.0f - 20));


			// Snapped and scaled the same way as in SetPosition's double resolution path.
			Vector2 adjust_club_grid_pos = UI_formation_datas.AdjustGrid (grid_pos);
			grid_pos.x = adjust_club_grid_pos.x * this.field_width_scale;
			grid_pos.y = adjust_club_grid_pos.y * this.field_height_scale;

			// pos is reused to carry the snapped spot back in normalised units for the message.
			pos.x = (grid_pos.x / (width / 2.0f));
			pos.y = (grid_pos.y / (height / 2.0f));

			// The target is moved to the snapped spot, while the message below reports the
			// normalised one.
			_gos [1].transform.localPosition = grid_pos;
			// go_root's OnMoveFieldPlayer handler gets the moved object, the drag offset, the
			// normalised position and "in".
			Hashtable	hash = new Hashtable();
			hash.Add("game_object", _gos[1]);
			hash.Add("offset", pre_offset);
			hash.Add("position", pos);
			hash.Add("in_or_out", "in");
			if (null != go_root) 
			{
				go_root.SendMessage("OnMoveFieldPlayer", hash);
			}
		}
	}

	/// <summary>
	/// フィールドから外れる配置換え
	/// </summary>
	/// <param name="_go">配置換えするオブジェクト</param>
	private void OnDropExtContainer(GameObject _go)
	{
		// For a drop outside the field only the object and "out" are sent, with no position.
		if (null != _go) {
			Hashtable	hash = new Hashtable();
			hash.Add("game_object", _go);
			hash.Add("in_or_out", "out");
			if (null != go_root) 
			{
				go_root.SendMessage("OnMoveFieldPlayer", hash);
			}
		}
	}

	/// <summary>
	/// プレイヤー入れ替え
	/// </summary>
	/// <param name="_gos">0:ドラッグ中のオブジェクト,1:ドロップ先のオブジェクト </param>
	private void OnDropPLayerIcon(GameObject[] _gos)
	{
		// The dragged and target objects go to go_root unchanged, in the same order as in
		// OnDropInContainer.
		if (null != go_root) {
			go_root.SendMessage ("OnChangePlayers", _gos);
		}
	}

	private void OnStartDrag(long _player_id)
	{

	}

	private void OnStopDrag()
	{
	}

	/// <summary>
	/// プレイヤーを押した時の処理
	/// </summary>
	private void OnPressIcon(long _player_id)
	{
		// Forwards the pressed player id to the receiver set in Init.
		if (null != this.message_receiver) {
			this.message_receiver.SendMessage ("OnStartPlayerIconDrag", _player_id);
		}
	}

	/// <summary>
	/// プレイヤーを押し始めた時の処理
	/// </summary>
	private void OnPressIconStart(UI_formation_datas.E_AREA _area)
	{
		// Forwards the area that the press started in to the receiver.
		if (null != this.message_receiver) {
			this.message_receiver.SendMessage ("GetAreaNow", _area);
		}
	}

	/// <summary>
	/// ドラッグしたプレイヤーを離した時の処理
	/// </summary>
	private void OnReleaseIcon()
	{
		// Sends no argument, so the receiver ends whatever drag it is tracking.
		if (null != this.message_receiver) {
			this.message_receiver.SendMessage ("OnStopPlayerIconDrag");
		}
	}

	/// <summary>
	/// ベンチ枠が押された
	/// </summary>
	private void OnClickEmptyBench()
	{
		// Sent to base_object rather than to the Init receiver.
		if (null != base_object) {
			this.base_object.SendMessage("SequenceTourokuBenchTab");
		}
	}
}
