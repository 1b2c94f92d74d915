/*
 * Shows a one-button shop popup that wraps a ShopContentsManager for buying either golden balls or
 * a premium membership. Init must run first: it sets the title and installs the callbacks that the
 * manager invokes. A purchase tap sets a static purchasing flag, and the purchase callback then
 * either starts the purchase or shows an error popup. Start, OnDestroy, the error path and the
 * finish handler each clear that flag. Child popups are added under this popup's parent, with z
 * set 10 below this popup's z.
 */
using UnityEngine;

public class ui_popup_shop : OneButtonPopup
{
    public ShopContentsManager shopContentsManager;
    public UILabel title;

    private string title_gb = "ゴールデンボール購入";
    private string title_membership = "プレミアムパス購入";

    protected override void Start()
    {
        base.Start();

        // Clears any purchasing flag still set, so the shop opens in a non-purchasing state.
        ShopContentsManager.EndPurchaseing();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the static flag on destroy, so closing mid-purchase does not leave it set.
        ShopContentsManager.EndPurchaseing();
    }

    public void Init(ui_shop_GB.ShopType _shop_type)
    {
        //ショップ固有の設定は、イベント登録しておいて、ここでenableにする
        shopContentsManager.onTapPurchaseButton = OnTouchPurchaseButton;
        // These are two separate hooks: the tap hook only sets the purchasing flag, while
        // onPurchase receives the chosen item and decides whether to buy.
        shopContentsManager.onPurchase = TouchPurchaseButton;

        if (_shop_type == ui_shop_GB.ShopType.MemberShip)
        {
            shopContentsManager.onTouchBenefitDetailButton = TouchBenefitDetailButton;
            title.text = title_membership;
        }
        else
        {
            title.text = title_gb;
            // Set to null explicitly, so the benefit-detail hook from an earlier membership Init
            // does not stay active for the golden ball shop.
            shopContentsManager.onTouchBenefitDetailButton = null;
        }

        shopContentsManager.onTouchBonusDetailButton = TouchBonusDetailButton;

        // Runs after all callbacks are assigned, so the manager has them in place when it starts.
        shopContentsManager.Init(_shop_type, true, true);
    }

    void OnTouchPurchaseButton()
    {
        ShopContentsManager.StartPurchaseing();
    }

    void TouchPurchaseButton(LdbShop.ShopItem item)
    {
        // Ignores taps while this popup is closing.
        if (IsClosing)
            return;

        // A null or empty result means the item can be bought.
        string str_error = shopContentsManager.CheckPurchaseError(item);

        // 購入確認
        if (string.IsNullOrEmpty(str_error))
        {
            // The back button stays disabled until OnPurchaseFinish re-enables it.
            DisableBackButton();
            // Registered before Purchase, so the handler is already in place when the purchase
            // finishes.
            PurchaseManager.Instance.onPurchaseFinish = OnPurchaseFinish;

            shopContentsManager.Purchase(item);
        }
        else
        {
            // アラートを出す
            DisableBackButton();

            GameObject obj = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Prefabs/UI_Popup/ui_popup_message") as GameObject);
            // For example, if this popup sits at z 0, the message popup goes to z -10.
            obj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z - 10);

            obj.GetComponent<ui_popup_message>().message.text = str_error;

            ResizePopup resizePopup = obj.GetComponent<ResizePopup>();
            resizePopup.SizeToFit();

            // Dismissing the message re-enables the back button disabled above.
            obj.GetComponent<OneButtonPopup>().onTouchButton = EnableBackButton;

            obj.GetComponent<SeqPopup>().OpenPopupFromSeqBase();
            obj.GetComponent<SeqPopup>().SetLayer(gameObject.layer);

            // No purchase was started, so the flag is cleared right away.
            ShopContentsManager.EndPurchaseing();
        }
    }

    void OnPurchaseFinish()
    {
        // Undoes the DisableBackButton call made before Purchase.
        EnableBackButton();

        //ダイア更新
        shopContentsManager.Refresh();

        ShopContentsManager.EndPurchaseing();
    }

    void TouchBenefitDetailButton(LdbShop.ShopItem item)
    {
        if (IsClosing)
            return;

        LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();
        LdbUser.PREMIUM_MEMBERSHIP_INFO info = user_table.GetPremiumMemberShipInfo(item.membership_id);

        GameObject obj = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Prefabs/UI_Popup/ui_popup_premium_member_benefit_datail") as GameObject);
        obj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z - 10);

        obj.GetComponent<OneButtonPopup>().onTouchButton = EnableBackButton;

        obj.GetComponent<SeqPopup>().OpenPopupFromSeqBase();
        obj.GetComponent<SeqPopup>().SetLayer(gameObject.layer);

        // The message id depends on the rank: GOLD reads 733 and any other rank reads 732. The
        // text is passed to the popup as its time limit.
        int id = (info.rank == LdbUser.PremiumMemberType.GOLD) ? 733 : 732;
        string time_limit = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(id);

        obj.GetComponent<ui_popup_premium_member_benefit_datail>().Init(
            string.Format("{0}特典", info.name),
            string.Format("{0}を手に入れることで、\n下記の特典が付与されます！", info.name),
            info.detail_text,
            item.membership_logbo_id, time_limit);
    }

    void TouchBonusDetailButton(LdbShop.ShopItem item)
    {
        // This handler skips taps during a sequence change, not when IsClosing is set.
        if (SequenceManager.Instance.IsChanging())
            return;

        // Only bonus_type 1 opens a detail popup; any other value does nothing.
        if (item.bonus_type == 1)
        {
            // bonus_param selects the popup: a misanga opens the skill detail, anything else opens
            // the player detail.
            if (ModelManager.IsMisanga(item.bonus_param))
            {
                GameObject myObject = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Prefabs/UI_Popup/ui_popup_skill4_detail") as GameObject);
                myObject.transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z - 10.0f);
                // ポップアップを開く
                myObject.GetComponent<SeqPopup>().OpenPopupFromSeqBase();
                myObject.GetComponent<SeqPopup>().SetLayer(gameObject.layer);
                seq_skill4_detail_popup scrp = myObject.GetComponent<seq_skill4_detail_popup>();
                scrp.Init(item.bonus_param, gameObject.transform.localPosition.z - 10, true);
                SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
            }
            else
            {
                GameObject obj = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Prefabs/UI_Popup/ui_popup_player_detail") as GameObject);
                obj.transform.localPosition = new Vector3(0, 0, transform.localPosition.z - 10);
                obj.GetComponent<SeqPopup>().OpenPopupFromSeqBase();
                obj.GetComponent<SeqPopup>().SetLayer(gameObject.layer);

                if (null != obj)
                {
                    seq_player_detail_popup player_detail_popup = obj.GetComponent<seq_player_detail_popup>();
                    if (null != player_detail_popup)
                    {
                        player_detail_popup.Init(item.bonus_param,
                            UI_PDP_ButtonsController.MODE.ONE_BUTTON, 
                            seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, 
                            gameObject.transform.localPosition.z - 10,
                            null,
                            string.Empty,
                            true);
                    }
                }
            }
        }
    }
}
