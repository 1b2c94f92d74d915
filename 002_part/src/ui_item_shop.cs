/*
 * Runs the item shop screen, where shop items are exchanged for golden balls. Awake saves the
 * default layout of the two scroll lists and starts _updateItemShop. That coroutine fetches shop
 * data, may place a header banner, shrinks or restores the lists for the premium discount label,
 * checks for limited items that are in their time window, and opens a tab. ChangeTab starts
 * _refresh, which rebuilds that tab's banners and closes the connecting popup. A purchase goes
 * TouchPurchaseButton, confirm popup, TouchExchangeYesButton, network exchange,
 * OnItemExchangeFinish, _refresh, then ShowResultPopup, sharing exchangingItem,
 * user_membership_info and connectingPopup along the way.
 */
using System;
using System.Collections;
using UnityEngine;

public class ui_item_shop : SeqBase {
    public GameObject imageBannerParent = null;

    public GameObject shopBannerPrefab = null;
    public GameObject commonShopBannerParent = null;
    public GameObject limitedShopBannerParent = null;

    public GameObject commonContentsRoot = null;
    public GameObject limitedContentsRoot = null;

    public GameObject imageBannerBase;

    public GameObject CommonTab = null;
    public GameObject LimitedTab = null;

    public GameObject CommonPanel = null;
    public GameObject LimitedPanel = null;

    public GameObject premiumSaleLabel;

    /// <summary>
    /// Inspector-set texts. TEXT_EXCHANGE_MESSAGE_PRICE_FORMAT receives golden_ball_num as {0}.
    /// TEXT_EXCHANGE_RESULT_MESSAGE receives golden_ball_num, item_name and item_name again. The
    /// two TEXT_COMMON_STOCK_OVER strings receive a currency name as {0}.
    /// </summary>
    public string TEXT_EXCHANGE_TITLE;
    public string TEXT_EXCHANGE_MESSAGE_PRICE_FORMAT;
	public string TEXT_EXCHANGE_RESULT_TITLE;
    public string TEXT_EXCHANGE_RESULT_MESSAGE;
    public string TEXT_PLAYER_STOCK_OVER_TITLE;
    public string TEXT_PLAYER_STOCK_OVER_MESSAGE;
    public string TEXT_ITEM_STOCK_OVER_TITLE;
    public string TEXT_ITEM_STOCK_OVER_MESSAGE;
    public string TEXT_COMMON_STOCK_OVER_TITLE;
    public string TEXT_COMMON_STOCK_OVER_MESSAGE;
    public string TEXT_TIME_OVER_TITLE;
    public string TEXT_TIME_OVER_MESSAGE;
    public string TEXT_ITEM_TIME_OVER_TITLE;
    public string TEXT_ITEM_TIME_OVER_MESSAGE;
    public string TEXT_EXCHANGE_LIMIT_OVER_MESSAGE;
    public string TEXT_NO_LIMITED_ITEM_MESSAGE;
    public string TEXT_PREMIUMMEMBER_TIME_OVER_TITLE;
    public string TEXT_PREMIUMMEMBER_TIME_OVER_MESSAGE;

    /// <summary>
    /// Indexed by ChangeColor with 0 for the common tab and 1 for the limited tab. It needs at
    /// least two entries if either tab has a child widget named "Line".
    /// </summary>
    public Color[] TAB_LINE_COLOR = null; 

    /// <summary>
    /// Padding added above and below the header banner. With a banner 200 high, the base behind it
    /// becomes 230 high.
    /// </summary>
    private float image_blank = 15f;

    // コネクティングポップアップ
    private GameObject connectingPopup = null;

    // 交換する商品
    private LdbItemShop.ItemShopList exchangingItem = default(LdbItemShop.ItemShopList);

	// 限定商品があるか
	private bool is_limited_item = false;

    // 切り替えるタブの設定
    private enum TabType 
    {
        Common = 0,
        Limited = 1,
    }

    /// <summary>
    /// Set when the shop was asked to open on the limited tab but no limited item is in its time
    /// window. The next common-tab refresh shows TEXT_NO_LIMITED_ITEM_MESSAGE once and then clears
    /// it.
    /// </summary>
    private bool is_move_limited = false;

    /// <summary>
    /// Snapshots taken in Awake. Both premium branches of _updateItemShop write from these saved
    /// values, not from the current ones, so repeated refreshes land on the same layout instead of
    /// drifting.
    /// </summary>
    private Vector4 default_cpRange;
    private Vector3 default_cp_scrollPanel_localPosition;
    private Vector3 default_cp_scrollBar_bg_localScale;
    private Vector3 default_cp_scrollBar_bg_localPosition;
    private Vector3 default_cp_scrollBar_fg_localScale;
    private Vector3 default_cp_scrollBar_fg_localPosition;
    private Vector3 default_cp_scrollBar_localPosition;

    private Vector4 default_lpRange;
    private Vector3 default_lp_scrollPanel_localPosition;
    private Vector3 default_lp_scrollBar_bg_localScale;
    private Vector3 default_lp_scrollBar_bg_localPosition;
    private Vector3 default_lp_scrollBar_fg_localScale;
    private Vector3 default_lp_scrollBar_fg_localPosition;
    private Vector3 default_lp_scrollBar_localPosition;

    /// <summary>
    /// Captured on every _updateItemShop pass. The purchase checks compare its discount rate
    /// against the current premium type, and the exchange request sends that rate, or 0 when it is
    /// null.
    /// </summary>
    private LdbUser.PREMIUM_MEMBERSHIP_INFO user_membership_info = null;

