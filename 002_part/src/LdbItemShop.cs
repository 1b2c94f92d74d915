//
// We want more Gb Get!
//
// Unity3D
// -----------------------------------------------------------
// LocalDatabaseManager
// ローカルデータベース管理情報
// 2014/01/20
// -----------------------------------------------------------

using System;
using System.Collections;	// ArrayList
using System.Collections.Generic;
using LitJson;

//=============================================
// ショップ情報
//=============================================

/// <summary>
/// Ldb item shop.
/// </summary>
public class LdbItemShop : LDBTableBase {
	/// <summary>
	/// The numbers are explicit because values arrive by casting the server's "03" integer. Only 0
	/// (Any) selects the first-contained-item display in ResponseItemShop.
	/// </summary>
	public enum ShopBannerItemIconType {
		Any			= 0000,
		SetA		= 2001,
		SetB		= 2002,
		SetC		= 2003,
		SetD		= 2004,
		SetE		= 2005,
		SetF		= 2006,
	};

	// ItemShopList.item_type のうち, icon_id のセットアイコンで表示する商品 (LdbUser.BonusType.SET_ITEM)
	public enum ItemType {
		/// <summary>
		/// Aliases LdbUser.BonusType.SET_ITEM so that shop item_type values can be compared against
		/// it.
		/// </summary>
		IconId		= LdbUser.BonusType.SET_ITEM,
	};

	public struct ItemShopList {
		public int							item_id;
		public string						item_name;
		public int							item_type;
		public int							content_item_id;
		public int							content_item_num;
		public int							golden_ball_num;
		public ShopBannerItemIconType		icon_id;
		public int							max_item_exchange_count;
		public int							item_exchange_count;
		public string						start_time;
		public string						end_time;
		public int							tab_flag;
		public ItemShopItem[]				items;
	}

	public struct ItemShopItem {
		public int							type;
		public int							id;
		public int							num;
	}

	/// <summary>
	/// Rebuilt by each ResponseItemShop. The search methods below read it and assume it is not
	/// null.
	/// </summary>
	public ItemShopList[]	item_shop_list;

	public int				result_exchange;
	public string			start_time;
	public string			end_time;		// 終了日時
	public int				banner_id;		// バナー

	public delegate void OnItemExchangeFinish(int result);
	public OnItemExchangeFinish	onItemExchangeFinish;

	/// <summary>
	/// Remembers which item the current exchange request targets, so that ResponseItemShopExchange
	/// can charge and count the right entry.
	/// </summary>
	int		request_item_id = -1;

	/// <summary>
	/// ショップ画面開くタブ
	/// </summary>
	int shop_open_tab = -1;
	
	/// <summary>
	/// -1 means no tab has been requested. SetShopOpenTab and ResetShopOpenTab change it.
	/// </summary>
	public int ShopOpenTab {
		get {
			return shop_open_tab;
		}
	}

