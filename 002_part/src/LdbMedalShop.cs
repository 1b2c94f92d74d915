/*
 * Parses the medal shop catalogue into MedalShopList entries, checks item and shop time windows
 * against the user's current time, and runs the exchange request. NetworkMedalExchange records
 * request_item_id and starts a coroutine that sends the command and waits for it to finish.
 * ResponseMedalShopExchange uses that recorded id to find the entry, deduct the matching currency
 * from LdbUser and bump the exchange count. After that, the coroutine passes result_exchange to a
 * one-shot callback. The shop-wide window comes from ResponseMyPage, while each item's window
 * comes from ResponseMedalShop.
 */
using System;
using System.Collections;
using LitJson;

public class LdbMedalShop : LDBTableBase {

    /// <summary>
    /// item_type, content_item_id and content_item_num are derived from icon_id and items, not read
    /// directly from the payload.
    /// </summary>
    public struct MedalShopList {
        public int item_id;
        public string item_name;
        public int item_type;
        public int content_item_id;
        public int content_item_num;
        public int medal_num;
        public LdbItemShop.ShopBannerItemIconType icon_id;
        public int max_item_exchange_count;
        public int item_exchange_count;
        public string start_time;
        public string end_time;
        public int tab_flag;
        public int medal_type;
        public LdbItemShop.ItemShopItem[] items;
    }

    /// <summary>
    /// Stays null until ResponseMedalShop runs; the search methods read its Length, so they need
    /// that response first.
    /// </summary>
    public MedalShopList[] medal_shop_list;

    /// <summary>
    /// Only 0 causes local changes in ResponseMedalShopExchange; the same value is handed to
    /// onMedalExchangeFinish.
    /// </summary>
    public int result_exchange;

    public int banner_id;
    public int info_id;
    public int badge_banner_id;
    public int badge_info_id;
    public string start_time;
    public string end_time;

    public delegate void OnMedalExchangeFinish( int result );
    public OnMedalExchangeFinish onMedalExchangeFinish;

    /// <summary>
    /// -1 means no tab is requested; only SetShopOpenTab and ResetShopOpenTab change it.
    /// </summary>
    private int shop_open_tab = -1;

    public int ShopOpenTab {
        get {
            return shop_open_tab;
        }
    }

    public void ResponseMyPage( JsonData j ) {
        // If either time is empty, IsShopTimeOK treats the shop as always open.
        start_time = j["15"].ToString();
        end_time = j["16"].ToString();
    }

