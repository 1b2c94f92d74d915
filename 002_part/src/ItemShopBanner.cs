/*
 * Adapts an item-shop list entry to the base banner: it shows or hides the end-date labels, picks
 * the Init overload by item type, formats the price as a golden-ball count, and forwards purchases
 * to the enclosing ui_item_shop together with the stored entry.
 */
using UnityEngine;

public class ItemShopBanner : EventShopBanner
{
	private LdbItemShop.ItemShopList item;

	public UILabel EndDayLabel;
	public UILabel EndTimeLabel;

	string _endDay;
	string _endTime;

	private const int max_width = 235;
	
	public void Init(LdbItemShop.ItemShopList _item) 
	{
		item = _item;

		// Dates appear only for a non-empty end_time on tab_flag 1; hours and minutes are
		// zero-padded, so 9:05 stays 9:05 and not 9:5.
		if (item.end_time != string.Empty && item.tab_flag == 1) {
			System.DateTime d = System.DateTime.Parse(item.end_time);
			_endDay = d.Month + "/" + d.Day;
			_endTime = d.Hour.ToString("D2") + ":" + d.Minute.ToString("D2");
			EndDayLabel.text = _endDay;
			EndTimeLabel.text = _endTime;
		}
		else {
			EndDayLabel.gameObject.SetActive(false);
			EndTimeLabel.gameObject.SetActive(false);
		}

        // Only item type -3 passes its items array, which enables the set-item popup in the base
        // class.
        if (item.item_type == -3) {
            this.Init(item.item_name, item.golden_ball_num, item.item_type, item.content_item_id, item.content_item_num, item.item_exchange_count, item.max_item_exchange_count, max_width, item.items);
        } else {
            this.Init(item.item_name, item.golden_ball_num, item.item_type, item.content_item_id, item.content_item_num, item.item_exchange_count, item.max_item_exchange_count, max_width);
        }
	}
	
	override protected string PriceTextFormat {
		get { return "ゴールデンボール×{0:D}"; }
	}

	/// <summary>
	/// Does nothing when no ui_item_shop ancestor exists.
	/// </summary>
	override protected void TouchButton() 
	{
		ui_item_shop uiObj = NGUITools.FindInParents<ui_item_shop>(gameObject);
		if(uiObj != null ) {
			uiObj.TouchPurchaseButton(item);
		}
	}
}
