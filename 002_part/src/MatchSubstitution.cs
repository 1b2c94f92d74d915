/*
 * Works out up to three substitutions per team from stored plans and writes the chosen starter and
 * bench slot indices into planData. Execute walks both sides, builds pools of starter slots 0–10
 * and bench slots 0–4, and resolves each planned change through getPlayer and getBench, where
 * codes 100 and 101 ask for an automatic pick. Automatic picks narrow the pool in stages
 * (position, then stamina or suited area, then highest offense or defence), fall back to the wider
 * pool when a stage empties, and finally take the lowest slot. Start must run before Init or
 * Execute, since it creates planData.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchSubstitution : MonoBehaviour
{
    /// <summary>
    /// Result of the last Execute, one entry per side indexed by the side cast to int; each holds
    /// the starter and bench slot of every accepted change, and other changes keep whatever Clear
    /// leaves.
    /// </summary>
    public LdbPlan.PlanData[] planData;
    private LdbGame         ldbGame;

    /// <summary>
    /// Allocates the two result plans, so this must run before Init or Execute touches planData.
    /// </summary>
    private void Start()
    {
        this.ldbGame        = LDBManager.Instance.GetTable<LdbGame>();
        this.planData       = new LdbPlan.PlanData[2];
        this.planData[0]    = new LdbPlan.PlanData();
        this.planData[1]    = new LdbPlan.PlanData();
    }

    public void Init()
    {
        this.clear();
    }

    /// <summary>
    /// type picks one of three stored plan entries, and anything outside 0–2 leaves both results
    /// cleared. The first side reads entry type of its own plan and the second side reads the
    /// mirrored entry 2 - type, so type 0 pairs my_plan.data[0] with op_plan.data[2].
    /// </summary>
    public void Execute(int type)
    {
        // Cleared first so that a rejected type or a skipped change never leaves results from an
        // earlier call.
        this.clear();

        if (type < 0 || type > 2)
        {
            return;
        }

        foreach (LANTEBEX.TEAM_SIDE side in new LANTEBEX.TEAM_SIDE[] { LANTEBEX.TEAM_SIDE.FIRST, LANTEBEX.TEAM_SIDE.SECOND })
        {
            LdbPlan.PlanData planData           = (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_plan.data[type] : this.ldbGame.op_plan.data[2 - type];
            LdbGame.GamePlayer[] players        = (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_players : this.ldbGame.op_players;
            LdbGame.GamePlayer[] bench          = (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_bench_players : this.ldbGame.op_bench_players;
            // Pools of slots still free to use. Each accepted change removes its pair, so a later
            // change in the same plan can't reuse either player.
            List<int> collPlayers               = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            List<int> collBench                 = new List<int>() { 0, 1, 2, 3, 4 };
            int benchLength                     = bench.Length;

            // Drops bench slots that don't exist: with 3 bench players, RemoveRange(3, 2) leaves
            // {0, 1, 2}.
            if (benchLength < 5)
            {
                collBench.RemoveRange(benchLength, collBench.Count - benchLength);
            }

            LdbGame.TeamInfo teamInfo = (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_team_info : this.ldbGame.op_team_info;
            // A negative rental_id means no rental player; otherwise the starter with that
            // player_id leaves the pool, so neither a fixed slot nor an automatic pick can take
            // them off.
            int rentalId = teamInfo.rental_id;
            if (rentalId >= 0)
            {
                for (int player = 0; player < 11; ++player)
                {
                    if (rentalId == players[player].player_id)
                    {
                        collPlayers.Remove(player);
                        break;
                    }
                }
            }

            // The three changes run in order, and earlier ones shrink the pools that later ones
            // see.
            for (int i = 0; i < 3; ++i)
            {

                LdbPlan.ChangePlayer cp = planData.player[i];
                int stamen  = cp.stamen_deck_ids;
                int bvalue  = cp.bench_deck_ids;

                if (stamen < 0 || bvalue < 0)
                {
                    continue;
                }

                // The starter is resolved first because automatic bench picks depend on the
                // starter's position.
                stamen      = this.getPlayer(side, stamen, collPlayers);
                bvalue      = this.getBench(side, bvalue, stamen, collBench);

                // Resolution returns -1 when nothing qualifies, and fixed codes are only
                // range-checked here, so both cases are rejected before the arrays are indexed.
                if (stamen < 0 || stamen >= 11 || bvalue < 0 || bvalue >= benchLength)
                {
                    continue;
                }

                // A slot holding a negative player_id is empty and can't take part in a change.
                if (players[stamen].player_id < 0)
                {
                    continue;
                }

                if (bench[bvalue].player_id < 0)
                {
                    continue;
                }

                // List.Remove drops by value, which matches the slot because each pool holds its
                // own indices.
                collPlayers.Remove(stamen);
                collBench.Remove(bvalue);

                // Only fully checked changes are written, with code 100 or 101 replaced by the
                // concrete slot.
                this.planData[(int)side].player[i].stamen_deck_ids  = stamen;
                this.planData[(int)side].player[i].bench_deck_ids   = bvalue;
            }
        }
    }

    private void clear()
    {
        for (int i = 0; i < 2; ++i)
        {
            this.planData[i].Clear();
        }
    }

    /// <summary>
    /// Maps a starter code to a slot: 100 picks an attacking player automatically, 101 a defending
    /// one, and any other value is kept only if it is still in the pool, otherwise -1.
    /// </summary>
    private int getPlayer(LANTEBEX.TEAM_SIDE side, int stamen, List<int> list)
    {
        if (stamen == 100)
        {
            stamen = this.getPlayerOffense(side, list);
        }
        else if (stamen == 101)
        {
            stamen = this.getPlayerDefense(side, list);
        }
        else if (list.Contains(stamen) == false)
        {
            stamen = -1;
        }
        
        return stamen;
    }

    /// <summary>
    /// From pool slots at CM, RM, LF, CF, RF or ST, keeps those with the lowest hp rate, or the
    /// whole pool if none play there. It then keeps the highest current plus bonus offense, drops
    /// slot 0 while others remain, and returns the lowest slot. Example: CF slots 9 and 10, both at
    /// rate 0.4 with offense 70 and 80, yield 10.
    /// </summary>
    private int getPlayerOffense(LANTEBEX.TEAM_SIDE side, List<int> list)
    {
        int index = -1;

        //  FW陣の先発選手を抽出し
        List<int> collection = this.getPlayersOffensePosition(side, list);

        //  スタミナ最低値で絞る
        collection = this.getPlayersStaminaLeast(side, collection);

        if (collection.Count == 0)
        {
            collection = list;
        }

        //  最大攻撃力で絞る
        collection = this.getPlayersOffenseValue(side, collection);

        //  GKを省く
        if (collection.Count > 1)
        {
            // Remove(0) removes the value 0, the first starter slot, not the first element, and
            // only while another candidate is left.
            collection.Remove(0);
        }

        index = getLowerIndex(collection);

        return index;
    }

    /// <summary>
    /// Position comes from the native match plugin, not from the stored lineup; slots at other
    /// positions are dropped.
    /// </summary>
    private List<int> getPlayersOffensePosition(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        List<int> collection = new List<int>();

        foreach (int player in players)
        {
            switch (NativePluginMatchPlayer.PluginPlayer_GetPosition(side, player))
            {
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.CM:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.RM:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.LF:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.CF:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.RF:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.ST:
                    collection.Add(player);

                    break;
            }
        }

        return collection;
    }

    /// <summary>
    /// Keeps every slot sharing the lowest hp rate from the native plugin; empty input gives an
    /// empty result, which the callers replace with the full pool.
    /// </summary>
    private List<int> getPlayersStaminaLeast(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        float hpRateValue = Mathf.Infinity;

        List<int> collection = new List<int>();

        foreach (int player in players)
        {
            float hpRate = NativePluginMatchPlayer.PluginPlayer_GetHpRate(side, player);

            if (hpRate < hpRateValue)
            {
                collection.Clear();
                collection.Add(player);
                hpRateValue = hpRate;
            }
            else if (hpRate == hpRateValue)
            {
                collection.Add(player);
            }
        }

        return collection;
    }

    /// <summary>
    /// Keeps every slot sharing the highest current plus bonus offense and skips empty slots. The
    /// running best starts at 0, so totals below 0 are never kept, and if all are below 0 the
    /// result is empty and getLowerIndex returns -1.
    /// </summary>
    private List<int> getPlayersOffenseValue(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        int offValue = 0;

        LdbGame.GamePlayer[] ply            = (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_players : this.ldbGame.op_players;
        List<int> collection                = new List<int>();

        foreach (int player in players)
        {
            if (ply[player].player_id < 0)
            {
                continue;
            }

            int off = ply[player].current.offense + ply[player].bonus.offense;

            if (off > offValue)
            {
                collection.Clear();
                collection.Add(player);
                offValue = off;
            }
            else if (off == offValue)
            {
                collection.Add(player);
            }
        }

        return collection;
    }

    /// <summary>
    /// Returns the smallest slot; an empty list leaves int.MaxValue, which exceeds 10 and becomes
    /// -1.
    /// </summary>
    private int getLowerIndex(List<int> players)
    {
        int value = int.MaxValue;

        foreach (int collValue in players)
        {
            if (collValue < value)
            {
                value = collValue;
            }
        }

        if (value > 10)
        {
            return -1;
        }

        return value;
    }

    /// <summary>
    /// Same stages as getPlayerOffense, but with positions LB, CB, RB and LM and the highest
    /// current plus bonus defence; slot 0 is again dropped while other candidates remain.
    /// </summary>
    private int getPlayerDefense(LANTEBEX.TEAM_SIDE side, List<int> list)
    {
        int index = -1;

        //  DF陣の先発選手を抽出し
        List<int> collection = this.getPlayersDefensePosition(side, list);

        //  スタミナ最低値で絞る
        collection = this.getPlayersStaminaLeast(side, collection);

        if (collection.Count == 0)
        {
            collection = list;
        }

        //  最大守備力で絞る
        collection = this.getPlayersDefenseValue(side, collection);


        if (collection.Count > 1)
        {
            collection.Remove(0);
        }

        index = getLowerIndex(collection);

        return index;
    }

    private List<int> getPlayersDefensePosition(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        List<int> collection = new List<int>();

        foreach (int player in players)
        {
            switch (NativePluginMatchPlayer.PluginPlayer_GetPosition(side, player))
            {
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.LB:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.CB:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.RB:
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.LM:
                    collection.Add(player);

                    break;
            }
        }

        return collection;
    }

    /// <summary>
    /// Same tie-keeping rule as getPlayersOffenseValue, using defence.
    /// </summary>
    private List<int> getPlayersDefenseValue(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        int defValue = 0;

        LdbGame.GamePlayer[] ply            = (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_players : this.ldbGame.op_players;
        List<int> collection                = new List<int>();

        foreach (int player in players)
        {
            if (ply[player].player_id < 0)
            {
                continue;
            }

            int def = ply[player].current.defence + ply[player].bonus.defence;

            if (def > defValue)
            {
                collection.Clear();
                collection.Add(player);
                defValue = def;
            }
            else if (def == defValue)
            {
                collection.Add(player);
            }
        }

        return collection;
    }

    /// <summary>
    /// 100 and 101 choose a bench player automatically. Any other value is a fixed slot, accepted
    /// only if it is still in the pool, otherwise -1.
    /// </summary>
    private int getBench(LANTEBEX.TEAM_SIDE side, int bench, int stamen, List<int> list)
    {
        if (bench == 100)
        {
            bench = this.getBenchOffense(side, stamen, list);
        }
        else if (bench == 101)
        {
            bench = this.getBenchDefense(side, stamen, list);
        }
        else if (list.Contains(bench) == false)
        {
            bench = -1;
        }

        return bench;
    }

    /// <summary>
    /// Starts from bench slots whose master data rates the starter's detailed position highest,
    /// narrows them to those whose master position equals the starter's base position, then keeps
    /// the highest current plus bonus offense and returns the lowest slot. When either of the first
    /// two stages leaves nothing, it restarts from the whole bench pool, so the suited-area result
    /// is discarded if nobody matches the base position.
    /// </summary>
    private int getBenchOffense(LANTEBEX.TEAM_SIDE side, int stamen, List<int> list)
    {
        int index                           = -1;
        NativePluginMatchPlayer.PLAYER_POSI_DETAL position  = NativePluginMatchPlayer.PluginPlayer_GetPosition(side, stamen);
        List<int> collection                = this.getBenchProudArea(side, position, list);

        if (collection.Count == 0)
        {
            collection      = list;
        }

        NativePluginMatchPlayer.PLAYER_POSI_SIMPLE play = NativePluginMatchPlayer.PluginPlayer_GetBasePosition(side, stamen);

        collection          = this.getBenchPositionType(side, play, collection);

        if (collection.Count == 0)
        {
            collection = list;
        }

        collection          = this.getBenchOffenseValue(side, collection);

        index               = getLowerIndex(collection);

        return index;
    }

    /// <summary>
    /// Maps the detailed position to one of the eleven proud_area fields and keeps the bench slots
    /// sharing its highest value. The running best starts at -1, so for a position outside these
    /// cases every non-empty slot ties at -1 and all are kept.
    /// </summary>
    private List<int> getBenchProudArea(LANTEBEX.TEAM_SIDE side, NativePluginMatchPlayer.PLAYER_POSI_DETAL position, List<int> players)
    {
        LdbGame.GamePlayer[] ben= (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_bench_players : this.ldbGame.op_bench_players;
        List<int> collection    = new List<int>();
        int proud               = -1;

        foreach (int player in players)
        {
            int proudArea               = -1;
            LdbGame.GamePlayer gmPlayer = ben[player];

            if (gmPlayer.player_id < 0)
            {
                continue;
            }

            // Suitability comes from master data keyed by player_id, not from the match copy of
            // the player.
            PlayerMasterAsset play = PlayerMasterManager.Instance.Get(gmPlayer.player_id);

            switch (position)
            {
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.GK: proudArea = play.proud_area_1; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.LB: proudArea = play.proud_area_2; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.CB: proudArea = play.proud_area_3; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.RB: proudArea = play.proud_area_4; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.LM: proudArea = play.proud_area_5; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.CM: proudArea = play.proud_area_6; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.RM: proudArea = play.proud_area_7; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.LF: proudArea = play.proud_area_8; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.CF: proudArea = play.proud_area_9; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.RF: proudArea = play.proud_area_10; break;
                case NativePluginMatchPlayer.PLAYER_POSI_DETAL.ST: proudArea = play.proud_area_11; break;
            }

            if (proudArea > proud)
            {
                collection.Clear();
                collection.Add(player);
                proud = proudArea;
            }
            else if (proudArea == proud)
            {
                collection.Add(player);
            }
        }

        return collection;
    }

    /// <summary>
    /// Keeps bench slots whose master position field equals the starter's base position cast to
    /// int.
    /// </summary>
    private List<int> getBenchPositionType(LANTEBEX.TEAM_SIDE side, NativePluginMatchPlayer.PLAYER_POSI_SIMPLE position, List<int> players)
    {
        LdbGame.GamePlayer[] ben= (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_bench_players : this.ldbGame.op_bench_players;
        List<int> collection    = new List<int>();

        foreach (int player in players)
        {
            LdbGame.GamePlayer gmPlayer = ben[player];

            if (gmPlayer.player_id < 0)
            {
                continue;
            }

            PlayerMasterAsset play = PlayerMasterManager.Instance.Get(gmPlayer.player_id);

            if (play.position == (int)position)
            {
                collection.Add(player);
            }
        }

        return collection;
    }

    /// <summary>
    /// Bench form of the offense filter: ties on the highest total are all kept, while empty slots
    /// and totals below 0 are dropped.
    /// </summary>
    private List<int> getBenchOffenseValue(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        int offValue            = 0;

        LdbGame.GamePlayer[] ben= (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_bench_players : this.ldbGame.op_bench_players;
        List<int> collection    = new List<int>();

        foreach (int player in players)
        {
            if (ben[player].player_id < 0)
            {
                continue;
            }

            int off = ben[player].current.offense + ben[player].bonus.offense;

            if (off > offValue)
            {
                collection.Clear();
                collection.Add(player);
                offValue = off;
            }
            else if (off == offValue)
            {
                collection.Add(player);
            }
        }

        return collection;
    }

    private int getBenchDefense(LANTEBEX.TEAM_SIDE side, int stamen, List<int> list)
    {
        int index                           = -1;
        NativePluginMatchPlayer.PLAYER_POSI_DETAL position  = NativePluginMatchPlayer.PluginPlayer_GetPosition(side, stamen);
        List<int> collection                = this.getBenchProudArea(side, position, list);

        if (collection.Count == 0)
        {
            collection      = list;
        }

        NativePluginMatchPlayer.PLAYER_POSI_SIMPLE play = NativePluginMatchPlayer.PluginPlayer_GetBasePosition(side, stamen);

        collection          = this.getBenchPositionType(side, play, collection);

        if (collection.Count == 0)
        {
            collection = list;
        }

        collection          = this.getBenchDefenseValue(side, collection);

        index               = getLowerIndex(collection);

        return index;
    }

    private List<int> getBenchDefenseValue(LANTEBEX.TEAM_SIDE side, List<int> players)
    {
        int defValue            = 0;

        LdbGame.GamePlayer[] ben= (side == LANTEBEX.TEAM_SIDE.FIRST) ? this.ldbGame.my_bench_players : this.ldbGame.op_bench_players;
        List<int> collection    = new List<int>();

        foreach (int player in players)
        {
            if (ben[player].player_id < 0)
            {
                continue;
            }

            int def = ben[player].current.defence + ben[player].bonus.defence;

            if (def > defValue)
            {
                collection.Clear();
                collection.Add(player);
                defValue = def;
            }
            else if (def == defValue)
            {
                collection.Add(player);
            }
        }

        return collection;
    }
}
