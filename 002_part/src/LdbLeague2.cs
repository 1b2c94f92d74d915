/*
 * Holds the client-side state for league play and ranking matches. It is filled by parsing LitJson
 * responses whose objects and arrays are keyed by two-digit strings such as "00" and "01". Each
 * Response* method overwrites only the fields it reads; nothing is cleared in between, so a field
 * keeps its last value until another response writes it. Opponents arrive in a buffer and must be
 * copied to the main opponent array before the search, status and score methods touch them. The
 * display helpers clamp league and points at top_league, and the special-bonus queries match a
 * player master record against time-limited ranking entries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One table object obtained through LDBManager; its public fields are read directly by other code,
/// so renaming or changing a field's meaning affects every caller that reads it.
/// </summary>
public class LdbLeague2 : LDBTableBase {

    /// <summary>
    /// リーグ対戦の味方ストック人数
    /// </summary>
    public const int LEAGUE2_STOCK_PLAYER_NUM = 5;

    /// <summary>
    /// Used as RankingSpecialPlayer.group_id to choose which player master attribute setting_id is
    /// compared with. Club compares setting_id as a string, while every other value parses it as an
    /// integer first.
    /// </summary>
    public enum SpecialEffectGroupId : int
    {
        /// <summary>
        /// 国籍
        /// </summary>
        Nationality = 1,

        /// <summary>
        /// 所属チーム
        /// </summary>
        Club = 2,

        /// <summary>
        /// 属性
        /// </summary>
        Attribute = 3,

        /// <summary>
        /// レアリティ
        /// </summary>
        Rarity = 4,

        /// <summary>
        /// 選手ID
        /// </summary>
        PlayerId = 5,
    }


    /// <summary>現在のリーグ</summary>
    public int my_league;

    /// <summary>現在のリーグポイント</summary> 
    public int my_win_points;

    /// <summary>
    /// Highest league used for display. GetDispLeague and GetDispWinPoints clamp any league above
    /// it. Read from key "49" of the game info response.
    /// </summary>
    public int top_league;
    /// <summary>
    /// Raw weather entries from key "52" of the game info response. SetWeatherInfo folds them into
    /// w_pairs right after parsing.
    /// </summary>
    public LdbWeather.WeatherProb[] w_prob;
    /// <summary>
    /// Probabilities summed per weather group and ordered in reverse of the
    /// UI_get_comm_datas.CompareKeyValuePair order. Rebuilt as a new list on each game info
    /// response.
    /// </summary>
    public List<KeyValuePair<int,float>> w_pairs;

    /// <summary>対戦相手３名</summary>
    public Adversary[] adversary;

    /// <summary>獲得予定ゴールデンボール</summary>
    public int money;

    /// <summary>獲得予定経験点</summary>
    public int exp;

    /// <summary>ゴールデンボール獲得予定（選択式）</summary>
    public int money_sp;

    /// <summary>経験点獲得予定（選択式）</summary>
    public int exp_sp;

    /// <summary>
    /// Read from key "27" of the game info response and only stored here.
    /// </summary>
    public int def_guage_offset;
    /// <summary>
    /// Read from key "50" of the game info response. The next field comes from key "51"; both are
    /// only stored here.
    /// </summary>
    public int tactical_skill_exp;
    public int tactical_skill_exp_sp;

    /// <summary>ストックリスト</summary>
    public LdbGame.Stock[] stocks;

    /// <summary>ランクごとの報酬リスト</summary>
    public Reward[][] rewards;

    /// <summary>獲得予定リーグランクポイント</summary>
    public int ranking_point;

    /// <summary>リーグランク順位</summary>
    public int ranking_order;

    /// <summary>リーグランクごとの報酬リスト</summary>
    public RankingReward[] ranking_rewards;

    /// <summary>リーグランクポイント報酬のリスト</summary>
    public Reward[] ranking_point_rewards;

    /// <summary>前回のリーグ終了後のリーグランクの報酬リスト</summary>
    public RankingReward last_ranking_rewards;

    /// <summary>
    /// Filled by ResponseRanking from key "08". It is empty when the first entry's "00" is -1.
    /// </summary>
    public Reward[] last_ranking_point_rewards;

    /// <summary>
    /// Snapshot of my_win_points taken before ResponseLeague2Over or ResponseRetire overwrites it.
    /// ResponseLeague2Over also restores from it when the server reports no update.
    /// </summary>
    public int pre_win_points;

    /// <summary>
    /// Points gained in the last finished or retired game, taken straight from the response.
    /// </summary>
    public int get_win_points;

    /// <summary>
    /// Server value compared against the constants below. SetDmyLeague2Over writes
    /// LdbGame.UpDownStatus.DOWN instead.
    /// </summary>
    public int up_down_status;
    public const int UP_STATUS = 1;			// 昇格
    public const int UP_FINAL_STATUS = 3;	// 最上位リーグへ昇格

    // 対戦相手の試合状態 (game_status. 0 より大きいと試合済み)
    public enum ADVERSARY_GAME_STATUS
    {
        /// <summary>
        /// Only the zero state is named. SetGameEnd writes 1 and SetGameRetire writes 2, and
        /// CompleteGames_* count any value above zero as played.
        /// </summary>
        NONE = 0,
    }
    /// <summary>
    /// League before and after the last game. ResponseRetire takes the "before" value from
    /// my_league, not from the response.
    /// </summary>
    public int before_league_id;
    public int after_league_id;
    /// <summary>
    /// Ranking points gained by the last game, separate from the running total in ranking_point.
    /// </summary>
    public int get_ranking_points;
    /// <summary>
    /// Rewards granted by the last game. ResponseRetire resets this to an empty array.
    /// </summary>
    public GetReward[] get_reward;
    /// <summary>
    /// Reward ids from key "15" of the over response, cut off at the first -1. Emptied by
    /// ResponseRetire.
    /// </summary>
    public int[] get_ranking_point_reward_id;

    /// <summary>対戦相手３人の参戦状況が変化したか</summary>
    public bool is_all_game_finish_trigger;

    /// <summary>
    /// Buffer that ResponseLeague2GameInfo and SetDmyLeagueInfo fill. It becomes the working
    /// adversary array only through CopyAdversary_BufToMain.
    /// </summary>
    public Adversary[] new_match_adversary;


    /**************************** ランキングマッチ用 *******************************/
    public string ranking_start_time;
    /// <summary>
    /// Kept as raw strings; IsRanking parses both with DateTime.Parse each time it is called.
    /// </summary>
    public string ranking_end_time;
    public int ranking_banner_id;
    public int ranking_last_position;
    public int ranking_last_point;
    /// <summary>
    /// Starts at -1, so it stays distinguishable until ResponseRanking writes key "03".
    /// </summary>
    public int ranking_last_order = -1;
    /// <summary>
    /// One entry per user under key "05" of the ranking response, in response order.
    /// </summary>
    public RankingUser[] ranking_users;
    /// <summary>
    /// Flag fields copied as-is from the start and ranking responses and only stored here.
    /// </summary>
    public int ranking_boot_display;
    public int ranking_last_banner_id;
    public string ranking_update_time;
    public int ranking_reward_info_id;
    public int ranking_reward_banner_id;
    public int ranking_home_end_time_display;
    public int ranking_exist_flag;


    /// <summary>現在プレイ中がランキングマッチ</summary>
    public bool is_ranking_game;

    /// <summary>特別報酬情報</summary>
    public RankingSpecialPlayer[] ranking_special_players;


    /// <summary>
    /// Fields start at their defaults; every array stays null until the matching response or
    /// SetDmy* method fills it.
    /// </summary>
    public LdbLeague2() : base() { }

    /// <summary>
    /// ResponseApplStart
    /// </summary>    
    public void ResponseApplStart(JsonData j) {


        //--- fixed
        my_league = (int)j["78"];
        // Startup only writes the current league, its points and the ranking window; other fields
        // keep whatever they held.
        my_win_points = (int)j["79"];
        //--- limited
        ranking_boot_display = (int)j["81"];
        // Key "82" is an object holding the start time at "00" and the end time at "01", both
        // stored as text.
        ranking_start_time = j["82"]["00"].ToString();
        ranking_end_time = j["82"]["01"].ToString();
        ranking_banner_id = (int)j["83"];
        // After this flag the special player list is reset to an empty array, so both
        // special-bonus queries find nothing until something else fills it.
        ranking_exist_flag = (int)j["84"];
        //--- special
        ranking_special_players = new RankingSpecialPlayer[0];

    }

    /// <summary>
    /// ResponseLeague2GameInfo
    /// </summary>    
    public void ResponseLeague2GameInfo(JsonData j) {
        //--- fixed
        my_league = (int)j["44"];
        // Opponent entries are looked up by index formatted with D2. For example, i = 0 gives "00"
        // and i = 2 gives "02", so the server keys must run contiguously from "00" up to Count -
        // 1.
        int adversary_num = j["01"].Count;
        // Adversary is a struct, so the array starts with default elements. Each field is written
        // through the indexer, which changes the element in place; copying an element to a local
        // first would leave the array untouched.
        new_match_adversary = new Adversary[adversary_num];

        for (int i = 0; i < adversary_num; i++) {
            // The same two-digit key is reused for every field of this opponent.
            string s = string.Format("{0:D2}", i);
            new_match_adversary[i].user_id = (int)j["01"][s]["00"];
            new_match_adversary[i].team_name = j["01"][s]["01"].ToString();
            new_match_adversary[i].user_level = (int)j["01"][s]["02"];
            new_match_adversary[i].emblem = (int)j["01"][s]["03"];
            new_match_adversary[i].keyman_player_id = (int)j["01"][s]["04"];
            // Read through ToString and Int64.Parse instead of an int cast, so the long field
            // accepts values beyond int range whether the JSON holds a number or a string.
            new_match_adversary[i].keyman_player_mng_id = Int64.Parse(j["01"][s]["45"].ToString());
            new_match_adversary[i].score_1 = (int)j["01"][s]["05"];
            new_match_adversary[i].score_2 = (int)j["01"][s]["06"];
            new_match_adversary[i].played_time = j["01"][s]["07"].ToString();
            new_match_adversary[i].game_status = (int)j["01"][s]["08"];
            new_match_adversary[i].cp = (int)j["01"][s]["09"];
            new_match_adversary[i].total_of = (int)j["01"][s]["28"];
            new_match_adversary[i].total_df = (int)j["01"][s]["29"];
            new_match_adversary[i].keyman_level = (int)j["01"][s]["10"];
            new_match_adversary[i].keyman_skill_1_level = (int)j["01"][s]["11"];
            new_match_adversary[i].keyman_skill_2_level = (int)j["01"][s]["12"];
            // Skill levels 1 to 3 are required keys. Skill 4 below is optional.
            new_match_adversary[i].keyman_skill_3_level = (int)j["01"][s]["51"];

            // JsonData is checked as an IDictionary so a missing key can be detected without an
            // exception. A missing key leaves -1 in the level, marking the absence of a fourth
            // skill.
            if (((IDictionary)j["01"][s]).Contains("57")) {
                // スキル4があるなら
                new_match_adversary[i].keyman_skill_4_level = (int)j["01"][s]["57"];
            } else {
                new_match_adversary[i].keyman_skill_4_level = -1;
            }

            new_match_adversary[i].keyman_current.shoot = (int)j["01"][s]["30"];
            new_match_adversary[i].keyman_current.dribble = (int)j["01"][s]["31"];
            new_match_adversary[i].keyman_current.pass = (int)j["01"][s]["32"];
            new_match_adversary[i].keyman_current.tackle = (int)j["01"][s]["33"];
            new_match_adversary[i].keyman_current.passcut = (int)j["01"][s]["34"];
            new_match_adversary[i].keyman_current.saving = (int)j["01"][s]["35"];
            new_match_adversary[i].keyman_current.highball = (int)j["01"][s]["36"];
            new_match_adversary[i].keyman_current.pksave = (int)j["01"][s]["37"];
            new_match_adversary[i].keyman_current.feed = (int)j["01"][s]["38"];
            new_match_adversary[i].keyman_current.response = (int)j["01"][s]["39"];
            new_match_adversary[i].keyman_current.stamina = (int)j["01"][s]["40"];
            new_match_adversary[i].keyman_current.power = (int)j["01"][s]["41"];
            new_match_adversary[i].keyman_current.speed = (int)j["01"][s]["42"];
            new_match_adversary[i].keyman_current.offense = (int)j["01"][s]["43"];
            new_match_adversary[i].keyman_current.defence = (int)j["01"][s]["44"];
            new_match_adversary[i].keyman_bonus.shoot = (int)j["01"][s]["13"];
            new_match_adversary[i].keyman_bonus.dribble = (int)j["01"][s]["14"];
            new_match_adversary[i].keyman_bonus.pass = (int)j["01"][s]["15"];
            new_match_adversary[i].keyman_bonus.tackle = (int)j["01"][s]["16"];
            new_match_adversary[i].keyman_bonus.passcut = (int)j["01"][s]["17"];
            new_match_adversary[i].keyman_bonus.saving = (int)j["01"][s]["18"];
            new_match_adversary[i].keyman_bonus.highball = (int)j["01"][s]["19"];
            new_match_adversary[i].keyman_bonus.pksave = (int)j["01"][s]["20"];
            new_match_adversary[i].keyman_bonus.feed = (int)j["01"][s]["21"];
            new_match_adversary[i].keyman_bonus.response = (int)j["01"][s]["22"];
            new_match_adversary[i].keyman_bonus.stamina = (int)j["01"][s]["23"];
            new_match_adversary[i].keyman_bonus.power = (int)j["01"][s]["24"];
            new_match_adversary[i].keyman_bonus.speed = (int)j["01"][s]["25"];
            new_match_adversary[i].keyman_bonus.offense = (int)j["01"][s]["26"];
            new_match_adversary[i].keyman_bonus.defence = (int)j["01"][s]["27"];
            new_match_adversary[i].keyman_skill_1_id = (int)j["01"][s]["46"];
            new_match_adversary[i].keyman_skill_2_id = (int)j["01"][s]["47"];
            new_match_adversary[i].keyman_skill_3_id = (int)j["01"][s]["52"];

            // Same optional-key rule for the fourth skill id. Both level and id use -1 when
            // absent.
            if (((IDictionary)j["01"][s]).Contains("58")) {
                // スキル4があるなら
                new_match_adversary[i].keyman_skill_4_id = (int)j["01"][s]["58"];
            } else {
                new_match_adversary[i].keyman_skill_4_id = -1;
            }

            new_match_adversary[i].keyman_studied_count = (int)j["01"][s]["49"];
            new_match_adversary[i].keyman_is_studying = (int)j["01"][s]["50"];
            // Any nonzero value counts as banned; only 0 gives false.
            new_match_adversary[i].isBan = (int)j["01"][s]["53"] == 0 ? false : true;

            // star_num is optional. It defaults to 0 when key "56" is missing.
            if (((IDictionary)j["01"][s]).Contains("56")) {
                new_match_adversary[i].star_num = (int)j["01"][s]["56"];
            } else {
                new_match_adversary[i].star_num = 0;
            }

            // Stores the server value subtracted from 3. For example, 0 becomes 3, 1 becomes 2 and
            // 3 becomes 0.
            new_match_adversary[i].rankType = 3 - (int)j["01"][s]["54"];
            new_match_adversary[i].leagueId = (int)j["01"][s]["55"];

            //留学

            int studied_param_num = (!string.IsNullOrEmpty(j["01"][s]["48"].ToString())) ? j["01"][s]["48"].Count : 0;
            // The count from the IsNullOrEmpty check above becomes 0 when the node's text is
            // empty. When the first record's club id is -1 the list counts as empty, so a single
            // -1 record yields a zero-length array instead of one record.
            if ((int)j["01"][s]["48"]["00"]["00"] == -1) {
                studied_param_num = 0;
            }

            // studied_param is always a non-null array after parsing, possibly of length 0.
            new_match_adversary[i].studied_param = new LdbStudyAbroad.StudiedParam[studied_param_num];
            // Each record holds a club id at "00", fifteen bonus values at "01" in fixed order
            // from "00" to "14", an ability id list at "02" and a country id at "03".
            for (int j0 = 0; j0 < studied_param_num; ++j0) {
                string s0 = string.Format("{0:D2}", j0);
                new_match_adversary[i].studied_param[j0].club_id = (int)j["01"][s]["48"][s0]["00"];
                new_match_adversary[i].studied_param[j0].bonus.shoot_bonus = (int)j["01"][s]["48"][s0]["01"]["00"];
                new_match_adversary[i].studied_param[j0].bonus.dribble_bonus = (int)j["01"][s]["48"][s0]["01"]["01"];
                new_match_adversary[i].studied_param[j0].bonus.pass_bonus = (int)j["01"][s]["48"][s0]["01"]["02"];
                new_match_adversary[i].studied_param[j0].bonus.tackle_bonus = (int)j["01"][s]["48"][s0]["01"]["03"];
                new_match_adversary[i].studied_param[j0].bonus.passcut_bonus = (int)j["01"][s]["48"][s0]["01"]["04"];
                new_match_adversary[i].studied_param[j0].bonus.saving_bonus = (int)j["01"][s]["48"][s0]["01"]["05"];
                new_match_adversary[i].studied_param[j0].bonus.highball_bonus = (int)j["01"][s]["48"][s0]["01"]["06"];
                new_match_adversary[i].studied_param[j0].bonus.pk_save_bonus = (int)j["01"][s]["48"][s0]["01"]["07"];
                new_match_adversary[i].studied_param[j0].bonus.feed_bonus = (int)j["01"][s]["48"][s0]["01"]["08"];
                new_match_adversary[i].studied_param[j0].bonus.response_bonus = (int)j["01"][s]["48"][s0]["01"]["09"];
                new_match_adversary[i].studied_param[j0].bonus.stamina_bonus = (int)j["01"][s]["48"][s0]["01"]["10"];
                new_match_adversary[i].studied_param[j0].bonus.power_bonus = (int)j["01"][s]["48"][s0]["01"]["11"];
                new_match_adversary[i].studied_param[j0].bonus.speed_bonus = (int)j["01"][s]["48"][s0]["01"]["12"];
                new_match_adversary[i].studied_param[j0].bonus.offense_bonus = (int)j["01"][s]["48"][s0]["01"]["13"];
                new_match_adversary[i].studied_param[j0].bonus.defence_bonus = (int)j["01"][s]["48"][s0]["01"]["14"];

                // The ability id list follows the same empty rule: empty text or a first value of
                // -1 gives a zero-length array.
                int get_ability_id_num = (!string.IsNullOrEmpty(j["01"][s]["48"][s0]["02"].ToString())) ? j["01"][s]["48"][s0]["02"].Count : 0;
                if ((int)j["01"][s]["48"][s0]["02"]["00"] == -1) {
                    get_ability_id_num = 0;
                }

                new_match_adversary[i].studied_param[j0].get_ability_id = new int[get_ability_id_num];
                for (int k = 0; k < get_ability_id_num; ++k) {
                    string s1 = string.Format("{0:D2}", k);
                    new_match_adversary[i].studied_param[j0].get_ability_id[k] = (int)j["01"][s]["48"][s0]["02"][s1];
                }

                // The country id is read after the ability list, from key "03" of the same record.
                new_match_adversary[i].studied_param[j0].country_id = (int)j["01"][s]["48"][s0]["03"];
            }
        }

        // After the opponents, the remaining scalars are read from fixed top-level keys.
        my_win_points = (int)j["02"];
        money = (int)j["15"];
        exp = (int)j["16"];
        money_sp = (int)j["25"];
        exp_sp = (int)j["26"];
        def_guage_offset = (int)j["27"];
        tactical_skill_exp = (int)j["50"];
        tactical_skill_exp_sp = (int)j["51"];

        // This is a jagged array with one inner list per key "38" entry. GetWinPointMax reads
        // rewards[league - 1], so the outer index i belongs to league i + 1.
        int reward_div_num = j["38"].Count;
        rewards = new Reward[reward_div_num][];
        for (int i = 0; i < reward_div_num; ++i) {

            string d = string.Format("{0:D2}", i);
            int reward_num = j["38"][d].Count;
            rewards[i] = new Reward[reward_num];

            for (int k = 0; k < reward_num; ++k) {
                string s = string.Format("{0:D2}", k);
                rewards[i][k].reward_id = (int)j["38"][d][s]["01"];
                rewards[i][k].win_point = (int)j["38"][d][s]["02"];
                rewards[i][k].type = (int)j["38"][d][s]["03"];
                rewards[i][k].param = (int)j["38"][d][s]["04"];
                rewards[i][k].name = j["38"][d][s]["05"].ToString();
                rewards[i][k].num = (int)j["38"][d][s]["06"];
                rewards[i][k].status = (int)j["38"][d][s]["07"];

                // A reward of the FSTMNY present type always ends up with num 1, whatever the
                // server sent. Every reward list in this class applies this rule.
                if (rewards[i][k].type == (int)LdbGame.PresentType.FSTMNY) {
                    rewards[i][k].num = 1;
                }
            }
        }

        ranking_point = (int)j["39"];
        ranking_order = (int)j["40"];
        // One RankingReward per entry under key "41", each carrying its own reward parameter list.
        int rank_div_num = j["41"].Count;

        ranking_rewards = new RankingReward[rank_div_num];
        for (int i = 0; i < rank_div_num; ++i) {
            string d = string.Format("{0:D2}", i);

            // Stored as two bounds per entry. SetDmyLeagueInfo fills them as 1 and 10, 11 and 20,
            // and so on.
            ranking_rewards[i].rank_1 = (int)j["41"][d]["00"];
            ranking_rewards[i].rank_2 = (int)j["41"][d]["01"];
            int param_div_num = j["41"][d]["02"].Count;

            ranking_rewards[i].reward = new RankingRewardParam[param_div_num];
            for (int k = 0; k < param_div_num; ++k) {
                string s = string.Format("{0:D2}", k);
                ranking_rewards[i].reward[k].type = (int)j["41"][d]["02"][s]["00"];
                ranking_rewards[i].reward[k].param = (int)j["41"][d]["02"][s]["01"];
                ranking_rewards[i].reward[k].name = j["41"][d]["02"][s]["02"].ToString();
                ranking_rewards[i].reward[k].num = (int)j["41"][d]["02"][s]["03"];

                // The same FSTMNY rule applies here: num becomes 1.
                if (ranking_rewards[i].reward[k].type == (int)LdbGame.PresentType.FSTMNY) {
                    ranking_rewards[i].reward[k].num = 1;
                }
            }
        }

        ranking_update_time = j["42"].ToString();
        ranking_reward_info_id = (int)j["43"];
        ranking_home_end_time_display = (int)j["45"];
        ranking_reward_banner_id = (int)j["46"];

        // The stock list ends at the first entry whose "00" is -1, and the count is cut to that
        // index. For example, types 5, 7, -1, -1 give two stocks. With no -1 entry, all entries
        // are kept.
        int stock_div_num = j["47"].Count;
        for (int i = 0; i < stock_div_num; ++i) {
            string d = string.Format("{0:D2}", i);
            if ((int)j["47"][d]["00"] == -1) {
                stock_div_num = i;
                break;
            }
        }

        stocks = new LdbGame.Stock[stock_div_num];
        for (int i = 0; i < stock_div_num; ++i) {
            string d = string.Format("{0:D2}", i);
            stocks[i].type = (int)j["47"][d]["00"];
            stocks[i].param = (int)j["47"][d]["01"];
            stocks[i].name = j["47"][d]["02"].ToString();
            stocks[i].num = (int)j["47"][d]["03"];
            stocks[i].get_flag = (int)j["47"][d]["04"];
            // All three rates arrive as text and are converted with float.Parse.
            stocks[i].get_rate = float.Parse(j["47"][d]["05"].ToString());
            stocks[i].get_rate_sp = float.Parse(j["47"][d]["06"].ToString());
            stocks[i].get_rate_assho = float.Parse(j["47"][d]["07"].ToString());

            if (stocks[i].type == (int)LdbGame.PresentType.FSTMNY) {
                stocks[i].num = 1;
            }
        }

        // The ranking point reward list under key "48" uses the same rule: it is cut at the first
        // entry whose "00" is -1.
        int win_point_reward_div_num = j["48"].Count;
        for (int i = 0; i < win_point_reward_div_num; ++i) {
            string d = string.Format("{0:D2}", i);
            if ((int)j["48"][d]["00"] == -1) {
                win_point_reward_div_num = i;
                break;
            }
        }


        // Each kept entry is copied field by field, with FSTMNY num forced to 1.
        ranking_point_rewards = new Reward[win_point_reward_div_num];
        for (int i = 0; i < win_point_reward_div_num; ++i) {
            string d = string.Format("{0:D2}", i);
            ranking_point_rewards[i].reward_id = (int)j["48"][d]["00"];
            ranking_point_rewards[i].win_point = (int)j["48"][d]["01"];
            ranking_point_rewards[i].type = (int)j["48"][d]["02"];
            ranking_point_rewards[i].param = (int)j["48"][d]["03"];
            ranking_point_rewards[i].name = j["48"][d]["04"].ToString();
            ranking_point_rewards[i].num = (int)j["48"][d]["05"];
            ranking_point_rewards[i].status = (int)j["48"][d]["06"];

            if (ranking_point_rewards[i].type == (int)LdbGame.PresentType.FSTMNY) {
                ranking_point_rewards[i].num = 1;
            }
        }

        // top_league is stored before the weather step. The display helpers read it on their next
        // call.
        top_league = (int)j["49"];

        //天候確率
        int div_num = j["52"].Count;
        // Weather probabilities are stored as ints even though w_pairs later sums them as floats.
        w_prob = new LdbWeather.WeatherProb[div_num];
        for (int i = 0; i < div_num; ++i) {
            string s = string.Format("{0:D2}", i);
            w_prob[i].weather_id = (int)j["52"][s]["00"];
            w_prob[i].probability = (int)j["52"][s]["01"];
        }

        // Must run after w_prob is filled, because it rebuilds w_pairs entirely from it.
        SetWeatherInfo();

    }

    /// <summary>
    /// ResponseLeague2Over
    /// </summary>    
    public void ResponseLeague2Over(JsonData j) {

        // Snapshots taken before any field is overwritten, so the rollback at the end can restore
        // them.
        int befor_my_league = my_league;

        //--- listup
        int befor_ranking_point = ranking_point;
        // The ranking order is saved together with the points so both can be restored as a pair.
        int befor_ranking_order = ranking_order;

        // The current points are kept as pre_win_points before the new total from key "07"
        // replaces them.
        pre_win_points = my_win_points;
        get_win_points = (int)j["06"];
        my_win_points = (int)j["07"];
        up_down_status = (int)j["08"];
        before_league_id = (int)j["09"];
        after_league_id = (int)j["10"];
        // The current league follows the server's after-league id.
        my_league = after_league_id;

        get_ranking_points = (int)j["12"];
        ranking_point = (int)j["13"];
        ranking_order = (int)j["14"];

        // Every entry under key "11" is copied, with no -1 terminator check, unlike the list under
        // key "15".
        int get_reward_div_num = j["11"].Count;
        get_reward = new GetReward[get_reward_div_num];
        for (int i = 0; i < get_reward_div_num; ++i) {
            string s = string.Format("{0:D2}", i);
            get_reward[i].reward_id = (int)j["11"][s]["00"];
            get_reward[i].type = (int)j["11"][s]["01"];
            get_reward[i].param = (int)j["11"][s]["02"];
            get_reward[i].name = j["11"][s]["03"].ToString();
            get_reward[i].num = (int)j["11"][s]["04"];

            // ゴールデンボールのnumは固定で1を返して欲しいとのこと
            if (get_reward[i].type == (int)LdbGame.PresentType.FSTMNY) {
                get_reward[i].num = 1;
            }
        }

        // Key "15" is a flat list of ids. It is cut at the first -1, so "03", "08", -1 gives two
        // ids.
        int div_num = j["15"].Count;
        for (int i = 0; i < div_num; ++i) {
            string s = string.Format("{0:D2}", i);
            if ((int)j["15"][s] == -1) {
                div_num = i;
                break;
            }
        }

        get_ranking_point_reward_id = new int[div_num];
        for (int i = 0; i < div_num; ++i) {
            string s = string.Format("{0:D2}", i);
            get_ranking_point_reward_id[i] = (int)j["15"][s];
        }

        // A nonzero value here rolls the league state back to the snapshots taken on entry.
        int game_info_update = (int)j["05"];

        // ゲーム情報の更新をしませんでしたフラグが立ってたら
        if (game_info_update != 0) {

            // The rollback restores points, league, both league ids and ranking point and order.
            // get_win_points, up_down_status, get_ranking_points and the reward lists keep the
            // values just parsed.
            my_win_points = pre_win_points;
            my_league = befor_my_league;

            before_league_id = befor_my_league;
            after_league_id = befor_my_league;

            ranking_point = befor_ranking_point;
            ranking_order = befor_ranking_order;
        }
    }

    /// <summary>
    /// Same result fields as ResponseLeague2Over, without rollback. The reward arrays are reset to
    /// empty so they never show a previous game's rewards.
    /// </summary>
    public void ResponseRetire(JsonData j) {
        pre_win_points = my_win_points;
        get_win_points = (int)j["00"];
        my_win_points = (int)j["01"];
        up_down_status = (int)j["02"];
        // The previous league comes from local state here, not from the response.
        before_league_id = my_league;
        after_league_id = (int)j["03"];
        my_league = after_league_id;

        get_ranking_points = (int)j["04"];
        ranking_point = (int)j["05"];
        ranking_order = (int)j["06"];

        get_reward = new GetReward[0];
        get_ranking_point_reward_id = new int[0];
    }

    /// <summary>
    /// Overwrites only the league and its points; every other field is left as it was.
    /// </summary>
    public void ResponseLimitUp(JsonData j) {
        my_league = (int)j["00"];
        my_win_points = (int)j["01"];
    }

    /// <summary>
    /// ResponseRanking
    /// </summary>
    public void ResponseRanking(JsonData j) {

        // Replaces the ranking window, the last position, order and points, the ranking user list
        // and the previous ranking rewards.
        ranking_start_time = j["00"]["00"].ToString();
        ranking_end_time = j["00"]["01"].ToString();
        ranking_banner_id = (int)j["01"];
        ranking_last_position = (int)j["02"];
        ranking_last_order = (int)j["03"];
        ranking_last_point = (int)j["04"];

        // Ranking users are addressed with two-digit keys, the same way as opponents.
        int ranking_user_num = j["05"].Count;
        ranking_users = new RankingUser[ranking_user_num];

        for (int i = 0; i < ranking_user_num; ++i) {
            string s = string.Format("{0:D2}", i);
            ranking_users[i].user_id = (int)j["05"][s]["00"];
            ranking_users[i].team_name = j["05"][s]["01"].ToString();
            ranking_users[i].level = (int)j["05"][s]["02"];
            ranking_users[i].emblem = (int)j["05"][s]["03"];
            ranking_users[i].keyman_player_id = (int)j["05"][s]["04"];
            // The key player's position is stored as text, unlike the numeric fields around it.
            ranking_users[i].keyman_player_position = j["05"][s]["05"].ToString();
            ranking_users[i].point = (int)j["05"][s]["06"];
            ranking_users[i].keyman_level = (int)j["05"][s]["07"];
            ranking_users[i].keyman_skill_1_level = (int)j["05"][s]["08"];
            ranking_users[i].keyman_skill_2_level = (int)j["05"][s]["09"];
            // The skill 3 level comes from key "45", out of order with skills 1 and 2.
            ranking_users[i].keyman_skill_3_level = (int)j["05"][s]["45"];
            ranking_users[i].keyman_param_bonus.shoot = (int)j["05"][s]["10"];
            ranking_users[i].keyman_param_bonus.dribble = (int)j["05"][s]["11"];
            ranking_users[i].keyman_param_bonus.pass = (int)j["05"][s]["12"];
            ranking_users[i].keyman_param_bonus.tackle = (int)j["05"][s]["13"];
            ranking_users[i].keyman_param_bonus.passcut = (int)j["05"][s]["14"];
            ranking_users[i].keyman_param_bonus.saving = (int)j["05"][s]["15"];
            ranking_users[i].keyman_param_bonus.highball = (int)j["05"][s]["16"];
            ranking_users[i].keyman_param_bonus.pksave = (int)j["05"][s]["17"];
            ranking_users[i].keyman_param_bonus.feed = (int)j["05"][s]["18"];
            ranking_users[i].keyman_param_bonus.response = (int)j["05"][s]["19"];
            ranking_users[i].keyman_param_bonus.stamina = (int)j["05"][s]["20"];
            ranking_users[i].keyman_param_bonus.power = (int)j["05"][s]["21"];
            ranking_users[i].keyman_param_bonus.speed = (int)j["05"][s]["22"];
            ranking_users[i].keyman_param_bonus.offense = (int)j["05"][s]["23"];
            ranking_users[i].keyman_param_bonus.defence = (int)j["05"][s]["24"];
            ranking_users[i].keyman_param_current.shoot = (int)j["05"][s]["25"];
            ranking_users[i].keyman_param_current.dribble = (int)j["05"][s]["26"];
            ranking_users[i].keyman_param_current.pass = (int)j["05"][s]["27"];
            ranking_users[i].keyman_param_current.tackle = (int)j["05"][s]["28"];
            ranking_users[i].keyman_param_current.passcut = (int)j["05"][s]["29"];
            ranking_users[i].keyman_param_current.saving = (int)j["05"][s]["30"];
            ranking_users[i].keyman_param_current.highball = (int)j["05"][s]["31"];
            ranking_users[i].keyman_param_current.pksave = (int)j["05"][s]["32"];
            ranking_users[i].keyman_param_current.feed = (int)j["05"][s]["33"];
            ranking_users[i].keyman_param_current.response = (int)j["05"][s]["34"];
            ranking_users[i].keyman_param_current.stamina = (int)j["05"][s]["35"];
            ranking_users[i].keyman_param_current.power = (int)j["05"][s]["36"];
            ranking_users[i].keyman_param_current.speed = (int)j["05"][s]["37"];
            ranking_users[i].keyman_param_current.offense = (int)j["05"][s]["38"];
            ranking_users[i].keyman_param_current.defence = (int)j["05"][s]["39"];

            ranking_users[i].keyman_skill_1_id = (int)j["05"][s]["40"];
            ranking_users[i].keyman_skill_2_id = (int)j["05"][s]["41"];
            ranking_users[i].keyman_skill_3_id = (int)j["05"][s]["46"];

            // Keys "48" and "49" are optional, and each falls back to -1 on its own. A level can
            // be present while the id is -1, or the other way round.
            if (((IDictionary)j["05"][s]).Contains("48")) {
                // スキル4があるなら
                ranking_users[i].keyman_skill_4_level = (int)j["05"][s]["48"];
            } else {
                ranking_users[i].keyman_skill_4_level = -1;
            }

            if (((IDictionary)j["05"][s]).Contains("49")) {
                // スキル4があるなら
                ranking_users[i].keyman_skill_4_id = (int)j["05"][s]["49"];
            } else {
                ranking_users[i].keyman_skill_4_id = -1;
            }

            // The studied count and studying flag are read before the studied parameter list.
            ranking_users[i].keyman_studied_count = (int)j["05"][s]["43"];
            ranking_users[i].keyman_is_studying = (int)j["05"][s]["44"];

            //留学
            int studied_param_num = (!string.IsNullOrEmpty(j["05"][s]["42"].ToString())) ? j["05"][s]["42"].Count : 0;
            // The same empty-list rule as for opponents applies: empty text or a first club id of
            // -1 gives zero records.
            if ((int)j["05"][s]["42"]["00"]["00"] == -1) {
                studied_param_num = 0;
            }

            ranking_users[i].studied_param = new LdbStudyAbroad.StudiedParam[studied_param_num];
            for (int j0 = 0; j0 < studied_param_num; ++j0) {
                string s0 = string.Format("{0:D2}", j0);
                ranking_users[i].studied_param[j0].club_id = (int)j["05"][s]["42"][s0]["00"];
                ranking_users[i].studied_param[j0].bonus.shoot_bonus = (int)j["05"][s]["42"][s0]["01"]["00"];
                ranking_users[i].studied_param[j0].bonus.dribble_bonus = (int)j["05"][s]["42"][s0]["01"]["01"];
                ranking_users[i].studied_param[j0].bonus.pass_bonus = (int)j["05"][s]["42"][s0]["01"]["02"];
                ranking_users[i].studied_param[j0].bonus.tackle_bonus = (int)j["05"][s]["42"][s0]["01"]["03"];
                ranking_users[i].studied_param[j0].bonus.passcut_bonus = (int)j["05"][s]["42"][s0]["01"]["04"];
                ranking_users[i].studied_param[j0].bonus.saving_bonus = (int)j["05"][s]["42"][s0]["01"]["05"];
                ranking_users[i].studied_param[j0].bonus.highball_bonus = (int)j["05"][s]["42"][s0]["01"]["06"];
                ranking_users[i].studied_param[j0].bonus.pk_save_bonus = (int)j["05"][s]["42"][s0]["01"]["07"];
                ranking_users[i].studied_param[j0].bonus.feed_bonus = (int)j["05"][s]["42"][s0]["01"]["08"];
                ranking_users[i].studied_param[j0].bonus.response_bonus = (int)j["05"][s]["42"][s0]["01"]["09"];
                ranking_users[i].studied_param[j0].bonus.stamina_bonus = (int)j["05"][s]["42"][s0]["01"]["10"];
                ranking_users[i].studied_param[j0].bonus.power_bonus = (int)j["05"][s]["42"][s0]["01"]["11"];
                ranking_users[i].studied_param[j0].bonus.speed_bonus = (int)j["05"][s]["42"][s0]["01"]["12"];
                ranking_users[i].studied_param[j0].bonus.offense_bonus = (int)j["05"][s]["42"][s0]["01"]["13"];
                ranking_users[i].studied_param[j0].bonus.defence_bonus = (int)j["05"][s]["42"][s0]["01"]["14"];

                int get_ability_id_num = (!string.IsNullOrEmpty(j["05"][s]["42"][s0]["02"].ToString())) ? j["05"][s]["42"][s0]["02"].Count : 0;
                if ((int)j["05"][s]["42"][s0]["02"]["00"] == -1) {
                    get_ability_id_num = 0;
                }

                ranking_users[i].studied_param[j0].get_ability_id = new int[get_ability_id_num];
                for (int k = 0; k < get_ability_id_num; ++k) {
                    string s1 = string.Format("{0:D2}", k);
                    ranking_users[i].studied_param[j0].get_ability_id[k] = (int)j["05"][s]["42"][s0]["02"][s1];
                }

                ranking_users[i].studied_param[j0].country_id = (int)j["05"][s]["42"][s0]["03"];
            }

            // star_num defaults to 0 when key "47" is missing.
            if (((IDictionary)j["05"][s]).Contains("47")) {
                ranking_users[i].star_num = (int)j["05"][s]["47"];
            } else {
                ranking_users[i].star_num = 0;
            }
        }

        ranking_last_banner_id = (int)j["06"];
        // A single struct, not an array. Its reward list is rebuilt on every call.
        last_ranking_rewards.rank_1 = (int)j["07"]["00"];
        last_ranking_rewards.rank_2 = (int)j["07"]["01"];
        int param_div_num = j["07"]["02"].Count;
        last_ranking_rewards.reward = new RankingRewardParam[param_div_num];
        for (int j0 = 0; j0 < param_div_num; ++j0) {
            string s = string.Format("{0:D2}", j0);
            last_ranking_rewards.reward[j0].type = (int)j["07"]["02"][s]["00"];
            last_ranking_rewards.reward[j0].param = (int)j["07"]["02"][s]["01"];
            last_ranking_rewards.reward[j0].name = j["07"]["02"][s]["02"].ToString();
            last_ranking_rewards.reward[j0].num = (int)j["07"]["02"][s]["03"];

            // The same FSTMNY rule applies: num becomes 1.
            if (last_ranking_rewards.reward[j0].type == (int)LdbGame.PresentType.FSTMNY) {
                last_ranking_rewards.reward[j0].num = 1;
            }
        }

        // Only the first entry is checked for the -1 marker. If it is -1 the whole list is empty;
        // otherwise every entry is kept.
        int div_num = j["08"].Count;

        if ((int)j["08"]["00"]["00"] == -1) {
            div_num = 0;
        }

        last_ranking_point_rewards = new Reward[div_num];
        for (int i = 0; i < div_num; ++i) {
            string d = string.Format("{0:D2}", i);
            last_ranking_point_rewards[i].reward_id = (int)j["08"][d]["00"];
            last_ranking_point_rewards[i].win_point = (int)j["08"][d]["01"];
            last_ranking_point_rewards[i].type = (int)j["08"][d]["02"];
            last_ranking_point_rewards[i].param = (int)j["08"][d]["03"];
            last_ranking_point_rewards[i].name = j["08"][d]["04"].ToString();
            last_ranking_point_rewards[i].num = (int)j["08"][d]["05"];
            last_ranking_point_rewards[i].status = (int)j["08"][d]["06"];

            if (last_ranking_point_rewards[i].type == (int)LdbGame.PresentType.FSTMNY) {
                last_ranking_point_rewards[i].num = 1;
            }
        }

    }

    /// <summary>
    /// Linear search of adversary by user id. The result is a struct copy, so changing it does not
    /// change the array. When nothing matches, a default with user_id -1 and cp 0 is returned.
    /// adversary must already be set by CopyAdversary_BufToMain.
    /// </summary>
    public Adversary SearchAdversary(int user_id) {
        Adversary adv = new Adversary();
        adv.user_id = -1;
        adv.cp = 0;
        int num = adversary.Length;
        for (int i = 0; i < num; i++) {
            if (adversary[i].user_id == user_id) {
                adv = adversary[i];
                break;
            }
        }
        return adv;
    }

    /// <summary>
    /// Hands the current stock list to LdbAllPlayer, so stocks should be parsed before this is
    /// called.
    /// </summary>
    public void UpdateAllPlayer() {
        LdbAllPlayer table = LDBManager.Instance.GetTable<LdbAllPlayer>();
        table.SetupFromLeagueInfo(this.stocks);
    }

    /// <summary>
    /// Counts opponents with game_status above zero. The trigger becomes true when at least one
    /// game is still unplayed. For example, 2 of 3 played gives true, and 3 of 3 gives false.
    /// </summary>
    public void CompleteGames_before() {
        int num = adversary.Length;
        int num_end = 0;
        for (int i = 0; i < num; i++) {
            if (adversary[i].game_status > 0) {
                num_end++;
            }
        }
        if (num_end == num) {
            is_all_game_finish_trigger = false;
        } else {
            is_all_game_finish_trigger = true;
        }
    }

    /// <summary>
    /// Only re-checks when the before step set the trigger. It stays true only when every game is
    /// now played. For example, 2 of 3 before and 3 of 3 after gives true; 2 of 3 after gives
    /// false. If all were played before, the trigger stays false.
    /// </summary>
    public void CompleteGames_after() {
        if (is_all_game_finish_trigger) {
            int num = adversary.Length;
            int num_end = 0;
            for (int i = 0; i < num; i++) {
                if (adversary[i].game_status > 0) {
                    num_end++;
                }
            }
            if (num_end < num) {
                is_all_game_finish_trigger = false;
            } else {
                is_all_game_finish_trigger = true;
            }
        }
    }

    /// <summary>
    /// Returns the win_point of the last reward in that league's list, so that list must be ordered
    /// with its maximum last. With SetDmyLeagueInfo's values 10 to 100, league 3 returns 100. It
    /// returns 0 when rewards is null or the league is outside 1 to rewards.Length.
    /// </summary>
    public int GetWinPointMax(int league) {
        if (this.rewards == null) {
            return 0;
        }
        if (league < 1 ||
            this.rewards.Length < league) {
            return 0;
        }
        Reward[] reward = rewards[league - 1];
        return reward[reward.Length - 1].win_point;
    }

    /// <summary>
    /// Writes status 1, which CompleteGames_* count as played.
    /// </summary>
    public void SetGameEnd(int op_user_id) {
        this.SetGameStatus(op_user_id, 1);
    }

    /// <summary>
    /// Writes status 2, which also counts as played because it is above zero.
    /// </summary>
    public void SetGameRetire(int op_user_id) {
        this.SetGameStatus(op_user_id, 2);
    }

    /// <summary>
    /// Updates only the first opponent with that user id. An unknown id changes nothing.
    /// </summary>
    public void SetGameStatus(int op_user_id, int status) {
        int num = adversary.Length;
        for (int i = 0; i < num; i++) {
            if (adversary[i].user_id == op_user_id) {
                adversary[i].game_status = status;
                break;
            }
        }
    }

    /// <summary>
    /// Writes both scores to the first matching opponent. An unknown id changes nothing.
    /// </summary>
    public void SetGameScore(int op_user_id, int score_1, int score_2) {
        int num = adversary.Length;
        for (int i = 0; i < num; i++) {
            if (adversary[i].user_id == op_user_id) {
                adversary[i].score_1 = score_1;
                adversary[i].score_2 = score_2;
                break;
            }
        }
    }

    /// <summary>
    /// Assigns the array reference, so afterwards both fields point at the same array and status
    /// writes show through either one.
    /// </summary>
    public void CopyAdversary_BufToMain() {
        adversary = new_match_adversary;
    }

    /// <summary>
    /// リーグランキング開催中のチェック
    /// </summary>
    public bool IsRanking() {
        // Returns false when either bound is null or empty. Otherwise both are parsed, and an
        // unparseable value raises a FormatException from DateTime.Parse.
        if (string.IsNullOrEmpty(ranking_start_time) ||
            string.IsNullOrEmpty(ranking_end_time)) {
           return false;
        }
        DateTime start = DateTime.Parse(ranking_start_time);
        DateTime end = DateTime.Parse(ranking_end_time);
        // Uses the user table's notion of now, not the device clock, and both ends of the window
        // count as inside.
        DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();

        return (start <= now && now <= end);
    }

    /// <summary>
    /// 表示用リーグ数
    /// </summary>
    public int GetDispLeague() {
        // Clamps to top_league. For example, with top_league 5, league 7 shows as 5 and league 3
        // as 3.
        return (my_league > top_league) ? top_league : my_league;
    }

    /// <summary>
    /// The same clamp applies to an arbitrary league passed in.
    /// </summary>
    public int GetDispLeague(int league) {
        return (league > top_league) ? top_league : league;
    }

    /// <summary>
    /// 表示用リーグポイント數
    /// </summary>
    public int GetDispWinPoints() {
        // Above top_league it shows the top league's maximum points instead of the stored points.
        return (my_league > top_league) ? GetWinPointMax(top_league) : my_win_points;
    }

    /// <summary>
    /// The same rule applies to a league and points passed in, which lets result screens use before
    /// and after values.
    /// </summary>
    public int GetDispWinPoints(int league, int win_points) {
        return (league > top_league) ? GetWinPointMax(top_league) : win_points;
    }

    /// <summary>
    /// Sums probabilities per weather group through LdbWeather.GetWeatherGroupId. For example, ids
    /// with 30 and 20 in one group and 50 in another give entries of 50 and 50.
    /// </summary>
    private void SetWeatherInfo() {
        LdbWeather table = LDBManager.Instance.GetTable<LdbWeather>();

        int count = w_prob.Length;
        var dic = new Dictionary<int, float>();

        for(int i=0;i<count;++i) {
            int groupId = table.GetWeatherGroupId(w_prob[i].weather_id);
            if (!dic.ContainsKey(groupId)) {
                dic.Add(groupId, w_prob[i].probability);
            } else {
                dic[groupId] = dic[groupId] + w_prob[i].probability;
            }
        }

        // The dictionary is copied into a list so it can be sorted. Sort plus Reverse gives the
        // opposite of the comparer's order.
        var ll = new List<KeyValuePair<int, float>>(dic);
        ll.Sort(UI_get_comm_datas.CompareKeyValuePair);

        ll.Reverse();

        // A fresh list is built, so earlier references to w_pairs keep their old contents.
        w_pairs = new List<KeyValuePair<int, float>>(ll);

    }

    /// <summary>
    /// リーグランキング特別報酬対象選手かを取得
    /// </summary>
    public bool IsRankingSpecialPlayer(int _player_mst_id)
    {
        // Becomes true at the first active entry that matches the player and stays false
        // otherwise.
        bool result = false;

        // 該当選手の情報を取得
        PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(_player_mst_id);

        // An unknown player id or a null list returns false without looking at any entry.
        if (null != playerMasterAsset && null != this.ranking_special_players)
        {
            foreach (RankingSpecialPlayer rankingSpecialPlayerData in this.ranking_special_players)
            {
                // The current time is fetched per entry, and each entry's window is inclusive at
                // both ends.
                DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
                // ブーストの時間内でのボーナス→ボーナスIDをチェック
                if (rankingSpecialPlayerData.ranking_start_time <= now
                    && now <= rankingSpecialPlayerData.ranking_end_time)
                {
                    int setting_id = 0;
                    switch (rankingSpecialPlayerData.group_id)
                    {
                        // 国籍→（国籍ID）
                        case SpecialEffectGroupId.Nationality:
                            {
                                // Inside the switch, continue moves to the next foreach entry, so
                                // a setting_id that is not an integer just skips that entry.
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == playerMasterAsset.nationality)
                                {
                                    result = true;
                                }
                            }
                            break;

                        // 所属チーム→（チーム名）
                        case SpecialEffectGroupId.Club:
                            {
                                // Compares the text directly with the master's team name using
                                // string equality, with no parsing.
                                if (rankingSpecialPlayerData.setting_id == playerMasterAsset.former_position_team_name)
                                {
                                    result = true;
                                }
                            }
                            break;

                        // 属性→（属性ID）
                        case SpecialEffectGroupId.Attribute:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == playerMasterAsset.attribute)
                                {
                                    result = true;
                                }
                            }
                            break;

                        // レアリティ→（レアリティID）
                        case SpecialEffectGroupId.Rarity:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == playerMasterAsset.rarity)
                                {
                                    result = true;
                                }
                            }
                            break;

                        // 選手ID→（選手ID）
                        case SpecialEffectGroupId.PlayerId:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                // Compares with the id passed in, not with any field of the master
                                // record.
                                if (setting_id == _player_mst_id)
                                {
                                    result = true;
                                }
                            }
                            break;
                    }
                }

                // Stops at the first match, so later entries are not examined.
                if (result)
                {
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// リーグランキング特別報酬ボーナス値を取得
    /// ボーナス値が複数当たっていたら、一番強いものを取るため、メソッドを分離  
    /// </summary>
    /// <returns>最大ボーナス値。無かった場合はマイナス値</returns>
    public int GetRankingSpecialBonus(int _player_mst_id)
    {
        // 最大値を入れる
        int biggerBonus = -1;

        // 該当選手の情報を取得
        PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(_player_mst_id);
        // Same entry filtering as IsRankingSpecialPlayer, but every entry is examined so the
        // largest bonus wins.
        if (null != playerMasterAsset && null != this.ranking_special_players)
        {
            foreach (RankingSpecialPlayer rankingSpecialPlayerData in this.ranking_special_players)
            {
                // Reset for each entry, so an inactive or unmatched entry contributes -1 and never
                // lowers the result.
                int bonusValue = -1;
                DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
                // ブーストの時間内でのボーナス→ボーナスIDをチェック
                if (rankingSpecialPlayerData.ranking_start_time <= now
                    && now <= rankingSpecialPlayerData.ranking_end_time)
                {
                    int setting_id = 0;
                    switch (rankingSpecialPlayerData.group_id)
                    {
                        // 国籍→（国籍ID）
                        case SpecialEffectGroupId.Nationality:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == playerMasterAsset.nationality)
                                {
                                    bonusValue = rankingSpecialPlayerData.bonus_value;
                                }
                            }
                            break;

                        // 所属チーム→（チーム名）
                        case SpecialEffectGroupId.Club:
                            {
                                if (rankingSpecialPlayerData.setting_id == playerMasterAsset.former_position_team_name)
                                {
                                    bonusValue = rankingSpecialPlayerData.bonus_value;
                                }
                            }
                            break;

                        // 属性→（属性ID）
                        case SpecialEffectGroupId.Attribute:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == playerMasterAsset.attribute)
                                {
                                    bonusValue = rankingSpecialPlayerData.bonus_value;
                                }
                            }
                            break;

                        // レアリティ→（レアリティID）
                        case SpecialEffectGroupId.Rarity:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == playerMasterAsset.rarity)
                                {
                                    bonusValue = rankingSpecialPlayerData.bonus_value;
                                }
                            }
                            break;

                        // 選手ID→（選手ID）
                        case SpecialEffectGroupId.PlayerId:
                            {
                                if (!int.TryParse(rankingSpecialPlayerData.setting_id, out setting_id))
                                {
                                    continue;
                                }

                                if (setting_id == _player_mst_id)
                                {
                                    bonusValue = rankingSpecialPlayerData.bonus_value;
                                }
                            }
                            break;
                    }
                }

                // 一番強いものを入れる→全ボーナスのIDをチェック
                if (bonusValue > biggerBonus)
                {
                    // Keeps the maximum. For example, matches worth 10 and 25 return 25, and no
                    // match returns -1.
                    biggerBonus = bonusValue;
                }
            }
        }

        return biggerBonus;
    }

    /// <summary>
    /// ダミーデータ登録
    /// </summary>
    public void SetDmyApplStart() {
        //--- fixed
        my_league = 1;
        // Fixed values for the startup fields only; nothing else is touched.
        my_win_points = 14;
    }

    /// <summary>
    /// ダミーデータ登録
    /// </summary>    
    public void SetDmyLeagueInfo() {
        // Takes up to three opponents from the rental list, or fewer when the list is shorter.
        // Skills 3 and 4, studied_param, the ranking fields and the stock list are left at their
        // defaults or previous values.
        int adversary_num = 3;
        LdbRentalList table_rental = LDBManager.Instance.GetTable<LdbRentalList>();
        LdbRentalList.RentalPlayer[] rental_list = table_rental.Rental_players;
        if (rental_list.Length < adversary_num) {
            adversary_num = rental_list.Length;
        }
        new_match_adversary = new Adversary[adversary_num];

        for (int i = 0; i < adversary_num; i++) {
            new_match_adversary[i].user_id = rental_list[i].user_id;
            new_match_adversary[i].team_name = rental_list[i].team_name;
            new_match_adversary[i].user_level = rental_list[i].level;
            // Ids derive from the index: i = 0 gives emblem 10, key player 10 and management id
            // 10000.
            new_match_adversary[i].emblem = i + 10;
            new_match_adversary[i].keyman_player_id = i + 10;
            new_match_adversary[i].keyman_player_mng_id = i + 10000;
            new_match_adversary[i].score_1 = 0;
            new_match_adversary[i].score_2 = 0;
            new_match_adversary[i].played_time = string.Empty;
            // Every opponent starts unplayed, so CompleteGames_before would set the trigger.
            new_match_adversary[i].game_status = (int)LdbGame.GameStatus.NOT_YET;
            new_match_adversary[i].cp = 1;
            new_match_adversary[i].total_of = 1234;
            new_match_adversary[i].total_df = 2345;
            new_match_adversary[i].keyman_level = 12;
            new_match_adversary[i].keyman_skill_1_level = 1;
            new_match_adversary[i].keyman_skill_2_level = 1;
            new_match_adversary[i].keyman_current.shoot = 10;
            new_match_adversary[i].keyman_current.dribble = 11;
            new_match_adversary[i].keyman_current.pass = 12;
            new_match_adversary[i].keyman_current.tackle = 13;
            new_match_adversary[i].keyman_current.passcut = 14;
            new_match_adversary[i].keyman_current.saving = 15;
            new_match_adversary[i].keyman_current.highball = 16;
            new_match_adversary[i].keyman_current.pksave = 17;
            new_match_adversary[i].keyman_current.feed = 18;
            new_match_adversary[i].keyman_current.response = 19;
            new_match_adversary[i].keyman_current.stamina = 20;
            new_match_adversary[i].keyman_current.power = 21;
            new_match_adversary[i].keyman_current.speed = 22;
            new_match_adversary[i].keyman_current.offense = 23;
            new_match_adversary[i].keyman_current.defence = 24;
            new_match_adversary[i].keyman_bonus.shoot = 25;
            new_match_adversary[i].keyman_bonus.dribble = 26;
            new_match_adversary[i].keyman_bonus.pass = 27;
            new_match_adversary[i].keyman_bonus.tackle = 28;
            new_match_adversary[i].keyman_bonus.passcut = 29;
            new_match_adversary[i].keyman_bonus.saving = 30;
            new_match_adversary[i].keyman_bonus.highball = 31;
            new_match_adversary[i].keyman_bonus.pksave = 32;
            new_match_adversary[i].keyman_bonus.feed = 33;
            new_match_adversary[i].keyman_bonus.response = 34;
            new_match_adversary[i].keyman_bonus.stamina = 35;
            new_match_adversary[i].keyman_bonus.power = 36;
            new_match_adversary[i].keyman_bonus.speed = 27;
            new_match_adversary[i].keyman_bonus.offense = 38;
            new_match_adversary[i].keyman_bonus.defence = 39;


        }

        my_win_points = 13;
        money = 120;
        exp = 40;
        money_sp = 240;
        exp_sp = 80;
        def_guage_offset = 0;
        tactical_skill_exp = 40;
        tactical_skill_exp_sp = 80;

        // Twenty reward lists of ten entries, with win points k * 10 + 10, giving 10 to 100.
        // GetWinPointMax therefore returns 100 for leagues 1 to 20.
        int reward_div_num = 20;
        rewards = new Reward[reward_div_num][];
        for (int i = 0; i < reward_div_num; ++i) {
            int reward_num = 10;
            rewards[i] = new Reward[reward_num];

            for (int k = 0; k < reward_num; ++k) {
                rewards[i][k].reward_id = k;
                rewards[i][k].win_point = k * 10 + 10;
                rewards[i][k].type = (int)LdbGame.PresentType.STOCK;
                rewards[i][k].param = 1;
                rewards[i][k].name = "ゴールデンボール";
                rewards[i][k].num = 1;
                rewards[i][k].status = (int)LdbGame.ItemStatus.NONE;
            }
        }

        ranking_point = 100;
        ranking_order = 3;
        int rank_div_num = 20;

        ranking_rewards = new RankingReward[rank_div_num];
        for (int i = 0; i < rank_div_num; ++i) {
            // The ranges run 1 to 10, 11 to 20, up to 191 to 200.
            ranking_rewards[i].rank_1 = i * 10 + 1;
            ranking_rewards[i].rank_2 = i * 10 + 10;
            int param_div_num = 1;

            ranking_rewards[i].reward = new RankingRewardParam[param_div_num];
            for (int k = 0; k < param_div_num; ++k) {
                ranking_rewards[i].reward[k].type = (int)LdbGame.PresentType.STOCK;
                ranking_rewards[i].reward[k].param = 1;
                ranking_rewards[i].reward[k].name = "ゴールデンボール";
                ranking_rewards[i].reward[k].num = 1;
            }
        }
    }

    /// <summary>
    /// Fixed result values in the same fields ResponseLeague2Over writes.
    /// get_ranking_point_reward_id is left untouched.
    /// </summary>
    public void SetDmyLeague2Over() {

        pre_win_points = my_win_points;
        get_win_points = 3;
        my_win_points = 20;
        up_down_status = (int)LdbGame.UpDownStatus.DOWN;
        before_league_id = 1;
        after_league_id = 1;
        my_league = after_league_id;

        get_ranking_points = 3;
        ranking_point = 25;
        ranking_order = 4;

        int get_reward_div_num = 1;
        get_reward = new GetReward[get_reward_div_num];
        for (int i = 0; i < get_reward_div_num; ++i) {
            get_reward[i].reward_id = 1;
            get_reward[i].type = (int)LdbGame.PresentType.STOCK;
            get_reward[i].param = 1;
            get_reward[i].name = "ゴールデンボール";
            get_reward[i].num = 1;
        }
    }

	/// <summary>
	/// A value type. Array elements are edited in place by the parsers and setters, while
	/// SearchAdversary hands out independent copies.
	/// </summary>
	public struct Adversary {
		public int user_id;
		public string team_name;
		public int user_level;
		public int emblem;
		public int keyman_player_id;
		public long keyman_player_mng_id;
		public int score_1;
		public int score_2;
		public string played_time;
		/// <summary>
		/// 0 means unplayed; any value above zero counts as played in CompleteGames_*.
		/// </summary>
		public int game_status;
		public int cp;
		public int total_of;
		public int total_df;
		public int keyman_level;
		public int keyman_skill_1_id;
		public int keyman_skill_1_level;
        public int keyman_skill_2_id;
        public int keyman_skill_2_level;
        public int keyman_skill_3_id;
        public int keyman_skill_3_level;
        /// <summary>
        /// Skill 4 id and level are -1 when the response omits them.
        /// </summary>
        public int keyman_skill_4_id;
        public int keyman_skill_4_level;
        public LdbGame.PlayerParams keyman_current;
		public LdbGame.PlayerParams keyman_bonus;
        /// <summary>
        /// Empty array when the response marks no records. It stays null in entries built by
        /// SetDmyLeagueInfo.
        /// </summary>
        public LdbStudyAbroad.StudiedParam[] studied_param;
        public int keyman_studied_count;
        public int keyman_is_studying;
        public bool isBan;
        /// <summary>
        /// Holds 3 minus the server value, as computed in ResponseLeague2GameInfo.
        /// </summary>
        public int rankType;
        public int leagueId;
        public int star_num;
    }

    /// <summary>
    /// A time-limited bonus rule. It applies only while now is between the two times inclusive, and
    /// group_id decides how setting_id is matched.
    /// </summary>
    public struct RankingSpecialPlayer
    {
        public DateTime ranking_start_time;
        public DateTime ranking_end_time;
        public SpecialEffectGroupId group_id;
        /// <summary>
        /// Text so that a club name can be stored. The other groups parse it as an integer and skip
        /// the rule if parsing fails.
        /// </summary>
        public string setting_id;
        /// <summary>
        /// GetRankingSpecialBonus returns the largest of these among matching rules.
        /// </summary>
        public int bonus_value;
        public int disp_flag;
        public int awake_disp_flag;
        public int disp_order;
    }

    /// <summary>
    /// A reward granted by a finished game, with num forced to 1 for FSTMNY.
    /// </summary>
    public struct GetReward {
		public int reward_id;
		public int type;
		public int param;
		public string name;
		public int num;
	}

	/// <summary>
	/// One step in a league's reward list. Entries are read in response order, and GetWinPointMax
	/// takes the last entry's win_point as the maximum.
	/// </summary>
	public struct Reward {
		public int reward_id;
		public int win_point;
        public int type;
		public int param;
		public string name;
		public int num;
		public int status;
	}

	/// <summary>
	/// A reward group for a ranking span, with its own parameter list.
	/// </summary>
	public struct RankingReward {
		public int rank_1;
		public int rank_2;
		public RankingRewardParam[] reward;
	}

	public struct RankingRewardParam {
		public int type;
		public int param;
		public string name;
		public int num;
	}

	/// <summary>
	/// One row of the ranking list, parsed by ResponseRanking with the same optional-key and
	/// empty-list rules as opponents.
	/// </summary>
	public struct RankingUser {
		public int user_id;
		public string team_name;
        public int level;
        public int emblem;
        public int keyman_player_id;
        public string keyman_player_position;
        public int point;
        public int keyman_level;
        public int keyman_skill_1_id;
        public int keyman_skill_1_level;
        public int keyman_skill_2_id;
        public int keyman_skill_2_level;
        public int keyman_skill_3_id;
        public int keyman_skill_3_level;
        public int keyman_skill_4_id;
        /// <summary>
        /// Skill 4 level and id each fall back to -1 on their own.
        /// </summary>
        public int keyman_skill_4_level;
        public LdbGame.PlayerParams keyman_param_current;
        public LdbGame.PlayerParams keyman_param_bonus;
        public LdbStudyAbroad.StudiedParam[] studied_param;
        public int keyman_studied_count;
        public int keyman_is_studying;
        /// <summary>
        /// 0 when key "47" is absent.
        /// </summary>
        public int star_num;
    }

}
