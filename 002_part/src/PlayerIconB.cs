/// <summary>
/// Shows a type-B player icon with only the name, SetPlayerReality value and team marks. Start tags
/// the icon type before the base start; Init stores the scale, id kind and team side, runs the base
/// Init and then fills the details, ending with SetMark. The mark logic follows the same branch
/// order as the type-A icon, with flags from the setters choosing the source, so those setters must
/// run before Init or be followed by another SetMark call.
/// </summary>
public class PlayerIconB : PlayerIconBase
{
    const float icon_scale = 1f;
    private bool is_friend_team = false;
    private bool is_other_team = false;
    private bool is_other_team_keyman = false;
    private bool is_other_team_bench_keyman = false;
    private bool is_my_team = true;
    /// <summary>
    /// Keeps the id kind passed to Init and hands it on to base.Init.
    /// </summary>
    private bool is_master_id = true;

    protected override void Start()
    {
        icon_type = PlayerIconManager.E_ICON_TYPE.B;

        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    public void SetFriendTeamPlayerFlag(bool _is_friend_team_player)
    {
        is_friend_team = _is_friend_team_player;
    }

    /// <summary>
    /// Unlike the keyman setters, this one can also clear is_other_team when given false.
    /// </summary>
    public void SetOtherTeamPlayerFlag(bool _is_other_team_player)
    {
        is_other_team = _is_other_team_player;
    }

    /// <summary>
    /// Sets is_other_team to true whatever value is passed.
    /// </summary>
    public void SetOtherTeamKeymanFlag(bool _is_other_team_keyman)
    {
        is_other_team = true;
        is_other_team_keyman = _is_other_team_keyman;
    }

    public void SetOtherTeamBenchKeymanFlag(bool _is_other_team_keyman)
    {
        is_other_team = true;
        is_other_team_bench_keyman = _is_other_team_keyman;
    }

    public override void Init(long _player_id, bool _is_use_ofence_defence, bool _is_use_favorite_lock_icon = false, float _pos_z = 0.0f, bool _is_master_id = false,
        bool _is_my_team = true, bool _is_use_marks = false, bool _is_use_render_texture = false, int _level = -1, int _param_bonus_value = -1, bool _show_special_bonus_rate = true)
    {
        // Assigned before base.Init so it is in place while the base runs; is_master_id is the
        // stored copy of _is_master_id.
        scale = icon_scale;
        is_master_id = _is_master_id;
        is_my_team = _is_my_team;
        base.Init(_player_id, _is_use_ofence_defence, _is_use_favorite_lock_icon, _pos_z, is_master_id,
            _is_my_team, _is_use_marks, _is_use_render_texture, _level, _param_bonus_value, _show_special_bonus_rate);

        SetPlayerName(_player_id);
        SetPlayerReality(_player_id);
        SetMark(_is_use_marks);
    }

    public override void SetMark(bool _show)
    {
        if (_show)
        {
            // Friend team is checked first, then other team, own team and rival; within each,
            // keyman takes priority over bench keyman, and only the mark being shown is updated.
            if (is_friend_team)
            {
                if (UI_get_comm_datas.IsFriendKeyman(player_id, player_id_is_master_id))
                {
                    ShowKeymanMark(true);
                    is_blink_keyman_mark = true;
                }
                else if (UI_get_comm_datas.IsFriendBenchKeyman(player_id, player_id_is_master_id))
                {
                    ShowBenchKeymanMark(true);
                    is_blink_bench_keyman_mark = true;
                }
                else
                {
                    ShowKeymanMark(false);
                    is_blink_keyman_mark = false;
                    ShowBenchKeymanMark(false);
                    is_blink_bench_keyman_mark = false;
                }
            }
            else if (is_other_team)
            {
                if (is_other_team_keyman)
                {
                    ShowKeymanMark(true);
                    is_blink_keyman_mark = true;
                }
                else if (is_other_team_bench_keyman)
                {
                    ShowBenchKeymanMark(true);
                    is_blink_bench_keyman_mark = true;
                }
                else
                {
                    ShowKeymanMark(false);
                    is_blink_keyman_mark = false;
                    ShowBenchKeymanMark(false);
                    is_blink_bench_keyman_mark = false;
                }
            }
            else if (is_my_team)
            {
                // These three lookups use fixed arguments instead of player_id_is_master_id, so
                // the comparisons below do not follow the id kind given to Init.
                long keyman_id = UI_get_comm_datas.GetKeymanId(false);
                long rental_id = UI_get_comm_datas.GetRentalPlayerId(false);
                long bench_id = UI_get_comm_datas.GetBenchId(1);

                if (keyman_id == player_id)
                {
                    ShowKeymanMark(true);
                    is_blink_keyman_mark = true;
                }
                else if (bench_id == player_id)
                {
                    ShowBenchKeymanMark(true);
                    is_blink_bench_keyman_mark = true;
                }
                else
                {
                    ShowKeymanMark(false);
                    is_blink_keyman_mark = false;
                    ShowBenchKeymanMark(false);
                    is_blink_bench_keyman_mark = false;

                    // Checked only when neither keyman mark applies, e.g. a rental player who is
                    // also bench keyman shows the bench mark alone.
                    if (rental_id == player_id)
                    {
                        ShowFriendMark(true);
                        is_blink_friend_mark = true;
                    }
                    else
                    {
                        ShowFriendMark(false);
                        is_blink_friend_mark = false;
                    }
                }
            }
            else
            {
                // Reached when no team flag is set and _is_my_team was false; unlike the type-A
                // icon, this branch never updates the friend mark.
                int rival_keyman_id = UI_get_comm_datas.GetRivalKeymanId();
                int rival_bench_member = UI_get_comm_datas.GetRivalBenchKeymanId();

                if (rival_keyman_id == player_id)
                {
                    ShowKeymanMark(true);
                    is_blink_keyman_mark = true;
                }
                else if (rival_bench_member == player_id)
                {
                    ShowBenchKeymanMark(true);
                    is_blink_bench_keyman_mark = true;
                }
                else
                {
                    ShowKeymanMark(false);
                    is_blink_keyman_mark = false;
                    ShowBenchKeymanMark(false);
                    is_blink_bench_keyman_mark = false;
                }
            }
        }
        else
        {
            // Hides every mark and stops all blinking.
            ShowKeymanMark(false);
            is_blink_keyman_mark = false;
            ShowFriendMark(false);
            is_blink_friend_mark = false;
            ShowBenchKeymanMark(false);
            is_blink_bench_keyman_mark = false;
        }
    }
}
