/*
 * Holds a snapshot of the player's league state: the current day of the week, this week's prizes
 * and opponents, per-week schedules, the player's own standings for this week, a _y-suffixed set
 * and last week's final state, plus rewards, acquired-player data and class promotion values. The
 * state lives in private fields and is published through getter-only properties, so callers can
 * read it but cannot reassign it. The exceptions are My_class_change_status, which has a setter,
 * and the public is_all_game_finish_trigger flag. Array properties return the stored array itself,
 * so a caller that writes an element changes what every other reader sees.
 */
using UnityEngine;

/// <summary>
/// このゲームのリーグ戦に関わるテーブルです。
/// </summary>
public class LdbLeagueInfo : LDBTableBase
{
	/// <summary>
	/// One opposing team in the league table. It combines standing totals, match scores and end
	/// flags, date and time-limit strings, and keyman and player details.
	/// </summary>
	public struct Adversary
	{
		public int user_id;
		public string team_name;
		public int league_order;		// リーグ順位
		public int emblem;				// エンブレム
		public int special_effect;		// 特殊効果
		public long keyman_player_mng_id;
		public long ck_player_mng_id;
		public long fk_player_mng_id;
		public long pk_player_mng_id;
		public int keyman_level;
		public int keyman_skill_1_level;
		public int keyman_skill_2_level;
		public LdbGame.PlayerParams keyman_bonus;
		public int formation;
		public int order;
		public int win_num;
		public int lose_num;
		public int draw_num;
		public int win_points;
		public int goal_defference;
		public int my_score;
		public int adversary_score;
		public int is_end;				// 試合終了ならば1
		public int no_game_flag;	
		public string schedule;			// ポップアップに出す日付
		public string played_time;		// 試合終了日時
		public string time_limit;		// 対戦可能 or 待機・観戦時間制限付きの時は制限が切れる時間が入る
		/// <summary>
		/// Copying an Adversary value copies only this array reference, so the copy and the
		/// original share the same AdversaryPlayer elements.
		/// </summary>
		public AdversaryPlayer[] adversary_players;
		public LdbGame.Attribute attribute;
	}

	/// <summary>
	/// Per-player entry for an opponent's squad, with a management id, a player id, a level and
	/// three skill levels.
	/// </summary>
	public struct AdversaryPlayer
	{
		public long player_mng_id;
		public int player_id;
		public int level;
		public int skill_level_1;
		public int skill_level_2;
		public int skill_level_3;
	}

	public struct Prize
	{
		public int condition;		// 達成条件
		public int type;			// 種別
		public int param;			// 種別によって意味を持つパラメータ
		public string name;			// 賞品名
		public int num;				// 賞品の数
	}
	
	/// <summary>
	/// One reward from last week; reward_flag records whether it has been received, per its
	/// comment.
	/// </summary>
	public struct LastWeekReward
	{
		public LdbPresent.PresentType reward_type;      // 賞品タイプ
		public int reward_param;                        // 賞品追加パラメータ
		public string reward_name;                      // 賞品名
		public int reward_num;                          // 賞品数
		public int reward_flag;                         // 受け取りフラグ
	}
	
	/// <summary>
	/// Groups one week's prizes and opponents. These use the same element types as the top-level
	/// prize and adversary arrays but are stored separately from them.
	/// </summary>
	public struct LeagueWeek
	{
		public Prize[] prize;
		public Adversary[] adversary;
	}

	/// <summary>
	/// Numbering starts at 1, so a field of this type left at its default value 0 matches none of
	/// Up, Stay or Down. Comparisons against these members find no match until a value is assigned.
	/// </summary>
	public enum ClassChangeStatus{
		Up		= 1,
		Stay	= 2,
		Down	= 3,
	};
	
	/// <summary>
	/// One cell of the grid returned by AllReward. Apart from status, which is a plain int rather
	/// than ClassChangeStatus, it has the same fields as LastWeekReward except reward_flag.
	/// </summary>
	public struct LeagueAllReward {
		public int status;
		public LdbPresent.PresentType reward_type;      // 賞品タイプ
		public int reward_param;                        // 賞品追加パラメータ
		public string reward_name;                      // 賞品名
		public int reward_num;                          // 賞品数
	}
	
