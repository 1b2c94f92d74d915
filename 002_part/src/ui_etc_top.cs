/*
 * Builds the other-menu screen and routes each banner tap to a screen change, a popup or a URL.
 * Awake creates banners from the table rows and wires each UIButtonMessage to a method of this
 * object by name, so functionName strings must match method names here. Most handlers return early
 * while a sequence change is in progress. The purchase-info and discount handlers first show a
 * connecting popup, wait for a network request, then open a result popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//---------------------------------------------------------
// その他メニュー画面
//---------------------------------------------------------
public class ui_etc_top : SeqBase
{
    public GameObject scrollParent;
    public GameObject etcBannerPrefab;

    /// <summary>
    /// One banner row set in the inspector, holding the label text, the icon sprite name and the
    /// handler method the tap calls.
    /// </summary>
    [Serializable]
    public class EtcBannerData
    {
        public string name;
        public string iconName;
        public string functionName;
    }

    public EtcBannerData[] BANNER_DATA_TABLE;

    private GameObject connectingPopup;

    void Awake()
    {
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();

        on_back_button = TouchBackButton;

        // The last two table rows get no banner; e.g. a 12-row table yields 10 banners.
        for (int i = 0; i < BANNER_DATA_TABLE.Length - 2; i++) {
            GameObject banner = NGUITools.AddChild(scrollParent, etcBannerPrefab);
            banner.GetComponent<EtcBanner>().Init(BANNER_DATA_TABLE[i].name, BANNER_DATA_TABLE[i].iconName);
            // Taps are sent to this screen, where UIButtonMessage calls the private method named
            // by functionName.
            banner.GetComponent<UIButtonMessage>().target = gameObject;
            banner.GetComponent<UIButtonMessage>().functionName = BANNER_DATA_TABLE[i].functionName;
        }
    }

    /// <summary>
    /// 押したら戻る
    /// </summary>
    void TouchBackButton()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        TouchBackMyPage();
    }

    // フレンドへの遷移
    private void TouchFriendBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_friend_top", false, true);
    }

    // プレゼントボックスへの遷移
    private void TouchPresentBoxBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_presentbox_2", false, true);
    }

    // 所有アイテムへの遷移
    private void TouchOwnItemBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_owned_item", false, true);
    }

    // 招待コードへの遷移
    private void TouchInvitationBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_invitation_viewcode", false, true);
    }

    private void TouchLobiBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
    }

    // ヘルプへの遷移
    private void TouchHelpBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_help", false, true);
    }

    // SNS連携への遷移
    private void TouchSNSBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_sns_renkei", false, true);
    }

    // 設定への遷移
    private void TouchOptionBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_option", false, true);
    }

    // クラブ編集への遷移
    private void TouchClubEditBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_club_edit_top", false, true);
    }

    // サポートへの遷移
    private void TouchSupportBanner()
    {
		// Opens the support page URL from the user table; unlike the other handlers, it does not
		// check IsChanging.
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        Application.OpenURL(ldb_user.support_page_url);
    }

    // 年齢認証変更への遷移
    private void TouchAgeOptionBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        ChangeSequence("ui_age_option_top", false, true);
    }

    // 購入情報への遷移
    private void TouchPurchaseInfoBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        // 購入情報確認の通信
        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
        connectingPopup.GetComponent<ui_popup_connecting>().onFinish = OnConnectingPopupFinish;
        var ldb_shop = LDBManager.Instance.GetTable<LdbShop>();
        ldb_shop.onGetPurchaseInfoFinish = OnGetPurchaseInfoFinish;
        ldb_shop.NetworkGetPurchaseInfo();
    }

    private void OnGetPurchaseInfoFinish()
    {
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
        }
    }

    private void OnConnectingPopupFinish()
    {
        // The purchase info popup reads its counts from LdbShop in Awake, so it is opened only
        // after the request has finished.
        SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_purchase_info", new Vector3(0, 0, -10), this);
    }

    // ガチャ割引特典詳細への遷移
    private void TouchGBDiscountBanner()
    {
        if (SequenceManager.Instance.IsChanging()) return;
        StartCoroutine(OpenDiscountPopup());
    }
	
	private IEnumerator OpenDiscountPopup()
	{
		GameObject pp_connect = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);

		var nc_gdc = NetworkManager.Instance.GetCmd<NwCmdGbDiscountInfo>();
		nc_gdc.ExecCmd();
        // Waits one frame at a time until the discount command reports finished.
        while ( nc_gdc.IsFinished() == false ) {
            yield return null;
        }

        var ldc = LDBManager.Instance.GetTable<LdbGbDiscount>();
        // Any owned pass opens the discount popup. With none, a message popup says that no pass is
        // held and resizes itself to fit.
        if ( ldc.OwnPasses.Count > 0 )
        {
            GameObject pp = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_discount", new Vector3(0, 0, -10), this);
            ui_popup_discount script = pp.GetComponent<ui_popup_discount>();
            script.Init();
        }
        else
        {
            GameObject pp = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
            var messageTitle = "ガチャ割引詳細";
            var messageBody = "現在ガチャ割引パスを持っていません";
            pp.GetComponent<ui_popup_message>().SetTitle(messageTitle, false, 0);
            pp.GetComponent<ui_popup_message>().SetMessage(messageBody);
            pp.GetComponent<ResizePopup>().SizeToFit();
        }

		// The connecting popup is closed only after the result popup is open.
		if(pp_connect!=null)
		{
			pp_connect.GetComponent<ui_popup_connecting>().Close();
		}
	}
}
