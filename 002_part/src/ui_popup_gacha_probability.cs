/*
 * A popup that lists drop rates for the gacha named in LdbGacha.probability_detail. Init lays the
 * content out from top to bottom: the title, then the probability view 20 units below it, then the
 * notice text 50 units below that. It then fits the scroll collider to the content. The close
 * button or the hardware back button fires onClosePopup. The detail button only sets a flag and
 * closes, and OnDestroy opens the gacha information popup once this popup is gone.
 */
using UnityEngine;

/// <summary>
/// ガチャの提供割合用ポップアップ
/// </summary>
public class ui_popup_gacha_probability : SeqPopup
{
    public delegate void OnClosePopup();
    /// <summary>
    /// Invoked only on the close-button path, not when leaving through the detail button.
    /// </summary>
    public OnClosePopup onClosePopup;

    public UILabel         label_title;
    public Transform       tr_probability_root;
    public Transform       attention_root;
    public UILabel         label_attention;

    /// <summary>
    /// Base notice text. Init appends one more paragraph for panel gachas.
    /// </summary>
    private const string   text_attention = "※アイテム毎に個別表示している提供割合は表示上小数点第3位で切り捨\nてしているため、全て合算しても100%にならない場合がございます。" +
                                            "\n\n※各レアリティの合計確率は少数点第4位以下を四捨五入で計算している" +
                                            "\nため、合算しても100%にならない場合がございます。" +
                                            "\n\n※ガチャは1回ごとに提供割合に基づいて抽選を行っております。そのた" +
                                            "\nめ提供割合1%のアイテムが100回中1回、必ず排出される仕組みではご" +
                                            "\nざいません。";

    public GameObject      go_scroll_panel_offset;

    /// <summary>
    /// Set only by OnClickGachaDetail and read in OnDestroy.
    /// </summary>
    bool is_change_to_detail = false;

    public GachaProbabilityViewController    prob_view;

    private void Awake()
    {
        // The hardware back button is routed to the same close handler, so onClosePopup fires
        // there too.
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        on_back_button = OnClickCloseButton;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        LdbGacha tbl_gacha = LDBManager.Instance.GetTable<LdbGacha>();
        LdbGacha.Gacha cur_gacha = tbl_gacha.GetGachaById( tbl_gacha.probability_detail.gacha_id );
        LdbGacha.PROBABILITY_DETAIL prob_detail = tbl_gacha.probability_detail;
        // The gacha is looked up before this check. A NOTHING type returns with the layout left
        // unchanged.
        if (prob_detail.gacha_type == LdbGacha.PROBABILITY_GACHA_TYPE.NOTHING)
        {
            return;
        }

        // ガチャの名前
        if ( null != label_title )
        {
            // The [FFFF00]...[-] markup colors the name and heading yellow in the NGUI label.
            label_title.text = string.Format("[FFFF00]{0}\n提供割合[-]", cur_gacha.name);
        }
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(label_title.transform.parent, label_title.transform);
        float y = label_title.transform.localPosition.y;
        // For example, a title at y 200 with a height of 60 puts the probability root at 200 - 80
        // = 120.
        y -= (b.size.y + 20);
        tr_probability_root.localPosition = new Vector3(tr_probability_root.localPosition.x, y, tr_probability_root.localPosition.z);

        // 提供割合
        SetUpProbabilityView(cur_gacha, prob_detail);

        // 注意書き
        b = NGUIMath.CalculateRelativeWidgetBounds(tr_probability_root.parent, tr_probability_root);
        y = tr_probability_root.localPosition.y;
        // The notice starts 50 units below the bottom of the probability view. The view's bounds
        // are measured after SetUpProbabilityView has filled it.
        y -= (b.size.y + 50);
        if ( null != label_attention )
        {
            label_attention.text = text_attention;

            // パネルシュートの場合は追加
            if (cur_gacha.panel_gacha_info.table_id != -1)
            {
                label_attention.text += "\n\n※パネルシュートの提供割合は1回ごとに再抽選され、残りの" +
                                        "\n賞品数に応じた確率になります。";
            }
        }
        // The notice root is moved even when label_attention is null.
        attention_root.transform.localPosition = new Vector3( attention_root.transform.localPosition.x, y, attention_root.transform.localPosition.z );

        if ( null != go_scroll_panel_offset )
        {
            b = NGUIMath.CalculateRelativeWidgetBounds(go_scroll_panel_offset.transform.parent, go_scroll_panel_offset.transform);
            BoxCollider bc = go_scroll_panel_offset.GetComponent<BoxCollider>();
            // Matching the collider to the content bounds lets the drag area cover the whole
            // scroll content.
            bc.center = b.center;
            bc.size = b.size;
        }
    }

    /// <summary>
    /// 閉じるボタンのコールバック
    /// </summary>
    private void OnClickCloseButton()
    {
        // The IsClosing check stops a second tap from closing twice and firing onClosePopup twice.
        if ( IsClosing )
        {
            return;
        }

        Close();

        if ( null != onClosePopup )
        {
            onClosePopup.Invoke();
        }
    }

    /// <summary>
    /// 破棄されるタイミングの処理
    ///  ※詳細ボタンが押された時の遷移用
    /// </summary>
    private void OnDestroy()
    {
        // The base cleanup runs first. The information popup then opens at this popup's local
        // position under parent_sb.
        base.OnDestroy();
        if ( is_change_to_detail )
        {
            LdbGacha tbl_gacha = LDBManager.Instance.GetTable<LdbGacha>();
            LdbGacha.Gacha gacha_data = tbl_gacha.GetGachaById( tbl_gacha.probability_detail.gacha_id );

            //詳細ページへの
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_gacha_information", transform.localPosition, parent_sb );
            ui_popup_gacha_information popup_script = popup.GetComponent<ui_popup_gacha_information>();
            popup_script.Init(gacha_data, gacha_data.gacha_id);
        }
    }

    /// <summary>
    /// 詳細情報ボタンのコールバック
    /// </summary>
    private void OnClickGachaDetail()
    {
        if ( IsClosing )
        {
            return;
        }

        // The flag is set before Close so OnDestroy sees it and opens the detail page.
        is_change_to_detail = true;

        Close();
    }

    /// <summary>
    /// 提供割合UIのセットアップ
    /// </summary>
    /// <param name="gacha_data"></param>
    private void SetUpProbabilityView(LdbGacha.Gacha gacha_data, LdbGacha.PROBABILITY_DETAIL prob_detail)
    {
        // All drawing of the rate list is handed to prob_view.
        prob_view.Init(gacha_data, prob_detail);
    }
}
