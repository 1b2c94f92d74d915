/*
 * Keeps the shop's item list and golden ball counts, parsed from a JSON object whose entries are
 * keyed by two-digit indices and whose fields are keyed by two-digit codes. UpdateInfo rebuilds
 * the whole item array, and the lookup methods scan that array by product id or mode.
 * NetworkGetPurchaseInfo starts a coroutine that runs the purchase-info command, waits until it
 * finishes, then fires and clears a one-shot callback. The lookup methods expect UpdateInfo to
 * have run first, because shop_items stays null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

// ========================================================================
// LDBShop
// ========================================================================

public class LdbShop : LDBTableBase
{
    /// <summary>
    /// Signature of the callback that runs once, after the purchase-info command finishes.
    /// </summary>
    public delegate void OnGetPurchaseInfoFinish();

    /// <summary>
    /// One parsed shop entry; each field comes from the two-digit JSON key read for it in
    /// UpdateInfo.
    /// </summary>
    public struct ShopItem
    {
        public int mode;
	    public int shop_addition_id;
        public string item_name;
        public int item_num;
        public int price_mode;
        public int price;
        public int icon_id;
        public string product_id;
        public string otoku_text;
        public bool bonus_flag;
        public int bonus_type;
        public int bonus_param;
        public string bonus_name;
        public int bonus_num;
        public string bonus_text_left;
        public string bonus_text_right;
        public int bonus_add_count;
        public int max_bonus_add_count;
        public string start_date;
        public string end_date;
        public int rest_num;
        
        /// <summary>
        /// These membership fields hold -1 when the entry has no "22" object.
        /// </summary>
        public int membership_id;
        public int membership_term_of_day;
        public int membership_logbo_id;
        /// <summary>
        /// Holds 0 when the entry has no "23" key.
        /// </summary>
        public int highlight_flag;
    }

    /// <summary>
    /// Values matched against the "00" field; a mode of 0 or below ends parsing.
    /// </summary>
    public enum MODE {
	    GB			    = 1,
	    MEMBERSHIP      = 2,
    };

    // contents
    private ShopItem[] shop_items;
    private int goldenball_free;
    private int goldenball_purchase;

    public OnGetPurchaseInfoFinish onGetPurchaseInfoFinish;

    // ------------------------------------------------
    // property

    public ShopItem[] Shop_items
    {
        get { return shop_items; }
    }
    
    public int Goldenball_free
    {
        get { return goldenball_free; }
        set { goldenball_free = value; }
    }
    public int Goldenball_purchase
    {
        get { return goldenball_purchase; }
        set { goldenball_purchase = value; }
    }

    /// <summary>
    /// Replaces shop_items completely; JSON that is not an object gives an empty array.
    /// </summary>
    public void UpdateInfo(LitJson.JsonData j)
    {
        if (j.IsObject)
        {
            // Entries are read by position rather than by their real key names: a count of 3 reads
            // "00", "01" and "02".
            int count = j.Count;

            List<ShopItem> item_list = new List<ShopItem>();
            for (int cnt = 0; cnt < count; cnt++)
            {
                string key = string.Format("{0:D2}", cnt);

                ShopItem si = new ShopItem();
                si.mode = (int)j[key]["00"];
                // Stops the whole loop, so any entries after the first non-positive mode are
                // dropped.
                if (0 >= si.mode)
                {
                    break;
                }
		        si.shop_addition_id = (int)j[key]["01"];
                si.item_name = j[key]["02"].ToString();
                si.item_num = (int)j[key]["03"];
                si.price_mode = (int)j[key]["04"];
                si.price = (int)j[key]["05"];
                si.icon_id = (int)j[key]["06"];
                si.product_id = j[key]["07"].ToString();
                si.otoku_text = j[key]["08"].ToString();
                si.bonus_flag = ((int)j[key]["09"] == 1);
                si.bonus_type = (int)j[key]["10"];
                si.bonus_param = (int)j[key]["11"];
                si.bonus_name = j[key]["12"].ToString();
                si.bonus_num = (int)j[key]["13"];
                if (si.bonus_type == 10)
                {
                    si.bonus_num = 1;       // アイテム性別変更はボーナスの数が1固定
                }

                si.bonus_text_left = j[key]["14"].ToString();
                si.bonus_text_right = j[key]["15"].ToString();
                si.bonus_add_count = (int)(j[key])["16"];
                si.max_bonus_add_count = (int)(j[key])["17"];
                // Key "18" is skipped and never read.
                si.start_date = j[key]["19"].ToString();
                si.end_date = j[key]["20"].ToString();
                si.rest_num = (int)j[key]["21"];

                // The optional nested "22" object holds membership id and term, and optionally a
                // logbo id under "02"; any missing part becomes -1.
                if(((IDictionary)j[key]).Contains("22"))
                {
                    si.membership_id = (int)(j[key]["22"])["00"];
                    si.membership_term_of_day = (int)(j[key]["22"])["01"];
                    if(((IDictionary)j[key]["22"]).Contains("02"))
                    {
                        si.membership_logbo_id = (int)(j[key]["22"])["02"];
                    }else
                    {
                        si.membership_logbo_id = -1;
                    }
                }else
                {
                    si.membership_id = -1;
                    si.membership_term_of_day = -1;
                    si.membership_logbo_id = -1;
                }
                
                if(((IDictionary)j[key]).Contains("23"))
                {
                    si.highlight_flag = (int)j[key]["23"];
                }else
                {
                    si.highlight_flag = 0;
                }
                
                item_list.Add(si);
            }
            // A new array is built from the list, so old items never survive an update.
            shop_items = item_list.ToArray();
        }
        else
        {
            shop_items = new ShopItem[] { };
        }
    }

    public void UpdatePremiumMemberShip(LitJson.JsonData j)
    {
    }

    public void NetworkGetPurchaseInfo()
    {
        StartCoroutine(_network_get_purchase_info());
    }

    /// <summary>
    /// Polls the command once per frame until IsFinished reports true.
    /// </summary>
    IEnumerator _network_get_purchase_info()
    {
        NetworkManager nm = NetworkManager.Instance;

        NwCmdPurchaseInfo nc = nm.GetCmd<NwCmdPurchaseInfo>();

        nc.ExecCmd();
        while (nc.IsFinished() == false)
        {
            yield return null;
        }

		if (onGetPurchaseInfoFinish != null)
		{
			onGetPurchaseInfoFinish();
			// The callback is cleared after it fires, so callers must assign it again before each
			// request.
			onGetPurchaseInfoFinish = null;
		}

        yield return null;
    }

    /// <summary>
    /// Returns item_num of the first matching product, or 0 when none matches, which looks the same
    /// as an item whose count is 0.
    /// </summary>
    public int GetNumByProductId(string pid)
    {
        int num = 0;
        foreach (ShopItem item in shop_items)
        {
            if (item.product_id == pid)
            {
                num = item.item_num;
                break;
            }
        }

        return num;
    }

    public ShopItem GetShopItemByProductId(string pid)
    {
        ShopItem ret_item = new ShopItem();

        // A shop_addition_id of -1 marks "not found"; every other field keeps its default.
        ret_item.shop_addition_id = -1;

        foreach (ShopItem item in shop_items)
        {
            if (item.product_id == pid)
            {
                ret_item = item;
                break;
            }
        }

        return ret_item;
    }

    /// <summary>
    /// Returns false whenever the user's premium membership is not valid, whatever the items are;
    /// otherwise returns true if any item has MEMBERSHIP mode.
    /// </summary>
    public bool HasMemberShipItem()
    {
        bool ret = false;

        LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();
        if ( ! user_table.IsValidPremiumMemberShip)
        {
            return false;
        }

        for (int cnt = 0; cnt < shop_items.Length; cnt++)
        {
            if (shop_items[cnt].mode == (int)MODE.MEMBERSHIP)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }
}
