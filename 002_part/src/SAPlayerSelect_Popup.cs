/*
 * Runs a one-slot player picker: a player icon is placed into the iconFrameBase frame through
 * SetBasePlayer, either from the team panel or from a preset id in IKB_MainSetting once the team
 * panel is built. Init must run first, because it caches the frame's drag-drop container and
 * highlight that every later call uses. Each time a player is set, UpdateStatus enables the decide
 * button only if the player passes a position check and a studied-count check. Otherwise the
 * disabled button shows a message popup naming the failed check. Deciding writes the player's
 * manage id into the LdbStudyAbroad table's current slot and hands control back to
 * IKB_MainSetting.
 */
using System;
using UnityEngine;

public class SAPlayerSelect_Popup : MonoBehaviour {

    public GameObject button;
	public UISprite buttonText;
    public GameObject buttonDisabled;

    public GameObject iconFrameBase;
    public GameObject iconFrameBaseBg;

    public IKB_TeamPanel ikbTeamPanel;

    public GameObject centerAnchor;

    /// <summary>
    /// Cached by Init from iconFrameBase and null before that, so SetBasePlayer, RemoveBasePlayer
    /// and GetBasePlayerManageId fail if called before Init.
    /// </summary>
    private IKB_DragDropContainer ddcBase = null;
    private IKB_DragDropHighlight ddhBase = null;
    private IKB_Fukidashi fukidashiBase = null;
    /// <summary>
    /// Icon now held in the frame, or null when the frame is empty; CleateBasePlayerIcon sets it,
    /// and DestroyBasePlayerIcon and RemoveBasePlayer clear it.
    /// </summary>
    private IKB_IconPlayer basePlayer = null;

    public IKB_IconPlayer base_player
    {
        get { return basePlayer; }
    }

    private void Start () 
    {
        Init();
    }

    public void Init()
    {
        // Starts with the decide button greyed out, so nothing can be decided until a valid player
        // is set.
        Disable();
        ddcBase = iconFrameBase.GetComponent<IKB_DragDropContainer>();
        ddhBase = iconFrameBase.GetComponent<IKB_DragDropHighlight>();
        // The drag highlight stays visible while the frame is empty; SetBasePlayer hides it and
        // RemoveBasePlayer shows it again.
        ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
        fukidashiBase = iconFrameBase.GetComponentInChildren<IKB_Fukidashi>();
        if (fukidashiBase != null)
        {
            fukidashiBase.Hide();
        }
    }

