/*
 * Turns a banner's jump_id and link parameters into the name of the sequence to open, or null when
 * the destination is locked, not running or not handled here. Before returning a name, it stores
 * the requested tab, area or mode in the matching table or static field, so the opened screen
 * starts in the right place. Checks use tutorial guide flags, event status, shop hours and the
 * user's level. MyPageBannerBase.OnClick handles POPUP and OPEN_URL itself and shows explanatory
 * popups for some null results.
 */
using UnityEngine;

public class MyPageBannerJumpTargets : MonoBehaviour
{
		/// <summary>
		/// Values match the jump_id of banner rows. 16 has no member and, like POPUP and OPEN_URL,
		/// gets null here.
		/// </summary>
		public enum JUMP_ID
		{
				CUP = 1,
				GACHA = 2,
				CODE_INPUT = 3,
				WORLD_TOUR = 4,
				LEAGUE = 5,
				COLLCT_NOTICE = 6,
				RAID_NOTICE = 7,
				POPUP = 8,
				ITEM_SHOP = 9,
				MEDAL_SHOP = 10,
				DAIHYO = 11,
				OPEN_URL = 12,
				GB_SHOP = 13,
				STUDY_ABROAD = 14,
				MISSION = 15,
				COMPETITION = 17,
				RANK_IN = 18,
				GOAL_RUSH = 19,
				CROWN_MATCH = 20,
				ARENA = 21,
				ONE = 22,
		}