	/// <summary>
	/// Responses the item shop.
	/// </summary>
	/// <param name="j">J.</param>
	public void	ResponseItemShop	(JsonData	j)
	{
		// A reply that is not an object yields an empty array instead of null, so the search loops
		// stay valid.
		if (j.IsObject) {
			//アイテムが保持するデータ数
			int item_count = j ["00"].Count;
			item_shop_list = new ItemShopList[item_count];
			for (int i=0; i<item_count; i++) {
				string strIndex = string.Format ("{0:D2}", i);
				// An entry is parsed only when "09" is not a plain integer and holds at least the
				// key "00". Entries that fail this check keep default values, so they stay in the
				// array with item_id 0.
				if (!j ["00"] [strIndex] ["09"].IsInt && ((IDictionary)j ["00"] [strIndex] ["09"]).Contains ("00")) {//パックなのにアイテム情報が一つもないからリストに上げない
					item_shop_list [i].item_id = (int)j ["00"] [strIndex] ["00"];
					item_shop_list [i].item_name = j ["00"] [strIndex] ["01"].ToString ();
					item_shop_list [i].golden_ball_num = (int)j ["00"] [strIndex] ["02"];
					item_shop_list [i].icon_id = (ShopBannerItemIconType)(int)j ["00"] [strIndex] ["03"];
					item_shop_list [i].max_item_exchange_count = (int)j ["00"] [strIndex] ["04"];
					item_shop_list [i].item_exchange_count = (int)j ["00"] [strIndex] ["05"];
					item_shop_list [i].start_time = j ["00"] [strIndex] ["06"].ToString ();
					item_shop_list [i].end_time = j ["00"] [strIndex] ["07"].ToString ();
					item_shop_list [i].tab_flag = (int)j ["00"] [strIndex] ["08"];
					// The contents array is sized from the count of "09", and its entries are read
					// by zero-padded index, the same way as the outer list.
					item_shop_list [i].items = new ItemShopItem[j ["00"] [strIndex] ["09"].Count];
					for (int j1=0; j1<j["00"][strIndex]["09"].Count; j1++) {
						string strIndex1 = string.Format ("{0:D2}", j1);
						item_shop_list [i].items [j1].type = (int)j ["00"] [strIndex] ["09"] [strIndex1] ["00"];
						item_shop_list [i].items [j1].id = (int)j ["00"] [strIndex] ["09"] [strIndex1] ["01"];
						item_shop_list [i].items [j1].num = (int)j ["00"] [strIndex] ["09"] [strIndex1] ["02"];
						//ガチャPASSの場合は、サーバーからnum=0 が返ってくるので、1にする固定をcs側で行う
						if (item_shop_list [i].items [j1].type == 10) {
							item_shop_list [i].items [j1].num = 1;
						}
					}
					//アイコンアイテムを表示しない場合　コンテンツの中身が一個の場合
					if ((int)item_shop_list [i].icon_id == 0) {
						// Safe because the check above guaranteed that items[0] exists. With icon
						// 0, the listing shows its first contained item's type, id and count.
						item_shop_list [i].item_type = item_shop_list [i].items [0].type;
						item_shop_list [i].content_item_id = item_shop_list [i].items [0].id;
						item_shop_list [i].content_item_num = item_shop_list [i].items [0].num;
					} else {
						// Set icons use item_type -3 with the icon number as the content id and -1
						// as the count. For example, SetB gives content_item_id 2002.
						item_shop_list [i].item_type = -3;
						item_shop_list [i].content_item_id = (int)item_shop_list [i].icon_id;
						item_shop_list [i].content_item_num = -1;
					}
				}
			}
			// These shop-wide times and the banner id are read only when the reply is an object.
			// They feed IsShopTimeOk.
			start_time = j ["01"].ToString ();	// 表示開始日時
			end_time = j ["02"].ToString ();	// 終了日時
			banner_id = (int)j ["03"];			// バナー
		} else {
			item_shop_list = new ItemShopList[0];
		}
	}
	
	/// <summary>
	/// IndexのItemShopListを返します
	/// </summary>
	/// <returns>The index item_id.</returns>
	/// <param name="item_id">Information identifier.</param>
	public ItemShopList	SearchItemShopList(int item_id) {
		// An item_id of -1 marks "not found" in the returned copy. Callers check that value before
		// use.
		ItemShopList	buf = default(ItemShopList);
		buf.item_id = -1;
		for(int i=0; i<item_shop_list.Length; i++) {
			if(item_shop_list[i].item_id == item_id) {
				buf = item_shop_list[i];
				break;
			}
		}
		return buf;
	}
	
