/*
 * Fills in the results header for the user's own team. It looks up the team, clears the banner
 * root, and returns early when the team id is -1. Otherwise it sets the title and team name, then
 * finds the team in the total standings to show its placing sprite and points. Finally it adds a
 * ranking banner prefab built from the user's login, profile, competition stats and the current
 * deck's keyman player, passing _on_tap_myteam_banner through.
 */
using UnityEngine;
using System;

public class CompetitionTopResultManager : MonoBehaviour {

	public UILabel		result_title_label;
	public UILabel		team_name_label;
	public UILabel		team_total_point_label;
	public GameObject[]	team_rank_sprites;
	public GameObject	my_team_banner_root;

	public void Init( Action _on_tap_myteam_banner ){

		LDBManager l_ldb_manager = LDBManager.Instance;
		LdbCompetition l_ldbCompetition = l_ldb_manager.GetTable<LdbCompetition>();

		//自分のチームのデータを出す
		LdbCompetition.TEAM_DATA team_data = l_ldbCompetition.GetTeamData( l_ldbCompetition.user_info.team_id );

		//自分のチームバナーのルートのクリア
		UI_PDP_Utils.DeleteAllChildren( this.my_team_banner_root, true );

		//自分のチームがない
		if( team_data.id == -1 )return;

		//見出し
		this.result_title_label.text = string.Format( "{0}結果発表！", l_ldbCompetition.event_data.name );

		this.team_name_label.text = string.Format( "{0}",team_data.name );

		//累計スコア情報
		//自分のチームがいくつ目か
		LdbCompetition.DAILY_CLAN_INFO total_clan_info = l_ldbCompetition.GetTotalClanInfoData();
		LdbCompetition.DAILY_CLAN_INFO.CLAN_INFO my_team_clan_info = null;

		// Sentinel for "not found"; the rank sprites are only set when the team was found.
		int my_team_rank_ = 8;

		// The rank is the list position plus one, so tied points are not merged here. The third
		// entry gives rank 3.
		for( int i = 0; i < total_clan_info.clan_infos.Length; i++ )
		{
			if( total_clan_info.clan_infos[i].team_id == team_data.id )
			{
				my_team_rank_ = i + 1;
				my_team_clan_info = total_clan_info.clan_infos[i];
				break;
			}
		}


		//順位を反映
		if( my_team_clan_info != null )
		{
			// Only the sprite at index rank - 1 is shown. A rank beyond the array length hides
			// every sprite.
			for( int j = 0; j < this.team_rank_sprites.Length; j++ )
			{
				this.team_rank_sprites[j].SetActive( my_team_rank_ == j+1 );
			}
		}

		//獲得ポイントを反映
		if( my_team_clan_info != null ){
			// A point value of 1234 displays as "1234pt".
			this.team_total_point_label.text = string.Format( "{0}pt",my_team_clan_info.point.ToString() );
		}

		LdbLogin l_ldb_login = l_ldb_manager.GetTable<LdbLogin>();
		LdbUser l_ldb_user = l_ldb_manager.GetTable<LdbUser>();
		LdbMyPlayer l_ldb_my_player = l_ldb_manager.GetTable<LdbMyPlayer>();
		LdbDeck l_ldb_deck = l_ldb_manager.GetTable<LdbDeck>();

		// The banner shows the keyman of the current deck, looked up by its management id.
		LdbDeck.Deck l_current_deck = l_ldb_deck.GetCurDeck();
		long l_current_keyman_player_mng_id = l_current_deck.keyman_player_mng_id;


		GameObject go_banner = NGUITools.AddChild (this.my_team_banner_root,Resources.Load("Prefabs/UI_Parts/League/Competition/CompetitionRankingBanner") as GameObject) as GameObject;
		LdbMyPlayer.MyPlayer l_ldb_player_data = l_ldb_my_player.GetPlayerByMngId(l_current_keyman_player_mng_id);
		go_banner.GetComponent<CompetitionRankingBanner>().Init(
			l_ldb_login.User_id,
			l_ldb_user.Team_name,
			l_ldbCompetition.user_info.team_id,
			l_ldbCompetition.user_info.point.value,
			l_ldbCompetition.user_info.win.value,
			l_ldb_player_data.player_id,
			l_current_keyman_player_mng_id,
			l_ldb_user.Emblem,
			l_ldbCompetition.user_info.rank_in_team.value,
			false,
			l_ldb_user.Star,
			false,
			_on_tap_myteam_banner,
			l_ldb_player_data.level,
			l_ldb_player_data.bonus.offense
		);
	}


}
