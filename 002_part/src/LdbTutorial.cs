/*
 * Tracks tutorial progress on the client: one bool per GuideMode, the first-tutorial step, and the
 * team choices shown during that tutorial. Server data arrives through NetworkGuideFlag and
 * NetworkFirstTutorialMode, while UpdateGuide and UpdateFirstTutorialMode change local state first
 * and then run NwCmdTutorialUpdate. GetGameTutorialMode reads the current match from LdbGame to
 * pick a match tutorial, and FinishGameTutorial marks that same choice as done.
 * CheckGameModeRelease decides whether a release tutorial is due, using guide flags, mission
 * status and event or arena tables.
 */
using UnityEngine;
using LitJson;

public class LdbTutorial : LDBTableBase
{
	//リリースチュートリアルの現在の状態
	public enum GuideMode:int
	{
		Dummy        = 0,
		Cup,
		League,			//2
		FirstGame,
		FirstLevelup,
		FriendOffer,	//5
		Game_Stage_1,
		Game_Stage_2,
		Game_Stage_3,
		Game_Assho,
		
		PlayerTop,
		Ikusei,
		Hensei,
		PlayerEntry,
		Kakusei,
		
		Gacha,
		RentalBonus,
		LeagueClass,
		StageComplete,
		TutorialSummary,
		
		Game_Stage_4,
		Worldtour,
		AreaClear,
		AreaComplete,
		Game_Stage_5,			//24
		Game_Stage_6,
		SkillSyuutoku,
		ManagerProfile,
		CupRelease,
		LeagueRelease,
		
		RepresentRelease,
		StudyAbroadRelease,
		StudyAbroadTop,
		StudyAbroadContent,
		StudyAbroadPlayer,		//34
		
		StudyAbroadClub,
		StudyAbroadResist,
		StudyAbroadResult,
		Mission,
		StudyAbroadCountry,
		
		PlanSetting,		//40
		BenchSetting,
		HenseiPlan,
		HWTRelease,
		HCOSettings1st,
		
		HCOSettings2nd,
		HenseiHCO,
		TeamColorDetail,
		Game_Stage_7,
		PlayerList,
		
		LoungeList,		//50
		TreasureBoxGold,
		TreasureBoxSilver,
		TreasureKey,
		CompetitionRelease,
		
		BadgeBronze,		//55
		BadgeSilver,
		BadgeGold,
		
		FirstPayment,
		ArenaRelease,	//59
		ArenaPlayerRegist,
		ArenaTop,
		DailyGachaTop,
		DailyGachaRelease,

		DailyGachaTutorial1,//64
		DailyGachaTutorial2,
		DailyGachaTutorial3,
		DailyGachaTutorial4,
		DailyGachaTutorial5,

		FriendEventRelease,//69
		PenetrateEventTutorial,

		StaffRoomTutorial,

		Max,
		Nochange = -1,	// 更新しない
	};
	//試合チュートリアルのモード（GetGameTutorialMode の値）
	public static class GAME_TUTORIAL_MODE
	{
		/// <summary>
		/// Matches the -1 that GetGameTutorialMode returns when no match tutorial applies.
		/// </summary>
		public const int OFF = -1;
	}
	//最初のチュートリアルの現在の状態
	public enum FirstTutorialMode
	{
		/// <summary>
		/// Numbering starts at 1, and NetworkFirstTutorialMode casts server integers straight onto
		/// these values.
		/// </summary>
		Boot				= 1,
		ClubEdit,
		Game,
		SelectTeam,
		DataDownload,
		Finish,
	};
	/// <summary>
	/// These values are used as indexes into user.mission_status in CheckGameModeRelease.
	/// </summary>
	public enum BeginnerMissionID
	{
		Dummy = 0,
		WarmUp,				//ウォームアップ
		Lv10,				//レベルアップ
		CupRelease,			//杯リリース
		LeagueRelease,		//リーグリリース
		RepresentRelease,	//代表リリース
		StudyAbroadRelease,	//留学リリース
		Max
	};
	public LdbTutorial.GuideMode	last_update_guide_flag;
	public const int SELECT_PLAYER_NUM = 3;
	public int selected_player;				//選択されたプレイヤーを格納（わかりづらい）
	public int nw_selected_player;			//選択されたプレイヤー 通信
	FirstTutorialMode		first_tutorial_mode = FirstTutorialMode.Boot;
	/// <summary>
	/// Indexed by (int)GuideMode, so it holds exactly Max entries.
	/// </summary>
	bool[]					guide_flag = new bool[(int)GuideMode.Max];
	public bool[] GuideFlag{ get{ return guide_flag; } }
	public bool				beginner_mission_2_start;		//ミッション２が開始済みか
	public const string	BEGINNER_MISSION_2_START_KEY = "beginner_mission_2_start";
	//チーム選択で表示に使う情報
	public struct SelectPlayer
	{
		public int	keyman_player_id;	//キーマンのプレイヤーID
		public int	uniform_id;			//ユニフォームID
	}
	public SelectPlayer[]	select_players = new SelectPlayer[SELECT_PLAYER_NUM];

