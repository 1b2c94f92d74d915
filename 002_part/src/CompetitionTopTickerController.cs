/*
 * Builds the ticker messages for the competition top screen and passes them to the announce base
 * class. A comeback-bonus message appears while bonus matches remain, and a fever message appears
 * when requested. Only when neither applies does it show today's leading team or teams. NGUI
 * colour tags wrap every message, and when there is no message the base class is not initialised
 * at all.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CompetitionTopTickerController : AnnounceManagerBase
{
	public void InitTicker( bool _set_fever_time_msg )
	{
		string l_message_logic_back = string.Empty;
		string l_message_fever_time = string.Empty;
		string l_message_today_rank = string.Empty;

		List<string> l_messages = new List<string>();

		LdbCompetition l_ld_competition = LDBManager.Instance.GetTable<LdbCompetition>();
		if( 0 < l_ld_competition.user_info.behind_bonus_match_num ) {
			l_message_logic_back  = string.Format( "[FFFF00]逆転ボーナス発生中！残り{0}試合！[-]",
				l_ld_competition.user_info.behind_bonus_match_num.ToString() );
			l_messages.Add( l_message_logic_back );
		}

		if( _set_fever_time_msg ) {
			l_message_fever_time  = string.Format( "[FFFF00]フィーバータイムボーナス発生中！[-]" );

			l_messages.Add( l_message_fever_time );
		}

		if( l_messages.Count == 0 ) {
			LdbCompetition.DAILY_CLAN_INFO l_clan_info = l_ld_competition.GetTodayClanInfoData( false );

			if( l_clan_info.clan_infos != null ) {
				LdbCompetition.TEAM_DATA l_team_data = l_ld_competition.GetTeamData( l_clan_info.clan_infos[0].team_id );
				string l_rank_one_team_name = string.Format( "{0}", l_team_data.name );
				int l_rank_one_team_point = l_clan_info.clan_infos[0].point;
				// Adds every team tied with the first, stopping at the first lower score. Points
				// 90, 90, 70 produce the names of the first two joined with "、".
				for( int i = 1; i < l_clan_info.clan_infos.Length; i++ ) {
					if( l_rank_one_team_point <= l_clan_info.clan_infos[i].point ) {
						l_rank_one_team_name += string.Format( "、{0}", l_ld_competition.GetTeamData( l_clan_info.clan_infos[i].team_id ).name );
					}
					else {
						break;
					}
				}

				l_message_today_rank  = string.Format( "[FFFF00]本日1位のチームは{0}！[-]",
					l_rank_one_team_name );

				l_messages.Add( l_message_today_rank );
			}
		}

		if( 0 < l_messages.Count ) {
			SetMessages( l_messages.ToArray() );
		}
	}

	private void SetMessages( string[] _messages )
	{
		this.announce_message = _messages;
		// announce_message is assigned before Init, so the base class starts with the new
		// messages.
		this.Init();
	}
}