    public void ResponseMedalShop( JsonData j ) {

        // A non-object payload yields an empty list and no banner or information (-1).
        if ( j.IsObject ) {
            // Entries are keyed by two-digit strings, "00", "01" and so on, so index 3 reads key
            // "03".
            int count = j["00"].Count;

            medal_shop_list = new MedalShopList[count];

            for ( int i = 0 ; i < count ; i++ ) {
                string i_s = string.Format( "{0:D2}", i );

                // An entry is filled only when field "10" is not an int and contains key "00",
                // meaning it has at least one item. Otherwise the slot keeps default values:
                // item_id 0, null strings and null items.
                if ( !( ( j["00"][i_s]["10"].IsInt ) || ( ( (IDictionary)j["00"][i_s]["10"] ).Contains( "00" ) == false ) ) )
                {
                    medal_shop_list[i].item_id = (int)j["00"][i_s]["00"];
                    medal_shop_list[i].item_name = j["00"][i_s]["01"].ToString();
                    medal_shop_list[i].medal_num = (int)j["00"][i_s]["02"];
                    medal_shop_list[i].start_time = j["00"][i_s]["03"].ToString();
                    medal_shop_list[i].end_time = j["00"][i_s]["04"].ToString();
                    medal_shop_list[i].icon_id = (LdbItemShop.ShopBannerItemIconType)(int)j["00"][i_s]["05"];
                    medal_shop_list[i].max_item_exchange_count = (int)j["00"][i_s]["06"];
                    medal_shop_list[i].item_exchange_count = (int)j["00"][i_s]["07"];
                    medal_shop_list[i].tab_flag = (int)j["00"][i_s]["08"];
                    medal_shop_list[i].medal_type = (int)j["00"][i_s]["09"];

                    // items is sized from the "10" object's Count, and each item is read under the
                    // same two-digit key scheme.
                    medal_shop_list[i].items = new LdbItemShop.ItemShopItem[j["00"][i_s]["10"].Count];

                    for ( int c = 0 ; c < j["00"][i_s]["10"].Count ; c++ ) {
                        string c_s = string.Format( "{0:D2}", c );

                        medal_shop_list[i].items[c].type = (int)j["00"][i_s]["10"][c_s]["00"];
                        medal_shop_list[i].items[c].id = (int)j["00"][i_s]["10"][c_s]["01"];
                        medal_shop_list[i].items[c].num = (int)j["00"][i_s]["10"][c_s]["02"];

                        // Monthly pass rewards are always shown as a count of 1, whatever the
                        // payload says.
                        if ( medal_shop_list[i].items[c].type == (int)LdbBill.Entitle.MonthlyPass ) {
                            medal_shop_list[i].items[c].num = 1;
                        }
                    }


                    // items[0] exists here because the guard above required key "00". For example,
                    // icon_id 0 with a first item of type 5, id 100 and num 3 gives item_type 5,
                    // content_item_id 100 and content_item_num 3.
                    if ( (int)medal_shop_list[i].icon_id == 0 ) {
                        medal_shop_list[i].item_type = medal_shop_list[i].items[0].type;
                        medal_shop_list[i].content_item_id = medal_shop_list[i].items[0].id;
                        medal_shop_list[i].content_item_num = medal_shop_list[i].items[0].num;

                    } else {
                        // A nonzero icon_id replaces the item display: the icon id becomes the
                        // content id, and the count is -1.
                        medal_shop_list[i].item_type = (int)LdbItemShop.ItemType.IconId;
                        medal_shop_list[i].content_item_id = (int)medal_shop_list[i].icon_id;
                        medal_shop_list[i].content_item_num = -1;
                    }
                
                }
            }

        }else{
            // A non-object payload gives an empty list, and every banner and info id is set to -1.
            medal_shop_list = new MedalShopList[0];
            banner_id = info_id = badge_banner_id = badge_info_id = -1;
            return;
        }

        // These are read only on the object path, after every entry has been parsed.
        banner_id = (int)j["01"];
        info_id = (int)j["02"];

        badge_banner_id = (int)j["03"]["00"];
        badge_info_id = (int)j["03"]["01"];

    }

