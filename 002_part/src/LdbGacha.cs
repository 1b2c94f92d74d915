using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The gacha list, the daily (private) gacha state and the results of the last draw, as the server last sent them.
/// Every list in a reply is an object keyed "00","01",... in order; each Response method names the keys it reads.
/// A reply's "00" is its result code where one is sent: 0 success, other values as the callers describe.
/// </summary>
public class LdbGacha : LDBTableBase
{
	public const int TICKET_NORMAL = (int)LdbUser.ItemId.GACHA_TICKET;
	public const int TICKET_AREA_CLEAR = (int)LdbUser.ItemId.AREA_CLEAR_BONUS;

	public delegate void OnGachaFinish(bool _is_error);

	public enum GachaType { None = 0, GoldenBall, FriendshipPoint, Coin, Medal, RareMedal, SpecialTicket, EventRaid }
	// The gacha ids the screens name (1 free, 3 rare, 4 rare ticket, 5200 tutorial, as GachaBase and GachaTop show them).
	public enum GachaId { Free = 1, RARE_GACHA = 3, RARE_TICKET_GACHA = 4, Payment_1 = 5, Payment_11 = 6, EventRaid = 7, TUTORIAL_GACHA = 5200 }
	public enum GachaDisplayInfo { _DISPLAY = 1 }
	public enum ResultStatus { Success = 0, Error, TimeOut, TicketTimeOut }
	public enum FreeGachaType { Done = 0, Yet = 1 }
	public enum BannerLayoutType { A = 0, B, C }
	public enum AdditionalButtonPriority { Primary = 0, Secondary }
	public enum TabType { None = -1, FreeAndTicket = 0, GB, Premium, Daily }
	public enum PROBABILITY_GACHA_TYPE { NOTHING = 0, NORMAL, RARE, STEPUP, BOX, STEPUP_AND_RARE, PANEL }
	public enum PREMIUM_PASS_ERROR { NONE = 0, TIME_OUT, OTHER_ERROR }
	public enum GB_DISCOUNT_ERROR { NONE = 0, TIME_OUT, CHANGE_RATE, UNKNOWN_ERROR }
	public enum DAILY_GACHA_ERROR { NONE = 0, TIME_OUT, FEVER_TIME, UNKNOWN_ERROR }

	/// <summary>
	/// The priority of a gacha as the gacha list reads it (the same values as AdditionalButtonPriority).
	/// </summary>
	public static class AdditionalPriority
	{
		public const AdditionalButtonPriority Primary = AdditionalButtonPriority.Primary;
	}

	public class Gacha
	{
		/// <summary>
		/// A panel gacha: one panel (table_id -1 when the gacha has none) of a group, its items and their odds.
		/// </summary>
		public class PANEL_GACHA
		{
			public class ITEM
			{
				public int outlet_id;
				public int type;
				public int param;
				public string name;
				public int num;
				public int player_detail_show_type;
				public int player_detail_new_flag;
			}

			public class PROBABILITY
			{
				public int outlet_id;
			}

			public int table_id = -1;
			public int panel_group_id;
			public int panel_index;
			public int total_panel_count;
			public bool is_now_panel;
			public ITEM[] items = new ITEM[0];
			public PROBABILITY[] probabilities = new PROBABILITY[0];
		}

		public int gacha_id;
		public string name;
		public int order;
		public int display;
		public TabType tab_flag;
		public GachaType fee_type;
		public int fee_param;
		public int gacha_count;
		public int ticket_param;
		public GachaType fee_type_2;
		public int fee_param_2;
		public int gacha_count_2;
		public int ticket_param_2;
		public int discount_gb_rate;
		public int discounted_gb_1;
		public int discounted_gb_2;
		public int play_count;
		public int play_count_max;
		public int gacha_count_max;
		public string close_time;
		public int disp_close_time;
		public int disp_detail_button;
		public int disp_probability_button;
		public LdbUser.PremiumMemberType necessary_premium_member_rank;
		public int banner_id_a;
		public int banner_id_b;
		public int banner_id_c;
		public int banner_id_d;
		public int banner_id_e;
		public int additional_id;
		public AdditionalButtonPriority additional_priority;
		public BannerLayoutType additional_banner_type;
		public int additional_button_flag;
		public int stepup_group_id;
		public int stepup_count;
		public int stepup_level;
		public int stepup_level_max;
		public int stepup_lap;
		public int stepup_lap_max;
		public bool stepup_current;
		public string stepup_reset_date = string.Empty;
		public string reset_date = string.Empty;
		public int[] g_player_id;
		public GachaDetailInformation[] detail_informations;
		public PANEL_GACHA panel_gacha_info = new PANEL_GACHA();
	}

	/// <summary>
	/// A page of the detail popup that belongs to a gacha.
	/// </summary>
	public struct GachaDetailInformation
	{
		public struct PLAYER_DETAIL
		{
			public int player_detail_mst_id;
			public int player_detail_show_type;
			public int player_detail_new_flag;
		}

		public struct PROBABILITY
		{
			public int gacha_probability_rarity;
			public double gacha_probability;
		}

		public int gacha_id;
		public int gacha_information_banner_id_header;
		public int gacha_information_banner_id_footer;
		public string gacha_information_header_comment;
		public string gacha_information_last_words;
		public bool gacha_probability_show_flag;
		public PLAYER_DETAIL[] player_detail;
		public PROBABILITY[] probability;
	}

	public class GachaAnnounce
	{
		public string date;
		public string title;
		public string comment;
	}

	public class GachaActivity
	{
		public int user_id;
		public string name;
		public int player_id;
		public int star_num;
		public bool isBan;
		public LdbFriend.FriendStatus friend_status;
	}

	public class EventBanner
	{
		public int base_banner_id = -1;
		public int infomation_id = -1;
	}

