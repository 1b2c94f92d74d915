/*
 * Keeps client-side state for the 代表戦 event and fills it from server JSON whose objects use
 * two-digit string keys, both for fields and for list positions. Response handlers read an event
 * id from the payload, create a RepresentData entry in represent_datas when it is missing, and
 * overwrite its fields. Request methods start coroutines that poll a network command each frame
 * and then call a one-shot callback. Helper methods read represent_datas, list_rewards,
 * history_infos and rank_history, so the matching response must have arrived first. Join must run
 * before its response, because the response copies join_req_event_id into joined_event_id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * 代表戦データベース
 */
public class LdbRepresent : LDBTableBase
{
	//==========================================================================================
	// <<構造体/列挙子/定数>>
	//==========================================================================================
	public static string[] GRADE_NAME = { "グレード①", "グレード②", "グレード③" };

	// ボーナス種別 (comp_bonus_type などの値) のうち, アシスト加入選手を直接取得するボーナス. LdbUser.BonusType と重ならない
	public enum EventType
	{
		AssistPlayerJoin = 12,
	}

	// ランキング履歴の user_status の値
	public static class RankingStreaningStatus
	{
		public const int Waiting = 0;		// 集計中
	}
	
	//ホームのメッセージ表示判定用keyの格納場所
	public const string HOME_MESSAGE_FLAG_KEY = "represent_home_message_flag";
	/// <summary>
	/// ResponseMyPage sets this to true when the stored phase pair shows a newer phase or a first
	/// user phase. Nothing in this class sets it back to false. It is separate from the key-value
	/// row named by HOME_MESSAGE_FLAG_KEY, which holds the last phase pair seen.
	/// </summary>
	public bool home_message_flag = false;
	
	//ゲームが終わったか
	public int game_end_flag = 0;
	
	//参加時のエラーかどうか
	public int join_error = 0;
	
	//参加時にエラーコードが帰ってきたかどうか
	private bool is_last_error = false;
	
	//報酬リスト
	public List<RepresentRewards> list_rewards = null;
	
	//リクエスト用
	private int joined_event_id = -1;		//最終更新された参加している代表戦ID（参照用）
	/// <summary>
	/// Reads and writes joined_event_id directly; -1 means no joined event. ResponseMyPage does
	/// nothing while it is -1, and a successful join response overwrites it with the id that was
	/// passed to Join.
	/// </summary>
	public int JoinedEventId {
		get { return this.joined_event_id; }
		set { this.joined_event_id = value; }
	}
	/// <summary>
	/// Holds one entry per event id, created by whichever response handler first sees that id. The
	/// helper methods index it directly, so asking for an id that no response has created throws
	/// KeyNotFoundException. A response with no event id key is filed under -1.
	/// </summary>
	public Dictionary<int, RepresentData> represent_datas = new Dictionary<int,RepresentData>();
	/// <summary>
	/// Join sets this before the request goes out. ResponseRepresentJoin copies it into
	/// joined_event_id when the server reports code 0, and _join puts it back to -1 when the
	/// command fails. A second Join before the first reply overwrites it.
	/// </summary>
	private int join_req_event_id = -1;		//リクエスト用イベントID

	/// <summary>
	/// Per-event record merged from several replies. ResponseEventRepresent fills schedule, texts,
	/// regulation and rankings; ResponseTodayRepresentGameInfo fills opponents, own record, rewards
	/// and stocks; ResponseRepresentOver fills get_win_point. Fields from one reply keep their last
	/// values until that reply is handled again, so one record can mix data from different moments.
	/// </summary>
	public class RepresentData
	{
		/// <summary>
		/// Copied from the name of the event-table entry whose id matches this record.
		/// </summary>
		public string grade_name;
		public int banner_id_under_regist;
		/// <summary>
		/// Read from key 17, with banner_id_all_over from key 18; banner_id_under_regist comes from
		/// key 00.
		/// </summary>
		public int banner_id_under_holding;
		public int banner_id_all_over;
		public string top_message;
		public int detail_banner_id;
		public string detail_message;
		public string event_detail_text_1;
		public string event_detail_text_2;
		public string event_detail_text_3;
		/// <summary>
		/// Read from the event reply. ResponseRepresentJoin sets it to 1 after a successful join,
		/// without waiting for a new event reply.
		/// </summary>
		public int join_status;	//プレイヤーの参加状態
		/// <summary>
		/// Zero-based, because ResponseEventRepresent subtracts 1 from the server value. GetPhaseId
		/// falls back to the time-based phase when this value lies outside phases.
		/// </summary>
		public int phase_id;	//参加フェイズID
		public RepresentPhase[] phases;
		public int event_type;
		/// <summary>
		/// GetCurrentReward uses this value as the rank to look up.
		/// </summary>
		public int order;	//自分の順位
		public int win_count;		//勝利数
		public int lose_count;		//敗戦数
		public int draw_count;		//引分数
		public int win_point;   //勝ち点
		public int goal_difference; //得失点
		public int total_goal_count;//総得点
		/// <summary>
		/// Whole percent, truncated: 7 wins out of 10 games gives 70, and 2 of 3 gives 66. It is 0
		/// when no games are counted.
		/// </summary>
		public int winning_percentage;	//勝率
		public int today_game_count;
		public int event_id;
		public int get_win_point;	//最後のゲームで獲得した勝ち点
		public RepresentAdversary[] adversary;	//今日の対戦相手リスト
		/// <summary>
		/// This is a user id, not an index; GetCurAdversary resolves it to a row in ranking_data or
		/// adversary.
		/// </summary>
		public int cur_adversary;	//進行中の対戦相手ID
		/// <summary>
		/// The outer index is the zero-based phase and the inner index is the ranking row. It has
		/// length 0 when the server marks the table as empty.
		/// </summary>
		public RepresentAdversary[][] ranking_data;	//現在の順位表
		public RepresentAdversary[] top10_data;	//最後のフェイズの10位での開催結果情報
		public LdbWeather.WeatherProb[] w_prob;
		/// <summary>
		/// Pairs each weather group id with the summed probability of all weathers in that group
		/// for the current phase. The list is stored in the reverse of CompareKeyValuePair's order.
		/// </summary>
		public List<KeyValuePair<int, float>> w_pairs;
		/// <summary>
		/// win_exp, win_money and tactical_skill_exp come from keys 05, 06 and 08 of today's game
		/// reply.
		/// </summary>
		public int win_exp;
		public int win_money;
		public int tactical_skill_exp;
		/// <summary>
		/// A server value of -1 stays -1; any other value is made zero-based. When it is not -1,
		/// SearchReward uses it to pick the reward phase.
		/// </summary>
		public int user_phase_id = -1;
		/// <summary>
		/// Stays 1 until ResponseTodayRepresentGameInfo reads key 04.
		/// </summary>
		public int use_cp = 1;
		/// <summary>
		/// Stays true unless the event reply sends 0 at key 15.
		/// </summary>
		public bool is_rental_enable = true;
		/// <summary>
		/// Rebuilt on each today's game reply, cut off at the first entry whose type is -1.
		/// </summary>
		public LdbGame.Stock[] stocks;
		public string regist_end_time;
		/// <summary>
		/// Kept as text. IsEntryTime parses it with DateTime.Parse and returns false when it or
		/// entry_end_time is empty.
		/// </summary>
		public string entry_start_time;
		public string entry_end_time;
		public string next_entry_start_time;
		public int represent_number;
		/// <summary>
		/// A new instance is created on every event reply, so nothing from a previous reply
		/// remains.
		/// </summary>
		public LdbRegulation regulation;
		/// <summary>
		/// Only updated when the event reply carries key 28; a new record starts as false.
		/// </summary>
		public bool perfect_win_flag;
	}
	
	/// <summary>
	/// Times stay as strings and are parsed again on every helper call, so a format DateTime.Parse
	/// rejects throws in the helper that reads it, not while the reply is parsed.
	/// </summary>
	public struct RepresentPhase
	{
		public string name;
		public int game_count;
		public int border_rank;
		/// <summary>
		/// Parsed by IsStartNewPhase, GetCurrentPhaseId and IsRoundTime.
		/// </summary>
		public string start_time;
		/// <summary>
		/// Parsed by IsFinishPhase, IsRoundTime and, for the last phase,
		/// IsFinalRoundCalculateFinished.
		/// </summary>
		public string end_time;
		public string counting_end_time;
		/// <summary>
		/// Raw weather ids with their probabilities, as sent. ResponseEventRepresent groups the
		/// current phase's list into w_pairs.
		/// </summary>
		public LdbWeather.WeatherProb[] w_prob;
		public int phase_original_id;
	}

	/// <summary>
	/// Shared row shape for today's opponents, ranking tables, the final top list and rank history.
	/// Each source fills a different subset. user_level, total_of, total_df, stronghold and
	/// last_order come only from today's game info, so they stay 0 in ranking rows.
	/// </summary>
	public struct RepresentAdversary
	{
		public int user_id;
		public int order;
		public string team_name;
		public int user_level;
		public int emblem;
		public int keyman_player_id;
		public int total_of;
		public int total_df;
		public int win_count;		//勝利数
		public int lose_count;		//敗戦数
		public int draw_count;		//引分数
		public int win_point;   //勝ち点
		public int goal_difference; //得失点
		public int total_goal_count;//総得点
		public int winning_percentage;	//勝率
		public int keyman_level;
		public int keyman_skill_1_id;
		public int keyman_skill_2_id;
		public int keyman_skill_1_level;
		public int keyman_skill_2_level;
		public int keyman_skill_3_id;
		public int keyman_skill_3_level;
		public int keyman_skill_4_id;
		public int keyman_skill_4_level;
		/// <summary>
		/// Filled from the stat block at keys 14 to 28 in ranking rows, or 21 to 35 in opponent
		/// rows; keyman_bonus uses the next fifteen keys in the same field order.
		/// </summary>
		public LdbGame.PlayerParams keyman_current;//キーマン選手の現在の能力値
		public LdbGame.PlayerParams keyman_bonus;//キーマン選手のボーナス能力値
		public int stronghold;
		public int last_order;
		public LdbStudyAbroad.StudiedParam[] studied_param;//対戦相手の留学情報
		public int studied_count;
		public int is_studying;
		/// <summary>
		/// True when the server value is non-zero.
		/// </summary>
		public Boolean isBan;
		public int star_num;// 星の数
	}
	
	//========================================
	// <<代表戦リザルト>>
	//========================================
	#region 代表戦リザルト
	public delegate void OnEventRepresentFinish(bool is_error);
	/// <summary>
	/// Called once with true on error after EventRepresent's command finishes, then cleared, so it
	/// has to be registered again before each request.
	/// </summary>
	public OnEventRepresentFinish onEventRepresentFinish;
	public delegate void OnTodayRepresentGameInfoFinish(bool is_error);
	/// <summary>
	/// Follows the same one-shot rule as onEventRepresentFinish, for TodayRepresentGameInfo.
	/// </summary>
	public OnTodayRepresentGameInfoFinish onTodayRepresentGameInfoFinish;
	
	
	/// <summary>
	/// Starts from the first 代表戦 event in SearchEvents order and switches to the first one whose
	/// param is 1. Example: events A (param 0) and B (param 1) give B; A alone gives A; no events
	/// give -1.
	/// </summary>
	public int GetCommonEventId()
	{
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		int event_id = -1;
		List<LdbEvent.EventInfo> list_event_info = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
		if(0 < list_event_info.Count){
			// 暫定”所属していない方”
			event_id = list_event_info[0].event_id;
			foreach(LdbEvent.EventInfo ei in list_event_info){
				if (ei.param == 1) {	// status:0021で取得出来るRepresentStatusが1は全体向けのみ
					event_id = ei.event_id;
					break;
				}
			}
		}
		return event_id;
	}
	
	/// <summary>
	/// Returns the id at that position of the SearchEvents list, or -1 when the index is not below
	/// the list count.
	/// </summary>
	public int GetEventId(int _target_index)
	{
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		int event_id = -1;
		List<LdbEvent.EventInfo> list_event_info = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
		if(_target_index < list_event_info.Count){
			event_id = list_event_info[_target_index].event_id;
		}
		return event_id;
	}
	
	/// <summary>
	/// Clears joined_event_id first, so it ends as -1 unless some 代表戦 event has param 1; the first
	/// such event wins.
	/// </summary>
	public void InitJoinedEventId()
	{
		joined_event_id = -1;
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		List<LdbEvent.EventInfo> list_event_info = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
		foreach(LdbEvent.EventInfo ei in list_event_info){
			if (ei.param == 1) {
				// status:0021で取得出来るRepresentStatusが1は全体向けのみ、そうでない場合参加中
				joined_event_id = ei.event_id;
				break;
			}
		}
	}

