/*
 * Parses server JSON into the list of players available for rental and into the rental history,
 * and keeps the rental player the user has chosen. Both responses use objects keyed by two-digit
 * index strings, with each record's fields under fixed numeric keys. UpdateInfo must fill the list
 * before SearchByMngId or SetCurRentalPlayer can find anyone; until then lookups return the -1
 * placeholder record. The history response also sets the friend point amounts each history entry
 * is credited with.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class LdbRentalList : LDBTableBase
{
	/// <summary>
	/// レンタル選手	  00:player_mng_id 
	///				  01:player_name 02:team_name 03:level 04:keyman_skill_id 05:friendship_point 
	///				  06:user_id 07:player_id 08:friend_status 09:league_class 10~24:current 
	///				  25~39:bonus 40~44:skill 45:studied_parameter 46:studied_count 47:is_studying 48~49:skill_id_3 50:isBan
	///				  51:star_num
	/// </summary>
	public struct RentalPlayer
	{
		public long                 player_mng_id;        //プレーヤー管理ID
		public int                  player_id;            //プレーヤーID
		public int                  user_id;
		public string               name;
		public string               team_name;
		public int                  level;
		public string               keyman_skill_title;
		public int                  keyman_skill_id;
		public int                  friendship_point;
		/// <summary>
		/// UpdateInfo sets only Friend or No here, while the history response casts its status
		/// value directly.
		/// </summary>
		public LdbFriend.FriendStatus friend_status;
		public int                  league_class;
		public int                  keyman_skill_level;
		public int                  skill_id_1;
		public int                  skill_level_1;
		public int                  skill_id_2;
		public int                  skill_level_2;
		
		public int					skill_id_3;
		public int					skill_level_3;
		
		public int					skill_id_4;
		public int					skill_level_4;

		public LdbGame.PlayerParams current;
		public LdbGame.PlayerParams bonus;
		public int limit_break;
		/// <summary>
		/// Sized from key "45"; empty when the server sends the -1 placeholder.
		/// </summary>
		public LdbStudyAbroad.StudiedParam[] studied_param;
		
		public int studied_count;
		public int is_studying;
		
		public bool isBan;
		
		public int star_num;
	}
	
	/// <summary>
	/// レンタル履歴
	/// response_mode rental_history_list	Response01
	/// player_id 			int		プレーヤーID
	/// user_name 			string	ユーザー名
	/// level 				int		選手レベル
	/// get_friend_point	int		獲得フレンド値
	/// datetime 			string	最終獲得日時
	/// </summary>
	public struct RentalHistory
	{
		public int						user_id;
		public string					user_name;
		public int						player_id;
		public int						level;
		public int						get_friend_point;
		public string					datetime;
	    public int      			    league_class;
		public long						league_id;
		public int						emblem;
		public string					player_position;
		public LdbFriend.FriendStatus	friend_status;
		public bool 					isBan;
		public int 						star_num;
	}
	
	/// <summary>
	/// Null until the first response is parsed; a non-object response leaves an empty array
	/// instead.
	/// </summary>
	RentalPlayer[]	rental_players		= null;
	RentalHistory[] rental_history		= null;
	
	/// <summary>
	/// Holds a default record until SetCurRentalPlayer runs; a failed lookup stores the placeholder
	/// with -1 ids.
	/// </summary>
	RentalPlayer cur_rental_player;
	
	/// <summary>
	/// Points credited per history entry, set by ResponseRentalHistoryList: the first for friends
	/// (key "71"), the second for others (key "70").
	/// </summary>
	private int friend_point_friend;
	private int friend_point_not_friend;
	
	/// <summary>
	/// Set from key "74" by the history response; nothing in this class reads it.
	/// </summary>
	public int friend_point_times;
	
	public LdbRentalList()
	{
	}

	public RentalPlayer[] Rental_players { get { return rental_players; } }
	public RentalHistory[] Rental_history { get { return rental_history; } }

	public RentalPlayer Cur_rental_player { get { return cur_rental_player; }}
	
	public void UpdateInfo( JsonData j )
	{
		// Rebuilds the whole list on every call, one entry per member of the object. Required keys
		// are read without presence checks; only keys "51", "52" and "53" are tested first.
		if( j.IsObject ){
			int num = j.Count;
			rental_players = new RentalPlayer[num];
			for( int i=0; i<num; ++i ){
				// Records are found by zero-padded index: i = 3 gives "03", i = 12 gives "12".
				string count = string.Format("{0:D2}",i );
				rental_players[i].player_mng_id	= long.Parse(j[count]["00"].ToString()) ;
				rental_players[i].name			= j[count]["01"].ToString();
				rental_players[i].team_name		= j[count]["02"].ToString();
				rental_players[i].level			= (int)j[count]["03"];
				rental_players[i].keyman_skill_id	= (int)j[count]["04"];
				rental_players[i].friendship_point	= (int)j[count]["05"];
				rental_players[i].user_id			= (int)j[count]["06"];
				rental_players[i].player_id			= (int)j[count]["07"];
				int friend = (int)j[count]["08"];
				// Status value 3 maps to Friend; every other value maps to No.
				if( friend == 3 ) rental_players[i].friend_status = LdbFriend.FriendStatus.Friend;
				else rental_players[i].friend_status = LdbFriend.FriendStatus.No;
				rental_players[i].league_class = (int)j[count]["09"];
				rental_players[i].current.shoot = (int)j[count]["10"];
				rental_players[i].current.dribble = (int)j[count]["11"];
				rental_players[i].current.pass = (int)j[count]["12"];
				rental_players[i].current.tackle = (int)j[count]["13"];
				rental_players[i].current.passcut = (int)j[count]["14"];
				rental_players[i].current.saving = (int)j[count]["15"];
				rental_players[i].current.highball = (int)j[count]["16"];
				rental_players[i].current.pksave = (int)j[count]["17"];
				rental_players[i].current.feed = (int)j[count]["18"];
				rental_players[i].current.response = (int)j[count]["19"];
				rental_players[i].current.stamina = (int)j[count]["20"];
				rental_players[i].current.power = (int)j[count]["21"];
				rental_players[i].current.speed = (int)j[count]["22"];
				rental_players[i].current.offense = (int)j[count]["23"];
				rental_players[i].current.defence = (int)j[count]["24"];
				rental_players[i].bonus.shoot = (int)j[count]["25"];
				rental_players[i].bonus.dribble = (int)j[count]["26"];
				rental_players[i].bonus.pass = (int)j[count]["27"];
				rental_players[i].bonus.tackle = (int)j[count]["28"];
				rental_players[i].bonus.passcut = (int)j[count]["29"];
				rental_players[i].bonus.saving = (int)j[count]["30"];
				rental_players[i].bonus.highball = (int)j[count]["31"];
				rental_players[i].bonus.pksave = (int)j[count]["32"];
				rental_players[i].bonus.feed = (int)j[count]["33"];
				rental_players[i].bonus.response = (int)j[count]["34"];
				rental_players[i].bonus.stamina = (int)j[count]["35"];
				rental_players[i].bonus.power = (int)j[count]["36"];
				rental_players[i].bonus.speed = (int)j[count]["37"];
				rental_players[i].bonus.offense = (int)j[count]["38"];
				rental_players[i].bonus.defence = (int)j[count]["39"];
				rental_players[i].skill_id_1 = (int)j[count]["40"];
				rental_players[i].skill_level_1 = (int)j[count]["41"];
				rental_players[i].skill_id_2 = (int)j[count]["42"];
				rental_players[i].skill_level_2 = (int)j[count]["43"];
				rental_players[i].skill_id_3 = (int)j[count]["48"];
				rental_players[i].skill_level_3 = (int)j[count]["49"];
				
				// Missing skill 4 keys leave -1 in both fields; the later clamp keeps -1 because
				// it only replaces ids larger than the skill count.
				if( ( (IDictionary)j[count]).Contains("52") ){
					rental_players[i].skill_id_4 = (int)j[count]["52"];
				}else{
					rental_players[i].skill_id_4 = -1;
				}
				if( ( (IDictionary)j[count]).Contains("53") ){
					rental_players[i].skill_level_4 = (int)j[count]["53"];
				}else{
					rental_players[i].skill_level_4 = -1;
				}
				
				rental_players[i].limit_break = (int)j[count]["44"];
				rental_players[i].studied_count = (int)j[count]["46"];
				rental_players[i].is_studying = (int)j[count]["47"];
				
				// Key "45" holds the study abroad entries; their count comes from the object, but
				// a first entry whose "00" is -1 marks an empty list and sets the count to 0.
				int studied_num = !string.IsNullOrEmpty(j[count]["45"].ToString())? j[count]["45"].Count : 0;
				if( (int)j[count]["45"]["00"]["00"] == -1 ) studied_num = 0;
				
				rental_players[i].studied_param = new LdbStudyAbroad.StudiedParam[studied_num];
				
				for( int j1=0; j1 < studied_num; ++j1 ){
					string study_count = string.Format( "{0:D2}", j1 );
					rental_players[i].studied_param[j1].club_id = (int)j[count]["45"][study_count]["00"];	
					rental_players[i].studied_param[j1].bonus.shoot_bonus = (int)j[count]["45"][study_count]["01"]["00"];
					rental_players[i].studied_param[j1].bonus.dribble_bonus = (int)j[count]["45"][study_count]["01"]["01"];
					rental_players[i].studied_param[j1].bonus.pass_bonus = (int)j[count]["45"][study_count]["01"]["02"];
					rental_players[i].studied_param[j1].bonus.tackle_bonus = (int)j[count]["45"][study_count]["01"]["03"];
					rental_players[i].studied_param[j1].bonus.passcut_bonus = (int)j[count]["45"][study_count]["01"]["04"];
					rental_players[i].studied_param[j1].bonus.saving_bonus = (int)j[count]["45"][study_count]["01"]["05"];
					rental_players[i].studied_param[j1].bonus.highball_bonus = (int)j[count]["45"][study_count]["01"]["06"];
					rental_players[i].studied_param[j1].bonus.pk_save_bonus = (int)j[count]["45"][study_count]["01"]["07"];
					rental_players[i].studied_param[j1].bonus.feed_bonus = (int)j[count]["45"][study_count]["01"]["08"];
					rental_players[i].studied_param[j1].bonus.response_bonus = (int)j[count]["45"][study_count]["01"]["09"];
					rental_players[i].studied_param[j1].bonus.stamina_bonus = (int)j[count]["45"][study_count]["01"]["10"];
					rental_players[i].studied_param[j1].bonus.power_bonus = (int)j[count]["45"][study_count]["01"]["11"];
					rental_players[i].studied_param[j1].bonus.speed_bonus = (int)j[count]["45"][study_count]["01"]["12"];
					rental_players[i].studied_param[j1].bonus.offense_bonus = (int)j[count]["45"][study_count]["01"]["13"];
					rental_players[i].studied_param[j1].bonus.defence_bonus = (int)j[count]["45"][study_count]["01"]["14"];
					
					// Ability ids follow the same rule: a first value of -1 means none were
					// gained.
					int ability_num = !string.IsNullOrEmpty(j[count]["45"][study_count]["02"].ToString())? j[count]["45"][study_count]["02"].Count : 0;
					if( (int)j[count]["45"][study_count]["02"]["00"] == -1 ) ability_num = 0;
					rental_players[i].studied_param[j1].get_ability_id = new int[ability_num];
					
					for( int j2=0; j2 < ability_num; ++j2 ){
						string count2 = string.Format("{0:D2}", j2 );
						rental_players[i].studied_param[j1].get_ability_id[j2] = (int)j[count]["45"][study_count]["02"][count2];
					}
					
					rental_players[i].studied_param[j1].country_id = (int)j[count]["45"][study_count]["03"];
				}
				// Any nonzero value in key "50" marks the player as banned.
				rental_players[i].isBan = !((int)j[count]["50"] == 0);
				
				// Star count defaults to 0 when the record has no key "51".
				if( ( (IDictionary)j[count]).Contains("51") ){
					rental_players[i].star_num = (int)j[count]["51"];		
				}
				else{
					rental_players[i].star_num = 0;						
				}
				
				//不正なスキルIDを強制修正する対応
				int numSkill = LoadSkillMaster.Instance.skillMaster.SkillNum;
				if( rental_players[i].keyman_skill_id > numSkill )
					rental_players[i].keyman_skill_id = 0;
				if( rental_players[i].skill_id_1 > numSkill )
					rental_players[i].skill_id_1 = 0;
				if( rental_players[i].skill_id_2 > numSkill )
					rental_players[i].skill_id_2 = 0;
				if( rental_players[i].skill_id_3 > numSkill )
					rental_players[i].skill_id_3 = 0;
				if( rental_players[i].skill_id_4 > numSkill )
					rental_players[i].skill_id_4 = 0;
			}
		}else{
			// A non-object response empties the list.
			rental_players = new RentalPlayer[0];
		}
	}
	
	/// <summary>
	/// Returns the player id of the first record with this management id, or -1 when none matches
	/// or no list is loaded.
	/// </summary>
	public int GetPlyaerIdByMngId( long mng_id ){
		int player_id = -1;
		if( rental_players != null ){
			foreach( RentalPlayer r_player in rental_players ){
				if( r_player.player_mng_id == mng_id ){
					player_id = r_player.player_id;
					break;
				}
			}
		}
		return player_id;
	}
	
	public RentalPlayer SearchByMngId( long mng_id ){
		if( rental_players != null ){
			foreach( RentalPlayer r_player in rental_players ){
				if( r_player.player_mng_id == mng_id ){
					return r_player;
				}
			}
		}
		// Placeholder when nothing matches: all three ids are -1 and other fields keep their
		// defaults, so a player_mng_id of -1 signals not found.
		return new RentalPlayer{ player_mng_id = -1 , player_id = -1 , user_id = -1 };
	}
	
	public void ResponseRentalHistoryList( JsonData j ){
		// Friend point amounts and friend_point_times are stored before the history, since each
		// entry's credited points are chosen from them.
		if( j.IsObject ){
			
			//獲得フレンド値
			friend_point_friend = (int)j["71"];
			friend_point_not_friend = (int)j["70"];
			friend_point_times = (int)j["74"];
			
			//履歴を持たない場合、0を返却
			int res = (int)j["43"]["00"]["00"];
			// The first entry's first field is its user id; 0 or less means no history and leaves
			// an empty array.
			if( res > 0 ){
				int num = j["43"].Count;//履歴サイズ
				rental_history = new RentalHistory[num];
				
				for( int i=0; i<num; ++i ){
					// Same two-digit record keys as the rental list.
					string count = string.Format("{0:D2}",i );
					rental_history[i].user_id			= (int)j["43"][count]["00"];
					rental_history[i].user_name			= j["43"][count]["01"].ToString();
					rental_history[i].level				= (int)j["43"][count]["02"];
					rental_history[i].league_class		= (int)j["43"][count]["03"];
					rental_history[i].league_id			= long.Parse(j["43"][count]["04"].ToString());
					rental_history[i].emblem				= (int)j["43"][count]["05"];
					rental_history[i].player_id			= (int)j["43"][count]["06"];
					rental_history[i].player_position	= j["43"][count]["07"].ToString();
					// The status is cast straight from the integer, unlike the rental list, which
					// only recognises 3.
					rental_history[i].friend_status	= (LdbFriend.FriendStatus)((int)j["43"][count]["08"]);
					// A Friend entry is credited friend_point_friend, any other status
					// friend_point_not_friend.
					if( rental_history[i].friend_status == LdbFriend.FriendStatus.Friend ) 
						rental_history[i].get_friend_point = friend_point_friend;
					else
						rental_history[i].get_friend_point = friend_point_not_friend;
					rental_history[i].datetime			= j["43"][count]["09"].ToString();
					rental_history[i].isBan = !((int)j["43"][count]["10"] == 0);
					
					// Star count defaults to 0 without key "11".
					if( ((IDictionary)j["43"][count]).Contains("11") ){
						rental_history[i].star_num = (int)j["43"][count]["11"];
					}
					else{
						rental_history[i].star_num = 0;					
					}
				}
			}else{
				// No history gives an empty array, not null.
				rental_history = new RentalHistory[0];
			}
		}else{
			rental_history = new RentalHistory[0];
		}
	}
	
	//選んだレンタル選手をセットする
	public void SetCurRentalPlayer( long player_mng_id ){
		// -1 clears the selection with a fresh record whose three ids are -1, matching the
		// placeholder SearchByMngId returns.
		if( player_mng_id == -1 ){
			cur_rental_player = new RentalPlayer();
			cur_rental_player.user_id = -1;
			cur_rental_player.player_id = -1;
			cur_rental_player.player_mng_id = -1;
		}else{
			// An id not in the current list also stores the -1 placeholder.
			cur_rental_player = SearchByMngId( player_mng_id );
		}
	}
}
