/*
 * Static helpers that answer questions about the player's current deck, the opponent in the loaded
 * match, friends and owned players, all by reading tables fetched from
 * LDBManager.Instance.GetTable. Most deck getters first call GetMyDeckIndex and return a sentinel
 * of -1 or 0 when it is negative, so callers must check against the sentinel that method
 * documents. Roster builders combine GetHoldPlayerIdList with PlayerMasterManager data to filter
 * players by position, same name and the is_studying flag. The defence attribute is found by
 * summing defence values per player type and passing the sums to CalcDefenceAttribute. The static
 * ldb_my_player field caches the LdbMyPlayer table through GetLdbMyPlayer and SetLdbMyPlayer, and
 * ChangeStamenPlayer writes straight into the cached deck data.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UI_get_comm_datas : MonoBehaviour {
    //========================================================
    // 共通利用するﾒｿｯﾄﾞ
    //========================================================


    /// <summary>
    /// キーマン選手のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：-1
    /// </returns>
    public static long GetKeymanId(bool _is_master_id = false)
    {
        // -1 is returned when no keyman can be resolved, either from a bad slot number or from a
        // missing current deck.
        long keyman_id = -1;

        // With _is_master_id set, the keyman is read from the loaded match data in LdbGame and the
        // result is the player_id at that starting slot. Without it, the management ID stored on
        // the current deck is returned.
        if (_is_master_id)
        {
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            int keyman_stamen_number = ldbGame.my_team_info.keyman_gp_id;
            // keyman_gp_id is a starting slot index, and only 0 to 10 is accepted, matching eleven
            // starters. For example, 11 or -1 leaves the result at -1 and my_players is not
            // indexed.
            if (0 <= keyman_stamen_number && 11 > keyman_stamen_number)
            {
                keyman_id = ldbGame.my_players[keyman_stamen_number].player_id;
            }
        }
        else
        {
            // A negative deck index means no current deck resolves. Every deck-based getter in
            // this file uses the same guard before it indexes decks.
            int deck_index = GetMyDeckIndex();

            if (0 <= deck_index)
            {
                LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
                // The stored value is returned as it is, so an unset keyman may come back as
                // whatever the deck holds rather than -1.
                keyman_id = ldbDeck.decks[deck_index].keyman_player_mng_id;
            }
        }

        return keyman_id;
    }

    /// <summary>
    /// CP選手のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：0
    /// </returns>
    public static long GetCkId()
    {
        // Unlike the keyman, PK and head coach getters, the CK getter uses 0 as its failure value,
        // so callers should test for 0 here.
        long ck_id = 0;

        int deck_index = GetMyDeckIndex();

        if (0 <= deck_index)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            ck_id = ldbDeck.decks[deck_index].ck_player_mng_id;
        }

        return ck_id;
    }

    /// <summary>
    /// FK選手のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：0
    /// </returns>
    public static long GetFkId()
    {
        // FK also uses 0 on failure. The value is read from the same deck entry that
        // ChangeStamenPlayer updates.
        long fk_id = 0;

        int deck_index = GetMyDeckIndex();

        if (0 <= deck_index)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            fk_id = ldbDeck.decks[deck_index].fk_player_mng_id;
        }

        return fk_id;
    }

    /// <summary>
    /// PK選手のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：-1
    /// </returns>
    public static long GetPkId()
    {
        // PK failure is -1, which differs from CK and FK.
        long pk_id = -1;

        int deck_index = GetMyDeckIndex();

        if (0 <= deck_index)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            pk_id = ldbDeck.decks[deck_index].pk_player_mng_id;
        }

        return pk_id;
    }

    /// <summary>
    /// 監督のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：-1
    /// </returns>
    public static long GetHeadCoachId()
    {
        // The head coach ID comes from the deck's headcoach_mng_id. ChangeStamenPlayer never
        // rewrites this field.
        long headcoatch_id = -1;

        int deck_index = GetMyDeckIndex();

        if (0 <= deck_index)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            headcoatch_id = ldbDeck.decks[deck_index].headcoach_mng_id;
        }

        return headcoatch_id;
    }

    /// <summary>
    /// 対象選手のマネージメントIDから、背番号を取得
    /// </summary>
    /// <returns>
    /// 失敗：-1
    /// </returns>
    public static int GetMyPlayerNumber(long _player_mng_id)
    {
        // The returned number is the slot index inside the deck's starting array, not a value
        // stored on the player. -1 means the deck is missing or the ID is absent.
        int player_number = -1;

        int deck_index = GetMyDeckIndex();

        if (0 <= deck_index)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            long[] stamen = ldbDeck.decks[deck_index].player_mng_id;

            // The scan stops at the first match, so if an ID appeared twice the lower slot wins.
            // For example, an ID at slot 3 yields 3.
            for (int num_player = 0; num_player < stamen.Length; num_player++)
            {
                if (_player_mng_id == stamen[num_player])
                {
                    player_number = num_player;
                    break;
                }
            }
        }

        return player_number;
    }

    /// <summary>
    /// キーマン選手のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：-1
    /// </returns>
    public static int GetRivalKeymanId()
    {
        // This mirrors the master-ID branch of GetKeymanId, but reads the opponent's team info and
        // players from LdbGame.
        int keyman_id = -1;

        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        int keyman_stamen_number = ldbGame.op_team_info.keyman_gp_id;
        // The same 0 to 10 starting slot range applies, and anything outside it returns -1.
        if (0 <= keyman_stamen_number && 11 > keyman_stamen_number)
        {
            keyman_id = ldbGame.op_players[keyman_stamen_number].player_id;
        }

        return keyman_id;
    }

    /// <summary>
    /// ベンチキーマン選手のマネージメントIDを取得
    /// </summary>
    /// <returns>
    /// 失敗：-1
    /// </returns>
    public static int GetRivalBenchKeymanId()
    {
        int keyman_id = -1;

        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

        // When the opponent has bench players, the first bench entry's player_id is returned.
        // Otherwise the bench_keyman_gp_id value from the team info is returned unchanged.
        if(ldbGame.op_bench_players.Length > 0)
        {
            keyman_id = ldbGame.op_bench_players[0].player_id;
        }else
        {
            keyman_id = ldbGame.op_team_info.bench_keyman_gp_id;
        }

        return keyman_id;
    }


    /// <summary>
    /// レンタル選手のマネージメントIDを取得
    /// </summary>
    /// <returns></returns>
    public static int GetRivalRentalId()
    {
        int rentalId = -1;

        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

        // The raw rental_id is read first and then normalised on the next line.
        rentalId = ldbGame.op_team_info.rental_id;

        // Zero and negative IDs both become -1. For example, 0 gives -1 and 57 stays 57.
        // GetRentalPlayerId treats 0 differently.
        rentalId = (rentalId <= 0) ? -1 : rentalId;

        return rentalId;
    }



    /// <summary>
    /// 指定したプレイヤーが友人のキーマンかを問い合わせる
    /// </summary>
    /// <param name="_player_mng_id">判定する相手id(プレイヤー管理ID)</param>
    /// <param name="_is_master_id"></param>
    /// <returns></returns>
    public static bool IsFriendKeyman(long _player_mng_id, bool _is_master_id)
    {
        // The result is true only when a friend entry matches both the viewed friend's user_id and
        // the resolved keyman ID.
        bool ret = false;

        LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
        // mid starts as the argument narrowed to int. If no mapping is found below, this narrowed
        // value is what gets compared with keyman_player_id.
        int mid = (int)_player_mng_id;

        // A management ID is turned into a player_id by finding it among the viewed friend's
        // starting players. With _is_master_id set, the argument is already taken as that ID.
        if (!_is_master_id)
        {
            for (int i = 0; i < ldbFriend.friend_detail.players.Length; ++i)
            {
                if (_player_mng_id == ldbFriend.friend_detail.players[i].player_mng_id)
                {
                    mid =ldbFriend.friend_detail.players[i].player_id;
                    break;
                }
            } 
        }

        // friend_detail.user_id identifies the friend being viewed, and only friend-list entries
        // for that user can produce a match.
        int user_id = ldbFriend.friend_detail.user_id;
        for (int i = 0; i < ldbFriend.friend.Length; ++i)
        {
            if (user_id == ldbFriend.friend[i].user_id &&
                mid == ldbFriend.friend[i].keyman_player_id)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 指定したプレイヤーが友人のベンチキーマンかを問い合わせる
    /// </summary>
    /// <param name="_player_mng_id">判定する相手id(プレイヤー管理ID)</param>
    /// <param name="_is_master_id"></param>
    /// <returns></returns>
    public static bool IsFriendBenchKeyman(long _player_mng_id,bool _is_master_id)
    {
        // This works like IsFriendKeyman but searches the friend's bench players instead of the
        // starters.
        bool ret = false;

        LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
        int mid = (int)_player_mng_id;

        // The management ID is mapped to a player_id through friend_detail.bench_players when
        // _is_master_id is false.
        if (!_is_master_id)
        {
            for (int i = 0; i < ldbFriend.friend_detail.bench_players.Length; ++i)
            {
                if (_player_mng_id == ldbFriend.friend_detail.bench_players[i].player_mng_id)
                {
                    mid = ldbFriend.friend_detail.bench_players[i].player_id;
                    break;
                }
            }
        }

        int user_id = ldbFriend.friend_detail.user_id;
        for (int i = 0; i < ldbFriend.friend.Length; ++i)
        {
            // The check compares mid with the first bench player's player_id, not with a field on
            // the friend entry, so only bench slot 0 can count as the bench keyman. It also
            // requires the friend list to contain the viewed user and a non-empty bench.
            if (user_id == ldbFriend.friend[i].user_id && 0 < ldbFriend.friend_detail.bench_players.Length &&
                mid == ldbFriend.friend_detail.bench_players[0].player_id)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }


    /// <summary>
    /// デッキからベンチ選手のマネージメントIDを取得
    /// </summary>
    /// <param name="_is_my_team"></param>
    /// <param name="_player_index"></param>
    /// <returns></returns>
    public static long GetDeckBenchPlayerId(bool _is_my_team, int _player_index)
    {
        // -1 is returned when the deck, the bench array or the opponent's bench entry is missing.
        long player_id = -1;

        if (_is_my_team)
        {
            // For the own team the bench ID comes from bench_info.player_mng_ids. The caller must
            // pass an index within that array, because only null is tested here.
            int deck_index = GetMyDeckIndex();

            if (0 <= deck_index)
            {
                LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
                long[] bench_stamens = ldbDeck.decks[deck_index].bench_info.player_mng_ids;

                if (null != bench_stamens)
                {
                    player_id = bench_stamens[_player_index];
                }
            }
        }
        else
        {
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            
            // For the opponent, the table, the bench array and the index are all checked, so an
            // out-of-range index returns -1 instead of indexing.
            if (null != ldbGame
                && null != ldbGame.op_bench_players
                && ldbGame.op_bench_players.Length > _player_index)
            {
                player_id = ldbGame.op_bench_players[_player_index].player_id;
            }

        }

        return player_id;
    }


    /// <summary>
    /// デッキから先発選手のマネージメントIDを取得
    /// </summary>
    /// <param name="_is_my_team"></param>
    /// <param name="_player_index"></param>
    /// <returns></returns>
    public static long GetDeckPlayerId(bool _is_my_team, int _player_index)
    {
        // Starting-player lookups use 0 as their failure value, while the bench getter above uses
        // -1.
        long player_id = 0;

        if (_is_my_team)
        {
            int deck_index = GetMyDeckIndex();

            if (0 <= deck_index)
            {
                LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
                // This is the same array that ChangeStamenPlayer edits in place, so an earlier
                // swap is visible here right away.
                long[] stamens = ldbDeck.decks[deck_index].player_mng_id;

                if (null != stamens)
                {
                    player_id = stamens[_player_index];
                }
            }
        }
        else
        {
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            // For the opponent only the table and the array are checked for null, so _player_index
            // must lie within op_players.
            if (null != ldbGame && null != ldbGame.op_players)
            {
                player_id = ldbGame.op_players[_player_index].player_id;
            }
        }

        return player_id;
    }

    /// <summary>
    /// デッキ陣形の取得
    /// </summary>
    /// <param name="_match_type"></param>
    /// <param name="_match_index"></param>
    /// <param name="_is_my_team"></param>
    /// <returns></returns>
    public static int GetDeckFormationId(
        E_MATCH_TYPE _match_type,
        int _match_index,
        bool _is_my_team)
    {
        // The match type and match index parameters are not read. The opponent side always yields
        // 0.
        int formationId = 0;

        if(_is_my_team)
        {
            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
            // The deck is matched by deck_id against LdbUser.Deck_id rather than through
            // GetMyDeckIndex. If no deck has that ID, the result stays 0.
            int deckId = ldbUser.Deck_id;

            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            for (int i = 0; i < ldbDeck.decks.Length; ++i)
            {
                if(deckId == ldbDeck.decks[i].deck_id)
                {
                    formationId = ldbDeck.decks[i].formation;
                    break;
                }
            }
        }

        return formationId;
    }


    /// <summary>
    /// 試合ポジションを取得
    /// </summary>
    /// <param name="_is_my_team"></param>
    /// <param name="_player_index"></param>
    /// <returns></returns>
    public static Vector2 GetPLayerPosition(bool _is_my_team, int _player_index)
    {
        // Vector2.zero is returned whenever the deck or the opponent data is missing.
        Vector2 position = Vector2.zero;

        if(_is_my_team)
        {
            int deck_index = GetMyDeckIndex();

            if (0 <= deck_index)
            {
                LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
                // For the own team, positions are kept per slot in the deck's field_pos array. For
                // the opponent, each GamePlayer carries its own field_pos.
                position = ldbDeck.decks[deck_index].field_pos[_player_index];
            }
        }
        else
        {
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            if(null != ldbGame && null != ldbGame.op_players)
            {
                position = ldbGame.op_players[_player_index].field_pos;
            }
        }

        return position;
    }

    /// <summary>
    /// システムコストの上限を取得
    /// </summary>
    /// <returns></returns>
    public static int GetCostMax()
    {
        // This is the base limit only. IsChangeablePlayer adds GetBonusCostMyDeck on top of it
        // before comparing.
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        return ldbUser.Formation_cost_max;
    }

    /// <summary>
    /// レンタル選手を取得
    /// </summary>
    /// <param name="_is_master_id"></param>
    /// <returns></returns>
    public static long GetRentalPlayerId(bool _is_master_id = false)
    {
        // In the master-ID branch the match's rental_id is returned unfiltered. In the other
        // branch only negative values are normalised.
        long rentalId = -1;

        if(_is_master_id)
        {
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
            rentalId = ldbGame.my_team_info.rental_id;
        }
        else
        {
            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
            rentalId = ldbUser.Rental_player_mng_id;

            // Only negatives become -1, so a Rental_player_mng_id of 0 is returned as 0.
            // GetRivalRentalId maps 0 to -1 instead.
            if(0 > rentalId)
            {
                rentalId = -1;
            }
        }

        return rentalId;
    }

    /// <summary>
    /// 選手を入れ替える
    /// </summary>
    /// <param name="_stamen_player_id"></param>
    /// <param name="_change_player_id"></param>
    public static void ChangeStamenPlayer(
        long _stamen_player_id,
        long _change_player_id)
    {
        // The swap writes directly into the deck held by the LdbDeck table, with no copy and no
        // validation. IsChangeablePlayer is the check meant to run beforehand.
        int deck_index = GetMyDeckIndex();
        if (0 <= deck_index)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            long[] stamen = ldbDeck.decks[deck_index].player_mng_id;

            // スタメンの入れ替え
            if (null != stamen)
            {
                // Only the first slot holding the outgoing ID is replaced. If the outgoing ID is
                // not a starter, the array is left unchanged.
                for (int i = 0; i < stamen.Length; ++i)
                {
                    if(_stamen_player_id == stamen[i])
                    {
                        stamen[i] = _change_player_id;
                        break;
                    }
                }

                // キーマンの入れ替え
                if(ldbDeck.decks[deck_index].keyman_player_mng_id == _stamen_player_id)
                {
                    // The role fields are checked on their own, so a player who is keyman and also
                    // takes set pieces passes every role to the incoming player. These updates run
                    // only when the starting array is non-null.
                    ldbDeck.decks[deck_index].keyman_player_mng_id = _change_player_id;
                }

                // CKの入れ替え
                if (ldbDeck.decks[deck_index].ck_player_mng_id == _stamen_player_id)
                {
                    ldbDeck.decks[deck_index].ck_player_mng_id = _change_player_id;
                }

                // FKの入れ替え
                if (ldbDeck.decks[deck_index].fk_player_mng_id == _stamen_player_id)
                {
                    ldbDeck.decks[deck_index].fk_player_mng_id = _change_player_id;
                }

                // PKの入れ替え
                if (ldbDeck.decks[deck_index].pk_player_mng_id == _stamen_player_id)
                {
                    ldbDeck.decks[deck_index].pk_player_mng_id = _change_player_id;
                }
            }
        }
    }

    /// <summary>
    /// 所持している選手の管理IDが格納されたリストを取得する
    /// </summary>
    /// <returns></returns>
    public static List<long> GetHoldPlayerIdList()
    {
        // Players is read in its stored order, and that order carries through to every roster list
        // built below.
        LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbMyPlayer.MyPlayer[] myPlayers = ldbMyPlayer.Players;

        List<long> holdPlayerIdList = new List<long>();

        for (int i = 0; i < myPlayers.Length; ++i)
        {
            // Entries with a management ID of 0 or less are skipped as empty slots.
            if (myPlayers[i].player_mng_id > 0L)
            {
                holdPlayerIdList.Add(myPlayers[i].player_mng_id);
            }
        }

        return holdPlayerIdList;
    }

    /// <summary>
    /// 交換可能な選手の管理IDが格納されたリストを取得する
    /// 同じ選手でスタメンに含まれていない選手を取得するロジックが組まれているので
    /// 選手固有のフラグなどで操作できないようにする場合はここだけ対応すれば良い
    /// </summary>
    /// <returns></returns>
    // 同名除外オプション追加
    public static List<long> GetReplacementPlayerIdList(E_PLAYER_ORDER order = E_PLAYER_ORDER.GET, bool _exclude_same_name = false)
    {
        // The candidates are the owned players minus the current starters.
        List<long> holdPlayerIdList = GetHoldPlayerIdList();
        List<long> deckPlayerIdList;

        List<long> replacementPlayerIdList = new List<long>();

        int deckIndex = GetMyDeckIndex();
        if (0 <= deckIndex)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            deckPlayerIdList = new List<long>(ldbDeck.decks[deckIndex].player_mng_id);

            LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();

            // デッキに含まれる試合に使用可能な名前を格納
            List<string> deckNameList = new List<string>();
            // The starters' NAME_L values are collected only when same-name exclusion is
            // requested. They are read through get_my_player_data on the deck's management IDs.
            if (_exclude_same_name == true)
            {
                foreach (long _id in deckPlayerIdList)
                {
                    string name_l = get_my_player_data(_id, PLAYER_DATA_INDEX.NAME_L, false) as string;
                    deckNameList.Add(name_l);
                }
            }

            if (null != deckPlayerIdList)
            {
                foreach (long holdId in holdPlayerIdList)
                {
                    if (!deckPlayerIdList.Contains(holdId))
                    {
                        // Players whose is_studying flag is non-zero are never offered as
                        // replacements.
                        if (0 == ldbMyPlayer.GetPlayerByMngId(holdId).is_studying)
                        {
                            if (_exclude_same_name == true)
                            {
                                string name_l = get_my_player_data(holdId, PLAYER_DATA_INDEX.NAME_L, false) as string;
                                // With exclusion on, a candidate whose name matches any starter's
                                // name is dropped, judged by
                                // PlayerMasterManager.IsListContainSameName.
                                if (!PlayerMasterManager.IsListContainSameName(deckNameList, name_l))
                                {
                                    replacementPlayerIdList.Add(holdId);
                                }
                            }
                            else
                            {
                                replacementPlayerIdList.Add(holdId);
                            }
                        }
                    }
                }
            }
        }

        // If the deck index is negative, an empty list is still passed to SortMyPlayers, so the
        // sorted result is empty.
        return SortMyPlayers(replacementPlayerIdList, order);
    }

    /// <summary>
    /// 交換可能な選手の管理IDが格納されたリストを取得する
    /// 同じ選手でスタメンに含まれていない選手を取得するロジックが組まれているので
    /// 選手固有のフラグなどで操作できないようにする場合はここだけ対応すれば良い
    /// </summary>
    /// <returns></returns>
    public static List<long> GetReplacementPlayerIdList()
    {
        // A call with no arguments binds to this overload rather than the one with optional
        // parameters, because C# prefers a candidate that needs no defaults. Callers who want the
        // is_studying filter, same-name exclusion or sorting must pass at least one argument.
        List<long> holdPlayerIdList = GetHoldPlayerIdList();
        List<long> deckPlayerIdList;

        List<long> replacementPlayerIdList = new List<long>();

        int deckIndex = GetMyDeckIndex();
        if (0 <= deckIndex)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
            deckPlayerIdList = new List<long>(ldbDeck.decks[deckIndex].player_mng_id);

            if (null != deckPlayerIdList)
            {
                foreach (long holdId in holdPlayerIdList)
                {
                    // Only deck membership is tested here. The result keeps the order of
                    // GetHoldPlayerIdList.
                    if (!deckPlayerIdList.Contains(holdId))
                    {
                        replacementPlayerIdList.Add(holdId);
                    }
                }
            }
        }

        return replacementPlayerIdList;
    }

    /// <summary>
    /// 所持している選手を選手固有のIDでリスト化する
    /// </summary>
    /// <param name="_pos"></param>
    /// <returns></returns>
    // 同名除外オプション追加
    public static List<long> GetPlayerIdListFromPosition(E_PLAYER_POSITION _pos, bool _exclude_same_name = false)
    {
        // This overload does not skip studying players, unlike the multi-list overload below.
        List<long> holdPlayerIdList = GetHoldPlayerIdList(); // プレイヤーマネージメントIDのリスト
        List<long> thisPosList = new List<long>(); // 指定されたポジションの選手の情報を格納するList

        List<string> name_ls = new List<string>();

        LdbMyPlayer ldbMyPlayer = GetLdbMyPlayer();

        for (int i = 0; i < holdPlayerIdList.Count; ++i)
        {
            LdbMyPlayer.MyPlayer myPlayer = ldbMyPlayer.GetPlayerByMngId(holdPlayerIdList[i]);
            int player_id = myPlayer.player_id;

            PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(player_id);
            int pos = playerMasterAsset.position;

            // E_PLAYER_POSITION.ALL accepts every position. Otherwise the enum's integer value
            // must equal the master data's position.
            if (_pos == E_PLAYER_POSITION.ALL || (int)_pos == pos)
            {
                // 同名除外				
                if (_exclude_same_name == true)
                {
                    string pm_name = playerMasterAsset.name_l;
                    // With exclusion on, the first player of a name in holding order is kept and
                    // later ones are dropped, with no comparison of strength.
                    if (!PlayerMasterManager.IsListContainSameName(name_ls, pm_name))
                    {
                        name_ls.Add(pm_name);
                        thisPosList.Add (holdPlayerIdList [i]);
                    }
                }
                else
                {
                    thisPosList.Add(holdPlayerIdList[i]);
                }
            }
        }

        return thisPosList;
    }

    /// <summary>
    /// The first call stores the table in the static ldb_my_player, and later calls return that
    /// stored instance without asking LDBManager again.
    /// </summary>
    public static LdbMyPlayer GetLdbMyPlayer()
    {
        LdbMyPlayer ldbMyPlayer;
        if (null != ldb_my_player)
        {
            ldbMyPlayer = ldb_my_player;
        }
        else
        {
            ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
            ldb_my_player = ldbMyPlayer;
        }

        return ldbMyPlayer;
    }

    /// <summary>
    /// This primes the same cache without returning it, and leaves an already cached table
    /// untouched.
    /// </summary>
    public static void SetLdbMyPlayer()
    {
        if (null == ldb_my_player)
        {
            ldb_my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
        }
    }

    /// <summary>
    /// The results are appended to the caller's five lists, which are not cleared here. With
    /// _exclude_same_name set, _list_all must be empty on entry, because name_ls indices are used
    /// to address _list_all directly.
    /// </summary>
    public static void GetPlayerIdListFromPosition(List<long> _list_all,
        List<long> _list_fw,
        List<long> _list_mf,
        List<long> _list_df,
        List<long> _list_gk,
        bool _exclude_same_name = false,
        E_PLAYER_POSITION[] _exclude_positions = null)
    {
        List<long> holdPlayerIdList = GetHoldPlayerIdList(); // プレイヤーマネージメントIDのリスト
        List<string> name_ls = new List<string>();

        // The lookup goes through the cached table, so a table fetched before a later reload is
        // the one consulted.
        LdbMyPlayer ldbMyPlayer = GetLdbMyPlayer();

        for (int i = 0; i < holdPlayerIdList.Count; ++i)
        {
            LdbMyPlayer.MyPlayer myPlayer = ldbMyPlayer.GetPlayerByMngId(holdPlayerIdList[i]);
            int player_id = myPlayer.player_id;

            LdbMyPlayer.MyPlayer ptmp = ldbMyPlayer.GetPlayerByMngId(holdPlayerIdList[i]);
            int isst = ptmp.is_studying;

            PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(player_id);

            // Players with a non-zero is_studying flag are never added to any list.
            if (0 == isst)
            {
                // 同名除外				
                if (_exclude_same_name == true)
                {
                    string pm_name = playerMasterAsset.name_l;

                    if (!PlayerMasterManager.IsListContainSameName(name_ls, pm_name))
                    {
                        bool isSkip = false;
                        // Players whose master position equals any value in _exclude_positions are
                        // skipped. A null array excludes nothing.
                        if (null != _exclude_positions)
                        {
                            foreach (E_PLAYER_POSITION ep in _exclude_positions)
                            {
                                if (playerMasterAsset.position == (int)ep)
                                {
                                    isSkip = true;
                                    break;
                                }
                            }

                        }
                        if (!isSkip)
                        {
                            // name_ls and _list_all grow together here, which keeps their indices
                            // aligned for the replacement branch below.
                            name_ls.Add(pm_name);
                            _list_all.Add(holdPlayerIdList[i]);

                            // ポジション別(フォワード)
                            if ((int)E_BALLPLAYER_POSITION.FW == playerMasterAsset.position)
                            {
                                _list_fw.Add(holdPlayerIdList[i]);
                            }
                            // ポジション別(ミッドフィルダー)
                            else if ((int)E_BALLPLAYER_POSITION.MF == playerMasterAsset.position)
                            {
                                _list_mf.Add(holdPlayerIdList[i]);
                            }
                            // ポジション別(ディフェンダー)
                            else if ((int)E_BALLPLAYER_POSITION.DF == playerMasterAsset.position)
                            {
                                _list_df.Add(holdPlayerIdList[i]);
                            }
                            // ポジション別(ゴールキーパー)
                            else if ((int)E_BALLPLAYER_POSITION.GK == playerMasterAsset.position)
                            {
                                _list_gk.Add(holdPlayerIdList[i]);
                            }
                        }
                    }
                    else
                    {
                        // The name was already taken, so sameNameIndex locates the earlier holder
                        // in name_ls, and by the alignment above also in _list_all.
                        int sameNameIndex = PlayerMasterManager.GetIndexListContainSameName(name_ls, pm_name);
                        if (0 <= sameNameIndex && (null == _exclude_positions || 0 > System.Array.IndexOf(_exclude_positions, (E_PLAYER_POSITION)playerMasterAsset.position)))
                        {
                            LdbMyPlayer.MyPlayer targetPlayer = ldbMyPlayer.GetPlayerByMngId(_list_all[sameNameIndex]);
                            LdbMyPlayer.MyPlayer tmpPlayer = ldbMyPlayer.GetPlayerByMngId(holdPlayerIdList[i]);

                            PlayerMasterAsset targetPlayerMasterAsset = PlayerMasterManager.Instance.Get(targetPlayer.player_id);
                            // Strength is PARAM_TOTAL plus get_player_studyParamTotal. The
                            // comparison is strict, so on a tie the earlier player stays. For
                            // example, a kept player at 300 + 20 = 320 is replaced by a newcomer
                            // at 310 + 15 = 325.
                            int targetTotal = System.Convert.ToInt32(get_my_player_data(_list_all[sameNameIndex], PLAYER_DATA_INDEX.PARAM_TOTAL, false)) + get_player_studyParamTotal(targetPlayer);
                            int tmpTotal = System.Convert.ToInt32(get_my_player_data(holdPlayerIdList[i], PLAYER_DATA_INDEX.PARAM_TOTAL, false)) + get_player_studyParamTotal(tmpPlayer);

                            // Exclusion positions are checked above, so a player in an excluded
                            // position never reaches this replacement.
                            if (targetTotal < tmpTotal)
                            {
                                // ポジション別(フォワード)
                                if ((int)E_BALLPLAYER_POSITION.FW == targetPlayerMasterAsset.position)
                                {
                                    // The outgoing player is removed from the position list of its
                                    // own master position. The newcomer is then appended to the
                                    // list for its position, so its place in the position lists
                                    // can change while its place in _list_all does not.
                                    _list_fw.Remove(_list_all[sameNameIndex]);
                                }
                                // ポジション別(ミッドフィルダー)
                                else if ((int)E_BALLPLAYER_POSITION.MF == targetPlayerMasterAsset.position)
                                {
                                    _list_mf.Remove(_list_all[sameNameIndex]);
                                }
                                // ポジション別(ディフェンダー)
                                else if ((int)E_BALLPLAYER_POSITION.DF == targetPlayerMasterAsset.position)
                                {
                                    _list_df.Remove(_list_all[sameNameIndex]);
                                }
                                // ポジション別(ゴールキーパー)
                                else if ((int)E_BALLPLAYER_POSITION.GK == targetPlayerMasterAsset.position)
                                {
                                    _list_gk.Remove(_list_all[sameNameIndex]);
                                }

                                // ポジション別(フォワード)
                                if ((int)E_BALLPLAYER_POSITION.FW == playerMasterAsset.position)
                                {
                                    _list_fw.Add(holdPlayerIdList[i]);
                                }
                                // ポジション別(ミッドフィルダー)
                                else if ((int)E_BALLPLAYER_POSITION.MF == playerMasterAsset.position)
                                {
                                    _list_mf.Add(holdPlayerIdList[i]);
                                }
                                // ポジション別(ディフェンダー)
                                else if ((int)E_BALLPLAYER_POSITION.DF == playerMasterAsset.position)
                                {
                                    _list_df.Add(holdPlayerIdList[i]);
                                }
                                // ポジション別(ゴールキーパー)
                                else if ((int)E_BALLPLAYER_POSITION.GK == playerMasterAsset.position)
                                {
                                    _list_gk.Add(holdPlayerIdList[i]);
                                }

                                // Only the ID in _list_all is overwritten at that index. The name
                                // in name_ls does not need replacing, since both players share the
                                // name.
                                _list_all[sameNameIndex] = holdPlayerIdList[i];
                            }
                        }
                    }
                }
                else
                {
                    // Without same-name exclusion, every non-excluded, non-studying player is
                    // added to _list_all and to its position list.
                    bool isSkip = false;
                    if (null != _exclude_positions)
                    {
                        foreach (E_PLAYER_POSITION ep in _exclude_positions)
                        {
                            if (playerMasterAsset.position == (int)ep)
                            {
                                isSkip = true;
                                break;
                            }
                        }

                    }

                    if (!isSkip)
                    {
                        _list_all.Add(holdPlayerIdList[i]);

                        if ((int)E_BALLPLAYER_POSITION.FW == playerMasterAsset.position)
                        {
                            _list_fw.Add(holdPlayerIdList[i]);
                        }
                        // ポジション別(ミッドフィルダー)
                        else if ((int)E_BALLPLAYER_POSITION.MF == playerMasterAsset.position)
                        {
                            _list_mf.Add(holdPlayerIdList[i]);
                        }
                        // ポジション別(ディフェンダー)
                        else if ((int)E_BALLPLAYER_POSITION.DF == playerMasterAsset.position)
                        {
                            _list_df.Add(holdPlayerIdList[i]);
                        }
                        // ポジション別(ゴールキーパー)
                        else if ((int)E_BALLPLAYER_POSITION.GK == playerMasterAsset.position)
                        {
                            _list_gk.Add(holdPlayerIdList[i]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 名前が同じ要素がすでに含まれているＩＤリストが含まれているかを判定
    /// </summary>
    public static int GetListSameNameIndex(List<long> _list, string p_name)
    {
        // -1 means no match. Because the loop does not break, the index of the last player with
        // the same name is returned.
        int result = -1;

        for(int i = 0; i < _list.Count; i++)
        {
            // The table is fetched from LDBManager on each pass rather than through the
            // GetLdbMyPlayer cache.
            LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
            LdbMyPlayer.MyPlayer myPlayer = ldbMyPlayer.GetPlayerByMngId(_list[i]);
            int player_id = myPlayer.player_id;

            PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(player_id);
            if(PlayerMasterManager.IsNameSame(playerMasterAsset.name_l, p_name))
            {
                result = i;
            }
        }

        return result;
    }
    //========================================================
    // 所持している選手
    //========================================================

    /// <summary>
    /// 管理IDから、プレイヤーのIDを取得する
    /// 
    /// </summary>
    /// <param name="_manage_id"></param>
    /// <returns></returns>
    public static int GetMyPlayerMasterId(int _manage_id)
    {
        // 0 is returned when the management ID is not found in any of the three collections.
        int player_id = 0;
        LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();

        LdbMyPlayer.MyPlayer[] players = ldbMyPlayer.Players;
        for (int i = 0; i < players.Length; ++i)
        {
            if (_manage_id == players[i].player_mng_id)
            {
                player_id = players[i].player_id;
                break;
            }
        }

        // LoungePlayers is searched only if Players gave a player_id of 0 or less. A match whose
        // player_id is 0 therefore also falls through.
        if (0 >= player_id)
        {
            players = ldbMyPlayer.LoungePlayers;
            for (int i = 0; i < players.Length; ++i)
            {
                if (_manage_id == players[i].player_mng_id)
                {
                    player_id = players[i].player_id;
                    break;
                }
            }
        }

        if (0 >= player_id)
        {
            // StaffroomPlayers is the last place searched, under the same condition as the lounge
            // search.
            players = ldbMyPlayer.StaffroomPlayers;
            for (int i = 0; i < players.Length; ++i)
            {
                if (_manage_id == players[i].player_mng_id)
                {
                    player_id = players[i].player_id;
                    break;
                }
            }
        }

        return player_id;
    }
    //========================================================
    // プレイヤーマスターから、プレイヤーの特長エリアを取得
    //========================================================

    /// <summary>
    /// プレイヤーの特長エリアを返す
    /// </summary>
    /// <param name="_player_id"></param>
    /// <returns></returns>
    public static int[] GetPlayerSpecialityArea(long _player_id, bool _is_use_master_id = false)
    {
        // The array has one slot per E_BALLPLAYER_AREA value up to MAX. It stays all zeros when
        // the master asset is null.
        int[] speciality = new int[(int)E_BALLPLAYER_AREA.MAX];

        // With _is_use_master_id set, the argument is narrowed to int and used directly. Otherwise
        // it is converted through get_player_data's MASTER_ID entry.
        int player_master_id = (int)_player_id;

        if (_is_use_master_id == false)
        {
            // 引数の情報がプレイヤーマネージメントIDの場合は、プレイヤーマスターIDを手にいれる
            player_master_id = System.Convert.ToInt32(get_player_data(_player_id, PLAYER_DATA_INDEX.MASTER_ID, _is_use_master_id, false));
        }

        // プレイヤーの特大エリアを取得
        PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(player_master_id);
        if(null != playerMasterAsset)
        {
            // proud_area_1 to proud_area_11 fill the grid row by row: five top areas, three centre
            // areas and three bottom areas, from left to right.
            speciality[(int)E_BALLPLAYER_AREA.TOP_LEFT] = playerMasterAsset.proud_area_1;
            speciality[(int)E_BALLPLAYER_AREA.TOP_CENTER_LEFT] = playerMasterAsset.proud_area_2;
            speciality[(int)E_BALLPLAYER_AREA.TOP_CENTER] = playerMasterAsset.proud_area_3;
            speciality[(int)E_BALLPLAYER_AREA.TOP_CENTER_RIGHT] = playerMasterAsset.proud_area_4;
            speciality[(int)E_BALLPLAYER_AREA.TOP_RIGHT] = playerMasterAsset.proud_area_5;
            speciality[(int)E_BALLPLAYER_AREA.CENTER_LEFT] = playerMasterAsset.proud_area_6;
            speciality[(int)E_BALLPLAYER_AREA.CENTER_CENTER] = playerMasterAsset.proud_area_7;
            speciality[(int)E_BALLPLAYER_AREA.CENTER_RIGHT] = playerMasterAsset.proud_area_8;
            speciality[(int)E_BALLPLAYER_AREA.BOTTOM_LEFT] = playerMasterAsset.proud_area_9;
            speciality[(int)E_BALLPLAYER_AREA.BOTTOM_CENTER] = playerMasterAsset.proud_area_10;
            speciality[(int)E_BALLPLAYER_AREA.BOTTOM_RIGHT] = playerMasterAsset.proud_area_11;
        }

        return speciality;
    }

    /// <summary>
    /// 現在プレイした試合の
    /// </summary>
    /// <returns></returns>
    public static int GetGameCountNow_by_sub_seq_PG()
    {
        // The result is game_counter minus one, floored at 0. For example, 5 gives 4, while 1 and
        // 0 both give 0. A null table also gives 0.
        int game_count = 0;

        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        if (null != ldbGame)
        {
            game_count = ldbGame.game_counter - 1;
            if (0 > game_count)
            {
                game_count = 0;
            }
        }

        return game_count;
    }

    /// <summary>
    /// スペシャルマッチかを判定
    /// </summary>
    /// <returns></returns>
    public static bool IsSpecialMatch()
    {
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        return ldbGame.SpecialMatchFlag;
    }

    /// <summary>
    /// スペシャルマッチのお金レートを取得
    /// </summary>
    /// <returns></returns>
    public static float GetSpecialMatchMoneyRate()
    {
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        return ldbGame.sp_money_rate;
    }

    /// <summary>
    /// スペシャルマッチの経験値レートを取得
    /// </summary>
    /// <returns></returns>
    public static float GetSpecialMatchExpRate()
    {
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        return ldbGame.sp_exp_rate;
    }

    /// <summary>
    /// スペシャルマッチの押し出されねヒットが出るか判定
    /// </summary>
    /// <returns></returns>
    public static bool IsSpecialMatchRarePlayerGet()
    {
        // The result is true as soon as any stock has a special get rate that differs from its
        // normal rate. No stocks gives false.
        bool is_special = false;

        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        foreach(LdbGame.Stock stock in ldbGame.stocks)
        {
            if(stock.get_rate_sp != stock.get_rate)
            {
                is_special = true;
                break;
            }
        }

        return is_special;
    }

    /// <summary>
    /// 危機感試合かを判定
    /// </summary>
    /// <returns></returns>
    public static bool IsWarningMatch()
    {
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        // Only a kyoteki_flag of exactly 2 counts, and every other value returns false.
        return 2 == ldbGame.kyoteki_flag;
    }

    /// <summary>
    /// WTの該当地域チャンプがホームかを判定
    /// </summary>
    /// <returns></returns>
    public static bool IsWtAreaChampMatch()
    {
        bool is_auth_day = false;

        LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

        // The first stage matching both the match's area and stage ends the search. It yields true
        // only if it is the last stage and its game_num equals the current game_counter.
        foreach (LdbMyPage.WTStage stage in ldbMyPage.Wt_stage)
        {
            if (stage.area_group_id == ldbGame.area_id && stage.stage_id == ldbGame.stage_id)
            {
                if(stage.is_last_stage && stage.game_num == ldbGame.game_counter)
                {
                    is_auth_day = true;
                }
                
                break;
            }
        }

        return is_auth_day;
    }

    /// <summary>
    /// WTの地域チャンプと敵が侵食してきているかを判定
    /// </summary>
    /// <returns></returns>
    public static bool IsWtPenetrateMatch()
    {
        bool isPenetrateMatch = false;

        LdbPenetrateEvent ldbPenetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

        // All three conditions must hold: an active penetrate event, world tour mode and the
        // PENETRATE sub-mode.
        isPenetrateMatch = (ldbPenetrateEvent.OccurPenetrate
            && ldbGame.game_mode == LdbGame.GameMode.WORLD_TOUR
            && ldbGame.sub_game_mode == LdbGame.SubGameMode.PENETRATE);

        return isPenetrateMatch;
    }

    /// <summary>
    /// 試合タイプを取得
    /// </summary>
    /// <returns></returns>
    public static E_MATCH_TYPE GetMatchType()
    {
        E_MATCH_TYPE retType = E_MATCH_TYPE.WT;

        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        LdbGame.GameMode gameMode = ldbGame.game_mode;

        // Any game mode other than WORLD_TOUR or CUP, including modes added later, maps to LEAGUE.
        if (gameMode == LdbGame.GameMode.WORLD_TOUR)
        {
            retType = E_MATCH_TYPE.WT;
        }
        else if (gameMode == LdbGame.GameMode.CUP)
        {
            retType = E_MATCH_TYPE.CUP;
        }
        else
        {
            retType = E_MATCH_TYPE.LEAGUE;
        }

        return retType;
    }

    /// <summary>
    /// プレイヤーの売却メダル価格を取得する
    /// </summary>
    public static int GetPlayerSalePrice(int _master_id)
    {
        int price = 0;

        // プレイヤーマスター取得
        PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(_master_id);
        // The sale price is read straight from the master asset, with no check on position or
        // rarity.
        price = pma.sale_price;

        return price;
    }

    /// <summary>
    /// 売却メダル換算時の価格を取得する
    /// </summary>
    public static int GetPlayerSaleMedalPrice(int _master_id)
    {
        // 0 is returned for HEADCOACH, STAFF, MANAGER and STUDYING positions. Every other position
        // gets the medal count for its rarity from LdbMyPlayer.GetRecycleMedalNum.
        int price = 0;

        // プレイヤーマスター取得
        PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(_master_id);

        // 監督とスタッフ以外のみメダル交換時の額を取得する
        if ((pma.position != (int)E_BALLPLAYER_POSITION.HEADCOACH)
            && (pma.position != (int)E_BALLPLAYER_POSITION.STAFF)
            && (pma.position != (int)E_BALLPLAYER_POSITION.MANAGER)
            && (pma.position != (int)E_BALLPLAYER_POSITION.STUDYING))
        {
            LdbMyPlayer ldbMy = LDBManager.Instance.GetTable<LdbMyPlayer>();
            price = ldbMy.GetRecycleMedalNum(pma.rarity);
        }

        return price;
    }

    /// <summary>
    /// 秘策使用時の売却メダル価格を取得する
    /// </summary>
    public static int GetTacticalSkillSaleMedalPrice(int _skill_id)
    {
        int price = 0;

        LdbTacticalSkill ldbTac = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        // The medal value comes entirely from LdbTacticalSkill.GetSkillChangeMedal for the given
        // skill ID.
        price = ldbTac.GetSkillChangeMedal(_skill_id);

        return price;
    }

    /// <summary>
    /// ディフェンス属性の取得
    /// </summary>
    public static E_DEFENCE_ATTRIBUTE GetDefenceAttribute(bool _is_my_team)
    {
        // POWER is the result when the own team has no deck whose deck_id matches LdbUser.Deck_id.
        // The zero sums then reach CalcDefenceAttribute, which resolves them to POWER.
        E_DEFENCE_ATTRIBUTE attribute = E_DEFENCE_ATTRIBUTE.POWER;

        int power_value = 0;
        int speed_value = 0;
        int technique_value = 0;

        if (_is_my_team)
        {
            LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();

            // 現在使用しているデッキIDを取得
            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
            int deckId = ldbUser.Deck_id;

            for (int i = 0; i < ldbDeck.decks.Length; ++i)
            {
                if (deckId == ldbDeck.decks[i].deck_id)
                {
                    // The matching deck is passed to the deck overload, which includes bench
                    // players when any exist.
                    return GetMyDeckDefenceAttribute(ldbDeck.decks[i]);
                }
            }
        }
        else
        {
            LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

            // 秘策による強制ディフェンス属性かチェック
            int att = (int)ldbGame.op_team_info.attribute;
            // An opponent attribute other than -1 is returned as it is, without recalculation.
            if (-1 != att)
            {
                return (E_DEFENCE_ATTRIBUTE)att;
            }
            else
            {
                // 指定のなない場合は計算して属性を判定する
                LdbGame.GamePlayer[] players = ldbGame.op_players;
                LdbGame.GamePlayer[] bench_players = ldbGame.op_bench_players;

                // The opponent's starters and bench are joined into one array for
                // LdbGame.GetDefenceAttribute. For example, 11 starters and 3 bench players give
                // 14 entries, with the bench at indices 11 to 13.
                LdbGame.GamePlayer[] targetPlayers = new LdbGame.GamePlayer[players.Length + bench_players.Length];

                players.CopyTo(targetPlayers, 0);
                bench_players.CopyTo(targetPlayers, players.Length);

                // LdbGame's result is converted through Convert.ToInt32 and cast, so its numeric
                // values must line up with E_DEFENCE_ATTRIBUTE.
                return (E_DEFENCE_ATTRIBUTE)System.Convert.ToInt32(ldbGame.GetDefenceAttribute(targetPlayers));
            }
        }

        attribute = CalcDefenceAttribute(power_value, speed_value, technique_value);

        return attribute;
    }

    /// <summary>
    /// 自チームのデッキからディフェンス属性を取得する
    /// </summary>
    /// <param name="_deck_data"></param>
    /// <returns></returns>
    public static E_DEFENCE_ATTRIBUTE GetMyDeckDefenceAttribute(LdbDeck.Deck _deck_data)
    {
        long[] player_mng_ids = null;

        // ベンチ選手が存在する場合はベンチを含めた値で計算する
        if (null != _deck_data.bench_info.player_mng_ids && _deck_data.bench_info.player_mng_ids.Length > 0)
        {
            // The bench counts toward the attribute only when its array is non-null and non-empty.
            // Starters come first, then bench IDs, before the totals are summed.
            List<long> idList = new List<long>(_deck_data.player_mng_id);

            List<long> benchPlayerIdList = new List<long>(_deck_data.bench_info.player_mng_ids);

            idList.AddRange(benchPlayerIdList);

            player_mng_ids = new long[idList.Count];

            for(int i = 0; i < player_mng_ids.Length; ++i)
            {
                player_mng_ids[i] = idList[i];
            }

            return GetDefenceAttribute(player_mng_ids);
        }
        else
        {
            // Without a bench, the starting array is passed directly to GetDefenceAttribute.
            player_mng_ids = _deck_data.player_mng_id;
            E_DEFENCE_ATTRIBUTE attribute = GetDefenceAttribute(player_mng_ids);

            return attribute;
        }
    }

    /// <summary>
    /// 自チームのデッキからディフェンス属性を取得する
    /// deck_indexはLdbDeckで使用しているdeck_idを使用してください。
    /// </summary>
    /// <param name="deck_index"></param>
    /// <returns></returns>
    public static E_DEFENCE_ATTRIBUTE GetMyDeckDefenceAttribute(int deck_index)
    {
        // The argument is compared with deck_id, not used as an array index. POWER is returned
        // when no deck matches.
        E_DEFENCE_ATTRIBUTE attribute = E_DEFENCE_ATTRIBUTE.POWER;

        LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();

        int deckId = deck_index;

        for (int i = 0; i < ldbDeck.decks.Length; ++i)
        {
            if (deckId == ldbDeck.decks[i].deck_id)
            {
                return GetMyDeckDefenceAttribute(ldbDeck.decks[i]);
            }
        }

        return attribute;
    }


    /// <summary>
    /// リーグ用選手マネージメントIDのリストからディフェンス属性を取得する
    /// </summary>
    /// <param name="_player_mng_ids"></param>
    /// <returns></returns>
    public static LdbGame.Attribute GetLgDefenceAttribute(long[] _player_mng_ids)
    {
        LdbGame.Attribute retAttr = LdbGame.Attribute.POWER;

        E_DEFENCE_ATTRIBUTE attr = GetDefenceAttribute(_player_mng_ids);

        // The attribute is translated into LdbGame.Attribute. Any value not listed keeps the POWER
        // default.
        switch(attr)
        {
            case E_DEFENCE_ATTRIBUTE.POWER:
                retAttr = LdbGame.Attribute.POWER;
                break;
            case E_DEFENCE_ATTRIBUTE.SPEED:
                retAttr = LdbGame.Attribute.SPEED;
                break;
            case E_DEFENCE_ATTRIBUTE.TECHNIQUE:
                retAttr = LdbGame.Attribute.TECHNIQUE;
                break;
        }

        return retAttr;
    }

    /// <summary>
    /// プレイヤーマネージメントIDのリストからディフェンス属性を取得する
    /// </summary>
    /// <param name="_player_mng_ids"></param>
    /// <returns></returns>
    public static E_DEFENCE_ATTRIBUTE GetDefenceAttribute(long[] _player_mng_ids)
    {
        // With a null array, all three sums stay 0 and the result is POWER.
        E_DEFENCE_ATTRIBUTE attribute = E_DEFENCE_ATTRIBUTE.POWER;

        int power_value = 0;
        int speed_value = 0;
        int technique_value = 0;

        // ディフェンスの属性を取得
        if (null != _player_mng_ids)
        {
            for (int i = 0; i < _player_mng_ids.Length; ++i)
            {
                // ディフェンスのタイプ別に加算
                switch (System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.TYPE, false, false)))
                {
                    // TYPE 0, 1 and 2 add DEFENCE plus DEFENCE_BONUS to the power, speed and
                    // technique totals. Any other type adds nothing.
                    case 0:
                        power_value += System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.DEFENCE, false, false));
                        power_value += System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.DEFENCE_BONUS, false, false));
                        break;

                    case 1:
                        speed_value += System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.DEFENCE, false, false));
                        speed_value += System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.DEFENCE_BONUS, false, false));
                        break;

                    case 2:
                        technique_value += System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.DEFENCE, false, false));
                        technique_value += System.Convert.ToInt32(get_player_data(_player_mng_ids[i], PLAYER_DATA_INDEX.DEFENCE_BONUS, false, false));
                        break;
                }
            }
        }

        attribute = CalcDefenceAttribute(power_value, speed_value, technique_value);

        return attribute;
    }

    /// <summary>
    /// ディフェンスの属性を計算して返す
    /// </summary>
    /// <param name="_pow_def"></param>
    /// <param name="_spd_def"></param>
    /// <param name="_tec_def"></param>
    /// <returns></returns>
    private static E_DEFENCE_ATTRIBUTE CalcDefenceAttribute(int _pow_def, int _spd_def, int _tec_def)
    {
        // Ties favour POWER first, then SPEED. For example, (0,0,0) gives POWER, (100,150,150)
        // gives SPEED and (120,80,200) gives TECHNIQUE.
        E_DEFENCE_ATTRIBUTE attribute = E_DEFENCE_ATTRIBUTE.POWER;

        // 取得した属性を計算
        if (_pow_def < _spd_def)
        {
            // Technique wins only when it strictly beats speed, which has already beaten power.
            if (_spd_def < _tec_def)
            {
                attribute = E_DEFENCE_ATTRIBUTE.TECHNIQUE;
            }
            else
            {
                attribute = E_DEFENCE_ATTRIBUTE.SPEED;
            }
        }
        else
        {
            // With speed not above power, technique must strictly exceed power, or the result is
            // POWER.
            if (_pow_def < _tec_def)
            {
                attribute = E_DEFENCE_ATTRIBUTE.TECHNIQUE;
            }
            else
            {
                attribute = E_DEFENCE_ATTRIBUTE.POWER;
            }
        }

        return attribute;
    }

    /// <summary>
    /// 選手入れ替え前に、システムコストオーバー、同名選手のスタメンに入れないかを判定する
    /// </summary>
    /// <param name="_original_ply_mng_id">入れ替え対象の選手</param>
    /// <param name="_change_ply_mng_id">入れ替え後の選手</param>
    /// <returns>0 : 入れ替え可能, 1:システムコストOver, 2:同名の選手が使用できない</returns>
    public static int IsChangeablePlayer(long _original_ply_mng_id, long _change_ply_mng_id)
    {
        // 0 means the swap is allowed. The error values come from E_MNG_ERROR, and the cost check
        // takes precedence over the name check.
        int nReturn = 0;

        // 入れ替えすることにより、システムコストがオーバーしないかの判定
        int sum_cost = GetTotalCostMyDeck() + GetBenchTotalCostMyDeck() + GetHeadCoachCostMyDeck();
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        // The limit is the base formation cost plus the deck's bonus cost. The total includes
        // starters, bench and head coach costs.
        int max_formation_cost = ldbUser.Formation_cost_max;
        max_formation_cost += GetBonusCostMyDeck();
        int replace_before_cost = System.Convert.ToInt32(get_player_data(_original_ply_mng_id, PLAYER_DATA_INDEX.COST, false, false));
        int replace_after_cost = System.Convert.ToInt32(get_player_data(_change_ply_mng_id, PLAYER_DATA_INDEX.COST, false, false));

        // The outgoing cost is removed and the incoming cost added. For example, a limit of 200 +
        // 10 = 210 with a total of 205, outgoing 15 and incoming 25 gives 215, which is over the
        // limit.
        if (max_formation_cost < (sum_cost - replace_before_cost + replace_after_cost))
        {
            nReturn = (int)E_MNG_ERROR.COST_OVER;     // システムコストがオーバー
        }
        else if (IsSameNameInStamen(_change_ply_mng_id) && !IsSameName(_original_ply_mng_id,_change_ply_mng_id))  // スタメン内に同じ名前の選手が含まれているか
        {
            // This is reported when the incoming player's name is already among the starters,
            // unless the outgoing player has that same name, since swapping one same-name player
            // for another is allowed.
            nReturn = (int)E_MNG_ERROR.CAST_OVER;     
        }

        return nReturn;
    }

    /// <summary>
    /// スタメン内に同じ名前の選手が含まれているかを判定
    /// </summary>
    public static bool IsSameNameInStamen(long _ply_mng_id)
    {
        // The NAME_L value is read through get_my_player_data and passed to the string overload of
        // IsSameNameInStamen.
        string ply_name = get_my_player_data(_ply_mng_id, PLAYER_DATA_INDEX.NAME_L, false) as string;
        return IsSameNameInStamen(ply_name);
    }
}
