/*
 * Answers UI questions by reading LDBManager tables: summed parameter totals, mapping a management
 * id to its player id, team and plan membership, keyman skill details, and cost, offence and
 * defence totals for the selected deck. Nearly every method fetches a table with
 * LDBManager.Instance.GetTable and scans its arrays in a linear loop. The keyman skill getters
 * come in pairs. A parameterless wrapper gets an id from GetKeymanId or GetRentalPlayerId and
 * passes it to an id-taking version. That version reads SKILL_KEYMAN through get_player_data and
 * then gets the name, effect text or icon id from UI_skill_datas.get_skill_data. The deck totals
 * depend on GetMyDeckIndex to find the selected deck, and a negative skill id means the player has
 * no keyman skill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class UI_get_comm_datas : MonoBehaviour
{

    #region トータル値系

    /// <summary>
    /// マイプレイヤーの読み込まれているパラメータを使った
    /// パラメータトータルを返す
    /// </summary>
    private static int get_my_param_total(long player_id, bool _is_master_id = false)
    {
        // Adds up every parameter listed in parameters_for_total for the player, counting negative
        // values as 0. For example, stored values 50, -1 and 30 give 80. Convert.ToInt32 turns a
        // null result from get_my_player_data into 0.
        int parameter = 0;
        for (int i = 0; i < parameters_for_total.Length; i++)
        {
            int player_data = System.Convert.ToInt32(get_my_player_data(player_id, parameters_for_total[i], _is_master_id));
            parameter += player_data < 0 ? 0 : player_data;
        }
        return parameter;
    }

    /// <summary>
    /// レンタルプレイヤーのパラメータを使った
    /// パラメータトータルを返す
    /// </summary>
    private static int get_rental_param_total(long player_id, bool _is_master_id)
    {
        // Uses the same summation and negative clamping as get_my_param_total, but reads each
        // value through get_rental_player_data. Here _is_master_id has no default, so callers must
        // pass it.
        int parameter = 0;
        for (int i = 0; i < parameters_for_total.Length; i++)
        {
            int player_data = System.Convert.ToInt32(get_rental_player_data(player_id, parameters_for_total[i], _is_master_id));
            parameter += player_data < 0 ? 0 : player_data;
        }
        return parameter;
    }

    /// <summary>
    /// フレンドイベントレンタルプレイヤーのパラメータを使った
    /// パラメータトータルを返す
    /// </summary>
    private static int get_friend_event_rental_param_total(long player_id, bool _is_master_id)
    {
        // Same summation again, with values read through get_friend_event_rental_player_data.
        // Negative parameters add nothing, so the smallest possible total is 0.
        int parameter = 0;
        for (int i = 0; i < parameters_for_total.Length; i++)
        {
            int player_data = System.Convert.ToInt32(get_friend_event_rental_player_data(player_id, parameters_for_total[i], _is_master_id));
            parameter += player_data < 0 ? 0 : player_data;
        }
        return parameter;
    }

    #endregion

    #region masterプレイヤー・自分所属チーム判定ユーティリティ

    /// <summary>
    /// 管理IDから所有者のプレイヤーキーの取得.
    /// </summary>
    /// <returns>所有者のプレイヤーキー.</returns>
    /// <param name="_manage_id">管理ID.</param>
    public static int GetMasterId(long _manage_id)
    {
        // -1 means "not found". Each source below runs only while ret is still negative, so the
        // first match in this order wins: league adversaries, scouted players, lounge, staffroom,
        // rental, friend team, friend event rental, match opponents, own match team, then the
        // profile team. An id that appears in more than one source resolves to the earliest one.
        int ret = -1;
        //ライバル
        LdbLeague2 table_op = LDBManager.Instance.GetTable<LdbLeague2>();
        // ret is still -1 at this point. The guard is there only to keep the same shape as every
        // later block.
        if (ret < 0 && null != table_op)
        {
            // Adversary entries are matched on keyman_player_mng_id and give back
            // keyman_player_id. They use a different field pair from the player_mng_id/player_id
            // pair used by the other sources.
            LdbLeague2.Adversary[] adversary_members = table_op.adversary;
            if (adversary_members != null)
            {
                for (int i = 0; i < adversary_members.Length; ++i)
                {
                    if (_manage_id == adversary_members[i].keyman_player_mng_id)
                    {
                        ret = adversary_members[i].keyman_player_id;
                        break;
                    }
                }
            }
        }
        // One LdbMyPlayer table feeds three blocks in a row: Players first, then LoungePlayers,
        // then StaffroomPlayers. Each array is skipped when it is null.
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        if (ret < 0 && null != table)
        {
            //スカウト選手.
            LdbMyPlayer.MyPlayer[] my_members = table.Players;
            if (my_members != null)
            {
                for (int i = 0; i < my_members.Length; ++i)
                {
                    if (_manage_id == my_members[i].player_mng_id)
                    {
                        ret = my_members[i].player_id;
                        break;
                    }
                }
            }
        }
        if (ret < 0 && null != table)
        {
            //ラウンジプレイヤー.
            LdbMyPlayer.MyPlayer[] my_members = table.LoungePlayers;
            if (my_members != null)
            {
                for (int i = 0; i < my_members.Length; ++i)
                {
                    if (_manage_id == my_members[i].player_mng_id)
                    {
                        ret = my_members[i].player_id;
                        break;
                    }
                }
            }
        }
        if (ret < 0 && null != table)
        {
            //スタッフルームプレイヤー.
            LdbMyPlayer.MyPlayer[] my_members = table.StaffroomPlayers;
            if (my_members != null)
            {
                for (int i = 0; i < my_members.Length; ++i)
                {
                    if (_manage_id == my_members[i].player_mng_id)
                    {
                        ret = my_members[i].player_id;
                        break;
                    }
                }
            }
        }
        LdbRentalList table2 = LDBManager.Instance.GetTable<LdbRentalList>();
        if (ret < 0 && null != table2)
        {
            //レンタル選手.
            LdbRentalList.RentalPlayer cur_rental_player = table2.Cur_rental_player;
            // The single current rental player is compared before the rental list is scanned.
            if (_manage_id == cur_rental_player.player_mng_id)
            {
                ret = cur_rental_player.player_id;
            }
            // This test is 0 >= ret rather than ret < 0. If the current rental matched with a
            // player_id of 0, the list scan still runs and a later match in the list replaces that
            // value.
            if (0 >= ret)
            {
                LdbRentalList.RentalPlayer[] rental_members = table2.Rental_players;
                if (rental_members != null)
                {
                    for (int i = 0; i < rental_members.Length; ++i)
                    {
                        if (_manage_id == rental_members[i].player_mng_id)
                        {
                            ret = rental_members[i].player_id;
                            break;
                        }
                    }
                }
            }
        }
        LdbFriend table_f = LDBManager.Instance.GetTable<LdbFriend>();
        if (ret < 0 && null != table_f)
        {
            //フレンド.
            LdbGame.GamePlayer[] friend_members = table_f.friend_detail.players;
            if (friend_members != null)
            {
                for (int i = 0; i < friend_members.Length; ++i)
                {
                    if (_manage_id == friend_members[i].player_mng_id)
                    {
                        ret = friend_members[i].player_id;
                        break;
                    }
                }
            }
            if (0 > ret)
            {
                friend_members = table_f.friend_detail.bench_players;
                if (friend_members != null)
                {
                    for (int i = 0; i < friend_members.Length; ++i)
                    {
                        if (_manage_id == friend_members[i].player_mng_id)
                        {
                            ret = friend_members[i].player_id;
                            break;
                        }
                    }
                }
            }
            if (0 > ret && _manage_id == table_f.friend_detail.head_coach.player_mng_id)
            {
                ret = table_f.friend_detail.head_coach.player_id;
            }
        }
        LdbFriendEvent table_fe = LDBManager.Instance.GetTable<LdbFriendEvent>();
        if (ret < 0 && null != table_fe)
        {
            //Fフレンドイベント.
            LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER friend_member = table_fe.GetRentalPlayer(_manage_id);
            if (friend_member != null)
            {
                ret = friend_member.mst_id;
            }
        }
        // In the match table, op_players is searched before my_players. An id present on both
        // sides therefore resolves to the opponent's entry.
        LdbGame table_game = LDBManager.Instance.GetTable<LdbGame>();
        if (ret < 0 && null != table_game)
        {
            //対戦相手.
            LdbGame.GamePlayer[] rival_members = table_game.op_players;
            if (rival_members != null)
            {
                for (int i = 0; i < rival_members.Length; ++i)
                {
                    if (_manage_id == rival_members[i].player_mng_id)
                    {
                        ret = rival_members[i].player_id;
                        break;
                    }
                }
            }
        }
        if (ret < 0 && null != table_game)
        {
            //自分チーム.
            LdbGame.GamePlayer[] my_members = table_game.my_players;
            if (my_members != null)
            {
                for (int i = 0; i < my_members.Length; ++i)
                {
                    if (_manage_id == my_members[i].player_mng_id)
                    {
                        ret = my_members[i].player_id;
                        break;
                    }
                }
            }
        }
        // The profile team is searched in the same three steps as the friend team: players,
        // bench_players, then head_coach.
        LdbProfile table_global = LDBManager.Instance.GetTable<LdbProfile>();
        if (ret < 0 && null != table_global)
        {
            //その他プロフィールチーム.
            LdbGame.GamePlayer[] other_members = table_global.team_profile.players;
            if (other_members != null)
            {
                for (int i = 0; i < other_members.Length; ++i)
                {
                    if (_manage_id == other_members[i].player_mng_id)
                    {
                        ret = other_members[i].player_id;
                        break;
                    }
                }
            }
            if (0 > ret)
            {
                other_members = table_global.team_profile.bench_players;
                if (other_members != null)
                {
                    for (int i = 0; i < other_members.Length; ++i)
                    {
                        if (_manage_id == other_members[i].player_mng_id)
                        {
                            ret = other_members[i].player_id;
                            break;
                        }
                    }
                }
            }
            if (0 > ret && _manage_id == table_global.team_profile.head_coach.player_mng_id)
            {
                ret = table_global.team_profile.head_coach.player_id;
            }
        }
        // Returns -1 when none of the sources contained _manage_id, or when every table was
        // missing.
        return ret;
    }

    /// <summary>
    /// マイプレイヤー（スカウト所有）であるか確認
    /// </summary>
    public static bool IsMyPlayer(long _manage_id)
    {
        // Searches only the scouted Players array. Lounge and staffroom members, which GetMasterId
        // does consult, give false here. A missing table or array also gives false.
        bool ret = false;
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        if (null != table)
        {
            LdbMyPlayer.MyPlayer[] my_members = table.Players;
            if (my_members != null)
            {
                for (int i = 0; i < my_members.Length; ++i)
                {
                    if (_manage_id == my_members[i].player_mng_id)
                    {
                        ret = true;
                        break;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤーの控えメンバー（控え所有）であるか確認
    /// </summary>
    public static bool IsMyBenchPlayer(long _manage_id)
    {
        // Searches the bench management ids of the deck returned by GetCurDeck. Returns false when
        // the LdbDeck table is absent.
        bool ret = false;
        LdbDeck table2 = LDBManager.Instance.GetTable<LdbDeck>();
        if (null != table2)
        {
            LdbDeck.Deck deck = table2.GetCurDeck();
            for (int i = 0; i < deck.bench_info.player_mng_ids.Length; i++)
            {
                if (_manage_id == deck.bench_info.player_mng_ids[i])
                {
                    ret = true;
                    break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー（作戦設定）であるか確認
    /// </summary>
    public static bool IsPlanSettingPlayer(long _player_id, bool _is_my_team)
    {
        // Walks plan.data[0..2] and, within each, player[0..2]. Each slot holds a starter index (0
        // to 10) and a bench index (0 to 4), and indexes outside those ranges are skipped. In the
        // own-team branch, _player_id is compared with management ids. For example,
        // stamen_deck_ids 2 compares it with deck.player_mng_id[2].
        bool ret = false;
        if (_is_my_team)
        {
            LdbDeck table2 = LDBManager.Instance.GetTable<LdbDeck>();
            LdbDeck.Deck deck = table2.GetCurDeck();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int stamen_deck_id = deck.plan.data[i].player[j].stamen_deck_ids;
                    if ((0 <= stamen_deck_id)
                    && (10 >= stamen_deck_id)
                    && (_player_id == deck.player_mng_id[stamen_deck_id]))
                    {
                        ret = true;
                        break;
                    }

                    int bench_deck_id = deck.plan.data[i].player[j].bench_deck_ids;
                    if ((0 <= bench_deck_id)
                    && (4 >= bench_deck_id)
                    && (_player_id == deck.bench_info.player_mng_ids[bench_deck_id]))
                    {
                        ret = true;
                        break;
                    }
                }
                // The inner break leaves only the j loop. This check carries a hit out of the i
                // loop as well.
                if (ret)
                {
                    break;
                }
            }
        }
        else
        {
            // In the rival branch, the comparison is against player_id in op_players and
            // op_bench_players, not against management ids. So what _player_id must hold depends
            // on _is_my_team.
            LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int stamen_deck_id = table.op_plan.data[i].player[j].stamen_deck_ids;
                    if ((0 <= stamen_deck_id)
                    && (10 >= stamen_deck_id)
                    && (_player_id == table.op_players[stamen_deck_id].player_id))
                    {
                        ret = true;
                        break;
                    }
                    int bench_deck_id = table.op_plan.data[i].player[j].bench_deck_ids;
                    // The bench comparison is tried only when op_bench_players has at least one
                    // entry.
                    if ((0 <= bench_deck_id)
                    && (4 >= bench_deck_id)
                    && (0 < table.op_bench_players.Length)
                    && (_player_id == table.op_bench_players[bench_deck_id].player_id))
                    {
                        ret = true;
                        break;
                    }
                }
                if (ret)
                {
                    break;
                }
            }
        }
        return ret;
    }

    // マスタープレイヤー（作戦設定）か確認
    public static bool IsPlanSettingPlayer(bool _is_master_id, long _player_id, bool _is_my_team)
    {
        // Both tables are fetched up front, although each branch uses only one of them. For the
        // own team, a master id always gives false; otherwise the own-team scan matches that of
        // the other overload.
        bool ret = false;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        LdbDeck table2 = LDBManager.Instance.GetTable<LdbDeck>();
        if (_is_my_team)
        {
            if (_is_master_id)
            {
                //マスター選手はマスター基準で対応が無いため比較対象外
            }
            else
            {
                LdbDeck.Deck deck = table2.GetCurDeck();
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        int stamen_deck_id = deck.plan.data[i].player[j].stamen_deck_ids;
                        if ((0 <= stamen_deck_id)
                        && (10 >= stamen_deck_id)
                        && (_player_id == deck.player_mng_id[stamen_deck_id]))
                        {
                            ret = true;
                            break;
                        }

                        int bench_deck_id = deck.plan.data[i].player[j].bench_deck_ids;
                        if ((0 <= bench_deck_id)
                        && (4 >= bench_deck_id)
                        && (_player_id == deck.bench_info.player_mng_ids[bench_deck_id]))
                        {
                            ret = true;
                            break;
                        }
                    }
                    if (ret)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // The rival branch ignores _is_master_id and always compares against op_players and
            // op_bench_players player_id values.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int stamen_deck_id = table.op_plan.data[i].player[j].stamen_deck_ids;
                    if ((0 <= stamen_deck_id)
                    && (10 >= stamen_deck_id)
                    && (_player_id == table.op_players[stamen_deck_id].player_id))
                    {
                        ret = true;
                        break;
                    }
                    int bench_deck_id = table.op_plan.data[i].player[j].bench_deck_ids;
                    // This rival bench check tests that op_bench_players is long enough before
                    // indexing it.
                    if ((0 <= bench_deck_id)
                    && (4 >= bench_deck_id)
                    && (bench_deck_id < table.op_bench_players.Length)
                    && (_player_id == table.op_bench_players[bench_deck_id].player_id))
                    {
                        ret = true;
                        break;
                    }
                }
                if (ret)
                {
                    break;
                }
            }
        }
        return ret;
    }
    #endregion

    #region keyman検索＆スキルキーマンid取得

    /// <summary>
    /// 対スキル（キーマン）
    /// </summary>
    public static int GetAffectSkill(int _player_id, bool _is_use_master_id, bool _is_my_team)
    {
        // マスターは考慮しない
        if(_is_use_master_id) { return 0;}

        // 戻り値初期化
        int ret = 0;

        //キーマンメンバー取得
        int keyman_player_index = _is_my_team ? 0 : 1;
        // Index 0 selects the own team's keyman targets and 1 selects the rival's. The returned
        // list holds positions in my_players or op_players, and the player at each position is
        // compared by player_mng_id with _player_id. The result is 1 on a hit and 0 otherwise.
        List<long> targetPlayers = SkillManager.GetKeymanSkillTargetPlayers(keyman_player_index);
        LdbGame table_game = LDBManager.Instance.GetTable<LdbGame>();
        if (null != table_game && null != targetPlayers)
        {
            LdbGame.GamePlayer[] players = _is_my_team ? table_game.my_players : table_game.op_players;
            for (int i = 0; i < targetPlayers.Count; i++)
            {
                // Each long entry of targetPlayers is used directly as an array index into
                // players.
                if (players[targetPlayers[i]].player_mng_id == _player_id)
                {
                    ret = 1;
                    break;
                }
            }
        }

        //キーマンメンバーに対象選手がいない場合、フレンドスキル獲得メンバー取得
        if (ret == 0)
        {
            // The friend keyman targets are checked only when the keyman pass found nothing. They
            // use the same 0/1 team convention, and a hit here also returns 1.
            int friend_keyman_player_index = _is_my_team ? 0 : 1;
            targetPlayers = SkillManager.GetFriendKeymanSkillTargetPlayers(friend_keyman_player_index);
            if (null != table_game && null != targetPlayers)
            {
                LdbGame.GamePlayer[] players = _is_my_team ? table_game.my_players : table_game.op_players;
                for (int i = 0; i < targetPlayers.Count; i++)
                {
                    if (players[targetPlayers[i]].player_mng_id == _player_id)
                    {
                        ret = 1;
                        break;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// キーマンはキーマンスキルを持っているか
    /// </summary>
    public static bool IsKeymanHasKeymanSkill()
    {
        // GetKeymanId supplies the management id that IsMyPlayerHasKeymanSkill checks.
        long keyman_id = GetKeymanId();
        return IsMyPlayerHasKeymanSkill(keyman_id);
    }
    /// <summary>
    /// マイプレイヤーはキーマンスキルを持っているか
    /// </summary>
    public static bool IsMyPlayerHasKeymanSkill(long _player_mng_id)
    {
	// Ids of 0 or below return false before any player data lookup.
	if (_player_mng_id <= 0) {
		return false;
	}

        bool is_has = false;
        int skill_id = System.Convert.ToInt32(get_player_data(_player_mng_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
        // A negative SKILL_KEYMAN value means no skill. A skill id of 0 counts as having a skill.
        is_has = 0 <= skill_id;
        return is_has;
    }
    /// <summary>
    /// キーマンスキル名取得
    /// </summary>
    public static string GetKeymanSkillName()
    {
        // Resolves the keyman's management id and returns that player's keyman skill name.
        long keyman_id = GetKeymanId();
        return GetMyPLayerKeymanSkillName(keyman_id);
    }

    /// <summary>
    /// Returns string.Empty when the id is negative or the player has no keyman skill. Unlike
    /// IsMyPlayerHasKeymanSkill, it accepts id 0. The as-cast yields null when the NAME entry is
    /// not a string.
    /// </summary>
    public static string GetMyPLayerKeymanSkillName(long _player_mng_id)
    {
        string skill_name = string.Empty;
        if (0 <= _player_mng_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(_player_mng_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
            if (0 <= skill_id)
            {
                skill_name = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.NAME) as string;
            }
        }

        return skill_name;
    }

    /// <summary>
    /// キーマンスキル説明取得
    /// </summary>
    public static string GetKeymanSkillText()
    {
        long keyman_id = GetKeymanId();
        return GetMyPlayerKeymanSkillText(keyman_id);
    }
    /// <summary>
    /// Same flow as GetMyPLayerKeymanSkillName, but it returns the EFFECT entry. The local is named
    /// skill_name even though it holds the description text.
    /// </summary>
    public static string GetMyPlayerKeymanSkillText(long _player_mng_id)
    {
        string skill_name = string.Empty;
        if (0 <= _player_mng_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(_player_mng_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
            if (0 <= skill_id)
            {
                skill_name = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
            }
        }

        return skill_name;
    }

    /// <summary>
    /// キーマンスキルレベル取得
    /// </summary>
    public static int GetKeymanSkillLevel()
    {
        long keyman_id = GetKeymanId();
        return GetMyPlayerKeymanSkillLevel(keyman_id);
    }
    /// <summary>
    /// Returns 1 when the id is negative. Otherwise it returns the stored SKILL_KEYMAN_LV, without
    /// checking whether a keyman skill exists.
    /// </summary>
    public static int GetMyPlayerKeymanSkillLevel(long _player_mng_id)
    {
        int skill_lev = 1;
        if (0 <= _player_mng_id)
        {
            skill_lev = System.Convert.ToInt32(get_player_data(_player_mng_id, PLAYER_DATA_INDEX.SKILL_KEYMAN_LV));
        }
        return skill_lev;
    }

    /// <summary>
    /// キーマンスキル効果種類アイコンID取得
    /// </summary>
    public static int GetKeymanSkillIconId()
    {
        long keyman_id = GetKeymanId();
        return GetMyPlayerKeymanSkillIconId(keyman_id);
    }
    /// <summary>
    /// The icon id stays 0 when the id is negative or no skill is set. The (int) cast unboxes
    /// ICON_ID, so that entry must be a boxed int.
    /// </summary>
    public static int GetMyPlayerKeymanSkillIconId(long _player_mng_id)
    {
        int icon_id = 0;
        if (0 <= _player_mng_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(_player_mng_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
            if (0 <= skill_id)
            {
                icon_id = (int)(UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID));
            }
        }

        return icon_id;
    }

    /// <summary>
    /// 現在のデッキにレンタル選手がいるか。
    /// </summary>
    public static bool IsRentalPlayerInCurrentDeck()
    {
        // A rental counts as in the deck only when both ids are positive: one of the player's own
        // players swapped out and a rental swapped in.
        LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
        LdbDeck.Deck cur = table.GetCurDeck();
        return (0 < cur.deck_out_my_player_mng_id && 0 < cur.deck_in_rental_player_mng_id);
    }

    /// <summary>
    /// フレンドキーマンスキル判定
    /// </summary>
    public static bool IsFriendKeymanHasKeymanSkill()
    {
        // GetRentalPlayerId gives a management id, and only positive ids are checked. The rental
        // must have friend_status Friend. The skill lookup uses the rental's player_id with true
        // as the third argument. Cur_rental_player is tried first, and Rental_players is scanned
        // only if that did not find a skill.
        bool is_has = false;
        long rental_active_id = GetRentalPlayerId();
        if (0 < rental_active_id)
        {
            LdbRentalList table = LDBManager.Instance.GetTable<LdbRentalList>();
            LdbRentalList.RentalPlayer rental = table.Cur_rental_player;
            if (rental_active_id == rental.player_mng_id)
            {
                if (rental.friend_status == LdbFriend.FriendStatus.Friend)
                {
                    int skill_id = System.Convert.ToInt32(get_player_data(rental.player_id, PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
                    is_has = 0 <= skill_id;
                }

            }
            if (!is_has)
            {
                LdbRentalList.RentalPlayer[] rentalList = table.Rental_players;
                if (rentalList != null)
                {
                    for (int i = 0; i < rentalList.Length; ++i)
                    {
                        if (rental_active_id == rentalList[i].player_mng_id)
                        {
                            if (rentalList[i].friend_status == LdbFriend.FriendStatus.Friend)
                            {
                                int skill_id = System.Convert.ToInt32(get_player_data(rentalList[i].player_id, PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
                                is_has = 0 <= skill_id;
                                // The break sits inside the Friend branch. A matching entry that
                                // is not a friend therefore lets the scan continue to later
                                // entries.
                                break;
                            }
                        }
                    }
                }
            }
        }
        return is_has;
    }
    /// <summary>
    /// フレンドキーマンスキル名取得
    /// </summary>
    public static string GetFriendSkillName()
    {
        // Unlike IsFriendKeymanHasKeymanSkill, this getter and the two below skip the friend
        // status check. They look up SKILL_KEYMAN by the rental management id, without the third
        // argument.
        string skill_name = string.Empty;
        long rental_active_id = GetRentalPlayerId();
        if (0 < rental_active_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_active_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
            if (0 <= skill_id)
            {
                skill_name = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.NAME) as string;
            }
        }

        return skill_name;
    }
    /// <summary>
    /// フレンドキーマンスキル説明取得
    /// </summary>
    public static string GetFriendSkillText()
    {
        string skill_text = string.Empty;
        long rental_active_id = GetRentalPlayerId();
        if (0 < rental_active_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_active_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
            if (0 <= skill_id)
            {
                skill_text = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
            }
        }

        return skill_text;
    }
    /// <summary>
    /// フレンドキーマンスキル効果種類アイコンID取得
    /// </summary>
    public static int GetFriendSkillIconId()
    {
        int icon_id = 0;
        long rental_active_id = GetRentalPlayerId();
        if (0 < rental_active_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_active_id, PLAYER_DATA_INDEX.SKILL_KEYMAN));
            if (0 <= skill_id)
            {
                icon_id = (int)(UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID));
            }
        }
        return icon_id;
    }

    /// <summary>
    /// 対キーマンスキル判定
    /// </summary>
    public static bool IsRivalKeymanHasKeymanSkill()
    {
        // op_team_info.keyman_gp_id is a position in op_players. The skill id is read straight
        // from that GamePlayer rather than through get_player_data, and a negative achter_id means
        // no skill.
        bool is_has = false;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        int achter_id = table.op_players[table.op_team_info.keyman_gp_id].skill_keyman_id;
        is_has = 0 <= achter_id;
        return is_has;
    }
    /// <summary>
    /// 対キーマンスキル名取得
    /// </summary>
    public static string GetRivalKeymanSkillName()
    {
        // Reads the same rival keyman slot as IsRivalKeymanHasKeymanSkill and returns the NAME
        // entry for its skill_keyman_id.
        string skill_name = string.Empty;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        int achter_id = table.op_players[table.op_team_info.keyman_gp_id].skill_keyman_id;
        skill_name = UI_skill_datas.get_skill_data(achter_id, UI_skill_datas.SKILL_DATA_INDEX.NAME) as string;
        return skill_name;
    }
    /// <summary>
    /// 対キーマンスキル説明取得
    /// </summary>
    public static string GetRivalKeymanSkillText()
    {
        string skill_text = string.Empty;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        // Same slot as the name getter, returning the EFFECT text instead.
        int achter_id = table.op_players[table.op_team_info.keyman_gp_id].skill_keyman_id;
        skill_text = UI_skill_datas.get_skill_data(achter_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
        return skill_text;
    }
    /// <summary>
    /// 対キーマンスキル効果種類アイコンID取得
    /// </summary>
    public static int GetRivalKeymanSkillIconID()
    {
        int icon_id = 0;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        // Same slot again; the ICON_ID entry is unboxed with an (int) cast.
        int achter_id = table.op_players[table.op_team_info.keyman_gp_id].skill_keyman_id;
        icon_id = (int)(UI_skill_datas.get_skill_data(achter_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID));
        return icon_id;
    }
    /// <summary>
    /// 対控えキーマンスキル判定
    /// </summary>
    public static bool IsRivalBenchKeymanHasKeymanSkill()
    {
        bool is_has = false;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        // The rival bench keyman is always op_bench_players[0]. An empty bench gives false.
        if (0 < table.op_bench_players.Length)
        {
            int bench_achter_id = table.op_bench_players[0].skill_keyman_id;
            is_has = 0 <= bench_achter_id;
        }
        return is_has;
    }
    /// <summary>
    /// 対控えキーマンスキル名取得
    /// </summary>
    public static string GetRivalBenchKeymanSkillName()
    {
        string skill_name = string.Empty;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        // The fixed text 準備中 is returned when the rival bench is empty. When a bench player
        // exists, it is replaced by that player's skill NAME.
        skill_name = "準備中";
        if (0 < table.op_bench_players.Length)
        {
            int bench_achter_id = table.op_bench_players[0].skill_keyman_id;
            skill_name = UI_skill_datas.get_skill_data(bench_achter_id, UI_skill_datas.SKILL_DATA_INDEX.NAME) as string;
        }
        return skill_name;
    }
    /// <summary>
    /// 対控えキーマンスキル説明取得
    /// </summary>
    public static string GetRivalBenchKeymanSkillText()
    {
        string skill_text = string.Empty;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        // Same fallback as the bench name getter, returning EFFECT when op_bench_players has an
        // entry.
        skill_text = "準備中";
        if (0 < table.op_bench_players.Length)
        {
            int bench_achter_id = table.op_bench_players[0].skill_keyman_id;
            skill_text = UI_skill_datas.get_skill_data(bench_achter_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
        }
        return skill_text;
    }
    /// <summary>
    /// 対控えキーマンスキル効果種類アイコンID取得
    /// </summary>
    public static int GetRivalBenchKeymanSkillIconID()
    {
        int icon_id = 0;
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        // The icon id stays 0 for an empty rival bench.
        if (0 < table.op_bench_players.Length)
        {
            int bench_achter_id = table.op_bench_players[0].skill_keyman_id;
            icon_id = (int)(UI_skill_datas.get_skill_data(bench_achter_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID));
        }
        return icon_id;
    }

    /// <summary>
    /// 対レンタルキーマンスキル判定
    /// </summary>
    public static bool IsRivalRentalHasKeymanSkill()
    {
        bool is_has = false;
        // GetRivalRentalId returns an int, and 0 is treated as a valid id here. The friend getters
        // above require ids above 0. The skill lookup passes true as the third argument.
        int rental_id = GetRivalRentalId();
        if (0 <= rental_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_id, PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
            is_has = 0 <= skill_id;
        }
        return is_has;
    }
    /// <summary>
    /// 対レンタルキーマンスキル名取得
    /// </summary>
    public static string GetRivalRentalSkillName()
    {
        string skill_name = string.Empty;
        int rental_id = GetRivalRentalId();
        // 準備中 stays as the result when GetRivalRentalId is negative.
        skill_name = "準備中";
        if (0 <= rental_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_id, PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
            skill_name = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.NAME) as string;
        }
        return skill_name;
    }
    /// <summary>
    /// 対レンタルキーマンスキル説明取得
    /// </summary>
    public static string GetRivalRentalSkillText()
    {
        string skill_text = string.Empty;
        int rental_id = GetRivalRentalId();
        // Same fallback as GetRivalRentalSkillName, returning EFFECT text for a valid rival
        // rental.
        skill_text = "準備中";
        if (0 <= rental_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_id, PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
            skill_text = UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
        }
        return skill_text;
    }
    /// <summary>
    /// 対レンタルキーマンスキル効果種類アイコンID取得
    /// </summary>
    public static int GetRivalRentalSkillIconId()
    {
        int icon_id = 0;
        int rental_id = GetRivalRentalId();
        // The icon id stays 0 when there is no rival rental.
        if (0 <= rental_id)
        {
            int skill_id = System.Convert.ToInt32(get_player_data(rental_id, PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
            icon_id = (int)(UI_skill_datas.get_skill_data(skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID));
        }
        return icon_id;
    }
    #endregion

    #region デッキ系情報取得

    /// <summary>
    /// 選択中のデッキインデックスを取得する。※戻り値 - 1 が通常デッキidと一致する
    /// </summary>
    public static int GetMyDeckIndex()
    {
        // Finds the array position of the deck whose deck_id equals LdbUser.Deck_id, or -1. For
        // example, decks with deck_id 1, 2, 3 and Deck_id 2 give 1. Every parameterless deck
        // getter below depends on this index.
        int ret = -1;
        LdbUser table_user = LDBManager.Instance.GetTable<LdbUser>();
        int deck_id = table_user.Deck_id;
        LdbDeck table_deck = LDBManager.Instance.GetTable<LdbDeck>();
        for (int i = 0; i < table_deck.decks.Length; ++i)
        {
            if (deck_id == table_deck.decks[i].deck_id)
            {
                ret = i;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤーデッキのトータルコスト
    /// </summary>
    public static int GetTotalCostMyDeck()
    {
        int ret = 0;
        // Returns 0 when no deck matches; otherwise it delegates to the Deck overload. The
        // offence, defence, bench and coach getters follow the same pattern.
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetTotalCostMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤーデッキのトータルオフェンス
    /// </summary>
    public static int GetTotalOffenceMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetTotalOffenceMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤーデッキのトータルディフェンス
    /// </summary>
    public static int GetTotalDefenceMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetTotalDefenceMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// 渡されたデッキのマイプレイヤーデッキのトータルコスト
    /// </summary>
    public static int GetTotalCostMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long[] deck_player_ids = _deck.player_mng_id;
        if (deck_player_ids != null)
        {
            for (int i = 0; i < deck_player_ids.Length; ++i)
            {
                // Every slot in player_mng_id is passed to get_player_data without a sign test,
                // and each COST is added to the total.
                ret += System.Convert.ToInt32(get_player_data(deck_player_ids[i], PLAYER_DATA_INDEX.COST));
            }
        }

        return ret;
    }

    /// <summary>
    /// マイプレイヤーデッキのトータルオフェンス
    /// </summary>
    public static int GetTotalOffenceMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long[] deck_player_ids = _deck.player_mng_id;
        if (deck_player_ids != null)
        {
            for (int i = 0; i < deck_player_ids.Length; ++i)
            {
                // Adds OFFENCE_TOTAL for every starting slot. Bench players are not included here.
                ret += System.Convert.ToInt32(get_player_data(deck_player_ids[i], PLAYER_DATA_INDEX.OFFENCE_TOTAL));
            }
        }

        return ret;
    }

    /// <summary>
    /// マイプレイヤーデッキのトータルディフェンス
    /// </summary>
    public static int GetTotalDefenceMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long[] deck_player_ids = _deck.player_mng_id;
        if (deck_player_ids != null)
        {
            for (int i = 0; i < deck_player_ids.Length; ++i)
            {
                // Adds DEFENCE_TOTAL for every starting slot.
                ret += System.Convert.ToInt32(get_player_data(deck_player_ids[i], PLAYER_DATA_INDEX.DEFENCE_TOTAL));
            }
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー控えのトータルコスト
    /// </summary>
    public static int GetBenchTotalCostMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetBenchTotalCostMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督トータルコスト
    /// </summary>
    public static int GetHeadCoachCostMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetHeadCoachCostMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督ボーナスUPコスト
    /// </summary>
    public static int GetBonusCostMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetBonusCostMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督オフェンス
    /// </summary>
    public static int GetCoachOffenceMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetCoachOffenceMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督オフェンス
    /// </summary>
    public static int GetCoachOffenceMyDeck(LdbDeck.Deck _deck)
    {
        // Unlike the coach cost getters, this does not test headcoach_mng_id for a positive value.
        // Whatever get_player_data returns for that id is converted.
        return System.Convert.ToInt32(get_player_data(_deck.headcoach_mng_id, PLAYER_DATA_INDEX.OFFENCE_TOTAL));
    }

    /// <summary>
    /// マイプレイヤー監督ディフェンス
    /// </summary>
    public static int GetCoachDiffenceMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetCoachDiffenceMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督ディフェンス
    /// </summary>
    public static int GetCoachDiffenceMyDeck(LdbDeck.Deck _deck)
    {
        // Reads DEFENCE_TOTAL for the head coach, again with no test on headcoach_mng_id.
        return System.Convert.ToInt32(get_player_data(_deck.headcoach_mng_id, PLAYER_DATA_INDEX.DEFENCE_TOTAL));
    }

    /// <summary>
    /// マイプレイヤー控えのトータルオフェンス
    /// </summary>
    public static int GetBenchTotalOffenceMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetBenchTotalOffenceMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// マイプレイヤー控えのトータルディフェンス
    /// </summary>
    public static int GetBenchTotalDefenceMyDeck()
    {
        int ret = 0;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            ret = GetBenchTotalDefenceMyDeck(table.decks[deck_index]);
        }
        return ret;
    }

    /// <summary>
    /// 渡されたデッキのマイプレイヤー控えのトータルコスト
    /// </summary>
    public static int GetBenchTotalCostMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long[] bench_player_ids = _deck.bench_info.player_mng_ids;
        if (bench_player_ids != null && bench_player_ids.Length > 0)
        {
            for (int i = 0; i < bench_player_ids.Length; ++i)
            {
                // Adds the COST of every bench management id. A null or empty bench gives 0.
                ret += System.Convert.ToInt32(get_player_data(bench_player_ids[i], PLAYER_DATA_INDEX.COST));
            }
        }

        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督のトータルコスト
    /// </summary>
    public static int GetHeadCoachCostMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long coach_player_id = _deck.headcoach_mng_id;
        // A head coach id of 0 or below adds no cost.
        if (0 < coach_player_id)
        {
            ret = System.Convert.ToInt32(get_player_data(coach_player_id, PLAYER_DATA_INDEX.COST));
        }

        return ret;
    }

    /// <summary>
    /// マイプレイヤー監督のボーナスUPコスト
    /// </summary>
    public static int GetBonusCostMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long coach_player_id = _deck.headcoach_mng_id;
        if (0 < coach_player_id)
        {
            // Reads the coach's COST_UP_TOTAL, which is returned as the bonus cost. It is 0 when
            // there is no head coach.
            ret = System.Convert.ToInt32(get_player_data(coach_player_id, PLAYER_DATA_INDEX.COST_UP_TOTAL));
        }

        return ret;
    }

    /// <summary>
    /// 渡されたデッキのマイプレイヤー控えのトータルオフェンス
    /// </summary>
    public static int GetBenchTotalOffenceMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long[] bench_player_ids = _deck.bench_info.player_mng_ids;
        if (bench_player_ids != null && bench_player_ids.Length > 0)
        {
            for (int i = 0; i < bench_player_ids.Length; ++i)
            {
                ret += System.Convert.ToInt32(get_player_data(bench_player_ids[i], PLAYER_DATA_INDEX.OFFENCE_TOTAL));
            }
        }
        // Bench offence is halved and then rounded. Mathf.RoundToInt sends .5 to the even integer,
        // so 15 gives 8 and 13 gives 6.
        ret = Mathf.RoundToInt(ret * 0.5f);
        return ret;
    }

    /// <summary>
    /// 渡されたデッキのマイプレイヤー控えのトータルディフェンス
    /// </summary>
    public static int GetBenchTotalDefenceMyDeck(LdbDeck.Deck _deck)
    {
        int ret = 0;
        long[] bench_player_ids = _deck.bench_info.player_mng_ids;
        if (bench_player_ids != null && bench_player_ids.Length > 0)
        {
            for (int i = 0; i < bench_player_ids.Length; ++i)
            {
                ret += System.Convert.ToInt32(get_player_data(bench_player_ids[i], PLAYER_DATA_INDEX.DEFENCE_TOTAL));
            }
        }
        // Bench defence is halved with the same round-half-to-even rule, so a total of 21 gives 10
        // and 23 gives 12.
        ret = Mathf.RoundToInt(ret * 0.5f);
        return ret;
    }

    /// <summary>
    /// デッキ控え選手
    /// </summary>
    /// <param name="bench_index">控え番号</param>
    public static long GetBenchId(int bench_index)
    {
        // bench_index counts from 1: index 1 reads player_mng_ids[0]. Returns -1 when no deck is
        // selected, the bench is empty, or bench_index is larger than the bench length.
        long ret = -1;
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
            if ((table.decks[deck_index].bench_info.player_mng_ids.Length > 0) && (table.decks[deck_index].bench_info.player_mng_ids.Length >= bench_index))
            {
                ret = table.decks[deck_index].bench_info.player_mng_ids[(bench_index - 1)];
            }
        }
        return ret;
    }
    /// <summary>
    /// デッキ控え選手
    /// </summary>
    /// <param name="_is_master_id">True: マスター選手モード / False: 昔からあるモード</param>
    public static long GetBenchId(bool _is_master_id = false)
    {
        // In master mode, returns bench_keyman_mng_id from the match table when bench_keyman_gp_id
        // is positive. Otherwise it returns the selected deck's first bench id if that id is
        // positive. In all other cases it returns -1.
        long ret = -1;
        if (_is_master_id)
        {
            // マスターキーから取得しなければならない
            LdbGame table_op = LDBManager.Instance.GetTable<LdbGame>();
            if (table_op.my_team_info.bench_keyman_gp_id > 0)
            {
                ret = table_op.my_team_info.bench_keyman_mng_id;
            }
        }
        else
        {
            int deck_index = GetMyDeckIndex();
            if (0 <= deck_index)
            {
                LdbDeck table = LDBManager.Instance.GetTable<LdbDeck>();
                if ((table.decks[deck_index].bench_info.player_mng_ids.Length > 0) && (table.decks[deck_index].bench_info.player_mng_ids[0] > 0))
                {
                    ret = table.decks[deck_index].bench_info.player_mng_ids[0];
                }
            }
        }
        return ret;
    }

    #endregion
}
