/*
 * Builds each match's per-player ability values for both teams and pushes them, with positions,
 * skills and team roles, into the native match plugin. Setup runs in a fixed order: calcParam
 * fills the static 2×11 grid from raw player data, calcParamMax takes per-ability maxima over all
 * 22 entries, and only then can setParam rescale each entry against those maxima and send it. The
 * grid and maxima are public static state that persists between calls until Initialize zeroes it.
 * Side index 0 is always filled from my_players and index 1 from op_players.
 */
using System;
using UnityEngine;

public class MatchSetup : MonoBehaviour
{
    private const string KEYMAN_SKILL_LOG_TAG = "<color=lime>KS:</color>";

    public MatchSetup()
    {
    }

    /// <summary>
    /// Zeroes every slot of the 2×11 grid and the maxima so that no values from an earlier match
    /// remain.
    /// </summary>
    public static void Initialize()
    {
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                ref LdbGame.PlayerParams reference = ref _player_params[i, j];
                reference = default(LdbGame.PlayerParams);
            }
        }
        _player_params_max = default(LdbGame.PlayerParams);
    }

    /// <summary>
    /// Both arrays are indexed 0 to 10 without a length check, so each needs at least 11 players.
    /// Reordering the three calls would rescale against maxima that are stale or still zero.
    /// </summary>
    public static void Setup(LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
    {
        calcParam(my_players, op_players);
        calcParamMax();
        setParam(my_players, op_players);
    }

    /// <summary>
    /// Loop index i doubles as the TEAM_SIDE value, and j is the regular index, so array position j
    /// becomes grid slot [side, j].
    /// </summary>
    private static void calcParam(LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
    {
        for (int i = 0; i < 2; i++)
        {
            LdbGame.GamePlayer[] array = ((i != 0) ? op_players : my_players);
            for (int j = 0; j < 11; j++)
            {
                calcPlayerParam((LANTEBEX.TEAM_SIDE)i, j, array[j]);
            }
        }
    }

    /// <summary>
    /// Team roles are set once per side, after all eleven players of that side have been sent.
    /// </summary>
    private static void setParam(LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players)
    {
        for (int i = 0; i < 2; i++)
        {
            LdbGame.GamePlayer[] array = ((i != 0) ? op_players : my_players);
            for (int j = 0; j < 11; j++)
            {
                setPlayerParam((LANTEBEX.TEAM_SIDE)i, j, array[j]);
            }
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            LdbGame.TeamInfo teamInfo = ((i != 0) ? ldbGame.op_team_info : ldbGame.my_team_info);
            // Passes the side's team-info ids in this argument order: keyman id twice, pk id, ck
            // id twice, fk id twice, then 0.
            NativePluginMatchTeam.PluginTeam_SetRole((LANTEBEX.TEAM_SIDE)i, teamInfo.keyman_gp_id, teamInfo.keyman_gp_id, teamInfo.pk_gp_id, teamInfo.ck_gp_id, teamInfo.ck_gp_id, teamInfo.fk_gp_id, teamInfo.fk_gp_id, 0);
        }
    }

    /// <summary>
    /// Each of the thirteen abilities starts at 1000 before the scan, so every maximum is at least
    /// 1000. This keeps the divisors in correctParamHome and correctParamAway above zero, and it
    /// means a squad whose best value is 600 is scaled as if the top were 1000. Offense and defence
    /// are not scanned and keep their Initialize value.
    /// </summary>
    private static void calcParamMax()
    {
        _player_params_max.shoot = 1000;
        _player_params_max.dribble = 1000;
        _player_params_max.pass = 1000;
        _player_params_max.tackle = 1000;
        _player_params_max.passcut = 1000;
        _player_params_max.saving = 1000;
        _player_params_max.highball = 1000;
        _player_params_max.pksave = 1000;
        _player_params_max.feed = 1000;
        _player_params_max.response = 1000;
        _player_params_max.stamina = 1000;
        _player_params_max.power = 1000;
        _player_params_max.speed = 1000;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 11; j++)
            {
                _player_params_max.shoot = Math.Max(_player_params_max.shoot, _player_params[i, j].shoot);
                _player_params_max.dribble = Math.Max(_player_params_max.dribble, _player_params[i, j].dribble);
                _player_params_max.pass = Math.Max(_player_params_max.pass, _player_params[i, j].pass);
                _player_params_max.tackle = Math.Max(_player_params_max.tackle, _player_params[i, j].tackle);
                _player_params_max.passcut = Math.Max(_player_params_max.passcut, _player_params[i, j].passcut);
                _player_params_max.saving = Math.Max(_player_params_max.saving, _player_params[i, j].saving);
                _player_params_max.highball = Math.Max(_player_params_max.highball, _player_params[i, j].highball);
                _player_params_max.pksave = Math.Max(_player_params_max.pksave, _player_params[i, j].pksave);
                _player_params_max.feed = Math.Max(_player_params_max.feed, _player_params[i, j].feed);
                _player_params_max.response = Math.Max(_player_params_max.response, _player_params[i, j].response);
                _player_params_max.stamina = Math.Max(_player_params_max.stamina, _player_params[i, j].stamina);
                _player_params_max.power = Math.Max(_player_params_max.power, _player_params[i, j].power);
                _player_params_max.speed = Math.Max(_player_params_max.speed, _player_params[i, j].speed);
            }
        }
    }

    /// <summary>
    /// Total = current + bonus + skill additions + studied bonuses; then stamina is scaled by the
    /// player's own stamina factor; then every field is scaled by the skill multipliers. Because
    /// multiplication comes last, the multipliers also scale the added and studied bonuses. The
    /// result is stored unclamped in the grid.
    /// </summary>
    private static void calcPlayerParam(LANTEBEX.TEAM_SIDE team_side, int regular_index, LdbGame.GamePlayer gp)
    {
        LdbGame.PlayerParams player_param = default(LdbGame.PlayerParams);
        addCurrentParam(gp, ref player_param);
        addBonustParam(gp, ref player_param);
        addSkillParam(gp, ref player_param);
        addStudiedParam(gp, ref player_param);
        correctKeymanSkill(gp, team_side, ref player_param);
        mulSkillParam(gp, ref player_param);
        ref LdbGame.PlayerParams reference = ref _player_params[(int)team_side, regular_index];
        reference = player_param;
    }

    /// <summary>
    /// Rescales the stored values for the player's side against the shared maxima. Then, depending
    /// on tutorial mode, it sends either those values or fixed special-match values, followed by
    /// placement, position aptitudes, style, foot, nationality, skills and condition.
    /// </summary>
    private static void setPlayerParam(LANTEBEX.TEAM_SIDE team_side, int regular_index, LdbGame.GamePlayer gp)
    {
        LdbGame.PlayerParams player_param = _player_params[(int)team_side, regular_index];
        if (team_side == LANTEBEX.TEAM_SIDE.HOME)
        {
            correctParamHome(ref player_param, _player_params_max);
        }
        else
        {
            correctParamAway(ref player_param, _player_params_max);
        }
        LdbTutorial ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
        if (ldbTutorial.GetGameTutorialMode() == LdbTutorial.GAME_TUTORIAL_MODE.OFF)
        {
            // Resolves to the overload taking PlayerParams, which packs the values and sends them
            // in one call.
            setPlayerParam(team_side, regular_index, player_param);
        }
        else
        {
            setPlayerParamSpecialMatch(team_side, regular_index, player_param);
        }
        NativePluginMatchPlayer.PluginPlayer_SetFieldGrid(team_side, regular_index, gp.field_pos.x, gp.field_pos.y);
        PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(gp.player_id);
        NativePluginMatchPlayer.PluginPlayer_SetBasePosition(team_side, regular_index, (NativePluginMatchPlayer.PLAYER_POSI_SIMPLE)playerMasterAsset.position);
        NativePluginMatchPlayer.PLAYER_DATA_POSILEV posilev = default(NativePluginMatchPlayer.PLAYER_DATA_POSILEV);
        // The eleven proud_area values map one-to-one, in order, onto the position-level fields
        // and are narrowed to byte.
        posilev.POS_GK = (byte)playerMasterAsset.proud_area_1;
        posilev.POS_LSDF = (byte)playerMasterAsset.proud_area_2;
        posilev.POS_RSDF = (byte)playerMasterAsset.proud_area_3;
        posilev.POS_CDF = (byte)playerMasterAsset.proud_area_4;
        posilev.POS_DMF = (byte)playerMasterAsset.proud_area_5;
        posilev.POS_LSMF = (byte)playerMasterAsset.proud_area_6;
        posilev.POS_RSMF = (byte)playerMasterAsset.proud_area_7;
        posilev.POS_AMF = (byte)playerMasterAsset.proud_area_8;
        posilev.POS_LWING = (byte)playerMasterAsset.proud_area_9;
        posilev.POS_RWING = (byte)playerMasterAsset.proud_area_10;
        posilev.POS_FW = (byte)playerMasterAsset.proud_area_11;
        NativePluginMatchPlayer.PluginPlayer_SetPlayerPosilev(team_side, regular_index, posilev);
        NativePluginMatchPlayer.PluginPlayer_SetPlayStyle(team_side, regular_index, (NativePluginMatchPlayer.PLAYSTYLE)playerMasterAsset.play_style_id);
        NativePluginMatchPlayer.PluginPlayer_SetIsiki(team_side, regular_index);
        NativePluginMatchPlayer.PluginPlayer_SetAttribute(team_side, regular_index, playerMasterAsset.attribute);
        // dominant_foot 0 sends 0 and 1 sends 3. Any other value sends nothing for this player.
        if (playerMasterAsset.dominant_foot == 0)
        {
            NativePluginMatchPlayer.PluginPlayer_SetKiki(team_side, regular_index, 0);
        }
        else if (playerMasterAsset.dominant_foot == 1)
        {
            NativePluginMatchPlayer.PluginPlayer_SetKiki(team_side, regular_index, 3);
        }
        NativePluginMatchPlayer.PluginPlayer_SetNation(team_side, regular_index, playerMasterAsset.nationality);
        // The four skill slots 0 to 3 each receive the matching id and level pair from the game
        // player.
        NativePluginMatchPlayer.PluginPlayer_SetSkill(team_side, regular_index, 0, gp.skill_id_1, gp.skill_level_1);
        NativePluginMatchPlayer.PluginPlayer_SetSkill(team_side, regular_index, 1, gp.skill_id_2, gp.skill_level_2);
        NativePluginMatchPlayer.PluginPlayer_SetSkill(team_side, regular_index, 2, gp.skill_id_3, gp.skill_level_3);
        NativePluginMatchPlayer.PluginPlayer_SetSkill(team_side, regular_index, 3, gp.skill_id_4, gp.skill_level_4);
        NativePluginMatchPlayer.PluginPlayer_SetCondition(team_side, regular_index, gp.condition);
        NativePluginMatchPlayer.PluginPlayer_SetFoulFreq(team_side, regular_index, 0.0f);
    }

    /// <summary>
    /// Adds all fifteen fields, including offense and defence, from the player's current values
    /// into the running total.
    /// </summary>
    private static void addCurrentParam(LdbGame.GamePlayer game_player, ref LdbGame.PlayerParams player_param)
    {
        LdbGame.PlayerParams playerParams = game_player.current;
        player_param.shoot += playerParams.shoot;
        player_param.dribble += playerParams.dribble;
        player_param.pass += playerParams.pass;
        player_param.tackle += playerParams.tackle;
        player_param.passcut += playerParams.passcut;
        player_param.saving += playerParams.saving;
        player_param.highball += playerParams.highball;
        player_param.pksave += playerParams.pksave;
        player_param.feed += playerParams.feed;
        player_param.response += playerParams.response;
        player_param.stamina += playerParams.stamina;
        player_param.power += playerParams.power;
        player_param.speed += playerParams.speed;
        player_param.offense += playerParams.offense;
        player_param.defence += playerParams.defence;
    }

    /// <summary>
    /// Adds the bonus values field by field into the running total, in the same way as
    /// addCurrentParam.
    /// </summary>
    private static void addBonustParam(LdbGame.GamePlayer game_player, ref LdbGame.PlayerParams player_param)
    {
        LdbGame.PlayerParams playerParams = game_player.bonus;
        player_param.shoot += playerParams.shoot;
        player_param.dribble += playerParams.dribble;
        player_param.pass += playerParams.pass;
        player_param.tackle += playerParams.tackle;
        player_param.passcut += playerParams.passcut;
        player_param.saving += playerParams.saving;
        player_param.highball += playerParams.highball;
        player_param.pksave += playerParams.pksave;
        player_param.feed += playerParams.feed;
        player_param.response += playerParams.response;
        player_param.stamina += playerParams.stamina;
        player_param.power += playerParams.power;
        player_param.speed += playerParams.speed;
        player_param.offense += playerParams.offense;
        player_param.defence += playerParams.defence;
    }

    /// <summary>
    /// Adds the skill's flat additions field by field; the skill multipliers are applied separately
    /// in mulSkillParam.
    /// </summary>
    private static void addSkillParam(LdbGame.GamePlayer game_player, ref LdbGame.PlayerParams player_param)
    {
        LdbGame.PlayerParams skill_add_param = game_player.skill_add_param;
        player_param.shoot += skill_add_param.shoot;
        player_param.dribble += skill_add_param.dribble;
        player_param.pass += skill_add_param.pass;
        player_param.tackle += skill_add_param.tackle;
        player_param.passcut += skill_add_param.passcut;
        player_param.saving += skill_add_param.saving;
        player_param.highball += skill_add_param.highball;
        player_param.pksave += skill_add_param.pksave;
        player_param.feed += skill_add_param.feed;
        player_param.response += skill_add_param.response;
        player_param.stamina += skill_add_param.stamina;
        player_param.power += skill_add_param.power;
        player_param.speed += skill_add_param.speed;
        player_param.offense += skill_add_param.offense;
        player_param.defence += skill_add_param.defence;
    }

    /// <summary>
    /// Each field becomes round(value × multiplier) using Mathf.RoundToInt, which rounds halves to
    /// the even integer. For example, 300 × 1.5 gives 450. Defence reads the multiplier's defense
    /// field.
    /// </summary>
    private static void mulSkillParam(LdbGame.GamePlayer game_player, ref LdbGame.PlayerParams player_param)
    {
        LdbGame.PlayerParamsMul skill_mul_param = game_player.skill_mul_param;
        player_param.shoot = Mathf.RoundToInt((float)player_param.shoot * skill_mul_param.shoot);
        player_param.dribble = Mathf.RoundToInt((float)player_param.dribble * skill_mul_param.dribble);
        player_param.pass = Mathf.RoundToInt((float)player_param.pass * skill_mul_param.pass);
        player_param.tackle = Mathf.RoundToInt((float)player_param.tackle * skill_mul_param.tackle);
        player_param.passcut = Mathf.RoundToInt((float)player_param.passcut * skill_mul_param.passcut);
        player_param.saving = Mathf.RoundToInt((float)player_param.saving * skill_mul_param.saving);
        player_param.highball = Mathf.RoundToInt((float)player_param.highball * skill_mul_param.highball);
        player_param.pksave = Mathf.RoundToInt((float)player_param.pksave * skill_mul_param.pksave);
        player_param.feed = Mathf.RoundToInt((float)player_param.feed * skill_mul_param.feed);
        player_param.response = Mathf.RoundToInt((float)player_param.response * skill_mul_param.response);
        player_param.stamina = Mathf.RoundToInt((float)player_param.stamina * skill_mul_param.stamina);
        player_param.power = Mathf.RoundToInt((float)player_param.power * skill_mul_param.power);
        player_param.speed = Mathf.RoundToInt((float)player_param.speed * skill_mul_param.speed);
        player_param.offense = Mathf.RoundToInt((float)player_param.offense * skill_mul_param.offense);
        player_param.defence = Mathf.RoundToInt((float)player_param.defence * skill_mul_param.defense);
    }

    /// <summary>
    /// With no studied entries (null) nothing is added. Otherwise one rate per player is converted
    /// to int and applied to every entry. For example, two entries with shoot bonuses 5 and 3 at
    /// rate 2 add 16 to shoot.
    /// </summary>
    private static void addStudiedParam(LdbGame.GamePlayer game_player, ref LdbGame.PlayerParams player_param)
    {
        LdbStudyAbroad.StudiedParam[] studiedParams = game_player.studied_param;
        if (studiedParams == null)
        {
            return;
        }
        int rate = (int)LdbGame.addStudiedRate(game_player.player_id);
        foreach (LdbStudyAbroad.StudiedParam studiedParam in studiedParams)
        {
            LdbStudyAbroad.StudiedBonusParam bonus = studiedParam.bonus;
            player_param.shoot += bonus.shoot_bonus * rate;
            player_param.dribble += bonus.dribble_bonus * rate;
            player_param.pass += bonus.pass_bonus * rate;
            player_param.tackle += bonus.tackle_bonus * rate;
            player_param.passcut += bonus.passcut_bonus * rate;
            player_param.saving += bonus.saving_bonus * rate;
            player_param.highball += bonus.highball_bonus * rate;
            player_param.pksave += bonus.pk_save_bonus * rate;
            player_param.feed += bonus.feed_bonus * rate;
            player_param.response += bonus.response_bonus * rate;
            player_param.stamina += bonus.stamina_bonus * rate;
            player_param.power += bonus.power_bonus * rate;
            player_param.speed += bonus.speed_bonus * rate;
            player_param.offense += bonus.offense_bonus * rate;
            player_param.defence += bonus.defence_bonus * rate;
        }
    }

    /// <summary>
    /// Only stamina changes: it is multiplied by the game player's stamina factor and rounded. For
    /// example, 800 × 0.75 gives 600. The team side argument does not enter the result.
    /// </summary>
    private static void correctKeymanSkill(LdbGame.GamePlayer game_player, LANTEBEX.TEAM_SIDE team_side, ref LdbGame.PlayerParams player_param)
    {
        player_param.stamina = Mathf.RoundToInt((float)player_param.stamina * game_player.stamina);
    }

    /// <summary>
    /// Maps each ability linearly from 0..max onto 500..1000 as round(500 / max × v + 500). For
    /// example, with max 1200 a shoot of 600 gives 750. Speed instead uses 750 / max × v + 250, so
    /// it spans 250..1000.
    /// </summary>
    private static void correctParamHome(ref LdbGame.PlayerParams player_param, LdbGame.PlayerParams max)
    {
        player_param.shoot = Mathf.RoundToInt(500f / (float)max.shoot * (float)player_param.shoot + 500f);
        player_param.dribble = Mathf.RoundToInt(500f / (float)max.dribble * (float)player_param.dribble + 500f);
        player_param.pass = Mathf.RoundToInt(500f / (float)max.pass * (float)player_param.pass + 500f);
        player_param.tackle = Mathf.RoundToInt(500f / (float)max.tackle * (float)player_param.tackle + 500f);
        player_param.passcut = Mathf.RoundToInt(500f / (float)max.passcut * (float)player_param.passcut + 500f);
        player_param.saving = Mathf.RoundToInt(500f / (float)max.saving * (float)player_param.saving + 500f);
        player_param.highball = Mathf.RoundToInt(500f / (float)max.highball * (float)player_param.highball + 500f);
        player_param.pksave = Mathf.RoundToInt(500f / (float)max.pksave * (float)player_param.pksave + 500f);
        player_param.feed = Mathf.RoundToInt(500f / (float)max.feed * (float)player_param.feed + 500f);
        player_param.response = Mathf.RoundToInt(500f / (float)max.response * (float)player_param.response + 500f);
        player_param.stamina = Mathf.RoundToInt(500f / (float)max.stamina * (float)player_param.stamina + 500f);
        player_param.power = Mathf.RoundToInt(500f / (float)max.power * (float)player_param.power + 500f);
        player_param.speed = Mathf.RoundToInt(750f / (float)max.speed * (float)player_param.speed + 250f);
    }

    /// <summary>
    /// Uses a wider range, 300..1000, computed as round(700 / max × v + 300). For example, with max
    /// 1200 a shoot of 600 gives 650, against 750 on the home curve. Saving and pksave keep the
    /// home 500..1000 curve, and speed keeps 250..1000.
    /// </summary>
    private static void correctParamAway(ref LdbGame.PlayerParams player_param, LdbGame.PlayerParams max)
    {
        player_param.shoot = Mathf.RoundToInt(700f / (float)max.shoot * (float)player_param.shoot + 300f);
        player_param.dribble = Mathf.RoundToInt(700f / (float)max.dribble * (float)player_param.dribble + 300f);
        player_param.pass = Mathf.RoundToInt(700f / (float)max.pass * (float)player_param.pass + 300f);
        player_param.tackle = Mathf.RoundToInt(700f / (float)max.tackle * (float)player_param.tackle + 300f);
        player_param.passcut = Mathf.RoundToInt(700f / (float)max.passcut * (float)player_param.passcut + 300f);
        player_param.saving = Mathf.RoundToInt(500f / (float)max.saving * (float)player_param.saving + 500f);
        player_param.highball = Mathf.RoundToInt(700f / (float)max.highball * (float)player_param.highball + 300f);
        player_param.pksave = Mathf.RoundToInt(500f / (float)max.pksave * (float)player_param.pksave + 500f);
        player_param.feed = Mathf.RoundToInt(700f / (float)max.feed * (float)player_param.feed + 300f);
        player_param.response = Mathf.RoundToInt(700f / (float)max.response * (float)player_param.response + 300f);
        player_param.stamina = Mathf.RoundToInt(700f / (float)max.stamina * (float)player_param.stamina + 300f);
        player_param.power = Mathf.RoundToInt(700f / (float)max.power * (float)player_param.power + 300f);
        player_param.speed = Mathf.RoundToInt(750f / (float)max.speed * (float)player_param.speed + 250f);
    }

    private static void setPlayerParam(LANTEBEX.TEAM_SIDE team_side, int regular_index, LdbGame.PlayerParams player_param)
    {
        // The constructor receives speed, power, stamina in that order after response. In an
        // unchecked context each cast to ushort keeps only the low 16 bits.
        var tmp = new NativePluginMatchPlayer.PLAYER_DATA_PARAM((ushort)player_param.shoot, (ushort)player_param.dribble, (ushort)player_param.pass, (ushort)player_param.tackle, (ushort)player_param.passcut, (ushort)player_param.saving, (ushort)player_param.highball, (ushort)player_param.pksave, (ushort)player_param.feed, (ushort)player_param.response, (ushort)player_param.speed, (ushort)player_param.power, (ushort)player_param.stamina, (ushort)player_param.offense, (ushort)player_param.defence);
        NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterAll(team_side, regular_index, tmp);
    }

    /// <summary>
    /// Every normalized ability is ignored here; only offense and defence pass through. Side 0 gets
    /// 1000 in all thirteen abilities, and any other side gets 0.
    /// </summary>
    private static void setPlayerParamSpecialMatch(LANTEBEX.TEAM_SIDE team_side, int regular_index, LdbGame.PlayerParams player_param)
    {
        if (team_side != 0)
        {
            var tmp = new NativePluginMatchPlayer.PLAYER_DATA_PARAM((ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)0, (ushort)player_param.offense, (ushort)player_param.defence);
            NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterAll(team_side, regular_index, tmp);
        }
        else
        {
            var tmp = new NativePluginMatchPlayer.PLAYER_DATA_PARAM((ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)1000, (ushort)player_param.offense, (ushort)player_param.defence);
            NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterAll(team_side, regular_index, tmp);
        }
    }

    /// <summary>
    /// Indexed [side, regular index]; written by calcPlayerParam and read by calcParamMax and
    /// setPlayerParam.
    /// </summary>
    public static LdbGame.PlayerParams[,] _player_params = new LdbGame.PlayerParams[2, 11];

    /// <summary>
    /// Per-ability maxima over both teams, recomputed by calcParamMax on each Setup; offense and
    /// defence are never set here.
    /// </summary>
    public static LdbGame.PlayerParams _player_params_max = new LdbGame.PlayerParams();
}