	/// <summary>
	/// Unity calls Start once; it fills all SELECT_PLAYER_NUM entries with fixed ids.
	/// </summary>
	void Start ()
	{
		select_players[0].keyman_player_id = 1358;
		select_players[0].uniform_id = 1;

		select_players[1].keyman_player_id = 1377;
		select_players[1].uniform_id = 6007;

		select_players[2].keyman_player_id = 1372;
		select_players[2].uniform_id = 3;
	}
	
	/// <summary>
	/// Only the first-tutorial step and the guide flags are cleared. The selection fields,
	/// last_update_guide_flag and beginner_mission_2_start keep their values.
	/// </summary>
	public void Reset()
	{
		first_tutorial_mode = FirstTutorialMode.Boot;
		for (int i=0; i<(int)GuideMode.Max; i++){
			guide_flag[i] = false;
		}
	}

	public void SetFirstTutorialMode( FirstTutorialMode mode )
	{
		first_tutorial_mode = mode;
	}

	public FirstTutorialMode GetFirstTutorialMode()
	{
		return first_tutorial_mode;
	}

	public void UpdateFirstTutorialMode( FirstTutorialMode mode )
	{
		first_tutorial_mode = mode;

		// nw_selected_player holds selected_player only when the step is SelectTeam and 0
		// otherwise. It is set before the update command runs.
		nw_selected_player = 0;
		if (mode == FirstTutorialMode.SelectTeam) {
			nw_selected_player = selected_player;
		}
		
		NetworkManager net = NetworkManager.Instance;
		NwCmdTutorialUpdate cmd = net.GetCmd<NwCmdTutorialUpdate>();
		cmd.ExecCmd();
	}
	public bool GetGuideFlag( GuideMode mode )
	{
		return guide_flag[(int)mode];
	}

	public void UpdateGuide( GuideMode mode )
	{
		// The local flag is set before the command is sent, so later reads see the guide as done
		// right away.
		guide_flag[(int)mode] = true;
		last_update_guide_flag = mode;

		nw_selected_player = 0;
		
		NetworkManager net = NetworkManager.Instance;
		NwCmdTutorialUpdate cmd = net.GetCmd<NwCmdTutorialUpdate>();
		cmd.ExecCmd();
	}

	public void NetworkGuideFlag(JsonData j)
	{
		//mobile_tutorial_flag
		int count = Mathf.Min(j["52"].Count, guide_flag.Length);
		
		// The count comes from the server object, capped at the length of guide_flag, and flags
		// past that count keep their old values.
		for (int ii = 0; ii < count; ii++)
		{
			//GuideFlagの<2桁ゼロ埋め>を作る
			string key = string.Format("{0:D2}", ii);
			// Key format: index 5 becomes "05" and index 12 becomes "12". Only a value of exactly
			// 1 sets the flag; any other value clears it.
			int flag = (int)(j["52"][key]);
			
			if(flag == 1)
			{
				guide_flag[ii] = true;
			}
			else
			{
				guide_flag[ii] = false;
			}
		}

		//どれか一つでも未クリアのパネルがあった場合はクリア済みフラグを更新する
		if (!GetGuideFlag(GuideMode.CupRelease) ||
			!GetGuideFlag(GuideMode.LeagueRelease) ||
			!GetGuideFlag(GuideMode.RepresentRelease) ||
			!GetGuideFlag(GuideMode.StudyAbroadRelease))
		{
			// This runs only while at least one of the four mission-backed release guides is still
			// unset.
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			user.RestoreMissionClearFlag();

			// The stored value is read only while the field is false, so a true value is never
			// overwritten here.
			if ( ! beginner_mission_2_start )
			{
				LdbKeyValue key_value = LDBManager.Instance.GetTable<LdbKeyValue>();
				string value = key_value.SelectValue( BEGINNER_MISSION_2_START_KEY );
				if ( value != key_value.NO_VALUE ){
					beginner_mission_2_start = bool.Parse( value );
				}
			}
		}
	}

