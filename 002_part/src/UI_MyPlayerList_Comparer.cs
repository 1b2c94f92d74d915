/*
 * Comparers that order lists of player_mng_id values for a player list, each by one property of
 * the owned player. Each constructor reads the LdbMyPlayer table from LDBManager once. All but the
 * level comparer also build an int array parallel to Players, holding one sort key per entry taken
 * from master data, rarity or summed parameters. Compare scans Players linearly to find the entry
 * for each id, takes its key and subtracts: A minus B for ascending order, B minus A for
 * descending. A missing table or an id not present in it yields key 0, so the comparer should be
 * created after the table is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/***************************/
/// <summary>
/// レベルの低い順に並べます
/// </summary>
public class MyPlayerListComparer_LevelLow : IComparer<long>
{
    /// <summary>
    /// Reference to the table's Players array captured at construction; unlike the other comparers,
    /// level is read from the entries on every Compare call rather than copied into a key array.
    /// </summary>
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_LevelLow()
    {
        // テーブルが取得できていないなら終了する
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        // When the table is unavailable, players stays null and Compare of two distinct ids always
        // returns 0, leaving their relative order to the sort algorithm.
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            // Identical ids short-circuit before the scan, which also guarantees below that no
            // single entry can match both ids.
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Keys default to 0, so an id not found in Players sorts as level 0; the result is A minus
        // B, ascending: levels 5 and 12 give -7, placing A first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        // These flags exist only so the scan can stop as soon as both ids have been located.
        bool isFindedB = false;;    

        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                // The else-if is sufficient because the two ids differ here, so one entry can
                // match at most one of them.
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = players[i].level;
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = players[i].level;
                    isFindedB = true;
                }

                // If either id is absent, the loop runs to the end of Players and that side keeps
                // key 0; e.g. A at level 8 and B missing gives 8, placing B first.
                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerA - comparerB;
    }
    
}