	/// <summary>
	/// A bonus given with a draw (type -1: none); for a panel gacha, outlet_table_id is the panel that was hit.
	/// </summary>
	public class Omake
	{
		public int type = -1;
		public int param;
		public string name = string.Empty;
		public int num;
		public int outlet_table_id;
	}

	/// <summary>
	/// A bonus item and its odds.
	/// </summary>
	public struct OmakeProbability
	{
		public int id;
		public int type;
		public int param;
		public string name;
		public int num;
		public double probability;
	}

	/// <summary>
	/// The daily (private) gacha: the scout gauge, the fever rate and one INFO per daily gacha.
	/// </summary>
	public class DAILY_GACHA
	{
		public class SUPPORT
		{
			public int id;
		}

		public class INFO
		{
			public class LINEUP_PLAYER
			{
				public enum EFFECTFLAG { ON = 1 }

				public int lineup_index;
				public int player_master_id;
				public int effect_flag;
			}

			public int gacha_id;
			public int daily_gacha_id;
			public string gacha_name;
			public int lineup_gb_count;
			public bool lineup_daily_change_flag;
			public DateTime relineup_date;
			public DateTime lineup_end_date;
			public DateTime fever_start_date;
			public DateTime fever_end_date;
			public double gauge_up_rate_1;
			public double gauge_up_rate_multi;
			public LINEUP_PLAYER[] lineup_players = new LINEUP_PLAYER[0];
			public SUPPORT[] support_clubs = new SUPPORT[0];
			public SUPPORT[] support_nationalities = new SUPPORT[0];
			public int[] support_settable_clubs = new int[0];
			public int[] support_settable_nationalities = new int[0];
			public string support_header_text;
			public string support_footer_text;
		}

		public bool daily_gacha_flag;
		public double scout_gauge_value;
		public double scout_gauge_value_before_gacha;
		public double fever_gauge_up_rate;
		public INFO[] infos = new INFO[0];

		public INFO GetInfo(int gacha_id)
		{
			return GetInfoFromGachaId(gacha_id);
		}

		public INFO GetInfoFromGachaId(int gacha_id)
		{
			int index = GetInfoIndexFromGachaId(gacha_id);
			return (0 <= index) ? infos[index] : null;
		}

		public int GetInfoIndexFromGachaId(int gacha_id)
		{
			return Array.FindIndex(infos, (INFO i) => i.gacha_id == gacha_id);
		}

		public bool IsFeverTime(int gacha_id)
		{
			INFO info = GetInfoFromGachaId(gacha_id);
			DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
			return null != info && info.fever_start_date <= now && now < info.fever_end_date;
		}

		/// <summary>
		/// True while any daily gacha is in its fever time.
		/// </summary>
		public bool IsFeverTime()
		{
			return Array.Exists(infos, (INFO i) => IsFeverTime(i.gacha_id));
		}

		/// <summary>
		/// The gauge gain of one draw (or of a multi draw), raised by fever_gauge_up_rate percent in fever time.
		/// </summary>
		public double GetGaugeUpRateWithFever(int gacha_id, bool is_multi)
		{
			INFO info = GetInfoFromGachaId(gacha_id);
			if (null == info) {
				return 0.0;
			}
			double rate = is_multi ? info.gauge_up_rate_multi : info.gauge_up_rate_1;
			if (IsFeverTime(gacha_id) && 0 < fever_gauge_up_rate) {
				rate = rate * (100.0 + fever_gauge_up_rate) / 100.0;
			}
			return rate;
		}

		public bool IsLineupTermOver(int gacha_id)
		{
			INFO info = GetInfoFromGachaId(gacha_id);
			return null == info || info.lineup_end_date <= LDBManager.Instance.GetTable<LdbUser>().GetNow();
		}

		public string GetSettingClubNameFromGachaId(int gacha_id, int index)
		{
			INFO info = GetInfoFromGachaId(gacha_id);
			if (null == info || info.support_clubs.Length <= index || !SkillData.clubTable.ContainsKey(info.support_clubs[index].id)) {
				return string.Empty;
			}
			return SkillData.clubTable[info.support_clubs[index].id];
		}

		public string GetSettingNationalityNameFromGachaId(int gacha_id, int index)
		{
			INFO info = GetInfoFromGachaId(gacha_id);
			if (null == info || info.support_nationalities.Length <= index || LdbNationality.country_name.Length <= info.support_nationalities[index].id) {
				return string.Empty;
			}
			return LdbNationality.country_name[info.support_nationalities[index].id].iso;
		}
	}

	/// <summary>
	/// Odds of a gacha: by rarity and by player, per round range of a step-up.
	/// </summary>
	public class PROBABILITY_DETAIL
	{
		public class PROBABILITY
		{
			public class RARITY_PROBABILITY
			{
				public int rarity;
				public double probability;
			}

			public class PLAYER_PROBABILITY
			{
				public string player_name;
				public int player_rarity;
				public int player_new_flag;
				public double probability;
			}

			public int round_count;
			public int round_count_end;
			public RARITY_PROBABILITY[] rarity_probabilities = new RARITY_PROBABILITY[0];
			public PLAYER_PROBABILITY[] player_probabilities = new PLAYER_PROBABILITY[0];
		}

		public int gacha_id;
		public PROBABILITY_GACHA_TYPE gacha_type;
		public int stepup_count;
		public PROBABILITY[] probabilities = new PROBABILITY[0];
	}

	/// <summary>
	/// Odds of a daily gacha for the chosen clubs and nationalities, overall and per lineup.
	/// </summary>
	public class DAILY_PROBABILITY_DETAIL
	{
		public class PROBABILITY
		{
			public class RARITY_PROBABILITY
			{
				public int rarity;
				public double probability;
			}

