/*
 * Holds crown-match event data fetched from the server and parsed from LitJson responses. It
 * covers the event's info, records, rank rewards and RP tables, a paged ranking, the user's past
 * results and an end-of-event display flag read at app start. Each Get method starts a coroutine
 * that runs a network command and polls it every frame. When the command finishes, the coroutine
 * invokes and clears the matching one-shot callback. The Response methods read objects keyed by
 * two-digit index strings ("00", "01", ...), fill the public fields and sort the arrays.
 * ResponseEventInfo and ResponseRanking both write user_rank, user_rp and count_date, so the
 * response parsed last wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

/// <summary>
///  クラウンマッチデータベース
/// </summary>
public class LdbCrownMatch : LDBTableBase
{
    /// <summary>イベント基本情報</summary>
    public class EVENT_INFO
    {
        public int banner_id;           // バナーID_開催中バナー表示用
        public int after_banner_id;     // バナーID_試合終了後の表示用
        public int detail_banner_id;    // バナーID_詳細表示用
        public string detail_message;   // 詳細メッセージテキスト
        /// <summary>
        /// Sorted ascending by sort_order when parsed.
        /// </summary>
        public RECORD[] records;
        /// <summary>
        /// Sorted ascending by start_rank when parsed.
        /// </summary>
        public RANK_REWARD[] rank_rewards;
        /// <summary>
        /// Entries whose target event id is -1 are dropped, and each entry's rps are sorted
        /// ascending by start_rank.
        /// </summary>
        public GET_RP[] get_rps; 
        public bool completed_final_batch;  // 最終バッチ成功完了フラグ
    }

    /// <summary>拡張情報</summary>
    public class RECORD
    {
        public int target_event_id; // 参照先のイベントID
        public string title;        // タイトル
        public string text;         // テキスト
        public int rank;            // 期間中で獲得した順位
        public int rp;              // 期間中で獲得したRP
        /// <summary>
        /// Taken from an NGUI color symbol, or white when the symbol cannot be parsed.
        /// </summary>
        public Color color;         // 文字色
        public int sort_order;      // 並び順
    }

    /// <summary>期間ランキング報酬</summary>
    public class RANK_REWARD
    {
        public int start_rank;      // 開始順位
        public int end_rank;        // 終了順位
        public REWARD_DATA[] rewards;

        /// <summary>報酬情報</summary>
        public class REWARD_DATA
        {
            /// <summary>
            /// When this is 10, num is forced to 1 during parsing.
            /// </summary>
            public int type;
            public int param;
            public string name;
            public int num;
        }
    }

    /// <summary> RP獲得方法 </summary>
    public class GET_RP
    {
        public int target_event_id; // 参照先のイベントID
        public string detail_text;  // 詳細テキスト
        public RP[] rps;            // 順位ごとの情報

        /// <summary> 順位ごとの情報 </summary>
        public class RP
        {
            public int start_rank;  // 開始順位
            public int end_rank;    // 終了順位
            public int num;         // 獲得RP
        }
    }

    /// <summary>
    /// Written by both ResponseEventInfo and ResponseRanking.
    /// </summary>
    private DateTime count_date;    // 集計日時
    public EVENT_INFO event_info;   // イベント情報
    /// <summary>
    /// One-shot: called once after the event-info command finishes and then set to null, so it must
    /// be assigned again before each GetEventInfo.
    /// </summary>
    public Action actionGetEventInfoFinish;

    public ui_event_ranking.RANKING_INFO ranking_info; // ランキング情報
    public Action actionGetRankingFinish;

    public HISTORY_INFO[] history_infos;    // 過去の情報
    public Action actionGetHistoryFinish;

    /// <summary>
    /// Null until ResponseApplStart parses successfully, and set back to null when its parsing
    /// fails.
    /// </summary>
    public FINISH_INFO finish_info;
 
    #region 順位・RP
    /// <summary>
    /// Stays -1 until a response sets it; both ResponseEventInfo and ResponseRanking overwrite it.
    /// </summary>
    private int user_rank = -1; // イベント期間中に獲得した順位
    public int UserRank { get { return user_rank; } }
    private int user_rp = -1; // イベント期間中に獲得したRP
    public int UserRP { get { return user_rp; } }

    // 集計日時
    public DateTime CountDate { get { return count_date; } }
    #endregion

    #region EVENT_INFO
    /// <summary>イベント情報取得</summary>
    public void GetEventInfo()
    {
        // Returns at once; results arrive through actionGetEventInfoFinish.
        StartCoroutine(_get_event_info());
    }
    private IEnumerator _get_event_info()
    {
        NwCmdEventCrownMatch nc = NetworkManager.Instance.GetCmd<NwCmdEventCrownMatch>();
        nc.ExecCmd();
        // Polls once per frame until the command reports completion.
        while (!nc.IsFinished())
        {
            yield return null;
        }

        // 通信終了後の処理
        if (actionGetEventInfoFinish != null)
        {
            actionGetEventInfoFinish();
            // Cleared after the call so a later request does not fire a stale handler.
            actionGetEventInfoFinish = null;
        }
    }

    /// <summary> レスポンス </summary>
    /// <param name="j"></param>
    public void ResponseEventInfo(JsonData j)
    {
        // A response that is not a JSON object leaves every field unchanged.
        if (j.IsObject)
        {
            try
            {
                // 自分の順位・RP
                user_rank = (int)j["00"]["00"];
                user_rp = (int)j["00"]["01"];
                count_date = DateTime.Parse(j["00"]["02"].ToString());

                // イベント情報
                event_info = new EVENT_INFO();
                event_info.banner_id = (int)j["00"]["03"];          // バナーID_開催中バナー表示用
                event_info.after_banner_id = (int)j["00"]["04"];    // バナーID_試合終了後の表示用
                event_info.detail_banner_id = (int)j["00"]["05"];   // バナーID_詳細表示用
                event_info.detail_message = j["00"]["06"].ToString();

                // 拡張情報
                List<RECORD> records = new List<RECORD>();
                // Keys are built from the index, so entries must be numbered consecutively from
                // "00": i=3 gives "03" and i=12 gives "12"; a gap makes a lookup fail and sends
                // control to the catch.
                for (int i = 0; i < j["01"].Count; i++)
                {
                    string key = string.Format("{0:D2}", i);
                    RECORD record = new RECORD();
                    record.target_event_id = (int)j["01"][key]["00"];
                    record.title = j["01"][key]["01"].ToString();
                    record.text = j["01"][key]["02"].ToString();
                    record.rank = (int)j["01"][key]["03"];
                    record.rp = (int)j["01"][key]["04"];
                    string color_str = j["01"][key]["05"].ToString();

                    // 色
                    List<Color> record_color_list = new List<Color>();
                    // Seeds the list with opaque black so ParseSymbol has a base color entry; the
                    // raw string is wrapped in brackets to form a symbol.
                    record_color_list.Add(new Color(0, 0, 0, 1));
                    int ret = NGUITools.ParseSymbol(string.Format("[{0}]", color_str),0, record_color_list, false);
                    // A positive return means the symbol was recognised, and the last list entry
                    // is then taken as the color; otherwise white is used.
                    if (0 < ret)
                    {
                        record.color = record_color_list[record_color_list.Count - 1];
                    }
                    else
                    {
                        record.color = Color.white;
                    }

                    record.sort_order = (int)j["01"][key]["06"];
                    records.Add(record);
                }
                records.Sort(delegate (RECORD _a, RECORD _b)
                {
                    // Subtraction comparer gives ascending order; List.Sort is not stable, so
                    // records with equal sort_order may swap.
                    return _a.sort_order - _b.sort_order;

                });
                event_info.records = records.ToArray();

                // 期間別ランキング報酬
                List<RANK_REWARD> rank_rewards = new List<RANK_REWARD>();
                // Each reward band holds its own "02" sub-object of rewards, indexed the same
                // two-digit way.
                for (int i = 0; i < j["02"].Count; i++)
                {
                    string key = string.Format("{0:D2}", i);
                    RANK_REWARD rank_reward = new RANK_REWARD();
                    rank_reward.start_rank = (int)j["02"][key]["00"];
                    rank_reward.end_rank = (int)j["02"][key]["01"];

                    List<RANK_REWARD.REWARD_DATA> rewards = new List<RANK_REWARD.REWARD_DATA>();
                    for (int r = 0; r < j["02"][key]["02"].Count; r++)
                    {
                        string reward_key = string.Format("{0:D2}", r);
                        RANK_REWARD.REWARD_DATA reward_data = new RANK_REWARD.REWARD_DATA();
                        reward_data.type = (int)j["02"][key]["02"][reward_key]["00"];
                        reward_data.param = (int)j["02"][key]["02"][reward_key]["01"];
                        reward_data.name = j["02"][key]["02"][reward_key]["02"].ToString();
                        reward_data.num = (int)j["02"][key]["02"][reward_key]["03"];
                        // Rewards of type 10 always count as one, whatever num the server sent.
                        if (reward_data.type == 10)
                        {
                            reward_data.num = 1;
                        }
                        rewards.Add(reward_data);
                    }
                    rank_reward.rewards = rewards.ToArray();
                    rank_rewards.Add(rank_reward);
                }
                rank_rewards.Sort(delegate (RANK_REWARD _a, RANK_REWARD _b)
                {
                    // Bands come out ascending by start_rank, e.g. 1-1, 2-10, 11-100, whatever the
                    // server's key order.
                    return _a.start_rank - _b.start_rank;

                });
                event_info.rank_rewards = rank_rewards.ToArray();

                // 獲得RP
                List<GET_RP> get_rps = new List<GET_RP>();
                for (int i = 0; i < j["03"].Count; i++)
                {
                    string key = string.Format("{0:D2}", i);
                    // Skipped entries make get_rps shorter than j["03"].Count.
                    if ((int)j["03"][key]["00"] == -1)
                    {
                        // 00 == -1 の情報は表示対象外
                        continue;
                    }
                    GET_RP get_rp = new GET_RP();
                    get_rp.target_event_id = (int)j["03"][key]["00"];
                    get_rp.detail_text = j["03"][key]["01"].ToString();

                    List<GET_RP.RP> rps = new List<GET_RP.RP>();
                    for (int r = 0; r < j["03"][key]["02"].Count; r++)
                    {
                        string reward_key = string.Format("{0:D2}", r);
                        GET_RP.RP rp = new GET_RP.RP();
                        rp.start_rank = (int)j["03"][key]["02"][reward_key]["00"];
                        rp.end_rank = (int)j["03"][key]["02"][reward_key]["01"];
                        rp.num = (int)j["03"][key]["02"][reward_key]["02"];
                        rps.Add(rp);
                    }
                    rps.Sort(delegate (GET_RP.RP _a, GET_RP.RP _b)
                    {
                        return _a.start_rank - _b.start_rank;

                    });
                    get_rp.rps = rps.ToArray();

                    get_rps.Add(get_rp);
                }
                event_info.get_rps = get_rps.ToArray();

                // 最終バッチ成功フラグ
                event_info.completed_final_batch = (1 == (int)j["04"]);

            }
            catch (Exception)
            {
                // Any parse error replaces event_info with an empty instance whose arrays are
                // null. user_rank, user_rp and count_date may already hold new values, because
                // they are assigned first.
                event_info = new EVENT_INFO();
            }
        }
    }
    #endregion

    #region RANKING
    public void GetRanking(int _event_id, int _start_position, int _user_ranking_flag)
    {
        // Cleared before the request, so ranking_info stays null until a successful response
        // arrives.
        ranking_info = null;
        StartCoroutine(_get_ranking(_event_id, _start_position, _user_ranking_flag));
    }
    private IEnumerator _get_ranking(int _event_id, int _start_position, int _user_ranking_flag)
    {
        // Passes the event id, start position and user-ranking flag straight to the command.
        NwCmdCrownmatchRanking nc = NetworkManager.Instance.GetCmd<NwCmdCrownmatchRanking>();
        nc.ExecCmd(_event_id, _start_position, _user_ranking_flag);
        while (!nc.IsFinished())
        {
            yield return null;
        }

        // 通信終了後の処理
        if (actionGetRankingFinish != null)
        {
            actionGetRankingFinish();
            actionGetRankingFinish = null;
        }
    }

    public void ResponseRanking(JsonData j)
    {
        if (j.IsObject)
        {
            try
            {
                int resCode = (int)j["00"];
                // Any non-zero result code leaves ranking_info null.
                if (resCode == 0)
                {
                    // ランキング情報生成
                    ranking_info = new ui_event_ranking.RANKING_INFO();
                    ranking_info.mode = ui_event_ranking.Mode.CrownMatch;
                    ranking_info.my_rank = (int)j["01"];    // 自分の順位
                    // Also refreshes the shared rank, RP and count date that UserRank, UserRP and
                    // CountDate expose.
                    this.user_rank = ranking_info.my_rank;  // 自分の順位
                    this.user_rp = (int)j["02"];    // 自分の獲得RP数
                    count_date = DateTime.Parse(j["03"].ToString());  // 集計日時
                    ranking_info.start_position = (int)j["04"];   // ランキング開始順位
                    ranking_info.ranking_total_num = (int)j["06"];   // ランキング登録人数
                    List<ui_event_ranking.RANKING_INFO.USER_INFO> users = new List<ui_event_ranking.RANKING_INFO.USER_INFO>();
                    // The user list is read only when the total is positive and "05" is not a
                    // plain integer; otherwise users becomes an empty array.
                    if (0 < ranking_info.ranking_total_num && (!j["05"].IsInt))
                    {
                        for (int i = 0; i < j["05"].Count; i++)
                        {
                            string key = string.Format("{0:D2}", i);
                            ui_event_ranking.RANKING_INFO.USER_INFO user_info = new ui_event_ranking.RANKING_INFO.USER_INFO();
                            user_info.ranking_user_id = (int)j["05"][key]["00"];    // ユーザーID
                            user_info.ranking_team_name = j["05"][key]["01"].ToString();    // ユーザーのチーム名
                            user_info.ranking_emblem = (int)j["05"][key]["02"];    // エンブレム情報
                            user_info.ranking_order = (int)j["05"][key]["03"];    // 順位
                            user_info.score_1 = (int)j["05"][key]["04"];    // 獲得したRPの数
                            // Crown match has only one score, so the second is marked -1.
                            user_info.score_2 = -1;
                            user_info.keyman_player_mst_id = (int)j["05"][key]["05"];    // キーマン選手ID
                            // Read through its string form and parsed as a long, because the id is
                            // wider than int.
                            user_info.keyman_player_mng_id = long.Parse(j["05"][key]["06"].ToString());    // キーマン選手管理ID
                            user_info.status_ban = (int)j["05"][key]["07"];
                            user_info.star = (int)j["05"][key]["08"];
                            users.Add(user_info);
                        }
                        users.Sort(delegate (ui_event_ranking.RANKING_INFO.USER_INFO _a, ui_event_ranking.RANKING_INFO.USER_INFO _b)
                        {
                            // Ascending by ranking order.
                            return _a.ranking_order - _b.ranking_order;
                        });
                    }
                    ranking_info.users = users.ToArray();
                }
                else
                {
                    // エラー
                    ranking_info = null;
                }
            }
            catch (Exception)
            {
                // json解析不可
            }
        }
    }
    #endregion

    #region 履歴
    public class HISTORY_INFO
    {
        public int event_id;        // イベントID
        public int rank;            // 順位
        public DateTime start;      // 開始日時
        public DateTime end;        // 終了日時
    }

    /// <summary>履歴情報取得</summary>
    public void GetHistory(int user_id)
    {
        // Returns at once; results arrive through actionGetHistoryFinish.
        StartCoroutine(_get_history(user_id));
    }
    private IEnumerator _get_history(int user_id)
    {
        NwCmdCrownmatchHistory nc = NetworkManager.Instance.GetCmd<NwCmdCrownmatchHistory>();
        nc.ExecCmd(user_id);
        while (!nc.IsFinished())
        {
            yield return null;
        }

        // 通信終了後の処理
        if (actionGetHistoryFinish != null)
        {
            actionGetHistoryFinish();
            actionGetHistoryFinish = null;
        }
    }

    /// <summary>レスポンス</summary>
    /// <param name="j"></param>
    public void ResponseHistory(JsonData j)
    {
        if (j.IsObject)
        {
            try
            {
                List<HISTORY_INFO> list = new List<HISTORY_INFO>();
                // "00" carries the entry count; zero or less yields an empty array. The loop
                // itself runs over j["01"].Count.
                if (0 < (int)j["00"])   //数
                {
                    for(int i = 0; i < j["01"].Count; i++)   
                    {
                        string key = string.Format("{0:D2}", i);
                        HISTORY_INFO info = new HISTORY_INFO();
                        info.event_id = (int)j["01"][key]["00"];
                        info.rank = (int)j["01"][key]["01"];
                        info.start = DateTime.Parse(j["01"][key]["02"].ToString());
                        info.end = DateTime.Parse(j["01"][key]["03"].ToString());
                        list.Add(info);
                    }
                    // 日付降順に並び替え
                    list.Sort(delegate (HISTORY_INFO _a, HISTORY_INFO _b)
                    {
                        // Arguments are reversed (b against a), so the latest end date comes
                        // first.
                        return _b.end.CompareTo(_a.end);
                    });
                    history_infos = list.ToArray();
                }
                else
                {
                    // An empty array rather than null lets callers iterate without a null check.
                    history_infos = new HISTORY_INFO[0];
                }
            }
            catch (Exception)
            {
            }
        }
    }
    #endregion

    #region ApplStart
    public class FINISH_INFO
    {
        public bool disp_flag;      // 終了表示させるか
        public string event_name;   // 終了表示用のイベント名
    }

    public void ResponseApplStart(JsonData j)
    {
        if (j.IsObject)
        {
            try
            {
                finish_info = new FINISH_INFO();
                // The end notice is shown when the value at ["135"]["02"]["00"] is 0; any other
                // value hides it.
                finish_info.disp_flag = (((int)j["135"]["02"]["00"]) == 0 ? true : false);
                if (finish_info.disp_flag)
                {
                    finish_info.event_name = j["135"]["02"]["01"].ToString();
                }
                else
                {
                    // Empty name when nothing is to be displayed, so event_name is never null
                    // after a successful parse.
                    finish_info.event_name = string.Empty;
                }
            }
            catch (Exception)
            {
                // Null signals to callers that the app-start data could not be read.
                finish_info = null;
            }
        }
    }
    #endregion
}
