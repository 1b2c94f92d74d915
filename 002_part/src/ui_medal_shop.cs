/*
 * Runs a three-tab exchange shop where the player spends medals, rare medals or bronze, silver and
 * gold badges on rows from the medal shop table. Awake records each tab's default scroll geometry
 * and starts _init. _init fetches shop data, places up to two downloaded banners, lays out the
 * premium discount label and picks the opening tab, then ChangeTab and _refresh build the list and
 * close the connecting popup. An exchange goes through TouchExchangeButton for local checks and a
 * confirmation popup, then TouchExchangeYesButton rechecks and sends the request, after which
 * OnMedalExchangeFinish rebuilds the tab and ShowResultPopup reports the server's result code.
 * exchangingItem, connectingPopup and user_membership_info are shared across these steps, so the
 * follow-up handlers depend on TouchExchangeButton having stored the item first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ui_medal_shop : SeqBase {
	/// <summary>
	/// タブ
	/// </summary>
	private enum TabType {
		/// <summary>
		/// Common matches rows with tab_flag 0, Limited tab_flag 1 and Badge tab_flag 2, as both
		/// the _refresh filters and the post-exchange tab mapping read them.
		/// </summary>
		Common,
		Limited,
		Badge
	}

	/// <summary>
	/// Holds the UILabel that UpdateMedalNum fills with GetDispMedal; the rare medal object below
	/// gets GetDispRereMedal the same way, with no cap on either value.
	/// </summary>
	public GameObject medalNumber;
	public GameObject rareMedalNumber;

	/// <summary>
	/// Parents for the two optional banner sprites, one for the limited tab and one for the badge
	/// tab; _init creates each sprite under its parent and then offsets the parent to line up with
	/// the image base.
	/// </summary>
	public GameObject infoBannerParent;
	public GameObject badgeInfoBannerParent;
	/// <summary>
	/// Row prefabs: _refresh uses the rare prefab only for medal_type 2 rows on the common and
	/// limited tabs, and the normal prefab for every other row, including all badge-tab rows.
	/// </summary>
	public GameObject shopNormalBannerPrefab;
	public GameObject shopRareBannerPrefab;
	/// <summary>
	/// Grid parents with one child per listed row; _refresh destroys and recreates their children,
	/// and _init pushes the limited and badge grids down below a banner when one is shown.
	/// </summary>
	public GameObject commonShopBannerParent;
	public GameObject limitedShopBannerParent;
	public GameObject badgeShopBannerParent;

	// GA-535
	public GameObject	commonContentsRoot;
	public GameObject	limitedContentsRoot;
	public GameObject	badgeContentsRoot;

	// GA-1238
	public GameObject	imageBannerBase;
	public GameObject	badgeImageBannerBase;

	/// <summary>
	/// Tab buttons and their panels; ChangeTab leaves exactly one panel active and disables the
	/// selected tab's collider.
	/// </summary>
	public GameObject CommonTab;
	public GameObject LimitedTab;
	public GameObject BadgeTab;
	public GameObject CommonPanel;
	public GameObject LimitedPanel;
	public GameObject BadgePanel;
	/// <summary>
	/// Balance areas: MedalRoot is shown on the common and limited tabs, BadgeRoot only on the
	/// badge tab.
	/// </summary>
	public GameObject MedalRoot;
	public GameObject BadgeRoot;
	/// <summary>
	/// Badge balance labels, written by UpdateMedalNum with each value capped at 99999 for display.
	/// </summary>
	public UILabel badgeBronze;
	public UILabel badgeSilver;
	public UILabel badgeGold;

	/// <summary>
	/// Discount banner for premium members; the y scale of its Base child is the height
	/// SetPremiumLabel takes off each scroll area.
	/// </summary>
	public GameObject premiumSaleLabel;

	/// <summary>
	/// 交換確認
	/// </summary>
	public string TEXT_EXCHANGE_TITLE;
	/// <summary>
	/// Format string whose {0} receives the row's medal_num in the confirmation popup; every
	/// *_MESSAGE_PRICE_NAME string below is filled the same way for its own currency.
	/// </summary>
	public string TEXT_EXCHANGE_MESSAGE_PRICE_NAME;
	/// <summary>
	/// 希少交換確認
	/// </summary>
	public string TEXT_EXCHANGE_RARE_TITLE;
	public string TEXT_EXCHANGE_RARE_MESSAGE_PRICE_NAME;
	/// <summary>
	/// ブロンズ交換確認
	/// </summary>
	public string TEXT_EXCHANGE_BADGE_BRONZE_TITLE;
	public string TEXT_EXCHANGE_BADGE_BRONZE_MESSAGE_PRICE_NAME;
	/// <summary>
	/// シルバー交換確認
	/// </summary>
	public string TEXT_EXCHANGE_BADGE_SILVER_TITLE;
	public string TEXT_EXCHANGE_BADGE_SILVER_MESSAGE_PRICE_NAME;
	/// <summary>
	/// ゴールド交換確認
	/// </summary>
	public string TEXT_EXCHANGE_BADGE_GOLD_TITLE;
	public string TEXT_EXCHANGE_BADGE_GOLD_MESSAGE_PRICE_NAME;
	/// <summary>
	/// 交換結果
	/// </summary>
	public string TEXT_EXCHANGE_RESULT_TITLE;
	/// <summary>
	/// Format string filled by ShowResultPopup with the price as {0} and the item name passed as
	/// both {1} and {2}; the rare and badge result messages get the same three arguments.
	/// </summary>
	public string TEXT_EXCHANGE_RESULT_MESSAGE;
	/// <summary>
	/// 希少交換結果
	/// </summary>
	public string TEXT_EXCHANGE_RARE_RESULT_TITLE;
	public string TEXT_EXCHANGE_RARE_RESULT_MESSAGE;
	/// <summary>
	/// ブロンズ交換結果
	/// </summary>
	public string TEXT_EXCHANGE_BADGE_BRONZE_RESULT_TITLE;
	public string TEXT_EXCHANGE_BADGE_BRONZE_RESULT_MESSAGE;
	/// <summary>
	/// シルバー交換結果
	/// </summary>
	public string TEXT_EXCHANGE_BADGE_SILVER_RESULT_TITLE;
	public string TEXT_EXCHANGE_BADGE_SILVER_RESULT_MESSAGE;
	/// <summary>
	/// ゴールド交換結果
	/// </summary>
	public string TEXT_EXCHANGE_BADGE_GOLD_RESULT_TITLE;
	public string TEXT_EXCHANGE_BADGE_GOLD_RESULT_MESSAGE;
	/// <summary>
	/// メダル不足
	/// </summary>
	public string TEXT_LACK_OF_MEDAL_TITLE;
	/// <summary>
	/// Format string whose {0} is the shortfall, computed as the price minus the displayed balance,
	/// so a price of 500 with 320 shown gives 180; the rare and badge variants get the same kind of
	/// value.
	/// </summary>
	public string TEXT_LACK_OF_MEDAL_MESSAGE;
	/// <summary>
	/// 希少不足
	/// </summary>
	public string TEXT_LACK_OF_RARE_MEDAL_TITLE;
	public string TEXT_LACK_OF_RARE_MEDAL_MESSAGE;
	/// <summary>
	/// ブロンズ不足
	/// </summary>
	public string TEXT_LACK_OF_BADGE_BRONZE_TITLE;
	public string TEXT_LACK_OF_BADGE_BRONZE_MESSAGE;
	/// <summary>
	/// シルバー不足
	/// </summary>
	public string TEXT_LACK_OF_BADGE_SILVER_TITLE;
	public string TEXT_LACK_OF_BADGE_SILVER_MESSAGE;
	/// <summary>
	/// ゴールド不足
	/// </summary>
	public string TEXT_LACK_OF_BADGE_GOLD_TITLE;
	public string TEXT_LACK_OF_BADGE_GOLD_MESSAGE;
	/// <summary>
	/// 所持上限オーバー
	/// </summary>
	public string TEXT_PLAYER_STOCK_OVER_TITLE;
	public string TEXT_PLAYER_STOCK_OVER_MESSAGE;
	/// <summary>
	/// アイテム所持上限オーバー
	/// </summary>
	public string TEXT_ITEM_STOCK_OVER_TITLE;
	public string TEXT_ITEM_STOCK_OVER_MESSAGE;
	/// <summary>
	/// 共通所持上限オーバー
	/// </summary>
	public string TEXT_COMMON_STOCK_OVER_TITLE;
	/// <summary>
	/// Format strings whose {0} receives a currency label; TouchExchangeButton uses them for the
	/// friendship point and coin stock-over popups.
	/// </summary>
	public string TEXT_COMMON_STOCK_OVER_MESSAGE;
	/// <summary>
	/// 警告
	/// </summary>
	public string TEXT_TIME_OVER_TITLE;
	public string TEXT_TIME_OVER_MESSAGE;
	/// <summary>
	/// 交換限度枚数
	/// </summary>
	public string TEXT_EXCHANGE_LIMIT_OVER_MESSAGE;
	/// <summary>
	/// 限定アイテムなし
	/// </summary>
	public string TEXT_NO_LIMITED_ITEM_MESSAGE;

	public string TEXT_PREMIUMMEMBER_OVER_TITLE;
	public string TEXT_PREMIUMMEMBER_OVER_MESSAGE;

	// プレミアムユーザー割引情報
	private LdbUser.PREMIUM_MEMBERSHIP_INFO user_membership_info = null;

	/// <summary>
	/// タブ線の色
	/// </summary>
	public Color[] TAB_LINE_COLOR;

	/// <summary>
	/// 通信中お待ちくださいポップアップ(可視時はnullでない)
	/// </summary>
	GameObject connectingPopup;
	/// <summary>
	/// 交換中のアイテム
	/// </summary>
	LdbMedalShop.MedalShopList exchangingItem;
	/// <summary>
	/// 限定タブが選択可能かどうか
	/// </summary>
	bool is_limited_item = false;
	/// <summary>
	/// 限定タブへ移動するかどうか
	/// </summary>
	bool is_move_limited = false;

	/// <summary>
	/// デフォルトのコモンスクロールのサイズ
	/// </summary>
	Vector4 default_cpRange;
	/// <summary>
	/// デフォルトのコモンスクロールのローカルポジション
	/// </summary>
	Vector3 default_cp_scrollPanel_localPosition;
	/// <summary>
	/// デフォルトのコモンスクロールバーのスケール
	/// </summary>
	Vector3 default_cp_scrollBar_bg_localScale;
	/// <summary>
	/// デフォルトのコモンスクロールバーのポジション
	/// </summary>
	Vector3 default_cp_scrollBar_bg_localPosition;
	/// <summary>
	/// デフォルトのコモンスクロールバーのローカルポジション
	/// </summary>
	Vector3 default_cp_scrollBar_localPosition;

	/// <summary>
	/// デフォルトのリミテッドスクロールのサイズ
	/// </summary>
	Vector4 default_lpRange;
	/// <summary>
	/// デフォルトのリミテッドスクロールのローカルポジション
	/// </summary>
	Vector3 default_lp_scrollPanel_localPosition;
	/// <summary>
	/// デフォルトのリミテッドスクロールバーのスケール
	/// </summary>
	Vector3 default_lp_scrollBar_bg_localScale;
	/// <summary>
	/// デフォルトのリミテッドスクロールバーのポジション
	/// </summary>
	Vector3 default_lp_scrollBar_bg_localPosition;
	/// <summary>
	/// デフォルトのリミテッドスクロールバーのローカルポジション
	/// </summary>
	Vector3 default_lp_scrollBar_localPosition;

	/// <summary>
	/// デフォルトのバッジスクロールのサイズ
	/// </summary>
	Vector4 default_bpRange;
	/// <summary>
	/// デフォルトのバッジスクロールのローカルポジション
	/// </summary>
	Vector3 default_bp_scrollPanel_localPosition;
	/// <summary>
	/// デフォルトのバッジスクロールバーのスケール
	/// </summary>
	Vector3 default_bp_scrollBar_bg_localScale;
	/// <summary>
	/// デフォルトのバッジスクロールバーのポジション
	/// </summary>
	Vector3 default_bp_scrollBar_bg_localPosition;
	/// <summary>
	/// デフォルトのバッジスクロールバーのローカルポジション
	/// </summary>
	Vector3 default_bp_scrollBar_localPosition;

	/// <summary>
	/// Padding added above and below a banner when sizing its image base, so a sprite 200 units
	/// high gets a base 230 high.
	/// </summary>
	float image_blank = 15f;

	/// <summary>
	/// Prepares the screen before the first frame: header and footer, back handling, balance
	/// labels, the stored update flag and the default scroll geometry that SetPremiumLabel later
	/// restores.
	/// </summary>
	void Awake() {
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	 	// Routes the inherited on_back_button field to TouchBackButton.
	 	on_back_button = new OnBackButton( TouchBackButton );

		UpdateMedalNum();

		LdbKeyValue keyValue = LDBManager.Instance.GetTable<LdbKeyValue>();
		string value = keyValue.SelectValue("medal_shop_master_update_flag");
		// Opening the shop consumes the stored update flag: a stored value that parses as true is
		// replaced with "false", NO_VALUE leaves it alone, and bool.Parse throws on any other text
		// that is not a boolean literal.
		if(value != keyValue.NO_VALUE && bool.Parse(value)) {
			keyValue.ReplaceKeyValue("medal_shop_master_update_flag", "false");
		}

		// All three panels are switched on while their scroll panel and scroll bar values are
		// copied, then switched off again before _init starts; ChangeTab later activates the one
		// to show.
		CommonPanel.SetActive(true);
		LimitedPanel.SetActive(true);
		BadgePanel.SetActive(true);

		UIPanel scrollPanel = CommonPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		// クリッピング変更前のサイズ保存
		default_cpRange = scrollPanel.clipRange;
		default_cp_scrollPanel_localPosition = scrollPanel.transform.localPosition;
		// The scroll bar is found as a sibling named ScrollBar under the scroll panel's parent,
		// and all three panels are read with the same hierarchy.
		UIScrollBar scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		default_cp_scrollBar_bg_localScale = scrollBar.background.transform.localScale;
		default_cp_scrollBar_bg_localPosition = scrollBar.background.transform.localPosition;
		default_cp_scrollBar_localPosition = scrollBar.transform.localPosition;

		scrollPanel = LimitedPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		// クリッピング変更前のサイズ保存
		default_lpRange = scrollPanel.clipRange;
		default_lp_scrollPanel_localPosition = scrollPanel.transform.localPosition;
		scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		default_lp_scrollBar_bg_localScale = scrollBar.background.transform.localScale;
		default_lp_scrollBar_bg_localPosition = scrollBar.background.transform.localPosition;
		default_lp_scrollBar_localPosition = scrollBar.transform.localPosition;

		scrollPanel = BadgePanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		// クリッピング変更前のサイズ保存
		default_bpRange = scrollPanel.clipRange;
		default_bp_scrollPanel_localPosition = scrollPanel.transform.localPosition;
		scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		default_bp_scrollBar_bg_localScale = scrollBar.background.transform.localScale;
		default_bp_scrollBar_bg_localPosition = scrollBar.background.transform.localPosition;
		default_bp_scrollBar_localPosition = scrollBar.transform.localPosition;

		CommonPanel.SetActive(false);
		LimitedPanel.SetActive(false);
		BadgePanel.SetActive(false);
		
		// _init runs as a coroutine because it waits across frames for the network command and for
		// banner downloads.
		StartCoroutine ("_init");
	}

	/// <summary>
	/// Sequences the first load: connecting popup, data fetch, banner placement, premium label
	/// layout, the limited-tab availability scan and the choice of opening tab. Its last call,
	/// ChangeTab, starts the rebuild that closes the popup.
	/// </summary>
	IEnumerator _init()
	{
		// ポップアップ表示
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		// Waits for the shop command and the cached premium info that later exchange checks
		// compare against.
		yield return StartCoroutine(_updateNetwork());

		LdbMedalShop lms = LDBManager.Instance.GetTable<LdbMedalShop>();
		// Pairs each banner id with its info parent, image base and shop grid, so the limited and
		// badge banners go through the same placement steps.
		var SettingData = new[]
		{
			new { id = lms.banner_id, infoParent = infoBannerParent, imageBase = imageBannerBase, shopParent = limitedShopBannerParent },
			new { id = lms.badge_banner_id, infoParent = badgeInfoBannerParent, imageBase = badgeImageBannerBase, shopParent = badgeShopBannerParent },
		};
		
		foreach(var bannerSetInfo in SettingData)
		{
			// Ids -1 and 0 are skipped, leaving that tab's layout as placed in the scene.
			if(bannerSetInfo.id != -1 && bannerSetInfo.id != 0) {
				// Downloads this one banner and polls isLoading every frame until the download has
				// finished.
				BannerManager.Instance.StartDownload(new int[] {bannerSetInfo.id});
				while(BannerManager.Instance.isLoading()) yield return null;
				
				GameObject go = BannerManager.Instance.CreateBannerSprite(bannerSetInfo.id, bannerSetInfo.infoParent, Vector3.zero, Vector3.zero);
				
				// When CreateBannerSprite returns null the image base stays hidden and neither
				// parent is moved.
				if(go != null)
				{
					// With a Top pivot the sprite hangs downward from its position, so its height
					// extends below its y.
					go.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
					
					bannerSetInfo.imageBase.SetActive(true);
					// Sizes the base from the sprite height: a 200-high sprite gives a base scale
					// y of 230, placed 15 above the sprite's y.
					bannerSetInfo.imageBase.transform.localScale = new Vector3(bannerSetInfo.imageBase.transform.localScale.x, go.transform.localScale.y + image_blank * 2, 1f);
					bannerSetInfo.imageBase.transform.localPosition = new Vector3(0, go.transform.localPosition.y + image_blank, 1f);
					
					// Offsets the info parent by the base's y in the opposite direction; a sprite
					// at y 0 puts the base at 15 and moves the parent to -15.
					bannerSetInfo.infoParent.transform.localPosition = new Vector3(0.0f, -bannerSetInfo.imageBase.transform.localPosition.y, 0f);
					Vector3 v = bannerSetInfo.shopParent.transform.localPosition;
					// Pushes the shop grid down by the base height plus a 10-unit gap, so a
					// 230-high base moves the rows 240 lower.
					v.y -= (bannerSetInfo.imageBase.transform.localScale.y + 10);
					bannerSetInfo.shopParent.transform.localPosition = v;
				}
			}
		}
		
		// Runs after _updateNetwork has finished and before ChangeTab, so the panels already have
		// their final clipping when the first list is built.
		SetPremiumLabel();
		
		LdbMedalShop ldbMS = LDBManager.Instance.GetTable<LdbMedalShop>();
		// Only limited-tab rows that IsTimeOk accepts count, and the first such row is enough to
		// make the limited tab selectable.
		foreach(LdbMedalShop.MedalShopList row in ldbMS.medal_shop_list) {
			if(row.tab_flag == 1) {
				if(!ldbMS.IsTimeOk(row)) {
					continue;
				}
				is_limited_item = true;
				break;
			}
		}
		
		// ShopOpenTab picks the first tab: 0 opens common, 1 opens limited or, when none is
		// available, common with is_move_limited set so _refresh shows the no-items notice; 2
		// opens badge, and any other value opens limited when available and common otherwise.
		if(ldbMS.ShopOpenTab == 0) {
			ChangeTab(TabType.Common);
		}
		else if(ldbMS.ShopOpenTab == 1) {
			if(is_limited_item) {
				ChangeTab(TabType.Limited);
			}
			else {
				is_move_limited = true;
				ChangeTab(TabType.Common);
			}
		}
		else if(ldbMS.ShopOpenTab == 2) {
			ChangeTab(TabType.Badge);
		}
		else if(is_limited_item) {
			ChangeTab(TabType.Limited);
		}
		else {
			ChangeTab(TabType.Common);
		}
		// Clears the requested tab once applied, so a later visit is not steered by the same
		// request.
		ldbMS.ResetShopOpenTab();
	}

	/// <summary>
	/// プレミアムラベル処理
	/// </summary>
	void SetPremiumLabel()
	{
		// Lays out the premium discount label and the three scroll areas: it restores the Awake
		// baseline, then shrinks and lowers each list by the label height when a discount is
		// shown. It is safe to call again, which OnPremiumTimeOverPopupFinish does after the
		// membership is reset.
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		LdbUser.PREMIUM_MEMBERSHIP_INFO premium_info = new LdbUser.PREMIUM_MEMBERSHIP_INFO();
		// 現状態
		for(int i = 0; i < lu.premium_membership_infos.Length; i++) {
			// Takes the membership info whose rank equals the current member type; with no match,
			// premium_info stays a freshly constructed object.
			if(lu.premium_membership_infos[i].rank == lu.GetUserPremiumMemberType(true))
			{
				premium_info = lu.premium_membership_infos[i];
				break;
			}
		}

		// サイズ取得の為に一応アクティブに
		bool is_activeCommon = CommonPanel.activeInHierarchy;
		bool is_activeLimited = LimitedPanel.activeInHierarchy;
		bool is_activeBadge = BadgePanel.activeInHierarchy;
		CommonPanel.SetActive(true);
		LimitedPanel.SetActive(true);
		BadgePanel.SetActive(true);
		// ラベルサイズ
		float lebelsize = premiumSaleLabel.transform.Find("Base").localScale.y;

		// クリッピングサイズ変更
		UIPanel scrollPanel = CommonPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		// 元の座標に戻す
		scrollPanel.clipRange = default_cpRange;
		// Writing the baseline back first means a repeated call starts from full-height lists,
		// whether or not it then shrinks them again.
		scrollPanel.transform.localPosition = default_cp_scrollPanel_localPosition;
		// スクロールバー
		UIScrollBar scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		scrollBar.background.transform.localScale = default_cp_scrollBar_bg_localScale;
		scrollBar.background.transform.localPosition = default_cp_scrollBar_bg_localPosition;
		scrollBar.transform.localPosition = default_cp_scrollBar_localPosition;
		
		// CommonPanel
		scrollPanel.GetComponent<UIDraggablePanel>().repositionClipping = false;

		scrollPanel = LimitedPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		// 元の座標に戻す
		scrollPanel.clipRange = default_lpRange;
		scrollPanel.transform.localPosition = default_lp_scrollPanel_localPosition;
		//スクロールバー
		scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		scrollBar.background.transform.localScale = default_lp_scrollBar_bg_localScale;
		scrollBar.background.transform.localPosition = default_lp_scrollBar_bg_localPosition;
		scrollBar.transform.localPosition = default_lp_scrollBar_localPosition;

		// LimitedPanel
		scrollPanel.GetComponent<UIDraggablePanel>().repositionClipping = false;

		scrollPanel = BadgePanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		// 元の座標に戻す
		scrollPanel.clipRange = default_bpRange;
		scrollPanel.transform.localPosition = default_bp_scrollPanel_localPosition;
		//スクロールバー
		scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		scrollBar.background.transform.localScale = default_bp_scrollBar_bg_localScale;
		scrollBar.background.transform.localPosition = default_bp_scrollBar_bg_localPosition;
		scrollBar.transform.localPosition = default_bp_scrollBar_localPosition;
		
		// BadgePanel
		scrollPanel.GetComponent<UIDraggablePanel>().repositionClipping = false;

		// プレミアムユーザーが表示状態
		LdbUser.PremiumMemberType membership_type = lu.GetUserPremiumMemberType(true);
		// The label is hidden, and the lists keep their full height, when the user has no
		// membership or the matched rank has a discount rate of 0.
		if(membership_type == LdbUser.PremiumMemberType.NONE ||
		   premium_info.exchange_shop_discount_rate == 0) {
			premiumSaleLabel.SetActive(false);
		}
		else {
			premiumSaleLabel.SetActive(true);

			// An EXPIRED membership still shows the label, with fixed expiry text; member types
			// other than EXPIRED, GOLD and SILVER keep whatever text the label already had.
			if(membership_type == LdbUser.PremiumMemberType.EXPIRED) {
				premiumSaleLabel.transform.Find("Label").GetComponent<UILabel>().text = "有効期限が切れています";
			}
			else if(membership_type == LdbUser.PremiumMemberType.GOLD) {
				premiumSaleLabel.transform.Find("Label").GetComponent<UILabel>().text = "ゴールドパス特典!全商品" + premium_info.exchange_shop_discount_rate + "%OFF";
			}
			else if(membership_type == LdbUser.PremiumMemberType.SILVER) {
				premiumSaleLabel.transform.Find("Label").GetComponent<UILabel>().text = "レギュラーパス特典!全商品" + premium_info.exchange_shop_discount_rate + "%OFF";
			}

			lebelsize = premiumSaleLabel.transform.Find("Base").localScale.y;

			// CommonPanel
			scrollPanel = CommonPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			// With a Base height of 40, a clip height of 600 becomes 560 and the panel moves 40
			// lower. The scroll bar background, foreground and bar root below are moved by the
			// same 40 so they stay lined up with the list.
			scrollPanel.clipRange += new Vector4(0,0,0,-lebelsize);
			scrollPanel.transform.SetLocalPositionY(scrollPanel.transform.localPosition.y - lebelsize);
			// ScrollBar
			scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
			scrollBar.background.transform.localScale += new Vector3(0, -lebelsize, 0);
			scrollBar.background.transform.SetLocalPositionY(scrollBar.background.transform.localPosition.y - lebelsize);
			scrollBar.foreground.transform.localScale += new Vector3(0, -lebelsize, 0);
			scrollBar.foreground.transform.SetLocalPositionY(scrollBar.foreground.transform.localPosition.y - lebelsize);

			scrollBar.transform.SetLocalPositionY(scrollBar.transform.localPosition.y - lebelsize);
			
			// CommonPanel
			scrollPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;

			// LimitedPanel
			scrollPanel = LimitedPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			scrollPanel.clipRange += new Vector4(0,0,0,-lebelsize);
			scrollPanel.transform.SetLocalPositionY(scrollPanel.transform.localPosition.y - lebelsize);
			// ScrollBar
			scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
			scrollBar.background.transform.localScale += new Vector3(0, -lebelsize, 0);
			scrollBar.background.transform.SetLocalPositionY(scrollBar.background.transform.localPosition.y - lebelsize);
			scrollBar.foreground.transform.localScale += new Vector3(0, -lebelsize, 0);
			scrollBar.foreground.transform.SetLocalPositionY(scrollBar.foreground.transform.localPosition.y - lebelsize);

			scrollBar.transform.SetLocalPositionY(scrollBar.transform.localPosition.y - lebelsize);
			
			// LimitedPanel
			scrollPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;

			// BadgePanel
			scrollPanel = BadgePanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			scrollPanel.clipRange += new Vector4(0,0,0,-lebelsize);
			scrollPanel.transform.SetLocalPositionY(scrollPanel.transform.localPosition.y - lebelsize);
			//スクロールバー
			scrollBar = scrollPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
			scrollBar.background.transform.localScale += new Vector3(0, -lebelsize, 0);
			scrollBar.background.transform.SetLocalPositionY(scrollBar.background.transform.localPosition.y - lebelsize);
			scrollBar.foreground.transform.localScale += new Vector3(0, -lebelsize, 0);
			scrollBar.foreground.transform.SetLocalPositionY(scrollBar.foreground.transform.localPosition.y - lebelsize);
			
			scrollBar.transform.SetLocalPositionY(scrollBar.transform.localPosition.y - lebelsize);
			
			// BadgePanel
			scrollPanel.GetComponent<UIDraggablePanel>().repositionClipping = true;

		}

		// 元のアクティブ状態に戻す
		CommonPanel.SetActive(is_activeCommon);
		LimitedPanel.SetActive(is_activeLimited);
		BadgePanel.SetActive(is_activeBadge);
	}

	//================================================================================
	// タッチイベント
	//================================================================================

	/// <summary>
	/// [TOUCH]おすすめ情報
	/// </summary>
	void TouchInfoBanner() {
		// Ignored while a sequence change is in progress, like the exchange and back handlers.
		if(SequenceManager.Instance.IsChanging() == true) {
			return;
		}

		// LDBから取得
		LdbMedalShop ldbMS = LDBManager.Instance.GetTable<LdbMedalShop>();
		LdbInformation ldbInfo = LDBManager.Instance.GetTable<LdbInformation>();
		LdbInformation.Information info = ldbInfo.SearchInformation(ldbMS.info_id);
		// SearchInformation signals a missing entry with info_id -1, in which case no sound plays
		// and no popup opens.
		if(info.info_id != -1) {
			// 効果音
			SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

			GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3(0f, 0f, -10f), this);
			obj.GetComponent<ui_popup_information>().ChangeHeaderText("medal_popup_text_osusume", 25);
			obj.GetComponent<ui_popup_information>().SetTitleSkipFlag(true);
			obj.GetComponent<ui_popup_information>().Init(info);
		}
	}

	/// <summary>
	/// [TOUCH]交換ボタン
	/// </summary>
	/// <param name="item"></param>
	public void TouchExchangeButton(LdbMedalShop.MedalShopList item) {
		// Checks run in a fixed order: time window, premium expiry, stock limit, then balance. The
		// first failure opens its popup and returns, and the confirmation popup opens only when
		// all of them pass.
		if(SequenceManager.Instance.IsChanging() == true) {
			return;
		}

		// Stored before any check because the time-over and premium-over follow-ups read
		// exchangingItem.tab_flag to choose which tab to rebuild.
		exchangingItem = item;

		// 交換出来るかのチェック
		LdbMedalShop lms = LDBManager.Instance.GetTable<LdbMedalShop>();
		if(lms.IsTimeOk(item) == false) {
			ShowTimeOverPopup();
			return;
		}

		// プレミアム会員がいるかチェック
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// Cancels when the discount cached by the last _updateNetwork was above zero but the
		// membership now reads as expired.
		if(lu.GetUserPremiumMemberType(true) == LdbUser.PremiumMemberType.EXPIRED
		   && user_membership_info != null && 0f < user_membership_info.exchange_shop_discount_rate){
			ShowPremiumMemberOverPopup();
			return;
		}

		// 交換のために今の所持数を獲得
		lu = LDBManager.Instance.GetTable<LdbUser>();
		// nums and limit describe the target stock for every type except coins, which use the long
		// pair below. Types the switch does not list leave nums and coin_nums at 0 with the widest
		// limits, so only the reward amount itself is checked.
		int nums = 0;
		// 上限
		int limit = int.MaxValue;
		// コインのみlong
		long coin_nums = 0;
		long coin_limit = 4294967295L;
		
		switch(exchangingItem.item_type) {
		case 2:		// アイテム
			// Items default to a cap of 99999. Golden balls (content id 1) keep it, medals, rare
			// medals and badges raise it to int.MaxValue, and ids without a case are read as gacha
			// tickets.
			limit = 99999;
			switch(item.content_item_id) {
			case 1:
				nums = lu.Golden_ball;
				limit = 99999;
				break;
			case 10:
				nums = lu.Medal;
				limit = int.MaxValue;
				break;
			case 18:
				nums = lu.Rare_medal;
				limit = int.MaxValue;
				break;
			case 2:
				nums = lu.Recovery_bottle;
				break;
			case 3:
				nums = lu.Continue_ticket;
				break;
			case 4:
				nums = lu.Player_max_increase_ticket;
				break;
			case 22:
				nums = lu.Lounge_player_max_increase_ticket;
				break;
			case 5:
				nums = lu.Friend_max_increase_ticket;
				break;
			case 8:
				nums = lu.Bp_Recovery_bottle;
				break;
			case 9:
				nums = lu.Cp_Recovery_bottle;
				break;
			case 16:
				nums = lu.Study_aborad_ticket;
				break;
			case 21:
				nums = lu.Special_Study_aborad_ticket;
				break;
			case 23:
				nums = lu.Treasure_box_gold;
				break;
			case 24:
				nums = lu.Treasure_box_silver;
				break;
			case 25:
				nums = lu.Treasure_box_key;
				break;
			case 26:
				nums = lu.Badge_bronze;
				limit = int.MaxValue;
				break;
			case 27:
				nums = lu.Badge_silver;
				limit = int.MaxValue;
				break;
			case 28:
				nums = lu.Badge_gold;
				limit = int.MaxValue;
				break;
			default:
				// ガチャチケ
				nums = lu.GetGachaTicketNum(item.content_item_id);
				break;
			}
			break;
		case 3:		// コイン
			coin_nums = lu.Money;
			break;
		case 4:	// 友情ポイント
			nums = lu.Friendship_point;
			limit = int.MaxValue;
			break;
		case 8:	// ユニフォーム
			// Uniforms and emblems are own-or-not. When CanGetUniform is false, nums is 1 with
			// limit 1, so 1 plus any positive reward exceeds it and the exchange is refused; when
			// true, 0 + 1 passes.
			nums = lu.CanGetUniform(item.content_item_id) ? 0 : 1;
			limit = 1;
			break;
		case 9:		// エンブレム
			nums = lu.CanGetEmblem(item.content_item_id) ? 0 : 1;
			limit = 1;
			break;
		default:
			break;
		}

		// 交換出来るかチェック
		if((nums + item.content_item_num) > limit) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			// Items, uniforms and emblems share the item stock text, and friendship points format
			// the common text with their label. Any other type leaves the popup's own title and
			// message.
			switch(exchangingItem.item_type) {
			case 2:		// アイテム
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_ITEM_STOCK_OVER_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = TEXT_ITEM_STOCK_OVER_MESSAGE;
				break;
			case 4:	// 友情ポイント
				popup.GetComponent<ui_popup_message>().SetTitle(string.Format(TEXT_COMMON_STOCK_OVER_TITLE, "友情ポイント"));
				popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_COMMON_STOCK_OVER_MESSAGE, "友情ポイント");
				break;
			case 8:	// ユニフォーム
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_ITEM_STOCK_OVER_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = TEXT_ITEM_STOCK_OVER_MESSAGE;
				break;
			case 9:		// エンブレム
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_ITEM_STOCK_OVER_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = TEXT_ITEM_STOCK_OVER_MESSAGE;
				break;
			default:
				break;
			}
			popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		// 交換出来るかチェック(コイン)
		else if((coin_nums + item.content_item_num) > coin_limit) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetTitle(string.Format(TEXT_COMMON_STOCK_OVER_TITLE, "コイン"));
			popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_COMMON_STOCK_OVER_MESSAGE, "コイン");
			popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		// メダル数チェック
		else {
			// The balance check compares the raw counts with the price, while the shortfall passed
			// to the popup is taken from the display getters. A medal_type outside 1 to 5 passes
			// with no balance check.
			if(item.medal_type == 1) {
				if(lu.Medal < item.medal_num) {
					ShowLackOfMedalPopup(item.medal_num - lu.GetDispMedal(), item.medal_type);
					return;
				}
			}
			else if(item.medal_type == 2) {
				if(lu.Rare_medal < item.medal_num) {
					ShowLackOfMedalPopup(item.medal_num - lu.GetDispRereMedal(), item.medal_type);
					return;
				}
			}
			else {
				switch(item.medal_type) {
				case 3:
					if(lu.Badge_bronze < item.medal_num) {
						ShowLackOfMedalPopup(item.medal_num - lu.GetDispBadgeBronze(), item.medal_type);
						return;
					}
					break;
				case 4:
					if(lu.Badge_silver < item.medal_num) {
						ShowLackOfMedalPopup(item.medal_num - lu.GetDispBadgeSilver(), item.medal_type);
						return;
					}
					break;
				case 5:
					if(lu.Badge_gold < item.medal_num) {
						ShowLackOfMedalPopup(item.medal_num - lu.GetDispBadgeGold(), item.medal_type);
						return;
					}
					break;
				}
			}
		}

		// 交換確認ポップアップの表示
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_shop_exchange", new Vector3(0f, 0f, -10f), this);
		// When yes is chosen, the popup calls back on this GameObject by the method name given,
		// which leads to TouchExchangeYesButton.
		obj.GetComponent<YesNoButtonPopup>().target = this.gameObject;
		obj.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchExchangeYesButton";
		if(item.medal_type == 1) {
			// Init gets the title, item name and formatted price, then the current displayed
			// balance and the balance after paying from the matching DispSub helper.
			obj.GetComponent<ui_popup_event_shop_exchange>().Init(
				TEXT_EXCHANGE_TITLE,
				item.item_name,
				string.Format(TEXT_EXCHANGE_MESSAGE_PRICE_NAME, item.medal_num),
				lu.GetDispMedal(),
				lu.DispSubMedal(item.medal_num));
		}
		else if(item.medal_type == 2) {
			obj.GetComponent<ui_popup_event_shop_exchange>().Init(
				TEXT_EXCHANGE_RARE_TITLE,
				item.item_name,
				string.Format(TEXT_EXCHANGE_RARE_MESSAGE_PRICE_NAME, item.medal_num),
				lu.GetDispRereMedal(),
				lu.DispSubRareMedal(item.medal_num));
		}
		else {
			switch(item.medal_type) {
			case 3:
				obj.GetComponent<ui_popup_event_shop_exchange>().Init(
					TEXT_EXCHANGE_BADGE_BRONZE_TITLE,
					item.item_name,
					string.Format(TEXT_EXCHANGE_BADGE_BRONZE_MESSAGE_PRICE_NAME, item.medal_num),
					lu.GetDispBadgeBronze(),
					lu.DispSubBadgeBronze(item.medal_num));
				break;
			case 4:
				obj.GetComponent<ui_popup_event_shop_exchange>().Init(
					TEXT_EXCHANGE_BADGE_SILVER_TITLE,
					item.item_name,
					string.Format(TEXT_EXCHANGE_BADGE_SILVER_MESSAGE_PRICE_NAME, item.medal_num),
					lu.GetDispBadgeSilver(),
					lu.DispSubBadgeSilver(item.medal_num));
				break;
			case 5:
				obj.GetComponent<ui_popup_event_shop_exchange>().Init(
					TEXT_EXCHANGE_BADGE_GOLD_TITLE,
					item.item_name,
					string.Format(TEXT_EXCHANGE_BADGE_GOLD_MESSAGE_PRICE_NAME, item.medal_num),
					lu.GetDispBadgeGold(),
					lu.DispSubBadgeGold(item.medal_num));
				break;
			}
		}
	}

	/// <summary>
	/// [事後]確認ボタン
	/// </summary>
	void TouchExchangeYesButton() {
		// 交換出来るかのチェック
		LdbMedalShop lms = LDBManager.Instance.GetTable<LdbMedalShop>();
		// The time and premium checks run again because either can change while the confirmation
		// popup is open.
		if(lms.IsTimeOk(exchangingItem) == false) {
			ShowTimeOverPopup();
			return;
		}
		
		// プレミアム会員がいるかチェック
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		if(lu.GetUserPremiumMemberType(true) == LdbUser.PremiumMemberType.EXPIRED
		   && user_membership_info != null && 0f < user_membership_info.exchange_shop_discount_rate){
			ShowPremiumMemberOverPopup();
			return;
		}

		// Both callbacks are set before NetworkMedalExchange is called, so a completion at any
		// point reaches them. ShowResultPopup is attached to the new connecting popup, which
		// _refresh closes after OnMedalExchangeFinish starts the rebuild.
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		connectingPopup.GetComponent<ui_popup_connecting>().onFinish = ShowResultPopup;
		lms.onMedalExchangeFinish = OnMedalExchangeFinish;
		// Sends the cached discount rate, or 0 when no membership info has been fetched.
		lms.NetworkMedalExchange(exchangingItem.item_id,
		                         user_membership_info == null ? 0f : user_membership_info.exchange_shop_discount_rate);
	}

	/// <summary>
	/// Maps the exchanged row's tab_flag to its tab, with Limited used for any unrecognised value,
	/// and rebuilds that tab so counts and time windows are read again.
	/// </summary>
	void OnMedalExchangeFinish(int result) {
		TabType t_type = TabType.Limited;
		switch(exchangingItem.tab_flag) {
		case 0: t_type = TabType.Common; break;
		case 1: t_type = TabType.Limited; break;
		case 2: t_type = TabType.Badge; break;
		}
		// ショップの再作成
		Refresh(t_type);
	}
	/// <summary>
	/// Reports the server's result_exchange code: 0 success, 1 not enough currency, 2 exchange
	/// limit reached, 3 time window over, 4 premium membership expired. Any other code shows
	/// nothing.
	/// </summary>
	void ShowResultPopup() {
		LdbMedalShop lms = LDBManager.Instance.GetTable<LdbMedalShop>();
		switch(lms.result_exchange) {
		case 0:
			// Balances are refreshed before the popup opens, so the labels already show the amount
			// left after the exchange.
			UpdateMedalNum();

			// 交換しましたポップアップ
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			if(exchangingItem.medal_type == 1) {
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_EXCHANGE_RESULT_TITLE);
				popup.GetComponent<ui_popup_message>().message.text =
					string.Format(TEXT_EXCHANGE_RESULT_MESSAGE,
					              exchangingItem.medal_num,
					              exchangingItem.item_name,
					              exchangingItem.item_name);
			}
			else if(exchangingItem.medal_type == 2) {
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_EXCHANGE_RARE_RESULT_TITLE);
				popup.GetComponent<ui_popup_message>().message.text =
					string.Format(TEXT_EXCHANGE_RARE_RESULT_MESSAGE, 
					              exchangingItem.medal_num,
					              exchangingItem.item_name,
					              exchangingItem.item_name);
			}
			else {
				switch(exchangingItem.medal_type) {
				case 3:
					popup.GetComponent<ui_popup_message>().SetTitle(TEXT_EXCHANGE_BADGE_BRONZE_RESULT_TITLE);
					popup.GetComponent<ui_popup_message>().message.text =
						string.Format(TEXT_EXCHANGE_BADGE_BRONZE_RESULT_MESSAGE, 
					              exchangingItem.medal_num,
					              exchangingItem.item_name,
					              exchangingItem.item_name);
					break;
				case 4:
					popup.GetComponent<ui_popup_message>().SetTitle(TEXT_EXCHANGE_BADGE_SILVER_RESULT_TITLE);
					popup.GetComponent<ui_popup_message>().message.text =
						string.Format(TEXT_EXCHANGE_BADGE_SILVER_RESULT_MESSAGE, 
					              exchangingItem.medal_num,
					              exchangingItem.item_name,
					              exchangingItem.item_name);
					break;
				case 5:
					popup.GetComponent<ui_popup_message>().SetTitle(TEXT_EXCHANGE_BADGE_GOLD_RESULT_TITLE);
					popup.GetComponent<ui_popup_message>().message.text =
						string.Format(TEXT_EXCHANGE_BADGE_GOLD_RESULT_MESSAGE, 
					              exchangingItem.medal_num,
					              exchangingItem.item_name,
					              exchangingItem.item_name);
					break;
				}
			}
			popup.GetComponent<ResizePopup>().SizeToFit();

			// プレゼントを取る(この後ショップに戻るので状況は分からないが必ずこのタイミングで獲得可能)
			LdbPresent LP = LDBManager.Instance.GetTable<LdbPresent>();
			// The present list is requested only on success; the failure cases below go no further
			// than their popups.
			LP.GetNetworkPresentList();
			break;
		case 1:
			// メダル不足ポップアップ
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			if(exchangingItem.medal_type == 1) {
				// The shortfall uses the displayed balance as read after the server response.
				ShowLackOfMedalPopup(exchangingItem.medal_num - lu.GetDispMedal(), 1);
			}
			else if(exchangingItem.medal_type == 2) {
				ShowLackOfMedalPopup(exchangingItem.medal_num - lu.GetDispRereMedal(), 2);
			}
			else {
				switch(exchangingItem.medal_type) {
				case 3:
					ShowLackOfMedalPopup(exchangingItem.medal_num - lu.GetDispBadgeBronze(), 3);
					break;
				case 4:
					ShowLackOfMedalPopup(exchangingItem.medal_num - lu.GetDispBadgeSilver(), 4);
					break;
				case 5:
					ShowLackOfMedalPopup(exchangingItem.medal_num - lu.GetDispBadgeGold(), 5);
					break;
				}
			}
			break;
		case 2:
			// 交換数上限オーバーポップアップ
			GameObject popup2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			// This popup gets only a message; its title stays as the prefab has it.
			popup2.GetComponent<ui_popup_message>().message.text = TEXT_EXCHANGE_LIMIT_OVER_MESSAGE;
			popup2.GetComponent<ResizePopup>().SizeToFit();
			break;
		case 3:
			// 期限切れポップアップ
			ShowTimeOverPopup();
			break;
		case 4:
			// プレミアムユーザーの有効期限切れ
			ShowPremiumMemberOverPopup();
			break;

		}
	}

	/// <summary>
	/// リフレッシュ
	/// </summary>
	/// <param name="t_type">タブ</param>
	void Refresh(TabType t_type) {
		// The rebuild spans several frames, so it runs as a coroutine started by name with the tab
		// as its argument.
		StartCoroutine("_refresh", t_type);
	}

	/// <summary>
	/// Each branch follows the same steps: destroy the tab's rows, wait a frame, add one banner per
	/// in-window row for that tab, reposition the grid, wait a frame, fit the content collider,
	/// then close any connecting popup.
	/// </summary>
	IEnumerator _refresh(TabType t_type) {
		if(t_type == TabType.Common) {
			// ショップアイテム消去してから再作成
			if(commonShopBannerParent.transform.childCount > 0) {
				int max = commonShopBannerParent.transform.childCount - 1;
				for(int i = max; i >= 0; i--) {
					Destroy(commonShopBannerParent.transform.GetChild(i).gameObject);
				}
				yield return null;
			}
			// LDBからアイテム取得
			LdbMedalShop ldbMS = LDBManager.Instance.GetTable<LdbMedalShop>();
			for(int i = 0; i < ldbMS.medal_shop_list.Length; i++) {
				// Uses the same filter as the limited-tab scan in _init: the matching tab_flag
				// plus IsTimeOk.
				if(ldbMS.medal_shop_list[i].tab_flag == 0) {
					// 期間外なら表示しない
					if(ldbMS.IsTimeOk(ldbMS.medal_shop_list[i]) == false) {
						continue;
					}

					GameObject obj = null;
					if(ldbMS.medal_shop_list[i].medal_type == 1) {
						obj = NGUITools.AddChild(commonShopBannerParent, shopNormalBannerPrefab);
					}
					else if(ldbMS.medal_shop_list[i].medal_type == 2) {
						obj = NGUITools.AddChild(commonShopBannerParent, shopRareBannerPrefab);
					}
					else {
						obj = NGUITools.AddChild(commonShopBannerParent, shopNormalBannerPrefab);
					}
					obj.GetComponent<MedalShopBanner>().Init(ldbMS.medal_shop_list[i]);
				}
			}
			// The collider is sized one frame after the grid has moved its rows.
			commonShopBannerParent.GetComponent<UIGrid>().Reposition();
			
			yield return null;
			
			BoxCollider c_collider = commonContentsRoot.GetComponent<BoxCollider>();
			if(c_collider != null) {
				Bounds panel_bounds = NGUIMath.CalculateRelativeWidgetBounds(commonContentsRoot.transform);
				
				// A list 900 high gives a collider centre y of -450 and a size of 900, so the
				// collider runs from the root's origin downward over every row; its width comes
				// from the bounds and its depth is 0.
				c_collider.center = new Vector3(0.0f, panel_bounds.size.y * -0.5f, 0.0f);
				c_collider.size = new Vector3(panel_bounds.size.x, panel_bounds.size.y, 0.0f);
			}
			
			// Closes the popup opened by _init, _onTimePopupFinish or TouchExchangeYesButton and
			// clears the reference, so a later rebuild does not close it a second time.
			if(connectingPopup != null) {
				connectingPopup.GetComponent<SeqPopup>().Close();
				connectingPopup = null;
			}

			// LDBに限定がなかったらポップアップ
			if(is_move_limited) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetMessage(TEXT_NO_LIMITED_ITEM_MESSAGE);
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
			is_move_limited = false;
		}
		else if(t_type == TabType.Limited) {
			// ショップアイテム消去してから再作成
			if(limitedShopBannerParent.transform.childCount > 0) {
				int max = limitedShopBannerParent.transform.childCount - 1;
				for(int i = max; i >= 0; i--) {
					Destroy(limitedShopBannerParent.transform.GetChild(i).gameObject);
				}
				yield return null;
			}
			// LDBからアイテム取得
			LdbMedalShop ldbMS = LDBManager.Instance.GetTable<LdbMedalShop>();
			for(int i = 0; i < ldbMS.medal_shop_list.Length; i++) {
				if(ldbMS.medal_shop_list[i].tab_flag == 1) {
					// 期間外なら表示しない
					if(ldbMS.IsTimeOk(ldbMS.medal_shop_list[i]) == false) {
						continue;
					}
					
					GameObject obj = null;
					if(ldbMS.medal_shop_list[i].medal_type == 1) {
						obj = NGUITools.AddChild(limitedShopBannerParent, shopNormalBannerPrefab);
					}
					else if(ldbMS.medal_shop_list[i].medal_type == 2) {
						obj = NGUITools.AddChild(limitedShopBannerParent, shopRareBannerPrefab);
					}
					else {
						obj = NGUITools.AddChild(limitedShopBannerParent, shopNormalBannerPrefab);
					}
					obj.GetComponent<MedalShopBanner>().Init(ldbMS.medal_shop_list[i]);
				}
			}
			limitedShopBannerParent.GetComponent<UIGrid>().Reposition();
			
			yield return null;
			
			BoxCollider l_collider = limitedContentsRoot.GetComponent<BoxCollider>();
			if(l_collider != null) {
				Bounds panel_bounds = NGUIMath.CalculateRelativeWidgetBounds(limitedContentsRoot.transform);
				
				l_collider.center = new Vector3(0.0f, panel_bounds.size.y * -0.5f, 0.0f);
				l_collider.size = new Vector3(panel_bounds.size.x, panel_bounds.size.y, 0.0f);
			}
			
			if(connectingPopup != null) {
				connectingPopup.GetComponent<SeqPopup>().Close();
				connectingPopup = null;
			}
		}
		else if(t_type == TabType.Badge) {
			// ショップアイテム消去してから再作成
			if(badgeShopBannerParent.transform.childCount > 0) {
				int max = badgeShopBannerParent.transform.childCount - 1;
				for(int i = max; i >= 0; i--) {
					Destroy(badgeShopBannerParent.transform.GetChild(i).gameObject);
				}
				yield return null;
			}

			LdbMedalShop ldbMS = LDBManager.Instance.GetTable<LdbMedalShop>();
			for(int i = 0; i < ldbMS.medal_shop_list.Length; i++) {
				if(ldbMS.medal_shop_list[i].tab_flag == 2) {
					// 期間外なら表示しない
					if(ldbMS.IsTimeOk(ldbMS.medal_shop_list[i]) == false) {
						continue;
					}

					// Badge rows always use the normal prefab, whatever their medal_type.
					GameObject obj = NGUITools.AddChild(badgeShopBannerParent, shopNormalBannerPrefab);
					obj.GetComponent<MedalShopBanner>().Init(ldbMS.medal_shop_list[i]);
				}
			}
			badgeShopBannerParent.GetComponent<UIGrid>().Reposition();

			yield return null;

			BoxCollider l_collider = badgeContentsRoot.GetComponent<BoxCollider>();
			if(l_collider != null) {
				Bounds panel_bounds = NGUIMath.CalculateRelativeWidgetBounds(badgeContentsRoot.transform);
				
				l_collider.center = new Vector3(0.0f, panel_bounds.size.y * -0.5f, 0.0f);
				l_collider.size = new Vector3(panel_bounds.size.x, panel_bounds.size.y, 0.0f);
			}
			
			if(connectingPopup != null) {
				connectingPopup.GetComponent<SeqPopup>().Close();
				connectingPopup = null;
			}
		}
	}

	/// <summary>
	/// [TOUCH]メダル所持数不足ポップアップ
	/// </summary>
	void ShowLackOfMedalPopup(int num, int type) {
		// type picks the currency texts (1 medal, 2 rare medal, 3 bronze, 4 silver, 5 gold), and
		// num fills {0} of the message; any other type opens nothing.
		switch(type) {
		case 1: {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_LACK_OF_MEDAL_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_LACK_OF_MEDAL_MESSAGE, num);
				popup.GetComponent<ResizePopup>().SizeToFit();
				break;
			}
		case 2: {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_LACK_OF_RARE_MEDAL_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_LACK_OF_RARE_MEDAL_MESSAGE, num);
				popup.GetComponent<ResizePopup>().SizeToFit();
				break;
			}
		case 3: {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_LACK_OF_BADGE_BRONZE_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_LACK_OF_BADGE_BRONZE_MESSAGE, num);
				popup.GetComponent<ResizePopup>().SizeToFit();
				break;
			}
		case 4: {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_LACK_OF_BADGE_SILVER_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_LACK_OF_BADGE_SILVER_MESSAGE, num);
				popup.GetComponent<ResizePopup>().SizeToFit();
				break;
			}
		case 5: {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
				popup.GetComponent<ui_popup_message>().SetTitle(TEXT_LACK_OF_BADGE_GOLD_TITLE);
				popup.GetComponent<ui_popup_message>().message.text = string.Format(TEXT_LACK_OF_BADGE_GOLD_MESSAGE, num);
				popup.GetComponent<ResizePopup>().SizeToFit();
				break;
			}
		}
	}

	/// <summary>
	/// [TOUCH]期間が切れたメッセージ
	/// </summary>
	void ShowTimeOverPopup() {
		// The popup's button leads to OnTimeOverPopupFinish, which fetches the shop again and
		// rebuilds the tab of exchangingItem.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		popup.GetComponent<ui_popup_message>().SetTitle(TEXT_TIME_OVER_TITLE);
		popup.GetComponent<ui_popup_message>().message.text = TEXT_TIME_OVER_MESSAGE;
		popup.GetComponent<OneButtonPopup>().onTouchButton = this.OnTimeOverPopupFinish;
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// Uses fixed title and message text, resets the stored premium info and refreshes the header
	/// as soon as the popup opens. Its button leads to OnPremiumTimeOverPopupFinish.
	/// </summary>
	void ShowPremiumMemberOverPopup() {
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
		popup.GetComponent<ui_popup_message>().SetTitle("警告");
		popup.GetComponent<ui_popup_message>().message.text = "商品選択中にプレミアムパスの有効期限が切れました為、\n商品の購入をキャンセル致しました。";
		popup.GetComponent<OneButtonPopup>().onTouchButton = this.OnPremiumTimeOverPopupFinish;
		popup.GetComponent<ResizePopup>().SizeToFit();

		LdbUser lu = LDBManager.Instance.GetTable <LdbUser>();
		lu.ResetUserPremiumInfo();
		Header.Instance.Refresh();
	}

	/// <summary>
	/// Resets the premium info and refreshes the header, then reruns SetPremiumLabel so the label
	/// and list heights follow the reset membership, then fetches the shop and rebuilds.
	/// </summary>
	void OnPremiumTimeOverPopupFinish() {
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		lu.ResetUserPremiumInfo();
		Header.Instance.Refresh();

		SetPremiumLabel();
		StartCoroutine("_onTimePopupFinish");
	}

	/// <summary>
	/// A result of 2 opens ui_shop_GB with its membership tab preselected through the static
	/// active_tab; any other result fetches the shop and rebuilds, as the time-over path does.
	/// </summary>
	void OnPremiumMemberTimeOverPopupFinish(int _result)
	{
		if(_result == 2)
		{
			ui_shop_GB.active_tab = ui_shop_GB.ShopType.MemberShip;
			ChangeSequence( "ui_shop_GB", false, true );
		}
		else
		{
			StartCoroutine("_onTimePopupFinish");
		}
	}

	void OnTimeOverPopupFinish() {
		StartCoroutine("_onTimePopupFinish");
	}

	/// <summary>
	/// Opens a connecting popup, waits for the shop fetch, then rebuilds the tab of exchangingItem,
	/// with Limited used for an unrecognised tab_flag; the rebuild closes the popup.
	/// </summary>
	IEnumerator _onTimePopupFinish() {
		// ポップアップ表示
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		yield return StartCoroutine("_updateNetwork");

		TabType t_type = TabType.Limited;
		switch(exchangingItem.tab_flag) {
		case 0: t_type = TabType.Common; break;
		case 1: t_type = TabType.Limited; break;
		case 2: t_type = TabType.Badge; break;
		}
		// ショップの再作成
		Refresh(t_type);
	}

	/// <summary>
	/// Polls the shop command every frame until it finishes, then caches the user's membership
	/// info. Both callers yield on this coroutine, so the cache is set before they continue.
	/// </summary>
	IEnumerator _updateNetwork() {
		NwCmdMedalShop nc = NetworkManager.Instance.GetCmd<NwCmdMedalShop>();
		nc.ExecCmd();

		// 完了待ち
		while(!nc.IsFinished()) yield return null;

		LdbUser lu = LDBManager.Instance.GetTable <LdbUser>();
		user_membership_info = lu.GetUserPremiumMemberShipInfo(true);
	}

	/// <summary>メダル枚数の表示更新</summary>
	void UpdateMedalNum() {
		// Runs from Awake and after each successful exchange. Badge labels are capped for display,
		// so 123456 bronze badges show as 99999, while the medal and rare medal labels are not
		// capped.
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		//メダル取得
		UILabel uiLabel = medalNumber.GetComponent<UILabel>();
		uiLabel.text = ldbUser.GetDispMedal().ToString();

		//希少メダル取得
		uiLabel = rareMedalNumber.GetComponent<UILabel>();
		uiLabel.text = ldbUser.GetDispRereMedal().ToString();

		//バッジ
		badgeBronze.text = Mathf.Min(ldbUser.GetDispBadgeBronze(), 99999).ToString();
		badgeSilver.text = Mathf.Min(ldbUser.GetDispBadgeSilver(), 99999).ToString();
		badgeGold.text = Mathf.Min(ldbUser.GetDispBadgeGold(), 99999).ToString();
	}

	/// <summary>
	/// [TOUCH]戻るボタン
	/// </summary>
	void TouchBackButton(  )
	{
		// When the previous prefab is anything other than "ui_pre_mypage", the inherited TouchBack
		// is used; otherwise the sequence changes to ui_mypage directly.
		if(SequenceManager.Instance.IsChanging() == true) {
			return;
		}
		if( SequenceManager.Instance.PrebPrefabName != "ui_pre_mypage" ) {
			TouchBack();
			return;
		}
		ChangeSequence("ui_mypage", false, true);
	}

	void TouchCommonTab() {
		ChangeTab(TabType.Common);
	}

	void TouchLimitedTab() {
		// is_limited_item is computed once in _init, so a limited row whose window opens later
		// enables the tab only on the next visit.
		if(is_limited_item) {
			ChangeTab(TabType.Limited);
		}
		else {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetMessage(TEXT_NO_LIMITED_ITEM_MESSAGE);
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	void TouchBadgeTab() {
		ChangeTab(TabType.Badge);
	}

	/// <summary>
	/// Brings the selected tab forward to z -1, tints it white and the others gray, disables its
	/// collider, shows its panel and balance area, and rebuilds its list.
	/// </summary>
	void ChangeTab(TabType type) {
		if(type == TabType.Common) {
			CommonTab.transform.localPosition = new Vector3(0, 0, -1);
			LimitedTab.transform.localPosition = Vector3.zero;
			BadgeTab.transform.localPosition = Vector3.zero;
			ChangeColor(CommonTab, Color.white, 0);
			ChangeColor(LimitedTab, Color.gray, 1);
			ChangeColor(BadgeTab, Color.gray, 2);
			CommonPanel.SetActive(true);
			LimitedPanel.SetActive(false);
			BadgePanel.SetActive(false);
			// Disabling the selected tab's collider keeps it from being tapped again to start
			// another rebuild of the same list.
			CommonTab.GetComponentInChildren<BoxCollider>().enabled = false;
			LimitedTab.GetComponentInChildren<BoxCollider>().enabled = true;
			BadgeTab.GetComponentInChildren<BoxCollider>().enabled = true;

			MedalRoot.SetActive(true);
			BadgeRoot.SetActive(false);
		}
		else if(type == TabType.Limited) {
			CommonTab.transform.localPosition = Vector3.zero;
			LimitedTab.transform.localPosition = new Vector3(0, 0, -1);
			BadgeTab.transform.localPosition = Vector3.zero;
			ChangeColor(CommonTab, Color.gray, 0);
			ChangeColor(LimitedTab, Color.white, 1);
			ChangeColor(BadgeTab, Color.gray, 2);
			CommonPanel.SetActive(false);
			LimitedPanel.SetActive(true);
			BadgePanel.SetActive(false);
			CommonTab.GetComponentInChildren<BoxCollider>().enabled = true;
			LimitedTab.GetComponentInChildren<BoxCollider>().enabled = false;
			BadgeTab.GetComponentInChildren<BoxCollider>().enabled = true;

			MedalRoot.SetActive(true);
			BadgeRoot.SetActive(false);
		}
		else if(type == TabType.Badge) {
			CommonTab.transform.localPosition = Vector3.zero;
			LimitedTab.transform.localPosition = Vector3.zero;
			BadgeTab.transform.localPosition = new Vector3(0, 0, -1);
			ChangeColor(CommonTab, Color.gray, 0);
			ChangeColor(LimitedTab, Color.gray, 1);
			ChangeColor(BadgeTab, Color.white, 2);
			CommonPanel.SetActive(false);
			LimitedPanel.SetActive(false);
			BadgePanel.SetActive(true);
			CommonTab.GetComponentInChildren<BoxCollider>().enabled = true;
			LimitedTab.GetComponentInChildren<BoxCollider>().enabled = true;
			BadgeTab.GetComponentInChildren<BoxCollider>().enabled = false;

			MedalRoot.SetActive(false);
			BadgeRoot.SetActive(true);
		}

		// Every switch rebuilds the shown list from the table, even when the tab already has rows.
		Refresh(type);
	}

	/// <summary>
	/// Widgets named "Line" get their TAB_LINE_COLOR entry multiplied channel by channel by the
	/// tint, and every other widget gets the tint itself. A line colour of (1, 0.5, 0, 1) under
	/// Color.gray (0.5, 0.5, 0.5, 1) becomes (0.5, 0.25, 0, 1). TAB_LINE_COLOR needs entries at
	/// indexes 0 to 2.
	/// </summary>
	void ChangeColor(GameObject go, Color color, int lineColorIndex) {
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		
		foreach(UIWidget widget in widgets) {
			if(widget.name.Equals("Line") == true) {
				Color c = TAB_LINE_COLOR[lineColorIndex];
				c.r = c.r * color.r;
				c.g = c.g * color.g;
				c.b = c.b * color.b;
				c.a = c.a * color.a;
				widget.color = c;
			}
			else {
				widget.color = color;
			}
		}
	}
}
