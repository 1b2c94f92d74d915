/*
 * Popup that lists the prizes for one representative event and round. Awake picks one of up to
 * three tab layouts based on how many Daihyo events exist, and takes its TabManager, grid and
 * title label from that layout. Init stores a callback and calls Refresh, which rebuilds the prize
 * banners sorted by order_high and sets up the grade tabs, the title and the round buttons. The
 * round buttons and the close button do not redraw. They record next_view_event and
 * next_view_round and close the popup, and OnDestroy passes those values to the callback so the
 * caller can open the next view. Switching grade tabs redraws in place through Refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ui_popup_event_representative_prize_detail : SeqPopup
{
	public UILabel label_title;

	private enum TEXT_SP_NAME
	{
		ROUND_1, 
		ROUND_2, 
		ROUND_3, 
		ROUND_FINAL, 
	}
	
	/// <summary>
	/// This array is indexed by TEXT_SP_NAME and also directly by round number in SetButton, so
	/// entries 0 to 2 also serve as the labels for rounds 0 to 2.
	/// </summary>
	private string[] btn_sp_name = new string[]{"event_btn_text_round_1","event_btn_text_round_2","event_btn_text_round_3","event_btn_text_round_final"};

	public UIGrid banner_root;

	public GameObject banner_prefab;

	public GameObject go_back_btn;
	public GameObject go_next_btn;
	public UISprite sp_back_btn_text;
	public UISprite sp_next_btn_text;

	private System.Action<int,int> message_receiver;
	private List<LdbEvent.EventInfo> grade_infos;

	public UILabel[] title_labels;
	public GameObject[] tabs;

	private TabManager tab_manager;

	/// <summary>
	/// round is the round currently shown. next_view_round and next_view_event hold what the caller
	/// should open after closing, and -1 means nothing.
	/// </summary>
	private int round = -1;
	private int next_view_round = -1;
	private int next_view_event = -1;

	private int current_event_id = -1;

	// ================================================================
	// Private fanctions
	// ================================================================
	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = new OnBackButton(OnClickClose);

		// タブ用リストの初期化
		var ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
		grade_infos = ldbEvent.SearchEvents(LdbEvent.Event_Type.Daihyo);

		foreach(var tab in tabs){
			tab.SetActive(false);
		}
		
		// One event uses tabs[0], two use tabs[1], and three or more use tabs[2]. For example, 5
		// events still give tabs[2].
		var tab_pos = (3 >= grade_infos.Count ) ? grade_infos.Count-1 : 2;
		
		tabs [tab_pos].SetActive (true);
		tab_manager = tabs [tab_pos].GetComponentInChildren<TabManager> ();
		// These assignments replace the inspector values of banner_root and label_title with the
		// ones from the chosen tab layout.
		banner_root = tabs [tab_pos].GetComponentInChildren<UIGrid> ();
		label_title = title_labels [tab_pos];
		
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// フロアに戻って、メッセージを送る
		if( null != this.message_receiver )
		{
			// After a plain close or a grade switch the callback receives (-1,-1). After a round
			// button it receives the current event id and the target round.
			this.message_receiver(next_view_event,next_view_round);
		}
	}

	// ================================================================
	// Public fanctions
	// ================================================================
	public void Init( System.Action<int,int> _message_receiver , int _event_id , int _round , string _match_title )
	{
		message_receiver = _message_receiver;

		// 賞品一覧の作成
		Refresh( _event_id , _round , _match_title );
	}

	private void Refresh( int _event_id , int _round , string _match_title )
	{
		// プレファブを作成し、banner_rootに登録する
		this.current_event_id = _event_id;
		this.round = _round;
		
		// バナーを空にする
		if (0 < this.banner_root.transform.childCount) {
			// Children are removed from the last index down to index 0, so every existing banner
			// is destroyed before the new ones are added.
			for (int i = this.banner_root.transform.childCount - 1; 0 <= i; i--) {
				GameObject.Destroy (this.banner_root.transform.GetChild (i).gameObject);
			}
		}
		
		var ldbRepFr = LDBManager.Instance.GetTable<LdbRepresent>();
		SetButton(round);
		var Reward_Data = ldbRepFr.GetRewards(this.current_event_id , round);

		List<LdbRepresent.RepresentReward> can_emptyData = new List<LdbRepresent.RepresentReward>();
		seq_event_prize_detail_popup.Prize[] prizes = new seq_event_prize_detail_popup.Prize[Reward_Data.Length];
		// Each index into Reward_Data is mapped to its order_high, then sorted by that value. The
		// sorted keys give the order in which rewards are copied into can_emptyData.
		Dictionary<int,int> orderDic = new Dictionary<int, int> ();
		for (int i = 0; i < Reward_Data.Length; i++) {
			orderDic.Add (i,Reward_Data[i].order_high);
		}
		
		List<KeyValuePair<int,int>> orderList = UI_PDP_Utils.SortDictByValue (orderDic, true);
		
		can_emptyData.Clear ();
		for (int i = 0; i < Reward_Data.Length; i++) {
			var kvp = orderList [i];
			int j = kvp.Key;
			can_emptyData.Add (Reward_Data [j]);
		}
		for (int i = 0; i < can_emptyData.Count; i++) {
			// Each prize's rank range runs from order_high to order_low. present_id -1 and is_me
			// false mark these as list entries that do not belong to the player.
			prizes [i].rank_min = can_emptyData [i].order_high;
			prizes [i].rank_max = can_emptyData [i].order_low;
			prizes [i].present_id = -1;
			prizes [i].prizes = new seq_event_prize_detail_popup.PrizeOne[can_emptyData [i].reward_data.Length];
			for (int k = 0; k < prizes [i].prizes.Length; k++) {
				prizes [i].prizes [k].type = can_emptyData [i].reward_data [k].type;
				prizes [i].prizes [k].param = can_emptyData [i].reward_data [k].param;
				prizes [i].prizes [k].name = can_emptyData [i].reward_data [k].name;
				prizes [i].prizes [k].num = can_emptyData [i].reward_data [k].num;
			}
			prizes [i].is_me = false;
		}

		if (null != tab_manager) {
			// FindIndex gives a zero-based position, or -1 if the event is not in the list. In
			// that case the tabs are left untouched. ChangeGrade reads grade_infos[_grade_id-1],
			// so it treats the id it receives as one-based.
			var grade_id = grade_infos.FindIndex(info => info.event_id == current_event_id);
			if(0 <= grade_id)
			{
				tab_manager.Init (grade_id, ChangeGrade);
				tab_manager.SetTabTitle(LdbRepresent.GRADE_NAME);
			}
		}

		if (null != label_title && null != _match_title) {
			// ChangeGrade passes null here, so the title from the first Init stays in place.
			label_title.text = _match_title + " 賞品";
		}

		if (null != banner_root && null != banner_prefab) {
			var root_banner = banner_root.gameObject;
			if(null != root_banner)
			{
				var total_height = 0.0f;
				
				// Banners are stacked downward. Each one is placed at total_height, which then
				// drops by the banner's height plus 20. Example with heights 100 and 80: the first
				// banner sits at 0, the second at -120, and the next would sit at -220.
				for (int i = 0; i < prizes.Length; i++) {
					var banner = NGUITools.AddChild(root_banner,banner_prefab);
					if(null != banner)
					{
						var script = banner.GetComponent<EventPrizeBannerForMultiPrize>();
						if(null != script)
						{
							script.rank_range_color = Color.yellow;
							script.Init( prizes[i] , null , this , true , null , false );
						}
				
						// 位置を調整
						var pos = banner.transform.localPosition;
						pos.y = total_height;
						banner.transform.localPosition = pos;
				
						var bounds = NGUIMath.CalculateRelativeWidgetBounds( root_banner.transform , banner.transform );
						total_height -= bounds.size.y + 20f;
					}
				}
			}
		
			// ドラッグでスクロールできるUIの初期化
			
			var dragab = banner_root.GetComponentInParent<UIDraggablePanel>();
			// The scroll panel is reset after the rebuild so the list starts at its beginning.
			if(null != dragab) dragab.ResetPosition();
		}
		
		
		if (null != this.banner_root) {
			// A collider is added over the grid and its center is moved to z -1.
			BoxCollider collider = NGUITools.AddWidgetCollider (this.banner_root.gameObject);
			var pos = collider.center;
			pos.z = -1.0f;
			collider.center = pos;
		}

	}

	
	private void SetButton( int _now_round )
	{
		LdbRepresent ldbRepFr = LDBManager.Instance.GetTable<LdbRepresent>();
		// max_round is the number of phases in the current event's represent data, and it decides
		// which round buttons appear.
		int max_round = ldbRepFr.represent_datas [this.current_event_id].phases.Length;
		
		// With a single phase there is nothing to switch to, so both buttons are hidden.
		if (1 >= max_round) {	// 一周だったら両方非表示
			if( null != this.go_back_btn )
				this.go_back_btn.SetActive(false);
			if( null != this.go_next_btn )
				this.go_next_btn.SetActive(false);
		} else if (max_round == 2) {
			// With two phases, round 0 shows only the next button, labelled final, and round 1
			// shows only the back button, labelled round 1. Any other round hides both buttons.
			if (_now_round == 0) {
				if( null != this.go_back_btn )
					this.go_back_btn.SetActive(false);
				if (null != this.sp_next_btn_text) {
					if( null != this.go_next_btn )
						this.go_next_btn.SetActive(true);
					this.sp_next_btn_text.spriteName = btn_sp_name [(int)TEXT_SP_NAME.ROUND_FINAL];
					this.sp_next_btn_text.MakePixelPerfect ();
				}
			} else if (_now_round == max_round - 1) {
				if( null != this.go_next_btn )
					this.go_next_btn.SetActive(false);
				if (null != this.sp_back_btn_text) {
					if( null != this.go_back_btn )
						this.go_back_btn.SetActive(true);
					this.sp_back_btn_text.spriteName = btn_sp_name [(int)TEXT_SP_NAME.ROUND_1];
					this.sp_back_btn_text.MakePixelPerfect ();
				}
			} else {
				if( null != this.go_back_btn )
					this.go_back_btn.SetActive(false);
				if( null != this.go_next_btn )
					this.go_next_btn.SetActive(false);
			}
		} else {
			// With three or more phases both buttons show, and their labels wrap around. Example
			// with 4 phases: at round 0 the labels are back final and next round_2, at round 2
			// they are back round_2 and next final, and at round 3 they are back round_3 and next
			// round_1.
			if (null != this.sp_back_btn_text) {
				if( null != this.go_back_btn )
					this.go_back_btn.SetActive(true);
				if (_now_round == 0) {
					this.sp_back_btn_text.spriteName = btn_sp_name [(int)TEXT_SP_NAME.ROUND_FINAL];
				} else {
					this.sp_back_btn_text.spriteName = btn_sp_name [_now_round - 1];
				}
				this.sp_back_btn_text.MakePixelPerfect ();
			}
			if (null != this.sp_next_btn_text) {
				if( null != this.go_next_btn )
					this.go_next_btn.SetActive(true);
				if (max_round - 1 == _now_round) {
					this.sp_next_btn_text.spriteName = btn_sp_name [(int)TEXT_SP_NAME.ROUND_1];
				} else if (max_round - 1 == _now_round + 1) {
					this.sp_next_btn_text.spriteName = btn_sp_name [(int)TEXT_SP_NAME.ROUND_FINAL];
				} else {
					this.sp_next_btn_text.spriteName = btn_sp_name [_now_round + 1];
				}
				this.sp_next_btn_text.MakePixelPerfect ();
			}
		}
	}
	
	// ================================================================
	// Events
	// ================================================================
	private void OnClickClose()
	{
		// A plain close clears the follow-up view, so the callback gets (-1,-1).
		next_view_round = -1;
		next_view_event = -1;
		this.Close();
	}

	/// <summary>
	/// ラウンド切り替えボタンを押した
	/// </summary>
	private void OnClickPhaseBack(){

		// Going back from round 0 wraps to the last phase. For example, with 3 phases round 0 goes
		// to round 2.
		next_view_round = round - 1;
		var ldbRepFr = LDBManager.Instance.GetTable<LdbRepresent>();
		if (0 > next_view_round)
			next_view_round = ldbRepFr.represent_datas [this.current_event_id].phases.Length - 1;
		next_view_event = this.current_event_id;

		this.Close ();

	}

	/// <summary>
	/// ラウンド切り替えボタンを押した
	/// </summary>
	private void OnClickPhaseNext(){
		
		// Going forward from the last phase wraps to round 0.
		next_view_round = round + 1;
		var ldbRepFr = LDBManager.Instance.GetTable<LdbRepresent>();
		if (next_view_round >= ldbRepFr.represent_datas [this.current_event_id].phases.Length)
			next_view_round = 0;
		next_view_event = this.current_event_id;

		this.Close ();
		
	}


	/// <summary>
	/// 級切り替え
	/// </summary>
	private void ChangeGrade( int _grade_id )
	{
		// This switches only when the id maps to a different event. The current round is kept, and
		// the title is passed as null so it stays unchanged.
		if(null != this.grade_infos && 0 < this.grade_infos.Count && _grade_id-1 < this.grade_infos.Count )
		{
			var next_info = this.grade_infos[_grade_id-1];
			if( next_info.event_id != current_event_id )
			{
				// The follow-up view is cleared, so closing after a grade switch reports (-1,-1).
				next_view_round = -1;
				next_view_event = -1;
				
				Refresh( grade_infos[_grade_id-1].event_id , round , null );
			}
		}
	}
	/// <summary>
	/// プレイヤーデータのタッチイベント
	/// </summary>
	/// <param name="_player_mst_id"></param>
	private void OnClickPLayerIcon( int _player_mst_id )
	{
		// Taps that arrive while the popup is closing are ignored, so no player detail popup opens
		// on top of it.
		if( this.IsClosing )
		{
			return;	// クローズ中!
		}

		var obj = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_detail" , new Vector3(0,0,0) , this );
		if( null != obj )
		{
			var popup = obj.GetComponent<seq_player_detail_popup>();
			if( null != popup )
			{
				popup.Init( _player_mst_id , UI_PDP_ButtonsController.MODE.ONE_BUTTON , seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER , 
				           -20.0f , null , string.Empty , false , -1,-1,-1);
				
				// 閉じる際のメッセージを登録する
				popup.SetClosedMessageReceiver (this.gameObject, "OnClosedPlayerDetailPP");
			}
		}

	}

	/// <summary>
	/// プレイヤー詳細を閉じたときのメッセージ
	/// </summary>
	private void OnClosedPlayerDetailPP()
	{

	}
}
