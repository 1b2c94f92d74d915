using UnityEngine;

/// <summary>
/// Card layout H, the largest at scale 1.42, and the only one filling in every detail field.
/// </summary>
public class PlayerIconH : PlayerIconSwitchInfoController {
	private const float		icon_scale		= 1.42f;

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start ()
	{
		// The type must be set before base.Start runs.
		this.icon_type	= PlayerIconManager.E_ICON_TYPE.H;
		base.Start ();
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update ()
	{
		base.Update ();
	}
	
	/// <summary>
	/// Init the specified _player_id, _is_use_ofence_defence, _is_master_id and _is_my_team.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <param name='_is_use_ofence_defence'>
	/// _is_use_ofence_defence.
	/// </param>
	/// <param name='_is_master_id'>
	/// _is_master_id.
	/// </param>
	/// <param name='_is_my_team'>
	/// _is_my_team.
	/// </param>
	public override void Init( long _player_id, bool _is_use_ofence_defence, bool _is_use_favorite_lock_icon = false, float _pos_z = 0.0f,
							  bool _is_master_id = false, bool _is_my_team = true, bool _is_use_marks = false, bool _is_use_render_texture = false,
							  int _level = -1, int _param_bonus_value = -1, bool _show_special_bonus_rate = true )
	{
		// Scale must be set before base.Init, which runs on it.
		scale = icon_scale;
		base.Init( _player_id, _is_use_ofence_defence,
			_is_use_favorite_lock_icon,_pos_z, _is_master_id, _is_my_team, _is_use_marks, _is_use_render_texture,
			_level, _param_bonus_value, _show_special_bonus_rate );

		//スプライトの設定
		SetPlayerName(_player_id);
		SetPlayerLevel(_player_id);
		SetPlayerReality(_player_id);
		SetPlayerNationality(_player_id);
		SetPlayerTeam(_player_id);
		SetPlayerStudied(_player_id);
		SetPlayerCost(_player_id);
		SetFavoriteLock(_player_id);
		SetPlayerSkillName(_player_id);
	}
}
