/*
 * Builds one shared, static list of owned players' display and sort data from the local database
 * tables, orders it by the user's saved sort settings, and answers filter and condition queries
 * against it. One of the MakeInfo overloads or MakeInfoWithStaffRoom must run first. It caches
 * three tables and fills info through AddInfo, which merges each player's master asset, deck
 * placement and skill names into one PlayerInfo. SortInfo2 then loads the saved settings into
 * static arrays and sorts info with SortFunc, which reads those same arrays. CheckFilter,
 * GetTargetPlayerList and the ID helpers read info as the latest MakeInfo call left it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so all callers share one player list and one set of loaded settings. A
/// later MakeInfo or SortInfo2 call replaces whatever an earlier caller left behind.
/// </summary>
public class PlayerSorter : MonoBehaviour {
    public enum E_PLAYER_POSITION {
        FW = 0,
        MF,
        DF,
        GK,
        HCO,
        CO,
        SCO,
        SP
    }
    /// <summary>
    /// A per-player record that AddInfo fills once. Because it is a struct, reading an entry from
    /// info gives a copy, so changing that copy does not change the stored entry.
    /// </summary>
    public struct PlayerInfo{
        public long player_mng_id;		// 管理ID(この値で並び替え後のユニークを判断する)
        public int player_mst_id;		// 選手ID
        /// <summary>
        /// Master attribute. SortFunc's type options compare it against 0, 1 and 2.
        /// </summary>
        public int type;
        /// <summary>
        /// Holds the position after AddInfo's remapping into the 0–7 order, not the raw master
        /// value. CheckFilter reads the raw master value instead.
        /// </summary>
        public int position;
        /// <summary>
        /// Offence and defence are totals from UI_get_comm_datas, not raw master stats.
        /// </summary>
        public int offence;
        public int defence;
        /// <summary>
        /// Taken from UI_PDP_Utils.GetPlayerRarity. CheckFilter tests the master asset's rarity
        /// field instead.
        /// </summary>
        public int rarity;
        public int cost;
        public int skill_id_1;
        public int skill_id_2;
        public int skill_id_3;
        public int skill_id_4;
        public string country_name;
        public string team_name;
        public int limit_break;
        public int level;
        /// <summary>
        /// 1 when the player is a member or on the bench of any deck, otherwise 0. It is an int so
        /// that SortFunc can subtract it.
        /// </summary>
        public int is_stamen;
        /// <summary>
        /// 0 for the user's current deck and i + 1 for the first other deck index i that holds the
        /// player. -1 when the player is in no deck.
        /// </summary>
        public int deck_id_stamen;
        public int studied_count;
        /// <summary>
        /// Stays empty when skill 1 is unset or has a negative category. SortFunc puts empty values
        /// after non-empty ones.
        /// </summary>
        public string skill_category_name;
        public string name;
        public int team_color;
        /// <summary>
        /// Copied from bonus.offense. SortFunc passes it as the limit-break argument when it
        /// computes the competition bonus.
        /// </summary>
        public int param_bonus;
        public int country_id;
        public string title;

        /// <summary>
        /// The source MyPlayer and the master asset are kept so that CheckFilter can test raw
        /// master fields and skill slots without a second lookup.
        /// </summary>
        public LdbMyPlayer.MyPlayer my_player;
        public PlayerMasterAsset master_assset;
        public LdbMyPlayer.PLAYER_AT player_at;
        public string skill_1_name;
    };

    /// <summary>
    /// Pairs a condition kind with its selected id. GetSettedCondition returns NONE with -1 when
    /// nothing is selected.
    /// </summary>
    public struct S_CONDKIND_ID {
        public LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND kind;
        public int id;

        public S_CONDKIND_ID(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _kind, int _id) {
            kind = _kind;
            id = _id;
        }
    }
    /// <summary>
    /// One selectable entry produced by GetConditionDetailNames: the id to store in a condition
    /// setting and its full or short label.
    /// </summary>
    public struct S_ID_NAME {
        public int id;
        public string name;

        public S_ID_NAME(int _id, string _name) {
            id = _id;
            name = _name;
        }
    }

    /// <summary>
    /// Table handles cached by each MakeInfo variant. AddInfo, SortInfo2 and the material branch of
    /// CheckFilter use them without reloading, so they stay null until a MakeInfo call has run.
    /// </summary>
    static LdbMyPlayer lmp = null;
    static LdbUser lu = null;
    static LdbDeck ld = null;

    /// <summary>
    /// The single shared list: each MakeInfo call clears and refills it, and SortInfo2 sorts it in
    /// place.
    /// </summary>
    static List<PlayerInfo>				    info					= new List<PlayerInfo>();
    /// <summary>
    /// Setting arrays indexed by option, where a value above 0 means the option is on. SortFunc
    /// reads type indexes 0–2 and position indexes 0–6, so those arrays need at least 3 and 7
    /// entries.
    /// </summary>
    static int[]						    type_selection_settings;
    static int[]						    position_selection_settings;
    static int[]                            ikusei_material_selection_settings;
    static int[]						    rare_selection_settings;
    /// <summary>
    /// Slots for CONDITION_1 and CONDITION_2. Each slot is indexed by condition kind and holds the
    /// chosen id, or 0 when that kind is unused.
    /// </summary>
    static int[][]						    condition_selection_settings = new int[2][];
    /// <summary>
    /// Slots for GENRE_1 and GENRE_2. Each is indexed by genre option with 0 for off and 1 or 2 for
    /// the direction. SortFunc indexes up to 14, so each slot needs at least 15 entries.
    /// </summary>
    static int[][]						    genre_selection_settings2	 = new int[2][];	// 2 item genre
    /// <summary>
    /// For each genre slot, the kind of the first active option as chosen by SortInfo2. It stays
    /// NONE until SortInfo2 runs.
    /// </summary>
    static LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND[]	player_selection_genre2	 = new LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND[]{ 
        LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NONE,
        LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NONE
    };	// 2 item genre

    /// <summary>
    /// Labels in condition-kind index order, picked by GetConditionName from the first active
    /// index. That index must therefore be below 4.
    /// </summary>
    static string[] condition_names = new string[] {
        "国籍",
        "クラブ",
        "称号",
        "全国選手権"
    };

    /// <summary>
    /// These properties return the array and list references themselves, so callers see whatever
    /// SortInfo2, IsDefaultSetting or MakeInfo assigned most recently.
    /// </summary>
    public static List<PlayerInfo> Info{
        get{ return info; }
    }

    public static int[] TypeSelectionSettings{
        get { return type_selection_settings; }
    }

    public static int[] PositionSelectionSettings{
        get { return position_selection_settings; }
    }

    public static int[] IkuseiMaterialSelectionSettings{
        get { return ikusei_material_selection_settings; }
    }

    public static int[] RareSelectionSettings{
        get { return rare_selection_settings; }
    }
    public static int[][] ConditionSelectionSettings{
        get{ return condition_selection_settings; }
    }
    public static LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND[] PlayerSelectionGenre2{
        get{ return player_selection_genre2; }
    }

    /// <summary>
    /// Rebuilds info from the main Players array. If any table is missing or Players is null, info
    /// is not cleared and keeps entries from the previous build.
    /// </summary>
    public static void MakeInfo(){
        lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        lu = LDBManager.Instance.GetTable<LdbUser>();
        ld = LDBManager.Instance.GetTable<LdbDeck>();
        if(null != lmp && null != lu && null != ld){
            LdbMyPlayer.MyPlayer[] players = lmp.Players;
            if(null != players){
                // Clearing happens only after every check passes, so a failed rebuild leaves the
                // old list in place.
                info.Clear();
                for(int p = 0; p < players.Length; ++p){
                    AddInfo(players[p]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds info from a panel's list, using only each entry's player field. Entries keep the
    /// list's order until SortInfo2 runs.
    /// </summary>
    public static void MakeInfo(List<TeamPanelBase.PlayerInfo> _list){
        lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        lu = LDBManager.Instance.GetTable<LdbUser>();
        ld = LDBManager.Instance.GetTable<LdbDeck>();
        if(null != lmp && null != lu && null != ld){
            info.Clear();
            for(int i = 0; i < _list.Count; ++i){
                AddInfo(_list[i].player);
            }
        }
    }

    /// <summary>
    /// Rebuilds info from management IDs, resolving each ID through GetPlayerByMngId before
    /// AddInfo.
    /// </summary>
    public static void MakeInfo(List<long> _list){
        lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        lu = LDBManager.Instance.GetTable<LdbUser>();
        ld = LDBManager.Instance.GetTable<LdbDeck>();
        if (null != lmp && null != lu && null != ld){
            info.Clear();
            for (int i = 0; i < _list.Count; ++i){
                AddInfo(lmp.GetPlayerByMngId(_list[i]));
            }
        }
    }

    /// <summary>
    /// Rebuilds info directly from the given MyPlayer list, in that list's order.
    /// </summary>
    public static void MakeInfo(List<LdbMyPlayer.MyPlayer> _list){
        lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        lu = LDBManager.Instance.GetTable<LdbUser>();
        ld = LDBManager.Instance.GetTable<LdbDeck>();
        if(null != lmp && null != lu && null != ld){
            info.Clear();
            for(int i = 0; i < _list.Count; ++i){
                AddInfo(_list[i]);
            }
        }
    }

    /// <summary>
    /// Works like MakeInfo() but appends StaffroomPlayers after the main players, so both sets end
    /// up in one list and are sorted together.
    /// </summary>
    public static void MakeInfoWithStaffRoom(){
        lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        lu = LDBManager.Instance.GetTable<LdbUser>();
        ld = LDBManager.Instance.GetTable<LdbDeck>();
        if(null != lmp && null != lu && null != ld) {
            LdbMyPlayer.MyPlayer[] players = lmp.Players;
            LdbMyPlayer.MyPlayer[] staffroom = lmp.StaffroomPlayers;
            if(null != players) {
                info.Clear();
                for(int p = 0; p < players.Length; ++p) {
                    AddInfo(players[p]);
                }
                for (int r = 0; r < staffroom.Length; ++r)
                {
                    AddInfo(staffroom[r]);
                }
            }
        }
    }

    /// <summary>
    /// Converts one MyPlayer into a PlayerInfo and appends it to info. It depends on the lmp, lu
    /// and ld handles set by a MakeInfo call. The player's master ID must resolve in
    /// PlayerMasterManager, because most fields are read from that asset.
    /// </summary>
    private static void AddInfo(LdbMyPlayer.MyPlayer _mp){
        PlayerInfo playerInfo;
        playerInfo = new PlayerInfo();

        playerInfo.my_player = _mp;
        playerInfo.player_mng_id = _mp.player_mng_id;
        playerInfo.player_mst_id = _mp.player_id;

        // Totals come from the shared UI helpers, so the sort order matches the numbers shown on
        // screen.
        playerInfo.offence = UI_get_comm_datas.get_player_ofTotal(_mp);
        playerInfo.defence = UI_get_comm_datas.get_player_dfTotal(_mp);

        playerInfo.limit_break = _mp.limit_break;
        playerInfo.level = _mp.level;

        playerInfo.skill_id_1 = _mp.skill_id_1;
        playerInfo.skill_id_2 = _mp.skill_id_2;
        playerInfo.skill_id_3 = _mp.skill_id_3;
        playerInfo.skill_id_4 = _mp.skill_id_4;

        playerInfo.studied_count = _mp.studied_count;

        //居残りやベンチ入りなら
        playerInfo.is_stamen = System.Convert.ToInt32(ld.CheckDeckMember(lu.Deck_id, playerInfo.player_mng_id));
        // -1 marks "in no deck" until a check below finds the player.
        playerInfo.deck_id_stamen = -1;
        if (playerInfo.is_stamen == 1)
        {
            playerInfo.deck_id_stamen = 0;
        }
        else
        {
            // The bench check overwrites is_stamen, so 0 after this line means the player is
            // neither a member nor on the bench of the current deck.
            playerInfo.is_stamen = System.Convert.ToInt32(ld.CheckDeckBench(lu.Deck_id, playerInfo.player_mng_id));
            if (playerInfo.is_stamen == 1)
            {
                playerInfo.deck_id_stamen = 0;
            }
        }
        // Otherwise every deck is scanned by index. The first deck i holding the player as member
        // or bench sets deck_id_stamen to i + 1, so a bench seat in deck index 2 gives 3. The
        // current deck can appear in this scan too, but it was already ruled out above.
        if (playerInfo.is_stamen != 1)
        {
            LdbDeck.Deck[] decks = ld.decks;
            for (int i = 0; i < decks.Length; ++i)
            {
                if (ld.CheckDeckMember(i, playerInfo.player_mng_id))
                {
                    playerInfo.is_stamen = 1;
                    playerInfo.deck_id_stamen = i + 1;
                    break;
                }
                if (ld.CheckDeckBench(i, playerInfo.player_mng_id))
                {
                    playerInfo.is_stamen = 1;
                    playerInfo.deck_id_stamen = i + 1;
                    break;
                }
             }
        }

        PlayerMasterAsset m = PlayerMasterManager.Instance.Get(playerInfo.player_mst_id);
        playerInfo.master_assset = m;

        // Records where the player is held, as reported by lmp for this management ID.
        playerInfo.player_at = lmp.WhereIsHe(playerInfo.player_mng_id);
        playerInfo.type = m.attribute;
        // The nationality value is an index into LdbNationality.country_name, and its ISO code is
        // what nationality sorting compares.
        playerInfo.country_name = LdbNationality.country_name[m.nationality].iso;
        playerInfo.team_name = m.former_position_team_name;
        // The raw master position is stored first and then remapped: 3→0, 2→1, 1→2, 0→3, 6→4, 4
        // and 8→5, 7→6, 5→7. Any other raw value is kept unchanged. SortFunc's position options
        // and its final position tiebreak both work on these remapped values.
        playerInfo.position = m.position;
        //コーチ重複防止対応したため、ソートの順番変更により不整合起こさせないために、定義した順番で入れる
        if (3 == playerInfo.position)
        {
            playerInfo.position = 0;
        }
        else if (2 == playerInfo.position)
        {
            playerInfo.position = 1;
        }
        else if (1 == playerInfo.position)
        {
            playerInfo.position = 2;
        }
        else if (0 == playerInfo.position)
        {
            playerInfo.position = 3;
        }
        else if (6 == playerInfo.position)
        {
            playerInfo.position = 4;
        }
        else if (4 == playerInfo.position || 8 == playerInfo.position)
        {
            // Two raw values share remapped 5, so SortFunc treats them as one position.
            playerInfo.position = 5;
        }
        else if (7 == playerInfo.position)
        {
            playerInfo.position = 6;
        }
        else if (5 == playerInfo.position)
        {
            playerInfo.position = 7;
        }
        playerInfo.rarity = UI_PDP_Utils.GetPlayerRarity(playerInfo.player_mst_id);
        // Cost and short name also come from the master asset. The name is what the NAME genre
        // compares.
        playerInfo.cost = m.formation_cost;
        playerInfo.name = m.name_s;

        // Both skill strings start as string.Empty so that SortFunc can test them against it. They
        // stay empty when skill_id_1 is negative.
        LdbSkillMaster lsms =  LDBManager.Instance.GetTable<LdbSkillMaster>();
        playerInfo.skill_category_name = string.Empty;
        playerInfo.skill_1_name = string.Empty;
        if (0 <= _mp.skill_id_1)
        {
            SkillMaster.Data mst = lsms.GetSkill(_mp.skill_id_1);
            int skill_category = (int)lsms.GetSkillCategory(_mp.skill_id_1);
            // A negative category leaves skill_category_name empty, while skill_1_name is still
            // filled from the skill master below.
            if (0 <= skill_category)
            {
                playerInfo.skill_category_name = LdbSkillMaster.CategoryName[skill_category];
            }
            playerInfo.skill_1_name = mst.name;
        }

        playerInfo.team_color = 0;
        // Only the id of the first team colour entry is kept. A player with no colours gets 0.
        if (0 < _mp.team_color.Length)
        {
            playerInfo.team_color = LdbMyPlayer.GetTeamColorArray(_mp.team_color, 0).id;
        }

        playerInfo.param_bonus = _mp.bonus.offense;

        // country_id is the numeric nationality that GetTargetPlayerList matches, while
        // country_name is the ISO text used for sorting.
        playerInfo.country_id = m.nationality;

        playerInfo.title = m.title;

        // Entries are appended in call order. Nothing here removes duplicates, so repeated input
        // gives repeated entries.
        info.Add(playerInfo);
    }

    /// <summary>
    /// Reloads the saved settings into the static arrays and then sorts info in place with
    /// SortFunc. It uses the lmp cached by MakeInfo, so a MakeInfo call must come first.
    /// </summary>
    public static void SortInfo2(){
        if(null != info){
            // type selection
            type_selection_settings = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.TYPE);
            // position selection
            position_selection_settings = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.POSITION);

            // genre
            genre_selection_settings2[0]		= lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1);
            // Both genre slots are refreshed together, because SortFunc and the loop below read
            // each of them.
            genre_selection_settings2[1]		= lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2);
            // rare selection
            rare_selection_settings	= lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE);
            // condition
            condition_selection_settings[0] = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1);
            condition_selection_settings[1] = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2);

            // For each genre slot, player_selection_genre2 gets the first option whose value is 1
            // or 2, checked in the order 0, 1, 3, 4, 5, 6, 7, 8, 10, 11, 9, 2, 12, 13, 14. For
            // example, a slot whose only active entry is index 9 with value 2 yields
            // STUDIED_COUNT, and an all-zero slot yields NONE.
            for (int index = 0; index < 2; index++){
                // set player genre
                if (genre_selection_settings2[index][0] == 1 || genre_selection_settings2[index][0] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.OF;
                }
                else if (genre_selection_settings2[index][1] == 1 || genre_selection_settings2[index][1] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.DF;
                }
                else if (genre_selection_settings2[index][3] == 1 || genre_selection_settings2[index][3] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.COST;
                }
                else if (genre_selection_settings2[index][4] == 1 || genre_selection_settings2[index][4] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.LIMIT_BRAKE;
                }
                else if (genre_selection_settings2[index][5] == 1 || genre_selection_settings2[index][5] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.RARITY;
                }
                else if (genre_selection_settings2[index][6] == 1 || genre_selection_settings2[index][6] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.LEVEL;
                }
                else if (genre_selection_settings2[index][7] == 1 || genre_selection_settings2[index][7] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.SKILL_ID;
                }
                else if (genre_selection_settings2[index][8] == 1 || genre_selection_settings2[index][8] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.GET_ORDER;
                }
                else if (genre_selection_settings2[index][10] == 1 || genre_selection_settings2[index][10] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NATIONALITY;
                }
                else if (genre_selection_settings2[index][11] == 1 || genre_selection_settings2[index][11] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.ORIGINAL_TEAM;
                }
                else if (genre_selection_settings2[index][9] == 1 || genre_selection_settings2[index][9] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.STUDIED_COUNT;
                }
                else if (genre_selection_settings2[index][2] == 1 || genre_selection_settings2[index][2] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NAME;
                }
                else if (genre_selection_settings2[index][12] == 1 || genre_selection_settings2[index][12] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.TEAM_COLOR;
                }
                else if (genre_selection_settings2[index][13] == 1 || genre_selection_settings2[index][13] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.TEAM_POINT_BONUS;
                }
                else if (genre_selection_settings2[index][14] == 1 || genre_selection_settings2[index][14] == 2)
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.SKILL_NAME;
                }
                else
                {
                    player_selection_genre2[index] = LdbMyPlayer.E_PLAYER_SELECTION_GENRE_KIND.NONE;
                }
            }

            // List.Sort is not stable, so SortFunc ends on the unique management ID to make every
            // pair of distinct players compare as unequal.
            info.Sort(SortFunc);
        }
    }

    /// <summary>
    /// Comparison applying keys in a fixed priority. First, each enabled type and position option
    /// pulls its group forward. Then each genre slot compares by its first active option. Last
    /// comes the default chain: deck placement, coach checks, position, type, master ID and
    /// management ID. A negative result puts a first, and each key returns as soon as it separates
    /// the pair.
    /// </summary>
    private static int SortFunc(PlayerInfo a, PlayerInfo b){
        int result = 0;
        long lResult = 0L;

        // Type
        if (type_selection_settings[0] == 1)
        {
            if (a.type == 0 && b.type != 0)
            {
                return -1;
            }
            else if (a.type != 0 && b.type == 0)
            {
                return 1;
            }
        }     
        if (type_selection_settings[1] == 1)
        {
            if (a.type == 1 && b.type != 1)
            {
                return -1;
            }
            else if (a.type != 1 && b.type == 1)
            {
                return 1;
            }
        }
        if (type_selection_settings[2] == 1)
        {
            if (a.type == 2 && b.type != 2)
            {
                return -1;
            }
            else if (a.type != 2 && b.type == 2)
            {
                return 1;
            }
        }

        // Position
        if (position_selection_settings[0] == 1)
        {
            if (a.position == 0 && b.position != 0)
            {
                return -1;
            }
            else if (a.position != 0 && b.position == 0)
            {
                return 1;
            }
        }
        if (position_selection_settings[1] == 1)
        {
            if (a.position == 1 && b.position != 1)
            {
                return -1;
            }
            else if (a.position != 1 && b.position == 1)
            {
                return 1;
            }
        }
        if (position_selection_settings[4] == 1)
        {
            if (a.position == 2 && b.position != 2)
            {
                return -1;
            }
            else if (a.position != 2 && b.position == 2)
            {
                return 1;
            }
        }
        if (position_selection_settings[5] == 1)
        {
            if (a.position == 3 && b.position != 3)
            {
                return -1;
            }
            else if (a.position != 3 && b.position == 3)
            {
                return 1;
            }
        }
        if (position_selection_settings[3] == 1)
        {
            if (a.position == 4 && b.position != 4)
            {
                return -1;
            }
            else if (a.position != 4 && b.position == 4)
            {
                return 1;
            }
        }
        // Option 2 treats remapped 5 and 6 as one group and does not order players within that
        // group.
        if (position_selection_settings[2] == 1)
        {
            if (a.position == 5 || a.position == 6)
            {
                if (b.position != 5 && b.position != 6)
                {
                    return -1;
                }
            }
            if (b.position == 5 || b.position == 6)
            {
                if (a.position != 5 && a.position != 6)
                {
                    return 1;
                }
            }
        }
        if (position_selection_settings[6] == 1)
        {
            if (a.position == 7 && b.position != 7)
            {
                return -1;
            }
            else if (a.position != 7 && b.position == 7)
            {
                return 1;
            }
        }

        // Genre
        for (int index = 0; index < 2; index++){
            if (genre_selection_settings2[index][0] != 0)
            {
                if (genre_selection_settings2[index][0] == 1)
                {
                    // With a.offence 300 and b.offence 250 this gives -50, so the 300 player comes
                    // first.
                    result = b.offence - a.offence;
                }
                else
                {
                    result = a.offence - b.offence;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][1] != 0)
            {
                if (genre_selection_settings2[index][1] == 1)
                {
                    result = b.defence - a.defence;
                }
                else
                {
                    result = a.defence - b.defence;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][5] != 0)
            {
                if (genre_selection_settings2[index][5] == 1)
                {
                    result = b.rarity - a.rarity;
                }
                else
                {
                    result = a.rarity - b.rarity;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][3] != 0)
            {
                if (genre_selection_settings2[index][3] == 1)
                {
                    result = b.cost - a.cost;
                }
                else
                {
                    result = a.cost - b.cost;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][4] != 0)
            {
                if (genre_selection_settings2[index][4] == 1)
                {
                    result = b.limit_break - a.limit_break;
                }
                else
                {
                    result = a.limit_break - b.limit_break;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][6] != 0)
            {
                if (genre_selection_settings2[index][6] == 1)
                {
                    result = b.level - a.level;
                }
                else
                {
                    result = a.level - b.level;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][7] != 0)
            {
                // Players without a skill category go after those with one, whatever the
                // direction. With 1, categories run in case-insensitive ascending order, and equal
                // categories fall back to skill_id_1 ascending. With 2, categories run descending
                // and equal categories tie here.
                if (a.skill_category_name == string.Empty && b.skill_category_name != string.Empty)
                {
                    result = 1;
                }
                else if (b.skill_category_name == string.Empty && a.skill_category_name != string.Empty)
                {
                    result = -1;
                }
                else if (a.skill_category_name != string.Empty && b.skill_category_name != string.Empty)
                {
                    if (genre_selection_settings2[index][7] == 1)
                    {
                        if (string.Compare(a.skill_category_name, b.skill_category_name, true) == 0)
                        {
                            result = a.skill_id_1 - b.skill_id_1;
                        }
                        else
                        {
                            result = string.Compare(a.skill_category_name, b.skill_category_name, true);
                        }
                    }
                    else
                    {
                        result = string.Compare(b.skill_category_name, a.skill_category_name, true);
                    }
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][8] != 0)
            {
                // 1 puts the larger management ID first and 2 the smaller. The long difference is
                // converted to int before it is returned.
                if (genre_selection_settings2[index][8] == 1)
                {
                    lResult = b.player_mng_id - a.player_mng_id;
                }
                else
                {
                    lResult = a.player_mng_id - b.player_mng_id;
                }
                // long型をリターンしてもダメなので最後はMPと同じとして上と同じ処理にします。
                if (lResult != 0L)
                {
                    return (int)lResult;
                }
            }
            else if (genre_selection_settings2[index][10] != 0)
            {
                // For nationality, remapped positions 5 and 7 go after everyone else in both
                // directions and tie with each other. Only two players outside those positions are
                // compared, by ISO code, case-insensitively: ascending with 1 and descending with
                // 2.
                if (a.position == 5 || a.position == 7)
                {
                    if (b.position != 5 && b.position != 7)
                    {
                        return 1;
                    }
                }
                if (a.position != 5 && a.position != 7)
                {
                    if (b.position == 5 || b.position == 7)
                    {
                        return -1;
                    }
                }

                if (a.position != 5 && a.position != 7 && b.position != 5 && b.position != 7)
                {
                    if (genre_selection_settings2[index][10] == 1)
                    {
                        result = string.Compare(a.country_name, b.country_name, true);
                    }
                    else
                    {
                        result = string.Compare(b.country_name, a.country_name, true);
                    }
                }
                else
                {
                    result = 0;
                }

                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][9] != 0)
            {
                // Uses the same 5/7 grouping as nationality, then compares studied_count, with 1
                // putting the larger count first.
                if (a.position == 5 || a.position == 7)
                {
                    if (b.position != 5 && b.position != 7)
                    {
                        return 1;
                    }
                }
                if (a.position != 5 && a.position != 7)
                {
                    if (b.position == 5 || b.position == 7)
                    {
                        return -1;
                    }
                }

                if (a.position != 5 && a.position != 7 && b.position != 5 && b.position != 7)
                {
                    if (genre_selection_settings2[index][9] == 1)
                    {
                        result = b.studied_count - a.studied_count;
                    }
                    else
                    {
                        result = a.studied_count - b.studied_count;
                    }
                }
                else
                {
                    result = 0;
                }

                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][11] != 0)
            {
                // Uses the same 5/7 grouping, then compares the former team name
                // case-insensitively: ascending with 1 and descending with 2.
                if (a.position == 5 || a.position == 7)
                {
                    if (b.position != 5 && b.position != 7)
                    {
                        return 1;
                    }
                }
                if (a.position != 5 && a.position != 7)
                {
                    if (b.position == 5 || b.position == 7)
                    {
                        return -1;
                    }
                }

                if (a.position != 5 && a.position != 7 && b.position != 5 && b.position != 7)
                {
                    if (genre_selection_settings2[index][11] == 1)
                    {
                        result = string.Compare(a.team_name, b.team_name, true);
                    }
                    else
                    {
                        result = string.Compare(b.team_name, a.team_name, true);
                    }
                }
                else
                {
                    result = 0;
                }

                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][2] != 0)
            {
                // Uses the same 5/7 grouping, then compares the short name case-insensitively:
                // ascending with 1 and descending with 2.
                if (a.position == 5 || a.position == 7)
                {
                    if (b.position != 5 && b.position != 7)
                    {
                        return 1;
                    }
                }
                if (a.position != 5 && a.position != 7)
                {
                    if (b.position == 5 || b.position == 7)
                    {
                        return -1;
                    }
                }

                if (a.position != 5 && a.position != 7 && b.position != 5 && b.position != 7)
                {
                    if (genre_selection_settings2[index][2] == 1)
                    {
                        result = string.Compare(a.name, b.name, true);
                    }
                    else
                    {
                        result = string.Compare(b.name, a.name, true);
                    }
                }
                else
                {
                    result = 0;
                }

                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][12] != 0)
            {
                // Compares the first team colour id, with 1 putting the larger id first.
                if (genre_selection_settings2[index][12] == 1)
                {
                    result = b.team_color - a.team_color;
                }
                else
                {
                    result = a.team_color - b.team_color;
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][13] != 0)
            {
                // For bonus players, the competition bonus is the sum of the base, level and
                // limit-break parts; for everyone else it is 0. Math.Sign reduces the difference
                // to -1, 0 or 1. For example, with a at 12 and b at 7 under setting 1, Sign(7 -
                // 12) is -1, so a comes first.
                LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
                int bonus_a = (lc.IsBonusPlayer(a.player_mst_id)) ? lc.GetBonusPlayerBonusValue(a.player_mst_id) + lc.GetBonusPlayerLevelBonusValue(a.player_mst_id, a.level) + lc.GetBonusPlayerLimitBreakBonusValue(a.player_mst_id, a.param_bonus) : 0;
                int bonus_b = (lc.IsBonusPlayer(b.player_mst_id)) ? lc.GetBonusPlayerBonusValue(b.player_mst_id) + lc.GetBonusPlayerLevelBonusValue(b.player_mst_id, b.level) + lc.GetBonusPlayerLimitBreakBonusValue(b.player_mst_id, b.param_bonus) : 0;
                if (genre_selection_settings2[index][13] == 1)
                {
                    result = System.Math.Sign(bonus_b - bonus_a);
                }
                else
                {
                    result = System.Math.Sign(bonus_a - bonus_b);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            else if (genre_selection_settings2[index][14] != 0)
            {
                // Players with an empty skill name go last. Names that are equal
                // case-insensitively fall back to player_mst_id ascending in both directions, and
                // only names that differ follow the 1 or 2 direction.
                if (a.skill_1_name == string.Empty && b.skill_1_name != string.Empty)
                {
                    result = 1;
                }
                else if (b.skill_1_name == string.Empty && a.skill_1_name != string.Empty)
                {
                    result = -1;
                }
                else if (a.skill_1_name != string.Empty && b.skill_1_name != string.Empty)
                {
                    if (string.Compare(a.skill_1_name, b.skill_1_name, true) == 0)
                    {
                        result = a.player_mst_id - b.player_mst_id;
                    }
                    else
                    {
                        if (genre_selection_settings2[index][14] == 1)
                        {
                            result = string.Compare(a.skill_1_name, b.skill_1_name, true);
                        }
                        else
                        {
                            result = string.Compare(b.skill_1_name, a.skill_1_name, true);
                        }
                    }
                }
                if (result != 0)
                {
                    return result;
                }
            }
        }
        // default
        result = b.is_stamen - a.is_stamen;
        // is_stamen is 0 or 1, so this difference puts players who are in any deck ahead of those
        // who are not.
        if (result != 0)
        {
            return result;
        }
        // 特訓所とベンチ入りの場合はデッキIDでソートする
        if (b.is_stamen == 1 && a.is_stamen == 1)
        {
            // Among deck players, the current deck (0) comes first and the other decks follow by
            // index + 1. For example, 0 against 2 gives -2.
            result = a.deck_id_stamen - b.deck_id_stamen; 
            if (result != 0)
            {
                return result;
            }
        }
        // A player reported as a team colour level-up coach goes after a player who is not one and
        // whose remapped position is 6, and the mirrored case goes before. The next two checks do
        // the same for skill level-up coaches against remapped position 5.
        if ( PlayerMasterManager.Instance.IsTeamColorLevelUpCoach(a.player_mst_id) && (!PlayerMasterManager.Instance.IsTeamColorLevelUpCoach(b.player_mst_id)) && (6 == b.position))
        {
            return 1;
        }
        if (PlayerMasterManager.Instance.IsTeamColorLevelUpCoach(b.player_mst_id) && (!PlayerMasterManager.Instance.IsTeamColorLevelUpCoach(a.player_mst_id)) && (6 == a.position) )
        {
            return -1;
        }
        if (PlayerMasterManager.Instance.IsSkillLevelUpCoach(a.player_mst_id) && (!PlayerMasterManager.Instance.IsSkillLevelUpCoach(b.player_mst_id)) && (5 == b.position))
        {
            return 1;
        }
        if (PlayerMasterManager.Instance.IsSkillLevelUpCoach(b.player_mst_id) && (!PlayerMasterManager.Instance.IsSkillLevelUpCoach(a.player_mst_id)) && (5 == a.position) )
        {
            return -1;
        }
        // The remaining tiebreaks are remapped position, attribute and master ID, all ascending,
        // and finally the management ID.
        result = a.position - b.position;
        if (result != 0)
        {
            return result;
        }
        result = a.type - b.type;
        if (result != 0)
        {
            return result;
        }
        result = a.player_mst_id - b.player_mst_id;
        if (result != 0)
        {
            return result;
        }
        lResult = a.player_mng_id - b.player_mng_id;
        if (lResult != 0L)
        {
            return (int)lResult;
        }
        return 0;
    }

    /// <summary>
    /// Copies the management IDs in info's current order, so after SortInfo2 this is the sorted
    /// order. The result is an empty list when info is empty.
    /// </summary>
    public static List<long> GetPlayerManageIDs(){
        List<long> result = new List<long>();
        if (null != info){
            for (int i = 0; i < info.Count; ++i){
                result.Add(info[i].player_mng_id);
            }
        }
        return result;
    }

    /// <summary>
    /// Number of entries from the latest MakeInfo call, including any duplicates.
    /// </summary>
    public static int GetPlayerCount(){
        int result = 0;
        if (null != info)
        {
            result = info.Count;
        }
        return result;
    }

    /// <summary>
    /// Reloads every setting array, including the material array that SortInfo2 does not load, and
    /// returns true only when no entry in any of them is above 0. It fetches its own table handle,
    /// so it works before any MakeInfo call. All arrays are assigned before the checks run, so they
    /// stay loaded for the properties and SortFunc even when the method returns early.
    /// </summary>
    public static bool IsDefaultSetting(){
        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        type_selection_settings		= lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.TYPE);
        position_selection_settings		= lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.POSITION);
        ikusei_material_selection_settings = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.IKUSEI_MATERIAL);	//育成素材ソート設定ID取得
        genre_selection_settings2[0] = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1);	//選手ソートジャンル取得
        genre_selection_settings2[1] = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2);	//選手ソートジャンル取得
        rare_selection_settings			= lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE);		// Rare取得
        condition_selection_settings[0] = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1);   //条件ソート設定ID取得
        condition_selection_settings[1] = lmp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2);   //条件ソート設定ID取得

        for(int index = 0; index < type_selection_settings.Length; index++){
            if(type_selection_settings[index] > 0){
                return false;
            }
        }

        for(int index = 0; index < ikusei_material_selection_settings.Length; index++){
            if(ikusei_material_selection_settings[index] > 0){
                return false;
            }
        }

        for (int index = 0; index < position_selection_settings.Length; index++){
            if (position_selection_settings[index] > 0)
            {
                return false;
            }
        }

        for (int index = 0; index < rare_selection_settings.Length; index++){
            if (rare_selection_settings[index] > 0)
            {
                return false;
            }
        }

        // Both genre slots and both condition slots must be all zero or below for the settings to
        // count as default.
        for (int i = 0; i < 2; i++){
            for (int index = 0; index < genre_selection_settings2[i].Length; index++){
                if (genre_selection_settings2[i][index] > 0)
                {
                    return false;
                }
            }
        }
        for (int i = 0; i < 2; i++){
            for (int index = 0; index < condition_selection_settings[i].Length; index++){
                if (condition_selection_settings[i][index] > 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Tests one player from info, found by management ID, against the filter arrays passed in
    /// rather than the static ones. It returns true when the type, position, rarity and condition
    /// tests all pass and, if a material array is given, the material test passes too. A test whose
    /// array has no entry above 0 passes automatically. The player must already be in info, because
    /// its master asset and MyPlayer are read from the entry found.
    /// </summary>
    public static bool CheckFilter(long _player_id, int[] _type_selection, int[] _position_selection,
        int[] _rare_selection, int[][] _condition_selection, int[] _ikusei_material_selection = null, long _ikusei_base_player_id = -1L){
        bool type_result		= false;
        bool position_result	= false;
        bool rare_result		= false;
        bool ikusei_result		= false;
        bool target_condition_result = false;
        bool for_type			= false;
        bool for_position		= false;
        bool for_rare			= false;
        bool for_ikusei			= false;
        bool for_condition		= false;

        // List.Find returns a default PlayerInfo when no entry matches, so the ID must come from
        // the current info.
        PlayerInfo playerInfo			= info.Find(r => r.player_mng_id == _player_id);
        PlayerMasterAsset m				= playerInfo.master_assset;
        LdbMyPlayer.MyPlayer my_player	= playerInfo.my_player;

        // Type
        for (int i = 0; i < _type_selection.Length; i++){
            if (_type_selection[i] > 0){
                for_type = true;
                if (m.attribute == i){
                    type_result = true;
                    break;
                }
            }
        }
        if (!for_type){
            type_result = true;
        }

        // Position
        for (int i = 0; i < _position_selection.Length; i++){
            if (_position_selection[i] > 0){
                for_position = true;
                switch (i){
                    case 0:
                        if (3 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                    case 1:
                        if (2 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                    case 2:
                        if (4 == m.position || 7 == m.position || 8 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                    case 3:
                        if (6 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                    case 4:
                        if (1 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                    case 5:
                        if (0 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                    case 6:
                        if (5 == m.position)
                        {
                            position_result = true;
                        }
                        break;
                }
                if (position_result){
                    break;
                }
            }
        }
        if (!for_position){
            position_result = true;
        }

        // RARE
        for (int i = 0; i < _rare_selection.Length; i++){
            if (_rare_selection[i] > 0){
                int rare = i + 1;
                for_rare = true;
                if (_rare_selection[i] == 1)
                {
                    if (m.rarity >= rare)
                    {
                        rare_result = true;
                    }
                }
                else if (_rare_selection[i] == 2)
                {
                    if (m.rarity <= rare)
                    {
                        rare_result = true;
                    }
                }
                else if (_rare_selection[i] == 3)
                {
                    if (m.rarity == rare)
                    {
                        rare_result = true;
                    }
                }
                break;
            }
        }
        if (!for_rare){
            rare_result = true;
        }

        // Condition
        for(int i = 0; i < _condition_selection[0].Length; i++){
            int cond_id = 0;
            if (_condition_selection[0][i] > 0){
                cond_id = _condition_selection[0][i];
            }else{
                if (_condition_selection[1][i] > 0){
                    cond_id = _condition_selection[1][i];
                }
            }

            if (cond_id > 0){
                for_condition = true;
                bool result = false;

                LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND condition = (LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND)i;
                switch (condition)
                {
                case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY:
                    // Nationality matches when the master nationality equals the selected id
                    // exactly.
                    if (m.nationality == cond_id)
                    {
                        result = true;
                        target_condition_result = true;
                    }
                    break;
                case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.CLUB:
                    // Club ids are keys into SkillData.clubTable. An unknown id fails, and a known
                    // one must equal the master's former team name.
                    if (SkillData.clubTable.ContainsKey(cond_id) && m.former_position_team_name == SkillData.clubTable[cond_id])
                    {
                        result = true;
                        target_condition_result = true;
                    }
                    break;
                case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.TITLE:
                    // Finds the title group by id and passes when the master title equals any name
                    // in that group. A group_id of 0 or below on the found entry counts as not
                    // found.
                    LdbMasterDatas lmd = LDBManager.Instance.GetTable<LdbMasterDatas>();
                    LdbMasterDatas.TITLE_MASTER find_title_list = lmd.table_title_master.Find(_d => _d.group_id == cond_id);
                    if (0 < find_title_list.group_id)
                    {
                        foreach (LdbMasterDatas.TITLE_MASTER.INFO d in find_title_list.infos)
                        {
                            if (m.title == d.name)
                            {
                                result = true;
                                target_condition_result = true;
                                break;
                            }
                        }
                    }
                    break;
                case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.GRADE:
                    // Grade ids are 1-based positions in the list of Daihyo events and count only
                    // while that event type is active and not finished; otherwise the condition
                    // fails. The selected event's regulation decides the result from the master
                    // asset and MyPlayer.
                    LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
                    if (ldb_event.IsActiveEvent(LdbEvent.Event_Type.Daihyo, false) && !ldb_event.IsEventFinished(LdbEvent.Event_Type.Daihyo))
                    {
                        System.Collections.Generic.List<LdbEvent.EventInfo> infos = ldb_event.SearchEvents(LdbEvent.Event_Type.Daihyo);
                        if (cond_id <= infos.Count)
                        {
                            LdbEvent.EventInfo ev_info = infos[cond_id - 1];
                            LdbRepresent ldb_rep = LDBManager.Instance.GetTable<LdbRepresent>();
                            if (ldb_rep.represent_datas[ev_info.event_id].regulation.CheckRegulations(m, my_player))
                            {
                                result = true;
                                target_condition_result = true;
                            }
                        }
                    }
                    break;
                }

                if (!result){
                    target_condition_result = false;
                    break;
                }
            }
        }
        if (!for_condition){
            target_condition_result = true;
        }

        // The material test runs only when a base player ID above 0 is given, and passes outright
        // otherwise. The candidate must also have a positive player_id, or the result stays false.
        if(0 < _ikusei_base_player_id)
        {
            if((_ikusei_material_selection != null) && (0 < my_player.player_id))
            {
                // The base player is looked up in the main list, then the lounge, then the
                // staffroom. If none of these yields a positive player_id, the material result
                // stays false.
                PlayerMasterAsset ikusei_master = lmp.GetPlayerMasterByMngId(_ikusei_base_player_id);
                LdbMyPlayer.MyPlayer ikusei_player = lmp.GetPlayerByMngId(_ikusei_base_player_id);
                if (0 >= ikusei_player.player_id) { ikusei_player = lmp.GetLoungePlayerByMngId(_ikusei_base_player_id); }
                if (0 >= ikusei_player.player_id) { ikusei_player = lmp.GetStaffroomPlayerByMngId(_ikusei_base_player_id); }	//スタッフルーム追加
                if (0 < ikusei_player.player_id)
                {
                    for(int i = 0; i < _ikusei_material_selection.Length; i++)
                    {
                        if(_ikusei_material_selection[i] > 0)
                        {
                            for_ikusei = true;
                            if(0 == i)										//同一選手ソート
                            {
                                // Option 0 passes when the candidate shares the base's
                                // identification_id and PlayerMasterManager.IsNameSame accepts
                                // their long names.
                                if((m.identification_id == ikusei_master.identification_id) && PlayerMasterManager.IsNameSame(m.name_l, ikusei_master.name_l))   //19141対応
                                {
                                    ikusei_result = true;
                                }
                            }
                            else if(1 == i) 								//同一スキルソート
                            {
                                // Option 1 passes when any nonnegative skill id of the candidate
                                // appears in any of the base player's four slots.
                                bool same_skill = false;
                                if(0 <= my_player.skill_id_1 && (my_player.skill_id_1 == ikusei_player.skill_id_1 || my_player.skill_id_1 == ikusei_player.skill_id_2 || my_player.skill_id_1 == ikusei_player.skill_id_3 || my_player.skill_id_1 == ikusei_player.skill_id_4) ||
                                   0 <= my_player.skill_id_2 && (my_player.skill_id_2 == ikusei_player.skill_id_1 || my_player.skill_id_2 == ikusei_player.skill_id_2 || my_player.skill_id_2 == ikusei_player.skill_id_3 || my_player.skill_id_2 == ikusei_player.skill_id_4) ||
                                   0 <= my_player.skill_id_3 && (my_player.skill_id_3 == ikusei_player.skill_id_1 || my_player.skill_id_3 == ikusei_player.skill_id_2 || my_player.skill_id_3 == ikusei_player.skill_id_3 || my_player.skill_id_3 == ikusei_player.skill_id_4) ||
                                   0 <= my_player.skill_id_4 && (my_player.skill_id_4 == ikusei_player.skill_id_1 || my_player.skill_id_4 == ikusei_player.skill_id_2 || my_player.skill_id_4 == ikusei_player.skill_id_3 || my_player.skill_id_4 == ikusei_player.skill_id_4)
                                )
                                {
                                    same_skill = true;
                                }

                                //同じチームカラー
                                if(false == same_skill && null != my_player.team_color && null != ikusei_player.team_color)
                                {
                                    // Failing a skill match, any positive team colour id that both
                                    // players share also counts.
                                    for(int r = 0; r < my_player.team_color.Length; ++r)
                                    {
                                        for(int q = 0; q < ikusei_player.team_color.Length; ++q)
                                        {
                                            if(0 < my_player.team_color[r].id && 0 < ikusei_player.team_color[q].id && my_player.team_color[r].id == ikusei_player.team_color[q].id)
                                            {
                                                same_skill = true;
                                                break;
                                            }
                                        }
                                        if(same_skill)
                                        {
                                            break;
                                        }
                                    }
                                }

                                //他所持スキルが対象で、対象所持スキルがスキルレベルアッ 
                                if ((false == ModelManager.IsHeadCoach(ikusei_master.player_id))
                                && PlayerMasterManager.Instance.IsSkillLevelUpCoach(m.player_id))
                                {
                                    // A candidate reported as a skill level-up coach counts when
                                    // the base is not a head coach. The next check lets a team
                                    // colour level-up coach count when the base is a head coach.
                                    same_skill = true;
                                }
                                if ((true == ModelManager.IsHeadCoach(ikusei_master.player_id))
                                && PlayerMasterManager.Instance.IsTeamColorLevelUpCoach(m.player_id))
                                {
                                    same_skill = true;
                                }

                                if (same_skill)
                                {
                                    ikusei_result = true;
                                }
                            }
                        }
                    }
                    // The base was found but no material option is enabled, so the test passes.
                    if(!for_ikusei)
                    {
                        ikusei_result = true;
                    }
                }
            }
        }else{
            ikusei_result = true;
        }

        // The material result counts only when a material array was passed; with null it is
        // ignored.
        return (type_result &&
            position_result &&
            rare_result &&
            target_condition_result &&
            (_ikusei_material_selection == null ? true : ikusei_result));
    }

    /// <summary>
    /// Returns the first condition kind index whose entry is above 0, cast to the kind enum, with
    /// that entry as the id. For example, {0,0,5,0} gives the kind with value 2 and id 5. An array
    /// with nothing above 0 gives NONE with -1.
    /// </summary>
    public static S_CONDKIND_ID GetSettedCondition(int[] _stat){
        LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND cond = LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE;
        int ret = -1;
        for (int index = 0; index < _stat.Length; index++){
            if (_stat[index] > 0)
            {
                cond = (LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND)index;
                ret = _stat[index];
                break;
            }
        }

        return new S_CONDKIND_ID(cond, ret);
    }

    /// <summary>
    /// Returns the label for the first active condition index, or an empty string when no entry is
    /// above 0.
    /// </summary>
    public static string GetConditionName(int[] _stat){
        string ret = string.Empty;
        for (int index = 0; index < _stat.Length; index++){
            if (_stat[index] > 0)
            {
                ret = condition_names[index];
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Builds a label for the first active index only. Index 0 gives the country name or ISO code.
    /// Index 1 gives the club name, cut to at most five characters when short. Index 2 gives the
    /// title group's pull-down or short name. Index 3 gives the grade name when the id is within
    /// the current grade count. An id with no match leaves an empty string.
    /// </summary>
    public static string GetConditionDetailName(int[] _stat, bool _get_short_name){
        string ret = string.Empty;
        for (int index = 0; index < _stat.Length; index++){
            if (_stat[index] > 0){
                switch(index){
                    case 0:
                        ret = (_get_short_name) ? LdbNationality.country_name[_stat[index]].iso : LdbNationality.country_name[_stat[index]].name;
                        break;
                    case 1:
                        if (SkillData.clubTable.ContainsKey(_stat[index]))
                        {
                            ret = SkillData.clubTable[_stat[index]];
                            if (_get_short_name){
                                // Keeps the first five characters, so a seven-character club name
                                // is shortened to five, and shorter names are unchanged.
                                ret = ret.Substring(0, (ret.Length >= 5) ? 5 : ret.Length);
                            }
                        }
                        break;
                    case 2:
                        LdbMasterDatas lmd = LDBManager.Instance.GetTable<LdbMasterDatas>();
                        LdbMasterDatas.TITLE_GROUP_MASTER find_group_title = lmd.table_title_group_master.Find(_d => _d.group_id == _stat[index]);
                        if (0 < find_group_title.group_id)
                        {
                            ret = find_group_title.pull_down_name;
                            if (_get_short_name)
                            {
                                ret = find_group_title.short_name;
                            }
                        }
                        break;
                    case 3:
                        LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
                        int grade_num = ldb_event.GetRepresentGradeCount();
                        if (1 <= grade_num && _stat[index] <= grade_num)
                        {
                            ret = LdbRepresent.GRADE_NAME[_stat[index] - 1];
                        }
                        break;
                }

                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Lists selectable ids and labels for one condition kind, in the id form that CheckFilter and
    /// GetTargetPlayerList expect. Kinds without a case here, such as NONE, return an empty list.
    /// </summary>
    public static List<S_ID_NAME> GetConditionDetailNames(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _target_condition, bool _get_short_name = false)
    {
        List<S_ID_NAME> result = new List<S_ID_NAME>();

        LdbMasterDatas lmd = LDBManager.Instance.GetTable<LdbMasterDatas>();

        switch (_target_condition)
        {
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY:
                // Starts at 1, so country index 0 is never offered, and it skips nations that
                // isFilteredNation reports.
                for (int i = 1; i < LdbNationality.country_name.Length; ++i)
                {
                    if (lmd.isFilteredNation(i)) continue;
                    result.Add(new S_ID_NAME(i, (_get_short_name) ? LdbNationality.country_name[i].iso : LdbNationality.country_name[i].name));
                }
                break;
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.CLUB:
                // Offers every clubTable key that isFilteredClub does not report, in the
                // dictionary's enumeration order.
                foreach(KeyValuePair<int, string> t in SkillData.clubTable)
                {
                    if (lmd.isFilteredClub(t.Key)) continue;
                    result.Add(new S_ID_NAME(t.Key, (_get_short_name) ? t.Value.Substring(0, t.Value.Length >= 5 ? 5 : t.Value.Length) : t.Value));
                }
                break;
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.TITLE:
                LdbMasterDatas lmd_1 = LDBManager.Instance.GetTable<LdbMasterDatas>();
                foreach(LdbMasterDatas.TITLE_GROUP_MASTER t in lmd_1.table_title_group_master)
                {
                    result.Add(new S_ID_NAME(t.group_id, (_get_short_name) ? t.short_name : t.pull_down_name));
                }
                break;
            // Grade ids are 1-based here, matching the infos[id - 1] lookups elsewhere. No grades
            // are listed while the Daihyo event is inactive or finished.
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.GRADE:
                LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
                if (ldb_event.IsActiveEvent(LdbEvent.Event_Type.Daihyo, false) && !ldb_event.IsEventFinished(LdbEvent.Event_Type.Daihyo))
                {
                    System.Collections.Generic.List<LdbEvent.EventInfo> infos = ldb_event.SearchEvents(LdbEvent.Event_Type.Daihyo);
                    for(int i = 0; i < infos.Count; i++)
                    {
                        result.Add(new S_ID_NAME(i + 1, LdbRepresent.GRADE_NAME[i]));
                    }
                }
                break;
        }

        return result;
    }

    /// <summary>
    /// Selects players from info who meet a single condition. Nationality compares country_id and
    /// club compares team_name, while title and grade use the same master data as CheckFilter. The
    /// grade case passes the PlayerInfo itself to CheckRegulations.
    /// </summary>
    public static List<PlayerInfo> GetTargetPlayerList(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _target_condition, int _id)
    {
        List<PlayerInfo> ret = new List<PlayerInfo>();

        switch (_target_condition)
        {
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY:
                foreach (var pinf in info)
                {
                    if (pinf.country_id == _id)
                    {
                        ret.Add(pinf);
                    }
                }
                break;
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.CLUB:
                foreach (var pinf in info)
                {
                    if (SkillData.clubTable.ContainsKey(_id) && pinf.team_name == SkillData.clubTable[_id])
                    {
                        ret.Add(pinf);
                    }
                }
                break;
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.TITLE:
                LdbMasterDatas lmd = LDBManager.Instance.GetTable<LdbMasterDatas>();
                // The group's title entries are sorted by id, and players are then collected title
                // by title. The result is therefore grouped in title id order, keeping info's
                // order within each title, and a player is added once for each matching title
                // entry.
                LdbMasterDatas.TITLE_MASTER find_title_list = lmd.table_title_master.Find(_t => _t.group_id == _id);
                var title_list = find_title_list.infos;
                title_list.Sort((a, b) => a.id - b.id);
                for (int i = 0; i < find_title_list.infos.Count; ++i)
                {
                    for (int j = 0; j < info.Count; ++j)
                    {
                        if (info[j].title == find_title_list.infos[i].name)
                        {
                            ret.Add(info[j]);
                        }
                    }
                }
                break;
            case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.GRADE:
                LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
                if (ldb_event.IsActiveEvent(LdbEvent.Event_Type.Daihyo, false) && !ldb_event.IsEventFinished(LdbEvent.Event_Type.Daihyo))
                {
                    System.Collections.Generic.List<LdbEvent.EventInfo> infos = ldb_event.SearchEvents(LdbEvent.Event_Type.Daihyo);
                    // _id is a 1-based index into the active Daihyo events, and no players are
                    // returned when it exceeds their count.
                    if (_id <= infos.Count)
                    {
                        LdbEvent.EventInfo ev_info = infos[_id - 1];
                        LdbRepresent ldb_rep = LDBManager.Instance.GetTable<LdbRepresent>();
                        foreach (var pinf in info)
                        {
                            PlayerMasterAsset pmam = PlayerMasterManager.Instance.Get(pinf.player_mst_id);
                            if (ldb_rep.represent_datas[ev_info.event_id].regulation.CheckRegulations(pmam, pinf))
                            {
                                ret.Add(pinf);
                            }
                        }
                    }
                }
                break;
        }

        return ret;
    }

    /// <summary>
    /// Intersects the two single-condition lists by management ID, keeping listA's order. Each
    /// match is removed from listB, so an entry there pairs with at most one entry in listA. For
    /// example, A = [7, 3, 9] and B = [9, 7] give [7, 9].
    /// </summary>
    public static List<PlayerInfo> GetTargetPlayerList(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _target_conditionA, int _idA, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _target_conditionB, int _idB)
    {
        List<PlayerInfo> result;

        List<PlayerInfo> listA = GetTargetPlayerList(_target_conditionA, _idA);
        List<PlayerInfo> listB = GetTargetPlayerList(_target_conditionB, _idB);

        result = new List<PlayerInfo>();

        for (int i = 0; i < listA.Count; i++)
        {
            for (int j = 0; j < listB.Count; j++)
            {
                var pinfA = listA[i];
                if (pinfA.player_mng_id == listB[j].player_mng_id)
                {
                    result.Add(listA[i]);
                    listB.RemoveAt(j);
                    break;
                }
            }
        }

        return result;
    }
}
