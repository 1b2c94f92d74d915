/// <summary>
/// Shows a type-A player icon with a full set of details and team marks. Start tags the icon type
/// before the base start runs; Init fixes the scale and team side, runs the base Init, then fills
/// the name, level, SetPlayerReality value, marks, nationality, studied state, team, cost and skill
/// name. Which source SetMark checks for the keyman, bench keyman and friend marks depends on flags
/// set through the setter methods, so they must be called before Init, or SetMark must be called
/// again afterwards, for the marks to match.
/// </summary>
public class PlayerIconA : PlayerIconSwitchInfoController
{
    const float icon_scale = 1f;
    private bool is_friend_team = false;
    private bool is_other_team = false;
    private bool is_other_team_keyman = false;
    private bool is_other_team_bench_keyman = false;
    /// <summary>
    /// Overwritten by Init; the true default only matters if SetMark runs before Init.
    /// </summary>
    private bool is_my_team = true;

    protected override void Start()
    {
        // Set before base.Start() so the type is already in place when the base start logic runs.
        icon_type = PlayerIconManager.E_ICON_TYPE.A;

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

    public void SetOtherTeamKeymanFlag(bool _is_other_team_keyman)
    {
        // Marks the icon as another team's even when false is passed; none of these setters clears
        // is_other_team.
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
        // Scale and team side are assigned before base.Init so they are in place while it runs;
        // the detail setters follow it, all keyed by the same id.
        scale = icon_scale;
        is_my_team = _is_my_team;
        base.Init(_player_id, _is_use_ofence_defence, _is_use_favorite_lock_icon, _pos_z, _is_master_id,
            _is_my_team, _is_use_marks, _is_use_render_texture, _level, _param_bonus_value, _show_special_bonus_rate);

        SetPlayerName(_player_id);
        SetPlayerLevel(_player_id);
        SetPlayerReality(_player_id);
        SetMark(_is_use_marks);
        SetPlayerNationality(_player_id);
        SetPlayerStudied(_player_id);
        SetPlayerTeam(_player_id);
        SetPlayerCost(_player_id);
        SetPlayerSkillName(_player_id);

    }

    public override void SetMark(bool _show)
    {
        // Branches are tried in order: friend team, other team, own team, then rival; in each one
        // keyman wins over bench keyman. Only the mark being shown is changed, so when the keyman
        // mark is shown the bench and friend marks keep their earlier state.
        if (_show)
        {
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
                // Ids are fetched in the same id kind as player_id, e.g. keyman id 1205 with
                // player_id 1205 shows the blinking keyman mark, and the bench and rental ids are
                // then not compared.
                long keyman_id = UI_get_comm_datas.GetKeymanId(player_id_is_master_id);
                long rental_id = UI_get_comm_datas.GetRentalPlayerId(player_id_is_master_id);
                long bench_id = UI_get_comm_datas.GetBenchId(player_id_is_master_id);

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

                    // The friend mark is only considered once both keyman marks are hidden, so a
                    // player who is both keyman and rental player shows only the keyman mark.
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
                // Reached when no team flag is set and Init was given _is_my_team false; the int
                // rival ids are widened to long for the comparison with player_id.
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

                    int rival_rental_id = UI_get_comm_datas.GetRivalRentalId();

                    if (rival_rental_id == player_id)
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
        }
        else
        {
            // With marks turned off, all three marks are hidden and none of them blinks.
            ShowKeymanMark(false);
            is_blink_keyman_mark = false;
            ShowFriendMark(false);
            is_blink_friend_mark = false;
            ShowBenchKeymanMark(false);
            is_blink_bench_keyman_mark = false;
        }
    }
}
