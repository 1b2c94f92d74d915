/*
 * Popup that lists treasure box rates as two stacked parts, one for silver-key items and one for
 * bronze-key items. Both parts are built from LdbUser.probability_detail whatever box type is
 * passed. Init writes the title, places the rates root below it, builds the parts through
 * SetUpProbabilityView, then places the notice below the measured rates and fits the scroll offset
 * collider. Each block is positioned from the NGUI bounds of the block above, measured after that
 * block is filled, so every measurement must follow its fill.
 */
using System;
using UnityEngine;

/// <summary>
/// 報酬表示用のポップアップ
/// </summary>
public class ui_popup_treasurebox_probability : SeqPopup
{
    public delegate void OnClosePopup();
    /// <summary>
    /// Optional hook, called after Close is requested from the close button or the back action.
    /// </summary>
    public OnClosePopup onClosePopup;


    public UILabel label_title;                  // タイトル表示用のラベル
    public Transform tr_probability_root;        // 提供割合表示用ルートTransform
    public Transform attention_root;             // 注意文表示用ルートTransform
    public UILabel label_attention;              // 注意文表示用のラベル
    private const string text_attention = "※アイテム毎に個別表示している提供割合は表示上小数点第3位で切り捨てしているため、全て合算しても100%にならない場合がございます。\n\n※宝箱は1回ごとに提供割合に基づいて抽選を行っております。そのため提供割合1%のアイテムが100回中1回、必ず排出される仕組みではございません。"; 
    public GameObject go_scroll_panel_offset;    // ScrollPanel端用のオフセット用GameObject
    public GameObject prefab_omake_prob;         // おまけ報酬表示用のパーツPrefab

    private void Awake()
    {
        this.canReturnByHWButton = true;
        back_sequence = String.Empty;

        // The back action takes the same path as the close button, including the onClosePopup
        // hook.
        on_back_button = OnClickCloseButton;
    }

    /// <summary>
    /// 宝箱の種類に合わせた提供割合の表示を設定する
    /// </summary>
    /// <param name="_open_box_type">
    /// A <see cref="LdbUser.TREASURE_BOX_TYPE"/>
    /// </param>
    public void Init(LdbUser.TREASURE_BOX_TYPE _open_box_type)
    {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        LdbUser.PROBABILITY_DETAIL detail = user.probability_detail;

        //ヘッダー部分設定
        if(null != label_title)
        {
            // GOLD gets the gold label and every other type gets the silver one. The text is
            // wrapped in NGUI color tags.
            this.label_title.text = string.Format("[FFFF00]{0}の宝箱提供割合[-]", _open_box_type == LdbUser.TREASURE_BOX_TYPE.GOLD ? "金" : "銀");
        }


        float offset_y;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_title.transform.parent, this.label_title.transform);
        Vector3 local_pos;
        local_pos = this.label_title.transform.localPosition;
        offset_y = local_pos.y; 
        // The rates root goes to the title's y minus the title's height minus 20. With the title
        // at y=200 and 40 tall, the root lands at y=140.
        offset_y -= bounds.size.y + 20.0f;

        this.tr_probability_root.localPosition = new Vector3(this.tr_probability_root.localPosition.x, offset_y, this.tr_probability_root.localPosition.z);
        // Must run before the next bounds call, which measures the parts this adds under the root.
        SetUpProbabilityView(detail);
        
