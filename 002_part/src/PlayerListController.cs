/*
 * Connects a PlayerListData holder and a PlayerListScrollPanel on the same GameObject, and hands
 * the panel this object's counting and filtering methods as delegates. A caller-supplied per-tab
 * visibility test filters data.Datas into the displayed subset, and GetDispTargetPlayerDataIndex
 * maps a display slot back to its data index. Calls must come in order: Awake picks up the
 * components, Data_SetDatas fills the data, InitPlayerList configures the panel and starts its
 * control coroutine, and SettingPlayerList builds the icon frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerListController : MonoBehaviour
{
	private	PlayerListData				data;
	private	PlayerListScrollPanel		view;
	
	public delegate	bool _IsShowPlayer(PlayerListTabManager.TAB _target_tab, int icon_data_index);
	
	private	_IsShowPlayer				_isShowPlayer;
	
	private	PlayerListTabManager.TAB	target_tab;
	
	
	void Awake()
	{
		data = gameObject.GetComponent<PlayerListData>();
		view = gameObject.GetComponent<PlayerListScrollPanel>();
	}
	
	public void InitPlayerList(PlayerListTabManager.TAB _target_tab, _IsShowPlayer _IsShowPlayer, PlayerListScrollPanel.SetPlayerIcon _SetPlayerIcon, float _grid_cell_height, float _grid_cell_width, int _grid_max_per_line, GameObject _scroll_and_drag_panel)
	{
		// Without a scroll panel the method returns before storing anything, so no filter is set
		// and the control coroutine is not started.
		if (null == _scroll_and_drag_panel)
		{
			return;
		}
		target_tab = _target_tab;
		
		_isShowPlayer = _IsShowPlayer;
		
		// The panel receives this object's wrapper methods rather than the caller's filter
		// directly, so its counts and mappings go through the stored filter and the current data.
		view.InitPlayerListPanel(target_tab, IsShowPlayer, GetTotalPlayerCount, GetDispTargetPlayerCount, GetDispTargetPlayerDataIndex, _SetPlayerIcon, _grid_cell_height, _grid_cell_width, _grid_max_per_line, _scroll_and_drag_panel);
		StartCoroutine(view.PlayerListPanelControll());
	}
	
	public IEnumerator	SettingPlayerList(bool _is_reset_scroll, GameObject _root_prefab, GameObject _base_prefab, GameObject _icon_prefab, bool _unsetted_base_player_in_ikusei)
	{
		// Both counts are taken when the call starts, so Data_SetDatas must have run first;
		// otherwise data.Datas is still null.
		yield return StartCoroutine(view.SettingPlayerListPanel(_is_reset_scroll, GetTotalPlayerCount(), GetDispTargetPlayerCount(), data.OutListStartIndex, _root_prefab, _base_prefab, _icon_prefab, _unsetted_base_player_in_ikusei));
	}
	
	public void View_DeleteIconObjects()
	{
		view.DeleteIconObjects();
	}
	
	public GameObject[] View_GetGosPlayerIcon()
	{ 
		return view.Gos_player_icon;
	}
	
	public GameObject[] View_GetGosIconRoot()
	{
		return view.Gos_icon_root;
	}
	
	public UIDraggablePanel View_GetDragPanel()
	{
		return view.Drag_panel;
	}
	
	public void Data_SetDatas(List<PlayerListData.PLAYER_DATA> _datas, List<TeamPanelBase.PlayerInfo> _other_datas, int _out_start_index)
	{
		data.InitData(_datas, _other_datas, _out_start_index);
	}
	
	public List<PlayerListData.PLAYER_DATA>	Data_GetDatas()
	{
		return data.Datas;
	}
	
	public List<TeamPanelBase.PlayerInfo> Data_GetOtherDatas()
	{
		return data.OtherDatas;
	}
	
	public int GetTotalPlayerCount()
	{
		return data.Datas.Count;
	}

	public int GetDispTargetPlayerCount()
	{
		// Scans every entry and calls the filter once for each.
		int disp_count = 0;
		for (int j=0; j<data.Datas.Count; j++)
		{
			if (IsShowPlayer(target_tab, j))
			{
				disp_count +=1;
			}
		}
		return disp_count;
	}
	
	public int GetDispTargetPlayerDataIndex(int _disp_index)
	{
		// Returns the data index of the n-th entry that passes the filter. Example: if entries 1,
		// 3 and 4 pass, display index 2 gives 4; a display index past the last passing entry gives
		// -1.
		int icon_data_index = -1;
		int disp_count = 0;
		for (int j=0; j<data.Datas.Count; j++)
		{
			if (IsShowPlayer(target_tab, j))
			{
				if (disp_count == _disp_index)
				{
					icon_data_index = j;
					break;
				}
				else
				{
					disp_count +=1;
				}
			}
		}
		return icon_data_index;
	}
	
	public bool IsShowPlayer(PlayerListTabManager.TAB target_tab, int icon_data_index)
	{
		// With no filter set, every entry counts as hidden, so the display count is 0.
		bool flag = false;
		
		if (_isShowPlayer != null)
		{
			flag = _isShowPlayer(target_tab, icon_data_index);
		}
		
		return flag;
	}
}
