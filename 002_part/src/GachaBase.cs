using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// gacha_data, secondary_data, is_secondary, IsSecondary and is_init are used here but not declared
/// in this class, so they come from GachaUiBase; the LoadResources overloads decide which records
/// they hold.
/// </summary>
public class GachaBase : GachaUiBase
{
    /// <summary>
    /// Copied from the owning GachaTop at the start of Setting. Every confirm, shortage and closed
    /// dialog goes through it, and the click handlers skip their dialogs while it is still null.
    /// </summary>
    private GachaDialogPanel gachaDialogPanel = null;
    /// <summary>
    /// Parent for the effect object that ShowGachaEffect creates on first use; copied from
    /// GachaTop's effect root at the start of Setting.
    /// </summary>
    private GameObject centerAnchor = null;
    /// <summary>
    /// Holders for banners A and B. Setting activates A whenever the reference is assigned, and
    /// activates B only when the layout type is not A and banner B has an id.
    /// </summary>
    public GameObject go_additional_banner_A = null;
    public GameObject go_additional_banner_B = null;
    /// <summary>
    /// Hidden once banner B has been placed, so the banner takes the place of the plain text.
    /// </summary>
    public GameObject go_normal_text = null;
    public GameObject go_remain_count = null;
    /// <summary>
    /// Remaining-count label for the primary record. RemainCountSettings writes its text, adds an
    /// offset to its position and overwrites its x scale.
    /// </summary>
    public UILabel label_remain_count = null;  
    /// <summary>
    /// Shadow label that receives the same text, offset and x scale as the front label whenever it
    /// is assigned.
    /// </summary>
    [SerializeField] private UILabel label_remain_count_back = null;
    public GameObject go_secondary_remain_count = null;
    public UILabel label_secondary_remain_count = null;
    [SerializeField] private UILabel label_secondary_remain_count_back = null;
    /// <summary>
    /// Number displays for prices. rare1 fields sit on single-draw buttons and rareM fields on
    /// multi-draw buttons, and the count fields show the multi-draw count. GB, TK, CN, MD, RM and
    /// FP follow the fee type that each SetUse helper handles: golden ball, ticket, coin, medal,
    /// rare medal and friendship point.
    /// </summary>
    public GachaSetDispNum rare1_GB_disp_num = null;
    public GachaSetDispNum rareM_GB_disp_num = null;
    public GachaSetDispNum rare1_TK_disp_num = null;
    public GachaSetDispNum rareM_TK_disp_num = null;
    public GachaSetDispNum rareM_GB_count_disp_num = null;
    public GachaSetDispNum rareM_TK_count_disp_num = null;
    /// <summary>
    /// Label sprite whose spriteName SetUseTicketButton switches between the two entries of
    /// ticket_name_sprite_name.
    /// </summary>
    public UISprite rare1_TK_ticket_name = null;
    public UISprite rareM_TK_ticket_name = null;
    public GachaSetDispNum rare1_CN_disp_num = null;
    public GachaSetDispNum rareM_CN_disp_num = null;
    public GachaSetDispNum rare1_MD_disp_num = null;
    public GachaSetDispNum rareM_MD_disp_num = null;
    public GachaSetDispNum rare1_RM_disp_num = null;
    public GachaSetDispNum rareM_RM_disp_num = null;
    public GachaSetDispNum rareM_CN_count_disp_num = null;
    public GachaSetDispNum rareM_MD_count_disp_num = null;
    public GachaSetDispNum rareM_RM_count_disp_num = null;
    public GameObject button1Gb = null;
    public GameObject button10Gb = null;
    public GameObject button1Tk = null;
    public GameObject button10Tk = null;
    public GameObject buttonX = null;
    public GameObject buttonX2 = null;
    public GameObject button1Cn = null;
    public GameObject button10Cn = null;
    public GameObject button1Md = null;
    public GameObject button10Md = null;
    public GameObject button1Rm = null;
    public GameObject button10Rm = null;
    /// <summary>
    /// The _base objects are the parents under which banner C and D sprites are created. The
    /// matching _default objects hold the fallback art: Setting hides them when a banner id is set
    /// and shows them when it is not.
    /// </summary>
    public GameObject go_button1Gb_base = null;
    public GameObject go_button10Gb_base = null;
    public GameObject go_button1Tk_base = null;
    public GameObject go_button10Tk_base = null;
    public GameObject go_buttonX_base = null;
    public GameObject go_buttonX2_base = null;
    public GameObject go_button1Gb_base_default = null;
    public GameObject go_button10Gb_base_default = null;
    public GameObject go_button1Tk_base_default = null;
    public GameObject go_button10Tk_base_default = null;
    public GameObject go_buttonX_base_default = null;
    public GameObject go_buttonX2_base_default = null;
    public GameObject go_button1Cn_base = null;
    public GameObject go_button10Cn_base = null;
    public GameObject go_button1Md_base = null;
    public GameObject go_button10Md_base = null;
    public GameObject go_button1Cn_base_default = null;
    public GameObject go_button10Cn_base_default = null;
    public GameObject go_button1Md_base_default = null;
    public GameObject go_button10Md_base_default = null;
    public GameObject go_button1Rm_base = null;
    public GameObject go_button10Rm_base = null;
    public GameObject go_button1Rm_base_default = null;
    public GameObject go_button10Rm_base_default = null;
    /// <summary>
    /// The GachaTop passed to Init. It is null-checked before every use, because the back sequence,
    /// collider mask and sequence changes all go through it.
    /// </summary>
    private GachaTop root_seq_base = null;
    /// <summary>
    /// Created once in ShowGachaEffect and reused for later draws from this entry.
    /// </summary>
    private GameObject gachaEffect = null;
    public UIDraggablePanel scroll_panel = null;
    /// <summary>
    /// Root of the closing-time label; shown only when the record's disp_close_time is 1.
    /// </summary>
    public GameObject go_date_root = null;
    public UILabel labelCloseDate = null;
    /// <summary>
    /// Root of the detail buttons. Its two variants are chosen in Setting from disp_detail_button
    /// and disp_probability_button.
    /// </summary>
    public GameObject go_detail_button = null;
    public GameObject go_detail_probability_and_datail_button = null;
    public GameObject go_detail_datail_only_button = null;
    bool additional_button_add = false;   // 追加ボタンをつけたかどうか
    bool additional_do_gacha = false;  // 追加ガチャを回すか？
    /// <summary>
    /// Last price button set for a record whose additional_priority is Secondary. On its second
    /// pass, EnableGachaEffectiveButtonSecondary moves it 296 units to the left.
    /// </summary>
    GameObject current_set_button = null;
    /// <summary>
    /// Secondary-slot counterparts of the price buttons. They are used when a record's
    /// additional_priority is Secondary and are decorated with secondary_data's banner C and D.
    /// </summary>
    public GameObject button1GbSecondary = null;
    public GameObject go_button1GbSecondary_base = null;
    public GameObject go_button1GbSecondary_base_default = null;
    public GachaSetDispNum rare1_GB_secondary_disp_num = null;
    public GameObject button10GbSecondary = null;
    public GameObject go_button10GbSecondary_base = null;
    public GameObject go_button10GbSecondary_base_default = null;
    public GachaSetDispNum rareM_GB_secondary_disp_num = null;
    public GachaSetDispNum rareM_GB_secondary_count_disp_num = null;
    public GameObject button1TkSecondary = null;
    public GameObject go_button1TkSecondary_base = null;
    public GameObject go_button1TkSecondary_base_default = null;
    public UISprite rare1_TK_secondary_ticket_name = null;
    public GachaSetDispNum rare1_TK_secondary_disp_num = null;
    public GameObject button10TkSecondary = null;
    public GameObject go_button10TkSecondary_base = null;
    public GameObject go_button10TkSecondary_base_default = null;
    public UISprite rareM_TK_secondary_ticket_name = null;
    public GachaSetDispNum rareM_TK_secondary_disp_num = null;
    public GachaSetDispNum rareM_TK_secondary_count_disp_num = null;
    public GameObject button1CnSecondary = null;
    public GameObject go_button1CnSecondary_base = null;
    public GameObject go_button1CnSecondary_base_default = null;
    public GachaSetDispNum rare1_CN_secondary_disp_num = null;
    public GameObject button10CnSecondary = null;
    public GameObject go_button10CnSecondary_base = null;
    public GameObject go_button10CnSecondary_base_default = null;
    public GachaSetDispNum rareM_CN_secondary_disp_num = null;
    public GachaSetDispNum rareM_CN_secondary_count_disp_num = null;
    public GameObject button1MdSecondary = null;
    public GameObject go_button1MdSecondary_base = null;
    public GameObject go_button1MdSecondary_base_default = null;
    public GachaSetDispNum rare1_MD_secondary_disp_num = null;
    public GameObject button10MdSecondary = null;
    public GameObject go_button10MdSecondary_base = null;
    public GameObject go_button10MdSecondary_base_default = null;
    public GachaSetDispNum rareM_MD_secondary_disp_num = null;
    public GachaSetDispNum rareM_MD_secondary_count_disp_num = null;
    public GameObject button1RmSecondary = null;
    public GameObject go_button1RmSecondary_base = null;
    public GameObject go_button1RmSecondary_base_default = null;
    public GachaSetDispNum rare1_RM_secondary_disp_num = null;
    public GameObject button10RmSecondary = null;
    public GameObject go_button10RmSecondary_base = null;
    public GameObject go_button10RmSecondary_base_default = null;
    public GachaSetDispNum rareM_RM_secondary_disp_num = null;
    public GachaSetDispNum rareM_RM_secondary_count_disp_num = null;
    /// <summary>
    /// Friendship-point buttons, chosen by SetUseFriendshipPointButton by draw count and priority.
    /// </summary>
    public GameObject button1Fp;
    public GameObject go_button1Fp_base = null;
    public GameObject go_button1Fp_base_default = null;
    public GachaSetDispNum rare1_FP_disp_num = null;
    public GameObject button10Fp;
    public GameObject go_button10Fp_base = null;
    public GameObject go_button10Fp_base_default = null;
    public GachaSetDispNum rareM_FP_disp_num = null;
    public GachaSetDispNum rareM_FP_count_disp_num = null;
    public GameObject button1FpSecondary;
    public GameObject go_button1FpSecondary_base = null;
    public GameObject go_button1FpSecondary_base_default = null;
    public GachaSetDispNum rare1_FP_secondary_disp_num = null;
    public GameObject button10FpSecondary;
    public GameObject go_button10FpSecondary_base = null;
    public GameObject go_button10FpSecondary_base_default = null;
    public GachaSetDispNum rareM_FP_secondary_disp_num = null;
    public GachaSetDispNum rareM_FP_secondary_count_disp_num = null;
    /// <summary>
    /// Exhausted-count buttons for friendship-point gachas. CheckCountOver shows these instead of
    /// buttonX or buttonX2 when gacha_data has friendship points in either fee slot.
    /// </summary>
    public GameObject button_FP_X;
    public GameObject button_FP_X2;
    public GameObject go_button_FP_X_base;
    public GameObject go_button_FP_X2_base;
    public GameObject go_button_FP_X_base_default;
    public GameObject go_button_FP_X2_base_default;
    /// <summary>
    /// Shows the user's friendship point total. Setting writes it only when one of the four fee
    /// slots across both records is friendship points.
    /// </summary>
    public UILabel labelFriendPoint = null;
    public GameObject go_fp_root = null;

    private float base_height = 0;
    /// <summary>
    /// True when the primary record has exactly one play left. DoGachaRare uses it to decide
    /// whether the gacha id goes into the shared limit list.
    /// </summary>
    private bool is_pre_count_over = false;
    /// <summary>
    /// Extra position offset and x scale for the remaining-count labels. The primary branch of
    /// RemainCountSettings sets them, and the secondary labels reuse whatever values are left.
    /// </summary>
    private float remain_count_offset_x = 0;
    private float remain_count_offset_y = 0;
    /// <summary>
    /// Draw count carried from the click handler to StartGacha and IsPlayerOver. It is 1 for single
    /// buttons, or the matching slot's gacha_count or gacha_count_2 for multi buttons.
    /// </summary>
    private int gacha_count = 0;
    private LdbGacha.GachaType gacha_fee_type = LdbGacha.GachaType.None;	// the fee slot the button chose

    /// <summary>
    /// Cleared by DoGachaRare so that further clicks are ignored while a draw is running. Each
    /// error branch of OnGachaFinishRare sets it again; the success branch leaves it cleared.
    /// </summary>
    private bool enable_gacha_button = true;

    /// <summary>
    /// Affordability flags for the primary record's buttons. A SetUse helper clears one when the
    /// balance is below the cost, and Setting then greys that button out. They start true and
    /// nothing in this class sets them back.
    /// </summary>
    private bool use_ticket = true;
    private bool use_gb = true;
    private bool use_coin = true;
    private bool use_medal = true;
    private bool use_raremedal = true;
    /// <summary>
    /// Cleared when a record needs a premium rank the user lacks. Once false it greys out every
    /// price button that Setting visits, primary and secondary alike.
    /// </summary>
    private bool membership_gacha_ok = true;

    /// <summary>
    /// Friendship-point counterpart of the flags above, cleared by SetUseFriendshipPointButton.
    /// </summary>
    private bool use_fp = true;

    // サブガチャのボタンの使用可能判定
    private bool use_ticket_secondary = true;
    private bool use_gb_secondary = true;
    private bool use_coin_secondary = true;
    private bool use_medal_secondary = true;
    private bool use_raremedal_secondary = true;
    private bool use_fp_secondary = true;

    // バナーのid
    private int add_banner_A_id = -1;
    /// <summary>
    /// Banners A and B go into the two additional-banner holders in Setting. -1 means no banner,
    /// and LoadResources leaves negative ids out of the download.
    /// </summary>
    private int add_banner_B_id = -1;
    /// <summary>
    /// Banner C decorates the golden-ball and X buttons. Banner D decorates the coin, medal, rare
    /// medal, ticket and friendship-point buttons.
    /// </summary>
    private int add_banner_C_id = -1;
    private int add_banner_D_id = -1;
    // サブガチャのバナーのid
    private int additional_banner_C_id = -1;
    /// <summary>
    /// Banner C and D ids of secondary_data, used for the secondary-slot buttons. They stay -1
    /// unless the two-record LoadResources has run.
    /// </summary>
    private int additional_banner_D_id = -1;

    /// <summary>
    /// Wording used in dialogs. Setting picks both values from the gacha id, and GachaNameSetting
    /// resets gacha_name on each click.
    /// </summary>
    string ticket_name = "チケット";
    string gacha_name = "ガチャ";

    /// <summary>
    /// Index 0 is used for the three fixed gacha ids checked in SetUseTicketButton; index 1 is used
    /// for all other gachas.
    /// </summary>
    string[] ticket_name_sprite_name = {
        "gacha_btn_text_ticket1",
        "gacha_btn_text_ticket2",
    };
    
    /// <summary>
    /// Index 0 is the primary record and index 1 the secondary. An entry is true once that record's
    /// play limit is reached. CheckCountOver reads the index for its pass, and DoGachaRare reads
    /// both.
    /// </summary>
    private bool[] is_lotting_over = new bool[2];
    /// <summary>
    /// Only index 1 is ever written: it is true when the secondary has one play left. For the
    /// primary, is_pre_count_over plays this role.
    /// </summary>
    private bool[] is_pre_lotting_over = new bool[2];

    /// <summary>
    /// X scale given to the remaining-count labels: 20 for plain limited counts and 16 for step-up
    /// text.
    /// </summary>
    private float remain_count_fontsize = 20.0f;

