/*
 * Lists the player's owned items as banners in a scrolling grid and routes each banner tap to the
 * matching action: a message or confirmation popup, a screen change, or the treasure-box opening
 * flow. _refresh rebuilds the banners from the user table and adjusts the scroll panel. Popups
 * that change the user's counts call back into OnFinishUse or OnFinishUseWithParam, which trigger
 * another rebuild. Treasure-box opening chains popup callbacks that fill open_box_type,
 * open_box_count, use_key_count and use_gb_count, and all four must be set before OpenTreasureBox
 * sends the request. Item sale chains further popups that share selectPresent and selectNum across
 * their callbacks.
 */
using UnityEngine;
using System.Collections;

public class ui_owned_item : SeqBase
{
	public GameObject			possessionPanel;
	public GameObject			bannerPrefab;
	/// <summary>
	/// Grid parent whose children are the banners; _refresh destroys and recreates all of them on
	/// every rebuild.
	/// </summary>
	public GameObject			possessionPanelBannerParent;
	public UIPanel				scrollPanel;
	public UIPanel				scrollBar;
	public UILabel				noItemLabel;
	/// <summary>
	/// Inspector-set list of fixed item types with display names. Its order is the banner order,
	/// and a type that _refresh's switch does not handle counts as zero and never shows.
	/// </summary>
	public PossetionItemData[]	POSSESSION_ITEM_DATA;
	/// <summary>
	/// Prefix placed before the owned count in each banner's explanation, so five items show the
	/// prefix followed by 5.
	/// </summary>
	public string				POSSESSION_ITEM_X;

	/// <summary>
	/// Scroll panel position and clip range as laid out in the scene. They are captured in Awake
	/// and restored on the first build or whenever the list fits without scrolling.
	/// </summary>
	private Vector3  def_scrPane_pos      = Vector3.zero;
	private Vector4  def_scrPane_clip_pos = Vector4.zero;

	[System.Serializable]
	public class PossetionItemData
	{
		public LdbPresent.PresentType	type;
		public string					name;
	}