    /// <summary>
    /// Returns a copy of the first match; item_id -1 signals that no entry was found.
    /// </summary>
    public MedalShopList SearchMedalShopList( int item_id ) {
        MedalShopList result;
        result = new MedalShopList();
        result.item_id = -1;

        for ( int i = 0 ; i < medal_shop_list.Length ; i++ ) {
            if ( medal_shop_list[i].item_id == item_id ) {
                result = medal_shop_list[i];
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Index form of the same search; returns -1 when no entry matches.
    /// </summary>
    public int SearchMedalShopListId( int item_id ) {
        int result = -1;
        for ( int i = 0 ; i < medal_shop_list.Length ; i++ ) {
            if ( medal_shop_list[i].item_id == item_id ) {
                result = i;
                break;
            }
        }

        return result;
    }

    public bool IsTimeOk( int item_id ) {
        MedalShopList item;
        item = SearchMedalShopList( item_id );
        // An id missing from the list is never in period.
        if ( item.item_id == -1 ) {
            return false;
        }

        return IsTimeOk( item );
    }

    public bool IsTimeOk( MedalShopList _item ) {
        // A missing start or end time means the item has no limit.
        if ( string.IsNullOrEmpty( _item.start_time ) || string.IsNullOrEmpty( _item.end_time ) ) {
            return true;
        }

        bool result = true;
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        DateTime now = ldbUser.GetNow();
        // DateTime.Parse uses the current culture, so the payload strings must be in a format it
        // accepts.
        DateTime start_time = DateTime.Parse( _item.start_time );
        TimeSpan ts_start = now.Subtract( start_time );
        // Both bounds are inclusive: when now equals the start, or equals the end, the span is
        // zero and the result stays true.
        if ( ts_start < TimeSpan.Zero ) {
            result = false;
        } else {
            DateTime end_time = DateTime.Parse( _item.end_time );
            TimeSpan ts_end = now.Subtract( end_time );
            if ( ts_end > TimeSpan.Zero ) {
                result = false;
            }
        }

        return result;
    }
    // メダル交換所だけの開催時間判定
    public bool IsShopTimeOK() {
        // Same inclusive-bounds rule as IsTimeOk, applied to the shop-wide times from
        // ResponseMyPage.
        if ( string.IsNullOrEmpty( start_time ) || string.IsNullOrEmpty( end_time ) ) {
            return true;
        }

        bool result = true;
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        DateTime now = ldbUser.GetNow();
        DateTime startTime = DateTime.Parse( start_time );
        TimeSpan ts_start = now.Subtract( startTime );
        if ( ts_start < TimeSpan.Zero ) {
            result = false;
        } else {
            DateTime endTime = DateTime.Parse( end_time );
            TimeSpan ts_end = now.Subtract( endTime );
            if ( ts_end > TimeSpan.Zero ) {
                result = false;
            }
        }

        return result;

    }
    /// <summary>
    /// Written when the coroutine starts and read by ResponseMedalShopExchange; a second exchange
    /// started before the first response arrives overwrites it.
    /// </summary>
    int request_item_id = -1;
    public void NetworkMedalExchange( int item_id, float _discount_rate ) {
        StartCoroutine( _network_medal_exchange( item_id, _discount_rate ) );
    }

    IEnumerator _network_medal_exchange( int item_id, float _discount_rate ) {
        request_item_id = item_id;

        NetworkManager nm = NetworkManager.Instance;
        NwCmdMedalShopExchange nc = nm.GetCmd<NwCmdMedalShopExchange>();
        nc.ExecCmd( item_id, _discount_rate );
        // Polls once per frame until the command reports it is finished, then waits one more frame
        // before the callback, which is cleared after use.
        while ( !nc.IsFinished() ) {
            yield return null;
        }

        yield return null;

        if ( onMedalExchangeFinish != null ) {
            onMedalExchangeFinish( result_exchange );
            onMedalExchangeFinish = null;
        }
        yield return null;

    }

    public void ResponseMedalShopExchange( JsonData j ) {
        // Any nonzero result leaves the balances and counts unchanged.
        result_exchange = (int)j["00"];

        if ( result_exchange == 0 ) {
            MedalShopList item = SearchMedalShopList( request_item_id );
            if ( item.item_id == -1 ) {
                // error!! 交換所のアイテムじゃない
            } else {
                LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
                // medal_type 1 to 5 picks which balance loses medal_num; any other type deducts
                // nothing, but the count still goes up.
                if ( item.medal_type == 1 ) {
                    ldbUser.SubMedal( item.medal_num );
                }
                else if ( item.medal_type == 2 ) {
                    ldbUser.SubRareMedal( item.medal_num );
                }
                else if ( item.medal_type == 3 ) {
                    ldbUser.SubBadgeBronze( item.medal_num );
                }
                else if ( item.medal_type == 4 ) {
                    ldbUser.SubBadgeSilver( item.medal_num );
                }                
                else if ( item.medal_type == 5 ) {
                    ldbUser.SubBadgeGold( item.medal_num );
                }

                // Cannot be -1 here, because the same id was just found by SearchMedalShopList.
                int itemId = SearchMedalShopListId( request_item_id );
                // 現在の交換数をUPさせる
                medal_shop_list[itemId].item_exchange_count++;
            }
        }
    }

    public void ResetShopOpenTab() {
        shop_open_tab = -1;
    }

    public void SetShopOpenTab( int _tab_flag ) {
        shop_open_tab = _tab_flag;
    }
}
