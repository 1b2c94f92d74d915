using UnityEngine;
using System.Collections.Generic;
using System;

public partial class UI_get_comm_datas : MonoBehaviour
{
    private static Comparison<KeyValuePair<long, int>> keyValueComparison;

    //////////////////////////////////////////////////////////////////////////
    // ご都合ソート
    // クライアント側ローカルで動く。
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Sorts a copy of player_ids with PlayerListComparer for the given order and returns a new
    /// array, leaving the input array untouched. Shares one static list between calls, so it is not
    /// reentrant and must not run from two threads at once.
    /// </summary>
    public static long[] SortPlayersOrder(long[] player_ids, E_PLAYER_ORDER order = E_PLAYER_ORDER.GET)
    {
        // The list is created on first use and cleared afterwards, so results from an earlier call
        // never leak into this one.
        if (pl_cmp_list == null)
        {
            pl_cmp_list = new List<long>();
        }
        else
        {
            pl_cmp_list.Clear();
        }

        pl_cmp_list.AddRange(player_ids);

        pl_cmp_list.Sort(new PlayerListComparer(order));

        // ToArray copies, so callers never hold a reference to the shared list that the next call
        // will clear.
        return pl_cmp_list.ToArray();
    }

    /// <summary>
    /// Unlike SortPlayersOrder, this sorts the given list in place and returns that same instance.
    /// An order with no case leaves the list unchanged.
    /// </summary>
    public static List<long> SortMyPlayers(List<long> _player_ids, E_PLAYER_ORDER _order)
    {
        switch (_order)
        {
            case E_PLAYER_ORDER.GET:       _player_ids.Sort(new MyPlayerListComparer_Get()); break;                                                 // 合成ソート（入手順）
            case E_PLAYER_ORDER.LEVEL_HIGH:          _player_ids.Sort(new MyPlayerListComparer_LevelHigh()); break;                                 // レベル降順（高い）
            case E_PLAYER_ORDER.LEVEL_LOW:           _player_ids.Sort(new MyPlayerListComparer_LevelLow()); break;                                  // レベル昇順（低い）
            case E_PLAYER_ORDER.POSITION:            _player_ids.Sort(new MyPlayerListComparer_Position()); break;                                  // ポジション順
            case E_PLAYER_ORDER.RARITY_HIGH:         _player_ids.Sort(new MyPlayerListComparer_RarityHigh()); break;                               // レアリティ順（高い）
            case E_PLAYER_ORDER.RARITY_LOW:          _player_ids.Sort(new MyPlayerListComparer_RarityLow()); break;                                // レアリティ順（低い）
            case E_PLAYER_ORDER.TYPE:                _player_ids.Sort(new MyPlayerListComparer_Type()); break;                                      // 属性順
            case E_PLAYER_ORDER.PARAM_TOTAL_HIGH:    _player_ids.Sort(new MyPlayerListComparer_ParaTotalHigh()); break;                            // 合計値順（高い）
            case E_PLAYER_ORDER.COST_HIGH:           _player_ids.Sort(new MyPlayerListComparer_CostHigh()); break;                                 // コスト値順（高い）
            case E_PLAYER_ORDER.COST_LOW:            _player_ids.Sort(new MyPlayerListComparer_CostLow()); break;                                  // コスト値順（低い）
            default: break;
        }
        return _player_ids;
    }
}
