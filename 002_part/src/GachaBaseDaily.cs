using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaBaseDaily : GachaUiBase
{
	// local value
	protected GachaDialogPanel gachaDialogPanel = null;
	/// <summary>
	/// Parent for the effect prefabs that ShowGachaEffect and ShowGachaEffectDaily create. It is
	/// taken from GachaTop.gachaEffectRoot in Setting, so those effects need Setting to have run
	/// first.
	/// </summary>
	protected GameObject centerAnchor = null;

	// References
	public GameObject go_additional_banner_A;
	public GameObject go_additional_banner_B;
	public GameObject go_normal_text;
	public GameObject go_remain_count;
	/// <summary>
	/// Front label of the remaining-play text. RemainCountSettings writes NGUI colour-coded text
	/// here and copies the same text to label_remain_count_back.
	/// </summary>
	public UILabel label_remain_count;
	/// <summary>
	/// Back copy of the remaining-count label. It gets the same text, position offset and scale as
	/// the front label, and every write to it is guarded by a null test.
	/// </summary>
	[SerializeField] private UILabel label_remain_count_back;
	public GameObject go_secondary_remain_count;
	public UILabel label_secondary_remain_count;
	[SerializeField] private UILabel label_secondary_remain_count_back;

	// rare1
	public GachaSetDispNum rare1_GB_disp_num;
	public GachaSetDispNum rareM_GB_disp_num;
	public GachaSetDispNum rare1_TK_disp_num;
	public GachaSetDispNum rareM_TK_disp_num;
	public GachaSetDispNum rareM_GB_count_disp_num;
	public GachaSetDispNum rareM_TK_count_disp_num;
	/// <summary>
	/// Sprite showing the ticket name on the ticket buttons; SetUseTicketButton picks its sprite
	/// from ticket_name_sprite_name.
	/// </summary>
	public UISprite rare1_TK_ticket_name;
	public UISprite rareM_TK_ticket_name;
	public GachaSetDispNum rare1_CN_disp_num;
	public GachaSetDispNum rareM_CN_disp_num;
	public GachaSetDispNum rare1_MD_disp_num;
	public GachaSetDispNum rareM_MD_disp_num;
	public GachaSetDispNum rare1_RM_disp_num;
	public GachaSetDispNum rareM_RM_disp_num;
	public GachaSetDispNum rareM_CN_count_disp_num;
	public GachaSetDispNum rareM_MD_count_disp_num;
	public GachaSetDispNum rareM_RM_count_disp_num;

	/// <summary>
	/// Purchase buttons for the primary gacha. SetUse*Button activates them; Setting may attach
	/// banners to them and gray them out.
	/// </summary>
	public GameObject button1Gb;
	public GameObject button10Gb;
	public GameObject button1Tk;
	public GameObject button10Tk;
	/// <summary>
	/// Shown by CheckCountOver in place of the currency buttons once the play limit is reached;
	/// buttonX2 does the same for the secondary pass.
	/// </summary>
	public GameObject buttonX;
	public GameObject buttonX2;
	public GameObject button1Cn;
	public GameObject button10Cn;
	public GameObject button1Md;
	public GameObject button10Md;
	public GameObject button1Rm;
	public GameObject button10Rm;

	/// <summary>
	/// The *_base objects are parents for banner sprites laid over each button. The *_default
	/// objects hold the standard button art and are hidden when a banner is attached. The *_free
	/// objects are shown instead of the default art when a golden ball fee slot costs zero.
	/// </summary>
	public GameObject go_button1Gb_base;
	public GameObject go_button10Gb_base;
	public GameObject go_button1Tk_base;
	public GameObject go_button10Tk_base;
	public GameObject go_buttonX_base;
	public GameObject go_buttonX2_base;
	public GameObject go_button1Gb_base_default;
	public GameObject go_button10Gb_base_default;
	public GameObject go_button1Tk_base_default;
	public GameObject go_button10Tk_base_default;
	public GameObject go_buttonX_base_default;
	public GameObject go_buttonX2_base_default;
	public GameObject go_button1Gb_base_free;
	public GameObject go_button10Gb_base_free;
	public GameObject go_button1Cn_base;
	public GameObject go_button10Cn_base;
	public GameObject go_button1Md_base;
	public GameObject go_button10Md_base;
	public GameObject go_button1Cn_base_default;
	public GameObject go_button10Cn_base_default;
	public GameObject go_button1Md_base_default;
	public GameObject go_button10Md_base_default;
	public GameObject go_button1Rm_base;
	public GameObject go_button10Rm_base;
	public GameObject go_button1Rm_base_default;
	public GameObject go_button10Rm_base_default;

	/// <summary>
	/// The gacha top passed to Init. Most paths test it for null, but the tutorial steps in Setting
	/// and OnPopupOpen, OnPopupClose and StartLineupAutoUpdate_OpenSettings call it directly, so
	/// those paths need Init to have received a non-null top.
	/// </summary>
	protected GachaTop root_seq_base;
	/// <summary>
	/// Normal draw effect. ShowGachaEffect creates it on first use and reuses it afterwards, only
	/// toggling it active.
	/// </summary>
	protected GameObject gachaEffect = null;

	public UIDraggablePanel scroll_panel;

	// ★日付表示
	public GameObject go_date_root = null;
	public UILabel labelCloseDate = null;

	/// <summary>
	/// Detail button and its two variants. Setting shows them from disp_detail_button and
	/// disp_probability_button.
	/// </summary>
	public GameObject go_detail_button = null;
	public GameObject go_detail_probability_and_datail_button = null;
	public GameObject go_detail_datail_only_button = null;

	// local
	protected bool enable_gacha_button = true;
	/// <summary>
	/// Affordability of each primary fee type. All start true, SetUse*Button clears one when
	/// holdings are below the shown cost, and Setting grays out the matching buttons.
	/// </summary>
	protected bool use_ticket = true;
	protected bool use_gb = true;
	protected bool use_coin = true;
	protected bool use_medal = true;
	protected bool use_raremedal = true;
	/// <summary>
	/// Cleared by EnableGachaEffectiveButtonSecondary when the user's premium rank is below the
	/// rank required by either definition. Setting then grays out every button it touches.
	/// </summary>
	protected bool membership_gacha_ok = true;
	protected bool use_fp = true;

	/// <summary>
	/// Affordability flags for the secondary gacha's buttons. They work like the primary flags, but
	/// are set when the data's additional_priority is Secondary.
	/// </summary>
	protected bool use_ticket_secondary = true;
	protected bool use_gb_secondary = true;
	protected bool use_coin_secondary = true;
	protected bool use_medal_secondary = true;
	protected bool use_raremedal_secondary = true;
	protected bool use_fp_secondary = true;
	/// <summary>
	/// False while the primary definition configures its buttons and true for the secondary pass.
	/// CheckCountOver uses it to choose X or X2, and EnableGachaEffectiveButtonSecondary uses it to
	/// decide whether to shift current_set_button.
	/// </summary>
	protected bool additional_button_add = false;
	/// <summary>
	/// Set by the click wrappers just before the shared handler runs. DoGachaRare reads it to draw
	/// gacha_data.additional_id instead of gacha_data.gacha_id.
	/// </summary>
	protected bool additional_do_gacha = false;
	/// <summary>
	/// Last button activated by a SetUse*Button call whose data has Secondary priority. In the
	/// secondary pass it is moved 296 units left.
	/// </summary>
	protected GameObject current_set_button = null;
	protected bool button1Gb_addtional_flag = false;
	protected bool button10Gb_addtional_flag = false;
	protected bool button1Tk_addtional_flag = false;
	protected bool button10Tk_addtional_flag = false;
	protected bool button1Cn_addtional_flag = false;
	protected bool button10Cn_addtional_flag = false;
	protected bool button1Md_addtional_flag = false;
	protected bool button10Md_addtional_flag = false;
	protected bool button1Rm_addtional_flag = false;
	protected bool button10Rm_addtional_flag = false;
	protected bool button1Fp_addtional_flag = false;
	protected bool button10Fp_addtional_flag = false;

	/// <summary>
	/// Secondary-gacha copies of the button, base, default, free and number widgets. The setters
	/// use them when data.additional_priority is Secondary, and Setting uses them for the
	/// additional C and D banners.
	/// </summary>
	public GameObject button1GbSecondary;
	public GameObject go_button1GbSecondary_base;
	public GameObject go_button1GbSecondary_base_default;
	public GachaSetDispNum rare1_GB_secondary_disp_num;
	public GameObject go_button1GbSecondary_base_free;
	public GameObject button10GbSecondary;
	public GameObject go_button10GbSecondary_base;
	public GameObject go_button10GbSecondary_base_default;
	public GachaSetDispNum rareM_GB_secondary_disp_num;
	public GachaSetDispNum rareM_GB_secondary_count_disp_num;
	public GameObject go_button10GbSecondary_base_free;
	public GameObject button1TkSecondary;
	public GameObject go_button1TkSecondary_base;
	public GameObject go_button1TkSecondary_base_default;
	public UISprite rare1_TK_secondary_ticket_name;
	public GachaSetDispNum rare1_TK_secondary_disp_num;
	public GameObject button10TkSecondary;
	public GameObject go_button10TkSecondary_base;
	public GameObject go_button10TkSecondary_base_default;
	public UISprite rareM_TK_secondary_ticket_name;
	public GachaSetDispNum rareM_TK_secondary_disp_num;
	public GachaSetDispNum rareM_TK_secondary_count_disp_num;
	public GameObject button1CnSecondary;
	public GameObject go_button1CnSecondary_base;
	public GameObject go_button1CnSecondary_base_default;
	public GachaSetDispNum rare1_CN_secondary_disp_num;
	public GameObject button10CnSecondary;
	public GameObject go_button10CnSecondary_base;
	public GameObject go_button10CnSecondary_base_default;
	public GachaSetDispNum rareM_CN_secondary_disp_num;
	public GachaSetDispNum rareM_CN_secondary_count_disp_num;
	public GameObject button1MdSecondary;
	public GameObject go_button1MdSecondary_base;
	public GameObject go_button1MdSecondary_base_default;
	public GachaSetDispNum rare1_MD_secondary_disp_num;
	public GameObject button10MdSecondary;
	public GameObject go_button10MdSecondary_base;
	public GameObject go_button10MdSecondary_base_default;
	public GachaSetDispNum rareM_MD_secondary_disp_num;
	public GachaSetDispNum rareM_MD_secondary_count_disp_num;
	public GameObject button1RmSecondary;
	public GameObject go_button1RmSecondary_base;
	public GameObject go_button1RmSecondary_base_default;
	public GachaSetDispNum rare1_RM_secondary_disp_num;
	public GameObject button10RmSecondary;
	public GameObject go_button10RmSecondary_base;
	public GameObject go_button10RmSecondary_base_default;
	public GachaSetDispNum rareM_RM_secondary_disp_num;
	public GachaSetDispNum rareM_RM_secondary_count_disp_num;

	/// <summary>
	/// Friendship-point buttons and widgets. SetUseFriendshipPointButton fills them, and Setting
	/// attaches the D banner or shows their default art.
	/// </summary>
	public GameObject button1Fp;
	public GameObject go_button1Fp_base;
	public GameObject go_button1Fp_base_default;
	public GachaSetDispNum rare1_FP_disp_num;
	public GameObject button10Fp;
	public GameObject go_button10Fp_base;
	public GameObject go_button10Fp_base_default;
	public GachaSetDispNum rareM_FP_disp_num;
	public GachaSetDispNum rareM_FP_count_disp_num;

	public GameObject button1FpSecondary;
	public GameObject go_button1FpSecondary_base;
	public GameObject go_button1FpSecondary_base_default;
	public GachaSetDispNum rare1_FP_secondary_disp_num;
	public GameObject button10FpSecondary;
	public GameObject go_button10FpSecondary_base;
	public GameObject go_button10FpSecondary_base_default;
	public GachaSetDispNum rareM_FP_secondary_disp_num;
	public GachaSetDispNum rareM_FP_secondary_count_disp_num;

	/// <summary>
	/// Friendship-point variants of the limit-reached X buttons. They are chosen instead of buttonX
	/// or buttonX2 when the primary definition has a friendship point fee in either slot.
	/// </summary>
	public GameObject button_FP_X;
	public GameObject button_FP_X2;
	public GameObject go_button_FP_X_base;
	public GameObject go_button_FP_X2_base;
	public GameObject go_button_FP_X_base_default;
	public GameObject go_button_FP_X2_base_default;

	public UILabel labelFriendPoint;
	public GameObject go_fp_root = null;

	float base_height = 0f;

	/// <summary>
	/// True when the primary play count is exactly one below its maximum, so the next draw uses the
	/// last play. DoGachaRare then adds the gacha id to
	/// GachaTop.only_one_show_limit_count_gacha_id.
	/// </summary>
	bool is_pre_count_over = false;

	/// <summary>
	/// Each *_parts / *_tutorial_base pair is handed to the tutorial controllers in Setting; the
	/// pairs are passed in this order.
	/// </summary>
	[SerializeField] private GameObject lineup_players_parts;
	[SerializeField] private GameObject lineup_players_tutorial_base;
	[SerializeField] private GameObject player_update_date_parts;
	[SerializeField] private GameObject player_update_date_tutorial_base;
	[SerializeField] private GameObject player_update_button_parts;
	[SerializeField] private GameObject player_update_button_tutorial_base;
	[SerializeField] private GameObject gauge_parts;
	[SerializeField] private GameObject gauge_tutorial_base;
	[SerializeField] private GameObject get_player_button_parts;
	[SerializeField] private GameObject get_player_button_tutorial_base;
	/// <summary>
	/// Target area for tutorials 3 and 4.
	/// </summary>
	[SerializeField] private GameObject gacha_button_parts;

	/// <summary>
	/// Offset and x scale that RemainCountSettings applies to the remaining-count labels. The limit
	/// branch sets them to 0, 0 and 20; the step-up branch sets x to 4 and scale to 16. The
	/// secondary labels get only the x offset.
	/// </summary>
	float remain_count_offset_x = 0f;
	float remain_count_offset_y = 0f;
	float remain_count_fontsize = 20f;
	/// <summary>
	/// Number of pulls for the pending draw. The click handlers set it to 1, to 10, or to the
	/// data's gacha_count or gacha_count_2; DoGachaRare sends it to StartGacha, and IsPlayerOver
	/// uses it for the overflow warning.
	/// </summary>
	int gacha_count = 0;
	/// <summary>
	/// Fever state seen when the confirm dialog was built. DoGachaRare compares it with the current
	/// state and cancels the draw if fever ended in between; the value is also passed to
	/// StartGacha.
	/// </summary>
	bool is_fever_at_do_gacha = false;

	/// <summary>
	/// Banner ids copied from the gacha data. A negative id means no banner; ids of 0 or more are
	/// downloaded by LoadResources and drawn by Setting.
	/// </summary>
	int add_banner_A_id = -1;
	int add_banner_B_id = -1;
	int add_banner_C_id = -1;
	int add_banner_D_id = -1;
	int add_banner_E_id = -1;
	/// <summary>
	/// Banner ids taken from the secondary definition. Only the two-argument LoadResources assigns
	/// them.
	/// </summary>
	int additional_banner_C_id = -1;
	int additional_banner_D_id = -1;
	int ticket_id = -1;

	/// <summary>
	/// SetUseTicketButton uses entry 0 for three specific gacha ids and entry 1 for every other id.
	/// </summary>
	string[] ticket_name_sprite_name = new string[] { "gacha_btn_text_ticket1", "gacha_btn_text_ticket2" };
	/// <summary>
	/// Index 0 is the primary gacha and index 1 the secondary. An entry is true when that gacha has
	/// no plays left. CheckCountOver reads it to swap in the X button, and DoGachaRare reads it for
	/// the limit bookkeeping.
	/// </summary>
	bool[] is_lotting_over = new bool[2];
	/// <summary>
	/// Only index 1 is used: true when the secondary gacha's next play is its last.
	/// </summary>
	bool[] is_pre_lotting_over = new bool[2];

	//
	// Daily Gacha
	//

	void Update()
	{
		// Refreshes the lineup countdown every frame, so the label ticks without its own timer.
		SettingNextLineupDate();
	}

	/// <summary>
	/// Turns gacha_data.stepup_reset_date, a time of day, into the next full reset moment and
	/// stores it in gacha_data.reset_date.
	/// </summary>
	void ResetDateSettings()
	{
		// When no step-up reset time is configured, reset_date is left as it is.
		if (gacha_data.stepup_reset_date == string.Empty)
			return;

		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

		// Joins today's server date from LdbUser.GetNow with the configured time, then parses the
		// result.
		var next_reset_date = lu.GetNow().ToString("yyyy-MM-dd") + " " + gacha_data.stepup_reset_date;
		var dt = System.DateTime.Parse(next_reset_date);
		// If that moment is now or already past, the reset is tomorrow. Example: reset time 05:00
		// and server time 10:30 gives a negative difference, so one day is added and the next
		// day's 05:00:00 is stored.
		if (System.DateTime.Parse(next_reset_date).Subtract(lu.GetNow()) <= System.TimeSpan.Zero) {
			dt = dt.AddDays(1.0);
		}
		gacha_data.reset_date = dt.ToString("yyyy-MM-dd HH:mm:ss");
	}

	void OnDestroy()
	{
		// Stopping by name only works because Init started Setting by its string name; a coroutine
		// started with the IEnumerator overload would not be stopped here.
		StopCoroutine("Setting");
	}

	/// <summary>
	/// 表示に必要なリソースをロードする
	/// </summary>
	public override void LoadResources(LdbGacha.Gacha _gacha_data)
	{
		// Single-definition setup. is_secondary is cleared so IsSecondary is false for the later
		// checks in Setting and DoGachaRare.
		this.gacha_data = _gacha_data;
		is_secondary = false;

		// Banner E is stored but never added to the download list; only A to D are fetched.
		add_banner_A_id = gacha_data.banner_id_a;
		add_banner_B_id = gacha_data.banner_id_b;
		add_banner_C_id = gacha_data.banner_id_c;
		add_banner_D_id = gacha_data.banner_id_d;
		add_banner_E_id = gacha_data.banner_id_e;

		// Collects only ids of 0 or more. Example: A=12, B=-1, C=7, D=-1 downloads [12, 7].
		var banners = new List<int>();
		if (0 <= add_banner_A_id) {
			banners.Add(add_banner_A_id);
		}
		if (0 <= add_banner_B_id) {
			banners.Add(add_banner_B_id);
		}
		if (0 <= add_banner_C_id) {
			banners.Add(add_banner_C_id);
		}
		if (0 <= add_banner_D_id) {
			banners.Add(add_banner_D_id);
		}
		// Starts one batched download. IsLoadedResources polls its progress before Init is called.
		BannerManager.Instance.StartDownload(banners.ToArray());
	}
	/// <summary>
	/// Two-definition setup. The secondary gacha adds its C and D banners to the same download
	/// batch, and is_secondary is set.
	/// </summary>
	public override void LoadResources(LdbGacha.Gacha _gacha_data, LdbGacha.Gacha _secondary_data)
	{
		this.gacha_data = _gacha_data;
		this.secondary_data = _secondary_data;
		is_secondary = true;

		add_banner_A_id = gacha_data.banner_id_a;
		add_banner_B_id = gacha_data.banner_id_b;
		add_banner_C_id = gacha_data.banner_id_c;
		add_banner_D_id = gacha_data.banner_id_d;
		add_banner_E_id = gacha_data.banner_id_e;
		// The secondary definition supplies only its C and D banners; they go on the secondary
		// button bases in Setting.
		additional_banner_C_id = secondary_data.banner_id_c;
		additional_banner_D_id = secondary_data.banner_id_d;

		var banners = new List<int>();
		if (0 <= add_banner_A_id) {
			banners.Add(add_banner_A_id);
		}
		if (0 <= add_banner_B_id) {
			banners.Add(add_banner_B_id);
		}
		if (0 <= add_banner_C_id) {
			banners.Add(add_banner_C_id);
		}
		if (0 <= add_banner_D_id) {
			banners.Add(add_banner_D_id);
		}
		if (0 <= additional_banner_C_id) {
			banners.Add(additional_banner_C_id);
		}
		if (0 <= additional_banner_D_id) {
			banners.Add(additional_banner_D_id);
		}
		BannerManager.Instance.StartDownload(banners.ToArray());
	}

	/// <summary>
	/// 表示に必要なリソースのロードが完了したか
	/// </summary>
	public override bool IsLoadedResources()
	{
		// With no banner id at all there is nothing to wait for, and the method returns true at
		// once.
		if (0 <= add_banner_A_id || 0 <= add_banner_B_id || 0 <= add_banner_C_id || 0 <= add_banner_D_id || 0 <= additional_banner_C_id || 0 <= additional_banner_D_id) {
			// While the manager is still downloading, the result is not ready, whatever each id
			// reports.
			if (BannerManager.Instance.isLoading())
				return false;
			if (0 <= add_banner_A_id && BannerManager.Instance.isReadyData(add_banner_A_id) == false)
				return false;
			if (0 <= add_banner_B_id && BannerManager.Instance.isReadyData(add_banner_B_id) == false)
				return false;
			if (0 <= add_banner_C_id && BannerManager.Instance.isReadyData(add_banner_C_id) == false)
				return false;
			if (0 <= add_banner_D_id && BannerManager.Instance.isReadyData(add_banner_D_id) == false)
				return false;
			if (0 <= additional_banner_C_id && BannerManager.Instance.isReadyData(additional_banner_C_id) == false)
				return false;
			if (0 <= additional_banner_D_id && BannerManager.Instance.isReadyData(additional_banner_D_id) == false)
				return false;
		}
		// Reached when no banner is needed, or when every requested id reports ready.
		return true;
	}

	/// <summary>
	/// Must be called after resources are loaded. It keeps the top for later use and starts
	/// building the UI.
	/// </summary>
	public override void Init(GachaTop _gacha_top)
	{
		root_seq_base = _gacha_top;
		// StartCoroutine fails on an inactive object, so Setting is only started when this object
		// is active in the hierarchy. The string form is what lets OnDestroy stop it.
		if (gameObject.activeInHierarchy) {
			StartCoroutine("Setting");
		}
	}

	/// <summary>
	/// Default texts used until Setting reads the ticket name from the table and the gacha name
	/// from the data.
	/// </summary>
	private string ticket_name = "チケット";
	private string gacha_name = "ガチャ";

	/// <summary>
	/// Caches the name of the definition being bought, so dialog captions name the primary or the
	/// secondary gacha as clicked.
	/// </summary>
	void GachaNameSetting(LdbGacha.Gacha data)
	{
		gacha_name = data.name;
	}

	/// <summary>
	/// Fills the remaining-play labels and sets the limit flags that CheckCountOver and DoGachaRare
	/// read later. Setting calls it before configuring buttons for that reason.
	/// </summary>
	private void RemainCountSettings()
	{
		// Flags are cleared first so a recount never keeps a stale limit state.
		is_lotting_over[0] = false;
		is_pre_count_over = false;
		if (null != label_remain_count && null != go_remain_count) {
			UILabel label = label_remain_count;
			UILabel backLabel = label_remain_count_back;

			// A play_count_max below zero means no limit is configured for the primary gacha.
			if (0 <= gacha_data.play_count_max) {
				// 上限有り
				remain_count_offset_x = 0;
				remain_count_offset_y = 0;
				remain_count_fontsize = 20;
				string color = "[000000]";
				// At or over the limit the text turns red and the gacha counts as spent. Example:
				// max 3 and played 3 gives "[CC0000]あと0回" and is_lotting_over[0] = true.
				if (gacha_data.play_count >= gacha_data.play_count_max) {
					color = "[CC0000]";
					is_lotting_over[0] = true;
				}
				// Remaining plays are max minus played. Max 3 and played 1 gives "[000000]あと2回".
				string remain_count = (gacha_data.play_count_max - gacha_data.play_count).ToString("D");
				label_remain_count.text = color + "あと" + remain_count + "回";
				go_remain_count.SetActive(true);


				// 次が上限
				if (gacha_data.play_count == gacha_data.play_count_max - 1) {
					// With max 3 and played 2, the next draw is the last, so DoGachaRare will
					// record the gacha id.
					is_pre_count_over = true;
				}
			} else {
				// Step-up gachas have no play limit but show step progress; other unlimited gachas
				// hide the label.
				if (gacha_data.stepup_group_id > 0) {
					remain_count_offset_x = 4;
					remain_count_fontsize = 16;
					string color = "[000000]";
					// A panel gacha whose panel is no longer current counts as spent and shows
					// zero plays left in red.
					if (gacha_data.panel_gacha_info.table_id != -1 && !gacha_data.panel_gacha_info.is_now_panel) {
						color = "[CC0000]";
						is_lotting_over[0] = true;
						label_remain_count.text = color + "あと0回";
					} else {
						// The count part is omitted when stepup_count is 0.
						string remainLabel = string.Empty;
						if (gacha_data.stepup_count > 0)
							remainLabel = "あと" + gacha_data.stepup_count.ToString("D") + "回";
						int stepupLevelCurrent = gacha_data.stepup_level;
						int stepupLevelMax = gacha_data.stepup_level_max;

						// Example: stepup_count 2, level 3 of 5, lap 1 of 2 gives "[000000]あと2回
						// 3/5STEP 1/2周". With lap max 0 the lap part is dropped.
						string NextLineup = " " + stepupLevelCurrent.ToString("D") + "/" + stepupLevelMax.ToString("D") + "STEP";

						int stepupLapCurrent = gacha_data.stepup_lap;
						int stepupLapMax = gacha_data.stepup_lap_max;

						string LapLineup = string.Empty;
						if (stepupLapMax > 0) {
							LapLineup = " " +
								stepupLapCurrent.ToString("D") + "/" + stepupLapMax.ToString("D") + "周";
						}
						// Level 0, or a level above the maximum, shows the special-step text
						// instead of the counter.
						if (stepupLevelCurrent != 0 && gacha_data.stepup_level <= gacha_data.stepup_level_max)
							label_remain_count.text = color + "" + remainLabel + NextLineup + LapLineup;
						else
							label_remain_count.text = color + "専用ステップ中";
					}
					go_remain_count.SetActive(true);
				} else {
					go_remain_count.SetActive(false);
				}
			}

			// Keeps the back copy's text identical to the front label.
			if (null != label_remain_count_back) {
				label_remain_count_back.text = label_remain_count.text;
			}

			// The offset is added to the label's current position, not assigned, so each call
			// moves the label by the offset again.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x + remain_count_offset_x,
			                                            label.transform.localPosition.y + remain_count_offset_y,
			                                            label.transform.localPosition.z);
			// Only the x scale takes the font-size value; y and z keep their scale.
			label.transform.localScale = new Vector3(remain_count_fontsize, label.transform.localScale.y,label.transform.localScale.z);
			if (null != backLabel) {
				backLabel.transform.localPosition = new Vector3(backLabel.transform.localPosition.x + remain_count_offset_x,
				                                            backLabel.transform.localPosition.y + remain_count_offset_y,
				                                            backLabel.transform.localPosition.z);
				backLabel.transform.localScale = new Vector3(remain_count_fontsize, backLabel.transform.localScale.y,backLabel.transform.localScale.z);
			}
		}

		// Secondary flags are cleared even when no secondary gacha exists, so stale values cannot
		// reach CheckCountOver or DoGachaRare.
		is_lotting_over[1] = false;
		is_pre_lotting_over[1] = false;
		// The secondary labels use the offset and scale left by the primary branch, and their y
		// position is not moved.
		if (IsSecondary && null != label_secondary_remain_count && null != go_secondary_remain_count) {
			UILabel label = label_secondary_remain_count;
			// As with the primary label, the x offset is added to the current position.
			label.transform.localPosition = new Vector3(label.transform.localPosition.x + remain_count_offset_x,
			                                            label.transform.localPosition.y,
			                                            label.transform.localPosition.z);
			label.transform.localScale = new Vector3(remain_count_fontsize, label.transform.localScale.y,label.transform.localScale.z);

			UILabel backLabel = label_secondary_remain_count_back;
			backLabel.transform.localPosition = new Vector3(backLabel.transform.localPosition.x + remain_count_offset_x,
			                                            	backLabel.transform.localPosition.y,
			                                            	backLabel.transform.localPosition.z);
			backLabel.transform.localScale = new Vector3(remain_count_fontsize, backLabel.transform.localScale.y,backLabel.transform.localScale.z);
			// Same limit logic as the primary gacha, but for secondary_data, and it writes the
			// index 1 flags.
			if (0 <= secondary_data.play_count_max) {
				// 上限有り
				string color = "[000000]";
				if (secondary_data.play_count >= secondary_data.play_count_max) {
					color = "[CC0000]";
					is_lotting_over[1] = true;
				}
				string remain_count = (secondary_data.play_count_max - secondary_data.play_count).ToString("D");
				label_secondary_remain_count.text = color + "あと" + remain_count + "回";
				go_secondary_remain_count.SetActive(true);


				// 次が上限
				if (secondary_data.play_count == secondary_data.play_count_max - 1) {
					// Next secondary draw is the last one; DoGachaRare checks this flag for
					// secondary draws.
					is_pre_lotting_over[1] = true;
				}
				if (null != label_secondary_remain_count_back) {
					label_secondary_remain_count_back.text = label_secondary_remain_count.text;
				}
			} else {
				go_secondary_remain_count.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Builds the whole entry over several frames. It fills labels, configures buttons, attaches
	/// banners, fits the collider, then runs the tutorial chain, the gauge effect and the lineup
	/// update check.
	/// </summary>
	IEnumerator Setting()
	{
		// Copies the dialog panel and effect root from the top; later handlers use them.
		if (null != root_seq_base) {
			gachaDialogPanel = root_seq_base.gachaDialogPanel;
			centerAnchor = root_seq_base.gachaEffectRoot;
		}

		var table = LDBManager.Instance.GetTable<LdbGacha>();
		// The ticket name used in the ticket dialogs comes from the gacha table.
		ticket_name = table.GetGachaTicketName(31);
		gacha_name = gacha_data.name;
		// Renames the object with a two-digit order prefix so the hierarchy sorts by order.
		// Example: order 3 and name "A" turn "Entry" into "03_A(Entry)".
		gameObject.name = gacha_data.order.ToString("D2") + "_" + gacha_data.name + "(" + gameObject.name + ")";

		// dailyガチャ情報
		var info = table.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

		// Starts the gauge display and the countdown label before any frame is yielded.
		gaugeController.Init(gacha_data.gacha_id);
		SettingNextLineupDate();
		// The get-player button is enabled once the scout gauge reaches 100.
		PlayerGetButton.isEnabled2 = (100 <= (float)table.DailyGacha.scout_gauge_value);
		// Each full 100 of gauge counts as one guaranteed player. Example: 250 gives 2 and the
		// label "2名確定ガチャ!". Below 100 the count is 0, but the label still shows 1.
		int Scout_Count = System.Convert.ToInt32(System.Math.Floor(table.DailyGacha.scout_gauge_value / 100.0));
		PlayerGetButtonLabel.text = string.Format("{0}名確定ガチャ!", ((Scout_Count <= 0) ? 1 : Scout_Count).ToString());
		UI_PDP_Utils.SetUILabelWidth(PlayerGetButtonLabel, 200.0f);
		// The extra collider object is active only while the gauge is below 100, the range in
		// which PlayerGetButton is disabled.
		PlayerGetButtonCollider.SetActive(100 > (float)table.DailyGacha.scout_gauge_value ? true : false);

		// Fills the club and nationality labels, then the pick-up player icons, before buttons are
		// built.
		SetSettingNationalitiesAndClubs();
		SettingLineupPlayerIcons();

		// Close date text, shown only when disp_close_time is 1.
		if (null != labelCloseDate && null != go_date_root) {
			if (1 == gacha_data.disp_close_time) {
				System.DateTime dt = System.DateTime.Parse(gacha_data.close_time);
				// DayOfWeek formatted with "d" gives 0 for Sunday to 6 for Saturday, which indexes
				// the seven weekday characters. A Friday picks "金".
				string strWeekday = string.Format("({0})", "日月火水木金土".Substring(int.Parse(dt.DayOfWeek.ToString("d")), 1));
				labelCloseDate.text = string.Format("{0}/{1}{2} {3}:{4}まで", dt.Month, dt.Day, strWeekday, dt.Hour, dt.Minute.ToString("D2"));
				go_date_root.SetActive(true);
			} else {
				go_date_root.SetActive(false);
			}
		}
		// The reset time is computed before RemainCountSettings. RemainCountSettings must run
		// before the button pass, because CheckCountOver reads the flags it sets.
		ResetDateSettings();

		RemainCountSettings();

		// The detail root follows disp_detail_button. Inside it, the probability variant follows
		// disp_probability_button and the detail-only variant is always turned on.
		if (null != go_detail_button) {
			if (1 == gacha_data.disp_detail_button) {
				go_detail_button.SetActive(true);

				if (null != go_detail_datail_only_button) {
					go_detail_datail_only_button.SetActive(true);
				}
				if (null != go_detail_probability_and_datail_button) {
					if (1 == gacha_data.disp_probability_button) {
						go_detail_probability_and_datail_button.SetActive(true);
					} else {
						go_detail_probability_and_datail_button.SetActive(false);
					}
				}
			} else {
				go_detail_button.SetActive(false);
			}
		}

		// The friendship-point root is hidden unconditionally on this screen.
		go_fp_root.SetActive(false);

		// Primary pass. With additional_button_add false, CheckCountOver uses X and X2 is left
		// alone.
		additional_button_add = false;
		EnableGachaEffectiveButtonSecondary(gacha_data, 0);
		// Secondary pass. CheckCountOver now toggles X2, and the last Secondary-priority button is
		// shifted left.
		if (true == IsSecondary) {
			additional_button_add = true;
			EnableGachaEffectiveButtonSecondary(secondary_data, 1);
		}

		// A banner
		if (null != go_additional_banner_A) {
			// Banner A is placed at x=293 under its container. Both layout branches below create
			// it the same way.
			go_additional_banner_A.SetActive(true);
			Vector3 pos_banner = new Vector3(293f, 0, 0);
			GameObject BannerSprite = null;
			if (gacha_data.additional_banner_type == LdbGacha.BannerLayoutType.C)
				BannerSprite = BannerManager.Instance.CreateBannerSprite(add_banner_A_id, go_additional_banner_A, pos_banner, Vector3.zero, null);
			else
				BannerSprite = BannerManager.Instance.CreateBannerSprite(add_banner_A_id, go_additional_banner_A, pos_banner, Vector3.zero, null);


			if (null != BannerSprite) {
				UISprite uiSprite = BannerSprite.GetComponent<UISprite>();

				if (null != uiSprite) {
					// A top pivot anchors the banner by its top edge at the given position.
					uiSprite.pivot = UIWidget.Pivot.Top;
				}

				BannerSprite.transform.localPosition = pos_banner;

				UIAtlas uiAtlasSprite = BannerSprite.GetComponent<UIAtlas>();
				// Insets the sprite rect by 3 on every side and shrinks the scale to match.
				// Example: a 300x100 banner gets outer and inner rects (3, 3, 294, 94) and scale
				// 294x94.
				uiAtlasSprite.spriteList[0].outer = new Rect(3, 3, BannerSprite.transform.localScale.x - 6, BannerSprite.transform.localScale.y - 6);
				uiAtlasSprite.spriteList[0].inner = new Rect(3, 3, BannerSprite.transform.localScale.x - 6, BannerSprite.transform.localScale.y - 6);

				BannerSprite.transform.localScale = new Vector3(BannerSprite.transform.localScale.x - 6,BannerSprite.transform.localScale.y - 6,BannerSprite.transform.localScale.z);

			}

			// Yields one frame after each banner so creation is spread over several frames.
			yield return null;
		}
		// B banner
		if (gacha_data.additional_banner_type != LdbGacha.BannerLayoutType.A && null != go_additional_banner_B && 0 <= add_banner_B_id) {
			// Banner B replaces the plain text block, which is hidden once the banner exists.
			go_additional_banner_B.SetActive(true);
			BannerManager.Instance.CreateBannerSprite(add_banner_B_id, go_additional_banner_B, Vector3.zero, Vector3.zero, null);
			yield return null;
			if (null != go_normal_text) {
				go_normal_text.SetActive(false);
			}
		}
		// 1回ボタン処理
		if (0 <= add_banner_C_id) {
			// With a C banner, the banner art is laid over the primary 1- and 10-pull golden ball
			// buttons and the X button, and the default and free art is hidden.
			if (null != button1Gb && null != go_button1Gb_base) {
				// Each button gets its own banner instance, created under that button's base
				// object.
				GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_button1Gb_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
				if (null != Rare1UpBanner1) {
					// The banner is given to the button's GachaAddUIButton. Buttons without that
					// component keep the banner but are neither registered nor grayed here.
					GachaAddUIButton gaub = button1Gb.GetComponent<GachaAddUIButton>();
					if (null != gaub) {
						gaub.Add(Rare1UpBanner1);
						// Unaffordable or premium-locked buttons are grayed right after the banner
						// is attached, so the banner sprites are tinted as well.
						if (false == use_gb || false == membership_gacha_ok) {
							Grayout(button1Gb);
						}
					}
				}
				yield return null;
			}
			// Default and free art are hidden whether or not a banner could be created.
			if (null != go_button1Gb_base_default) {
				go_button1Gb_base_default.SetActive(false);
			}
			if (null != go_button1Gb_base_free) {
				go_button1Gb_base_free.SetActive(false);
			}
			if (null != button10Gb && null != go_button10Gb_base) {
				GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_button10Gb_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
				if (null != Rare1UpBanner10) {
					GachaAddUIButton gaub = button10Gb.GetComponent<GachaAddUIButton>();
					if (null != gaub) {
						gaub.Add(Rare1UpBanner10);
						if (false == use_gb || false == membership_gacha_ok) {
							Grayout(button10Gb);
						}
					}
				}
				yield return null;
			}
			if (null != go_button10Gb_base_default) {
				go_button10Gb_base_default.SetActive(false);
			}
			if (null != go_button10Gb_base_free) {
				go_button10Gb_base_free.SetActive(false);
			}
			// X
			if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				// The friendship-point X variant gets the banner when either primary fee slot is
				// friendship point; otherwise the normal X does.
				if (null != button_FP_X && null != go_button_FP_X_base) {
					GameObject ButtonBanner = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_button_FP_X_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != ButtonBanner) {
						GachaAddUIButton gaub = button_FP_X.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(ButtonBanner);
						}
					}
					yield return null;
				}
				if (null != go_button_FP_X_base_default) {
					go_button_FP_X_base_default.SetActive(false);
				}
			} else {
				if (null != buttonX && null != go_buttonX_base) {
					GameObject ButtonBanner = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_buttonX_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != ButtonBanner) {
						GachaAddUIButton gaub = buttonX.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(ButtonBanner);
						}
					}
					yield return null;
				}
				if (null != go_buttonX_base_default) {
					go_buttonX_base_default.SetActive(false);
				}
			}
		} else {
			// Without a C banner, the free art replaces the default art when either fee slot is
			// golden ball at cost 0.
			if ((gacha_data.fee_type == LdbGacha.GachaType.GoldenBall && gacha_data.fee_param == 0) ||
				(gacha_data.fee_type_2 == LdbGacha.GachaType.GoldenBall && gacha_data.fee_param_2 == 0)) {
				if (null != go_button1Gb_base_default) {
					go_button1Gb_base_default.SetActive(false);
				}
				if (null != go_button10Gb_base_default) {
					go_button10Gb_base_default.SetActive(false);
				}
				if (null != go_button1Gb_base_free) {
					go_button1Gb_base_free.SetActive(true);
				}
				if (null != go_button10Gb_base_free) {
					go_button10Gb_base_free.SetActive(true);
				}
			} else {
				if (null != go_button1Gb_base_default) {
					go_button1Gb_base_default.SetActive(true);
				}
				if (null != go_button10Gb_base_default) {
					go_button10Gb_base_default.SetActive(true);
				}
				if (null != go_button1Gb_base_free) {
					go_button1Gb_base_free.SetActive(false);
				}
				if (null != go_button10Gb_base_free) {
					go_button10Gb_base_free.SetActive(false);
				}
			}
			// Graying here does not depend on any banner. It applies to both golden ball buttons
			// and assumes both are assigned.
			if (false == use_gb || false == membership_gacha_ok) {
				Grayout(button1Gb);
				Grayout(button10Gb);
			}

			// The default art of the matching X button is shown, chosen by the same
			// friendship-point test.
			if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				if (null != go_button_FP_X_base_default) {
					go_button_FP_X_base_default.SetActive(true);
				}
			} else {
				if (null != go_buttonX_base_default) {
					go_buttonX_base_default.SetActive(true);
				}
			}
		}

		// Secondary C banner. Same steps as the primary block, using the Secondary button set and
		// use_gb_secondary.
		if (0 <= additional_banner_C_id) {
			// The secondary golden ball buttons are grayed by use_gb_secondary and
			// membership_gacha_ok.
			if (null != button1GbSecondary && null != go_button1GbSecondary_base) {
				GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_button1GbSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
				if (null != Rare1UpBanner1) {
					GachaAddUIButton gaub = button1GbSecondary.GetComponent<GachaAddUIButton>();
					if (null != gaub) {
						gaub.Add(Rare1UpBanner1);
						if (false == use_gb_secondary || false == membership_gacha_ok) {
							Grayout(button1GbSecondary);
						}
					}
				}
				yield return null;
			}
			if (null != go_button1GbSecondary_base_default) {
				go_button1GbSecondary_base_default.SetActive(false);
			}
			if (null != go_button1GbSecondary_base_free) {
				go_button1GbSecondary_base_free.SetActive(false);
			}
			if (null != button10GbSecondary && null != go_button10GbSecondary_base) {
				GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_button10GbSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
				if (null != Rare1UpBanner10) {
					GachaAddUIButton gaub = button10GbSecondary.GetComponent<GachaAddUIButton>();
					if (null != gaub) {
						gaub.Add(Rare1UpBanner10);
						if (false == use_gb_secondary || false == membership_gacha_ok) {
							Grayout(button10GbSecondary);
						}
					}
				}
				yield return null;
			}
			if (null != go_button10GbSecondary_base_default) {
				go_button10GbSecondary_base_default.SetActive(false);
			}
			if (null != go_button10GbSecondary_base_free) {
				go_button10GbSecondary_base_free.SetActive(false);
			}
			// X
			if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				// Which X2 variant receives the banner is decided by the primary definition's fee
				// types.
				if (null != button_FP_X2 && null != go_button_FP_X2_base) {
					GameObject ButtonBanner = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_button_FP_X2_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != ButtonBanner) {
						GachaAddUIButton gaub = button_FP_X2.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(ButtonBanner);
						}
					}
					yield return null;
				}
				if (null != go_button_FP_X2_base_default) {
					go_button_FP_X2_base_default.SetActive(false);
				}
			} else {
				if (null != buttonX2 && null != go_buttonX2_base) {
					GameObject ButtonBanner = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_buttonX2_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != ButtonBanner) {
						GachaAddUIButton gaub = buttonX2.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(ButtonBanner);
						}
					}
					yield return null;
				}
				if (null != go_buttonX2_base_default) {
					go_buttonX2_base_default.SetActive(false);
				}
			}
		} else {
			// Without a secondary C banner, the free or default art is chosen from
			// secondary_data's golden ball fees.
			if ((secondary_data.fee_type == LdbGacha.GachaType.GoldenBall && secondary_data.fee_param == 0) ||
				(secondary_data.fee_type_2 == LdbGacha.GachaType.GoldenBall && secondary_data.fee_param_2 == 0)) {
				if (null != go_button1GbSecondary_base_default) {
					go_button1GbSecondary_base_default.SetActive(false);
				}
				if (null != go_button10GbSecondary_base_default) {
					go_button10GbSecondary_base_default.SetActive(false);
				}
				if (null != go_button1GbSecondary_base_free) {
					go_button1GbSecondary_base_free.SetActive(true);
				}
				if (null != go_button10GbSecondary_base_free) {
					go_button10GbSecondary_base_free.SetActive(true);
				}
			} else {
				if (null != go_button1GbSecondary_base_default) {
					go_button1GbSecondary_base_default.SetActive(true);
				}
				if (null != go_button10GbSecondary_base_default) {
					go_button10GbSecondary_base_default.SetActive(true);
				}
				if (null != go_button1GbSecondary_base_free) {
					go_button1GbSecondary_base_free.SetActive(false);
				}
				if (null != go_button10GbSecondary_base_free) {
					go_button10GbSecondary_base_free.SetActive(false);
				}
			}
			// Secondary golden ball buttons are grayed when unaffordable or premium-locked.
			if (false == use_gb_secondary || false == membership_gacha_ok) {
				Grayout(button1GbSecondary);
				Grayout(button10GbSecondary);
			}

			if (secondary_data.fee_type == LdbGacha.GachaType.FriendshipPoint || secondary_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				if (null != go_button_FP_X2_base_default) {
					go_button_FP_X2_base_default.SetActive(true);
				}
			} else {
				if (null != go_buttonX2_base_default) {
					go_buttonX2_base_default.SetActive(true);
				}
			}
		}
		// ここから追加確定ガチャ
		if (0 <= additional_banner_D_id) {
			// Secondary D banner. Coin, medal, rare medal and friendship point buttons get it only
			// when secondary_data has that fee type in a slot.
			if (secondary_data.fee_type == LdbGacha.GachaType.Coin || secondary_data.fee_type_2 == LdbGacha.GachaType.Coin) {
				if (null != button1CnSecondary && null != go_button1CnSecondary_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1CnSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1CnSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_coin_secondary || false == membership_gacha_ok) {
								Grayout(button1CnSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1CnSecondary_base_default) {
					go_button1CnSecondary_base_default.SetActive(false);
				}
				if (null != button10CnSecondary && null != go_button10CnSecondary_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10CnSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10CnSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_coin_secondary || false == membership_gacha_ok) {
								Grayout(button10CnSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10CnSecondary_base_default) {
					go_button10CnSecondary_base_default.SetActive(false);
				}
			}

			if (secondary_data.fee_type == LdbGacha.GachaType.Medal || secondary_data.fee_type_2 == LdbGacha.GachaType.Medal) {
				if (null != button1MdSecondary && null != go_button1MdSecondary_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1MdSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1MdSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_medal_secondary || false == membership_gacha_ok) {
								Grayout(button1MdSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1MdSecondary_base_default) {
					go_button1MdSecondary_base_default.SetActive(false);
				}
				if (null != button10MdSecondary && null != go_button10MdSecondary_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10MdSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10MdSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_medal_secondary || false == membership_gacha_ok) {
								Grayout(button10MdSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10MdSecondary_base_default) {
					go_button10MdSecondary_base_default.SetActive(false);
				}
			}

			if (secondary_data.fee_type == LdbGacha.GachaType.RareMedal || secondary_data.fee_type_2 == LdbGacha.GachaType.RareMedal) {
				if (null != button1RmSecondary && null != go_button1RmSecondary_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1RmSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1RmSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_raremedal_secondary || false == membership_gacha_ok) {
								Grayout(button1RmSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1RmSecondary_base_default) {
					go_button1RmSecondary_base_default.SetActive(false);
				}
				if (null != button10RmSecondary && null != go_button10RmSecondary_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10RmSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10RmSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_raremedal_secondary || false == membership_gacha_ok) {
								Grayout(button10RmSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10RmSecondary_base_default) {
					go_button10RmSecondary_base_default.SetActive(false);
				}
			}

			if (secondary_data.fee_type == LdbGacha.GachaType.FriendshipPoint || secondary_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				if (null != button1FpSecondary && null != go_button1FpSecondary_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1FpSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1FpSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_fp_secondary || false == membership_gacha_ok) {
								Grayout(button1FpSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1FpSecondary_base_default) {
					go_button1FpSecondary_base_default.SetActive(false);
				}
				if (null != button10FpSecondary && null != go_button10FpSecondary_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10FpSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10FpSecondary.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_fp_secondary || false == membership_gacha_ok) {
								Grayout(button10FpSecondary);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10FpSecondary_base_default) {
					go_button10FpSecondary_base_default.SetActive(false);
				}
			}
			// The secondary ticket buttons get the D banner regardless of fee type.
			if (null != button1TkSecondary && null != go_button1TkSecondary_base) {
				GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1TkSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
				if (null != Rare1UpBanner1) {
					GachaAddUIButton gaub = button1TkSecondary.GetComponent<GachaAddUIButton>();
					if (null != gaub) {
						gaub.Add(Rare1UpBanner1);
						if (false == use_ticket_secondary || false == membership_gacha_ok) {
							Grayout(button1TkSecondary);
						}
					}
				}
				yield return null;
			}
			if (null != go_button1TkSecondary_base_default) {
				go_button1TkSecondary_base_default.SetActive(false);
			}
			if (null != button10TkSecondary && null != go_button10TkSecondary_base) {
				GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10TkSecondary_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
				if (null != Rare1UpBanner10) {
					GachaAddUIButton gaub = button10TkSecondary.GetComponent<GachaAddUIButton>();
					if (null != gaub) {
						gaub.Add(Rare1UpBanner10);
						if (false == use_ticket_secondary || false == membership_gacha_ok) {
							Grayout(button10TkSecondary);
						}
					}
				}
				yield return null;
			}
			if (null != go_button10TkSecondary_base_default) {
				go_button10TkSecondary_base_default.SetActive(false);
			}
		} else {
			// Without a secondary D banner, the default art is shown for friendship-point buttons
			// if either slot uses that fee, otherwise for ticket buttons, and graying follows the
			// matching flag.
			if (secondary_data.fee_type == LdbGacha.GachaType.FriendshipPoint || secondary_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				if (null != go_button1FpSecondary_base_default) {
					go_button1FpSecondary_base_default.SetActive(true);
					if (false == use_fp_secondary || false == membership_gacha_ok) {
						Grayout(button1FpSecondary);
					}
				}
				if (null != go_button10FpSecondary_base_default) {
					go_button10FpSecondary_base_default.SetActive(true);
					if (false == use_fp_secondary || false == membership_gacha_ok) {
						Grayout(button10FpSecondary);
					}
				}
			} else {
				if (null != go_button1TkSecondary_base_default) {
					go_button1TkSecondary_base_default.SetActive(true);
					if (false == use_ticket_secondary || false == membership_gacha_ok) {
						Grayout(button1TkSecondary);
					}
				}
				if (null != go_button10TkSecondary_base_default) {
					go_button10TkSecondary_base_default.SetActive(true);
					if (false == use_ticket_secondary || false == membership_gacha_ok) {
						Grayout(button10TkSecondary);
					}
				}
			}
		}
		// Primary D banner. Each currency's buttons receive it only when that fee type appears in
		// either primary slot, tickets included.
		if (0 <= add_banner_D_id) {
			// Coin buttons use use_coin for graying.
			if (gacha_data.fee_type == LdbGacha.GachaType.Coin || gacha_data.fee_type_2 == LdbGacha.GachaType.Coin) {
				if (null != button1Cn && null != go_button1Cn_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Cn_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1Cn.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_coin || false == membership_gacha_ok) {
								Grayout(button1Cn);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1Cn_base_default) {
					go_button1Cn_base_default.SetActive(false);
				}
				if (null != button10Cn && null != go_button10Cn_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Cn_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10Cn.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_coin || false == membership_gacha_ok) {
								Grayout(button10Cn);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10Cn_base_default) {
					go_button10Cn_base_default.SetActive(false);
				}
			}

			if (gacha_data.fee_type == LdbGacha.GachaType.Medal || gacha_data.fee_type_2 == LdbGacha.GachaType.Medal) {
				if (null != button1Md && null != go_button1Md_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Md_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1Md.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_medal || false == membership_gacha_ok) {
								Grayout(button1Md);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1Md_base_default) {
					go_button1Md_base_default.SetActive(false);
				}
				if (null != button10Md && null != go_button10Md_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Md_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10Md.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_medal || false == membership_gacha_ok) {
								Grayout(button10Md);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10Md_base_default) {
					go_button10Md_base_default.SetActive(false);
				}
			}

			if (gacha_data.fee_type == LdbGacha.GachaType.RareMedal || gacha_data.fee_type_2 == LdbGacha.GachaType.RareMedal) {
				if (null != button1Rm && null != go_button1Rm_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Rm_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1Rm.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_raremedal || false == membership_gacha_ok) {
								Grayout(button1Rm);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1Rm_base_default) {
					go_button1Rm_base_default.SetActive(false);
				}
				if (null != button10Rm && null != go_button10Rm_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Rm_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10Rm.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_raremedal || false == membership_gacha_ok) {
								Grayout(button10Rm);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10Rm_base_default) {
					go_button10Rm_base_default.SetActive(false);
				}
			}

			// Unlike the secondary block, primary ticket buttons get the banner only for a
			// SpecialTicket fee.
			if (gacha_data.fee_type == LdbGacha.GachaType.SpecialTicket || gacha_data.fee_type_2 == LdbGacha.GachaType.SpecialTicket) {
				if (null != button1Tk && null != go_button1Tk_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Tk_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1Tk.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_ticket || false == membership_gacha_ok) {
								Grayout(button1Tk);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1Tk_base_default) {
					go_button1Tk_base_default.SetActive(false);
				}
				if (null != button10Tk && null != go_button10Tk_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Tk_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10Tk.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_ticket || false == membership_gacha_ok) {
								Grayout(button10Tk);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10Tk_base_default) {
					go_button10Tk_base_default.SetActive(false);
				}
			}

			// Friendship-point buttons are grayed by use_fp.
			if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				if (null != button1Fp && null != go_button1Fp_base) {
					GameObject Rare1UpBanner1 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Fp_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner1) {
						GachaAddUIButton gaub = button1Fp.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner1);
							if (false == use_fp || false == membership_gacha_ok) {
								Grayout(button1Fp);
							}
						}
					}
					yield return null;
				}
				if (null != go_button1Fp_base_default) {
					go_button1Fp_base_default.SetActive(false);
				}
				if (null != button10Fp && null != go_button10Fp_base) {
					GameObject Rare1UpBanner10 = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Fp_base, new Vector3(0f, 0.0f, 0f), Vector3.zero, null);
					if (null != Rare1UpBanner10) {
						GachaAddUIButton gaub = button10Fp.GetComponent<GachaAddUIButton>();
						if (null != gaub) {
							gaub.Add(Rare1UpBanner10);
							if (false == use_fp || false == membership_gacha_ok) {
								Grayout(button10Fp);
							}
						}
					}
					yield return null;
				}
				if (null != go_button10Fp_base_default) {
					go_button10Fp_base_default.SetActive(false);
				}
			}
		} else {
			// Without a primary D banner, the friendship-point default art is shown when that fee
			// is used, otherwise the ticket default art.
			if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				if (null != go_button1Fp_base_default) {
					go_button1Fp_base_default.SetActive(true);
					if (false == use_fp || false == membership_gacha_ok) {
						Grayout(button1Fp);
					}
				}
				if (null != go_button10Fp_base_default) {
					go_button10Fp_base_default.SetActive(true);
					if (false == use_fp || false == membership_gacha_ok) {
						Grayout(button10Fp);
					}
				}
			} else {
				if (null != go_button1Tk_base_default) {
					go_button1Tk_base_default.SetActive(true);
					if (false == use_ticket || false == membership_gacha_ok) {
						Grayout(button1Tk);
					}
				}
				if (null != go_button10Tk_base_default) {
					go_button10Tk_base_default.SetActive(true);
					if (false == use_ticket || false == membership_gacha_ok) {
						Grayout(button10Tk);
					}
				}
			}
		}

		// The player list is built after all buttons, so the collider fitted next covers both.
		SettingLineupPlayerList ();

		// Fits a box collider to the widget bounds of the whole entry.
		BoxCollider collider = NGUITools.AddWidgetCollider(gameObject);
		Vector3 center = collider.center;
		// A zero center z keeps the collider in the widgets' plane.
		center.z = 0;
		collider.center = center;

		// 高さ調整
		Vector3 size = collider.size;
		// The collider is made 22 units taller than the measured bounds.
		size.y += 22;
		collider.size = size;

		// Marks the entry as built before the tutorials start, since those may block for a long
		// time.
		is_init = true;

		// Tutorial popups are shifted 40 units down when the user owns any discount pass, and not
		// at all otherwise.
		LdbTutorial ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		var ldbGbDiscountTable = LDBManager.Instance.GetTable<LdbGbDiscount>();
		var calenderHeight = ldbGbDiscountTable.OwnPasses.Count == 0 ? 0 : -40;

		// チュートリアル
		if (!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial1) &&
			null != root_seq_base.daily_gacha_tutorial_1) {
			// Tutorial 1 runs only while its guide flag is unset. The steps below form a chain,
			// each gated by the previous flag being set.
			bool is_finish_tutorial = false;
			// Waits until the back button is enabled, so a tutorial never starts while another
			// popup or tutorial holds it.
			while (!root_seq_base.IsBackButtonEnabled())
			{
				yield return null;
			}
			// The back button stays disabled until the tutorial's completion callback fires.
			root_seq_base.DisableBackButton();
			// Highlights the lineup, update date, update button, gauge and get button, each with
			// its base object.
			root_seq_base.daily_gacha_tutorial_1.StartTutorial(lineup_players_parts,
				lineup_players_tutorial_base,
				player_update_date_parts,
				player_update_date_tutorial_base,
				player_update_button_parts,
				player_update_button_tutorial_base,
				gauge_parts,
				gauge_tutorial_base,
				get_player_button_parts,
				get_player_button_tutorial_base, calenderHeight, () => {
					is_finish_tutorial = true;
				}
				);
			// Polls the flag set by the completion callback.
			while (!is_finish_tutorial)
			{
				yield return null;
			}
			// Gives the back button back once tutorial 1 has finished.
			root_seq_base.EnableBackButton();
			yield return null;
		}
		if (ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial1) &&
			!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial2) &&
			null != root_seq_base.daily_gacha_tutorial_2) {
			// 確定ガチャのチュートリアルを流すのは、所持枠ある方
			int info_index = table.DailyGacha.GetInfoIndexFromGachaId(gacha_data.gacha_id);
			// Tutorial 2 runs only for a gacha that has a daily info entry, matching the comment
			// above.
			if(-1 < info_index) {

				// Waits for any other popup to release the back button.
				while (!root_seq_base.IsBackButtonEnabled())
				{
					yield return null;
				}
				root_seq_base.DisableBackButton();

				bool is_finish_tutorial = false;
				// Opens the real settings popup and runs the tutorial over it.
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_dailygacha_settings", new Vector3(0f, 0f, -15f), root_seq_base);
				ui_popup_dailygacha_settings pp_dgs = popup.GetComponent<ui_popup_dailygacha_settings>();
				// Init is called only after the popup reports it is open.
				while(!pp_dgs.IsOpened)
				{
					yield return null;
				}
				if(null != pp_dgs) {
					int lineup_result = -1;
					// The callbacks refresh club and nationality labels, rebuild the lineup, and
					// report a result code that the loop below waits for.
					pp_dgs.Init(true, info_index, () => { 
						SetSettingNationalitiesAndClubs();
					}, () => {
						UpdateLineupPlayers();
					},  (_result) => {
						lineup_result = _result;
					}, root_seq_base, true);
					// Dummy is shown for the tutorial's duration and hidden in its finish
					// callback.
					pp_dgs.Dummy.SetActive(true);
					// Highlights the probability, club/nation and update controls of the settings
					// popup.
					root_seq_base.daily_gacha_tutorial_2.StartTutorial(pp_dgs.prob_button_tut,
						pp_dgs.club_nat_tut,
						pp_dgs.club_nat_base_tut,
						pp_dgs.update_button_tut,
						0f, () => {
						is_finish_tutorial = true;
						pp_dgs.Dummy.SetActive(false);
						pp_dgs.finish_tutorial_2 = true;
					});
					// Continues only when the tutorial has ended and the popup has returned a
					// result; -1 means no result yet.
					while (!is_finish_tutorial || lineup_result == -1)
					{
						yield return null;
					}
					// Result 2 ends the coroutine. Result 3 reloads the gacha screen on the daily
					// tab. In both cases the rest of the chain is skipped.
					if (lineup_result == 2)
					{
						yield break;
					} else if (lineup_result == 3)
					{
						RefreshGachaWithForceCommAndOpenDailyTab();
						yield break;
					}
					yield return null;
				}
				// The back button is re-enabled only when the result was not 2 or 3.
				root_seq_base.EnableBackButton();
			}
		}
		// Tutorial 3 points at the gacha buttons. Until its flag is set, the purchase click
		// wrappers ignore clicks.
		if (ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial2) &&
			!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial3) &&
			null != root_seq_base.daily_gacha_tutorial_3) {
			bool is_finish_tutorial = false;
			while (!root_seq_base.IsBackButtonEnabled())
			{
				yield return null;
			}
			root_seq_base.DisableBackButton();
			// Takes the gacha button area and the calendar shift.
			root_seq_base.daily_gacha_tutorial_3.StartTutorial(gacha_button_parts, calenderHeight, () => {
				is_finish_tutorial = true;
			});
			while (!is_finish_tutorial)
			{
				yield return null;
			}
			root_seq_base.EnableBackButton();
			yield return null;
		}
		// Tutorial 4 is started and the coroutine ends without waiting; GachaRare1Click closes it
		// when the player taps.
		if (ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial3) &&
			!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial4) &&
			null != root_seq_base.daily_gacha_tutorial_4) {
			while (!root_seq_base.IsBackButtonEnabled())
			{
				yield return null;
			}
			// The back button is not disabled for tutorial 4, so the player can still leave while
			// it shows.
			root_seq_base.daily_gacha_tutorial_4.StartTutorial(gacha_button_parts, calenderHeight);
			yield break;
		}
		// The gauge increase animation runs once after a draw. The table flag is cleared
		// afterwards so the animation is not replayed.
		if (table.do_start_daily_gacha_gauge_effect)
		{
			while (!root_seq_base.IsBackButtonEnabled())
			{
				yield return null;
			}
			root_seq_base.DisableBackButton();

			// Short pauses before and after the gauge popup.
			yield return new WaitForSeconds(0.1f);

			// Waits for the gauge popup to finish before going on.
			yield return StartCoroutine(StartGaugeIncrease());

			yield return new WaitForSeconds(0.3f);

			// Clears the flag so returning to this screen does not replay the animation.
			table.do_start_daily_gacha_gauge_effect = false;

			// Tutorial 5 follows the gauge animation when tutorial 4 is done and tutorial 5 is
			// not.
			if (ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial4) &&
				!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial5) &&
				null != root_seq_base.daily_gacha_tutorial_5)
			{
				bool is_finish_tutorial = false;
				root_seq_base.daily_gacha_tutorial_5.StartTutorial(gauge_parts,
					gauge_tutorial_base,
					get_player_button_parts,
					get_player_button_tutorial_base, calenderHeight, () => {
					is_finish_tutorial = true;
				});
				while (!is_finish_tutorial)
				{
					yield return null;
				}
			}
			// The back button is re-enabled after the gauge and any tutorial 5 have finished.
			root_seq_base.EnableBackButton();
		} else if (ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial4) &&
			!ldbTutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial5) &&
			null != root_seq_base.daily_gacha_tutorial_5)
		{
			// Without a pending gauge animation, tutorial 5 still runs when due, but without
			// disabling the back button.
			while (!root_seq_base.IsBackButtonEnabled())
			{
				yield return null;
			}
			bool is_finish_tutorial = false;
			root_seq_base.daily_gacha_tutorial_5.StartTutorial(gauge_parts,
				gauge_tutorial_base,
				get_player_button_parts,
				get_player_button_tutorial_base, calenderHeight, () => {
				is_finish_tutorial = true;
			});
			while (!is_finish_tutorial)
			{
				yield return null;
			}
		}

		// チュートリアル後の更新チェック
		if ( info.lineup_daily_change_flag )
		{
			// A lineup change flagged by the server starts the update prompt once no popup holds
			// the back button.
			while (!root_seq_base.IsBackButtonEnabled()) {
				yield return null;
			}

			StartLineupAutoUpdate();
		}
	}

	/// <summary>
	/// Shows the time left until the next lineup change as hours:minutes:seconds. Update calls it
	/// every frame.
	/// </summary>
	void SettingNextLineupDate()
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		LdbUser table_user = LDBManager.Instance.GetTable<LdbUser>();
		LdbGacha.DAILY_GACHA.INFO gacha_info = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

		// Uses server time from LdbUser.GetNow, not the device clock.
		System.TimeSpan ts = gacha_info.relineup_date - table_user.GetNow();
		// Days are folded into hours. Example: 1 day, 2 h, 5 m, 9 s gives "更新まであと 26:05:09".
		int tsH = ts.Days * 24 + ts.Hours;
		int tsM = ts.Minutes;
		int tsS = ts.Seconds;
		// Once the change time has passed, any negative part clamps the whole display to 0:00:00.
		if (0 > tsH || 0 > tsM || 0 > tsS ) {
			tsH = 0;
			tsM = 0;
			tsS = 0;
		}

		// Hours are not padded; minutes and seconds are padded to two digits.
		NextLineupDateLabel.text = 
			string.Format("更新まであと {0}:{1}:{2}", tsH.ToString(), tsM.ToString("d2"), tsS.ToString("d2") );
	}

	/// <summary>
	/// Fills each club and nationality label by its index from the daily gacha settings; the table
	/// is asked once per label.
	/// </summary>
	void SetSettingNationalitiesAndClubs()
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();

		// Club names are squeezed to width 225 and nationality names to width 130.
		for ( int i = 0; i < SelectClubLabels.Length; ++i )
		{
			SelectClubLabels[i].text = table_gacha.DailyGacha.GetSettingClubNameFromGachaId( gacha_data.gacha_id, i );
			UI_PDP_Utils.SetUILabelWidth( SelectClubLabels[i], 225 );
		}
		for ( int i = 0; i < SelectNationLabels.Length; ++i )
		{
			SelectNationLabels[i].text = table_gacha.DailyGacha.GetSettingNationalityNameFromGachaId( gacha_data.gacha_id, i );
			UI_PDP_Utils.SetUILabelWidth( SelectNationLabels[i], 130 );
		}
	}

	[SerializeField] DailyGachaGaugeController gaugeController;

	/// <summary>
	/// Rebuilds the pick-up icon panel from scratch under IconsRoot.
	/// </summary>
	void SettingLineupPlayerIcons()
	{
		// 子要素全部消す
		for ( int i = IconsRoot.transform.childCount - 1; 0 <= i; --i )
		{
			// Children are destroyed last to first; DestroyImmediate detaches each at once, and
			// counting down keeps the remaining indices valid.
			GameObject.DestroyImmediate( IconsRoot.transform.GetChild(i).gameObject );
		}

		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();

		// The panel prefab is loaded from Resources on every rebuild.
		GameObject Panel = NGUITools.AddChild( IconsRoot, Resources.Load<GameObject>( "Prefabs/UI_Parts/Gacha/DailyGacha/PickUpPlayerPanel" ) );
		LdbGacha.DAILY_GACHA.INFO.LINEUP_PLAYER[] players = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id).lineup_players;

		// The panel is built in gachaTop mode from the lineup players of this gacha's daily info.
		Panel.GetComponent<PickUpPlayerPanel>().Init( PickUpPlayerPanel.Mode.gachaTop, 4, 80, 82.5f, players );

		{
			// Every collider without a UIDragPanelContents gets one, so drags that start on an
			// icon still scroll the NGUI draggable panel.
			BoxCollider[] children = Panel.GetComponentsInChildren<BoxCollider>();

			foreach ( BoxCollider child in children )
			{
				UIDragPanelContents drag_panel_contents = child.gameObject.GetComponent<UIDragPanelContents>();

				if ( null == drag_panel_contents )
				{
					child.gameObject.AddComponent<UIDragPanelContents>();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the detailed lineup rows under LineupPlayersRoot. Rows are stacked downward and
	/// rows whose master data is missing are skipped.
	/// </summary>
	void SettingLineupPlayerList()
	{
		// Nothing is built when the list root is not assigned.
		if ( null != LineupPlayersRoot )
		{
			// 子要素全部消す
			for ( int i = LineupPlayersRoot.transform.childCount - 1; 0 <= i; --i )
			{
				GameObject.DestroyImmediate( LineupPlayersRoot.transform.GetChild(i).gameObject );
			}

			LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
			LdbGacha.DAILY_GACHA.INFO info = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

			Player_Data_Table player_data_table = null;
			float base_left = 0;
			float base_top = 0;

			// One row per lineup entry, in table order.
			for ( int i = 0; i < info.lineup_players.Length; ++i )
			{
				// Entries whose master id has no master asset produce no row and no gap.
				PlayerMasterAsset player_mst = PlayerMasterManager.Instance.Get( info.lineup_players[i].player_master_id );

				if ( null != player_mst )
				{
					GameObject data_row = NGUITools.AddChild( LineupPlayersRoot, Resources.Load( "Prefabs/UI_Parts/Gacha/Player_Data_Table2" ) as GameObject );

					if ( null != data_row )
					{
						player_data_table = data_row.GetComponent<Player_Data_Table>();

						if ( null != player_data_table )
						{
							// Position 6 rows show cost-up values, head coach skill and team
							// colour skills with the flag true; all other positions show offense,
							// defence and the keyman and two skill names.
							if ( player_mst.position == 6 )
							{
								player_data_table.Init(info.lineup_players[i].player_master_id,
									player_mst.name_l,
									player_mst.former_position_team_name, 
									player_mst.nationality,
									player_mst.cost_up,
									player_mst.cost_up, 
									UI_headcoach_skill_datas.get_skill_data( player_mst.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME ) as string,
									UI_teamcolor_skill_datas.get_skill_data( player_mst.team_color_1_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string,
									UI_teamcolor_skill_datas.get_skill_data( player_mst.team_color_2_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string,
									player_mst.after_awake_id,
									player_mst.rarity,
									(player_mst.season_name == "-1") ? string.Empty : player_mst.season_name,
									0,
									true, 
									true, 
									Open_Max_Level_Player_Detail, 
									Awake_Open_Max_Level_Player_Detail );
							}
							else
							{
								// The same row prefab takes offense and defence instead of cost-up
								// values here.
								player_data_table.Init( info.lineup_players[i].player_master_id,
									player_mst.name_l,
									player_mst.former_position_team_name, 
									player_mst.nationality,
									player_mst.p2_offense,
									player_mst.p2_defence,
									UI_skill_datas.get_skill_data( player_mst.keyman_skill_id ).name,
									UI_skill_datas.get_skill_data( player_mst.skill_1_id).name,
									UI_skill_datas.get_skill_data( player_mst.skill_2_id ).name,
									player_mst.after_awake_id,
									player_mst.rarity,
									(player_mst.season_name == "-1") ? string.Empty : player_mst.season_name,
									0,
									false, 
									true, 
									Open_Max_Level_Player_Detail,
									Awake_Open_Max_Level_Player_Detail );
							}

							// As with the icons, colliders get UIDragPanelContents so the list
							// scrolls when dragged on a row.
							BoxCollider[] children = player_data_table.GetComponentsInChildren<BoxCollider>();

							foreach ( BoxCollider child in children )
							{
								UIDragPanelContents drag_panel_contents = child.gameObject.GetComponent<UIDragPanelContents>();

								if ( null == drag_panel_contents )
								{
									child.gameObject.AddComponent<UIDragPanelContents>();
								}
							}
						}

						// Row height is measured after Init so the row's real content is counted.
						Bounds widget_bounds = NGUIMath.CalculateRelativeWidgetBounds( data_row.transform );

						{
							// Rows share x = 0 and each starts where the previous one ended.
							Vector3 pos = new Vector3( base_left, base_top, 0 );
							data_row.transform.localPosition = pos;
							// Example: rows 60 high are placed at y 0, -70, -140, with 10 units of
							// spacing each.
							base_top -= widget_bounds.size.y + 10;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Called from the settings popup after the lineup changes. It rebuilds both views and refits
	/// the collider.
	/// </summary>
	void UpdateLineupPlayers()
	{
		SettingLineupPlayerIcons();
		SettingLineupPlayerList();

		// The collider is refitted to the new content with center z set to 0.
		BoxCollider collider = NGUITools.AddWidgetCollider(gameObject);
		Vector3 center = collider.center;
		center.z = 0;
		collider.center = center;
	}

	/// <summary>
	/// Shared single-pull golden ball handler for the primary and secondary definitions. It
	/// validates state, builds the gauge note, picks the fee slot, then shows a confirm or shortage
	/// dialog.
	/// </summary>
	void GachaRare1Click(LdbGacha.Gacha data)
	{
		// タッチされたらチュートリアル消す
		if (TutorialManager.currentMode == LdbTutorial.GuideMode.DailyGachaTutorial4) {
			// A tap during tutorial 4 updates the tutorial flag and closes that tutorial.
			TutorialManager.UpdateFlag();
			if (null != root_seq_base.daily_gacha_tutorial_4) {
				root_seq_base.daily_gacha_tutorial_4.FinishTutorial();
			}
		}

		// When the lineup term has ended, the update prompt is shown instead of any purchase.
		if (this.CheckDailyLineupTermOver())
		{
			StartLineupAutoUpdate();
			return;
		}

		// Both gates must pass. IsOpen may itself show a premium, closed or reset popup.
		if (enable_gacha_button) {
			if (IsOpen()) {
				LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
				LdbGacha.DAILY_GACHA.INFO info = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

				// The daily info is looked up by the primary gacha id, even for a secondary click.
				if (null == info) {
					return;
				}

				// Gauge gain for a single pull, fever included.
				double gauge = table_gacha.DailyGacha.scout_gauge_value;
				double gauge_increase = table_gacha.DailyGacha.GetGaugeUpRateWithFever(gacha_data.gacha_id, false);

				// The warning is added when the gauge would reach 800. Example: 750 + 60 = 810, so
				// the red note is appended.
				string description = string.Format( "\n\n[FFFF00]PGゲージが{0}%溜まります。[-]{1}", gauge_increase.ToString( "F1" ), ( 800.0 > gauge + gauge_increase ) ? "" : "\n[FF0000]※800%を超えたPGゲージは蓄積されません！[-]" );

				// Fever state is stored so DoGachaRare can cancel if fever ends while the dialog
				// is open.
				is_fever_at_do_gacha = table_gacha.DailyGacha.IsFeverTime(gacha_data.gacha_id);

				// A single pull is always one draw here.
				gacha_count = 1;
				int currentGbHolding = 0;
				LdbUser table_user1 = LDBManager.Instance.GetTable<LdbUser>();
				currentGbHolding = table_user1.Golden_ball;

				int gacha_consumption = -1;
				int discount_gb_rate = 0;
				int discount_gb = 0;
				// Slot 2 is read first and slot 1 second, so slot 1 wins when both are golden
				// ball. With no golden ball slot, consumption stays -1 and no dialog is shown.
				if(data.fee_type_2 == LdbGacha.GachaType.GoldenBall) {
					gacha_consumption = data.fee_param_2;
					discount_gb_rate = data.discount_gb_rate;
					discount_gb = data.discounted_gb_2;
				}
				if(data.fee_type == LdbGacha.GachaType.GoldenBall) {
					gacha_consumption = data.fee_param;
					discount_gb_rate = data.discount_gb_rate;
					discount_gb = data.discounted_gb_1;
				}

				GachaNameSetting(data);

				// A cost of 0 still counts, and shows the free text below.
				if(0 <= gacha_consumption) {
					bool bGbShortage = false;
					// The user can proceed if the discounted price is affordable or the full price
					// is.
					if((0 < discount_gb_rate && discount_gb <= currentGbHolding) || (gacha_consumption <= currentGbHolding)) {
						if (gachaDialogPanel) {
							if (null != root_seq_base) {
								root_seq_base.SetBackSequence(string.Empty);
							}
							// The discount dialog (9) is used only when the discount is affordable
							// and really cheaper. Example: price 300, discounted 240, holding 250
							// gives dialog 9.
							if(0 < discount_gb_rate && discount_gb <= currentGbHolding && 0 < discount_gb && discount_gb < gacha_consumption) {
								gachaDialogPanel.Show(9, OnClickButtonGachaRareDialog);
								gachaDialogPanel.SetCaptionText(9, gacha_name);
								gachaDialogPanel.SetContentsText(9, string.Format(
									"ゴールデンボールで1回ガチャ"
								));
								gachaDialogPanel.SetDiscountInfo(9, discount_gb_rate, gacha_count, gacha_consumption, discount_gb);
								gachaDialogPanel.SetContentsText2(9, string.Format(
									"所持数：{0}個\n" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""), currentGbHolding
								));
							}
							else if (gacha_consumption <= currentGbHolding) {
								// Otherwise dialog 2 at full price.
								gachaDialogPanel.Show(2, OnClickButtonGachaRareDialog);
								gachaDialogPanel.SetCaptionText(2, gacha_name);
								// A zero-cost slot shows the free text without counts.
								if (0 == gacha_consumption) {
									gachaDialogPanel.SetContentsText(2, string.Format(
										"このガチャは無料で回すことができます。\n" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : "")
									));
								} else {
									gachaDialogPanel.SetContentsText(2, string.Format(
										"ゴールデンボールで1回ガチャ\n1回ゴールデンボール{0}個\n所持数：{1}個\n" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""),
										gacha_consumption, currentGbHolding
									));
								}
							}
							else {
								// Reached when the discount is affordable but not cheaper and the
								// full price is not affordable.
								bGbShortage = true;
							}
						}
					} else {
						// Neither the discounted nor the full price is affordable.
						bGbShortage = true;
					}
					// The shortage dialog offers the shop.
					if (bGbShortage && gachaDialogPanel) {
						if (null != root_seq_base) {
							root_seq_base.SetBackSequence(string.Empty);
						}
						gachaDialogPanel.Show(4, OnClickButtonGoldenballShortage);
						gachaDialogPanel.SetCaptionText(4, gacha_name);
						// The shortfall uses the discounted price when a discount applies and is
						// unaffordable. Example: discounted 90 and holding 50 gives 40; without a
						// discount, price 100 and holding 30 gives 70.
						gachaDialogPanel.SetContentsText(4, string.Format(
							"ゴールデンボール不足です！\nゴールデンボール所持数が\n{0}　個不足しています。\n購入しますか？",
							0 < discount_gb_rate && discount_gb > currentGbHolding ? discount_gb - currentGbHolding : gacha_consumption - currentGbHolding
							));
					}
				}
			}
		}
	}

	/// <summary>
	/// Purchase clicks are ignored until tutorial 3 has been completed.
	/// </summary>
	void OnGachaRare1Click()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		// Tells DoGachaRare to draw the primary gacha id.
		additional_do_gacha = false;
		GachaRare1Click(gacha_data);
	}
	/// <summary>
	/// Secondary click: the secondary data supplies prices, and DoGachaRare draws
	/// gacha_data.additional_id.
	/// </summary>
	void OnGachaRare1SecondaryClick()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		// Set before the shared handler so the confirm callback sees the right target.
		additional_do_gacha = true;
		GachaRare1Click(secondary_data);
	}

	/// <summary>
	/// Multi-pull golden ball handler. Same flow as GachaRare1Click, but the pull count comes from
	/// the chosen fee slot and dialogs 10 and 3 are used.
	/// </summary>
	void GachaRare10Click(LdbGacha.Gacha data) 
	{
		if (this.CheckDailyLineupTermOver())
		{
			StartLineupAutoUpdate();
			return;
		}

		if (enable_gacha_button) {
			if (IsOpen()) {
				LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
				LdbGacha.DAILY_GACHA.INFO info = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

				if (null == info) {
					return;
				}

				double gauge = table_gacha.DailyGacha.scout_gauge_value;
				double gauge_increase = table_gacha.DailyGacha.GetGaugeUpRateWithFever(gacha_data.gacha_id, true);

				string description = string.Format( "\n\n[FFFF00]PGゲージが{0}%溜まります。[-]{1}", gauge_increase.ToString( "F1" ), ( 800.0 > gauge + gauge_increase ) ? "" : "\n[FF0000]※800%を超えたPGゲージは蓄積されません！[-]" );

				is_fever_at_do_gacha = table_gacha.DailyGacha.IsFeverTime(gacha_data.gacha_id);

				int currentGbHolding = 0;
				LdbUser table_user2 = LDBManager.Instance.GetTable<LdbUser>();
				currentGbHolding = table_user2.Golden_ball;
				// 10 is only the fallback; the selected golden ball slot's gacha_count overwrites
				// it.
				gacha_count = 10;
				int gacha_consumption = -1;
				int discount_gb_rate = 0;
				int discount_gb = 0;

				// As in the single-pull case, slot 1 wins when both slots are golden ball.
				if(data.fee_type_2 == LdbGacha.GachaType.GoldenBall) {
					gacha_consumption = data.fee_param_2;
					gacha_count = data.gacha_count_2;
					discount_gb_rate = data.discount_gb_rate;
					discount_gb = data.discounted_gb_2;
				}
				if(data.fee_type == LdbGacha.GachaType.GoldenBall) {
					gacha_consumption = data.fee_param;
					gacha_count = data.gacha_count;
					discount_gb_rate = data.discount_gb_rate;
					discount_gb = data.discounted_gb_1;
				}
				
				GachaNameSetting(data);

				if(0 <= gacha_consumption) {
					bool bGbShortage = false;
				
					if((0 < discount_gb_rate  && discount_gb <= currentGbHolding) || (gacha_consumption <= currentGbHolding)) {
						if (gachaDialogPanel) {
							if (null != root_seq_base) {
								root_seq_base.SetBackSequence(string.Empty);
							}
							// Discount dialog 10 shows the discount info for the whole multi-pull.
							if(0 < discount_gb_rate && discount_gb <= currentGbHolding && 0 < discount_gb && discount_gb < gacha_consumption) {
								gachaDialogPanel.Show(10, OnClickButtonGachaRareDialog);
								gachaDialogPanel.SetCaptionText(10, gacha_name);
								gachaDialogPanel.SetContentsText(10, string.Format(
									"ゴールデンボールで{0}連ガチャ", gacha_count
								));
								gachaDialogPanel.SetDiscountInfo(10, discount_gb_rate, gacha_count, gacha_consumption, discount_gb);
								gachaDialogPanel.SetContentsText2(10, string.Format(
									"所持数：{0}個\n{1}連" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""), currentGbHolding, gacha_count
								));
							}
							else if (gacha_consumption <= currentGbHolding) {
								// Full-price dialog 3. The zero-cost case shows the free text with
								// the pull count.
								gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
								gachaDialogPanel.SetCaptionText(3, gacha_name);
								if (0 == gacha_consumption) {
									gachaDialogPanel.SetContentsText(3, string.Format(
										"このガチャは無料で回すことができます。\n{0}連" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""), gacha_count
									));
								}
								else {
									// Example: 10 pulls for 3000 with 4500 held reads
									// "ゴールデンボールで10連ガチャ / 10回分ゴールデンボール3000個 / 所持数：4500個".
									gachaDialogPanel.SetContentsText(3, string.Format(
										"ゴールデンボールで{0}連ガチャ\n{1}回分ゴールデンボール{2}個\n所持数：{3}個\n{4}連" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""),
										gacha_count,
										gacha_count,
										gacha_consumption,
										currentGbHolding,
										gacha_count
										));
								}
							} 
							else {
								bGbShortage = true;
							}
						}
					} else {
						bGbShortage = true;
					}
					
					if (bGbShortage && gachaDialogPanel) {
						if (null != root_seq_base) {
							root_seq_base.SetBackSequence(string.Empty);
						}
						gachaDialogPanel.Show(4, OnClickButtonGoldenballShortage);
						gachaDialogPanel.SetCaptionText(4, gacha_name);
						gachaDialogPanel.SetContentsText(4, string.Format(
							"ゴールデンボール不足です！\nゴールデンボール所持数が\n{0}　個不足しています。\n購入しますか？",
							0 < discount_gb_rate && discount_gb > currentGbHolding ? discount_gb - currentGbHolding : gacha_consumption - currentGbHolding
						));
					}
				}
			}
		}
	}

	/// <summary>
	/// Primary multi-pull wrapper, gated by tutorial 3.
	/// </summary>
	void OnGachaRare10Click()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		additional_do_gacha = false;
		GachaRare10Click(gacha_data);
	}
	/// <summary>
	/// Secondary multi-pull wrapper; pricing comes from secondary_data.
	/// </summary>
	void OnGachaRare10SecondaryClick()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		additional_do_gacha = true;
		GachaRare10Click(secondary_data);
	}

	/// <summary>
	/// Single-pull ticket handler. Tickets are counted by the fee slot's ticket_param, and the
	/// dialogs are 8 to confirm and 5 for a shortage.
	/// </summary>
	void GachaTicket1Click(LdbGacha.Gacha data)
	{
		if (this.CheckDailyLineupTermOver())
		{
			StartLineupAutoUpdate();
			return;
		}

		if (enable_gacha_button) {
			if (IsOpen()) {
				LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
				LdbGacha.DAILY_GACHA.INFO info = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

				if (null == info) {
					return;
				}

				double gauge = table_gacha.DailyGacha.scout_gauge_value;
				double gauge_increase = table_gacha.DailyGacha.GetGaugeUpRateWithFever(gacha_data.gacha_id, false);

				string description = string.Format( "\n\n[FFFF00]PGゲージが{0}%溜まります。[-]{1}", gauge_increase.ToString( "F1" ), ( 800.0 > gauge + gauge_increase ) ? "" : "\n[FF0000]※800%を超えたPGゲージは蓄積されません！[-]" );

				is_fever_at_do_gacha = table_gacha.DailyGacha.IsFeverTime(gacha_data.gacha_id);

				// A ticket single pull is one draw.
				gacha_count = 1;
				int currentTicketHolding = 0;
				int gacha_consumption = -1;
				LdbUser table_user3 = LDBManager.Instance.GetTable<LdbUser>();
					// Slot 1 is checked last and wins when both slots are tickets. Without a
					// ticket slot, consumption stays -1 and nothing is shown.
					if(data.fee_type_2 == LdbGacha.GachaType.SpecialTicket) {
						currentTicketHolding = table_user3.GetGachaTicketNum(data.ticket_param_2);
						gacha_consumption = data.fee_param_2;
					}
					if(data.fee_type == LdbGacha.GachaType.SpecialTicket) {
						currentTicketHolding = table_user3.GetGachaTicketNum(data.ticket_param);
						gacha_consumption = data.fee_param;
					}

				GachaNameSetting(data);

				// Tickets have no discount, so only the full cost is compared with holdings.
				if(0 <= gacha_consumption) {
					if (gacha_consumption <= currentTicketHolding) {
						if (gachaDialogPanel) {
							if (null != root_seq_base) {
								root_seq_base.SetBackSequence(string.Empty);
							}
							// The confirm button of dialog 8 leads to DoGachaRare.
							gachaDialogPanel.Show(8, OnClickButtonGachaRareDialog);
							gachaDialogPanel.SetCaptionText(8, gacha_name);
							gachaDialogPanel.SetContentsText(8, string.Format(
								ticket_name + "で1回ガチャ\n1回チケット{0}枚\n所持数：{1}枚\n" + gacha_name + "を回しますか？" +description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""), gacha_consumption, currentTicketHolding
							));
						}
					}
					else if (gachaDialogPanel) {
						if (null != root_seq_base) {
							root_seq_base.SetBackSequence(string.Empty);
						}
						// The shortage dialog has no shop link; OnClickButtonTicketShortage only
						// restores the back sequence. Example: cost 5 and 2 held reports 3
						// missing.
						gachaDialogPanel.Show(5, OnClickButtonTicketShortage);
						gachaDialogPanel.SetCaptionText(5, gacha_name);
						gachaDialogPanel.SetContentsText(5, string.Format(
							ticket_name + "が不足です！\nチケット所持数が\n{0}　枚不足しています。",
							gacha_consumption - currentTicketHolding
							));
					}
				}
			}
		}
	}

	/// <summary>
	/// Primary ticket single-pull wrapper.
	/// </summary>
	void OnGachaTicket1Click()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		additional_do_gacha = false;
		GachaTicket1Click(gacha_data);
	}
	/// <summary>
	/// Secondary ticket single-pull wrapper.
	/// </summary>
	void OnGachaTicket1SecondaryClick()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		additional_do_gacha = true;
		GachaTicket1Click(secondary_data);
	}

	/// <summary>
	/// Multi-pull ticket handler. The pull count comes from the ticket slot, and it reuses dialog 3
	/// to confirm and 5 for a shortage.
	/// </summary>
	void GachaTicket10Click(LdbGacha.Gacha data) 
	{
		if (this.CheckDailyLineupTermOver())
		{
			StartLineupAutoUpdate();
			return;
		}

		if (enable_gacha_button) {
			if (IsOpen()) {

				LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
				LdbGacha.DAILY_GACHA.INFO info = table_gacha.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

				if (null == info) {
					return;
				}
				
				double gauge = table_gacha.DailyGacha.scout_gauge_value;
				double gauge_increase = table_gacha.DailyGacha.GetGaugeUpRateWithFever(gacha_data.gacha_id, true);

				string description = string.Format( "\n\n[FFFF00]PGゲージが{0}%溜まります。[-]{1}", gauge_increase.ToString( "F1" ), ( 800.0 > gauge + gauge_increase ) ? "" : "\n[FF0000]※800%を超えたPGゲージは蓄積されません！[-]" );

				is_fever_at_do_gacha = table_gacha.DailyGacha.IsFeverTime(gacha_data.gacha_id);

				int currentTicketHolding = 0;
				LdbUser table_user4 = LDBManager.Instance.GetTable<LdbUser>();
				// 10 is the fallback; the ticket slot's count replaces it.
				gacha_count = 10;
				int gacha_consumption = -1;
				
					// As elsewhere, slot 1 wins when both slots are tickets.
					if(data.fee_type_2 == LdbGacha.GachaType.SpecialTicket) {
						currentTicketHolding = table_user4.GetGachaTicketNum(data.ticket_param_2);
						gacha_consumption = data.fee_param_2;
						gacha_count = data.gacha_count_2;
					}
					if(data.fee_type == LdbGacha.GachaType.SpecialTicket) {
						currentTicketHolding = table_user4.GetGachaTicketNum(data.ticket_param);
						gacha_consumption = data.fee_param;
						gacha_count = data.gacha_count;
					}

				GachaNameSetting(data);

				if(0 <= gacha_consumption) {
					if (gacha_consumption <= currentTicketHolding) {
						if (gachaDialogPanel) {
							if (null != root_seq_base) {
								root_seq_base.SetBackSequence(string.Empty);
							}
							// Confirm dialog 3 is the same id the golden ball multi-pull uses,
							// with ticket text.
							gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
							gachaDialogPanel.SetCaptionText(3, gacha_name);
							gachaDialogPanel.SetContentsText(3, string.Format(
								ticket_name + "で{0}連ガチャ\n{1}回分チケット{2}枚\n所持数：{3}枚\n{4}連" + gacha_name + "を回しますか？" + description + (IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : ""),
								gacha_count,
								gacha_count,
								gacha_consumption,
								currentTicketHolding,
								gacha_count
								));
						}
					}
					else if (gachaDialogPanel) {
						if (null != root_seq_base) {
							root_seq_base.SetBackSequence(string.Empty);
						}
						// Shortage dialog 5 without a purchase option.
						gachaDialogPanel.Show(5, OnClickButtonTicketShortage);
						gachaDialogPanel.SetCaptionText(5, gacha_name);
						gachaDialogPanel.SetContentsText(5, string.Format(
							ticket_name + "が不足です！\nチケット所持数が\n{0}　枚不足しています。",
							gacha_consumption - currentTicketHolding
							));
					}
				}
			}
		}
	}

	/// <summary>
	/// Primary ticket multi-pull wrapper.
	/// </summary>
	void OnGachaTicket10Click()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		additional_do_gacha = false;
		GachaTicket10Click(gacha_data);
	}
	/// <summary>
	/// Secondary ticket multi-pull wrapper.
	/// </summary>
	void OnGachaTicket10SecondaryClick()
	{
		if (CheckTutorial3Finished() == false) {
			return;
		}
		additional_do_gacha = true;
		GachaTicket10Click(secondary_data);
	}

	/// <summary>
	/// Tells whether drawing the given number of players would pass the roster limit, so the
	/// dialogs can add the overflow warning.
	/// </summary>
	bool IsPlayerOver(int _increase_player_count)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		// Example: if CheckPlayerMaxOver returns -3 and 10 players are drawn, the sum 7 is above
		// 0, so the warning is shown.
		System.Int32 nowPlayerMaxDiff = user.CheckPlayerMaxOver() + _increase_player_count;
		return 0 < nowPlayerMaxDiff;
	}

	/// <summary>
	/// Confirm callback shared by every purchase dialog; button 0 confirms and any other button
	/// cancels.
	/// </summary>
	private void OnClickButtonGachaRareDialog(int buttonId)
	{
		// Confirming clears the back sequence, tells the top a draw is starting, ends any top
		// tutorial, and clears the discount-change refresh flag before drawing.
		if (0 == buttonId) {
			if (null != root_seq_base) {
				root_seq_base.SetBackSequence(string.Empty);
				root_seq_base.OnStartDoGachaRare();
				root_seq_base.FinishTutorial();
				root_seq_base.do_refresh_because_discount_change = false;
			}
			// Starts the draw for whichever target the last click wrapper set.
			DoGachaRare();
		} else {
			if (null != root_seq_base) {
				root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
			}
		}
		// The dialog is dismissed on both paths.
		gachaDialogPanel.Dismiss();
	}

	/// <summary>
	/// Shortage callback: button 0 opens the golden ball shop, and any other button restores the
	/// default back sequence.
	/// </summary>
	private void OnClickButtonGoldenballShortage(int buttonId)
	{
		// 購入側に飛ばす
		if (0 == buttonId) {
			// Changes sequence to the shop screen through the top.
			if (null != root_seq_base) {
				root_seq_base.ChangeSequence("ui_shop_GB", false, true);
			}
		} else {
			if (null != root_seq_base) {
				root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
			}
		}
		gachaDialogPanel.Dismiss();
	}

	/// <summary>
	/// Ticket, friendship-point and closed-gacha callbacks only restore the back sequence and
	/// dismiss the dialog, whichever button was pressed.
	/// </summary>
	private void OnClickButtonTicketShortage(int buttonId)
	{
		if (null != root_seq_base) {
			root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		gachaDialogPanel.Dismiss();
	}
	private void OnClickButtonFpShortage(int buttonId)
	{
		if (null != root_seq_base) {
			root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
		}
		gachaDialogPanel.Dismiss();
	}
	private void OnClickButtonAlreadyClosed(int buttonId)
	{
			if (null != root_seq_base) {
				root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
			}
		gachaDialogPanel.Dismiss();
	}

	/// <summary>
	/// Sends the draw request after checking fever, picks the gacha id, records limit bookkeeping,
	/// and hands the result to OnGachaFinishRare.
	/// </summary>
	private void DoGachaRare()
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();

		// 白ボール中に抽選開始で白ボール終わってたら中止する
		if (is_fever_at_do_gacha && !table_gacha.DailyGacha.IsFeverTime(gacha_data.gacha_id)) {
			// If fever was on when the dialog opened and has ended since, the draw is cancelled
			// and the screen reloads with forced communication.
			if (null != root_seq_base) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
				popup.GetComponent<ui_popup_message>().SetTitle("フィーバータイム終了");
				popup.GetComponent<ui_popup_message>().message.text = "フィーバータイムが終了しました。\n\nガチャを実行せずにプライベートガチャTOPへ戻ります。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
			// enable_gacha_button has not been cleared yet on this path, so nothing needs
			// restoring.
			return;
		}

		// Blocks further purchases until OnGachaFinishRare restores them or the screen changes.
		enable_gacha_button = false;
		// Primary draws use gacha_id; secondary draws use the primary data's additional_id.
		int currentGachaId = gacha_data.gacha_id;
		if(additional_do_gacha) {
			currentGachaId = gacha_data.additional_id;

			if (null != root_seq_base) {
				root_seq_base.SetColliderMask(true);
				// A secondary draw that uses the secondary's last play while the primary is
				// already spent records the primary gacha id.
				if (is_pre_lotting_over[1] && is_lotting_over[0]) {
					GachaTop.only_one_show_limit_count_gacha_id.Add(gacha_data.gacha_id);
				}
			}
		}
		else {
			if(null != root_seq_base) {
				root_seq_base.SetColliderMask(true);
				// A primary draw using its last play records the id, but in two-definition mode
				// only if the secondary is already spent.
				if( is_pre_count_over ) {
					if (IsSecondary) {
						if (is_lotting_over[1]) {
							GachaTop.only_one_show_limit_count_gacha_id.Add(gacha_data.gacha_id);
						}
					} else {
						GachaTop.only_one_show_limit_count_gacha_id.Add(gacha_data.gacha_id);
					}
				}
			}
		}
		// The draw is sent with interrupt flag 0.
		int interruptFlag = 0;
		// The callback is set before the request so the result cannot arrive unobserved.
		table_gacha.onGachaFinish = OnGachaFinishRare;
		table_gacha.StartGacha(currentGachaId, gacha_count, interruptFlag, is_fever_at_do_gacha);
	}

	/// <summary>
	/// Handles the draw result. Checks go in a fixed order: request status, then golden ball
	/// discount, premium pass and daily gacha errors, then the success flag. Only the first match
	/// is handled.
	/// </summary>
	void OnGachaFinishRare(bool _is_error)
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		// A request error shows "通信に失敗しました" and restores input and the collider mask.
		if (LdbGacha.ResultStatus.Error == table_gacha.Result_status) {
			if (null != root_seq_base) {
				root_seq_base.SetBackSequence(string.Empty);
			}
			gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
			gachaDialogPanel.SetCaptionText(5, gacha_name);
			gachaDialogPanel.SetContentsText(5, string.Format(
				"通信に失敗しました。\n時間をおいて再度お試しください。"
				));
			enable_gacha_button = true;

			if (null != root_seq_base) {
				root_seq_base.SetColliderMask(false);
			}
		}
		else if (LdbGacha.ResultStatus.TimeOut == table_gacha.Result_status) {
			// On a time-out, the text is chosen by comparing close_time with the device clock,
			// DateTime.Now: past close means "ended", otherwise "already reset".
			if (null != root_seq_base) {
				root_seq_base.SetBackSequence(string.Empty);
			}
			string strText = string.Empty;
			System.DateTime dtNow = System.DateTime.Now;
			if (System.DateTime.Parse(gacha_data.close_time).CompareTo(dtNow) < 0) {
				strText = "このガチャは\nすでに終了しています。";
			} else {
				strText = "このガチャは\nすでにリセットしています。";
			}
			gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
			gachaDialogPanel.SetCaptionText(5, gacha_name);
			gachaDialogPanel.SetContentsText(5, string.Format(
				strText
			));
			enable_gacha_button = true;

			if (null != root_seq_base) {
				root_seq_base.SetColliderMask(false);
			}
		}
		else if (LdbGacha.GB_DISCOUNT_ERROR.NONE != table_gacha.GbDiscountError) {
			// Discount pass errors (time-out, rate change, unknown) each show a message whose
			// button reloads the screen with forced communication.
			if (LdbGacha.GB_DISCOUNT_ERROR.TIME_OUT == table_gacha.GbDiscountError) {
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle(string.Format("{0}", gacha_name));
					popup.GetComponent<ui_popup_message>().message.text = "GB割引パスの残り時間が切れました。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				// Input is restored right away, though the popup button reloads the screen anyway.
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
			else if (LdbGacha.GB_DISCOUNT_ERROR.CHANGE_RATE == table_gacha.GbDiscountError) {
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle(string.Format("{0}", gacha_name));
					popup.GetComponent<ui_popup_message>().message.text = "GB割引パスの割引率が変更されました。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
			else if (LdbGacha.GB_DISCOUNT_ERROR.UNKNOWN_ERROR == table_gacha.GbDiscountError) {
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle(string.Format("{0}", gacha_name));
					popup.GetComponent<ui_popup_message>().message.text = "予期せぬエラーが発生したため、\nガチャが行われませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
		}
		else if (LdbGacha.PREMIUM_PASS_ERROR.NONE != table_gacha.PremiumPassError) {
			// A premium pass that expired during selection shows a warning and reloads the premium
			// info and header at once.
			if(LdbGacha.PREMIUM_PASS_ERROR.TIME_OUT == table_gacha.PremiumPassError) {
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle("警告");
					popup.GetComponent<ui_popup_message>().message.text = "ガチャ選択中にプレミアムパスの\n有効期限が切れた為、\nガチャをキャンセル致しました。";
					// Closing the premium warning reloads the gacha sequence through
					// OnPremiumMemberTimeOverPopupFinish.
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnPremiumMemberTimeOverPopupFinish;
					popup.GetComponent<ResizePopup>().SizeToFit();

					// ユーザ情報再取得
					LdbUser table_user = LDBManager.Instance.GetTable<LdbUser>();
					// Premium info is reset before the header refresh so the header shows the new
					// state.
					table_user.ResetUserPremiumInfo();
					Header.Instance.Refresh();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			} else if(LdbGacha.PREMIUM_PASS_ERROR.OTHER_ERROR == table_gacha.PremiumPassError) {
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle("警告");
					popup.GetComponent<ui_popup_message>().message.text = "予期せぬエラーが発生したため、\nガチャが行われませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnPremiumMemberTimeOverPopupFinish;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
		}
		else if (LdbGacha.DAILY_GACHA_ERROR.NONE != table_gacha.DailyGachaError)
		{
			// Daily gacha errors (time-out, fever end, unknown) show a message whose button
			// reloads with forced communication.
			if(LdbGacha.DAILY_GACHA_ERROR.TIME_OUT == table_gacha.DailyGachaError)
			{
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle(string.Format("{0}", gacha_name));
					popup.GetComponent<ui_popup_message>().message.text = "ガチャの期限を過ぎました。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
			else if(LdbGacha.DAILY_GACHA_ERROR.FEVER_TIME == table_gacha.DailyGachaError)
			{
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle("フィーバータイム終了");
					popup.GetComponent<ui_popup_message>().message.text = "フィーバータイムが終了しました。\n\nガチャを実行せずにプライベートガチャTOPへ戻ります。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
			else if(LdbGacha.DAILY_GACHA_ERROR.UNKNOWN_ERROR == table_gacha.DailyGachaError)
			{
				if (null != root_seq_base) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
					popup.GetComponent<ui_popup_message>().SetTitle(string.Format("{0}", gacha_name));
					popup.GetComponent<ui_popup_message>().message.text = "予期せぬエラーが発生したため、\nガチャが行われませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGachaWithForceComm;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				enable_gacha_button = true;
				if (null != root_seq_base) {
					root_seq_base.SetColliderMask(false);
				}
			}
		}
		else if (false == _is_error) {
			// Success: the present list is refreshed over the network and the draw effect starts;
			// input stays blocked while the effect plays.
			LdbPresent table_present = LDBManager.Instance.GetTable<LdbPresent>();
			table_present.GetNetworkPresentList();

			// The effect's finish event leads to the result screen.
			ShowGachaEffect();
		} else {
			// Failure without a specific error: currency and team info are refreshed and input is
			// restored without a message.
			table_gacha.RenewalGbAndTeamInfo();
			enable_gacha_button = true;

			if (null != root_seq_base) {
				root_seq_base.SetColliderMask(false);
			}
		}
	}

	/// <summary>
	/// Reloads the gacha sequence; the premium warning popups use it as their button action.
	/// </summary>
	private void OnPremiumMemberTimeOverPopupFinish()
	{
		SequenceManager.Instance.ChangeSequence("ui_gacha", true, false);
	}

	private void OnCloseErrorPopup_01()
	{
		enable_gacha_button = true;

		if (null != root_seq_base) {
			root_seq_base.SetColliderMask(false);
		}
	}

	/// <summary>
	/// Shows the draw effect on the effect root and hides the top's content panels behind it.
	/// </summary>
	void ShowGachaEffect()
	{
		print("ShowGachaEffect");

		// The effect is created once at z -10 with unit scale, then reused on later draws.
		if (gachaEffect == null) {
			gachaEffect = NGUITools.AddChild(centerAnchor, Resources.Load("Prefabs/UI_Parts/Gacha/GachaEffect") as GameObject);
			gachaEffect.SetActive(true);
			Vector3 pos = gachaEffect.transform.localPosition;
			pos.z = -10;
			gachaEffect.transform.localPosition = pos;

			Vector3 sc = gachaEffect.transform.localScale;
			sc.x = sc.y = sc.z = 1;
			gachaEffect.transform.localScale = sc;
		}

		gachaEffect.SetActive(true);
		// The finish handler is added with +=, and the callback leads to OnGachaEffectFinish.
		gachaEffect.GetComponent<GachaEffect>().onGachaEffectFinished += OnGachaEffectFinish;

		// A panel gacha (table_id other than -1) passes its items and probabilities to the effect.
		if (-1 != gacha_data.panel_gacha_info.table_id) {
			gachaEffect.GetComponent<GachaEffect>().Init(true, gacha_data.panel_gacha_info.items, gacha_data.panel_gacha_info.probabilities);
		} else {
			gachaEffect.GetComponent<GachaEffect>().Init(true);
		}

		// Content panels are hidden so only the effect shows.
		if (null != root_seq_base && null != root_seq_base.go_content_panels) {
			foreach (GameObject go_panel in root_seq_base.go_content_panels) {
				go_panel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the effect, refreshes gacha info from the server, and moves to the acquired-player
	/// screen.
	/// </summary>
	void OnGachaEffectFinish()
	{
		print("OnGachaEffectFinish");
		gachaEffect.SetActive(false);

		// 通信切替のため獲得に合わせて情報更新
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		// Gacha info is reloaded here, after the draw, so counts and prices are current when the
		// player comes back.
		table_gacha.NetworkGachaInfo();

		if (null != root_seq_base) {
			root_seq_base.ChangeSequence("ui_kakutoku_senshu_shosai", false, true);
		}
	}

	/// <summary>
	/// Opens the gacha information popup when no sequence change is running and input is enabled.
	/// </summary>
	void OnShowDetail()
	{
		// OnPopupOpen blocks input, and the popup's button calls OnPopupClose to undo it.
		if (null != root_seq_base && false == SequenceManager.Instance.IsChanging() && enable_gacha_button) {
			OnPopupOpen();
			//詳細
			SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_gacha_information", new Vector3(0, 0, -15), root_seq_base);
			// The popup is found by its clone name, so it must have been created by the call just
			// above under that name.
			ui_popup_gacha_information gacha_info = GameObject.Find("ui_popup_gacha_information(Clone)").GetComponent<ui_popup_gacha_information>();
			if (null != gacha_info) {
				gacha_info.Init(gacha_data, gacha_data.gacha_id);
				gacha_info.onTouchButton = () => {
					OnPopupClose();
				};
			}
		}
	}

	/// <summary>
	/// Fetches the daily probability table for the current club and nationality settings, then
	/// shows it or an error message.
	/// </summary>
	void OnShowDetailAndProbability()
	{
		if (null != root_seq_base && false == SequenceManager.Instance.IsChanging() && enable_gacha_button) {
			LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
			LdbGacha.DAILY_GACHA.INFO gacha_info = lg.DailyGacha.GetInfoFromGachaId(gacha_data.gacha_id);

			// Nothing happens when this gacha has no daily info.
			if (null != gacha_info) {
				OnPopupOpen();
				// A connecting popup is shown while the request runs and closed at the end of the
				// callback.
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), root_seq_base);
				// Club and nationality ids are copied from the info in order, for the request.
				int[] club_ids = new int[gacha_info.support_clubs.Length];
				for (int i = 0; i < club_ids.Length; ++i) {
					club_ids[i] = gacha_info.support_clubs[i].id;
				}
				int[] nationality_ids = new int[gacha_info.support_nationalities.Length];
				for (int i = 0; i < nationality_ids.Length; ++i) {
					nationality_ids[i] = gacha_info.support_nationalities[i].id;
				}
				// The callback receives 0 for success, 1 for a passed term, and other values for
				// other failures.
				lg.GetGachaDailyProbability(gacha_info.daily_gacha_id,
					nationality_ids,
					club_ids,
					(_error) => {
					// A success without probability data means no lineup update has been made yet,
					// and a message says so.
					if (0 == _error) {
						// Every branch of the callback wires the popup close back to OnPopupClose,
						// so input is restored.
						if(null != lg.daily_probability_detail.probability) {
						GameObject tmp_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_dailygacha_probability", new Vector3(0,0,-15), root_seq_base);
						if (null != tmp_popup) {
							ui_popup_dailygacha_probability DP = tmp_popup.GetComponent<ui_popup_dailygacha_probability>();
							if (null != DP) {
								DP.Init(root_seq_base, OnPopupClose, ui_popup_dailygacha_probability.Mode.GachaProb);
							}
						}
						} else {
							GameObject tmp_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
							tmp_popup.GetComponent<ui_popup_message>().SetTitle("エラー");
							tmp_popup.GetComponent<ui_popup_message>().message.text = "選手更新が行われていないため、\nガチャ提供割合情報を取得することができませんでした。";
							tmp_popup.GetComponent<ResizePopup>().SizeToFit();
							tmp_popup.GetComponent<ui_popup_message>().onClose = OnPopupClose;
						}
					} else {
						// Error 1 reports that the term has passed; any other code gets a generic
						// failure message.
						if (1 == _error) {
							GameObject tmp_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
							tmp_popup.GetComponent<ui_popup_message>().SetTitle("エラー");
							tmp_popup.GetComponent<ui_popup_message>().message.text = "ガチャ提供期間を過ぎています。";
							tmp_popup.GetComponent<ResizePopup>().SizeToFit();
							tmp_popup.GetComponent<ui_popup_message>().onClose = OnPopupClose;
						} else {
							GameObject tmp_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
							tmp_popup.GetComponent<ui_popup_message>().SetTitle("エラー");
							tmp_popup.GetComponent<ui_popup_message>().message.text = "ガチャ提供割合情報を取得することができませんでした。";
							tmp_popup.GetComponent<ResizePopup>().SizeToFit();
							tmp_popup.GetComponent<ui_popup_message>().onClose = OnPopupClose;
						}
					}
						// The connecting popup is closed last, whatever the result.
						if (null != popup) {
							popup.GetComponent<SeqPopup>().Close();
						}
				});
			}
		}
	}

	/// <summary>
	/// Decides whether this gacha can be bought now. It shows the explaining popup itself and
	/// returns false when not.
	/// </summary>
	bool IsOpen()
	{
		bool bOpen = false;

		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();

		// Only gachas with display set to 1 can open; other values return false without any popup.
		if (1 == gacha_data.display) {
			bOpen = true;

			// User and required premium ranks are read for the membership check.
			LdbUser.PREMIUM_MEMBERSHIP_INFO user_premium_membership_info = user_table.GetUserPremiumMemberShipInfo(true);
			LdbUser.PREMIUM_MEMBERSHIP_INFO need_premium_membership_info = user_table.GetPremiumMemberShipInfo(gacha_data.necessary_premium_member_rank);
			// A user without a premium pass is locked out of any gacha that needs a rank other
			// than 0; a user with one needs a rank at least the required one.
			if ((null == user_premium_membership_info && 0 != gacha_data.necessary_premium_member_rank) ||
				(null != user_premium_membership_info && user_premium_membership_info.rank < gacha_data.necessary_premium_member_rank)) {

				// The shop popup names the required rank from need_premium_membership_info.
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_goto_premiumpack_shop", new Vector3(0, 0, -15), root_seq_base);

				if (null != popup) {
					ui_popup_goto_premiumpack_shop pp = popup.GetComponent<ui_popup_goto_premiumpack_shop>();

					if (null != pp) {
						pp.Init( gacha_data.name, string.Format( "このガチャは{0}以上の\nランクのプレミアムパスを所持している\nプレイヤーの方のみが引けるガチャとなっております。\nこのガチャを引くには、購入所にて\nプレミアムパスを獲得する必要がございます。", need_premium_membership_info.name ), null, true, false );
					}
				}

				return false;
			}

			// A gacha the table reports as not open shows the closed dialog (5).
			if (false == table.IsOpen((LdbGacha.GachaId)gacha_data.gacha_id)) {
				if (gachaDialogPanel) {
					if (null != root_seq_base) {
						root_seq_base.SetBackSequence(string.Empty);
					}
					gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
					gachaDialogPanel.SetCaptionText(5, gacha_name);
					gachaDialogPanel.SetContentsText(5, string.Format(
						"このガチャは\nすでに終了しています。"
					));
				}

				return false;
			}
			else if (string.Empty != gacha_data.stepup_reset_date) {
				// ステップアップガチャのリセット
				LdbGacha ldbGacha = LDBManager.Instance.GetTable<LdbGacha>();

				// A step-up gacha with a configured reset time must pass LdbGacha.IsReset,
				// otherwise the already-reset dialog (5) is shown.
				if (false == ldbGacha.IsReset(gacha_data)) {
					if (gachaDialogPanel) {
						if (null != root_seq_base) {
							root_seq_base.SetBackSequence(string.Empty);
						}
						gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
						gachaDialogPanel.SetCaptionText(5, gacha_name);
						gachaDialogPanel.SetContentsText(5, string.Format(
							"このガチャは\nすでにリセットしています。"
						));
					}

					return false;
				}
			}
		}


		// True only when display is 1 and none of the checks above failed.
		return bOpen;
	}

	/// <summary>
	/// Dims every child sprite to half brightness and turns off the root's box collider, so the
	/// object stops taking touches.
	/// </summary>
	void Disabled(GameObject uib)
	{
		var sprites = uib.transform.GetComponentsInChildren<UISprite>();
		// Expects a BoxCollider on the root object.
		uib.GetComponent<BoxCollider>().enabled = false;
		foreach (UISprite sprite in sprites) {
			sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}
	}

	/// <summary>
	/// Dims every child sprite to half brightness and turns off the root's UIButton components. The
	/// collider stays on.
	/// </summary>
	void Grayout(GameObject uib)
	{
		var sprites = uib.transform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites) {
			sprite.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		}
		// Only UIButton components on the root are disabled; child buttons are left alone.
		var uibuttons = uib.transform.GetComponents<UIButton>();
		foreach (UIButton uibutton in uibuttons) {
			uibutton.enabled = false;
		}
	}

	/// <summary>
	/// Configures the buttons of one definition. Type 0 is the primary and 1 the secondary, used as
	/// the index into is_lotting_over.
	/// </summary>
	private void EnableGachaEffectiveButtonSecondary(LdbGacha.Gacha data, int type)
	{
		// A spent gacha shows only its X button and gets no currency buttons.
		if (CheckCountOver(type, data)) {
			return;
		}

		// Each setter activates at most one button, for its own fee type, and clears its
		// affordability flag when needed.
		SetUseTicketButton(data);
		SetUseGoldenballButton(data);
		SetUseCoinButton(data);
		SetUseMedalButton(data);
		SetUseRaremedalButton(data);
		SetUseFriendshipPointButton(data);

		// In the secondary pass, the last Secondary-priority button is moved 296 units left.
		if (true == additional_button_add && null != current_set_button) {
			Vector3 vecPos = current_set_button.transform.localPosition;
			vecPos.x += -296f;
			current_set_button.transform.localPosition = vecPos;
		}
		// The premium rank check runs for both definitions, and either one failing locks all
		// buttons.
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		LdbUser.PREMIUM_MEMBERSHIP_INFO user_premium_membership_info = lu.GetUserPremiumMemberShipInfo(true);
		// Same rank rule as IsOpen, but it only clears membership_gacha_ok and shows no popup.
		if ((null == user_premium_membership_info && 0 != data.necessary_premium_member_rank) ||
			(null != user_premium_membership_info && user_premium_membership_info.rank < data.necessary_premium_member_rank)) {
			membership_gacha_ok = false;
		}
	}

	/// <summary>
	/// Shows the ticket button and its price for this definition, choosing the fee slot by
	/// affordability.
	/// </summary>
	private void SetUseTicketButton(LdbGacha.Gacha data)
	{
		int gacha_consumption = 0; // ガチャ消費
		int gacha_count = 0;    // ガチャ回数
		int haveTicketNum = 0; // 所持数
		// With one fee slot, only a ticket fee in slot 1 counts.
		if (data.fee_type_2 == LdbGacha.GachaType.None) {
			if (data.fee_type == LdbGacha.GachaType.SpecialTicket) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;

				LdbUser table_user5 = LDBManager.Instance.GetTable<LdbUser>();
				haveTicketNum = table_user5.GetGachaTicketNum(data.ticket_param);
			}
		}
		else {
			// With two slots, a free golden ball second slot leaves the ticket button hidden.
			if (data.fee_type_2 == LdbGacha.GachaType.GoldenBall && data.fee_param_2 == 0) {
				// pass
			} 
			else if (CheckFeeCost(data) == false) {
				// If slot 1 is unaffordable, slot 2 is used. Example: slot 1 is 1 ticket with 0
				// held and slot 2 is golden ball, so no ticket button is shown.
				if (data.fee_type_2 == LdbGacha.GachaType.SpecialTicket) {
					gacha_consumption = data.fee_param_2;
					gacha_count = data.gacha_count_2;

					LdbUser table_user6 = LDBManager.Instance.GetTable<LdbUser>();
					haveTicketNum = table_user6.GetGachaTicketNum(data.ticket_param_2);
				}
			}
			else {
				if (data.fee_type == LdbGacha.GachaType.SpecialTicket) {
					gacha_consumption = data.fee_param;
					gacha_count = data.gacha_count;

					LdbUser table_user7 = LDBManager.Instance.GetTable<LdbUser>();
					haveTicketNum = table_user7.GetGachaTicketNum(data.ticket_param);
				}
			}
		}

		// No ticket fee was chosen (or its cost is 0), so nothing is shown.
		if (0 == gacha_consumption) {
			return;
		}

		GameObject tmp_button = null;
		GachaSetDispNum tmp_set_disp = null;
		GachaSetDispNum tmp_set_disp_common = null;
		UISprite tmp_sprite = null;

		// More than one pull selects the multi-pull button; Secondary priority selects the
		// Secondary widget set.
		if (1 < gacha_count) {
			// Secondary priority means this data's buttons go in the secondary row.
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button10Tk;
				tmp_set_disp = rareM_TK_disp_num;
				tmp_sprite = rareM_TK_ticket_name;

				tmp_set_disp_common = rareM_TK_count_disp_num;
			} else {
				tmp_button = button10TkSecondary;
				tmp_set_disp = rareM_TK_secondary_disp_num;
				tmp_sprite = rareM_TK_secondary_ticket_name;

				tmp_set_disp_common = rareM_TK_secondary_count_disp_num;
			}
		} else {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button1Tk;
				tmp_set_disp = rare1_TK_disp_num;
				tmp_sprite = rare1_TK_ticket_name;

				tmp_set_disp_common = null;
			} else {
				tmp_button = button1TkSecondary;
				tmp_set_disp = rare1_TK_secondary_disp_num;
				tmp_sprite = rare1_TK_secondary_ticket_name;

				tmp_set_disp_common = null;
			}
		}

		// A button without GachaAddUIButton is deactivated again and left unused.
		tmp_button.SetActive(true);
		GachaAddUIButton gaub = tmp_button.GetComponent<GachaAddUIButton>();
		// The check comes after activation, so a rejected button ends inactive.
		if (null == gaub) {
			tmp_button.SetActive(false);
			return;
		}

		if(null != tmp_set_disp && null != tmp_sprite) {
			// The ticket name sprite for these three gacha ids is entry 0; all other ids use entry
			// 1.
			if(data.gacha_id == 4 || data.gacha_id == 5200 || data.gacha_id == 3) {
				tmp_sprite.spriteName = ticket_name_sprite_name[0];
			}
			else {
				tmp_sprite.spriteName = ticket_name_sprite_name[1];
			}
			
			// Resizes the name sprite to its new sprite's native size.
			tmp_sprite.MakePixelPerfect();

			// Shows the ticket price and registers its digit sprites with the button.
			tmp_set_disp.SetNumber(gacha_consumption);
			tmp_set_disp.Centering();
			gaub.Add(tmp_set_disp.GetNumSprites());

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// Holdings below the shown price clear the matching affordability flag so Setting
			// grays the button.
			if (haveTicketNum < gacha_consumption) {
				if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
					use_ticket_secondary = false;
				} else {
					use_ticket = false;
				}
			}
		}

		// Only multi-pull buttons have a count widget.
		if (null != tmp_set_disp_common) {
			tmp_set_disp_common.SetNumber(gacha_count);
			tmp_set_disp_common.Centering();
			gaub.Add(tmp_set_disp_common.GetNumSprites());
		}

		// Secondary-priority data sets a flag and becomes the button
		// EnableGachaEffectiveButtonSecondary may shift.
		if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
			if (0 != gacha_count) {
				button10Tk_addtional_flag = true;
			} else {
				button1Tk_addtional_flag = true;
			}
			current_set_button = tmp_button;
		}
	}

	/// <summary>
	/// Shows the golden ball button, with a discount bubble or free text, choosing the fee slot by
	/// affordability.
	/// </summary>
	private void SetUseGoldenballButton(LdbGacha.Gacha data)
	{
		int gacha_consumption = 0; // ガチャ消費
		int gacha_count = 0;    // ガチャ回数
		int discount_gb = 0;  // 割引後ガチャ消費
		bool bParamSet = false;
		// With one slot, only a golden ball slot 1 is used. The discounted price is read only when
		// the discount rate is above 0.
		if (data.fee_type_2 == LdbGacha.GachaType.None) {
			if (data.fee_type == LdbGacha.GachaType.GoldenBall) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;

				if(0 < data.discount_gb_rate) {
					discount_gb = data.discounted_gb_1;
				}

				bParamSet = true;
			}
		}
		else if (CheckFeeCost(data) == false) {
			// If slot 1 is unaffordable, a golden ball slot 2 is used.
			if (data.fee_type_2 == LdbGacha.GachaType.GoldenBall) {
				gacha_consumption = data.fee_param_2;
				gacha_count = data.gacha_count_2;

				if(0 < data.discount_gb_rate) {
					discount_gb = data.discounted_gb_2;
				}

				bParamSet = true;
			}
		}
		else {
			// If slot 1 is affordable and is golden ball, slot 1 is used.
			if (data.fee_type == LdbGacha.GachaType.GoldenBall) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;

				if(0 < data.discount_gb_rate) {
					discount_gb = data.discounted_gb_1;
				}

				bParamSet = true;
			} else if (data.fee_type == LdbGacha.GachaType.SpecialTicket && data.fee_type_2 == LdbGacha.GachaType.GoldenBall && data.fee_param_2 == 0) {
				// A ticket slot 1 with a free golden ball slot 2 shows the free golden ball button
				// alongside the ticket one.
				gacha_consumption = data.fee_param_2;
				gacha_count = data.gacha_count_2;

				if(0 < data.discount_gb_rate) {
					discount_gb = data.discounted_gb_2;
				}

				bParamSet = true;
			}
		}

		// bParamSet tracks whether a slot was chosen, so a zero-cost slot still shows its free
		// button.
		if(false == bParamSet) {
			return;
		}

		GameObject tmp_button = null;
		GachaSetDispNum tmp_set_disp = null;
		GachaSetDispNum tmp_set_disp_common = null;

		// The button and widgets are picked as in the other setters: multi-pull when the count is
		// above 1, the Secondary set for Secondary priority.
		if (1 < gacha_count) {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button10Gb;
				tmp_set_disp = rareM_GB_disp_num;

				tmp_set_disp_common = rareM_GB_count_disp_num;
			} else {
				tmp_button = button10GbSecondary;
				tmp_set_disp = rareM_GB_secondary_disp_num;

				tmp_set_disp_common = rareM_GB_secondary_count_disp_num;
			}
		} else {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button1Gb;
				tmp_set_disp = rare1_GB_disp_num;

				tmp_set_disp_common = null;
			} else {
				tmp_button = button1GbSecondary;
				tmp_set_disp = rare1_GB_secondary_disp_num;

				tmp_set_disp_common = null;
			}
		}

		// A button without GachaAddUIButton is deactivated and skipped.
		tmp_button.SetActive(true);
		GachaAddUIButton gaub = tmp_button.GetComponent<GachaAddUIButton>();
		if (null == gaub) {
			tmp_button.SetActive(false);
			return;
		}
		
		// Set when the discount bubble is added; it switches the number sprite prefix below.
		bool bDiscount = false;

		if (null != tmp_button) {
			// The Free text is hidden first and shown again only for a zero cost.
			UnityEngine.Transform t = tmp_button.transform.Find("TextUpper/Free");
			if (null != t) {
				t.gameObject.SetActive(false);
			}

			// 割引可能か
			if(0 < data.discount_gb_rate
			   && discount_gb < gacha_consumption
			   && 0 < discount_gb
			   && 0 < gacha_consumption) {
				// The discount bubble is added only when a rate exists and the discounted price is
				// above 0 and below the full price. Example: 300 with discounted 240 qualifies; 0
				// or 300 does not.
				UnityEngine.Transform tDiscountRoot = tmp_button.transform.Find("DiscountRoot");
				if(null != tDiscountRoot) {
					// The bubble prefab is added under the button's DiscountRoot child.
					GameObject goDiscount = NGUITools.AddChild(tDiscountRoot.gameObject, Resources.Load("Prefabs/UI_Parts/Gacha/GbDiscountFukidashi") as GameObject);
					if(null != goDiscount) {
						GachaDiscountFukidashiController tGDF = goDiscount.GetComponent<GachaDiscountFukidashiController>();
						// The bubble is given both the discounted and the full price.
						tGDF.SetCount(discount_gb, gacha_consumption);

						gaub.Add(goDiscount.GetComponentsInChildren<UISprite>());

						// Its sprites are registered with the button, and the discounted number
						// style is used below.
						bDiscount = true;
					}
				}
			}
			else if(0 == gacha_consumption) {
				// For a zero cost, Free is shown and registered, and Pay is hidden.
				if(null != t) {
					t.gameObject.SetActive(true);
					gaub.Add(t.gameObject.GetComponentsInChildren<UISprite>());
				}

				UnityEngine.Transform tPay = tmp_button.transform.Find("TextUpper/Pay");
				if(null != tPay) {
					tPay.gameObject.SetActive(false);
				}

				// Dropping the number widget skips the price and the affordability check for a
				// free pull.
				tmp_set_disp = null;
			}
		}

		// The affordability check and the price digits, skipped for free pulls.
		if (null != tmp_set_disp) {
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

			bool bGbShortage = false;

			// The discounted price is the threshold when there is one. Example: price 300,
			// discounted 240, holding 250 is not short.
			if(0 < discount_gb) {
				if(lu.Golden_ball < discount_gb) {
					bGbShortage = true;
				}
			}
			else {
				if(lu.Golden_ball < gacha_consumption) {
					bGbShortage = true;
				}
			}

			// A shortage clears the primary or secondary golden ball flag, by priority.
			if (true == bGbShortage) {
				if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
					use_gb = false;
				} else {
					use_gb_secondary = false;
				}
			}

			// The full price is always the number shown; a discount only changes the sprite
			// prefix.
			tmp_set_disp.SetNumber(gacha_consumption, bDiscount ? "gacha_btn_text_gb-num_g_" : "gacha_btn_text_gb-num_");
			tmp_set_disp.Centering();
			gaub.Add(tmp_set_disp.GetNumSprites());
		}

		// The multi-pull button also shows the pull count.
		if (null != tmp_set_disp_common) {
			tmp_set_disp_common.SetNumber(gacha_count);
			tmp_set_disp_common.Centering();
			gaub.Add(tmp_set_disp_common.GetNumSprites());
		}

		// Secondary-priority data sets the flag and becomes the button to shift.
		if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
			if (0 != gacha_count) {
				button10Gb_addtional_flag = true;
			} else {
				button1Gb_addtional_flag = true;
			}
			current_set_button = tmp_button;
		}
	}

	/// <summary>
	/// Shows the coin button and price. The slot rules are the same as in the other setters, and
	/// the pull count defaults to 1.
	/// </summary>
	private void SetUseCoinButton(LdbGacha.Gacha data)
	{
		int gacha_consumption = 0; // ガチャ消費
		// A default of 1 keeps the single-pull button when the chosen slot leaves the count unset.
		int gacha_count = 1;    // ガチャ回数
		// Slot choice: a single slot uses slot 1; with two slots, slot 2 when slot 1 is
		// unaffordable, otherwise slot 1.
		if (data.fee_type_2 == LdbGacha.GachaType.None) {
			if (data.fee_type == LdbGacha.GachaType.Coin) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		} 
		else if (CheckFeeCost(data) == false) {
			if (data.fee_type_2 == LdbGacha.GachaType.Coin) {
				gacha_consumption = data.fee_param_2;
				gacha_count = data.gacha_count_2;
			}
		} else {
			if (data.fee_type == LdbGacha.GachaType.Coin) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		}

		// A cost of 0 here means no coin fee was chosen, so nothing is shown.
		if (0 == gacha_consumption) {
			return;
		}

		GameObject tmp_button = null;
		GachaSetDispNum tmp_set_disp = null;
		GachaSetDispNum tmp_set_disp_common = null;

		// Multi- or single-pull widgets, primary or secondary set by priority.
		if (1 < gacha_count) {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button10Cn;
				tmp_set_disp = rareM_CN_disp_num;

				tmp_set_disp_common = rareM_CN_count_disp_num;
			} else {
				tmp_button = button10CnSecondary;
				tmp_set_disp = rareM_CN_secondary_disp_num;

				tmp_set_disp_common = rareM_CN_secondary_count_disp_num;
			}
		} else {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button1Cn;
				tmp_set_disp = rare1_CN_disp_num;

				tmp_set_disp_common = null;
			} else {
				tmp_button = button1CnSecondary;
				tmp_set_disp = rare1_CN_secondary_disp_num;

				tmp_set_disp_common = null;
			}
		}

		// A button without GachaAddUIButton is deactivated and skipped.
		tmp_button.SetActive(true);
		GachaAddUIButton gaub = tmp_button.GetComponent<GachaAddUIButton>();
		if (null == gaub) {
			tmp_button.SetActive(false);
			return;
		}

		if (null != tmp_set_disp) {
			tmp_set_disp.SetNumber(gacha_consumption);
			tmp_set_disp.Centering();
			gaub.Add(tmp_set_disp.GetNumSprites());

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// Compares with the coin amount LdbUser reports for display.
			if (lu.GetDispMoney() < gacha_consumption) {
				if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
					use_coin_secondary = false;
				} else {
					use_coin = false;
				}
			}
		}

		if (null != tmp_set_disp_common) {
			tmp_set_disp_common.SetNumber(gacha_count);
			tmp_set_disp_common.Centering();
			gaub.Add(tmp_set_disp_common.GetNumSprites());
		}

		// The Secondary-priority flag uses the pull count to choose the multi or single flag.
		if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
			if (1 < gacha_count) { 
				button10Cn_addtional_flag = true;
			} else {
				button1Cn_addtional_flag = true;
			}
			current_set_button = tmp_button;
		}
	}

	/// <summary>
	/// Medal counterpart of SetUseCoinButton: same slot choice, widget choice and flag handling.
	/// </summary>
	private void SetUseMedalButton(LdbGacha.Gacha data)
	{
		int gacha_consumption = 0; // ガチャ消費
		int gacha_count = 1;    // ガチャ回数
		if (data.fee_type_2 == LdbGacha.GachaType.None) {
			if (data.fee_type == LdbGacha.GachaType.Medal) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		} 
		else if (CheckFeeCost(data) == false) {
			if (data.fee_type_2 == LdbGacha.GachaType.Medal) {
				gacha_consumption = data.fee_param_2;
				gacha_count = data.gacha_count_2;
			}
		} else {
			if (data.fee_type == LdbGacha.GachaType.Medal) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		}

		if (0 == gacha_consumption) {
			return;
		}

		GameObject tmp_button = null;
		GachaSetDispNum tmp_set_disp = null;
		GachaSetDispNum tmp_set_disp_common = null;

		if (1 < gacha_count) {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button10Md;
				tmp_set_disp = rareM_MD_disp_num;

				tmp_set_disp_common = rareM_MD_count_disp_num;
			} else {
				tmp_button = button10MdSecondary;
				tmp_set_disp = rareM_MD_secondary_disp_num;

				tmp_set_disp_common = rareM_MD_secondary_count_disp_num;
			}
		} else {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button1Md;
				tmp_set_disp = rare1_MD_disp_num;

				tmp_set_disp_common = null;
			} else {
				tmp_button = button1MdSecondary;
				tmp_set_disp = rare1_MD_secondary_disp_num;

				tmp_set_disp_common = null;
			}
		}

		tmp_button.SetActive(true);
		GachaAddUIButton gaub = tmp_button.GetComponent<GachaAddUIButton>();
		if (null == gaub) {
			tmp_button.SetActive(false);
			return;
		}

		if (null != tmp_set_disp) {
			tmp_set_disp.SetNumber(gacha_consumption);
			tmp_set_disp.Centering();
			gaub.Add(tmp_set_disp.GetNumSprites());

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// Medal holdings come from GetDispMedal.
			if (lu.GetDispMedal() < gacha_consumption) {
				if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
					use_medal_secondary = false;
				} else {
					use_medal = false;
				}
			}
		}

		if (null != tmp_set_disp_common) {
			tmp_set_disp_common.SetNumber(gacha_count);
			tmp_set_disp_common.Centering();
			gaub.Add(tmp_set_disp_common.GetNumSprites());
		}

		if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
			if (1 < gacha_count) {
				button10Md_addtional_flag = true;
			} else {
				button1Md_addtional_flag = true;
			}
			current_set_button = tmp_button;
		}
	}

	/// <summary>
	/// Rare medal counterpart of SetUseCoinButton.
	/// </summary>
	private void SetUseRaremedalButton(LdbGacha.Gacha data)
	{
		int gacha_consumption = 0; // ガチャ消費
		int gacha_count = 1;    // ガチャ回数
		if (data.fee_type_2 == LdbGacha.GachaType.None) {
			if (data.fee_type == LdbGacha.GachaType.RareMedal) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		} 
		else if (CheckFeeCost(data) == false) {
			if (data.fee_type_2 == LdbGacha.GachaType.RareMedal) {
				gacha_consumption = data.fee_param_2;
				gacha_count = data.gacha_count_2;
			}
		} else {
			if (data.fee_type == LdbGacha.GachaType.RareMedal) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		}

		if (0 == gacha_consumption) {
			return;
		}

		GameObject tmp_button = null;
		GachaSetDispNum tmp_set_disp = null;
		GachaSetDispNum tmp_set_disp_common = null;

		if (1 < gacha_count) {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button10Rm;
				tmp_set_disp = rareM_RM_disp_num;

				tmp_set_disp_common = rareM_RM_count_disp_num;
			} else {
				tmp_button = button10RmSecondary;
				tmp_set_disp = rareM_RM_secondary_disp_num;

				tmp_set_disp_common = rareM_RM_secondary_count_disp_num;
			}
		} else {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button1Rm;
				tmp_set_disp = rare1_RM_disp_num;

				tmp_set_disp_common = null;
			} else {
				tmp_button = button1RmSecondary;
				tmp_set_disp = rare1_RM_secondary_disp_num;

				tmp_set_disp_common = null;
			}
		}

		tmp_button.SetActive(true);
		GachaAddUIButton gaub = tmp_button.GetComponent<GachaAddUIButton>();
		if (null == gaub) {
			tmp_button.SetActive(false);
			return;
		}

		if (null != tmp_set_disp) {
			tmp_set_disp.SetNumber(gacha_consumption);
			tmp_set_disp.Centering();
			gaub.Add(tmp_set_disp.GetNumSprites());

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// Rare medal holdings come from GetDispRereMedal.
			if (lu.GetDispRereMedal() < gacha_consumption) {
				if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
					use_raremedal_secondary = false;
				} else {
					use_raremedal = false;
				}
			}
		}

		if (null != tmp_set_disp_common) {
			tmp_set_disp_common.SetNumber(gacha_count);
			tmp_set_disp_common.Centering();
			gaub.Add(tmp_set_disp_common.GetNumSprites());
		}

		if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
			if (1 < gacha_count) {
				button10Rm_addtional_flag = true;
			} else {
				button1Rm_addtional_flag = true;
			}
			current_set_button = tmp_button;
		}
	}


	/// <summary>
	/// Friendship-point counterpart of SetUseCoinButton.
	/// </summary>
	private void SetUseFriendshipPointButton(LdbGacha.Gacha data)
	{
		int gacha_consumption = 0; // ガチャ消費
		int gacha_count = 1;    // ガチャ回数
		if (data.fee_type_2 == LdbGacha.GachaType.None) {
			if (data.fee_type == LdbGacha.GachaType.FriendshipPoint) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		} 
		else if (CheckFeeCost(data) == false) {
			if (data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
				gacha_consumption = data.fee_param_2;
				gacha_count = data.gacha_count_2;
			}
		} else {
			if (data.fee_type == LdbGacha.GachaType.FriendshipPoint) {
				gacha_consumption = data.fee_param;
				gacha_count = data.gacha_count;
			}
		}

		if (0 == gacha_consumption) {
			return;
		}

		GameObject tmp_button = null;
		GachaSetDispNum tmp_set_disp = null;
		GachaSetDispNum tmp_set_disp_common = null;

		if (1 < gacha_count) {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button10Fp;
				tmp_set_disp = rareM_FP_disp_num;

				tmp_set_disp_common = rareM_FP_count_disp_num;
			} else {
				tmp_button = button10FpSecondary;
				tmp_set_disp = rareM_FP_secondary_disp_num;

				tmp_set_disp_common = rareM_FP_secondary_count_disp_num;
			}
		} else {
			if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
				tmp_button = button1Fp;
				tmp_set_disp = rare1_FP_disp_num;

				tmp_set_disp_common = null;
			} else {
				tmp_button = button1FpSecondary;
				tmp_set_disp = rare1_FP_secondary_disp_num;

				tmp_set_disp_common = null;
			}
		}

		tmp_button.SetActive(true);
		GachaAddUIButton gaub = tmp_button.GetComponent<GachaAddUIButton>();
		if (null == gaub) {
			tmp_button.SetActive(false);
			return;
		}

		if (null != tmp_set_disp) {
			tmp_set_disp.SetNumber(gacha_consumption);
			tmp_set_disp.Centering();
			gaub.Add(tmp_set_disp.GetNumSprites());

			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// Holdings come from GetDispFriendPoint, while CheckFeeCost reads Friendship_point.
			if (lu.GetDispFriendPoint() < gacha_consumption) {
				if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
					use_fp_secondary = false;
				} else {
					use_fp = false;
				}
			}
		}

		if (null != tmp_set_disp_common) {
			tmp_set_disp_common.SetNumber(gacha_count);
			tmp_set_disp_common.Centering();
			gaub.Add(tmp_set_disp_common.GetNumSprites());
		}

		if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
			if (1 < gacha_count) {
				button10Fp_addtional_flag = true;
			} else {
				button1Fp_addtional_flag = true;
			}
			current_set_button = tmp_button;
		}
	}

	/// <summary>
	/// Returns true when the given definition has no plays left, after swapping in the X button for
	/// the current pass.
	/// </summary>
	private bool CheckCountOver(int current, LdbGacha.Gacha data)
	{
		// current indexes is_lotting_over: 0 for the primary pass and 1 for the secondary.
		if (is_lotting_over[current]) {
			// The primary pass toggles buttonX and button_FP_X; the secondary pass toggles
			// buttonX2 and button_FP_X2.
			if (false == additional_button_add) {
				// The friendship-point X variant is chosen from the primary definition's fee types
				// in both passes.
				if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
					if (null != button_FP_X) {
						button_FP_X.SetActive(true);
					}
					if (null != buttonX) {
						buttonX.SetActive(false);
					}
				} else {
					if (null != button_FP_X) {
						button_FP_X.SetActive(false);
					}
					if (null != buttonX) {
						buttonX.SetActive(true);
					}
				}
			} else {
				if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
					if (null != button_FP_X2) {
						button_FP_X2.SetActive(true);
					}
					if (null != buttonX2) {
						buttonX2.SetActive(false);
					}
				} else {
					if (null != button_FP_X2) {
						button_FP_X2.SetActive(false);
					}
					if (null != buttonX2) {
						buttonX2.SetActive(true);
					}
				}
			}
			// The caller skips the currency setters, so a spent gacha shows no purchase buttons.
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tells whether the user can pay fee slot 1 of the data; the setters use it to fall back to
	/// slot 2.
	/// </summary>
	private bool CheckFeeCost(LdbGacha.Gacha data)
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		
		// Ticket fees are compared with the count of the ticket type that slot 1 names.
		if (data.fee_type == LdbGacha.GachaType.SpecialTicket) {
			if (lu.GetGachaTicketNum(data.ticket_param) < data.fee_param) {
				return false;
			}
		}
		if (data.fee_type == LdbGacha.GachaType.GoldenBall) {
			// With a discount rate, the discounted price is the threshold, else the full price.
			if(0 < data.discount_gb_rate) {
				if(lu.Golden_ball < data.discounted_gb_1) {
					return false;
				}
			}
			else {
				if (lu.Golden_ball < data.fee_param) {
					return false;
				}
			}
		}
		if( data.fee_type == LdbGacha.GachaType.Coin) {
			if (lu.GetDispMoney() < data.fee_param) {
				return false;
			}
		}
		if (data.fee_type == LdbGacha.GachaType.Medal) {
			if (lu.GetDispMedal() < data.fee_param) {
				return false;
			}
		}
		if (data.fee_type == LdbGacha.GachaType.RareMedal) {
			if (lu.GetDispRereMedal() < data.fee_param) {
				return false;
			}
		}
		if (data.fee_type == LdbGacha.GachaType.FriendshipPoint) {
			if (lu.Friendship_point < data.fee_param) {
				return false;
			}
		}
		// Reaching this line means slot 1 is affordable, or its fee type has no check here.
		return true;
	}  


	/// <summary>
	/// Opens a detail popup for a lineup player at z -30 under the parent sequence. Skill-4 popup
	/// for players ModelManager.IsMisanga accepts, awake detail for the others.
	/// </summary>
	public void Awake_Open_Max_Level_Player_Detail(int player_mst_id)
	{
		// The parent sequence is found by walking up the hierarchy, and nothing opens during a
		// sequence change.
		SeqBase seq_base = NGUITools.FindInParents<SeqBase>(gameObject);
		if (null != seq_base && false == SequenceManager.Instance.IsChanging()) {
			PlayerMasterAsset UserPlayerMasterData = PlayerMasterManager.Instance.Get (player_mst_id);
			
			// Players for which ModelManager.IsExMisanga is true open no popup here.
			if (ModelManager.IsMisanga (UserPlayerMasterData)) {
				// Only non-ex misanga players get the skill-4 popup.
				if(!ModelManager.IsExMisanga(UserPlayerMasterData))
				{
					GameObject skillDetailPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, -30), seq_base);
					seq_skill4_detail_popup seq_skill4_detail = skillDetailPopup.GetComponent<seq_skill4_detail_popup> ();	
					seq_skill4_detail.Init (player_mst_id, -30, true);
				}
			}else{
				// All other players open the awake detail popup.
				GameObject playerDetailPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_awake_player_detail", new Vector3(0, 0, -30), seq_base);
				seq_player_awake_detail_popup seq_player_detail = playerDetailPopup.GetComponent<seq_player_awake_detail_popup>();
				seq_player_detail.Init (player_mst_id);
			}
		}
	}

	/// <summary>
	/// Opens the max-level detail for a lineup player, placed 30 units in front of this entry's
	/// local z.
	/// </summary>
	public void Open_Max_Level_Player_Detail(int player_mst_id)
	{
		SeqBase seq_base = NGUITools.FindInParents<SeqBase>(gameObject);
		if (null != seq_base && false == SequenceManager.Instance.IsChanging()) {
			PlayerMasterAsset UserPlayerMasterData = PlayerMasterManager.Instance.Get (player_mst_id);
			
			if (ModelManager.IsMisanga (UserPlayerMasterData)) {
				if(!ModelManager.IsExMisanga(UserPlayerMasterData))
				{
				// Misanga players that are not ex get the skill-4 popup.
				GameObject skillDetailPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, gameObject.transform.localPosition.z-30), seq_base);
				seq_skill4_detail_popup seq_skill4_detail = skillDetailPopup.GetComponent<seq_skill4_detail_popup> ();	
				seq_skill4_detail.Init (player_mst_id, gameObject.transform.localPosition.z-30, true);
				}
			}else{

				GameObject playerDetailPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, gameObject.transform.localPosition.z-30), seq_base);

				// Builds the detail parameters from master data at maximum level.
				seq_player_detail_popup.PARAM param = default(seq_player_detail_popup.PARAM);

				param.master_id = player_mst_id;
				// Level comes from level_max, skill levels 1 and 2 are fixed at 1, and the stats
				// come from the master's p2_* values.
				param.level = UserPlayerMasterData.level_max;
				param.skill_lv_1 = 1;
				param.skill_lv_2 = 1;

				param.param_current.shoot = UserPlayerMasterData.p2_shoot;
				param.param_current.dribble = UserPlayerMasterData.p2_dribble;
				param.param_current.pass = UserPlayerMasterData.p2_pass;
				param.param_current.tackle = UserPlayerMasterData.p2_tackle;
				param.param_current.passcut = UserPlayerMasterData.p2_passcut;
				param.param_current.saving = UserPlayerMasterData.p2_saving;
				param.param_current.highball = UserPlayerMasterData.p2_highball;
				param.param_current.pksave = UserPlayerMasterData.p2_pksave;
				param.param_current.feed = UserPlayerMasterData.p2_feed;
				param.param_current.response = UserPlayerMasterData.p2_response;
				param.param_current.speed = UserPlayerMasterData.p2_speed;
				param.param_current.power = UserPlayerMasterData.p2_power;
				param.param_current.stamina = UserPlayerMasterData.p2_stamina;
				param.param_current.offense = UserPlayerMasterData.p2_offense;
				param.param_current.defence = UserPlayerMasterData.p2_defence;
				// Empty arrays and -1 ids mean the popup gets no study bonus, no extra skills and
				// no team colours.
				param.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
				param.skill_id_1 = -1;
				param.skill_id_2 = -1;
				param.skill_id_3 = -1;
				param.skill_lv_3 = -1;
				param.skill_id_4 = -1;
				param.skill_lv_4 = 1;
				param.skill_coach = -1;
				param.team_color = new LdbMyPlayer.TeamColor[0];

				// Cost-up shows the master's maximum with no bonus.
				param.param_current.costup = UserPlayerMasterData.cost_up_max;
				param.param_bonus.costup = 0;

				// A one-button popup that uses this entry's z minus 30.
				playerDetailPopup.GetComponent<seq_player_detail_popup> ().Init (
					param, 
					UI_PDP_ButtonsController.MODE.ONE_BUTTON, 
					gameObject.transform.localPosition.z-30, 
					null,
					string.Empty, 
					false,
					-1,
					-1,
					-1,
					-1, true);
			}
		}
	}

	/// <summary>
	/// Opens the lineup settings popup from the update button when input is enabled.
	/// </summary>
	private void TouchUpdatePlayerButton()
	{
		if ( null != root_seq_base &&
			false == SequenceManager.Instance.IsChanging() &&
			enable_gacha_button )
		{
			LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();

			// Works only for gachas that have a daily info entry.
			int info_index = lg.DailyGacha.GetInfoIndexFromGachaId(gacha_data.gacha_id);

			// OnPopupOpen blocks input before the popup opens; OnCompleteLineupUpdate releases it.
			if ( 0 <= info_index )
			{
				OnPopupOpen();

				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_dailygacha_settings", new Vector3( 0, 0, -15 ), root_seq_base );
				ui_popup_dailygacha_settings pp_dgs = popup.GetComponent<ui_popup_dailygacha_settings>();

				if ( null != pp_dgs )
				{
					// The popup is owned by the nearest parent sequence.
					SeqBase parent_seq = gameObject.GetComponentInParent<SeqBase>();
					// The callbacks refresh the labels, rebuild the lineup and handle the result
					// code.
					pp_dgs.Init(false, info_index, SetSettingNationalitiesAndClubs, UpdateLineupPlayers, OnCompleteLineupUpdate, parent_seq, false);
				}
			}
		}
	}

	/// <summary>
	/// Opens the get-player confirmation, or a not-enough message when the gauge is below one
	/// player's worth.
	/// </summary>
	private void TouchGetButton()
	{
		if ( null != root_seq_base &&
			false == SequenceManager.Instance.IsChanging() &&
			enable_gacha_button )
		{

			LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
			// Each 100 of gauge is one player. Example: 349.5 gives 3.
			var count = System.Convert.ToInt32(System.Math.Floor(lg.DailyGacha.scout_gauge_value / 100.0));

			OnPopupOpen();

			// Below 100 the gauge is short. The message's close releases input through
			// OnPopupClose.
			if (count <= 0 )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), root_seq_base);
				popup.GetComponent<ui_popup_message>().SetTitle("確定ガチャ");
				popup.GetComponent<ui_popup_message>().message.text = "PGゲージが足りません！";
				popup.GetComponent<ResizePopup>().SizeToFit();
				popup.GetComponent<ui_popup_message>().onClose = OnPopupClose;
			} else {

				// The yes/no popup shows the gauge to one decimal and the player count.
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -15), root_seq_base);

				ui_popup_message_yesno msgPopup = popup.GetComponent<ui_popup_message_yesno>();
				msgPopup.SetTitle("確定ガチャ");
				msgPopup.SetMessage(string.Format("現在のPGゲージ量：[FFFF00]{0}％[-]\n獲得できる選手数：[FFFF00]{1}名[-]\n\nPGボールを消費して\n確定ガチャを回しますか？", lg.DailyGacha.scout_gauge_value.ToString("F1"), count) );
				popup.GetComponent<ResizePopup>().SizeToFit();
				// The yes button calls OnYesGetPlayer by name on this object, so renaming that
				// method breaks the link silently.
				msgPopup.target = this.gameObject;
				msgPopup.yesFunctionName = "OnYesGetPlayer";
				// Input is released when the popup finishes, whatever the answer.
				msgPopup.SetOnFinished( ( ui_popup_message_yesno.RESULT r ) => 
				                       {
					OnPopupClose();
				} );
			}
		}	
	}

	/// <summary>
	/// Sends the get-player request after a yes. Input is blocked first and the lineup term is
	/// checked again.
	/// </summary>
	private void OnYesGetPlayer()
	{
		if ( null != root_seq_base &&
			false == SequenceManager.Instance.IsChanging() )
		{
			// Clears the back sequence and blocks input until the result arrives or the screen
			// changes.
			root_seq_base.SetBackSequence( string.Empty );
			enable_gacha_button = false;
			root_seq_base.SetColliderMask( true );

			// If the term ended while the popup was open, the update prompt is shown instead.
			if ( CheckDailyLineupTermOver() )
			{
				StartLineupAutoUpdate();
			}
			else
			{
				LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();

				LdbGacha.DAILY_GACHA.INFO daily_info = lg.DailyGacha.GetInfoFromGachaId( gacha_data.gacha_id );

				if ( null != daily_info )
				{
					// Requests the players with -1 as the second argument; the result goes to
					// OnFinishedGetDailyPlayers.
					lg.GetGachaDailyGetPLayer( daily_info.daily_gacha_id, -1, OnFinishedGetDailyPlayers );
				}
			}
		}
	}

	/// <summary>
	/// Handles the get-player result: 1 is an expired term, -1 an unexpected error, and any other
	/// code is success.
	/// </summary>
	private void OnFinishedGetDailyPlayers( int error )
	{
		// Both error popups reload the gacha screen when closed, and input is not released before
		// that.
		if ( 1 == error )
		{
			if ( null != root_seq_base )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -15 ), root_seq_base );
				popup.GetComponent<ui_popup_message>().SetTitle("警告");
				popup.GetComponent<ui_popup_message>().message.text = "有効期限が切れました。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGacha;
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
		else if ( -1 == error )
		{
			// An unexpected error also reloads the screen.
			if ( null != root_seq_base )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -15 ), root_seq_base );
				popup.GetComponent<ui_popup_message>().SetTitle("警告");
				popup.GetComponent<ui_popup_message>().message.text = "予期せぬエラーが発生しました。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = RefreshGacha;
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
		else
		{
			// Success plays the daily effect with the drawn players.
			ShowGachaEffectDaily();
		}
	}

	/// <summary>
	/// Asks the daily gacha table whether this gacha's lineup term has ended; purchase and
	/// get-player paths check it first.
	/// </summary>
	private bool CheckDailyLineupTermOver()
	{
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();

		return lg.DailyGacha.IsLineupTermOver( gacha_data.gacha_id );
	}

	/// <summary>
	/// Reloads the gacha sequence.
	/// </summary>
	private void RefreshGacha()
	{
		SequenceManager.Instance.ChangeSequence( "ui_gacha", true, false );
	}

	/// <summary>
	/// Sets a GachaTop static flag before the reload, so the next load fetches data from the
	/// server.
	/// </summary>
	private void RefreshGachaWithForceComm()
	{
		// The flag is set first because RefreshGacha changes sequence at once.
		GachaTop.force_gacha_communication = true;
		RefreshGacha();
	}

	/// <summary>
	/// Reloads on the daily tab with no gacha id to restore, and forces communication.
	/// </summary>
	private void RefreshGachaWithForceCommAndOpenDailyTab()
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		// Clears the stored tab state before the restore target is set.
		table_gacha.ResetGachaDoTab();

		// -1 restores no single gacha, only the daily tab.
		table_gacha.RestoreGachaId = -1;
		table_gacha.RestoreGachaTab = LdbGacha.TabType.Daily;

		RefreshGachaWithForceComm();
	}

	/// <summary>
	/// The click wrappers use this to ignore purchases until tutorial 3 is done.
	/// </summary>
	private bool CheckTutorial3Finished()
	{
		LdbTutorial table_tutorial =  LDBManager.Instance.GetTable<LdbTutorial>();
		return table_tutorial.GetGuideFlag(LdbTutorial.GuideMode.DailyGachaTutorial3);
	}

	/// <summary>
	/// Roots for the lineup rows and the pick-up icons, both rebuilt from scratch.
	/// </summary>
	[SerializeField] private GameObject LineupPlayersRoot, IconsRoot;
	[SerializeField] private Transform GaugeSprite;
	/// <summary>
	/// NextLineupDateLabel is written every frame and PlayerGetButtonLabel in Setting.
	/// </summary>
	[SerializeField] private UILabel GaugeLabel, NextLineupDateLabel, PlayerGetButtonLabel;

	/// <summary>
	/// Enabled in Setting when the gauge reaches 100.
	/// </summary>
	[SerializeField] private SwitchableButton PlayerGetButton;
	[SerializeField] private GameObject PlayerGetButtonCollider;

	/// <summary>
	/// Club and nationality labels filled by index from the daily gacha settings.
	/// </summary>
	[SerializeField] private UILabel[] SelectClubLabels, SelectNationLabels;

	/// <summary>
	/// Daily effect instance, destroyed and rebuilt on each use.
	/// </summary>
	private GameObject go_eff_daily;
	/// <summary>
	/// Fever sprite on the footer gacha button, found in OnEnable and shown again in OnDisable.
	/// </summary>
	private GameObject foot_fev;

	/// <summary>
	/// Plays the get-player effect using the lineup and the server's chosen players.
	/// </summary>
	void ShowGachaEffectDaily()
	{
		// An old instance is destroyed first so only one daily effect exists.
		if ( go_eff_daily != null ) {
			GameObject.DestroyImmediate( go_eff_daily );
			go_eff_daily = null;
		}

		{
			// Created at z -10 with unit scale under the effect root.
			go_eff_daily = NGUITools.AddChild( centerAnchor, Resources.Load("Prefabs/UI_Parts/Gacha/GachaEffectDaily") as GameObject );
			go_eff_daily.SetActive( true );
			Vector3 pos = go_eff_daily.transform.localPosition;
			pos.z = -10;
			go_eff_daily.transform.localPosition = pos;

			Vector3 sc = go_eff_daily.transform.localScale;
			sc.x = sc.y = sc.z = 1;
			go_eff_daily.transform.localScale = sc;
		}
		go_eff_daily.SetActive( true );
		// Assigned with =, so the handler replaces any earlier one.
		go_eff_daily.GetComponent<GachaEffectDaily> ().onGachaEffectFinished = OnGachaEffectDailyFinish;

		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();

		LdbGacha.DAILY_GACHA.INFO daily_info = lg.DailyGacha.GetInfoFromGachaId( gacha_data.gacha_id );

		// The effect receives the whole lineup and the drawn players from the last get-player
		// result.
		go_eff_daily.GetComponent<GachaEffectDaily> ().Init( true, daily_info.lineup_players, lg.daily_get_players_result.players );

		// Content panels are hidden behind the effect.
		if ( null != root_seq_base && null != root_seq_base.go_content_panels )
		{
			foreach ( GameObject go_panel in root_seq_base.go_content_panels )
			{
				go_panel.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Hides the effect, reloads gacha info and shows the drawn players on the acquired-player
	/// screen.
	/// </summary>
	void OnGachaEffectDailyFinish()
	{
		if ( go_eff_daily != null )
		{
			go_eff_daily.SetActive( false );
		}

		// 通信切替のため獲得に合わせて情報更新
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		// Gacha info is refreshed so the gauge and lineup are current on return.
		lg.NetworkGachaInfo();

		// 獲得選手選択
		if ( null != root_seq_base )
		{
			// One MyPlayer per drawn master id, in result order.
			LdbMyPlayer.MyPlayer[] players = new LdbMyPlayer.MyPlayer[ lg.daily_get_players_result.players.Length ];

			for ( int i = 0; i < players.Length; ++i )
			{
				LdbMyPlayer lm = LDBManager.Instance.GetTable<LdbMyPlayer>();

				players[ i ] = lm.MakeMyPlayerFromPlayerMaster( lg.daily_get_players_result.players[ i ].player_master_id );
			}

			// The static list is set before the sequence change so the next screen finds it when
			// it loads.
			KakutokuSenshuShosai.default_players = players;

			root_seq_base.ChangeSequence( "ui_kakutoku_senshu_shosai", false, true );
		}
	}

	/// <summary>
	/// Blocks input and asks the player to update the lineup. The popup button then opens the
	/// settings.
	/// </summary>
	void StartLineupAutoUpdate()
	{
		// Nothing happens during a sequence change or without a top.
		if ( null != root_seq_base && false == SequenceManager.Instance.IsChanging() )
		{
			root_seq_base.SetBackSequence( string.Empty );
			enable_gacha_button = false;
			root_seq_base.SetColliderMask( true );

			// A one-button message titled "選手更新".
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -15 ), root_seq_base );
			popup.GetComponent<ui_popup_message>().SetTitle("選手更新");
			popup.GetComponent<ui_popup_message>().message.text = string.Format( "[FFFF00]14:00を過ぎました\nセレクト選手の更新設定をしてください" );
			// Pressing the button runs StartLineupAutoUpdate_OpenSettings.
			popup.GetComponent<OneButtonPopup>().onTouchButton = StartLineupAutoUpdate_OpenSettings;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	/// <summary>
	/// Opens the lineup settings popup after the update prompt, then restores input and the default
	/// back sequence at once.
	/// </summary>
	private void StartLineupAutoUpdate_OpenSettings()
	{
		// Re-enables the back button, which the tutorial flow may have disabled.
		this.root_seq_base.EnableBackButton();
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();

		int info_index = lg.DailyGacha.GetInfoIndexFromGachaId( gacha_data.gacha_id );

		if ( 0 <= info_index )
		{
			// The settings popup opens only for gachas with daily info.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_dailygacha_settings", new Vector3( 0, 0, -15 ), root_seq_base );

			ui_popup_dailygacha_settings pp_dgs = popup.GetComponent<ui_popup_dailygacha_settings>();

			if ( null != pp_dgs )
			{
				pp_dgs.Init( true, info_index, SetSettingNationalitiesAndClubs, UpdateLineupPlayers, OnCompleteLineupUpdate, root_seq_base, false);
			}
		}

		// Input is restored without waiting for the settings popup; OnCompleteLineupUpdate later
		// calls OnPopupClose again.
		enable_gacha_button = true;
		root_seq_base.SetColliderMask( false );

		root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
	}

	/// <summary>
	/// Called by the settings popup when it finishes; input is restored for every result.
	/// </summary>
	private void OnCompleteLineupUpdate( int result )
	{
		OnPopupClose();

		// Result 3 reloads on the daily tab with forced communication.
		if ( 3 == result )
		{
			RefreshGachaWithForceCommAndOpenDailyTab();
		}
	}

	/// <summary>
	/// Blocks the back button and purchase input while a popup is open; OnPopupClose is its
	/// inverse.
	/// </summary>
	private void OnPopupOpen()
	{
		root_seq_base.SetBackSequence( string.Empty );
		enable_gacha_button = false;
		root_seq_base.SetColliderMask( true );
	}

	/// <summary>
	/// Restores input and the default back sequence.
	/// </summary>
	private void OnPopupClose()
	{
		enable_gacha_button = true;
		root_seq_base.SetColliderMask( false );
		root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
	}

	/// <summary>
	/// Shows the gauge gained by the last draw, split into normal and fever parts, and waits until
	/// the popup finishes.
	/// </summary>
	private IEnumerator StartGaugeIncrease()
	{
		// Runs only without a sequence change and for gachas with daily info; otherwise it ends at
		// once.
		if ( null != root_seq_base && false == SequenceManager.Instance.IsChanging() )
		{
			LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();

			int info_index = lg.DailyGacha.GetInfoIndexFromGachaId( gacha_data.gacha_id );

			if ( 0 <= info_index )
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_scout_gauge_increase", new Vector3( 0, 0, -25 ), root_seq_base );

				ui_popup_scout_gauge_increase pp_sgi = popup.GetComponent<ui_popup_scout_gauge_increase>();

				if ( null != pp_sgi )
				{
					// The total gain is the gauge now minus the gauge before the draw.
					double up_point = lg.DailyGacha.scout_gauge_value - lg.DailyGacha.scout_gauge_value_before_gacha;
					// With a fever rate, the normal part removes the bonus. Example: gain 66 with
					// rate 20 gives 66 / 120 * 100 = 55.
					double normal_point = ( 0 >= lg.DailyGacha.fever_gauge_up_rate ) ? up_point : up_point / ( 100.0 + lg.DailyGacha.fever_gauge_up_rate ) * 100.0;
					// The fever bonus is the rest: 66 - 55 = 11 in that example. Without a fever
					// rate it is 0.
					double fever_bonus_point = up_point - normal_point;
					bool pp_on_finished = false;

					// The popup animates from the old gauge to the new one and calls back when
					// done.
					pp_sgi.Init( lg.DailyGacha.scout_gauge_value_before_gacha, lg.DailyGacha.scout_gauge_value, normal_point, fever_bonus_point, () => { pp_on_finished = true; } );

					// The caller's yield waits on this loop.
					while ( false == pp_on_finished )
					{
						yield return null;
					}
				}
			}
		}
	}

	/// <summary>
	/// During fever, hides the fever sprite on the footer gacha button while this entry is active.
	/// </summary>
	void OnEnable()
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		// The button is found by name through GameObject.Find, and the sprite by its child name.
		if (true == table_gacha.DailyGacha.IsFeverTime()) {
			GameObject button = GameObject.Find("GachaButton");
			if(null != button) {
				// Storing the sprite lets OnDisable show it again.
				foot_fev = button.transform.Find("FeverSprite").gameObject;
				foot_fev.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Shows the footer fever sprite again if fever is still on and it was found in OnEnable.
	/// </summary>
	void OnDisable()
	{
		LdbGacha table_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		// If fever ended while this entry was active, the sprite stays hidden.
		if (true == table_gacha.DailyGacha.IsFeverTime() && null != foot_fev) {
			foot_fev.SetActive(true);
		}
	}
}