	/// <summary>
	/// Each reply carries its event id under a different key. When the key is missing the result is
	/// -1, so all such replies land in the represent_datas entry for -1.
	/// </summary>
	private int getTargetEventId(LitJson.JsonData j, string json_key)
	{
		int event_id = -1;
		if(((IDictionary)j).Contains(json_key)){
			event_id = (int)j[json_key];
		}
		return event_id;
	}

	/// <summary>
	/// Parses the event reply in a fixed order: phases first, because the weather grouping reads
	/// the phase that phase_id selects, then regulation, texts and times, then the ranking table
	/// and the final top list. Nested lists are objects keyed by D2 indexes, so index 3 reads key
	/// 03 and index 12 reads key 12. A missing required key throws out of this method and keeps the
	/// fields already assigned.
	/// </summary>
	public void ResponseEventRepresent(LitJson.JsonData j)
	{
		int event_id = getTargetEventId(j, "27");
		
		if( !represent_datas.ContainsKey(event_id) ){
			represent_datas.Add(event_id, new RepresentData());
		}

		//イベント名（グレードのよう）
		LdbEvent lev = LDBManager.Instance.GetTable<LdbEvent>();
		List<LdbEvent.EventInfo> list_event_info = lev.SearchEvents(LdbEvent.Event_Type.Daihyo);
		foreach(LdbEvent.EventInfo ei in list_event_info){
			if (ei.event_id == event_id) {
				// The loop has no break: if several events share the id, the last one wins. With
				// no match, grade_name keeps its earlier value.
				represent_datas[event_id].grade_name = ei.event_name;
			} 
		}
		
		represent_datas[event_id].banner_id_under_regist = (int)j["00"];
		represent_datas[event_id].top_message = j["01"].ToString();
		represent_datas[event_id].detail_banner_id = (int)j["02"];
		represent_datas[event_id].detail_message = j["03"].ToString();

		int phase_num = 0;
		
		represent_datas[event_id].join_status = (int)j["05"];
		// Example: when the server sends 2, the stored zero-based value is 1.
		represent_datas[event_id].phase_id = ((int)j["06"])-1;	//WebAPIは1～になるので-1してる
		// The number of keys in the phase object sets the array size, and the keys are read as 00,
		// 01, ... up to that count.
		phase_num = j["07"].Count;
		represent_datas[event_id].phases = new RepresentPhase[phase_num];
		for(int i=0;i<phase_num;i++) {
			string phase_string = string.Format("{0:D2}", i);
			represent_datas[event_id].phases[i].name = j["07"][phase_string]["00"].ToString();
			represent_datas[event_id].phases[i].game_count = (int)j["07"][phase_string]["01"];
			represent_datas[event_id].phases[i].border_rank = (int)j["07"][phase_string]["02"];
			represent_datas[event_id].phases[i].start_time = j["07"][phase_string]["03"].ToString();
			represent_datas[event_id].phases[i].end_time = j["07"][phase_string]["04"].ToString();
			represent_datas[event_id].phases[i].counting_end_time = j["07"][phase_string]["05"].ToString();
			// Per-phase weather list, read with the same D2 index keys.
			int w_prob_num = j["07"][phase_string]["06"].Count;
			represent_datas[event_id].phases[i].w_prob = new LdbWeather.WeatherProb[w_prob_num];
			for(int j2=0;j2<represent_datas[event_id].phases[i].w_prob.Length;j2++) {
				string j2_string = string.Format("{0:D2}", j2);
				represent_datas[event_id].phases[i].w_prob[j2].weather_id = (int)j["07"][phase_string]["06"][j2_string]["00"];
				represent_datas[event_id].phases[i].w_prob[j2].probability = (int)j["07"][phase_string]["06"][j2_string]["01"];
			}
			
			// どのフェイズ情報かのIDを格納する
			represent_datas[event_id].phases[i].phase_original_id = (int)j["07"][phase_string]["07"];
		}

		//天気情報（確率順のリスト）
		LdbWeather lw = LDBManager.Instance.GetTable<LdbWeather>();
		// Uses the zero-based phase_id set above as an index, so phase_id must lie in
		// 0..phases.Length-1 here or the array access throws.
		LdbWeather.WeatherProb[] w_prob = represent_datas[event_id].phases[represent_datas[event_id].phase_id].w_prob;
		int weather_num = w_prob.Length;
		Dictionary<int, float> dict = new Dictionary<int, float>();//天気グループIDをキーに持つ
		for(int i=0;i<weather_num;i++) {
			// Several weather ids can map to one group: the first occurrence adds the key and
			// later ones add to it. Example: ids in group 5 with 30 and 20, plus an id in group 7
			// with 50, give {5: 50, 7: 50}.
			int group_id = lw.GetWeatherGroupId(w_prob[i].weather_id);
			if( !dict.ContainsKey(group_id) ){
				dict.Add( group_id ,w_prob[i].probability);
			}else{//同じ天気グループIDは確率を加算する
				dict[group_id] += w_prob[i].probability;
			}
		}
		
		List<KeyValuePair<int,float>> pairs = new List<KeyValuePair<int, float>>( dict );
		// CompareKeyValuePair decides the order, and the Reverse below stores the opposite of it.
		pairs.Sort( UI_get_comm_datas.CompareKeyValuePair );
		
		pairs.Reverse();//降順に並び替えている
		// A new list is stored, so later changes to pairs do not reach w_pairs.
		represent_datas[event_id].w_pairs = new List<KeyValuePair<int,float>>( pairs );
		
		represent_datas[event_id].event_type = (int)j["08"];

		represent_datas[event_id].regulation = new LdbRegulation();
		//勝利ポイント条件ルールのデータ
		int index_num = j["09"]["00"].Count;
		// CreateRules must size the outer rule table before CreateRuleIndex and SetRule fill it.
		// CreateRuleIndex must size each inner list before the SetRule calls for that index.
		represent_datas[event_id].regulation.CreateRules(index_num);
		for(int i=0;i<index_num;i++){
			string i_string = string.Format("{0:D2}",i);
			int reg_num = j["09"]["00"][i_string].Count;
			represent_datas[event_id].regulation.CreateRuleIndex(i,reg_num);
			// One struct is reused for every rule. Each field is assigned on every pass, so no
			// value carries over from the previous rule before SetRule receives it.
			LdbRegulation.Rule rule;
			for(int k=0;k<reg_num;k++){
				string k_string = string.Format("{0:D2}",k);
				rule.type = (int)j["09"]["00"][i_string][k_string]["00"];
				rule.param = (int)j["09"]["00"][i_string][k_string]["01"];
				rule.clubName = String.Empty;
				// The third rule parameter is optional; -1 is stored when key 02 is absent.
				if(((IDictionary)j["09"]["00"][i_string][k_string]).Contains("02")){
					rule.param2 = (int)j["09"]["00"][i_string][k_string]["02"];
				}else{
					rule.param2 = -1;
				}
				represent_datas[event_id].regulation.SetRule(i,k,rule);
			}
		}
		//Nation国情報
		for(int n=0;n<j["09"]["01"].Count;n++){
			string subj_s = string.Format("{0:D2}", n);
			// Each nation entry gives a country id, a comment text and a list of club ids, each
			// club id taken from its entry's key 00.
			int country_id = (int)j["09"]["01"][subj_s]["00"];
			string comment = (j["09"]["01"][subj_s]["01"]).ToString();
			int[] club_id = new int[j["09"]["01"][subj_s]["02"].Count];
			for(int ci=0;ci<club_id.Length;ci++){
				string ci_s = string.Format("{0:D2}",ci);
				club_id[ci] = (int)j["09"]["01"][subj_s]["02"][ci_s]["00"];
			}
			represent_datas[event_id].regulation.AddNationToTable(country_id,comment,club_id);
		}
		
		//Club 所属情報
		for(int l=0;l<j["09"]["02"].Count;l++){
			string subj_s = string.Format("{0:D2}", l);
			// Each club entry gives a club id, a comment and a list of names, each name taken from
			// its entry's key 00.
			int club_id = (int)j["09"]["02"][subj_s]["00"];
			string comment = (j["09"]["02"][subj_s]["01"]).ToString();
			string[] club_name = new string[j["09"]["02"][subj_s]["02"].Count];
			for(int li=0;li<club_name.Length;li++){
				string li_s = string.Format("{0:D2}",li);
				club_name[li] = j["09"]["02"][subj_s]["02"][li_s]["00"].ToString();
			}
			represent_datas[event_id].regulation.AddClubToTable(club_id,comment,club_name);
		}
		

		// Key 13 holds the three detail texts under keys 01 to 03; its key 00 is not read here.
		represent_datas[event_id].event_detail_text_1 = j["13"]["01"].ToString();
		represent_datas[event_id].event_detail_text_2 = j["13"]["02"].ToString();
		represent_datas[event_id].event_detail_text_3 = j["13"]["03"].ToString();
		// Example: 3 becomes 2, while -1 stays -1, which SearchReward treats as no user phase.
		represent_datas[event_id].user_phase_id = (int)j["14"];
		if(represent_datas[event_id].user_phase_id != -1){
			represent_datas[event_id].user_phase_id -= 1;	//WebAPIは1～になるので-1してる
		}
		represent_datas[event_id].event_id = event_id;
		// 0 means false; any other value means true.
		represent_datas[event_id].is_rental_enable = ((int)j["15"])==0 ? false : true;
		represent_datas[event_id].regist_end_time = j["16"].ToString();
		represent_datas[event_id].banner_id_under_holding = (int)j["17"];
		represent_datas[event_id].banner_id_all_over = (int)j["18"];
		represent_datas[event_id].entry_start_time = j["19"].ToString();
		represent_datas[event_id].entry_end_time = j["20"].ToString();
		represent_datas[event_id].represent_number = (int)j["21"];

		{	//代表戦順位表データ
			// The server marks an empty table by putting -1 in the first field of the first row of
			// the first phase, so that path is read even when there is no data. Otherwise the key
			// count gives the number of phases.
			int phase_num2 = (int)j["22"]["00"]["00"]["00"] == -1 ? 0 : j["22"].Count;	//データが無い場合は-1が入っている
			represent_datas[event_id].ranking_data = new RepresentAdversary[phase_num2][];
			for(int i=0;i<phase_num2;i++) {
				string i_string = string.Format("{0:D2}", i);
				int user_num = j["22"][i_string].Count;
				// The row count can differ per phase, so each inner array is sized separately.
				represent_datas[event_id].ranking_data[i] = new RepresentAdversary[user_num];
				for(int k=0;k<user_num;k++) {
					string k_string = string.Format("{0:D2}", k);
					represent_datas[event_id].ranking_data[i][k].user_id = (int)j["22"][i_string][k_string]["00"];
					represent_datas[event_id].ranking_data[i][k].team_name = j["22"][i_string][k_string]["01"].ToString();
					represent_datas[event_id].ranking_data[i][k].emblem = (int)j["22"][i_string][k_string]["02"];
					represent_datas[event_id].ranking_data[i][k].keyman_player_id = (int)j["22"][i_string][k_string]["03"];
					represent_datas[event_id].ranking_data[i][k].order = (int)j["22"][i_string][k_string]["04"];
					represent_datas[event_id].ranking_data[i][k].win_count = (int)j["22"][i_string][k_string]["05"];
					represent_datas[event_id].ranking_data[i][k].lose_count = (int)j["22"][i_string][k_string]["06"];
					represent_datas[event_id].ranking_data[i][k].draw_count = (int)j["22"][i_string][k_string]["07"];
					represent_datas[event_id].ranking_data[i][k].win_point = (int)j["22"][i_string][k_string]["08"];
					represent_datas[event_id].ranking_data[i][k].goal_difference = (int)j["22"][i_string][k_string]["09"];
					represent_datas[event_id].ranking_data[i][k].total_goal_count = (int)j["22"][i_string][k_string]["10"];
					int sum = represent_datas[event_id].ranking_data[i][k].win_count+represent_datas[event_id].ranking_data[i][k].lose_count+represent_datas[event_id].ranking_data[i][k].draw_count;
					// Truncated whole percent. Example: 5 wins, 4 losses and 1 draw give 50, and 0
					// games give 0 instead of a division by zero.
					represent_datas[event_id].ranking_data[i][k].winning_percentage = sum == 0 ? 0 : (int)((float)represent_datas[event_id].ranking_data[i][k].win_count / (float)sum * 100.0f);
					represent_datas[event_id].ranking_data[i][k].keyman_level = (int)j["22"][i_string][k_string]["11"];
					represent_datas[event_id].ranking_data[i][k].keyman_skill_1_level = (int)j["22"][i_string][k_string]["12"];
					represent_datas[event_id].ranking_data[i][k].keyman_skill_2_level = (int)j["22"][i_string][k_string]["13"];
					// Skill 3 uses keys 49 and 50, after the stat blocks. Skill 4 keys 53 and 54
					// are optional and default to -1.
					represent_datas[event_id].ranking_data[i][k].keyman_skill_3_level = (int)j["22"][i_string][k_string]["49"];
					if( ((IDictionary)j["22"][i_string][k_string]).Contains( "53" ) ) {
						represent_datas[event_id].ranking_data[i][k].keyman_skill_4_level = (int)j["22"][i_string][k_string]["53"];
					} else {
						represent_datas[event_id].ranking_data[i][k].keyman_skill_4_level = -1;
					}
					// Keys 14 to 28 are the keyman's current stats and keys 29 to 43 the bonus
					// stats, in the same field order.
					represent_datas[event_id].ranking_data[i][k].keyman_current.shoot = (int)j["22"][i_string][k_string]["14"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.dribble = (int)j["22"][i_string][k_string]["15"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.pass = (int)j["22"][i_string][k_string]["16"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.tackle = (int)j["22"][i_string][k_string]["17"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.passcut = (int)j["22"][i_string][k_string]["18"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.saving = (int)j["22"][i_string][k_string]["19"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.highball = (int)j["22"][i_string][k_string]["20"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.pksave = (int)j["22"][i_string][k_string]["21"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.feed = (int)j["22"][i_string][k_string]["22"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.response = (int)j["22"][i_string][k_string]["23"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.stamina = (int)j["22"][i_string][k_string]["24"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.power = (int)j["22"][i_string][k_string]["25"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.speed = (int)j["22"][i_string][k_string]["26"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.offense = (int)j["22"][i_string][k_string]["27"];
					represent_datas[event_id].ranking_data[i][k].keyman_current.defence = (int)j["22"][i_string][k_string]["28"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.shoot = (int)j["22"][i_string][k_string]["29"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.dribble = (int)j["22"][i_string][k_string]["30"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.pass = (int)j["22"][i_string][k_string]["31"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.tackle = (int)j["22"][i_string][k_string]["32"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.passcut = (int)j["22"][i_string][k_string]["33"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.saving = (int)j["22"][i_string][k_string]["34"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.highball = (int)j["22"][i_string][k_string]["35"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.pksave = (int)j["22"][i_string][k_string]["36"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.feed = (int)j["22"][i_string][k_string]["37"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.response = (int)j["22"][i_string][k_string]["38"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.stamina = (int)j["22"][i_string][k_string]["39"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.power = (int)j["22"][i_string][k_string]["40"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.speed = (int)j["22"][i_string][k_string]["41"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.offense = (int)j["22"][i_string][k_string]["42"];
					represent_datas[event_id].ranking_data[i][k].keyman_bonus.defence = (int)j["22"][i_string][k_string]["43"];
					represent_datas[event_id].ranking_data[i][k].keyman_skill_1_id = (int)j["22"][i_string][k_string]["44"];
					represent_datas[event_id].ranking_data[i][k].keyman_skill_2_id = (int)j["22"][i_string][k_string]["45"];
					represent_datas[event_id].ranking_data[i][k].keyman_skill_3_id = (int)j["22"][i_string][k_string]["50"];
					if( ((IDictionary)j["22"][i_string][k_string]).Contains( "54" ) ) {
						represent_datas[event_id].ranking_data[i][k].keyman_skill_4_id = (int)j["22"][i_string][k_string]["54"];
					} else {
						represent_datas[event_id].ranking_data[i][k].keyman_skill_4_id = -1;
					}
					represent_datas[event_id].ranking_data[i][k].studied_count = (int)j["22"][i_string][k_string]["47"];
					represent_datas[event_id].ranking_data[i][k].is_studying = (int)j["22"][i_string][k_string]["48"];
					represent_datas[event_id].ranking_data[i][k].isBan = ((int)j["22"][i_string][k_string]["51"]) == 0 ? false : true;
					// Defaults to 0 when key 52 is absent.
					represent_datas[event_id].ranking_data[i][k].star_num = ((IDictionary)j["22"][i_string][k_string]).Contains("52") ? (int)j["22"][i_string][k_string]["52"] : 0;//キーマンが持つ星の数
					// The study-abroad count is the number of keys under 46, or 0 when its text
					// form is empty. A -1 in the first entry's key 00 also means no entries.
					int num1 = !String.IsNullOrEmpty(j["22"][i_string][k_string]["46"].ToString()) ? j["22"][i_string][k_string]["46"].Count : 0;
					if((int)j["22"][i_string][k_string]["46"]["00"]["00"] == -1){
						num1 = 0;
					}
					represent_datas[event_id].ranking_data[i][k].studied_param = new LdbStudyAbroad.StudiedParam[num1];
					for(int l=0;l<num1;l++){
						string l_string = string.Format("{0:D2}",l);
						// Each study entry has a club id at 00, fifteen stat bonuses at 01/00 to
						// 01/14, ability ids at 02 and a country id at 03.
						represent_datas[event_id].ranking_data[i][k].studied_param[l].club_id = (int)j["22"][i_string][k_string]["46"][l_string]["00"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.shoot_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["00"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.dribble_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["01"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.pass_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["02"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.tackle_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["03"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.passcut_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["04"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.saving_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["05"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.highball_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["06"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.pk_save_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["07"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.feed_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["08"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.response_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["09"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.stamina_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["10"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.power_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["11"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.speed_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["12"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.offense_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["13"];
						represent_datas[event_id].ranking_data[i][k].studied_param[l].bonus.defence_bonus = (int)j["22"][i_string][k_string]["46"][l_string]["01"]["14"];
						// The ability id list follows the same rule: empty text or a leading -1
						// gives no ids.
						int num2 = !String.IsNullOrEmpty(j["22"][i_string][k_string]["46"][l_string]["02"].ToString()) ? j["22"][i_string][k_string]["46"][l_string]["02"].Count : 0;
						if((int)j["22"][i_string][k_string]["46"][l_string]["02"]["00"] == -1){
							num2 = 0;
						}
						represent_datas[event_id].ranking_data[i][k].studied_param[l].get_ability_id = new int[num2];
						for(int m=0;m<num2;++m){
							string m_string = string.Format("{0:D2}",m);
							represent_datas[event_id].ranking_data[i][k].studied_param[l].get_ability_id[m] = (int)j["22"][i_string][k_string]["46"][l_string]["02"][m_string];
						}
						represent_datas[event_id].ranking_data[i][k].studied_param[l].country_id = (int)j["22"][i_string][k_string]["46"][l_string]["03"];
					}
				}
			}
			//10位以上（最終フェイズ終了後の10位での開催結果）
			int top10_num = ((int)j["23"]["00"]["00"] == -1 ? 0 : j["23"].Count);
			// The final top list uses the ranking row layout without the phase level. A -1 at
			// 23/00/00 marks it empty, and IsFinalRoundCalculateFinished treats an empty list as
			// not yet counted.
			represent_datas[event_id].top10_data = new RepresentAdversary[top10_num];
			for(int i=0;i<top10_num;i++) {
				string i_string = string.Format("{0:D2}", i);
				represent_datas[event_id].top10_data[i].user_id = (int)j["23"][i_string]["00"];
				represent_datas[event_id].top10_data[i].team_name = j["23"][i_string]["01"].ToString();
				represent_datas[event_id].top10_data[i].emblem = (int)j["23"][i_string]["02"];
				represent_datas[event_id].top10_data[i].keyman_player_id = (int)j["23"][i_string]["03"];
				represent_datas[event_id].top10_data[i].order = (int)j["23"][i_string]["04"];
				represent_datas[event_id].top10_data[i].win_count = (int)j["23"][i_string]["05"];
				represent_datas[event_id].top10_data[i].lose_count = (int)j["23"][i_string]["06"];
				represent_datas[event_id].top10_data[i].draw_count = (int)j["23"][i_string]["07"];
				represent_datas[event_id].top10_data[i].win_point = (int)j["23"][i_string]["08"];
				represent_datas[event_id].top10_data[i].goal_difference = (int)j["23"][i_string]["09"];
				represent_datas[event_id].top10_data[i].total_goal_count = (int)j["23"][i_string]["10"];
				int sum = represent_datas[event_id].top10_data[i].win_count+represent_datas[event_id].top10_data[i].lose_count+represent_datas[event_id].top10_data[i].draw_count;
				represent_datas[event_id].top10_data[i].winning_percentage = sum == 0 ? 0 : (int)((float)represent_datas[event_id].top10_data[i].win_count / (float)sum * 100.0f);
				represent_datas[event_id].top10_data[i].keyman_level = (int)j["23"][i_string]["11"];
				represent_datas[event_id].top10_data[i].keyman_skill_1_level = (int)j["23"][i_string]["12"];
				represent_datas[event_id].top10_data[i].keyman_skill_2_level = (int)j["23"][i_string]["13"];
				represent_datas[event_id].top10_data[i].keyman_skill_3_level = (int)j["23"][i_string]["49"];
				if( ((IDictionary)j["23"][i_string]).Contains( "53" ) ) {
					represent_datas[event_id].top10_data[i].keyman_skill_4_level = (int)j["23"][i_string]["53"];
				} else {
					represent_datas[event_id].top10_data[i].keyman_skill_4_level = -1;
				}
				represent_datas[event_id].top10_data[i].keyman_current.shoot = (int)j["23"][i_string]["14"];
				represent_datas[event_id].top10_data[i].keyman_current.dribble = (int)j["23"][i_string]["15"];
				represent_datas[event_id].top10_data[i].keyman_current.pass = (int)j["23"][i_string]["16"];
				represent_datas[event_id].top10_data[i].keyman_current.tackle = (int)j["23"][i_string]["17"];
				represent_datas[event_id].top10_data[i].keyman_current.passcut = (int)j["23"][i_string]["18"];
				represent_datas[event_id].top10_data[i].keyman_current.saving = (int)j["23"][i_string]["19"];
				represent_datas[event_id].top10_data[i].keyman_current.highball = (int)j["23"][i_string]["20"];
				represent_datas[event_id].top10_data[i].keyman_current.pksave = (int)j["23"][i_string]["21"];
				represent_datas[event_id].top10_data[i].keyman_current.feed = (int)j["23"][i_string]["22"];
				represent_datas[event_id].top10_data[i].keyman_current.response = (int)j["23"][i_string]["23"];
				represent_datas[event_id].top10_data[i].keyman_current.stamina = (int)j["23"][i_string]["24"];
				represent_datas[event_id].top10_data[i].keyman_current.power = (int)j["23"][i_string]["25"];
				represent_datas[event_id].top10_data[i].keyman_current.speed = (int)j["23"][i_string]["26"];
				represent_datas[event_id].top10_data[i].keyman_current.offense = (int)j["23"][i_string]["27"];
				represent_datas[event_id].top10_data[i].keyman_current.defence = (int)j["23"][i_string]["28"];
				represent_datas[event_id].top10_data[i].keyman_bonus.shoot = (int)j["23"][i_string]["29"];
				represent_datas[event_id].top10_data[i].keyman_bonus.dribble = (int)j["23"][i_string]["30"];
				represent_datas[event_id].top10_data[i].keyman_bonus.pass = (int)j["23"][i_string]["31"];
				represent_datas[event_id].top10_data[i].keyman_bonus.tackle = (int)j["23"][i_string]["32"];
				represent_datas[event_id].top10_data[i].keyman_bonus.passcut = (int)j["23"][i_string]["33"];
				represent_datas[event_id].top10_data[i].keyman_bonus.saving = (int)j["23"][i_string]["34"];
				represent_datas[event_id].top10_data[i].keyman_bonus.highball = (int)j["23"][i_string]["35"];
				represent_datas[event_id].top10_data[i].keyman_bonus.pksave = (int)j["23"][i_string]["36"];
				represent_datas[event_id].top10_data[i].keyman_bonus.feed = (int)j["23"][i_string]["37"];
				represent_datas[event_id].top10_data[i].keyman_bonus.response = (int)j["23"][i_string]["38"];
				represent_datas[event_id].top10_data[i].keyman_bonus.stamina = (int)j["23"][i_string]["39"];
				represent_datas[event_id].top10_data[i].keyman_bonus.power = (int)j["23"][i_string]["40"];
				represent_datas[event_id].top10_data[i].keyman_bonus.speed = (int)j["23"][i_string]["41"];
				represent_datas[event_id].top10_data[i].keyman_bonus.offense = (int)j["23"][i_string]["42"];
				represent_datas[event_id].top10_data[i].keyman_bonus.defence = (int)j["23"][i_string]["43"];
				represent_datas[event_id].top10_data[i].keyman_skill_1_id = (int)j["23"][i_string]["44"];
				represent_datas[event_id].top10_data[i].keyman_skill_2_id = (int)j["23"][i_string]["45"];
				represent_datas[event_id].top10_data[i].keyman_skill_3_id = (int)j["23"][i_string]["50"];
				if( ((IDictionary)j["23"][i_string]).Contains( "54" ) ) {
					represent_datas[event_id].top10_data[i].keyman_skill_4_id = (int)j["23"][i_string]["54"];
				} else {
					represent_datas[event_id].top10_data[i].keyman_skill_4_id = -1;
				}
				represent_datas[event_id].top10_data[i].studied_count = (int)j["23"][i_string]["47"];
				represent_datas[event_id].top10_data[i].is_studying = (int)j["23"][i_string]["48"];
				represent_datas[event_id].top10_data[i].isBan = ((int)j["23"][i_string]["51"]) == 0 ? false : true;
				represent_datas[event_id].top10_data[i].star_num = ((IDictionary)j["23"][i_string]).Contains("52") ? (int)j["23"][i_string]["52"] : 0;
				// The study-abroad list follows the same empty-text and leading -1 rules as in the
				// ranking rows.
				int num = !String.IsNullOrEmpty(j["23"][i_string]["46"].ToString()) ? j["23"][i_string]["46"].Count : 0;
				if((int)j["23"][i_string]["46"]["00"]["00"] == -1){
					num = 0;
				}
				represent_datas[event_id].top10_data[i].studied_param = new LdbStudyAbroad.StudiedParam[num];
				for(int n=0;n<num;n++){
					string n_string = string.Format("{0:D2}",n);
					represent_datas[event_id].top10_data[i].studied_param[n].club_id = (int)j["23"][i_string]["46"][n_string]["00"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.shoot_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["00"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.dribble_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["01"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.pass_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["02"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.tackle_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["03"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.passcut_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["04"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.saving_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["05"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.highball_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["06"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.pk_save_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["07"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.feed_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["08"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.response_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["09"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.stamina_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["10"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.power_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["11"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.speed_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["12"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.offense_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["13"];
					represent_datas[event_id].top10_data[i].studied_param[n].bonus.defence_bonus = (int)j["23"][i_string]["46"][n_string]["01"]["14"];
					int num2 = !String.IsNullOrEmpty(j["23"][i_string]["46"][n_string]["02"].ToString()) ? j["23"][i_string]["46"][n_string]["02"].Count : 0;
					represent_datas[event_id].top10_data[i].studied_param[n].get_ability_id = new int[num2];
					if((int)j["23"][i_string]["46"][n_string]["02"]["00"] == -1){
						num2 = 0;
					}
					represent_datas[event_id].top10_data[i].studied_param[n].get_ability_id = new int[num2];
					for(int m=0;m<num2;++m){
						string m_string = string.Format("{0:D2}",m);
						represent_datas[event_id].top10_data[i].studied_param[n].get_ability_id[m] = (int)j["23"][i_string]["46"][n_string]["02"][m_string];
					}
					represent_datas[event_id].top10_data[i].studied_param[n].country_id = (int)j["23"][i_string]["46"][n_string]["03"];
				}
			}
			
			// Kept as text like the other times; nothing in this class parses it.
			represent_datas[event_id].next_entry_start_time = j["24"].ToString();
			
			// Key 28 is optional; without it, perfect_win_flag keeps its earlier value.
			if(((IDictionary)j).Contains("28")){
				represent_datas[event_id].perfect_win_flag = 1 == (int)j["28"];
			}
			
		}
	}

	/// <summary>
	/// Join reply: key 00 is an error code stored in join_error, and key 02 is the event id. Only
	/// code 0 changes state: it copies join_req_event_id into joined_event_id and sets the event's
	/// join_status to 1. Because the id comes from join_req_event_id, Join must have run first.
	/// </summary>
	public void ResponseRepresentJoin(LitJson.JsonData j)
	{
		int event_id = getTargetEventId(j, "02");
		
		if( !represent_datas.ContainsKey(event_id) ){
			represent_datas.Add(event_id, new RepresentData());
		}
		//参加時のエラーコードをセットする
		this.join_error = (int)j["00"];
		if(this.join_error == 0){
			//通信成功時のみ参加状態を変える
			joined_event_id = join_req_event_id;
			represent_datas[event_id].join_status = 1;
		}
	}

	/// <summary>
	/// Today's game reply: opponents under 00, own record under 01, today's game count at 02,
	/// current opponent at 03, cost at 04, win rewards at 05, 06 and 08, item stocks at 07, event
	/// id at 10. Opponent rows use their own key numbering, different from ranking rows; for
	/// example, the keyman id is at 04 and the rank at 09.
	/// </summary>
	public void ResponseTodayRepresentGameInfo(LitJson.JsonData j)
	{
		int event_id = getTargetEventId(j, "10");
		
		if( !represent_datas.ContainsKey(event_id) ){
			represent_datas.Add(event_id, new RepresentData());
		}
		
		{	//本日の対戦相手リスト
			int adv_num = j["00"].Count;
			represent_datas[event_id].adversary = new RepresentAdversary[adv_num];
			for(int i=0;i<adv_num;i++) {
				string i_s = string.Format("{0:D2}", i);
				represent_datas[event_id].adversary[i].user_id = (int)j["00"][i_s]["00"];
				represent_datas[event_id].adversary[i].team_name = j["00"][i_s]["01"].ToString();
				represent_datas[event_id].adversary[i].emblem = (int)j["00"][i_s]["02"];
				represent_datas[event_id].adversary[i].keyman_player_id = (int)j["00"][i_s]["04"];
				represent_datas[event_id].adversary[i].order = (int)j["00"][i_s]["09"];
				represent_datas[event_id].adversary[i].win_count = (int)j["00"][i_s]["10"];
				represent_datas[event_id].adversary[i].lose_count = (int)j["00"][i_s]["11"];
				represent_datas[event_id].adversary[i].win_point = (int)j["00"][i_s]["12"];
				represent_datas[event_id].adversary[i].goal_difference = (int)j["00"][i_s]["13"];
				represent_datas[event_id].adversary[i].total_goal_count = (int)j["00"][i_s]["14"];
				// user_level, total_of, total_df, stronghold and last_order come only from this
				// reply.
				represent_datas[event_id].adversary[i].user_level = (int)j["00"][i_s]["15"];
				represent_datas[event_id].adversary[i].draw_count = (int)j["00"][i_s]["16"];
				represent_datas[event_id].adversary[i].keyman_level = (int)j["00"][i_s]["18"];
				// Skill ids sit at 53, 54 and 61, with levels at 19, 20 and 60. The skill 4 id at
				// 65 and level at 64 are optional and default to -1.
				represent_datas[event_id].adversary[i].keyman_skill_1_id = (int)j["00"][i_s]["53"];
				represent_datas[event_id].adversary[i].keyman_skill_2_id = (int)j["00"][i_s]["54"];
				represent_datas[event_id].adversary[i].keyman_skill_1_level = (int)j["00"][i_s]["19"];
				represent_datas[event_id].adversary[i].keyman_skill_2_level = (int)j["00"][i_s]["20"];
				represent_datas[event_id].adversary[i].keyman_skill_3_id = (int)j["00"][i_s]["61"];
				represent_datas[event_id].adversary[i].keyman_skill_3_level = (int)j["00"][i_s]["60"];
				if( ((IDictionary)j["00"][i_s]).Contains( "65" ) ) {
					represent_datas[event_id].adversary[i].keyman_skill_4_id = (int)j["00"][i_s]["65"];
				} else {
					represent_datas[event_id].adversary[i].keyman_skill_4_id = -1;
				}
				if( ((IDictionary)j["00"][i_s]).Contains( "64" ) ) {
					represent_datas[event_id].adversary[i].keyman_skill_4_level = (int)j["00"][i_s]["64"];
				} else {
					represent_datas[event_id].adversary[i].keyman_skill_4_level = -1;
				}
				// Uses the same truncated percentage as the ranking rows, and 0 when no games are
				// counted.
				represent_datas[event_id].adversary[i].winning_percentage = (represent_datas[event_id].adversary[i].win_count + represent_datas[event_id].adversary[i].lose_count + represent_datas[event_id].adversary[i].draw_count) == 0 ? 0 : (int)((float)represent_datas[event_id].adversary[i].win_count / (float)(represent_datas[event_id].adversary[i].win_count + represent_datas[event_id].adversary[i].lose_count + represent_datas[event_id].adversary[i].draw_count) * 100.0f);
				represent_datas[event_id].adversary[i].keyman_current.shoot = (int)j["00"][i_s]["21"];
				represent_datas[event_id].adversary[i].keyman_current.dribble = (int)j["00"][i_s]["22"];
				represent_datas[event_id].adversary[i].keyman_current.pass = (int)j["00"][i_s]["23"];
				represent_datas[event_id].adversary[i].keyman_current.tackle = (int)j["00"][i_s]["24"];
				represent_datas[event_id].adversary[i].keyman_current.passcut = (int)j["00"][i_s]["25"];
				represent_datas[event_id].adversary[i].keyman_current.saving = (int)j["00"][i_s]["26"];
				represent_datas[event_id].adversary[i].keyman_current.highball = (int)j["00"][i_s]["27"];
				represent_datas[event_id].adversary[i].keyman_current.pksave = (int)j["00"][i_s]["28"];
				represent_datas[event_id].adversary[i].keyman_current.feed = (int)j["00"][i_s]["29"];
				represent_datas[event_id].adversary[i].keyman_current.response = (int)j["00"][i_s]["30"];
				represent_datas[event_id].adversary[i].keyman_current.stamina = (int)j["00"][i_s]["31"];
				represent_datas[event_id].adversary[i].keyman_current.power = (int)j["00"][i_s]["32"];
				represent_datas[event_id].adversary[i].keyman_current.speed = (int)j["00"][i_s]["33"];
				represent_datas[event_id].adversary[i].keyman_current.offense = (int)j["00"][i_s]["34"];
				represent_datas[event_id].adversary[i].keyman_current.defence = (int)j["00"][i_s]["35"];
				represent_datas[event_id].adversary[i].keyman_bonus.shoot = (int)j["00"][i_s]["36"];
				represent_datas[event_id].adversary[i].keyman_bonus.dribble = (int)j["00"][i_s]["37"];
				represent_datas[event_id].adversary[i].keyman_bonus.pass = (int)j["00"][i_s]["38"];
				represent_datas[event_id].adversary[i].keyman_bonus.tackle = (int)j["00"][i_s]["39"];
				represent_datas[event_id].adversary[i].keyman_bonus.passcut = (int)j["00"][i_s]["40"];
				represent_datas[event_id].adversary[i].keyman_bonus.saving = (int)j["00"][i_s]["41"];
				represent_datas[event_id].adversary[i].keyman_bonus.highball = (int)j["00"][i_s]["42"];
				represent_datas[event_id].adversary[i].keyman_bonus.pksave = (int)j["00"][i_s]["43"];
				represent_datas[event_id].adversary[i].keyman_bonus.feed = (int)j["00"][i_s]["44"];
				represent_datas[event_id].adversary[i].keyman_bonus.response = (int)j["00"][i_s]["45"];
				represent_datas[event_id].adversary[i].keyman_bonus.stamina = (int)j["00"][i_s]["46"];
				represent_datas[event_id].adversary[i].keyman_bonus.power = (int)j["00"][i_s]["47"];
				represent_datas[event_id].adversary[i].keyman_bonus.speed = (int)j["00"][i_s]["48"];
				represent_datas[event_id].adversary[i].keyman_bonus.offense = (int)j["00"][i_s]["49"];
				represent_datas[event_id].adversary[i].keyman_bonus.defence = (int)j["00"][i_s]["50"];
				represent_datas[event_id].adversary[i].total_of = (int)j["00"][i_s]["51"];
				represent_datas[event_id].adversary[i].total_df = (int)j["00"][i_s]["52"];
				represent_datas[event_id].adversary[i].stronghold = (int)j["00"][i_s]["55"];
				represent_datas[event_id].adversary[i].last_order = (int)j["00"][i_s]["56"];
				represent_datas[event_id].adversary[i].studied_count = (int)j["00"][i_s]["58"];
				represent_datas[event_id].adversary[i].is_studying = (int)j["00"][i_s]["59"];
				represent_datas[event_id].adversary[i].isBan = ((int)j["00"][i_s]["62"]) == 0 ? false : true;
				represent_datas[event_id].adversary[i].star_num = ((IDictionary)j["00"][i_s]).Contains("63") ? (int)j["00"][i_s]["63"] : 0;
				// The study-abroad list is under 57 here and follows the same empty-text and
				// leading -1 rules as the ranking parse.
				int num1 = !String.IsNullOrEmpty(j["00"][i_s]["57"].ToString()) ? j["00"][i_s]["57"].Count : 0;
				if((int)j["00"][i_s]["57"]["00"]["00"] == -1){
					num1 = 0;
				}
				represent_datas[event_id].adversary[i].studied_param = new LdbStudyAbroad.StudiedParam[num1];
				for(int j2=0;j2<num1;j2++){
					string j2_string = string.Format("{0:D2}",j2);
					represent_datas[event_id].adversary[i].studied_param[j2].club_id = (int)j["00"][i_s]["57"][j2_string]["00"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.shoot_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["00"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.dribble_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["01"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.pass_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["02"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.tackle_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["03"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.passcut_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["04"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.saving_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["05"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.highball_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["06"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.pk_save_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["07"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.feed_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["08"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.response_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["09"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.stamina_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["10"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.power_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["11"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.speed_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["12"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.offense_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["13"];
					represent_datas[event_id].adversary[i].studied_param[j2].bonus.defence_bonus = (int)j["00"][i_s]["57"][j2_string]["01"]["14"];
					int num2 = !String.IsNullOrEmpty(j["00"][i_s]["57"][j2_string]["02"].ToString()) ? j["00"][i_s]["57"][j2_string]["02"].Count : 0;
					if((int)j["00"][i_s]["57"][j2_string]["02"]["00"] == -1){
						num2 = 0;
					}
					represent_datas[event_id].adversary[i].studied_param[j2].get_ability_id = new int[num2];
					for(int i2=0;i2<num2; ++i2){
						string i2_s = string.Format("{0:D2}",i2);
						represent_datas[event_id].adversary[i].studied_param[j2].get_ability_id[i2] = (int)j["00"][i_s]["57"][j2_string]["02"][i2_s];
					}
					represent_datas[event_id].adversary[i].studied_param[j2].country_id = (int)j["00"][i_s]["57"][j2_string]["03"];
				}
			}
		}
		
		{	//個人の成績
			represent_datas[event_id].order = (int)j["01"]["00"];
			represent_datas[event_id].win_count = (int)j["01"]["01"];
			represent_datas[event_id].lose_count = (int)j["01"]["02"];
			represent_datas[event_id].draw_count = (int)j["01"]["03"];
			represent_datas[event_id].win_point = (int)j["01"]["04"];
			represent_datas[event_id].goal_difference = (int)j["01"]["05"];
			represent_datas[event_id].total_goal_count = (int)j["01"]["06"];
			// This is computed before the check below. When all three counts are -1 the sum is -3
			// and the result is 33, which the reset block then replaces with 0.
			represent_datas[event_id].winning_percentage = (represent_datas[event_id].win_count + represent_datas[event_id].lose_count + represent_datas[event_id].draw_count) == 0 ? 0 : (int)((float)represent_datas[event_id].win_count / (float)(represent_datas[event_id].win_count + represent_datas[event_id].lose_count + represent_datas[event_id].draw_count) * 100.0f);
			// The server's all -1 record is turned into zeros for every stat, including the
			// percentage computed above.
			if(represent_datas[event_id].win_count == -1 && represent_datas[event_id].lose_count == -1 && represent_datas[event_id].draw_count == -1){
				represent_datas[event_id].win_count = 0;
				represent_datas[event_id].lose_count = 0;
				represent_datas[event_id].draw_count = 0;
				represent_datas[event_id].win_point = 0;
				represent_datas[event_id].goal_difference = 0;
				represent_datas[event_id].total_goal_count = 0;
				represent_datas[event_id].winning_percentage = 0;
			}
			represent_datas[event_id].today_game_count = (int)j["02"];
			// A user id, which GetCurAdversary resolves to a row.
			represent_datas[event_id].cur_adversary = (int)j["03"];
		}
		
		represent_datas[event_id].use_cp = (int)j["04"];

		{ //今回の試合獲得ステータス
			represent_datas[event_id].win_exp = (int)j["05"];
			represent_datas[event_id].win_money = (int)j["06"];
			represent_datas[event_id].tactical_skill_exp = (int)j["08"];
		}
		{ // 獲得アイテムリスト
			// The item list ends at the first entry whose type is -1. Example: types 4, 7, -1 give
			// num 2, so later entries are ignored; with no -1, every entry is kept.
			int num = j["07"].Count;
			for (int i = 0; i < num; i++) {
				string item_index = string.Format ("{0:D2}", i);
				if ((int)j ["07"] [item_index] ["00"] == -1) {
					num = i;
					break;
				}
			}
			represent_datas [event_id].stocks = new LdbGame.Stock[num];
			for (int i = 0; i < num; i++) {
				string item_index = string.Format ("{0:D2}", i);
				represent_datas [event_id].stocks [i].type = (int)j["07"] [item_index] ["00"];
				represent_datas [event_id].stocks [i].param = (int)j["07"] [item_index] ["01"];
				represent_datas [event_id].stocks [i].name = j["07"] [item_index] ["02"].ToString ();
				represent_datas [event_id].stocks [i].num = (int)j["07"] [item_index] ["03"];
				represent_datas [event_id].stocks[i].get_flag = (int)j["07"] [item_index] ["04"];
				// Rates are parsed from the string form of each JSON value.
				represent_datas [event_id].stocks[i].get_rate = float.Parse(j["07"] [item_index] ["05"].ToString());
				represent_datas [event_id].stocks[i].get_rate_sp = float.Parse(j["07"] [item_index] ["06"].ToString());
				represent_datas [event_id].stocks[i].get_rate_assho = float.Parse(j["07"] [item_index] ["07"].ToString());
				// Type 10 entries get a count of 1 whatever count was sent;
				// ResponseRepresentReward does the same for reward data.
				if (represent_datas [event_id].stocks[i].type == 10) {
					represent_datas [event_id].stocks[i].num = 1;
				}
			}
		}
	}

	/// <summary>
	/// The start reply only makes sure a record exists for the event id under key 21; no field is
	/// read.
	/// </summary>
	public void ResponseRepresentStart(LitJson.JsonData j)
	{
		int event_id = getTargetEventId(j, "21");
		
		if( !represent_datas.ContainsKey(event_id) ){
			represent_datas.Add(event_id, new RepresentData());
		}
	}

	/// <summary>
	/// Match-end reply: event id at 12, game_end_flag at 04 (one shared field, not per event) and
	/// the earned win points at 05.
	/// </summary>
	public void ResponseRepresentOver(LitJson.JsonData j)
	{
		int event_id = getTargetEventId(j, "12");
		
		if( !represent_datas.ContainsKey(event_id) ){
			represent_datas.Add(event_id, new RepresentData());
		}
		game_end_flag = (int)j["04"];
		represent_datas[event_id].get_win_point = (int)j["05"];
	}

	public void ResponseRepresentProfile(LitJson.JsonData j)
	{
	}

	/// <summary>
	/// Home page reply. It compares the phase pair stored under HOME_MESSAGE_FLAG_KEY with the
	/// server's current phase (17) and user phase (18). It raises home_message_flag when the phase
	/// advanced or a user phase appeared for the first time, then stores the new pair. Nothing
	/// happens while joined_event_id is -1.
	/// </summary>
	public void ResponseMyPage(LitJson.JsonData j)
	{
		int event_id = joined_event_id;
		if(event_id != -1){
			LdbKeyValue lkv = LDBManager.Instance.GetTable<LdbKeyValue>();
			int last_phase_id = -1;
			int last_user_phase_id = -1;
			string value = lkv.SelectValue(HOME_MESSAGE_FLAG_KEY);
			if(value != lkv.NO_VALUE){
				string[] values = value.Split(new char[]{','});
				// A stored value that is not exactly two parts leaves both at -1, so any phase of
				// 0 or above raises the flag. int.Parse throws on a part that is not a number.
				if(values.Length == 2){
					last_phase_id = int.Parse(values[0]);
					last_user_phase_id = int.Parse(values[1]);
				}
			}
			int phase_id = (int)j["17"];
			// Same 1-based to 0-based rule as user_phase_id, keeping -1 as -1.
			phase_id = phase_id != -1 ? phase_id - 1 : phase_id;	//WebAPIは1～になるので-1してる
			int user_phase_id = (int)j["18"];
			user_phase_id = user_phase_id != -1 ? user_phase_id - 1 : user_phase_id;
			// Only a real user phase overwrites the record, and doing so needs represent_datas to
			// already hold joined_event_id.
			if(user_phase_id != -1){
				represent_datas[event_id].user_phase_id = user_phase_id;
			}
			// Example: stored 1,-1 with server phase 3 (zero-based 2) raises the flag because 1 <
			// 2. Stored 2,-1 with server user phase 1 (zero-based 0) raises it because the user
			// phase went from -1 to 0. Stored 2,0 with phase 2 and user phase 0 leaves it
			// unchanged.
			if(last_phase_id < phase_id || (last_user_phase_id == -1 && user_phase_id >= 0)){
				home_message_flag = true;
			}
			// Saved as phase,user_phase (for example 2,0) even when the flag was not raised, so
			// the next reply compares against these values.
			lkv.ReplaceKeyValue(HOME_MESSAGE_FLAG_KEY, string.Concat(phase_id, ",", user_phase_id));
		}
	}
	#endregion	// 代表戦リザルト
	
	//========================================
	// <<代表戦リクエスト>>
	//========================================
	#region 代表戦リクエスト
	public delegate void OnRepresentJoinFinish(bool is_error);
	/// <summary>
	/// One-shot: _join calls it with the error flag, then clears it.
	/// </summary>
	public OnRepresentJoinFinish onRepresentJoinFinish;
	
	/// <summary>
	/// join_req_event_id must be set before the request, so that ResponseRepresentJoin can copy it
	/// on success.
	/// </summary>
	public void Join(int request_join_event_id)
	{
		//リクエスト用の代表戦IDをセットする
		join_req_event_id = request_join_event_id;
		StartCoroutine( _join(request_join_event_id) );
	}
	
	/// <summary>
	/// Waits one frame per loop until the command finishes. On error, join_req_event_id goes back
	/// to -1 and is_last_error becomes true, and the callback receives that flag. is_last_error is
	/// shared with the other request coroutines, each of which resets it after issuing its command.
	/// </summary>
	private IEnumerator _join(int request_join_event_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRepresentJoin nc = nm.GetCmd<NwCmdRepresentJoin>();
		nc.ExecCmd(request_join_event_id);
		
		// 初期化
		is_last_error = false;
		
		while( !nc.IsFinished() )
		{
			yield return null;
		}
		
		if( nc.IsError() ) {
			// リクエスト時に未参加に戻しておく
			join_req_event_id = -1;
			is_last_error = true;
		}
		
		// 結果生成
		if(onRepresentJoinFinish != null){
			onRepresentJoinFinish( is_last_error );
			onRepresentJoinFinish = null;
		}
	}
	
	/// <summary>
	/// Requests the event data. The callback receives only an error flag; the data itself is read
	/// from represent_datas.
	/// </summary>
	public void EventRepresent(int event_id)
	{
		StartCoroutine( _event_represent(event_id) );
	}
	
	/// <summary>
	/// Uses the same polling and one-shot callback pattern as _join; on error it changes only
	/// is_last_error.
	/// </summary>
	private IEnumerator _event_represent(int event_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdEventRepresent nc = nm.GetCmd<NwCmdEventRepresent>();
		nc.ExecCmd(event_id);
		
		// 初期化
		is_last_error = false;
		
		while( !nc.IsFinished() )
		{
			yield return null;
		}
		
		if( nc.IsError() ) {
			is_last_error = true;
		}
		
		// 結果生成
		if(onEventRepresentFinish != null){
			onEventRepresentFinish( is_last_error );
			onEventRepresentFinish = null;
		}
	}
	
	/// <summary>
	/// Requests today's opponents and record; the callback receives only the error flag.
	/// </summary>
	public void TodayRepresentGameInfo(int event_id)
	{
		StartCoroutine( _today_represent_game_info(event_id) );
	}
	
	/// <summary>
	/// Uses the same polling and one-shot callback pattern as _event_represent, using
	/// onTodayRepresentGameInfoFinish.
	/// </summary>
	private IEnumerator _today_represent_game_info(int event_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTodayRepresentGameInfo nc = nm.GetCmd<NwCmdTodayRepresentGameInfo>();
		nc.ExecCmd(event_id);
		
		// 初期化
		is_last_error = false;
		
		// 通信中処理
		while( !nc.IsFinished() )
		{
			yield return null;
		}
		
		// エラー処理
		if( nc.IsError() ) {
			is_last_error = true;
		}
		
		// 結果生成
		if(onTodayRepresentGameInfoFinish != null){
			onTodayRepresentGameInfoFinish( is_last_error );
			onTodayRepresentGameInfoFinish = null;
		}
	}
	#endregion	// 代表戦リクエスト
	//==========================================================================================
	// <<代表戦実績関係>>
	//==========================================================================================
	#region 代表戦実績
	public class HISTORY_INFO
	{
		/// <summary>
		/// Values match the get_trophy integers: GOLD is 1, SILVER 2 and BRONZE 3 by sequence, and
		/// NONE is 0.
		/// </summary>
		public enum TROPHY_TYPE
		{
			GOLD = 1,
			SILVER,
			BRONZE,
			
			NONE = 0,
		};
		
		/// <summary>
		/// One entry per event in a year. get_trophy is NONE and entry_grade is -1 when the reply
		/// leaves them out.
		/// </summary>
		public class EVENT_INFO
		{
			public int event_id;
			public string name;
			public DateTime start;
			public DateTime end;
			public string last_phase_name;
			public int last_phase_rank;
			public int get_trophy;
			public int entry_grade;
		};
		
		/// <summary>
		/// Year value from the reply. ResponseRepresentHistory drops years at or below its cutoff
		/// and sorts the rest newest first.
		/// </summary>
		public int year;
		public EVENT_INFO[] event_info;
		
		/// <summary>
		/// Counts this year's events whose get_trophy equals the given type. event_info must be
		/// set, as ResponseRepresentHistory does.
		/// </summary>
		public int GetTrophyCount(TROPHY_TYPE trophy_type)
		{
			int total = 0;
			foreach(EVENT_INFO ei in this.event_info){
				if((int)trophy_type == ei.get_trophy){
					++total;
				}
			}
			return total;
		}
		
		/// <summary>
		/// Uses the same match as GetTrophyCount but returns the entries, in event_info order,
		/// instead of a count.
		/// </summary>
		public EVENT_INFO[] GetInfosByTrophyType(TROPHY_TYPE trophy_type)
		{
			List<EVENT_INFO> list_event_info = new List<EVENT_INFO>();
			foreach(EVENT_INFO ei in this.event_info){
				if((int)trophy_type == ei.get_trophy){
					list_event_info.Add(ei);
				}
			}
			return list_event_info.ToArray();
		}
	};
	/// <summary>
	/// Null until a history reply is parsed, an empty array when the reply reports no history, and
	/// otherwise years newest first.
	/// </summary>
	public HISTORY_INFO[] history_infos;

	/// <summary>
	/// Called once after the history command finishes, then cleared.
	/// </summary>
	public System.Action actionGetRepresentHistoryFinish = null;
	
	/// <summary>
	/// Sum of GetTrophyCount over all years, or -1 while history_infos is still null. Example: 2
	/// golds in one year and 1 in another give 3.
	/// </summary>
	public int GetTotalTrophyCount(HISTORY_INFO.TROPHY_TYPE trophy_type)
	{
		if(history_infos == null){
			return -1;
		}
		int total = 0;
		foreach(HISTORY_INFO hi in history_infos){
			int n = hi.GetTrophyCount(trophy_type);
			if(n < 0){
				return -1;
			}
			total += n;
		}
		return total;
	}
	
	/// <summary>
	/// Counts events with the given trophy that were entered at the given grade, or returns -1
	/// before any history is loaded. Entries with no grade in the reply carry -1, so they only
	/// match a grade of -1.
	/// </summary>
	public int GetGradeTrophyCount(HISTORY_INFO.TROPHY_TYPE trophy_type, int grade)
	{
		if(history_infos == null){
			return -1;
		}
		int total = 0;
		foreach(HISTORY_INFO hi in history_infos){
			HISTORY_INFO.EVENT_INFO[] ei_arr = hi.GetInfosByTrophyType(trophy_type);
			foreach(HISTORY_INFO.EVENT_INFO ei in ei_arr){
				if(ei.entry_grade == grade){
					++total;
				}
			}
		}
		return total;
	}
	
	public void GetRepresentHistory(int user_id)
	{
		StartCoroutine(_get_represent_history(user_id));
	}

	/// <summary>
	/// Waits for the history command to finish, then calls the finish action once and clears it. No
	/// error flag is passed, so callers look at history_infos.
	/// </summary>
	private IEnumerator _get_represent_history(int user_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRepresentHistory nc = nm.GetCmd<NwCmdRepresentHistory>();
		nc.ExecCmd(user_id); 
		while( !nc.IsFinished() )
		{
			yield return null;
		}
		if(this.actionGetRepresentHistoryFinish != null)
		{
			this.actionGetRepresentHistoryFinish();
			this.actionGetRepresentHistoryFinish = null;
		}
	}

	/// <summary>
	/// Only an object reply is parsed. When key 00 is greater than 0, key 01 holds years, each with
	/// its event list under 01; otherwise history_infos becomes empty. Any exception is caught and
	/// dropped, leaving history_infos as it was before this reply.
	/// </summary>
	public void ResponseRepresentHistory(LitJson.JsonData j)
	{
		if( j.IsObject == true ) {
			try {
				List<LdbRepresent.HISTORY_INFO> list_hi = new List<LdbRepresent.HISTORY_INFO>();
				if(0 < (int)j["00"]){
					for(int i=0; i<j["01"].Count; ++i) {
						// Year entries use D2 keys, like every other list.
						string year_s = string.Format( "{0:D2}", i );
						LdbRepresent.HISTORY_INFO hi = new LdbRepresent.HISTORY_INFO();
						hi.year = (int)j["01"][year_s]["00"];
						// Years at or below the fixed cutoff are skipped before their events are
						// read.
						if(hi.year <= 2013){
							continue;	//2013年以前は除く
						}
						List<LdbRepresent.HISTORY_INFO.EVENT_INFO> list_ei = new List<LdbRepresent.HISTORY_INFO.EVENT_INFO>();
						
						{
							for(int j2 = 0; j2 < j["01"][year_s]["01"].Count; ++j2) {
								string j2_s = string.Format( "{0:D2}", j2 );
								LdbRepresent.HISTORY_INFO.EVENT_INFO ei = new LdbRepresent.HISTORY_INFO.EVENT_INFO();
								ei.event_id = (int)j["01"][year_s]["01"][j2_s]["00"];
								ei.name = j["01"][year_s]["01"][j2_s]["01"].ToString();
								// Start and end are parsed with DateTime.Parse; a bad string
								// throws and ends the whole parse through the catch below.
								ei.start = DateTime.Parse( j["01"][year_s]["01"][j2_s]["02"].ToString() );
								ei.end = DateTime.Parse( j["01"][year_s]["01"][j2_s]["03"].ToString() );
								ei.last_phase_name = j["01"][year_s]["01"][j2_s]["04"].ToString();
								ei.last_phase_rank = (int)j["01"][year_s]["01"][j2_s]["05"];
								// Trophy and grade keys are optional; the defaults are NONE and
								// -1.
								if(((IDictionary)j ["01"][year_s]["01"][j2_s]).Contains ("06")) {
									ei.get_trophy = (int)j["01"][year_s]["01"][j2_s]["06"];//獲得トロフィー
								}else{
									ei.get_trophy = (int) HISTORY_INFO.TROPHY_TYPE.NONE;
								}
								if(((IDictionary)j ["01"][year_s]["01"][j2_s]).Contains ("07")) {
									ei.entry_grade = (int)j["01"][year_s]["01"][j2_s]["07"];//エントリーしたグレード
								}else{
									ei.entry_grade = -1;
								}
								list_ei.Add(ei);
							}
						}
						//参加順でソート
						list_ei.Sort( (_a, _b) => _b.event_id - _a.event_id );
						// event_info holds the events sorted by event_id descending; for example,
						// ids 12, 15, 13 become 15, 13, 12.
						hi.event_info = list_ei.ToArray();
						
						list_hi.Add(hi);
					}
					// 年でソート
					list_hi.Sort( (_a, _b) => _b.year - _a.year );
					// Years are sorted newest first by the comparison above.
					history_infos = list_hi.ToArray();
				}else{
					history_infos = new LdbRepresent.HISTORY_INFO[0];
				}
			}
			catch(Exception) {
			}
		}
	}	// ResponseRepresentHistory

	// 順位表
	public class RANK_HISTORY
	{
		/// <summary>
		/// One phase of a past ranking: phase id, name, user_status (see RankingStreaningStatus),
		/// border rank and the ranking rows.
		/// </summary>
		public class RANK_INFO
		{
			public int phase_id;
			public string phase_name;
			public int user_status;
			public int border_rank;
			public LdbRepresent.RepresentAdversary[] ranking_data;
		}

		public int event_id;
		/// <summary>
		/// These are the ids given to GetRepresentRank; the reply does not overwrite them.
		/// </summary>
		public int user_id;
		/// <summary>
		/// Filled by ResponseRepresentRank, sorted by phase_id ascending.
		/// </summary>
		public RANK_INFO[] rank_infos;
	}
	/// <summary>
	/// Replaced by GetRepresentRank before each request. ResponseRepresentRank writes rank_infos
	/// into this object, so that call must come first.
	/// </summary>
	public RANK_HISTORY rank_history;

	//コールバック
	public delegate void OnGetRepresentRankFinish();
	/// <summary>
	/// Both callbacks fire after the rank command finishes, this one first, and each is cleared
	/// after its call.
	/// </summary>
	public OnGetRepresentRankFinish onGetRepresentRankFinish;
	
	//コールバック
	public System.Action actionGetRepresentRankFinish = null;

	public void GetRepresentRank(int event_id, int user_id)
	{
		// A new rank_history holding the requested ids is in place before the request starts.
		rank_history = new RANK_HISTORY();
		rank_history.event_id = event_id;
		rank_history.user_id = user_id;
		StartCoroutine(_get_represent_rank(event_id, user_id));
	}
	
	private IEnumerator _get_represent_rank(int event_id, int user_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRepresentRank nc = nm.GetCmd<NwCmdRepresentRank>();
		nc.ExecCmd(event_id, user_id); 
		while( !nc.IsFinished() )
		{
			yield return null;
		}
		if(this.onGetRepresentRankFinish != null)
		{
			this.onGetRepresentRankFinish();
			this.onGetRepresentRankFinish = null;
		}
		if(this.actionGetRepresentRankFinish != null)
		{
			this.actionGetRepresentRankFinish();
			this.actionGetRepresentRankFinish = null;
		}
	}
	
	/// <summary>
	/// Rank reply: key 00 holds phases, each with rows under 04 in the ranking row layout. Unlike
	/// ResponseEventRepresent, keys 52, 53 and 54 are required here. Any exception is caught, and
	/// rank_infos keeps its previous value.
	/// </summary>
	public void ResponseRepresentRank(LitJson.JsonData j)
	{
		if( j.IsObject == true ) {
			try {
				List<LdbRepresent.RANK_HISTORY.RANK_INFO> list_ri = new List<RANK_HISTORY.RANK_INFO>();
				// Phase entries are read in reply order and sorted after parsing.
				for(int i=0; i<j["00"].Count; ++i)
				{
					string phase_s = string.Format( "{0:D2}", i );
					LdbRepresent.RANK_HISTORY.RANK_INFO ri = new LdbRepresent.RANK_HISTORY.RANK_INFO();
					ri.phase_id = (int)j["00"][phase_s]["00"];
					ri.phase_name = j["00"][phase_s]["01"].ToString();
					ri.user_status = (int)j["00"][phase_s]["02"];
					ri.border_rank = (int)j["00"][phase_s]["03"];
					
					// The row count for this phase is the key count under 04.
					int num = j["00"][phase_s]["04"].Count;
					ri.ranking_data = new LdbRepresent.RepresentAdversary[num];
					for(int j2=0; j2<num; ++j2){
						string j2_s = string.Format( "{0:D2}", j2 );
						LdbRepresent.RepresentAdversary ranking_data = new LdbRepresent.RepresentAdversary();
						ranking_data.user_id = (int)j ["00"][phase_s]["04"][j2_s]["00"];
						ranking_data.team_name = j ["00"][phase_s]["04"][j2_s]["01"].ToString();
						ranking_data.emblem = (int)j ["00"][phase_s]["04"][j2_s]["02"];
						ranking_data.keyman_player_id = (int)j ["00"][phase_s]["04"][j2_s]["03"];
						ranking_data.order = (int)j ["00"][phase_s]["04"][j2_s]["04"];
						ranking_data.win_count = (int)j ["00"][phase_s]["04"][j2_s]["05"];
						ranking_data.lose_count = (int)j ["00"][phase_s]["04"][j2_s]["06"];
						ranking_data.draw_count = (int)j ["00"][phase_s]["04"][j2_s]["07"];
						ranking_data.win_point = (int)j ["00"][phase_s]["04"][j2_s]["08"];
						ranking_data.goal_difference = (int)j ["00"][phase_s]["04"][j2_s]["09"];
						ranking_data.total_goal_count = (int)j ["00"][phase_s]["04"][j2_s]["10"];
						int sum = ranking_data.win_count + ranking_data.lose_count + ranking_data.draw_count;
						// Uses the same truncated percentage, and 0 when no games are counted.
						ranking_data.winning_percentage = (sum != 0) ? ((int)((float)ranking_data.win_count / (float)sum * 100.0f)) : 0;
						ranking_data.keyman_level = (int)j ["00"][phase_s]["04"][j2_s]["11"];
						ranking_data.keyman_skill_1_level = (int)j ["00"][phase_s]["04"][j2_s]["12"];
						ranking_data.keyman_skill_2_level = (int)j ["00"][phase_s]["04"][j2_s]["13"];
						ranking_data.keyman_skill_3_level = (int)j ["00"][phase_s]["04"][j2_s]["49"];
						ranking_data.keyman_skill_4_level = (int)j ["00"][phase_s]["04"][j2_s]["53"];
						ranking_data.keyman_current.shoot = (int)j ["00"][phase_s]["04"][j2_s]["14"];
						ranking_data.keyman_current.dribble = (int)j ["00"][phase_s]["04"][j2_s]["15"];
						ranking_data.keyman_current.pass = (int)j ["00"][phase_s]["04"][j2_s]["16"];
						ranking_data.keyman_current.tackle = (int)j ["00"][phase_s]["04"][j2_s]["17"];
						ranking_data.keyman_current.passcut = (int)j ["00"][phase_s]["04"][j2_s]["18"];
						ranking_data.keyman_current.saving = (int)j ["00"][phase_s]["04"][j2_s]["19"];
						ranking_data.keyman_current.highball = (int)j ["00"][phase_s]["04"][j2_s]["20"];
						ranking_data.keyman_current.pksave = (int)j ["00"][phase_s]["04"][j2_s]["21"];
						ranking_data.keyman_current.feed = (int)j ["00"][phase_s]["04"][j2_s]["22"];
						ranking_data.keyman_current.response = (int)j ["00"][phase_s]["04"][j2_s]["23"];
						ranking_data.keyman_current.stamina = (int)j ["00"][phase_s]["04"][j2_s]["24"];
						ranking_data.keyman_current.power = (int)j ["00"][phase_s]["04"][j2_s]["25"];
						ranking_data.keyman_current.speed = (int)j ["00"][phase_s]["04"][j2_s]["26"];
						ranking_data.keyman_current.offense = (int)j ["00"][phase_s]["04"][j2_s]["27"];
						ranking_data.keyman_current.defence = (int)j ["00"][phase_s]["04"][j2_s]["28"];
						ranking_data.keyman_bonus.shoot = (int)j ["00"][phase_s]["04"][j2_s]["29"];
						ranking_data.keyman_bonus.dribble = (int)j ["00"][phase_s]["04"][j2_s]["30"];
						ranking_data.keyman_bonus.pass = (int)j ["00"][phase_s]["04"][j2_s]["31"];
						ranking_data.keyman_bonus.tackle = (int)j ["00"][phase_s]["04"][j2_s]["32"];
						ranking_data.keyman_bonus.passcut = (int)j ["00"][phase_s]["04"][j2_s]["33"];
						ranking_data.keyman_bonus.saving = (int)j ["00"][phase_s]["04"][j2_s]["34"];
						ranking_data.keyman_bonus.highball = (int)j ["00"][phase_s]["04"][j2_s]["35"];
						ranking_data.keyman_bonus.pksave = (int)j ["00"][phase_s]["04"][j2_s]["36"];
						ranking_data.keyman_bonus.feed = (int)j ["00"][phase_s]["04"][j2_s]["37"];
						ranking_data.keyman_bonus.response = (int)j ["00"][phase_s]["04"][j2_s]["38"];
						ranking_data.keyman_bonus.stamina = (int)j ["00"][phase_s]["04"][j2_s]["39"];
						ranking_data.keyman_bonus.power = (int)j ["00"][phase_s]["04"][j2_s]["40"];
						ranking_data.keyman_bonus.speed = (int)j ["00"][phase_s]["04"][j2_s]["41"];
						ranking_data.keyman_bonus.offense = (int)j ["00"][phase_s]["04"][j2_s]["42"];
						ranking_data.keyman_bonus.defence = (int)j ["00"][phase_s]["04"][j2_s]["43"];
						ranking_data.keyman_skill_1_id = (int)j ["00"][phase_s]["04"][j2_s]["44"];
						ranking_data.keyman_skill_2_id = (int)j ["00"][phase_s]["04"][j2_s]["45"];
						ranking_data.keyman_skill_3_id = (int)j ["00"][phase_s]["04"][j2_s]["50"];
						ranking_data.keyman_skill_4_id = (int)j ["00"][phase_s]["04"][j2_s]["54"];
						ranking_data.studied_count = (int)j ["00"][phase_s]["04"][j2_s]["47"];
						ranking_data.is_studying = (int)j ["00"][phase_s]["04"][j2_s]["48"];
						ranking_data.isBan = ((int)j ["00"][phase_s]["04"][j2_s]["51"]) == 0 ? false : true;
						ranking_data.star_num = (int)j ["00"][phase_s]["04"][j2_s]["52"];
						{
							int num1 = !String.IsNullOrEmpty(j ["00"][phase_s]["04"][j2_s]["46"].ToString()) ? j["00"][phase_s]["04"][j2_s]["46"].Count : 0;
							// The sentinel is only read when the list has entries, so an empty
							// list is accepted without a 46/00 path.
							if(0 < num1 && (int)j["00"][phase_s]["04"][j2_s]["46"]["00"]["00"] == -1){
								num1 = 0;
							}
							ranking_data.studied_param = new LdbStudyAbroad.StudiedParam[num1];
							for(int j3=0;j3<num1;j3++){
								string j3_string = string.Format("{0:D2}",j3);
								ranking_data.studied_param[j3].club_id = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["00"];
								ranking_data.studied_param[j3].bonus.shoot_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["00"];
								ranking_data.studied_param[j3].bonus.dribble_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["01"];
								ranking_data.studied_param[j3].bonus.pass_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["02"];
								ranking_data.studied_param[j3].bonus.tackle_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["03"];
								ranking_data.studied_param[j3].bonus.passcut_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["04"];
								ranking_data.studied_param[j3].bonus.saving_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["05"];
								ranking_data.studied_param[j3].bonus.highball_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["06"];
								ranking_data.studied_param[j3].bonus.pk_save_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["07"];
								ranking_data.studied_param[j3].bonus.feed_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["08"];
								ranking_data.studied_param[j3].bonus.response_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["09"];
								ranking_data.studied_param[j3].bonus.stamina_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["10"];
								ranking_data.studied_param[j3].bonus.power_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["11"];
								ranking_data.studied_param[j3].bonus.speed_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["12"];
								ranking_data.studied_param[j3].bonus.offense_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["13"];
								ranking_data.studied_param[j3].bonus.defence_bonus = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["01"]["14"];
								int num2 = !String.IsNullOrEmpty(j["00"][phase_s]["04"][j2_s]["46"][j3_string]["02"].ToString()) ? j["00"][phase_s]["04"][j2_s]["46"][j3_string]["02"].Count : 0;
								if((int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["02"]["00"] == -1){
									num2 = 0;
								}
								ranking_data.studied_param[j3].get_ability_id = new int[num2];
								for(int j4=0;j4<num2;++j4){
									string j4_string = string.Format("{0:D2}",j4);
									ranking_data.studied_param[j3].get_ability_id[j4] = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["02"][j4_string];
								}
								ranking_data.studied_param[j3].country_id = (int)j["00"][phase_s]["04"][j2_s]["46"][j3_string]["03"];
							}
						}
						// The row was built as a local struct and is copied into the array here;
						// changes made after this line would not reach the array.
						ri.ranking_data[j2] = ranking_data;
					}

					list_ri.Add(ri);
				}
				// フェイズ順でソート
				list_ri.Sort( (_a, _b) => _a.phase_id - _b.phase_id);
				
				// Phases end up ordered by phase_id ascending, whatever order the reply used.
				rank_history.rank_infos = list_ri.ToArray();
			}
			catch(Exception) {
			}
		}
	}	// ResponseRepresentRank

	//現在の対戦相手データを取得する
	public LdbRepresent.RepresentAdversary GetCurAdversary(int event_id)
	{
		// Looks up the current opponent for the stored phase_id, which needs both an event reply
		// and a today's game reply for this id.
		return SearchAdversary(event_id, represent_datas[event_id].cur_adversary, represent_datas[event_id].phase_id);
	}

	//対戦相手データを探す
	public LdbRepresent.RepresentAdversary SearchAdversary(int event_id, int user_id, int phase_id)
	{
		// A user_id of -1 in the returned value marks no match.
		RepresentAdversary adv = new RepresentAdversary();
		adv.user_id = -1;
		// When phase_id indexes a ranking phase, the row comes from that phase's table; otherwise,
		// including when the table is empty, the search uses today's opponent list. Example: with
		// ranking_data of length 0, every lookup goes to adversary.
		if(phase_id < represent_datas[event_id].ranking_data.Length){
			foreach(LdbRepresent.RepresentAdversary ra in represent_datas[event_id].ranking_data[phase_id]){
				if(user_id == ra.user_id){
					adv = ra;
					break;
				}
			}
		}else{
			foreach(LdbRepresent.RepresentAdversary ra in represent_datas[event_id].adversary){
				if(user_id == ra.user_id){
					adv = ra;
					break;
				}
			}
		}
		return adv;
	}
	#endregion	// 代表戦実績
	//========================================
	// <<代表戦報酬>>
	//========================================
	#region 代表戦報酬

	//報酬情報
	public struct RepresentReward
	{
		/// <summary>
		/// Reward items for one rank band.
		/// </summary>
		public RewardData[] reward_data;
		/// <summary>
		/// Inclusive band bounds, where order_high is the smaller rank number; a band of 2 and 3
		/// covers ranks 2 and 3.
		/// </summary>
		public int order_high, order_low;
	}
	//アイテム情報
	public struct RewardData
	{
		public int type, param;
		public string name;
		public int num;
	}
	
	//フェイズに結びついている報酬グループ保持構造体
	public class RepresentRewards
	{
		/// <summary>
		/// GetGroupReward matches groups by this id.
		/// </summary>
		public int event_id;
		/// <summary>
		/// The index is the zero-based phase; ResponseRepresentReward fills index 0 from reply key
		/// 01.
		/// </summary>
		public List<RepresentReward>[] rewards;	//フェイズごとにリスト
	}
	
	//代表戦報酬
	public void GetRepresentReward(System.Action on_finish)
	{
		// on_finish runs after the request, or right away when no reward group id is found.
		StartCoroutine(_get_represent_reward(on_finish));
	}
	
	private IEnumerator _get_represent_reward(System.Action on_finish)
	{
		int group_id = -1;
		
		//イベント情報から報酬グループIDを取得
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		// The reward group id is param_3 of the 代表戦 event from SearchEvent. If the returned event
		// has another type, the request is skipped but on_finish still runs.
		LdbEvent.EventInfo e_info = le.SearchEvent(LdbEvent.Event_Type.Daihyo);
		if(e_info.type == LdbEvent.Event_Type.Daihyo)
		{
			group_id = e_info.param_3;
		}
		
		if(group_id != -1)
		{
			NetworkManager nm = NetworkManager.Instance;
			NwCmdRepresentReward nc = nm.GetCmd<NwCmdRepresentReward>();
			nc.ExecCmd(group_id); 
			while( !nc.IsFinished() )
			{
				yield return null;
			}
		}
		// on_finish runs whether or not a request was made; setting the parameter to null only
		// affects this coroutine's copy.
		if(on_finish != null)
		{
			on_finish();
			on_finish = null;
		}
	}
	
	/// <summary>
	/// Reward reply: key 00 holds groups, each with an event id at 00 and phases under 01.
	/// list_rewards is replaced before parsing, so an exception partway leaves only the groups
	/// added so far, and the catch drops the exception.
	/// </summary>
	public void ResponseRepresentReward(LitJson.JsonData j)
	{
		if(j.IsObject == true)
		{
			try{
			// The group count is the key count of 00; each group becomes one RepresentRewards.
			int group_num = j["00"].Count;
			list_rewards = new List<RepresentRewards>();
			for(int i=0;i<group_num;i++)
			{
				string i_s = string.Format("{0:D2}", i);
				LdbRepresent.RepresentRewards rp = new LdbRepresent.RepresentRewards();
				rp.event_id = (int)j["00"][i_s]["00"];
				
				int phase_num = j["00"][i_s]["01"].Count;
				List<LdbRepresent.RepresentReward>[] pl = new List<LdbRepresent.RepresentReward>[phase_num];
				
				// Phase keys start at 01, so the entry at key p goes to index p-1. Example: with
				// two phases, keys 01 and 02 fill pl[0] and pl[1], and key 00 is not read.
				for(int p=1; p <= phase_num; ++p)
				{
					string p_s = string.Format("{0:D2}", p);
					// Each entry under the phase is a rank band, with bounds at 00 and 01 and
					// items at 02.
					int winning_percentage_num = j["00"][i_s]["01"][p_s].Count;
					pl[p-1] = new List<LdbRepresent.RepresentReward>();
					for(int w=0;w<winning_percentage_num;w++){
						LdbRepresent.RepresentReward rr = new RepresentReward();
						string w_str = string.Format("{0:D2}",w);
						rr.order_high = (int)j["00"][i_s]["01"][p_s][w_str]["00"];
						rr.order_low = (int)j["00"][i_s]["01"][p_s][w_str]["01"];
						
						int reward_data_num = j["00"][i_s]["01"][p_s][w_str]["02"].Count;
						rr.reward_data = new LdbRepresent.RewardData[reward_data_num];
						for(int d=0;d<reward_data_num;d++){
							string data_str = string.Format("{0:D2}",d);
							rr.reward_data[d].type = (int)j["00"][i_s]["01"][p_s][w_str]["02"][data_str]["00"];
							rr.reward_data[d].param = (int)j["00"][i_s]["01"][p_s][w_str]["02"][data_str]["01"];
							rr.reward_data[d].name = j["00"][i_s]["01"][p_s][w_str]["02"][data_str]["02"].ToString();
							rr.reward_data[d].num = (int)j["00"][i_s]["01"][p_s][w_str]["02"][data_str]["03"];
							
							// Type 10 items get a count of 1 whatever was sent, as in today's game
							// stocks.
							if(rr.reward_data[d].type == 10)
							{
								rr.reward_data[d].num = 1;
							}
						}
						
						pl[p-1].Add(rr);
					}
				}
				rp.rewards = pl;
				
				list_rewards.Add(rp);
			}
			}catch(Exception) {
			}
		}
	}
	
	//順位に対応する報酬を探す
	public LdbRepresent.RepresentReward SearchReward(int event_id, int _order) {
		
		// Bounds of -1 mark that no band was found.
		RepresentReward rep = new RepresentReward();
		rep.order_high = rep.order_low = -1;
		LdbRepresent.RepresentRewards rg = GetGroupReward( event_id );
		if(rg != null)
		{
			// The phase index is user_phase_id when set, otherwise GetPhaseId. The first band with
			// order_high <= order <= order_low wins. Example: bands 1-1, 2-3 and 4-10 with order 3
			// give 2-3, while order 11 gives the -1 band. list_rewards must be loaded, because
			// GetGroupReward searches it.
			foreach(LdbRepresent.RepresentReward rew in rg.rewards[(represent_datas[event_id].user_phase_id == -1 ? GetPhaseId(event_id) : represent_datas[event_id].user_phase_id)]){
				if(rew.order_high <= _order && _order <= rew.order_low){
					rep = rew;
					break;
				}
			}
		}
		return rep;
	}
	
	//現在の報酬を探す
	public LdbRepresent.RepresentReward GetCurrentReward(int event_id) {
		// Uses the player's own rank from today's game info.
		return SearchReward(event_id, represent_datas[event_id].order);
	}
	
	//次の報酬を探す
	public LdbRepresent.RepresentReward GetNextReward(int event_id) {
		LdbRepresent.RepresentReward rep = GetCurrentReward(event_id);
		// Looks up the rank just above the current band's best. Example: current band 4-10 gives
		// rank 3, which finds band 2-3. If the current band was not found, order_high of -1 leads
		// to rank -2 and no band.
		return SearchReward(event_id, rep.order_high - 1);
	}
	
	//代表戦指定フェイズの報酬表情報を取得する
	public LdbRepresent.RepresentReward[] GetRewards(int event_id, int _phase_id) {
		LdbRepresent.RepresentReward[] rr = new RepresentReward[0];
		LdbRepresent.RepresentRewards rg = GetGroupReward(event_id);
		// An out-of-range phase or a missing group gives an empty array rather than an exception.
		if(rg != null && 0 <= _phase_id && _phase_id < rg.rewards.Length){
			rr = rg.rewards[_phase_id].ToArray();
		}
		return rr;
	}
	
	//代表戦指定フェイズの報酬表の数を取得する
	public int GetRewardPhaseCount(int event_id){
		LdbRepresent.RepresentRewards rg = GetGroupReward(event_id);
		// Returns 0 when no group matches the event.
		return rg != null ? rg.rewards.Length : 0;
	}
	
	//イベントIDに対応する報酬グループを取得する
	private LdbRepresent.RepresentRewards GetGroupReward(int event_id){
		// Returns the first group with this event id, or null; list_rewards must not be null.
		return list_rewards.Find(new System.Predicate<RepresentRewards>(delegate(RepresentRewards rew){
			return rew.event_id == event_id;
		}));
	}
	#endregion	// 代表戦報酬
	//========================================
	// <<代表戦補助関数>>
	//========================================
	#region 代表戦補助関数
	
	//次のフェイズに入ったかを取得する
	public bool IsStartNewPhase(int event_id){
		// Finds the latest phase whose start is not after the current time and compares it with
		// the stored phase_id. Example: phases starting on days 1, 8 and 15 with now on day 10
		// give 1; with phase_id 0 the result is true. Before every start the loop ends at -1,
		// which is taken as phase 0.
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		DateTime t = lu.GetNow();
		
		int i=represent_datas[event_id].phases.Length-1;
		for(;0<=i;--i){
			if(DateTime.Parse(represent_datas[event_id].phases[i].start_time) <= t){
				break;
			}
		}
		if(i < 0){ //例外では？本来このような状態にはならない
			i = 0;	//参加は未来からになる
		}
		return i != represent_datas[event_id].phase_id;
	}
	
	//終わったかどうかの判定
	public bool IsFinishPhase(int event_id)
	{
		// Finds the first phase whose end is not before now. If every phase has ended, i equals
		// phases.Length, so any phase_id inside phases differs from it and the result is true.
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		DateTime t = lu.GetNow();
		
		int i=0;
		for(;i<represent_datas[event_id].phases.Length;++i){
			if(DateTime.Parse(represent_datas[event_id].phases[i].end_time) >= t){
				break;
			}
		}
		return i != represent_datas[event_id].phase_id;
	}
	
	//参加しているフェイズIDを取得、0始まり
	public int GetPhaseId(int event_id)
	{
		// Returns the stored phase_id when it indexes phases; otherwise it returns the phase that
		// the current time falls in.
		if(0 <= represent_datas[event_id].phase_id && represent_datas[event_id].phase_id < represent_datas[event_id].phases.Length){
			return represent_datas[event_id].phase_id;
		}
		//適当な値が入っている場合は現在参加しているべき位置を返すように
		return GetCurrentPhaseId(event_id);
	}
	
	//「参加しているべきフェイズ」を取得
	//NOTE: represent_datasが巨大なのでとりあえず数値が欲しい部分だけ計算するよう切り出します.
	public int GetCurrentPhaseId(int event_id) {
		// Uses a strict start < now, unlike the <= in IsStartNewPhase, so at the exact start
		// instant this still returns the earlier phase. Before every start, or with no phases, it
		// returns 0.
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		var phases  = represent_datas[event_id].phases;
		for (int i = phases.Length-1; 0 <= i; --i) {
			if (DateTime.Parse(phases[i].start_time) < now) {
				return i;
			}
		}
		return 0;
	}
	
	//エントリーの期間かどうか
	public bool IsEntryTime(int event_id)
	{
		// Missing times mean there is no entry window; otherwise both ends are inclusive.
		if(String.IsNullOrEmpty(represent_datas[event_id].entry_start_time) || String.IsNullOrEmpty(represent_datas[event_id].entry_end_time))
		{
			return false;
		}
		DateTime start = DateTime.Parse(represent_datas[event_id].entry_start_time);
		DateTime end = DateTime.Parse(represent_datas[event_id].entry_end_time);
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();

		return start <= now && now <= end;
	}
	
	public bool IsEntryTime()
	{
		//イベント情報から代表戦IDを取得
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		// Uses the event that SearchEvent returns; its id must already have a record in
		// represent_datas, or the index throws.
		LdbEvent.EventInfo e_info = le.SearchEvent(LdbEvent.Event_Type.Daihyo);
		
		if( (e_info.type != LdbEvent.Event_Type.Daihyo) || String.IsNullOrEmpty(represent_datas[e_info.event_id].entry_start_time) || String.IsNullOrEmpty(represent_datas[e_info.event_id].entry_end_time))
		{
			return false;
		}
		DateTime start = DateTime.Parse(represent_datas[e_info.event_id].entry_start_time);
		DateTime end = DateTime.Parse(represent_datas[e_info.event_id].entry_end_time);
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();

		return start <= now && now <= end;
	}
	//全体戦の最終フェイズ集計フラグ
	public bool IsFinalRoundCalculateFinished(int event_id)
	{
		// True only after the last phase's end and once the final top list has rows. Example: with
		// now past the end but top10_data empty, the result is false; an empty end text also gives
		// false.
		if(String.IsNullOrEmpty(represent_datas[event_id].phases[represent_datas[event_id].phases.Length-1].end_time))
		{
			return false;
		}
		DateTime last_end = DateTime.Parse(represent_datas[event_id].phases[represent_datas[event_id].phases.Length-1].end_time);
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		return now > last_end && represent_datas[event_id].top10_data.Length > 0;
	}
	
	public bool IsFinalRoundCalculateFinished()
	{
		//イベント情報から代表戦IDを取得
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		// Applies the same test to the event SearchEvent returns, and gives false when that event
		// is not a 代表戦 event.
		LdbEvent.EventInfo e_info = le.SearchEvent(LdbEvent.Event_Type.Daihyo);
		
		if( (e_info.type != LdbEvent.Event_Type.Daihyo) || String.IsNullOrEmpty(represent_datas[e_info.event_id].phases[represent_datas[e_info.event_id].phases.Length-1].end_time))
		{
			return false;
		}
		DateTime last_end = DateTime.Parse(represent_datas[e_info.event_id].phases[represent_datas[e_info.event_id].phases.Length-1].end_time);
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		return now > last_end && represent_datas[e_info.event_id].top10_data.Length > 0;
	}
	
	//いずれかのフェイズの開催期間中かどうか
	public bool IsRoundTime(int event_id)
	{
		// Phases with a missing start or end are skipped. The result is true when now lies within
		// any phase, both ends inclusive, so the gaps between phases give false.
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		foreach(LdbRepresent.RepresentPhase phase in represent_datas[event_id].phases){
			if(String.IsNullOrEmpty(phase.start_time) || String.IsNullOrEmpty(phase.end_time)){
				continue;
			}
			DateTime start = DateTime.Parse(phase.start_time);
			DateTime end = DateTime.Parse(phase.end_time);
			if(start <= now && now <= end){
				return true;
			}
		}
		return false;
	}
	#endregion	// 代表戦補助関数
}	// class
