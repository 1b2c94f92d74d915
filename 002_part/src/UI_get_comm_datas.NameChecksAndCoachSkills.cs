/*
 * Answers questions about the current deck through static helpers: whether a name already appears
 * among the starters or on the bench, which member takes the keyman or set-piece role, and which
 * coach and team colour skills the head coach holds. Player values are read by management id and
 * PLAYER_DATA_INDEX through get_player_data, get_my_player_data and the rental lookups. Skill ids
 * read that way are resolved through UI_headcoach_skill_datas or UI_teamcolor_skill_datas.
 * Head-coach wrappers fetch the id with GetHeadCoachId and delegate to per-player versions. The
 * keyman choice ranks players with SortPlayersOrder by two E_PLAYER_ORDER values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_get_comm_datas : MonoBehaviour
{
	private static List<long> pl_cmp_list = new List<long>();

	/// <summary>
	/// Pairs each base stat with its _BONUS entry: thirteen stats, twenty-six entries.
	/// </summary>
	private static PLAYER_DATA_INDEX[] parameters_for_total = new PLAYER_DATA_INDEX[]
	{
		PLAYER_DATA_INDEX.SHOOT,
		PLAYER_DATA_INDEX.SHOOT_BONUS,
		PLAYER_DATA_INDEX.DRIBBLE,
		PLAYER_DATA_INDEX.DRIBBLE_BONUS,
		PLAYER_DATA_INDEX.PASS,
		PLAYER_DATA_INDEX.PASS_BONUS,
		PLAYER_DATA_INDEX.TACKLE,
		PLAYER_DATA_INDEX.TACKLE_BONUS,
		PLAYER_DATA_INDEX.PASSCUT,
		PLAYER_DATA_INDEX.PASSCUT_BONUS,
		PLAYER_DATA_INDEX.SAVING,
		PLAYER_DATA_INDEX.SAVING_BONUS,
		PLAYER_DATA_INDEX.PK_SAVE,
		PLAYER_DATA_INDEX.PK_SAVE_BONUS,
		PLAYER_DATA_INDEX.FEED,
		PLAYER_DATA_INDEX.FEED_BONUS,
		PLAYER_DATA_INDEX.HIGH_BALL,
		PLAYER_DATA_INDEX.HIGH_BALL_BONUS,
		PLAYER_DATA_INDEX.RESPONSE,
		PLAYER_DATA_INDEX.RESPONSE_BONUS,
		PLAYER_DATA_INDEX.STAMINA,
		PLAYER_DATA_INDEX.STAMINA_BONUS,
		PLAYER_DATA_INDEX.POWER,
		PLAYER_DATA_INDEX.POWER_BONUS,
		PLAYER_DATA_INDEX.SPEED,
		PLAYER_DATA_INDEX.SPEED_BONUS,
	};

	private static LdbMyPlayer ldb_my_player = null;

	public enum E_MATCH_TYPE
	{
		WT,
		CUP,
		LEAGUE,
		MAX,
	};

	/// <summary>
	/// PlayerListComparer switches on these values. MAX has no case there, so sorting with it
	/// leaves every pair equal.
	/// </summary>
	public enum E_PLAYER_ORDER
	{
		GET,
		TYPE,
		POSITION,
		LEVEL_HIGH,
		LEVEL_LOW,
		RARITY_HIGH,
		RARITY_LOW,
		PARAM_TOTAL_HIGH,
		COST_HIGH,
		COST_LOW,
		MAX,
	};

	public enum E_PLAYER_TYPE
	{
		POWER	 = 0,
		SPEED	 = 1,			
		TECHNIQUE = 2,
	};

	public enum E_DEFENCE_ATTRIBUTE
	{
		POWER	 = 0,			
		SPEED	 = 1,			
		TECHNIQUE = 2,
		MAX,
	};

	/// <summary>
	/// Members have implicit values, so inserting one shifts the number of every member after it.
	/// </summary>
	public enum PLAYER_DATA_INDEX
	{
		ID,
		NAME,
		NAME_L	 ,
		TEAM_NAME,
		TYPE,
		COST,
		TITLE,
		POSITION,
		OFFENCE ,
		OFFENCE_BONUS,
		OFFENCE_TOTAL,		
		DEFENCE,
		DEFENCE_BONUS,
		DEFENCE_TOTAL,		
		SHOOT,
		SHOOT_BONUS,
		DRIBBLE,
		DRIBBLE_BONUS,
		PASS,
		PASS_BONUS,
		PASSCUT,
		PASSCUT_BONUS,
		SAVING,
		SAVING_BONUS,
		PK_SAVE,
		PK_SAVE_BONUS,
		FEED,
		FEED_BONUS,
		HIGH_BALL,
		HIGH_BALL_BONUS,
		RESPONSE,
		RESPONSE_BONUS,
		TACKLE,
		TACKLE_BONUS,
		POWER,
		POWER_BONUS,
		SPEED,
		SPEED_BONUS,
		STAMINA,
		STAMINA_BONUS,
		STAMINA_MAX,
		LEVEL,
		LEVEL_MAX,
		RARITY,
		FAVORITE_LOCKED,
		SKILL_KEYMAN,
		SKILL_KEYMAN_LV,
		SKILL_01,
		SKILL_01_LV,
		SKILL_02,
		SKILL_02_LV,
		SKILL_03,
		SKILL_03_LV,
		SKILL_04,
		SKILL_04_LV,
		PARAM_TOTAL,
		PARAM_BONUS,
		LIMIT_BRAKE_COUNT,
		NATIONALITY,
		SKIN_COLOR,
		HAIR_ID,
		HAIR_COLOR,
		MASTER_ID,
		GET_ORDER,
		STUDIED_COUNT,
		COACH_SKILL,		
		TEAM_COLOR_SKILL_01,	
		TEAM_COLOR_SKILL_01_LV,	
		TEAM_COLOR_SKILL_01_TYPE,
		TEAM_COLOR_SKILL_02,	
		TEAM_COLOR_SKILL_02_LV,
		TEAM_COLOR_SKILL_02_TYPE,
		TEAM_COLOR_SKILL_03,	
		TEAM_COLOR_SKILL_03_LV,
		TEAM_COLOR_SKILL_03_TYPE,
		COST_UP,				
		COST_UP_BONUS,    
		COST_UP_TOTAL   ,
	};

	public enum PLAYER_PARAM_INDEX
	{
		TOTAL,
	};

	public struct get_my_player_data_result	
	{
		public object result;
		public int master_id;
	};

	public struct s_player_param
	{
		public int total;
		public s_player_param( int _total)
		{
			total = _total;
		}
	};

	public enum E_PLAYER_POSITION
	{
		FW	= 3,
		MF	= 2,
		DF	= 1,
		GK	= 0,
		CO	= 4,
		SP	= 5,
		HCO	= 6,
		SCO	= 7,
		EQ	= 8,
		ALL	= 9,
	};
	
	/// <summary>
	/// Looks up each starting id first as an own player, then as a rental, then as a friend-event
	/// rental. It returns true on the first NAME_L that PlayerMasterManager.IsNameSame matches with
	/// _player_name. A negative deck index returns false without reading the deck table.
	/// </summary>
	public static bool IsSameNameInStamen( string _player_name )
	{
		bool result = false;
		int index = UI_get_comm_datas.GetMyDeckIndex();
		
		if( 0 <= index )
		{
			LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
			// Unlike the bench scan, these ids are not filtered by sign before the lookups.
			long[] pl_ids = ldb_deck.decks[index].player_mng_id;

			foreach(long id in pl_ids)
			{
				string name = UI_get_comm_datas.get_my_player_data
					(id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;

				if(name == null)
				{
					name = UI_get_comm_datas.get_rental_player_data
						(id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;
				}

				if(name == null)
				{
					name = UI_get_comm_datas.get_friend_event_rental_player_data
						(id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;
				}

				if(name != null)
				{
					if(PlayerMasterManager.IsNameSame(name,_player_name))
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}
	
	public static bool IsSameNameInBench( long _ply_mng_id )
	{
		string name = UI_get_comm_datas.get_my_player_data
			(_ply_mng_id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;
		// The name is null when the id does not resolve as an own player, and it is passed on
		// unchanged to the string overload.
		return UI_get_comm_datas.IsSameNameInBench( name );
	}
	
	/// <summary>
	/// Checks the bench of the current deck. Only ids above 0 are looked up, and only as own
	/// players, with no rental fallback.
	/// </summary>
	public static bool IsSameNameInBench( string _player_name )
	{
		bool result = false;
		int index = UI_get_comm_datas.GetMyDeckIndex();
		
		if( 0 <= index )
		{
			LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
			BenchInfo bench_info = ldb_deck.decks[index].bench_info;
			
			long[] pl_ids = bench_info.player_mng_ids ;

			foreach(long id in pl_ids)
			{
				if(0 < id)
				{
					string name = UI_get_comm_datas.get_my_player_data
						(id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;
					
					
					if(name != null)
					{
						if(PlayerMasterManager.IsNameSame(name,_player_name))
						{
							result = true;
							break;
						}
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// For a rental id, resolves the name from the rental table and then from the friend-event
	/// rental table. It returns false without scanning the bench when neither lookup has the id.
	/// </summary>
	public static bool IsSameNameInBench_R( long _ply_mng_id )
	{
		string name = UI_get_comm_datas.get_rental_player_data
			(_ply_mng_id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;

		if(name == null)
		{
			name = UI_get_comm_datas.get_friend_event_rental_player_data
				(_ply_mng_id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;
		}

		return (name != null) ? UI_get_comm_datas.IsSameNameInBench( name ) : false;
	}
	
	/// <summary>
	/// Same two-step name lookup as IsSameNameInBench_R, but the name is checked against the
	/// starters.
	/// </summary>
	public static bool IsSameNameInStamen_R( long _ply_mng_id )
	{
		string name = UI_get_comm_datas.get_rental_player_data
			(_ply_mng_id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;

		if(name == null)
		{
			name = UI_get_comm_datas.get_friend_event_rental_player_data
				(_ply_mng_id,UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false) as string;
		}

		return (name != null) ? UI_get_comm_datas.IsSameNameInStamen( name ) : false;
	}
	
	/// <summary>
	/// Compares the NAME_L values that get_player_data returns for the two ids.
	/// </summary>
	public static bool IsSameName( long _ply_mng_id_A , long _ply_mng_id_B )
	{
		string name_A = UI_get_comm_datas.get_player_data
			(_ply_mng_id_A, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false, false) as string;
		string name_B = UI_get_comm_datas.get_player_data
			(_ply_mng_id_B, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME_L, false, false) as string;
		
		return PlayerMasterManager.IsNameSame( name_A, name_B );
	}
	
	/// <summary>
	/// Picks one id by adding up, for each own player in ids, its positions in the two arrays
	/// SortPlayersOrder returns for RARITY_HIGH and PARAM_TOTAL_HIGH. The lowest sum wins, and ids
	/// that are not own players are ignored. At least one own player is required; otherwise
	/// point_list is empty and point_list[0] throws.
	/// </summary>
	private static long SearchKeyMan( long[] ids )
	{
		//選択済みメンバの数を取得
		int num = 0;
		for( int i = 0; i < ids.Length; ++i )
		{
			if(IsMyPlayer(ids[i]))
			{
				num++;
			}
		}
		
		//選択済メンバ、および各ポイントを保存する配列を作成
		long[] short_ids = new long[num];
		long[] players_order= new long[num];
		Dictionary<long, int> point_dic = new Dictionary<long, int>();
		
		
		int index = 0 ;
		
		//各メンバのポイントを初期化(おおもとは0)
		for( int i = 0; i < ids.Length; ++i )
		{
			if(IsMyPlayer(ids[i]))
			{
				short_ids[index] = players_order[index] = ids[i];
				
				point_dic[ids[i]] = 0;
				
				index++;
			}
		}
		
		//メンバをレア度順にソート
		short_ids	= SortPlayersOrder(short_ids, E_PLAYER_ORDER.RARITY_HIGH);
		
		//ポイントをセット
		for( int i = 0; i < short_ids.Length; ++i )
		{
			// Each player's position in the returned array is added to its points, so a player
			// placed earlier earns fewer points.
			point_dic[short_ids[i]] = point_dic[short_ids[i]] + i;
		}
		
		//メンバのパラメータ順にソート
		players_order= SortPlayersOrder(short_ids, E_PLAYER_ORDER.PARAM_TOTAL_HIGH);
		
		//ポイントをセット
		for( int i = 0; i < players_order.Length; ++i )
		{
			// Example: the rarity array X,Y,Z gives 0,1,2 and the parameter array Z,X,Y gives Z 0,
			// X 1, Y 2. The totals are X 1, Y 3 and Z 2, so X is chosen.
			point_dic[players_order[i]] = point_dic[players_order[i]] + i;
		}
		
		
		//キーマンを出す
		List<KeyValuePair<long,int>> point_list = new List<KeyValuePair<long, int>>(point_dic);
		
		// Sorts descending by points, then Reverse makes the list ascending so index 0 holds the
		// lowest total. List.Sort is not stable, so this code does not fix which of several tied
		// ids ends up first.
		point_list.Sort((kvp1,kvp2) => kvp2.Value - kvp1.Value);
		
		point_list.Reverse();
		
		return point_list[0].Key;
	}
	
	public enum E_ROLL
	{
		KEYMAN,
		CK,
		FK,
		PK,
	};
	
	/// <summary>
	/// Returns the management id that takes _roll in _deck, or -1 for a value outside the four
	/// E_ROLL members.
	/// </summary>
	public static long ReSetRoll(LdbDeck.Deck _deck, E_ROLL _roll )
	{
		long result = -1;
		
		switch( _roll )
		{
		case E_ROLL.KEYMAN:			
			// Holds boxed longs. ToArray(typeof(long)) below turns them back into a long[] for
			// SearchKeyMan.
			ArrayList keymans = new ArrayList();
			for(int i = 0; i < _deck.player_mng_id.Length; i++)
			{
				if(IsMyPlayer(_deck.player_mng_id[i]))
				{
					if(IsMyPlayerHasKeymanSkill(_deck.player_mng_id[i]))
					{
						keymans.Add(_deck.player_mng_id[i]);
					}
				}
			}
			
			// With no keyman-skill holder, all own players in the deck are ranked; with several
			// holders, only those are ranked.
			if ( keymans.Count == 0)
			{
				result = SearchKeyMan( _deck.player_mng_id );
			}
			else if ( keymans.Count == 1 )
			{	//1つなのでそのまま
				result = (long)keymans[0];
			}
			else
			{
				result = SearchKeyMan( (long[])keymans.ToArray(typeof(long)) );
			}
			break;
		case E_ROLL.CK:
		case E_ROLL.FK:
		case E_ROLL.PK:
			// Takes slot 8 if it holds an own player and slot 9 otherwise, so player_mng_id needs
			// at least ten entries. CK, FK and PK all get the same pick.
			result = !IsMyPlayer(_deck.player_mng_id[8]) ? _deck.player_mng_id[9] : _deck.player_mng_id[8] ;
			break;
		}
		
		return result;
	}
	
	/// <summary>
	/// Builds a display name from LdbUser.StrongHoldName[stronghold_num] plus an administrative
	/// suffix. The index must be in range for that array.
	/// </summary>
	public	static string StrongHoldWithAdminDivisions( int stronghold_num )
	{
		if		( stronghold_num == 25 || stronghold_num == 26 )	//大阪府と京都府
		{
			return LdbUser.StrongHoldName[stronghold_num] + "府";
		}
		else if	( stronghold_num == 0 )								//北海道
		{
			return LdbUser.StrongHoldName[stronghold_num];
		}
		else if	( stronghold_num == 12 )							//東京都
		{
			return LdbUser.StrongHoldName[stronghold_num] + "都";
		}
		else											//それ以外
		{
			return LdbUser.StrongHoldName[stronghold_num] + "県";
		}
	}
	
	/// <summary>
	/// Orders pairs by Key ascending and ignores the float Value, so pairs with equal keys compare
	/// as equal. It matches the Comparison signature that List.Sort accepts.
	/// </summary>
	public static int CompareKeyValuePair( KeyValuePair<int,float> x, KeyValuePair<int,float> y )
	{
		if 	( x.Key > y.Key )
			return	1;
		else if	( x.Key < y.Key )
			return -1;
		else
			return 0;
	}
	
	/// <summary>
	/// True when the current deck's headcoach_mng_id is above 0.
	/// </summary>
	public static bool IsHeadCoachSet()
	{
		bool result = false;
		LdbDeck deck_holder = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck deck = deck_holder.GetCurDeck();
		if( 0 < deck.headcoach_mng_id )
		{
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// Delegates to IsMyHeadCoachHasKeymanSkill, so a head coach id of 0 or less gives false.
	/// </summary>
	public static bool IsHeadCoachHasCoachSkill()
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return IsMyHeadCoachHasKeymanSkill( headcoach_mng_id );
	}
	
	public static bool IsMyHeadCoachHasKeymanSkill( long _player_mng_id )
	{
		// Ids of 0 or less return false before any lookup. Otherwise the result is true when
		// COACH_SKILL converts to an id above 0.
		if ( _player_mng_id <= 0 ) return false;
	
		bool result = false;
		int skill_id;
		skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COACH_SKILL, false, false ) );
		result = ( 0 < skill_id );
		return result;
	}
	
	public static string GetCoachSkillName( )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPLayerCoachSkillName( headcoach_mng_id );
	}
	
	/// <summary>
	/// Returns string.Empty when the player has no coach skill. The guard lets id 0 through, unlike
	/// IsMyHeadCoachHasKeymanSkill, so id 0 is still looked up.
	/// </summary>
	public static string GetMyPLayerCoachSkillName( long _player_mng_id )
	{
		string coachskill_name = string.Empty;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id;
			skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COACH_SKILL, false, false ) );
			
			if( 0 < skill_id )
			{
				coachskill_name = UI_headcoach_skill_datas.get_skill_data( skill_id, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
			}
		}
		
		return coachskill_name;
	}
	
	public static string GetCoachSkillText( )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPlayerCoachSkillText( headcoach_mng_id );
	}
	
	public static string GetMyPlayerCoachSkillText( long _player_mng_id )
	{
		string coachskill_data = string.Empty;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id;
			skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COACH_SKILL, false, false ) );
			
			if( 0 < skill_id )	//コーチスキル持ちだったら効果テキストを返す
			{
				coachskill_data = UI_headcoach_skill_datas.get_skill_data( skill_id, UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
			}
		}
		
		return coachskill_data;
	}
	
	public static int GetCoachSkillIconId( )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPlayerCoachSkillIconId( headcoach_mng_id );
	}
	
	public static int GetMyPlayerCoachSkillIconId( long _player_mng_id )
	{
		int icon_id = 0;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id;
			skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COACH_SKILL, false, false ) );
			
			if( 0 < skill_id )
			{
				// The (int) cast unboxes, so ICON_ID must be stored as a boxed int. Without a
				// skill the result stays 0.
				icon_id = (int)UI_headcoach_skill_datas.get_skill_data( skill_id, UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID );
			}
		}
		
		return icon_id;
	}
	
	public static string GetTeamColorSkillName( int index )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPLayerTeamColorSkillName( headcoach_mng_id, index);
	}
	
	/// <summary>
	/// Index 0, 1 and 2 select TEAM_COLOR_SKILL_01 to _03. Any other index leaves skill_id at -1
	/// and returns string.Empty.
	/// </summary>
	public static string GetMyPLayerTeamColorSkillName( long _player_mng_id, int index )
	{
		string coachskill_name = string.Empty;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id = -1;
			switch(index){
			case 0:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01, false, false ) );
				break;
			case 1:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02, false, false ) );
				break;
			case 2:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03, false, false ) );
				break;
			}
			
			if( 0 < skill_id )
			{
				coachskill_name = UI_teamcolor_skill_datas.get_skill_data( skill_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
			}
		}
		
		return coachskill_name;
	}
	
	public static string GetTeamColorSkillText( int index )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPlayerTeamColorSkillText( headcoach_mng_id, index );
	}
	
	/// <summary>
	/// Same index mapping as GetMyPLayerTeamColorSkillName, but returns the skill's EFFECT text.
	/// </summary>
	public static string GetMyPlayerTeamColorSkillText( long _player_mng_id, int index )
	{
		string teamcolor_skill = string.Empty;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id = -1;
			switch(index){
			case 0:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01, false, false ) );
				break;
			case 1:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02, false, false ) );
				break;
			case 2:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03, false, false ) );
				break;
			}
			if( 0 < skill_id )	//ユニットカラースキル持ちだったら効果テキストを返す
			{
				teamcolor_skill = UI_teamcolor_skill_datas.get_skill_data( skill_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
			}
		}
		
		return teamcolor_skill;
	}
	
	public static bool HasTeamColorSkill( int index )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return HasMyPlayerTeamColorSkill( headcoach_mng_id, index );
	}
	
	/// <summary>
	/// True only when the selected slot's skill id is above 0. Ids below 0 and indexes outside 0 to
	/// 2 give false.
	/// </summary>
	public static bool HasMyPlayerTeamColorSkill( long _player_mng_id, int index )
	{
		bool hasTeamColorSkill = false;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id = -1;
			switch(index){
			case 0:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01, false, false ) );
				break;
			case 1:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02, false, false ) );
				break;
			case 2:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03, false, false ) );
				break;
			}
			if( 0 < skill_id )
			{
				hasTeamColorSkill = true;
			}
		}
		
		return hasTeamColorSkill;
	}
	
	public static int GetTeamColorSkillIconId( int index )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPlayerTeamColorSkillIconId( headcoach_mng_id, index );
	}
	
	/// <summary>
	/// Returns 0 for no skill, a negative id or an index outside 0 to 2, and otherwise the unboxed
	/// ICON_ID.
	/// </summary>
	public static int GetMyPlayerTeamColorSkillIconId( long _player_mng_id, int index )
	{
		int icon_id = 0;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id = -1;
			switch(index){
			case 0:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01, false, false ) );
				break;
			case 1:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02, false, false ) );
				break;
			case 2:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03, false, false ) );
				break;
			}
			if( 0 < skill_id )
			{
				icon_id = (int)UI_teamcolor_skill_datas.get_skill_data( skill_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID );
			}
		}
		
		return icon_id;
	}
	
	public static string GetTeamColorFormationName( int index )
	{
		long headcoach_mng_id = UI_get_comm_datas.GetHeadCoachId();
		
		return GetMyPlayerTeamColorFormationName( headcoach_mng_id, index);
	}
	
	/// <summary>
	/// Returns null, not string.Empty, when there is no skill, the index is outside 0 to 2 or the
	/// skill's FORMATION id is negative. Otherwise it returns the NAME from UI_formation_datas.
	/// </summary>
	public static string GetMyPlayerTeamColorFormationName( long _player_mng_id, int index )
	{
		string formation_name = null;
		
		if( 0 <= _player_mng_id )
		{
			int skill_id = -1;
			switch(index){
			case 0:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01, false, false ) );
				break;
			case 1:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02, false, false ) );
				break;
			case 2:
				skill_id = Convert.ToInt32( UI_get_comm_datas.get_player_data(_player_mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03, false, false ) );
				break;
			}
			if( 0 < skill_id )
			{
				int formation_id =(int)UI_teamcolor_skill_datas.get_skill_data( skill_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.FORMATION );
                if(formation_id >= 0)
	                formation_name = Convert.ToString(UI_formation_datas.get_formation_data( formation_id, UI_formation_datas.FORMATION_DATA_INDEX.NAME));
			}
		}
		
		return formation_name;
	}
	
	/// <summary>
	/// Maps a star count to a sprite name through LdbUser.GetStarType, using the type's numeric
	/// value to index a four-entry list. The _l list is used when _is_small is false. STAR_TYPE.MAX
	/// returns null, and any other type must have a value from 0 to 3.
	/// </summary>
	public static string GetStarIconSprName(int _star_count, bool _is_small)
	{
		string[] icon_spr_list_s = { "star_icon01", "star_icon02" ,"star_icon03","star_icon04"  };
		string[] icon_spr_list = { "star_icon01_l", "star_icon02_l" ,"star_icon03_l","star_icon04_l"  };
		LdbUser user_ldb =LDBManager.Instance.GetTable<LdbUser>();
		LdbUser.STAR_TYPE type = user_ldb.GetStarType(_star_count);
		if( type != LdbUser.STAR_TYPE.MAX )
		{
			if( _is_small ) return icon_spr_list_s[(int)type];
			else return icon_spr_list[(int)type];
		}

		return null;
	}
}
