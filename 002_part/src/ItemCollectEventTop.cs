/*
 * Runs the item-collect event top screen. Awake shows the header and footer and routes the back
 * button to the my-page screen. Start either shows an event-ended popup whose close also leads
 * there, or enables the content and asks the GradeButtons object to build three or four grade
 * buttons. A grade click checks TP against the stage cost, offering recovery or the shop when TP
 * is short, and otherwise sets up the cup and moves on.
 */
using UnityEngine;

public class ItemCollectEventTop : SeqBase {

	public const string STR_EVENT_END_TITLE = "イベント終了";
	public const string STR_EVENT_END_1     = "残念ながら\nイベント終了時刻を過ぎています。";
	public const string STR_EVENT_END_2     = "\n\nホーム画面へ戻ります。";
	/// <summary>
	/// Equals STR_EVENT_END_1 followed by STR_EVENT_END_2; only this combined text and the title
	/// are used here.
	/// </summary>
	public const string STR_EVENT_END       = "残念ながら\nイベント終了時刻を過ぎています。\n\nホーム画面へ戻ります。";

	public GameObject go_contents_root;

	/// <summary>
	/// Values double as stage indices 0 to 3, and SUPER + 1 is the grade count when the super class
	/// is present.
	/// </summary>
	public enum Grade {
		PRIMARY = 0,
		INTERMEDIATE = 1,
		HIGHER = 2,
		SUPER = 3,
	}

	/// <summary>
	/// Set only by the detail and reward handlers; while the popup it points to still exists,
	/// neither handler opens another one.
	/// </summary>
	private GameObject popup;

	private void Awake() {
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		on_back_button = new OnBackButton( BackToMyPage );
	}

	private void Start() {

		LdbEvent table = LDBManager.Instance.GetTable< LdbEvent >();
		if( !table.IsActiveEvent( LdbEvent.Event_Type.Collection, false ) ) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3( 0.0f, 0.0f, -10.0f ), this );
			popup.GetComponent<ui_popup_message>().message.text = STR_EVENT_END;
			popup.GetComponent<ui_popup_message>().SetTitle( STR_EVENT_END_TITLE );
			popup.GetComponent<OneButtonPopup>().onTouchButton = this.OnCloseEventErrorPopup;
			popup.GetComponent<ResizePopup>().SizeToFit();
			// Returning here leaves the content root inactive and the grade buttons ungenerated.
			return;
		}

		if( null != go_contents_root ) {
			go_contents_root.SetActive( true );
		}

		Initialize();
	}

	/// <summary>
	/// イベント終了時にポップアップを閉じたら呼ばれる
	/// マイページへ遷移する
	/// </summary>
	private void OnCloseEventErrorPopup() {
		ChangeSequence( "ui_mypage" );
	}


	bool IsSuperClass() {
		LdbEventCollection table = LDBManager.Instance.GetTable< LdbEventCollection >();
		// True only when the event has four stages; with three stages the super grade is left out.
		return table.GetStageNum() == ( int )( Grade.SUPER + 1 );
	}

	void Initialize() {
		// The flag chooses between the four-button and three-button layouts in GenerateButtons.
		GameObject.Find( "GradeButtons" ).SendMessage( "GenerateButtons", IsSuperClass() );
	}

	void OnClickClassSelectButton( Grade grade ) {

		LdbUser user = LDBManager.Instance.GetTable< LdbUser >();
		LdbMyPage myPageTable = LDBManager.Instance.GetTable< LdbMyPage >();
		LdbMyPage.CUPStage cupStage = myPageTable.GetCupStage( myPageTable.GetCollectionStageId( (int)grade ) );

		// A cost above the user's maximum TP can never be met, so it is checked before current TP;
		// only when both suffice does the cup start.
		if( user.Tp_max < cupStage.tp_num ) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -10.0f ), this );
			popup.GetComponent<ui_popup_message>().message.text = "TPが不足しているためこの試合はできません。";
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if( user.GetCurrentTp() < cupStage.tp_num ) {
			// A recovery bottle is offered before golden balls; with neither, the popup's Yes
			// calls GoToShop on this object.
			if( user.Recovery_bottle > 0 ) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_TP_recovery_by_item_in_stageselect", new Vector3( 0.0f, 0.0f, -10.0f ), this );
			}
			else if( user.Golden_ball > 0 ) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_TP_recovery_by_GB_in_stageselect", new Vector3( 0.0f, 0.0f, -10.0f ), this );
			}
			else {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_lack_of_GB_in_stageselect", new Vector3( 0.0f, 0.0f, -10.0f ), this );
				popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
				popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToShop";
			}
		}
		else {
			// TOPから呼ばれた時はイベントTOPに戻りたいので．立てておくフラグ
			ReturnSequenceManager.from_event_top = true;

			// The cup is set up with the event area and the chosen grade's stage before the screen
			// changes.
			int areaId = GetItemCollectEventAreaId();
			int stageId = GetItemCollectEventStageIdOn( grade );
			LDBManager.Instance.GetTable< LdbGame >().SetupCup(
				areaId,
				stageId
			);
			DecideSequence();
		}
	}

	void GoToShop() {
		ChangeSequence( "ui_shop_GB" );
	}

	int GetItemCollectEventAreaId() {
		LdbEventCollection table = LDBManager.Instance.GetTable< LdbEventCollection >();
		return table.area_id;
	}

	/// <summary>
	/// Maps each grade to the table's stage at the same index; any other value returns 0.
	/// </summary>
	int GetItemCollectEventStageIdOn( Grade grade ) {
		int stageId = 0;
		LdbEventCollection table = LDBManager.Instance.GetTable< LdbEventCollection >();
		switch( grade ) {
		case Grade.PRIMARY:
			stageId = table.GetStageId( (int)0 );
			break;
		case Grade.INTERMEDIATE:
			stageId = table.GetStageId( (int)1 );
			break;
		case Grade.HIGHER:
			stageId = table.GetStageId( (int)2 );
			break;
		case Grade.SUPER:
			stageId = table.GetStageId( (int)3 );
			break;
		}
		return stageId;
	}

	void OnClickEventDetailButton() {
		if( popup == null )
			popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_event_detail", new Vector3( 0.0f, 0.0f, -10.0f ), this );
	}

	void OnClickRewardButton() {
		if( popup == null )
			popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_event_prize_detail", new Vector3( 0.0f, 0.0f, -10.0f ), this );
		
	}

	void BackToMyPage() {
		ChangeSequence( "ui_mypage" );
	}
	
	/// <summary>
	/// With no rental players, the three rental fields are reset to −1 and the default pre-game
	/// confirm opens directly; otherwise the rental selection screen comes first.
	/// </summary>
	void DecideSequence() {
		// レンタル選手リストを取得
		LdbRentalList.RentalPlayer[] m_RentalPlayers = LDBManager.Instance.GetTable< LdbRentalList >().Rental_players;
		// レンタル選手を表示
		if ( m_RentalPlayers == null || m_RentalPlayers.Length == 0 ) {
			LDBManager.Instance.GetTable< LdbUser >().Rental_user_id = -1;
			LDBManager.Instance.GetTable< LdbUser >().Rental_player_mng_id = -1;
			LDBManager.Instance.GetTable< LdbUser >().Rental_player_mst_id = -1;
			seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
			ChangeSequence( "ui_pre_game_confirm" );
		}else{
			ChangeSequence( "ui_rental_player_select" );
		}
	}
}
