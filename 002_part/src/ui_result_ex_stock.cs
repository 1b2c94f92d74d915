/*
 * Shows a result screen of extra rewards. Awake requests presents, picks the win, lose or draw
 * icon, and merges the match stock of six reward categories into ex_stock_list. It flags
 * first-time items as NEW through key-value entries and fills one stockItems slot per entry. When
 * the switch effect completes, it shows the item-over notification, then one detail popup for each
 * displayable new item in turn, and then disables mask. The next button returns to the main
 * screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_result_ex_stock : SeqBase
{
	public UISprite iconSprite;
	public StockItemObject[] stockItems;
	public BoxCollider mask;
	
	bool isPopupShowing =false;
	
	// 報酬リスト
	List<LdbGame.Stock> ex_stock_list;
	// 新規アイテムリスト
	List<LdbGame.Stock> new_item_list;
	
	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.HideFooter();
		//プレゼントをサーバーから取得
		LdbPresent presentTable = (LdbPresent)LDBManager.Instance.GetTable<LdbPresent>();
		presentTable.GetNetworkPresentList();
		
		LdbGame gameTable = (LdbGame)LDBManager.Instance.GetTable<LdbGame>();
		
		if( gameTable.result == LdbGame.GameResult.WIN ) {
			iconSprite.spriteName = "icon_result_win";
		} else if( gameTable.result == LdbGame.GameResult.LOSE ) {
			iconSprite.spriteName = "icon_result_lose";
		} else {
			iconSprite.spriteName = "icon_result_draw";
		}
		iconSprite.MakePixelPerfect();
		
		ex_stock_list = new List<LdbGame.Stock>();
		LdbGame.Stock[] itemList = gameTable.GetStock( LdbGame.STOCK_CATEGOLY.ALL );
		foreach( LdbGame.Stock stock in itemList ) {
			// Only these six categories go into the reward list; every other stock type is
			// dropped.
			if( stock.type == (int)LdbGame.STOCK_CATEGOLY.PART || 
				stock.type == (int)LdbGame.STOCK_CATEGOLY.TOZIYANE || 
				stock.type == (int)LdbGame.STOCK_CATEGOLY.TACTICAL ||
				stock.type == (int)LdbGame.STOCK_CATEGOLY.SE || 
				stock.type == (int)LdbGame.STOCK_CATEGOLY.BADGE_COMPLETE_REWARD ||
				stock.type == (int)LdbGame.STOCK_CATEGOLY.TAG
				) {
				// 既に存在するかどうか
				if( ex_stock_list.Count > 0 ) {
					int i=0;
					// Looks for an entry to merge with. It must have the same type and, except for
					// TOZIYANE and TACTICAL, the same param. For example, two PART stocks with
					// param 5 and nums 1 and 2 become one entry with num 3.
					for( ; i<ex_stock_list.Count ; i++ ) {
						if( stock.type == ex_stock_list[ i ].type ) {
							bool type_param = false;
							switch(stock.type) {
							case (int)LdbGame.STOCK_CATEGOLY.TOZIYANE:
							case (int)LdbGame.STOCK_CATEGOLY.TACTICAL:
								type_param = true;
								break;
							default:
								type_param = ( stock.param == ex_stock_list[ i ].param );
								break;
							}
							if( type_param ) {
								break;
							}
						}
					}
					
					if( i < ex_stock_list.Count ) {
						// すでにあった場合
						LdbGame.Stock ex_stock = ex_stock_list[ i ];
						// The updated entry is stored back at index i after its num is increased.
						ex_stock.num += stock.num;
						ex_stock_list[ i ] = ex_stock;
					} else {
						ex_stock_list.Add( stock );
					}
				} else {
					ex_stock_list.Add( stock );
				}
			}
		}
		
		new_item_list = new List<LdbGame.Stock>();
		LdbKeyValue keyValueTable = (LdbKeyValue)LDBManager.Instance.GetTable<LdbKeyValue>();
		for( int i=0 ; i<ex_stock_list.Count ; i++ ) {
			// 過去のNEW表示の判定入り＆表示判定を記録
			string key = "ex_stock_new_flag_type{0:D}_param{1:D}";
			// Builds a key per reward; type 4 with param 7 gives "ex_stock_new_flag_type4_param7".
			string newFlagString = string.Format( key, ex_stock_list[ i ].type, ex_stock_list[ i ].type == (int)LdbGame.STOCK_CATEGOLY.TOZIYANE ? 1 : ex_stock_list[ i ].param );// パーツ金券だけはID3を無指定で値して１扱いなので、ここの値も１で参照する
			// An item counts as new only if no value has been stored under its key yet.
			bool isNew = (keyValueTable.SelectValue( newFlagString ) == keyValueTable.NO_VALUE);
			if( isNew ) {
				// HISTORY表示ではないとき
				if( gameTable.game_mode != LdbGame.GameMode.FRIEND_EVENT ) {
					// 次の画面遷移（１つ前の画面）でNEW印表示
					new_item_list.Add( ex_stock_list[ i ] );
				} else {
					// 過去のNEW表示の判定入り＆表示判定を記録
					isNew = false;
				}
				// 次の画面遷移では別の値の比較
				keyValueTable.ReplaceKeyValue( newFlagString, true.ToString() );
			}
			
			// stockItems is indexed by list position, so it needs at least as many slots as there
			// are merged rewards.
			stockItems[i].Init( ex_stock_list[ i ].type, ex_stock_list[ i ].param, ex_stock_list[ i ].name, ex_stock_list[ i ].num, isNew );
		}

		// スイッチエフェクト終了関数
		SwitchEffectManager.Instance.comp_in_func = new System.Action(ShowItemDetailPopup);
	}
	
	void ShowItemDetailPopup()
	{
		// Clears the callback so that this method runs only once.
		SwitchEffectManager.Instance.comp_in_func = null;
		if( new_item_list.Count > 0 ) {
			StartCoroutine("_showItemDetailPopup");
		} else {
			StartCoroutine("_showItemOverPopup");
			// Without new items, the mask is disabled at once, even while the item-over popup may
			// still be open.
			mask.enabled = false;
		}
	}
	
	IEnumerator _showItemDetailPopup()
	{
		LdbUser userTable = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
		userTable.ItemOverNotificationPopup( this );
		// Waits until the item-over notification closes before showing any detail popup.
		while( userTable.isItemOverPopupShowing ) {
			yield return null;
		}
		
		yield return new WaitForSeconds( 1.0f );
		
		// アイテムリストで回る
		foreach( LdbGame.Stock stock in new_item_list ) {
			// 再生アイテムは今のとこ何も表示しない
			if( stock.type == (int)LdbGame.STOCK_CATEGOLY.SE 
				|| stock.type == (int)LdbGame.STOCK_CATEGOLY.SYSTEM_SE ) {
				continue;
			}
			// バッジ完成報酬とタグは、表示しない
			else if( stock.type == (int)LdbGame.STOCK_CATEGOLY.BADGE_COMPLETE_REWARD 
					|| stock.type == (int)LdbGame.STOCK_CATEGOLY.TAG ) {
				continue;
			}
			// 実処理
			isPopupShowing = true;
			GameObject ui = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_item_detail",
										new Vector3( 0, 0, -10 ), this );
			ui.GetComponent<ui_popup_item_detail>().Init( stock.type, stock.param, stock.name, stock.num, true );
			ui.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
			
			// ひとつ表示が終わるまで待機
			while( isPopupShowing ) {
				yield return null;
			}
		}
		
		// Input unblocks only after every new-item popup has been closed.
		mask.enabled = false;
	}
	
	void OnItemDetailPopupFinish()
	{
		isPopupShowing = false;
	}

	void TouchNextButton()
	{
		// Touches are ignored while a sequence change is in progress.
		if( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		// メイン画面に返す
		ReturnSequenceManager.ReturnFromMatch( this, null );
	}

	IEnumerator _showItemOverPopup()
	{
		LdbUser userTable = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
		userTable.ItemOverNotificationPopup( this );
		while( userTable.isItemOverPopupShowing ) {
			yield return null;
		}
		
		mask.enabled = false;
	}
}
