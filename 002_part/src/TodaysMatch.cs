/*
 * Today's match screen. Awake routes the back button to "ui_mypage", starts the normal BGM and
 * shows the header and footer. Start sends "ShowTutorial" if the league tutorial has never been
 * played, otherwise "Check". The other handlers switch sequences by day of week, open prize
 * popups, or set up a league game against a touched player.
 */
using UnityEngine;

/// <summary> 今日の対戦画面 </summary>
public class TodaysMatch : SeqBase {

	void Awake(){
		on_back_button = OnClickBackButton;
		SoundManager.Instance.PlayBGM( SoundManager.BgmId.Normal );
		SequenceManager seq_mgr = SequenceManager.Instance;
		seq_mgr.ShowHeader();
		seq_mgr.ShowFooter();
	}
	
	void Start()
	{
		int day = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		if( !TutorialManager.HasPlayedTutorialEverAt( LdbTutorial.GuideMode.League  ) ) {
			// SendMessage reaches components on this same GameObject and hands them this screen.
			SendMessage( "ShowTutorial", this );
		}
		else {
			CheckRaidBossArrival();
		}
	}

	private void CheckRaidBossArrival()
	{
		SendMessage( "Check", this );
	}
	
	protected void Update()
	{
		base.Update();
	}
	void OnClickBackButton(){
		ChangeSequence( "ui_mypage" );
	}
	
	/// <summary> ランキング表へのボタンを押した時の処理 </summary>
	void OnClickRankingTableButton()
	{
		int day = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		// Day-of-week values 0–4 open the weekday ranking table, and 5 and above open the weekend
		// table.
		if( day < 5 ) {
			ChangeSequence( "ui_ranking_table_weekday" );
		}
		else {
			ChangeSequence( "ui_ranking_table_weekend" );
		}
	}
	
	/// <summary> 平日の賞品アイコンを押した時の処理 </summary>
	void OnClickWeekdayPrizeIcon()
	{
		SoundManager sm = SoundManager.Instance;
		sm.PlaySE( SoundManager.SeId.Ok );
		SequenceManager sequence_manager = SequenceManager.Instance;
		// Both prize popups open at z -20 with this screen as their opener.
		sequence_manager.OpenPopupFromSeqBase( "ui_popup_todays_prize", new Vector3( 0, 0, -20 ), this );
	}
	
	/// <summary> 週末の賞品アイコンを押した時の処理 </summary>
	void OnClickWeekendPrizeIcon()
	{
		SoundManager sm = SoundManager.Instance;
		sm.PlaySE( SoundManager.SeId.Ok );
		SequenceManager sequence_manager = SequenceManager.Instance;
		sequence_manager.OpenPopupFromSeqBase( "ui_popup_todays_prize_weekend", new Vector3( 0, 0, -20 ), this );
	}

	/// <summary> 上位ランカー,ライバル情報のバナーを押した時の処理 </summary>
	void TouchBanner( int playerId )
	{
		// 選択中のリーグと現在のリーグが合致しているかチェック
		int currentDay   = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		int selectedDay = TodaysMatchUIController.selectedDay;
		// A banner touch starts a match only when the viewed day equals the current league day;
		// touches on any other day's banner do nothing.
		if( selectedDay != currentDay ) {
			return;
		}

		// ゲームデータをセット
		LdbGame game_tbl = LDBManager.Instance.GetTable<LdbGame>();
		game_tbl.SetupLeagueGame( playerId );

		// 助っ人を使用したかどうかで遷移処理を変更
		LdbRentalList.RentalPlayer[] rentalPlayers = LDBManager.Instance.GetTable<LdbRentalList>().Rental_players;
		// A null or empty rental list resets all three rental ids on the user table to -1 and goes
		// straight to pre-game confirmation in DEFAULT mode. Otherwise the player picks a rental
		// player first.
		if( rentalPlayers == null || rentalPlayers.Length == 0 ){
			LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = -1 ;
			LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = -1;
			LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = -1;
			seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
			ChangeSequence( "ui_pre_game_confirm" );
		}
		else {
			GoToRentalPlayerSelect();
		}
	}

	/// <summary> 助っ人選択に移動する </summary>
	private void GoToRentalPlayerSelect()
	{
		SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );
		ChangeSequence( "ui_rental_player_select" );
	}
	
	/// <summary>
	/// Counts today's wins by comparing scores for each adversary; ties and losses do not count, so
	/// 3-1, 2-2 and 0-4 give 1.
	/// </summary>
	public static int GetWinNum()
	{
		int day = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		LdbLeagueInfo.Adversary[] adversary = LDBManager.Instance.GetTable<LdbLeagueInfo>().League_week[ day ].adversary;
		int winTimes = 0;
		for( int i = 0; i < adversary.Length; i++ ) {
			if( adversary[ i ].my_score > adversary[ i ].adversary_score ) {
				winTimes++;
			}
		}
		return winTimes;
	}

	public void EnableBackButton( bool _enable )
	{
		// Toggles the base class's canReturnByHWButton flag.
		canReturnByHWButton = _enable;
	}
}
