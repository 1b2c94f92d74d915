/*
 * Stores the player list, a second list of PlayerInfo entries, and the index where the list's
 * second section begins. InitData replaces all three by reference, and the properties return them
 * as stored. PlayerListScrollPanel uses the start index to split display slots between its two
 * grids.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerListData : MonoBehaviour
{
	private	List<PLAYER_DATA>				datas;
	private	List<TeamPanelBase.PlayerInfo>	other_datas;
	private	int								out_list_start_index;
	
	public List<PLAYER_DATA> Datas
	{
		get
		{
			return this.datas;
		}
	}
	
	public List<TeamPanelBase.PlayerInfo> OtherDatas
	{
		get
		{
			return this.other_datas;
		}
	}
	
	public int OutListStartIndex
	{
		get
		{
			return this.out_list_start_index;
		}
	}
	
	public void InitData(List<PLAYER_DATA> _datas, List<TeamPanelBase.PlayerInfo> _other_datas, int _out_list_start_index)
	{
		this.datas					= _datas;
		this.other_datas			= _other_datas;
		this.out_list_start_index	= _out_list_start_index;
	}
	
	public struct PLAYER_DATA
	{
		public long						id;
		public int						position;
		public LdbMyPlayer.PLAYER_AT	player_at;
	}
}