		public static string GetJumpTarget(int jump_id, int link_param_1,int link_param2)
		{
			LdbTutorial tutorialTable = LDBManager.Instance.GetTable<LdbTutorial>();
			LdbEvent eventTable = LDBManager.Instance.GetTable<LdbEvent>();

			switch(jump_id)
			{
						case (int)JUMP_ID.CUP:
						// Before cup release, the empty branch falls through to break and the
						// method returns null.
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.CupRelease))
						{
						}
						else
						{
							//引数がついていればステージセレクトまで持っていく
							if(link_param_1 != -1)
							{
								// A link_param_1 other than -1 names a cup. Its area goes into
								// LdbGame.area_id and the stage select opens; an area id of -1
								// falls back to the area select.
								int areaID = -1;
								LdbMyPage table = LDBManager.Instance.GetTable<LdbMyPage> ();
								areaID = table.GetCupArea(link_param_1).cup_id;
								if(areaID != -1)
								{
									LdbGame gameTable = LDBManager.Instance.GetTable<LdbGame>();
									gameTable.area_id = areaID;
									return "ui_cup_stage_select";
								}
							}
							return "ui_cup_area_select";
						}
						break;
						//ガチャへ
						case (int)JUMP_ID.GACHA:
						// A link_param_1 other than -1 is cast to the gacha tab to open.
						if(link_param_1 != -1)
						{
							LdbGacha gachaTable = LDBManager.Instance.GetTable<LdbGacha>();
							gachaTable.SetGachaTab((LdbGacha.TabType)link_param_1);
						}
						return "ui_gacha";
						//招待コード入力へ
						case (int)JUMP_ID.CODE_INPUT:
						return "ui_invitation_viewcode";
						// ワールドツアーへ
						case (int)JUMP_ID.WORLD_TOUR:
						return "ui_worldtour_area_select2";
						//リーグへ
						case (int)JUMP_ID.LEAGUE:
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.LeagueRelease))
						{
						}
						else
						{
							// The league screen reads its opening tab from a static field, so the
							// field is set before returning.
							ui_league_top2.currentTab = ui_league_top2.TabType.League;
							return "ui_league_top2";
						}
						break;

						//コレクトイベント
						case (int)JUMP_ID.COLLCT_NOTICE:
						// The collection and raid screens open only while their events are not
						// finished.
						if (!LDBManager.Instance.GetTable<LdbEvent> ().IsEventFinished (LdbEvent.Event_Type.Collection)) {
							return "ui_item_collect_event_top";
						}
						break;
						//レイドバトル
						case (int)JUMP_ID.RAID_NOTICE:
						if (!LDBManager.Instance.GetTable<LdbEvent> ().IsEventFinished (LdbEvent.Event_Type.Raid)) {
							return "ui_event_raid_boss_top_pre";
						}
						break;
						case (int)JUMP_ID.ITEM_SHOP:
						// Shop banners open only inside shop hours; link_param_1, unless it is -1,
						// picks the tab.
						if (LDBManager.Instance.GetTable<LdbItemShop> ().IsShopTimeOk ()) {
							if(link_param_1 != -1)
							{
								LdbItemShop sheetShopTable = LDBManager.Instance.GetTable<LdbItemShop>();
								sheetShopTable.SetShopOpenTab(link_param_1);
							}
							return "ui_item_shop";
						}
						break;
						case (int)JUMP_ID.MEDAL_SHOP:
						if (LDBManager.Instance.GetTable<LdbMedalShop> ().IsShopTimeOK ()) {
							if(link_param_1 != -1)
							{
								LdbMedalShop sheetShopTable = LDBManager.Instance.GetTable<LdbMedalShop>();
								sheetShopTable.SetShopOpenTab(link_param_1);
							}
							return "ui_medal_shop";
						}
						break;
						case (int)JUMP_ID.DAIHYO:
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.RepresentRelease))
						{
						}
						else
						{
							// The representative screen needs both the guide release and an
							// unfinished event.
							if (!LDBManager.Instance.GetTable<LdbEvent> ().IsEventFinished (LdbEvent.Event_Type.Daihyo)) {
								return "ui_represent_top";
							}
						}
						break;
						case (int)JUMP_ID.GB_SHOP:
						return "ui_shop_GB";

						case (int)JUMP_ID.STUDY_ABROAD:
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.StudyAbroadRelease))
						{
						}
						else
						{
							return "ui_study_abroad_top";
						}
						break;
						//ミッション
						case (int)JUMP_ID.MISSION:
						if(link_param_1 != -1)
						{
							LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
							// link_param_1, unless it is -1, picks the mission tab to open.
							mission.open_tab = link_param_1;
						}
						return "ui_mission";
						//リーグ（対抗戦）
						case (int)JUMP_ID.COMPETITION:
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.CompetitionRelease))
						{
								// ガイド解除前 ただのポップアップ表示
						}
						else
						{
							//開催していない時はいける
							if (!LDBManager.Instance.GetTable<LdbEvent> ().IsEventFinished (LdbEvent.Event_Type.Competition)) {
								ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
								return "ui_league_top2";
							}
						}
						break;
						//タイムアタック
						case (int)JUMP_ID.RANK_IN:
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.CupRelease))
						{
						}
						else
						{
							// Ranking banners need cup release and a current ranking term for
							// their event type. The static mode selects which ranking the shared
							// screen shows.
							if(eventTable.RankinTermInfo.GetInfo(LdbEvent.Event_Type.TimeAttack) != null)
							{		
								ui_event_ranking.mode = ui_event_ranking.Mode.TimeAttack;
								return "ui_event_ranking";
							}
						}
						break;
						//ゴールラッシュ
						case (int)JUMP_ID.GOAL_RUSH:
						if(!tutorialTable.GetGuideFlag(LdbTutorial.GuideMode.CupRelease))
						{
						}
						else
						{
							if(eventTable.RankinTermInfo.GetInfo(LdbEvent.Event_Type.GoalRush) != null)
							{
								ui_event_ranking.mode = ui_event_ranking.Mode.GoalRush;
								return "ui_event_ranking";
							}
						}
						break;
						//クラウンマッチ
						case (int)JUMP_ID.CROWN_MATCH:
						LdbEvent.EventInfo eventInfo = eventTable.SearchEvent (LdbEvent.Event_Type.CrownMatch);
						// The searched event must actually be of the CrownMatch type and must not
						// be finished.
						if (eventInfo.type == LdbEvent.Event_Type.CrownMatch &&
					    		!eventTable.IsEventFinished (LdbEvent.Event_Type.CrownMatch)) {
								return "ui_crownmatch_top";
						}
						break;
						//アリーナ
						case (int)JUMP_ID.ARENA:
						{
								LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
								LdbArena arenaTable = LDBManager.Instance.GetTable<LdbArena>();
								// The arena opens at or above the entry level and only while the
								// arena is open.
								if(userTable.Level >= arenaTable.EntryableLevel && arenaTable.IsArenaOpen) {
										return "ui_arena_top";
								}
						}
						break;
						case (int)JUMP_ID.ONE:
						return "ui_IKB_baikyaku";
			}
	
			// Reached by every break and by any id without a case.
			return null;
	}
}