	void Awake( ) 
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.HideFooter();
		on_back_button = TouchBackButton;
		// Starts the first rebuild. The coroutine runs only its banner-destroy loop now and pauses
		// at its first yield, so the defaults captured below are set before it reads them on the
		// next frame.
		Refresh(true);
		// 位置を定めておく
		def_scrPane_pos = scrollPanel.gameObject.transform.localPosition;
		def_scrPane_clip_pos = scrollPanel.clipRange;
	}

	void TouchBackButton() 
	{
		// Ignores taps while a screen change is already in progress; the other touch handlers do
		// the same.
		if( SequenceManager.Instance.IsChanging() )	return;
		
		if( "ui_etc_top" == SequenceManager.Instance.PrebPrefabName ) {
			TouchBack();
		}
		else if( from_etc_top ) {
			SequenceManager.Instance.ResetBackSequence( );
			ChangeSequence( "ui_etc_top", false, true );
		}
		else {
			TouchBackMyPage();
		}
		// Cleared on every back tap so the flag only affects the next return.
		from_etc_top = false;
	}
	
	void TouchPresentBoxButton() 
	{
		if( SequenceManager.Instance.IsChanging() )	return;

		// Records, in a static flag that survives the screen change, that the chain started at
		// ui_etc_top, so the back button can return there later.
		if( "ui_etc_top" == SequenceManager.Instance.PrebPrefabName ) {
			from_etc_top = true;
		}
		ChangeSequence( "ui_presentbox_2", false, false );
	}


	void TouchItemSaleButton() {

		if (SequenceManager.Instance.IsChanging()) return;

		// The sale popup reports the chosen item through CallbackOnClickItemSaleSelect, which
		// starts the sale chain further down.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_sale", new Vector3(0f, 0f, -10f ), this );
		popup.GetComponent<ui_popup_item_sale>().SetCallbackItemSaleSelect(CallbackOnClickItemSaleSelect);
	}

	/// <summary>
	/// Dispatches a banner tap by present type. Stat bottles and capacity tickets first show a
	/// message when the value is already at its maximum. Otherwise they open a confirmation popup,
	/// but only if at least one is owned; with none owned nothing happens. Other types change
	/// screen or start the treasure-box flow.
	/// </summary>
	void TouchItemUseButton( LdbPresent.Present _present ){
		if( SequenceManager.Instance.IsChanging() ) return;

		// TP回復ボトルを選んだ場合
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		if( LdbPresent.PresentType.RecoverBottle == _present.type ){
			// TP is compared against a fixed limit of 999 rather than a per-user maximum.
			if( user.GetCurrentTp() >= 999 ){
				// TP最大の場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().SetTitle("TP回復", false );
				popup.GetComponent<ui_popup_message>().message.text = "現在のTPが上限のため\nボトルを使用できません";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else if( user.Recovery_bottle > 0 ){
				// ボトルの場合
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_TP_recovery_by_item_in_own_item", new Vector3( 0f, 0f, -10f ), this);
				if( null != popupObj ){
					ui_popup_TP_recovery_by_item_in_own_item cp = popupObj.GetComponent<ui_popup_TP_recovery_by_item_in_own_item>();
					if( null != cp ){
						// The popup reports completion by invoking the named method on target,
						// which is why OnFinishUse is referenced by a string.
						cp.target = this.gameObject;
						cp.yesFunctionName = "OnFinishUse";
					}
				}
			}
		}else if( LdbPresent.PresentType.BpRecoveryBottle == _present.type ){
			LdbEventRaid raid = LDBManager.Instance.GetTable<LdbEventRaid>();
			if( raid.GetCurrentBp() >= raid.bp_max ){
				// BP最大の場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().SetTitle("BP回復", false );
				popup.GetComponent<ui_popup_message>().message.text = "現在のBPが最大のため\nボトルを使用できません";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else if( user.Bp_Recovery_bottle > 0 ){
				// ボトルの場合
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_BP", new Vector3( 0f, 0f, -10f ), this);
				if( null != popupObj ){
					seq_lack_of_bp_popup cp = popupObj.GetComponent<seq_lack_of_bp_popup>();
					if( null != cp ){
						// This popup calls back OnFinishUseWithParam with the player's choice, so
						// a rebuild happens only on yes.
						cp.SetMessageReceiver( gameObject, "OnFinishUseWithParam" );
						cp.SetTitleText( "BP全回復");
						// The message shows the owned count before and after, for example 3→2 when
						// three bottles are owned.
						cp.SetCommentText( string.Format( "BPを全回復するには\nBP回復ボトルを１個消費します。\n\n" +
															"所持数{0}→{1}\n" +
															"BPを全回復しますか？", user.Bp_Recovery_bottle, user.Bp_Recovery_bottle-1 ) );
						// Declares the use of one BP bottle out of the current stock.
						cp.SetUseItem( LdbUser.ItemId.BP_RECOVER_BOTTLE, 1, user.Bp_Recovery_bottle );
					}
				}
			}
		}else if( LdbPresent.PresentType.CpRecoveryBottle == _present.type ){
			if( user.GetCurrentCp() >= user.Cp_max ){
				// CP最大の場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().SetTitle("CP回復", false );
				popup.GetComponent<ui_popup_message>().message.text = "現在のCPが最大のため\nボトルを使用できません";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else if( user.Cp_Recovery_bottle > 0 ){
				// ボトルの場合
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_CP_recovery_by_item_in_own_item", new Vector3( 0f, 0f, -10f ), this);
				if( null != popupObj ){
					ui_popup_CP_recovery_by_item_in_own_item cp = popupObj.GetComponent<ui_popup_CP_recovery_by_item_in_own_item>();
					if( null != cp ){
						cp.target = this.gameObject;
						cp.yesFunctionName = "OnFinishUse";
					}
				}
			}
		}else if( LdbPresent.PresentType.ContinueTicket == _present.type ){
			// コンティニュー券の場合
		}else if( LdbPresent.PresentType.PlayerMaxTicket == _present.type ){
			// 選手保有上限拡張券
			if( user.Player_max >= user.Player_max_cap ){
				// 選手保有上限品中の場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().message.text = "これ以上選手保有枠は拡大できません。";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else if( user.Player_max_increase_ticket > 0 ){
				// 拡張券を持っている場合
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_stock_extension_by_item", new Vector3( 0f, 0f, -10f ), this);
				if( null != popupObj ){
					ui_popup_player_stock_extension_by_item cp = popupObj.GetComponent<ui_popup_player_stock_extension_by_item>();
					if( null != cp ){
						cp.target = this.gameObject;
						cp.yesFunctionName = "OnFinishUse";
					}
				}
			}
		}else if( LdbPresent.PresentType.LoungeMaxTicket == _present.type ){
			// ラウンジ保有上限拡張券
			if( user.Lounge_player_max >= user.Lounge_player_max_cap ){
				// 選手保有上限品中の場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().message.text = "これ以上ラウンジ保有枠は拡大できません。";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else if( user.Lounge_player_max_increase_ticket > 0 ){
				// 拡張券を持っている場合
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lounge_stock_extension_by_item", new Vector3( 0f, 0f, -10f ), this);
				if( null != popupObj ){
					ui_popup_lounge_stock_extension_by_item cp = popupObj.GetComponent<ui_popup_lounge_stock_extension_by_item>();
					if( null != cp ){
						cp.target = this.gameObject;
						cp.yesFunctionName = "OnFinishUse";
					}
				}
			}
		}else if( LdbPresent.PresentType.FriendMaxTicket == _present.type ){
			// フレンド保有上限拡張券
			if( user.Friend_max >= user.Friend_max_cap ){
				// 上限値以上の場合
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().message.text = "これ以上フレンド保有枠は拡大できません。";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else if( user.Friend_max_increase_ticket > 0 ){
				// 拡張券を持っている場合
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_stock_extension_by_item", new Vector3( 0f, 0f, -10f ), this);
				if( null != popupObj ){
					ui_popup_friend_stock_extension_by_item cp = popupObj.GetComponent<ui_popup_friend_stock_extension_by_item>();
					if( null != cp ){
						cp.target = this.gameObject;
						cp.yesFunctionName = "OnFinishUse";
					}
				}
			}
		}else if( LdbPresent.PresentType.Medal == _present.type ||
			LdbPresent.PresentType.RareMedal == _present.type ){
			// メダル・レア・コインをつかったら、メダルショップへ
			ChangeSequence( "ui_medal_shop" );
		}else if( LdbPresent.PresentType.StudyAbroadTicket == _present.type ||
			LdbPresent.PresentType.SpecialStudyAbroadTicket == _present.type ){
			// 留学チケットをつかったら、
			LdbTutorial tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
			// Study-abroad tickets can be used only once the StudyAbroadRelease guide flag is set;
			// otherwise a message explains why.
			if( !tutorial.GetGuideFlag(LdbTutorial.GuideMode.StudyAbroadRelease)){
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
				popup.GetComponent<ui_popup_message>().SetTitle("留学", false );
				popup.GetComponent<ui_popup_message>().message.text = "留学が解禁されていないため\nチケットを使用できません";
				popup.GetComponent<ResizePopup>().SizeToFit();
			}else{
				ChangeSequence( "ui_study_abroad_top" );
			}
		}else if( LdbPresent.PresentType.GachaTicket == _present.type ){
			// ガシャチケットをつかったらガシャへ
			ChangeSequence( "ui_gacha" );
		}else if( LdbPresent.PresentType.TreasureBoxGold == _present.type ){
			// 金の宝箱を開ける
			open_box_type = LdbUser.TREASURE_BOX_TYPE.GOLD;
			SelectOpenTreasureBoxCount();
		}else if( LdbPresent.PresentType.TreasureBoxSilver == _present.type ){
			// 銀の宝箱を開ける
			open_box_type = LdbUser.TREASURE_BOX_TYPE.SILVER;
			SelectOpenTreasureBoxCount();
		}else if( LdbPresent.PresentType.BadgeBronze == _present.type ||
			LdbPresent.PresentType.BadgeSilver == _present.type ||
			LdbPresent.PresentType.BadgeGold == _present.type ){
			// バッジをつかったら、メダルショップのタブを指定して遷移
			LdbMedalShop medalShop = LDBManager.Instance.GetTable<LdbMedalShop>();
			// Preselects tab index 2 in the medal shop table before the screen change, so the shop
			// opens on that tab.
			medalShop.SetShopOpenTab( 2 );
			ChangeSequence( "ui_medal_shop" );
		}
	}

	/// <summary>
	/// メッセージ送信用メソッド。アイテム使用によるパラメータ変更後呼び出し
	/// </summary>
	private void OnFinishUse(){
		// Private but still reachable, because popups invoke it by name. Passing false keeps the
		// current scroll position unless the list now fits.
		Refresh(false);
	}

	/// <summary>
	/// メッセージ送信用メソッド。
	/// </summary>
	private void OnFinishUseWithParam(bool _yes ){
		// A no answer leaves the counts unchanged, so no rebuild is needed.
		if( _yes ){
			Refresh(false);
		}
	}

	#region Refresh
	
	/// <summary>
	/// Used when no item has a positive count: it hides the list and its scroll bar and shows the
	/// empty-state label.
	/// </summary>
	void HideScrollPanel( ) 
	{
		scrollPanel.enabled = false;
		scrollBar.enabled   = false;
		noItemLabel.enabled = true;
	}

	void Refresh( bool init )
	{
		// Runs as a coroutine because the old banners are only removed once Unity processes
		// Destroy at the end of the frame.
		StartCoroutine("_refresh", init );
	}
	
	IEnumerator _refresh( bool init )
	{
		// バナー削除
		for( int i=0; i< possessionPanelBannerParent.transform.childCount; ++i ) {
			Transform t = possessionPanelBannerParent.transform.GetChild(i);
			
			if( t != null ) {
				Destroy( t.gameObject );
			}
		}

		// Waits one frame so the destroyed banners leave the grid before new ones are added and
		// Reposition runs.
		yield return null;



		// total_num sums the owned counts and only decides whether the list is shown;
		// total_banner_num drives the scroll math.
		long total_num = 0;
		int total_banner_num = 0;
		
		// 宝箱情報を取得しておく
		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		// Boxes are listed only while the treasure-box event runs; outside it their counts are
		// treated as zero and skipped.
		bool is_term_tb_event = lmp.IsTermTreasureBoxEvent();
		
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		for( int i=0; i<POSSESSION_ITEM_DATA.Length; ++i )
		{
			long userhasitem = 0;
			switch( POSSESSION_ITEM_DATA[i].type )
			{
			case LdbPresent.PresentType.RecoverBottle:				userhasitem = lu.Recovery_bottle;							break;
			case LdbPresent.PresentType.BpRecoveryBottle:			userhasitem = lu.Bp_Recovery_bottle;						break;
			case LdbPresent.PresentType.CpRecoveryBottle:			userhasitem = lu.Cp_Recovery_bottle;						break;
			case LdbPresent.PresentType.ContinueTicket:				userhasitem = lu.Continue_ticket;							break;
			case LdbPresent.PresentType.PlayerMaxTicket:			userhasitem = lu.Player_max_increase_ticket;				break;
			case LdbPresent.PresentType.LoungeMaxTicket:			userhasitem = lu.Lounge_player_max_increase_ticket;			break;
			case LdbPresent.PresentType.FriendMaxTicket:			userhasitem = lu.Friend_max_increase_ticket;				break;
			case LdbPresent.PresentType.Medal:						userhasitem = lu.Medal;										break;
			case LdbPresent.PresentType.RareMedal:					userhasitem = lu.Rare_medal;								break;
			case LdbPresent.PresentType.StudyAbroadTicket:			userhasitem = lu.Study_aborad_ticket;						break;
			case LdbPresent.PresentType.SpecialStudyAbroadTicket:	userhasitem = lu.Special_Study_aborad_ticket;				break;
			case LdbPresent.PresentType.TreasureBoxGold:			userhasitem = (is_term_tb_event ? lu.Treasure_box_gold : 0);break;
			case LdbPresent.PresentType.TreasureBoxSilver:			userhasitem = (is_term_tb_event ? lu.Treasure_box_silver : 0);break;
			case LdbPresent.PresentType.TreasureBoxKey:				userhasitem = lu.Treasure_box_key;							break;
			case LdbPresent.PresentType.BadgeBronze:				userhasitem = lu.Badge_bronze;								break;
			case LdbPresent.PresentType.BadgeSilver:				userhasitem = lu.Badge_silver;								break;
			case LdbPresent.PresentType.BadgeGold:					userhasitem = lu.Badge_gold;								break;
			}
			// Zero or negative counts produce no banner, and neither do types the switch does not
			// handle.
			if( userhasitem <= 0 ) continue;

			total_num += userhasitem;
			total_banner_num++;

			LdbPresent.Present present = new LdbPresent.Present();
			present.type = POSSESSION_ITEM_DATA[i].type;
			// Every fixed item carries param 1; gacha tickets below use param for the ticket id
			// instead.
			present.param = 1;
			present.name = POSSESSION_ITEM_DATA[i].name;
			present.explanation = POSSESSION_ITEM_X + userhasitem;

			GameObject child = NGUITools.AddChild( possessionPanelBannerParent, bannerPrefab );
			// When tapped, the banner passes its present back to TouchItemUseButton.
			child.GetComponent<OwnedItemBanner>().Init(present, TouchItemUseButton);
		}
		
		// ガシャチケットを表示する
		LdbGacha lg = LDBManager.Instance.GetTable<LdbGacha>();
		System.Collections.Generic.List<int> keyList = new System.Collections.Generic.List<int>();
		// Ticket ids are stored as string keys. They are parsed and sorted numerically so banners
		// appear in ascending id order, for example 2, 10, 15 rather than 10, 15, 2. int.Parse
		// throws on a key that is not a number.
		foreach( string key in lu.Gacha_ticket.Keys ){
			keyList.Add( int.Parse(key) );
		}
		keyList.Sort();
		foreach( int key in keyList ){
			int haveCount = lu.GetGachaTicketNum( key );
			if( haveCount > 0 ){
				total_num += haveCount;
				total_banner_num++;
				LdbPresent.Present present = new LdbPresent.Present();
				present.type = LdbPresent.PresentType.GachaTicket;
				present.param = key;
				present.name = lg.GetGachaTicketName( key );
				present.explanation = POSSESSION_ITEM_X + haveCount;
				GameObject child = NGUITools.AddChild( possessionPanelBannerParent, bannerPrefab );
				child.GetComponent<OwnedItemBanner>().Init(present, TouchItemUseButton);
			}
		}

		// With no items at all the panel is hidden instead of positioned.
		if( 0 < total_num ) {
			float height = possessionPanelBannerParent.GetComponent<UIGrid>().cellHeight;

			// 「スクロールパネルに縦に表示できるバナーの数」
			int banner_num_once = 0;{
				Vector4 range = scrollPanel.clipRange;
				// Number of banner rows that fit in the visible clip height; a clip height of 500
				// with cells of 120 gives 4.
				banner_num_once = Mathf.FloorToInt( range.w / height );
			}

			// On the first build, or when every banner fits without scrolling, the panel returns
			// to its scene layout.
			if( init || 
				total_banner_num <= banner_num_once ) {
				scrollPanel.gameObject.transform.localPosition = def_scrPane_pos;
				scrollPanel.clipRange = def_scrPane_clip_pos;
			}
			else {
				// Negative extent of all the banners stacked downward; 6 banners of height 100
				// give -600.
				float total_scrpane_scroll_val = -( height * total_banner_num );
				
				//現在のスクロールパネルのスクロール値
				float present_scrpane_scroll_val = -( scrollPanel.gameObject.transform.localPosition.y + scrollPanel.clipRange.w );
				
				// スクロールすべき量
				if( present_scrpane_scroll_val <= total_scrpane_scroll_val ){
					float scroll_val = present_scrpane_scroll_val - total_scrpane_scroll_val;
					
					// スクロール実行
					Vector3 pos = scrollPanel.gameObject.transform.localPosition;
					// The panel and its clip range move by opposite amounts. This scrolls the
					// content while the visible window stays in place on screen; in the example, y
					// drops to 100 and the clip y rises by 50.
					pos.y += scroll_val;
					scrollPanel.gameObject.transform.localPosition = pos;
					
					// クリップ位置も変更
					Vector4 range = scrollPanel.clipRange;
					range.y -= scroll_val;
					scrollPanel.clipRange = range;
				}
			}
		}
		else {
			HideScrollPanel( );
		}

		// Lays out the newly added banners in grid order.
		possessionPanelBannerParent.GetComponent<UIGrid>().Reposition();
	}
	#endregion



	#region 宝箱開封
	/// <summary>
	/// Gold or silver, set by TouchItemUseButton before SelectOpenTreasureBoxCount runs.
	/// </summary>
	LdbUser.TREASURE_BOX_TYPE open_box_type;
	public const int NEED_KEY_ON_OPEN_1BOX = 1;		// 1個開けるのに必要なカギの個数
	// 開ける予定の数（メンバー変数で保持しておき、use_key_countの計算結果を訂正しても使いまわせるようにしておく）
	private int open_box_count;
	// 今回使用するカギの数
	private int use_key_count;
	// 今回使用するゴールデンボールの数
	private int use_gb_count;

	// 開封時の演出用GameObjectの親オブジェクト
	public GameObject go_tbox_open_effect_root;
	// 開封時の演出用GameObject
	private GameObject openTreasureBoxEffect;

	/// <summary>
	/// 開封する宝箱の個数を選択するポップアップを表示する
	/// </summary>
	private void SelectOpenTreasureBoxCount(){
		// Clears the previous attempt's counts. This also happens when the lack-of-key popup sends
		// the player back here.
		open_box_count = 0;
		use_key_count = 0;
		use_gb_count = 0;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_open_treasure_box", new Vector3( 0f, 0f, -10f ), this);
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// The popup receives the owned count of the chosen box type.
		int have_count = ( LdbUser.TREASURE_BOX_TYPE.GOLD == open_box_type ) ? lu.Treasure_box_gold : lu.Treasure_box_silver;
		popup.GetComponent<ui_popup_open_treasure_box>().Init( open_box_type, OnSelectedOpenTreasureBoxCount, have_count, -10f );
	}

	/// <summary>
	/// 開閉に指定する個数を選択する際のコールバック
	/// </summary>
	/// <param name="_result">選択結果</param>
	private void OnSelectedOpenTreasureBoxCount( ui_popup_open_treasure_box.E_RESULT _result, int _open_count ){
		// Closing the popup, or returning no result, abandons the flow without a rebuild.
		if( ui_popup_open_treasure_box.E_RESULT.CLOSE == _result || ui_popup_open_treasure_box.E_RESULT.NONE == _result ){
			return;
		}

		// 念のため、宝箱期間内であることを確認しておく
		if( !_checkTreasureEventTerm() ){
			// The event may have ended while the popup was open; the rebuild then drops the box
			// banners.
			Refresh( false );
			return;
		}

		// 宝箱数を決める
		open_box_count = _open_count;
		switch( _result ){
			case ui_popup_open_treasure_box.E_RESULT.NORMAL:
				// Opens the boxes without spending keys or golden balls.
				use_key_count = 0;
				use_gb_count = 0;
				OpenTreasureBox();
				break;

			case ui_popup_open_treasure_box.E_RESULT.USE_KEY:
				LdbUser lu_ = LDBManager.Instance.GetTable<LdbUser>();
				// Each box needs one key here, so the owned keys are compared directly with the
				// box count.
				if( lu_.Treasure_box_key >= open_box_count ){
					// 必要な鍵の個数分を所持してる場合
					use_key_count = open_box_count;
					use_gb_count = 0;
					OpenTreasureBox();
				}else{
					// With too few keys, all owned keys are used and the popup is given the
					// shortfall. Opening 5 boxes with 3 keys uses 3 keys and reports a shortfall
					// of 2.
					use_key_count = lu_.Treasure_box_key;

					// 必要な鍵の個数分を所持してない場合
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
						"ui_popup_lack_of_Key", new Vector3( 0f, 0f, -10f ), this);
					popup.GetComponent<ui_popup_lack_of_Key>().Init(
						OnFinishLackOfKeyPopup,
						open_box_count - lu_.Treasure_box_key );
				}
				break;
		}
	}

	/// <summary>
	/// ゴールデンボールが足りない場合のポップアップでのボタン押下時のコールバック
	/// </summary>
	/// <param name="_result">ポップアップの結果</param>
	/// <param name="_use_gb_count">ゴールデンボールを使用する数</param>
	private void OnFinishLackOfKeyPopup( ui_popup_lack_of_Key.E_RESULT _result, int _use_gb_count ){
		switch( _result ){
			case ui_popup_lack_of_Key.E_RESULT.NO:
				// Going back reopens the count selection, which resets all three counts.
				SelectOpenTreasureBoxCount();
				break;
			case ui_popup_lack_of_Key.E_RESULT.OPEN_BOX:
				// use_key_count still holds the owned keys set before this popup, so keys and
				// golden balls are combined in one request.
				use_gb_count = _use_gb_count;
				OpenTreasureBox();
				break;
			case ui_popup_lack_of_Key.E_RESULT.GOTO_GB_SHOP:
				ChangeSequence("ui_shop_GB");
				break;
			case ui_popup_lack_of_Key.E_RESULT.GOTO_ITEM_SHOP:
				ChangeSequence("ui_item_shop");
				break;
		}
	}

	/// <summary>
	/// 宝箱を開ける
	/// </summary>
	private void OpenTreasureBox(){
		// Checked again right before sending, since time may have passed while the popups were
		// open.
		if( !_checkTreasureEventTerm() ){
			// 宝箱期間でない場合
			Refresh( false );
			return;
		}


		StartCoroutine( _openTreasureBox() );
	}

	/// <summary>
	/// 宝箱を開ける。
	/// </summary>
	private IEnumerator _openTreasureBox(){
		// 待機画面を表示
		GameObject go_pp = ui_popup_waiting.Open( new Vector3( 0f, 0f, -20f ) );

		// 宝箱を開ける
		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// Sends the event id and all four counts set by the earlier callbacks; the user table
		// signals completion through a flag and an error code.
		lu.OpenTreasureBox( lmp.treasure_box_event.event_id, open_box_type, open_box_count, use_key_count, use_gb_count );
		// Polls once per frame until the request finishes; no timeout is applied here.
		while( !lu.is_finish_open_treasure ){
			yield return null;
		}

		// 待機画面を終了
		if( null != go_pp ){
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}

		// Error codes 1 to 4 get specific messages. Any other non-zero code keeps the generic text
		// with the code appended.
		if( 0 != lu.open_treasure_error ){
			string errMess = string.Format("宝箱を開けることはできませんでした。\n(response:{0})", lu.open_treasure_error );
			switch( lu.open_treasure_error ){
				case 1: errMess = "宝箱期間外です。"; break;
				case 2: errMess = "開封しようとした数の宝箱を所持していません。"; break;
				case 3: errMess = "開封に必要な数の銀のカギを所持していません。"; break;
				case 4: errMess = "開封に必要な数のゴールデンボールを\n所持していません。"; break;
			}
			// エラー表示
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
			popup.GetComponent<ui_popup_message>().message.text = errMess;
			popup.GetComponent<ResizePopup>().SizeToFit();

			// Rebuilds the list so its counts follow the user table after the failed attempt.
			Refresh( false );
			yield break;
		}

		// 開封が成功していたら、開封演出を表示
		ShowOpenTreasureBoxEffect();
	}

	/// <summary>
	/// 宝箱該当の期間であることをチェックする
	/// </summary>
	private bool _checkTreasureEventTerm(){
		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		// Shows its own message when outside the event term, so callers only refresh and return.
		if( !lmp.IsTermTreasureBoxEvent() ){
			// 宝箱期間外の場合
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message", new Vector3( 0f, 0f, -10f ), this);
			popup.GetComponent<ui_popup_message>().message.text = "宝箱期間外です。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			return false;
		}
		return true;
	}

	/// <summary>
	/// 宝箱開封演出を表示する
	/// </summary>
	private void ShowOpenTreasureBoxEffect(){
		Debug.Log( "ShowOpenTreasureBoxEffect" );
		// The effect is created once from Resources and reused afterwards; later calls only
		// reactivate it.
		if( null == openTreasureBoxEffect ){
			openTreasureBoxEffect = NGUITools.AddChild(
				go_tbox_open_effect_root,
				Resources.Load( "Prefabs/UI_Parts/TreasureBox/TreasureBoxEffect" ) as GameObject );
			openTreasureBoxEffect.SetActive(true);
			Vector3 pos = openTreasureBoxEffect.transform.localPosition;
			// After AddChild, the effect is placed at z -10 and set to unit scale.
			pos.z = -10;
			openTreasureBoxEffect.transform.localPosition = pos;
			Vector3 scale = openTreasureBoxEffect.transform.localScale;
			scale.x = scale.y = scale.z = 1f;
			openTreasureBoxEffect.transform.localScale = scale;
		}
		openTreasureBoxEffect.SetActive( true );
		openTreasureBoxEffect.GetComponent<TreasureBoxEffect>().onGachaEffectFinished += OnOpenTreasureBoxEffectFinish;
		// true selects the gold presentation, false the silver one.
		openTreasureBoxEffect.GetComponent<TreasureBoxEffect>().Init( open_box_type == LdbUser.TREASURE_BOX_TYPE.GOLD );
	}

	/// <summary>
	/// 宝箱開封演出完了時に呼ばれるコールバック
	/// </summary>
	private void OnOpenTreasureBoxEffectFinish(){
		Debug.Log( "OnOpenTreasureBoxEffectFinish" );
		openTreasureBoxEffect.SetActive( false );

		// 開封の結果画面を表示する
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// The next screen depends on what the opened boxes yielded: players first, then other
		// items, and otherwise this screen reloads.
		if( lu.IsGetPlayersInTreasureItems() ){
			// 選手が入手できる場合
			ChangeSequence( "ui_treasure_box_result" );
		}else if( lu.IsGetOtherItemInTreasureItems() ){
			// 選手の入手はないけど、その他のアイテムを入手できる場合
			ChangeSequence( "ui_treasure_box_result_ex" );
		}else{
			// もう一度再読み込みを行う
			ChangeSequence( "ui_owned_item" );
		}
	}
	#endregion 宝箱開封

	// アイテム売却ここから↓↓↓↓↓↓↓↓

	void CallbackOnClickItemSaleSelect(LdbPresent.Present present)
	{
		// Stored because the number, confirm, cancel and response callbacks all read it later.
		selectPresent = present;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_sale_select_num", new Vector3(0f, 0f, -10f), this);
		// TouchItemSaleButton is handed over as the second callback, which reopens the sale list
		// popup.
		popup.GetComponent<ui_popup_item_sale_select_num>().Init(present, CallbackOnClickItemSaleSelectNum, TouchItemSaleButton);
	}

	void CallbackOnClickItemSaleSelectNum(int num)
	{
		selectNum = num;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_sale_conf", new Vector3(0f, 0f, -10f), this);
		// Confirm sends the sale; cancel returns to the number popup for the same item.
		popup.GetComponent<ui_popup_item_sale_conf>().Init(selectPresent, selectNum, CallbackOnClickItemSaleEnter, CallbackOnCLickItemSaleCansel);
	}

	void CallbackOnClickItemSaleEnter()
	{
		// Kept in a field so the response callback can close it.
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -30f), this);
		LdbItemShop itemShop = LDBManager.Instance.GetTable<LdbItemShop>();
		// Sells selectNum units of the item by its present id; the result code arrives in
		// CallbackItemSellResponse.
		itemShop.ItemSell( selectPresent.present_id, selectNum, CallbackItemSellResponse );
	}

	void CallbackOnCLickItemSaleCansel()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_sale_select_num", new Vector3(0f, 0f, -10f), this);
		popup.GetComponent<ui_popup_item_sale_select_num>().Init(selectPresent, CallbackOnClickItemSaleSelectNum, TouchItemSaleButton);
	}

	void CallbackItemSellResponse( int result )
	{
		// Closed first, whatever the result.
		connectingPopup.GetComponent<SeqPopup>().Close();

		if ( result == 0 )
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_sale_result", new Vector3(0f, 0f, -10f), this);
			// Shows the total as the count times param_ex_1; 3 items with a param_ex_1 of 50 give
			// 150.
			popup.GetComponent<ui_popup_item_sale_result>().Init(selectNum * selectPresent.param_ex_1);
			// Rebuilds only on success, since only then have the owned counts changed.
			Refresh(false);
		}
		else if ( result == 1 )
		{
			// Code 1 means the sale would push medals past their limit; closing the message
			// reopens the sale list.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("警告！",false);
			popup.GetComponent<ui_popup_message>().message.text = "メダルの所持数上限以上になるので、\n" + selectPresent.name + "を売却することはできません。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent<SeqPopup>().SetFinishCloseCallBack(TouchItemSaleButton);
		}
		else
		{
			// Any other code is shown as a communication error, and closing it also returns to the
			// sale list.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("通信エラー",false);
			popup.GetComponent<ui_popup_message>().message.text = "電波のよいところで\n再度お試しください。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent<SeqPopup>().SetFinishCloseCallBack(TouchItemSaleButton);
		}
	}

	private LdbPresent.Present selectPresent;
	private int selectNum;
	private GameObject connectingPopup;
	// アイテム売却ここまで↑↑↑↑↑↑↑↑


	public static bool from_etc_top = false;
}