	/// <summary>
	/// ItemShopListのIndexを返します
	/// </summary>
	/// <returns>Index of the index item_id.</returns>
	/// <param name="item_id">Information identifier.</param>
	public int	SearchItemShopListId(int item_id) {
		int index = -1;
		for (int i = 0; i < item_shop_list.Length; i++) {
			if (item_shop_list [i].item_id == item_id) {
				index = i;
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// アイテム購入有効時間内のチェック
	/// </summary>
	/// <returns><c>true</c>, if time was ised, <c>false</c> otherwise.</returns>
	public bool	IsTimeOk(int item_id) {
		// Unknown item ids count as outside the sale window.
		ItemShopList	buf = SearchItemShopList(item_id);
		if(buf.item_id == -1) {
			return false;
		}

		return IsTimeOk(buf);
	}

	/// <summary>
	/// アイテム購入有効時間内のチェック
	/// </summary>
	/// <returns><c>true</c>, if time was ised, <c>false</c> otherwise.</returns>
	public bool	IsTimeOk(ItemShopList _item)
	{
		// A missing start or end time means no window applies, so the item is always available.
		if (string.IsNullOrEmpty (_item.start_time) || string.IsNullOrEmpty (_item.end_time)) {
			return true;
		}
		
		bool			time_ok	=	true;
		LdbUser		user	=	LDBManager.Instance.GetTable<LdbUser>();
		DateTime	dt_now		=	user.GetNow();
		// 開始時間後か
		DateTime	dt_start	=	DateTime.Parse(_item.start_time);
		// Both bounds are inclusive. When now equals start, time_from is zero and passes; when now
		// equals end, time_to is zero and also passes. DateTime.Parse throws on a malformed time
		// string.
		TimeSpan	time_from	=	dt_now.Subtract(dt_start);
		if(time_from < TimeSpan.Zero) {
			time_ok = false;
		}else {
			// 終了時間前か
			DateTime	dt_end	=	DateTime.Parse(_item.end_time);
			TimeSpan	time_to	=	dt_now.Subtract(dt_end);
			if(time_to > TimeSpan.Zero) {
				time_ok = false;
			}
		}
		
		return time_ok;
	}
	
		
	/// <summary>
	/// Ldb item shop.
	/// </summary>
	public LdbItemShop () {
	}

	/// <summary>
	/// Applies the same inclusive window check as IsTimeOk, but uses the shop-wide start_time and
	/// end_time.
	/// </summary>
	public bool	IsShopTimeOk()
	{
		if (string.IsNullOrEmpty (start_time) || string.IsNullOrEmpty (end_time)) {
			return true;
		}
		
		bool			time_ok	=	true;
		LdbUser		user	=	LDBManager.Instance.GetTable<LdbUser>();
		DateTime	dt_now		=	user.GetNow();
		// 開始時間後か
		DateTime	dt_start	=	DateTime.Parse(start_time);
		TimeSpan	time_from	=	dt_now.Subtract(dt_start);
		if(time_from < TimeSpan.Zero) {
			time_ok = false;
		}else {
			// 終了時間前か
			DateTime	dt_end	=	DateTime.Parse(end_time);
			TimeSpan	time_to	=	dt_now.Subtract(dt_end);
			if(time_to > TimeSpan.Zero) {
				time_ok = false;
			}
		}
		
		return time_ok;
	}

	public void	NetworkItemExchange(int item_id,float _discount_rate) {
		StartCoroutine(_network_item_exchange(item_id,_discount_rate));
	}
	
	IEnumerator _network_item_exchange(int item_id,float _discount_rate) {
		// Must be set before the command runs, since ResponseItemShopExchange looks up this id.
		request_item_id = item_id;
		
		NetworkManager		nm			=	NetworkManager.Instance;
		NwCmdItemShopExchange		nc			=	nm.GetCmd <NwCmdItemShopExchange>();
		nc.ExecCmd(item_id,_discount_rate);
		while(nc.IsFinished() == false) {
			yield return null;
		}
		// After the command finishes, one extra frame passes before the callback receives
		// result_exchange. The callback is then cleared, so each callback fires once.
		yield return null;
		if(onItemExchangeFinish != null) {
			onItemExchangeFinish(result_exchange);
			onItemExchangeFinish = null;
		}
		yield return null;
	}

	/// <summary>
	/// Responses the item shop exchange.
	/// </summary>
	/// <param name="j">J.</param>
	public void	ResponseItemShopExchange	(JsonData	j) {
		// A result of 0 means success. Any other value leaves the balance and counts unchanged,
		// and is only passed on to the callback.
		result_exchange	=	(int)j	["00"];
		if(result_exchange == 0) {
			ItemShopList	data	=	SearchItemShopList(request_item_id);
			if(data.item_id == -1) {
				return;
			}
			LdbUser		user = LDBManager.Instance.GetTable <LdbUser>();
			// Deducts the listed golden_ball_num locally, then refreshes the header so the shown
			// balance matches.
			user.SubGoldenBall(data.golden_ball_num);
			Header.Instance.Refresh();

			// 購入回数を更新
			int	Index	=	SearchItemShopListId(request_item_id);
			// Index cannot be -1 here, because the same id was just found by SearchItemShopList.
			item_shop_list[Index].item_exchange_count ++;
		}
	}

	/// <summary>
	/// Resets the shop open tab.
	/// </summary>
	public void ResetShopOpenTab() {
		shop_open_tab = -1;
	}
	/// <summary>
	/// Sets the shop open tab.
	/// </summary>
	/// <param name="_tab_flag">shop tab.</param>
	public void SetShopOpenTab(int _tab_flag) {
		shop_open_tab = _tab_flag;
	}

	/// <summary>
	/// パックアイテムを売却する情報を取得
	/// </summary>
	public List<ItemSellInfo> itemSellInfo;
	/// <summary>
	/// Used once: get_item_sell_info invokes it after the command finishes and then clears it.
	/// </summary>
	System.Action				on_get_info_finished;
	public void	GetItemSellInfo(System.Action _on_finished)
	{
		on_get_info_finished = _on_finished;
		StartCoroutine(get_item_sell_info());
	}
	IEnumerator get_item_sell_info()
	{
		NetworkManager	nm = NetworkManager.Instance;
		NwCmdItemSellInfo nc = nm.GetCmd <NwCmdItemSellInfo>();
		nc.ExecCmd();
		while(nc.IsFinished() == false) {
			yield return null;
		}
		if(on_get_info_finished != null) {
			on_get_info_finished();
			on_get_info_finished = null;
		}
	}
	
	public struct ItemSellInfo {
		public int							item_id;//売却できるアイテム
		public int							get_item_type;//売却すると貰えるアイテムタイプ
		public int							get_item_param;//売却すると貰えるアイテムID
		public int							get_item_count;//売却すると貰えるアイテム数
	};

	public void	ResponseItemSellInfo(JsonData j)
	{
		if(j.IsObject == true) {
			try {
				// The list is replaced on every object reply. If any read throws, the catch leaves
				// it empty rather than partly filled.
				itemSellInfo = new List<ItemSellInfo>();
				for(int i = 0;i < j ["00"].Count;i ++){
					string		index		= string.Format("{0:D2}", i);
					ItemSellInfo		ItemSell;
					ItemSell.item_id = (int)j["00"][index]["00"];
					// Parsing stops at the first entry whose id is 0 or below, so later entries
					// are ignored even when valid.
					if(ItemSell.item_id <= 0){
						break;
					}
					ItemSell.get_item_type = (int)j["00"][index]["01"];
					ItemSell.get_item_param = (int)j["00"][index]["02"];
					ItemSell.get_item_count = (int)j["00"][index]["03"];
					// Type 10 entries always report a count of 1, the same rule that
					// ResponseItemShop applies to its contents.
					if(ItemSell.get_item_type == 10){
						ItemSell.get_item_count = 1;
					}
					itemSellInfo.Add(ItemSell);
				}
			}catch(System.Exception e) {
				itemSellInfo = new List<ItemSellInfo>();
			};
		}
	}

	/// <summary>
	/// (-1, -1, empty, 0) is the "nothing received" value, which item_sell and ResponseItemSell
	/// reset to.
	/// </summary>
	public LdbUser.BonusData	itemSellGetItem = new LdbUser.BonusData(-1, -1, string.Empty, 0);
	System.Action<int>				on_sell_finished;
	int				item_sell_result;
	public void ItemSell(int _sell_item_id,int _sell_item_num,System.Action<int>	_on_finished)
	{
		on_sell_finished = _on_finished;
		StartCoroutine(item_sell(_sell_item_id,_sell_item_num));
	}
	IEnumerator item_sell(int _sell_item_id,int _sell_item_num)
	{
		// Each sale starts with result 0 and an empty received item, so values from an earlier
		// sale are not reported.
		item_sell_result = 0;
		itemSellGetItem = new LdbUser.BonusData (-1, -1, string.Empty, 0);
		NetworkManager	nm = NetworkManager.Instance;
		NwCmdItemSellSell nc = nm.GetCmd <NwCmdItemSellSell>();
		nc.SetFirstSendTime();
		nc.ExecCmd(_sell_item_id,_sell_item_num);
		// The wait ends on either finish or error. An error forces the result to 2, overriding any
		// value already set.
		while(nc.IsFinished() == false && nc.IsError() == false) {
			yield return null;
		}
		if(nc.IsError()) {
			item_sell_result = 2;
		}
		if(on_sell_finished != null) {
			on_sell_finished(item_sell_result);
			on_sell_finished = null;
		}
	}
	
	public void	ResponseItemSell(JsonData j)
	{
		if(j.IsObject == true) {
			try {
				// On 0 it updates the sold item's count from "01" and reads the received item from
				// "02". Other results leave the user data and itemSellGetItem unchanged.
				item_sell_result = (int)j["00"];
				if(item_sell_result == 0) {
					LdbUser		user = LDBManager.Instance.GetTable<LdbUser>();
					user.UpdateItemNum((int)j ["01"] ["00"],(int)j ["01"] ["01"]);
					LdbUser.BonusType		getItemType = (LdbUser.BonusType)(int)j ["02"] ["00"];
					LdbUser.ItemId			getItemId = (LdbUser.ItemId)(int)j ["02"] ["01"];
					int						getItemNum = (int)j ["02"] ["02"];
					if(getItemType == LdbUser.BonusType.GB_PASS) {
						getItemNum = 1;
					}
					itemSellGetItem = new LdbUser.BonusData ((int)getItemType, (int)getItemId, string.Empty, getItemNum);
					// Only medals received as a plain item are applied to the user and kept in
					// itemSellGetItem. Any other received item resets it to the empty value.
					if(getItemType == LdbUser.BonusType.ITEM && getItemId == LdbUser.ItemId.MEDAL) {
						user.SetMedal(getItemNum);
					}else {
						itemSellGetItem = new LdbUser.BonusData (-1, -1, string.Empty, 0);
					}
				}
			}catch(System.Exception e) {
				itemSellInfo = new List<ItemSellInfo>();
			};
		}
	}
}
