/*
 * Runs the license and credit screen. Awake sets the back target and shows the header and footer.
 * Start loads message 522 into the license label and adds widget colliders. It then sizes the grid
 * cells from the license collider's height and initializes each content title controller. The
 * return button goes back through SequenceManager.
 */
using UnityEngine;

/** 
 * @class   seq_license_and_credit
 * @brief      ライセンスとクレジットのシーケンス
 */
public class seq_license_and_credit : SeqBase
{
    /** ライセンスオブジェクト */
    public GameObject go_licence;

    /** クレジットオブジェクト */
    public GameObject go_credit;

    /** ライセンスラベル */
    public UILabel label_licence;

    /** クレジットラベル */
    public UILabel label_credit;

    /** UIGrid */
    public UIGrid grid;

    /** コンテンツ別・ライセンスタイトル名 */
    public UI_LAC_ContentTitleController[] content_title_ctrl;

    /** 間隔高さ */
    public const float SPACE_HEIGHT = 20f;

    /** 文章ID */
    public const int LICENCE_MSG_ID = 522;


    //========================================================================//
    // seqからの関数の定義                                                    //
    //========================================================================//
    /**
     * @brief       起動時処理
     * @param       none
     * @attention   ~~~~~~~~~~~~~~~
     */
    private void Awake()
    {
        back_sequence = "ui_help";
        SequenceManager.Instance.ShowFooter();          //フッター表示
        SequenceManager.Instance.ShowHeader();          //ヘッダー表示
    }


    /**
     * @brief       シーケンス　終了処理
     * @param       none
     * @attention   ~~~~~~~~~~~~~~~
     */
    private void OnDestroy()
    {
    }


    //========================================================================//
    // MonoBehaviourからの関数の定義                                          //
    //========================================================================//
    /**
     * @function    Start
     * @brief       Start処理
     * @param       none
     * @return      none
     */
    private void Start()
    {
        LdbMessage msg = LDBManager.Instance.GetTable<LdbMessage>();
        // "%0" sequences in the stored message are replaced with commas before display.
        string licence = msg.GetMessage(LICENCE_MSG_ID).Replace("%0", ",");
        if (null != this.label_licence)
        {
            this.label_licence.text = licence;
        }

        BoxCollider licence_widget_collider = null;
        if (null != this.go_licence)
        {
            // The collider is fitted to the license widgets, and its height is reused below to
            // size the grid.
            licence_widget_collider = NGUITools.AddWidgetCollider(this.go_licence);
        }
        if (null != this.go_credit)
        {
            NGUITools.AddWidgetCollider(this.go_credit);
        }

        if (null != this.grid && null != licence_widget_collider)
        {
            // Cell height is the license height plus 20: a collider 1000 high gives 1020.
            // repositionNow makes the grid lay out again on its next update.
            this.grid.cellHeight = licence_widget_collider.size.y + SPACE_HEIGHT;
            this.grid.repositionNow = true;
        }

        if (this.content_title_ctrl != null)
        {
            foreach (UI_LAC_ContentTitleController ctrl in this.content_title_ctrl)
            {
                if (null != ctrl)
                {
                    ctrl.Init();
                }
            }
        }
    }


    /**
     * @function    Update
     * @brief       Updata処理
     * @param       none
     * @return      none
     */
    void Update()
    {
        base.Update();
    }

    
    /**
     * @brief   戻るシーケンスイベント
     * @param   none
     * @return  none
     */
    void OnFinishToBack()
    {
        SequenceManager.Instance.BackSequence();
    }


    /**
     * @brief       戻るボタンクリック
     * @param       -
     * @return      -
     * @attention   -
     */
    void OnClickReturnBack()
    {
        OnFinishToBack();
    }
}
