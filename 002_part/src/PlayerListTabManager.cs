/*
 * Builds the player lists behind a row of tabs and shows one list at a time. Init loads a list
 * prefab under each configured root and keeps its PlayerListController, then selects the default
 * tab. InitPlayerLists, SettingPlayerLists and SettingPlayerData pass setup and data to those
 * controllers, so they need Init to have run first. ChangeTab slides the selected tab's list into
 * view and moves the others down out of view. Clicks come back from TabManager through
 * OnTabClicked, which converts the 1-based tab id and forwards it to the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// クイックパーティ・カスタムパーティ (/Player/QuickParty.xib, CustomParty.xib) 上の
/// タブの管理。
/// また、xib側で指定された GameObject にそれぞれのPlayerListをロードする。
/// </summary> 
public class PlayerListTabManager : MonoBehaviour
{
    /// <summary>
    /// ALL through STAFFROOM (0 to 4) index the five-element serialized arrays below, and MAX (5)
    /// is their count. NONE marks that no tab has been chosen yet.
    /// </summary>
    public enum TAB
    {
        NONE = -1,
        ALL,
        PLAYER,
        HCO,
        OTHER,
        STAFFROOM,

        MAX,
        IWAKE = MAX,    // タブの終わり
        __NUM__ = MAX,  // タブの数
    };
    

    public TAB CurrentTab { get { return current_tab; } }
    /// <summary>
    /// Starts as NONE, so every GetCurrent* accessor returns null until Init has selected a tab.
    /// </summary>
    private TAB current_tab = TAB.NONE;

    [SerializeField]
    private TabManager tab_manager = null;
    /// <summary>
    /// Stored by Init and called only after a click whose id maps to a real tab.
    /// </summary>
    private System.Action<int> onTabClicked = null;
    
    [SerializeField]
    private GameObject[] player_list = new GameObject[5];

    // スクロールパネル
    [SerializeField]
    private GameObject[] scroll_panel = new GameObject[5];

    public GameObject GetCurrentScrollPanel()
    {
        if ( current_tab == TAB.NONE || current_tab == TAB.MAX ) return null;
        return scroll_panel[(int)current_tab];
    }

    public PlayerListController[] PlayerListCtrls {
        get {
            return player_list_ctrls;
        }
    }
    /// <summary>
    /// Filled by Init. An entry stays null where its root is missing, and every later loop skips
    /// such entries.
    /// </summary>
    private PlayerListController[] player_list_ctrls = new PlayerListController[5];

    public PlayerListController GetCurrentPlayerListController()
    {
        if ( current_tab == TAB.NONE || current_tab == TAB.MAX ) return null;
        return player_list_ctrls[(int)current_tab];
    }

    [SerializeField]
    private GameObject[] player_list_root = new GameObject[5];
    public GameObject GetCurrentPlayerListRoot()
    {
        if ( current_tab == TAB.NONE || current_tab == TAB.MAX ) return null;
        return player_list_root[(int)current_tab];
    }
    
    /// <summary>
    /// Instantiates the list prefab as a child of every non-null root and caches its controller at
    /// the same index, so controller i always belongs to tab i.
    /// </summary>
    public void Init( TAB _default_tab, System.Action<int> on_tab_clicked )
    {
        onTabClicked = on_tab_clicked;

        for ( int i = 0; i < player_list_root.Length; i++ ) {
            if ( null == player_list_root[i] ) continue;

            GameObject tab = NGUITools.AddChild(
                    player_list_root[i], Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerList") as GameObject);

            player_list_ctrls[i] = tab.GetComponent<PlayerListController>();
        }

        // The change is forced so positions and tab visuals get applied even when the default tab
        // already equals current_tab.
        ChangeTab( _default_tab, true );
    }

    /// <summary>
    /// inspector上から参照して設定。プレハブの読み込み。
    /// </summary>
    public void InitPlayerLists(
        PlayerListController._IsShowPlayer _IsShowPlayer,
        PlayerListScrollPanel.SetPlayerIcon _SetPlayerIcon,
        float _grid_cell_height, float _grid_cell_width, int _grid_max_per_line
    )
    {
        for ( int i = 0; i < (int)TAB.MAX; i++ ) {
            if ( null == player_list_ctrls[i] ) continue;
            
            player_list_ctrls[i].InitPlayerList(
                (TAB)i,
                _IsShowPlayer, _SetPlayerIcon,
                _grid_cell_height, _grid_cell_width, _grid_max_per_line,
                scroll_panel[i]
            );
        }
    }

    /// <summary>
    /// Yielding on each nested coroutine runs the controllers' setup one after another, in tab
    /// order, and this coroutine ends only after the last one has finished.
    /// </summary>
    public IEnumerator SettingPlayerLists(
            bool _is_reset_scroll, GameObject _root_prefab, GameObject _base_prefab, GameObject _icon_prefab, bool _unsetted_base_player_in_ikusei )
    {
        for ( int i = 0; i < (int)TAB.MAX; i++ ) {
            if ( null == player_list_ctrls[i] ) continue;
            yield return StartCoroutine(
                    player_list_ctrls[i].SettingPlayerList( _is_reset_scroll, _root_prefab, _base_prefab, _icon_prefab, _unsetted_base_player_in_ikusei ) );
        }
    }

    public void SettingPlayerData( TAB _target_tab, List<PlayerListData.PLAYER_DATA> _datas, List<TeamPanelBase.PlayerInfo> _other_datas, int _out_start_index )
    {
        // A tab with no loaded list is ignored.
        if ( null == player_list_ctrls[(int)_target_tab] ) return;
        player_list_ctrls[(int)_target_tab].Data_SetDatas( _datas, _other_datas, _out_start_index );
    }


    /// <summary>
    /// 各タブ配下のプレイヤリストの移動
    /// </summary>
    public void ChangeTab( TAB _tab, bool _force_change )
    {
        // Without the force flag, reselecting the current tab does nothing.
        if ( _tab != current_tab || _force_change )
        {
            current_tab = _tab;
            
            // 選択中のタブのプレイヤリストだけを表示位置に置き、他は画面外へ移す
            for ( int i = 0; i < (int)TAB.MAX; i++ ) {
                if ( null == player_list[i] ) continue;
                if ( i == (int)current_tab ) {
                    player_list[i].transform.localPosition = new Vector3( player_list[i].transform.localPosition.x, in_pos_y, player_list[i].transform.localPosition.z );
                }
                else {
                    player_list[i].transform.localPosition = new Vector3( player_list[i].transform.localPosition.x, out_pos_y, player_list[i].transform.localPosition.z );
                }
            }
            
            // タブの位置、色を強制的にあわせる
            if( tab_manager != null )
            {
                // Re-initialising the tab row with the new index keeps its highlight in step with
                // tab changes made from code, not only with clicks.
                tab_manager.Init( (int)current_tab, OnTabClicked );
            }
        }
    }


    private float in_pos_y;
    /// <summary>
    /// Far enough below the view to hide a list. Only y changes, so a hidden list keeps its x and
    /// z.
    /// </summary>
    private float out_pos_y = -1920.0f;

    void OnTabClicked( int _tab_id )
    {
        // Tab ids arrive 1-based. For example, id 3 becomes index 2 (HCO), and ids outside 1 to 5
        // are ignored without calling back.
        if ( 0 <= _tab_id-1 && _tab_id-1 < (int)TAB.MAX ) {
            ChangeTab( (TAB)(_tab_id-1), false );
            if ( null != onTabClicked ) onTabClicked( _tab_id );
        }
    }
}
