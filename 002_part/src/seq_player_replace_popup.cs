/*
 * Shows a popup that lists candidate players to replace one lineup member, and reports the outcome
 * to a caller object through SendMessage. Init sorts the candidates, pauses effect animation on
 * the lineup component, stores the receiver, then starts a coroutine that fills the member window
 * or shows an empty-state text. Tapping a candidate runs a compatibility check: codes 1 and 2 open
 * a warning popup, and any other code opens a confirm popup whose YES answer sends the chosen id.
 * While a warning or confirm popup is open, is_open_child_popup blocks further picks.
 */
using UnityEngine;
using PlayerHensei = seq_pre_game_confirm;
using System.Collections;

public class seq_player_replace_popup : SeqPopup
{
    /// <summary>
    /// Method name invoked on message_receiver with one value: the chosen id, -1 when closed
    /// without choosing, or -2 when growth is chosen in the detail popup.
    /// </summary>
    private string receiver_func_name = string.Empty;
    private GameObject message_receiver;
    public UI_PRP_HeaderManager header_manager;
    public UI_PRP_MemberWindowManager member_win_manager;
    public UI_PRP_MemberWindowClipAreaManager member_win_clip_area_manager;
    private GameObject go_player_hensei;
    private PlayerHensei player_hensei;
    public UIPanel ui_panel_contents;
    /// <summary>
    /// Set on each candidate tap and reset to -1 after a warning, so it keeps a real id only on the
    /// path to the confirm popup.
    /// </summary>
    private long selected_player_id = -1;
    /// <summary>
    /// Id of the member being replaced; it is checked against each tapped candidate by
    /// IsChangeablePlayer.
    /// </summary>
    private long original_player_mng_id = -1;

    // 下位ポップアップをオープンしているか.
    bool is_open_child_popup;

    /// <summary>
    /// Routes the hardware back button to OnClickClose, so backing out reports -1 to the receiver.
    /// </summary>
    private void Awake()
    {
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        on_back_button = OnClickClose;
    }

