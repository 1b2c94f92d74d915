/*
 * Keeps the client's raid-event state. Server replies arrive as LitJson objects with zero-padded
 * two-digit keys ("00", "01", …) and are copied into the struct arrays and scalar fields below.
 * Requests run as coroutines that poll a network command and then call a one-shot callback. BP
 * regeneration and damage points are computed from that state. A local SQLite table and a static
 * Hashtable record which bosses the device has already announced. ResponseEventRaid supplies the
 * recovery interval and DP settings, ResponseMyPage supplies keyman ids and the limit-break table,
 * and SetUpForGame sets use_bp, so CalcDP depends on all three having run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Table wrapper named "event_raid". Its SQLite rows only record a per-boss announcement status;
/// the rest of its state lives in memory and is refilled from server responses.
/// </summary>
public class LdbEventRaid : LDBTableBase
{
	/// <summary>
	/// Both Initialize and CreateTable build from query_column, so the schema has one definition,
	/// and changing it changes both the in-memory columns and the CREATE statement.
	/// </summary>
	public override void Initialize()
	{
		table_name = "event_raid";
		MakeColumns(query_column);
	}

	public override void CreateTable(SQLiteDB _db)
	{
		CreateTableQuery(_db, query_column);
	}

	/**
	 *	遭遇戦代表取得
	 */
	public void ResponseMyPage( JsonData j )
	{
		// The team count comes from the number of children under "12". The loop then rebuilds each
		// key with {0:D2}, so the object must use consecutive keys "00", "01", … without gaps.
		// Index 9 becomes "09" and index 10 becomes "10".
		int team_count = j["12"].Count;
		raid_team = new RaidTeam[team_count];
		for( int i = 0;i < team_count;i++)
		{
			// キーの置き換え
			string key = string.Format("{0:D2}",i);
			// RaidTeam is a struct, but writing through raid_team[i].field changes the array
			// element itself, so no copy-back step is needed.
			raid_team[i].team_name = j["12"][key]["00"].ToString();
			raid_team[i].raid_popup_banner_id = (int)j["12"][key]["01"];
			raid_team[i].raid_mypage_banner_id = (int)j["12"][key]["02"];
			raid_team[i].bp_num = (int)j["12"][key]["03"];

			// キーマンIDを置き換え
			int key_count = j["12"][key]["04"].Count;
			// Keyman ids are read the same way, from a nested object with consecutive two-digit
			// keys. IsSpecialPlayer scans this array later.
			raid_team[i].special_player_ids = new int[key_count];
			for( int j2 = 0;j2 < key_count;j2++ )
			{
				// キーの置き換え
				string key_map = string.Format("{0:D2}",j2);
				raid_team[i].special_player_ids[j2] = (int)j["12"][key]["04"][key_map];
			}		
			raid_team[i].money = (int)j["12"][key]["05"];
			raid_team[i].exp = (int)j["12"][key]["06"];
			// Rates arrive as percentages and are stored as fractions. For example, "25" becomes
			// 0.25. The value is parsed from its string form, so either an integer or a decimal
			// token is accepted.
			raid_team[i].draw_rate = float.Parse(j["12"][key]["07"].ToString())*0.01f;
			raid_team[i].lose_rate = float.Parse(j["12"][key]["08"].ToString())*0.01f;
		}
		
		// 13は確率対応されてないので、レアリティ分ループ
		if(j["13"].IsInt == false)
		{
			int rarity_count = j["13"].Count;
			// Every rarity row gets the level count of row "00", so the table is rectangular. A
			// row with fewer levels than row "00" would fail on a missing key.
			int level_count = j["13"]["00"].Count;
			// Rows are rarity offsets starting at rarity 3 and columns are limit-break levels;
			// CalcBaseDP indexes the table as [rarity - 3, limit_break].
			this.special_limitbreak_damage = new int[rarity_count,level_count];
			for( int i = 0;i < rarity_count;i++ )
			{
				// キーの置き換え
				string key_00 = string.Format("{0:D2}",i);
				for( int k = 0;k < level_count;k++ )
				{
					// キーの置き換え
					string key_01 = string.Format("{0:D2}",k);
					this.special_limitbreak_damage[i,k] = (int)j["13"][key_00][key_01];
				}
			}
		}
		else
		{
			// A bare integer under "13" means the table is absent. The empty 0×0 array keeps later
			// indexing from meeting null, but any lookup into it goes out of range.
			this.special_limitbreak_damage = new int[0,0];
		}
	}

	public int GetRaidBossId()
	{
		return this.selected_boss_id;
	}

	/**
	 *	現在のBP数を返す
	 */
	public int GetCurrentBp()
	{
		// With no full-time known, BP is reported as 0, not as full.
		if (string.IsNullOrEmpty(bp_full_time))
		{
			return 0;
		}

		TimeSpan span = this.GetTimeSpanToFull();
		double minutes = span.TotalSeconds;
		// The time left until full is converted to missing points, rounding up, because a partly
		// regenerated point does not count. Example: bp_max 3, interval 600 s, 900 s left gives
		// ceil(1.5) = 2, so BP is 1. Despite its name, the variable holds seconds.
		int bp = this.bp_max - (int)Math.Ceiling(minutes/this.bp_recover_second);
		// A full time already in the past makes the span negative, which pushes the result above
		// bp_max. Example: −1300 s gives ceil(−2.17) = −2, so 5 is clamped to 3.
		if (bp > this.bp_max)
		{
			bp = this.bp_max;
		}
		if( bp < 0 ){
			bp = 0;
		}

		return bp;
	}

	public TimeSpan GetTimeSpanToFull()
	{
		// The empty span makes GetCurrentBp's arithmetic give bp_max, but GetCurrentBp returns
		// early before reaching it.
		if (string.IsNullOrEmpty(this.bp_full_time))
		{
			return new TimeSpan(0);
		}

		// "Now" comes from the user table's clock (LdbUser.GetNow), not from the device.
		// ResponseRecoveryBp updates that clock with SetNow.
		LdbUser user_ldb = LDBManager.Instance.GetTable<LdbUser>();
		DateTime date = user_ldb.GetNow();
		DateTime full_date = DateTime.Parse(this.bp_full_time);
		TimeSpan span = full_date.Subtract(date);
		return span;
	}

	public void GameStart( JsonData j )
	{
		// Starting a game resets the BP full-time and stores the server's raid error flag. Callers
		// read raid_error_flag after this runs.
		this.bp_full_time = j["00"].ToString();
		this.raid_error_flag = (int)j["14"];
	}

	/**
	*	BP回復
	*/
	public delegate void OnRecoveryBpFinish(bool is_error);
	public OnRecoveryBpFinish onRecoveryBpFinish;

	/// <summary>
	/// StartCoroutine runs the request across frames and returns at once. The result arrives only
	/// through onRecoveryBpFinish.
	/// </summary>
	public void RecoveryBp(LdbUser.ItemId mode, int num)
	{
		StartCoroutine(_recovery_bp(mode, num));
	}

	IEnumerator _recovery_bp(LdbUser.ItemId mode, int num)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdBpRecovery nc = nm.GetCmd<NwCmdBpRecovery>();
		nc.ExecCmd(mode, num);
		// is_last_error is reset before waiting and only ever raised afterwards. Anything that
		// sets it to true while the command runs, including the Response* handlers, therefore
		// reaches the callback as an error.
		this.is_last_error = false;
		while(!nc.IsFinished())
		{
			yield return null;
		}
		if(nc.IsError())
		{
			this.is_last_error = true;
		}
		// The callback fires once and is then cleared, so the caller must assign it again before
		// every request. Every Update* coroutine below follows the same pattern with its own
		// callback field.
		if (onRecoveryBpFinish != null)
		{
			onRecoveryBpFinish(this.is_last_error);
			onRecoveryBpFinish = null;
		}
	}

	/**
	*	イベント遭遇戦情報の更新
	*/

	public delegate void OnUpdateEventRaidFinish(bool is_error);
	public OnUpdateEventRaidFinish onUpdateEventRaidFinish;

	public void UpdateEventRaid()
	{
		StartCoroutine( this._update_event_raid() );
	}

	IEnumerator _update_event_raid()
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdEventRaid nc = nm.GetCmd<NwCmdEventRaid>();
		nc.ExecCmd(2);//ゲーム開始ではないので、モード２
		this.is_last_error = false;
		// Polls once per frame until the command reports that it is finished; no timeout is
		// applied here.
		while(!nc.IsFinished()){ yield return null; }
		if(nc.IsError())
		{
			this.is_last_error = true;
		}
		if( onUpdateEventRaidFinish != null ){
			onUpdateEventRaidFinish(this.is_last_error);
			onUpdateEventRaidFinish = null;
		}
	}

	/**
	*	遭遇戦のステータス更新
	*/

	public delegate void OnUpdateRaidStatusFinish(bool is_error);
	public OnUpdateRaidStatusFinish onUpdateRaidStatusFinish;

	/// <summary>
	/// _target_type is passed to the command unchanged; RaidDataType at the bottom names one value
	/// (3).
	/// </summary>
	public void UpdateRaidStatus(int _target_type)
	{
		StartCoroutine( this._update_raid_status(_target_type) );
	}

	IEnumerator _update_raid_status(int _target_type )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRaidStatus nc = nm.GetCmd<NwCmdRaidStatus>();
		nc.ExecCmd( _target_type );
		this.is_last_error = false;
		while(!nc.IsFinished()){ yield return null; }
		if(nc.IsError())
		{
			this.is_last_error = true;
		}
		if( onUpdateRaidStatusFinish != null ){
			onUpdateRaidStatusFinish(this.is_last_error);
			onUpdateRaidStatusFinish = null;
		}
	}

	/**
	*	遭遇戦フレンドのステータス更新
	*/

	public delegate void OnUpdateRaidFriendFinish(bool is_error);
	public OnUpdateRaidFriendFinish onUpdateRaidFriendFinish;

	/// <summary>
	/// The default target_type of 1 differs from the named RaidFriendDataType.UpdateStatus value
	/// (2).
	/// </summary>
	public void UpdateRaidFriend( int target_type=1 )
	{
		StartCoroutine( this._update_raid_friend(target_type) );
	}

	IEnumerator _update_raid_friend(int target_type)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRaidFriend nc = nm.GetCmd<NwCmdRaidFriend>();
		nc.ExecCmd(target_type);
		this.is_last_error = false;
		while(!nc.IsFinished()){ yield return null; }
		if(nc.IsError())
		{
			this.is_last_error = true;
		}
		if( onUpdateRaidFriendFinish != null ){
			onUpdateRaidFriendFinish( this.is_last_error );
			onUpdateRaidFriendFinish = null;
		}
	}

	/**
	*	遭遇戦アタッカーのステータス更新
	*/

	public delegate void OnUpdateRaidAttackerFinish(bool is_error);
	public OnUpdateRaidAttackerFinish onUpdateRaidAttackerFinish;

	public void UpdateRaidAttacker( int find_user_id, int raidboss_id )
	{
		StartCoroutine( this._update_raid_attacker( find_user_id, raidboss_id ) );
	}

	IEnumerator _update_raid_attacker(int find_user_id, int raidboss_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdRaidAttacker nc = nm.GetCmd<NwCmdRaidAttacker>();
		nc.ExecCmd(find_user_id, raidboss_id);
		this.is_last_error = false;
		while(!nc.IsFinished()){ yield return null; }
		if(nc.IsError())
		{
			this.is_last_error = true;
		}
		if( onUpdateRaidAttackerFinish != null ){
			onUpdateRaidAttackerFinish( this.is_last_error );
			onUpdateRaidAttackerFinish = null;
		}
	}

	/**
	 *	代表取得BP回復
	 */

	public void ResponseRecoveryBp( JsonData j )
	{		
		
		// A negative count marks a failed recovery. In that case item counts, the BP full-time and
		// the clock are all left unchanged and only the error flag is raised.
		int item_id	= (int)j["02"];
		int num		= (int)j["03"];
		if( num >= 0 ){
			LdbUser user = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
			user.UpdateItemNum(item_id, num);
			this.bp_full_time = j["00"].ToString();
			// The server time from the response is also stored, so GetCurrentBp measures against
			// the same clock that produced the new full-time.
			user.SetNow(j["01"].ToString());
			this.is_last_error = false;
		}else{
			this.is_last_error = true;	// エラー
		}		
	}

	/**
	*	代表取得イベント遭遇戦情報
	*/
	public void ResponseEventRaid( JsonData j )
	{
		// Most keys map to fields here, but the gacha point under "04" is written into the user
		// table instead of this object.
		this.banner_id						= (int)j["00"];
		this.detail_message					= j["01"].ToString();
		this.detail_banner_id				= (int)j["02"];
		this.detail_message_2				= j["03"].ToString();
		this.detail_message_3				= j["14"].ToString();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.RaidGachaPoint					= (int)j["04"];
		this.total_gacha_point				= (int)j["05"];
		this.shoot_point					= (int)j["06"];
		this.bp_full_time					= j["07"].ToString();
		this.reward_banner_id				= (int)j["09"];
		this.stage_name						= j["10"].ToString();

		// 報酬内容置き換え
		int key_count = j["08"].Count;
		// The reward list is replaced entirely, using the same consecutive two-digit key scheme as
		// the team list.
		raid_reward = new RaidReward[key_count];
		for( int k = 0;k < key_count;k++ )
		{
			// キーの置き換え
			string key = string.Format("{0:D2}",k);
			raid_reward[k].reward_id = (int)j["08"][key]["00"];
			raid_reward[k].type	= (int)j["08"][key]["01"];
			raid_reward[k].param = (int)j["08"][key]["02"];
			raid_reward[k].name = j["08"][key]["03"].ToString();
			raid_reward[k].num = (int)j["08"][key]["04"];
			raid_reward[k].shoot_point = (int)j["08"][key]["05"];
		}
		
		// Only this rate is scaled from a percentage; full_power_attack_rate below is stored as
		// given and used directly as a multiplier.
		special_param_rate					= float.Parse(j["11"].ToString())*0.01f;
		special_condition_up				= (int)j["12"];	

		// The BP recovery interval in seconds replaces the 600-second default that GetCurrentBp
		// would otherwise use.
		bp_recover_second					= double.Parse(j["13"].ToString());
		game_start_dp						= (int)j["15"];
		game_result_draw_dp					= (int)j["16"];
		game_result_win_dp					= (int)j["17"];
		full_power_attack_rate				= float.Parse(j["18"].ToString());
	}

	/**
	 *	代表取得
	 */
	public void ResponseRaidStatus( JsonData j )
	{
		event_id = (int)j["00"];

		// -1 では取れない　0も取れない
		
		int raid_status_num = (int)j["01"]["00"]["03"];
		// The first entry's boss id (key "03" of entry "00") acts as a has-data test. A negative
		// id yields an empty array instead of parsed entries.
		if( raid_status_num >= 0 ){
			int key_count = j["01"].Count;
			raid_status = new RaidStatus[key_count];
			for( int i = 0;i < key_count;i++ )
			{
				// キーの置き換え
				string key = string.Format("{0:D2}",i);
				// An entry that is a bare integer is skipped and keeps struct defaults: null
				// strings and a raid_boss_id of 0.
				if(j["01"][key].IsInt == false)
				{
					raid_status[i].team_name								= j["01"][key]["00"].ToString();
					raid_status[i].emblem									= (int)j["01"][key]["01"];
					raid_status[i].keyman_player_id							= (int)j["01"][key]["02"];
					raid_status[i].raid_boss_id								= (int)j["01"][key]["03"];
					raid_status[i].status									= (int)j["01"][key]["04"];
					raid_status[i].finder_id								= (int)j["01"][key]["05"];
					raid_status[i].finder_team_name							= j["01"][key]["06"].ToString();
					raid_status[i].finder_attack_num						= (int)j["01"][key]["07"];
					raid_status[i].join_flag								= (int)j["01"][key]["08"];
					raid_status[i].kill_user_id								= (int)j["01"][key]["09"];
					raid_status[i].kill_time								= j["01"][key]["10"].ToString();
					raid_status[i].start_time								= j["01"][key]["11"].ToString();
					raid_status[i].rarity									= (int)j["01"][key]["12"];
					raid_status[i].level									= (int)j["01"][key]["13"];
					raid_status[i].dp_current								= (int)j["01"][key]["14"];
					raid_status[i].dp_max									= (int)j["01"][key]["15"];
					raid_status[i].gacha_point								= (int)j["01"][key]["16"];
					raid_status[i].end_time									= j["01"][key]["17"].ToString();
					raid_status[i].attribute								= (LdbGame.Attribute)(int)j["01"][key]["18"];
					raid_status[i].my_total_damage							= (int)j["01"][key]["19"];
					raid_status[i].my_attack_num							= (int)j["01"][key]["20"];
					raid_status[i].my_last_attack_time						= j["01"][key]["21"].ToString();
				}
			}
		}else{
			// データなしの配列作成
			raid_status = new RaidStatus[0];
		}
	}
	
	/**
	 *	遭遇戦フレンド
	 */
	public void ResponseRaidFriend( JsonData j )
	{
		// The first field of the first entry acts as the has-data test; a negative value yields an
		// empty friend list.
		int raid_status_num = (int)j["00"]["00"]["00"];
		if( raid_status_num >= 0 ){
			int key_count = j["00"].Count;
			raid_friend = new RaidFriend[key_count];
			for( int i = 0; i < key_count; ++i ) 
			{
				// キーの置き換え
				string key = string.Format("{0:D2}",i);
				raid_friend[i].event_id					= (int)j["00"][key]["00"];
				raid_friend[i].team_name				= j["00"][key]["01"].ToString();
				raid_friend[i].emblem					= (int)j["00"][key]["02"];
				raid_friend[i].keyman_player_id			= (int)j["00"][key]["03"];
				raid_friend[i].level					= (int)j["00"][key]["04"];
				raid_friend[i].gacha_point				= (int)j["00"][key]["05"];
				raid_friend[i].match_count				= (int)j["00"][key]["06"];
				raid_friend[i].dp						= (int)j["00"][key]["07"];
				raid_friend[i].raid_boss_id				= (int)j["00"][key]["08"];
				raid_friend[i].boss_team_name			= j["00"][key]["09"].ToString();
				raid_friend[i].boss_emblem				= (int)j["00"][key]["10"];
				raid_friend[i].boss_keyman_player_id	= (int)j["00"][key]["11"];
				raid_friend[i].lastlogin				= j["00"][key]["12"].ToString();
				raid_friend[i].last_attack_time			= j["00"][key]["13"].ToString();
			}
		}else{
			// データなしの配列作成
			raid_friend = new RaidFriend[0];
		}
	}
	
	/**
	 *	遭遇戦アタッカー
	 */
	public void ResponseRaidAttacker( JsonData j )
	{
		// As with friends, a negative user id in the first entry means no attackers, and the list
		// becomes empty.
		int raid_status_num = (int)j["00"]["00"]["00"];
		if( raid_status_num >= 0 ){
			int key_count = j["00"].Count;
			raid_attacker = new RaidAttacker[key_count];
			for( int i = 0;i < key_count;i++ )
			{
				// キーの置き換え
				string key = string.Format("{0:D2}",i);
				raid_attacker[i].user_id					= (int)j["00"][key]["00"];
				raid_attacker[i].team_name					= j["00"][key]["01"].ToString();
				raid_attacker[i].emblem						= (int)j["00"][key]["02"];
				raid_attacker[i].keyman_player_id			= (int)j["00"][key]["03"];
				raid_attacker[i].level						= (int)j["00"][key]["04"];
				raid_attacker[i].gacha_point				= (int)j["00"][key]["05"];
				raid_attacker[i].match_count				= (int)j["00"][key]["06"];
				raid_attacker[i].dp							= (int)j["00"][key]["07"];
				raid_attacker[i].lastlogin					= j["00"][key]["08"].ToString();
				raid_attacker[i].attack_time				= j["00"][key]["09"].ToString();
			}
		}else{
			// データなしの配列作成
			raid_attacker = new RaidAttacker[0];
		}
	}

	/**
	*	遭遇戦終了した場合
	*/
	public void ResponseRaidOver( JsonData j )
	{
		// Only the first boss entry ("00") under "04" is read. The close flag comes from "05" at
		// the top level.
		int key = 0;
		string key_num = string.Format("{0:D2}",key);
		this.gameover_raidboss_id				= (int)j["04"][key_num]["00"];
		this.gameover_raidboss_name				= j["04"][key_num]["01"].ToString();
		this.gameover_raid_status				= (int)j["04"][key_num]["02"];
		this.gameover_raid_gacha_point			= (int)j["04"][key_num]["03"];
        this.gameover_event_close_flg           = (int)j["05"];
	}
	
	/*	参加中レイドバトル情報を取得	*/
	public RaidStatus	GetRaidStatus( int boss_id ){
		// When no boss matches, a default struct with raid_boss_id −1 is returned. Callers test
		// that id rather than null. When several entries share an id, the first one wins.
		RaidStatus status = new RaidStatus();
		status.raid_boss_id = -1;
		for( int i = 0;i < this.raid_status.Length;i++ )
		{
			if(this.raid_status[i].raid_boss_id == boss_id)
			{
				status = this.raid_status[i];
				break;
			}
		}
		return status;
	}

	public TimeSpan TimeToEnd( int boss_id )
	{
		// The end time is parsed from the matching status entry and measured against the user
		// table's clock. The result is negative once the raid has ended.
		RaidStatus raid_boss = this.GetRaidStatus( boss_id );
		DateTime end_date = DateTime.Parse(raid_boss.end_time);
		LdbUser user = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
		TimeSpan time_span = end_date.Subtract( user.GetNow() );
		return time_span;
	}

	/// <summary>
	/// Stores the boss and BP spend for the next game. GetRaidBossId and IsFullPowerAttack read
	/// these values later.
	/// </summary>
	public void SetUpForGame(int _raid_boss_id, int _use_bp)
	{
		this.selected_boss_id = _raid_boss_id;
		this.use_bp = _use_bp;
	}

	/// <summary>
	/// The static cache is shared by all instances and lasts for the whole process. It mirrors the
	/// event_raid rows that have been read or written.
	/// </summary>
	public static Hashtable bosses = new Hashtable();

	public void InsertRaidBossRecord(int raid_boss_id, int status)
	{
		// Upserts in two steps: a SELECT checks whether the id exists, then either INSERT or
		// UPDATE runs. Each query is released before the next one is created on the shared query
		// field.
		var db = LDBManager.Instance.openDB();
		this.query = new SQLiteQuery(db, "SELECT raid_boss_id FROM event_raid WHERE raid_boss_id=?;");
		this.query.Bind(raid_boss_id);

		bool exists = false;
		while( this.query.Step() )
		{
			exists = true;
		}
		this.query.Release();

		// Insert and update errors are caught and dropped. The cache below is still updated, so
		// memory can differ from the database after a failure.
		if(!exists)
		{
			try{
				this.query = new SQLiteQuery(db,"INSERT INTO event_raid (raid_boss_id,status) VALUES(?,?);");
				this.query.Bind(raid_boss_id);
				this.query.Bind(status);
				this.query.Step();
				this.query.Release();
			}
			catch(System.Exception)
			{
			}
		}
		else
		{
			try
			{
				// Bind order follows the placeholders: status first, then the id.
				this.query = new SQLiteQuery(db, "UPDATE event_raid SET status=? WHERE raid_boss_id=?;");
				this.query.Bind(status);
				this.query.Bind(raid_boss_id);
				this.query.Step();
				this.query.Release();
			}
			catch(System.Exception)
			{
				
			}
		}

		LDBManager.Instance.closeDB();

		// Both branches leave the cache holding the latest status for this id.
		if (bosses.ContainsKey(raid_boss_id))
		{
			bosses[raid_boss_id] = status;
		}
		else
		{
			bosses.Add(raid_boss_id, status);
		}
	}

	/// <summary>
	/// Key in the key-value table under which the last-viewed raid history time is stored.
	/// </summary>
	const string KEY_raid_history_time = "raid_history_time";

	public bool SelectRaidBossRecord(int _boss_id)
	{
		bool data_ret = false;

		// A cached id answers without touching the database. A cached status can therefore hide a
		// different row written by another path.
		if (bosses.ContainsKey(_boss_id))
		{
			return true;
		}

		var db = LDBManager.Instance.openDB();
		// The id −1 loads every row into the cache. The return value then says only whether the
		// table had any rows.
		if (_boss_id == -1)
		{
			query = new SQLiteQuery(db, "SELECT raid_boss_id,status FROM event_raid;");
		}
		else
		{
			query = new SQLiteQuery(db, "SELECT raid_boss_id,status FROM event_raid WHERE raid_boss_id=?;");
			query.Bind(_boss_id);
		}
	
		// Each row read is copied into the cache, so later calls for the same id skip the
		// database.
		while(query.Step())
		{
			int boss_id = query.GetInteger("raid_boss_id");
			int status = query.GetInteger("status");

			bosses[boss_id] = status;

			data_ret = true;
		}
		query.Release();
		LDBManager.Instance.closeDB();

		return data_ret;
	}

	/// <summary>
	/// Returns true only when a status is recorded for the id and it is at least _status. An
	/// unrecorded id gives false.
	/// </summary>
	public bool CheckRaidBossStatus(int _boss_id, int _status)
	{

		bool data_ret = false;

		if (this.SelectRaidBossRecord(_boss_id))
		{
			// After SelectRaidBossRecord returns true the cache holds this id, so the cast has a
			// value. Statuses are compared as ordered levels, so a recorded DEF_LOST also counts
			// as OPENED.
			int status = (int)bosses[_boss_id];
			if (status >= _status)
			{
				data_ret = true;
			}
		}

		return data_ret;
	}



	/*	新しく出現したレイドボス情報を取得	*/
	public RaidStatus GetNewRaidBoss()
	{
		RaidStatus boss_ret = new RaidStatus();
		boss_ret.raid_boss_id	= -1;

		DateTime newest_time;

		// The search starts from the first entry's start time. With an empty list or an unparsable
		// first time, the −1 default is returned.
		if (raid_status.Length > 0 && DateTime.TryParse(raid_status[0].start_time, out newest_time))
		{
			foreach (RaidStatus raid_boss in this.raid_status)
			{
				// Picks the boss not yet announced on this device, with status 1, that started
				// latest. Because the comparison uses <=, the later entry in the list wins a tie.
				// Each check may open the database for an uncached id.
				if (this.CheckRaidBossStatus(raid_boss.raid_boss_id, (int)SceneBossEventAnnounce.BOSS_STATUS.OPENED) == false && raid_boss.status == 1 && newest_time <= DateTime.Parse(raid_boss.start_time))
				{
					newest_time = DateTime.Parse(raid_boss.start_time);
					boss_ret = raid_boss;
				}
			}
		}
		return boss_ret;
	}

	public void SetAnnounced(int _raid_boss_id)
	{
		this.InsertRaidBossRecord(_raid_boss_id, (int)SceneBossEventAnnounce.BOSS_STATUS.OPENED);
	}

	public void SetKillAnnounced(int _raid_boss_id)
	{
		this.InsertRaidBossRecord(_raid_boss_id, (int)SceneBossEventAnnounce.BOSS_STATUS.DEF_LOST);
	}

	//自分が見つけたレイドボス情報を取得
	public RaidStatus GetMyRaidBoss()
	{
		RaidStatus boss_ret = new RaidStatus();
		boss_ret.raid_boss_id = -1;

		// Returns the first boss whose finder is the logged-in user, or the −1 default when there
		// is none.
		LdbLogin login_ldb = LDBManager.Instance.GetTable<LdbLogin>();
		foreach (RaidStatus rb in this.raid_status)
		{
			if (rb.finder_id == login_ldb.User_id)
			{
				boss_ret = rb;
				break;
			}
		}
		return boss_ret;
	}

	// キーマンプレイヤーであるかどうか取得
	public bool IsSpecialPlayer( int player_id, int team_id=0 )
	{
		bool bRet = false;
		// Checks only the team at team_id, which defaults to the first team from ResponseMyPage.
		foreach( int key_id in this.raid_team[team_id].special_player_ids )
		{
			if( player_id == key_id )
			{
				bRet = true;
				break;
			}
		}
		return bRet;
	}
	
	
	/// <summary>
	/// Full power means the game was set up to spend exactly bp_max BP. Example: with bp_max 3,
	/// use_bp 3 is full power and 2 is not.
	/// </summary>
	public bool IsFullPowerAttack()
	{
		return (this.use_bp == this.bp_max);
	}

	public int CalcBaseDP( out int specialPlayerPoint, out int teamOffense )
	{	// 標準DpからのDP計算
		// Both outputs start at zero. A retired game therefore gives teamOffense 0, and the
		// product below is 0.
		specialPlayerPoint = 0;
		teamOffense = 0;
		LdbGame ldb = LDBManager.Instance.GetTable<LdbGame>();
		if( !ldb.is_retire ){
			foreach( LdbGame.GamePlayer player in ldb.my_players )
			{
				if (IsSpecialPlayer(player.player_id))
				{
					PlayerMasterAsset master = PlayerMasterManager.Instance.Get(player.player_id);
					
					// Keymen below rarity 3 add no bonus. Rarity 3 maps to row 0 of
					// special_limitbreak_damage.
					int rarity_offset = master.rarity - 3;
					if (rarity_offset >= 0)
					{
						int limit_break = 0;
						// The rental player's limit break comes from the rental table and the
						// others come from the player's own roster, matched by management id.
						if( player.player_mng_id == ldb.my_team_info.rental_mng_id ){
							LdbRentalList rental = LDBManager.Instance.GetTable<LdbRentalList>();
							limit_break = (int)rental.Cur_rental_player.limit_break;
						}else{
							LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
							limit_break = (int)my_player.GetPlayerByMngId(player.player_mng_id).limit_break;
						}

						// Example: rarity 5 at limit break 2 reads [2,2] and adds that damage to
						// the keyman bonus.
						specialPlayerPoint += (int)special_limitbreak_damage[rarity_offset, limit_break];
					}
				}

				// Offense is summed for every player, keyman or not, counting both the current
				// value and the bonus.
				teamOffense += (int)(player.current.offense + player.bonus.offense);
			}
		}
		// DP = (team score + keyman bonus) × total offense. Example: score 10, bonus 5 and offense
		// 100 give 1500.
		int dp = (ldb.my_team_info.score + (int)specialPlayerPoint) * (int)teamOffense;
		return dp;
	}

	public int CalcDP( bool includeFullpower=true )
	{	
		int ret = 0;

		LdbGame ldb = LDBManager.Instance.GetTable<LdbGame>();
		// A retired game earns no DP at all, not even the start bonus.
		if( ldb.is_retire )
		{
			return ret;
		}

		// 開始ごと
		ret += game_start_dp;		// 	共通
		// Results other than WIN or DRAW add nothing beyond the start bonus.
		switch (ldb.result)
		{
			case LdbGame.GameResult.WIN:
				ret += this.game_result_win_dp;		// 	勝利時
				break;
			case LdbGame.GameResult.DRAW:
				ret += this.game_result_draw_dp;	//	引き分け時
				break;
		}

		int special_dp = 0;
		int offence_dp = 0;
		ret += CalcBaseDP(out special_dp, out offence_dp);// キーマンボーナスを含む全体攻撃力

		if( includeFullpower && IsFullPowerAttack() )
		{
			// The multiplier applies to the whole sum, bonuses included, and the result is
			// rounded. Example: (10 + 20 + 1500) × 1.5 = 2295.
			ret = (int)Mathf.RoundToInt(ret*full_power_attack_rate);// 全力攻撃時
		}
		return ret;
	}

	//最後に見たイベント遭遇戦情報の日時を取得
	public string GetRaidHistoryTime()
	{
		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		// Returns whatever the key-value table holds for this key; nothing here converts it back
		// to a date.
		string data_ret = ldb_kv.SelectValue(KEY_raid_history_time);

		return data_ret;
	}

	//最後に見たイベント遭遇戦情報の日時を更新
	public void SetRaidHistoryTimeNow()
	{
		LdbKeyValue	ldb_kv	= LDBManager.Instance.GetTable<LdbKeyValue>();
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		// The time comes from the user table's clock and is stored as text in DateTime.ToString's
		// current-culture format.
		string now = ldb_user.GetNow().ToString();
		ldb_kv.ReplaceKeyValue(KEY_raid_history_time, now.ToString());
	}

	/**
	 *	テーブル情報
	 */
	private string query_column		= "raid_boss_id INTEGER PRIMARY KEY,status INTEGER";	// 表示したかのステータス

	/**
	 * BP数
	 */
	public int bp_max = 3;
	/// <summary>
	/// Seconds per BP point. It is replaced by ResponseEventRaid, and GetCurrentBp divides by it.
	/// </summary>
	private double bp_recover_second = 600.0;

	/**
	 *	代表取得遭遇戦代表データ
	 */
	public struct RaidTeam
	{
		public string team_name;
		public int raid_popup_banner_id;
		public int raid_mypage_banner_id;
		public int bp_num;
		/// <summary>
		/// Filled by ResponseMyPage and scanned by IsSpecialPlayer.
		/// </summary>
		public int[] special_player_ids;
		public int money;
		public int exp;
		public float draw_rate;
		public float lose_rate;
	}
	
	/**
	 *	代表取得遭遇戦情報
	 */
	public struct RaidStatus
	{
		public string team_name;
		public int emblem;
		public int keyman_player_id;
		public int raid_boss_id;
		/// <summary>
		/// Compared with BossStatusStart, BossStatusEnd and BossStatusTimeover defined below.
		/// GetNewRaidBoss only picks entries equal to 1.
		/// </summary>
		public int status;
		public int finder_id;
		public string finder_team_name;
		public int finder_attack_num;
		/// <summary>
		/// Its values are described by JoinFlagJoin below.
		/// </summary>
		public int join_flag;
		public int kill_user_id;
		public string kill_time;
		public string start_time;
		public string end_time;
		public int rarity;
		public int level;	
		public int dp_current;
		public int dp_max;
		public int gacha_point;
		public LdbGame.Attribute attribute;
		public int my_total_damage;
		public int my_attack_num;
		public string my_last_attack_time;	
	}
	
	/**
	 *	代表取得遭遇戦報酬
	 */
	
	public struct RaidReward
	{
		public int reward_id;
		public int type;
		public int param;
		public string name;
		public int num;
		public int shoot_point;
	}
	
	/**
	 *	代表取得遭遇戦フレンド
	 */
	public struct RaidFriend
	{
		public int event_id;
		public string team_name;
		public int emblem;
		public int keyman_player_id;
		public int level;
		public int gacha_point;
		public int match_count;
		public int dp;
		public int raid_boss_id;
		public string boss_team_name;
		public int boss_emblem;
		public int boss_keyman_player_id;
		public string lastlogin;
		public string last_attack_time;
	}
	
	/**
	 *	代表取得遭遇戦アタッカー
	 */
	public struct RaidAttacker 
	{
		public int user_id;
		public string team_name;
		public int emblem;
		public int keyman_player_id;
		public int level;
		public int gacha_point;
		public int match_count;
		public int dp;
		public string lastlogin;
		public string attack_time;	
	}
	
	/**
	 *	BP回復情報
	 */
	
	private bool is_last_error = false;

	/*
	 *	代表取得遭遇戦代表
	 */	
	public RaidTeam[] raid_team;

	/**
	 *	代表取得遭遇戦代表
	 */
	private string bp_full_time;					//	バトルポイント・マックス
	
	/*
	 *	代表取得イベント遭遇戦情報
	 */
	public int banner_id;							// イベント用バナー画像
	public int detail_banner_id;					// 詳細画像ID
	public string detail_message;					// 詳細文章	
	public string detail_message_2;					// 詳細文章（2行以上）
	public string detail_message_3;					// 詳細文章（3行目）
	public int total_gacha_point;					// 累計ガチャポイント数
	public int shoot_point;							// 合計撃破ポイント
	public RaidReward[] raid_reward;				// 遭遇戦インスタンスが持つ報酬テーブル
	
	/*
	 *	代表取得イベント遭遇戦情報
	 */
	public int reward_banner_id;					// 報酬が出た際に通知するバナー画像
	/// <summary>
	/// Set from key "10" of the event-raid response.
	/// </summary>
	public string stage_name;						// レイドボスステージでExstage_00..と命名する

	/*
	 *	共通
	 */
	public int dp_before;							// 変更前のDP
	public int dp_max_before;						// 変更前の最大DP
	/// <summary>
	/// Set by ResponseRaidStatus from key "00".
	/// </summary>
	public int event_id;

	/*
	 *	代表取得遭遇戦情報
	 */
	public RaidStatus[] raid_status;				// 各プレイヤーが現在戦っている遭遇戦情報	

	/**
	 *	代表取得遭遇戦フレンド
	 */
	public RaidFriend[] raid_friend;								// 各プレイヤーが現在戦っている遭遇戦情報	
	
	/**
	 *	代表取得遭遇戦アタッカー
	 */
	public RaidAttacker[] raid_attacker;
	
	/**
	 *	遭遇戦の情報を保存しておく変数 ゲームセットアップ時にこの変数から設定
	 */
	public int selected_boss_id;


	/**
	 *	BP回復・消費の情報
	 */
	public int use_bp;

	/**
	 *	遭遇戦ゲーム開始のレスポンスにあるエラーフラグ
	 */
	public int raid_error_flag;


	/**
	 *	遭遇戦ゲーム終了のレスポンスにある終了後の代表状態
	 */
	public int game_start_dp; //ゲーム開始コスト
	/// <summary>
	/// Added by CalcDP when the game result is DRAW; game_result_win_dp below is added on WIN, and
	/// game_start_dp on every non-retired game.
	/// </summary>
	public int game_result_draw_dp; //ゲーム終了引き うち
	public int game_result_win_dp;  //ゲーム終了引き 勝ち
	public float full_power_attack_rate; //全力攻撃倍率

	/**
	 *	キーマン情報と基礎攻撃力計算 キーマンの攻撃ダメージで参照
	 */
	public float special_param_rate;	//	キーマンのボス撃破ポイントに加算する割合
	/// <summary>
	/// Set by ResponseEventRaid from key "12" without scaling.
	/// </summary>
	public int special_condition_up;	//	ここ以下にキーマンがいれば、さらにボスゲージ減少

	/**
	*	基礎攻撃力テーブルでBOSSに対するもの
	*/
	public int[,] special_limitbreak_damage;

	/**
	*	ゲームオーバーして戻ってきた場合
	*/
	public int gameover_raidboss_id;
	/// <summary>
	/// These gameover values are filled only from the first boss entry of ResponseRaidOver.
	/// </summary>
	public string gameover_raidboss_name;
	public int gameover_raid_status;
	public int gameover_raid_gacha_point;
    public int gameover_event_close_flg;
	public const int BOSS_EFFECT_STATUS_START = 0;
	public const int BOSS_EFFECT_STATUS_END = 1;

	// RaidStatus.status の値
	public const int BossStatusStart = 1;		// 出現中
	public const int BossStatusEnd = 2;			// 撃破済み
	public const int BossStatusTimeover = 3;	// 時間切れ (退散)
	// RaidStatus.join_flag の値
	public const int JoinFlagJoin = 1;			// 参加済み (2 は出撃不要、終了済み)

	public enum RAID_BOSS_STATE
	{
		/// <summary>
		/// These members reuse the RaidStatus.status constants, so casting a status value to this
		/// enum gives the matching state.
		/// </summary>
		BATTLE = BossStatusStart,
		WIN = BossStatusEnd,
		LOSE = BossStatusTimeover,
	}

	// RaidBossBanner の判定に使う値 (status, join_flag, 端末に記録した告知状態 SceneBossEventAnnounce.BOSS_STATUS)
	public enum Activity
	{
		/// <summary>
		/// The members take their values from different sources, so raid_appearance and regist are
		/// both 1 and compare equal.
		/// </summary>
		raid_appearance = BossStatusStart,
		raid_win = BossStatusEnd,
		regist = JoinFlagJoin,
		raid_not_join = SceneBossEventAnnounce.BOSS_STATUS.DEF_LOST,
	}

	// CheckRaidBossStatus に渡す端末の告知状態 (SceneBossEventAnnounce.BOSS_STATUS)
	public static class RaidBossActionType
	{
		/// <summary>
		/// Pass this to CheckRaidBossStatus to ask whether a boss has already been announced on
		/// this device.
		/// </summary>
		public const int ANNOUNCED = (int)SceneBossEventAnnounce.BOSS_STATUS.OPENED;
	}
	public static class RaidStatus_join_flag
	{
		public const int CLEAR = (int)SceneBossEventAnnounce.BOSS_STATUS.DEF_LOST;
	}

	// UpdateRaidStatus / UpdateRaidFriend の target_type
	public enum RaidDataType
	{
		/// <summary>
		/// Named value for UpdateRaidStatus's target type; RaidFriendDataType below does the same
		/// for UpdateRaidFriend.
		/// </summary>
		UpdateBossStatus = 3,
	}
	public enum RaidFriendDataType
	{
		UpdateStatus = 2,
	}

}