			public class PLAYER_PROBABILITY
			{
				public int daily_lineup_index;
				public string daily_lineup_disp_name;
				public int player_rarity;
				public double probability;
			}

			public RARITY_PROBABILITY[] rarity_probabilities = new RARITY_PROBABILITY[0];
			public PLAYER_PROBABILITY[] player_probabilities = new PLAYER_PROBABILITY[0];
		}

		public class LINEUP_PROBABILITY
		{
			public class RARITY_PROBABILITY
			{
				public int rarity;
				public double probability;
			}

			public class PLAYER_PROBABILITY
			{
				public int player_master_id;
				public string daily_lineup_disp_name;
				public int player_rarity;
				public double probability;
			}

			public string lineup_id_text;
			public RARITY_PROBABILITY[] rarity_probabilities = new RARITY_PROBABILITY[0];
			public PLAYER_PROBABILITY[] player_probabilities = new PLAYER_PROBABILITY[0];
		}

		public int daily_gacha_id;
		public string reference_date;
		public PROBABILITY probability;
		public LINEUP_PROBABILITY[] lineup_probability = new LINEUP_PROBABILITY[0];
	}

	/// <summary>
	/// The players a daily gacha gave out.
	/// </summary>
	public class DAILY_GET_PLAYERS_RESULT
	{
		public DAILY_GACHA.INFO.LINEUP_PLAYER[] players = new DAILY_GACHA.INFO.LINEUP_PLAYER[0];
	}

	private List<Gacha> gacha_list = new List<Gacha>();
	private Dictionary<int, string> ticket_names = new Dictionary<int, string>();

	public List<Gacha> GachaList { get { return gacha_list; } }
	public GachaAnnounce[] GachaAnnounceList = new GachaAnnounce[0];
	public GachaActivity[] GachaActivityList = new GachaActivity[0];
	public EventBanner EventBannerInfo = new EventBanner();
	public FreeGachaType FreeGachaStatus = FreeGachaType.Done;
	public DAILY_GACHA DailyGacha = new DAILY_GACHA();
	public PROBABILITY_DETAIL probability_detail = new PROBABILITY_DETAIL();
	public DAILY_PROBABILITY_DETAIL daily_probability_detail = new DAILY_PROBABILITY_DETAIL();
	public DAILY_GET_PLAYERS_RESULT daily_get_players_result = new DAILY_GET_PLAYERS_RESULT();

	public bool is_gacha_info_loading = false;
	// True once the gacha list / the daily gacha state has been received.
	public bool IsReadyGacha = false;
	public bool IsReadyDailyGacha = false;

	// The last draw.
	public OnGachaFinish onGachaFinish;
	public ResultStatus Result_status = ResultStatus.Success;
	public GB_DISCOUNT_ERROR GbDiscountError = GB_DISCOUNT_ERROR.NONE;
	public PREMIUM_PASS_ERROR PremiumPassError = PREMIUM_PASS_ERROR.NONE;
	public DAILY_GACHA_ERROR DailyGachaError = DAILY_GACHA_ERROR.NONE;
	public long[] GachaResult { get { return Array.ConvertAll(GachaResultPlayers, (LdbMyPlayer.MyPlayer p) => p.player_mng_id); } }
	public LdbMyPlayer.MyPlayer[] GachaResultPlayers = new LdbMyPlayer.MyPlayer[0];
	public Omake Gacha_omake = new Omake();
	public Omake Panel_omake = new Omake();
	public bool stepup_popup_enable;
	public string stepup_popup_title = string.Empty;
	public string stepup_popup_text = string.Empty;
	public bool do_start_daily_gacha_gauge_effect;

	// The tab and gacha the gacha screen opens on next, and the tab of the last draw.
	public TabType RestoreGachaTab = TabType.None;
	public int RestoreGachaId = -1;
	public int RestoreStepupGacha = -1;
	public TabType GachaDoTab = TabType.None;

	private static string Key(int i)
	{
		return string.Format("{0:D2}", i);
	}

	private static int[] ReadInts(JsonData j)
	{
		int[] ret = new int[j.Count];
		for (int i = 0; i < ret.Length; i++) {
			ret[i] = (int)j[Key(i)];
		}
		return ret;
	}

	private static double ReadDouble(JsonData j)
	{
		return double.Parse(j.ToString(), System.Globalization.CultureInfo.InvariantCulture);
	}

	private static Omake ReadOmake(JsonData j)
	{
		return new Omake { type = (int)j["00"], param = (int)j["01"], name = j["02"].ToString(), num = (int)j["03"], outlet_table_id = (int)j["04"] };
	}

	/// <summary>
	/// The gacha list reply: "00" gachas, "01" announcements ("00" date, "01" title, "02" comment), "02" recent
	/// draws of others ("00" user id, "01" team name, "02" player id, "03" stars, "04" banned 0/1, "05" friend status),
	/// "03" event banner ("00" base banner id, "01" information id), "04" free gacha status, "05" ticket names
	/// ("00" item id, "01" name).
	/// </summary>
	public void ResponseNetwork(JsonData j)
	{
		gacha_list.Clear();
		for (int i = 0; i < j["00"].Count; i++) {
			gacha_list.Add(ReadGacha(j["00"][Key(i)]));
		}
		GachaAnnounceList = new GachaAnnounce[j["01"].Count];
		for (int i = 0; i < GachaAnnounceList.Length; i++) {
			JsonData a = j["01"][Key(i)];
			GachaAnnounceList[i] = new GachaAnnounce { date = a["00"].ToString(), title = a["01"].ToString(), comment = a["02"].ToString() };
		}
		GachaActivityList = new GachaActivity[j["02"].Count];
		for (int i = 0; i < GachaActivityList.Length; i++) {
			JsonData a = j["02"][Key(i)];
			GachaActivityList[i] = new GachaActivity { user_id = (int)a["00"], name = a["01"].ToString(), player_id = (int)a["02"],
				star_num = (int)a["03"], isBan = 1 == (int)a["04"], friend_status = (LdbFriend.FriendStatus)(int)a["05"] };
		}
		EventBannerInfo = new EventBanner { base_banner_id = (int)j["03"]["00"], infomation_id = (int)j["03"]["01"] };
		FreeGachaStatus = (FreeGachaType)(int)j["04"];
		ticket_names.Clear();
		for (int i = 0; i < j["05"].Count; i++) {
			ticket_names[(int)j["05"][Key(i)]["00"]] = j["05"][Key(i)]["01"].ToString();
		}
		IsReadyGacha = true;
	}