	/// <summary>
	/// Number of days in a week. dayofweek is a plain int, and nothing in this class keeps it
	/// within this count.
	/// </summary>
	public const int DAYS_A_WEEK = 7;
	
	public const int REWARD_PLAYER_NUM = 5; // クラス報酬の選手数の上限
	
	private int dayofweek;
	private Prize[] prize;
	/// <summary>
	/// The array fields stay null until they are assigned, so readers of Prizes, Adversaries and
	/// League_week should expect null.
	/// </summary>
	private Adversary[] adversary;
	private LeagueWeek[] league_week;

    private int my_rank;

    // ---- eno.1223,1224,1227対応 リーグ戦自分情報 ---- //
    /// <summary>
    /// 今週の勝利数
    /// </summary>
    private int my_win_num;
    /// <summary>
    /// 今週の敗北数 
    /// </summary>
    private int my_lose_num;
    /// <summary>
    /// 今週の引き分け数
    /// </summary>
    private int my_draw_num;
    /// <summary>
    /// 今週の勝ち点数
    /// </summary>
    private int my_win_points;
    /// <summary>
    /// 今週の得失点差
    /// </summary>
    private int my_goal_defference;

    /// <summary>
    /// A second set of rank and standing values, with the same types as the current-week ones. Each
    /// has its own read-only property below.
    /// </summary>
    private int my_rank_y;
    private int my_win_num_y;
    private int my_lose_num_y;
    private int my_draw_num_y;
    private int my_win_points_y;
    private int my_goal_defference_y;
    /// <summary>
    /// 先週自分の順位
    /// </summary>
    private int my_friday_rank;
	
	/// <summary>
	/// Five separate arrays about acquired players. Nothing in this class checks that their lengths
	/// agree, so code that indexes them together has to check each length itself.
	/// </summary>
	private int[] get_player_id;
	private int[] get_player_new;
	private float[] get_player_rate;
	private float[] get_player_rate_sp;
	private int[] get_player_level;
	private int money;
	private int exp;
	
	/// <summary>
	/// The values behind SpMoney and SpExp, kept apart from money and exp.
	/// </summary>
	private int money_sp;
	private int exp_sp;
	
	private int def_guage_offset;
	
	/// <summary>
	/// Defaults to 0, which is not a named ClassChangeStatus member, until the setter below assigns
	/// it.
	/// </summary>
	private ClassChangeStatus my_class_change_status;
	
	// 試合が全て終了した直後1度だけ、クラス確定演出を強制で発動させたい場合、
	// この値をtrueにしてください。
	public bool is_all_game_finish_trigger;
	
	private int last_week_result; // 先週のリザルトID
	
	private LastWeekReward[] last_week_reward; // 先週の獲得報酬
	
	private bool is_league_closed; //リーグを閉じる必要がある
	
	/// <summary>
	/// A two-dimensional array whose dimensions are not fixed in this class. AllReward hands out
	/// this same instance.
	/// </summary>
	private LeagueAllReward[,] all_reward;
	
	private int updown_status;		// 昇格状態
	
	private int updown_border;
	
	// 先週のリーグ最終状態を保持します
	private int last_friday_win_num;			// 先週の勝利数
	private int last_friday_lose_num;			// 先週の敗北数
	private int last_friday_draw_num;			// 先週の引き分け数
	private int last_friday_win_points;			// 先週の勝ち点
	private int last_friday_goal_defference;	// 先週の得失点差
	
	/// <summary>
	/// The constructor is empty, so every number starts at 0, every array and string at null, and
	/// is_all_game_finish_trigger at false.
	/// </summary>
	public LdbLeagueInfo()
	{
	}
	
	public int Dayofweek
	{
		get{return this.dayofweek;}
	}
	
	public Prize[] Prizes
	{
		get{return this.prize;}
	}
	
	/// <summary>
	/// Returns the stored array, not a copy. Writing a field through Adversaries[i] changes the
	/// element held here.
	/// </summary>
	public Adversary[] Adversaries
	{
		get{return this.adversary;}
	}
	
	public LeagueWeek[] League_week
	{
		get{return this.league_week;}
	}

    /// <summary>
    /// リーグ順位です。
    /// </summary>
    public int My_rank
    {
        get { return my_rank; }
    }

