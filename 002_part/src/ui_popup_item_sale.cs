/*
 * Item sale popup that lists every shop item the user actually holds. Start builds the list once.
 * For each ItemSellInfo entry, CreateItemList maps the item_id to a present type and the user's
 * held count, and only entries with a count above zero get a banner. Tapping a banner closes the
 * popup and then passes its Present to the callback set with SetCallbackItemSaleSelect.
 */
using UnityEngine;
using System;

public class ui_popup_item_sale : SeqPopup
{
    public GameObject bannerPrefab;

    public GameObject itemListParent;

    /// <summary>
    /// Can stay null; a selection then only closes the popup.
    /// </summary>
    private Action<LdbPresent.Present> callbackItemSaleSelect;


    protected override void Start()
    {
        base.Start();

        // The list is built once, after base setup; later changes to item counts are not
        // reflected.
        CreateItemList();
    }

    void Update()
    {

    }

	public void OnClickCloseButton()
	{
		Close();
	}

    public void SetCallbackItemSaleSelect(Action<LdbPresent.Present> callback)
    {
        this.callbackItemSaleSelect = callback;
    }

    void CreateItemList()
    { 
        // Make table
        LdbItemShop ldb_ItemShop = LDBManager.Instance.GetTable<LdbItemShop>();
        LdbUser ldb_User = LDBManager.Instance.GetTable<LdbUser>();
        LdbMyPage ldb_MyPage = LDBManager.Instance.GetTable<LdbMyPage>();

        // When no treasure box event is running, held gold and silver boxes count as 0 and so are
        // not listed.
        bool treasureBoxFlag = ldb_MyPage.IsTermTreasureBoxEvent();

        //********************************************************
        // 商品一覧表示
        //********************************************************
        foreach(LdbItemShop.ItemSellInfo info in ldb_ItemShop.itemSellInfo)
        {
            // These defaults hold for any item_id that has no case below. num stays 0, so that
            // item is skipped.
            LdbPresent.PresentType type = LdbPresent.PresentType.Player;
            string name = LdbUser.GetItemName(info.item_id);
            int    num  = (int)0;
            // param stays 1 for most item types; gacha tickets replace it with their item ID
            // further down.
            int    param = 1;

            switch(info.item_id)
            {
                case 1: // ゴールデンボール
                    type = LdbPresent.PresentType.GoldenBall;
                    num = ldb_User.Golden_ball;
                    
                    break;
                case 2: // 回復の術 
                    type = LdbPresent.PresentType.RecoverBottle;
                    num = ldb_User.Recovery_bottle;
                    
                    break;
                case 3: // コンテニューの術
                    type = LdbPresent.PresentType.ContinueTicket;
                    num = ldb_User.Continue_ticket;                    
                    
                    break;
                case 4: // 選手上限UP
                    type = LdbPresent.PresentType.PlayerMaxTicket;
                    num = ldb_User.Player_max_increase_ticket;                    
                    
                    break;
                case 5: // フレンド上限UP 
                    type = LdbPresent.PresentType.FriendMaxTicket;
                    num = ldb_User.Friend_max_increase_ticket;
                      
                    
                    break;
                case 6: // 通常チケット
                    type = LdbPresent.PresentType.GachaTicket;
                    // Gacha ticket counts are looked up by the ticket's item ID. Every gacha case
                    // has the same shape apart from that number.
                    num = ldb_User.GetGachaTicketNum(6);
                    param = 6;

                    break;
                case 8: // BP回復の術
                    type = LdbPresent.PresentType.BpRecoveryBottle;
                    num = ldb_User.Bp_Recovery_bottle;
                    
                    break;
                case 9: // CP回復の術
                    type = LdbPresent.PresentType.CpRecoveryBottle;
                    num = ldb_User.Cp_Recovery_bottle;
                    
                    break;
                case 10: // メダル
                    type = LdbPresent.PresentType.Medal;
                    num = ldb_User.Medal;
                    
                    break;
                case 11: // 小ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(11);

                    break;
                case 12: // 欧州ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(12);

                    break;
                case 13: // 南米チケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(13);

                    break;
                case 14: // アジアチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(14);

                    break;
                case 15: // アフリカチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(15);

                    break;
                case 16: // 留学の術
                    type = LdbPresent.PresentType.StudyAbroadTicket;
                    num = ldb_User.Study_aborad_ticket;

                    break;
                case 17: // レジェンドガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(17);

                    break;
                case 18: // レアメダル
                    type = LdbPresent.PresentType.RareMedal;
                    num = ldb_User.Rare_medal;

                    break;
				case 19: // 宇宙ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
					num = ldb_User.GetGachaTicketNum(19);

                    break;
                case 20: // 千両役者ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(20);

                    break;
                case 21: // スペシャル留学の術
                    type = LdbPresent.PresentType.SpecialStudyAbroadTicket;
                    num = ldb_User.Special_Study_aborad_ticket;

                    break;
                case 22: // ラウンジ選手数上限UP
                    type = LdbPresent.PresentType.LoungeMaxTicket;
                    num = ldb_User.Lounge_player_max_increase_ticket;

                    break;
                case 23: // 宝箱（金色）
                    type = LdbPresent.PresentType.TreasureBoxGold;
                    // Same event gate as the silver box below, using treasureBoxFlag.
                    num = (treasureBoxFlag == false) ? 0 : ldb_User.Treasure_box_gold;
    
                    break;
                case 24: // 宝箱（銀色）
                    type = LdbPresent.PresentType.TreasureBoxSilver;
                    num = (treasureBoxFlag == false) ? 0 : ldb_User.Treasure_box_silver;
                    
                    break;
                case 25: // 鍵
                    type = LdbPresent.PresentType.TreasureBoxKey;
                    num = ldb_User.Treasure_box_key;
                    
                    break;
                case 26: // 勲章（銅色）
                    type = LdbPresent.PresentType.BadgeBronze;
                    num = ldb_User.Badge_bronze;
                    
                    break;
                case 27: // 勲章（銀色）
                    type = LdbPresent.PresentType.BadgeSilver;
                    num = ldb_User.Badge_silver;
                    
                    break;
                case 28: // 勲章（金色）
                    type = LdbPresent.PresentType.BadgeGold;
                    num = ldb_User.Badge_gold;
                    
                    break;
                case 29: // ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(29);

                    break;
                case 30: // ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(30);

                    break;
                case 31: // ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(31);

                    break;
                case 32: // ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(32);

                    break;
                case 33: // ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(33);

                    break;
                case 34: // ガチャチケット
                    type = LdbPresent.PresentType.GachaTicket;
                    num = ldb_User.GetGachaTicketNum(34);

                    break;
            }
            
            // Items the user has none of are left out. For example, a Medal entry with
            // ldb_User.Medal of 0 adds no banner.
            if(num > 0)
            {
                if (type == LdbPresent.PresentType.GachaTicket)
                {
                    // For any gacha ticket, param becomes its item_id. Item 12, for example, gets
                    // param 12, while a non-ticket item keeps 1.
                    param = info.item_id;
                }

                // get_item_count is passed through as get_medal_count. The banner label is "x"
                // plus the held count, so 7 gives "x7".
                SetItemSaleListParam(type, info.item_id, param, info.get_item_count, name, num, "x" + num);
            }
        }
    }

    void SetItemSaleListParam(LdbPresent.PresentType type, int item_id, int param, int get_medal_count, string name, int num, string numText)
    {
        // Create item list banner
        GameObject banner = NGUITools.AddChild(itemListParent, bannerPrefab);

        // Builds a Present by value. param_ex_1 carries the per-item count that the confirm popup
        // multiplies by the quantity.
        LdbPresent.Present _present = default(LdbPresent.Present);
        _present.type = type;
        _present.present_id = item_id;
        _present.param = param;
        _present.num = num;
        _present.name = name;
        _present.explanation = numText;
        _present.param_ex_1 = get_medal_count;

        // Set the values to pass to other scripts
        banner.GetComponent<ItemSaleList>().Init(_present, CallbackItemSaleListOnClick);
    }

    /// <summary>
    /// The popup closes first, and the caller is notified afterwards.
    /// </summary>
    void CallbackItemSaleListOnClick(LdbPresent.Present present)
    {
        // アイテムポップアップを閉じる。
        Close();

        // 呼び出し元へ、アイテム一覧からの選択アイテムを通知。
        if(this.callbackItemSaleSelect != null)
        {
            this.callbackItemSaleSelect(present);
        }
    }
}
