/*
 * Shows the daily gacha's rate tables in one popup with two panels, one for the overall gacha
 * rates and one for the selectable player lineup rates, both filled from the LdbGacha table. Init
 * sets the titles and notice text, stacks each panel's parts top to bottom by measuring widget
 * bounds, and then shows one panel according to the mode. The move buttons do not switch panels in
 * place. They store a target mode in openMode and close the popup, and OnDestroy then opens a
 * fresh instance in that mode, passing on the sequence and the close callback.
 */
using UnityEngine;

public class ui_popup_dailygacha_probability : SeqPopup
{
    /// <summary>
    /// The values are cast to and from int through openMode, so 1 and 2 must keep matching
    /// GachaProb and LineupProb.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Shows the lineup panel like LineupProb but hides both move buttons, so the user cannot
        /// switch to the gacha rates.
        /// </summary>
        GachaProb_No_MoveButton = 0,

        GachaProb = 1,

        LineupProb = 2,

        /// <summary>
        /// The lineup opened from the settings popup, which reads the clubs and nationalities
        /// being picked there (temp_club, temp_national).
        /// </summary>
        Current = GachaProb_No_MoveButton
    }
    
    public ui_popup_dailygacha_probability.Mode mode;

    private SeqBase seqbase;

    public UILabel label_title;

    public Transform tr_probability_root;

    public Transform attention_root;

    public UILabel label_attention;

    private const string text_attention = "※アイテム毎に個別表示している提供割合は表示上小数点第3位で切り捨\nてしているため、全て合算しても100%にならない場合がございます。\n\n※各レアリティの合計確率は少数点第4位以下を四捨五入で計算している\nため、合算しても100%にならない場合がございます。\n\n※ガチャは1回ごとに提供割合に基づいて抽選を行っております。そのた\nめ提供割合1%のアイテムが100回中1回、必ず排出される仕組みではご\nざいません。";

    public GameObject go_scroll_panel_offset;

    public UILabel lineup_label_title;

    public Transform lineup_tr_probability_root;

    public Transform lineup_attention_root;

    public UILabel lineup_label_attention;

    private const string lineup_text_attention = "※アイテム毎に個別表示している提供割合は表示上小数点第3位で切り捨\nてしているため、全て合算しても100%にならない場合がございます。\n\n※各レアリティの合計確率は少数点第4位以下を四捨五入で計算している\nため、合算しても100%にならない場合がございます。\n\n※ガチャは1回ごとに提供割合に基づいて抽選を行っております。そのた\nめ提供割合1%のアイテムが100回中1回、必ず排出される仕組みではご\nざいません。";

    public GameObject lineup_go_scroll_panel_offset;

    public GameObject[] titles = new GameObject[2];

    public GameObject[] moveButtons = new GameObject[2];

    public GameObject gacha_probabilitys;

    public GameObject lineup_probabilitys;

    public int[] temp_club = new int[]
    {
        -1,
        -1,
        -1
    };

    public int[] temp_national = new int[]
    {
        -1,
        -1,
        -1
    };

    private System.Action on_closed;

    /// <summary>
    /// -1 means no switch was asked for; the two move-button handlers set it to the Mode value that
    /// OnDestroy reopens the popup with.
    /// </summary>
    private int openMode = -1;

    public GachaProbabilityViewController prob_view;

    public GachaProbabilityViewController lineup_prob_view;

    private void Awake()
    {
        // Sends the hardware back button down the same close path as the close button.
        this.canReturnByHWButton = true;
        this.back_sequence = string.Empty;
        this.on_back_button = new SeqPopup.OnBackButton(this.OnClickCloseButton);
    }

    public void Init(SeqBase pr_seq_base = null, System.Action _on_closed = null, ui_popup_dailygacha_probability.Mode _mode = ui_popup_dailygacha_probability.Mode.GachaProb)
    {
        this.mode = _mode;
        this.on_closed = _on_closed;
        // A null argument keeps the earlier seqbase, which OnDestroy passes on when it reopens the
        // popup.
        if (pr_seq_base != null)
        {
            this.seqbase = pr_seq_base;
        }
        LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
        if (null != this.label_title)
        {
            this.label_title.text = string.Format("[FFFF00]現在のガチャの提供割合[-]", new object[0]);
        }
        if (null != this.lineup_label_title)
        {
            this.lineup_label_title.text = string.Format("[FFFF00]セレクト選手ラインナップ割合[-]", new object[0]);
        }
        // Each probability root is placed 20 units below the bottom of its title, so a title at y
        // -100 that is 40 tall puts the root at -160.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.label_title.transform.parent, this.label_title.transform);
        float num = this.label_title.transform.localPosition.y - (bounds.size.y + 20f);
        Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(this.lineup_label_title.transform.parent, this.lineup_label_title.transform);
        float num2 = this.lineup_label_title.transform.localPosition.y - (bounds2.size.y + 20f);
        this.tr_probability_root.localPosition = new Vector3(this.tr_probability_root.localPosition.x, num, this.tr_probability_root.localPosition.z);
        this.lineup_tr_probability_root.localPosition = new Vector3(this.lineup_tr_probability_root.localPosition.x, num2, this.lineup_tr_probability_root.localPosition.z);
        // The views must be filled before the roots are measured again below, because the notice
        // position depends on the filled height.
        this.SetUpProbabilityView(table.DailyGacha, table.daily_probability_detail, (this.mode != ui_popup_dailygacha_probability.Mode.GachaProb_No_MoveButton) ? 0 : 1);
        // The notice block goes 50 units below the bottom of the filled root, so a root at -160
        // whose content is 300 tall puts the notice at -510.
        bounds = NGUIMath.CalculateRelativeWidgetBounds(this.tr_probability_root.parent, this.tr_probability_root);
        num = this.tr_probability_root.localPosition.y - (bounds.size.y + 50f);
        bounds2 = NGUIMath.CalculateRelativeWidgetBounds(this.lineup_tr_probability_root.parent, this.lineup_tr_probability_root);
        num2 = this.lineup_tr_probability_root.localPosition.y - (bounds2.size.y + 50f);
        if (null != this.label_attention)
        {
            // Same text as the text_attention constant.
            this.label_attention.text = "※アイテム毎に個別表示している提供割合は表示上小数点第3位で切り捨\nてしているため、全て合算しても100%にならない場合がございます。\n\n※各レアリティの合計確率は少数点第4位以下を四捨五入で計算している\nため、合算しても100%にならない場合がございます。\n\n※ガチャは1回ごとに提供割合に基づいて抽選を行っております。そのた\nめ提供割合1%のアイテムが100回中1回、必ず排出される仕組みではご\nざいません。";
        }
        this.attention_root.transform.localPosition = new Vector3(this.attention_root.transform.localPosition.x, num, this.attention_root.transform.localPosition.z);
        if (null != this.lineup_label_attention)
        {
            this.lineup_label_attention.text = "※アイテム毎に個別表示している提供割合は表示上小数点第3位で切り捨\nてしているため、全て合算しても100%にならない場合がございます。\n\n※各レアリティの合計確率は少数点第4位以下を四捨五入で計算している\nため、合算しても100%にならない場合がございます。\n\n※ガチャは1回ごとに提供割合に基づいて抽選を行っております。そのた\nめ提供割合1%のアイテムが100回中1回、必ず排出される仕組みではご\nざいません。";
        }
        this.lineup_attention_root.transform.localPosition = new Vector3(this.lineup_attention_root.transform.localPosition.x, num2, this.lineup_attention_root.transform.localPosition.z);
        // Fits the scroll area's BoxCollider to the bounds of all content laid out above, so drags
        // register across it; this has to follow the notice placement.
        if (null != this.go_scroll_panel_offset)
        {
            bounds = NGUIMath.CalculateRelativeWidgetBounds(this.go_scroll_panel_offset.transform.parent, this.go_scroll_panel_offset.transform);
            BoxCollider component = this.go_scroll_panel_offset.GetComponent<BoxCollider>();
            component.center = bounds.center;
            component.size = bounds.size;
        }
        if (null != this.lineup_go_scroll_panel_offset)
        {
            bounds2 = NGUIMath.CalculateRelativeWidgetBounds(this.lineup_go_scroll_panel_offset.transform.parent, this.lineup_go_scroll_panel_offset.transform);
            BoxCollider component2 = this.lineup_go_scroll_panel_offset.GetComponent<BoxCollider>();
            component2.center = bounds2.center;
            component2.size = bounds2.size;
        }
        // Both panels were laid out above, and only the one for the current mode is left active.
        switch (this.mode)
        {
            // Current shares this value, so the lineup opened from settings lands here; titles[1]
            // keeps whatever state the prefab gave it.
            case ui_popup_dailygacha_probability.Mode.GachaProb_No_MoveButton:
                this.gacha_probabilitys.SetActive(false);
                this.lineup_probabilitys.SetActive(true);
                this.titles[0].SetActive(false);
                this.moveButtons[0].SetActive(false);
                this.moveButtons[1].SetActive(false);
                return;
            case ui_popup_dailygacha_probability.Mode.GachaProb:
                this.gacha_probabilitys.SetActive(true);
                this.lineup_probabilitys.SetActive(false);
                this.titles[0].SetActive(true);
                this.titles[1].SetActive(false);
                this.moveButtons[0].SetActive(false);
                this.moveButtons[1].SetActive(true);
                return;
            case ui_popup_dailygacha_probability.Mode.LineupProb:
                this.gacha_probabilitys.SetActive(false);
                this.lineup_probabilitys.SetActive(true);
                this.titles[0].SetActive(false);
                this.titles[1].SetActive(true);
                this.moveButtons[0].SetActive(true);
                this.moveButtons[1].SetActive(false);
                return;
            default:
                return;
        }
    }

    private void OnClickCloseButton()
    {
        if (this.IsClosing)
        {
            return;
        }
        // Leaves openMode at -1, so OnDestroy runs on_closed instead of reopening.
        this.Close();
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        // On a switch, a new popup of the same prefab opens at this position in the chosen mode
        // and takes over on_closed, so the caller's callback runs only when the last popup in the
        // chain closes without a switch.
        if (this.openMode != -1)
        {
            GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_dailygacha_probability", base.transform.localPosition, this.seqbase);
            gameObject.GetComponent<ui_popup_dailygacha_probability>().Init(this.seqbase, this.on_closed, (ui_popup_dailygacha_probability.Mode)this.openMode);
        }
        else if (this.on_closed != null)
        {
            this.on_closed();
            this.on_closed = null;
        }
    }

    /// <summary>
    /// The gacha view gets 0 as its third argument and the lineup view gets 1. When prob_detail has
    /// no probability data, only the lineup view is filled and prob_view keeps its prefab state.
    /// </summary>
    private void SetUpProbabilityView(LdbGacha.DAILY_GACHA gacha_data, LdbGacha.DAILY_PROBABILITY_DETAIL prob_detail, int mode)
    {
        if (prob_detail.probability != null)
        {
            this.prob_view.Init(gacha_data, prob_detail, 0);
            this.lineup_prob_view.Init(gacha_data, prob_detail, 1);
            return;
        }
        this.lineup_prob_view.Init(gacha_data, prob_detail, 1);
    }

    /// <summary>
    /// Asks for the gacha panel (mode 1) by closing, and OnDestroy does the reopening; the
    /// IsClosing check ignores taps once a close has started.
    /// </summary>
    public void OnClickGachaProbability()
    {
        if (this.IsClosing)
        {
            return;
        }
        this.openMode = 1;
        this.Close();
    }

    /// <summary>
    /// Works like OnClickGachaProbability but reopens in LineupProb (mode 2).
    /// </summary>
    public void OnClickLineupProbability()
    {
        if (this.IsClosing)
        {
            return;
        }
        this.openMode = 2;
        this.Close();
    }
}