    void OnDestroy()
    {
        // The coroutine is stopped by name, which works because Init starts it with the same
        // string.
        this.StopCoroutine( "InitBannerWindow" );
        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Must be called once after the popup is opened, before the coroutine and the click handlers
    /// rely on the stored receiver and sorter state.
    /// </summary>
    public void Init( long _original_ply_mng_id, GameObject _message_receiver, string _receiver_func_name, GameObject _go_player_hensei, float pos_z = -10 )
    {
        //ソートパラメーターを取得してソート形態を確定する
        PlayerSorter.MakeInfo( UI_get_comm_datas.GetReplacementPlayerIdList( UI_get_comm_datas.E_PLAYER_ORDER.GET ) );
        PlayerSorter.SortInfo2();
        original_player_mng_id = _original_ply_mng_id;
        this.go_player_hensei = _go_player_hensei;
        if ( null != this.go_player_hensei )
        {
            this.player_hensei = this.go_player_hensei.GetComponent< PlayerHensei >();
            if ( null != this.player_hensei )
            {
                // Paused while this popup is open; OnFinish resumes it.
                this.player_hensei.PauseEffectAnimation( true );
            }
        }
        this.message_receiver = _message_receiver;
        this.receiver_func_name = _receiver_func_name;

        // Only z is changed: with the default, a popup at (x, y, 0) moves to (x, y, -10).
        var pos = this.transform.localPosition;
        pos.z = pos_z;
        this.transform.localPosition = pos;

        if ( null != this.header_manager )
        {
            this.header_manager.Init( this.gameObject );
        }

        // Started by name so OnDestroy can stop it.
        this.StartCoroutine( "InitBannerWindow" );
    }

    IEnumerator InitBannerWindow()
    {
        // With zero candidates the member window is not initialized and only the "no one" text is
        // shown.
        if ( 0 < PlayerSorter.GetPlayerCount() )
        {
            if ( null != this.member_win_manager )
            {
                this.member_win_manager.Init();
            }
            if ( null != this.member_win_clip_area_manager )
            {
                this.member_win_clip_area_manager.ShowNoOneText( false );
            }
        }
        else
        {
            if ( null != this.member_win_clip_area_manager )
            {
                this.member_win_clip_area_manager.ShowNoOneText( true );
            }
        }

        // Waits one frame before enabling the order button in the header.
        yield return null;

        if ( null != this.header_manager )
        {
            this.header_manager.EnableOrderButton( true );
        }
    }

    /// <summary>
    /// Shared closing step for the back and replace paths.
    /// </summary>
    private void OnFinish()
    {
        // Animation resumes only when both the lineup object and its component were found in Init.
        if( null != this.go_player_hensei && null != this.player_hensei )
        {
            this.player_hensei.PauseEffectAnimation( false );
        }

        if ( null != this.member_win_manager )
        {
            this.member_win_manager.gameObject.SetActive( false );
        }
        this.Close();
    }

    private void OnFinishToBack()
    {
        if ( null != this.message_receiver )
        {
            // -1 tells the receiver that no replacement was chosen.
            this.message_receiver.SendMessage( this.receiver_func_name, -1 );
        }
        this.OnFinish();
    }

    private void OnFinishToReplace()
    {
        if ( null != this.message_receiver )
        {
            this.message_receiver.SendMessage( this.receiver_func_name, this.selected_player_id );
        }
        this.OnFinish();
    }

    private void OnGotoConfirmPopup()
    {
        // The confirm popup answers by calling OnClickConfirm on this object.
        GameObject popup_obj = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_replace_confirm", new Vector3( 0, 0, 0 ), this );

        if ( null != popup_obj )
        {
            seq_player_replace_confirm_popup popup = popup_obj.GetComponent< seq_player_replace_confirm_popup >();
            if ( null != popup )
            {
                popup.Init( this.gameObject, "OnClickConfirm", -25 );
            }

            // Set only when the popup opened, so a failed open leaves picking enabled.
            this.is_open_child_popup = true;
        }
    }

    void OnClickClose()
    {
        OnFinishToBack();
    }

    void OnClickPLayerIcon( long _player_id )
    {
        // These three logs print seconds elapsed since PLayerIconColliderSimple.click_time, around
        // opening the detail popup.
        Debug.Log( "*** 1 " + ( Time.realtimeSinceStartup - PLayerIconColliderSimple.click_time ) );
        GameObject detail_popup_obj = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_detail", new Vector3( 0, 0, 0 ), this );
        Debug.Log( "*** 2 " + ( Time.realtimeSinceStartup - PLayerIconColliderSimple.click_time ) );
        if ( null != detail_popup_obj )
        {
            seq_player_detail_popup player_detail_popup = detail_popup_obj.GetComponent< seq_player_detail_popup >();
            if ( null != player_detail_popup )
            {
                player_detail_popup.Init( _player_id, UI_PDP_ButtonsController.MODE.TWO_BUTTON_GROWTH, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -25 );
                // The detail popup reports its button result through OnDecidePlayerDetail.
                player_detail_popup.player_detail_result = OnDecidePlayerDetail;
            }
        }
        Debug.Log( "*** 3 " + ( Time.realtimeSinceStartup - PLayerIconColliderSimple.click_time ) );
    }

    void OnDecidePlayerDetail( UI_PDP_ButtonsController.RESULT _result, long _player_manage_id )
    {
        switch ( _result )
        {
            case UI_PDP_ButtonsController.RESULT.GROWTH:
                if ( null != this.message_receiver )
                {
                    // -2 tells the receiver growth was chosen; this path closes through Close
                    // rather than OnFinish.
                    this.message_receiver.SendMessage( this.receiver_func_name, -2 );
                }
                Close();
                break;
            case UI_PDP_ButtonsController.RESULT.BACK:
                if ( null != this.member_win_manager )
                {
                    // Returning from the detail view refreshes the member window.
                    this.member_win_manager.OnChangeSelection();
                }
                break;
        }
    }

    void OnClickPlayer( long _player_id )
    {
        // 下位ポップアップを全て閉じるまで、リプレイス候補を選択させない.
        if ( this.is_open_child_popup )
        {
            return;
        }
        this.selected_player_id = _player_id;

        // 同時に活動できるかどうかをチェックする
        int result = UI_get_comm_datas.IsChangeablePlayer( this.original_player_mng_id, this.selected_player_id );
        GameObject popup_obj = null;

        if (1 == result)
        {
            // コストオーバーで活動できないエラー
            popup_obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_replace_warning", new Vector3(0, 0, 0), this);
            if (null != popup_obj)
            {
                seq_player_replace_warning_popup warning_popup = popup_obj.GetComponent<seq_player_replace_warning_popup>();
                warning_popup.Init(seq_player_replace_warning_popup.E_KIND.COST_OVER, -25);
                warning_popup.SetMessageReceiver(this.gameObject, "OnCloseWarningPopup");
                this.is_open_child_popup = true;
            }
            // The selection is cleared even if the warning popup failed to open, in which case the
            // flag stays false.
            this.selected_player_id = -1;
        }
        else if (2 == result)
        {
            // 同じ名前のプレイヤーが既にいた
            popup_obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_replace_warning", new Vector3(0, 0, 0), this);
            if (null != popup_obj)
            {
                seq_player_replace_warning_popup warning_popup = popup_obj.GetComponent<seq_player_replace_warning_popup>();
                warning_popup.Init(seq_player_replace_warning_popup.E_KIND.SAME_NAME, -25);
                warning_popup.SetMessageReceiver(this.gameObject, "OnCloseWarningPopup");
                this.is_open_child_popup = true;
            }
            this.selected_player_id = -1;
        }
        else
        {
            // これでリプレイスしてよし
            this.OnGotoConfirmPopup();
        }
    }

    private void OnCloseWarningPopup()
    {
        // Called by the warning popup through SetMessageReceiver, re-enabling candidate picks.
        this.is_open_child_popup = false;
    }

    private void OnClickConfirm( seq_player_replace_confirm_popup.E_RESULT result )
    {
        switch ( result )
        {
            case seq_player_replace_confirm_popup.E_RESULT.YES:
                this.OnFinishToReplace();
                break;
            case seq_player_replace_confirm_popup.E_RESULT.NO:
                // NO keeps this popup open; selected_player_id keeps its value until the next tap
                // overwrites it.
                break;
        }

        // Cleared for either answer so the user can pick again.
        this.is_open_child_popup = false;
    }

    void OnClickSelection()
    {
        // Ignored while the sequence manager is mid-transition.
        if ( SequenceManager.Instance.IsChanging() )
        {
            return;
        }
        // Placed at z -20, in front of this popup.
        GameObject popup = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_selection_settings", new Vector3( 0, 0, -20 ), this );
        if ( null != popup )
        {
            seq_player_selection_settings_popup selection_settings = popup.GetComponent< seq_player_selection_settings_popup >();
            if ( null != selection_settings )
            {
                selection_settings.Init( this.gameObject, "OnDecideSelectionSettings", -30 );
            }
        }
    }

    void OnDecideSelectionSettings()
    {
        // Re-sorts with the settings just chosen, then resets icon game time and refreshes the
        // header and member list to match.
        PlayerSorter.SortInfo2();
        PlayerIconBase.ResetGametime();
        if ( null != this.header_manager )
        {
            this.header_manager.SetSelectionView();
        }
        if ( null != this.member_win_manager )
        {
            this.member_win_manager.OnChangeSelection();
        }
    }
}
