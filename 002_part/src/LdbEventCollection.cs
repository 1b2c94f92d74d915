/*
 * Keeps the client-side state of an item collection event. ResponseEventCollection fills the
 * fields and reward arrays from a server JSON reply, and _network_event_collection sends the
 * request and then fires a one-shot callback. CheckFeverTime draws fever time,
 * UpdateFeverTimeRecord saves it to a one-row SQLite table, and SelectFeverTimeRecord reloads it.
 * IsFeverTime compares the saved end time with the user's clock. CalcGetItemCount totals a match's
 * dropped items and reads the is_fever_time_game flag that SetupFeverTimeGame sets. Area, stage
 * and special-player data come from LdbMyPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// イベントアイテムコレクション情報
/// </summary>
public class LdbEventCollection : LDBTableBase
{
	/// <summary>
	/// ランキング報酬
	/// </summary>
	public struct CollectionRankingReward
	{
		public int rank_1; //! 順位1
		public int rank_2; //! 順位2
		
		public int reward_id; //! ID(管理用)
		public int reward_type_1; //! 報酬タイプ1
		public int reward_param_1; //! 報酬パラメータ1
		public string reward_name_1;	//! 報酬名称1
		public int reward_num_1; //! 報酬数1
		
		public int reward_type_2; //! 報酬タイプ2
		public int reward_param_2; //! 報酬パラメータ2
		public string reward_name_2;	//! 報酬名称2
		public int reward_num_2; //! 報酬数2
	}
	
	/// <summary>
	/// 累計報酬
	/// </summary>
	public struct CollectionTotalReward
	{
		/// <summary>
		/// A total of 0 means this reward is judged by bonus points rather than by item count, as
		/// the field's own note says; ResponseEventCollection never sets is_complete.
		/// </summary>
		public int total; //! 累計所持数(0の時はボーナスポイントで判定)
		
		public int reward_type; //! 報酬タイプ
		public int reward_param;	//! 報酬パラメータ
		public string reward_name; //! 報酬名称
		public int reward_num;	//! 報酬数
		
		public string detail_message; //! 獲得時メッセージ
		public bool is_complete;	//! 獲得済みフラグ
	}
	
	/// <summary>
	/// ランキングコールバック
	/// </summary>
	public delegate void OnFinishNetworkEventCollection();
	
	public int banner_id;	//! バナーID
	public int item_id;	//! アイテムID
	public string item_name;	//! アイテム名称
	public int icon_id;	//! アイコンID
	public int item_num;	//! アイテム所持数
	public int event_ranking;	//! イベントランキング
	public int up_ranking;	//! 前回のランキング
	public int up_num;	//! 前回のアイテム所持数
	public int detail_banner_id;	//! 詳細バナーID
	public string detail_message;	//! 詳細メッセージ
	public string detail_message_2;	//! 詳細メッセージ2
	public string detail_message_3; //! 詳細メッセージ3
	public CollectionRankingReward[] collection_ranking_reward;	//! 順位報酬情報
	public CollectionTotalReward[] collection_total_reward;	//! 累計報酬情報
	public DateTime start_fever_time;	//! フィーバータイム開始時間
	public DateTime end_fever_time;	//! フィーバータイム終了時間
	public string assetbundle_supporter_filename = "event_model_";	//! サポーター用アセットバンドル名
	public int assetbundle_supporter_version = 1;	//! サポーター用アセットバンドルのバージョン
	public string supporter_anim_name = "S_32_Success_01_a_Loop_SP";	//! サポーターアニメーション名
	public int supporter_anim_frame = 1;	//! サポーター選手のアニメフレーム
	private int fever_time_rate;	//! フィーバータイム発生率
	private int fever_time_rate_sp;	//! Tpが減っている時のフィーバータイム発生率
	private double fever_time_minutes;	//! フィーバータイム継続分数
	public bool fever_time_effect;	//! フィーバータイム演出中フラグ
	public bool is_fever_time_game; //! フィーバータイム試合フラグ
	public int fever_time_bonus_rate;	//! フィーバータイムボーナス率
	public int supporter_player_id;	//! サポーター選手のプレイヤーID
	public int result_banner_1;	//! 初回成功結果バナーID
	public int result_banner_2;	//! 2回目以降成功結果バナーID

	/// <summary>
	/// Holds item_num from before the latest ResponseEventCollection, so the gain from one reply is
	/// item_num minus this value.
	/// </summary>
	public int before_item_num;	//! 前回のアイテム所持数
	public int get_item_num;	//! 試合でゲットしたアイテム数
	public float special_param_rate;	//! 特殊選手効果値
	/// <summary>
	/// special_param_rate is stored as a fraction: a server value of 150 becomes 1.5.
	/// </summary>
	public int special_condition_up;	//! 特殊選手獲得条件上昇倍率
	
	/// <summary>
	/// The callback runs at most once per assignment, because _network_event_collection clears it
	/// after invoking it.
	/// </summary>
	public OnFinishNetworkEventCollection onFinishNetworkEventCollection;	//! 通信終了時コールバック
	
	/// <summary>
	/// Initialize and CreateTable share this schema: one row keyed by user_id, with both fever
	/// times stored as text.
	/// </summary>
	private string query_column = "user_id INTEGER PRIMARY KEY,start_fever_time TEXT,end_fever_time TEXT";
	
	/// <summary>
	/// エリアIDを取得する
	/// </summary>
	public int area_id {
		// Uses the current collection area from LdbMyPage, not the area of the match in LdbGame.
		get {
			LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
			return mypage.GetCollectionAreaId();
		}
	}
	
	/// <summary>
	/// ステージ数を取得
	/// </summary>
	/// <returns>The stage number.</returns>
	public int GetStageNum()
	{
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		return mypage.GetCollectionStageNum();
	}
	
	/// <summary>
	/// ステージIDを取得
	/// </summary>
	/// <returns>The stage identifier.</returns>
	/// <param name="_grade">_grade.</param>
	public int GetStageId(int _grade)
	{
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		return mypage.GetCollectionStageId(_grade);
	}
	
	/// <summary>
	/// フィーバータイム演出中フラグを初期化
	/// </summary>
	private void Start()
	{
		fever_time_effect = false;
	}
	
	//! カラムの作成
	public override void Initialize()
    {
		table_name = "event_collection";
		MakeColumns(query_column);
	}
	
	//! テーブル作成
	public override void CreateTable(SQLiteDB _db)
	{
		CreateTableQuery(_db, query_column);
	}
	
	/// <summary>
	/// フィーバータイムによる開始時間・終了時間の記録を更新
	/// </summary>
	public void UpdateFeverTimeRecord()
	{
		SQLiteDB db = LDBManager.Instance.openDB();// DBオープン
		
		string startTime = start_fever_time.ToString();
		string endTime = end_fever_time.ToString();
		
		// If there are several rows, the loop leaves the last row's user_id; -1 means the table is
		// empty.
		query = new SQLiteQuery (db, "SELECT user_id,start_fever_time,end_fever_time FROM event_collection;");
		
		int user_id = -1;
		while(query.Step()) {
			user_id = query.GetInteger("user_id");
		}
		query.Release();
		
		// データがないので、挿入する
		if (user_id == -1)
		{			
			// An empty table gets a new row under the logged-in user's id; otherwise the found row
			// is updated.
			LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
			
			// An exception from the insert or update is caught and dropped, so closeDB below still
			// runs.
			try
			{
				query = new SQLiteQuery (db, "INSERT INTO event_collection (user_id,start_fever_time,end_fever_time) VALUES(?,?,?);");
				query.Bind(login.User_id);
				query.Bind(startTime);
				query.Bind(endTime);
                query.Step();
                query.Release();
			}
			catch(System.Exception) {}
		}
		else 
		{
			try
			{
				query = new SQLiteQuery (db, "UPDATE event_collection SET start_fever_time=?,end_fever_time=? WHERE user_id=?;");
				query.Bind(startTime);
				query.Bind(endTime);
				query.Bind(user_id);
				query.Step();
				query.Release();
			}
			catch(System.Exception) {}
		}
		
		LDBManager.Instance.closeDB();// DBクローズ
	}
	
	/// <summary>
	/// フィーバータイムによる開始時間・終了時間の記録を取得
	/// </summary>
	public void SelectFeverTimeRecord()
	{
		string startTime = "2012/1/1 00:00:00";
		string endTime = "2012/1/1 00:00:00";
		
		// Times are written with DateTime.ToString and read back with DateTime.Parse, so both use
		// the current culture's format.
		SQLiteDB db = LDBManager.Instance.openDB();// DBオープン
		
		query = new SQLiteQuery (db, "SELECT user_id,start_fever_time,end_fever_time FROM event_collection;");
		
		int user_id = -1;
		while(query.Step()) {
			user_id = query.GetInteger("user_id");
			
			startTime = query.GetString("start_fever_time");
			endTime = query.GetString("end_fever_time");
		}
		query.Release();
		
		// With no row found, the fields keep their current values, and the default strings above
		// are never parsed.
		if (user_id != -1)
		{
			start_fever_time = DateTime.Parse(startTime);
			end_fever_time = DateTime.Parse(endTime);
		}
		
		LDBManager.Instance.closeDB();// DBクローズ
	}
	
	/// <summary>
	/// event_collectionをjsonの値をもとに登録する
	/// </summary>
	public void ResponseEventCollection(JsonData j)
	{
		// This must be saved before item_num is overwritten from "04".
		before_item_num = item_num;
		
		// The JSON keys are not in field order: "05" is the first detail message, "26" is the
		// third, and fever duration "18" comes between rate "17" and rate "19".
		banner_id = (int)j["00"];
		item_id = (int)j["01"];
		item_name = j["02"].ToString();
		icon_id = (int)j["03"];
		item_num = (int)j["04"];
		event_ranking = (int)j["06"];
		up_ranking = (int)j["07"];
		up_num = (int)j["08"];
		detail_banner_id = (int)j["09"];
		detail_message = j["05"].ToString();
		detail_message_2 = j["10"].ToString();
		detail_message_3 = j["26"].ToString();
		
		int cnt;
		
		// ランキング報酬情報
		cnt = j["11"].Count;
		collection_ranking_reward = new CollectionRankingReward[cnt];
		for (int i = 0; i < cnt; i++)
		{
			string key;
			// Array entries are keyed by two-digit indexes: i = 3 reads key "03", so the reply
			// must number entries from "00" without gaps.
			key = string.Format("{0:D2}", i);
			collection_ranking_reward[i].reward_id = (int)(j["11"][key]["00"]);
			collection_ranking_reward[i].reward_type_1 = (int)(j["11"][key]["01"]);
			collection_ranking_reward[i].reward_param_1 = (int)(j["11"][key]["02"]);
			collection_ranking_reward[i].reward_name_1 = j["11"][key]["03"].ToString();
			collection_ranking_reward[i].reward_num_1 = (int)(j["11"][key]["04"]);
			collection_ranking_reward[i].reward_type_2 = (int)(j["11"][key]["05"]);
			collection_ranking_reward[i].reward_param_2 = (int)(j["11"][key]["06"]);
			collection_ranking_reward[i].reward_name_2 = j["11"][key]["07"].ToString();
			collection_ranking_reward[i].reward_num_2 = (int)(j["11"][key]["08"]);
			// Rank bounds come last in each entry, at keys "09" and "10", after both reward
			// blocks.
			collection_ranking_reward[i].rank_1 = (int)(j["11"][key]["09"]);
			collection_ranking_reward[i].rank_2 = (int)(j["11"][key]["10"]);
		}
		
		// 累計報酬情報
		cnt = j["12"].Count;
		collection_total_reward= new CollectionTotalReward[cnt];
		for (int i = 0; i < cnt;i++)
		{
			string key;
			key = string.Format("{0:D2}", i);
			collection_total_reward[i].total = (int)(j["12"][key]["00"]);
			collection_total_reward[i].reward_type = (int)(j["12"][key]["01"]);
			collection_total_reward[i].reward_param = (int)(j["12"][key]["02"]);
			collection_total_reward[i].reward_name = j["12"][key]["03"].ToString();
			collection_total_reward[i].reward_num = (int)j["12"][key]["04"];
			collection_total_reward[i].detail_message = j["12"][key]["05"].ToString();
		}
		
		assetbundle_supporter_filename = j["13"].ToString();
		assetbundle_supporter_version = (int)j["14"];
		result_banner_1 = (int)j["15"];
		result_banner_2 = (int)j["16"];
		fever_time_rate = (int)j["17"];
		fever_time_rate_sp = (int)j["19"];
		// Going through ToString and double.Parse accepts either an integer or a decimal JSON
		// value, such as 30 or 7.5 minutes.
		fever_time_minutes = double.Parse(j["18"].ToString());
		fever_time_bonus_rate = (int)j["23"];
		supporter_player_id = (int)j["20"];
		supporter_anim_name = j["21"].ToString();
		supporter_anim_frame = (int)j["22"];
		special_param_rate = float.Parse(j["24"].ToString()) * 0.01f;
		special_condition_up = (int)j["25"];
	}
	
	/// <summary>
	/// フィーバータイム中であるかどうか
	/// </summary>
	public bool IsFeverTime()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		DateTime now = user.GetNow();
		
		// Only the end time is checked. The default DateTime.MinValue, before any record is
		// loaded, gives false, and the start time is never compared.
		TimeSpan sub_time = now.Subtract(end_fever_time);
		return sub_time < TimeSpan.Zero;
	}
	
	/// <summary>
	/// フィーバータイム試合かどうかの設定
	/// </summary>
	public void SetupFeverTimeGame()
	{
		// Outside a collection match, is_fever_time_game keeps whatever value it had before.
		if (isItemCollectionEvent())
		{
			is_fever_time_game = IsFeverTime();
		}
	}
	
	#region ネットワーク通信
	public void NetworkEventCollection()
	{
		StartCoroutine(_network_event_collection());
	}
	
	IEnumerator _network_event_collection()
	{
		// Waits each frame until the command finishes, then hands control to the callback; the
		// reply data is expected to be applied by the command itself.
		LdbEvent.EventInfo info = LDBManager.Instance.GetTable<LdbEvent>().SearchEvent(LdbEvent.Event_Type.Collection);
		NwCmdEventCollection cmd = NetworkManager.Instance.GetCmd<NwCmdEventCollection>();
		cmd.ExecCmd(info.event_id);
		
		while(!cmd.IsFinished()) yield return null;
		
		if (onFinishNetworkEventCollection != null)
		{
			onFinishNetworkEventCollection();
			onFinishNetworkEventCollection = null;
		}
	}
	#endregion // ネットワーク通信
	
	/// <summary>
	/// 特殊選手かどうか
	/// </summary>
	public bool IsSpecialPlayer(int player_id)
	{
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbMyPage.CUPArea area = mypage.GetCupArea(area_id);
		
		bool is_special = false;
		// Linear search of the current collection area's special player ids; an empty list gives
		// false.
		foreach(int v in area.special_player_id) {
			if (player_id == v) {
				is_special = true;
				break;
			}
		}
		return is_special;
	}
	
	/// <summary>
	/// サポーターかどうか
	/// </summary>
	public bool IsSupporterPlayer(int player_id)
	{
		if (supporter_player_id == player_id)
		{
			return true;
		}
		return false;
	}
	
	#region フィーバータイム
	
	/// <summary>
	/// フィーバータイム抽選処理
	/// </summary>
	/// <returns><c>true</c>, フィーバータイム期間中の場合, <c>false</c> otherwise.</returns>
	public bool CheckFeverTime()
	{
		// すでにフィーバータイム中の場合は抽選しない
		if (IsFeverTime())
		{
			// An active fever window is not redrawn or extended, and its times are left as they
			// are.
			return true;
		}
		
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		bool is_fever_time = false;

		// rand is 0 to 99, so the rate works as a percent: a rate of 5 succeeds when rand is 0 to
		// 4, a 5% chance.
		int rand = UnityEngine.Random.Range(0, 100);
		int rate = fever_time_rate;
		// Integer division floors the percent: current TP 7 with a maximum of 80 gives 700 / 80 =
		// 8, below 10, so fever_time_rate_sp is used.
		int nowTpPercent = (int)user.GetCurrentTp() * 100 / (int)user.Tp_max; // 小数点切り捨て
		if (nowTpPercent < 10) // 10%未満
		{
			rate = fever_time_rate_sp;	// Tpが減っている時のレートを使用する
		}
		if (rand < rate)
		{
			is_fever_time = true;
			// A win opens a window from now lasting fever_time_minutes, saves it, and raises the
			// effect flag for display.
			start_fever_time = user.GetNow();
			TimeSpan minutes = TimeSpan.FromMinutes(fever_time_minutes);
			end_fever_time = start_fever_time.Add(minutes);
			UpdateFeverTimeRecord();
			fever_time_effect = true;
		}
		
		return is_fever_time;
	}
	#endregion
	
	#region 試合処理
	/// <summary>
	/// アイテムコレクションがRUNNING中であるかどうか
	/// </summary>
	/// <returns><c>true</c>, アイテムコレクション対象の試合の場合, <c>false</c> otherwise.</returns>
	public bool isItemCollectionEvent()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		// True only for a CUP-mode match whose area is a collection area.
		return (game.game_mode == LdbGame.GameMode.CUP && mypage.IsCollectionArea(game.area_id)) ;
	}
	
	/// <summary>
	/// アイテム取得個数を算出
	/// </summary>
	/// この時点で試合終了
	public void CalcGetItemCount()
	{
		// Reset first, so a match that is not a collection match reports 0 items.
		get_item_num = 0;
		
		// CUPではない時は処理しない
		if (!isItemCollectionEvent())
		{
			return;
		}
		
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		
		// Each automatic stock that is the supporter player adds one item.
		LdbGame.Stock[] stocks = game.GetStock(LdbGame.STOCK_CATEGOLY.AUTO);
		foreach(LdbGame.Stock stock in stocks)
		{
			// サポーター選手が出ているかどうか
			if (stock.type == (int)TrainingMaster.TYPE.PLAYER && IsSupporterPlayer(stock.param)) {
				get_item_num++;
			}
		}
		
		// コレクションエリアの情報取得
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbMyPage.CUPArea area = mypage.GetCupArea(game.area_id);
		
		// ステージ報酬
		int st_no = (game.stage_id % 10) - 1;	// 下一桁がステージIDとなる
		if ( 0 <= st_no && st_no < area.bonus_item_count_stage.Length)
		{
			get_item_num += area.bonus_item_count_stage[st_no];
		}
		
		// 特殊選手出ていたら処理
		foreach(LdbGame.GamePlayer gamePlayer in game.my_players)
		{
			if (IsSpecialPlayer(gamePlayer.player_id))
			{
				PlayerMasterAsset player_asset = PlayerMasterManager.Instance.Get(gamePlayer.player_id);
				// Only rarity 3 and above earns a bonus. Rarity 5 maps to row 2 of the bonus
				// table, and the column is the player's limit break.
				int rank = player_asset.rarity - 3;
				if (0 <= rank)
				{
					int limit_break;
					// 貸し出し
					if (gamePlayer.player_mng_id == game.my_team_info.rental_mng_id) {
						LdbRentalList rental_list = LDBManager.Instance.GetTable<LdbRentalList>();
						limit_break = rental_list.Cur_rental_player.limit_break;
					}
					// 自分かどうか
					else {
						LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
						limit_break = my_player.GetPlayerByMngId(gamePlayer.player_mng_id).limit_break;
					}
					get_item_num += area.bonus_item_count_rarity[rank, limit_break];
				}
			}
		}
		
		// 強敵設定でドロップ数変化
		if (game.kyoteki_flag == (int)LdbGame.KYOTEKI_FLAG.KYOTEKI_ENABLED)
		{
			// Multipliers are percents applied in order, each rounded with Mathf.RoundToInt. For
			// example, 4 items with a strong-enemy correction of 150 give 6, and a fever bonus
			// rate of 200 then gives 12.
			get_item_num = Mathf.RoundToInt(get_item_num * game.kyoteki_drop_correct * 0.01f);
		}
		
		// フィーバータイム設定でドロップ数変化
		if (is_fever_time_game)
		{
			// A fever bonus rate of 100 leaves the count unchanged. A half-way result rounds to
			// the even integer, so 2.5 becomes 2.
			get_item_num = Mathf.RoundToInt(get_item_num * fever_time_bonus_rate * 0.01f);
		}
		
	}
	#endregion
}
