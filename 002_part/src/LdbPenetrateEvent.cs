/*
 * Holds client-side state for limited-quest events and fills it from JsonData replies. In these
 * replies, fields use two-digit string keys ("00", "01", …) and arrays are objects keyed by
 * zero-padded indexes. Each public Get method starts a coroutine that resets the matching fields,
 * runs a command obtained from NetworkManager, polls IsFinished once per frame, then invokes the
 * caller's callback. The Responce/Response methods parse replies into those same fields inside
 * try/catch, and most of the catches reset the result to null or empty. EVENT_INFO answers date
 * queries over an area → stage → notice/battle tree, using the same half-open [start, end) test as
 * Term. GetProbabilityInfo reads SelectedEventId and SelectedBranchNumber, so those must be set
 * before it is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

// 限定クエスト
public class LdbPenetrateEvent : LDBTableBase
{
	/// <summary>
	/// Club level the home screen needs before it shows limited quests. It is a public static field
	/// that is not readonly, so it is shared by all instances and can be reassigned at run time.
	/// </summary>
	static public int ShowPenetrateClubLevelAtHome = 7;//ホーム画面での限定クエスト表示に必要なクラブレベル

	/// <summary>
	/// Nothing to set up here: the list fields get their values from initializers, and the result
	/// objects are created by the parse methods.
	/// </summary>
	public override void Initialize()
	{
	}

	#region 確率ダイアログ用データ

	/// <summary>
	/// Null until ResponceGetProbabilityInfo parses a reply whose error code is 0. It is set back
	/// to null at the start of each request and when parsing throws.
	/// </summary>
	public PROBABILITY_INFO probability_info;
	/// <summary>
	/// After a successful parse, the arrays and info are never null; a missing "09" or "10" section
	/// becomes an empty array. pass_up_regular and pass_up_gold stay 0 when key "12" is absent.
	/// </summary>
	public class PROBABILITY_INFO
	{
		public string									event_name;					// イベント名
		public DateTime									end_date;					// (イベント終了時間)∴全数取得完了していたらイベント終了日
		public bool										exist_personal_reward;		// 個人報酬が存在するかフラグ　(個人報酬が存在しないので強制的に報酬一覧画面へ遷移する時に必要)
		public bool										exist_ranking;				// ランキングが存在するかフラグ　(ランキングが存在しないので強制的に報酬一覧画面へ遷移する時に必要)
		public int										win_count;					// 勝利数
		public int										rank;						// 順位
		public int										apppear_rate;				// 出現確率
		public int										match_exp;					// 1試合完了時獲得経験値
		public int										match_coin;					// 1試合完了時獲得コイン
		public LdbGame.Stock[]							match_drop_items;			// 1試合完了時取得報酬
		public LdbPenetrateEvent.RANK_REWARD[]			rank_rewards;				// ランキング報酬
		public LdbPenetrateEvent.PERSONAL_REWARD[]		personal_rewards;			// 個人報酬
		public LdbInformation.Information				info;						// お報せ情報
		public int pass_up_regular;		// 限定のパスアップ：正規会員
		public int pass_up_gold;		// 限定のパスアップ：金会員
	}

	/// <summary>
	/// Sends the currently selected event id and branch number. The callback gets the reply's error
	/// code, or -1 if no reply was parsed during the request.
	/// </summary>
	public void GetProbabilityInfo(Action<int> on_finished = null)
	{
		StartCoroutine(_get_probability_info( selected_event_id, selected_branch_number, on_finished ));
	}

	/// <summary>
	/// Because the result is reset before sending, a -1 code and a null probability_info after the
	/// wait both mean that no successful reply was stored for this request.
	/// </summary>
	IEnumerator _get_probability_info(int event_id, int branch_number, Action<int> on_finished = null)
	{
		get_probability_info_error = -1;
		probability_info = null;
		NwCmdPenetrateEventGetProbabilityInfo nc = NetworkManager.Instance.GetCmd<NwCmdPenetrateEventGetProbabilityInfo>();
		nc.ExecCmd( event_id, branch_number );
		while ( ! nc.IsFinished() ){ yield return null; }
		if ( on_finished != null ) on_finished( get_probability_info_error );
	}

	/// <summary>
	/// -1 means nothing has been parsed since the request began, and 0 means success. Any other
	/// value is copied straight from key "00" of the reply.
	/// </summary>
	int get_probability_info_error = -1;
	/// <summary>
	/// A reply that is not an object is ignored, leaving the -1 and null set by the coroutine. If
	/// an exception occurs after the code was read as 0, probability_info becomes null while the
	/// code stays 0, so a 0 code alone does not guarantee a populated result.
	/// </summary>
	public void ResponceGetProbabilityInfo(JsonData j)
	{
		if ( j.IsObject )
		{
			try
			{
				get_probability_info_error = (int)j[ "00" ]; // エラー情報
				if ( get_probability_info_error == 0 )
				{
					probability_info = new PROBABILITY_INFO();
					probability_info.event_name = j[ "01" ].ToString(); // イベント名
					// DateTime.Parse throws on text it cannot read; the exception lands in the
					// catch and discards the whole result.
					probability_info.end_date = DateTime.Parse( j[ "02" ].ToString() ); // 終了時間
					// Only the value 1 counts as true; 0, 2 or any other number gives false. The
					// same rule applies to the ranking flag below.
					probability_info.exist_personal_reward = ( 1 == (int)j[ "03" ] );	// 個人報酬が存在するかフラグ
					probability_info.exist_ranking = ( 1 == (int)j[ "04" ] );			// ランキングが存在するかフラグ
					probability_info.win_count = (int)j[ "05" ]; // 勝利数
					probability_info.rank = (int)j[ "06" ]; // 順位
					probability_info.apppear_rate = (int)j[ "07" ]; // 出現確率
					// Key "08" holds what one finished match gives. "08" itself is read without a
					// presence check, while its drop list "02" is optional.
					probability_info.match_exp = (int)j[ "08" ][ "00" ]; // 1試合完了時獲得経験値
					probability_info.match_coin = (int)j[ "08" ][ "01" ]; // 1試合完了時獲得コイン
					var match_drop_items = new List<LdbGame.Stock>();
					// The key is tested through IDictionary first, so an absent drop list gives an
					// empty array instead of reaching the catch.
					if ( ((IDictionary)j[ "08" ]).Contains( "02" ) )
					{
						for ( int i=0; i<j[ "08" ][ "02" ].Count; i++ )
						{
							// Each index is formatted as a two-digit key: i = 0 reads "00", i = 7
							// reads "07", and i = 12 reads "12".
							var i_str = string.Format( "{0:D2}", i );
							var match_drop_item = new LdbGame.Stock();
							match_drop_item.type = (int)j[ "08" ][ "02" ][ i_str ][ "00" ];
							// An entry of type -1 ends the list: that entry and every later one
							// are left out. For entries "00", "01" (type -1) and "02", only "00"
							// is kept.
							if ( match_drop_item.type == -1 ) break;
							match_drop_item.param = (int)j[ "08" ][ "02" ][ i_str ][ "01" ];
							match_drop_item.name = j[ "08" ][ "02" ][ i_str ][ "02" ].ToString();
							match_drop_item.num = (int)j[ "08" ][ "02" ][ i_str ][ "03" ];
							// float.Parse(string) uses the current culture, so the text form of
							// the rate is read with that culture's decimal separator.
							match_drop_item.get_rate = float.Parse( j["08"][ "02" ][ i_str ][ "05" ].ToString() );		// 獲得可能率
							// get_rate_sp starts out equal to get_rate; nothing in this parser
							// changes it afterwards.
							match_drop_item.get_rate_sp = match_drop_item.get_rate;
							match_drop_item.get_rate_assho = float.Parse( j["08"][ "02" ][ i_str ][ "06" ].ToString() );	// 獲得可能率のブレ幅
							match_drop_item.get_flag = 2;			// 獲得不可能なボーナス獲得可能フラグ
							// For type 10 the count from the reply is replaced with 1. Every
							// reward list parsed in this class applies the same rule.
							if ( match_drop_item.type == 10 ) match_drop_item.num = 1;
							match_drop_items.Add( match_drop_item );
						}
					}
					probability_info.match_drop_items = match_drop_items.ToArray();
					var rank_rewards = new List<LdbPenetrateEvent.RANK_REWARD>();
					// Rank tiers under "09" and personal tiers under "10" are both optional; each
					// becomes an empty array when its key is absent.
					if ( ((IDictionary)j).Contains( "09" ) )
					{
						for ( int i=0; i<j[ "09" ].Count; i++ )
						{
							var i_str = string.Format( "{0:D2}", i );
							var rank_reward = new LdbPenetrateEvent.RANK_REWARD();
							rank_reward.start_rank = (int)j[ "09" ][ i_str ][ "00" ]; // 報酬配布先頭順位
							rank_reward.end_rank = (int)j[ "09" ][ i_str ][ "01" ]; // 報酬配布末尾順位
							var rewards = new List<LdbPenetrateEvent.REWARD_DATA>();
							// A tier's own rewards sit one level deeper, under "02", in the same
							// index-keyed form. Unlike the tier list itself, this key is not
							// checked for presence.
							for ( int k=0; k<j[ "09" ][ i_str ][ "02" ].Count; k++ )
							{
								var k_str = string.Format( "{0:D2}", k );
								var reward_data = new LdbPenetrateEvent.REWARD_DATA();
								reward_data.type = (int)j[ "09" ][ i_str ][ "02" ][ k_str ][ "00" ];
								reward_data.param = (int)j[ "09" ][ i_str ][ "02" ][ k_str ][ "01" ];
								reward_data.name = j[ "09" ][ i_str ][ "02" ][ k_str ][ "02" ].ToString();
								reward_data.num = (int)j[ "09" ][ i_str ][ "02" ][ k_str ][ "03" ];
								if ( reward_data.type == 10 ) reward_data.num = 1;
								rewards.Add( reward_data );
							}
							rank_reward.rewards = rewards.ToArray();
							rank_rewards.Add( rank_reward );
						}
						// Sorts tiers by ascending start_rank, so tiers that arrive starting at
						// 11, 1 and 4 end up as 1, 4, 11; the order in the reply is not kept.
						rank_rewards.Sort( (_a,_b) => _a.start_rank - _b.start_rank );
					}
					probability_info.rank_rewards = rank_rewards.ToArray();
					var personal_rewards = new List<LdbPenetrateEvent.PERSONAL_REWARD>();
					if ( ((IDictionary)j).Contains( "10" ) )
					{
						for ( int i=0; i<j[ "10" ].Count; i++ )
						{
							var i_str = string.Format( "{0:D2}", i );
							var personal_reward = new LdbPenetrateEvent.PERSONAL_REWARD();
							personal_reward.win_count = (int)j[ "10" ][ i_str ][ "00" ]; // 報酬獲得勝利数
							var rewards = new List<LdbPenetrateEvent.REWARD_DATA>();
							for ( int k=0; k<j[ "10" ][ i_str ][ "01" ].Count; k++ )
							{
								var k_str = string.Format( "{0:D2}", k );
								var reward_data = new LdbPenetrateEvent.REWARD_DATA();
								reward_data.type = (int)j[ "10" ][ i_str ][ "01" ][ k_str ][ "00" ];
								reward_data.param = (int)j[ "10" ][ i_str ][ "01" ][ k_str ][ "01" ];
								reward_data.name = j[ "10" ][ i_str ][ "01" ][ k_str ][ "02" ].ToString();
								reward_data.num = (int)j[ "10" ][ i_str ][ "01" ][ k_str ][ "03" ];
								if ( reward_data.type == 10 ) reward_data.num = 1;
								rewards.Add( reward_data );
							}
							personal_reward.rewards = rewards.ToArray();
							personal_rewards.Add( personal_reward );
						}
						// Sorts personal tiers by ascending win_count, so the tier reached with
						// the fewest wins comes first.
						personal_rewards.Sort( (_a,_b) => _a.win_count - _b.win_count );
					}
					probability_info.personal_rewards = personal_rewards.ToArray();

					// Notice key "11" is read without a presence check, unlike "09", "10" and
					// "12".
					probability_info.info = new LdbInformation.Information();
					probability_info.info.info_id = -1;
					probability_info.info.info_id = (int)j[ "11" ][ "00" ]; // お知らせ識別ID
					probability_info.info.title = j[ "11" ][ "01" ].ToString(); // タイトル
					probability_info.info.content = (string)j[ "11" ][ "02" ]; // お知らせ内容
					probability_info.info.image_id = (int)j[ "11" ][ "03" ]; // サムネ画像識別ID
					probability_info.info.datetime = (string)j[ "11" ][ "04" ]; // お知らせ日時
					probability_info.info.category_id = (LdbInformation.Category)(int)j[ "11" ][ "06" ]; // お知らせカテゴリID
					probability_info.info.jump_id = (int)j[ "11" ][ "07" ]; // 遷移識別ID
					int is_sns = (int)j[ "11" ][ "05" ]; // SNSフラグ
					// Any non-zero SNS flag maps to true, not just 1.
					if ( is_sns != 0 ) probability_info.info.is_sns = true;
					else probability_info.info.is_sns = false;
					probability_info.info.event_name = j[ "11" ][ "08" ].ToString(); // イベント名
					probability_info.info.event_start = j[ "11" ][ "09" ].ToString(); // イベント開始日時
					probability_info.info.event_end = j[ "11" ][ "10" ].ToString(); // イベント終了日時
					probability_info.info.sns_post_message = j[ "11" ][ "11" ].ToString(); // SNS投稿メッセージ
					// Notice keys "12" and "14" are not read, so link_url is always null and
					// link_param_2 always -1 here.
					probability_info.info.link_url = null;
					probability_info.info.link_param_1 = (int)j[ "11" ][ "13" ];
					probability_info.info.link_param_2 = -1;
					probability_info.info.pickup_start = j[ "11" ][ "15" ].ToString(); // ピックアップ開始日時
					probability_info.info.pickup_end = j[ "11" ][ "16" ].ToString(); // ピックアップ終了日時

					// The pass-up values are optional. When "12" is missing, both keep the default
					// 0 of a new PROBABILITY_INFO.
					if ( ((IDictionary)j).Contains("12") == true )
					{
						probability_info.pass_up_regular = (int)j[ "12" ][ "00" ];
						probability_info.pass_up_gold = (int)j[ "12" ][ "01" ];
					}
				}
			}
			catch { probability_info = null; }
		}
	}

	#endregion // 確率ダイアログ用データ

	#region 限定クエスト情報

	/// <summary>
	/// Null while a request is in flight, and after a reply that is not an object, lacks an object
	/// under "00", or throws while parsing. Readers must handle null even after
	/// on_finished_get_event_info becomes true.
	/// </summary>
	public EVENT_INFO event_info;
	/// <summary>
	/// Areas are sorted by area_id and stages by stage_id. Each stage carries the notices whose
	/// display term held the parse time and the battles whose event term had not ended by then,
	/// both sorted by start.
	/// </summary>
	public class EVENT_INFO
	{
		public List<AREA_INFO> area_infos;

		public class AREA_INFO
		{
			public int								area_id;			// 区分ごとのID
			public bool								show_history_button;// 限定クエストボタン表示フラグ
			public List<STAGE_INFO>					stage_infos;		// ステージ詳細

			public class STAGE_INFO
			{
				public int							stage_id;			// ステージごとのID
				public List<NOTICE_INFO>			notice_infos;		// お知らせ情報
				public List<BATTLE_INFO>			battle_infos;		// 開催情報

				public class NOTICE_INFO
				{
					public string					event_name;			// イベント名
					public LdbPenetrateEvent.Term	term;				// 期間
				}

				public class BATTLE_INFO
				{
					public int						event_id;			// イベントID
					public string					event_name;			// イベント名
					public int						branch_number;		// 枝番ID
					public LdbPenetrateEvent.Term	term;				// 期間
				}
			}
		}

		/// <summary>
		/// List.Find returns the first match or null, so an unknown area_id gives null. If ids
		/// repeat, the first one in list order wins.
		/// </summary>
		public AREA_INFO GetAreaInfo( int area_id )
		{
			return area_infos.Find( ( _a ) => _a.area_id == area_id );
		}

		/// <summary>
		/// Returns null when either the area or the stage is not found.
		/// </summary>
		public AREA_INFO.STAGE_INFO GetStageInfo( int area_id, int stage_id )
		{
			AREA_INFO.STAGE_INFO result = null;
			AREA_INFO area_info = GetAreaInfo( area_id );
			if ( area_info != null )
			{
				result = area_info.stage_infos.Find( ( _s ) => _s.stage_id == stage_id );
			}
			return result;
		}

		/// <summary>
		/// Notices are sorted by start, so this returns the earliest-starting one that covers date.
		/// For a notice from 10:00 to 12:00, dates of 10:00 and 11:59 match but 12:00 does not, the
		/// same as Term.InTerm.
		/// </summary>
		public AREA_INFO.STAGE_INFO.NOTICE_INFO GetNoticeInfo( int area_id, int stage_id, DateTime date )
		{
			AREA_INFO.STAGE_INFO.NOTICE_INFO result = null;
			AREA_INFO.STAGE_INFO stage_info = GetStageInfo( area_id, stage_id );
			if ( stage_info != null )
			{
				result = stage_info.notice_infos.Find( ( _n ) => ( _n.term.start <= date && _n.term.end > date ) );
			}
			return result;
		}

		/// <summary>
		/// Walks stages in stage_id order and returns the first match from the lowest such stage.
		/// This is not necessarily the earliest-starting notice across the whole area.
		/// </summary>
		public AREA_INFO.STAGE_INFO.NOTICE_INFO GetNoticeInfo( int area_id, DateTime date )
		{
			AREA_INFO.STAGE_INFO.NOTICE_INFO result = null;
			AREA_INFO area_info = GetAreaInfo( area_id );
			if ( area_info != null )
			{
				foreach ( AREA_INFO.STAGE_INFO stage_info in area_info.stage_infos )
				{
					if ( stage_info != null )
					{
						result = stage_info.notice_infos.Find( ( _n ) => ( _n.term.start <= date && _n.term.end > date ) );
						if ( result != null )
						{
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same lookup as the stage-level notice query, applied to battles: the earliest-starting
		/// battle whose term covers date, or null.
		/// </summary>
		public AREA_INFO.STAGE_INFO.BATTLE_INFO GetBattleInfo( int area_id, int stage_id, DateTime date )
		{
			AREA_INFO.STAGE_INFO.BATTLE_INFO result = null;
			AREA_INFO.STAGE_INFO stage_info = GetStageInfo( area_id, stage_id );
			if ( stage_info != null )
			{
				result = stage_info.battle_infos.Find( ( _b ) => ( _b.term.start <= date && _b.term.end > date ) );
			}
			return result;
		}

		/// <summary>
		/// Returns the first covering battle from the lowest stage_id that has one, not the
		/// earliest battle across the area.
		/// </summary>
		public AREA_INFO.STAGE_INFO.BATTLE_INFO GetBattleInfo( int area_id, DateTime date )
		{
			AREA_INFO.STAGE_INFO.BATTLE_INFO result = null;
			AREA_INFO area_info = GetAreaInfo( area_id );
			if ( area_info != null )
			{
				foreach ( AREA_INFO.STAGE_INFO stage_info in area_info.stage_infos )
				{
					if ( stage_info != null )
					{
						result = stage_info.battle_infos.Find( ( _n ) => ( _n.term.start <= date && _n.term.end > date ) );
						if ( result != null )
						{
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Lists each area at most once, in area_id order, if any of its battles covers date. The
		/// Contains check stops repeats when several battles in one area match.
		/// </summary>
		public AREA_INFO[] GetBattleAllAreaInfos( DateTime date )
		{
			List<AREA_INFO> result = new List<AREA_INFO>();
			foreach ( AREA_INFO area_info in area_infos )
			{
				if ( area_info != null )
				{
					foreach ( AREA_INFO.STAGE_INFO stage_info in area_info.stage_infos )
					{
						if ( stage_info != null )
						{
							foreach ( var battle_info in stage_info.battle_infos )
							{
								if ( battle_info != null && !result.Contains( area_info ) && battle_info.term.InTerm( date ) )
								{
									result.Add( area_info );
								}
							}
						}
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Lists each stage at most once, ordered by area and then by stage, if any of its battles
		/// covers date.
		/// </summary>
		public AREA_INFO.STAGE_INFO[] GetBattleAllStageInfos( DateTime date )
		{
			List<AREA_INFO.STAGE_INFO> result = new List<AREA_INFO.STAGE_INFO>();
			foreach ( AREA_INFO area_info in area_infos )
			{
				if ( area_info != null )
				{
					foreach ( AREA_INFO.STAGE_INFO stage_info in area_info.stage_infos )
					{
						if ( stage_info != null )
						{
							foreach ( var battle_info in stage_info.battle_infos )
							{
								if ( battle_info != null && !result.Contains( stage_info ) && battle_info.term.InTerm( date ) )
								{
									result.Add( stage_info );
								}
							}
						}
					}
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Returns every battle that covers date, ordered by area, then stage, then start time.
		/// </summary>
		public AREA_INFO.STAGE_INFO.BATTLE_INFO[] GetAllBattleInfos( DateTime date )
		{
			List<AREA_INFO.STAGE_INFO.BATTLE_INFO> result = new List<AREA_INFO.STAGE_INFO.BATTLE_INFO>();
			foreach ( AREA_INFO area_info in area_infos )
			{
				if ( area_info != null )
				{
					foreach ( AREA_INFO.STAGE_INFO stage_info in area_info.stage_infos )
					{
						if ( stage_info != null )
						{
							foreach ( var battle_info in stage_info.battle_infos )
							{
								if ( battle_info != null && !result.Contains( battle_info ) && battle_info.term.InTerm( date ) )
								{
									result.Add( battle_info );
								}
							}
						}
					}
				}
			}
			return result.ToArray();
		}

		//いずれかの区分で限定クエストが期間中かを調べる
		public int isPenetrateNow( DateTime date )
		{
			// Bit 1 is set for an active battle in an area whose id is below 10000, and bit 2 for
			// an id of 10000 or above. If areas 3 and 10002 are both active, the result is 1 | 2 =
			// 3, and the scan stops at that point because no further bit can be added; 0 means
			// nothing is active.
			int result = 0;
			foreach ( AREA_INFO area_info in area_infos )
			{
				if ( area_info != null )
				{
					foreach ( AREA_INFO.STAGE_INFO stage_info in area_info.stage_infos )
					{
						if ( stage_info != null )
						{
							foreach ( var battle_info in stage_info.battle_infos )
							{
								if ( battle_info != null && battle_info.term.InTerm( date ) )
								{
									result |= (area_info.area_id >= 10000 ? 2 : 1);
									if (result == 3) {//初心者と免許皆伝両方が開催中だったら、ここで終了
										return result;
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

	}

	/// <summary>
	/// Completion is signalled both by the optional callback and by on_finished_get_event_info.
	/// </summary>
	public void GetEventInfo(Action on_finished = null)
	{
		StartCoroutine(_get_event_info( on_finished ));
	}

	/// <summary>
	/// Set to false when a request starts and to true once its command finishes, whether or not the
	/// reply parsed.
	/// </summary>
	public bool on_finished_get_event_info = false;
	/// <summary>
	/// event_info is cleared before sending, so while the request runs and after a failed reply,
	/// readers see null.
	/// </summary>
	IEnumerator _get_event_info( Action on_finished = null )
	{
		on_finished_get_event_info = false;
		event_info = null;
		NwCmdPenetrateEventGetEventInfo nc = NetworkManager.Instance.GetCmd<NwCmdPenetrateEventGetEventInfo>();
		nc.ExecCmd();
		while ( ! nc.IsFinished() ){ yield return null; }
		on_finished_get_event_info = true;
		if ( on_finished != null ) on_finished();
	}

	public void ResponceGetEventInfo(JsonData j)
	{
		if ( j.IsObject )
		{
			try
			{
				// Without an object under "00", event_info stays null even though the reply was an
				// object.
				if ( ((IDictionary)j).Contains( "00" ) && j[ "00" ].IsObject )
				{
					// The current time is captured once, so every notice and battle filter below
					// is judged against the same instant.
					DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
					event_info = new EVENT_INFO();
					event_info.area_infos = new List<EVENT_INFO.AREA_INFO>();
					for ( int i=0,imax=j[ "00" ].Count; i<imax; i++ )
					{
						var i_str = string.Format( "{0:D2}", i );
						var area_info = new EVENT_INFO.AREA_INFO();
						area_info.area_id = (int)j[ "00" ][ i_str ][ "00" ];
						area_info.show_history_button = ( 1 == (int)j[ "00" ][ i_str ][ "01" ] );
						area_info.stage_infos = new List<EVENT_INFO.AREA_INFO.STAGE_INFO>();
						for( int k=0,kmax=j[ "00" ][ i_str ][ "02" ].Count; k<kmax; k++ )
						{
							var k_str = string.Format( "{0:D2}", k );
							var stage_info = new EVENT_INFO.AREA_INFO.STAGE_INFO();
							stage_info.stage_id = (int)j[ "00" ][ i_str ][ "02" ][ k_str ][ "00" ];
							stage_info.notice_infos = new List<EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO>();
							stage_info.battle_infos = new List<EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO>();
							// A stage without key "01" keeps empty notice and battle lists; the
							// stage itself is still added.
							if ( ((IDictionary)j[ "00" ][ i_str ][ "02" ][ k_str ]).Contains( "01" ) )
							{
								for( int m=0,mmax=j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ].Count; m<mmax; m++ )
								{
									var m_str = string.Format( "{0:D2}", m );
									var event_id = (int)j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "00" ];
									var event_name = j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "01" ].ToString();
									var branch_number = (int)j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "02" ];
									var display_start_date = j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "03" ].ToString();
									var display_end_date = j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "04" ].ToString();
									// Term(string, string) turns an empty or unparsable bound into
									// a never-matching edge. A display term with either bound
									// unusable never adds a notice, and an event term with an
									// unusable end never adds a battle.
									LdbPenetrateEvent.Term display_term = new LdbPenetrateEvent.Term( display_start_date, display_end_date );
									var event_start_date = j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "05" ].ToString();
									var event_end_date = j[ "00" ][ i_str ][ "02" ][ k_str ][ "01" ][ m_str ][ "06" ].ToString();
									LdbPenetrateEvent.Term event_term = new LdbPenetrateEvent.Term( event_start_date, event_end_date );
									// Notices are kept only when they are showing at parse time.
									if ( display_term.InTerm( now ) )
									{
										var exist = new EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO();
										exist.event_name = event_name;
										exist.term = display_term;
										stage_info.notice_infos.Add( exist );
									}
									// Battles are kept as long as they have not ended, including
									// ones that start later. Queries with a later date can
									// therefore find them without a new request, though not past
									// their end.
									if ( event_term.end > now )
									{
										var exist = new EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO();
										exist.event_id = event_id;
										exist.event_name = event_name;
										exist.branch_number = branch_number;
										exist.term = event_term;
										stage_info.battle_infos.Add( exist );
									}
								}
								// Sorting by start is what makes the Find calls in the lookup
								// methods return the earliest-starting match.
								stage_info.notice_infos.Sort( ( _a, _b ) => _a.term.start.CompareTo( _b.term.start ) );
								stage_info.battle_infos.Sort( ( _a, _b ) => _a.term.start.CompareTo( _b.term.start ) );
							}
							area_info.stage_infos.Add( stage_info );
						}
						// Stages are ordered by ascending stage_id; the area-level lookups depend
						// on this order.
						area_info.stage_infos.Sort( ( _a, _b ) => _a.stage_id - _b.stage_id );
						event_info.area_infos.Add( area_info );
					}
					// Areas are ordered by ascending area_id, which sets the order of
					// GetBattleAllAreaInfos and the other scans.
					event_info.area_infos.Sort( ( _a, _b ) => _a.area_id - _b.area_id );
				}
			}
			catch { event_info = null; }
		}
	}

	#endregion // 限定クエスト情報

	#region 限定クエスト報酬情報

	/// <summary>
	/// One event's reward and notice details; the reply's "02" and "03" strings become event_term.
	/// </summary>
	public class EVENT_DETAIL_INFO
	{
		public int			event_id;					// イベントID
		public string		event_name;					// イベント名
		public LdbPenetrateEvent.Term	event_term;		// 期間
		/// <summary>
		/// Left at DateTime.MinValue when the text is empty or fails TryParse.
		/// </summary>
		public DateTime		publish_end_date;			// 報せ公開終了日時
		public int			banner_id;					// バナー識別ID
		public bool			exist_personal_reward;		// 個人報酬が存在するかフラグ　(個人報酬が存在しないので強制的に報酬一覧画面へ遷移する時に必要)
		public bool			exist_ranking;				// ランキングが存在するかフラグ　(ランキングが存在しないので強制的に報酬一覧画面へ遷移する時に必要)
		public int			win_count;					// 勝利数
		public LdbPenetrateEvent.RANK_REWARD[]		rank_rewards;		// ランキング報酬
		public LdbPenetrateEvent.PERSONAL_REWARD[]	personal_rewards;	// 個人報酬
		public LdbInformation.Information			info;				// お報せ情報
	}

	/// <summary>
	/// Rebuilt on each request: emptied before sending, appended to by the parser, sorted by
	/// event_id, and emptied again if parsing throws.
	/// </summary>
	public List<EVENT_DETAIL_INFO> event_detail_infos = new List<EVENT_DETAIL_INFO>();

	public void GetEventDetailInfo(Action on_finished = null)
	{
		StartCoroutine(_get_event_detail_info( on_finished ));
	}

	/// <summary>
	/// Clearing before sending means callers see an empty list if no reply is parsed.
	/// </summary>
	IEnumerator _get_event_detail_info( Action on_finished = null )
	{
		event_detail_infos.Clear();
		NwCmdPenetrateEventGetEventDetailInfo nc = NetworkManager.Instance.GetCmd<NwCmdPenetrateEventGetEventDetailInfo>();
		nc.ExecCmd();
		while ( ! nc.IsFinished() ){ yield return null; }
		if ( on_finished != null ) on_finished();
	}

	/// <summary>
	/// Appends without clearing first, so an empty starting list relies on _get_event_detail_info
	/// having cleared it.
	/// </summary>
	public void ResponceGetEventDetailInfo(JsonData j)
	{
		if ( j.IsObject )
		{
			try
			{
				// When "00" is absent, the list stays empty.
				if ( ((IDictionary)j).Contains( "00" ) )
				{
					for ( int i=0,imax=j[ "00" ].Count; i<imax; ++i )
					{
						var i_str = string.Format( "{0:D2}", i );
						var event_info = new EVENT_DETAIL_INFO();
						event_info.event_id = (int)j[ "00" ][ i_str ][ "00" ]; // イベントID
						event_info.event_name = j[ "00" ][ i_str ][ "01" ].ToString(); // イベント名
						var start_date = j[ "00" ][ i_str ][ "02" ].ToString();
						var end_date = j[ "00" ][ i_str ][ "03" ].ToString();
						event_info.event_term = new LdbPenetrateEvent.Term( start_date, end_date );
						// DateTime.MinValue is set first so that a bad or empty publish date still
						// leaves a defined value.
						event_info.publish_end_date = DateTime.MinValue;
						var publish_end_date = j[ "00" ][ i_str ][ "04" ].ToString();
						DateTime date;
						if ( !string.IsNullOrEmpty( publish_end_date ) && DateTime.TryParse( publish_end_date, out date ) )
						{
							event_info.publish_end_date = date;
						}
						event_info.banner_id = (int)j[ "00" ][ i_str ][ "05" ]; // バナー識別ID
						event_info.exist_personal_reward = ( 1 == (int)j[ "00" ][ i_str ][ "06" ] );	// 個人報酬が存在するかフラグ
						event_info.exist_ranking = ( 1 == (int)j[ "00" ][ i_str ][ "07" ] );			// ランキングが存在するかフラグ
						event_info.win_count = (int)j[ "00" ][ i_str ][ "08" ]; // 勝利数
						var rank_rewards = new List<LdbPenetrateEvent.RANK_REWARD>();
						// Per event, rank tiers sit under "10", personal tiers under "11" and the
						// notice under "12"; key "09" is not read.
						if ( ((IDictionary)j[ "00" ][ i_str ]).Contains( "10" ) )
						{
							for ( int k=0,kmax=j[ "00" ][ i_str ][ "10" ].Count; k<kmax; ++k )
							{
								var k_str = string.Format( "{0:D2}", k );
								var rank_reward = new LdbPenetrateEvent.RANK_REWARD();
								rank_reward.start_rank = (int)j[ "00" ][ i_str ][ "10" ][ k_str ][ "00" ]; // 報酬配布先頭順位
								rank_reward.end_rank = (int)j[ "00" ][ i_str ][ "10" ][ k_str ][ "01" ]; // 報酬配布末尾順位
								var rewards = new List<LdbPenetrateEvent.REWARD_DATA>();
								for ( int m=0,mmax=j[ "00" ][ i_str ][ "10" ][ k_str ][ "02" ].Count; m<mmax; ++m )
								{
									var m_str = string.Format( "{0:D2}", m );
									var reward_data = new LdbPenetrateEvent.REWARD_DATA();
									reward_data.type = (int)j[ "00" ][ i_str ][ "10" ][ k_str ][ "02" ][ m_str ][ "00" ];
									reward_data.param = (int)j[ "00" ][ i_str ][ "10" ][ k_str ][ "02" ][ m_str ][ "01" ];
									reward_data.name = j[ "00" ][ i_str ][ "10" ][ k_str ][ "02" ][ m_str ][ "02" ].ToString();
									reward_data.num = (int)j[ "00" ][ i_str ][ "10" ][ k_str ][ "02" ][ m_str ][ "03" ];
									if ( reward_data.type == 10 ) reward_data.num = 1;
									rewards.Add( reward_data );
								}
								rank_reward.rewards = rewards.ToArray();
								rank_rewards.Add( rank_reward );
							}
							rank_rewards.Sort( (_a,_b) => _a.start_rank - _b.start_rank );
						}
						event_info.rank_rewards = rank_rewards.ToArray();
						var personal_rewards = new List<LdbPenetrateEvent.PERSONAL_REWARD>();
						if ( ((IDictionary)j[ "00" ][ i_str ]).Contains( "11" ) )
						{
							for ( int k=0,kmax=j[ "00" ][ i_str ][ "11" ].Count; k<kmax; ++k )
							{
								var k_str = string.Format( "{0:D2}", k );
								var personal_reward = new LdbPenetrateEvent.PERSONAL_REWARD();
								personal_reward.win_count = (int)j[ "00" ][ i_str ][ "11" ][ k_str ][ "00" ]; // 報酬獲得勝利数
								var rewards = new List<LdbPenetrateEvent.REWARD_DATA>();
								for ( int m=0,mmax=j[ "00" ][ i_str ][ "11" ][ k_str ][ "01" ].Count; m<mmax; ++m )
								{
									var m_str = string.Format( "{0:D2}", m );
									var reward_data = new LdbPenetrateEvent.REWARD_DATA();
									reward_data.type = (int)j[ "00" ][ i_str ][ "11" ][ k_str ][ "01" ][ m_str ][ "00" ];
									reward_data.param = (int)j[ "00" ][ i_str ][ "11" ][ k_str ][ "01" ][ m_str ][ "01" ];
									reward_data.name = j[ "00" ][ i_str ][ "11" ][ k_str ][ "01" ][ m_str ][ "02" ].ToString();
									reward_data.num = (int)j[ "00" ][ i_str ][ "11" ][ k_str ][ "01" ][ m_str ][ "03" ];
									if ( reward_data.type == 10 ) reward_data.num = 1;
									rewards.Add( reward_data );
								}
								personal_reward.rewards = rewards.ToArray();
								personal_rewards.Add( personal_reward );
							}
							personal_rewards.Sort( (_a,_b) => _a.win_count - _b.win_count );
						}
						event_info.personal_rewards = personal_rewards.ToArray();

						// The notice uses the same field layout as the probability reply's "11".
						event_info.info = new LdbInformation.Information();
						event_info.info.info_id = -1;
						event_info.info.info_id = (int)j[ "00" ][ i_str ][ "12" ][ "00" ]; // お知らせ識別ID
						event_info.info.title = j[ "00" ][ i_str ][ "12" ][ "01" ].ToString(); // タイトル
						event_info.info.content = (string)j[ "00" ][ i_str ][ "12" ][ "02" ]; // お知らせ内容
						event_info.info.image_id = (int)j[ "00" ][ i_str ][ "12" ][ "03" ]; // サムネ画像識別ID
						event_info.info.datetime = (string)j[ "00" ][ i_str ][ "12" ][ "04" ]; // お知らせ日時
						event_info.info.category_id = (LdbInformation.Category)(int)j[ "00" ][ i_str ][ "12" ][ "06" ]; // お知らせカテゴリID
						event_info.info.jump_id = (int)j[ "00" ][ i_str ][ "12" ][ "07" ]; // 遷移識別ID
						int is_sns = (int)j[ "00" ][ i_str ][ "12" ][ "05" ]; // SNSフラグ
						if ( is_sns != 0 ) event_info.info.is_sns = true;
						else event_info.info.is_sns = false;
						event_info.info.event_name = j[ "00" ][ i_str ][ "12" ][ "08" ].ToString(); // イベント名
						event_info.info.event_start = j[ "00" ][ i_str ][ "12" ][ "09" ].ToString(); // イベント開始日時
						event_info.info.event_end = j[ "00" ][ i_str ][ "12" ][ "10" ].ToString(); // イベント終了日時
						event_info.info.sns_post_message = j[ "00" ][ i_str ][ "12" ][ "11" ].ToString(); // SNS投稿メッセージ
						event_info.info.link_url = null;
						event_info.info.link_param_1 = (int)j[ "00" ][ i_str ][ "12" ][ "13" ];
						event_info.info.link_param_2 = -1;
						event_info.info.pickup_start = j[ "00" ][ i_str ][ "12" ][ "15" ].ToString(); // ピックアップ開始日時
						event_info.info.pickup_end = j[ "00" ][ i_str ][ "12" ][ "16" ].ToString(); // ピックアップ終了日時

						event_detail_infos.Add( event_info );
					}
					// Events are ordered by ascending event_id.
					event_detail_infos.Sort( (_a,_b) => _a.event_id - _b.event_id );
				}
			}
			catch
			{
				// One malformed event discards all events, including those already added.
				event_detail_infos.Clear();
			}
		}

	}

	/// <summary>
	/// Set only by ResponseTourOver; ResponseTourStart clears it.
	/// </summary>
	private RESULT_MATCH_OVER result_match_over;
	public RESULT_MATCH_OVER ResultMatchOver
	{
		get{ return result_match_over; }
	}

	/// <summary>
	/// When error is non-zero, only error is filled: event_name stays null, the counts 0 and
	/// get_personal_rewards null.
	/// </summary>
	public class RESULT_MATCH_OVER
	{
		public int error;
		public string event_name;
		public int win_count;
		public int rank;
		public PERSONAL_REWARD[] get_personal_rewards;
	}

	/// <summary>
	/// Reads flag "24" into occur_penetrate, where only 1 is true and an absent key means false,
	/// then drops the previous match-over result.
	/// </summary>
	public void ResponseTourStart(JsonData j)
	{
		if ( ((IDictionary)j).Contains( "24" ) ) occur_penetrate = ( 1 == (int)j[ "24" ] );
		else occur_penetrate = false;
		result_match_over = null;
	}

	/// <summary>
	/// The result stays null when the reply is not an object, has no "11", or throws while parsing.
	/// </summary>
	public void ResponseTourOver(JsonData j)
	{
		result_match_over = null;
		if ( j.IsObject )
		{
			try
			{
				if ( ((IDictionary)j).Contains( "11" ) )
				{
					result_match_over = new RESULT_MATCH_OVER();
					result_match_over.error = (int)j[ "11" ][ "00" ]; // エラー情報
					if ( result_match_over.error == 0 )
					{
						result_match_over.event_name = j[ "11" ][ "01" ].ToString(); // イベント名
						result_match_over.win_count = (int)j[ "11" ][ "02" ]; // 勝利数
						result_match_over.rank = (int)j[ "11" ][ "03" ]; // 順位
						var personal_rewards = new List<LdbPenetrateEvent.PERSONAL_REWARD>();
						// Rewards earned are optional; without "04", get_personal_rewards is an
						// empty array.
						if ( ((IDictionary)j[ "11" ]).Contains( "04" ) )
						{
							for ( int i=0; i<j[ "11" ][ "04" ].Count; i++ )
							{
								var i_str = string.Format( "{0:D2}", i );
								var personal_reward = new LdbPenetrateEvent.PERSONAL_REWARD();
								personal_reward.win_count = (int)j[ "11" ][ "04" ][ i_str ][ "00" ]; // 報酬獲得勝利数
								var rewards = new List<LdbPenetrateEvent.REWARD_DATA>();
								for ( int k=0; k<j[ "11" ][ "04" ][ i_str ][ "01" ].Count; k++ )
								{
									var k_str = string.Format( "{0:D2}", k );
									var reward_data = new LdbPenetrateEvent.REWARD_DATA();
									reward_data.type = (int)j[ "11" ][ "04" ][ i_str ][ "01" ][ k_str ][ "00" ];
									reward_data.param = (int)j[ "11" ][ "04" ][ i_str ][ "01" ][ k_str ][ "01" ];
									reward_data.name = j[ "11" ][ "04" ][ i_str ][ "01" ][ k_str ][ "02" ].ToString();
									reward_data.num = (int)j[ "11" ][ "04" ][ i_str ][ "01" ][ k_str ][ "03" ];
									if ( reward_data.type == 10 ) reward_data.num = 1;
									rewards.Add( reward_data );
								}
								personal_reward.rewards = rewards.ToArray();
								personal_rewards.Add( personal_reward );
							}
							personal_rewards.Sort( (_a,_b) => _a.win_count - _b.win_count );
						}
						result_match_over.get_personal_rewards = personal_rewards.ToArray();
					}
				}
			}
			catch { result_match_over = null; }
		}
	}


	/// <summary>
	/// Every parser that builds these tiers sorts them by start_rank.
	/// </summary>
	public class RANK_REWARD
	{
		public int start_rank;
		public int end_rank;
		public LdbPenetrateEvent.REWARD_DATA[] rewards;
	}

	/// <summary>
	/// Every parser that builds these tiers sorts them by win_count.
	/// </summary>
	public class PERSONAL_REWARD
	{
		public int win_count;
		public LdbPenetrateEvent.REWARD_DATA[] rewards;
	}

	/// <summary>
	/// After parsing, num is always 1 when type is 10.
	/// </summary>
	public class REWARD_DATA
	{
		public int type;
		public int param;
		public string name;
		public int num;
	}

	#endregion // 限定クエスト報酬情報

	#region ランキング

	/// <summary>
	/// -1 while a request is pending or after a failed parse; otherwise the code from key "00".
	/// </summary>
	public int ranking_error;
	public string ranking_event_name;
	public int ranking_win_count;
	/// <summary>
	/// Null until a reply with error 0 is parsed.
	/// </summary>
	public ui_event_ranking.RANKING_INFO ranking_info;

	/// <summary>
	/// Set by ResponseTourStart and also writable through OccurPenetrate.
	/// </summary>
	private bool occur_penetrate;
	public bool OccurPenetrate
	{
		get{ return occur_penetrate; }
		set{ occur_penetrate = value; }
	}

	/// <summary>
	/// Invoked once when the ranking command finishes and then cleared, so it must be assigned
	/// again for each GetRanking call.
	/// </summary>
	public Action actionGetRankingFinish;//ランキング取得終了時に呼ばれる処理

	/// <summary>
	/// Resets the error, info and event name before sending. ranking_win_count is not reset, so it
	/// keeps the value from the last successful reply.
	/// </summary>
	public void GetRanking(int _event_id, int _start_position, int _user_ranking_flag)
	{
		ranking_error = -1;
		ranking_info = null;
		ranking_event_name = string.Empty;
		StartCoroutine(_get_ranking( _event_id, _start_position, _user_ranking_flag ) );
	}

	/// <summary>
	/// If no callback was assigned when the command finishes, nothing is signalled.
	/// </summary>
	IEnumerator _get_ranking(int _event_id, int _start_position, int _user_ranking_flag)
	{
		NwCmdPenetrateRanking nc = NetworkManager.Instance.GetCmd<NwCmdPenetrateRanking>();
		nc.ExecCmd( _event_id, _start_position, _user_ranking_flag );
		while ( ! nc.IsFinished() ){ yield return null; }
		if (actionGetRankingFinish != null) {
			actionGetRankingFinish();
			actionGetRankingFinish = null;
		}
	}

	public void ResponseRanking(JsonData j)
	{
		if ( j.IsObject )
		{
			try
			{
				ranking_error = (int)j[ "00" ];						// エラー情報
				if (ranking_error == 0)
				{
					ranking_info = new ui_event_ranking.RANKING_INFO();
					ranking_info.mode = ui_event_ranking.Mode.Penetrate;
					ranking_event_name = j[ "01" ].ToString();			// イベント名
					ranking_info.my_rank = (int)j[ "02" ];				// ユーザー順位
					ranking_win_count = (int)j[ "03" ];					// 勝利数
					ranking_info.start_position = (int)j[ "04" ];		// 表示されているランキング開始位置
					ranking_info.ranking_total_num = (int)j[ "06" ];	// 総ランキング件数

					var users = new List<ui_event_ranking.RANKING_INFO.USER_INFO>();
					// Users are read only when "05" exists and the total count is positive;
					// otherwise users is an empty array, not null.
					if( ((IDictionary)j).Contains("05") && 0 < ranking_info.ranking_total_num)// ランキング情報
					{
						for ( int j_i = 0; j_i < j["05"].Count; ++j_i )
						{
							var j_i_str = string.Format( "{0:D2}", j_i );
							var user_info = new ui_event_ranking.RANKING_INFO.USER_INFO();
							user_info.ranking_user_id = (int)j[ "05" ][ j_i_str ][ "00" ];		// ユーザーID
							user_info.ranking_team_name = j[ "05" ][ j_i_str ][ "01" ].ToString();	// クラブ名
							user_info.ranking_emblem = (int)j[ "05" ][ j_i_str ][ "02" ];		// エンブレムID
							user_info.ranking_order = (int)j[ "05" ][ j_i_str ][ "03" ];		// 順位
							user_info.score_1 = (int)j[ "05" ][ j_i_str ][ "04" ];				// 勝利数
							user_info.score_2 = -1;	// 未使用
							user_info.keyman_player_mst_id = (int)j[ "05" ][ j_i_str ][ "05" ];
							// Parsed from the value's text into a long, so ids beyond the int
							// range are kept.
							user_info.keyman_player_mng_id = long.Parse(j[ "05" ][ j_i_str ][ "06" ].ToString());
							user_info.status_ban = (int)j [ "05" ][ j_i_str ][ "07" ];
							user_info.star = (int)j [ "05" ][ j_i_str ][ "08" ];
							users.Add( user_info );
						}
						// Users are ordered by ascending rank.
						users.Sort( ( _a, _b ) => _a.ranking_order - _b.ranking_order );
					}
					ranking_info.users = users.ToArray();
				}
				else
				{
					// With a non-zero error, ranking_event_name stays empty, as GetRanking set it.
					ranking_info = null;
				}
			}
			catch
			{
				// Any parse failure looks the same as "no reply": -1 and null.
				ranking_error = -1;
				ranking_info = null;
			}
		}
	}

	#endregion // ランキング

	// 選択しているイベントID
	private int selected_event_id;
	/// <summary>
	/// GetProbabilityInfo reads this value, so it must be set before that call.
	/// </summary>
	public int SelectedEventId
	{
		get{ return selected_event_id; }
		set{ selected_event_id = value; }
	}

	// 選択している枝番
	private int selected_branch_number;
	/// <summary>
	/// GetProbabilityInfo reads this alongside SelectedEventId.
	/// </summary>
	public int SelectedBranchNumber
	{
		get{ return selected_branch_number; }
		set{ selected_branch_number = value; }
	}

	// 選択している使用TP
	private int selected_use_tp;
	public int SelectedUseTp
	{
		get{ return selected_use_tp; }
		set{ selected_use_tp = value; }
	}

	// 選択しているプレミアムパス
	private LdbUser.PremiumMemberType selected_use_pass;
	public LdbUser.PremiumMemberType SelectedUsePass
	{
		get{ return selected_use_pass; }
		set{ selected_use_pass = value; }
	}

	#region ホーム情報

	/// <summary>
	/// A half-open time range: start is included and end is not.
	/// </summary>
	public class Term
	{
		public DateTime	start;
		public DateTime	end;

		public Term( DateTime _start, DateTime _end )
		{
			start = _start;
			end = _end;
		}

		/// <summary>
		/// Starts with start = MaxValue and end = MinValue, so a bound that is empty or fails
		/// TryParse makes InTerm false for every date; for example, a missing start leaves start
		/// later than any possible now.
		/// </summary>
		public Term( string _start, string _end )
		{
			start = DateTime.MaxValue;
			end = DateTime.MinValue;
			DateTime date;
			if( !string.IsNullOrEmpty( _start ) && DateTime.TryParse( _start, out date ) )
			{
				start = date;
			}
			if( !string.IsNullOrEmpty( _end ) && DateTime.TryParse( _end, out date ) )
			{
				end = date;
			}
		}

		/// <summary>
		/// For 10:00–12:00, 10:00 is inside and 12:00 is outside. A term whose end is not after its
		/// start contains no time at all.
		/// </summary>
		public bool InTerm( DateTime now )
		{
			return ( start <= now && now < end );
		}
	}

	List<Term>	home_info_event_terms  = new List<Term>();		// ホーム画面で使用するイベント期間情報
	/// <summary>
	/// Returns the live list, not a copy, so holders see the next ResponseMyPage clear and refill
	/// it.
	/// </summary>
	public List<Term> HomeInfoEventTerms
	{
		get{ return 	home_info_event_terms; }
	}


	/// <summary>
	/// True if any stored term covers now; an empty list gives false.
	/// </summary>
	public bool HomeInfoInEventTerm( DateTime now )
	{
		foreach ( Term term in home_info_event_terms )
		{
			if( term.InTerm( now ) )
			{
				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// Cleared and refilled by ResponseMyPage from key "46"/"01".
	/// </summary>
	List<Term>	home_info_battle_terms = new List<Term>();		// ホーム画面で使用するバトル期間情報
	public List<Term> HomeInfoBattleTerms
	{
		get{ return 	home_info_battle_terms; }
	}

	/// <summary>
	/// Same test as HomeInfoInEventTerm, applied to the battle terms.
	/// </summary>
	public bool HomeInfoInBattleTerm( DateTime now )
	{
		foreach ( Term term in home_info_battle_terms )
		{
			if( term.InTerm( now ) )
			{
				return true;
			}
		}
		return false;
	}



	/// <summary>
	/// Unlike the term lists, this list is not cleared by ResponseMyPage, so names accumulate
	/// across replies until they are read.
	/// </summary>
	List<string>	home_info_new_event_names = new List<string>();	// ホーム画面で使用する新開催のイベント名

	/// <summary>
	/// Read-once: it returns a copy and empties the stored list, so a second read without a new
	/// reply gives an empty list.
	/// </summary>
	public List<string> HomeInfoNewEventNames
	{
		get{
			List<string> tmp = new List<string>( home_info_new_event_names );
			home_info_new_event_names.Clear();
			return tmp;
		}
	}

	/// <summary>
	/// Event and battle terms are cleared on every call, even for replies that are not objects,
	/// while new event names are only appended.
	/// </summary>
	public void ResponseMyPage(JsonData j)
	{
		home_info_event_terms.Clear();
		home_info_battle_terms.Clear();
		if ( j.IsObject )
		{
			// If parsing throws, the terms and names added before the failure stay in place.
			try
			{
				// Key "46" must be an object; otherwise all three lists are left as they were
				// after the clearing above.
				if ( ((IDictionary)j).Contains("46") && j["46"].IsObject )
				{
					if ( ((IDictionary)j["46"]).Contains("00") )
					{
						var count_00 = j["46"]["00"].Count;
						for ( int i = 0; i < count_00; i++ )
						{
							var i_str = string.Format( "{0:D2}", i );
							var start = j["46"]["00"][i_str]["00"].ToString();
							var end = j["46"]["00"][i_str]["01"].ToString();
							DateTime start_time;
							DateTime end_time;
							// A term is added only when both bounds are non-empty and parse, so
							// bad entries are skipped rather than stored as never-matching terms.
							if( !string.IsNullOrEmpty( start ) && DateTime.TryParse( start, out start_time )
							 && !string.IsNullOrEmpty( end ) && DateTime.TryParse( end, out end_time ) )
							{
								home_info_event_terms.Add( new Term( start_time, end_time ) );
							}
						}
					}
					if ( ((IDictionary)j["46"]).Contains("01") )
					{
						var count_01 = j["46"]["01"].Count;
						for ( int i = 0; i < count_01; i++ )
						{
							var i_str = string.Format( "{0:D2}", i );
							var start = j["46"]["01"][i_str]["00"].ToString();
							var end = j["46"]["01"][i_str]["01"].ToString();
							DateTime start_time;
							DateTime end_time;
							if( !string.IsNullOrEmpty( start ) && DateTime.TryParse( start, out start_time )
							 && !string.IsNullOrEmpty( end ) && DateTime.TryParse( end, out end_time ) )
							{
								home_info_battle_terms.Add( new Term( start_time, end_time ) );
							}
						}
					}

					if ( ((IDictionary)j["46"]).Contains("02") )
					{
						var count_02 = j["46"]["02"].Count;
						for ( int i = 0; i < count_02; i++ )
						{
							var i_str = string.Format( "{0:D2}", i );
							var event_name = j["46"]["02"][i_str]["00"].ToString();
							// Empty names are skipped, so indexes in the reply and positions in
							// the list can differ.
							if( !string.IsNullOrEmpty( event_name ) )
							{
								home_info_new_event_names.Add( event_name );
							}
						}
					}
				}
			}
			catch
			{
			}
		}
	}

	#endregion // #region ホーム情報

}
