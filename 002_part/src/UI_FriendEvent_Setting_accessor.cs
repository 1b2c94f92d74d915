/*
 * Declares the selection kinds and condition kinds for the friend championship settings, along
 * with tables indexed by them, and keeps a small status array on each component. Awake must run
 * before the status methods, because it creates the two-element stats array they read and write.
 * ForwordStatus advances one entry using the count stored in stat_count for the current kind.
 */
using UnityEngine;

public class UI_FriendEvent_Setting_accessor : MonoBehaviour {
	public enum E_FRIENDCHAMPIONSHIP_SELECTION_KIND{
		NONE = -1,
		WEATHER = 0,
		CONDITION = 1,
		TARGET = 2,
		MAXJOINNUM = 3,
		NAME = 4,
		PASSWORD = 5,
		CONDITION_1 = 6,		//特殊選手指定 1
		CONDITION_2 = 7,		//特殊選手指定 2
		CONDITION_3 = 8,		//特殊選手指定 3
		_SAVE_MAX = 5,
		IKUSEI_MATERIAL = 6,
		MAX = 7,
	}
	public enum E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND {
		/// <summary>
		/// NONE is given the value 5, after the five real condition kinds 0 to 4, so MAX (following
		/// COST) is also 5.
		/// </summary>
		NONE = 5,
		NATIONALITY	=	0,
		CLUB,
		TYPE,
		RARE,
		COST,
		MAX ,
	}
	public E_FRIENDCHAMPIONSHIP_SELECTION_KIND		kind	= E_FRIENDCHAMPIONSHIP_SELECTION_KIND.NONE;

	LdbMyPlayer.E_PLAYER_SELECTION_STATUS	debugSelection;
	int[]	stats;

	/// <summary>
	/// Each row pairs a condition kind value in column 0 with an integer in column 1; the first row
	/// uses 5, the value of NONE.
	/// </summary>
	public static int[,] rule_type_dict = new int[,] {
		{ 5/*E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NONE*/,			0 },
		{ 0/*E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.NATIONALITY*/,	1 },
		{ 1/*E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.CLUB*/,			9 },
		{ 2/*E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.TYPE*/,			3 },
		{ 3/*E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.RARE*/,			2 },
		{ 4/*E_FRIENDCHAMPIONSHIP_SELECTION_CONDITION_KIND.COST*/,			4 },
	};

	/// <summary>
	/// Indexed by the integer value of kind, so it covers only kinds 0 to 5; TARGET is the one
	/// entry with a positive count.
	/// </summary>
	int[]	stat_count = {
		-1/*E_FRIENDCHAMPIONSHIP_SELECTION_KIND.WEATHER*/,
		-1/*E_FRIENDCHAMPIONSHIP_SELECTION_KIND.CONDITION*/,
		2/*E_FRIENDCHAMPIONSHIP_SELECTION_KIND.TARGET*/,
		-1/*E_FRIENDCHAMPIONSHIP_SELECTION_KIND.MAXJOINNUM*/,
		-1/*E_FRIENDCHAMPIONSHIP_SELECTION_KIND.NAME*/,
		-1/*E_FRIENDCHAMPIONSHIP_SELECTION_KIND.PASSWORD*/,
	};

	//-------------------------------------------------------------------------
	protected virtual void Awake()
	{
		debugSelection = LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT;

		// Two slots, so GetStatus, SetStatus and ForwordStatus act only on indexes 0 and 1.
		stats = new int[2];
	}
	//----------------------------------------------------------
	public void SaveSettings() {
	}
	/// <summary>
	/// An out-of-range index returns NOT_SELECT instead of throwing.
	/// </summary>
	protected LdbMyPlayer.E_PLAYER_SELECTION_STATUS GetStatus( int _index ) {

		LdbMyPlayer.E_PLAYER_SELECTION_STATUS ret	= LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT;

		if( _index >= 0 && _index < stats.Length ) {
			ret	= (LdbMyPlayer.E_PLAYER_SELECTION_STATUS)stats[_index];
		}
		return ret;
	}
	/// <summary>
	/// Writes to an out-of-range index are silently ignored.
	/// </summary>
	protected void SetStatus( int _index, LdbMyPlayer.E_PLAYER_SELECTION_STATUS _status ) {

		if( _index >= 0 && _index < stats.Length ) {
			stats[_index]	= (int)_status;
		}
	}
	protected void ForwordStatus( int _index ) {

		// Returns early for NONE and for any kind at or beyond the table length, such as
		// CONDITION_1 (6), so stat_count is never indexed out of range.
		if( kind <= E_FRIENDCHAMPIONSHIP_SELECTION_KIND.NONE || kind >= (E_FRIENDCHAMPIONSHIP_SELECTION_KIND)stat_count.Length ) {
			return;
		}
		if( _index >= 0 && _index < stats.Length ) {
			// For TARGET, with a count of 2, a status of 0 becomes 1 and then 0 again, cycling
			// between the two values.
			stats[_index]	= (stats[_index] + 1) % stat_count[(int)kind];
		}
	}
}