	/// <summary>
	/// One gacha: the keys "00".."41" in the order of the Gacha fields (gacha_id .. reset_date), then "42" player ids
	/// shown as prizes, "43" detail pages ("00" gacha id, "01" header and "02" footer banner, "03" header comment,
	/// "04" last words, "05" show odds 0/1, "06" players ("00" master id, "01" show type, "02" new flag), "07" odds
	/// ("00" rarity, "01" odds)) and "44" the panel ("00" table id, "01" group, "02" index,
	/// "03" panel count, "04" current 0/1, "05" items ("00" outlet, "01" type, "02" param, "03" name, "04" num,
	/// "05" show type, "06" new flag), "06" outlets still in the panel).
	/// </summary>
	private static Gacha ReadGacha(JsonData g)
	{
		Gacha d = new Gacha();
		d.gacha_id = (int)g["00"];
		d.name = g["01"].ToString();
		d.order = (int)g["02"];
		d.display = (int)g["03"];
		d.tab_flag = (TabType)(int)g["04"];
		d.fee_type = (GachaType)(int)g["05"];
		d.fee_param = (int)g["06"];
		d.gacha_count = (int)g["07"];
		d.ticket_param = (int)g["08"];
		d.fee_type_2 = (GachaType)(int)g["09"];
		d.fee_param_2 = (int)g["10"];
		d.gacha_count_2 = (int)g["11"];
		d.ticket_param_2 = (int)g["12"];
		d.discount_gb_rate = (int)g["13"];
		d.discounted_gb_1 = (int)g["14"];
		d.discounted_gb_2 = (int)g["15"];
		d.play_count = (int)g["16"];
		d.play_count_max = (int)g["17"];
		d.gacha_count_max = (int)g["18"];
		d.close_time = g["19"].ToString();
		d.disp_close_time = (int)g["20"];
		d.disp_detail_button = (int)g["21"];
		d.disp_probability_button = (int)g["22"];
		d.necessary_premium_member_rank = (LdbUser.PremiumMemberType)(int)g["23"];
		d.banner_id_a = (int)g["24"];
		d.banner_id_b = (int)g["25"];
		d.banner_id_c = (int)g["26"];
		d.banner_id_d = (int)g["27"];
		d.banner_id_e = (int)g["28"];
		d.additional_id = (int)g["29"];
		d.additional_priority = (AdditionalButtonPriority)(int)g["30"];
		d.additional_banner_type = (BannerLayoutType)(int)g["31"];
		d.additional_button_flag = (int)g["32"];
		d.stepup_group_id = (int)g["33"];
		d.stepup_count = (int)g["34"];
		d.stepup_level = (int)g["35"];
		d.stepup_level_max = (int)g["36"];
		d.stepup_lap = (int)g["37"];
		d.stepup_lap_max = (int)g["38"];
		d.stepup_current = 1 == (int)g["39"];
		d.stepup_reset_date = g["40"].ToString();
		d.reset_date = g["41"].ToString();
		d.g_player_id = ReadInts(g["42"]);
		d.detail_informations = new GachaDetailInformation[g["43"].Count];
		for (int i = 0; i < d.detail_informations.Length; i++) {
			JsonData e = g["43"][Key(i)];
			GachaDetailInformation info = new GachaDetailInformation();
			info.gacha_id = (int)e["00"];
			info.gacha_information_banner_id_header = (int)e["01"];
			info.gacha_information_banner_id_footer = (int)e["02"];
			info.gacha_information_header_comment = e["03"].ToString();
			info.gacha_information_last_words = e["04"].ToString();
			info.gacha_probability_show_flag = 1 == (int)e["05"];
			info.player_detail = new GachaDetailInformation.PLAYER_DETAIL[e["06"].Count];
			for (int k = 0; k < info.player_detail.Length; k++) {
				JsonData pd = e["06"][Key(k)];
				info.player_detail[k].player_detail_mst_id = (int)pd["00"];
				info.player_detail[k].player_detail_show_type = (int)pd["01"];
				info.player_detail[k].player_detail_new_flag = (int)pd["02"];
			}
			info.probability = new GachaDetailInformation.PROBABILITY[e["07"].Count];
			for (int k = 0; k < info.probability.Length; k++) {
				info.probability[k].gacha_probability_rarity = (int)e["07"][Key(k)]["00"];
				info.probability[k].gacha_probability = ReadDouble(e["07"][Key(k)]["01"]);
			}
			d.detail_informations[i] = info;
		}
		JsonData p = g["44"];
		d.panel_gacha_info.table_id = (int)p["00"];
		d.panel_gacha_info.panel_group_id = (int)p["01"];
		d.panel_gacha_info.panel_index = (int)p["02"];
		d.panel_gacha_info.total_panel_count = (int)p["03"];
		d.panel_gacha_info.is_now_panel = 1 == (int)p["04"];
		d.panel_gacha_info.items = new Gacha.PANEL_GACHA.ITEM[p["05"].Count];
		for (int i = 0; i < d.panel_gacha_info.items.Length; i++) {
			JsonData it = p["05"][Key(i)];
			d.panel_gacha_info.items[i] = new Gacha.PANEL_GACHA.ITEM { outlet_id = (int)it["00"], type = (int)it["01"], param = (int)it["02"],
				name = it["03"].ToString(), num = (int)it["04"], player_detail_show_type = (int)it["05"], player_detail_new_flag = (int)it["06"] };
		}
		int[] outlets = ReadInts(p["06"]);
		d.panel_gacha_info.probabilities = new Gacha.PANEL_GACHA.PROBABILITY[outlets.Length];
		for (int i = 0; i < outlets.Length; i++) {
			d.panel_gacha_info.probabilities[i] = new Gacha.PANEL_GACHA.PROBABILITY { outlet_id = outlets[i] };
		}
		return d;
	}

