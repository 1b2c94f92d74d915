/*
 * Sets up a type-C player icon: at Start it records its icon type, and on initialization it sets a
 * scale, switches on the level, cost, nationality, team, studied and skill-name elements, runs the
 * base setup, and then fills each element for the given player id.
 */
using UnityEngine;

public class PlayerIconC : PlayerIconSwitchInfoController {

	private const float icon_scale = 1.420f;

	protected override void Start(){
		// Assigned before base.Start runs, so the base start-up sees type C.
		icon_type = PlayerIconManager.E_ICON_TYPE.C;
		base.Start();
	}
	
	protected override void Update(){
		base.Update();
	}

	public override void Init(long _player_id, bool _is_use_ofence_defence, bool _is_use_favorite_lock_icon = false, float _pos_z = 0.0f, bool _is_master_id = false, bool _is_my_team = true, bool _is_use_marks = false, bool _is_use_render_texture = false, int _level = -1, int _param_bonus_value = -1, bool _show_special_bonus_rate = true){
		// Set before base.Init so the base setup runs with this icon's size.
		scale = icon_scale;

		// The visibility switches come before base.Init, and the Set calls after it, so the data
		// lands on the elements the base has prepared.
		ShowLevel(true);
		ShowCost(true);
		ShowNationarity(true);
		ShowTeam(true);
		ShowStudied(true);
		ShowSkillName(true);

		base.Init(_player_id, _is_use_ofence_defence, _is_use_favorite_lock_icon, _pos_z, _is_master_id, _is_my_team, _is_use_marks, _is_use_render_texture, _level, _param_bonus_value, _show_special_bonus_rate);
		
		SetPlayerName(_player_id);
		SetPlayerLevel(_player_id);
		SetPlayerReality(_player_id);
		SetFavoriteLock(_player_id);
		SetPlayerNationality(_player_id);
		SetPlayerTeam(_player_id);
		SetPlayerStudied(_player_id);
		SetPlayerCost(_player_id);
		SetPlayerSkillName(_player_id);
	}

	public void InitWithScale(long _player_id, bool _is_use_ofence_defence, bool _is_use_favorite_lock_icon = false, float _pos_z = 0.0f, bool _is_master_id = false, bool _is_my_team = true, bool _is_use_marks = false , bool _is_use_render_texture = false ) {
		// A smaller scale than icon_scale; the override above is bypassed, so this value is not
		// replaced.
		scale = 1.280f;

		ShowLevel(true);
		ShowCost(true);
		ShowNationarity(true);
		ShowTeam(true);
		ShowStudied(true);
		ShowSkillName(true);

		// The trailing -1, -1, true are the same values Init takes by default for level, bonus
		// value and special bonus rate.
		base.Init(_player_id, _is_use_ofence_defence, _is_use_favorite_lock_icon, _pos_z, _is_master_id, _is_my_team, _is_use_marks, _is_use_render_texture, -1, -1, true);

		SetPlayerName(_player_id);
		SetPlayerLevel(_player_id);
		SetPlayerReality(_player_id);
		SetFavoriteLock(_player_id);
		SetPlayerNationality(_player_id);
		SetPlayerTeam(_player_id);
		SetPlayerStudied(_player_id);
		SetPlayerCost(_player_id);
		SetPlayerSkillName(_player_id);
	}
}