    /// <summary>
    /// Sets gacha_data.reset_date to the next time the step-up reset time of day comes round,
    /// measured from the current time that LdbUser reports.
    /// </summary>
    private void ResetDateSettings() {
        // 指定時刻が設定されていない場合、何もせずに処理を終える
        if (gacha_data.stepup_reset_date == string.Empty) {
            return;
        }
        
        // A non-empty stepup_reset_date has to parse as a time after a date is put in front of it;
        // otherwise DateTime.Parse throws a FormatException.
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        
        // 指定時刻で日付を更新する
        string date_str;
        // For example, with a reset time of 05:00:00 and a current time of 10:00, today's 05:00
        // has already passed, so the next branch moves it to tomorrow at 05:00. At 03:00 it stays
        // today.
        date_str = ldb_user.GetNow ().ToString ("yyyy-MM-dd") + " " + gacha_data.stepup_reset_date;
        DateTime reset_time = DateTime.Parse(date_str);
        // A reset time equal to now also counts as passed, so reset_date always ends up strictly
        // later than the current time.
        if (DateTime.Parse(date_str).Subtract(ldb_user.GetNow()) <= TimeSpan.Zero) {
            reset_time = reset_time.AddDays(1);
        }
        
        // Written back onto the shared record object, so any reader of reset_date sees the new
        // value.
        gacha_data.reset_date = reset_time.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Init starts Setting by its string name, which is why this string-based StopCoroutine can
    /// stop it if the entry is destroyed while banners are still being placed.
    /// </summary>
    private void OnDestroy ()
    {
        StopCoroutine ("Setting");
    }

    /// <summary>
    /// Single-record setup. It stores the record, marks the entry as not secondary, and starts
    /// downloading every banner id that is 0 or more. IsLoadedResources then polls the result.
    /// </summary>
    public override void LoadResources (LdbGacha.Gacha _gacha_data)
    {
        gacha_data = _gacha_data;
        is_secondary = false;

        // バナーの抽出
        add_banner_A_id = gacha_data.banner_id_a;
        add_banner_B_id = gacha_data.banner_id_b;
        add_banner_C_id = gacha_data.banner_id_c;
        add_banner_D_id = gacha_data.banner_id_d;
	    // Negative ids mean the slot has no banner and are skipped. If every id is negative,
	    // StartDownload still runs, with an empty array.
	    System.Collections.Generic.List <int> ids = new System.Collections.Generic.List<int>();
	    if (0 <= add_banner_A_id) {
	        ids.Add (add_banner_A_id);
		}
        if (0 <= add_banner_B_id) {
            ids.Add (add_banner_B_id);
        }
        if (0 <= add_banner_C_id) {
            ids.Add (add_banner_C_id);
        }
        if (0 <= add_banner_D_id) {
            ids.Add (add_banner_D_id);
        }
        BannerManager.Instance.StartDownload(ids.ToArray());
	}

    /// <summary>
    /// Two-record setup: the same as above, plus banners C and D of the secondary record for the
    /// secondary-slot buttons. Banners A and B always come from the primary record.
    /// </summary>
    public override void LoadResources(LdbGacha.Gacha _gacha_data, LdbGacha.Gacha _secondary_data)
    {
        gacha_data = _gacha_data;
        secondary_data = _secondary_data;
        is_secondary = true;

        // バナーの抽出
        add_banner_A_id = gacha_data.banner_id_a;
        add_banner_B_id = gacha_data.banner_id_b;
        add_banner_C_id = gacha_data.banner_id_c;
        add_banner_D_id = gacha_data.banner_id_d;
        additional_banner_C_id = secondary_data.banner_id_c;
        additional_banner_D_id = secondary_data.banner_id_d;
        System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
        if (0 <= add_banner_A_id)
        {
            ids.Add(add_banner_A_id);
        }
        if (0 <= add_banner_B_id)
        {
            ids.Add(add_banner_B_id);
        }
        if (0 <= add_banner_C_id)
        {
            ids.Add(add_banner_C_id);
        }
        if (0 <= add_banner_D_id)
        {
            ids.Add(add_banner_D_id);
        }
        if (0 <= additional_banner_C_id)
        {
            ids.Add(additional_banner_C_id);
        }
        if (0 <= additional_banner_D_id)
        {
            ids.Add(additional_banner_D_id);
        }
        BannerManager.Instance.StartDownload(ids.ToArray());
    }

    /// <summary>
    /// Polled by the owner before Init. It returns true at once when no banner id is set. Otherwise
    /// it returns false while BannerManager is loading, or while any id that is set is not yet
    /// ready.
    /// </summary>
    public override bool IsLoadedResources ()
    {
        if (0 <= add_banner_A_id || 0 <= add_banner_B_id || 0 <= add_banner_C_id || 0 <= add_banner_D_id ||
            0 <= additional_banner_C_id || 0 <= additional_banner_D_id)
        {	// バナーすべてが用意されているか
            // isLoading takes no id, so a download that is still running anywhere in the manager
            // keeps the answer false.
            if (BannerManager.Instance.isLoading ())
            {
                return false;
            }
            
            if (0 <= add_banner_A_id && !BannerManager.Instance.isReadyData (add_banner_A_id))
            {
                return false;
            }
            
            if (0 <= add_banner_B_id && !BannerManager.Instance.isReadyData (add_banner_B_id))
            {
                return false;
            }
            
            if (0 <= add_banner_C_id && !BannerManager.Instance.isReadyData (add_banner_C_id))
            {
                return false;
            }
            
            if (0 <= add_banner_D_id && !BannerManager.Instance.isReadyData (add_banner_D_id))
            {
                return false;
            }
            
            if (0 <= additional_banner_C_id && !BannerManager.Instance.isReadyData (additional_banner_C_id))
            {
                return false;
            }
            
            if (0 <= additional_banner_D_id && !BannerManager.Instance.isReadyData (additional_banner_D_id))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Keeps the GachaTop and starts Setting. Unity cannot start a coroutine on an inactive object,
    /// so nothing happens for an inactive entry, and nothing in this class starts Setting later.
    /// </summary>
    public override void Init(GachaTop _gacha_top)
    {
        root_seq_base = _gacha_top;

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine("Setting");
        }
    }

    /// <summary>
    /// Chooses the dialog caption from the record. Three fixed ids map to fixed names, and any
    /// other id uses the record's own name. Each click handler calls it, so the caption follows
    /// whichever record was clicked.
    /// </summary>
    private void GachaNameSetting(LdbGacha.Gacha data)
    {
        if (data.gacha_id == 4)
        {
            gacha_name = "レアチケットガチャ";
        }
        else if (data.gacha_id == 5200)
        {
            gacha_name = "チュートリアルガチャ";
        }
        else if (data.gacha_id == 3)
        {
            gacha_name = "レアガチャ";
        }
        else
        {
            gacha_name = data.name;
        }
    }

    /// <summary>
    /// Fills the remaining-count labels and the exhaustion flags that
    /// EnableGachaEffectiveButtonSecondary and DoGachaRare read later. It must run before both, as
    /// it does in Setting.
    /// </summary>
    private void RemainCountSettings()
    {
        // The flags are cleared first, so a record with neither a play limit nor a step-up group
        // counts as open.
        is_lotting_over[0] = false;
        is_pre_count_over = false;
        // Both the label and its root must be assigned; otherwise no primary flag is set at all
        // and the offset fields keep their previous values.
        if ((null != label_remain_count) && (null != go_remain_count))
        {
            UILabel label = label_remain_count;
            UILabel label_back = label_remain_count_back;
            // A play_count_max of 0 or more means a plain play limit. A negative value means no
            // limit, and the step-up branch is tried next.
            if (0 <= gacha_data.play_count_max)
            {
                remain_count_offset_x = 0;
                remain_count_offset_y = 0;
                remain_count_fontsize = 20.0f;
                // NGUI colour tags in square brackets are put in front of the text: black by
                // default, red once the record is used up.
                string color = "[000000]";
                if (gacha_data.play_count >= gacha_data.play_count_max)
                {
                    color = "[CC0000]";
                    is_lotting_over[0] = true;
                }
                // For example, with max 10 and count 7 the label shows 3 in black. At count 9 the
                // one-left flag is set. At count 10 the text turns red and the record counts as
                // exhausted, and the number shown is 0.
                string remain_str = (gacha_data.play_count_max - gacha_data.play_count).ToString("D");
                label_remain_count.text = color + "あと" + remain_str + "回";
                go_remain_count.SetActive(true);
                if (gacha_data.play_count == gacha_data.play_count_max - 1)
                {
                    is_pre_count_over = true;
                }
            }
            else if (0 < gacha_data.stepup_group_id)
            {
                // ステップアップガチャ
                remain_count_offset_x = 4.0f;
                // Only the x offset and the size change on this path; the y offset keeps the value
                // already in the field.
                remain_count_fontsize = 16.0f;
                string color = "[000000]";
                // A record tied to a panel table (table_id not -1) that is not the current panel
                // counts as exhausted and shows zero plays left in red.
                if (gacha_data.panel_gacha_info.table_id != -1 && !gacha_data.panel_gacha_info.is_now_panel)
                {
                    color = "[CC0000]";
                    is_lotting_over[0] = true;
                    label_remain_count.text = color + "あと0回";
                }
                else
                {
                    string count_str = string.Empty;
                    // The count part appears only when stepup_count is above 0.
                    if (0 < gacha_data.stepup_count)
                    {
                        count_str = "あと" + gacha_data.stepup_count.ToString("D") + "回";
                    }
                    int level = gacha_data.stepup_level;
                    int level_max = gacha_data.stepup_level_max;
                    // For example, stepup_count 2, level 3 of 5 and lap 1 of 2 give "あと2回 3/5STEP
                    // 1/2周". A lap_max of 0 drops the lap part.
                    string step_str = " " + level.ToString("D") + "/" + level_max.ToString("D") + "STEP";
                    int lap = gacha_data.stepup_lap;
                    int lap_max = gacha_data.stepup_lap_max;
                    string lap_str = string.Empty;
                    if (0 < lap_max)
                    {
                        lap_str = " " + lap.ToString("D") + "/" + lap_max.ToString("D") + "周";
                    }
                    // A level of 0, or a level above the maximum, shows the fixed dedicated-step
                    // text instead of the step figures.
                    if (level != 0 && gacha_data.stepup_level <= gacha_data.stepup_level_max)
                    {
                        label_remain_count.text = color + count_str + step_str + lap_str;
                    }
                    else
                    {
                        label_remain_count.text = color + "専用ステップ中";
                    }
                }
                go_remain_count.SetActive(true);
            }
            else
            {
                // Neither a play limit nor a step-up group. The root is hidden, but the offset and
                // scale below are still applied to the labels.
                go_remain_count.SetActive(false);
            }

            if (null != label_remain_count_back)
            {
                // Copied after whichever branch ran, so the shadow label always carries the front
                // label's text.
                label_remain_count_back.text = label_remain_count.text;
            }

            // The offsets are added to the current position rather than assigned, so every run of
            // this method moves the labels again. The x scale is overwritten with the font-size
            // value.
            Vector3 pos = label.transform.localPosition;
            label.transform.localPosition = new Vector3(pos.x + remain_count_offset_x, pos.y + remain_count_offset_y, pos.z);
            Vector3 scale = label.transform.localScale;
            label.transform.localScale = new Vector3(remain_count_fontsize, scale.y, scale.z);
            if (null != label_back)
            {
                Vector3 back_pos = label_back.transform.localPosition;
                label_back.transform.localPosition = new Vector3(back_pos.x + remain_count_offset_x, back_pos.y + remain_count_offset_y, back_pos.z);
                Vector3 back_scale = label_back.transform.localScale;
                label_back.transform.localScale = new Vector3(remain_count_fontsize, back_scale.y, back_scale.z);
            }
        }

        // サブガチャの残り回数
        is_lotting_over[1] = false;
        // The secondary flags are reset even when there is no secondary record, so DoGachaRare
        // sees false for them in that case.
        is_pre_lotting_over[1] = false;
        // Reuses the offset and size left by the primary block. A step-up primary therefore also
        // moves the secondary label 4 units right and gives it size 16. Unlike the primary, only
        // the x offset is applied.
        if (IsSecondary && (null != label_secondary_remain_count) && (null != go_secondary_remain_count))
        {
            UILabel label = label_secondary_remain_count;
            Vector3 pos = label.transform.localPosition;
            label.transform.localPosition = new Vector3(pos.x + remain_count_offset_x, pos.y, pos.z);
            Vector3 scale = label.transform.localScale;
            label.transform.localScale = new Vector3(remain_count_fontsize, scale.y, scale.z);

            UILabel label_back = label_secondary_remain_count_back;
            if (null != label_back)
            {
                Vector3 back_pos = label_back.transform.localPosition;
                label_back.transform.localPosition = new Vector3(back_pos.x + remain_count_offset_x, back_pos.y, back_pos.z);
                Vector3 back_scale = label_back.transform.localScale;
                label_back.transform.localScale = new Vector3(remain_count_fontsize, back_scale.y, back_scale.z);
            }

            // Same plain-limit rule as the primary record; the secondary record has no step-up
            // handling.
            if (0 <= secondary_data.play_count_max)
            {
                string color = "[000000]";
                if (secondary_data.play_count >= secondary_data.play_count_max)
                {
                    color = "[CC0000]";
                    is_lotting_over[1] = true;
                }
                string remain_str = (secondary_data.play_count_max - secondary_data.play_count).ToString("D");
                label_secondary_remain_count.text = color + "あと" + remain_str + "回";
                go_secondary_remain_count.SetActive(true);
                // One play left on the secondary. DoGachaRare pairs this flag with the primary's
                // exhausted flag.
                if (secondary_data.play_count == secondary_data.play_count_max - 1)
                {
                    is_pre_lotting_over[1] = true;
                }
                if (null != label_secondary_remain_count_back)
                {
                    label_secondary_remain_count_back.text = label_secondary_remain_count.text;
                }
            }
            else
            {
                go_secondary_remain_count.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Coroutine that builds the whole entry. It yields one frame after each banner sprite it tries
    /// to create, which spreads the work across frames. is_init is set only at the very end.
    /// </summary>
    IEnumerator Setting()
    {
        // The dialog panel and the effect parent are taken from the owner here. A click that
        // arrives before this point has no dialog panel to show.
        if (null != root_seq_base)
        {
            gachaDialogPanel = root_seq_base.gachaDialogPanel;
            centerAnchor = root_seq_base.gachaEffectRoot;
        }

        // Same id-to-name mapping as GachaNameSetting, plus the ticket wording used in the ticket
        // dialogs.
        if (gacha_data.gacha_id == 4)
        {
            ticket_name = "ガチャチケット";
            gacha_name = "レアチケットガチャ";
        }
        else if (gacha_data.gacha_id == 5200)
        {
            ticket_name = "ガチャチケット";
            gacha_name = "チュートリアルガチャ";
        }
        else if (gacha_data.gacha_id == 3)
        {
            ticket_name = "ガチャチケット";
            gacha_name = "レアガチャ";
        }
        else
        {
            ticket_name = "専用ガチャチケット";
            gacha_name = gacha_data.name;
        }

        // Renames the GameObject with a two-digit order prefix, keeping the old name in brackets.
        // For example, order 3, record name N and object name X give "03_N(X)".
        name = gacha_data.order.ToString ("D2") + "_" + gacha_data.name + "(" + name + ")";
        
        // 期間の設定
        if ((null != labelCloseDate) && (null != go_date_root))
        {
            if (gacha_data.disp_close_time == 1)
            {
                // close_time must parse as a DateTime, or DateTime.Parse throws.
                DateTime stime = DateTime.Parse(gacha_data.close_time);
                // DayOfWeek formatted with "d" gives 0 for Sunday through 6 for Saturday, which
                // indexes the seven-character weekday string.
                string youbiStr = string.Format("({0})", "日月火水木金土".Substring((int)(int.Parse(stime.DayOfWeek.ToString("d"))), 1));
                // Month, day and hour are not padded, while minutes always have two digits, so
                // five past nine shows as 9:05.
                labelCloseDate.text = string.Format("{0}/{1}{2} {3}:{4}まで", stime.Month, stime.Day, youbiStr, stime.Hour, stime.Minute.ToString("D2"));
                go_date_root.SetActive(true);
            }
            else
            {
                go_date_root.SetActive(false);
            }
        }

        // 期間（リセット関連）の設定
        ResetDateSettings();

        // 残り回数などの表示
        RemainCountSettings();

        // 詳細ボタンの表示/非表示
        if (null != go_detail_button) {
            // A disp_detail_button of 1 shows the root and the detail-only variant. The combined
            // probability-and-detail variant also needs disp_probability_button to be 1.
            if (gacha_data.disp_detail_button == 1) {
                go_detail_button.SetActive (true);
                if (null != go_detail_datail_only_button) {
                    go_detail_datail_only_button.SetActive (true);
                }
                if (null != go_detail_probability_and_datail_button) {
                    if (gacha_data.disp_probability_button == 1) {
                        go_detail_probability_and_datail_button.SetActive (true);
                    } else {
                        go_detail_probability_and_datail_button.SetActive (false);
                    }
                }
            } else {
                go_detail_button.SetActive (false);
            }
        }

        // 自分のフレンドポイント数
        if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || 
            gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint ||
            secondary_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
            secondary_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
        {
            // Used when any of the four fee slots across both records is friendship points. The
            // label is set to a width of 300 before its root is shown.
            LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
            labelFriendPoint.text = string.Format("現在のフレンドポイント {0} FP", user.GetDispFriendPoint().ToString());
            float w = 300f;
            UI_PDP_Utils.SetUILabelWidth(labelFriendPoint, w);
            go_fp_root.SetActive (true);
        }
        else
        {
            go_fp_root.SetActive (false);
        }
        
        // ここからが演出期間
        additional_button_add = false;
        // The first pass handles the primary record with flag index 0. With a secondary record,
        // additional_button_add is set true before the second pass. That makes CheckCountOver use
        // the second X pair and allows the button shift to run.
        EnableGachaEffectiveButtonSecondary (gacha_data, 0);      
        if (IsSecondary)
        {
            additional_button_add = true;

            EnableGachaEffectiveButtonSecondary (secondary_data, 1);
        }

        if (null != go_additional_banner_A)
        {
            go_additional_banner_A.SetActive (true);
            // The same vector is passed to CreateBannerSprite and then used as banner A's local
            // position, with a top pivot.
            Vector3 addscale = new Vector3(293, 0, 0);
            GameObject img = null;
            if (gacha_data.additional_banner_type == LdbGacha.BannerLayoutType.C)
            {
                img = BannerManager.Instance.CreateBannerSprite(add_banner_A_id, go_additional_banner_A, addscale);
            }
            else
            {
                img = BannerManager.Instance.CreateBannerSprite(add_banner_A_id, go_additional_banner_A, addscale);
            }

            if (null != img)
            {
                UISprite sp = img.GetComponent<UISprite>();
                if (null != sp)
                {
                    sp.pivot = UISprite.Pivot.Top;
                }

                img.transform.localPosition = addscale;
            }

            // Yields one frame after the banner A step even when no sprite was created.
            yield return null;
        }

        // Layout type A shows only banner A. Other layouts add banner B when its id is set, and
        // then hide the normal text.
        if (gacha_data.additional_banner_type != LdbGacha.BannerLayoutType.A)
        {
            if (null != go_additional_banner_B)
            {
                if (0 <= add_banner_B_id)
                {
                    go_additional_banner_B.SetActive (true);
                    BannerManager.Instance.CreateBannerSprite(add_banner_B_id, go_additional_banner_B);

                    yield return null;

                    if (null != go_normal_text)
                    {
                        go_normal_text.SetActive (false);
                    }
                }
            }
        }
        
        // Banner C decorates the primary golden-ball buttons and the exhausted X button. The X
        // variant depends on whether the primary record uses friendship points.
        if (0 <= add_banner_C_id)
        {
            if ((null != button1Gb) && (null != go_button1Gb_base))
            {
                GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_button1Gb_base);
                if (null != uib)
                {
                    GachaAddUIButton ab = button1Gb.GetComponent <GachaAddUIButton>();
                    if (null != ab)
                    {
                        // The grey-out check runs after the banner is attached, using the use
                        // flags and membership_gacha_ok that EnableGachaEffectiveButtonSecondary
                        // set earlier in this coroutine.
                        ab.Add (uib);

                        if ((false == use_gb) || (false == membership_gacha_ok))
                        {
                            Grayout (button1Gb); 
                        }
                    }
                }
                
                yield return null;
            }
            // The default art is hidden whenever banner C is set, even if a missing button or base
            // meant no banner was created.
            if (null != go_button1Gb_base_default)
            {
                go_button1Gb_base_default.SetActive (false);
            }

            if ((null != button10Gb) && (null != go_button10Gb_base))
            {
                GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_button10Gb_base);
                if (null != uib)
                {
                    GachaAddUIButton ab = button10Gb.GetComponent <GachaAddUIButton>();
                    if (null != ab)
                    {
                        ab.Add (uib);
                        
                        if ((false == use_gb) || (false == membership_gacha_ok))
                        {
                            Grayout (button10Gb); 
                        }
                    }
                }
                
                yield return null;
            }
            if (null != go_button10Gb_base_default)
            {
                go_button10Gb_base_default.SetActive (false);
            }

            // The friendship-point X button gets the banner when gacha_data charges friendship
            // points; otherwise the plain X button does.
            if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint 
                || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if ((null != button_FP_X) && (null != go_button_FP_X_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_button_FP_X_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button_FP_X.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button_FP_X_base_default)
                {
                    go_button_FP_X_base_default.SetActive (false);
                }
            }
            else
            {
                if ((null != buttonX) && (null != go_buttonX_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_C_id, go_buttonX_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = buttonX.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_buttonX_base_default)
                {
                    go_buttonX_base_default.SetActive (false);
                }
            }
        }
        else
        {   // なし
            // No banner C. The default art is shown and the grey-out check runs here instead, so
            // the golden-ball buttons are checked on exactly one of the two paths.
            if (null != go_button1Gb_base_default)
            {
                go_button1Gb_base_default.SetActive (true);
                if ((false == use_gb) || (false == membership_gacha_ok))
                {
                    Grayout (button1Gb);
                }
            }
            if (null != go_button10Gb_base_default)
            {
                go_button10Gb_base_default.SetActive (true);
                if ((false == use_gb) || (false == membership_gacha_ok)) 
                {
                    Grayout (button10Gb); 
                }
            }
            if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint 
                || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (null != go_button_FP_X_base_default)
                {
                    go_button_FP_X_base_default.SetActive (true);
                }
            }
            else
            {
                if (null != go_buttonX_base_default)
                {
                    go_buttonX_base_default.SetActive (true);
                }
            }
        }

        // Same pattern for the secondary-slot golden-ball buttons and the second X pair, using
        // secondary_data's banner C. The X variant still follows gacha_data's fee types.
        if (additional_banner_C_id >= 0)
        {
            if ((button1GbSecondary != null) && (go_button1GbSecondary_base != null))
            {
                GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_button1GbSecondary_base);
                if (uib != null)
                {
                    GachaAddUIButton ab = button1GbSecondary.GetComponent <GachaAddUIButton>();
                    if (ab != null)
                    {
                        ab.Add (uib);
                        
                        if ((false == use_gb_secondary) || (false == membership_gacha_ok))
                        {
                            Grayout(button1GbSecondary); 
                        }
                    }
                }
                
                yield return null;
            }
            if (go_button1GbSecondary_base_default != null)
            {
                go_button1GbSecondary_base_default.SetActive(false);
            }

            if ((button10GbSecondary != null) && (go_button10GbSecondary_base != null))
            {
                GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_button10GbSecondary_base);
                if (uib != null)
                {
                    GachaAddUIButton ab = button10GbSecondary.GetComponent <GachaAddUIButton>();
                    if (ab != null)
                    {
                        ab.Add (uib);

                        if ((false == use_gb_secondary) || (false == membership_gacha_ok))
                        {
                            Grayout(button10GbSecondary); 
                        }
                    }
                }
                
                yield return null;
            }
            if (go_button10GbSecondary_base_default != null)
            {
                go_button10GbSecondary_base_default.SetActive(false);
            }

            if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
                gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (button_FP_X2 != null && go_button_FP_X2_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_button_FP_X2_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button_FP_X2.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);
                        }
                    }
                    
                    yield return null;
                }
                if (go_button_FP_X2_base_default != null)
                {
                    go_button_FP_X2_base_default.SetActive(false);
                }
            }
            else
            {
                if (buttonX2 != null && go_buttonX2_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_C_id, go_buttonX2_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = buttonX2.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);
                        }
                    }
                    
                    yield return null;
                }
                if (go_buttonX2_base_default != null)
                {
                    go_buttonX2_base_default.SetActive(false);
                }
            }
        }
        else
        {   // なし
            // No secondary banner C. The secondary golden-ball defaults are shown and greyed out
            // when unaffordable or below the premium rank.
            if (go_button1GbSecondary_base_default != null)
            {
                go_button1GbSecondary_base_default.SetActive (true);
                if ((false == use_gb_secondary) || (false == membership_gacha_ok))
                {
                    Grayout (button1GbSecondary);
                }
            }
            if (go_button10GbSecondary_base_default != null)
            {
                go_button10GbSecondary_base_default.SetActive(true);
                if ((false == use_gb_secondary) || (false == membership_gacha_ok))
                {
                    Grayout (button10GbSecondary);
                }
            }
            if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
                gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (go_button_FP_X2_base_default != null)
                {
                    go_button_FP_X2_base_default.SetActive(true);
                }
            }
            else
            {
                if (go_buttonX2_base_default != null)
                {
                    go_buttonX2_base_default.SetActive(true);
                }
            }
        }
        // Secondary banner D. Coin, medal, rare medal and friendship-point buttons get it only
        // when secondary_data charges that currency in either slot, while the ticket buttons get
        // it without any fee-type check.
        if (additional_banner_D_id >= 0)
        {
            if (secondary_data.fee_type == LdbGacha.GachaType.Coin || 
                secondary_data.fee_type_2 == LdbGacha.GachaType.Coin)
            {
                if (button1CnSecondary != null && go_button1CnSecondary_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1CnSecondary_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button1CnSecondary.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);
                            
                            if ((false == use_coin_secondary) || (false == membership_gacha_ok))
                            {
                                Grayout (button1CnSecondary);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (go_button1CnSecondary_base_default != null)
                {
                    go_button1CnSecondary_base_default.SetActive(false);
                }

                if (button10CnSecondary != null && go_button10CnSecondary_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10CnSecondary_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button10CnSecondary.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);

                            if ((false == use_coin_secondary) || (false == membership_gacha_ok))
                            {
                                Grayout (button10CnSecondary);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10CnSecondary_base_default)
                {
                    go_button10CnSecondary_base_default.SetActive(false);
                }
            }

            if (secondary_data.fee_type == LdbGacha.GachaType.Medal || 
                secondary_data.fee_type_2 == LdbGacha.GachaType.Medal)
            {
                if (button1MdSecondary != null && go_button1MdSecondary_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1MdSecondary_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button1MdSecondary.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);

                            if ((false == use_medal_secondary) || (false == membership_gacha_ok))
                            {
                                Grayout (button1MdSecondary);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (go_button1MdSecondary_base_default != null)
                {
                    go_button1MdSecondary_base_default.SetActive(false);
                }

                if (button10MdSecondary != null && go_button10MdSecondary_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10MdSecondary_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button10MdSecondary.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);

                            if ((false == use_medal_secondary) || (false == membership_gacha_ok))
                            {
                                Grayout (button10MdSecondary);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (go_button10MdSecondary_base_default != null)
                {
                    go_button10MdSecondary_base_default.SetActive(false);
                }
            }

            if (secondary_data.fee_type == LdbGacha.GachaType.RareMedal ||
                secondary_data.fee_type_2 == LdbGacha.GachaType.RareMedal)
            {
                if (button1RmSecondary != null && go_button1RmSecondary_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1RmSecondary_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button1RmSecondary.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);

                            if ((false == use_raremedal_secondary) || (false == membership_gacha_ok))
                            {
                                Grayout (button1RmSecondary);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (go_button1RmSecondary_base_default != null)
                {
                    go_button1RmSecondary_base_default.SetActive(false);
                }

                if (button10RmSecondary != null && go_button10RmSecondary_base != null)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10RmSecondary_base);
                    if (uib != null)
                    {
                        GachaAddUIButton ab = button10RmSecondary.GetComponent <GachaAddUIButton>();
                        if (ab != null)
                        {
                            ab.Add (uib);

                            if ((false == use_raremedal_secondary) || (false == membership_gacha_ok))
                            {
                                Grayout (button10RmSecondary);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10RmSecondary_base_default)
                {
                    go_button10RmSecondary_base_default.SetActive(false);
                }
            }

            if (secondary_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
                secondary_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (null != button1FpSecondary && null != go_button1FpSecondary_base)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1FpSecondary_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button1FpSecondary.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);
                            if ((false == use_fp_secondary) || 
                                (false == membership_gacha_ok))
                            {
                                Grayout (button1FpSecondary); 
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button1FpSecondary_base_default)
                {
                    go_button1FpSecondary_base_default.SetActive(false);
                }
                if (null != button10FpSecondary && null != go_button10FpSecondary_base)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10FpSecondary_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button10FpSecondary.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);
                            
                            if ((false == use_fp_secondary) || 
                                (false == membership_gacha_ok))
                            {
                                Grayout (button10FpSecondary); 
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10FpSecondary_base_default)
                {
                    go_button10FpSecondary_base_default.SetActive(false);
                }
            }

            // Unlike the currency blocks above, this ticket block has no fee-type condition, so it
            // runs whenever secondary banner D is set.
            if (null != button1TkSecondary && null != go_button1TkSecondary_base)
            {
                GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button1TkSecondary_base);
                if (null != uib)
                {
                    GachaAddUIButton ab = button1TkSecondary.GetComponent <GachaAddUIButton>();
                    if (null != ab)
                    {
                        ab.Add (uib);
                        
                        if ((false == use_ticket_secondary) || (false == membership_gacha_ok))
                        {
                            Grayout (button1TkSecondary); 
                        } 
                    }
                }
                
                yield return null;
            }
            if (null != go_button1TkSecondary_base_default)
            {
                go_button1TkSecondary_base_default.SetActive(false);
            }
            
            if (null != button10TkSecondary && null != go_button10TkSecondary_base)
            {
                GameObject uib = BannerManager.Instance.CreateBannerSprite(additional_banner_D_id, go_button10TkSecondary_base);
                if (null != uib)
                {
                    GachaAddUIButton ab = button10TkSecondary.GetComponent <GachaAddUIButton>();
                    if (null != ab)
                    {
                        ab.Add (uib);
                        
                        if ((false == use_ticket_secondary) || (false == membership_gacha_ok))
                        {
                            Grayout (button10TkSecondary); 
                        }  
                    }
                }
                
                yield return null;
            }
            if (null != go_button10TkSecondary_base_default)
            {
                go_button10TkSecondary_base_default.SetActive(false);
            }
        }
        else
        {   // なし
            // No secondary banner D. Only the friendship-point or the ticket default art is shown,
            // chosen by secondary_data's fee types. The coin, medal and rare medal defaults and
            // buttons are not touched on this path.
            if (secondary_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
                secondary_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (null != go_button1FpSecondary_base_default)
                {
                    go_button1FpSecondary_base_default.SetActive(true);
                    
                    if ((false == use_fp_secondary) || (false == membership_gacha_ok))
                    {
                        Grayout (button1FpSecondary);
                    }
                }
                if (null != go_button10FpSecondary_base_default)
                {
                    go_button10FpSecondary_base_default.SetActive(true);
                    
                    if ((false == use_fp_secondary) || (false == membership_gacha_ok))
                    {
                        Grayout (button10FpSecondary);
                    }
                }
            }
            else
            {
                if (null != go_button1TkSecondary_base_default)
                {
                    go_button1TkSecondary_base_default.SetActive(true);

                    if ((false == use_ticket_secondary) || (false == membership_gacha_ok))
                    {
                        Grayout (button1TkSecondary);
                    }
                }
                if (null != go_button10TkSecondary_base_default)
                {
                    go_button10TkSecondary_base_default.SetActive(true);

                    if ((false == use_ticket_secondary) || (false == membership_gacha_ok))
                    {
                        Grayout (button10TkSecondary);
                    }
                }
            }
        }
        
        // Primary banner D. Each currency's buttons get the banner only when gacha_data charges
        // that currency in one of its slots; here the ticket buttons also need a SpecialTicket
        // slot.
        if (0 <= add_banner_D_id)
        {
            if (gacha_data.fee_type == LdbGacha.GachaType.Coin || 
                gacha_data.fee_type_2 == LdbGacha.GachaType.Coin)
            {
                if ((button1Cn != null) && (go_button1Cn_base != null))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Cn_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button1Cn.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_coin) || (false == membership_gacha_ok))
                            {
                                Grayout (button1Cn);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button1Cn_base_default)
                {
                    go_button1Cn_base_default.SetActive (false);
                }

                if ((button10Cn != null) && (go_button10Cn_base != null))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Cn_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button10Cn.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_coin) || (false == membership_gacha_ok))
                            {
                                Grayout (button10Cn);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10Cn_base_default)
                {
                    go_button10Cn_base_default.SetActive (false);
                }
            }
            
            if (gacha_data.fee_type == LdbGacha.GachaType.Medal || 
                gacha_data.fee_type_2 == LdbGacha.GachaType.Medal)
            {
                if ((null != button1Md) && (null != go_button1Md_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Md_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button1Md.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_medal) || (false == membership_gacha_ok))
                            {
                                Grayout (button1Md);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button1Md_base_default)
                {
                    go_button1Md_base_default.SetActive (false);
                }

                if ((null != button10Md) && (null != go_button10Md_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Md_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button10Md.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_medal) || (false == membership_gacha_ok))
                            {
                                Grayout (button10Md);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10Md_base_default)
                {
                    go_button10Md_base_default.SetActive (false);
                }
            }
            
            if (gacha_data.fee_type == LdbGacha.GachaType.RareMedal ||
                gacha_data.fee_type_2 == LdbGacha.GachaType.RareMedal)
            {
                if ((null != button1Rm) && (null != go_button1Rm_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Rm_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button1Rm.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_raremedal) || (false == membership_gacha_ok))
                            {
                                Grayout (button1Rm);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button1Rm_base_default)
                {
                    go_button1Rm_base_default.SetActive (false);
                }

                if ((null != button10Rm) && (null != go_button10Rm_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Rm_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button10Rm.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_raremedal) || (false == membership_gacha_ok))
                            {
                                Grayout (button10Rm);
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10Rm_base_default)
                {
                    go_button10Rm_base_default.SetActive (false);
                }
            }
            
            // Ticket buttons on the primary side get banner D only when a fee slot is
            // SpecialTicket.
            if (gacha_data.fee_type == LdbGacha.GachaType.SpecialTicket ||
                gacha_data.fee_type_2 == LdbGacha.GachaType.SpecialTicket)
            {
                if ((null != button1Tk) && (null != go_button1Tk_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Tk_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button1Tk.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_ticket) || (false == membership_gacha_ok))
                            {
                                Grayout (button1Tk);
                            } 
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button1Tk_base_default)
                {
                    go_button1Tk_base_default.SetActive (false);
                }

                if ((null != button10Tk) && (null != go_button10Tk_base))
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Tk_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button10Tk.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);

                            if ((false == use_ticket) || (false == membership_gacha_ok))
                            {
                                Grayout (button10Tk);
                            }  
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10Tk_base_default)
                {
                    go_button10Tk_base_default.SetActive (false);
                }
            }

            if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
                gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (null != button1Fp && null != go_button1Fp_base)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button1Fp_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button1Fp.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);
                            if ((false == use_fp) || 
                                (false == membership_gacha_ok))
                            {
                                Grayout (button1Fp); 
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button1Fp_base_default)
                {
                    go_button1Fp_base_default.SetActive(false);
                }

                if (null != button10Fp && null != go_button10Fp_base)
                {
                    GameObject uib = BannerManager.Instance.CreateBannerSprite(add_banner_D_id, go_button10Fp_base);
                    if (null != uib)
                    {
                        GachaAddUIButton ab = button10Fp.GetComponent <GachaAddUIButton>();
                        if (null != ab)
                        {
                            ab.Add (uib);
                            if ((false == use_fp) || 
                                (false == membership_gacha_ok))
                            {
                                Grayout (button10Fp); 
                            }
                        }
                    }
                    
                    yield return null;
                }
                if (null != go_button10Fp_base_default)
                {
                    go_button10Fp_base_default.SetActive(false);
                }
            }
        }
        else
        {   // なし
            // No primary banner D. This mirrors the secondary fallback: it shows the
            // friendship-point or ticket default art and greys those buttons when unaffordable or
            // below the premium rank.
            if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint ||
                gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
            {
                if (null != go_button1Fp_base_default)
                {
                    go_button1Fp_base_default.SetActive(true);

                    if ((false == use_fp) || (false == membership_gacha_ok))
                    {
                        Grayout (button1Fp);
                    }
                }

                if (null != go_button10Fp_base_default)
                {
                    go_button10Fp_base_default.SetActive(true);

                    if ((false == use_fp) || (false == membership_gacha_ok))
                    {
                        Grayout (button10Fp);
                    }
                }
            }
            else
            {
                if (null != go_button1Tk_base_default)
                {
                    go_button1Tk_base_default.SetActive (true);

                    if ((false == use_ticket) || (false == membership_gacha_ok))
                    {
                        Grayout (button1Tk);
                    } 
                }
                if (null != go_button10Tk_base_default)
                {
                    go_button10Tk_base_default.SetActive (true);

                    if ((false == use_ticket) || (false == membership_gacha_ok))
                    {
                        Grayout (button10Tk);
                    } 
                }
            }
        }

        // コライダ
        BoxCollider browse_boxcol = NGUITools.AddWidgetCollider(gameObject);
        // The collider fitted to the widgets has its centre moved to z 0 and gets 22 extra units
        // of height.
        Vector3 vec = browse_boxcol.center;
        vec.z = 0;
        browse_boxcol.center = vec;
        vec = browse_boxcol.size;
        vec.y += 22;
        browse_boxcol.size = vec;

        // Set last, after every yield, so is_init only turns true once the entry is fully built.
        is_init = true;
    }

    void Start ()
    {
    }

    void Update ()
    {
    }

    /// <summary>
    /// Single golden-ball draw. It checks the button lock and IsOpen, resolves the golden-ball
    /// price, then shows a discounted or normal confirm dialog or a shortage dialog. Nothing
    /// happens when the record has no golden-ball slot, because fee_num stays -1.
    /// </summary>
    void GachaRare1Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        // Set before the price checks, so gacha_count and gacha_fee_type already reflect this
        // click even when a shortage dialog follows.
        gacha_count = 1;
        gacha_fee_type = LdbGacha.GachaType.GoldenBall;

        int user_golden_ball_num = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        user_golden_ball_num = ldb_user.Golden_ball;

        int fee_num = -1;
        int discount_num = 0;		// 割引回数
        int discounted_fee = 0;		// 割引済み金額

        // Slot 2 is read first and slot 1 overwrites it, so when both slots are golden balls, the
        // first slot's price and discount win.
        if (data.fee_type_2 == LdbGacha.GachaType.GoldenBall)
        {
            fee_num = data.fee_param_2;
            discount_num = data.discount_gb_rate;
            discounted_fee = data.discounted_gb_2;
        }
        if (data.fee_type == LdbGacha.GachaType.GoldenBall)
        {
            fee_num = data.fee_param;
            discount_num = data.discount_gb_rate;
            discounted_fee = data.discounted_gb_1;
        }
        
        // Refreshes the caption for this record before any dialog reads gacha_name.
        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            bool shortage = false;
            // Affordable when the discount is on and the discounted price is covered, or when the
            // full price is covered. With fee 50, discounted 40 and a rate above 0, a balance of
            // 45 passes and a balance of 30 does not.
            if ((0 < discount_num && discounted_fee <= user_golden_ball_num) ||
                fee_num <= user_golden_ball_num)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        // The back sequence is cleared while a dialog is open. The cancel paths of
                        // the dialog handlers restore DEFAULT_BACK_SEQ.
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    
                    // The discount dialog is used only when the discounted price is above 0 and
                    // below the full price. With fee 50, discounted 40 and balance 45, layout 9
                    // opens with both prices through SetDiscountInfo.
                    if (0 < discount_num && discounted_fee <= user_golden_ball_num &&
                        0 < discounted_fee && discounted_fee < fee_num)
                    {
                        gachaDialogPanel.Show(9, OnClickButtonGachaRareDialog);
                        gachaDialogPanel.SetCaptionText (9, gacha_name);
                        gachaDialogPanel.SetContentsText (9, "ゴールデンボールで1回ガチャ");
                        gachaDialogPanel.SetDiscountInfo(9, discount_num, gacha_count, fee_num, discounted_fee);
                        // The player-limit warning is appended when IsPlayerOver says this draw
                        // count would exceed it.
                        gachaDialogPanel.SetContentsText2 (9, string.Format ("所持数：{0}個\nレアガチャを回しますか？" + 
				                                                                                (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty), user_golden_ball_num));
                    }
                    else if (fee_num <= user_golden_ball_num)
                    {
		                // Normal confirm dialog. A price of 0 switches to the free-draw wording,
		                // which leaves out the price and the held count.
		                gachaDialogPanel.Show(2, OnClickButtonGachaRareDialog);
		                gachaDialogPanel.SetCaptionText (2, gacha_name);
                        if (0 == fee_num) {
                            gachaDialogPanel.SetContentsText (2, "このガチャは無料で回すことができます。\nレアガチャを回しますか？" +
                                                              (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty));
                        }
                        else
                        {
		                    gachaDialogPanel.SetContentsText (2, 
				                                                                        string.Format ("ゴールデンボールで1回ガチャ\n" +
				                                                                "1回ゴールデンボール{0}個\n" +
				                                                                "所持数：{1}個\n" +
				                                                                        "レアガチャを回しますか？" + (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
				                                                                fee_num, user_golden_ball_num));
                        }
                    }
                    else
                    {
                        // 個数が不足しているのでダイアログ表示
                        shortage = true;
                    }
                }
            }
            else
            {   // 足りないよ
                shortage = true;
            }

            // Also reached when the discount passed the first test but no dialog applied. For
            // example, rate above 0, discounted 0, fee 50 and balance 30 pass the first test, fail
            // both dialog conditions and land here.
            if (shortage)
            {
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(4, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (4, gacha_name);
                    // The shortfall uses the discounted price only when the discount is on and the
                    // balance is below that price; otherwise it is the full price minus the
                    // balance. In the example above this gives 50 - 30 = 20; with discounted 40
                    // and balance 30 it gives 10.
                    gachaDialogPanel.SetContentsText(4,
                        string.Format("ゴールデンボール不足です！\nゴールデンボール所持数が\n{0}\u3000個不足しています。\n購入しますか？",
                        0 < discount_num && user_golden_ball_num < discounted_fee ? discounted_fee - user_golden_ball_num : fee_num - user_golden_ball_num));
                }
            }
        }
    }

    /// <summary>
    /// Primary-record entry point. additional_do_gacha false makes DoGachaRare draw
    /// gacha_data.gacha_id.
    /// </summary>
    void OnGachaRare1Click()
    {
        additional_do_gacha = false;
        GachaRare1Click (gacha_data);
    }

    /// <summary>
    /// Secondary-record entry point. Prices come from secondary_data, and DoGachaRare draws
    /// gacha_data.additional_id.
    /// </summary>
    void OnGachaRare1SecondaryClick()
    {
        additional_do_gacha = true;
        GachaRare1Click (secondary_data);
    }

    /// <summary>
    /// Multi golden-ball draw. It follows the single-draw flow, but takes the draw count from the
    /// matching slot and uses layouts 10 and 3 for the discounted and normal confirms.
    /// </summary>
    void GachaRare10Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int user_golden_ball_num = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        user_golden_ball_num = ldb_user.Golden_ball;

        // 10 is only a starting value. A matching slot replaces it with that slot's count; for
        // example, a gacha_count of 11 produces an 11-draw dialog and an 11-draw request.
        gacha_count = 10;
        gacha_fee_type = LdbGacha.GachaType.GoldenBall;

        int fee_num = -1;
        int discount_num = 0;		// 割引回数
        int discounted_fee = 0;		// 割引済み金額

        if (data.fee_type_2 == LdbGacha.GachaType.GoldenBall)
        {
            fee_num = data.fee_param_2;
            gacha_count = data.gacha_count_2;
            discount_num = data.discount_gb_rate;
            discounted_fee = data.discounted_gb_2;
        }
        if (data.fee_type == LdbGacha.GachaType.GoldenBall)
        {
            fee_num = data.fee_param;
            gacha_count = data.gacha_count;
            discount_num = data.discount_gb_rate;
            discounted_fee = data.discounted_gb_1;
        }

        GachaNameSetting (data);

        if (0 <= fee_num)
        {
            bool shortage = false;
            // 足りるかどうか
            if ((0 < discount_num && discounted_fee <= user_golden_ball_num) ||
                fee_num <= user_golden_ball_num)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    
                    if (0 < discount_num && discounted_fee <= user_golden_ball_num &&
                         0 < discounted_fee && discounted_fee < fee_num)
                    {
                        gachaDialogPanel.Show(10, OnClickButtonGachaRareDialog);
                        gachaDialogPanel.SetCaptionText (10, gacha_name);
                        // Shows the draw count that was resolved from the slot, not a fixed 10.
                        gachaDialogPanel.SetContentsText(10, String.Format("ゴールデンボールで{0}連ガチャ", gacha_count));
                        gachaDialogPanel.SetDiscountInfo(10, discount_num, gacha_count, fee_num, discounted_fee);
                        gachaDialogPanel.SetContentsText2 (10, string.Format ("所持数：{0}個\n{1}連レアガチャを回しますか？" + 
                                                                                (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty), user_golden_ball_num, gacha_count));
                    }
                    else if (fee_num <= user_golden_ball_num)
                    {
		                gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
		                gachaDialogPanel.SetCaptionText (3, gacha_name);
                        if (0 == fee_num) {
	                        gachaDialogPanel.SetContentsText (3, string.Format ("このガチャは無料で回すことができます。\n{0}連レアガチャを回しますか？" + 
		                                                                            (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty), gacha_count));
                        }
                        else
                        {
	                        // The count appears three times: in the heading, in the per-batch
	                        // price line and in the question.
	                        gachaDialogPanel.SetContentsText (3, 
			                                                                    string.Format ("ゴールデンボールで{0}連ガチャ\n" +
			                                                            "{1}回分ゴールデンボール{2}個\n" +
			                                                            "所持数：{3}個\n" +
			                                                                    "{4}連レアガチャを回しますか？"+
                                                                                (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                            gacha_count, gacha_count, fee_num, user_golden_ball_num, gacha_count));
                        }
                    }
                    else
                    {
                        // 個数が不足しているのでダイアログ表示
                        shortage = true;
                    }
                }
            }
            else
            {   // 足りないよ
                shortage = true;
            }
            
            if (shortage)
            {
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(4, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (4, gacha_name);
                    gachaDialogPanel.SetContentsText(4, 
                                                     string.Format("ゴールデンボール不足です！\nゴールデンボール所持数が\n{0}\u3000個不足しています。\n購入しますか？",
                        0 < discount_num && user_golden_ball_num < discounted_fee ? discounted_fee - user_golden_ball_num : fee_num - user_golden_ball_num));
                }
            }
        }
    }

    void OnGachaRare10Click()
    {
        additional_do_gacha = false;
        GachaRare10Click (gacha_data);
    }

    void OnGachaRare10SecondaryClick()
    {
        additional_do_gacha = true;
        GachaRare10Click (secondary_data);
    }

    /// <summary>
    /// Single ticket draw. The held count is read for the ticket id of the matching slot, so the
    /// two slots may use different tickets. There is no discount path for tickets.
    /// </summary>
    void GachaTicket1Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        gacha_count = 1;
        gacha_fee_type = LdbGacha.GachaType.SpecialTicket;

        int user_ticket_num = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        
        int fee_num = -1;   // -1 is not active

        // As with golden balls, slot 1 overrides slot 2 when both are tickets, for both the price
        // and which ticket is counted.
        if (data.fee_type_2 == LdbGacha.GachaType.SpecialTicket)
        {
            user_ticket_num = ldb_user.GetGachaTicketNum (data.ticket_param_2);
            fee_num = data.fee_param_2;
        }
        if (data.fee_type == LdbGacha.GachaType.SpecialTicket)
        {
            user_ticket_num = ldb_user.GetGachaTicketNum (data.ticket_param);
            fee_num = data.fee_param;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            // A price of 0 always passes, since the held count cannot be below 0.
            if (fee_num <= user_ticket_num)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(8, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (8, gacha_name);
                    gachaDialogPanel.SetContentsText (8, 
			                                                                string.Format (ticket_name + "で1回ガチャ\n" +
			                                                        "1回チケット{0}枚\n" +
			                                                        "所持数：{1}枚\n" + 
			                                                               gacha_name + "を回しますか？" + 
           		                                                                                  (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                        fee_num, user_ticket_num));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonTicketShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    // The shortfall is the price minus the tickets held; for example, a price of 3
                    // with 1 held shows 2.
                    gachaDialogPanel.SetContentsText (5, string.Format (ticket_name + "が不足です！\nチケット所持数が\n{0}\u3000枚不足しています。", (fee_num - user_ticket_num)));
                }
            }
        }
    }

    void OnGachaTicket1Click()
    {
        additional_do_gacha = false;
        GachaTicket1Click (gacha_data);
    }

    void OnGachaTicket1SecondaryClick()
    {
        additional_do_gacha = true;
        GachaTicket1Click (secondary_data);
    }

    /// <summary>
    /// Multi ticket draw. It resolves the slot as the single draw does, adds the slot's draw count,
    /// and confirms with layout 3.
    /// </summary>
    void GachaTicket10Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int user_ticket_num = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        
        gacha_count = 10;
        gacha_fee_type = LdbGacha.GachaType.SpecialTicket;
        int fee_num = -1;   // -1 is not active
        
        if (data.fee_type_2 == LdbGacha.GachaType.SpecialTicket)
        {
            user_ticket_num = ldb_user.GetGachaTicketNum (data.ticket_param_2);
            fee_num = data.fee_param_2;
            gacha_count = data.gacha_count_2;
        }
        if (data.fee_type == LdbGacha.GachaType.SpecialTicket)
        {
            user_ticket_num = ldb_user.GetGachaTicketNum (data.ticket_param);
            fee_num = data.fee_param;
            gacha_count = data.gacha_count;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= user_ticket_num)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }

                    gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (3, gacha_name);
                    gachaDialogPanel.SetContentsText (3, 
			                                                                                string.Format (ticket_name + "で{0}連ガチャ\n" +
			                                                                        "{1}回分チケット{2}枚\n" +
			                                                                        "所持数：{3}枚\n" +
			                                                                               "{4}連レアガチャを回しますか？" +
                                                                                           (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                        gacha_count, gacha_count, fee_num, user_ticket_num, gacha_count));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonTicketShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format (ticket_name + "が不足です！\nチケット所持数が\n{0}\u3000枚不足しています。", 
                                                                                                                (fee_num - user_ticket_num)));
                }
            }
        }
    }

    void OnGachaTicket10Click()
    {
        additional_do_gacha = false;
        GachaTicket10Click (gacha_data);
    }

    void OnGachaTicket10SecondaryClick()
    {
        additional_do_gacha = true;
        GachaTicket10Click (secondary_data);
    }

    /// <summary>
    /// Single coin draw, checked against GetDispMoney. The shortage dialog uses
    /// OnClickButtonGoldenballShortage, whose first button opens the golden-ball shop sequence.
    /// </summary>
    void GachaCoin1Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int possession_coin = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_coin = ldb_user.GetDispMoney();

        gacha_count = 1;
        gacha_fee_type = LdbGacha.GachaType.Coin;
        
        int fee_num = -1;

        // Slot 1 overrides slot 2 when both charge coins, as in the other handlers.
        if (data.fee_type_2 == LdbGacha.GachaType.Coin)
        {
            fee_num = data.fee_param_2;
        }
        if (data.fee_type == LdbGacha.GachaType.Coin)
        {
            fee_num = data.fee_param;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_coin)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(2, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (2, gacha_name);
                    gachaDialogPanel.SetContentsText (2, string.Format ("コインで1回ガチャ\n" +
			                                                                                    "1回コイン{0}枚\n" +
			                                                                                    "所持数：{1}枚\n" 
			                                                                              + "コインガチャを回しますか？" +
                                                                                           (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                             fee_num, possession_coin));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("コイン不足です！\nコイン所持数が\n{0}\u3000枚不足しています。", 
                                                                                                           (fee_num - possession_coin))); 
                }
            }
        }
    }

    void OnGachaCoin1Click()
    {
        additional_do_gacha = false;
        GachaCoin1Click (gacha_data);
    }

    void OnGachaCoin1SecondaryClick()
    {
        additional_do_gacha = true;
        GachaCoin1Click (secondary_data);
    }

    /// <summary>
    /// Multi coin draw. The draw count comes from the matching slot, with slot 1 taking priority.
    /// </summary>
    void GachaCoin10Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int possession_coin = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_coin = ldb_user.GetDispMoney ();

        gacha_count = 10;
        gacha_fee_type = LdbGacha.GachaType.Coin;

        int fee_num = -1;

        if (data.fee_type_2 == LdbGacha.GachaType.Coin)
        {
            fee_num = data.fee_param_2;
            gacha_count = data.gacha_count_2;
        }
        if (data.fee_type == LdbGacha.GachaType.Coin)
        {
            fee_num = data.fee_param;
            gacha_count = data.gacha_count;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_coin)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (3, gacha_name);
                    gachaDialogPanel.SetContentsText (3, string.Format ("コインで{0}連ガチャ\n" +
			                                                                                    "{1}回分コイン{2}枚\n" +
			                                                                                    "所持数：{3}枚\n" +
			                                                                                    "{4}連コインガチャを回しますか？" +
                                                                                          (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                               gacha_count, gacha_count, fee_num, possession_coin, gacha_count));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("コイン不足です！\nコイン所持数が\n{0}\u3000枚不足しています。", 
                                                                                                              (fee_num - possession_coin))); 
                }
            }
        }
    }

    void OnGachaCoin10Click()
    {
        additional_do_gacha = false;
        GachaCoin10Click (gacha_data);
    }

    void OnGachaCoin10SecondaryClick()
    {
        additional_do_gacha = true;
        GachaCoin10Click (secondary_data);
    }   

    /// <summary>
    /// Single medal draw, checked against GetDispMedal. It has the same structure as the coin draw,
    /// including the shared shortage handler.
    /// </summary>
    void GachaMedal1Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        gacha_count = 1;
        gacha_fee_type = LdbGacha.GachaType.Medal;

        int possession_medal = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_medal = ldb_user.GetDispMedal();

        int fee_num = -1;

        if (data.fee_type_2 == LdbGacha.GachaType.Medal)
        {
            fee_num = data.fee_param_2;
        }
        if (data.fee_type == LdbGacha.GachaType.Medal)
        {
            fee_num = data.fee_param;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_medal)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(2, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (2, gacha_name);
                    gachaDialogPanel.SetContentsText (2, string.Format ("メダルで1回ガチャ\n" +
			                                                                                    "1回メダル{0}枚\n" +
			                                                                                    "所持数：{1}枚\n" 
			                                                                                + "メダルガチャを回しますか？" +
                                                                                          (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                              fee_num, possession_medal));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("メダル不足です！\nメダル所持数が\n{0}\u3000枚不足しています。", 
                                                                                                              (fee_num - possession_medal))); 
                }
            }
        }
    }

    void OnGachaMedal1Click()
    {
        additional_do_gacha = false;
        GachaMedal1Click (gacha_data);
    }

    void OnGachaMedal1SecondaryClick()
    {
        additional_do_gacha = true;
        GachaMedal1Click (secondary_data);
    }

    /// <summary>
    /// Multi medal draw. The count and price come from the matching slot, with slot 1 taking
    /// priority.
    /// </summary>
    void GachaMedal10Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int possession_medal = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_medal = ldb_user.GetDispMedal();

        gacha_count = 10;
        gacha_fee_type = LdbGacha.GachaType.Medal;
        int fee_num = -1;
        
        if (data.fee_type_2 == LdbGacha.GachaType.Medal)
        {
            fee_num = data.fee_param_2;
            gacha_count = data.gacha_count_2;
        }
        if (data.fee_type == LdbGacha.GachaType.Medal)
        {
            fee_num = data.fee_param;
            gacha_count = data.gacha_count;
        }
        
        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_medal)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (3, gacha_name);
                    gachaDialogPanel.SetContentsText (3, string.Format ("メダルで{0}連ガチャ\n" +
			                                                                                    "{1}回分メダル{2}枚\n" +
			                                                                                    "所持数：{3}個\n" +
			                                                                                    "{4}連メダルガチャを回しますか？" +
                                                                                           (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                               gacha_count, gacha_count, fee_num, possession_medal, gacha_count));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("メダル不足です！\nメダル所持数が\n{0}\u3000枚不足しています。", 
                                                                                                              (fee_num - possession_medal))); 
                }
            }
        }
    }

    void OnGachaMedal10Click()
    {
        additional_do_gacha = false;
        GachaMedal10Click (gacha_data);
    }

    void OnGachaMedal10SecondaryClick()
    {
        additional_do_gacha = true;
        GachaMedal10Click (secondary_data);
    }

    /// <summary>
    /// Single rare-medal draw, checked against GetDispRereMedal.
    /// </summary>
    void GachaRareMedal1Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        gacha_count = 1;
        gacha_fee_type = LdbGacha.GachaType.RareMedal;

        int possession_raremedal = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_raremedal = ldb_user.GetDispRereMedal();

        int fee_num = -1;
        
        if (data.fee_type_2 == LdbGacha.GachaType.RareMedal)
        {
            fee_num = data.fee_param_2;
        }
        if (data.fee_type == LdbGacha.GachaType.RareMedal)
        {
            fee_num = data.fee_param;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_raremedal)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(2, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (2, gacha_name);
                    gachaDialogPanel.SetContentsText (2, string.Format ("レアメダルで1回ガチャ\n" +
			                                                                                    "1回レアメダル{0}枚\n" +
			                                                                                    "所持数：{1}枚\n" 
			                                                                                  + "レアメダルガチャを回しますか？" +
                                                                                              (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                             fee_num, possession_raremedal));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("レアメダル不足です！\nレアメダル所持数が\n{0}\u3000枚不足しています。", 
                                                                                                                (fee_num - possession_raremedal))); 
                }
            }
        }
    }

    void OnGachaRareMedal1Click()
    {
        additional_do_gacha = false;
        GachaRareMedal1Click (gacha_data);
    }

    void OnGachaRareMedal1SecondaryClick()
    {
        additional_do_gacha = true;
        GachaRareMedal1Click (secondary_data);
    }

    /// <summary>
    /// Multi rare-medal draw. The count and price come from the matching slot, with slot 1 taking
    /// priority.
    /// </summary>
    void GachaRareMedal10Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int possession_buzzmedal = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_buzzmedal = ldb_user.GetDispRereMedal ();

        gacha_count = 10;
        gacha_fee_type = LdbGacha.GachaType.RareMedal;
        int fee_num = -1;

        if (data.fee_type_2 == LdbGacha.GachaType.RareMedal)
        {
            fee_num = data.fee_param_2;
            gacha_count = data.gacha_count_2;
        }
        if (data.fee_type == LdbGacha.GachaType.RareMedal)
        {
            fee_num = data.fee_param;
            gacha_count = data.gacha_count;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_buzzmedal)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (3, gacha_name);
                    gachaDialogPanel.SetContentsText (3, string.Format ("レアメダルで{0}連ガチャ\n" +
			                                                                                    "{1}回分レアメダル{2}枚\n" +
			                                                                                    "所持数：{3}枚\n" +
			                                                                                    "{4}連レアメダルガチャを回しますか？" +
                                                                                          (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                               gacha_count, gacha_count, fee_num, possession_buzzmedal, gacha_count));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonGoldenballShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("レアメダル不足です！\nレアメダル所持数が\n{0}\u3000枚不足しています。", 
                                                                                                                  (fee_num - possession_buzzmedal))); 
                }
            }
        }
    }

    void OnGachaRareMedal10Click()
    {
        additional_do_gacha = false;
        GachaRareMedal10Click (gacha_data);
    }

    void OnGachaRareMedal10SecondaryClick()
    {
        additional_do_gacha = true;
        GachaRareMedal10Click (secondary_data);
    }

    /// <summary>
    /// Single friendship-point draw, checked against GetDispFriendPoint. Its shortage dialog uses
    /// OnClickButtonFpShortage, which only restores the back sequence and closes.
    /// </summary>
    void GachaFriendshipPoint1Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        gacha_count = 1;
        gacha_fee_type = LdbGacha.GachaType.FriendshipPoint;

        int possession_buzzmedal = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_buzzmedal = ldb_user.GetDispFriendPoint();

        int fee_num = -1;
        if (data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
        {
            fee_num = data.fee_param_2;
        }
        if (data.fee_type == LdbGacha.GachaType.FriendshipPoint)
        {
            fee_num = data.fee_param;
        }

        GachaNameSetting (data);

        if (0 <= fee_num)
        {
            if (fee_num <= possession_buzzmedal)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(2, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (2, gacha_name);
                    gachaDialogPanel.SetContentsText (2, string.Format ("フレンドポイントで1回ガチャ\n" +
			                                                                                    "1回分 {0} FP\n" +
			                                                                                    "所持数：{1}FP\n" 
			                                                                                  + "フレンドポイントガチャを回しますか？" +
                                                                                              (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                             fee_num, possession_buzzmedal));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonFpShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("フレンドポイント不足です！\n{0}FP不足しています。", 
                                                                                                                (fee_num - possession_buzzmedal))); 
                }
            }
        }
    }

    /// <summary>
    /// Sends the primary record to the single friendship-point handler.
    /// </summary>
    void OnGachaFree1Click()
    {
        additional_do_gacha = false;
        GachaFriendshipPoint1Click (gacha_data);
    }

    /// <summary>
    /// Sends the secondary record to the single friendship-point handler, so DoGachaRare draws
    /// additional_id.
    /// </summary>
    void OnGachaFree1SecondaryClick()
    {
        additional_do_gacha = true;
        GachaFriendshipPoint1Click (secondary_data);
    }

    /// <summary>
    /// Multi friendship-point draw. The count and price come from the matching slot, with slot 1
    /// taking priority.
    /// </summary>
    void GachaFriendshipPoint10Click(LdbGacha.Gacha data)
    {
        if (!enable_gacha_button)
        {
            return;
        }

        if (!IsOpen ()) {
            return;
        }

        int possession_buzzmedal = 0;
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        possession_buzzmedal = ldb_user.GetDispFriendPoint();

        gacha_count = 10;
        gacha_fee_type = LdbGacha.GachaType.FriendshipPoint;
        int fee_num = -1;

        if (data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint)
        {
            fee_num = data.fee_param_2;
            gacha_count = data.gacha_count_2;
        }
        if (data.fee_type == LdbGacha.GachaType.FriendshipPoint)
        {
            fee_num = data.fee_param;
            gacha_count = data.gacha_count;
        }

        GachaNameSetting (data);
        
        if (0 <= fee_num)
        {
            if (fee_num <= possession_buzzmedal)
            {	// 足りるよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(3, OnClickButtonGachaRareDialog);
                    gachaDialogPanel.SetCaptionText (3, gacha_name);
                    gachaDialogPanel.SetContentsText (3, string.Format ("フレンドポイントで{0}連ガチャ\n" +
			                                                                                    "{1}回分 {2} FP\n" +
			                                                                                    "所持数：{3} FP\n" +
			                                                                                    "{4}連フレンドポイントガチャを回しますか？" +
                                                                                           (IsPlayerOver(gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
			                                                                               gacha_count, gacha_count, fee_num, possession_buzzmedal, gacha_count));
                }
            }
            else
            {	// 足りないよ
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence (string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonFpShortage);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, string.Format ("フレンドポイント不足です！\n{0}FP不足しています。", 
                                                                                                                  (fee_num - possession_buzzmedal))); 
                }
            }
        }
    }

    /// <summary>
    /// Sends the primary record to the multi friendship-point handler.
    /// </summary>
    void OnGachaFreeMultiClick()
    {
        additional_do_gacha = false;
        GachaFriendshipPoint10Click (gacha_data);
    }

    void OnGachaFreeMultiSecondaryClick()
    {
        additional_do_gacha = true;
        GachaFriendshipPoint10Click (secondary_data);
    }

    /// <summary>
    /// True when CheckPlayerMaxOver's value plus the draw count is above 0. For example, a value of
    /// -5 with a 10-draw gives 5, so the warning is shown; with a single draw it gives -4 and no
    /// warning.
    /// </summary>
    bool IsPlayerOver (int _increase_player_count)
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser> ();

        int over_num = ldb_user.CheckPlayerMaxOver() + _increase_player_count;

        return (0 < over_num);
    }

    /// <summary>
    /// Shared handler for every confirm dialog. Button 0 confirms: the owner is told a draw is
    /// starting and the tutorial is finished, then DoGachaRare runs. Any other button restores the
    /// default back sequence. The dialog is dismissed either way.
    /// </summary>
    void OnClickButtonGachaRareDialog(int buttonId)
    {
        if (buttonId == 0)
        {
            if (null != root_seq_base)
            {
                root_seq_base.SetBackSequence (string.Empty);
                root_seq_base.OnStartDoGachaRare ();
                root_seq_base.FinishTutorial ();
                // Cleared on the owner before the draw request goes out.
                root_seq_base.do_refresh_because_discount_change = false;
            }
            DoGachaRare ();
        }
        else
        {
            if (null != root_seq_base)
            {
                root_seq_base.SetBackSequence (GachaTop.DEFAULT_BACK_SEQ);
            }
        }
        gachaDialogPanel.Dismiss();
    }

    /// <summary>
    /// Button 0 switches to the golden-ball shop sequence; any other button restores the default
    /// back sequence. The dialog closes in both cases.
    /// </summary>
    void OnClickButtonGoldenballShortage(int buttonId)
    {
        if (buttonId == 0)
        {
            if (null != root_seq_base)
            {
                root_seq_base.ChangeSequence ("ui_shop_GB", false, true);
            }
        }
        else
        {
            if (null != root_seq_base)
            {
                root_seq_base.SetBackSequence (GachaTop.DEFAULT_BACK_SEQ);
            }
        }

        gachaDialogPanel.Dismiss();
    }

    /// <summary>
    /// The ticket shortage dialog has no shop path: any button restores the back sequence and
    /// closes it.
    /// </summary>
    void OnClickButtonTicketShortage(int buttonId)
    {
        if (null != root_seq_base)
        {
            root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
        }

        gachaDialogPanel.Dismiss();
    }

    void OnClickButtonFpShortage(int buttonId)
    {
        if (null != root_seq_base)
        {
            root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
        }
        
        gachaDialogPanel.Dismiss();
    }

    /// <summary>
    /// Restores the back sequence and closes the dialog. It does not touch the button lock or the
    /// collider mask.
    /// </summary>
    void OnClickButtonAlreadyClosed(int buttonId)
    {
        if (null != root_seq_base)
        {
            root_seq_base.SetBackSequence (GachaTop.DEFAULT_BACK_SEQ);
        }

        gachaDialogPanel.Dismiss();
    }

    /// <summary>
    /// Used when this entry's data is out of date. It sets the static flag so the gacha data is
    /// fetched again, then reloads the gacha sequence.
    /// </summary>
    void OnClickButtonAlreadyClosedWithRefresh(int buttonId)
    {
        gachaDialogPanel.Dismiss ();
        GachaTop.force_gacha_communication = true;
        SequenceManager.Instance.ChangeSequence ("ui_gacha", true, false);
    }

    /// <summary>
    /// Locks the buttons, picks the id to draw, updates the shared limit list and starts the
    /// request. The result arrives in OnGachaFinishRare.
    /// </summary>
    void DoGachaRare()
    {
        enable_gacha_button = false;

        int gacha_id = gacha_data.gacha_id;
        // Secondary draws use the primary record's additional_id, not secondary_data.gacha_id.
        if (additional_do_gacha)
        {
            gacha_id = gacha_data.additional_id;
            if (null != root_seq_base) {
                // Masks input on the owner until OnGachaFinishRare lifts it on an error, or the
                // sequence changes after success.
                root_seq_base.SetColliderMask (true);
                // The primary id is recorded when this secondary draw uses the secondary's last
                // play while the primary is already exhausted.
                if (is_pre_lotting_over [1] && is_lotting_over [0]) {
                    GachaTop.only_one_show_limit_count_gacha_id.Add (gacha_data.gacha_id);
                }
            }
        } else {
            if (null != root_seq_base) {
                root_seq_base.SetColliderMask (true);
                // A primary draw that uses the last play is recorded at once when there is no
                // secondary record. With a secondary record, it is recorded only if the secondary
                // is already exhausted.
                if (is_pre_count_over) {
                    if (IsSecondary) {
                        if (is_lotting_over [1]) {
                            GachaTop.only_one_show_limit_count_gacha_id.Add (gacha_data.gacha_id);
                        }
                    } else {
                        GachaTop.only_one_show_limit_count_gacha_id.Add (gacha_data.gacha_id);
                    }
                }
            }
        }

        int item_dispose_flg = 0;   // アイテム自動売却しない

        LdbGacha ldb_gacha_table = LDBManager.Instance.GetTable <LdbGacha>();
        // The finish callback is assigned rather than added, replacing any earlier one on the
        // shared LdbGacha table, so only this entry's handler receives the result.
        ldb_gacha_table.onGachaFinish =  new LdbGacha.OnGachaFinish (OnGachaFinishRare);
        // ここでガチャをまわす
        ldb_gacha_table.StartGacha((int)gacha_id, gacha_count, item_dispose_flg,false, gacha_fee_type);
    }

    /// <summary>
    /// Handles the result in a fixed order: result status first, then golden-ball discount, premium
    /// pass and daily gacha errors, and only then the _is_error flag. Error paths unlock the
    /// buttons and the mask, except the two time-outs, which reload the gacha screen through the
    /// refresh handler. Success plays the effect with the buttons still locked.
    /// </summary>
    void OnGachaFinishRare(bool _is_error)
    {
        LdbGacha ldb_gacha_table = LDBManager.Instance.GetTable<LdbGacha>();
        
        if( ldb_gacha_table.Result_status == LdbGacha.ResultStatus.Error)
        {
            if (null != root_seq_base)
            {
                root_seq_base.SetBackSequence(string.Empty);
            }
            // Its close handler restores the back sequence only; the unlock happens right here
            // instead.
            gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
            gachaDialogPanel.SetCaptionText (5, gacha_name);
            gachaDialogPanel.SetContentsText (5, string.Format ("通信に失敗しました。\n時間をおいて再度お試しください。"));

            enable_gacha_button = true;
            
            if (null != root_seq_base)
            {
                root_seq_base.SetColliderMask (false);
            }
        }
        else if (ldb_gacha_table.Result_status == LdbGacha.ResultStatus.TimeOut)
        {
            if (null != root_seq_base)
            {
                root_seq_base.SetBackSequence(string.Empty);
            }

            string message = string.Empty;
            DateTime dt = DateTime.Now;
            // Compares close_time with the device clock: a past close time reports the gacha as
            // ended, otherwise as reset. Either way, closing the dialog forces a refreshed reload.
            if (DateTime.Parse(gacha_data.close_time).CompareTo(dt) < 0)
            {
                message = "このガチャは\nすでに終了しています。";
            }
            else
            {
                message = "このガチャは\nすでにリセットしています。";
            }
            
            gachaDialogPanel.Show(5, OnClickButtonAlreadyClosedWithRefresh);
            gachaDialogPanel.SetCaptionText (5, gacha_name);
            gachaDialogPanel.SetContentsText (5, string.Format (message));
        }
        else if (ldb_gacha_table.Result_status == LdbGacha.ResultStatus.TicketTimeOut)
        {
            // An expired ticket gets the same refresh-on-close dialog, and the buttons stay locked
            // until the reload.
            if (null != root_seq_base)
            {
                root_seq_base.SetBackSequence (string.Empty);
            }
            
            gachaDialogPanel.Show (5, OnClickButtonAlreadyClosedWithRefresh);
            gachaDialogPanel.SetCaptionText (5, gacha_name);
            gachaDialogPanel.SetContentsText (5, string.Format ("チケットの期限が切れています。"));
        }
        else if (ldb_gacha_table.GbDiscountError != LdbGacha.GB_DISCOUNT_ERROR.NONE)
        {
            // Each discount error opens a one-button message popup whose button forces a refreshed
            // reload of the gacha screen through OnGbDiscountErrorPopupFinish.
            if (LdbGacha.GB_DISCOUNT_ERROR.TIME_OUT == ldb_gacha_table.GbDiscountError)
            {
                if (null != root_seq_base) {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message",
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle (string.Format ("{0}", gacha_name), false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "GB割引パスの残り時間が切れました。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnGbDiscountErrorPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
            else if (LdbGacha.GB_DISCOUNT_ERROR.CHANGE_RATE == ldb_gacha_table.GbDiscountError)
            {
                if (null != root_seq_base) {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message",
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle (string.Format ("{0}",gacha_name), false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "GB割引パスの割引率が変更されました。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnGbDiscountErrorPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
            else if (LdbGacha.GB_DISCOUNT_ERROR.UNKNOWN_ERROR == ldb_gacha_table.GbDiscountError)
            {
                if (null != root_seq_base)
                {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message",
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle (string.Format ("{0}",gacha_name), false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "予期せぬエラーが発生したため、\nガチャが行われませんでした。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnGbDiscountErrorPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
        }
        else if (ldb_gacha_table.PremiumPassError != LdbGacha.PREMIUM_PASS_ERROR.NONE)
        {
            // A premium-pass time-out also clears the user's premium info locally and refreshes
            // the header. Its popup reloads the gacha screen without forcing a refresh.
            if (LdbGacha.PREMIUM_PASS_ERROR.TIME_OUT == ldb_gacha_table.PremiumPassError)
            {
                if (null != root_seq_base) {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message",
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle ("警告", false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "ガチャ選択中にプレミアムパスの\n有効期限が切れた為、\nガチャをキャンセル致しました。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnPremiumMemberTimeOverPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();

                    LdbUser ldb_user = LDBManager.Instance.GetTable <LdbUser> ();
                    ldb_user.ResetUserPremiumInfo ();

                    Header.Instance.Refresh();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
            else if (LdbGacha.PREMIUM_PASS_ERROR.OTHER_ERROR == ldb_gacha_table.PremiumPassError)
            {
                if (null != root_seq_base) {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message",
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle ("警告", false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "予期せぬエラーが発生したため、\nガチャが行われませんでした。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnPremiumMemberTimeOverPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
        }
        else if (ldb_gacha_table.DailyGachaError != LdbGacha.DAILY_GACHA_ERROR.NONE)
        {
            // Daily gacha errors reuse the discount popup callback, so they also force a refreshed
            // reload when the popup closes.
            if (LdbGacha.DAILY_GACHA_ERROR.TIME_OUT == ldb_gacha_table.DailyGachaError)
            {
                if (null != root_seq_base)
                {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", 
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle (string.Format ("{0}", gacha_name), false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "ガチャの期限を過ぎました。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnGbDiscountErrorPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;

                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
            else if (LdbGacha.DAILY_GACHA_ERROR.FEVER_TIME == ldb_gacha_table.DailyGachaError)
            {
                if (null != root_seq_base)
                {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", 
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle ("フィーバータイム終了", false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "フィーバータイムが終了しました。\n\nガチャを実行せずにプライベートガチャTOPへ戻ります。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnGbDiscountErrorPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
            else if (LdbGacha.DAILY_GACHA_ERROR.UNKNOWN_ERROR == ldb_gacha_table.DailyGachaError)
            {
                if (null != root_seq_base)
                {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message",
                                                                                                  new Vector3(0, 0, -15), 
                                                                                                  root_seq_base);
                    message_pop.GetComponent<ui_popup_message>().SetTitle (string.Format ("{0}",gacha_name), false);
                    message_pop.GetComponent <ui_popup_message>().message.text = "予期せぬエラーが発生したため、\nガチャが行われませんでした。";
                    message_pop.GetComponent <OneButtonPopup> ().onTouchButton = OnGbDiscountErrorPopupFinish;
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                enable_gacha_button = true;
                
                if (null != root_seq_base)
                {
                    root_seq_base.SetColliderMask (false);
                }
            }
        }
        else if (!_is_error)
        {
            // Success: the present list is requested before the effect starts.
            LDBManager.Instance.GetTable<LdbPresent>().GetNetworkPresentList();
            
            ShowGachaEffect();
        }
        else
        {
            // A failure with no specific error. Golden-ball and team info are renewed and the
            // buttons are unlocked, with no dialog.
            ldb_gacha_table.RenewalGbAndTeamInfo ();
            enable_gacha_button = true;
            
            if (null != root_seq_base)
            {
                root_seq_base.SetColliderMask (false);
            }
        }
    }

    /// <summary>
    /// Reloads the gacha screen without setting the forced-communication flag.
    /// </summary>
    void OnPremiumMemberTimeOverPopupFinish ()
    {
        SequenceManager.Instance.ChangeSequence ("ui_gacha", true, false);
    }

    /// <summary>
    /// Sets the static flag so the reloaded gacha screen fetches fresh data.
    /// </summary>
    void OnGbDiscountErrorPopupFinish ()
    {
        GachaTop.force_gacha_communication = true;
        SequenceManager.Instance.ChangeSequence ("ui_gacha", true, false);
    }

    /// <summary>
    /// Unlocks the buttons and lifts the collider mask, the same as the error branches of
    /// OnGachaFinishRare.
    /// </summary>
    void OnCloseErrorPopup_01 ()
    {
        enable_gacha_button = true;
        

        if (null != root_seq_base)
        {
            root_seq_base.SetColliderMask (false);
        }
    }

    /// <summary>
    /// Creates the effect prefab under centerAnchor on first use, then subscribes the finish
    /// handler, starts the effect and hides the owner's content panels.
    /// </summary>
    void ShowGachaEffect()
    {
        print ("ShowGachaEffect");
        // 演出を行う
        if (gachaEffect == null)
        {
            gachaEffect = NGUITools.AddChild (centerAnchor, Resources.Load ("Prefabs/UI_Parts/Gacha/GachaEffect") as GameObject);
            gachaEffect.SetActive(true);
            Vector3 pos = gachaEffect.transform.localPosition;
            // Placed at z -10 with unit scale, whatever the prefab's own values are.
            pos.z = -10;
            gachaEffect.transform.localPosition = pos;
            
            Vector3 localScale = gachaEffect.transform.localScale;
            localScale.x = localScale.y = localScale.z = 1;
            gachaEffect.transform.localScale = localScale;
        }
        gachaEffect.SetActive(true);
        gachaEffect.GetComponent <GachaEffect>().onGachaEffectFinished +=  new GachaEffect.OnGachaEffectFinished (OnGachaEffectFinish);
        
        // A table_id of -1 means the record has no panel data. Otherwise the panel items and
        // probabilities are passed to the effect.
        if (gacha_data.panel_gacha_info.table_id == -1) {
            gachaEffect.GetComponent <GachaEffect> ().Init (true);
        } else {
            gachaEffect.GetComponent <GachaEffect> ().Init (true, gacha_data.panel_gacha_info.items, gacha_data.panel_gacha_info.probabilities);
        }
        
        if (null != root_seq_base && null != root_seq_base.go_content_panels)
        {
            foreach (GameObject go in root_seq_base.go_content_panels)
            {
                // The content panels stay hidden; OnGachaEffectFinish leaves them that way and
                // changes sequence instead.
                go.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Hides the effect, requests the gacha info again so remaining counts are current, and
    /// switches the owner to the result sequence.
    /// </summary>
    void OnGachaEffectFinish()
    {
        print ("OnGachaEffectFinish");
        gachaEffect.SetActive(false);
        
        //------------------
        // ガチャの残り回数を変更
        //------------------
        LdbGacha ldb_gacha_table = LDBManager.Instance.GetTable<LdbGacha>();
        ldb_gacha_table.NetworkGachaInfo();
        
        if (null != root_seq_base)
        {
            root_seq_base.ChangeSequence("ui_kakutoku_senshu_shosai", false, true);
        }
    }

    /// <summary>
    /// Opens the information popup, looks it up by its instantiated "(Clone)" name, and initialises
    /// it with this entry's primary record.
    /// </summary>
    void OnShowDetail()
    {
        if (null != root_seq_base) {
            SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_gacha_information", 
                                                           new Vector3 (0, 0, -15), 
                                                           root_seq_base);
            
            ui_popup_gacha_information popup = GameObject.Find ("ui_popup_gacha_information(Clone)").GetComponent<ui_popup_gacha_information> ();
            if (null != popup) {
                popup.Init (gacha_data, gacha_data.gacha_id);
            }
        }
    }

    /// <summary>
    /// Shows a connecting popup while the probability data is fetched. The callback opens the
    /// probability popup on code 0, a period-ended message on code 1 and a generic error otherwise.
    /// The connecting popup is closed in every case.
    /// </summary>
    void OnShowDetailAndProbability()
    {
        if (null != root_seq_base) {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_connecting", 
                                                           new Vector3 (0, 0, -20), 
                                                           root_seq_base);

            LdbGacha ldb_gacha = LDBManager.Instance.GetTable<LdbGacha> ();
            ldb_gacha.GetGachaProbability (gacha_data.gacha_id, (int _error)=> {
                if (_error == 0) {
                    GameObject popup_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_gacha_probability",
                                                                                             new Vector3 (0, 0, -15),
                                                                                             root_seq_base);
                    
                    if (null != popup_object) {
                        ui_popup_gacha_probability popup_script = popup_object.GetComponent<ui_popup_gacha_probability> ();
                        if (null != popup_script) {
                            popup_script.Init ();
                        }
                    }
                } else if (_error == 1) {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", 
                                                                                            new Vector3 (0, 0, -15), 
                                                                                            root_seq_base);
                    message_pop.GetComponent <ui_popup_message> ().SetTitle ("エラー", false);
                    message_pop.GetComponent <ui_popup_message> ().message.text = "ガチャ提供期間を過ぎています。";
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                } else {
                    GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", 
                                                                                            new Vector3 (0, 0, -15), 
                                                                                            root_seq_base);
                    message_pop.GetComponent <ui_popup_message> ().SetTitle ("エラー", false);
                    message_pop.GetComponent <ui_popup_message> ().message.text = "ガチャ提供割合情報を取得することができませんでした。";
                    message_pop.GetComponent <ResizePopup> ().SizeToFit ();
                }
                if (popup != null) {
                    popup.GetComponent <SeqPopup> ().Close ();
                }
            });
           
        }
    }

    /// <summary>
    /// Gate run by every click handler. It returns true only when the record is marked for display,
    /// the premium rank is met, LdbGacha reports the gacha open and, for a record with a reset
    /// time, IsReset returns true. Each failing check after the display flag shows its own popup or
    /// dialog.
    /// </summary>
    private bool IsOpen() {
        // Stays false when display is not _DISPLAY, so the click is dropped without any dialog.
        bool result = false;
        LdbGacha ldb_gacha_table = LDBManager.Instance.GetTable <LdbGacha> ();
        LdbUser ldb_user = LDBManager.Instance.GetTable <LdbUser>();
        if (gacha_data.display == (int)LdbGacha.GachaDisplayInfo._DISPLAY) {
            result = true;
            
            LdbUser.PREMIUM_MEMBERSHIP_INFO user_premium_member_ship_info = ldb_user.GetUserPremiumMemberShipInfo (true);
            
            LdbUser.PREMIUM_MEMBERSHIP_INFO target_premium_member_info = ldb_user.GetPremiumMemberShipInfo (gacha_data.necessary_premium_member_rank);
            
            // Blocked when there is no membership and a nonzero rank is required, or when the
            // membership's rank value is below the required one. For example, with a required rank
            // of 2, no membership blocks, rank 1 blocks and rank 2 passes.
            if (null == user_premium_member_ship_info && gacha_data.necessary_premium_member_rank != 0 ||
                (null != user_premium_member_ship_info && (int)user_premium_member_ship_info.rank < (int)gacha_data.necessary_premium_member_rank)) {
                
                GameObject message_pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_goto_premiumpack_shop", 
                                                                                        new Vector3 (0f, 0f, -15), 
                                                                                        root_seq_base);
                
                if (null != message_pop) {
                    ui_popup_goto_premiumpack_shop message_pop_script = message_pop.GetComponent<ui_popup_goto_premiumpack_shop> ();
                    if (null != message_pop_script) {
                        
                        message_pop_script.Init (gacha_data.name, 
                                                 string.Format ("このガチャは{0}以上の\nランクのプレミアムパスを所持している\nプレイヤーの方のみが引けるガチャとなっております。\nこのガチャを引くには、購入所にて\nプレミアムパスを獲得する必要がございます。", 
                                                                target_premium_member_info.name));
                    }
                }
                
                return false;
            }
            
            // Asks LdbGacha about this gacha id. A closed gacha shows a dialog whose handler only
            // restores the back sequence.
            if (!ldb_gacha_table.IsOpen((LdbGacha.GachaId)gacha_data.gacha_id))
            {
                if (null != gachaDialogPanel)
                {
                    if (null != root_seq_base)
                    {
                        root_seq_base.SetBackSequence(string.Empty);
                    }
                    gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
                    gachaDialogPanel.SetCaptionText (5, gacha_name);
                    gachaDialogPanel.SetContentsText (5, 
                                                                                string.Format ("このガチャは\nすでに終了しています。"));
                }

                return false;
            }
            
            // Only records with a step-up reset time are checked with IsReset.
            if (gacha_data.stepup_reset_date != string.Empty) {
                if (!ldb_gacha_table.IsReset (gacha_data)) {
                    if (null != gachaDialogPanel)
                    {
                        if (null != root_seq_base)
                        {
                            root_seq_base.SetBackSequence(string.Empty);
                        }
                        gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
                        gachaDialogPanel.SetCaptionText (5, gacha_name);
                        gachaDialogPanel.SetContentsText (5, string.Format ("このガチャは\nすでにリセットしています。"));
                    }

                    return false;
                }
            }
        }
        return result;
    }
    
    /// <summary>
    /// Greys every child sprite and turns off the BoxCollider on the object itself, so it stops
    /// receiving touches.
    /// </summary>
    private void Disabled(GameObject uib)
    {
        UISprite[] temp = uib.transform.GetComponentsInChildren<UISprite>();
        
        uib.GetComponent<BoxCollider> ().enabled = false;

        foreach(UISprite s in temp){
            s.color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
        }
	}

	/// <summary>
	/// Greys every sprite under the object to half brightness and disables the UIButton components
	/// on the object itself. GetComponents does not look at children, and the collider stays on.
	/// </summary>
	private void Grayout(GameObject uib){
		UISprite[] temp = uib.transform.GetComponentsInChildren<UISprite>();

		foreach(UISprite s in temp){
			s.color = new Color (0.5f, 0.5f, 0.5f, 1.0f);
		}

        UIButton[] btn = uib.transform.GetComponents<UIButton>();

        foreach (UIButton b in btn)
        {
            b.enabled = false;
        }
    }

    /// <summary>
    /// Runs once per record. It stops at once for an exhausted record. Otherwise each currency
    /// helper sets up its own button, then the Secondary-priority button is shifted and the premium
    /// rank check is recorded.
    /// </summary>
    private void EnableGachaEffectiveButtonSecondary(LdbGacha.Gacha data, int type)
    {
        //------------------
        // ボタンの表示処理
        //------------------
        //--------------------
        // ガチャ回数枯渇確認
        //--------------------
        if (CheckCountOver (type, data)) {
			// An exhausted record gets only its X button. The price helpers and the premium check
			// below are skipped for it.
			return;
		}

        //--------------------
        // チケット
        //--------------------
        SetUseTicketButton(data);

        //--------------------
        // ゴールデンボール
        //--------------------
        SetUseGoldenballButton(data);

        //--------------------
        // コイン
        //--------------------
        SetUseCoinButton(data);

        //--------------------
        // メダル
        //--------------------
        SetUseMedalButton(data);

        //--------------------
        // レアメダル
        //--------------------
        SetUseRaremedalButton(data);

        //--------------------
        // フレンドポイント
        //--------------------
        SetUseFriendshipPointButton(data);
        
        //--------------------
        // ボタンの横置き
        //--------------------
        if (additional_button_add)
        {
            // Only on the second pass. current_set_button holds the last button set for a
            // Secondary-priority record in either pass, and it moves 296 units left.
            if (current_set_button != null)
            {
                Vector3 current_button_position = current_set_button.transform.localPosition;
                current_button_position.x -= 296f;

                current_set_button.transform.localPosition = current_button_position;
            }
        }

        //--------------------
        // チケット、ゴールデンボールがグレーになってはいけない条件
        //--------------------
        LdbUser ldb = LDBManager.Instance.GetTable<LdbUser>();
        LdbUser.PREMIUM_MEMBERSHIP_INFO user_premium_member_ship_info = ldb.GetUserPremiumMemberShipInfo (true);
        // Same rank rule as IsOpen. If either record fails, membership_gacha_ok becomes false for
        // both, and nothing here sets it back.
        if (null == user_premium_member_ship_info && data.necessary_premium_member_rank != 0 ||
            (null != user_premium_member_ship_info && (int)user_premium_member_ship_info.rank < (int)data.necessary_premium_member_rank))
        {
            membership_gacha_ok = false;
        }
    }

    /// <summary>
    /// Shows the ticket price button when the record's chosen fee slot is a ticket. With one slot,
    /// that slot is used. With two, CheckFeeCost picks slot 1 when the user can pay it and slot 2
    /// otherwise. For example, slot 1 golden ball 50, slot 2 ticket 1 and a balance of 30 make slot
    /// 1 unaffordable, so the ticket button appears and the golden-ball helper shows nothing.
    /// </summary>
    void SetUseTicketButton (LdbGacha.Gacha data)
    {
        int cost = 0;
        int lotting_count = 0;
        int possession_num = 0;

        if (LdbGacha.GachaType.None == data.fee_type_2)
        {
            if (LdbGacha.GachaType.SpecialTicket == data.fee_type)
            {
                cost = data.fee_param;
                lotting_count = data.gacha_count;
                LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
                possession_num = ldbUser.GetGachaTicketNum(data.ticket_param);
            }
        }
        else
        {
            // The other currency helpers make the same slot choice. With two slots, at most the
            // currency of the chosen slot gets a button.
            if (!CheckFeeCost (data))
            {
                if (LdbGacha.GachaType.SpecialTicket == data.fee_type_2)
                {
                    cost = data.fee_param_2;
                    lotting_count = data.gacha_count_2;
                    LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
                    possession_num = ldbUser.GetGachaTicketNum(data.ticket_param_2);
                }
            }
            else
            {
                if (LdbGacha.GachaType.SpecialTicket == data.fee_type)
                {
                    cost = data.fee_param;
                    lotting_count = data.gacha_count;
                    LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
                    possession_num = ldbUser.GetGachaTicketNum(data.ticket_param);
                }
            }
        }

        // A cost of 0 returns before the button is touched, so a zero-price ticket slot shows no
        // ticket button.
        if (0 == cost)
        {// チケットガチャではない
            return;
        }

        GameObject button = null;
        GachaSetDispNum button_disp_num = null;
        GachaSetDispNum button_count_disp_num = null;
        UISprite button_ticket_name = null;

        // More than one draw picks the multi button and its count display. The priority picks the
        // primary or the secondary button set.
        if (lotting_count > 1)
        {
            // 複数
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority)
            {
                button = button10Tk;
                button_disp_num = rareM_TK_disp_num;
                button_ticket_name = rareM_TK_ticket_name;
                button_count_disp_num = rareM_TK_count_disp_num;
            }
            else
            {
                button = button10TkSecondary;
                button_disp_num = rareM_TK_secondary_disp_num;
                button_ticket_name = rareM_TK_secondary_ticket_name;
                button_count_disp_num = rareM_TK_secondary_count_disp_num;
            }
        }
        else
        {
            // 単体
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority)
            {
                button = button1Tk;
                button_disp_num = rare1_TK_disp_num;
                button_ticket_name = rare1_TK_ticket_name;
                button_count_disp_num = null;
            }
            else
            {
                button = button1TkSecondary;
                button_disp_num = rare1_TK_secondary_disp_num;
                button_ticket_name = rare1_TK_secondary_ticket_name;
                button_count_disp_num = null;
            }
        }

        // Active切り替え
        button.SetActive(true);

        // コスト追加
        GachaAddUIButton ab = button.GetComponent <GachaAddUIButton>();
        // Without GachaAddUIButton the button is hidden again and nothing else is set.
        if (null == ab)
        {
            button.SetActive(false);
            return;
        }

        // 表示数字設定
        if ((button_disp_num != null) && (button_ticket_name != null))
        {
            // The three fixed gacha ids share the first label sprite; every other gacha uses the
            // second.
            if (data.gacha_id == (int)LdbGacha.GachaId.RARE_TICKET_GACHA ||
                data.gacha_id == (int)LdbGacha.GachaId.TUTORIAL_GACHA ||
                data.gacha_id == (int)LdbGacha.GachaId.RARE_GACHA)
            {
                button_ticket_name.spriteName = ticket_name_sprite_name[0];
            }
            else
            {
                button_ticket_name.spriteName = ticket_name_sprite_name[1];
            }
            button_ticket_name.MakePixelPerfect();
            // The number sprites are handed to GachaAddUIButton, which then treats them as part of
            // the button.
            button_disp_num.SetNumber (cost, null);
            button_disp_num.Centering ();
            ab.Add (button_disp_num.GetNumSprites ());
            // Affordability is judged only when both display parts exist. Missing parts leave the
            // use flag true, so the button is not greyed for balance.
            if (possession_num < cost) {
				if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority)
                {
					use_ticket_secondary = false;
				} else {
					use_ticket = false;
				}
			}
        }
        
        // Only multi buttons have a count display, since single buttons set it to null above.
        if (null != button_count_disp_num)
        {
            button_count_disp_num.SetNumber (lotting_count, null);
            button_count_disp_num.Centering ();
            ab.Add (button_count_disp_num.GetNumSprites ());
        }
        
        // Recorded for the horizontal shift in EnableGachaEffectiveButtonSecondary.
        if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
            current_set_button = button;
        }
    }

    /// <summary>
    /// Same slot choice as the ticket helper, plus a discount balloon when a real discount applies
    /// and free art when the price is 0. Unlike the other helpers, a zero price still shows the
    /// button, because is_gb_gacha decides rather than the cost.
    /// </summary>
    void SetUseGoldenballButton (LdbGacha.Gacha data)
    {
        int cost = 0;
        int lotting_count = 0;
        int discounted_gb = 0;
        bool is_gb_gacha = false;
        
        if (LdbGacha.GachaType.None == data.fee_type_2)
        {
            if (LdbGacha.GachaType.GoldenBall == data.fee_type)
            {
                cost = data.fee_param;
                lotting_count = data.gacha_count;
                // The discounted price is taken only when the rate is above 0. Otherwise it stays
                // 0 and plays no part below.
                if (0 < data.discount_gb_rate) {
                    discounted_gb = data.discounted_gb_1;
                }
                is_gb_gacha = true;
            }
        }
        else
        {
            if (!CheckFeeCost (data))
            {
                if (LdbGacha.GachaType.GoldenBall == data.fee_type_2)
                {
                    cost = data.fee_param_2;
                    lotting_count = data.gacha_count_2;
                    if (0 < data.discount_gb_rate) {
                        discounted_gb = data.discounted_gb_2;
                    }
                    is_gb_gacha = true;
                }
            }
            else
            {
                if (LdbGacha.GachaType.GoldenBall == data.fee_type)
                {
                    cost = data.fee_param;
                    lotting_count = data.gacha_count;
                    if (0 < data.discount_gb_rate) {
                        discounted_gb = data.discounted_gb_1;
                    }
                    is_gb_gacha = true;
                }
            }
        }
        if (!is_gb_gacha)
        {// ゴールデンボールガチャではない
            return;
        }

        GameObject button = null;
        GachaSetDispNum button_disp_num = null;
        GachaSetDispNum button_count_disp_num = null;
        
        if (lotting_count > 1)
        {
            // 複数
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority)
            {
                button = button10Gb;
                button_disp_num = rareM_GB_disp_num;
                button_count_disp_num = rareM_GB_count_disp_num;
            }
            else
            {
                button = button10GbSecondary;
                button_disp_num = rareM_GB_secondary_disp_num;
                button_count_disp_num = rareM_GB_secondary_count_disp_num;
            }
        }
        else
        {
            // 単体
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority)
            {
                button = button1Gb;
                button_disp_num = rare1_GB_disp_num;
                button_count_disp_num = null;
            }
            else
            {
                button = button1GbSecondary;
                button_disp_num = rare1_GB_secondary_disp_num;
                button_count_disp_num = null;
            }
        }
        
        // Active切り替え
        button.SetActive(true);
        
        // コスト追加
        GachaAddUIButton ab = button.GetComponent <GachaAddUIButton>();
        if (null == ab) {
            button.SetActive(false);
            return;
        }

        bool discount_ok = false;
        if (null != button) {
            // The free label starts hidden and is turned back on only for a zero price.
            Transform free = button.transform.Find ("TextUpper/Free");

            if (null != free) {
                free.gameObject.SetActive (false);
            }
            // The balloon appears only for a real discount. For example, a rate above 0 with cost
            // 50 and discounted 40 creates it; a discounted price of 0 or 50 does not.
            if (0 < data.discount_gb_rate && discounted_gb < cost && 0 < discounted_gb && 0 < cost) {
                Transform discountRoot = button.transform.Find ("DiscountRoot");
                if (null != discountRoot) {
                    GameObject fukidashiResource = NGUITools.AddChild (discountRoot.gameObject,
                                                                       Resources.Load ("Prefabs/UI_Parts/Gacha/GbDiscountFukidashi") as GameObject); 
                    if (null != fukidashiResource) {
                        GachaDiscountFukidashiController fukidashi = fukidashiResource.GetComponent<GachaDiscountFukidashiController> ();
                        // The balloon shows both figures, and its sprites join the button so they
                        // take part in the button's highlight and grey handling.
                        fukidashi.SetCount (discounted_gb, cost);
                        ab.Add (fukidashiResource.GetComponentsInChildren<UISprite> ());

                        // Switches the price digits below to the alternate sprite prefix.
                        discount_ok = true;
                    }
                }
            } else {
                // A zero price shows the free label, hides the pay label and drops the number
                // display. That also skips the balance check, so a free button is never greyed for
                // lack of balls.
                if (0 == cost) {
                    if (null != free) {
                        free.gameObject.SetActive (true);
                        ab.Add (free.gameObject.GetComponentsInChildren <UISprite> ());
                    }
                    Transform pay = button.transform.Find ("TextUpper/Pay");

                    if (null != pay) {
                        pay.gameObject.SetActive (false);
                    }
                    button_disp_num = null;
                }
            }
        }
        if (null != button_disp_num)
        {
            LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
            bool disposition = false;
            // Judged against the discounted price when one was taken, otherwise against the full
            // price. For example, cost 50, discounted 40 and a balance of 45 count as affordable.
            if (0 < discounted_gb) {
                if (user.Golden_ball < discounted_gb) {
                    disposition = true;
                }
            } else if (user.Golden_ball < cost) {
                disposition = true;
            }
            if (disposition) {
                if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
                    use_gb_secondary = false;
                } else {
                    use_gb = false;
                }
            }
            // The digits always show the full cost, even with a discount; the balloon carries the
            // discounted figure.
            button_disp_num.SetNumber (cost, discount_ok ? "gacha_btn_text_gb-num_g_" : "gacha_btn_text_gb-num_");
            button_disp_num.Centering ();
            ab.Add (button_disp_num.GetNumSprites ());
        }

        if (null != button_count_disp_num)
        {
            button_count_disp_num.SetNumber (lotting_count, null);
            button_count_disp_num.Centering ();
            ab.Add (button_count_disp_num.GetNumSprites ());
        }

        if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
            current_set_button = button;
        }
    }

    /// <summary>
    /// Coin version of the same pattern: slot choice through CheckFeeCost, zero cost hides, the
    /// draw count picks multi or single, priority picks the button set, and the use flag is cleared
    /// when GetDispMoney is below the cost.
    /// </summary>
    void SetUseCoinButton (LdbGacha.Gacha data)
    {
        int cost = 0;
        // Starts at 1, but a record without a coin slot keeps cost 0 and returns before the count
        // is read.
        int lotting_count = 1;
        
        if (LdbGacha.GachaType.None == data.fee_type_2)
        {
            if (LdbGacha.GachaType.Coin == data.fee_type)
            {
                cost = data.fee_param;
                lotting_count = data.gacha_count;
            }
        }
        else
        {
            if (!CheckFeeCost (data))
            {
                if (LdbGacha.GachaType.Coin == data.fee_type_2)
                {
                    cost = data.fee_param_2;
                    lotting_count = data.gacha_count_2;
                }
            }
            else
            {
                if (LdbGacha.GachaType.Coin == data.fee_type)
                {
                    cost = data.fee_param;
                    lotting_count = data.gacha_count;
                }
            }
        }
        if (0 == cost) {
            return;
        }

        GameObject button = null;
        GachaSetDispNum button_disp_num = null;
        GachaSetDispNum button_count_disp_num = null;
        
        if (lotting_count > 1) {
            // 複数
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button10Cn;
                button_disp_num = rareM_CN_disp_num;
                button_count_disp_num = rareM_CN_count_disp_num;
            } else {
                button = button10CnSecondary;
                button_disp_num = rareM_CN_secondary_disp_num;
                button_count_disp_num = rareM_CN_secondary_count_disp_num;
            }
        } else {
            // 単体
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button1Cn;
                button_disp_num = rare1_CN_disp_num;
                button_count_disp_num = null;
            } else {
                button = button1CnSecondary;
                button_disp_num = rare1_CN_secondary_disp_num;
                button_count_disp_num = null;
            }
        }
        
        // Active切り替え
        button.SetActive(true);
        
        // コスト追加
        GachaAddUIButton ab = button.GetComponent <GachaAddUIButton>();
        if (null == ab) {
            button.SetActive(false);
            return;
        }
        
        if (null != button_disp_num)
        {
            button_disp_num.SetNumber (cost, null);
            button_disp_num.Centering ();
            ab.Add (button_disp_num.GetNumSprites ());

            LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
            // The use flags are only cleared here, so an earlier false value survives a later
            // affordable check.
            if (user.GetDispMoney() < cost) {
                if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
                    use_coin_secondary = false;
                } else {
                    use_coin = false;
                }
            }
        }

        if (null != button_count_disp_num)
        {
            button_count_disp_num.SetNumber (lotting_count, null);
            button_count_disp_num.Centering ();
            ab.Add (button_count_disp_num.GetNumSprites ());
        }
        
        if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
            current_set_button = button;
        }
    }

    /// <summary>
    /// Medal version of the same pattern, checking GetDispMedal against the cost.
    /// </summary>
    void SetUseMedalButton (LdbGacha.Gacha data)
    {
        int cost = 0;
        int lotting_count = 1;
        
        if (LdbGacha.GachaType.None == data.fee_type_2)
        {
            if (LdbGacha.GachaType.Medal == data.fee_type)
            {
                cost = data.fee_param;
                lotting_count = data.gacha_count;
            }
        }
        else
        {
            if (!CheckFeeCost (data))
            {
                if (LdbGacha.GachaType.Medal == data.fee_type_2)
                {
                    cost = data.fee_param_2;
                    lotting_count = data.gacha_count_2;
                }
            }
            else
            {
                if (LdbGacha.GachaType.Medal == data.fee_type)
                {
                    cost = data.fee_param;
                    lotting_count = data.gacha_count;
                }
            }
        }
        if (0 == cost) {
            return;
        }

        GameObject button = null;
        GachaSetDispNum button_disp_num = null;
        GachaSetDispNum button_count_disp_num = null;
        
        if (lotting_count > 1) {
            // 複数
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button10Md;
                button_disp_num = rareM_MD_disp_num;
                button_count_disp_num = rareM_MD_count_disp_num;
            } else {
                button = button10MdSecondary;
                button_disp_num = rareM_MD_secondary_disp_num;
                button_count_disp_num = rareM_MD_secondary_count_disp_num;
            }
        } else {
            // 単体
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button1Md;
                button_disp_num = rare1_MD_disp_num;
                button_count_disp_num = null;
            } else {
                button = button1MdSecondary;
                button_disp_num = rare1_MD_secondary_disp_num;
                button_count_disp_num = null;
            }
        }
        
        // Active切り替え
        button.SetActive(true);
        
        // コスト追加
        GachaAddUIButton ab = button.GetComponent <GachaAddUIButton>();
        if (null == ab) {
            button.SetActive(false);
            return;
        }
        
        if (null != button_disp_num)
        {
            button_disp_num.SetNumber (cost, null);
            button_disp_num.Centering ();
            ab.Add (button_disp_num.GetNumSprites ());

            LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
            if (user.GetDispMedal() < cost) {
                if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
                    use_medal_secondary = false;
                } else {
                    use_medal = false;
                }
            }
        }
        
        if (null != button_count_disp_num)
        {
            button_count_disp_num.SetNumber (lotting_count, null);
            button_count_disp_num.Centering ();
            ab.Add (button_count_disp_num.GetNumSprites ());
        }
        
        if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
            current_set_button = button;
        }
    }

    /// <summary>
    /// Rare-medal version of the same pattern, checking GetDispRereMedal against the cost.
    /// </summary>
    void SetUseRaremedalButton (LdbGacha.Gacha data)
    {
        int cost = 0;
        int lotting_count = 1;
        
        if (LdbGacha.GachaType.None == data.fee_type_2)
        {
            if (LdbGacha.GachaType.RareMedal == data.fee_type)
            {
                cost = data.fee_param;
                lotting_count = data.gacha_count;
            }
        }
        else
        {
            if (!CheckFeeCost (data))
            {
                if (LdbGacha.GachaType.RareMedal == data.fee_type_2)
                {
                    cost = data.fee_param_2;
                    lotting_count = data.gacha_count_2;
                }
            }
            else
            {
                if (LdbGacha.GachaType.RareMedal == data.fee_type)
                {
                    cost = data.fee_param;
                    lotting_count = data.gacha_count;
                }
            }
        }
        if (0 == cost) {
            return;
        }

        GameObject button = null;
        GachaSetDispNum button_disp_num = null;
        GachaSetDispNum button_count_disp_num = null;
        
        if (lotting_count > 1) {
            // 複数
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button10Rm;
                button_disp_num = rareM_RM_disp_num;
                button_count_disp_num = rareM_RM_count_disp_num;
            } else {
                button = button10RmSecondary;
                button_disp_num = rareM_RM_secondary_disp_num;
                button_count_disp_num = rareM_RM_secondary_count_disp_num;
            }
        } else {
            // 単体
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button1Rm;
                button_disp_num = rare1_RM_disp_num;
                button_count_disp_num = null;
            } else {
                button = button1RmSecondary;
                button_disp_num = rare1_RM_secondary_disp_num;
                button_count_disp_num = null;
            }
        }
        
        // Active切り替え
        button.SetActive(true);
        
        // コスト追加
        GachaAddUIButton ab = button.GetComponent <GachaAddUIButton>();
        if (null == ab) {
            button.SetActive(false);
            return;
        }
        
        if (null != button_disp_num)
        {
            button_disp_num.SetNumber (cost, null);
            button_disp_num.Centering ();
            ab.Add (button_disp_num.GetNumSprites ());

            LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
            if (user.GetDispRereMedal() < cost) {
                if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
                    use_raremedal_secondary = false;
                } else {
                    use_raremedal = false;
                }
            }
        }
        
        if (null != button_count_disp_num)
        {
            button_count_disp_num.SetNumber (lotting_count, null);
            button_count_disp_num.Centering ();
            ab.Add (button_count_disp_num.GetNumSprites ());
        }
        
        if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
            current_set_button = button;
        }
    }

    /// <summary>
    /// Friendship-point version of the same pattern, checking GetDispFriendPoint against the cost.
    /// </summary>
    void SetUseFriendshipPointButton (LdbGacha.Gacha data)
    {
        int cost = 0;
        int lotting_count = 1;
        
        if (LdbGacha.GachaType.None == data.fee_type_2)
        {
            if (LdbGacha.GachaType.FriendshipPoint == data.fee_type)
            {
                cost = data.fee_param;
                lotting_count = data.gacha_count;
            }
        }
        else
        {
            if (!CheckFeeCost (data))
            {
                if (LdbGacha.GachaType.FriendshipPoint == data.fee_type_2)
                {
                    cost = data.fee_param_2;
                    lotting_count = data.gacha_count_2;
                }
            }
            else
            {
                if (LdbGacha.GachaType.FriendshipPoint == data.fee_type)
                {
                    cost = data.fee_param;
                    lotting_count = data.gacha_count;
                }
            }
        }
        if (0 == cost) {
            return;
        }
        
        GameObject button = null;
        GachaSetDispNum button_disp_num = null;
        GachaSetDispNum button_count_disp_num = null;
        
        if (lotting_count > 1) {
            // 複数
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button10Fp;
                button_disp_num = rareM_FP_disp_num;
                button_count_disp_num = rareM_FP_count_disp_num;
            } else {
                button = button10FpSecondary;
                button_disp_num = rareM_FP_secondary_disp_num;
                button_count_disp_num = rareM_FP_secondary_count_disp_num;
            }
        } else {
            // 単体
            if (LdbGacha.AdditionalButtonPriority.Secondary != data.additional_priority) {
                button = button1Fp;
                button_disp_num = rare1_FP_disp_num;
                button_count_disp_num = null;
            } else {
                button = button1FpSecondary;
                button_disp_num = rare1_FP_secondary_disp_num;
                button_count_disp_num = null;
            }
        }
        
        // Active切り替え
        button.SetActive(true);
        
        // コスト追加
        GachaAddUIButton ab = button.GetComponent <GachaAddUIButton>();
        if (null == ab) {
            button.SetActive(false);
            return;
        }
        
        if (null != button_disp_num)
        {
            button_disp_num.SetNumber (cost, null);
            button_disp_num.Centering ();
            ab.Add (button_disp_num.GetNumSprites ());
            
            LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
            // Display count is used here, while CheckFeeCost reads Friendship_point for the same
            // currency.
            if (user.GetDispFriendPoint() < cost) {
                if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
                    use_fp_secondary = false;
                } else {
                    use_fp = false;
                }
            }
        }
        
        if (null != button_count_disp_num)
        {
            button_count_disp_num.SetNumber (lotting_count, null);
            button_count_disp_num.Centering ();
            ab.Add (button_count_disp_num.GetNumSprites ());
        }
        
        if (LdbGacha.AdditionalButtonPriority.Secondary == data.additional_priority) {
            current_set_button = button;
        }
    }

    /// <summary>
    /// Returns true when the record at index current is used up. As a side effect it shows the
    /// matching X button: the first pair while additional_button_add is false, the second pair on
    /// the secondary pass.
    /// </summary>
    bool CheckCountOver (int current, LdbGacha.Gacha data)
    {
        if (is_lotting_over [current]) {
            // 押しても回覧しないようにするために
            if (!additional_button_add) {
                // The friendship-point X variant is chosen from gacha_data's fee slots on both
                // passes, not from the record passed in.
                if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
                    if (null != button_FP_X) {
                        button_FP_X.SetActive (true);
                    }
                    if (null != buttonX) {
                        buttonX.SetActive (false);
                    }
                } else {
                    if (null != button_FP_X) {
                        button_FP_X.SetActive (false);
                    }
                    if (null != buttonX) {
                        buttonX.SetActive (true);
                    }
                }
            } else {
                // Second pass: the same choice applied to buttonX2 and button_FP_X2.
                if (gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint || gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint) {
                    if (null != button_FP_X2) {
                        button_FP_X2.SetActive (true);
                    }
                    if (null != buttonX2) {
                        buttonX2.SetActive (false);
                    }
                } else {
                    if (null != button_FP_X2) {
                        button_FP_X2.SetActive (false);
                    }
                    if (null != buttonX2) {
                        buttonX2.SetActive (true);
                    }
                }
            }
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the user can pay slot 1 of the record, or when slot 1 is none of the six
    /// currencies checked. Only slot 1 is examined; the helpers treat false as the cue to fall back
    /// to slot 2.
    /// </summary>
    bool CheckFeeCost (LdbGacha.Gacha data)
    {
        LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
        
        if (data.fee_type == LdbGacha.GachaType.SpecialTicket)
        {
            if (user.GetGachaTicketNum(data.ticket_param) < data.fee_param)
            {
                return false;
            }
        }

        if (data.fee_type == LdbGacha.GachaType.GoldenBall)
        {
            // With a discount rate above 0, only discounted_gb_1 is compared. For example,
            // discounted 40 and a balance of 45 count as payable even when fee_param is 50.
            if (0 < data.discount_gb_rate) {
                if (user.Golden_ball < data.discounted_gb_1) {
                    return false;
                }
            } else if (user.Golden_ball < data.fee_param) {
                return false;
            }
        }

        if (data.fee_type == LdbGacha.GachaType.Coin)
        {
            if (user.GetDispMoney() < data.fee_param) {
                return false;
            }
        }

        if (data.fee_type == LdbGacha.GachaType.Medal)
        {
            if (user.GetDispMedal() < data.fee_param) {
                return false;
            }
        }

        if (data.fee_type == LdbGacha.GachaType.RareMedal)
        {
            if (user.GetDispRereMedal() < data.fee_param) {
                return false;
            }
        }

        if (data.fee_type == LdbGacha.GachaType.FriendshipPoint)
        {
            // Reads Friendship_point directly, while the buttons and dialogs use
            // GetDispFriendPoint.
            if (user.Friendship_point < data.fee_param) {
                return false;
            }
        }

        // Also reached when slot 1 is none of the currencies above, for example GachaType.None.
        return true;
    }
}