	public void NetworkFirstTutorialMode(int mode)
	{
		first_tutorial_mode = (FirstTutorialMode)mode;
		//負の値が入っている場合は再度初期化し直し
		if (mode < 0) {
			first_tutorial_mode = FirstTutorialMode.Boot;
		}
	}

	public int GetGameTutorialMode()
	{
	  	LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();

		int mode = -1;
		//最初のチュートリアルクリアを優先
		if (first_tutorial_mode != FirstTutorialMode.Finish) {
			mode = 0;	//最初の一回
		}
		else{
			// Example: area 1, stage 2 gives mode 2. In area 2, only stages 4 to 6 give a mode,
			// and any other stage leaves -1 and falls to the else-if below.
			if (ldb_game.game_mode == LdbGame.GameMode.WORLD_TOUR ){
				//ワールドツアーは試合チュートリアルの最終試合数で見る
				if (ldb_game.area_id == 1){
					mode = ldb_game.stage_id;					
				}
				else if (ldb_game.area_id == 2 ){
					if (ldb_game.stage_id == 4 ){
						mode = ldb_game.stage_id;					
					}else if (ldb_game.stage_id == 5 ){
						mode = ldb_game.stage_id;					
					}else if (ldb_game.stage_id == 6 ){
						mode = ldb_game.stage_id;					
					}
				}
			}

			if (mode != -1) {
				GuideMode guide_mode = get_game_guide_mode(mode);
				// Once the stage guide is done, the result moves to mode 7, but only if the coach
				// has skill_coach above 0 and Game_Stage_7 is still unset. Otherwise it becomes
				// -1.
				if (guide_flag[(int)guide_mode]) {
					//定番iDrop終わっているはずなので、せん手iDropを参照
					LdbGame.GamePlayer my_coach = ldb_game.my_coach_player;
					int add_coach_skill	= my_coach.skill_coach;
					if ( add_coach_skill <= 0 ) {
						mode = -1;
					}
					else {
						mode = 7;
						//せん手iDropを確認
						GuideMode sen_guide_mode = get_game_guide_mode(7);
						if (guide_flag[(int)sen_guide_mode]) {
							mode = -1;
						}
					}
				}
			}
			else if (
					(ldb_game.game_mode == LdbGame.GameMode.CUP) ||
					(ldb_game.game_mode == LdbGame.GameMode.LEAGUE) ||
		            (ldb_game.game_mode == LdbGame.GameMode.WORLD_TOUR) 
					)
			{
				//それ以外の時、つまり、ゲームスキップ時も、対応する
				//定番iDrop終わっているはずなので、せん手iDropを参照
				LdbGame.GamePlayer my_coach = ldb_game.my_coach_player;
				int add_coach_skill	= my_coach.skill_coach;
				if( add_coach_skill <= 0 )
				{
					mode = -1;
				}
				else {
					//せん手iDrop終わっていたら外す
					if (GetGuideFlag (GuideMode.Game_Stage_7)) {
						mode = -1;
					} else {
						mode = 7;
					}
				}
			}
		}
		//デバック時は目的の画面へ飛ばす
		if ( SequenceManager.Instance.debug_start_match ){
			mode = -1;
		}
		return mode;
	}

	GuideMode get_game_guide_mode( int mode )
	{
		// A table is used because Game_Stage_4 to Game_Stage_7 are not next to Game_Stage_1 to
		// Game_Stage_3 in GuideMode. Mode 0 and any negative mode both give Dummy.
		GuideMode[] game_mode = {
			GuideMode.Dummy,
			GuideMode.Game_Stage_1,GuideMode.Game_Stage_2,GuideMode.Game_Stage_3,
			GuideMode.Game_Stage_4, GuideMode.Game_Stage_5, GuideMode.Game_Stage_6,
			GuideMode.Game_Stage_7
		};
		if ( mode < 0 ){
			return (GuideMode.Dummy);
		}
		return game_mode[mode];
	}