    /// <summary>
    /// アウェイク
    /// </summary>
    void Awake() {
        // ヘッダー表示
        SequenceManager.Instance.ShowHeader();
        // フッター表示
        SequenceManager.Instance.ShowFooter();

        // 戻るボタンの動きを上書きする
        on_back_button = TouchBackButton;

		// 商品が更新されたフラグがあった場合にfalseに戻す	
		LdbKeyValue keyvalueTbl = LDBManager.Instance.GetTable<LdbKeyValue>();
		// A value equal to NO_VALUE means the key is absent, and then nothing is written.
		string value = keyvalueTbl.SelectValue("item_shop_master_update_flag");
		if( value != keyvalueTbl.NO_VALUE ) 
		{
            // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace.
            // Any other stored text throws FormatException here.
            if(bool.Parse(value) == true)
            {
                // falseに戻す
                keyvalueTbl.ReplaceKeyValue("item_shop_master_update_flag", "false");
            }
		}

        //スクロールフラグ解消用
        CommonPanel.SetActive(true);
        // Both panels are on only while their defaults are read, and are turned off again below.
        // ChangeTab later decides which panel shows.
        LimitedPanel.SetActive(true);
        // Expects a child "ScrollPanel" holding a UIPanel, with a sibling "ScrollBar" holding a
        // UIScrollBar. _updateItemShop uses the same paths, so renaming either in the prefab
        // breaks both places.
        UIPanel cp = CommonPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();   
        default_cpRange = cp.clipRange;
        default_cp_scrollPanel_localPosition = cp.transform.localPosition;
        UIScrollBar cp_sb = cp.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
        default_cp_scrollBar_bg_localScale = cp_sb.background.transform.localScale;
        default_cp_scrollBar_bg_localPosition = cp_sb.background.transform.localPosition;
        default_cp_scrollBar_fg_localScale = cp_sb.foreground.transform.localScale;
        default_cp_scrollBar_fg_localPosition = cp_sb.foreground.transform.localPosition;
        default_cp_scrollBar_localPosition = cp_sb.transform.localPosition;

        UIPanel lp = LimitedPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
        default_lpRange = lp.clipRange;
        default_lp_scrollPanel_localPosition = lp.transform.localPosition;
        UIScrollBar lp_sb = lp.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
        default_lp_scrollBar_bg_localScale = lp_sb.background.transform.localScale;
        default_lp_scrollBar_bg_localPosition = lp_sb.background.transform.localPosition;
        default_lp_scrollBar_fg_localScale = lp_sb.foreground.transform.localScale;
        default_lp_scrollBar_fg_localPosition = lp_sb.foreground.transform.localPosition;
        default_lp_scrollBar_localPosition = lp_sb.transform.localPosition;
        CommonPanel.SetActive(false);
        LimitedPanel.SetActive(false);

        // The first run passes true so the header banner is built. Later reloads pass false, so
        // the banner is not created a second time and the limited list is not shifted down again.
        StartCoroutine("_updateItemShop", true);
    }

