/*
 * Fetches another user's team profile or single-player profile from the server and turns the
 * compact JSON reply into game structures. Each public Get method starts a coroutine that gets a
 * network command from NetworkManager, executes it with the target ids, checks once per frame
 * until it reports finished, and then fires completion callbacks. The Response methods parse a
 * JsonData object whose keys are two-digit strings into team_profile or player_profile. Those
 * fields stay on the instance until the next matching response overwrites them. The arena and
 * friend-event variants use their own commands but reuse the same parsing, and they take their
 * callback as an argument instead of from the fields.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using System.Linq;

/// <summary>
/// Holds the most recently parsed team and player profiles, which are overwritten by each matching
/// response, so a reader that wants to keep one must copy it before the next request completes.
/// </summary>
public class LdbProfile : LDBTableBase
{
	/// <summary>
	/// Team-level profile filled by ResponseTeamProfile. players always ends up with 11 entries,
	/// bench_players may be empty, and head_coach is a default value when the reply carries no
	/// coach entry.
	/// </summary>
	public struct TeamProfile
	{
		public int user_id;
		// 監督名
		public string team_name;
		// レベル
		public int level;
		// エンブレムID
		public int emblem_id;
		// コスト上限
		public int cost_max;
		// リーグクラス
		public int league_class;
		// リーグID (YYYYMMDD形式)
		public long league_id;
		// リーグ順位
		public int league_rank;
		// 試合属性
		public LdbGame.Attribute attribute;
		// フィールド選手
		public LdbGame.GamePlayer[] players;
		// 一覧表示用留学パラメータ
		public LdbStudyAbroad.StudiedParam[] studied_param;
		// ベンチメンバー
		public LdbGame.GamePlayer[] bench_players;
		// キーマン選手
		public long bench_keyman_mng_id;
		// 監督
		public LdbGame.GamePlayer head_coach;
	}

	/// <summary>
	/// Result of the last ResponseTeamProfile call, including calls made through the arena and
	/// friend-event variants, which delegate to it.
	/// </summary>
	public TeamProfile team_profile;
	/// <summary>
	/// Result of the last ResponsePlayerProfile call. It comes from MakeGamePlayerFromJsonData, so
	/// it is a default player when the reply's player id is not positive.
	/// </summary>
	public LdbGame.GamePlayer player_profile;

	public delegate void OnGetTeamProfileFinish();
	/// <summary>
	/// One-shot completion hook for GetTeamProfile. It is invoked after the command finishes and
	/// then cleared, so it must be assigned again before each request.
	/// </summary>
	public OnGetTeamProfileFinish onGetTeamProfileFinish;
	/// <summary>
	/// Second one-shot hook for the same completion. It fires after onGetTeamProfileFinish and is
	/// cleared the same way.
	/// </summary>
	public System.Action actionGetTeamProfileFinish;
	public delegate void OnGetPlayerProfileFinish();
	/// <summary>
	/// One-shot hook for GetPlayerProfile, invoked before actionGetPlayerProfileFinish and cleared
	/// after use.
	/// </summary>
	public OnGetPlayerProfileFinish onGetPlayerProfileFinish;
	public System.Action actionGetPlayerProfileFinish;

	/// <summary>
	/// Returns immediately; completion is reported only through onGetTeamProfileFinish and
	/// actionGetTeamProfileFinish.
	/// </summary>
	public void GetTeamProfile(int target_user_id)
	{
		StartCoroutine(_get_team_profile(target_user_id));
	}

	private IEnumerator _get_team_profile(int target_user_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		// Checking IsFinished is the only link between this coroutine and the request; nothing
		// here looks at whether the request succeeded.
		NwCmdTeamProfile nc = nm.GetCmd<NwCmdTeamProfile>();
		// Requestを作り、そのRequestにコマンドをエンキューする
		nc.ExecCmd(target_user_id);
		// 完了するまで待つ
		while (!nc.IsFinished())
		{
			// Yields one frame per check, so the callbacks fire on the frame in which the command
			// first reports finished.
			yield return null;
		}
		// Both hooks run in a fixed order: first the delegate field, then the Action field.
		if (null != onGetTeamProfileFinish)
		{
			onGetTeamProfileFinish();
			// The field is cleared after the call, so if a handler assigns a new handler to this
			// same field while it runs, that assignment is wiped.
			onGetTeamProfileFinish = null;
		}
		if (null != actionGetTeamProfileFinish)
		{
			actionGetTeamProfileFinish();
			actionGetTeamProfileFinish = null;
		}
	}

	/// <summary>
	/// Parses the team profile reply into team_profile. The object under key "08" holds every
	/// player entry, keyed "00", "01" and so on. The first 11 entries are field players and the
	/// next ones are bench players. When key "10" is 1, one final entry holds the head coach. The
	/// object must hold at least 11 entries, or the copy into team_profile.players fails with an
	/// index error.
	/// </summary>
	public void ResponseTeamProfile(JsonData j, int user_id)
	{
		{
			// チームプロフィール初期化
			team_profile.user_id = user_id;

			// 監督名
			team_profile.team_name = j["00"].ToString();

			// レベル
			team_profile.level = (int)j["01"];

			// エンブレムID
			team_profile.emblem_id = (int)j["02"];

			// コスト上限
			team_profile.cost_max = (int)j["03"];

			// リーグクラス
			team_profile.league_class = (int)j["04"];

			// リーグID (YYYYMMDD形式)
			team_profile.league_id = long.Parse(j["05"].ToString());

			// リーグ順位
			team_profile.league_rank = (int)j["06"];

			// 試合属性
			team_profile.attribute = (LdbGame.Attribute)((int)j["07"]);

			// Used only to convert the raw grid codes under keys "38" and "39" into field
			// coordinates.
			LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
			// フィールド選手 (11人分)
			int player_count = j["08"].Count;
			// Temporary array of all entries; it is split below into field players, bench players
			// and coach.
			LdbGame.GamePlayer[] players = new LdbGame.GamePlayer[player_count];
			for (int i=0; i<player_count; ++i)
			{
				// Keys are zero-padded two-digit indices: i = 3 gives "03" and i = 12 gives "12".
				string s_idx = string.Format("{0:D2}", i);

				// 選手共有ID
				players[i].player_mng_id = long.Parse(j["08"][s_idx]["00"].ToString());

				// 選手ID
				players[i].player_id = (int)j["08"][s_idx]["01"];

				// レベル
				players[i].level = (int)j["08"][s_idx]["02"];
				players[i].exp = 0;
				players[i].required_exp = 10; // 使われていないと思われる

				// キーマンスキルID
				players[i].skill_keyman_id = (int)j["08"][s_idx]["03"];

				players[i].skill_keyman_level = 1; // 使われていないと思われる

				// スキル1
				players[i].skill_id_1 = (int)j["08"][s_idx]["04"];

				// スキル1レベル
				players[i].skill_level_1 = (int)j["08"][s_idx]["05"];

				// スキル2
				players[i].skill_id_2 = (int)j["08"][s_idx]["06"];

				// スキル2レベル
				players[i].skill_level_2 = (int)j["08"][s_idx]["07"];

				// スキル3
				players[i].skill_id_3 = (int)j["08"][s_idx]["43"];

				// スキル3レベル
				players[i].skill_level_3 = (int)j["08"][s_idx]["44"];

				// スキル4
				if(((IDictionary)j["08"][s_idx]).Contains("49"))
				{
					// Skill 4 is optional in this reply. The entry is cast to IDictionary so
					// Contains can test for key "49" without failing, and a missing id is stored
					// as -1.
					players[i].skill_id_4 = (int)j["08"][s_idx]["49"];
				}
				else
				{
					players[i].skill_id_4 = -1;
				}

				// スキル4レベル
				if(((IDictionary)j["08"][s_idx]).Contains("50"))
				{
					// The level under key "50" is tested on its own, so an id can be present while
					// the level is -1.
					players[i].skill_level_4 = (int)j["08"][s_idx]["50"];
				}
				else
				{
					players[i].skill_level_4 = -1;
				}

				// 現在のパラメータ
				players[i].current.shoot          = (int)j["08"][s_idx]["08"];// シュート
				players[i].current.dribble        = (int)j["08"][s_idx]["09"];// ドリブル
				players[i].current.pass           = (int)j["08"][s_idx]["10"];// パス
				players[i].current.tackle         = (int)j["08"][s_idx]["11"];// トラップ
				players[i].current.passcut        = (int)j["08"][s_idx]["12"];// パスカット
				players[i].current.saving         = (int)j["08"][s_idx]["13"];// セービング
				players[i].current.highball       = (int)j["08"][s_idx]["14"];// ハイボール処理
				players[i].current.pksave         = (int)j["08"][s_idx]["15"];// PK・FKセーブ
				players[i].current.feed           = (int)j["08"][s_idx]["16"];// フィード
				players[i].current.response       = (int)j["08"][s_idx]["17"];// レスポンス
				players[i].current.stamina        = (int)j["08"][s_idx]["18"];// スタミナ
				players[i].current.power          = (int)j["08"][s_idx]["19"];// パワー
				players[i].current.speed          = (int)j["08"][s_idx]["20"];// スピード
				players[i].current.offense        = (int)j["08"][s_idx]["21"];// オフェンスポジ
				players[i].current.defence        = (int)j["08"][s_idx]["22"];// ディフェンスポジ
				// Cost-up comes from key "47", outside the "08" to "22" run used by the other
				// current values.
				players[i].current.costup         = (int)j["08"][s_idx]["47"];// コストアップ

				// necessaryonlyで算出せずにこっちを見るのか。
				// ボーナスパラメータ
				players[i].bonus.shoot      = (int)j["08"][s_idx]["23"];// シュート
				players[i].bonus.dribble    = (int)j["08"][s_idx]["24"];// ドリブル
				players[i].bonus.pass       = (int)j["08"][s_idx]["25"];// パス
				players[i].bonus.tackle     = (int)j["08"][s_idx]["26"];// トラップ
				players[i].bonus.passcut    = (int)j["08"][s_idx]["27"];// パスカット
				players[i].bonus.saving     = (int)j["08"][s_idx]["28"];// セービング
				players[i].bonus.highball   = (int)j["08"][s_idx]["29"];// ハイボール処理
				players[i].bonus.pksave     = (int)j["08"][s_idx]["30"];// PK・FKセーブ
				players[i].bonus.feed       = (int)j["08"][s_idx]["31"];// フィード
				players[i].bonus.response   = (int)j["08"][s_idx]["32"];// レスポンス
				players[i].bonus.stamina    = (int)j["08"][s_idx]["33"];// スタミナ
				players[i].bonus.power      = (int)j["08"][s_idx]["34"];// パワー
				players[i].bonus.speed      = (int)j["08"][s_idx]["35"];// スピード
				players[i].bonus.offense    = (int)j["08"][s_idx]["36"];// オフェンスポジ
				players[i].bonus.defence    = (int)j["08"][s_idx]["37"];// ディフェンスポジ
				// The bonus cost-up likewise comes from key "48", outside the "23" to "37" run.
				players[i].bonus.costup     = (int)j["08"][s_idx]["48"];// コストアップ

				// Each coordinate is stored in the reply as a separate code and passes through
				// ConvPlayerPos before use.
				Vector2 pos = new Vector2();
				pos.x = ldb_game.ConvPlayerPos((int)j["08"][s_idx]["38"]);
				pos.y = ldb_game.ConvPlayerPos((int)j["08"][s_idx]["39"]) ;
				players[i].field_pos = pos;

				// 留学カウント
				players[i].studied_count = (int)j["08"][s_idx]["41"];

				// 留学中フラグ (0=待機中, 1=留学中, 2=留学完了)
				players[i].is_studying = (int)j["08"][s_idx]["42"];

				// 海外留学をしていること前提で取得してくるのでこの場合はないかと思う。
				int studied_param_count = (!string.IsNullOrEmpty( j["08"][s_idx]["40"].ToString()) ? j["08"][s_idx]["40"].Count : 0);
				// Count is taken only when the value's text is non-empty. A first entry whose
				// first value is -1 marks an empty list, so the count is forced to 0. This check
				// reads entry "00" directly, so the reply must include that entry even when there
				// are no records.
				if ((int)j["08"][s_idx]["40"]["00"]["00"] == -1)
					studied_param_count = 0;

				// The array is sized after the -1 check, so a player with no study-abroad records
				// gets an empty array, not null.
				players[i].studied_param = new LdbStudyAbroad.StudiedParam[studied_param_count];

				for (int ispParam = 0; ispParam < studied_param_count; ++ispParam)
				{
					string isp = string.Format("{0:D2}", ispParam);
					// 留学先クラブID
					players[i].studied_param[ispParam].club_id = (int)j["08"][s_idx]["40"][isp]["00"];

					// ボーナスパラメータ
					players[i].studied_param[ispParam].bonus.shoot_bonus          = (int)j["08"][s_idx]["40"][isp]["01"]["00"];// シュート
					players[i].studied_param[ispParam].bonus.dribble_bonus        = (int)j["08"][s_idx]["40"][isp]["01"]["01"];// ドリブル
					players[i].studied_param[ispParam].bonus.pass_bonus           = (int)j["08"][s_idx]["40"][isp]["01"]["02"];// パス
					players[i].studied_param[ispParam].bonus.tackle_bonus         = (int)j["08"][s_idx]["40"][isp]["01"]["03"];// トラップ
					players[i].studied_param[ispParam].bonus.passcut_bonus        = (int)j["08"][s_idx]["40"][isp]["01"]["04"];// パスカット
					players[i].studied_param[ispParam].bonus.saving_bonus         = (int)j["08"][s_idx]["40"][isp]["01"]["05"];// セービング
					players[i].studied_param[ispParam].bonus.highball_bonus       = (int)j["08"][s_idx]["40"][isp]["01"]["06"];// ハイボール処理
					players[i].studied_param[ispParam].bonus.pk_save_bonus        = (int)j["08"][s_idx]["40"][isp]["01"]["07"];// PK・FKセーブ
					players[i].studied_param[ispParam].bonus.feed_bonus           = (int)j["08"][s_idx]["40"][isp]["01"]["08"];// フィード
					players[i].studied_param[ispParam].bonus.response_bonus       = (int)j["08"][s_idx]["40"][isp]["01"]["09"];// レスポンス
					players[i].studied_param[ispParam].bonus.stamina_bonus        = (int)j["08"][s_idx]["40"][isp]["01"]["10"];// スタミナ
					players[i].studied_param[ispParam].bonus.power_bonus          = (int)j["08"][s_idx]["40"][isp]["01"]["11"];// パワー
					players[i].studied_param[ispParam].bonus.speed_bonus          = (int)j["08"][s_idx]["40"][isp]["01"]["12"];// スピード
					players[i].studied_param[ispParam].bonus.offense_bonus        = (int)j["08"][s_idx]["40"][isp]["01"]["13"];// オフェンスポジ
					players[i].studied_param[ispParam].bonus.defence_bonus        = (int)j["08"][s_idx]["40"][isp]["01"]["14"];// ディフェンスポジ

					int getability_bonus_count = (!string.IsNullOrEmpty(j["08"][s_idx]["40"][isp]["02"].ToString()) ? j["08"][s_idx]["40"][isp]["02"].Count : 0);
					// Acquired ability ids are a flat list of ints, so the -1 marker sits directly
					// at "02"/"00", one level shallower than the other lists.
					if ((int)j["08"][s_idx]["40"][isp]["02"]["00"] == -1)
						getability_bonus_count = 0;

					players[i].studied_param[ispParam].get_ability_id = new int[getability_bonus_count];

					for (int igClubIdBonusIndex = 0; igClubIdBonusIndex < getability_bonus_count; ++igClubIdBonusIndex)
					{
						string igClubIdBonus = string.Format("{0:D2}", igClubIdBonusIndex);
						//獲得スキルID
						players[i].studied_param[ispParam].get_ability_id[igClubIdBonusIndex] = (int)j["08"][s_idx]["40"][isp]["02"][igClubIdBonus];
					}



					// 対象国ID　（指定していない場合は-1が入る）
					players[i].studied_param[ispParam].country_id = (int)j["08"][s_idx]["40"][isp]["03"];
				}

				// 監督スキル
				players[i].skill_coach = (int)j["08"][s_idx]["45"];

				// チームカラー取得
				// カラー表示予定がないのでこれを見る必要もない。
				int teamcollar = (!string.IsNullOrEmpty(j["08"][s_idx]["46"].ToString()) ? j["08"][s_idx]["46"].Count : 0);
				// Team colours use the same marker: -1 as the first value of the first entry means
				// an empty array.
				if ((int)j["08"][s_idx]["46"]["00"]["00"] == -1)
					teamcollar = 0;

				// Each colour entry holds an id at "00" and a level at "01"; type is always set to
				// 0.
				players[i].team_color = new LdbMyPlayer.TeamColor[teamcollar];

				for (int iTeamColor = 0; iTeamColor < teamcollar; ++iTeamColor)
				{
					string igTeamColor = string.Format("{0:D2}", iTeamColor);
					// 獲得スキルID
					players[i].team_color[iTeamColor].id = (int)j["08"][s_idx]["46"][igTeamColor]["00"];

					// スキルレベル
					players[i].team_color[iTeamColor].level = (int)j["08"][s_idx]["46"][igTeamColor]["01"];

					// フォーメーションモード固定
					// MyPlayer.MyPlayer.TeamColor は使うつもりはない。
					players[i].team_color[iTeamColor].type = 0;
				}
			}

			// フィールド選手
			team_profile.players = new LdbGame.GamePlayer[11];
			// Copies exactly the first 11 entries as field players, however many entries the reply
			// contains.
			for (int i=0; i<11; ++i)
			{
				team_profile.players[i] = players[i];
			}

			// As the code uses it, this value counts trailing entries after the bench. It is
			// subtracted from the bench size, and a value of 1 marks the last entry as the head
			// coach.
			int bench_count = (int)j["10"];
			// ベンチメンバー
			team_profile.bench_keyman_mng_id = long.Parse(j["09"].ToString());

			// キーマンがゼロの時はベンチ選手がゼロ（JSから渡ってこない）
			if (team_profile.bench_keyman_mng_id > 0)
			{
				// ベンチ選手
				int bench_players_count = player_count - 11 - bench_count;
				// The bench size is what remains after the 11 field players and the trailing
				// entries. For example, 17 entries with bench_count 1 give 17 - 11 - 1 = 5 bench
				// players at indexes 11 to 15.
				team_profile.bench_players = new LdbGame.GamePlayer[bench_players_count];
				for (int i=0; i<bench_players_count; ++i)
				{
					team_profile.bench_players[i] = players[11 + i];
				}
			}
			else
			{
				// ベンチ選手
				team_profile.bench_players = new LdbGame.GamePlayer[0];
			}

			// 監督はキーマンの分だけずれる
			if (bench_count == 1)
			{
				// The coach comes right after the bench. With 5 bench players it is entry 16; when
				// the keyman id is 0 or less, the bench is empty and the coach is entry 11.
				team_profile.head_coach = players[11 + team_profile.bench_players.Length];
			}
			else
			{
				// Without a coach entry head_coach is reset to a default value, so the coach from
				// a previous team does not remain.
				team_profile.head_coach = new LdbGame.GamePlayer();
			}
		}
	}

	/// <summary>
	/// Works like GetTeamProfile, but fires onGetPlayerProfileFinish and then
	/// actionGetPlayerProfileFinish, once each, and clears both.
	/// </summary>
	public void GetPlayerProfile(int target_user_id, long target_player_mng_id)
	{
		StartCoroutine(_get_player_profile(target_user_id, target_player_mng_id));
	}

	private IEnumerator _get_player_profile(int target_user_id, long target_player_mng_id)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPlayerProfile nc = nm.GetCmd<NwCmdPlayerProfile>();
		// Requestを作り、そのRequestにコマンドをエンキューする
		nc.ExecCmd(target_user_id, target_player_mng_id);
		// 完了するまで待つ
		while (!nc.IsFinished())
		{
			yield return null;
		}
		// Same order and clearing rule as the team-profile coroutine, so a handler must be set
		// again before each request.
		if (null != onGetPlayerProfileFinish)
		{
			onGetPlayerProfileFinish();
			onGetPlayerProfileFinish = null;
		}
		if (null != actionGetPlayerProfileFinish)
		{
			actionGetPlayerProfileFinish();
			actionGetPlayerProfileFinish = null;
		}
	}

	/// <summary>
	/// Only entry "00" of the reply is used. user_id is not read, and player_mng_id becomes the
	/// player's management id.
	/// </summary>
	public void ResponsePlayerProfile(JsonData j, int user_id, long player_mng_id)
	{
		player_profile = MakeGamePlayerFromJsonData(j["00"], player_mng_id);
	}

	/// <summary>
	/// Builds one GamePlayer from a flat single-player entry whose key layout differs from the team
	/// reply. Skill 4 sits at "45"/"46" and is read without a presence check. The cost-up values
	/// are at "43"/"44", study-abroad data is at "38" and team colours are at "42". manage_id
	/// defaults to -1 when the caller has none.
	/// </summary>
	public static LdbGame.GamePlayer MakeGamePlayerFromJsonData(JsonData j, long manage_id = -1)
	{
		LdbGame.GamePlayer player;
		player = new LdbGame.GamePlayer();

		// 選手ID
		int player_id = (int)j["00"];
		// A player id of 0 or less skips all parsing, and the freshly constructed player is
		// returned untouched.
		if (player_id > 0)
		{
			// The keyman skill id is taken from the local master data for this player id, not from
			// the reply.
			var master = PlayerMasterManager.Instance.Get(player_id);
			player.player_mng_id = manage_id;
			// 選手ID
			player.player_id = player_id;

			player.level = (int)j["01"];

			player.exp = 0;
			player.required_exp = 10; // 使われていないと思われる
			// キーマンスキルID
			player.skill_keyman_id = master.keyman_skill_id;

			player.skill_keyman_level = 1; // 上限固定

			// スキル1
			player.skill_id_1 = (int)j["02"];

			// スキル1レベル
			player.skill_level_1 = (int)j["03"];

			// スキル2
			player.skill_id_2 = (int)j["04"];

			// スキル2レベル
			player.skill_level_2 = (int)j["05"];

			// スキル3
			player.skill_id_3 = (int)j["06"];

			// スキル3レベル
			player.skill_level_3 = (int)j["07"];

			// スキル4
			player.skill_id_4 = (int)j["45"];

			// スキル4レベル
			player.skill_level_4 = (int)j["46"];

			// 現在のパラメータ
			player.current.shoot          = (int)j["08"];// シュート
			player.current.dribble        = (int)j["09"];// ドリブル
			player.current.pass           = (int)j["10"];// パス
			player.current.tackle         = (int)j["11"];// トラップ
			player.current.passcut        = (int)j["12"];// パスカット
			player.current.saving         = (int)j["13"];// セービング
			player.current.highball       = (int)j["14"];// ハイボール処理
			player.current.pksave         = (int)j["15"];// PK・FKセーブ
			player.current.feed           = (int)j["16"];// フィード
			player.current.response       = (int)j["17"];// レスポンス
			player.current.stamina        = (int)j["18"];// スタミナ
			player.current.power          = (int)j["19"];// パワー
			player.current.speed          = (int)j["20"];// スピード
			player.current.offense        = (int)j["21"];// オフェンスポジ
			player.current.defence        = (int)j["22"];// ディフェンスポジ
			player.current.costup         = (int)j["43"];// コストアップ

			// necessaryonlyで算出せずにこっちを見るのか。
			// ボーナスパラメータ
			player.bonus.shoot      = (int)j["23"];// シュート
			player.bonus.dribble    = (int)j["24"];// ドリブル
			player.bonus.pass       = (int)j["25"];// パス
			player.bonus.tackle     = (int)j["26"];// トラップ
			player.bonus.passcut    = (int)j["27"];// パスカット
			player.bonus.saving     = (int)j["28"];// セービング
			player.bonus.highball   = (int)j["29"];// ハイボール処理
			player.bonus.pksave     = (int)j["30"];// PK・FKセーブ
			player.bonus.feed       = (int)j["31"];// フィード
			player.bonus.response   = (int)j["32"];// レスポンス
			player.bonus.stamina    = (int)j["33"];// スタミナ
			player.bonus.power      = (int)j["34"];// パワー
			player.bonus.speed      = (int)j["35"];// スピード
			player.bonus.offense    = (int)j["36"];// オフェンスポジ
			player.bonus.defence    = (int)j["37"];// ディフェンスポジ
			player.bonus.costup     = (int)j["44"];// コストアップ

			// This reply carries no field position, so both coordinates are set to -1 instead of
			// going through ConvPlayerPos.
			UnityEngine.Vector2 pos;
			pos.x = -1.0f ;
			pos.y = -1.0f ;
			player.field_pos = pos;

			// 留学カウント
			player.studied_count = (int)j["39"];

			// 留学中フラグ (0=待機中, 1=留学中, 2=留学完了)
			player.is_studying = (int)j["40"];

			// 海外留学をしていること前提で取得してくるのでこの場合はないかと思う。
			{
				int studied_param_count = (!string.IsNullOrEmpty(j["38"].ToString()) ? j["38"].Count : 0);
				// Same -1 empty-list marker as in the team reply, read at "38"/"00"/"00". The
				// entry "00" must exist even when the list is empty.
				if ((int)j["38"]["00"]["00"] == -1)
					studied_param_count = 0;

				player.studied_param = new LdbStudyAbroad.StudiedParam[studied_param_count];

				for (int ispParam = 0; ispParam < studied_param_count; ++ispParam)
				{
					string isp = string.Format("{0:D2}", ispParam);
					// 留学先クラブID
					player.studied_param[ispParam].club_id = (int)j["38"][isp]["00"];

					// ボーナスパラメータ
					player.studied_param[ispParam].bonus.shoot_bonus = (int)j["38"][isp]["01"]["00"];// シュート
					player.studied_param[ispParam].bonus.dribble_bonus = (int)j["38"][isp]["01"]["01"];// ドリブル
					player.studied_param[ispParam].bonus.pass_bonus = (int)j["38"][isp]["01"]["02"];// パス
					player.studied_param[ispParam].bonus.tackle_bonus = (int)j["38"][isp]["01"]["03"];// トラップ
					player.studied_param[ispParam].bonus.passcut_bonus = (int)j["38"][isp]["01"]["04"];// パスカット
					player.studied_param[ispParam].bonus.saving_bonus = (int)j["38"][isp]["01"]["05"];// セービング
					player.studied_param[ispParam].bonus.highball_bonus = (int)j["38"][isp]["01"]["06"];// ハイボール処理
					player.studied_param[ispParam].bonus.pk_save_bonus = (int)j["38"][isp]["01"]["07"];// PK・FKセーブ
					player.studied_param[ispParam].bonus.feed_bonus = (int)j["38"][isp]["01"]["08"];// フィード
					player.studied_param[ispParam].bonus.response_bonus = (int)j["38"][isp]["01"]["09"];// レスポンス
					player.studied_param[ispParam].bonus.stamina_bonus = (int)j["38"][isp]["01"]["10"];// スタミナ
					player.studied_param[ispParam].bonus.power_bonus = (int)j["38"][isp]["01"]["11"];// パワー
					player.studied_param[ispParam].bonus.speed_bonus = (int)j["38"][isp]["01"]["12"];// スピード
					player.studied_param[ispParam].bonus.offense_bonus = (int)j["38"][isp]["01"]["13"];// オフェンスポジ
					player.studied_param[ispParam].bonus.defence_bonus = (int)j["38"][isp]["01"]["14"];// ディフェンスポジ

					int getability_bonus_count = (!string.IsNullOrEmpty(j["38"][isp]["02"].ToString()) ? j["38"][isp]["02"].Count : 0);
					// The ability list again carries its -1 marker directly at "02"/"00", because
					// its entries are plain ints.
					if ((int)j["38"][isp]["02"]["00"] == -1)
						getability_bonus_count = 0;

					player.studied_param[ispParam].get_ability_id = new int[getability_bonus_count];

					for (int igClubIdBonusIndex = 0; igClubIdBonusIndex < getability_bonus_count; ++igClubIdBonusIndex)
					{
						string igClubIdBonus = string.Format("{0:D2}", igClubIdBonusIndex);
						//獲得スキルID
						player.studied_param[ispParam].get_ability_id[igClubIdBonusIndex] = (int)j["38"][isp]["02"][igClubIdBonus];
					}

					// 対象国ID　（指定していない場合は-1が入る）
					player.studied_param[ispParam].country_id = (int)j["38"][isp]["03"];
				}


				// 監督スキル
				player.skill_coach = (int)j["41"];

				// チームカラー取得
				// カラー表示予定がないのでこれを見る必要もない。
				{
					// Same empty test and -1 marker as for study-abroad data, applied to the
					// colour list under key "42".
					int teamcollar = (!string.IsNullOrEmpty(j["42"].ToString()) ? j["42"].Count : 0);
					if ((int)j["42"]["00"]["00"] == -1)
						teamcollar = 0;

					player.team_color = new LdbMyPlayer.TeamColor[teamcollar];

					for (int iTeamColor = 0; iTeamColor < teamcollar; ++iTeamColor)
					{
						string igTeamColor = string.Format("{0:D2}", iTeamColor);
						// 獲得スキルID
						player.team_color[iTeamColor].id = (int)j["42"][igTeamColor]["00"];

						// スキルレベル
						player.team_color[iTeamColor].level = (int)j["42"][igTeamColor]["01"];

						// フォーメーションモード固定
						// MyPlayer.MyPlayer.TeamColor は使うつもりはない。
						player.team_color[iTeamColor].type = 0;
					}
				}
			}
		}

		// Static and independent of instance state; ResponsePlayerProfile stores the result in
		// player_profile.
		return player;
	}

	/// <summary>
	/// Arena variant. The finish callback is passed in and invoked once after the command finishes,
	/// and it is never stored on the instance, so overlapping requests each keep their own
	/// callback.
	/// </summary>
	public void GetTeamProfileArena(int target_user_id, int match_number, System.Action on_finished = null)
	{
		StartCoroutine(_get_team_profile_arena(target_user_id, match_number, on_finished));
	}

	private IEnumerator _get_team_profile_arena(int target_user_id, int match_number, System.Action on_finished = null)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTeamProfileArena nc = nm.GetCmd<NwCmdTeamProfileArena>();
		// Requestを作り、そのRequestにコマンドをエンキューする
		nc.ExecCmd(target_user_id, match_number);
		// 完了するまで待つ
		while (!nc.IsFinished())
		{
			yield return null;
		}
		if (null != on_finished)
		{
			on_finished();
			// This clears only the coroutine's local copy; the caller's delegate is unaffected.
			on_finished = null;
		}
	}

	/// <summary>
	/// Parsing is handed to ResponseTeamProfile, so the result lands in team_profile; the match
	/// number is not used here.
	/// </summary>
	public void ResponseTeamProfileArena(JsonData j, int user_id, int _match_number)
	{
		ResponseTeamProfile(j, user_id);
	}




	/// <summary>
	/// Player-profile arena variant, with the same callback handling as GetTeamProfileArena.
	/// </summary>
	public void GetPlayerProfileArena(int target_user_id, long target_player_mng_id, int match_number, System.Action on_finished = null)
	{
		StartCoroutine(_get_player_profile_arena(target_user_id, target_player_mng_id, match_number, on_finished));
	}

	private IEnumerator _get_player_profile_arena(int target_user_id, long target_player_mng_id, int match_number, System.Action on_finished = null)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPlayerProfileArena nc = nm.GetCmd<NwCmdPlayerProfileArena>();
		// Requestを作り、そのRequestにコマンドをエンキューする
		nc.ExecCmd(target_user_id, target_player_mng_id, match_number);
		// 完了するまで待つ
		while (!nc.IsFinished())
		{
			yield return null;
		}
		if (null != on_finished)
		{
			on_finished();
			on_finished = null;
		}
	}

	/// <summary>
	/// Delegates to ResponsePlayerProfile, so the result lands in player_profile; the match number
	/// is not used.
	/// </summary>
	public void ResponsePlayerProfileArena(JsonData j, int user_id, long player_mng_id, int _match_number)
	{
		ResponsePlayerProfile(j, user_id, player_mng_id);
	}





	/// <summary>
	/// Friend-event variant. The command receives the event id, match number and target user in
	/// that order, and the callback follows the same one-shot pattern as the arena methods.
	/// </summary>
	public void GetTeamProfileFriendEvent(int event_id, int match_number, int target_user_id, System.Action on_finished = null)
	{
		StartCoroutine(_get_team_profile_friend_event(event_id, match_number, target_user_id, on_finished));
	}

	private IEnumerator _get_team_profile_friend_event(int event_id, int match_number, int target_user_id, System.Action on_finished = null)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTeamProfileFriendEvent nc = nm.GetCmd<NwCmdTeamProfileFriendEvent>();
		// Requestを作り、そのRequestにコマンドをエンキューする
		nc.ExecCmd(event_id, match_number, target_user_id);
		// 完了するまで待つ
		while (!nc.IsFinished())
		{
			yield return null;
		}
		if (null != on_finished)
		{
			on_finished();
			on_finished = null;
		}
	}

	/// <summary>
	/// The event id and match number are not used; the reply is parsed exactly as by
	/// ResponseTeamProfile.
	/// </summary>
	public void ResponseTeamProfileFriendEvent(JsonData j, int event_id, int match_number, int user_id)
	{
		ResponseTeamProfile(j, user_id);
	}




	/// <summary>
	/// Friend-event player request. The management id is passed to the command after the target
	/// user, and the callback runs once on completion.
	/// </summary>
	public void GetPlayerProfileFriendEvent(int event_id, int match_number, int target_user_id, long target_player_mng_id, System.Action on_finished = null)
	{
		StartCoroutine(_get_player_profile_friend_event(event_id, match_number, target_user_id, target_player_mng_id, on_finished));
	}

	private IEnumerator _get_player_profile_friend_event(int event_id, int match_number, int target_user_id, long target_player_mng_id, System.Action on_finished = null)
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPlayerProfileFriendEvent nc = nm.GetCmd<NwCmdPlayerProfileFriendEvent>();
		// Requestを作り、そのRequestにコマンドをエンキューする
		nc.ExecCmd(event_id, match_number, target_user_id, target_player_mng_id);
		// 完了するまで待つ
		while (!nc.IsFinished())
		{
			yield return null;
		}
		if (null != on_finished)
		{
			on_finished();
			on_finished = null;
		}
	}

	/// <summary>
	/// Forwards target_user_id and target_player_mng_id, and the parsed player is stored in
	/// player_profile.
	/// </summary>
	public void ResponsePlayerProfileFriendEvent(JsonData j, int event_id, int match_number, int target_user_id, long target_player_mng_id)
	{
		ResponsePlayerProfile(j, target_user_id, target_player_mng_id);
	}


}