/***************************/
/// <summary>
/// ポジションの順に並べます
/// </summary>
public class MyPlayerListComparer_Position : IComparer<long>
{
    /// <summary>
    /// Parallel to players: positions[i] is the master position of players[i], or 0 where no master
    /// asset was found.
    /// </summary>
    private int[]                   positions = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_Position()
    {
        // Positions are resolved once here, so master data changes after construction are not
        // reflected until a new comparer is made.
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // ポジションの配列を作成する
                positions = new int[ players.Length ];

                for ( int i = 0; i < players.Length; ++i )
                {
                    // Master data is looked up by player_id, while Compare matches entries by
                    // player_mng_id.
                    PlayerMasterAsset master = PlayerMasterManager.Instance.Get( players[i].player_id );
                    if ( null != master )
                    {
                        // Entries whose master is null keep the default 0 from array creation.
                        positions[ i ] = master.position;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Ascending by position: positions 4 and 1 give 3, placing B first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        // positions is created whenever players is non-null, so indexing it with i inside this
        // loop stays in range.
        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = positions[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = positions[ i ];
                    isFindedB = true;
                }

                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerA - comparerB;
    }

}

/***************************/
/// <summary>
/// レアリティの順に並べます
/// 降順
/// </summary>
public class MyPlayerListComparer_RarityHigh : IComparer<long>
{
    /// <summary>
    /// Parallel to players: rarities[i] is the rarity of players[i], fixed at construction.
    /// </summary>
    private int[]                   rarities = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_RarityHigh()
    {
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // レアリティの配列を作成する
                rarities = new int[ players.Length ];

                for ( int i = 0; i < players.Length; ++i )
                {
                    // Rarity comes from UI_PDP_Utils by player_id; no null check is made here, so
                    // the value returned is stored as is.
                    rarities[ i ] = UI_PDP_Utils.GetPlayerRarity( players[ i ].player_id );
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare( long player_mng_id_A, long player_mng_id_B )
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Descending: the result is B minus A, so rarities 3 and 5 give 2, placing B, the higher
        // rarity, first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        // rarities is created together with players in the constructor, so it is non-null whenever
        // this branch runs.
        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = rarities[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = rarities[ i ];
                    isFindedB = true;
                }

                // A missing id keeps rarity 0 and, with the reversed subtraction, sorts after
                // every found id with a positive rarity.
                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerB - comparerA;
    }
}

/***************************/
/// <summary>
/// レアリティの順に並べます
/// 昇順
/// </summary>
public class MyPlayerListComparer_RarityLow : IComparer<long>
{
    /// <summary>
    /// Same per-entry rarity array as the descending comparer, built the same way at construction.
    /// </summary>
    private int[]                   rarities = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_RarityLow()
    {
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // レアリティの配列を作成する
                rarities = new int[ players.Length ];

                for ( int i = 0; i < players.Length; ++i )
                {
                    rarities[ i ] = UI_PDP_Utils.GetPlayerRarity( players[ i ].player_id );
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Ascending: rarities 3 and 5 give -2, placing A, the lower rarity, first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = rarities[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = rarities[ i ];
                    isFindedB = true;
                }

                // A missing id keeps key 0 and so sorts ahead of found ids with positive rarity.
                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerA - comparerB;
    }
}

/***************************/
/// <summary>
/// タイプの順に並べます
/// </summary>
public class MyPlayerListComparer_Type : IComparer<long>
{
    /// <summary>
    /// Parallel to players: types[i] is the master attribute of players[i], or 0 where no master
    /// was found.
    /// </summary>
    private int[]                   types = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_Type()
    {
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // タイプの配列を作成する
                types = new int[ players.Length ];

                for ( int i = 0; i < players.Length; ++i )
                {
                    PlayerMasterAsset master = PlayerMasterManager.Instance.Get( players[i].player_id );
                    if ( null != master )
                    {
                        // The attribute value is the sort key; ordering follows its numeric value
                        // only.
                        types[ i ] = master.attribute;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Ascending by attribute: attributes 2 and 5 give -3, placing A first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = types[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = types[ i ];
                    isFindedB = true;
                }

                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerA - comparerB;
    }
}

/***************************/
/// <summary>
/// コスト
/// コストが高い順
/// </summary>
public class MyPlayerListComparer_CostHigh : IComparer<long>
{
    /// <summary>
    /// Parallel to players: costs[i] is the master formation_cost of players[i], or 0 where no
    /// master was found.
    /// </summary>
    private int[]                   costs = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_CostHigh()
    {
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // コストの配列を作成する
                costs = new int[ players.Length ];

                for ( int i = 0; i < players.Length; ++i )
                {
                    PlayerMasterAsset master = PlayerMasterManager.Instance.Get( players[i].player_id );
                    if ( null != master )
                    {
                        // formation_cost is read once here; later master updates need a new
                        // comparer.
                        costs[ i ] = master.formation_cost;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Descending: the result is B minus A, so costs 10 and 15 give 5, placing B, the higher
        // cost, first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = costs[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = costs[ i ];
                    isFindedB = true;
                }

                // An id absent from Players keeps cost 0 and therefore sorts toward the end in
                // this descending order.
                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerB - comparerA;
    }
}

/***************************/
/// <summary>
/// コスト
/// コストが低い順番
/// </summary>
public class MyPlayerListComparer_CostLow : IComparer<long>
{
    /// <summary>
    /// Same per-entry formation_cost array as the descending comparer, built the same way.
    /// </summary>
    private int[]                   costs = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_CostLow()
    {
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // コストの配列を作成する
                costs = new int[ players.Length ];

                for ( int i = 0; i < players.Length; ++i )
                {
                    PlayerMasterAsset master = PlayerMasterManager.Instance.Get( players[i].player_id );
                    if ( null != master )
                    {
                        costs[ i ] = master.formation_cost;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Ascending: costs 10 and 15 give -5, placing A, the lower cost, first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = costs[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = costs[ i ];
                    isFindedB = true;
                }

                // An id absent from Players keeps cost 0 and therefore sorts toward the front in
                // this ascending order.
                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerA - comparerB;
    }
}

/***************************/
/// <summary>
/// パラメータの合計値
/// パラメータが高い順番
/// </summary>
public class MyPlayerListComparer_ParaTotalHigh : IComparer<long>
{
    /// <summary>
    /// Parallel to players: para_totals[i] is the summed parameter total of players[i], computed
    /// once at construction.
    /// </summary>
    private int[]                   para_totals = null;
    private LdbMyPlayer.MyPlayer[]  players = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyPlayerListComparer_ParaTotalHigh()
    {
        LdbMyPlayer sourceTbl = LDBManager.Instance.GetTable< LdbMyPlayer >();
        if ( null != sourceTbl )
        {
            players = sourceTbl.Players;

            if ( null != players )
            {
                // パラメータ合計値の配列を作成する
                para_totals = new int[ players.Length ];
                // Shared accumulator for the loop; the first statement of each iteration assigns
                // rather than adds, so totals do not carry over between players.
                var value = 0;

                // For each player, the current and bonus values of 13 stats are added, then any
                // studied bonuses, and the result is stored at the same index as the player.
                for ( int i = 0; i < players.Length; ++i )
                {
                    //パラメータの合計値を求める
                    value = players[i].current.shoot;
                    value += players[i].bonus.shoot;
                    value += players[i].current.dribble;
                    value += players[i].bonus.dribble;
                    value += players[i].current.pass;
                    value += players[i].bonus.pass;
                    value += players[i].current.passcut;
                    value += players[i].bonus.passcut;
                    value += players[i].current.saving;
                    value += players[i].bonus.saving;
                    value += players[i].current.pksave;
                    value += players[i].bonus.pksave;
                    value += players[i].current.feed;
                    value += players[i].bonus.feed;
                    value += players[i].current.highball;
                    value += players[i].bonus.highball;
                    value += players[i].current.response;
                    value += players[i].bonus.response;
                    value += players[i].current.tackle;
                    value += players[i].bonus.tackle;
                    value += players[i].current.power;
                    value += players[i].bonus.power;
                    value += players[i].current.speed;
                    value += players[i].bonus.speed;
                    value += players[i].current.stamina;
                    value += players[i].bonus.stamina;
                    // studied_param may be null, in which case the total is just the current plus
                    // bonus stats.
                    if ( null != players[i].studied_param ) 
                    {
                        // The rate is looked up by player_id and cast to int once per player, then
                        // applied to every studied bonus field of that player.
                        var rate = (int)LdbGame.addStudiedRate( players[ i ].player_id );
                        // Each studied entry contributes 15 bonus fields, each multiplied by the
                        // rate; e.g. rate 2 and one entry whose only non-zero field is shoot_bonus
                        // 3 adds 6.
                        for ( int j=0; j<players[ i ].studied_param.Length; j++ )
                        {
                            value += players[ i ].studied_param[ j ].bonus.shoot_bonus   * rate;
                            value += players[ i ].studied_param[ j ].bonus.dribble_bonus * rate;
                            value += players[ i ].studied_param[ j ].bonus.pass_bonus    * rate;
                            value += players[ i ].studied_param[ j ].bonus.tackle_bonus  * rate;
                            value += players[ i ].studied_param[ j ].bonus.passcut_bonus * rate;
                            value += players[ i ].studied_param[ j ].bonus.saving_bonus  * rate;
                            value += players[ i ].studied_param[ j ].bonus.highball_bonus* rate;
                            value += players[ i ].studied_param[ j ].bonus.pk_save_bonus * rate;
                            value += players[ i ].studied_param[ j ].bonus.feed_bonus    * rate;
                            value += players[ i ].studied_param[ j ].bonus.response_bonus* rate;
                            value += players[ i ].studied_param[ j ].bonus.stamina_bonus * rate;
                            value += players[ i ].studied_param[ j ].bonus.power_bonus   * rate;
                            value += players[ i ].studied_param[ j ].bonus.speed_bonus   * rate;
                            value += players[ i ].studied_param[ j ].bonus.offense_bonus * rate;
                            value += players[ i ].studied_param[ j ].bonus.defence_bonus * rate;
                        }
                    }

                    //配列に保存
                    para_totals[ i ] = value;
                }
            }
        }
    }

    /// <summary>
    /// ソートで処理される関数
    /// </summary>
    public int Compare(long player_mng_id_A, long player_mng_id_B)
    {
        // プレイヤーのIDが等しい場合は終了する
        if ( player_mng_id_A == player_mng_id_B )
        {
            return 0;
        }

        // 比較用の変数
        int comparerA = 0;
        // Descending: the result is B minus A, so totals 300 and 450 give 150, placing B, the
        // larger total, first.
        int comparerB = 0;

        // 比較対象が見つかったかどうか
        bool isFindedA = false;
        bool isFindedB = false;;    

        // para_totals is null only when the table or its Players was unavailable; every Compare
        // then returns 0 before any scan.
        if ( null == para_totals )
        {
            return 0;
        }

        if ( null != players )
        {
            for ( int i = 0; i < players.Length; ++i )
            {
                if ( player_mng_id_A == players[i].player_mng_id )
                {
                    comparerA = para_totals[ i ];
                    isFindedA = true;
                }
                else if ( player_mng_id_B == players[i].player_mng_id )
                {
                    comparerB = para_totals[ i ];
                    isFindedB = true;
                }

                // An id absent from Players keeps total 0 and therefore sorts after found players
                // with positive totals.
                if ( isFindedA && isFindedB )
                {
                    break;
                }
            }
        }

        // 比較結果を返し終了
        return comparerB - comparerA;
    }
}
