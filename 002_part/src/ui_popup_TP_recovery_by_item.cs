/*
 * Confirmation popup for spending several TP recovery bottles at once. Awake works out how many
 * bottles may be used, fills a dropdown with counts from 1 upward and shows TP before and after.
 * The dropdown callbacks update the chosen count and refresh the text. Yes sends the recovery with
 * that count and opens the connecting popup.
 */
using UnityEngine;

public class ui_popup_TP_recovery_by_item : UserDataUpdatePopup
{
	public UILabel			label_guide;
	public GameObject		dropdown_root;
	public UILabel			label_info;
	public GameObject		itemShopContents;

	private int				use_item_count = 1;
	private	bool			do_save_use_item_count = false;

	void Awake()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int item_count		= ldbUser.Recovery_bottle;
		int current_tp		= ldbUser.GetCurrentTp();
		int max_tp			= ldbUser.Tp_max;
		use_item_count		= ldbUser.DefaultUseTpBottleCount;
		
		string additional	= string.Empty ;
		int recover_tp		= max_tp;

		// This floor also keeps recover_tp at 100 or more, so the division below never divides by
		// zero.
		if ( 100 > max_tp ) {
			additional		= string.Format("TP上限が{0}未満の場合は{0}回復します。", 100 );
			recover_tp		= 100 ;	// 回復保障値
		}

		label_guide.text	= string.Format("TPを全回復するには\n回復ボトルを　１個　消費します。\n{0}", additional);
		
		// The count is how many full recoveries fit below 999, at least 1, then capped by the
		// bottles owned. For example, current 50 and recover 200 give 949 / 200 = 4, or 3 if only
		// 3 are owned. With no bottles owned it becomes 0 and the dropdown is empty.
		int	item_max = Mathf.Max( ( 999 - current_tp ) / recover_tp, 1 );
		item_max	= item_max <= item_count ? item_max : item_count ;
		// The saved default is clamped into that range, so a default of 5 becomes 3.
		use_item_count = Mathf.Min( use_item_count, item_max );

		LdbItemShop ldbItemShop = LDBManager.Instance.GetTable<LdbItemShop>();
		if (ldbItemShop.IsShopTimeOk() && itemShopContents != null) {
			itemShopContents.SetActive(true);
		}
		
		// ドロップダウンを入れていく
		SwitchableButton[] sw_buttons = base.gameObject.GetComponentsInChildren<SwitchableButton>();
		PullDown.CONTENTS_DATA[] content		= new PullDown.CONTENTS_DATA[ item_max ];
		
		// アイテム数分、リストを作成する
		for( int i = 0 ; i < item_max ; i++ ) {
			content[i]					= new PullDown.CONTENTS_DATA();
			
			// Ids are zero-based and names one-based, so id i means i + 1 bottles. The selection
			// callback adds 1 back, and the initial index subtracts 1.
			content[i].contents_id		= i;
			content[i].contents_name	= (i + 1 ).ToString() ;
		}
		
		GameObject go_pulldown	= NGUITools.AddChild( dropdown_root
		                                             , Resources.Load( "Prefabs/UI_Parts/PullDownComponent" ) as GameObject );
		PullDown pull_down		= go_pulldown.GetComponent<PullDown>();
		
		pull_down.Init( content
		               , use_item_count - 1
		               , 100
		               , 9
		               // selectしたタイミングでコール　確定　非確定関わらず
		               , () => {
			foreach (var btn in sw_buttons){
				if (btn != null){
					btn.isEnabled2 = false;
				}
			}
		}
		               , ( select_value ) => {
			use_item_count = select_value + 1 ;
			
			SetInfoText( label_info, max_tp, current_tp, item_count, use_item_count, recover_tp );
			// Marks that the player picked a count, so TouchYesButton saves it.
			do_save_use_item_count = true ;

		}
		               
		               // 選択解除時にコール　非確定のみ
		               , () => {
			foreach (var btn in sw_buttons){
				if (btn != null){
					btn.isEnabled2 = true;
				}
			}
		}
		
		               //　開いたときの処理
		               , () => {
		}
		
		               , true		// ボタンタッチ時に閉じる
		               , true		// 設定値以上上にめくると、最初に戻る
		               , true		// 設定値以下に下げると、最後に飛ぶ
		               );
		
		SetInfoText( label_info, max_tp, current_tp, item_count, use_item_count, recover_tp );
		
		GetComponent<ResizePopup>().SizeToFit();
	}
	
	private
	void SetInfoText( UILabel _target_label, int _max_tp, int _current_tp, int _item_count, int _use_item_count, int _recover_tp_at_use_1_item )
	{
		string afterTp;

		// For example, 200 per bottle, 2 bottles and current 50 give 450. This is shown red when
		// it is over _max_tp, and shown as a red 999 when it is above 999.
		int	recover_tp = _recover_tp_at_use_1_item * _use_item_count + _current_tp ;

		if ( 999 < recover_tp ) {
			afterTp	= string.Format("[FF0000]{0:D}[-]", 999 );
		}
		else if ( _max_tp < recover_tp ) {
			afterTp = string.Format("[FF0000]{0:D}[-]", recover_tp );
		}
		else {
			afterTp	= string.Format("{0:D}", recover_tp );
		}
		
		if( 0 < _item_count ) {
			_target_label.text = string.Format( "所持数　{0:D}　→　{1:D}\n\nTP回復しますか?（最大TP {5}）\nTP {2:D}/{3:D}　→　{4}/{3:D}",
			                                   _item_count, _item_count - _use_item_count,
			                                   _current_tp, _max_tp, afterTp, 999 );
		}
		else	{
			_target_label.text = "アイテムが不足しています!" ;
		}

	}

	private void TouchYesButton()
	{
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();

		// Sends nothing when no bottles are owned, the count is zero, or more bottles are selected
		// than owned.
		if ( 0 >= ldbUser.Recovery_bottle || 0 >= use_item_count || ldbUser.Recovery_bottle < use_item_count ) {
			return;
		}
		
		ldbUser.onRecoveryTpFinish = this.OnUpdateFinished;
		ldbUser.RecoveryTp( LdbUser.ItemId.RECOVERY_BOTTLE, use_item_count );		// アイテムを複数使用する
		ShowConnectingPopup();
		
		// The count is saved only after a dropdown pick, so an untouched default is not written
		// back.
		if( do_save_use_item_count ) {
			ldbUser.SaveUseTpBottleCount( use_item_count );
		}
	}
	
	private void TouchItemShopButton()
	{
		ChangeSequence("ui_item_shop", false);
	}
}
