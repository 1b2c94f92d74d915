/*
 * Asks whether to spend golden balls to open boxes that cannot otherwise be opened, or to go to
 * the shop. Init stores the callback and the box count, then picks a confirm text or a shop text
 * by comparing held golden balls against that count. Yes or No reports an E_RESULT through the
 * callback and then closes the popup. The is_closing guard keeps a second touch from reporting
 * twice. The hardware back button is routed to No.
 */
using System;
using UnityEngine;

/// <summary>
/// 鍵. 不足時ポップアップ
/// </summary>
public class ui_popup_lack_of_Key : SeqPopup
{
    public enum E_RESULT
    {
        NONE,
        NO,
        OPEN_BOX,
        GOTO_GB_SHOP,
        GOTO_ITEM_SHOP
    }

    public UILabel contents;
    public GameObject itemShopContents;
    public string TEXT_BOX_OPEN_CONFIRM;
    public string TEXT_GO_TO_SHOP_CONFIRM;

    public UILabel label_title;
    public GameObject go_header_arrow_L;
    public GameObject go_header_arrow_R;

    public const int NEED_GB_ON_OPEN_1BOX = 1;

    int not_openable_box_count;
    Action<E_RESULT, int> on_selected;

    void Awake()
    {
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        // The hardware back button behaves exactly like No, and no back sequence is set.
        on_back_button = TouchNoButton;
    }

    public void Init(Action<E_RESULT, int> _on_selected, int _not_openable_box_count)
    {
        on_selected = _on_selected;
        not_openable_box_count = _not_openable_box_count;
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        // One golden ball per box. For 3 held and 2 boxes, the text shows 2 used, 3 now and 1
        // left.
        if (ldbUser.Golden_ball >= not_openable_box_count)
        {
            contents.text = string.Format(TEXT_BOX_OPEN_CONFIRM, "ゴールデンボール", not_openable_box_count, ldbUser.Golden_ball, ldbUser.Golden_ball - not_openable_box_count);
        }
        else
        {
            contents.text = string.Format(TEXT_GO_TO_SHOP_CONFIRM, not_openable_box_count);
        }
        this.gameObject.GetComponent<ResizePopup>().SizeToFit();
    }

    void TouchYesButton()
    {
        if (is_closing) { return; }

        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

        // The balance is re-read at touch time. When it is short, the result is GOTO_GB_SHOP with
        // 0; otherwise it is OPEN_BOX with the box count.
        if (ldbUser.Golden_ball < not_openable_box_count)
        {
            if (on_selected != null)
            {
                on_selected(E_RESULT.GOTO_GB_SHOP, 0);
            }
        }
        else
        {
            if (on_selected != null)
            {
                on_selected(E_RESULT.OPEN_BOX, not_openable_box_count);
            }
        }

        // The callback runs before Close, even when no callback was set.
        Close();
    }

    void TouchNoButton()
    {
        if (is_closing) { return; }

        if (on_selected != null)
        {
            on_selected(E_RESULT.NO, 0);
        }
        Close();
    }

    public void SetTitleText(string _title)
    {
        if (null != label_title)
        {
            label_title.text = _title;

            // ヘッダのスプライト位置調整
            if (null != go_header_arrow_L && null != go_header_arrow_R)
            {
                Vector3 baseScale = label_title.transform.localScale;

                // Each arrow sits 40 units outside half of the label width, which is the x scale
                // times relativeSize.x.
                float l_span
                    = baseScale.x * label_title.relativeSize.x;

                // 矢印左の位置調整
                Vector3 adjustPos_L = go_header_arrow_L.transform.localPosition;
                adjustPos_L.x
                    = ((l_span / 2) + 40f) * -1f;

                go_header_arrow_L.transform.localPosition = adjustPos_L;

                // 矢印右の位置調整
                Vector3 adjustPos_R = go_header_arrow_R.transform.localPosition;
                adjustPos_R.x
                    = (l_span / 2) + 40f;

                go_header_arrow_R.transform.localPosition = adjustPos_R;
            }
        }
    }
}
