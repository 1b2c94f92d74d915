/*
 * Declares LdbGame's match data types (modes, results, stat blocks, skill effect factors,
 * head-coach and tactical commands, stock rewards) and the helpers that fill them. A GamePlayer
 * carries several groups of skill, head-coach, team-colour and nationality factors. Its offense_up
 * arrays must be allocated and its three SkillEffectValue members Setup before ResetOfDfCorrection
 * puts the factors back to 1.0. The dummy setters build a 14-player opponent (11 starters read
 * from JSON, 3 fixed bench players), fixed formation plans and head-coach commands with parsed
 * times. Cup matches are classed as time attack or goal rush from event tables, and
 * CompetitionStatusBonus decides which players on each side get a competition team's status-bonus
 * rates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public partial class LdbGame : LDBTableBase
{
	public delegate void OnNetworkContinueFinish();
	
	/// <summary>
	/// Values are set explicitly and skip 4, so a mode must be converted by its number, not by its
	/// position in the enum.
	/// </summary>
	public enum GameMode
	{
		LEAGUE=1,
		WORLD_TOUR=2,
		CUP=3,
		RAID=5,
		REPRESENT=6,
		COMPETITION=7,
		ARENA=8,
		FRIENDLY=9,
		FRIEND_EVENT=10,
	}

	///
	/// 試合結果
	/// 
	public enum GameResult
	{ 
		WIN = 0,	///< 勝
		LOSE,		///< 負
		DRAW,		///< 分
		NONE,		///< 無し
	}

	///
	/// 試合リーグ昇降格結果
	/// 
	public enum  LeagueRankUpDown
	{
		SAME = 0,		///< 維持
		UP,				///< 昇格
		DOWN,			///< 降格
	}

	/// 試合サブモード
	public enum SubGameMode
	{
		NONE = 0,	///< ノーマル
		PENETRATE,	///< おカネ稼ぎ
	};
	
	///
	/// 前半後半フラグ
	/// 
	public enum  HalfTime
	{
		FIRST_HALF = 0,	///< 前半
		SECOND_HALF,	///< 後半
	}

	/**
	 * @brief ステータス係数 
	 */
	public struct PlayerParams
	{
	    /// <summary>
	    /// Integer stat block used for a player's current values, bonus values and skill-added
	    /// values; costup sits beside the fifteen stats rather than among them.
	    /// </summary>
	    public int shoot;  		///< シュート力
	    public int dribble; 	///< ドリブル力
	    public int pass;   		///< パス力
	    public int tackle;  	///< タックル力
	    public int passcut;		///< パスカット力
	    public int saving;  	///< セーブ力
	    public int highball;	///< ハイボール処理力
	    public int pksave; 		///< PKセーブ力
	    public int feed;   		///< フィード力
	    public int response;	///< 反応力
	    public int stamina;		///< スタミナ力
	    public int power;		///< 体格力力
	    public int speed;		///< スピード力
	    public int offense;		///< 攻撃力
	    public int defence;		///< 守備力

	    public int costup;		///< コストUP
	};

	/**
	 * @brief ステータス係数 
	 */
	public struct PlayerParamsMul
	{
	    /// <summary>
	    /// Float counterpart of PlayerParams without costup; its last field is spelled defense
	    /// while PlayerParams uses defence, so code mapping one onto the other must name that field
	    /// separately.
	    /// </summary>
	    public float shoot;  		///< シュート力
	    public float dribble; 		///< ドリブル力
	    public float pass;   		///< パス力
	    public float tackle;  		///< タックル力
	    public float passcut;		///< パスカット力
	    public float saving;  		///< セーブ力
	    public float highball;		///< ハイボール処理力
	    public float pksave; 		///< PKセーブ力
	    public float feed;   		///< フィード力
	    public float response;		///< 反応力
	    public float stamina;		///< スタミナ力
	    public float power;			///< 体格力力
	    public float speed;			///< スピード力
	    public float offense;		///< 攻撃力
	    public float defense;		///< 守備力
	};

	/**
	 * @brief 仮想Player
	 */
	public struct GamePlayer
	{
	    /// <summary>
	    /// GamePlayer is a struct: copying one copies its numbers, but the arrays and lists inside
	    /// it are shared by reference between the copies.
	    /// </summary>
	    public long player_mng_id;			///< プレイヤーマネージドID
	    public int player_id;				///< プレイヤーID
	    public int level;					///< レベル
	    public int exp;						///< 経験値
	    public int required_exp;			///< 必要経験値

		public int skill_keyman_id;			///> キーマンスキルID
		public int skill_keyman_level;		///> キーマンスキルレベル
	    public int skill_id_1;				///< 所持スキルID
	    public int skill_level_1;			///< 所持スキルレベル
	    public int skill_id_2;				///< 所持スキルID
	    public int skill_level_2;			///< 所持スキルレベル
	    public int skill_id_3;				///< 所持スキルID
	    public int skill_level_3;			///< 所持スキルレベル
	    public int skill_id_4;				///< 所持スキルID
	    public int skill_level_4;			///< 所持スキルレベル
	    
	    public PlayerParams current;		///< 現在値
	    public PlayerParams bonus;			///< ボーナス値

		public PlayerParams skill_add_param;			  ///< スキルによる能力加算
		public PlayerParamsMul skill_mul_param;			  ///< スキルによる能力乗算

	    public Vector2 field_pos;			///< 試合中の位置（主に副教科用）
		public int conditionByKeyman;		///< 対象のプレイヤー以外に対する状態変化
		public MatchPlayerCondition.Condition condition;		///< 対象のプレイヤーに対する状態変化

		/// <summary>
		/// Unlike the scalar down/defense factors, each offense-up group is an array; the code in
		/// this file allocates five slots for it.
		/// </summary>
		public float[] offense_up;			///< 攻撃力上昇度
		public float offense_down;			///< 攻撃力低下度
		public float defense_up;			///< 守備力上昇度
		public float defense_down;			///< 守備力低下度

		public float[] friend_offense_up;			///< 攻撃力上昇度
		public float friend_offense_down;			///< 攻撃力低下度
		public float friend_defense_up;				///< 守備力上昇度
		public float friend_defense_down;			///< 守備力低下度

		public float[] bench_offense_up;			///< 攻撃力上昇度
		public float bench_offense_down;			///< 攻撃力低下度
		public float bench_defense_up;				///< 守備力上昇度
		public float bench_defense_down;			///< 守備力低下度

		/// <summary>
		/// One SkillEffectValue per target group (own, friend, bench), each needing Setup before
		/// ResetOfDfCorrection can reset it.
		/// </summary>
		public SkillEffectValue active_headcoach_skill;
		public SkillEffectValue active_headcoach_skill_friend;
		public SkillEffectValue active_headcoach_skill_bench;

		public float headcoach_offense_up;			///< 監督のスキルによる攻撃力上昇率
		public float headcoach_offense_down;		///< 監督のスキルによる攻撃力低下率

		public float teamcolor_offense_scale;		///< チームカラーによる攻撃力補正
		public float teamcolor_defense_scale;		///< チームカラーによる守備力補正
		public float bonus_player_offense_scale;    ///< 国籍一致での攻撃力補正
		public float bonus_player_defense_scale;	///< 国籍一致での守備力補正
		public int bonus_player_plus_point;			///< 国籍一致での加算値

		public float stamina;						///< スタミナ

		public LdbStudyAbroad.StudiedParam[] studied_param;
		public int studied_count;
		public int is_studying;
		public bool is_substitution; //交替済み  

		public int skill_coach;					//監督スキルによる補正

		public LdbMyPlayer.TeamColor[] team_color;	// チームカラー

		public float base_defense; //セットプレイ時の防御力保存用
		public float base_offense; //セットプレイ時の攻撃力保存用
		/// <summary>
		/// Histories are ordered lists of condition/value pairs; ResetOfDfCorrection replaces each
		/// with a new empty list, so any list a caller still holds keeps its old entries.
		/// </summary>
		public List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>> defense_up_history;		//フォワードプレイヤー守備力上昇履歴
		public List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>> defense_down_history;	//フォワードプレイヤー守備力下降履歴
		public List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>> friend_defense_up_history;	//ディフェンスプレイヤー守備力上昇履歴
		public List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>> friend_defense_down_history;//ディフェンスプレイヤー守備力下降履歴
		public List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>> bench_defense_up_history;	//ベンチプレイヤー守備力上昇履歴
		public List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>> bench_defense_down_history;	//ベンチプレイヤー守備力下降履歴

		/// <summary>
		/// Puts every correction factor back to 1.0 and empties the histories. Preconditions:
		/// offense_up, friend_offense_up and bench_offense_up must be non-null and the three
		/// SkillEffectValues must have been Setup, otherwise the Length reads and ResetValue calls
		/// throw NullReferenceException.
		/// </summary>
		public void ResetOfDfCorrection()
		{
			defense_up_history = new List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>>();
			defense_down_history = new List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>>();
			friend_defense_up_history = new List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>>();
			friend_defense_down_history = new List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>>();
			bench_defense_up_history = new List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>>();
			bench_defense_down_history = new List<KeyValuePair<LANTEBEX.KEYMAN_SKILL_CONDITION,float>>();
			// Every slot of the three offense-up arrays is set to 1.0 whatever the array length.
			for(int i = 0; i < offense_up.Length; ++i)
			{
				offense_up[i] = 1.0f;
			}
			for(int i = 0; i < friend_offense_up.Length; ++i)
			{
				friend_offense_up[i] = 1.0f;
			}
			for(int i = 0; i < bench_offense_up.Length; ++i)
			{
				bench_offense_up[i] = 1.0f;
			}
			// ResetValue iterates the member's own offense_up array, so it needs a prior Setup on
			// that member.
			active_headcoach_skill.ResetValue();
			active_headcoach_skill_bench.ResetValue();
			active_headcoach_skill_friend.ResetValue();
			// Chained assignment sets all fifteen scalar factors to 1.0 in one statement.
			offense_down = friend_offense_down = bench_offense_down
				= defense_up = defense_down = friend_defense_up = friend_defense_down
				= bench_defense_up = bench_defense_down
				= headcoach_offense_up = headcoach_offense_down = teamcolor_offense_scale
				= teamcolor_defense_scale = bonus_player_offense_scale = bonus_player_defense_scale = 1.0f;
			// The nationality plus point is additive, so its reset value is 0 rather than 1.0.
			bonus_player_plus_point = 0;

		}
	};

	/// <summary>
	/// Up/down factors for one target group of an active head-coach skill.
	/// </summary>
	public struct SkillEffectValue
	{
		public float[] offense_up;			///< 攻撃力上昇度
		public float offense_down;			///< 攻撃力低下度
		public float defense_up;			///< 守備力上昇度
		public float defense_down;			///< 守備力低下度

		/// <summary>
		/// Allocates five offense-up slots but leaves them at 0.0 while the scalars become 1.0;
		/// ResetValue is what brings the slots to 1.0.
		/// </summary>
		public void Setup()
		{
			offense_up = new float[5];
			offense_down = 1.0f;
			defense_up = 1.0f;
			defense_down = 1.0f;
		}
		/// <summary>
		/// Throws if Setup has not allocated offense_up.
		/// </summary>
		public void ResetValue()
		{
			for(int i = 0; i < offense_up.Length; ++i)
			{
				offense_up[i] = 1.0f;
			}
			offense_down = 1.0f;
			defense_up = 1.0f;
			defense_down = 1.0f;
		}
	};
	/**
	 * @brief 各試合のおける監督コマンド
	 */
	public struct HeadCoachCommand
	{
	    public string time_str;		///< 時間(02:30 == 2分30秒)
	    public TimeSpan time;		///< 時間
	    public string team;			///< 発動対象	"USER" "ENEMY" "ALL"
	    public string obj;			///< 発動条件	"ATTRIBUTE" "POSITION" "PLAYER" "NONE"
	    public string obj_value;	///< 上記条件に該当するデータ(属性、ポジション、ID)
	    public string condition;			///< 戦況 "TIME" "CONDITION" "FEAR"
	    public int condition_value;	///< 状態の値
	    public int repeat;			///< 同じ条件で繰り返し発動するか
		/// <summary>
		/// The constructor leaves time at TimeSpan.Zero; it only gets a real value once time_str is
		/// parsed, as SetDummyHeadCoachCommand does.
		/// </summary>
		public HeadCoachCommand(string _time_str, string _team, string _obj, string _obj_value, string _condition, int _condition_value, int _repeat)
		{
			this.time_str = _time_str;
			this.time = TimeSpan.Zero;
			this.team = _team;
			this.obj = _obj;
			this.obj_value = _obj_value;
			this.condition = _condition;
			this.condition_value = _condition_value;
			this.repeat = _repeat;
		}
	};

	/**
	 * @brief ストック
	 */
	public enum STOCK_CATEGOLY
	{
		/// <summary>
		/// AUTO to ALL take the implicit values 0 to 3; the extra-reward types start at 101.
		/// </summary>
		AUTO = 0,
		NORMAL,
		TOUR_PENETRATE,
		ALL,

		// 追加報酬 (ex stock) の Stock.type. BonusType の値と重ならない
		PART = 101,						// パーツ
		TOZIYANE = 102,					// パーツ金券 (param を問わず一つにまとめる)
		TACTICAL = 103,					// 戦術 (param を問わず一つにまとめる)
		SE = 104,						// 再生アイテム
		SYSTEM_SE = 105,				// システム再生アイテム
		BADGE_COMPLETE_REWARD = 106,	// バッジ完成報酬
		TAG = 107,						// タグ
	}
	public struct Stock
	{
		public int type;			///< ストックの種類
		public int param;			///< 取得時ストック生成用パラメータ
		public string name;			///< ストックの名前
		public int num;				///< ストックの個数
		public int get_flag;		///< ストックを取得したか
		public float get_rate;		///< 取得確立
		public float get_rate_sp;	///< レベルマックス報酬取得確率
		public float get_rate_assho;	///< アシッ報酬取得確率    
	};

	/**
	 * @brief ストック
	 */
	public struct StockPlayer
	{
		public int player_id;			///< プレイヤーID
		public int stock_no;			///< ストック番号
		public int level;				///< プレイヤーのレベル
		public PlayerParams bonus;		///< 得ボーナスパラメータ
	};

	/**
	 * @brief 戦術予約コマンド
	 */
	public struct TacticalCommand
	{
	    /// <summary>
	    /// Each start and end time is kept both as its "mm:ss" text and as a TimeSpan; nothing in
	    /// this file parses them.
	    /// </summary>
	    public int command;						///< コマンドの種類
	    public string start_time_str;			///< 開始時間(02:30 == 2分30秒)
	    public TimeSpan start_time;				///< 開始時間
	    public string end_time_str;				///< 終了時間(02:30 == 2分30秒)
	    public TimeSpan end_time;				///< 終了時間
	};

	/**
	 * @brief 更新後の戦術スキル情報
	 */
	public struct TacticalSkillInfo
	{
		public int skill_id;	///< スキルID
		public int skill_level;	///< スキルLV
	};

	public struct BoostInfo
	{
		public string start_time;			///< 開始時間(2013/12/16 4:00:00)
		public string end_time;				///< 終了時間(2013/12/16 4:00:00)
		public int reward_boost_per;    			///< 報酬倍率
	};
	public struct BoostGameRewards
	{
		/// <summary>
		/// Each reward kind holds an array, so it can carry several boost windows at once.
		/// </summary>
		public BoostInfo[] club_exp_boost;			///< クラブ経験値
		public BoostInfo[] getcoin_boost;			///< コイン取得(報酬5)
		public BoostInfo[] tacticalskill_exp_boost;	///< 戦術スキル経験値取得
	};

	///
	/// 選手の特性
	/// 
	public enum Attribute
	{
		POWER = 0,		///<パワー型
		SPEED = 1,		///<スピード型
		TECHNIQUE = 2,	///<テクニック型
	}

	// ダミー用（Presenterのみで使用）
	private void SetDummyOpponentPlayers( JsonData j, string jfmt, string jcode, string game_key )
	{
	    // Builds a 14-player dummy opponent and stores it in op_players, op_bench_players,
	    // op_team_formation and op_plan. j[jcode][game_key] must be an object keyed by two-digit
	    // slot strings "00" to "10", each slot an object whose two-digit keys "00" to "42" hold
	    // one player's fields; j[jfmt][game_key] must hold the formation id.
	    const int obj_max = 14;		// 相手チームのプレイヤーは14人前提
	    GamePlayer[] dummy_op_players = new GamePlayer[obj_max];
	    
	    for( int i = 0; i < obj_max; i++ )
	    {
			// Slots 0 to 10 are read from JSON as starters; slots 11 to 13 get fixed bench values.
			if( i < 11 )
			{
				//相手チームの選抜メンバー11人
				String num = String.Format("{0:D2}",i);
				// "{0:D2}" pads the slot number, so i = 3 reads key "03"; the management id goes
				// through its string form into a long.
				dummy_op_players[i].player_mng_id 	= long.Parse( j[jcode][game_key][num]["00"].ToString() );
				// Each (int) cast on a JsonData node fails unless the node holds an integer, so a
				// missing or non-integer field stops the whole setup.
				dummy_op_players[i].player_id 		= (int)j[jcode][game_key][num]["01"];
				dummy_op_players[i].level 			= (int)j[jcode][game_key][num]["02"];
				dummy_op_players[i].exp 			= (int)j[jcode][game_key][num]["03"];
				dummy_op_players[i].required_exp 	= (int)j[jcode][game_key][num]["04"];
				dummy_op_players[i].current.shoot 	= (int)j[jcode][game_key][num]["05"];
				dummy_op_players[i].current.dribble	= (int)j[jcode][game_key][num]["06"];
				dummy_op_players[i].current.pass 	= (int)j[jcode][game_key][num]["07"];
				dummy_op_players[i].current.tackle 	= (int)j[jcode][game_key][num]["08"];
				dummy_op_players[i].current.passcut = (int)j[jcode][game_key][num]["09"];
				dummy_op_players[i].current.saving 	= (int)j[jcode][game_key][num]["10"];
				dummy_op_players[i].current.highball= (int)j[jcode][game_key][num]["11"];
				dummy_op_players[i].current.pksave 	= (int)j[jcode][game_key][num]["12"];
				dummy_op_players[i].current.feed 	= (int)j[jcode][game_key][num]["13"];
				dummy_op_players[i].current.response= (int)j[jcode][game_key][num]["14"];
				dummy_op_players[i].current.stamina	= (int)j[jcode][game_key][num]["15"];
				dummy_op_players[i].current.power 	= (int)j[jcode][game_key][num]["16"];
				dummy_op_players[i].current.speed 	= (int)j[jcode][game_key][num]["17"];
				dummy_op_players[i].current.offense	= (int)j[jcode][game_key][num]["18"];
				dummy_op_players[i].current.defence	= (int)j[jcode][game_key][num]["19"];
				dummy_op_players[i].bonus.shoot 	= (int)j[jcode][game_key][num]["20"];
				dummy_op_players[i].bonus.dribble	= (int)j[jcode][game_key][num]["21"];
				dummy_op_players[i].bonus.pass 		= (int)j[jcode][game_key][num]["22"];
				dummy_op_players[i].bonus.tackle 	= (int)j[jcode][game_key][num]["23"];
				dummy_op_players[i].bonus.passcut	= (int)j[jcode][game_key][num]["24"];
				dummy_op_players[i].bonus.saving 	= (int)j[jcode][game_key][num]["25"];
				dummy_op_players[i].bonus.highball	= (int)j[jcode][game_key][num]["26"];
				dummy_op_players[i].bonus.pksave 	= (int)j[jcode][game_key][num]["27"];
				dummy_op_players[i].bonus.feed 		= (int)j[jcode][game_key][num]["28"];
				dummy_op_players[i].bonus.response	= (int)j[jcode][game_key][num]["29"];
				dummy_op_players[i].bonus.stamina	= (int)j[jcode][game_key][num]["30"];
				dummy_op_players[i].bonus.power 	= (int)j[jcode][game_key][num]["31"];
				dummy_op_players[i].bonus.speed 	= (int)j[jcode][game_key][num]["32"];
				dummy_op_players[i].bonus.offense	= (int)j[jcode][game_key][num]["33"];
				dummy_op_players[i].bonus.defence	= (int)j[jcode][game_key][num]["34"];
				dummy_op_players[i].skill_keyman_id  = (int)j[jcode][game_key][num]["35"];
				dummy_op_players[i].skill_keyman_level  = (int)j[jcode][game_key][num]["36"];
				dummy_op_players[i].skill_id_1      = (int)j[jcode][game_key][num]["37"];
				dummy_op_players[i].skill_level_1   = (int)j[jcode][game_key][num]["38"];
				dummy_op_players[i].skill_id_2      = (int)j[jcode][game_key][num]["39"];
				dummy_op_players[i].skill_level_2   = (int)j[jcode][game_key][num]["40"];
				dummy_op_players[i].skill_id_3      = (int)j[jcode][game_key][num]["41"];
				dummy_op_players[i].skill_level_3   = (int)j[jcode][game_key][num]["42"];
				// Only three skill slots come from JSON; slot 4 is -1 in both branches.
				dummy_op_players[i].skill_id_4		= -1;
				dummy_op_players[i].skill_level_4	= -1;

				// Two studied entries take two ability ids each from a four-slot list, so all must
				// equal count times two.
				int all	= 4;
				int count = 2;
				
				dummy_op_players[i].studied_param 	= new LdbStudyAbroad.StudiedParam[count];
				dummy_op_players[i].studied_count 	= count;
				dummy_op_players[i].is_studying 	= 0;
				
				int[] temp_ability = new int[all];
				// Every slot holds the same value i + 1; for i = 2 all four ids are 3.
				for( int j_ = 0; j_ < all ; j_++ )
				{
					int temp = i+1;
					temp_ability[j_] = temp;
				}
				
				for( int k = 0; k < count; k++ )
				{
					dummy_op_players[i].studied_param[k].bonus.shoot_bonus		= 0;	
					dummy_op_players[i].studied_param[k].bonus.dribble_bonus	= 0;   
					dummy_op_players[i].studied_param[k].bonus.pass_bonus 		= 0;   
					dummy_op_players[i].studied_param[k].bonus.tackle_bonus 	= 0;   
					dummy_op_players[i].studied_param[k].bonus.passcut_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.saving_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.highball_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.pk_save_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.feed_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.response_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.stamina_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.power_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.speed_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.offense_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.defence_bonus	= 0;

					// id_list picks slot pairs 0,1 for k = 0 and 2,3 for k = 1, which stays inside
					// the four-slot list.
					int id_list = k*2;

					int max_each = 2;
					dummy_op_players[i].studied_param[k].get_ability_id	= new int[max_each];
					
					dummy_op_players[i].studied_param[k].get_ability_id[0] = temp_ability[id_list];
					dummy_op_players[i].studied_param[k].get_ability_id[1] = temp_ability[id_list+1];
				}
				
				// The same formation id is read and stored on every pass; the last write wins with
				// the same value.
				int formation_id = (int)j[jfmt][game_key];
				op_team_formation	= formation_id;
				// A negative formation id skips the lookup and field_pos keeps its default of
				// zero.
				if( 0 <= formation_id )
				{
					UI_formation_datas.s_position_data pos_data;
					// Formation data index is 3 + i, so starter 0 uses index 3 and starter 10 uses
					// index 13.
					pos_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data( formation_id, (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i) );
					Vector2 pos;
					pos.x = pos_data.position_x;
					pos.y = pos_data.position_y;
					dummy_op_players[i].field_pos = pos;
				}

				dummy_op_players[i].condition 	= MatchPlayerCondition.Condition.Normal;
				dummy_op_players[i].conditionByKeyman = 0;
				// The arrays and Setup calls must come before ResetOfDfCorrection, which reads
				// their lengths and resets the SkillEffectValues.
				dummy_op_players[i].offense_up = new float[5];
				dummy_op_players[i].bench_offense_up = new float[5];
				dummy_op_players[i].friend_offense_up = new float[5];
				dummy_op_players[i].active_headcoach_skill.Setup();
				dummy_op_players[i].active_headcoach_skill_friend.Setup();
				dummy_op_players[i].active_headcoach_skill_bench.Setup();
				// After this call the offense-up slots that Setup left at 0.0 are all 1.0.
				dummy_op_players[i].ResetOfDfCorrection();
				dummy_op_players[i].stamina	= 1.0f;

			}
			else
			{
				// Bench ids are 500 + i, so slots 11 to 13 get ids 511 to 513; skill ids follow
				// the same i offset.
				dummy_op_players[i].player_mng_id 	= 500 + i;
				dummy_op_players[i].player_id 		= 500 + i;
				dummy_op_players[i].level 			= 1;
				dummy_op_players[i].exp 			= 11;
				dummy_op_players[i].required_exp 	= 20;
				dummy_op_players[i].current.shoot 	= 33;
				dummy_op_players[i].current.dribble	= 33;
				dummy_op_players[i].current.pass 	= 33;
				dummy_op_players[i].current.tackle 	= 33;
				dummy_op_players[i].current.passcut = 33;
				dummy_op_players[i].current.saving 	= 33;
				dummy_op_players[i].current.highball= 33;
				dummy_op_players[i].current.pksave 	= 33;
				dummy_op_players[i].current.feed 	= 33;
				dummy_op_players[i].current.response= 33;
				dummy_op_players[i].current.stamina = 33;
				dummy_op_players[i].current.power 	= 33;
				dummy_op_players[i].current.speed 	= 33;
				dummy_op_players[i].current.offense	= 33;
				dummy_op_players[i].current.defence	= 33;
				dummy_op_players[i].bonus.shoot 	= 55;
				dummy_op_players[i].bonus.dribble	= 55;
				dummy_op_players[i].bonus.pass 		= 55;
				dummy_op_players[i].bonus.tackle 	= 55;
				dummy_op_players[i].bonus.passcut	= 55;
				dummy_op_players[i].bonus.saving 	= 55;
				dummy_op_players[i].bonus.highball	= 55;
				dummy_op_players[i].bonus.pksave 	= 55;
				dummy_op_players[i].bonus.feed 		= 55;
				dummy_op_players[i].bonus.response	= 55;
				dummy_op_players[i].bonus.stamina	= 55;
				dummy_op_players[i].bonus.power 	= 55;
				dummy_op_players[i].bonus.speed 	= 55;
				dummy_op_players[i].bonus.offense	= 55;
				dummy_op_players[i].bonus.defence	= 55;
				dummy_op_players[i].skill_keyman_id = 594;
				dummy_op_players[i].skill_keyman_level = 1;
				dummy_op_players[i].skill_id_1      = 100 + i;
				dummy_op_players[i].skill_level_1   = 1;
				dummy_op_players[i].skill_id_2      = 150 + i;
				dummy_op_players[i].skill_level_2   = 1;
				dummy_op_players[i].skill_id_3      = 120 + i;
				dummy_op_players[i].skill_level_3   = 1;
				dummy_op_players[i].skill_id_4		= -1;
				dummy_op_players[i].skill_level_4	= -1;

				int all	= 4;
				int count = 2;
				
				dummy_op_players[i].studied_param 	= new LdbStudyAbroad.StudiedParam[count];
				dummy_op_players[i].studied_count 	= count;
				dummy_op_players[i].is_studying 	= 0;
				
				int[] temp_ability = new int[all];
				for( int j_ = 0; j_ < all ; j_++ )
				{
					int temp = i+1;
					temp_ability[j_] = temp;
				}
				
				for( int k = 0; k < count; k++ )
				{
					dummy_op_players[i].studied_param[k].bonus.shoot_bonus		= 0;	
					dummy_op_players[i].studied_param[k].bonus.dribble_bonus	= 0;   
					dummy_op_players[i].studied_param[k].bonus.pass_bonus 		= 0;   
					dummy_op_players[i].studied_param[k].bonus.tackle_bonus 	= 0;   
					dummy_op_players[i].studied_param[k].bonus.passcut_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.saving_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.highball_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.pk_save_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.feed_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.response_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.stamina_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.power_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.speed_bonus		= 0;
					dummy_op_players[i].studied_param[k].bonus.offense_bonus	= 0;
					dummy_op_players[i].studied_param[k].bonus.defence_bonus	= 0;

					int id_list = k*2;

					int max_each = 2;
					dummy_op_players[i].studied_param[k].get_ability_id	= new int[max_each];
					
					dummy_op_players[i].studied_param[k].get_ability_id[0] = temp_ability[id_list];
					dummy_op_players[i].studied_param[k].get_ability_id[1] = temp_ability[id_list+1];
				}
				
				// Bench players get no formation lookup and stand at zero.
				Vector2 pos = Vector2.zero;
				dummy_op_players[i].field_pos = pos;

				dummy_op_players[i].condition 	= MatchPlayerCondition.Condition.Normal;
				dummy_op_players[i].conditionByKeyman = 0;
				dummy_op_players[i].offense_up = new float[5];
				dummy_op_players[i].bench_offense_up = new float[5];
				dummy_op_players[i].friend_offense_up = new float[5];
				dummy_op_players[i].active_headcoach_skill.Setup();
				dummy_op_players[i].active_headcoach_skill_friend.Setup();
				dummy_op_players[i].active_headcoach_skill_bench.Setup();
				dummy_op_players[i].ResetOfDfCorrection();
				dummy_op_players[i].stamina	= 1.0f;
			}
		}

	    // The first 11 structs are copied; each copy shares its arrays and lists with the dummy
	    // array entry.
	    op_players  = new GamePlayer[11];
	    for( int i = 0; i < 11; i++ )
	    {
	        op_players[i] = dummy_op_players[i];
	    }
	    
		// 控えメンバーのダミーデータ
		long player_mng_id = 0;
		// With obj_max fixed at 14 this reads slot 11, whose id is 511, so the bench branch below
		// is taken.
		if( obj_max > 11 )
		{
			 player_mng_id = dummy_op_players[11].player_mng_id;
		}
		if( player_mng_id > 0 )
		{
		    // num is 14 - 11 = 3 bench players.
		    int num = obj_max - 11;
		    op_bench_players  = new GamePlayer[ num ];
		    for( int i = 0; i < num; i++ )
		    {
		        op_bench_players[i] = dummy_op_players[ 11+i ];
		    }
		}
		else
		{
		    op_bench_players  = new GamePlayer[ 0 ];
		}
		
		// The three data entries get the same pattern: player slots 0, 1 and 2 use deck ids 0, 1
		// and 2 for both starter and bench.
		op_plan = new LdbPlan();
		op_plan.data[0].player[0].stamen_deck_ids = 0;
		op_plan.data[0].player[0].bench_deck_ids = 0;
		op_plan.data[0].player[1].stamen_deck_ids = 1;
		op_plan.data[0].player[1].bench_deck_ids = 1;
		op_plan.data[0].player[2].stamen_deck_ids = 2;
		op_plan.data[0].player[2].bench_deck_ids = 2;
		op_plan.data[1].player[0].stamen_deck_ids = 0;
		op_plan.data[1].player[0].bench_deck_ids = 0;
		op_plan.data[1].player[1].stamen_deck_ids = 1;
		op_plan.data[1].player[1].bench_deck_ids = 1;
		op_plan.data[1].player[2].stamen_deck_ids = 2;
		op_plan.data[1].player[2].bench_deck_ids = 2;
		op_plan.data[2].player[0].stamen_deck_ids = 0;
		op_plan.data[2].player[0].bench_deck_ids = 0;
		op_plan.data[2].player[1].stamen_deck_ids = 1;
		op_plan.data[2].player[1].bench_deck_ids = 1;
		op_plan.data[2].player[2].stamen_deck_ids = 2;
		op_plan.data[2].player[2].bench_deck_ids = 2;
	}

	/**
 	 * @brief 相手フォーメーションプランダミーパラメータ設定
     */
	private void SetOpponentPlanDummy() 
	{
		// Blanks all 3 x 3 starter and bench deck ids of op_plan to -1; op_plan must already exist
		// with at least three data entries of three players.
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				op_plan.data[i].player[j].stamen_deck_ids = -1;
				op_plan.data[i].player[j].bench_deck_ids = -1;
			}
		}
	}

	/**
 	 * @brief 自分のフォーメーションプランダミーパラメータ設定
     */
	private void SetMyPlanDummy() 
	{
		// Same -1 blanking for my_plan, with the same size precondition.
		for (int i = 0; i < 3; i++) 
		{
			for (int j = 0; j < 3; j++)
			{
				my_plan.data[i].player[j].stamen_deck_ids = -1;
				my_plan.data[i].player[j].bench_deck_ids = -1;
			}
		}
	}
	
	/**
 	 * @brief 監督指示コマンドダミーパラメータ設定
 	 * @param cmd 監督指示コマンドパラメータアドレス
     */
	private void SetDummyHeadCoachCommand( ref HeadCoachCommand[] cmd )
	{
		// Writes three fixed commands into cmd. Entries beyond the third stay untouched, and a
		// shorter cmd takes only its leading commands. op_team_info.head_coach_cmd is replaced by
		// a new array of three default commands; the loop writes only through cmd.
		HeadCoachCommand[] dummy_hc_cmd = 
		{
			new HeadCoachCommand(	"12:01", "USER", "ATTRIBUTE", "POWER", "CONDITION", 1, 0 ),
			new HeadCoachCommand(	"34:02", "ENEMY", "ATTRIBUTE", "SPEED", "FEAR", 1, 0 ),
			new HeadCoachCommand(	"56:03", "ENEMY", "ATTRIBUTE", "TECHNIC", "STAMINA", 75, 0 ),
		};
		op_team_info.head_coach_cmd = new HeadCoachCommand[3];
		// The bound is cmd.Length; the inner check skips indexes that have no dummy command.
		for( int i = 0; i < cmd.Length; i++ )
		{
			if (i <= dummy_hc_cmd.Length - 1)
			{
				cmd[i].time_str		= dummy_hc_cmd[i].time_str;
				int t_min =0;
				int tmp_ss = 0;
				int tmp_ms = 0;
				// The first field counts minutes and the second seconds; "12:01" becomes
				// "00:12:01", i.e. 12 minutes 1 second.
				string[] split_str	= cmd[i].time_str.Split(':');
				// If either field fails to parse, time_str keeps its raw text and time is not
				// reparsed.
				bool result = int.TryParse(split_str[0], out tmp_ss);
				if( result == true ){
					result = int.TryParse(split_str[1], out tmp_ms);
				}
				if(result == true)
				{
					// Carries overflow upward: "75:10" gives 1 hour, 15 minutes, 10 seconds,
					// "01:15:10"; "05:90" carries one minute from the seconds and gives
					// "00:06:30".
					t_min = tmp_ss/60;
					tmp_ss = tmp_ss % 60;
					tmp_ss = tmp_ss + tmp_ms / 60;
					tmp_ms = tmp_ms % 60;
					cmd[i].time_str = t_min.ToString("D2") +  ":" + tmp_ss.ToString("D2") + ":" + tmp_ms.ToString("D2");
				}
				if( result == true ){
					// TimeSpan.TryParse reads the rebuilt text as hours, minutes and seconds.
					result = TimeSpan.TryParse(cmd[i].time_str, out cmd[i].time );
				}
				// The remaining fields are copied whether or not the time parsed.
				cmd[i].team			= dummy_hc_cmd[i].team;
				cmd[i].obj			= dummy_hc_cmd[i].obj;
				cmd[i].obj_value	= dummy_hc_cmd[i].obj_value;
				cmd[i].condition	= dummy_hc_cmd[i].condition;
				cmd[i].condition_value= dummy_hc_cmd[i].condition_value;
				cmd[i].repeat		= dummy_hc_cmd[i].repeat;
			}
		}
	}

	// 追加ボーナス
	static public float addStudiedRate( int player_id )
	{
		// Returns 2.0 for a rarity-7 player and 1.0 for any other rarity or when no master record
		// exists for the id.
		PlayerMasterAsset pmat = PlayerMasterManager.Instance.Get( player_id );

		//補正値は、レアリティ7の場合2倍、それ以外は1倍
		float rate = 1.0f;
		if( pmat != null )
		{
			int rare = pmat.rarity;
			switch(rare)
			{
				case 7://「★7」は2倍
				{
					rate = 2.0f;
					break;
				}
				default:
				{
					rate = 1.0f;
					break;
				}
			}
		}

  		return rate;
	}
	/// <summary>
	/// 試合に使用するランダム文字列を更新する
	/// </summary>
	public void UpdateRandomCode()
	{
		// Replaces nw_random_code with a new value from MakeRandomCode.
		nw_random_code  = MakeRandomCode();
	}

	/**
 	 * @brief タイムアタックかどうか判断する
	 * @return  タイムアタック試合ならtrue.
	 */
	private bool IsTimeAttackMatch()
	{
		// True only when every check passes: cup mode, time attack active, not finished, event
		// info present, and area_id equal to the event's cup area; the first failing check returns
		// false.
		bool is_time_attack = false;

		//大会モード以外はタイムアタックでない
		if( game_mode != GameMode.CUP ) return is_time_attack;

		LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();

		//タイムアタック開催中かチェック
		if( false == ldb_event.IsActiveEvent( LdbEvent.Event_Type.TimeAttack,false ) ) return is_time_attack;

		//タイムアタックが終了していたら、タイムアタック試合ではない
		if( ldb_event.IsEventFinished(LdbEvent.Event_Type.TimeAttack) ) return is_time_attack;

		//Cupモードで、タイムアタックが開催中の場合、エリア位置が違ったらタイムアタック試合ではない
		LdbEventTimeAtack ltable = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
		// The null test runs first, so cup_area_id is never read from missing event info.
		if( ltable.event_info == null ||
			area_id != ltable.event_info.cup_area_id ) return is_time_attack;

		//ここまで支障なければ、タイムアタック試合であるとする
		is_time_attack = true;

		return is_time_attack;
	}
	
	/**
 	 * @brief ゴールラッシュかどうか判断する
	 * @return  ゴールラッシュ試合ならtrue.
	 */
	private bool IsGoalRushMatch()
	{
		// Same chain as IsTimeAttackMatch, checked against the goal rush event and its table.
		bool is_goal_rush = false;

		//大会モード以外はゴールラッシュでない
		if( game_mode != GameMode.CUP ) return is_goal_rush;

		LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();

		//ゴールラッシュ開催中かチェック
		if( false == ldb_event.IsActiveEvent( LdbEvent.Event_Type.GoalRush,false ) ) return is_goal_rush;

		//ゴールラッシュが終了していたら、ゴールラッシュ試合ではない
		if( ldb_event.IsEventFinished(LdbEvent.Event_Type.GoalRush) ) return is_goal_rush;

		//Cupモードで、ゴールラッシュが開催中の場合、エリア位置が違ったらゴールラッシュ試合ではない
		LdbEventGoalRush ltable = LDBManager.Instance.GetTable<LdbEventGoalRush>();
		// A missing event_info counts as "not a goal rush match" before the area comparison.
		if( ltable.event_info == null || 
			area_id != ltable.event_info.cup_area_id ) return is_goal_rush;

		//ここまで支障なければ、ゴールラッシュ試合であるとする
		is_goal_rush = true;

		return is_goal_rush;
	}

	/// <summary>
	/// 地位効果によるボーナスを管理する
	/// </summary>
	public class CompetitionStatusBonus
	{
		/// <summary>
		/// 補正率
		/// </summary>
		public class BonusRates 
		{
			/// <summary>
			/// BonusRates is a class, so instances are shared by reference; a new one holds 1.0 in
			/// every rate.
			/// </summary>
			public float shoot;		///<シュート力
			public float dribble;	///<ドリブル力
			public float pass;		///<パス力
			public float tackle;	///<タックル力
			public float passcut;	///<パスカット力
			public float saving;	///<セーブ力
			public float highball;	///<ハイボール処理力
			public float pksave;	///<PKセーブ力
			public float feed;		///<フィード力
			public float response;	///<反応力
			public float speed;		///<スピード力
			public float power;		///<体格力
			public float stamina;	///<スタミナ力
			public float offence;	///<攻撃力
			public float defence;	///<守備力

			public BonusRates()
			{
				shoot = 1.0f;
				dribble = 1.0f;
				pass = 1.0f;
				tackle = 1.0f;
				passcut = 1.0f;
				saving = 1.0f;
				highball = 1.0f;
				pksave = 1.0f;
				feed = 1.0f;
				response = 1.0f;
				speed = 1.0f;
				power = 1.0f;
				stamina = 1.0f;
				offence = 1.0f;
				defence = 1.0f;
			}
		}

		/// <summary>
		/// Never null after construction: Reset assigns fresh rate objects and empty id arrays.
		/// </summary>
		private BonusRates my_rates;
		private BonusRates op_rates;
		private long[] my_bonus_players;
		private long[] op_bonus_players;

		/// <summary>
		/// -1 in a team id means no team; has_bonus flags are true only after SetupTeam succeeds
		/// for that side.
		/// </summary>
		public int my_team_id;
		public bool has_bonus_my_team;
		public int op_team_id;
		public bool has_bonus_op_team;
		
		/// <summary>
		/// Starts both sides in the empty state, so GetBonusRate works before any Setup call.
		/// </summary>
		public CompetitionStatusBonus()
		{
			Reset();
		}

		/// <summary>
		/// 指定選手の補正値レートを取得する
		/// </summary>
		/// <param name="_player_mng_id">プレイヤーID</param>
		/// <returns>補正値レート</returns>
		public BonusRates GetBonusRate( long _player_mng_id )
		{
 			// A player in neither list gets a fresh all-1.0 rate. A listed player gets the stored
 			// my_rates or op_rates object itself, so changes made by the caller alter the stored
 			// rates. The own-team list is checked first, so an id in both lists takes the own-team
 			// rates.
 			BonusRates rate = new BonusRates();
			// 自分のチームを探す
			if( 0 <= Array.IndexOf<long>(my_bonus_players, _player_mng_id) )
			{
				rate = my_rates;
			}
			// 相手のチームを探す
			else if( 0 <= Array.IndexOf<long>(op_bonus_players, _player_mng_id) )
			{
				rate = op_rates;
			}

			return rate;
		}

		/// <summary>
		/// 地位効果をセットアップする(自チーム)
		/// </summary>
		public void SetupMyTeam()
		{
			// 自分の情報を初期化
			ResetMyTeam();

			// 情報更新
			LdbCompetition ldb_comp = LDBManager.Instance.GetTable<LdbCompetition>();
			LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();

			my_team_id = ldb_comp.user_info.team_id;

			//ユーザーチームが無ければスルー
			if( my_team_id == -1 ) return;

			// SetupTeam reads status_bonus from this team entry for the user's team.
			LdbCompetition.TEAM_DATA team_data = ldb_comp.GetTeamData( my_team_id );

			// my_rates and my_bonus_players are passed by ref so SetupTeam can replace the id
			// array; the result becomes has_bonus_my_team.
			this.has_bonus_my_team = SetupTeam( ref my_rates, ref my_bonus_players,
				ldb_game.my_players, ldb_game.my_bench_players, ldb_game.my_coach_player,
				team_data.status_bonus );
		}

		/// <summary>
		/// 地位効果をセットアップする(相手チーム)
		/// </summary>
		public void SetupOpTeam()
		{
			// 相手チームの情報を初期化
			ResetOpTeam();

			// 情報更新
			LdbCompetition ldb_comp = LDBManager.Instance.GetTable<LdbCompetition>();
			LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();

			// The opponent's team id comes from current_adversary and goes through the same checks
			// as the user's team.
			op_team_id = ldb_comp.current_adversary.team_id;

			//対戦相手チームが無ければスルー
			if( op_team_id == -1 ) return;

			LdbCompetition.TEAM_DATA team_data = ldb_comp.GetTeamData( op_team_id );

			// op_players, op_bench_players and op_coach_player must be filled before this call,
			// since every one of them is scanned.
			this.has_bonus_op_team = SetupTeam( ref op_rates, ref op_bonus_players,
				ldb_game.op_players, ldb_game.op_bench_players, ldb_game.op_coach_player,
				team_data.status_bonus );
		}

		/// <summary>
		/// Returns false and leaves the rates at their reset values when there are no categories or
		/// the first category is 0. Otherwise it copies all fifteen team rates, scans starters,
		/// bench and head coach once per category, and stores the matching management ids.
		/// parameters must have at least as many entries as categories.
		/// </summary>
		private bool SetupTeam(
			ref BonusRates _rates,
			ref long[] _bonus_players,
			GamePlayer[] _stamen, GamePlayer[] _bench, GamePlayer _head_coach,
			LdbCompetition.TEAM_DATA.STATUS_BONUS _bonus_info
		)
		{
			//補正カテゴリがなければ終了
			if( _bonus_info.categories.Length == 0 || _bonus_info.categories[0] == 0) return false;

			//補正値をチームの物にセットアップ
			_rates.shoot = _bonus_info.rate_shoot;
			_rates.dribble = _bonus_info.rate_dribble;
			_rates.pass = _bonus_info.rate_pass;
			_rates.tackle = _bonus_info.rate_tackle;
			_rates.passcut = _bonus_info.rate_passcut;
			_rates.saving = _bonus_info.rate_saving;
			_rates.highball = _bonus_info.rate_highball;
			_rates.pksave = _bonus_info.rate_pksave;
			_rates.feed = _bonus_info.rate_feed;
			_rates.response = _bonus_info.rate_response;
			_rates.speed = _bonus_info.rate_speed;
			_rates.power = _bonus_info.rate_power;
			_rates.stamina = _bonus_info.rate_stamina;
			_rates.offence = _bonus_info.rate_offence;
			_rates.defence = _bonus_info.rate_defence;

			//補正対象カテゴリを調査
			var bonus_players = new List<long>();
			// With condition AND the result is the players matching every category; with OR, those
			// matching any. Example with categories nationality then attribute: under AND a player
			// matching only nationality is added at i = 0 and removed at i = 1; under OR a player
			// matching only attribute is added at i = 1. Any other condition value keeps only the
			// first category's matches.
			for( int i = 0; i < _bonus_info.categories.Length; ++i )
			{
				// One category can list several values separated by '/', e.g. "3/7" matches value
				// 3 or 7.
				String[] args = _bonus_info.parameters[i].Split('/');

				//スタメン
				foreach( var p in _stamen )
				{
					if( IsBonusPlayer( p.player_id, _bonus_info.categories[i], args ) )
					{
						if( bonus_players.Contains(p.player_mng_id) == false )
						{
							// Any category can add a matching player under OR; under AND only the
							// first category may add, and later ones only filter.
							if( i == 0 || _bonus_info.category_cond == (int)LdbCompetition.STATUS_BONUS_CATEGORY_CONDITION.OR )
							{
								bonus_players.Add( p.player_mng_id );
							}
						}
					}
					else
					{
						// A non-match removes the player only under AND; under OR earlier matches
						// stay.
						if( bonus_players.Contains(p.player_mng_id) &&
							_bonus_info.category_cond == (int)LdbCompetition.STATUS_BONUS_CATEGORY_CONDITION.AND )
						{
							bonus_players.Remove( p.player_mng_id );
						}
					}
				}
				//ベンチ
				foreach( var p in _bench )
				{
					if( IsBonusPlayer( p.player_id, _bonus_info.categories[i], args ) )
					{
						if( bonus_players.Contains(p.player_mng_id) == false )
						{
							if( i == 0 || _bonus_info.category_cond == (int)LdbCompetition.STATUS_BONUS_CATEGORY_CONDITION.OR )
							{
								bonus_players.Add( p.player_mng_id );
							}
						}
					}
					else
					{
						if( bonus_players.Contains(p.player_mng_id) &&
							_bonus_info.category_cond == (int)LdbCompetition.STATUS_BONUS_CATEGORY_CONDITION.AND )
						{
							bonus_players.Remove( p.player_mng_id );
						}
					}
				}
				//監督
				if( IsBonusPlayer( _head_coach.player_id, _bonus_info.categories[i], args ) )
				{
					// The head coach goes through the same add and remove rules as the players, so
					// a coach can receive the bonus rates too.
					if( bonus_players.Contains(_head_coach.player_mng_id) == false )
					{
						if( i == 0 || _bonus_info.category_cond == (int)LdbCompetition.STATUS_BONUS_CATEGORY_CONDITION.OR )
						{
							bonus_players.Add( _head_coach.player_mng_id );
						}
					}
				}
				else
				{
					if( bonus_players.Contains(_head_coach.player_mng_id) &&
						_bonus_info.category_cond == (int)LdbCompetition.STATUS_BONUS_CATEGORY_CONDITION.AND )
					{
						bonus_players.Remove( _head_coach.player_mng_id );
					}
				}
			}
			//補正中の選手リストを記録
			_bonus_players = bonus_players.ToArray();

			// True even when no player matched; the has_bonus flag then reports that the team has
			// a bonus, not that anyone receives it.
			return true;
		}


		/// <summary>
		/// False when the player master record is missing or the category value is none of the four
		/// handled cases; otherwise true if any listed value equals the player's field.
		/// </summary>
		private bool IsBonusPlayer(int _player_mst_id, int _category, String[] _params)
		{
			bool result = false;

			var p = PlayerMasterManager.Instance.Get(_player_mst_id);
			if( null == p ) return result;

			switch( (LdbCompetition.STATUS_BONUS_CATEGORY)_category )
			{
				case LdbCompetition.STATUS_BONUS_CATEGORY.NATIONALITY:
				{
					foreach( String param in _params )
					{
						// int.Parse throws FormatException on a non-numeric value, which stops the
						// whole setup; only the former-team-name category compares raw strings.
						int prm = int.Parse(param);
						if( prm == p.nationality)
						{
							result = true;
							break;
						}
					}
					break;
				}
				case LdbCompetition.STATUS_BONUS_CATEGORY.ATTRIBUTE:
				{
					foreach( String param in _params )
					{
						int prm = int.Parse(param);
						if( prm == p.attribute)
						{
							result = true;
							break;
						}
					}
					break;
				}
				case LdbCompetition.STATUS_BONUS_CATEGORY.IDENTIFICATION:
				{
					foreach( String param in _params )
					{
						int prm = int.Parse(param);
						if( prm == p.identification_id)
						{
							result = true;
							break;
						}
					}
					break;
				}
				case LdbCompetition.STATUS_BONUS_CATEGORY.FORMER_TEAM_NAME:
				{
					foreach( String param in _params )
					{
						// The team-name comparison is an exact, case-sensitive string match.
						if( param == p.former_position_team_name )
						{
							result = true;
							break;
						}
					}
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// 自分と対戦相手のボーナス情報を初期化する
		/// </summary>
		public void Reset()
		{
			// Clears both sides; each side can also be cleared alone before its own setup.
			ResetMyTeam();
			ResetOpTeam();
		}

		/// <summary>
		/// 自分の地位効果情報を初期化する
		/// </summary>
		public void ResetMyTeam()
		{
			// New objects are assigned, so a BonusRates already returned by GetBonusRate keeps its
			// old values.
			my_rates = new BonusRates();
			my_bonus_players = new long[0];
			my_team_id = -1;
			has_bonus_my_team = false;
		}
		/// <summary>
		/// 対戦相手の地位効果情報を初期化する
		/// </summary>
		public void ResetOpTeam()
		{
			// The opponent side is reset the same way: default rates, no bonus players, team id
			// -1.
			op_rates = new BonusRates();
			op_bonus_players = new long[0];
			op_team_id = -1;
			has_bonus_op_team = false;
		}
	}
}