    // ---- eno.1223,1224,1227対応 リーグ戦自分情報 ---- //
    /// <summary>
    /// 今週の勝利数
    /// </summary>
    public int My_win_num
    {
        get { return my_win_num; }
    }
    /// <summary>
    /// 今週の敗北数 
    /// </summary>
    public int My_lose_num
    {
        get { return my_lose_num; }
    }
    /// <summary>
    /// 今週の引き分け数
    /// </summary>
    public int My_draw_num
    {
        get { return my_draw_num; }
    }
    /// <summary>
    /// 今週の勝ち点数
    /// </summary>
    public int My_win_points
    {
        get { return my_win_points; }
    }
    /// <summary>
    /// 今週の得失点差
    /// </summary>
    public int My_goal_defference
    {
        get { return my_goal_defference; }
    }
	
	public int My_rank_y
    {
        get { return my_rank_y; }
    }
    public int My_win_num_y
    {
        get { return my_win_num_y; }
    }
    public int My_lose_num_y
    {
        get { return my_lose_num_y; }
    }
    public int My_draw_num_y
    {
        get { return my_draw_num_y; }
    }
    public int My_win_points_y
    {
        get { return my_win_points_y; }
    }
    public int My_goal_defference_y
    {
        get { return my_goal_defference_y; }
    }
	public int My_friday_rank
    {
        get { return my_friday_rank; }
    }
	
	public int[] Get_player_id
	{
		get{return this.get_player_id;}
	}
	
	public int[] Get_player_new
	{
		get{return this.get_player_new;}
	}
	
	public float[] Get_player_rate
	{
		get
		{
			return this.get_player_rate;
		}
	}

	public float[] Get_player_rate_sp
	{
		get
		{
			return this.get_player_rate_sp;
		}
	}
	
	public int[] Get_player_level
	{
		get{return this.get_player_level;}
	}
	
	public int Money
	{
		get{return this.money;}
	}
	
	public int Exp
	{
		get{return this.exp;}
	}
	
    public int SpMoney
    {
        get { return this.money_sp; }
    }

    public int SpExp
    {
        get { return this.exp_sp; }
    }
	
	/// <summary>
    /// 防衛ゲージオフセット値
    /// </summary>
	public int DefGuage
	{
		get{return this.def_guage_offset;}
	}
	
	/// <summary>
    /// リーグクラスの状態
    /// </summary>
	public ClassChangeStatus My_class_change_status
	{
		get{return this.my_class_change_status;}
		// The only property with a setter, so callers can record a class change result directly
		// without any validation.
		set{this.my_class_change_status = value;}
	}
	
	/// <summary>
    /// 先週のリザルトID
    /// </summary>
	public int Last_week_result
	{
		get{return this.last_week_result;}
	}
	
	/// <summary>
    /// 先週の獲得報酬情報
    /// </summary>
	public LastWeekReward[] Last_week_reward
	{
		get{return this.last_week_reward;}
	}
	
	/// <summary>
    /// リーグを閉じる必要があるか
    /// </summary>
	public bool Is_league_closed
	{
		get{return this.is_league_closed;}
	}
	
	/// <summary>
    /// 現在のクラスの報酬情報
    /// </summary>
	public LeagueAllReward[,] AllReward
	{
		// Like the other array getters, it returns null until all_reward is assigned.
		get{return this.all_reward;}
	}
	
	/// <summary>
	/// クラス確定のときの昇格状態です。
	/// </summary>
	public int Updown_status
	{
		get { return this.updown_status; }
	}

	public int Updown_border
	{
		get { return this.updown_border; }
	}
	
	/// <summary>
	/// 先週の勝利数
	/// </summary>
	public int Last_friday_win_num
	{
		get { return last_friday_win_num; }
	}
	
	/// <summary>
	/// 先週の敗北数
	/// </summary>
	public int Last_friday_lose_num
	{
		get { return last_friday_lose_num; }
	}
	
	/// <summary>
	/// 先週の引き分け数
	/// </summary>
	public int Last_friday_draw_num
	{
		get { return last_friday_draw_num; }
	}
	
	/// <summary>
	/// 先週の勝ち点数
	/// </summary>
	public int Last_friday_win_points
	{
		get { return last_friday_win_points; }
	}
	
	/// <summary>
	/// 先週の得失点差
	/// </summary>
	public int Last_friday_goal_defference
	{
		get { return last_friday_goal_defference; }
	}
}
