/*
 * Fills a medal-shop banner from one MedalShopList record. Init formats the record's end time into
 * two labels, picks a coin sprite and buy-button image for medal types 3 to 5, then passes the
 * record's fields to the base EventShopBanner Init. PriceTextFormat chooses the currency wording
 * from the stored record, and TouchButton sends that same record up to the enclosing
 * ui_medal_shop.
 */
using UnityEngine;

public class MedalShopBanner : EventShopBanner
{
	private LdbMedalShop.MedalShopList	item						= default(LdbMedalShop.MedalShopList);					
	public UILabel						EndDayLabel					= null;
	public UILabel						EndTimeLabel				= null;
	public UISprite						CoinSprite					= null;
	private string						_endDay						= "";
	private string						_endTime					= "";
	/// <summary>
	/// Width limit passed as an argument to the base Init in both calls below.
	/// </summary>
	private const int 					max_width					= 235;

	public void Init( LdbMedalShop.MedalShopList _item )
	{
		item = _item;
		// An empty end_time leaves both labels untouched. Otherwise Parse throws if the text is
		// not a readable date. Only hour and minute are zero-padded, so 9:05 on January 3 gives
		// "1/3" and "09:05".
		if(item.end_time != string.Empty)
		{
			var date = System.DateTime.Parse(item.end_time);
			_endDay = date.Month + "/" + date.Day;
			_endTime = date.Hour.ToString("D2") + ":" + date.Minute.ToString("D2");

			EndDayLabel.text = _endDay;
			EndTimeLabel.text = _endTime;
		}

		if (CoinSprite != null) 
		{
			switch(_item.medal_type)
			{
			case 3:
				CoinSprite.spriteName = "icon_badge03_kokan";
				break;
			case 4:
				CoinSprite.spriteName = "icon_badge02_kokan";
				break;
			case 5:
				CoinSprite.spriteName = "icon_badge01_kokan";
				break;
			}
		}
		if (3 <= _item.medal_type && _item.medal_type <= 5) 
		{
			var re_image = purchaseButton.transform.Find ("Image");
			if (re_image != null) 
			{
				re_image.gameObject.GetComponent<UISprite>().spriteName = "itemshop_btn_text_buy";
			}
		}

		// Only when item_type is -3 is the items collection passed on, through the base overload
		// that accepts it.
		if (item.item_type == -3) {
			Init(item.item_name, item.medal_num, item.item_type, item.content_item_id, item.content_item_num, item.item_exchange_count, item.max_item_exchange_count, max_width, item.items);
		} else {
			Init(item.item_name, item.medal_num, item.item_type, item.content_item_id, item.content_item_num, item.item_exchange_count, item.max_item_exchange_count, max_width);
		}
	}

	protected override string PriceTextFormat
	{
		get
		{ 
			switch (item.medal_type)
			{
			case 1:
				return ("メダル×{0:D}");
			case 2:
				return ("レアメダル×{0:D}");
			case 3:
				return ("ブロンズバッジ×{0:D}");
			case 4:
				return ("シルバーバッジ×{0:D}");
			case 5:
				return ("ゴールドバッジ×{0:D}");
			}
			// Types outside 1 to 5 fall back to the same wording as type 1.
			return ("メダル×{0:D}");
		}
	}

	protected override void TouchButton()
	{
		var parent = NGUITools.FindInParents<ui_medal_shop>(gameObject);

		// If no ui_medal_shop is found above this object, the tap does nothing.
		if (parent != null)
		{
			parent.TouchExchangeButton(item);
		}
	}
}
