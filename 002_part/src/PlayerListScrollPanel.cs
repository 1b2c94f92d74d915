/*
 * Lays out one icon frame per displayed player in two grids, split at a separator index, inside an
 * NGUI clipped scroll panel. A coroutine then attaches pooled icon objects only to frames near the
 * visible area. InitPlayerListPanel stores the delegates and grid sizes and sizes the pools from
 * the number of visible lines. SettingPlayerListPanel builds the frames, places the second grid
 * below the first and corrects the scroll position. PlayerListPanelControll waits for that setup
 * to finish, then rechecks every frame each time the clip moves more than one line.
 * DeleteIconObjects destroys the frames and nulls the arrays, which makes the loop idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerListScrollPanel : MonoBehaviour
{
	private	GameObject		scroll_panel;
	private	UIPanel			pnl_scroll_panel;
	private	UIDraggablePanel drag_panel;
	
	/// <summary>
	/// Number of rows that fit in the clip height, rounded up; it stays 0 when no UIPanel was
	/// found.
	/// </summary>
	private	int				disp_line;
	private	const	int		disp_line_margin	= 1;
	private	int				icon_num_per_line;
	private	float			line_height;
	
	private	GameObject		go_bottom_icon;
	
	/// <summary>
	/// Clip y at the last full visibility pass; float.MaxValue forces the next pass.
	/// </summary>
	private	float			scroll_top_position;
	
	/// <summary>
	/// Indexed by data index; a non-null entry means that player currently has a pooled icon
	/// attached.
	/// </summary>
	private	GameObject[]	gos_player_icon;
	private	GameObject[]	gos_icon_root;
	/// <summary>
	/// Pools of icon and base objects reused across frames by index modulo their length, so far
	/// fewer objects exist than there are frames.
	/// </summary>
	private	GameObject[]	gos_player_icon_master;
	private	GameObject[]	gos_player_base_master;

	private	Vector3			scroll_panel_default_pos	= Vector3.zero;
	private	Vector4			scroll_panel_default_clip_range	= Vector4.zero;
	
	/// <summary>
	/// True while a setup method is running; the control loop does nothing until it is false.
	/// </summary>
	private	bool			is_initializing	= true;
	
	[SerializeField]
	private	GameObject		go_fin_icon_root;
	[SerializeField]
	private	GameObject		go_fin_icon_grid;
	[SerializeField]
	private	GameObject		go_fin_title;
	
	[SerializeField]
	private	GameObject		go_fout_icon_root;
	[SerializeField]
	private	GameObject		go_fout_icon_grid;
	[SerializeField]
	private	GameObject		go_fout_title;
	
	[SerializeField]
	private	GameObject		go_drag_panel_contents;
	
	private	PlayerListTabManager.TAB	target_tab;
	
	#region Delegate定義
	public	delegate	void	SetPlayerIcon(PlayerListTabManager.TAB _target_tab, int _data_index, int _disp_index);
	public	delegate	bool	IsShowPlayer(PlayerListTabManager.TAB _target_tab, int icon_data_index);
	public	delegate	int		GetTotalPlayerCount();
	public	delegate	int 	GetMaxDispCount();
	public	delegate	int 	GetDispTargetPlayerDataIndex(int _disp_index);
	#endregion
	
	private	float					grid_cell_height;
	private	float					grid_cell_width;
	private	int						grid_max_per_line;
	
	private	IsShowPlayer			_isShowPlayer;
	private	GetTotalPlayerCount		_getTotalPlayerCount;
	private	GetDispTargetPlayerDataIndex	_getDispTargetPlayerDataIndex;
	
	private	SetPlayerIcon			_setPlayerIcon;
	
	public UIDraggablePanel Drag_panel
	{
		get
		{
			return this.drag_panel;
		}
	}
	
	public GameObject[] Gos_player_icon
	{
		get
		{
			return this.gos_player_icon;
		}
	}
	
	public GameObject[] Gos_icon_root
	{
		get
		{
			return this.gos_icon_root;
		}
	}
	
	public void InitPlayerListPanel(PlayerListTabManager.TAB _target_tab, IsShowPlayer _IsShowPlayer, GetTotalPlayerCount _GetTotalPlayerCount, GetMaxDispCount _GetMaxDispCount, GetDispTargetPlayerDataIndex _GetDispTargetPlayerDataIndex, SetPlayerIcon _SetPlayerIcon, float _grid_cell_height, float _grid_cell_width, int _grid_max_per_line, GameObject _scroll_and_drag_panel)
	{
		is_initializing	= true;
		
		target_tab = _target_tab;
		
		_isShowPlayer					= _IsShowPlayer;
		_getTotalPlayerCount			= _GetTotalPlayerCount;
		_getDispTargetPlayerDataIndex	= _GetDispTargetPlayerDataIndex;
		_setPlayerIcon					= _SetPlayerIcon;
		
		grid_cell_height				= _grid_cell_height;
		grid_cell_width					= _grid_cell_width;
		grid_max_per_line				= _grid_max_per_line;
		
		scroll_panel					= _scroll_and_drag_panel;
		if (null != scroll_panel)
		{
			pnl_scroll_panel	= scroll_panel.GetComponent<UIPanel>();
			drag_panel			= scroll_panel.GetComponent<UIDraggablePanel>();
		}
		
		
		line_height				= grid_cell_height;
		icon_num_per_line		= grid_max_per_line;
		
		if (null != pnl_scroll_panel)
		{
			// Example: clip height 500 and line height 120 give 500/120 = 4.17, which rounds up to
			// 5 lines.
			disp_line					= (int)Math.Ceiling((double)(pnl_scroll_panel.clipRange.w / line_height));
			scroll_panel_default_pos	= pnl_scroll_panel.transform.localPosition;
			scroll_panel_default_clip_range = pnl_scroll_panel.clipRange;
		}

		// Pools hold four rows beyond the visible lines; with 5 lines and 4 icons per line that is
		// 36 objects each.
		gos_player_icon_master	= new GameObject[(disp_line+4) * icon_num_per_line];
		gos_player_base_master	= new GameObject[(disp_line+4) * icon_num_per_line];
	}
	
	
	public IEnumerator SettingPlayerListPanel(bool _is_reset_scroll, int _max_count, int _max_disp_count, int _separator_index, GameObject _root_prefab, GameObject _base_prefab, GameObject _icon_prefab, bool _unsetted_base_player_in_ikusei)
	{
		is_initializing	= true;
		
		GameObject	go;
		Transform	tr;
		
		// Frames are indexed by display slot, while player icons are indexed by data index, so the
		// two arrays can differ in length.
		gos_icon_root			= new GameObject[_max_disp_count];
		
		gos_player_icon			= new GameObject[_max_count];
		
		for (int i = 0; i < _max_disp_count; i++)
		{
			// Slots below the separator go into the first grid; later slots go into the second
			// grid, with their grid index restarting at 0.
			bool	isFinar         = (i < _separator_index);
			int		gridIndex       = isFinar ? i : (i - _separator_index);
			GameObject	parentGrid  = isFinar ? go_fin_icon_grid : go_fout_icon_grid;
			
			if (null == _root_prefab)
			{
				gos_icon_root[i] = new GameObject("Frame " + i);
				gos_icon_root[i].transform.parent	= parentGrid.transform;
				gos_icon_root[i].transform.localScale = Vector3.one;
				// Example: cell width 100, cell height 120, 4 per line, gridIndex 5 gives column 1
				// and row 1, so the frame sits at (100, -120, 0).
				gos_icon_root[i].transform.localPosition = new Vector3(grid_cell_width * (gridIndex % grid_max_per_line), -grid_cell_height * (gridIndex / grid_max_per_line), 0);
				gos_icon_root[i].layer	= 8;
				NGUITools.MarkParentAsChanged(gos_icon_root[i]);
			}
			else
			{
				gos_icon_root[i] = NGUITools.AddChild(parentGrid, _root_prefab);
				gos_icon_root[i].transform.localScale = Vector3.one;
				gos_icon_root[i].transform.localPosition = new Vector3(grid_cell_width * (gridIndex % grid_max_per_line), -grid_cell_height * (gridIndex / grid_max_per_line), 0);
				gos_icon_root[i].name = "Frame " + i;
			}
			
			gos_player_icon[i]				= null;
			
			// Only the first slots, up to the pool length, receive pooled objects. Icons start at
			// zero scale, so they stay invisible until the control loop places them and sets scale
			// one.
			if (i < gos_player_icon_master.Length)
			{
				gos_player_icon_master[i]		= NGUITools.AddChild(gos_icon_root[i], _icon_prefab);
				gos_player_icon_master[i].transform.localPosition = Vector3.zero;
				gos_player_icon_master[i].transform.localScale = Vector3.zero;
			}
			
			if (i < gos_player_base_master.Length)
			{
				gos_player_base_master[i]		= NGUITools.AddChild(gos_icon_root[i], _base_prefab);
				gos_player_base_master[i].transform.localPosition = Vector3.zero;
				gos_player_base_master[i].transform.localScale = Vector3.one;
			}
			
			// The first frame gets the top-left marker and the last frame gets the bottom-right
			// marker, each with its Key child moved to a fixed offset.
			if (0 == i)
			{
				go = NGUITools.AddChild(gos_icon_root[i], Resources.Load("Prefabs/UI_Parts/PlayerReplacePopup/TopLeft") as GameObject);
				if (null != go)
				{
					tr = go.transform.Find ("Key");
					if (null != tr)
					{
						tr.localPosition = new Vector3 (-75, 52, 0);
					}
				}
			}
			
			if (_max_disp_count-1 == i)
			{
				go = NGUITools.AddChild(gos_icon_root[i], Resources.Load("Prefabs/UI_Parts/PlayerReplacePopup/BottomRight") as GameObject);
				if (null != go)
				{
					tr = go.transform.Find ("Key");
					if (null != tr)
					{
						tr.localPosition = new Vector3 (64, -55, 0);
						// go_bottom_icon is set only when the bottom-right marker and its Key
						// child were found; the scroll correction below reads it.
						go_bottom_icon	= gos_icon_root[i];	// 下端判定は画面に表示されている配置に該当するアイコンを基準とするため基準値を設定する
					}
				}
			}
		}
		
		yield return null;
		// ここまでで生成されるアイコンと左上右下のマーカーは、生成時点では初めて出現する
		// このため、アンカー等の基準として生成されているオブジェクトの情報（ここではposition）が
		// 正常に取得できない。
		// GetComponent<UIWidget>().localCornerで新規取得されたアンカーを取得しようとすると、
		// そのオブジェクトのアンカー情報として、一フレーム前に取得した情報を利用するため、
		// 1フレーム待機する。
		
		LdbMyPlayer		lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		bool            showFinTitle = true;
		if (_unsetted_base_player_in_ikusei)
		{
			// The first title shows only when some entries precede the separator and the selection
			// is not the default one. The flag only changes the second argument of the default
			// check.
			showFinTitle = (0 < _separator_index && !lmp.IsDefaultSettingPlayerSelection(true, true));
		}
		else
		{
			showFinTitle = (0 < _separator_index && !lmp.IsDefaultSettingPlayerSelection(true, false));
		}
		// イニシャルオフセット
		float			finHeight = (0 >= _separator_index) ? 0f : (grid_cell_height * ((_separator_index-1) / grid_max_per_line + 1)) + (showFinTitle ? 80f : 0);
		// Places the second section below the first. Example: separator 5, 4 per line and cell
		// height 120 give (4/4+1) = 2 rows, so 240, plus 80 when the title shows, making 320. A
		// separator of 0 gives 0, so both sections start together.
		go_fout_icon_root.transform.localPosition = new Vector3(go_fin_icon_root.transform.localPosition.x, go_fin_icon_root.transform.localPosition.y-finHeight, go_fin_icon_root.transform.localPosition.z);
		
		// Without the title, the first grid is moved up closer to its section top.
		if (!showFinTitle)
		{
			go_fin_title.SetActive(false);
			go_fin_icon_grid.transform.localPosition = new Vector3(go_fin_icon_grid.transform.localPosition.x, -50, go_fin_icon_grid.transform.localPosition.z);
		}
		else
		{
			go_fin_title.SetActive(true);
			go_fin_icon_grid.transform.localPosition = new Vector3(go_fin_icon_grid.transform.localPosition.x, -120, go_fin_icon_grid.transform.localPosition.z);
		}
		
		// The second title is hidden when every displayed slot falls before the separator.
		if (_max_disp_count <= _separator_index)
		{
			go_fout_title.SetActive(false);
		}
		else
		{
			go_fout_title.SetActive(true);
		}
		
		if( null != go_drag_panel_contents )
		{
			BoxCollider bc = NGUITools.AddWidgetCollider( go_drag_panel_contents );
			if( null != bc )
			{
				Vector3 center = bc.center;
				center.z = -0.15f;
				bc.center = center;
			}
		}
		
		// Restores the position and clip range saved by InitPlayerListPanel, returning the list to
		// its top.
		if (_is_reset_scroll && null != drag_panel && null != pnl_scroll_panel)
		{
			if (null != drag_panel)
			{
				drag_panel.ResetPosition();	// エラー画面などで、画面を戻したいならリセットを行う
				drag_panel.repositionClipping = true;
			}
			if (null != pnl_scroll_panel)
			{
				pnl_scroll_panel.transform.localPosition = scroll_panel_default_pos;
				pnl_scroll_panel.clipRange				= scroll_panel_default_clip_range;
			}
		}
		
		
		// If the bottom frame now ends above the clip's bottom edge while the panel is scrolled
		// past its default, the panel moves down by the gap. The clip center moves up by the same
		// amount, so they stay paired, and the position is clamped back to the default if it
		// overshoots.
		if (null != pnl_scroll_panel && 0 < _max_disp_count)
		{
			float	bv;
			Bounds	bounds	= NGUIMath.CalculateRelativeWidgetBounds( pnl_scroll_panel.transform, go_bottom_icon.transform );
			
			bv			= bounds.min.y;
			// The bottom edge of the clip in panel space. Example: clip y -200 and height 600 give
			// -500; a bottom frame edge at -300 is 200 above it, so the panel drops 200 and clip y
			// becomes 0.
			float	border	= pnl_scroll_panel.clipRange.y - (pnl_scroll_panel.clipRange.w / 2.0f);
			
			if (bv > border)
			{
				if (pnl_scroll_panel.transform.localPosition.y > scroll_panel_default_pos.y)
				{
					float	adj	= Mathf.Abs(bv - border);
					pnl_scroll_panel.transform.localPosition = new Vector3(pnl_scroll_panel.transform.localPosition.x, pnl_scroll_panel.transform.localPosition.y - adj, pnl_scroll_panel.transform.localPosition.z);
					pnl_scroll_panel.clipRange = new Vector4(pnl_scroll_panel.clipRange.x, pnl_scroll_panel.clipRange.y + adj, pnl_scroll_panel.clipRange.z, pnl_scroll_panel.clipRange.w);
					
					if (pnl_scroll_panel.transform.localPosition.y < scroll_panel_default_pos.y)
					{
						pnl_scroll_panel.transform.localPosition = scroll_panel_default_pos;
					}
				}
			}
		}
		
		// float.MaxValue cannot fall within one line of any clip position, so the first loop pass
		// after setup always runs the full check.
		scroll_top_position = float.MaxValue;
		
		yield return null;
		
		is_initializing	= false;
	}
	
	public IEnumerator PlayerListPanelControll()
	{
		while (is_initializing)
		{
			// 初期化チェック
			yield return null;
		}
		
		while (true)
		{
			// DeleteIconObjects nulls the arrays, so the loop idles here until
			// SettingPlayerListPanel builds them again.
			if ( is_initializing || null == gos_icon_root || null == gos_player_icon || null == pnl_scroll_panel )
			{
				yield return null;
				continue;
			}
			
			if( scroll_top_position + line_height >= pnl_scroll_panel.clipRange.y && scroll_top_position - line_height <= pnl_scroll_panel.clipRange.y )
			{
				// ビューフラスタムチェックが必要かの判断と、フレーム単位でのスクロール位置の取得
				yield return null;
				continue;
			}
			
			scroll_top_position = pnl_scroll_panel.clipRange.y;	// この行除去禁止
			
			for( int show_grid = 0; show_grid < gos_icon_root.Length; show_grid++ )
			{
				bool player_disp = isDispIcon(show_grid);
				
				// Display slots map to pool entries modulo the pool length; with 36 pooled
				// objects, slot 40 reuses entry 4 and takes it away from slot 4's frame.
				int master_grid = show_grid;
				int data_index	= 0;
				
				if (player_disp)	// 表示しなければならない
				{
					// ビュー枠の座標系に変換して、解像度が変化しても描画領域内に存在するか判定
					// grid_cell_height / 2 は、行単位で作成しているので、行に部分表示でもあれば画面内であるという判定にしている
					// line_heightはバッファだが、画面表示内のスポーンでアイコンが表示される可能性があるので、line_heightはBufferとする
					
					gos_player_base_master[master_grid % gos_player_base_master.Length].transform.parent = gos_icon_root[master_grid].transform;
					gos_player_base_master[master_grid % gos_player_base_master.Length].transform.localPosition = Vector3.zero;
					gos_player_base_master[master_grid % gos_player_base_master.Length].transform.localScale = Vector3.one;
					NGUITools.MarkParentAsChanged(gos_player_base_master[master_grid % gos_player_base_master.Length]);
					
					// The data index behind this slot, or -1 when the slot has no passing entry.
					data_index = _getDispTargetPlayerDataIndex(master_grid);
					
					// The icon is attached and filled only when this data index has none yet.
					// _setPlayerIcon receives both the data index and the display slot.
					if( 0 <= data_index && _getTotalPlayerCount() > data_index && null == gos_player_icon[data_index] && _isShowPlayer(target_tab, data_index))
					{
						// 表示すべきアイコンデータを持っているか？ & 表示することになっているか？
						gos_player_icon[data_index] = gos_player_icon_master[master_grid % gos_player_icon_master.Length];
						gos_player_icon[data_index].transform.parent = gos_icon_root[master_grid].transform;
						gos_player_icon[data_index].transform.localPosition = Vector3.zero;
						gos_player_icon[data_index].transform.localScale = Vector3.one;
						NGUITools.MarkParentAsChanged(gos_player_icon[data_index]);
						
						_setPlayerIcon(target_tab, data_index, master_grid);
					}
				}
				else	// 表示しなくていい
				{
					// For slots out of view, the reference is cleared so the pooled object can be
					// attached again later; the object itself stays in place.
					data_index = _getDispTargetPlayerDataIndex(master_grid);
					
					if( 0 <= data_index && _getTotalPlayerCount() > data_index && null != gos_player_icon[data_index] && _isShowPlayer(target_tab, data_index))
					{
						// 削除すべきアイコンデータを持っているか？ & 表示することになっているか？
						gos_player_icon[data_index] = null;
					}
				}
			}
			
			yield return null;
		}
	}
	
	public void DeleteIconObjects()
	{
		if (null != go_fin_icon_grid)
		{
			// Children are removed from the last index down, so GetChild(i) stays valid as each
			// immediate destroy shrinks the child list.
			for (int i = go_fin_icon_grid.transform.childCount-1; i >= 0; --i)
			{
				GameObject.DestroyImmediate(go_fin_icon_grid.transform.GetChild(i).gameObject);
			}
		}
		if (null != go_fout_icon_grid)
		{
			for (int i = go_fout_icon_grid.transform.childCount-1; i >= 0; --i)
			{
				GameObject.DestroyImmediate(go_fout_icon_grid.transform.GetChild(i).gameObject);
			}
		}
		gos_player_icon	= null;
		gos_icon_root	= null;
	}
	
	private bool	isDispIcon(int _icon_disp_index)
	{
		// The frame's position is converted into scroll panel space, so it compares directly with
		// clipRange.
		Vector3	pos			= UI_PDP_Utils.CalculateRelativePosition( pnl_scroll_panel.transform, gos_icon_root[_icon_disp_index].transform );
		float	max_pos_y	= pos.y + line_height / 2.0f;
		float	min_pos_y	= pos.y - line_height / 2.0f;
		
		float	top;
		top = pnl_scroll_panel.clipRange.y + (pnl_scroll_panel.clipRange.w / 2) + line_height;
		float	bottom;
		bottom = pnl_scroll_panel.clipRange.y - (pnl_scroll_panel.clipRange.w / 2) - line_height;
		
		return ((min_pos_y < top && max_pos_y > bottom));
	}
}
