/*
 * Two IComparer<long> classes order own-unit management ids using the LdbMyPlayer table's Players
 * array, which each comparer keeps from its constructor. Each Compare scans that array for both
 * ids and returns B's key minus A's key, so larger keys sort first. The key is the array position
 * for _Get and the level field for _LevelHigh. An id that is not found keeps key 0.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 自軍ユニットの要素でソートを実行するクラス.
/// </summary>
public class MyPlayerListComparer_Get : IComparer<long>
{
	/// <summary>
	/// Array reference taken in the constructor. It stays null if the table lookup returned null,
	/// and then any two distinct ids compare as 0.
	/// </summary>
	private LdbMyPlayer.MyPlayer[] players = null;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public MyPlayerListComparer_Get()
	{
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		if( null != ldb ){
			players = ldb.Players;
		}
	}
	
	public int Compare(long player_mng_id_A, long player_mng_id_B)
	{
		if( player_mng_id_A == player_mng_id_B )
		{
			//IDが一致したらゼロを返す.
			return 0;
		}
		
		int sort_index_A = 0;
		int sort_index_B = 0;
		bool A_is_set = false;
		bool B_is_set = false;
		
		if( null != players )
		{
			// Position i can match only one of the two ids because equal ids returned already. The
			// scan stops once both ids are found.
			for( int i = 0; i < players.Length; i ++ )
			{
				if( player_mng_id_A == players[i].player_mng_id )
				{
					sort_index_A = i;
					A_is_set = true;
				}
				else if( player_mng_id_B == players[i].player_mng_id )
				{
					sort_index_B = i;
					B_is_set = true;
				}
				
				if( A_is_set && B_is_set )
				{
					break;
				}
			}
		}
		
		// Example: A at position 2 and B at position 5 give 5 - 2 = 3, so B sorts ahead of A and
		// later entries come first.
		return sort_index_B - sort_index_A;
	}
}

/// <summary>
/// 自軍ユニットの要素でソートを実行するクラス.
/// </summary>
public class MyPlayerListComparer_LevelHigh : IComparer<long>
{
	private LdbMyPlayer.MyPlayer[] players = null;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public MyPlayerListComparer_LevelHigh()
	{
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		if( null != ldb ){
			players = ldb.Players;
		}
	}
	
	public int Compare(long player_mng_id_A, long player_mng_id_B)
	{
		if( player_mng_id_A == player_mng_id_B )
		{
			//IDが一致したらゼロを返す.
			return 0;
		}
		
		int sort_index_A = 0;
		int sort_index_B = 0;
		bool A_is_set = false;
		bool B_is_set = false;
		
		if( null != players )
		{
			for( int i = 0; i < players.Length; i ++ )
			{
				if( player_mng_id_A == players[i].player_mng_id )
				{
					sort_index_A = players[i].level;
					A_is_set = true;
				}
				else if( player_mng_id_B == players[i].player_mng_id )
				{
					sort_index_B = players[i].level;
					B_is_set = true;
				}
				
				if( A_is_set && B_is_set )
				{
					break;
				}
			}
		}
		
		// Example: A at level 12 and B at level 40 give 28, so the higher-level B sorts first.
		return sort_index_B - sort_index_A;
	}
}