	public Gacha GetGachaById(int gacha_id)
	{
		return gacha_list.Find((Gacha g) => g.gacha_id == gacha_id);
	}

	/// <summary>
	/// The panel gachas of a step-up group.
	/// </summary>
	public List<Gacha> GetPanelGachas(int stepup_group_id)
	{
		return gacha_list.FindAll((Gacha g) => g.stepup_group_id == stepup_group_id && g.panel_gacha_info.table_id != -1);
	}

	/// <summary>
	/// True when the gacha is listed and its close time has not passed.
	/// </summary>
	public bool IsOpen(GachaId gacha_id)
	{
		Gacha g = GetGachaById((int)gacha_id);
		DateTime close;
		return null != g && (!DateTime.TryParse(g.close_time, out close) || LDBManager.Instance.GetTable<LdbUser>().GetNow() < close);
	}

	/// <summary>
	/// True while the gacha's next daily reset (reset_date) has not come yet, so the shown data is still valid.
	/// </summary>
	public bool IsReset(Gacha gacha)
	{
		DateTime reset;
		return !DateTime.TryParse(gacha.reset_date, out reset) || LDBManager.Instance.GetTable<LdbUser>().GetNow() < reset;
	}

	public string GetGachaTicketName(int item_id)
	{
		string name;
		return ticket_names.TryGetValue(item_id, out name) ? name : string.Empty;
	}

	public void SetGachaTab(TabType tab)
	{
		RestoreGachaTab = tab;
	}

	public void ResetGachaDoTab()
	{
		GachaDoTab = TabType.None;
	}

	/// <summary>
	/// Loads the gacha list (NwCmdGacha); is_gacha_info_loading is true meanwhile.
	/// </summary>
	public void NetworkGachaInfo()
	{
		is_gacha_info_loading = true;
		StartCoroutine(_network_gacha_info());
	}