	//ゲームモードのチュートリアル完了
	public void FinishGameTutorial()
	{
		// This recomputes the mode from LdbGame's current state, so it must run while that state
		// still describes the match. A mode of 0 ends up setting the Dummy flag at index 0.
		int	mode = GetGameTutorialMode();
		if ( mode != -1 )
		{
			GuideMode guide_mode = get_game_guide_mode( mode );
			UpdateGuide( guide_mode );
		}
	}
	
	//ゲームモードのリリースチェック
	public bool CheckGameModeRelease( GuideMode mode )
	{
		int		flag_index = -1; 
		LdbUser				user	= LDBManager.Instance.GetTable<LdbUser>();
		System.DateTime		now		= user.GetNow();
		// For the four mission-backed modes, the switch only picks an index. The event and arena
		// modes return true inside the switch when their conditions pass; otherwise they leave
		// flag_index at -1 and end as false.
		switch(mode){
		case GuideMode.CupRelease:
			flag_index = (int)BeginnerMissionID.CupRelease;
			break;
		case GuideMode.LeagueRelease:
			flag_index = (int)BeginnerMissionID.LeagueRelease;
			break;
		case GuideMode.RepresentRelease:
			flag_index = (int)BeginnerMissionID.RepresentRelease;
			break;
		case GuideMode.StudyAbroadRelease:
			flag_index = (int)BeginnerMissionID.StudyAbroadRelease;
			break;

		case GuideMode.FriendEventRelease:
			{
				LdbFriendEvent	ldb_friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>(); 
				if( ldb_friend_event.IsOpen && (ldb_friend_event.EntryableLevel <= user.Level) && !GetGuideFlag(GuideMode.FriendEventRelease))
				{
					return true;
				}
			}
			break;
		case GuideMode.PenetrateEventTutorial:
		{
			LdbPenetrateEvent	penetrateEvent = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
			if( (penetrateEvent.HomeInfoInEventTerm( now ) || penetrateEvent.HomeInfoInBattleTerm( now ))					
			 &&	LdbPenetrateEvent.ShowPenetrateClubLevelAtHome <= user.Level 
			 && !GetGuideFlag(GuideMode.PenetrateEventTutorial))
			{
				return true;
			}
		}
		break;
		
		case GuideMode.CompetitionRelease:
			{
				LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
				if( GetGuideFlag(GuideMode.LeagueRelease) && 
				    !GetGuideFlag(GuideMode.CompetitionRelease) &&
				    ldb_event.IsActiveEvent(LdbEvent.Event_Type.Competition, false) &&
				    !ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition) )
				{
					return true;
				}
			}
			break;

		case GuideMode.ArenaRelease:
			{
				LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
				int entryable_lv = ldb_arena.EntryableLevel;
				if(entryable_lv <= user.Level && !GetGuideFlag(GuideMode.ArenaRelease))
				{
					return true;
				}
			}
			break;
		}

		//ミッション対象リリースモード以外は終了
		if(flag_index < 0)
			return false;
		// A mission-backed release is due while its guide flag is unset and the matching
		// mission_status entry is above 0.
		if( ! GetGuideFlag(mode)){
			if(user.mission_status[flag_index] > 0)
				return true;
		}
		return false;
	}

	//なんかあればリリースチュートリアル
	public bool CheckGameModeRelease()
	{
		// The || chain stops at the first true result, so tables for later modes are not read once
		// an earlier one is due.
		return (CheckGameModeRelease(GuideMode.CupRelease) ||
			CheckGameModeRelease(GuideMode.LeagueRelease) ||
			CheckGameModeRelease(GuideMode.RepresentRelease) ||
			CheckGameModeRelease(GuideMode.StudyAbroadRelease) ||
			CheckGameModeRelease(GuideMode.CompetitionRelease) ||
			CheckGameModeRelease(GuideMode.ArenaRelease)||
			CheckGameModeRelease(GuideMode.FriendEventRelease)||
			CheckGameModeRelease(GuideMode.PenetrateEventTutorial)
		   );
	}
}