    public void OnFinishMakeTeamPanel()
    {
        // A value below zero means no preset. A preset id is placed with force so it replaces any
        // existing icon, and its team panel icon is masked. The setting is then reset to -1 so the
        // preset is used only once.
        if (IKB_MainSetting.Instance.default_set_ply_mng_id >= 0)
        {
            SetBasePlayer(IKB_MainSetting.Instance.default_set_ply_mng_id, true);
            ikbTeamPanel.SetIconMask(true, IKB_MainSetting.Instance.default_set_ply_mng_id); 
            IKB_MainSetting.Instance.default_set_ply_mng_id = -1;
        }
    }
    /// <summary>
    /// Explains why the greyed button cannot be used. The position check runs first, so a player
    /// who fails both checks only sees the first message. When no player is placed, or both checks
    /// pass, nothing happens.
    /// </summary>
    private void OnClickDisabledDecideButton()
    {
        if (basePlayer != null)
        {
            if (BasePlayerIsNeitherACoachNorASponser() == false)
            {
                GameObject _ = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), IKB_MainSetting.Instance);
                _.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0);
                _.GetComponent<ui_popup_message>().SetMessage("コーチとスポンサーと監督とミサンガは\n留学させることはできません");
                _.GetComponent<ResizePopup>().SizeToFit();
                return;
            }
            else if (BasePlayerMaxStudiedCount())
            {
                GameObject _ = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), IKB_MainSetting.Instance);
                _.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0);
                _.GetComponent<ui_popup_message>().SetMessage("この選手はこれ以上\n留学させることはできません\n\n留学させたい場合は選手詳細画面から\nいずれかの留学結果を削除してください");
                _.GetComponent<ResizePopup>().SizeToFit();
                return;
            }
        }
    }
    private void OnClickDecideButton()
    {
        // 留学DBに現在操作しているスロットに選択した選手をセット
        LdbStudyAbroad ldbStudyAbroad = LDBManager.Instance.GetTable<LdbStudyAbroad>();
        // basePlayer is used without a null check; this button is enabled only by UpdateStatus,
        // and only after it has confirmed that a player is present.
        long player_mng_id = basePlayer.GetMyPlayer().player_mng_id;
        ldbStudyAbroad.currentlSlot.playerId = player_mng_id;

        IKB_MainSetting.Instance.TouchSAPlayerSelectDecideButton();
    }
	
    /// <summary>
    /// button and buttonDisabled are always set to opposite states, so exactly one of them reacts
    /// to a tap. For example, a position of 2 with studied_count 1 enables decide, while the same
    /// player with studied_count 2 goes through Disable.
    /// </summary>
    private void UpdateStatus()
    {
        if (basePlayer != null)
        {
            if (BasePlayerIsNeitherACoachNorASponser() && !BasePlayerMaxStudiedCount())
            {
                button.GetComponent<UIButton>().isEnabled = true;
                buttonText.color = Color.white;
                buttonDisabled.GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                Disable();
            }
        }
        else
        {
            button.GetComponent<UIButton>().isEnabled = false;
            buttonText.color = Color.gray;
            buttonDisabled.GetComponent<UIButton>().isEnabled = true;
        }
    }

    private bool BasePlayerIsNeitherACoachNorASponser()
    {
        LdbMyPlayer.MyPlayer mPlayer = basePlayer.GetMyPlayer();

        // 留学ボタンの有効・無効を決める前に、コーチかスポンサーか監督か判定する
        long player_mng_id = mPlayer.player_mng_id;
        int player_id = UI_get_comm_datas.GetMasterId(player_mng_id);
        PlayerMasterAsset playerData = PlayerMasterManager.Instance.Get(player_id);
        int position = playerData.position;
        // Position values below 4 pass; 4 and above fail and block deciding.
        return position < 4;
    }

    private bool BasePlayerMaxStudiedCount()
    {
        LdbMyPlayer.MyPlayer mPlayer = basePlayer.GetMyPlayer();
        int studied_count = mPlayer.studied_count;
        // With a limit of 2, counts of 0 and 1 still allow deciding, while a count of 2 or more
        // blocks it.
        return studied_count >= 2;
    }

    private void Disable()
    {
        button.GetComponent<UIButton>().isEnabled = false;
        buttonText.color = Color.gray;
        buttonDisabled.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Returns false, with nothing changed, when the frame is occupied and _force_cleate is false,
    /// or when no team panel is assigned. On success it hides the highlight and the speech bubble
    /// and refreshes the button state.
    /// </summary>
    public bool SetBasePlayer(long _player_manage_id, bool _force_cleate)
    {
        if (CleateBasePlayerIcon(_player_manage_id, _force_cleate) == false)
        {
            return false;
        }
        ddhBase.HideHighlight();
        if (fukidashiBase != null)
        {
            fukidashiBase.Hide();
        }
        // basePlayer can still be null here if the created icon has no IKB_IconPlayer component;
        // in that case the buttons keep their previous state.
        if (basePlayer != null)
        {
            UpdateStatus();
        }
        return true;
    }

    public void RemoveBasePlayer()
    {
        DestroyBasePlayerIcon();
        if (fukidashiBase != null)
        {
            fukidashiBase.Hide();
        }
        basePlayer = null;
        Disable();
        ddhBase.ShowHighlight(IKB_DragDropHighlight.HighlightDragEventType.DRAG);
    }

    private bool CleateBasePlayerIcon(long _player_manage_id, bool _force_cleate)
    {
        // Occupancy is judged by the container's own icon, not by basePlayer, so an icon that was
        // dropped in some other way also counts.
        if (!ddcBase.IsEmpty())
        {
            if (_force_cleate) 
            {
                DestroyBasePlayerIcon();
            } 
            else 
            {
                return false;
            }
        }

        if (null != ikbTeamPanel)
        {
            LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
            // The record returned by GetPlayerByMngId is used without a null check, so the id must
            // belong to an existing player.
            LdbMyPlayer.MyPlayer mPlayer = ldbMyPlayer.GetPlayerByMngId(_player_manage_id); 
            GameObject origin = ikbTeamPanel.CleatePlayerIcon(_player_manage_id, mPlayer.player_id, iconFrameBase, TeamPanelBase.E_DISP_STATUS.SHOW, false, mPlayer.is_locked);
            IKB_DragDropItem origin_dd_item = origin.GetComponent<IKB_DragDropItem>();
            if (origin_dd_item != null)
            {
                // Tapping the placed item removes it from the frame, while tapping its player icon
                // opens a detail popup.
                origin_dd_item.onTapItem = OnTapBaseIcon;
                origin_dd_item.onTapPlayerIcon = OnTapPlayer;
            }
            basePlayer = origin.GetComponent<IKB_IconPlayer>();
            return true;
        }

        return false;
    }

    private void DestroyBasePlayerIcon()
    {
        // basePlayer is cleared only when the container actually holds an icon. Unity's Destroy
        // removes the object at the end of the current frame, not immediately.
        IKB_IconPlayer ddIconPlayer = ddcBase.GetIconPlayer();
        if (null != ddIconPlayer)
        {
            GameObject.Destroy(ddIconPlayer.gameObject);
            basePlayer = null;
        }
    }
    
    // ドロップされたIDを返す。指定されていなければ-1を返す。
    public long GetBasePlayerManageId()
    {
        // Returns -1 when the frame is empty, the same sentinel that OnFinishMakeTeamPanel uses
        // for no preset.
        long manageId = -1;
        IKB_IconPlayer ddIconPlayer = ddcBase.GetIconPlayer();
        if (null != ddIconPlayer)
        {
            manageId = ddIconPlayer.GetMyPlayer().player_mng_id;
        }
        return manageId;
    }

    // BaseアイコンをTAPしたときの処理
    private void OnTapBaseIcon(GameObject _go_tap_icon)
    {
        IKB_IconPlayer tap_icon = null;
        long manage_id = -1;
        
        if (null != _go_tap_icon)
        {
            tap_icon = _go_tap_icon.GetComponent<IKB_IconPlayer>();

            if (null != tap_icon)
            {
                manage_id = tap_icon.GetMyPlayer().player_mng_id;
                // Removing the icon and unmasking it in the team panel undoes the
                // SetIconMask(true, ...) applied when the player was placed from a preset.
                if (null != ikbTeamPanel && manage_id != -1)
                {
                    RemoveBasePlayer();
                    ikbTeamPanel.SetIconMask(false, manage_id); 
                }
            }
        }
    }

    private void OnTapPlayer(GameObject player)
    {
        // Taps are ignored while a sequence change is in progress, so no popup opens during the
        // transition.
        if (SequenceManager.Instance.IsChanging())
            return;

        IKB_IconPlayer playerIcon = player.GetComponent<IKB_IconPlayer>();
        long player_manage_id;
        {
            LdbMyPlayer.MyPlayer mPlayer = playerIcon.GetMyPlayer();
            player_manage_id = mPlayer.player_mng_id;
        }
        int player_id;
        {
            LdbMyPlayer.MyPlayer mPlayer = playerIcon.GetMyPlayer();
            player_id = mPlayer.player_id;
        }
        // The master record decides which popup opens.
        PlayerMasterAsset playerInfo = PlayerMasterManager.Instance.Get(player_id);

        // ミサンガ
        if (ModelManager.IsMisanga(playerInfo))
        {
            if (ModelManager.IsExMisanga(player_id))
            {
                // スキル時間を表示
                // スキルが発動していないときは表示しない。
                int skill_point = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_manage_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, false));
                // A skill value of zero or below opens nothing, because there is no active skill
                // to show.
                if (0 >= skill_point)
                {
                    return;
                }

                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance);
                seq_skill4_detail_popup exMisanga = popup.GetComponent<seq_skill4_detail_popup>();
                exMisanga.Init(player_manage_id, -10, false);
            }
            else
            {
                // ミサンガ詳細画面
                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance);
                seq_skill4_detail_popup misanga = popup.GetComponent<seq_skill4_detail_popup>();
                misanga.Init(player_id, -10, true);
            }
        }
        else
        {
            // 詳細画面
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, 0f), IKB_MainSetting.Instance); 
            if (null != popup) 
            {
                // Icons whose parent object's name contains "SelectBox" open the detail popup with
                // the favorite/lock controls hidden.
                if (player.transform.parent.name.Contains("SelectBox")) 
                {
                    popup.SendMessage("ShowFavoriteLock", false);
                }
                seq_player_detail_popup plyDtlPopup = popup.GetComponent<seq_player_detail_popup>();
                if (null != plyDtlPopup) 
                {
                    UI_PDP_ButtonsController.MODE mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_TOUROKU;
                    // Opens the player in the MY category with the three-button mode; the
                    // remaining arguments are passed as fixed empty or -1 values.
                    plyDtlPopup.Init(player_manage_id,
                                  mode, 
                                  seq_player_detail_popup.E_PLAYER_CATEGORY.MY, 
                                  -10, 
                                  null,
                                  string.Empty,
                                  false,
                                  -1,
                                  -1,
                                  -1);

                    // Gives the popup a reference to the tapped icon's type C display.
                    plyDtlPopup.target_player_icon = playerIcon.playerIconTypeC;
                }
            }
        }
    }

    // 試合をチームを判断してアクティブか判断する
    public bool IsStamenPlayer(long player_mng_id)
    {
        // A player counts as active if the deck lists them either as a starting member or on the
        // bench; otherwise this returns false.
        LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
        if (ldbDeck.CheckDeckMember(player_mng_id)) return true; //スタメン
        if (ldbDeck.CheckDeckBench(player_mng_id)) return true; //控え

        return false;
    }
}