	IEnumerator _network_gacha_info()
	{
		NwCmdGacha nc = NetworkManager.Instance.GetCmd<NwCmdGacha>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}
		is_gacha_info_loading = false;
	}

	/// <summary>
	/// Reloads the gacha list and the user's players after a draw that failed.
	/// </summary>
	public void RenewalGbAndTeamInfo()
	{
		NetworkGachaInfo();
		NetworkManager.Instance.GetCmd<NwCmdMyTeamList>().ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
	}

	/// <summary>
	/// Draws: a daily gacha through NwCmdGachaDailyDo, any other through NwCmdGachaPaydo (paid with the fee slot of
	/// fee_type, the button's; the first slot when it is not the second's); then onGachaFinish(is_error).
	/// </summary>
	public void StartGacha(int gacha_id, int count, int item_dispose_flg, bool is_fever = false, GachaType fee_type = GachaType.None)
	{
		StartCoroutine(_start_gacha(gacha_id, count, item_dispose_flg, is_fever, fee_type));
	}

	IEnumerator _start_gacha(int gacha_id, int count, int item_dispose_flg, bool is_fever, GachaType fee_type)
	{
		Result_status = ResultStatus.Success;
		GbDiscountError = GB_DISCOUNT_ERROR.NONE;
		PremiumPassError = PREMIUM_PASS_ERROR.NONE;
		DailyGachaError = DAILY_GACHA_ERROR.NONE;
		Gacha_omake = new Omake();
		Panel_omake = new Omake();
		Gacha gacha = GetGachaById(gacha_id);
		int discount = (null != gacha) ? gacha.discount_gb_rate : 0;
		if (null != gacha) {
			GachaDoTab = gacha.tab_flag;
		}
		NwCmdBase nc;
		if (null != DailyGacha.GetInfoFromGachaId(gacha_id)) {
			DailyGacha.scout_gauge_value_before_gacha = DailyGacha.scout_gauge_value;
			NwCmdGachaDailyDo daily = NetworkManager.Instance.GetCmd<NwCmdGachaDailyDo>();
			daily.ExecCmd(gacha_id, discount, is_fever ? 1 : 0);
			nc = daily;
		} else {
			NwCmdGachaPaydo pay = NetworkManager.Instance.GetCmd<NwCmdGachaPaydo>();
			bool second = null != gacha && gacha.fee_type != fee_type && gacha.fee_type_2 == fee_type;
			// item_dispose_flg has no parameter of the command; retry_count is 0 on this first try
			pay.ExecCmd(gacha_id, (null != gacha) ? (int)(second ? gacha.fee_type_2 : gacha.fee_type) : 0, count, (null != gacha) ? (second ? gacha.ticket_param_2 : gacha.ticket_param) : 0, 0, discount);
			nc = pay;
		}
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (nc.IsError()) {
			Result_status = ResultStatus.Error;
		}
		bool is_error = Result_status != ResultStatus.Success || GbDiscountError != GB_DISCOUNT_ERROR.NONE
			|| PremiumPassError != PREMIUM_PASS_ERROR.NONE || DailyGachaError != DAILY_GACHA_ERROR.NONE;
		if (!is_error) {
			LDBManager.Instance.GetTable<LdbMyPlayer>().AddGachaPlayers(GachaResultPlayers);
			LDBManager.Instance.GetTable<LdbAllPlayer>().AddFromGacha(GachaResultPlayers);
		}
		if (null != onGachaFinish) {
			onGachaFinish(is_error);
		}
	}

	/// <summary>
	/// A draw's reply: "00" result (0 success, 1 time out, 2 ticket time out, 3 discount time out, 4 discount rate
	/// changed, 5 discount error, 6 pass time out, 7 pass error, other: error), "01" the players got (as
	/// LdbMyPlayer.MakeMyPlayerList reads them), "02" bonus and "03" panel bonus ("00" type (-1 none), "01" param,
	/// "02" name, "03" num, "04" panel hit), "04" step-up popup (0/1), "05" its title, "08" its text (a guessed key: "06" is the
	/// premium player limits, read by NwCmdGachaPaydo for LdbUser).
	/// </summary>
	public void ResponseGachaPay(JsonData j)
	{
		int result = (int)j["00"];
		switch (result) {
		case 0: break;
		case 1: Result_status = ResultStatus.TimeOut; break;
		case 2: Result_status = ResultStatus.TicketTimeOut; break;
		case 3: GbDiscountError = GB_DISCOUNT_ERROR.TIME_OUT; break;
		case 4: GbDiscountError = GB_DISCOUNT_ERROR.CHANGE_RATE; break;
		case 5: GbDiscountError = GB_DISCOUNT_ERROR.UNKNOWN_ERROR; break;
		case 6: PremiumPassError = PREMIUM_PASS_ERROR.TIME_OUT; break;
		case 7: PremiumPassError = PREMIUM_PASS_ERROR.OTHER_ERROR; break;
		default: Result_status = ResultStatus.Error; break;
		}
		if (0 != result) {
			GachaResultPlayers = new LdbMyPlayer.MyPlayer[0];
			return;
		}
		GachaResultPlayers = LDBManager.Instance.GetTable<LdbMyPlayer>().MakeMyPlayerList(j["01"]).ToArray();
		Gacha_omake = ReadOmake(j["02"]);
		Panel_omake = ReadOmake(j["03"]);
		stepup_popup_enable = 1 == (int)j["04"];
		stepup_popup_title = j["05"].ToString();
		stepup_popup_text = j["08"].ToString();
	}

	/// <summary>
	/// A daily draw's reply: "00" result (0 success, 1 time out, 2 fever time over, other: error), "01".."06" and "08" as in
	/// ResponseGachaPay, "07" the scout gauge after the draw.
	/// </summary>
	public void ResponseGachaDaily(JsonData j)
	{
		int result = (int)j["00"];
		if (0 != result) {
			DailyGachaError = (1 == result) ? DAILY_GACHA_ERROR.TIME_OUT : (2 == result) ? DAILY_GACHA_ERROR.FEVER_TIME : DAILY_GACHA_ERROR.UNKNOWN_ERROR;
			GachaResultPlayers = new LdbMyPlayer.MyPlayer[0];
			return;
		}
		ResponseGachaPay(j);
		DailyGacha.scout_gauge_value = ReadDouble(j["07"]);
		do_start_daily_gacha_gauge_effect = true;
	}

	/// <summary>
	/// Loads the daily gacha state (NwCmdGachaDailyInfo), then calls on_finished.
	/// </summary>
	public void GetGachaDailyInfo(Action on_finished)
	{
		StartCoroutine(_get_gacha_daily_info(on_finished));
	}

	IEnumerator _get_gacha_daily_info(Action on_finished)
	{
		NwCmdGachaDailyInfo nc = NetworkManager.Instance.GetCmd<NwCmdGachaDailyInfo>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (null != on_finished) {
			on_finished();
		}
	}

	/// <summary>
	/// The daily gacha state: "00" open 0/1, "01" scout gauge, "02" fever gauge rate (percent), "03" daily gachas
	/// ("00" gacha id, "01" daily gacha id, "02" name, "03" lineup GB cost, "04" lineup changes daily 0/1,
	/// "05" relineup date, "06" lineup end, "07" fever start, "08" fever end, "09" gauge gain of one draw,
	/// "10" of a multi draw, "11" lineup ("00" index, "01" master id, "02" effect flag), "12" chosen clubs,
	/// "13" chosen nationalities, "14" clubs and "15" nationalities that may be chosen, "16" header, "17" footer).
	/// </summary>
	public void ResponseGachaDailyInfo(JsonData j)
	{
		DailyGacha.daily_gacha_flag = 1 == (int)j["00"];
		DailyGacha.scout_gauge_value = ReadDouble(j["01"]);
		DailyGacha.fever_gauge_up_rate = ReadDouble(j["02"]);
		DailyGacha.infos = new DAILY_GACHA.INFO[j["03"].Count];
		for (int i = 0; i < DailyGacha.infos.Length; i++) {
			JsonData e = j["03"][Key(i)];
			DAILY_GACHA.INFO info = new DAILY_GACHA.INFO();
			info.gacha_id = (int)e["00"];
			info.daily_gacha_id = (int)e["01"];
			info.gacha_name = e["02"].ToString();
			info.lineup_gb_count = (int)e["03"];
			info.lineup_daily_change_flag = 1 == (int)e["04"];
			info.relineup_date = DateTime.Parse(e["05"].ToString());
			info.lineup_end_date = DateTime.Parse(e["06"].ToString());
			info.fever_start_date = DateTime.Parse(e["07"].ToString());
			info.fever_end_date = DateTime.Parse(e["08"].ToString());
			info.gauge_up_rate_1 = ReadDouble(e["09"]);
			info.gauge_up_rate_multi = ReadDouble(e["10"]);
			info.lineup_players = ReadLineup(e["11"]);
			info.support_clubs = Array.ConvertAll(ReadInts(e["12"]), (int id) => new DAILY_GACHA.SUPPORT { id = id });
			info.support_nationalities = Array.ConvertAll(ReadInts(e["13"]), (int id) => new DAILY_GACHA.SUPPORT { id = id });
			info.support_settable_clubs = ReadInts(e["14"]);
			info.support_settable_nationalities = ReadInts(e["15"]);
			info.support_header_text = e["16"].ToString();
			info.support_footer_text = e["17"].ToString();
			DailyGacha.infos[i] = info;
		}
		IsReadyDailyGacha = true;
	}

	private static DAILY_GACHA.INFO.LINEUP_PLAYER[] ReadLineup(JsonData j)
	{
		DAILY_GACHA.INFO.LINEUP_PLAYER[] ret = new DAILY_GACHA.INFO.LINEUP_PLAYER[j.Count];
		for (int i = 0; i < ret.Length; i++) {
			JsonData p = j[Key(i)];
			ret[i] = new DAILY_GACHA.INFO.LINEUP_PLAYER { lineup_index = (int)p["00"], player_master_id = (int)p["01"], effect_flag = (int)p["02"] };
		}
		return ret;
	}

	// The result code of the last reply that has one.
	private int reply_result = 0;

	/// <summary>
	/// Loads the odds of a gacha (NwCmdGachaProbability), then on_finished(0 success, 1 provision period over, -1 error).
	/// </summary>
	public void GetGachaProbability(int gacha_id, Action<int> on_finished)
	{
		StartCoroutine(_get_gacha_probability(gacha_id, on_finished));
	}

	IEnumerator _get_gacha_probability(int gacha_id, Action<int> on_finished)
	{
		reply_result = 0;
		NwCmdGachaProbability nc = NetworkManager.Instance.GetCmd<NwCmdGachaProbability>();
		nc.ExecCmd(gacha_id);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (null != on_finished) {
			on_finished(nc.IsError() ? -1 : reply_result);
		}
	}

	/// <summary>
	/// A gacha's odds reply: "00" result (0 success, 1 provision period over), "01" the odds: "00" gacha id, "01" kind
	/// (PROBABILITY_GACHA_TYPE), "02" step, "03" ranges ("00" first and "01" last round, "02" by rarity ("00" rarity,
	/// "01" odds), "03" by player ("00" name, "01" rarity, "02" new 0/1, "03" odds)).
	/// </summary>
	public void ResponseGetGachaProbabilityt(JsonData j)
	{
		reply_result = (int)j["00"];
		if (0 != reply_result) {
			return;
		}
		j = j["01"];
		PROBABILITY_DETAIL d = new PROBABILITY_DETAIL();
		d.gacha_id = (int)j["00"];
		d.gacha_type = (PROBABILITY_GACHA_TYPE)(int)j["01"];
		d.stepup_count = (int)j["02"];
		d.probabilities = new PROBABILITY_DETAIL.PROBABILITY[j["03"].Count];
		for (int i = 0; i < d.probabilities.Length; i++) {
			JsonData r = j["03"][Key(i)];
			PROBABILITY_DETAIL.PROBABILITY p = new PROBABILITY_DETAIL.PROBABILITY();
			p.round_count = (int)r["00"];
			p.round_count_end = (int)r["01"];
			p.rarity_probabilities = new PROBABILITY_DETAIL.PROBABILITY.RARITY_PROBABILITY[r["02"].Count];
			for (int k = 0; k < p.rarity_probabilities.Length; k++) {
				JsonData e = r["02"][Key(k)];
				p.rarity_probabilities[k] = new PROBABILITY_DETAIL.PROBABILITY.RARITY_PROBABILITY { rarity = (int)e["00"], probability = ReadDouble(e["01"]) };
			}
			p.player_probabilities = new PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[r["03"].Count];
			for (int k = 0; k < p.player_probabilities.Length; k++) {
				JsonData e = r["03"][Key(k)];
				p.player_probabilities[k] = new PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY { player_name = e["00"].ToString(),
					player_rarity = (int)e["01"], player_new_flag = (int)e["02"], probability = ReadDouble(e["03"]) };
			}
			d.probabilities[i] = p;
		}
		probability_detail = d;
	}

	/// <summary>
	/// Loads the odds of a daily gacha for the chosen nationalities and clubs, then on_finished(0 success, 1 provision
	/// period over, -1 error).
	/// </summary>
	public void GetGachaDailyProbability(int daily_gacha_id, int[] nationality_ids, int[] club_ids, Action<int> on_finished)
	{
		StartCoroutine(_get_gacha_daily_probability(daily_gacha_id, nationality_ids, club_ids, on_finished));
	}

	IEnumerator _get_gacha_daily_probability(int daily_gacha_id, int[] nationality_ids, int[] club_ids, Action<int> on_finished)
	{
		reply_result = 0;
		NwCmdGachaDailyProbability nc = NetworkManager.Instance.GetCmd<NwCmdGachaDailyProbability>();
		nc.ExecCmd(daily_gacha_id, nationality_ids, club_ids);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (null != on_finished) {
			on_finished(nc.IsError() ? -1 : reply_result);
		}
	}

	/// <summary>
	/// A daily gacha's odds reply: "00" result (0 success, 1 provision period over), "01" the odds: "00" daily gacha id,
	/// "01" reference date, "02" overall ("00" by rarity ("00" rarity, "01" odds), "01" by lineup slot ("00" index,
	/// "01" name, "02" rarity, "03" odds)), "03" per lineup ("00" text, "01" by rarity, "02" by player ("00" master id,
	/// "01" name, "02" rarity, "03" odds)).
	/// </summary>
	public void ResponseGetGachaDailyProbabilityt(JsonData j)
	{
		reply_result = (int)j["00"];
		if (0 != reply_result) {
			return;
		}
		j = j["01"];
		DAILY_PROBABILITY_DETAIL d = new DAILY_PROBABILITY_DETAIL();
		d.daily_gacha_id = (int)j["00"];
		d.reference_date = j["01"].ToString();
		d.probability = new DAILY_PROBABILITY_DETAIL.PROBABILITY();
		JsonData o = j["02"];
		d.probability.rarity_probabilities = new DAILY_PROBABILITY_DETAIL.PROBABILITY.RARITY_PROBABILITY[o["00"].Count];
		for (int k = 0; k < d.probability.rarity_probabilities.Length; k++) {
			JsonData e = o["00"][Key(k)];
			d.probability.rarity_probabilities[k] = new DAILY_PROBABILITY_DETAIL.PROBABILITY.RARITY_PROBABILITY { rarity = (int)e["00"], probability = ReadDouble(e["01"]) };
		}
		d.probability.player_probabilities = new DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[o["01"].Count];
		for (int k = 0; k < d.probability.player_probabilities.Length; k++) {
			JsonData e = o["01"][Key(k)];
			d.probability.player_probabilities[k] = new DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY { daily_lineup_index = (int)e["00"],
				daily_lineup_disp_name = e["01"].ToString(), player_rarity = (int)e["02"], probability = ReadDouble(e["03"]) };
		}
		d.lineup_probability = new DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY[j["03"].Count];
		for (int i = 0; i < d.lineup_probability.Length; i++) {
			JsonData l = j["03"][Key(i)];
			DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY lp = new DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY();
			lp.lineup_id_text = l["00"].ToString();
			lp.rarity_probabilities = new DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.RARITY_PROBABILITY[l["01"].Count];
			for (int k = 0; k < lp.rarity_probabilities.Length; k++) {
				JsonData e = l["01"][Key(k)];
				lp.rarity_probabilities[k] = new DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.RARITY_PROBABILITY { rarity = (int)e["00"], probability = ReadDouble(e["01"]) };
			}
			lp.player_probabilities = new DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY[l["02"].Count];
			for (int k = 0; k < lp.player_probabilities.Length; k++) {
				JsonData e = l["02"][Key(k)];
				lp.player_probabilities[k] = new DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY { player_master_id = (int)e["00"],
					daily_lineup_disp_name = e["01"].ToString(), player_rarity = (int)e["02"], probability = ReadDouble(e["03"]) };
			}
			d.lineup_probability[i] = lp;
		}
		daily_probability_detail = d;
	}

	/// <summary>
	/// Changes the clubs and nationalities of a daily gacha's lineup for gb golden balls, then
	/// on_finished(0 success, 1 time out, -1 error).
	/// </summary>
	public void GetGachaDailyChangeLineup(int daily_gacha_id, int[] nationality_ids, int[] club_ids, Action<int> on_finished, int gb)
	{
		StartCoroutine(_get_gacha_daily_change_lineup(daily_gacha_id, nationality_ids, club_ids, on_finished, gb));
	}

	IEnumerator _get_gacha_daily_change_lineup(int daily_gacha_id, int[] nationality_ids, int[] club_ids, Action<int> on_finished, int gb)
	{
		reply_result = 0;
		NwCmdGachaDailyChangeLineup nc = NetworkManager.Instance.GetCmd<NwCmdGachaDailyChangeLineup>();
		nc.ExecCmd(daily_gacha_id, nationality_ids, club_ids, gb);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (null != on_finished) {
			on_finished(nc.IsError() ? -1 : reply_result);
		}
	}

	/// <summary>
	/// The lineup change reply: "00" result (0 success, 1 time out), "01" the daily gacha state as
	/// ResponseGachaDailyInfo reads it.
	/// </summary>
	public void ResponseGachaDailyChangeLineup(JsonData j)
	{
		reply_result = (int)j["00"];
		if (0 == reply_result) {
			ResponseGachaDailyInfo(j["01"]);
		}
	}

	/// <summary>
	/// Takes the players a daily gacha gave out (NwCmdGachaDailyGetPlayer), then on_finished(0 success, 1 time out,
	/// -1 error); player_master_id is the chosen player, or -1.
	/// </summary>
	public void GetGachaDailyGetPLayer(int daily_gacha_id, int player_master_id, Action<int> on_finished)
	{
		StartCoroutine(_get_gacha_daily_get_player(daily_gacha_id, on_finished));
	}

	IEnumerator _get_gacha_daily_get_player(int daily_gacha_id, Action<int> on_finished)
	{
		reply_result = 0;
		NwCmdGachaDailyGetPlayer nc = NetworkManager.Instance.GetCmd<NwCmdGachaDailyGetPlayer>();
		nc.ExecCmd(daily_gacha_id);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (null != on_finished) {
			on_finished(nc.IsError() ? -1 : reply_result);
		}
	}

	/// <summary>
	/// The reply: "00" result (0 success, 1 time out), "01" the players ("00" index, "01" master id, "02" effect
	/// flag), "02" the scout gauge after it.
	/// </summary>
	public void ResponseGachaDailyGetPLayer(JsonData j)
	{
		reply_result = (int)j["00"];
		if (0 == reply_result) {
			daily_get_players_result = new DAILY_GET_PLAYERS_RESULT { players = ReadLineup(j["01"]) };
			DailyGacha.scout_gauge_value = ReadDouble(j["02"]);
		}
	}
}
