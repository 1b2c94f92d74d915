/*
 * Confirms CP recovery, or sends the player to a shop when no recovery item is held. Awake builds
 * the message from the user table. A CP recovery bottle is offered first, then a golden ball, and
 * when neither is held a go-to-shop text is shown. Yes either switches to the GB shop sequence or
 * starts a recovery request; its finish callback sets TouchYes on success or TouchNo on error, so
 * callers can read these flags. The item shop row joins the ResizePopup layout only while the shop
 * is open.
 */
using UnityEngine;

public class ui_popup_lack_of_CP : UserDataUpdatePopup
{
    public UILabel contents;
    public GameObject itemShopContents;
    public string TEXT_CP_RECOVERY_CONFIRM;
    public string TEXT_GO_TO_SHOP_CONFIRM;

    public UILabel label_title;
    public GameObject go_header_arrow_L;
    public GameObject go_header_arrow_R;

    /// <summary>
    /// Passed unchanged to RecoveryCp to say which match kind the recovery is for.
    /// </summary>
    public NwCmdCpRecovery.MATCH_TYPE match_mode = NwCmdCpRecovery.MATCH_TYPE.REPRESENT;

    public bool TouchYes { get; private set; }

    public bool TouchNo { get; private set; }

    void Awake()
    {
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

        string cp;
        // The total is Cp_max plus current CP. It is wrapped in NGUI red and white color tags when
        // current TP is nonzero.
        if (0 != ldbUser.GetCurrentTp())
        {
            cp = string.Format("[FF0000]{0:D}[FFFFFF]", ldbUser.Cp_max + ldbUser.GetCurrentCp());
        }
        else
        {
            cp = string.Format("{0:D}", ldbUser.Cp_max + ldbUser.GetCurrentCp());
        }

        if (ldbUser.Cp_Recovery_bottle > 0)
        {
            // Template arguments: item name, count now, count after using one, current CP, Cp_max,
            // formatted total.
            contents.text = string.Format(TEXT_CP_RECOVERY_CONFIRM,
                                          "CP回復ボトル",
                                          ldbUser.Cp_Recovery_bottle,
                                          ldbUser.Cp_Recovery_bottle - 1,
                                          ldbUser.GetCurrentCp(),
                                          ldbUser.Cp_max,
                                          cp);
            SetItemShopButton();
        }
        else if (ldbUser.Golden_ball > 0)
        {
            // This branch passes the total as a plain number, without the TP-dependent color
            // markup.
            contents.text = string.Format(TEXT_CP_RECOVERY_CONFIRM,
                                          "ゴールデンボール",
                                          ldbUser.Golden_ball,
                                          ldbUser.Golden_ball - 1,
                                          ldbUser.GetCurrentCp(),
                                          ldbUser.Cp_max,
                                          ldbUser.Cp_max + ldbUser.GetCurrentCp());
            SetItemShopButton();
        }
        else
        {
            contents.text = TEXT_GO_TO_SHOP_CONFIRM;
        }

        TouchYes = false;
        TouchNo = false;

        // Sizing runs last so the layout includes the shop row that may have just been added.
        this.gameObject.GetComponent<ResizePopup>().SizeToFit();
    }

    void TouchYesButton()
    {
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        // Checks the items again at touch time, because the held counts may have changed since
        // Awake.
        if (ldbUser.Cp_Recovery_bottle <= 0 &&
            ldbUser.Golden_ball <= 0)
        {
            ChangeSequence("ui_shop_GB", false);
        }
        else
        {
            // The finish handler is set before the request starts so that the reply is always
            // caught.
            ldbUser.onRecoveryCpFinish = isError =>
            {
                OnUpdateFinished(isError);
                if (isError)
                {
                    TouchNo = true;
                }
                else
                {
                    TouchYes = true;
                }
            };

            // Uses the same priority as Awake: a bottle when any is held, otherwise a golden ball.
            ldbUser.RecoveryCp(ldbUser.Cp_Recovery_bottle <= 0 ? LdbUser.ItemId.GOLDEN_BALL : LdbUser.ItemId.CP_REC_BOTTLE, 1, match_mode);
            ShowConnectingPopup();
        }
    }

    void TouchNoButton()
    {
        TouchNo = true;
        base.TouchNoButton();
    }

    void SetItemShopButton()
    {
        LdbItemShop shopTable = LDBManager.Instance.GetTable<LdbItemShop>();
        // The row is shown and added to the layout only inside shop hours, and only when it is
        // assigned.
        if(shopTable.IsShopTimeOk() && itemShopContents != null)
        {
            itemShopContents.SetActive(true);
            this.gameObject.GetComponent<ResizePopup>().contents.Add(itemShopContents.transform);
        }
    }

    public void HideItemShopButton()
    {
        itemShopContents.SetActive(false);
        ResizePopup resizePopup = this.GetComponent<ResizePopup>();
        if(null != resizePopup)
        {
            int targetIndex = resizePopup.contents.IndexOf(itemShopContents.transform);
            // The row is removed and the popup resized only when its transform sits after the
            // first position in the contents list.
            if(0 < targetIndex)
            {
                resizePopup.contents.RemoveAt(targetIndex);
                resizePopup.SizeToFit();
            }
        }
    }

    void TouchItemShopButton()
    {
        ChangeSequence("ui_item_shop", false);
    }

    public void SetTitleText( string _title )
    {
        if( null != label_title )
        {
            label_title.text = _title;

            // ヘッダのスプライト位置調整
            if( null != go_header_arrow_L && null != go_header_arrow_R )
            {
                Vector3 baseScale = label_title.transform.localScale;
                
                // The label's visible width is its x scale times relativeSize.x. The arrows then
                // sit 40 units beyond each half. For example, scale 20 and relative 5 give a span
                // of 100, so the arrows land at -90 and 90.
                float l_span 
                    = baseScale.x * label_title.relativeSize.x;

                // 矢印左の位置調整
                Vector3 adjustPos_L = go_header_arrow_L.transform.localPosition;
                adjustPos_L.x
                    = ( (l_span / 2) + 40f) * -1f;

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
