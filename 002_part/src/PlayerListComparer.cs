/*
 * Orders player management ids by one attribute fixed at construction. Each value is read through
 * UI_get_comm_datas.get_player_data with both flags false and converted with Convert.ToInt32.
 * Descending orders return B's value minus A's and ascending orders return A's minus B's, so a
 * negative result places A first. GET, LEVEL_HIGH, RARITY_HIGH, PARAM_TOTAL_HIGH and COST_HIGH
 * descend, and every other handled order ascends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 選手の要素でソートを実行するクラス.
/// </summary>
public class PlayerListComparer : IComparer<long>
{
	/// <summary>
	/// Fixed for the comparer's lifetime. A value with no case in Compare, such as MAX, leaves
	/// result at 0, so every pair compares equal.
	/// </summary>
	private UI_get_comm_datas.E_PLAYER_ORDER _order;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="order">Order.</param>
	public PlayerListComparer( UI_get_comm_datas.E_PLAYER_ORDER order )
	{
		this._order = order;
	}
	
	public int Compare(long player_A, long player_B)
	{
		long plA	= player_A;
		long plB	= player_B;
		int	castA	= 0;
		int	castB	= 0;
		int		result	= 0;
		
		switch(_order)
		{
		case UI_get_comm_datas.E_PLAYER_ORDER.GET:								//自軍ユニットの取得順
			// get_player_data returns an object here, and Convert.ToInt32 turns a null result into
			// 0, so a missing value sorts as key 0.
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.GET_ORDER, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.GET_ORDER, false , false ) );
			// Descending, so a larger GET_ORDER value sorts earlier.
			result	= castB - castA;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.LEVEL_HIGH:						//高レベル順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, false , false ) );
			// Example: A at level 10 and B at level 30 give 30 - 10 = 20, so B, the higher level,
			// comes first.
			result	= castB - castA;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.LEVEL_LOW:							//低レベル順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, false , false ) );
			// Reversed subtraction: the same two players give 10 - 30 = -20, so A, the lower
			// level, comes first.
			result	= castA - castB;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.POSITION:						//ポジション順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.POSITION, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.POSITION, false , false ) );
			// Ascending by the raw numeric POSITION value returned for each player.
			result	= castA - castB;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.RARITY_HIGH:						//レア高い順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.RARITY, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.RARITY, false , false ) );
			result	= castB - castA;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.RARITY_LOW:						//レア低い順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.RARITY, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.RARITY, false , false ) );
			result	= castA - castB;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.TYPE:
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.TYPE, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.TYPE, false , false ) );
			// TYPE sorts ascending by its numeric value and has no high/low pair of orders.
			result	= castA - castB;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.PARAM_TOTAL_HIGH:				//総合値高い順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.PARAM_TOTAL, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.PARAM_TOTAL, false , false ) );
			// Largest PARAM_TOTAL first.
			result	= castB - castA;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.COST_HIGH:						//コスト（高）順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.COST, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.COST, false , false ) );
			result	= castB - castA;
			break;
		case UI_get_comm_datas.E_PLAYER_ORDER.COST_LOW:							//コスト（低）順
			castA	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plA, UI_get_comm_datas.PLAYER_DATA_INDEX.COST, false , false ) );
			castB	= Convert.ToInt32( UI_get_comm_datas.get_player_data(plB, UI_get_comm_datas.PLAYER_DATA_INDEX.COST, false , false ) );
			// Example: costs A 8 and B 5 give 3, so the cheaper B comes first.
			result	= castA - castB;
			break;
		}
		return result;
	}
}