    /// <summary>
    /// Reloads the whole shop state. It covers the network fetch, the shop-hours gate, the banner,
    /// the premium layout, limited-item detection and the initial tab. The connecting popup opened
    /// here is closed either by the closed-shop branch or by the _refresh that ChangeTab starts.
    /// </summary>
    private IEnumerator _updateItemShop(bool load_image_banner)
    {
        //ダウンロードの場合カバー表示
        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -30f), this);

        // 商品情報の更新
        NwCmdItemShop cmd = NetworkManager.Instance.GetCmd<NwCmdItemShop>();
        // Polled once per frame until the command reports it is finished. This loop has no timeout
        // of its own.
        cmd.ExecCmd();

        while (! cmd.IsFinished())
        {
            yield return null;
        }

        LdbItemShop lis = LDBManager.Instance.GetTable<LdbItemShop>();

        // When the shop is closed, the connecting popup gets ShowTimeOverPopup as its onFinish and
        // is then closed. The time-over popup's button leads to TouchBackMyPage, and no tab is
        // ever built on this path.
        if (!lis.IsShopTimeOk())
        {
            // 店のオープン時間前の場合
            connectingPopup.GetComponent<ui_popup_connecting>().onFinish = ShowTimeOverPopup;
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;

            yield break;
        }

        // プレミアム情報の取得
        var lu = LDBManager.Instance.GetTable<LdbUser>();
        // Kept in a field so later purchase checks compare against the rate as it stood at this
        // refresh.
        user_membership_info = lu.GetUserPremiumMemberShipInfo();

        // バナーの準備
        if ( load_image_banner && lis.banner_id != -1)  
        {
        	// バナーのダウンロード
	        BannerManager manager = BannerManager.Instance;
	        int[] ids = new int[1] { lis.banner_id };  
	        // Only the one banner id is requested, and the loop below waits frame by frame until
	        // the manager stops loading.
	        manager.StartDownload(ids);

	        while (manager.isLoading())
	        {
	            yield return null;
	        }
        
			// バナーの作成
			GameObject banner = BannerManager.Instance.CreateBannerSprite(lis.banner_id, imageBannerParent, Vector3.zero, Vector3.zero);

			// If no sprite was created, the header base stays as it was and the limited list is
			// not moved.
			if (banner != null)
			{
				imageBannerBase.SetActive(true);

				// ピボット
				banner.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;

				// 位置input
				banner.transform.localPosition += new Vector3(0, -25f, 0);
		
				// サイズ
				imageBannerBase.transform.localScale = new Vector3(imageBannerBase.transform.localScale.x, banner.transform.localScale.y + image_blank * 2, 1);

				// 位置
				imageBannerBase.transform.localPosition = new Vector3(0, banner.transform.localPosition.y + image_blank, 1);
				// The base sits image_blank above the banner, and the parent is shifted by the
				// opposite amount. If the banner ends at y -25, the base goes to -10 and the
				// parent moves to +10.
				imageBannerParent.transform.localPosition = new Vector3(0, -imageBannerBase.transform.localPosition.y, 0);

                // 期間限定商品バナー位置
                Vector3 pos = limitedShopBannerParent.transform.localPosition;
                // Only the limited list is pushed down, by the base height plus 10. A base 230
                // high moves it 240 lower.
                pos.y -= imageBannerBase.transform.localScale.y + 10f;
                limitedShopBannerParent.transform.localPosition = pos;
			}
        }

        // Takes the first premium entry whose rank equals the user's type. If none matches,
        // premium_info stays a freshly constructed instance.
        LdbUser.PREMIUM_MEMBERSHIP_INFO premium_info = new LdbUser.PREMIUM_MEMBERSHIP_INFO();

        // プレミアム処理
        for (int i = 0; i < lu.premium_membership_infos.Length; ++i) {
            if (lu.premium_membership_infos[i].rank == lu.GetUserPremiumMemberType()) {
                premium_info = lu.premium_membership_infos[i];
				break;
			}
		}

        var type = lu.GetUserPremiumMemberType();
        // Normal members, and ranks with no discount, get no label. Every scroll element is
        // written back to its saved default, which undoes any shrink left by an earlier premium
        // refresh.
        if (type == LdbUser.PremiumMemberType.NORMAL || premium_info.item_shop_discount_rate == 0) {
            premiumSaleLabel.SetActive(false);

            CommonPanel.SetActive(true);
            LimitedPanel.SetActive(true);

			UIPanel cp = CommonPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();             
            cp.clipRange = default_cpRange;
            cp.transform.localPosition = default_cp_scrollPanel_localPosition;
                
            UIScrollBar cp_sb = cp.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
            cp_sb.background.transform.localScale = default_cp_scrollBar_bg_localScale;
            cp_sb.background.transform.localPosition = default_cp_scrollBar_bg_localPosition;
            cp_sb.foreground.transform.localScale = default_cp_scrollBar_fg_localScale;
            cp_sb.foreground.transform.localPosition = default_cp_scrollBar_fg_localPosition;
            cp_sb.transform.localPosition = default_cp_scrollBar_localPosition;
            cp.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;
           
            UIPanel lp = LimitedPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
            lp.clipRange = default_lpRange;
            lp.transform.localPosition = default_lp_scrollPanel_localPosition;

            UIScrollBar lp_sb = lp.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
            lp_sb.background.transform.localScale = default_lp_scrollBar_bg_localScale;
            lp_sb.background.transform.localPosition = default_lp_scrollBar_bg_localPosition;
            lp_sb.foreground.transform.localScale = default_lp_scrollBar_fg_localScale;
            lp_sb.foreground.transform.localPosition = default_lp_scrollBar_fg_localPosition;
            lp_sb.transform.localPosition = default_lp_scrollBar_localPosition;
            lp.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;

            CommonPanel.SetActive(false);
            LimitedPanel.SetActive(false);
        }
        else {
            // EXPIRED shows a fixed text, while GOLD and SILVER show their discount rate. Any
            // other type keeps whatever text the label already had.
            premiumSaleLabel.SetActive(true);

            if (type == LdbUser.PremiumMemberType.EXPIRED) {
                premiumSaleLabel.transform.Find("Label").GetComponent<UILabel>().text = "有効期限が切れています";
            }
            else if (type == LdbUser.PremiumMemberType.GOLD) {
                premiumSaleLabel.transform.Find("Label").GetComponent<UILabel>().text = "ゴールドパス特典!全商品" + premium_info.item_shop_discount_rate + "%OFF";
            }
            else if (type == LdbUser.PremiumMemberType.SILVER) {
                premiumSaleLabel.transform.Find("Label").GetComponent<UILabel>().text = "レギュラーパス特典!全商品" + premium_info.item_shop_discount_rate + "%OFF";
            }

            CommonPanel.SetActive(true);
            LimitedPanel.SetActive(true);

            // The sale label's base height is taken off every scroll element, so the label fits
            // above the lists. Each refresh on this path subtracts it from the saved defaults,
            // not from the current values.
            float add_height = premiumSaleLabel.transform.Find("Base").localScale.y;

            UIPanel cp = CommonPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();           
            // The fourth clipRange component is the clip height in NGUI's (center x, center y,
            // width, height) layout. With a default of 600 and a label base 80 high, the list
            // clips to 520 and its panel sits 80 lower.
            cp.clipRange = default_cpRange + new Vector4(0, 0, 0, -add_height);
            cp.transform.SetLocalPositionY(default_cp_scrollPanel_localPosition.y - add_height);

            UIScrollBar cp_sb = cp.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
            cp_sb.background.transform.localScale = default_cp_scrollBar_bg_localScale + new Vector3(0, -add_height, 0);
            cp_sb.background.transform.SetLocalPositionY(default_cp_scrollBar_bg_localPosition.y - add_height);
            cp_sb.foreground.transform.localScale = default_cp_scrollBar_fg_localScale + new Vector3(0, -add_height, 0);
            cp_sb.foreground.transform.SetLocalPositionY(default_cp_scrollBar_fg_localPosition.y - add_height);
            cp_sb.transform.SetLocalPositionY(default_cp_scrollBar_localPosition.y - add_height);
            // Set true on this shrunken path, and back to false on the default path above.
            cp.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;
           
            UIPanel lp = LimitedPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
            lp.clipRange = default_lpRange + new Vector4(0, 0, 0, -add_height);
            lp.transform.SetLocalPositionY(default_lp_scrollPanel_localPosition.y - add_height);

            UIScrollBar lp_sb = lp.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
            lp_sb.background.transform.localScale = default_lp_scrollBar_bg_localScale + new Vector3(0, -add_height, 0);
            lp_sb.background.transform.SetLocalPositionY(default_lp_scrollBar_bg_localPosition.y - add_height);
            lp_sb.foreground.transform.localScale = default_lp_scrollBar_fg_localScale + new Vector3(0, -add_height, 0);
            lp_sb.foreground.transform.SetLocalPositionY(default_lp_scrollBar_fg_localPosition.y - add_height);
            lp_sb.transform.SetLocalPositionY(default_lp_scrollBar_localPosition.y - add_height);
            lp.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = true;

            // Both panels are turned off again. ChangeTab below switches on only the one being
            // shown.
            CommonPanel.SetActive(false);
            LimitedPanel.SetActive(false);
        }

		// 限定商品があるかどうか判定
		for( int i=0; i<lis.item_shop_list.Length; i++ )
		{
			// 限定アイテムの場合
			if( lis.item_shop_list[i].tab_flag == 1 )
			{
				// 時間内ではない場合スキップ
				if( lis.IsTimeOk( lis.item_shop_list[i] ) == false )
				{
					continue;
				}

				is_limited_item = true;
				break;
			}
		}

        // タブ切り替え
		if( lis.ShopOpenTab == 0 )
		{
			// 通常タブ
	        ChangeTab( TabType.Common );
	    }
		else if( lis.ShopOpenTab == 1 )
		{
			// 限定タブ(限定商品がある場合のみ)
			if( is_limited_item == true )
			{
		        ChangeTab( TabType.Limited );
		    }
			else
			{
				// 限定商品がない時は一般商品に表示
				is_move_limited = true;
		        ChangeTab( TabType.Common );
			}
	    }
		else
		{
			// 限定タブ設定でありながら限定商品の時間外の場合は通常タブを表示	-001187対応
			if( is_limited_item == true )
			{
		        ChangeTab( TabType.Limited );
			}
			else
			{
				ChangeTab( TabType.Common );
			}
		}

		// ショップを開く時に表示するタブ情報を破棄
		lis.ResetShopOpenTab();

    }

    /// <summary>
    /// Every check runs before the confirmation popup opens. The order is: sequence change in
    /// progress, shop hours, item hours, premium expiry, the cap on held items, the coin cap, and
    /// then the golden ball balance. Each early return closes any open set-item popup first, except
    /// the golden ball shortfall, which leaves it open.
    /// </summary>
    public void TouchPurchaseButton(LdbItemShop.ItemShopList item) 
    {
        if (SequenceManager.Instance.IsChanging()) 
        {
            return;
        }

        var lis = LDBManager.Instance.GetTable<LdbItemShop>();
        if (!lis.IsShopTimeOk())
        {
            // 店の時間外の場合
            CloseSetItemPopup();            
            ShowTimeOverPopup();

            return;
        }

        if (!lis.IsTimeOk(item))
        {
            // 商品の時間外の場合
            CloseSetItemPopup();            
            ShowItemTimeOverPopup();

            return;
        }

        var lu = LDBManager.Instance.GetTable<LdbUser>();
        // Blocks the purchase when the user's type is now EXPIRED while the rate captured at the
        // last refresh was positive.
        if (lu.GetUserPremiumMemberType() == LdbUser.PremiumMemberType.EXPIRED && user_membership_info != null && 0f < user_membership_info.item_shop_discount_rate) {
            // プレミアムパス有効期限切れの場合
            CloseSetItemPopup();            
            ShowPremiumMemberTimeOverPopup();

            return;
        }

        // 購入金額チェック
        lu = LDBManager.Instance.GetTable<LdbUser>();

        // These defaults let types the switch does not handle pass the item cap check. 4294967295
        // is the largest 32-bit unsigned value.
        int itemNum = 0;
        int itemMax = int.MaxValue;
        long moneyNum = 0;
        long moneyMax = 4294967295;
        switch (item.item_type) 
        {
            case (int)ItemShopItemType.ITEM:
                // Items are capped at 99999 unless a case below raises the cap to int.MaxValue.
                // Ids with no case of their own are counted as gacha tickets.
                itemMax = 99999;
                
                switch(item.content_item_id)
                {
                    case 1:
                        itemNum = lu.Golden_ball;
                        itemMax = 99999;
                        break;

                    case 10:
                        itemNum = lu.Medal;
                        itemMax = int.MaxValue;
                        break;

                    case 18:
                        itemNum = lu.Rare_medal;
                        itemMax = int.MaxValue;
                        break;

                    case 2:
                        itemNum = lu.Recovery_bottle;
                        break;

                    case 3:
                        itemNum = lu.Continue_ticket;
                        break;

                    case 4:
                        itemNum = lu.Player_max_increase_ticket;
                        break;

                    // -002169 ラウンジプレイヤー増加チケットのため追加
                    case 22:
                        itemNum = lu.Lounge_player_max_increase_ticket;
                        break;

                    case 5:
                        itemNum = lu.Friend_max_increase_ticket;
                        break;

                    // -000578
                    case 8:
                        itemNum = lu.Bp_Recovery_bottle;
                        break;

                    // -000578
                    case 9:
                        itemNum = lu.Cp_Recovery_bottle;
                        break;

                    case 16:
                        itemNum = lu.Study_aborad_ticket;
                        break;

                    // +001995
                    case 21:
                        itemNum = lu.Special_Study_aborad_ticket;
                        break;

                    // -000475
                    case 23:
                        itemNum = lu.Treasure_box_gold;
                        break;

                    // -000475
                    case 24:
                        itemNum = lu.Treasure_box_silver;
                        break;

                    // -000475
                    case 25:
                        itemNum = lu.Treasure_box_key;
                        break;

                    // -002139
                    case 26:
                        itemNum = lu.Badge_bronze;
                        itemMax = int.MaxValue;
                        break;
                    // -002139
                    case 27:
                        itemNum = lu.Badge_silver;
                        itemMax = int.MaxValue;
                        break;
                    // -002139
                    case 28:
                        itemNum = lu.Badge_gold;
                        itemMax = int.MaxValue;
                        break;

                    default:
                        // ガチャチケット
                        itemNum = lu.GetGachaTicketNum(item.content_item_id);
                        break;
                }
                break;

            case (int)ItemShopItemType.CREDITS:   // コイン
                moneyNum = lu.Money;
                break;

            case (int)ItemShopItemType.FRIENDSHIP_POINT:  // 友情ポイント
                itemNum = lu.Friendship_point;
                itemMax = int.MaxValue;
                break;
			
            // -000014対応
            case (int)ItemShopItemType.UNIFORM:  // ユニフォーム
                // A uniform counts as already held (1) when CanGetUniform is false. With cap 1,
                // buying one passes at 0 + 1 and is refused at 1 + 1.
                itemNum = (int)(lu.CanGetUniform(item.content_item_id) ? 0 : 1);
                itemMax = 1;
                break;

            // -000014対応
            case (int)ItemShopItemType.EMBLEM:  // エンブレム
                itemNum = (int)(lu.CanGetEmblem(item.content_item_id) ? 0 : 1);
                itemMax = 1;
                break;

            default:
                break;
        }

        // For example, holding 99990 of a capped item and buying 20 gives 100010 > 99999, so the
        // stock-over popup opens. The CREDITS and default types set no title or message in this
        // switch.
        if (itemNum + item.content_item_num > itemMax) 
        {
            CloseSetItemPopup();
            var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            switch (item.item_type) {
                case (int)ItemShopItemType.ITEM:  // アイテム
                    popup.GetComponent<ui_popup_message>().SetTitle(TEXT_ITEM_STOCK_OVER_TITLE, false, 0);
                    popup.GetComponent<ui_popup_message>().message.text = TEXT_ITEM_STOCK_OVER_MESSAGE;
                    break;

                case (int)ItemShopItemType.FRIENDSHIP_POINT:  // 友情ポイント
                    popup.GetComponent<ui_popup_message>().SetTitle(string.Format(TEXT_COMMON_STOCK_OVER_TITLE, "友情ポイント"), false, 0);
                    popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_COMMON_STOCK_OVER_MESSAGE, "友情ポイント");
                    break;

                // -000014対応
                case (int)ItemShopItemType.UNIFORM:  // ユニフォーム
                case (int)ItemShopItemType.EMBLEM:  // エンブレム
                    popup.GetComponent<ui_popup_message>().SetTitle("アイテム所持数超過", false, 0);
                    popup.GetComponent<ui_popup_message>().message.text = "このアイテムは\nこれ以上所持できません。";
                    break;

                default:
                    break;
            }
            popup.GetComponent<ResizePopup>().SizeToFit();
            return;
        }

        // Only CREDITS loads a real balance into moneyNum. For every other type, this compares
        // content_item_num alone against the cap.
        if (moneyNum + item.content_item_num > moneyMax) 
        {
            CloseSetItemPopup();

            var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
            popup.GetComponent<ui_popup_message>().SetTitle(string.Format(TEXT_COMMON_STOCK_OVER_TITLE, "コイン"), false, 0);
            popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_COMMON_STOCK_OVER_MESSAGE, "コイン");
            popup.GetComponent<ResizePopup>().SizeToFit();
            return;
        }

        // When the balance falls short, ShowLackOfGBPopup opens. Its yes button leads to the
        // golden ball shop.
        if (lu.Golden_ball < item.golden_ball_num) 
        {
            ShowLackOfGBPopup(item);
            return;
        }

        // 交換を許容する
        exchangingItem = item;

        GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_shop_exchange", new Vector3(0f, 0f, -20f), this);
        obj.GetComponent<YesNoButtonPopup>().target = gameObject;
        // The method name is passed as a string, so it must keep matching the private
        // TouchExchangeYesButton below.
        obj.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchExchangeYesButton";
        // Shows the balance before and after the exchange. A balance of 500 and a price of 120
        // show 500 and 380.
        obj.GetComponent<ui_popup_event_shop_exchange>().Init(TEXT_EXCHANGE_TITLE, item.item_name, string.Format(TEXT_EXCHANGE_MESSAGE_PRICE_FORMAT, item.golden_ball_num), lu.Golden_ball, lu.Golden_ball - item.golden_ball_num);
    }

    /// <summary>
    /// Reached by name from the lack-of-golden-ball popup's yes button.
    /// </summary>
    private void TouchLackOfGBYesButton() 
    {
        // セットアイテムポップアップを閉じる
        CloseSetItemPopup();

        // ゴールドボールの購入
        ChangeSequence("ui_shop_GB", false, true);
    }


    /// <summary>
    /// Repeats the hours and premium checks, because time may have passed while the confirmation
    /// popup was open.
    /// </summary>
    private void TouchExchangeYesButton() 
    {
        // セットアイテムポップアップを閉じる
        CloseSetItemPopup();

        var lis = LDBManager.Instance.GetTable<LdbItemShop>();    
        if (!lis.IsShopTimeOk())
        {
            // 店の時間外の場合
            ShowTimeOverPopup();
            return;
        }
        if (!lis.IsTimeOk(exchangingItem))
        {
            // 商品の時間外の場合
            ShowItemTimeOverPopup();
            return;
        }
        var lu = LDBManager.Instance.GetTable<LdbUser>();
        if (lu.GetUserPremiumMemberType() == LdbUser.PremiumMemberType.EXPIRED && user_membership_info != null && 0f < user_membership_info.item_shop_discount_rate) {
            // プレミアムパス有効期限切れの場合
            ShowPremiumMemberTimeOverPopup();

            return;
        }

        // 通信中ポップアップを表示
        connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
        connectingPopup.GetComponent<ui_popup_connecting>().onFinish = ShowResultPopup;

        // GBで商品交換する
        lis.onItemExchangeFinish = OnItemExchangeFinish;
        lis.NetworkItemExchange(exchangingItem.item_id, user_membership_info == null ? 0f : user_membership_info.item_shop_discount_rate);   	    
    }

    /// <summary>
    /// Rebuilds the tab the exchanged item belongs to. Unknown tab_flag values fall back to the
    /// limited tab.
    /// </summary>
    private void OnItemExchangeFinish(int result)
    {
        TabType type = TabType.Limited;
        switch(exchangingItem.tab_flag)
        {
            case 0:
                type = TabType.Common;
                break;
            case 1:
                type = TabType.Limited;
                break;
            default:
                break;
        }
        // アイテムリスト更新
        StartCoroutine( "_refresh", type);
    }

	// 交換したリザルトポップアップ表示
	private void ShowResultPopup() 
    {
	    var lis = LDBManager.Instance.GetTable<LdbItemShop>();
	    
        // The codes follow the case comments: 0 success, 1 short of golden balls, 2 exchange limit
        // reached, 3 shop closed, 4 item out of its window, 5 premium expired. Other values show
        // nothing.
        int result = lis.result_exchange;

        switch (result) {
            case 0:  // 成功
                {
                    var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
                    popup.GetComponent<ui_popup_message>().SetTitle(TEXT_EXCHANGE_RESULT_TITLE, false, 0);
                    popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_EXCHANGE_RESULT_MESSAGE, exchangingItem.golden_ball_num, exchangingItem.item_name, exchangingItem.item_name);
                    popup.GetComponent<ResizePopup>().SizeToFit();

                    LdbPresent ldb = LDBManager.Instance.GetTable<LdbPresent>();
                    // After a success, the present list is fetched again.
                    ldb.GetNetworkPresentList();
                }
                break;

            case 1:  // GB不足
                ShowLackOfGBPopup(exchangingItem);
                break;

            case 2:  // 購入制限オーバー
                {
                    var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
                    popup.GetComponent<ui_popup_message>().message.text = TEXT_EXCHANGE_LIMIT_OVER_MESSAGE;
                    popup.GetComponent<ResizePopup>().SizeToFit();
                }
                break;

            case 3:  // 時間外
                ShowTimeOverPopup();
                break;

            case 4:  // 商品時間外
                ShowItemTimeOverPopup();
                break;

            case 5:  // プレミアムパス有効期限切れ
                ShowPremiumMemberTimeOverPopup();
                break;

            default:
                break;
        }
    }

	/// <summary>
	/// Replaces the default back action. When the previous prefab was the mypage prefab, it goes to
	/// ui_mypage. Otherwise it uses TouchBack.
	/// </summary>
	private void TouchBackButton()
	{
        //　処理中
        if (SequenceManager.Instance.IsChanging()) 
        {
            return;
        }


        //-001308対応
        //　前のPREFABがmy_pageだったらマイページへ変更
        if (SequenceManager.Instance.PrebPrefabName != "ui_pre_mypage")
        {
    	    TouchBack();
    	}
    	else
    	{
    		ChangeSequence( "ui_mypage", false, true );
    	}
	}



    /// <summary>
    /// Rebuilds one tab's banner grid from the shop table, keeping only items that match the tab's
    /// flag and are inside their time window. It then resizes the contents collider and closes any
    /// connecting popup. ChangeTab and OnItemExchangeFinish both start it.
    /// </summary>
    private IEnumerator _refresh(TabType t_type) 
    {
		if( t_type == TabType.Common )
		{
	        if (commonShopBannerParent.transform.childCount > 0) 
	        {
	            foreach (Transform t in commonShopBannerParent.transform) 
	            {
	                // Destroy takes effect at the end of the frame, so the children are still
	                // present while this loop walks them.
	                Destroy(t.gameObject);
	            }

	            yield return null; // Destroyした後に次の生成をすると名前が"(clone)"になるので1 frame待つ
	        }

	        var lis = LDBManager.Instance.GetTable<LdbItemShop>();    

            for (int i = 0; i < lis.item_shop_list.Length; ++i) 
            {
                if (lis.item_shop_list[i].tab_flag == 0) 
                {
    				// 時間内ではない場合スキップ
    				if( lis.IsTimeOk( lis.item_shop_list[i] ) == false )
    				{
    					continue;
    				}

                    GameObject banner = NGUITools.AddChild(commonShopBannerParent, shopBannerPrefab);

                    banner.GetComponent<ItemShopBanner>().Init(lis.item_shop_list[i]);
                }
            }

            commonShopBannerParent.GetComponent<UIGrid>().Reposition();

	        // The collider is fitted to bounds measured one frame after the grid is repositioned.
	        yield return null;
	        //下スペースのBoxCollider調整
	        BoxCollider c_col = commonContentsRoot.GetComponent<BoxCollider>();
	        if( c_col != null )
	        {
	            Bounds b_size = NGUIMath.CalculateRelativeWidgetBounds(commonContentsRoot.transform);
	            // The collider hangs downward from the root to match the content. Bounds 900 high
	            // give a center y of -450 and a height of 900.
	            c_col.center = new Vector3(c_col.center.x, b_size.size.y * -0.5f, c_col.center.z);
	            c_col.size = new Vector3(c_col.size.x, b_size.size.y, c_col.size.z);
	        }

            if (connectingPopup != null) 
            {
                connectingPopup.GetComponent<SeqPopup>().Close();
                connectingPopup = null;
            }

            // The no-limited notice appears only here, so it follows the common-tab build started
            // by _updateItemShop.
            if (is_move_limited) 
            {
                var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
                popup.GetComponent<ui_popup_message>().SetMessage(TEXT_NO_LIMITED_ITEM_MESSAGE);
                popup.GetComponent<ResizePopup>().SizeToFit();
            }

            is_move_limited = false;
		}
		else if( t_type == TabType.Limited )
		{
	        if (limitedShopBannerParent.transform.childCount > 0) 
	        {
	            foreach (Transform t in limitedShopBannerParent.transform) 
	            {
	                Destroy(t.gameObject);
	            }

	            yield return null; // Destroyした後に次の生成をすると名前が"(clone)"になるので1 frame待つ
	        }

	        var lis = LDBManager.Instance.GetTable<LdbItemShop>();    

            for (int i = 0; i < lis.item_shop_list.Length; ++i) 
            {
                if (lis.item_shop_list[i].tab_flag == 1) 
                {
    				// 時間内ではない場合スキップ
    				if( lis.IsTimeOk( lis.item_shop_list[i] ) == false )
    				{
    					continue;
    				}

                    GameObject banner = NGUITools.AddChild(limitedShopBannerParent, shopBannerPrefab);

                    banner.GetComponent<ItemShopBanner>().Init(lis.item_shop_list[i]);
                }
            }

            limitedShopBannerParent.GetComponent<UIGrid>().Reposition();

	        // The same collider fitting is applied to the limited contents root.
	        yield return null;
	        //下スペースのBoxCollider調整
	        BoxCollider l_col = limitedContentsRoot.GetComponent<BoxCollider>();
	        if( l_col != null )
	        {
	            Bounds b_size = NGUIMath.CalculateRelativeWidgetBounds(limitedContentsRoot.transform);
	            l_col.center = new Vector3(l_col.center.x, b_size.size.y * -0.5f, l_col.center.z);
	            l_col.size = new Vector3(l_col.size.x, b_size.size.y, l_col.size.z);
	        }

            if (connectingPopup != null) 
            {
                connectingPopup.GetComponent<SeqPopup>().Close();
                connectingPopup = null;
            }
		}
    }

    private void ShowLackOfGBPopup(LdbItemShop.ItemShopList item) 
    {
        var lu = LDBManager.Instance.GetTable<LdbUser>();

        // GB不足の場合
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0f, 0f, -20f), this);
        popup.GetComponent<YesNoButtonPopup>().target = gameObject;
        popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchLackOfGBYesButton";
        // Passes the shortfall. A price of 300 with 120 held passes 180.
        popup.GetComponent<ui_popup_lack_of_GB>().SetGBCount(item.golden_ball_num - lu.Golden_ball);
    }

    private void ShowTimeOverPopup() 
    {
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
        popup.GetComponent<ui_popup_message>().SetTitle(TEXT_TIME_OVER_TITLE, false, 0);
        popup.GetComponent<ui_popup_message>().message.text = TEXT_TIME_OVER_MESSAGE;
        // Closing this popup goes to TouchBackMyPage, so a closed shop always takes the user off
        // this screen.
        popup.GetComponent<OneButtonPopup>().onTouchButton = TouchBackMyPage;
        popup.GetComponent<ResizePopup>().SizeToFit();
    }

    private void ShowItemTimeOverPopup() 
    {
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
        popup.GetComponent<ui_popup_message>().SetTitle(TEXT_ITEM_TIME_OVER_TITLE, false, 0);
        popup.GetComponent<ui_popup_message>().message.text = TEXT_ITEM_TIME_OVER_MESSAGE;
        // Closing this popup reruns _updateItemShop without the banner.
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemTimeOverPopupFinish;
        popup.GetComponent<ResizePopup>().SizeToFit();
    }

    private void ShowPremiumMemberTimeOverPopup() {
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
        popup.GetComponent<ui_popup_message>().SetTitle("警告", false, 0);
        popup.GetComponent<ui_popup_message>().message.text = "商品選択中にプレミアムパスの有効期限が切れました為、\n商品の購入をキャンセル致しました。";
        popup.GetComponent<OneButtonPopup>().onTouchButton = OnPremiumTimeOverPopupFinish;
        popup.GetComponent<ResizePopup>().SizeToFit();

        // Premium info is reset and the header redrawn as soon as the popup opens.
        // OnPremiumTimeOverPopupFinish resets it again when the popup closes.
        LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
        table.ResetUserPremiumInfo();

        Singleton<Header>.Instance.Refresh();
    }

    /// <summary>
    /// 商品時間外ポップアップコールバック
    /// </summary>
    private void OnItemTimeOverPopupFinish()
    {
        StartCoroutine( "_updateItemShop", false );
    }

    private void OnPremiumTimeOverPopupFinish() {
        // プレミアムパスの有効期限切れ情報をリセット
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        lu.ResetUserPremiumInfo();
        Singleton<Header>.Instance.Refresh();

        StartCoroutine("_updateItemShop", false);
        Singleton<Header>.Instance.Refresh();
    }

    /// <summary>
    /// A result of 2 opens the golden ball shop on its membership tab. Any other result reloads the
    /// shop without the banner.
    /// </summary>
    private void OnPremiumMemberTimeOverPopupFinish(int _result) {
        if (_result == 2) {
            ui_shop_GB.active_tab = ui_shop_GB.ShopType.MemberShip;
            ChangeSequence("ui_shop_GB", false, true);
        }
        else {
            StartCoroutine("_updateItemShop", false);
        }
    }

	// 限定商品以外のタブが押された時
	private void TouchCommonTab() 
	{
        ChangeTab( TabType.Common );
	}

	// 限定商品タブが押された時
	private void TouchLimitedTab() 
	{
		// 限定アイテムがある場合のみタブ切り替え
		if( is_limited_item == true )
		{
        	// With no valid limited item, the tab does not switch and only the notice is shown.
        	ChangeTab( TabType.Limited );
		}
		else
		{
	        // 限定商品がない場合
	        var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
	        popup.GetComponent<ui_popup_message>().SetMessage(TEXT_NO_LIMITED_ITEM_MESSAGE);
	        popup.GetComponent<ResizePopup>().SizeToFit();
	    }
	}
	
	// 指定のタブに切り替える
	private void ChangeTab( TabType type )
	{
		// The chosen tab moves to z -1 and is drawn white, while the other stays at z 0 and is
		// drawn gray. Only the matching panel is turned on. The chosen tab's collider is disabled,
		// so tapping the current tab does not start another rebuild.
		if( type == TabType.Common )
		{
			// 位置を切り替え
			CommonTab.transform.localPosition 	= new Vector3( 0f, 0f, -1 );
			LimitedTab.transform.localPosition 	= Vector3.zero;

			// 色を切り替え
			ChangeColor( CommonTab, Color.white, 0 );
			ChangeColor( LimitedTab, Color.gray, 1 );

			// パネルの表示切り替え
			CommonPanel.SetActive( true );
			LimitedPanel.SetActive( false );

	        // -点滅対応
	        CommonTab.GetComponentInChildren<BoxCollider>().enabled = false;
	        LimitedTab.GetComponentInChildren<BoxCollider>().enabled = true;
	    }
		else if( type == TabType.Limited )
		{
			// 位置を切り替え
			CommonTab.transform.localPosition 	= Vector3.zero;
			LimitedTab.transform.localPosition 	= new Vector3( 0f, 0f, -1 );

			// 色を切り替え
			ChangeColor( CommonTab, Color.gray, 0 );
			ChangeColor( LimitedTab, Color.white, 1 );

			// パネルの表示切り替え
			CommonPanel.SetActive( false );
			LimitedPanel.SetActive( true );

	        // -点滅対応
	        CommonTab.GetComponentInChildren<BoxCollider>().enabled = true;
	        LimitedTab.GetComponentInChildren<BoxCollider>().enabled = false;
		}
		// Every tab change rebuilds that tab's list from the table.
		StartCoroutine( "_refresh", type );
	}

	// 指定のGameObjectの色を切り替え
	private void ChangeColor( GameObject go, Color color, int lineColorIndex )
	{
		// Widgets named "Line" take the tab's TAB_LINE_COLOR entry multiplied channel by channel
		// by the tint. A line of (1, 0.5, 0, 1) tinted gray (0.5, 0.5, 0.5, 1) becomes (0.5, 0.25,
		// 0, 1). Every other widget takes the tint directly.
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();

		for( int i=0; i<widgets.Length; i++ )
		{
			// ラインはTAB_LINE_COLORを参照
			if( widgets[i].name.Equals( "Line" ) )
			{
				Color line_color 	= TAB_LINE_COLOR[lineColorIndex];
				line_color.r 		= line_color.r * color.r;
				line_color.g 		= line_color.g * color.g;
				line_color.b 		= line_color.b * color.b;
				line_color.a 		= line_color.a * color.a;

				widgets[i].color = line_color;
			}
			else
			{
				widgets[i].color = color;
			}
		}
	}

	/// <summary>
	///　セットアイテムポップアップを閉じる
	/// </summary>
    private void CloseSetItemPopup() 
    {
        // Searches the parent's children for a set-item popup. It is closed only if found and not
        // already closing; otherwise this does nothing.
        Transform prm_tran = transform.parent;
        ui_popup_set_item popup = prm_tran.GetComponentInChildren<ui_popup_set_item>();
        if (null != popup && !popup.IsClosing) 
        {
            popup.Close();
        }
    }

}
