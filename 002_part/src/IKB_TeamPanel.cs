/*
 * Builds and drives the player list panel of a team screen that serves several modes: growth
 * (Ikusei), awakening (Kakusei), selling (Baikyaku), deck registration (Touroku), skill learning
 * (SkillSyuutoku), study-abroad selection and arena selection. Awake sets up the tab manager with
 * isShowPlayer as the per-tab membership test and setPlayerIcon as the per-icon decorator. Start
 * runs InitPlayerList, which waits for network data in some modes, gives each owned player a
 * display status, sorts and filters them per tab in SortMyPlayers, and then lets
 * SettingPlayerListPanel build the icons and notify the popup for the active mode. Tap handlers,
 * bound per mode by SetScreenUI_One, change the popup's selection. SetIconMask and SetDispStatus
 * keep each icon's mask and the stored PlayerInfo status in step. myScreenMode is copied once in
 * InitPlayerList and from then on controls icon decoration, tap routing and sorting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class IKB_TeamPanel : TeamPanelBase
{
    /// <summary>
    /// Holds one PlayerListController per tab, indexed by the integer value of
    /// PlayerListTabManager.TAB. A null slot means that tab has no list, and nearly every method
    /// here indexes PlayerListCtrls directly and skips null entries rather than failing.
    /// </summary>
    [SerializeField] PlayerListTabManager tab_manager;
    /// <summary>
    /// Starts as the enum's zero value and is overwritten only when InitPlayerList copies
    /// IKB_MainSetting.Instance.screenMode. Icon creation, tap routing and sorting all read this
    /// copy, not the global value, so code that runs before that copy sees the zero value.
    /// </summary>
    IKB_MainSetting.ScreenMode myScreenMode = new IKB_MainSetting.ScreenMode();

    public PlayerListTabManager TabManager{
        get{
            return tab_manager;
        }
    }

    // 送信ボタン
    public GameObject NextButton;

    // 戻るボタン
    public GameObject PrevButton;

    /// <summary>
    /// Receives the "count / capacity" text that InitLabels builds.
    /// </summary>
    public UILabel numPlayerLabel;
    public UILabel numPlayerTotalLabel;
    public UILabel sortTitleLabel;
    public UILabel sortLabel;
    public GameObject TablePrefab = null;
    public GameObject IconBasePrefab = null;
    public GameObject IconPlayerPrefab = null;
    public GameObject IconFramePrefab = null;
    public GameObject pageControlPanel = null;
    public PageControl pageControl = null;
    public GameObject AddBenchPrefab = null;

    //育成準備
    public IKB_SelectPanel ikbSelectPanel = null;

    // 育成場画面
    public Ikusei_Popup ikuseiPopup=null;

    // 覚醒場画面
    public Kakusei_Popup kakuseiPopup = null;

    // 売却場画面
    public BaikyakuPopup baikyakuPopup = null;

    // 登録場画面
    public Touroku_Popup tourokuPopup = null;

    // 習得場画面
    public SkillSyuutoku_Popup skillSyuutokuPopup = null;

    // 留学生選択場画面
    public SAPlayerSelect_Popup studyAbroadPlayerSelectPopup = null;

    // アリーナ選手選択場画面
    public ArenaPlayerSelect_Popup arenaSelectPopup = null;

    public string startingMemberWarningText;
    public string studyingWarningText;
    /// <summary>
    /// These counters are filled by SettingPlayerListPanel from the user and player tables and read
    /// only by InitLabels. The tab-change callback also calls InitLabels, so the label shows the
    /// values from the most recent panel refresh.
    /// </summary>
    int numberOfPlayers=0;
    int numberOfPlayersTotal=0;
    int numberOfPlayersTotalAdd = 0;
    int numberOfPlayersStaffRoom = 0;
    int numberOfPlayersTotalStaffRoom = 0;
    Vector4 originalClip = new Vector4();
    Vector3 memberClipOffset = new Vector3();
    const float shiftAmount = 65f;

    private List<GameObject> tableList;
    /// <summary>
    /// InitPlayerList polls this flag once per frame in the growth, awakening and skill-learning
    /// modes. It is only ever set to true, by OnReadyNetworkData, so in those modes the list is not
    /// built until that call arrives.
    /// </summary>
    public bool is_ready_network_data=false;

    /// <summary>
    /// Cached detail popup; OnTapPlayer opens a new one only while this is null. Unity's null
    /// comparison also treats a destroyed object as null, so a closed popup leads to a fresh one on
    /// the next tap.
    /// </summary>
    GameObject go_player_detail_popup;

    /// <summary>
    /// Releases the wait loop in InitPlayerList; nothing here resets the flag afterwards.
    /// </summary>
    public void OnReadyNetworkData()
    {
        is_ready_network_data = true;
    }

    /// <summary>
    /// Returns the PlayerInfo entries for one tab. When that tab has its own controller, its
    /// Data_GetOtherDatas result is returned as is. When the ALL slot is null, the lists of every
    /// tab from PLAYER through STAFFROOM are concatenated, so a player that passes several tabs'
    /// filters appears once per tab. A null slot for any other tab gives an empty list.
    /// </summary>
    public List<PlayerInfo> MyPlayers(PlayerListTabManager.TAB _target_tab)
    {
        List<PlayerInfo> my_players = new List<PlayerInfo>();

        // The merge runs only when ALL has no controller of its own; if ALL does have one, the
        // else branch returns its list directly.
        if( null == tab_manager.PlayerListCtrls[(int)_target_tab] ){
            // 全体
            if( PlayerListTabManager.TAB.ALL == _target_tab ){
                // TAB.ALL 以外の全部
                for(int i=(int)PlayerListTabManager.TAB.PLAYER; i<=(int)PlayerListTabManager.TAB.STAFFROOM; i++ )
                {
                    // Tabs without a controller add nothing, so the merged result can be empty
                    // when no tab is set up.
                    if( null != tab_manager.PlayerListCtrls[i] ){
                        my_players.AddRange( tab_manager.PlayerListCtrls[i].Data_GetOtherDatas() );
                    }
                }
            }
        }else{
            my_players = tab_manager.PlayerListCtrls[ (int)_target_tab ].Data_GetOtherDatas();
        }

        return my_players;
    }
    // Use this for initialization
    void Awake ()
    {
        // 準備タブを作成する
        tab_manager.Init( PlayerListTabManager.TAB.PLAYER, (int id)=>{
            // The tab manager calls this with the chosen tab id. InitLabels switches to staff-room
            // counts when the current tab is STAFFROOM, so the label must be rebuilt on each tab
            // change.
            InitLabels();
        });
        // Runs in Awake, which comes before the list build that Start begins, so the
        // material-selection state on the player table is reset before any sorting or filtering
        // reads it.
        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        lmp.ResetPlayerSelectSettingIkuseiMaterial();   // ＦＩＸ：育成素材に指定した選手がおかしくなるのを解消

        // 使いたいテーブルのcontrollerを準備する
        {
            // Registers the two callbacks that every controller uses: isShowPlayer decides tab
            // membership per data index, and setPlayerIcon decorates each icon once it exists. The
            // numeric arguments are passed through to the tab manager unchanged.
            tab_manager.InitPlayerLists( isShowPlayer, setPlayerIcon, 115f, 115f, 5 );
        }
    }

    // Use this for initialization
    void Start () {
        // Run as a coroutine because InitPlayerList may have to wait several frames for network
        // data before it can build anything.
        StartCoroutine( InitPlayerList() );
    }

    /// <summary>
    /// Gathers team and staff-room players from the local tables, gives each one a display status,
    /// builds the sorter info, sorts the players into the tab lists and finally starts
    /// SettingPlayerListPanel with a scroll reset.
    /// </summary>
    IEnumerator InitPlayerList()
    {
        // ネット通信があるパターン（育成、覚醒、特訓）
        if( IKB_MainSetting.ScreenMode.Ikusei == IKB_MainSetting.Instance.screenMode 
            || IKB_MainSetting.ScreenMode.Kakusei == IKB_MainSetting.Instance.screenMode
            || IKB_MainSetting.ScreenMode.SkillSyuutoku == IKB_MainSetting.Instance.screenMode )
        {
            // Yields one frame at a time. Selling, registration and the two selection modes skip
            // this wait and build immediately from local data.
            while(!this.is_ready_network_data)
            {
                yield return null;
            }
        }

        // ローカルで存在している場合

        LdbArena la = LDBManager.Instance.GetTable<LdbArena>();
        // The arena table fetched just above is needed only for the ArenaPlayerSelect
        // registrability check inside the status loop.
        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        // Sized for both arrays. Team players are copied first and staff-room players after them
        // at offset Players.Length; for example, 3 team and 2 staff-room players give an array of
        // 5 with the staff-room players at indexes 3 and 4.
        LdbMyPlayer.MyPlayer[] myPlayerArray = new LdbMyPlayer.MyPlayer[lmp.Players.Length + lmp.StaffroomPlayers.Length];

        lmp.Players.CopyTo( myPlayerArray, 0 );
        lmp.StaffroomPlayers.CopyTo( myPlayerArray, lmp.Players.Length );

        // 画面モードの保持
        myScreenMode = IKB_MainSetting.Instance.screenMode;

        // デッキに登録されている選手
        List<long> stamen_ids = new List<long>();
        // In Touroku, the masked ids are the members of the user's current deck. In
        // ArenaPlayerSelect they are the members of every deck. In all other modes the list stays
        // empty, so no player is masked for deck membership.
        if( IKB_MainSetting.ScreenMode.Touroku == myScreenMode )
        {
            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            stamen_ids = ld.GetDeckMemberIds( lu.Deck_id );
        }else if( IKB_MainSetting.ScreenMode.ArenaPlayerSelect == myScreenMode ){
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            // The loop index doubles as the deck id passed to GetDeckMemberIds. A player in
            // several decks is added several times, which does not change the Contains test below.
            for( int i=0; i<ld.decks.Length; i++ ){
                stamen_ids.AddRange( ld.GetDeckMemberIds( i ) );
            }
        }

        List<PlayerInfo> _my_players = new List<PlayerInfo>();
        for(int i = 0; i < myPlayerArray.Length; i++)
        {
            PlayerInfo _player_info = new PlayerInfo();
            // Contains is a linear search over stamen_ids for every player; with many decks this
            // grows with players times deck members.
            bool is_with_mask = stamen_ids.Contains( myPlayerArray[i].player_mng_id );
            // The status follows a fixed order: studying, then deck mask, then arena
            // unregistrable, then plain SHOW. A studying player who is also in a deck therefore
            // gets SHOW_STUDYING, not SHOW_WITH_MASK.
            if(myPlayerArray[i].is_studying == 1)
            {
                _player_info.status = E_DISP_STATUS.SHOW_STUDYING;
            } else if(is_with_mask == true)
            {
                _player_info.status = E_DISP_STATUS.SHOW_WITH_MASK;
            } else if(myScreenMode == IKB_MainSetting.ScreenMode.ArenaPlayerSelect && !la.IsPlayerRegistable(myPlayerArray[i].player_mng_id))
            {
                _player_info.status = E_DISP_STATUS.SHOW_CANNOT_REGIST;    // 登録ポイント不足メッセージ表示を指定
            } else
            {
                _player_info.status = E_DISP_STATUS.SHOW;
            }

            // The MyPlayer record is stored in the PlayerInfo as taken from the combined array;
            // position and player_at are filled in later by SortMyPlayers from the sorter info.
            _player_info.player = myPlayerArray[i];
            _my_players.Add( _player_info );
        }

        // プレイヤーをソートする
        PlayerSorter.MakeInfo( _my_players );
        // SortMyPlayers walks PlayerSorter.Info, so MakeInfo has to be called on this same list
        // first; otherwise the sort would follow whatever sorter info was left from an earlier
        // build.
        SortMyPlayers( _my_players );
        // Started by name with the reset-scroll flag set to true; RefreshTables starts the same
        // coroutine by name, with the caller's flag.
        StartCoroutine("SettingPlayerListPanel", true);
    }

    // Update is called once per frame
    void Update () {
    }

    void OnEnable(){
    }

    /// <summary>
    /// Reloads the player counts, refreshes the label, asks the tab manager to build every tab's
    /// icons and waits for it to finish. It then tells ikbSelectPanel, plus only the popup whose
    /// mode matches myScreenMode, that the panel is ready.
    /// </summary>
    private IEnumerator SettingPlayerListPanel( bool _is_reset_scroll )
    {
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        // Player capacity and the premium extra capacity; InitLabels shows the extra part only
        // when it is above zero.
        this.numberOfPlayersTotal = lu.Player_max;
        this.numberOfPlayersTotalAdd = lu.PremiumMemberPlayerMax;
        LdbMyPlayer lmp_ = LDBManager.Instance.GetTable<LdbMyPlayer>();
        this.numberOfPlayers = lmp_.Players.Length;
        // These counts come straight from the local arrays, not from the filtered tab lists, so
        // the label counts every owned player even while a filter hides some.
        this.numberOfPlayersStaffRoom = lmp_.StaffroomPlayers.Length;

        // スタッフルームの上限は「500」
        this.numberOfPlayersTotalStaffRoom = 500;

        // Called only after all counters are assigned, because InitLabels just formats the stored
        // values.
        InitLabels();

        // True only in growth mode when the popup reports -1 as its base player id, meaning no
        // base is chosen; in every other mode it stays false. The value is handed to
        // SettingPlayerLists unchanged.
        bool _unsetted_base_player_in_ikusei = false;
        if(IKB_MainSetting.ScreenMode.Ikusei == myScreenMode && null != ikuseiPopup)
        {
            _unsetted_base_player_in_ikusei = (-1 == ikuseiPopup.GetBasePlayerManageId());
        }

        // ページコントロールにテーブルを登録する
        yield return StartCoroutine( tab_manager.SettingPlayerLists( _is_reset_scroll, IconFramePrefab, IconBasePrefab, IconPlayerPrefab, _unsetted_base_player_in_ikusei ) );

        // IkbSelectPanelに作成完了を伝える
        if( null != ikbSelectPanel ){
            // ikbSelectPanel is notified in every mode, whenever it is assigned.
            ikbSelectPanel.OnFinishMakeTeamPanel();
        }

        // 育成に作成完了を伝える
        if( null != ikuseiPopup && IKB_MainSetting.ScreenMode.Ikusei==myScreenMode ){
            // Each popup below is notified only when its mode matches; in selling mode, for
            // example, only baikyakuPopup and ikbSelectPanel receive OnFinishMakeTeamPanel.
            ikuseiPopup.OnFinishMakeTeamPanel();
        }

        // 覚醒に作成完了を伝える
        if( null != kakuseiPopup && IKB_MainSetting.ScreenMode.Kakusei==myScreenMode ){
            kakuseiPopup.OnFinishMakeTeamPanel();
        }

        // 売却に作成完了を伝える
        if( null != baikyakuPopup && IKB_MainSetting.ScreenMode.Baikyaku==myScreenMode ){
            baikyakuPopup.OnFinishMakeTeamPanel();
        }

        // 登録に作成完了を伝える
        if( null != tourokuPopup && IKB_MainSetting.ScreenMode.Touroku==myScreenMode ){
            tourokuPopup.OnFinishMakeTeamPanel();
        }

        // 習得に作成完了を伝える
        if( null != skillSyuutokuPopup && IKB_MainSetting.ScreenMode.SkillSyuutoku==myScreenMode ){
            skillSyuutokuPopup.OnFinishMakeTeamPanel();
        }

        // 留学生選択に作成完了を伝える
        if( null != studyAbroadPlayerSelectPopup && IKB_MainSetting.ScreenMode.SAPlayerSelect==myScreenMode ){
            studyAbroadPlayerSelectPopup.OnFinishMakeTeamPanel();
        }

        // アリーナ選手選択に作成完了を伝える
        if( null != arenaSelectPopup && IKB_MainSetting.ScreenMode.ArenaPlayerSelect==myScreenMode ){
            arenaSelectPopup.OnFinishMakeTeamPanel();
        }
    }

    // 各テーブルに入れるか判定
    private bool isShowPlayer( PlayerListTabManager.TAB target_tab, int icon_data_index )
    {
        // List-controller callback: reads the position and location of the tab's data entry at
        // icon_data_index and applies the tab rules. A tab without a controller never shows
        // anything.
        PlayerListController lc = tab_manager.PlayerListCtrls[ (int)target_tab ];
        if( null==lc ){
            return false;
        }
        return _isShowPlayer( target_tab, (PlayerSorter.E_PLAYER_POSITION)lc.Data_GetDatas()[icon_data_index].position, lc.Data_GetDatas()[icon_data_index].player_at );
    }

    // 各テーブルに入れるか判定
    private bool isShowPlayer( PlayerListTabManager.TAB target_tab, PlayerSorter.PlayerInfo info )
    {
        // Overload used by SortMyPlayers while it builds a tab's list, before that tab's data
        // exists, so position and location are taken from the sorter entry instead.
        return _isShowPlayer( target_tab, (PlayerSorter.E_PLAYER_POSITION)info.position, info.player_at );
    }

    // 各テーブルに入れるか判定
    private bool _isShowPlayer( PlayerListTabManager.TAB target_tab, PlayerSorter.E_PLAYER_POSITION _position, LdbMyPlayer.PLAYER_AT player_at )
    {
        // Tab rules: ALL takes everyone, and PLAYER takes the four field positions wherever the
        // player is kept. HCO takes the HCO position, and OTHER takes any remaining position not
        // kept in the staff room. STAFFROOM takes players by location alone. So a staff-room FW
        // appears in ALL, PLAYER and STAFFROOM, while a staff-room player with another position
        // appears only in ALL and STAFFROOM.
        bool is_show = false;
        switch( target_tab )
        {
            case PlayerListTabManager.TAB.ALL:
            {
                is_show = true;
            }break;
            case PlayerListTabManager.TAB.PLAYER:
            {
                if( PlayerSorter.E_PLAYER_POSITION.FW == _position ||
                    PlayerSorter.E_PLAYER_POSITION.MF == _position ||
                    PlayerSorter.E_PLAYER_POSITION.DF == _position ||
                    PlayerSorter.E_PLAYER_POSITION.GK == _position )
                {
                    is_show = true;
                }
            }break;
            case PlayerListTabManager.TAB.HCO:
            {
                if( PlayerSorter.E_PLAYER_POSITION.HCO == _position )
                {
                    is_show = true;
                }
            }break;
            // OTHER is the complement of PLAYER and HCO, minus staff-room players, so a player
            // outside the staff room with an unlisted position lands only here and in ALL.
            case PlayerListTabManager.TAB.OTHER:
            {
                if( PlayerSorter.E_PLAYER_POSITION.FW != _position &&
                    PlayerSorter.E_PLAYER_POSITION.MF != _position &&
                    PlayerSorter.E_PLAYER_POSITION.DF != _position &&
                    PlayerSorter.E_PLAYER_POSITION.GK != _position &&
                    PlayerSorter.E_PLAYER_POSITION.HCO != _position &&
                    LdbMyPlayer.PLAYER_AT.STAFF_ROOM != player_at )
                {
                    is_show = true;
                }
            }break;
            case PlayerListTabManager.TAB.STAFFROOM:
            {
                // Position is ignored here; every player whose location is the staff room is
                // included.
                is_show = LdbMyPlayer.PLAYER_AT.STAFF_ROOM == player_at;
            }break;
            // Any tab value not handled above, such as the tab used as the loop bound in
            // SortMyPlayers, shows nothing.
            default: break;
        }
        return is_show;
    }

    void MakePlayerIcon( int _data_index, GameObject _go_parent )
    {
        // The can-awaken flag is on only in awakening mode with its popup assigned; it is passed
        // on so the icon builder can add the awakening label.
        bool is_disp_can_kakusei = false;
        if(null != kakuseiPopup && IKB_MainSetting.ScreenMode.Kakusei == myScreenMode)
        {
            is_disp_can_kakusei = true;
        }

        CleatePlayerIcon( _data_index, _go_parent, is_disp_can_kakusei );
    }

    // プレイヤーアイコン作成
    public void CleatePlayerIcon(int _data_index, GameObject _go_parent, bool _is_disp_can_kakusei=false ){
    }
    
    /// <summary>
    /// Instantiates IconPlayerPrefab under the parent and decorates it for the current mode from
    /// the player's management id and status. If the master record for _ply_mst_id is missing, the
    /// bare prefab instance is returned with its prefab name and no decoration. The caller owns the
    /// returned object, which the swap methods below attach their own tap handlers to.
    /// </summary>
    public GameObject CleatePlayerIcon( long _ply_mng_id, int _ply_mst_id, GameObject _go_parent, E_DISP_STATUS _disp_status = E_DISP_STATUS.SHOW, bool _is_disp_can_kakusei=false, bool _is_locked=false )
    {
        GameObject _go_icon = null;

		// NGUITools.AddChild parents the new instance under _go_parent and places it on the
		// parent's layer.
		_go_icon = NGUITools.AddChild( _go_parent, IconPlayerPrefab );
		
		Transform _transform = _go_icon.transform;
		Vector3 vPos = _transform.localPosition;
		// Only z is changed, to -2.0, keeping the prefab's x and y.
		vPos.z = -2.0f;
		_transform.localPosition = vPos;
		
		// 選手情報の取得
		PlayerMasterAsset _plm = PlayerMasterManager.Instance.Get( _ply_mst_id );
		if(_plm != null){
			// 選手の名前を設定
			string _ply_name = _plm.name_s;
			// The GameObject is renamed to the master's short name; OnTapPlayer and other lookups
			// in this class rely on components, not on this name.
			_go_icon.name = _ply_name;

			// 選手アイコンの設定
			IKB_IconPlayer _iplyIcon = _go_icon.GetComponent<IKB_IconPlayer>();
            // A tap anywhere on this icon opens the detail popup through OnTapPlayer. The
            // mode-specific selection handler is a separate onTapItem delegate that callers or
            // SetScreenUI_One assign.
            IKB_DragDropItem dragDropItem = _go_icon.GetComponent<IKB_DragDropItem>();
            if( null != dragDropItem ){
                dragDropItem.InitParent();
                dragDropItem.onTapPlayerIcon = new IKB_DragDropItem.OnTapPlayerIcon( this.OnTapPlayer );
            }

            // Sell price is shown in growth, awakening, selling and registration modes and hidden
            // in skill-learning and both selection modes.
            bool _show_sellprice    = IKB_MainSetting.ScreenMode.Ikusei == myScreenMode ||
                                      IKB_MainSetting.ScreenMode.Kakusei == myScreenMode || 
                                      IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode || 
                                      IKB_MainSetting.ScreenMode.Touroku == myScreenMode ? true : false;
            bool _show_oshi_display = false;
            PlayerIconC _iconC = _iplyIcon.playerIconTypeC;
            // The local position is saved before Init and written back after it, so any move Init
            // makes to the icon's transform is undone.
            Vector3 _icon_pos = _iconC.transform.localPosition;
            _iconC.Init( _ply_mng_id, _show_sellprice, _show_oshi_display, 0, false, true, false, false, -1, -1, true );
            _iconC.transform.localPosition = _icon_pos;
            // The icon starts with no warning and the normal warning color; the branches below
            // switch them on.
            _iplyIcon.playerIconTypeC.ShowWarning( false, string.Empty );
            _iplyIcon.playerIconTypeC.ChangeWarningColor(false);

            // マスク表示
            if( _disp_status == E_DISP_STATUS.SHOW_WITH_MASK ){
				_iplyIcon.playerIconTypeC.ShowMaskSprite( true );
            }else if( _disp_status == E_DISP_STATUS.SHOW_CANNOT_REGIST ){
				_iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                _iplyIcon.playerIconTypeC.ShowWarning( true, "登録不可" );
                _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
            }else if( _is_locked && myScreenMode == IKB_MainSetting.ScreenMode.ArenaPlayerSelect ){
                _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                _iplyIcon.playerIconTypeC.ShowWarning( true, "お気に入り" );
                _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
            }

            // 留学中表示
            if( _disp_status == E_DISP_STATUS.SHOW_STUDYING ){
                _iplyIcon.playerIconTypeC.UseStudyingMaskSprite( true );
            }
            else{
                _iplyIcon.playerIconTypeC.UseStudyingMaskSprite( false );
            }

            // 覚醒可能ラベル
            if( null != kakuseiPopup ){
                if( _is_disp_can_kakusei && kakuseiPopup.CanKakusei( _ply_mng_id )){
                    _iplyIcon.playerIconTypeC.ShowWarning2( true, "覚醒可" );
                    _iplyIcon.playerIconTypeC.ShowKakuseiOk( true );
                }
            }

            // バッジ表示
            if( null != baikyakuPopup && IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode){
                int sell_index = baikyakuPopup.GetSellPlayerIndex( _ply_mng_id );
                if( 0 <= sell_index ) _iplyIcon.playerIconTypeC.SetBadge(true,sell_index+1);
            }

            // スタメン選手は表示する
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
            int deck_id = lu.Deck_id;

            // アイコンに表示
            bool _is_in_stamen = ld.CheckDeckMember( _ply_mng_id );
            bool _is_in_bench  = ld.CheckDeckBench( _ply_mng_id );
            // Membership in any deck, as a starter or on the bench, shows the deck warning.
            // Because ShowWarning runs again here, it replaces the cannot-register or locked text
            // set above for a player who is also in a deck.
            if( _is_in_stamen || _is_in_bench ){
                // The highlight color is used only for the current deck. A member of another deck
                // gets the normal color, which also clears the highlight set by the
                // cannot-register or locked branch.
                if( ld.CheckCurDeckMember( _ply_mng_id ) ){
                    _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
                }else{
                    _iplyIcon.playerIconTypeC.ChangeWarningColor(false);
                }
                _iplyIcon.playerIconTypeC.ShowWarning( true, "デッキ" );
            }
		}

        return _go_icon;
    }

    /// <summary>
    /// Same decoration as CleatePlayerIcon, for an icon placed in a selection slot. It uses
    /// InitWithScale, which takes fewer arguments, and it does not reset the warning color at the
    /// start, so the color stays as the prefab or InitWithScale leaves it until a branch below
    /// changes it.
    /// </summary>
    public GameObject CleateSlotPlayerIcon( long _ply_mng_id, int _ply_mst_id, GameObject _go_parent, E_DISP_STATUS _disp_status = E_DISP_STATUS.SHOW, bool _is_disp_can_kakusei=false, bool _is_locked = false)
    {
        GameObject _go_icon = null;

        _go_icon = NGUITools.AddChild( _go_parent, IconPlayerPrefab );
        
        Transform _transform = _go_icon.transform;
        Vector3 vPos = _transform.localPosition;
        vPos.z = -2.0f;
        _transform.localPosition = vPos;
        
        // 選手情報の取得
        PlayerMasterAsset _plm = PlayerMasterManager.Instance.Get( _ply_mst_id );
        if(_plm != null){
            // 選手の名前を設定
            string _ply_name = _plm.name_s;
            _go_icon.name = _ply_name;

            // 選手アイコンの設定
            IKB_IconPlayer _iplyIcon = _go_icon.GetComponent<IKB_IconPlayer>();
            IKB_DragDropItem dragDropItem = _go_icon.GetComponent<IKB_DragDropItem>();
            if( null != dragDropItem ){
                dragDropItem.InitParent();
                dragDropItem.onTapPlayerIcon = new IKB_DragDropItem.OnTapPlayerIcon( this.OnTapPlayer );
            }

            bool _show_sellprice    = IKB_MainSetting.ScreenMode.Ikusei == myScreenMode ||
                                      IKB_MainSetting.ScreenMode.Kakusei == myScreenMode || 
                                      IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode || 
                                      IKB_MainSetting.ScreenMode.Touroku == myScreenMode ? true : false;
            bool _show_oshi_display = false;
            PlayerIconC _iconC = _iplyIcon.playerIconTypeC;
            Vector3 _icon_pos = _iconC.transform.localPosition;
            // The arguments match the first eight passed to Init in CleatePlayerIcon.
            _iconC.InitWithScale( _ply_mng_id, _show_sellprice, _show_oshi_display, 0, false, true, false, false );
            _iconC.transform.localPosition = _icon_pos;
            _iplyIcon.playerIconTypeC.ShowWarning( false, string.Empty );

            // マスク表示
            if( _disp_status == E_DISP_STATUS.SHOW_WITH_MASK ){
                _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
            }else if( _disp_status == E_DISP_STATUS.SHOW_CANNOT_REGIST ){
                _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                _iplyIcon.playerIconTypeC.ShowWarning( true, "登録不可" );
                _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
            }else if( _is_locked && myScreenMode == IKB_MainSetting.ScreenMode.ArenaPlayerSelect ){
                _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                _iplyIcon.playerIconTypeC.ShowWarning( true, "お気に入り" );
                _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
            }

            // 留学中表示
            if( _disp_status == E_DISP_STATUS.SHOW_STUDYING ){
                _iplyIcon.playerIconTypeC.UseStudyingMaskSprite( true );
            }
            else{
                _iplyIcon.playerIconTypeC.UseStudyingMaskSprite( false );
            }

            // 覚醒可能ラベル
            if( null != kakuseiPopup ){
                if( _is_disp_can_kakusei && kakuseiPopup.CanKakusei( _ply_mng_id )){
                    _iplyIcon.playerIconTypeC.ShowWarning2( true, "覚醒可" );
                    _iplyIcon.playerIconTypeC.ShowKakuseiOk( true );
                }
            }

            // バッジ表示
            if( null != baikyakuPopup && IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode){
                int sell_index = baikyakuPopup.GetSellPlayerIndex( _ply_mng_id );
                if( 0 <= sell_index ) _iplyIcon.playerIconTypeC.SetBadge(true,sell_index+1);
            }

            // スタメン選手は表示する
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
            int deck_id = lu.Deck_id;

            // アイコンに表示
            bool _is_in_stamen = ld.CheckDeckMember( _ply_mng_id );
            bool _is_in_bench  = ld.CheckDeckBench( _ply_mng_id );
            if( _is_in_stamen || _is_in_bench ){
                if( ld.CheckCurDeckMember( _ply_mng_id ) ){
                    _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
                }else{
                    _iplyIcon.playerIconTypeC.ChangeWarningColor(false);
                }
                _iplyIcon.playerIconTypeC.ShowWarning( true, "デッキ" );
            }
        }

        return _go_icon;
    }
    
    /// <summary>
    /// Creates the add-bench placeholder icon: AddBenchPrefab scaled to 1.42 on x and y, named
    /// "AddBench" and marked ADDBENCH. The status and can-awaken parameters are not read.
    /// </summary>
    public GameObject CleateAddBenchIcon(GameObject _go_parent, E_DISP_STATUS _disp_status = E_DISP_STATUS.SHOW, bool _is_disp_can_kakusei=false)
    {
        GameObject _go_icon = null;

        _go_icon = NGUITools.AddChild( _go_parent, AddBenchPrefab );
        
        Transform _transform = _go_icon.transform;
        Vector3 vPos = _transform.localPosition;
        vPos.z = -2.0f;
        _transform.localPosition = vPos;
        {
            // The list version uses 1.42 and the slot version 1.28; z keeps the prefab's scale.
            float xScl = 1.42f;
            float yScl = 1.42f;

            Vector3 vScl = _transform.localScale;
            _transform.localScale = new Vector3( xScl, yScl, vScl.z );
        }

		// 選手の名前を設定
		string _ply_name = "AddBench";
		_go_icon.name = _ply_name;

        // 選手アイコンの設定
        IKB_DragDropItem dragDropItem = _go_icon.GetComponent<IKB_DragDropItem>();
        if( null != dragDropItem ){
            dragDropItem.InitParent();
            dragDropItem.onTapPlayerIcon = new IKB_DragDropItem.OnTapPlayerIcon( this.OnTapPlayer );
        }
		IKB_IconPlayer _iplyIcon = _go_icon.GetComponent<IKB_IconPlayer>();
        // The ADDBENCH kind makes OnTapPlayer return at once, and the registration tap handlers
        // check this kind to tell the placeholder from a real player.
        _iplyIcon.SetIconKind(IKB_IconPlayer.IconKind.ADDBENCH);

        return _go_icon;
    }

    /// <summary>
    /// Slot-sized counterpart of CleateAddBenchIcon; only the 1.28 scale differs.
    /// </summary>
    public GameObject CleateSlotAddBenchIcon(GameObject _go_parent, E_DISP_STATUS _disp_status = E_DISP_STATUS.SHOW, bool _is_disp_can_kakusei=false)
    {
        GameObject _go_icon = null;

        _go_icon = NGUITools.AddChild( _go_parent, AddBenchPrefab );

        Transform _transform = _go_icon.transform;
        Vector3 vPos = _transform.localPosition;
        vPos.z = -2.0f;
        _transform.localPosition = vPos;
        {
            float xScl = 1.28f;
            float yScl = 1.28f;

            Vector3 vScl = _transform.localScale;
            _transform.localScale = new Vector3( xScl, yScl, vScl.z );
        }

        // 選手の名前を設定
        string _ply_name = "AddBench";
        _go_icon.name = _ply_name;

        // 選手アイコンの設定
        IKB_DragDropItem dragDropItem = _go_icon.GetComponent<IKB_DragDropItem>();
        if( null != dragDropItem ){
            dragDropItem.InitParent();
            dragDropItem.onTapPlayerIcon = new IKB_DragDropItem.OnTapPlayerIcon( this.OnTapPlayer );
        }
        IKB_IconPlayer _iplyIcon = _go_icon.GetComponent<IKB_IconPlayer>();
        _iplyIcon.SetIconKind(IKB_IconPlayer.IconKind.ADDBENCH);

        return _go_icon;
    }

    /// <summary>
    /// List-controller callback that decorates an icon already created by the tab manager.
    /// _data_index addresses the PlayerInfo list and the icon array, while _disp_index addresses
    /// the icon-root array. Unlike CleatePlayerIcon, it sets the mask, can-awaken label and badge
    /// both on and off, so it can be run again on an icon that already carries state.
    /// </summary>
    private void setPlayerIcon( PlayerListTabManager.TAB _target_tab, int _data_index, int _disp_index )
    {
        // A tab without a controller has no icons, so there is nothing to decorate and the mode
        // tap handler is not bound either.
        PlayerListController lc = tab_manager.PlayerListCtrls[ (int)_target_tab ];
        if( null==lc ){
            return ;
        }

        List<PlayerInfo> list_p = lc.Data_GetOtherDatas();
        // The PlayerInfo list and the PLAYER_DATA list are built together in SortMyPlayers and
        // stay aligned index for index, so _data_index picks the same player in both.
        LdbMyPlayer.MyPlayer _ply = list_p[_data_index].player;
        {
            // 選手情報の取得
            PlayerMasterAsset _plm = PlayerMasterManager.Instance.Get(_ply.player_id);
            if(_plm != null){
                // 選手の名前を設定
                string _ply_name = GetPlayerName( _ply.player_mng_id );
                lc.View_GetGosPlayerIcon()[_data_index].name = _ply_name;

                // 選手アイコンの設定
                IKB_IconPlayer _iplyIcon = lc.View_GetGosPlayerIcon()[_data_index].GetComponent<IKB_IconPlayer>();
                IKB_DragDropItem dragDropItem = lc.View_GetGosPlayerIcon()[_data_index].GetComponent<IKB_DragDropItem>();
                // The tap-to-detail handler is set on every decoration pass; assigning with =
                // replaces any earlier delegate instead of stacking them.
                dragDropItem.onTapPlayerIcon = new IKB_DragDropItem.OnTapPlayerIcon( this.OnTapPlayer );

                bool _show_sellprice    = IKB_MainSetting.ScreenMode.Ikusei == myScreenMode ||
                                          IKB_MainSetting.ScreenMode.Kakusei == myScreenMode || 
                                          IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode || 
                                          IKB_MainSetting.ScreenMode.Touroku == myScreenMode ? true : false;
                bool _show_oshi_display = false;
                PlayerIconC _iconC = _iplyIcon.playerIconTypeC;
                Vector3 _icon_pos = _iconC.transform.localPosition;
                // Staff-room icons also get the skill name added as switchable info before Init,
                // so only this tab shows it.
                if( PlayerListTabManager.TAB.STAFFROOM == _target_tab ){
                    _iplyIcon.playerIconTypeC.AddSwitchInfo( new PlayerIconBase.E_SWITCH_DISP_INFO_TYPE[]{ PlayerIconBase.E_SWITCH_DISP_INFO_TYPE.SKILL_NAME }, true );
                }
                // Same Init arguments as CleatePlayerIcon; the saved local position is restored
                // after it.
                _iplyIcon.playerIconTypeC.Init( _ply.player_mng_id, _show_sellprice, _show_oshi_display, 0, false, true, false, false, -1, -1, true );
                _iconC.transform.localPosition = _icon_pos;

                _iplyIcon.playerIconTypeC.ShowWarning( false, string.Empty );
                _iplyIcon.playerIconTypeC.ChangeWarningColor(false);

                // マスク表示
                {
                    PlayerInfo _info = list_p[_data_index];
                    // Here the locked-player check in arena mode comes first, then the deck mask,
                    // then cannot-register. A locked arena player marked SHOW_CANNOT_REGIST shows
                    // the locked text on this path, but the cannot-register text in
                    // CleatePlayerIcon.
                    if( _info.player.is_locked && myScreenMode == IKB_MainSetting.ScreenMode.ArenaPlayerSelect ){
                        _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                        _iplyIcon.playerIconTypeC.ShowWarning( true, "お気に入り" );
                        _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
                    }else if( E_DISP_STATUS.SHOW_WITH_MASK == _info.status ){
                        _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                    }else if( E_DISP_STATUS.SHOW_CANNOT_REGIST == _info.status ){
                        _iplyIcon.playerIconTypeC.ShowMaskSprite( true );
                        _iplyIcon.playerIconTypeC.ShowWarning( true, "登録不可" );
                        _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
                    }else{
                        // Explicitly unmasked, so a previous masked state does not survive a
                        // redraw once the status is back to SHOW.
                        _iplyIcon.playerIconTypeC.ShowMaskSprite( false );
                    }
                }
                // 留学中表示
                {
                    PlayerInfo _info = list_p[_data_index];
                    if( _info.status == E_DISP_STATUS.SHOW_STUDYING ){
                        _iplyIcon.playerIconTypeC.UseStudyingMaskSprite( true );
                    }
                    else{
                        _iplyIcon.playerIconTypeC.UseStudyingMaskSprite( false );
                    }
                }

                // 覚醒可能ラベル
                if( null != kakuseiPopup && IKB_MainSetting.ScreenMode.Kakusei == myScreenMode ){
                    if( kakuseiPopup.CanKakusei( _ply.player_mng_id )){
                        _iplyIcon.playerIconTypeC.ShowWarning2( true, "覚醒可" );
                        _iplyIcon.playerIconTypeC.ShowKakuseiOk( true );
                    }
                    else{
                        _iplyIcon.playerIconTypeC.ShowWarning2( false, string.Empty );
                        _iplyIcon.playerIconTypeC.ShowKakuseiOk( false );
                    }
                }

                // バッジ表示
                if( null != baikyakuPopup && IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode){
                    int sell_index = baikyakuPopup.GetSellPlayerIndex( _ply.player_mng_id );
                    // バッジ表示
                    if( 0 <= sell_index ) _iplyIcon.playerIconTypeC.SetBadge(true,sell_index+1);
                    // バッジ
                    else _iplyIcon.playerIconTypeC.SetBadge(false,0);
                }

                // スタメン選手は表示する
                LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
                LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
                int deck_id = lu.Deck_id;
                long _player_mng_id = _ply.player_mng_id;
                // アイコンに表示
                bool _is_in_stamen = ld.CheckDeckMember( _player_mng_id );
                bool _is_in_bench  = ld.CheckDeckBench( _player_mng_id );
                // The deck warning is only ever switched on here; for a player in no deck, the
                // warning stays as the mask branch above left it.
                if( _is_in_stamen || _is_in_bench ){
                    if( ld.CheckCurDeckMember( _player_mng_id ) ){
                        _iplyIcon.playerIconTypeC.ChangeWarningColor(true);
                    }else{
                        _iplyIcon.playerIconTypeC.ChangeWarningColor(false);
                    }
                    _iplyIcon.playerIconTypeC.ShowWarning( true, "デッキ" );
                }
            }
        }

        // Binds the mode's tap handler to every drag-drop item under this icon root, which is why
        // icons only respond to selection taps after decoration.
        SetScreenUI_One( myScreenMode, lc.View_GetGosIconRoot()[_disp_index] );
    }

    /// <summary>
    /// Finds a player's icon in one tab by scanning the tab's icon objects for a child
    /// PlayerIconBase whose player_id equals the management id; the first match wins. It returns
    /// null when the tab has no controller, no icon array, or no match.
    /// </summary>
    public GameObject GetPlayerIconObject( PlayerListTabManager.TAB _target_tab, long _ply_mng_id ){
        GameObject go = null;

        PlayerListController lc = tab_manager.PlayerListCtrls[ (int)_target_tab ];
        if( null==lc ){
            return go;
        }

        GameObject[] gameObjects = lc.View_GetGosPlayerIcon();
        if( null != gameObjects ){
            for( int i=0; i<gameObjects.Length; i++ ){
                if( null != gameObjects[i] ){
                    PlayerIconBase pi = gameObjects[i].GetComponentInChildren<PlayerIconBase>();

                    // プレイヤーIDが同じならば取得
                    if( null != pi && _ply_mng_id == pi.player_id ) {
                        // Stops at the first matching icon, so only one icon per tab is returned
                        // even if the player appears twice.
                        go = gameObjects[i];
                        break;
                    }
                }
            }
        }

        return go;
    }

    /**
     * 指定のプレイヤーの、指定していタブでのインデックスを返す
     */
    public int GetPlayerDataIndex( PlayerListTabManager.TAB _target_tab, long _ply_mng_id)
    {
        // Stays -1 when the tab has no controller or the player is not in its list; callers must
        // check for -1 before indexing.
        int data_index = -1;

        PlayerListController lc = tab_manager.PlayerListCtrls[ (int)_target_tab ];
        if( null==lc ){
            return data_index;
        }

        // The index found here also addresses the tab's PlayerInfo list and icon-root array, since
        // those are kept aligned with this list.
        List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
        for( int i = 0; i < _ply_datas.Count; i++ )
        {
            // プレイヤーIDが同じならば取得
            if( _ply_mng_id == _ply_datas[i].id )
            {
                data_index = i;
                break;
            }
        }

        return data_index;
    }

    /**
     * 全テーブルを破棄リフレッシュ
     */
    public void RefreshTables( bool _is_reset_scroll )
    {
        // Deletes the icon objects of every tab but leaves the data lists alone, so the rebuild
        // reuses the order and statuses that SortMyPlayers and the status setters stored.
        foreach( PlayerListController lc in tab_manager.PlayerListCtrls )
        {
            if( null==lc )
            {
                continue;
            }
            // The rebuild below is a coroutine, so new icons appear over later frames, not when
            // this method returns.
            lc.View_DeleteIconObjects();
        }
        // 再描画
        StartCoroutine("SettingPlayerListPanel", _is_reset_scroll );
    }

    /**
     * 指定のプレイヤーの、全アイコンのマスク表示ON/OFFを行う
     **/
    public void SetIconMask( bool mask, long _player_manage_id )
    {
        // Masks or unmasks the player's icon in every tab, then records the matching status.
        // Unmasking writes SHOW, replacing a SHOW_STUDYING or SHOW_CANNOT_REGIST status, which the
        // next redraw then shows without that marking.
        foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
            if( null==lc ){
                continue;
            }

            List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
            GameObject[] gos = null;
            for( int i=0; i<_ply_datas.Count; i++ )
            {
                // The scan does not stop at a match, so a player listed twice in a tab has both
                // icons changed.
                if( _player_manage_id == _ply_datas[i].id )
                {
                    gos = lc.View_GetGosIconRoot();
                    // The icon-root array is indexed by data index here and checked for bounds and
                    // null, since a tab's icons may not have been built yet.
                    if( gos != null && 0 <= i && gos.Length > i && null != gos[i] )
                    {
                        IKB_IconPlayer iplayer = gos[i].GetComponentInChildren<IKB_IconPlayer>();
                        if(null != iplayer){
                            PlayerIconC iconC = iplayer.playerIconTypeC;
                            iconC.ShowMaskSprite( mask );
                        }
                    }
                }
            }
        }

        // プレイヤーの状態を変更
        SetDispStatus( _player_manage_id, mask ? E_DISP_STATUS.SHOW_WITH_MASK : E_DISP_STATUS.SHOW );
    }

    /**
     * 予定選手（リストの選手情報）をマスク表示し直す
     **/
    public void SetPlayersIconMask( bool mask, List<PlayerInfo> ip )
    {
        // For each listed player, the visual mask is applied in every tab, then the status is
        // recorded through SetPlayerInfoDispStatus, which, unlike SetDispStatus, updates every
        // matching entry in a tab.
        foreach(PlayerInfo info in ip)
        {
            foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
                if( null==lc ){
                    continue;
                }

                GameObject[] gos = lc.View_GetGosIconRoot();
                List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
                for( int i=0; i<_ply_datas.Count; i++ )
                {
                    if( info.player.player_mng_id == _ply_datas[i].id )
                    {
                        if( gos != null && 0 <= i && gos.Length > i && null != gos[i] )
                        {
                            IKB_IconPlayer iplayer = gos[i].GetComponentInChildren<IKB_IconPlayer>();
                            if(null != iplayer){
                                PlayerIconC iconC = iplayer.playerIconTypeC;
                                iconC.ShowMaskSprite( mask );
                            }
                        }
                    }
                }
            }

            // プレイヤーの状態を変更
            SetPlayerInfoDispStatus( info.player.player_mng_id, mask ? E_DISP_STATUS.SHOW_WITH_MASK : E_DISP_STATUS.SHOW );
        }

    }

    /**
     * 指定のプレイヤーの、全タブのアイコンのマスク表示とコライダーを制御する。
     **/
    public void SetIconMaskAndCollider( bool mask, long _player_manage_id )
    {
        // Covers tabs from ALL up to, but not including, IWAKE, and finds the icon in each through
        // GetPlayerIconObject.
        for( int i=(int)PlayerListTabManager.TAB.ALL; i<(int)PlayerListTabManager.TAB.IWAKE; i++ ){
            GameObject _disp_icon = GetPlayerIconObject( (PlayerListTabManager.TAB)i, _player_manage_id );

            // Unity's bool conversion is false for both null and destroyed objects, so tabs
            // without a live icon are skipped.
            if( _disp_icon )
            {
                PlayerIconC _plIcon = _disp_icon.GetComponentInChildren<PlayerIconC>();
                if( _plIcon ) {
                    print("lighten the player....");
					_plIcon.ShowMaskSprite( mask );
                }

                // A masked icon has its BoxCollider, and the one on its parent, disabled, so it
                // stops receiving taps until it is unmasked.
                BoxCollider bc = _disp_icon.GetComponent<BoxCollider>();
                if(bc!=null)
                {
                    bc.enabled = !mask;
                }

                BoxCollider bc2 = _disp_icon.transform.parent.gameObject.GetComponent<BoxCollider>();
                if(bc2!=null)
                {
                    bc2.enabled = !mask;
                }

            }
        }

        // プレイヤーの状態を変更
        SetDispStatus( _player_manage_id, mask ? E_DISP_STATUS.SHOW_WITH_MASK : E_DISP_STATUS.SHOW );
    }

    /**
     * ステータスの表示ステータスを変える
     **/
    public void SetPlayerInfoDispStatus( long ply_mng_id, E_DISP_STATUS dispStatus )
    {
        // Writes the status into every matching PlayerInfo entry of every tab, with no early exit.
        foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
            if( null==lc ){
                continue;
            }
            List<PlayerInfo> pi_list = lc.Data_GetOtherDatas();
            List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
            for( int i=0; i<_ply_datas.Count; i++ ){
                if( _ply_datas[i].id == ply_mng_id ){
                    // The entry is read, changed and stored back at the same index, which keeps
                    // the change whether PlayerInfo is a class or a struct.
                    PlayerInfo pi = pi_list[i];
                    pi.status = dispStatus;
                    pi_list[i] = pi;
                }
            }
        }
    }

    /**
     * 指定のプレイヤーのバッジをONOFFする
     **/
    public void SetIconBadge( bool _show, long _player_manage_id, int _num )
    {
        // Only the badge on the icon changes; no PlayerInfo status is touched. OnTapIconBaikyaku
        // uses this to renumber badges after a removal.
        foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
            if( null==lc ){
                continue;
            }
            List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
            for( int i=0; i<_ply_datas.Count; i++ ){
                if( _player_manage_id == _ply_datas[i].id ){
                    GameObject[] gos = lc.View_GetGosIconRoot();
                    if( gos != null && 0 <= i && gos.Length > i && null != gos[i] ){
                        IKB_IconPlayer iplayer = gos[i].GetComponentInChildren<IKB_IconPlayer>();
                        if(null != iplayer){
                            PlayerIconC iconC = iplayer.playerIconTypeC;
                            iconC.SetBadge( _show, _num );
                        }
                    }
                }
            }
        }
    }

    /**
     * 予定選手（リストの選手情報）のデッキ表示
     **/
    public void SetPlayersIconShowDeck(  bool _show, List<PlayerInfo> ip )
    {
        // For each listed player, every tab's icon gets the deck warning shown or hidden according
        // to _show, with the highlight color chosen by whether the player is in the current deck.
        foreach(PlayerInfo info in ip)
        {
            foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
                if( null==lc ){
                    continue;
                }

                GameObject[] gos = lc.View_GetGosIconRoot();
                List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
                for( int i=0; i<_ply_datas.Count; i++ )
                {
                    if( info.player.player_mng_id == _ply_datas[i].id )
                    {
                        if( gos != null && 0 <= i && gos.Length > i && null != gos[i] )
                        {
                            IKB_IconPlayer iplayer = gos[i].GetComponentInChildren<IKB_IconPlayer>();
                            if(null != iplayer){
                                PlayerIconC iconC = iplayer.playerIconTypeC;
                                LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
                                if( ld.CheckCurDeckMember( info.player.player_mng_id ) ){
                                    iconC.ChangeWarningColor(true);
                                }else{
                                    iconC.ChangeWarningColor(false);
                                }
                                // The color is set before the visibility, so when _show is false
                                // the color is still updated but the warning is hidden.
                                iconC.ShowWarning( _show, "デッキ" );
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns the warning state of the first matching entry in the first tab that lists the
    /// player. If that entry's icon is missing, it returns false at once without trying later tabs,
    /// and it returns false when no tab lists the player.
    /// </summary>
    public bool IsPlayersIconWarning( long _player_manage_id )
    {
        foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
            if( null==lc ){
                continue;
            }
            List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
            for( int i=0; i<_ply_datas.Count; i++ ){
                if( _player_manage_id == _ply_datas[i].id ){
                    GameObject[] gos = lc.View_GetGosIconRoot();
                    if( gos != null && 0 <= i && gos.Length > i && null != gos[i] ){
                        IKB_IconPlayer iplayer = gos[i].GetComponentInChildren<IKB_IconPlayer>();
                        if(null != iplayer){
                            return iplayer.GetWarningActive();
                        }
                    }
                    // This return sits inside the match, so a tab whose icons are not built yet
                    // ends the search.
                    return false;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Resolves a management id to a display name through the local player record and then its
    /// master record; it returns an empty string when the table or the master record is missing.
    /// The long parameter type keeps this overload apart from the master-id version below.
    /// </summary>
    static string GetPlayerName( long player_mng_id )
    {
        string _ply_name = string.Empty;

        LdbMyPlayer lmp_ = LDBManager.Instance.GetTable<LdbMyPlayer>();
        if( null != lmp_ ){
            LdbMyPlayer.MyPlayer player= lmp_.GetPlayerByMngId( player_mng_id );
            PlayerMasterAsset _plm = PlayerMasterManager.Instance.Get( player.player_id );
            if( null != _plm ) {
                _ply_name = _plm.name_s;
            }
        }

        return _ply_name;
    }    

    /// <summary>
    /// Master-id lookup; an int argument binds here, a long argument to the overload above.
    /// </summary>
    static string GetPlayerName( int player_mst_id )
    {
        string _ply_name = string.Empty;

        PlayerMasterAsset _plm = PlayerMasterManager.Instance.Get( player_mst_id );
        if( null != _plm ) {
            _ply_name = _plm.name_s;
        }

        return _ply_name;
    }    

    /// <summary>
    /// Rebuilds every tab's ordered list. It walks PlayerSorter.Info after SortInfo2, so that order
    /// becomes list order. Each player lands in one of three buckets: passed the filter and belongs
    /// to the tab, forced in, or neither but still shown. The tab gets the buckets joined in that
    /// order, and the size of the first bucket goes to the tab manager as the sortable count. A
    /// null argument re-sorts each tab's existing list.
    /// </summary>
    private void SortMyPlayers( List<PlayerInfo> default_my_players )
    {
        // Runs once before the tab loop, so every tab follows the same sorter order.
        PlayerSorter.SortInfo2();
        LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

        // IWAKE is the exclusive upper bound, so tabs with lower enum values are rebuilt and IWAKE
        // itself is not.
        for( int tab=0; tab<(int)PlayerListTabManager.TAB.IWAKE; tab++ )
        {
            if( null == this.tab_manager.PlayerListCtrls[tab] )
            {
                continue;
            }

            // あらかじめ、TeamPanelのほうに全てのプレイヤーデータのリストを持っている
            List<PlayerInfo> my_players;
            // With null, each tab starts from its own current list, so the re-sort covers only
            // players already in that tab and keeps their stored statuses.
            if( null == default_my_players ){
                my_players = new List<PlayerInfo>( tab_manager.PlayerListCtrls[ tab ].Data_GetOtherDatas() );
            }else{
                my_players = new List<PlayerInfo>( default_my_players );
            }

            List<PlayerInfo> my_players_temp = new List<PlayerInfo>( my_players );

            // First bucket: players that pass the filter settings and belong to this tab.
            List<PlayerInfo> sorted_players = new List<PlayerInfo>();
            // Second bucket: players that fail the filter but are forced in, such as deck members
            // or the slot A player in registration, masked players, or the default growth player.
            List<PlayerInfo> sorted_players2 = new List<PlayerInfo>();
            // Third bucket: players that fail the filter and have no forcing condition; they still
            // appear, after both other buckets.
            List<PlayerInfo> unsorted_players_other = new List<PlayerInfo>();

            // 同じインデックスの部分に対してデータを挿入
            List<PlayerSorter.PlayerInfo> list_sorter_info = PlayerSorter.Info;

            int[] TypeSelectionSettings = PlayerSorter.TypeSelectionSettings;
            int[] PositionSelectionSettings = PlayerSorter.PositionSelectionSettings;
            int[] RareSelectionSettings = PlayerSorter.RareSelectionSettings;
            int[] IkuseiMaterialSelectionSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
            int[][] ConditionSelectionSettings = PlayerSorter.ConditionSelectionSettings;

            // In growth mode the current base id goes to CheckFilter so the filter can take the
            // chosen base into account; -1 means no base.
            long base_player_mng_id = -1;
            if(IKB_MainSetting.ScreenMode.Ikusei == myScreenMode && null != ikuseiPopup)
            {
                base_player_mng_id = ikuseiPopup.GetBasePlayerManageId();
            }

            // For each sorter entry, the matching player is searched in the working list. Each
            // match is removed once used, so later searches get shorter and a player is used at
            // most once per tab.
            for( int i = 0; i < list_sorter_info.Count; i++ )
            {
                PlayerSorter.PlayerInfo _src_info = list_sorter_info[i];
                long player_mng_id = _src_info.player_mng_id;

                // 選手が現在リストにあるか
                for( int j = 0; j < my_players.Count; j++ )
                {
                    // Entries whose management id does not match are skipped; a sorter entry with
                    // no player in the list adds nothing.
                    if( player_mng_id != my_players[ j ].player.player_mng_id )
                    {
                        continue;
                    }

                    // ここでソートデータを登録
                    bool is_filted = PlayerSorter.CheckFilter( my_players[ j ].player.player_mng_id, 
                                                                TypeSelectionSettings,
                                                                PositionSelectionSettings, 
                                                                RareSelectionSettings, 
                                                                ConditionSelectionSettings, 
                                                                IkuseiMaterialSelectionSettings,
                                                                base_player_mng_id );
                    // Example in registration mode, PLAYER tab, sorter order A, B, C: A is an FW
                    // that passes the filter and goes to the first bucket. B fails the filter but
                    // is an MF in the current deck and goes to the second bucket. C fails the
                    // filter, is not in the deck and holds the HCO position, so it is removed and
                    // dropped. The tab list becomes A, B with a sortable count of 1.
                    if( is_filted ){
                        // When the filter passes but the player does not belong to this tab, there
                        // is no removal and no break; the player stays in the working list and is
                        // simply not added.
                        if( this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] ) ){
                            // リストに情報を追加
                            {
                                PlayerInfo pi = new PlayerInfo();
                                pi.status = my_players[ j ].status;
                                pi.player = my_players[ j ].player;
                                pi.position = list_sorter_info[i].position;
                                pi.player_at = list_sorter_info[i].player_at;

                                sorted_players.Add( pi );
                            }

                            // 元のリストから削除
                            my_players.RemoveAt( j );

                            break;
                        }
                    } else if( IKB_MainSetting.ScreenMode.Touroku == myScreenMode ){
                        // 強制出力
                        bool is_in_deck = ld.CheckDeckMember( lu.Deck_id, player_mng_id );
                        // Deck membership here means the user's current deck, as a starter or on
                        // the bench.
                        if( false == is_in_deck ){
                            is_in_deck = ld.CheckDeckBench( lu.Deck_id, player_mng_id );
                        }

                        if( is_in_deck ){
                            // アイコンを表示する、しない
                            bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                            // A forced player who does not belong to this tab is removed from the
                            // working list and not added.
                            if( false == is_show ){
                                // 表示しない
                                my_players.RemoveAt( j );
                                break;
                            }
                            // リストに情報を追加
                            {
                                PlayerInfo pi = new PlayerInfo();
                                pi.status = my_players[ j ].status;
                                pi.player = my_players[ j ].player;
                                pi.position = list_sorter_info[i].position;
                                pi.player_at = list_sorter_info[i].player_at;

                                sorted_players2.Add( pi );
                            }

                            // 元のリストから削除
                            my_players.RemoveAt( j );

                            break;
                        }
                        else if( null != tourokuPopup.SlotAPlayer )
                        {
                            // 強制出力
                            long slotAPlayerId = tourokuPopup.GetSlotAPlayerId();

                            // The slot A player in the registration popup is forced in even when
                            // the filter hides it, so the player already placed in slot A stays
                            // visible in the list.
                            if( slotAPlayerId == player_mng_id ){
                                // アイコンを表示する、しない
                                bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                                if( false == is_show ){
                                    // 表示しない
                                    my_players.RemoveAt( j );
                                    break;
                                }
                                // リストに情報を追加
                                {
                                    PlayerInfo pi = new PlayerInfo();
                                    pi.status = my_players[ j ].status;
                                    pi.player = my_players[ j ].player;
                                    pi.position = list_sorter_info[i].position;
                                    pi.player_at = list_sorter_info[i].player_at;

                                    sorted_players2.Add( pi );
                                }

                                // 元のリストから削除
                                my_players.RemoveAt( j );

                                break;
                            } else {
                                // アイコンを表示する、しない
                                bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                                if( false == is_show ){
                                    // 表示しない
                                    my_players.RemoveAt( j );
                                    break;
                                }

                                // リストに情報を追加
                                {
                                    PlayerInfo pi = new PlayerInfo();
                                    pi.status = my_players[ j ].status;
                                    pi.player = my_players[ j ].player;
                                    pi.position = list_sorter_info[i].position;
                                    pi.player_at = list_sorter_info[i].player_at;

                                    // A player that is neither in the deck nor in slot A still
                                    // appears, in the unfiltered tail.
                                    unsorted_players_other.Add( pi );
                                }

                                // 元のリストから削除
                                my_players.RemoveAt( j );

                                break;
                            }
                        }
                        else{
                            // アイコンを表示する、しない
                            bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                            // This branch runs when slot A is empty, and it also puts non-deck
                            // players into the unfiltered tail.
                            if( false == is_show ){
                                // 表示しない
                                my_players.RemoveAt( j );
                                break;
                            }

                            // リストに情報を追加
                            {
                                PlayerInfo pi = new PlayerInfo();
                                pi.status = my_players[ j ].status;
                                pi.player = my_players[ j ].player;
                                pi.position = list_sorter_info[i].position;
                                pi.player_at = list_sorter_info[i].player_at;

                                unsorted_players_other.Add( pi );
                            }

                            // 元のリストから削除
                            my_players.RemoveAt( j );

                            break;
                        }
                    }
                    else{
                        // 強制表示条件を満たしているならば
                        if( E_DISP_STATUS.SHOW_WITH_MASK == my_players[ j ].status ){
                            // アイコンを表示する、しない
                            bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                            // Outside registration, a masked status forces the player into the
                            // second bucket, so a player picked in a popup stays visible while a
                            // filter is active.
                            if( false == is_show ){
                                // 表示しない
                                my_players.RemoveAt( j );
                                break;
                            }

                            // リストに情報を追加
                            {
                                PlayerInfo pi = new PlayerInfo();
                                pi.status = my_players[ j ].status;
                                pi.player = my_players[ j ].player;
                                pi.position = list_sorter_info[i].position;
                                pi.player_at = list_sorter_info[i].player_at;

                                sorted_players2.Add( pi );
                            }

                            // 元のリストから削除
                            my_players.RemoveAt( j );

                            // In growth mode, the player set as the default selection is also
                            // forced in, even when it fails the filter.
                            break;
                        }else if( IKB_MainSetting.ScreenMode.Ikusei == myScreenMode && IKB_MainSetting.Instance.default_set_ply_mng_id == player_mng_id ){
                            // アイコンを表示する、しない
                            bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                            if( false == is_show ){
                                // 表示しない
                                my_players.RemoveAt( j );
                                break;
                            }

                            // リストに情報を追加
                            {
                                PlayerInfo pi = new PlayerInfo();
                                pi.status = my_players[ j ].status;
                                pi.player = my_players[ j ].player;
                                pi.position = list_sorter_info[i].position;
                                pi.player_at = list_sorter_info[i].player_at;

                                sorted_players2.Add( pi );
                            }

                            // 元のリストから削除
                            my_players.RemoveAt( j );

                            break;
                        }else{
                            // アイコンを表示する、しない
                            bool is_show = this.isShowPlayer( (PlayerListTabManager.TAB)tab, list_sorter_info[i] );
                            // Any other filtered-out player that belongs to the tab still goes
                            // into the unfiltered tail.
                            if( false == is_show ){
                                // 表示しない
                                my_players.RemoveAt( j );
                                break;
                            }

                            // リストに情報を追加
                            {
                                PlayerInfo pi = new PlayerInfo();
                                pi.status = my_players[ j ].status;
                                pi.player = my_players[ j ].player;
                                pi.position = list_sorter_info[i].position;
                                pi.player_at = list_sorter_info[i].player_at;

                                unsorted_players_other.Add( pi );
                            }

                            // 元のリストから削除
                            my_players.RemoveAt( j );

                            break;
                        }
                    }
                }
            }

            // 1回目仕分け分（ソート対象）
            int _sortable_count = sorted_players.Count;

            // 2回目の仕分け分を入れる（ソート対象）
            sorted_players.AddRange( sorted_players2 );

            // 最後にソートしていないリストを入れる（ソート対象外）
            sorted_players.AddRange( unsorted_players_other );

            // The id list and the PlayerInfo list are built from the same joined sequence, so
            // their indexes match; later lookups by data index depend on this.
            List<PlayerListData.PLAYER_DATA> player_list = new List<PlayerListData.PLAYER_DATA>();
            for( int i=0; i<sorted_players.Count; i++ ){
                PlayerListData.PLAYER_DATA pd = new PlayerListData.PLAYER_DATA();
                pd.id = sorted_players[i].player.player_mng_id;
                pd.position = (int)sorted_players[i].position;
                pd.player_at = sorted_players[i].player_at;
                player_list.Add( pd );
            }

            // The count passed here is the size of the first bucket alone, taken before the other
            // buckets were appended.
            tab_manager.SettingPlayerData( (PlayerListTabManager.TAB)tab, player_list, sorted_players, _sortable_count );
        }
    }

    /// <summary>
    /// Masks each id in order; each call goes through SetIconMask and therefore also sets that
    /// player's status to SHOW_WITH_MASK.
    /// </summary>
    public void SetSelectCoachMask( List<long> _player_list )
    {
        for( int i=0; i<_player_list.Count; i++ ){
            SetIconMask( true, _player_list[i] );
        }
    }

    public void RefleshSortTeamMembers()
    {
        // Passing null re-sorts each tab from its current list, keeping stored statuses and the
        // sorter info from the last MakeInfo; only the filter settings are read fresh.
        SortMyPlayers( null );
        // Icons are deleted and rebuilt with the scroll reset, so the view returns to the start
        // after a re-sort.
        RefreshTables( true );
    }

    /// <summary>
    /// Rebuilds all data from the local tables like InitPlayerList, but the caller supplies the
    /// statuses: ids in the first list get SHOW_ONLY_PANEL, ids in the second get SHOW_WITH_MASK.
    /// Deck membership is not masked automatically here, unlike in InitPlayerList. The data is then
    /// re-sorted and the icons rebuilt with the given scroll flag.
    /// </summary>
    public void ReLoadTeamMembers( List<long> _make_but_undisp_ids, List<long> _disp_with_mask_ids, bool _is_reset_scroll )
    {
        LdbArena la = LDBManager.Instance.GetTable<LdbArena>();
        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        // Same layout as in InitPlayerList: team players first, staff-room players after.
        LdbMyPlayer.MyPlayer[] myPlayerArray = new LdbMyPlayer.MyPlayer[lmp.Players.Length + lmp.StaffroomPlayers.Length];
        
        lmp.Players.CopyTo( myPlayerArray, 0 );
        lmp.StaffroomPlayers.CopyTo( myPlayerArray, lmp.Players.Length );

        List<PlayerInfo> _my_players = new List<PlayerInfo>();
        for(int i = 0; i < myPlayerArray.Length; i++)
        {
            PlayerInfo _player_info = new PlayerInfo();

            bool is_dont_make = false;
            int j;
            // Both id lists are searched linearly for each player; a null list makes these loops
            // throw.
            for( j=0; j<_make_but_undisp_ids.Count; j++ ){
                if( myPlayerArray[i].player_mng_id == _make_but_undisp_ids[j] ){
                    is_dont_make = true;
                    break;
                }
            }

            bool is_with_mask = false;
            for( j=0; j<_disp_with_mask_ids.Count; j++ ){
                if( myPlayerArray[i].player_mng_id == _disp_with_mask_ids[j] ){
                    is_with_mask = true;
                    break;
                }
            }

            // Caller lists take precedence over the stored flags: an id in the first list gets
            // SHOW_ONLY_PANEL even if the player is studying, and an id in the mask list beats
            // studying too.
            if( is_dont_make ){
                _player_info.status = E_DISP_STATUS.SHOW_ONLY_PANEL;
            }else if( is_with_mask ){
                _player_info.status = E_DISP_STATUS.SHOW_WITH_MASK;
            }else if(myPlayerArray[i].is_studying == 1){
                _player_info.status = E_DISP_STATUS.SHOW_STUDYING;
            }else if(myScreenMode == IKB_MainSetting.ScreenMode.ArenaPlayerSelect && !la.IsPlayerRegistable(myPlayerArray[i].player_mng_id))
            {
                _player_info.status = E_DISP_STATUS.SHOW_CANNOT_REGIST;    // 登録ポイント不足メッセージ表示を指定
            }else{
                _player_info.status = E_DISP_STATUS.SHOW;
            }

            _player_info.player = myPlayerArray[i];
            _my_players.Add( _player_info );
        }

        // プレイヤーをソートする
        PlayerSorter.MakeInfo( _my_players );
        // MakeInfo is rebuilt from the new list before sorting, so the sorter order reflects the
        // fresh data.
        SortMyPlayers( _my_players );

        RefreshTables( _is_reset_scroll );
    }

    public void SetDispStatus( long _ply_mng_id, E_DISP_STATUS _status )
    {
        // Updates only the first matching entry in each tab, because of the break below;
        // SetPlayerInfoDispStatus updates every match.
        foreach( PlayerListController lc in tab_manager.PlayerListCtrls ){
            if( null==lc ){
                continue;
            }
            List<PlayerInfo> pi_list = lc.Data_GetOtherDatas();
            List<PlayerListData.PLAYER_DATA> _ply_datas = lc.Data_GetDatas();
            for( int i=0; i<_ply_datas.Count; i++ ){
                if( _ply_datas[i].id == _ply_mng_id )
                {
                    PlayerInfo pi = pi_list[i];
                    pi.status = _status;
                    pi_list[i] = pi;

                    break;
                }
            }
        }
    }

    /**
     * スタメン選手登録画面で、ベンチ追加アイコンを
     * 選手アイコンに置き換える
     */
    public void SwapIconAddBench( IKB_IconPlayer _icp, long _team_mng_id )
    {
        // The player is looked up in the merged ALL list; if several tabs list the same player,
        // FindIndex takes the first copy.
        List<PlayerInfo> _my_players = this.MyPlayers( PlayerListTabManager.TAB.ALL );

        // A player not found in any tab leaves the add-bench icon in place and nothing changes.
        int approach_player_info_index = _my_players.FindIndex( _d => _d.player.player_mng_id == _team_mng_id );
        if(0 <= approach_player_info_index)
        {
            // The parent is saved before Destroy, so the new player icon can take the same slot.
            Transform _oldParent = _icp.transform.parent;

            PlayerInfo _default_player_info = new PlayerInfo();
            _default_player_info.player = _my_players[approach_player_info_index].player;

            // Object.Destroy takes effect at the end of the frame, so the old icon still exists in
            // the hierarchy for the rest of this call.
            Object.Destroy( _icp.gameObject );
            // The new icon is created with SHOW status and the player's lock flag, so it shows no
            // studying marking whatever the player's state.
            GameObject _newStamenPlayerIcon = this.CleatePlayerIcon( _default_player_info.player.player_mng_id, _default_player_info.player.player_id, _oldParent.gameObject, E_DISP_STATUS.SHOW, false, _default_player_info.player.is_locked );
            // Taps on the new icon go to the registration popup's starter handler instead of the
            // list handlers.
            if( null != _newStamenPlayerIcon ) _newStamenPlayerIcon.GetComponent<IKB_DragDropItem>().onTapItem = tourokuPopup.OnTapStamen;

            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
            int deck_id = lu.Deck_id;

            // Example: a bench count of 3 asks the popup to place a new add-bench icon at index 3;
            // at 5 or more, no add-bench icon is placed.
            int num_bench = ikbSelectPanel.GetBenchIconList().Length;
            if( 5 > num_bench ){
                tourokuPopup.SetAddBenchIcon( num_bench );
            }
        }
    }

    /**
     * 登録画面で登録可能な選手アイコンと、スタメン選手のアイコンを切り替えるためのメソッド
     */
    public void SwapIconStamenAndTeam( IKB_IconPlayer _stamen_icon, long _team_mng_id )
    {
        // 登録の画面のスタメンとベンチの選手にいるか
        IKB_IconPlayer _icon_player  = ikbSelectPanel.GetIconPlayerTouroku( _team_mng_id );
        // When the select panel already holds an icon for the team player, the two players swap
        // places: each new icon is created in the other player's old parent.
        if( null != _icon_player )
        {
            // Parents and tap handlers are read before either icon is destroyed, so each new icon
            // gets the handler of the slot it takes over.
            Transform _oldParentForStamenIcon = _stamen_icon.transform.parent;
            Transform _oldParentForTeamIcon = _icon_player.transform.parent;
            IKB_DragDropItem _dragDropForStamenIcon = _stamen_icon.gameObject.GetComponent<IKB_DragDropItem>();
            IKB_DragDropItem _dragDropForTeamIcon = _icon_player.gameObject.GetComponent<IKB_DragDropItem>();
            // The record from the starter-side icon is rebuilt in the team-side parent below, and
            // the record from the team-side icon in the starter-side parent.
            LdbMyPlayer.MyPlayer _teamPlayerIcon_default_player_info = _stamen_icon.GetMyPlayer();
            LdbMyPlayer.MyPlayer _stamenPlayerIcon_default_player_info = _icon_player.GetMyPlayer();

            // 留学中かどうかの判定のため追加
            LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();

            // スタメンの選手アイコンが表示されている場合
            Object.Destroy( _stamen_icon.gameObject );
            // Studying state is checked in the study-abroad table, so the new icon can show the
            // studying mask in its new slot.
            bool is_studying_player = lsa.IsStudyingPlayer( _stamenPlayerIcon_default_player_info.player_mng_id );
            GameObject _newTeamPlayerIcon = this.CleatePlayerIcon( _stamenPlayerIcon_default_player_info.player_mng_id, _stamenPlayerIcon_default_player_info.player_id, _oldParentForStamenIcon.gameObject, is_studying_player ? E_DISP_STATUS.SHOW_STUDYING : E_DISP_STATUS.SHOW, false, _stamenPlayerIcon_default_player_info.is_locked );
            // The handler of the icon that used to sit in this parent is reused, so taps keep
            // their meaning per slot, not per player.
            if( null != _newTeamPlayerIcon ) _newTeamPlayerIcon.GetComponent<IKB_DragDropItem>().onTapItem = _dragDropForStamenIcon.onTapItem;

            // チームの選手アイコンが表示されている場合
            Object.Destroy( _icon_player.gameObject );
            
            // The variable is reused for the second player, whose icon goes into the team-side
            // parent.
            is_studying_player = lsa.IsStudyingPlayer( _teamPlayerIcon_default_player_info.player_mng_id );
            GameObject _newStamenPlayerIcon = this.CleatePlayerIcon( _teamPlayerIcon_default_player_info.player_mng_id, _teamPlayerIcon_default_player_info.player_id, _oldParentForTeamIcon.gameObject, is_studying_player ? E_DISP_STATUS.SHOW_STUDYING : E_DISP_STATUS.SHOW, false, _teamPlayerIcon_default_player_info.is_locked );
            if( null != _newStamenPlayerIcon ) _newStamenPlayerIcon.GetComponent<IKB_DragDropItem>().onTapItem = _dragDropForTeamIcon.onTapItem;
        }else{
            // 登録の画面のスタメンとベンチの選手にいないか
            List<PlayerInfo> _my_players = this.MyPlayers( PlayerListTabManager.TAB.ALL );

            // Otherwise the team player is not placed in the deck area; the player is found in the
            // merged list and only the starter icon is replaced.
            int approach_player_info_index = _my_players.FindIndex( _d => _d.player.player_mng_id == _team_mng_id );
            if(0 <= approach_player_info_index)
            {
                Transform _oldParentForStamenIcon = _stamen_icon.transform.parent;
                IKB_DragDropItem _dragDropForStamenIcon = _stamen_icon.gameObject.GetComponent<IKB_DragDropItem>();
                LdbMyPlayer.MyPlayer _stamenPlayerIcon_default_player_info = _my_players[approach_player_info_index].player;

                // スタメンの選手アイコンが表示されている場合
                Object.Destroy( _stamen_icon.gameObject );

                // The replacement uses SHOW status and does not check studying state, unlike the
                // swap branch above.
                GameObject _newStamenPlayerIcon = this.CleatePlayerIcon( _stamenPlayerIcon_default_player_info.player_mng_id, _stamenPlayerIcon_default_player_info.player_id, _oldParentForStamenIcon.gameObject, E_DISP_STATUS.SHOW, false, _stamenPlayerIcon_default_player_info.is_locked );
                // After the player takes the starter slot, its list icons are masked through
                // SetIconMask.
                if( null != _newStamenPlayerIcon ) _newStamenPlayerIcon.GetComponent<IKB_DragDropItem>().onTapItem = _dragDropForStamenIcon.onTapItem;

                // マスク
                this.SetIconMask( true, _team_mng_id );
            }
        }
    }

    /// <summary>
    /// Growth tap flow for players who are not studying. A current partner is removed and unmasked.
    /// Otherwise the player is tried as base: on success it is masked; on refusal, tapping the
    /// current base clears it, and any other player becomes a partner when an empty select box
    /// exists. Studying players only get a warning popup.
    /// </summary>
    void OnTapIconIkusei( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != _iPlayerIcon)
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                // Both the icon's studying mask and the record's flag are checked; either one
                // blocks the action.
                if( _iPlayerIcon.GetStudyingMaskActive() == false && ply.is_studying == 0 )
                {
                    if( (null != ikuseiPopup) && _player_manage_id != -1 ){
                        // Partners are checked first, so tapping a partner always removes it and
                        // never promotes it to base.
                        if( ikuseiPopup.IsSetPartnerPlayer( _player_manage_id ) )
                        {
                            ikuseiPopup.RemovePartnerPlayer( _player_manage_id );
                            this.SetIconMask( false, _player_manage_id );

                            // 育成素材の絞り込み中はソートし直す
                            int[] IkuseiMaterialSelectionSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
                            // Any material filter setting above zero means a filter is active.
                            // Changing the base can change CheckFilter results, so the lists are
                            // re-sorted; with no filter set, only the mask changes.
                            for( int i=0; i<IkuseiMaterialSelectionSettings.Length; i++ ){
                                if( 0 < IkuseiMaterialSelectionSettings[i] ){
                                    RefleshSortTeamMembers();
                                    break;
                                }
                            }
                        }else if( !ikuseiPopup.SetBasePlayer( _player_manage_id, false ) ){
                            // The false argument means SetBasePlayer did not replace an existing
                            // base, so the tapped player is either the base itself or a partner
                            // candidate.
                            long base_manage_id = ikuseiPopup.GetBasePlayerManageId();
                            // 同じだったら
                            if( base_manage_id == _player_manage_id ){
                                ikuseiPopup.RemoveBasePlayer();
                                this.SetIconMask( false, _player_manage_id );

                                // 育成素材の絞り込み中はソートし直す
                                int[] IkuseiMaterialSelectionSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
                                for( int i=0; i<IkuseiMaterialSelectionSettings.Length; i++ ){
                                    if( 0 < IkuseiMaterialSelectionSettings[i] ){
                                        RefleshSortTeamMembers();
                                        break;
                                    }
                                }
                            }
                            else if( null != ikuseiPopup.GetEmptySelectBox() ){
                                // The player is masked only when SetPartnerPlayer returns 0; any
                                // other return value leaves the icon as it was.
                                int ret = ikuseiPopup.SetPartnerPlayer( _player_manage_id );
                                if(0 == ret)
                                {
                                    this.SetIconMask( true, _player_manage_id );
                                }
                            }
                        }else{
                            // A successful SetBasePlayer call places the player as base; it is
                            // masked, and the lists are re-sorted when a material filter is
                            // active.
                            this.SetIconMask( true, _player_manage_id );

                            // 育成素材の絞り込み中はソートし直す
                            int[] IkuseiMaterialSelectionSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
                            for( int i=0; i<IkuseiMaterialSelectionSettings.Length; i++ ){
                                if( 0 < IkuseiMaterialSelectionSettings[i] ){
                                    RefleshSortTeamMembers();
                                    break;
                                }
                            }
                        }
                    }
                }else{
                    // The warning popup opens through the sequence manager at z -20.0 and is
                    // resized to fit its message.
                    GameObject popup_messe = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), IKB_MainSetting.Instance );
                    popup_messe.GetComponent<ui_popup_message>().SetTitle( "警告！", false, 0 );
                    popup_messe.GetComponent<ui_popup_message>().SetMessage( "留学中の選手は育成できません。" );
                    popup_messe.GetComponent<ResizePopup>().SizeToFit();
                }
            }
        }
    }

    /// <summary>
    /// Awakening uses a single base slot. Tapping the current base clears it. When another base is
    /// set, tapping a new player unmasks the old one, forces the new one in with true and masks it.
    /// Studying players only get a warning popup.
    /// </summary>
    void OnTapIconKakusei( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != _iPlayerIcon)
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                if( _iPlayerIcon.GetStudyingMaskActive() == false && ply.is_studying == 0 )
                {
                    if( (null != kakuseiPopup) && _player_manage_id != -1 ){
                        // When SetBasePlayer refuses without force and the base id is negative,
                        // none of the branches below runs and the tap has no effect.
                        if( !kakuseiPopup.SetBasePlayer( _player_manage_id, false ) ){
                            long base_manage_id = kakuseiPopup.GetBasePlayerManageId();
                            // 同じだったら
                            if( base_manage_id == _player_manage_id ){
                                kakuseiPopup.RemoveBasePlayer();
                                this.SetIconMask( false, _player_manage_id );
                            }else if( 0 <= base_manage_id )
                            {
                                // The old base is unmasked before the forced set, so the two masks
                                // change as a pair.
                                this.SetIconMask( false, base_manage_id );
                                kakuseiPopup.SetBasePlayer( _player_manage_id, true );
                                this.SetIconMask( true, _player_manage_id );
                            }
                        }else{
                            this.SetIconMask( true, _player_manage_id );
                        }
                    }
                }else{
                    GameObject popup_messe = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), IKB_MainSetting.Instance );
                    popup_messe.GetComponent<ui_popup_message>().SetTitle( "警告！", false, 0 );
                    popup_messe.GetComponent<ui_popup_message>().SetMessage( "留学中の選手は覚醒できません。" );
                    popup_messe.GetComponent<ResizePopup>().SizeToFit();
                }
            }
        }
    }

    /// <summary>
    /// Selling keeps an ordered list of players. Tapping a listed player removes it and renumbers
    /// all badges. Tapping an unlisted one adds it when the popup accepts it and badges it with its
    /// position.
    /// </summary>
    void OnTapIconBaikyaku( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != _iPlayerIcon)
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                if( _iPlayerIcon.GetStudyingMaskActive() == false && ply.is_studying == 0 )
                {
                    if( (null != baikyakuPopup) && _player_manage_id != -1 ){
                        if( baikyakuPopup.IsSellPlayer( _player_manage_id ) )
                        {
                            // After a removal, the remaining badges are rewritten in list order.
                            // For example, with the list A, B, C, removing B leaves A showing 1
                            // and C showing 2.
                            baikyakuPopup.RemoveSellPlayer( _player_manage_id );
                            this.SetIconMask( false, _player_manage_id );
                            this.SetIconBadge( false, _player_manage_id, 0 );

                            List<long> _sell_player_mng_ids = baikyakuPopup.SellPlayerMngIds;
                            // Each listed player's badge is set to its list index plus one.
                            for( int i=0; i<_sell_player_mng_ids.Count; i++ ){
                                SetIconBadge( true, _sell_player_mng_ids[i], i+1 );
                            }
                        }else{
                            // A negative return means the popup refused the player, and the icon
                            // is left unmasked and without a badge.
                            int _set_num = baikyakuPopup.SetSellPlayer( _player_manage_id );
                            if( 0 <= _set_num ){
                                this.SetIconMask( true, _player_manage_id );
                                this.SetIconBadge( true, _player_manage_id, _set_num+1 );
                            }
                        }
                    }
                }else{
                    GameObject popup_messe = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), IKB_MainSetting.Instance );
                    popup_messe.GetComponent<ui_popup_message>().SetTitle( "警告！", false, 0 );
                    popup_messe.GetComponent<ui_popup_message>().SetMessage( "留学中の選手は売却できません。" );
                    popup_messe.GetComponent<ResizePopup>().SizeToFit();
                }
            }
        }
    }

    /// <summary>
    /// Registration taps on list icons. Players already in the current deck are ignored. Slot A
    /// holds the team-side player and slot B the starter-side one. Depending on which slots are
    /// filled, the tap clears a slot, replaces slot A, or moves the player into slot B when a swap
    /// with slot A is allowed.
    /// </summary>
    void OnTapIconTouroku( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        IKB_IconPlayer _slotAPlayerIcon = null;
        IKB_IconPlayer _slotBPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if( null != _iPlayerIcon )
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                GameObject _slotAPlayer = tourokuPopup.slotA_PlayerIcon;
                GameObject _slotBPlayer = tourokuPopup.slotB_PlayerIcon;

                LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
                LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
                int deck_id = lu.Deck_id;
                bool is_in_deck = false;
                // Membership is checked against the current deck, as a starter first and then on
                // the bench.
                is_in_deck = ld.CheckDeckMember( deck_id, _player_manage_id );
                if( !is_in_deck ){
                    is_in_deck = ld.CheckDeckBench( deck_id, _player_manage_id );
                }
                // Deck members tapped in the list are ignored here; their deck icons use
                // OnTapStamenIconTouroku instead.
                if( is_in_deck ){
                    return;
                }

                // 留学中でなければ
                if( _iPlayerIcon.GetStudyingMaskActive() == false && ply.is_studying == 0 )
                {
                    if( (null != tourokuPopup) && _player_manage_id != -1 )
                    {
                        // Slot A's id comes from GetTeamPlayerManageId and slot B's from
                        // GetStamenPlayerManageId.
                        long slotA_player_manage_id = tourokuPopup.GetTeamPlayerManageId();
                        long slotB_player_manage_id = tourokuPopup.GetStamenPlayerManageId();

                        bool update_deck = false;
                        bool update_addBench = false;

                        if( null != _slotAPlayer )
                        {
                            _slotAPlayerIcon = _slotAPlayer.GetComponentInChildren<IKB_IconPlayer>();
                        }
                        if( null != _slotBPlayer )
                        {
                            _slotBPlayerIcon = _slotBPlayer.GetComponentInChildren<IKB_IconPlayer>();
                        }

                        // Slot A counts as filled when it has a non-negative id or an icon.
                        if( 0 <= slotA_player_manage_id || null != _slotAPlayerIcon )
                        {
                            LdbUser lu2 = LDBManager.Instance.GetTable<LdbUser>();
                            LdbDeck ld2 = LDBManager.Instance.GetTable<LdbDeck>();

                            // Whether slot A's player is in the current deck decides below between
                            // replacing slot A and swapping with it.
                            bool is_in_deck2 = ld2.CheckDeckMember( lu2.Deck_id, slotA_player_manage_id );
                            IKB_IconPlayer.IconKind _slotAIconKind = IKB_IconPlayer.IconKind.PLAYER;
                            _slotAIconKind = _slotAPlayerIcon.iconKind;
                            
                            if( !is_in_deck2 ){
                                is_in_deck2 = ld2.CheckDeckBench( lu2.Deck_id, slotA_player_manage_id );
                            }
                            bool _slot_command = false;

                            // With slot B filled, tapping slot B's player clears slot B. Any other
                            // tap asks for a swap only when the select panel returns an icon for
                            // slot A's player.
                            if( 0 <= slotB_player_manage_id || null != _slotBPlayerIcon )
					        {
                                if( slotB_player_manage_id == _player_manage_id ){
                                    tourokuPopup.RemoveStamenPlayer();
                                    this.SetIconMask( false, _player_manage_id );
                                }
                                else{
                                    bool _is_deck_player = (null == ikbSelectPanel.GetIconPlayerTouroku( slotA_player_manage_id ));
                                    if( !_is_deck_player )
                                    {
                                        _slot_command = true;
                                    }
                                }
                            }else{
                                // With slot B empty, tapping slot A's player clears slot A. A slot
                                // A player outside the deck who is not the add-bench placeholder
                                // is replaced by the tapped player and unmasked. Otherwise a swap
                                // is requested.
                                if( slotA_player_manage_id == _player_manage_id ){
                                    tourokuPopup.RemoveTeamPlayer();
                                    this.SetIconMask( false, _player_manage_id );
                                }
                                else{
                                    if( !is_in_deck2 && _slotAIconKind != IKB_IconPlayer.IconKind.ADDBENCH ){
                                        tourokuPopup.SetTeamPlayer( _player_manage_id, true );
                                        this.SetIconMask( true, _player_manage_id );
                                        this.SetIconMask( false, slotA_player_manage_id );
                                    }else{
                                        _slot_command = true;
                                    }
                                }
                            }

                            if( _slot_command ){
                                // Swap rules: a slot A placeholder takes the player into slot B
                                // when IsSwapableAddBench allows it. A slot A deck member takes it
                                // when IsSwapable allows it. Either way the tapped player is
                                // masked and the decide button is enabled below.
                                if( IKB_IconPlayer.IconKind.ADDBENCH == _slotAIconKind && tourokuPopup.IsSwapableAddBench( _player_manage_id ) ){
                                    // アイコンを変更する
                                    update_addBench = true;
                                    tourokuPopup.SetStamenPlayer( _player_manage_id, true );
                                    this.SetIconMask( true, _player_manage_id );
                                }else if( is_in_deck2 && tourokuPopup.IsSwapable( slotA_player_manage_id, _player_manage_id ) ){
                                    // スロットAが既にデッキにいる選手で
                                    // スワップOK条件が満たされた
                                    update_deck = true; 
                                    tourokuPopup.SetStamenPlayer( _player_manage_id, true );
                                    this.SetIconMask( true, _player_manage_id );
                                }
                            }
                        }else{
                            // With both slots empty, the tapped player goes into slot A, passing
                            // false.
                            tourokuPopup.SetTeamPlayer( _player_manage_id, false );
                            this.SetIconMask( true, _player_manage_id );
                        }

                        if( update_deck ){
                            tourokuPopup.ButtonDecideEnable();
                        }

                        if( update_addBench ){
                            tourokuPopup.ButtonDecideEnable();
                        }
                    }
                }else{
                    GameObject popup_messe = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), IKB_MainSetting.Instance );
                    popup_messe.GetComponent<ui_popup_message>().SetTitle( "警告！", false, 0 );
                    popup_messe.GetComponent<ui_popup_message>().SetMessage( "留学中の選手は登録できません。" );
                    popup_messe.GetComponent<ResizePopup>().SizeToFit();
                }
            }
        }
    }

    /// <summary>
    /// Registration taps on deck icons in the select panel. Masks go through ikbSelectPanel, using
    /// the bench variant when the tapped player is on the bench. With slot A empty, the player goes
    /// into slot A. With slot A set, tapping a slot's own player clears that slot; any other tap
    /// may move the player into slot B if the swap is allowed.
    /// </summary>
    public void OnTapStamenIconTouroku( GameObject _go_tap_icon ){
        IKB_IconPlayer _iPlayerIcon = null;
        IKB_IconPlayer _slotAPlayerIcon = null;
        IKB_IconPlayer _slotBPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if( null != _iPlayerIcon )
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                GameObject _slotAPlayer = tourokuPopup.slotA_PlayerIcon;
                GameObject _slotBPlayer = tourokuPopup.slotB_PlayerIcon;

                if( (null != tourokuPopup) && _player_manage_id != -1 )
                {
                    int deck_id = LDBManager.Instance.GetTable<LdbUser>().Deck_id;
                    // Bench membership decides which mask call is used for this player throughout
                    // the method.
                    bool is_in_bench = LDBManager.Instance.GetTable<LdbDeck>().CheckDeckBench( deck_id, _player_manage_id );

                    long slotB_player_manage_id = tourokuPopup.GetStamenPlayerManageId();
                    long slotA_player_manage_id = tourokuPopup.GetTeamPlayerManageId();

                    bool update_deck = false;

                    if( null != _slotAPlayer )
                    {
                        _slotAPlayerIcon = _slotAPlayer.GetComponentInChildren<IKB_IconPlayer>();
                    }
                    if( null != _slotBPlayer )
                    {
                        _slotBPlayerIcon = _slotBPlayer.GetComponentInChildren<IKB_IconPlayer>();
                    }

                    // This test needs a positive slot A id, so an id of 0 takes the slot-A-empty
                    // branch.
                    if( 0 < slotA_player_manage_id )
                    {
                        bool _is_plus_other_slot = false;
                        bool _is_release_slot_b = false;

                        if( null != _slotBPlayerIcon )
                        {
                            // Tapping slot B's own player clears slot B and unmasks that player's
                            // deck icon.
                            if( slotB_player_manage_id == _player_manage_id ){
                                tourokuPopup.RemoveStamenPlayer();

                                if( is_in_bench ){
                                    ikbSelectPanel.SetBenchIconMaskTouroku( false, _player_manage_id, IKB_IconPlayer.IconKind.PLAYER );
                                }else{
                                    ikbSelectPanel.SetIconMaskTouroku( false, _player_manage_id );
                                }
                            }
                            else{
                                // Any other player except slot A's own goes to the swap check, and
                                // slot B's current player is released if the swap succeeds.
                                if( slotA_player_manage_id != _player_manage_id ){
                                    _is_plus_other_slot = true;
                                    _is_release_slot_b = true;
                                }
                            }
                        }
                        else{
                            // With slot B empty, tapping slot A's own player clears slot A; any
                            // other player goes to the swap check.
                            if( slotA_player_manage_id == _player_manage_id ){
                                tourokuPopup.RemoveTeamPlayer();

                                if( is_in_bench ){
                                    ikbSelectPanel.SetBenchIconMaskTouroku( false, _player_manage_id, IKB_IconPlayer.IconKind.PLAYER );
                                }else{
                                    ikbSelectPanel.SetIconMaskTouroku( false, _player_manage_id );
                                }
                            }
                            else{
                                _is_plus_other_slot = true;
                            }
                        }

                        // 入れ替えられるかの判定
                        if( _is_plus_other_slot ){
                            LdbUser lu2 = LDBManager.Instance.GetTable<LdbUser>();
                            LdbDeck ld2 = LDBManager.Instance.GetTable<LdbDeck>();

                            // The swap goes ahead when both players are in the current deck,
                            // counting starters and bench, or when the popup's IsSwapable accepts
                            // the pair.
                            bool is_present_in_deck      = ld2.CheckDeckMember( lu2.Deck_id, _player_manage_id );
                            bool is_registered_in_deck   = ld2.CheckDeckMember( lu2.Deck_id, slotA_player_manage_id );

                            if( !is_present_in_deck ){
                                is_present_in_deck = ld2.CheckDeckBench( lu2.Deck_id, _player_manage_id );
                            }

                            if( !is_registered_in_deck ){
                                is_registered_in_deck = ld2.CheckDeckBench( lu2.Deck_id, slotA_player_manage_id );
                            }

                            if( (is_present_in_deck && is_registered_in_deck) || tourokuPopup.IsSwapable( _player_manage_id, slotA_player_manage_id ) )
                            {
                                // アイコンを変更する
                                update_deck = true;
                                // slotB_player_manage_id was read before this call, so the release
                                // below unmasks the previous occupant of slot B, not the new one.
                                tourokuPopup.SetStamenPlayer( _player_manage_id, true );
                                if( is_in_bench ){
                                    ikbSelectPanel.SetBenchIconMaskTouroku( true, _player_manage_id, IKB_IconPlayer.IconKind.PLAYER );
                                }else{
                                    ikbSelectPanel.SetIconMaskTouroku( true, _player_manage_id );
                                }

                                if( _is_release_slot_b ){
                                    if( ld2.CheckDeckBench( lu2.Deck_id, slotB_player_manage_id ) ){
                                        ikbSelectPanel.SetBenchIconMaskTouroku( false, slotB_player_manage_id, IKB_IconPlayer.IconKind.PLAYER );
                                    }else{
                                        ikbSelectPanel.SetIconMaskTouroku( false, slotB_player_manage_id );
                                    }
                                }
                            }
                        }
					}else{
                        // スロットAが空いていれば入れる
                        if( null == _slotAPlayer || null == _slotAPlayerIcon ){
                            // Slot A counts as empty when either the slot object or its icon
                            // component is missing.
                            tourokuPopup.SetTeamPlayer( _player_manage_id, true );
                            if( is_in_bench ){
                                ikbSelectPanel.SetBenchIconMaskTouroku( true, _player_manage_id, IKB_IconPlayer.IconKind.PLAYER );
                                // For bench players, the popup's bench-out button is also enabled
                                // once the player sits in slot A.
                                tourokuPopup.ButtonOutBenchPlayerEnable();
                            }else{
                                ikbSelectPanel.SetIconMaskTouroku( true, _player_manage_id );
                            }
                        }
                    }

                    if( update_deck ){
                        tourokuPopup.ButtonDecideEnable();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Taps on the add-bench placeholder in registration. With slot A empty, the placeholder takes
    /// slot A. A second tap while only slot A holds it clears it. With a player in slot A, the
    /// placeholder can take slot B, or leave slot B if it is already there, when IsSwapableAddBench
    /// allows it.
    /// </summary>
    public void OnTapAddBenchIconTouroku( GameObject _go_tap_icon ){
        IKB_IconPlayer _iPlayerIcon = null;
        if(null != _go_tap_icon)
        {
            _iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if( null != _iPlayerIcon && null !=tourokuPopup ){
                GameObject _slotAPlayer = tourokuPopup.slotA_PlayerIcon;
                GameObject _slotBPlayer = tourokuPopup.slotB_PlayerIcon;

                // Slot A counts as empty only when the slot object itself is null.
                bool _is_slot_A_empty = (null == _slotAPlayer);
                
                bool update_addBench = false;
                long _player_manage_id = -1;

                if( !_is_slot_A_empty ){
                    IKB_IconPlayer _slotAPlayerIcon = _slotAPlayer.GetComponentInChildren<IKB_IconPlayer>();
                    IKB_IconPlayer.IconKind _slotAIconKind = IKB_IconPlayer.IconKind.PLAYER;

                    if( null != _slotAPlayerIcon ){
                        _slotAIconKind = _slotAPlayerIcon.iconKind;
                    }

                    // Tapping the placeholder again while it sits in slot A and slot B is empty
                    // clears slot A and unmasks the placeholder, passing -1 as the id with the
                    // ADDBENCH kind.
                    if( IKB_IconPlayer.IconKind.ADDBENCH == _slotAIconKind && null == _slotBPlayer ){
                        tourokuPopup.RemoveTeamPlayer();
                        ikbSelectPanel.SetBenchIconMaskTouroku( false, -1, IKB_IconPlayer.IconKind.ADDBENCH );
                        return;
                    }else if( null != _slotAPlayerIcon ){
                        bool is_plus_setting = false;
                        LdbMyPlayer.MyPlayer sel_player = _slotAPlayerIcon.GetMyPlayer();
                        IKB_IconPlayer _comp_teampanel_player = ikbSelectPanel.GetIconPlayerTouroku( sel_player.player_mng_id );

                        // Applies only when slot A's player has no icon in the select panel and
                        // the popup accepts an add-bench swap for that player.
                        if( null == _comp_teampanel_player &&   // チーム選手タブ関連で選ばれている場合
                            tourokuPopup.IsSwapableAddBench( sel_player.player_mng_id ) )
                        {
                            if( null != _slotBPlayer ){
                                IKB_IconPlayer _slotB_player_icon = _slotBPlayer.GetComponentInChildren<IKB_IconPlayer>();
                                // If the placeholder is already in slot B, it is removed from slot
                                // B and unmasked instead of being placed again.
                                if( _slotB_player_icon.iconKind == IKB_IconPlayer.IconKind.ADDBENCH ){
                                    // アイコンを変更する
                                    tourokuPopup.RemoveStamenPlayer();
                                    ikbSelectPanel.SetBenchIconMaskTouroku( false, -1, IKB_IconPlayer.IconKind.ADDBENCH );
                                }else{
                                    is_plus_setting = true;
                                }
                            }else{
                                is_plus_setting = true;
                            }

                            if( is_plus_setting ){
                                update_addBench = true;
                                // The previous slot B player's id is read before the placeholder
                                // takes slot B, so that player's select-panel icon can be unmasked
                                // below.
                                _player_manage_id = tourokuPopup.GetStamenPlayerManageId();
                                tourokuPopup.SetAddBenchStamenPlayer( true );
                                ikbSelectPanel.SetBenchIconMaskTouroku( true, -1, IKB_IconPlayer.IconKind.ADDBENCH );

                                // 選択対象選手のマスク解除
                                if( 0 < _player_manage_id ){
                                    // Unmasking goes straight to the icon's PlayerIconBase, so no
                                    // PlayerInfo status changes here.
                                    IKB_IconPlayer _sel_icon_player = ikbSelectPanel.GetIconPlayerTouroku( _player_manage_id );
                                    _sel_icon_player.GetComponentInChildren<PlayerIconBase>().ShowMaskSprite( false );
                                }
                            }
                        }
                    }
                }else{
                    // With slot A empty, the placeholder takes slot A and is masked; the decide
                    // button is not touched in this case.
                    tourokuPopup.SetAddBenchTeamPlayer( true );
                    ikbSelectPanel.SetBenchIconMaskTouroku( true, -1, IKB_IconPlayer.IconKind.ADDBENCH );
                }

                if( update_addBench ){
                    tourokuPopup.ButtonDecideEnable();
                }
            }
        }
    }

    /// <summary>
    /// Skill learning follows the growth pattern but relies on return codes: SetBasePlayer returns
    /// 0 on success, and -2 prevents placing the player as a partner. There is no studying check
    /// and no re-sort here.
    /// </summary>
    void OnTapIconSkillSyuutoku( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != _iPlayerIcon)
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                if( (null != skillSyuutokuPopup) && _player_manage_id != -1 ){
                    // ret holds SetBasePlayer's return code; it is assigned inside the condition
                    // and reused below.
                    int ret = 0; // 0はOK
                    if( skillSyuutokuPopup.IsSetPartnerPlayer( _player_manage_id ) )
                    {
                        skillSyuutokuPopup.RemovePartnerPlayer( _player_manage_id );
                        this.SetIconMask( false, _player_manage_id );
                    }else if( 0 != (ret = skillSyuutokuPopup.SetBasePlayer( _player_manage_id, false )) ){
                        // On a nonzero return, tapping the current base clears it; otherwise the
                        // player becomes a partner when ret is not -2 and an empty select box
                        // exists.
                        long base_manage_id = skillSyuutokuPopup.GetBasePlayerManageId();
                        // 同じだったら
                        if( base_manage_id == _player_manage_id ){
                            skillSyuutokuPopup.RemoveBasePlayer();
                            this.SetIconMask( false, _player_manage_id );
                        }else if( -2 != ret && null != skillSyuutokuPopup.GetEmptySelectBox() ){
                            // The player is masked only when SetPartnerPlayer returns 0.
                            int ret2 = skillSyuutokuPopup.SetPartnerPlayer( _player_manage_id );
                            if(0 == ret2)
                            {
                                this.SetIconMask( true, _player_manage_id );
                            }
                        }
                    }else{
                        this.SetIconMask( true, _player_manage_id );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Study-abroad selection uses a single base slot. Players who are neither studying nor
    /// starters are selected or swapped as in awakening. Studying players get a warning popup. A
    /// starter who is not already the base needs a yes/no confirmation, which is completed later in
    /// TouchStudyAbroadYesButton.
    /// </summary>
    void OnTapIconSAPlayerSelect( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
			_iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != _iPlayerIcon)
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                // The first branch needs the player to be neither studying nor a starter; the
                // later branches handle those two cases separately.
                if( _iPlayerIcon.GetStudyingMaskActive() == false && ply.is_studying == 0 && !studyAbroadPlayerSelectPopup.IsStamenPlayer( _player_manage_id ))
                {
                    if( (null != studyAbroadPlayerSelectPopup) && _player_manage_id != -1 ){
                        if( !studyAbroadPlayerSelectPopup.SetBasePlayer( _player_manage_id, false ) ){
                            long base_manage_id = studyAbroadPlayerSelectPopup.GetBasePlayerManageId();
                            // 同じだったら
                            if( base_manage_id == _player_manage_id ){
                                studyAbroadPlayerSelectPopup.RemoveBasePlayer();
                                this.SetIconMask( false, _player_manage_id );
                            }else if( 0 <= base_manage_id )
                            {
                                // Here the new player is forced in and masked first, then the old
                                // base is unmasked; awakening does these steps in the other order.
                                studyAbroadPlayerSelectPopup.SetBasePlayer( _player_manage_id, true );
                                this.SetIconMask( true, _player_manage_id );
                                this.SetIconMask( false, base_manage_id );
                            }
                        }else{
                            this.SetIconMask( true, _player_manage_id );
                        }
                    }
                }else if( _iPlayerIcon.GetStudyingMaskActive() == true || ply.is_studying == 1 ){
                    //警告ウィンドウを出す
                    GameObject popup_messe = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), IKB_MainSetting.Instance );
                    popup_messe.GetComponent<ui_popup_message>().SetTitle( "警告！", false, 0 );
                    popup_messe.GetComponent<ui_popup_message>().SetMessage( "この選手は留学中です\n留学させることはできません" );
                    popup_messe.GetComponent<ResizePopup>().SizeToFit();
                }else if( studyAbroadPlayerSelectPopup.IsStamenPlayer( _player_manage_id )){
                    // Tapping the starter who is already the base clears it without asking for
                    // confirmation.
                    long base_manage_id = studyAbroadPlayerSelectPopup.GetBasePlayerManageId();
                    // 同じだったら
                    if( base_manage_id == _player_manage_id ){
                        studyAbroadPlayerSelectPopup.RemoveBasePlayer();
                        this.SetIconMask( false, _player_manage_id );
                    }else{
                        // 確認ウィンドウを出す
                        GameObject popup_yesno = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message_yesno", new Vector3( 0.0f, 0.0f, -20.0f ), IKB_MainSetting.Instance );
                        popup_yesno.GetComponent<ui_popup_message_yesno>().SetTitle( "確認！", 0, 0, true );
                        popup_yesno.GetComponent<ui_popup_message_yesno>().SetMessage( "この選手はスタメン/ベンチに入っているので\n留学中は試合が\nできなくなりますがよろしいですか？" );
                        // The popup calls TouchStudyAbroadYesButton by name on this GameObject, so
                        // that method has to stay public under this exact name.
                        popup_yesno.GetComponent<YesNoButtonPopup>().target = this.gameObject;
                        popup_yesno.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchStudyAbroadYesButton";
                        popup_yesno.GetComponent<ResizePopup>().SizeToFit();

                        // The id is stored for TouchStudyAbroadYesButton, because the confirmation
                        // is answered after this method has returned.
                        stamen_player_manage_id = _player_manage_id;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Arena selection uses a single base slot. Tapping the current base clears it. Other players
    /// can be chosen only when they are not studying and their icon has no active warning. There is
    /// no warning popup here; blocked taps are ignored.
    /// </summary>
    void OnTapIconArenaPlayerSelect( GameObject _go_tap_icon )
    {
        IKB_IconPlayer _iPlayerIcon = null;
        long _player_manage_id = -1;

        if(null != _go_tap_icon)
        {
            _iPlayerIcon = _go_tap_icon.GetComponent<IKB_IconPlayer>();
            if(null != _iPlayerIcon)
            {
                LdbMyPlayer.MyPlayer ply = _iPlayerIcon.GetMyPlayer();
                _player_manage_id = ply.player_mng_id;

                if( (null != arenaSelectPopup) && _player_manage_id != -1 )
                {
                    long base_manage_id = arenaSelectPopup.GetBasePlayerManageId();

                    // The base check runs before the eligibility test, so a base that now shows a
                    // warning can still be cleared.
                    if( arenaSelectPopup.IsSetBasePlayerIcon() && base_manage_id == _player_manage_id )
                    {
                        arenaSelectPopup.RemoveBasePlayer();
                        // お気に入りでなければ
                        if( false == _iPlayerIcon.GetWarningActive() ){
                            // The mask stays on when the icon shows a warning, since the mask
                            // belongs to that warning, not to the selection.
                            this.SetIconMask( false, _player_manage_id );
                        }
                    }
                    else if( false == _iPlayerIcon.GetStudyingMaskActive() && 1 != ply.is_studying && false == _iPlayerIcon.GetWarningActive() )
                    {
                        if( !arenaSelectPopup.SetBasePlayer( _player_manage_id, false ) ){
                            // 同じだったら
                            if( base_manage_id == _player_manage_id ){
                                arenaSelectPopup.RemoveBasePlayer();
                                this.SetIconMask( false, _player_manage_id );
                            }else if( 0 <= base_manage_id ){
                                // As in study-abroad selection, the new base is masked before the
                                // old one is unmasked.
                                arenaSelectPopup.SetBasePlayer( _player_manage_id, true );
                                this.SetIconMask( true, _player_manage_id );
                                this.SetIconMask( false, base_manage_id );
                            }
                        }else{
                            this.SetIconMask( true, _player_manage_id );
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Yes-button target of the study-abroad confirmation. It works on the id stored by
    /// OnTapIconSAPlayerSelect. When SetBasePlayer refuses, the player is forced in whether or not
    /// a base exists.
    /// </summary>
    public void TouchStudyAbroadYesButton()
    {
        if( !studyAbroadPlayerSelectPopup.SetBasePlayer( stamen_player_manage_id, false ) ){
            long base_manage_id = studyAbroadPlayerSelectPopup.GetBasePlayerManageId();
            studyAbroadPlayerSelectPopup.SetBasePlayer( stamen_player_manage_id, true );
            this.SetIconMask( true, stamen_player_manage_id );
            // With no base set, base_manage_id is -1, and this unmask finds a match only if some
            // entry has that id.
            this.SetIconMask( false, base_manage_id );
        }else{
            this.SetIconMask( true, stamen_player_manage_id );
        }
    }

    /// <summary>
    /// Written by OnTapIconSAPlayerSelect just before the confirmation popup opens and read by
    /// TouchStudyAbroadYesButton; it starts as -1.
    /// </summary>
    long stamen_player_manage_id = -1;


    /// <summary>
    /// Masks or unmasks the given players. Locked and studying players are skipped, so their masks
    /// stay as they are.
    /// </summary>
    public void SetMaskKakuseiPartner(LdbMyPlayer.MyPlayer[] reqCoachArray, bool is_mask) 
    {
        for( int i=0; i<reqCoachArray.Length; i++)
        {
            LdbMyPlayer.MyPlayer _teamPlayer = reqCoachArray[i];

            if(!_teamPlayer.is_locked && _teamPlayer.is_studying == 0)
            {
                SetIconMask( is_mask, _teamPlayer.player_mng_id );
            }
        }
    }

    /// <summary>
    /// Shows a warning dialog for each blocking condition it finds and returns true only when none
    /// apply. The conditions are: a locked player outside registration, a starter in growth mode,
    /// and a starter in selling mode. The dialogs are triggered with SendMessage on header objects
    /// found by name. A locked starter in growth mode triggers two dialogs.
    /// </summary>
    private bool CanSetIcon( IKB_IconPlayer _icon_player )
    {
        // お気に入りの場合
        bool _ret1 = _icon_player.isLockedPlayer() && !(IKB_MainSetting.ScreenMode.Touroku == myScreenMode);
        // A locked player only triggers a dialog in growth and selling modes, but it blocks the
        // action in every mode except registration.
        if(_ret1)
        {
            if( IKB_MainSetting.ScreenMode.Ikusei == myScreenMode){
                // 警告ウィンドウを出す
                GameObject.Find("Header Popup Ikusei").SendMessage("ShowDialogBox",6);
            }else if( IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode){
                // 警告ウィンドウを出す
                GameObject.Find("Header Popup Baikyaku").SendMessage("ShowDialogBox",6);
            }
        }

        // スタメン選手の場合
        bool _ret2 = _icon_player.isStartingMember() && IKB_MainSetting.ScreenMode.Ikusei == myScreenMode;
        if(_ret2)
        {
            // 警告ウィンドウを出す
            GameObject.Find("Header Popup Ikusei").SendMessage("ShowDialogBox",2);
        }

        // スタメン選手の場合
        bool _ret3 = _icon_player.isStartingMember() && IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode;
        if(_ret3)
        {
            // 警告ウィンドウを出す
            GameObject.Find("Header Popup Baikyaku").SendMessage("ShowDialogBox",3);
        }

        // All three conditions are checked before the result is combined, so every dialog that
        // applies is sent, not just the first.
        bool _ret = !_ret1 && !_ret2 && !_ret3;


        return _ret;
    }

    /// <summary>
    /// Opens the detail view for a tapped icon. Misanga masters open the skill detail popup instead
    /// of the player detail popup. Every other player gets the player detail popup, with a button
    /// set chosen by studying state and screen mode, and OnDecidePlayerDetail receives the result.
    /// </summary>
    void OnTapPlayer( GameObject player )
    {
        // Taps are ignored while the sequence manager is switching screens.
        if( SequenceManager.Instance.IsChanging() ){
            return;
        }

        print("OnTapPlayer");

        IKB_IconPlayer icon = player.GetComponent<IKB_IconPlayer>();
        // The add-bench placeholder has no player behind it, so there is no detail to show.
        if( IKB_IconPlayer.IconKind.ADDBENCH == icon.iconKind ){
            return;
        }

        long playerID;
        LdbMyPlayer.MyPlayer ply = icon.GetMyPlayer();
        playerID = ply.player_mng_id;     // 選手ID設定

        bool _is_bench_in_deck = false;
        GameObject _slotAPlayer = null;

        if( null != tourokuPopup ){
            _slotAPlayer = tourokuPopup.slotA_PlayerIcon;
        }

        int master_id = UI_get_comm_datas.GetMasterId( playerID );
        // Misanga types open the skill detail popup. The extended kind passes the management id
        // and opens only when the player's first skill value is above zero; the other kind passes
        // the master id with the flag set to true.
        if( ModelManager.IsMisanga( master_id ) )
        {
            if( ModelManager.IsExMisanga( master_id ) )
            {
                // 必殺技があるか
                int skill_1 = System.Convert.ToInt32( UI_get_comm_datas.get_my_player_data( playerID, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, false ) );
                // A value of zero or less means the first skill is not set, and the tap does
                // nothing.
                if( 0 >= skill_1 ){
                    return ;
                }

                // 必殺技詳細GO
                GameObject skill4PopupGO = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_skill4_detail", new Vector3( 0.0f, 0.0f, 0.0f ), IKB_MainSetting.Instance );
                seq_skill4_detail_popup _skill4Popup = skill4PopupGO.GetComponent<seq_skill4_detail_popup>();
                _skill4Popup.Init( playerID, -20.0f, false );
            }else{
                // 必殺技詳細GO
                GameObject skill4PopupGO = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_skill4_detail", new Vector3( 0.0f, 0.0f, 0.0f ), IKB_MainSetting.Instance );
                seq_skill4_detail_popup _skill4Popup = skill4PopupGO.GetComponent<seq_skill4_detail_popup>();
                _skill4Popup.Init( master_id, -20.0f, true );
            }
        }else
        {
            // The player detail popup is opened only when none is cached, so later taps reuse the
            // same popup object.
            if(null == go_player_detail_popup)
            {
                // 詳細情報GO
                go_player_detail_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0.0f, 0.0f, 0.0f ), IKB_MainSetting.Instance );
            }
            if(null != go_player_detail_popup)
            {
                print( icon.transform.parent.name );

                // 選択枠内のアイコンの場合
                if( icon.transform.parent.name.Contains( "SelectBox" ) ) {
                    // Icons inside a select box have their parent's name checked, and the popup
                    // hides its favorite-lock control for them.
                    go_player_detail_popup.SendMessage("ShowFavoriteLock",false);
                }
                seq_player_detail_popup _pi = go_player_detail_popup.GetComponent<seq_player_detail_popup>();
                if(null != _pi)
                {
                    // This is the default for modes not named below.
                    UI_PDP_ButtonsController.MODE _mode = UI_PDP_ButtonsController.MODE.TWO_BUTTON_GROWTH;

                    LdbMyPlayer lmp_ = LDBManager.Instance.GetTable<LdbMyPlayer>();
                    LdbMyPlayer.MyPlayer _selecter_player= lmp_.GetPlayerByMngId( playerID );

                    // The mode is chosen in order: studying gives one button, then growth mode
                    // picks base change or base set by whether a base exists. When the global
                    // setting blocks going to growth, one button. Otherwise awakening, selling and
                    // registration share one set, skill learning and study abroad have their own,
                    // and arena gives one button.
                    if( 1 == _selecter_player.is_studying ){
                        _mode = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
                    }else if( _is_bench_in_deck ){
                        if( null != _slotAPlayer ){
                            IKB_IconPlayer _slotAIcon = tourokuPopup.slotA_PlayerIcon.GetComponent<IKB_IconPlayer>();
                            long player_manage_id = _slotAIcon.GetMyPlayer().player_mng_id;
                            if( player_manage_id == playerID ){
                                _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_BENCH_OUT;
                            }
                        }
                    }else if( IKB_MainSetting.ScreenMode.Ikusei == myScreenMode ){
                        // ベース設定済みかどうか
                        if( ikuseiPopup.GetBasePlayerManageId() != -1 ){
                            _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_BASECHANGE_KAKUSEI;
                        }else{
                            _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_BASESET_KAKUSEI;
                        }
                    }else if( !IKB_MainSetting.Instance.can_goto_ikusei_from_player_detail )
                    {
                        _mode = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
                    }else if( IKB_MainSetting.ScreenMode.Kakusei == myScreenMode || IKB_MainSetting.ScreenMode.Baikyaku == myScreenMode || IKB_MainSetting.ScreenMode.Touroku == myScreenMode ){
                        _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_SYUUTOKU;
                    }else if( IKB_MainSetting.ScreenMode.SkillSyuutoku == myScreenMode ){
                        _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_KAKUSEI;
                    }else if( IKB_MainSetting.ScreenMode.SAPlayerSelect == myScreenMode ){
                        // In study-abroad selection, a head coach gets a different three-button
                        // set from other players.
                        if( hco_select_TeamPanel.IsHeadCoach(playerID) ){
                            _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_HCOSENTAKU;
                        }else{
                            _mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_TOUROKU;
                        }
                    }else if( IKB_MainSetting.ScreenMode.ArenaPlayerSelect == myScreenMode ){
                        _mode = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
                    }

                    // The detail popup is initialised with the chosen mode and the MY player
                    // category.
                    _pi.Init( playerID, _mode, seq_player_detail_popup.E_PLAYER_CATEGORY.MY );

					// 戻るボタンで、呼び出し元の処理を実行する
                    _pi.player_detail_result = OnDecidePlayerDetail;
                    _pi.target_player_icon = icon.playerIconTypeC;
                }
            }
        }
    }

    /// <summary>
    /// Handles the detail popup's result. Base set or change updates the growth base, taking the
    /// player out of the partners first, and re-sorts when a material filter is active. Bench-out
    /// goes to the registration popup. Base change in awakening removes the current base. In
    /// registration, a modified deck is then sent to the network.
    /// </summary>
    public void OnDecidePlayerDetail( UI_PDP_ButtonsController.RESULT _result, long _player_manage_id ){
        // The GROWTH result needs no action here.
        if(UI_PDP_ButtonsController.RESULT.GROWTH == _result)
        {
        }else if( UI_PDP_ButtonsController.RESULT.BASE_SET == _result || UI_PDP_ButtonsController.RESULT.BASE_CHANGE == _result ){
            // Only runs when the growth popup exists and the id is non-negative.
            if( null != ikuseiPopup && 0 <= _player_manage_id ){
                long base_manage_id = ikuseiPopup.GetBasePlayerManageId();
                // 同じだったら解除する
                if( base_manage_id == _player_manage_id ){
                    ikuseiPopup.RemoveBasePlayer();
                    this.SetIconMask( false, _player_manage_id );
                }else if( base_manage_id == -1 ){
                    // 素材に設定されている場合
                    if( ikuseiPopup.IsSetPartnerPlayer( _player_manage_id ) )
                    {
                        ikuseiPopup.RemovePartnerPlayer( _player_manage_id );
                    }

                    // ベースに設定
                    ikuseiPopup.SetBasePlayer( _player_manage_id, true );
                    // With no base set, the player leaves the partners if needed, is forced in as
                    // base and masked.
                    this.SetIconMask( true, _player_manage_id );
                }else{
                    // 以前のベースを解除
                    ikuseiPopup.RemoveBasePlayer();
                    // With a different base set, the old base is cleared and unmasked before the
                    // new player is forced in and masked.
                    this.SetIconMask( false, base_manage_id );

                    // 素材に設定されている場合
                    if( ikuseiPopup.IsSetPartnerPlayer( _player_manage_id ) )
                    {
                        ikuseiPopup.RemovePartnerPlayer( _player_manage_id );
                    }
                
                    // ベースに設定
                    ikuseiPopup.SetBasePlayer( _player_manage_id, true );
                    this.SetIconMask( true, _player_manage_id );
                }

                // Re-sorting is limited to growth mode because the base id only reaches
                // CheckFilter in that mode.
                if( IKB_MainSetting.ScreenMode.Ikusei == myScreenMode ){
                    // 育成素材の絞り込み中はソートし直す
                    int[] IkuseiMaterialSelectionSettings = PlayerSorter.IkuseiMaterialSelectionSettings;
                    for( int i=0; i<IkuseiMaterialSelectionSettings.Length; i++ ){
                        if( 0 < IkuseiMaterialSelectionSettings[i] ){
                            RefleshSortTeamMembers();
                            break;
                        }
                    }
                }
            }
        }else if( UI_PDP_ButtonsController.RESULT.BENCH_OUT == _result ){
            // BENCH_OUT is passed straight to the registration popup's bench-out button handler.
            tourokuPopup.OnClickBenchPlayerOutButton();
        }else if( UI_PDP_ButtonsController.RESULT.CHANGE_BASE == _result && IKB_MainSetting.ScreenMode.Kakusei == myScreenMode ){
            LdbMyPlayer lmp_ = LDBManager.Instance.GetTable<LdbMyPlayer>();
            LdbMyPlayer.MyPlayer _selected_player= lmp_.GetPlayerByMngId( _player_manage_id );

            // ベースを解除し、選手を戻す
            if( null != kakuseiPopup.base_player && 0 == _selected_player.is_studying )
            {
                // The base is cleared only when the selected player is not studying; the old
                // base's id is then masked and handed to EnableWithPlayerIcon.
                IKB_IconPlayer _icon_player = kakuseiPopup.base_player.GetComponent<IKB_IconPlayer>();
                if( null != _icon_player )
                {
                    LdbMyPlayer.MyPlayer _base_player = _icon_player.GetMyPlayer();
                    long _teamPlayer_mng_id = _base_player.player_mng_id;
                    kakuseiPopup.RemoveBasePlayer();
                    SetIconMask( true, _teamPlayer_mng_id );
                    kakuseiPopup.EnableWithPlayerIcon( _teamPlayer_mng_id );
                }
            }
        }
        
        // デッキ更新通知
        if( IKB_MainSetting.ScreenMode.Touroku == myScreenMode && UI_PDP_ButtonsController.RESULT.CHANGE_BASE != _result && null != tourokuPopup && tourokuPopup.ModefiedDeck )
        {
            // Every result except CHANGE_BASE triggers a deck upload in registration mode, but
            // only when the popup reports the deck as modified.
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            ld.UpdateNetworkDeck();
        }
    }

    public void SetScreenUI( IKB_MainSetting.ScreenMode screenMode )
    {
        // Returns early for NONE; no other work is done for any mode.
        if( IKB_MainSetting.ScreenMode.NONE == screenMode ) return;
    }

    /// <summary>
    /// Binds the current mode's tap handler to every drag-drop item under go_frame. In registration
    /// mode it also adds the popup's drop check to every drop container. Nothing is bound for NONE
    /// or for modes not listed.
    /// </summary>
    public void SetScreenUI_One( IKB_MainSetting.ScreenMode screenMode, GameObject go_frame )
    {
        if( IKB_MainSetting.ScreenMode.NONE == screenMode ) return;

        if( IKB_MainSetting.ScreenMode.Ikusei == screenMode ){
            // onTapItem is assigned with =, so each call replaces the previous handler instead of
            // adding another one.
            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconIkusei;
            }
        }

        if( IKB_MainSetting.ScreenMode.Kakusei == screenMode ){
            
            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconKakusei;
            }
        }

        if( IKB_MainSetting.ScreenMode.Baikyaku == screenMode ){
            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconBaikyaku;
            }
        }

        if( IKB_MainSetting.ScreenMode.Touroku == screenMode ){
            // パネルに登録
            IKB_DragDropContainer[] _dropBoxes = go_frame.GetComponentsInChildren<IKB_DragDropContainer>();
            foreach( IKB_DragDropContainer dropBox in _dropBoxes ){
                // isDroppable is subscribed with +=, so calling this again on the same frame adds
                // the popup's check once more.
                dropBox.isDroppable += tourokuPopup.IsDroppable;
            }

            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconTouroku;
            }
        }

        if( IKB_MainSetting.ScreenMode.SkillSyuutoku == screenMode ){
            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconSkillSyuutoku;
            }
        }

        if( IKB_MainSetting.ScreenMode.SAPlayerSelect == screenMode ){
            // パネルに登録
            IKB_DragDropContainer[] _dropBoxes = go_frame.GetComponentsInChildren<IKB_DragDropContainer>();
            // Containers are collected in study-abroad mode but nothing is attached to them; only
            // the tap handler below is bound.
            foreach( IKB_DragDropContainer dropBox in _dropBoxes ){
            }

            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconSAPlayerSelect;
            }
        }

        if( IKB_MainSetting.ScreenMode.ArenaPlayerSelect == screenMode ){
            IKB_DragDropItem[] _dropItems = go_frame.GetComponentsInChildren<IKB_DragDropItem>();
            foreach( IKB_DragDropItem dropItem in _dropItems ){
                dropItem.onTapItem = OnTapIconArenaPlayerSelect;
            }
        }
    }

    /// <summary>
    /// Formats the count label as "players / capacity" with an optional extra-capacity suffix. It
    /// reads the global screen mode directly instead of myScreenMode, so it gives the right result
    /// even when called from the tab callback before InitPlayerList has copied the mode.
    /// </summary>
    void InitLabels()
    {
        string numPlayerText      = this.numberOfPlayers.ToString();
        string numPlayerTotalText = this.numberOfPlayersTotal.ToString();
        // The suffix is wrapped in NGUI color tags. For example, 45 players, capacity 100 and
        // extra 20 give "45 / 100 [FFFF00]＋20[-]"; with extra 0 the suffix is empty.
        string numPlayerPlusText = (0<this.numberOfPlayersTotalAdd) ? " [FFFF00]＋" + this.numberOfPlayersTotalAdd.ToString() + "[-]" : string.Empty;

        // 育成、覚醒、習得画面の場合
        if( IKB_MainSetting.ScreenMode.Ikusei == IKB_MainSetting.Instance.screenMode || 
            IKB_MainSetting.ScreenMode.Kakusei == IKB_MainSetting.Instance.screenMode ||
            IKB_MainSetting.ScreenMode.SkillSyuutoku == IKB_MainSetting.Instance.screenMode )
        {
            // In growth, awakening and skill-learning modes, the STAFFROOM tab shows the
            // staff-room count against its fixed cap of 500, with no extra-capacity suffix.
            if( PlayerListTabManager.TAB.STAFFROOM == this.tab_manager.CurrentTab ){
                numPlayerText      = this.numberOfPlayersStaffRoom.ToString();
                numPlayerTotalText = this.numberOfPlayersTotalStaffRoom.ToString();
                numPlayerPlusText   = string.Empty;
            }
        }

        numPlayerLabel.text       = numPlayerText + " / " + numPlayerTotalText + numPlayerPlusText;
    
    }
}
