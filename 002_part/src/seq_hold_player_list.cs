/*
 * A sequence screen that lists the team's held players and lets the user select up to 20 of them.
 * The selected players can be moved to the lounge or the staff room, and a bulk move sends all
 * eligible ones to the staff room. Awake rebuilds the sorter data and picks up an already open
 * waiting popup; Start initialises the list and header; WaitPopup closes that popup once both
 * report ready. Each move coroutine requests the move from the player table and polls its flags,
 * warns and reloads the team list on a nonzero result, then rebuilds the list and reruns
 * WaitPopup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class seq_hold_player_list : SeqBase
{
    public UI_HPL_HeaderManager header;
    public UI_HPL_MemberListManager member_list;
    //-----------------------------------------
    private const string DEFAULT_BACK_SEQ = "back";
    /// <summary>
    /// Waiting popup found in Awake if one is already open; WaitPopup closes it once the list and
    /// header are ready, and it stays null when none was found.
    /// </summary>
    ui_popup_waiting pp_waiting;
    /// <summary>
    /// Management id of the player whose detail popup is open, with -1 meaning none;
    /// OnClosedPlayerDetailPP acts on it only when it is positive and then resets it.
    /// </summary>
    long clicked_player_mng_id = -1;
    //-----------------------------------------

    private void Awake()
    {
        back_sequence = DEFAULT_BACK_SEQ;
        SequenceManager.Instance.HideHeader();
        SequenceManager.Instance.HideFooter();

        // Looked up by the instantiated clone name; if nothing matches, pp_waiting stays null and
        // WaitPopup skips closing it.
        GameObject popup = GameObject.Find("ui_popup_waiting(Clone)");
        if (null != popup)
        {
            pp_waiting = popup.GetComponent<ui_popup_waiting>();
        }

        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        table.ResetPlayerSelectSettingIkuseiMaterial();

        // Runs in Awake, so the sorter data is built from a copy of the current players before
        // Start initialises the member list.
        PlayerSorter.MakeInfo(new List<LdbMyPlayer.MyPlayer>(LDBManager.Instance.GetTable<LdbMyPlayer>().Players));
        PlayerSorter.SortInfo2();
        // The season display is switched off when leaving or opening a detail popup, and back on
        // here and when the detail popup closes.
        PlayerIconSwitchInfoController.showSeson = true;
    }
    // Use this for initialization
    void Start()
    {
        if (null != member_list)
        {
            // Only the short-click handler is passed to the list, and it toggles selection.
            member_list.Init(OnShortClickPLayerIcon);
        }

        if (null != header)
        {
            header.Init(this.gameObject);
        }
        // Started by name, so the decision and move flows can start it again by the same name.
        StartCoroutine("WaitPopup");
    }

    IEnumerator WaitPopup()
    {
        // A fixed 0.7 second delay comes first, then a frame-by-frame wait for the list, then the
        // header count and a wait for the header; the waiting popup closes only after both are
        // ready.
        yield return new WaitForSeconds(0.7f);
        while (member_list.is_initializing)
        {
            yield return null;
        }

        if (null != header)
        {
            header.SetPlayerCount();
        }

        while (!header.is_header_ready)
        {
            yield return null;
        }

        if (null != pp_waiting)
        {
            pp_waiting.Close();
        }

    }

    public void StartWaitSort()
    {
        // WaitSort only yields until the member list stops initialising and does nothing
        // afterwards, so work that must follow the rebuild has to poll is_initializing itself.
        StartCoroutine("WaitSort");
    }
    //コンテンツの作り直し/更新を待つ
    IEnumerator WaitSort()
    {
        yield return null;
        while (member_list.is_initializing)
        {
            yield return null;
        }
    }

    void OnFinishToBack()
    {
        PlayerIconSwitchInfoController.showSeson = false;
        SequenceManager.Instance.BackSequence();
    }


    void OnFinishToNext()
    {

    }

    private void OnClickReturnBack()
    {
        // Ignores the press while a sequence change is in progress, so repeated taps cannot start
        // a second back transition.
        if (SequenceManager.Instance.IsChanging()) { return; }
        PlayerIconSwitchInfoController.showSeson = false;
        OnFinishToBack();
    }


    //選手詳細を閉じた時通知
    void OnClosedPlayerDetailPP()
    {
        // Undoes what OnClickPLayerIcon changed when it opened the popup: the season display, the
        // back sequence, and the favourite lock shown for the clicked player.
        PlayerIconSwitchInfoController.showSeson = true;
        back_sequence = DEFAULT_BACK_SEQ;
        if (0 < clicked_player_mng_id)
        {
            if (null != member_list)
            {
                member_list.SetFavoriteLock(clicked_player_mng_id);
            }
        }
        clicked_player_mng_id = -1;
    }

    //アイコンの１タップ　入れ替え対象を選択
    void OnShortClickPLayerIcon(long _player_id)
    {
        if (SequenceManager.Instance.IsChanging()) { return; }
        SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

        if (null != member_list)
        {

            // A non-negative result means the player is already selected, so the tap deselects;
            // otherwise the player is added only while fewer than 20 are selected, and at 20 the
            // tap only plays the sound.
            if (0 <= member_list.IsSelectedPlayer(_player_id))
            {
                member_list.RemoveSelectedPlayer(_player_id);
            }
            else
            {
                if (20 > member_list.GetSelectedPlayers().Count)
                {
                    bool new_add_select = true;
                    if (new_add_select)
                    {
                        member_list.AddSelectedPlayer(_player_id);
                    }
                }
            }

            if (null != header)
            {
                // The header's other buttons follow the selection: enabled with one or more
                // players selected, disabled at zero.
                header.OtherButtonsEnable(0 < member_list.GetSelectedPlayersCount());
            }
        }
    }

    //アイコンの２タップ　選手情報／トレーニングの詳細
    void OnClickPLayerIcon(long _player_id)
    {
        // Misanga assets open the skill4 detail popup and return; any other player opens the
        // player detail popup unless one is already open.
        if (SequenceManager.Instance.IsChanging()) { return; }

        PlayerIconSwitchInfoController.showSeson = false;

        if (SequenceManager.Instance.IsChanging()) { return; }

        int master_id = UI_get_comm_datas.GetMasterId(_player_id);


        PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(master_id);
        if (ModelManager.IsMisanga(asset))
        {
            // An ex misanga needs a positive SKILL_01 value; at zero or below no popup opens, and
            // the season display stays off.
            if (ModelManager.IsExMisanga(master_id))
            {
                int skill4 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01));
                if (0 >= skill4) { return; }

                GameObject popup_skill4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, 0), this);
                seq_skill4_detail_popup pp = popup_skill4.GetComponent<seq_skill4_detail_popup>();
                pp.Init(_player_id, -10);
            }

            else
            {
                GameObject popup_skill4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, 0), this);
                seq_skill4_detail_popup pp = popup_skill4.GetComponent<seq_skill4_detail_popup>();
                // The non-ex popup is initialised from the master id cast to Misanga_Identifier,
                // not from the management id.
                pp.Init((Misanga_Identifier)master_id, -10, true);
            }
            return;
        }


        // An IsOpen of 0 means no player detail popup is open; otherwise the tap only turns the
        // season display off.
        if (0 == seq_player_detail_popup.IsOpen)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, 0), this);
            // Player detail popup
            if (null != popup)
            {
                // The back sequence is cleared while the popup is open and restored by
                // OnClosedPlayerDetailPP, which is registered below as the close receiver.
                back_sequence = string.Empty;
                seq_player_detail_popup seq_pp = popup.GetComponent<seq_player_detail_popup>();
                if (null != seq_pp)
                {
                    clicked_player_mng_id = _player_id;

                    LdbMyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>();
                    UI_PDP_ButtonsController.MODE mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_SYUUTOKU;

                    // A studying player (is_studying == 1) gets the one-button layout, and every
                    // other player gets the three-button layout.
                    if (1 == player.GetPlayerByMngId(clicked_player_mng_id).is_studying)
                    {
                        //育成中 / 帰宅ボタンのみ表示
                        mode = UI_PDP_ButtonsController.MODE.ONE_BUTTON;
                    }

                    seq_pp.Init(_player_id, mode, seq_player_detail_popup.E_PLAYER_CATEGORY.MY);
                    seq_pp.SetClosedMessageReceiver(this.gameObject, "OnClosedPlayerDetailPP");
                }
            }
        }
    }
    // Selection settings popup
    void OnClickSelection()
    {
        if (SequenceManager.Instance.IsChanging()) { return; }

        // The popup reports the user's decision by sending OnDecideSelectionSettings to this
        // object.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_selection_settings2", new Vector3(0, 0, -10), this);
        if (null != popup)
        {
            seq_player_selection_settings_popup pp = popup.GetComponent<seq_player_selection_settings_popup>();
            if (null != pp)
            {
                pp.Init(this.gameObject, "OnDecideSelectionSettings");
            }
        }
    }
    // 決定後
    void OnDecideSelectionSettings()
    {
        // Re-sorts with the new settings, has the list rebuild, and restarts WaitPopup so any
        // waiting popup closes once the list and header are ready again.
        PlayerSorter.SortInfo2();

        PlayerIconBase.ResetGametime();

        if (null != member_list)
        {
            member_list.OnChangeSelection();
        }
        StartCoroutine("WaitPopup");
        header.SetSelectionViewSetting();

        if (null != header)
        {
            // The selecting button is shown only when the header reports non-default settings.
            bool is_default = header.isDefault;
            if (is_default == false)
            {
                header.ShowSelectingButton(true);
            }
            else
            {
                header.ShowSelectingButton(false);
            }
        }
    }

    /// <summary>
    /// ラウンジ一覧画面のラウンジボタンがクリックされた
    /// </summary>
    void OnClickGotoLounge()
    {
        if (SequenceManager.Instance.IsChanging()) { return; }
        ChangeSequence("ui_lounge_player_list", false); //メインメニューは住人ボタンからしかアクセスしない仕様なので良し
    }

    /// <summary>
    /// ラウンジ一覧画面のスタッフルームボタンがクリックされた
    /// </summary>
    void OnClickGotoStaffRoom()
    {
        if (SequenceManager.Instance.IsChanging()) { return; }
        ChangeSequence("ui_staffroom_player_list", false); //メインメニューは住人ボタンからしかアクセスしない仕様なので良し
    }

    /// <summary>
    /// ラウンジへ移動ボタンがクリックされた
    /// </summary>
    void OnClickMoveToLounge()
    {
        // Checks run in order: an empty selection gets a prompt, then a deck member blocks the
        // move before a studying player does, so when both apply only the deck warning appears.
        if (SequenceManager.Instance.IsChanging()) { return; }
        GameObject go = null;
        //対象を一人も選んでいなかったら警告
        if (member_list.GetSelectedPlayersCount() < 1)
        {
            go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp_message = go.GetComponent<ui_popup_message>();
            pp_message.SetMessage("移動させる選手を選択してください。");
            go.GetComponent<ResizePopup>().SizeToFit();
            return;
        }

        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        LdbMyPlayer ldb_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

        bool is_contain_deck_member = false;
        bool is_contain_studying = false;
        LdbDeck ldb = LDBManager.Instance.GetTable<LdbDeck>();

        // One pass gathers both flags, and each check stops running once its flag is set; players
        // A (in a deck) and B (studying) set both, and the deck warning wins below.
        foreach (var player_mng_id in member_list.GetSelectedPlayers())
        {
            //スタメンに含まれるかどうか
            if (!is_contain_deck_member)
            {
                if (ldb.CheckAnyDeckMember(player_mng_id))
                {
                    is_contain_deck_member = true;
                }
            }
            //留学中の選手を含むかどうか
            if (!is_contain_studying)
            {
                LdbMyPlayer.MyPlayer player = ldb_player.GetPlayerByMngId(player_mng_id);
                if (1 == player.is_studying)
                {
                    is_contain_studying = true;
                }
            }
        }

        if (is_contain_deck_member)
        {
            go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp_message = go.GetComponent<ui_popup_message>();
            pp_message.SetTitle("警告！");
            pp_message.SetMessage("スタメン/ベンチを\n移動することはできません。");
            go.GetComponent<ResizePopup>().SizeToFit();
            return;
        }

        if (is_contain_studying)
        {
            go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp_message = go.GetComponent<ui_popup_message>();
            pp_message.SetTitle("警告！");
            pp_message.SetMessage("留学中の選手は移動できません。");
            go.GetComponent<ResizePopup>().SizeToFit();
            return;
        }

        bool isContainKey = false;
        foreach (var player_mng_id in member_list.GetSelectedPlayers())
        {
            var mesaniga = ldb_player.GetPlayerByMngId(player_mng_id);
            var masterData = PlayerMasterManager.Instance.Get(mesaniga.player_id);

            // Stops at the first selected player whose master position is 0, 1, 2, 3 or 6, and the
            // result is passed to the lounge popup.
            if (masterData.position == 3 || masterData.position == 2 || masterData.position == 1 ||masterData.position == 0 || masterData.position == 6)
            {
                isContainKey = true;
                break;
            }
        }

        go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lounge_message", new Vector3(0.0f, 0.0f, -20.0f), this);
        ui_popup_lounge_message lounge_pp = go.GetComponent<ui_popup_lounge_message>();
        // The popup receives both move callbacks, and whichever it calls starts the matching
        // coroutine on the current selection.
        lounge_pp.Init(ui_popup_lounge_message.SceneType.HolodPlayer,MoveToLounge,MoveToStaffRoom,isContainKey);
    }

    private void MoveToStaffRoom()
    {
        StartCoroutine(move_to_staffroom());
    }

    /// <summary>
    /// スタッフルームへ移動
    /// </summary>
    private IEnumerator move_to_staffroom()
    {
        GameObject go_popup = null;
        GameObject go = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
        ui_popup_waiting wait_pp = go.GetComponent<ui_popup_waiting>();

        LdbMyPlayer ldb_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
        // ToArray takes a snapshot of the selection at the moment of the request.
        ldb_player.UpdateLoungeMove(member_list.GetSelectedPlayers().ToArray(), NwCmdLoungeMove.MOVE_TO.STAFF_ROOM, NwCmdLoungeMove.MOVE_FROM.TEAM);
        while (!ldb_player.Is_move_lounge_player)
        {
            yield return null;
        }

        bool is_error = false;
        if (ldb_player.lounge_move_result != 0)
        {
            wait_pp.Close();

            bool is_close_pp = false;
            go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp = go_popup.GetComponent<ui_popup_message>();
            switch (ldb_player.lounge_move_result)
            {
                case 1: //不正な要求
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルームに移動できない\nコーチ/スポンサー/ミサンガがありました。");
                    break;
                case 2: //スタッフルーム満員
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルーム枠が上限の為、\nスタッフルームにコーチ/スポンサー/ミサンガを\n移動できません。");
                    break;
                default: //不明なエラー
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルームに\nコーチ/スポンサー/ミサンガを\n移動できませんでした。");
                    break;
            }
            // The lambda sets the local flag, so the loop below waits until the user dismisses the
            // warning.
            pp.onClose = () => is_close_pp = true;
            go_popup.GetComponent<ResizePopup>().SizeToFit();

            while (!is_close_pp)
            {
                yield return null;
            }

            // A new waiting popup covers the reload; wait_pp now refers to it, so the final Close
            // targets this one.
            go = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
            wait_pp = go.GetComponent<ui_popup_waiting>();

            ldb_player.ReloadMyTeamList();
            while (!ldb_player.Is_reload_myteam_list)
            {
                yield return null;
            }
        }

        // Runs after both success and failure: the sorter is rebuilt from the current table, the
        // list is reset, and the header buttons stay disabled until a new selection is made.
        PlayerSorter.MakeInfo(new List<LdbMyPlayer.MyPlayer>(LDBManager.Instance.GetTable<LdbMyPlayer>().Players));
        PlayerSorter.SortInfo2();

        PlayerIconBase.ResetGametime();

        if (null != member_list)
        {
            member_list.ResetMemberList();
        }
        if (null != header)
        {
            header.OtherButtonsEnable(false);
        }
        // Waits for the restarted WaitPopup to finish, so the success message appears only after
        // the list and header are ready.
        yield return StartCoroutine("WaitPopup");

        if (!is_error)
        {
            go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp_message = go_popup.GetComponent<ui_popup_message>();
            pp_message.SetMessage("選択した選手を\nスタッフルームへ移動しました。");
            go_popup.GetComponent<ResizePopup>().SizeToFit();
        }

        // WaitPopup closes pp_waiting, not wait_pp, so the waiting popup opened in this coroutine
        // is closed here.
        wait_pp.Close();
        yield return null;
    }

    private void MoveToLounge()
    {
        StartCoroutine(move_to_lounge());
    }

    /// <summary>
    /// ラウンジへ移動
    /// </summary>
    private IEnumerator move_to_lounge()
    {
        GameObject go_popup = null;
        GameObject go = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
        ui_popup_waiting wait_pp = go.GetComponent<ui_popup_waiting>();

        LdbMyPlayer ldb_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
        ldb_player.UpdateLoungeMove(member_list.GetSelectedPlayers().ToArray(), NwCmdLoungeMove.MOVE_TO.LOUNGE, NwCmdLoungeMove.MOVE_FROM.TEAM);
        while (!ldb_player.Is_move_lounge_player)
        {
            yield return null;
        }

        bool is_error = false;
        if (ldb_player.lounge_move_result != 0)
        {
            wait_pp.Close();

            bool is_close_pp = false;
            go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp = go_popup.GetComponent<ui_popup_message>();
            switch (ldb_player.lounge_move_result)
            {
                case 1: //不正な要求
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("ラウンジに移動できない選手/監督がありました。");
                    break;
                case 2: //ラウンジ満員
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("ラウンジ枠が上限の為、\nラウンジに選手/監督を移動できませんでした。");
                    break;
                default: //不明なエラー
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("ラウンジに選手/監督を移動できませんでした。");
                    break;
            }
            pp.onClose = () => is_close_pp = true;
            go_popup.GetComponent<ResizePopup>().SizeToFit();

            while (!is_close_pp)
            {
                yield return null;
            }

            go = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
            wait_pp = go.GetComponent<ui_popup_waiting>();

            ldb_player.ReloadMyTeamList();
            while (!ldb_player.Is_reload_myteam_list)
            {
                yield return null;
            }
        }

        PlayerSorter.MakeInfo(new List<LdbMyPlayer.MyPlayer>(LDBManager.Instance.GetTable<LdbMyPlayer>().Players));
        PlayerSorter.SortInfo2();

        PlayerIconBase.ResetGametime();

        if (null != member_list)
        {
            member_list.ResetMemberList();
        }
        if (null != header)
        {
            header.OtherButtonsEnable(false);
        }
        yield return StartCoroutine("WaitPopup");

        if (!is_error)
        {
            go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp_message = go_popup.GetComponent<ui_popup_message>();
            pp_message.SetMessage("選択した選手をラウンジへ移動しました。");
            go_popup.GetComponent<ResizePopup>().SizeToFit();
        }

        wait_pp.Close();
        yield return null;
    }


    /// <summary>
    /// スタッフルームへ移動ボタンがクリックされた
    /// </summary>
    void OnClickMoveToStaffroom()
    {
        if (SequenceManager.Instance.IsChanging()) { return; }

        {
            GameObject go = null;
            // Asks for confirmation first; only a yes through OnSelectedMoveToStaffroom starts the
            // bulk move.
            go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message_yesno pp = go.GetComponent<ui_popup_message_yesno>();
            pp.SetTitle("確認");
            pp.SetMessage("選手保有枠のコーチ/スポンサー/ミサンガを\nすべてスタッフルームに移動しますか？\n\n※スタメン/ベンチのコーチ/スポンサー\n/ミサンガは移動しません。");
            go.GetComponent<ResizePopup>().SizeToFit();
            pp.target = this.gameObject;
            pp.onSelected = OnSelectedMoveToStaffroom;
        }
    }

    void OnSelectedMoveToStaffroom(bool decided_yes)
    {
        if (decided_yes)
        {
            StartCoroutine(MoveToStaffroom());
        }
    }

    /// <summary>
    /// Bulk variant: no selection is sent, and the table is asked to move from the team to the
    /// staff room. Unlike the selected moves, a -2 result skips the reload and leaves no waiting
    /// popup open.
    /// </summary>
    IEnumerator MoveToStaffroom()
    {
        GameObject go_popup = null;
        GameObject go = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
        ui_popup_waiting wait_pp = go.GetComponent<ui_popup_waiting>();

        LdbMyPlayer ldb_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
        ldb_player.UpdateLoungeBulkMove(NwCmdLoungeMove.MOVE_FROM.TEAM, NwCmdLoungeMove.MOVE_TO.STAFF_ROOM);

        while (!ldb_player.Is_move_lounge_player)
        {
            yield return null;
        }

        bool is_error = false;
        if (ldb_player.lounge_move_result != 0)
        {
            wait_pp.Close();
            // Nulled so that the final close is skipped when no waiting popup is reopened, as in
            // the -2 case.
            wait_pp = null;

            bool reload_list = true;
            bool is_close_pp = false;
            go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp = go_popup.GetComponent<ui_popup_message>();
            switch (ldb_player.lounge_move_result)
            {
                case -2:
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルームに移動することができる\nコーチ/スポンサー/ミサンガを所持していません。");
                    // Clearing this makes -2 skip both the reload and a new waiting popup.
                    reload_list = false;
                    break;
                case 1: //不正な要求
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルームに移動できない\nコーチ/スポンサー/ミサンガがありました。");
                    break;
                case 2: //スタッフルーム満員
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルーム枠が上限の為、\nスタッフルームにコーチ/スポンサー/ミサンガを\n移動できませんでした。");
                    break;
                default: //不明なエラー
                    is_error = true;
                    pp.SetTitle("警告！");
                    pp.SetMessage("スタッフルームにコーチ/スポンサー/ミサンガを\n移動できませんでした。");
                    break;
            }
            pp.onClose = () => is_close_pp = true;
            go_popup.GetComponent<ResizePopup>().SizeToFit();

            while (!is_close_pp)
            {
                yield return null;
            }

            if (reload_list)
            {
                go = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
                wait_pp = go.GetComponent<ui_popup_waiting>();

                ldb_player.ReloadMyTeamList();
                while (!ldb_player.Is_reload_myteam_list)
                {
                    yield return null;
                }
            }
        }

        PlayerSorter.MakeInfo(new List<LdbMyPlayer.MyPlayer>(LDBManager.Instance.GetTable<LdbMyPlayer>().Players));
        PlayerSorter.SortInfo2();

        PlayerIconBase.ResetGametime();

        if (null != member_list)
        {
            member_list.ResetMemberList();
        }
        if (null != header)
        {
            header.OtherButtonsEnable(false);
        }
        yield return StartCoroutine("WaitPopup");

        if (!is_error)
        {
            go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this);
            ui_popup_message pp_message = go_popup.GetComponent<ui_popup_message>();
            pp_message.SetMessage("選択したコーチ/スポンサー/ミサンガをスタッフルームへ移動しました。");
            go_popup.GetComponent<ResizePopup>().SizeToFit();
        }

        // wait_pp is non-null here only when the move succeeded or a reload reopened the waiting
        // popup.
        if (null != wait_pp)
        {
            wait_pp.Close();
        }

        yield return null;
    }

    public void SetBackSequenceFlag(bool _enable)
    {
        // Assigns the inherited canReturnByHWButton flag unchanged.
        canReturnByHWButton = _enable;
    }
}
