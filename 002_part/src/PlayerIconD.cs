/*
 * Sets up a smaller type-D player icon that shows only the player's name and stamina gauge on top
 * of the base icon setup.
 */
using UnityEngine;

public class PlayerIconD : PlayerIconBase {

	private const float icon_scale = 1.220f;

	protected override void Start(){
		icon_type = PlayerIconManager.E_ICON_TYPE.D;
		base.Start();
	}

	protected override void Update(){
		base.Update();
	}

	public override void Init(long _player_id, bool _is_use_ofence_defence, bool _is_use_favorite_lock_icon = false, float _pos_z = 0.0f, bool _is_master_id = false, bool _is_my_team = true, bool _is_use_marks = false, bool _is_use_render_texture = false, int _level = -1, int _param_bonus_value = -1, bool _show_special_bonus_rate = true){
		// Applied before base.Init so the base setup uses this size.
		scale = icon_scale;
		base.Init(_player_id, _is_use_ofence_defence, _is_use_favorite_lock_icon, _pos_z, _is_master_id, _is_my_team, _is_use_marks, _is_use_render_texture, _level, _param_bonus_value, _show_special_bonus_rate);

		SetPlayerName(_player_id);
		// Runs after base.Init, so the gauge is filled on the icon the base has already prepared.
		SetPlayerStaminaGauge(_player_id);
	}
}