        bounds = NGUIMath.CalculateRelativeWidgetBounds(this.tr_probability_root.parent, this.tr_probability_root);
        {
            local_pos = this.tr_probability_root.localPosition;
            offset_y = local_pos.y; 
            // The notice goes the root's content height plus 30 below the root. A root at y=140
            // holding 500 units of parts puts the notice at y=-390.
            offset_y -= bounds.size.y + 30.0f;

            //注意文
            if(null != this.label_attention)
            {
                this.label_attention.text = text_attention;
            }

            this.attention_root.transform.localPosition = new Vector3(this.attention_root.transform.localPosition.x, 
                                                                        offset_y,
                                                                        this.attention_root.transform.localPosition.z);


            //-- スクロールの下端を表示用
            if(null != go_scroll_panel_offset)
            {
                // The collider's center and size are copied from the offset object's widget
                // bounds, so the scroll area reaches the bottom of the content.
                bounds = NGUIMath.CalculateRelativeWidgetBounds(go_scroll_panel_offset.transform.parent, go_scroll_panel_offset.transform);
                
                BoxCollider bc = go_scroll_panel_offset.GetComponent<BoxCollider>();
                bc.center = bounds.center;
                bc.size = bounds.size;
            }
        }


    }


    /// <summary>
    /// 閉じるボタン押下
    /// </summary>
    private void OnClickCloseButton()
    {
        // Taps after closing has begun are ignored, so onClosePopup runs once.
        if(this.IsClosing)
        {
            return;
        }
        
        this.Close();

        if(null != this.onClosePopup)
        {
            this.onClosePopup();
        }
    }


  
    /// <summary>
    /// おまけ報酬の表示構築
    /// </summary>
    private void SetUpProbabilityView(LdbUser.PROBABILITY_DETAIL prob_detail)
    {
        GameObject omake_obj = null;
        GachaProbPopupOmake01PartsCtrl omake_ctrl = null;
        string title;
        float offset_y = 0.0f;
        Bounds bounds = new Bounds();
        

        //-- 銀のカギ
        omake_obj = NGUITools.AddChild(tr_probability_root.gameObject, prefab_omake_prob);
        if (null != omake_obj)
        {
            // The silver part sits at y=0 within the root. offset_y then drops by the part's
            // height plus 20, so a 300-unit part puts the bronze part at y=-320.
            omake_obj.transform.localPosition = new Vector3(omake_obj.transform.localPosition.x, offset_y, omake_obj.transform.localPosition.z);
            omake_ctrl = omake_obj.GetComponent<GachaProbPopupOmake01PartsCtrl>();
            if (null != omake_ctrl)
            {
                title = string.Empty;
                title = string.Format("銀のカギ使用時提供割合");  //銀の
                // Copies the six fields of each silver_key_items entry into a new OmakeProbability
                // array of the same length. An empty source gives an empty list.
                LdbGacha.OmakeProbability[] entity_list = new LdbGacha.OmakeProbability[prob_detail.silver_key_items.Length];
                for (int i = 0; i < entity_list.Length; i++)
                {
                    entity_list[i].id = prob_detail.silver_key_items[i].id;
                    entity_list[i].type = prob_detail.silver_key_items[i].type;
                    entity_list[i].param = prob_detail.silver_key_items[i].param;
                    entity_list[i].name = prob_detail.silver_key_items[i].name;
                    entity_list[i].num = prob_detail.silver_key_items[i].num;
                    entity_list[i].probability = prob_detail.silver_key_items[i].probability;
                }

                omake_ctrl.Init(title, entity_list);
            }

            bounds = NGUIMath.CalculateRelativeWidgetBounds(omake_obj.transform.parent, omake_obj.transform);
            offset_y -= bounds.size.y + 20.0f;
        }



        //-- 銅のカギ
        omake_obj = NGUITools.AddChild(tr_probability_root.gameObject, prefab_omake_prob);
        // The bronze part is built the same way at the offset left by the silver part. If the
        // silver part was not created, offset_y is still 0 and bronze starts at the top.
        if (null != omake_obj)
        {
            omake_obj.transform.localPosition = new Vector3(omake_obj.transform.localPosition.x, offset_y, omake_obj.transform.localPosition.z);
            omake_ctrl = omake_obj.GetComponent<GachaProbPopupOmake01PartsCtrl>();
            if (null != omake_ctrl)
            {
                title = string.Empty;
                title = string.Format("銅のカギ使用時提供割合");  //銅の
                LdbGacha.OmakeProbability[] entity_list = new LdbGacha.OmakeProbability[prob_detail.bronze_key_items.Length];
                for (int i = 0; i < entity_list.Length; i++)
                {
                    entity_list[i].id = prob_detail.bronze_key_items[i].id;
                    entity_list[i].type = prob_detail.bronze_key_items[i].type;
                    entity_list[i].param = prob_detail.bronze_key_items[i].param;
                    entity_list[i].name = prob_detail.bronze_key_items[i].name;
                    entity_list[i].num = prob_detail.bronze_key_items[i].num;
                    entity_list[i].probability = prob_detail.bronze_key_items[i].probability;
                }

                omake_ctrl.Init(title, entity_list);
            }

            bounds = NGUIMath.CalculateRelativeWidgetBounds(omake_obj.transform.parent, omake_obj.transform);
            offset_y -= bounds.size.y + 20.0f;
        }


    }

}
