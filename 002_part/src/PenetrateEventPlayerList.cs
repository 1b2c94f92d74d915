/*
 * Builds a horizontally paged strip of reward icons for the event's match drop items, six per
 * page, and pads the last page with ghost placeholders. Player rewards (type 1) get a player icon
 * whose touch opens a player-detail popup. Other types get an item icon that, when it has a
 * description, opens an item-detail popup by slot index. Left and right presses, or releasing a
 * player icon, spring the serialized iconParent to a page offset. isMove blocks button presses
 * until the spring reports it has finished. Init adds icons under its own iconParent parameter,
 * which shadows the field that paging moves.
 */
using UnityEngine;

public class PenetrateEventPlayerList : MonoBehaviour {

    [SerializeField]
    private GameObject iconPrefab;
    [SerializeField]
    private GameObject iconParent;

    [SerializeField]
    private GameObject ghostSprite;

    [SerializeField]
    private GameObject cursorObject;

    [SerializeField]
    private BoxCollider leftButtonCollider;
    [SerializeField]
    private BoxCollider rightButtonCollider;

    /// <summary>
    /// This is the width of one page. Slot i sits at page i/6, offset by that many widths, and
    /// showing page n moves the parent to x = -(n-1)*640.
    /// </summary>
    private const float screenWidth = 640f;

    private int maxTabIndex = 0;
    /// <summary>
    /// This is the 1-based current page, kept within 1..maxTabIndex by the paging methods.
    /// </summary>
    private int nowTabIndex = 1;

    private bool isTap = false;
    private bool isMove = false;

    private SpringPanel springPanel;


    public void Init( GameObject iconParent )
    {
        LdbPenetrateEvent penetrate = LDBManager.Instance.GetComponent<LdbPenetrateEvent>();

        // 最大ページ数を求める
        maxTabIndex = penetrate.probability_info.match_drop_items.Length % 6 != 0 ? 1 + penetrate.probability_info.match_drop_items.Length / 6
                                                                                  : penetrate.probability_info.match_drop_items.Length / 6;
        // The line above takes the ceiling of item count divided by 6: 13 items give 3 pages, 12
        // give 2 and 0 give 0. With one page or none, the paging cursor is hidden.
        if ( maxTabIndex <= 1 )
        {
            cursorObject.SetActive( false );
        }

        // This fills every slot of every page, so 13 items create 13 icons plus 5 ghosts.
        for ( int i = 0; i < maxTabIndex * 6; i++ )
        {
            // アイテムが存在するならスプライトを認める
            if ( i < penetrate.probability_info.match_drop_items.Length )
            {
                // プレイヤーアイテム
                if ( penetrate.probability_info.match_drop_items[i].type == 1 )
                {
                    GameObject iconObject = NGUITools.AddChild( iconParent, iconPrefab );
                    // Columns are 100 apart from -250 to 250, plus one page width per page; for
                    // example, i = 7 gives 1*100 - 250 + 640 = 490.
                    iconObject.transform.localPosition = new Vector3( ( i % 6 ) * 100 - 250 + ( i / 6 ) * screenWidth, -20, 0 );
                    iconObject.GetComponent<PlayerIconBase>().Init( penetrate.probability_info.match_drop_items[i].param, false, false, 0, true, false, false, false, -1, -1, true );
                    PLayerIconColliderSimple icon = iconObject.AddComponent<PLayerIconColliderSimple>();
                    // UIDragPanelContents lets a drag that starts on the icon scroll the panel.
                    iconObject.AddComponent<UIDragPanelContents>();
                    UIButtonMessage buttonMessage = iconObject.AddComponent<UIButtonMessage>();
                    // Releasing the icon also calls OnReleaseReward, so a drag that ends on an
                    // icon still snaps to a page.
                    buttonMessage.functionName = "OnReleaseReward";
                    buttonMessage.trigger = UIButtonMessage.Trigger.OnRelease;
                    buttonMessage.target = gameObject;
                    // This passes the item's param and names TouchPlayerIcon_seqBase on this
                    // object, which treats that value as a player master id.
                    icon.Init( penetrate.probability_info.match_drop_items[i].param, gameObject, true, "TouchPlayerIcon_seqBase", true );
                }
                // それ以外のアイテム
                else
                {
                    LdbTacticalSkill skillInfo = LDBManager.Instance.GetTable<LdbTacticalSkill>();
                    GameObject iconObject = NGUITools.AddChild( iconParent, Resources.Load( "Prefabs/UI_Parts/PrizeIcon/ItemIcon" ) as GameObject );
                    iconObject.transform.localPosition = new Vector3( ( i % 6 ) * 100 - 250 + ( i / 6 ) * screenWidth, -20, 0 );
                    // The description only decides whether the icon gets a click collider. Items
                    // without one are shown but cannot be tapped.
                    string description = LdbUser.GetItemDescription( (LdbUser.BonusType)penetrate.probability_info.match_drop_items[i].type, penetrate.probability_info.match_drop_items[i].param );
                    if ( !string.IsNullOrEmpty( description ) )
                    {
                        ItemIconColliderSimpleWithClick icon = iconObject.AddComponent<ItemIconColliderSimpleWithClick>();
                        // This passes the slot index i, which TouchItemIcon_seqBase uses to look
                        // the item up again; that works because slot i holds item i.
                        icon.Init( i, gameObject, true, "TouchItemIcon_seqBase", true, null );
                    }
                    iconObject.AddComponent<UIDragPanelContents>();
                    // Types 2 to 10 pick the icon setter; any other type keeps the prefab's
                    // default appearance.
                    switch ( penetrate.probability_info.match_drop_items[i].type )
                    {
                        // アイテム
                        case 2:
                            iconObject.SendMessage( "SetIcon", penetrate.probability_info.match_drop_items[i].param, SendMessageOptions.DontRequireReceiver );
                            break;
                        // コイン
                        case 3:
                            iconObject.GetComponent<ItemIcon>().SetMoneyIcon( penetrate.probability_info.match_drop_items[i].param, 0 );
                            break;
                        // 交友ポイント
                        case 4:
                            iconObject.SendMessage( "SetFriendPoionIcon", SendMessageOptions.DontRequireReceiver );
                            break;
                        // 戦術
                        case 5:
                            // The drop item's param is used as the tactical skill id to look up
                            // the icon.
                            TacticalSkillData.Data skillData = skillInfo.GetSkillInfo( penetrate.probability_info.match_drop_items[i].param );
                            iconObject.GetComponent<ItemIcon>().SetTacticalSkillIcon( skillData.IconId );
                            break;
                        // 戦術スロット
                        case 6:
                            iconObject.GetComponent<ItemIcon>().SetTacticalSkillSlotIcon();
                            break;
                        // 経験値
                        case 7:
                            iconObject.GetComponent<ItemIcon>().SetExpIcon();
                            break;
                        // ユニフォーム
                        case 8:
                            iconObject.GetComponent<ItemIcon>().SetUniformIcon();
                            break;
                        // エンブレム
                        case 9:
                            iconObject.GetComponent<ItemIcon>().SetEmblemIcon();
                            break;
                        // GBパス
                        case 10:
                            iconObject.GetComponent<ItemIcon>().SetGbPassIcon();
                            break;
                    }
                }
            }
            // ガイドスプライト
            else
            {
                GameObject iconObject = NGUITools.AddChild( iconParent, ghostSprite );
                iconObject.transform.localPosition = new Vector3( ( i % 6 ) * 100 - 250 + ( i / 6 ) * screenWidth, -20, 0 );
                // The ghost placeholder is scaled to 100, the same size as a column.
                iconObject.transform.localScale = new Vector3( 100, 100, 0 );
            }
        }
    }

    /// <summary>
    /// Snaps to the page nearest the parent's x after a release using (x - 320) / -640, truncated,
    /// plus 1. For example, x = -700 gives 1.59 → 1 → page 2, and x = -300 gives 0.97 → 0 → page 1.
    /// </summary>
    private void OnReleaseReward()
    {
        // 選択タブページを取得する
        nowTabIndex = (int)( ( iconParent.transform.localPosition.x + -1f * screenWidth / 2f ) / ( -1f * screenWidth ) ) + 1;
        // The clamp applies Min then Max, so when maxTabIndex is 0 the page still ends at 1.
        nowTabIndex = Mathf.Min( nowTabIndex, maxTabIndex );
        nowTabIndex = Mathf.Max( nowTabIndex, 1 );

        ChangePage();
    }

    private void TouchItemIcon_seqBase( int data_index )
    {
        // Taps are ignored while a sequence change is in progress.
        if ( SequenceManager.Instance.IsChanging() ) return;

        // The popup is opened from the enclosing SeqBase; without one, nothing opens.
        SeqBase seqBase = NGUITools.FindInParents<SeqBase>( gameObject );
        if ( seqBase != null )
        {
            LdbPenetrateEvent penetrate = LDBManager.Instance.GetComponent<LdbPenetrateEvent>();
            int param_type = penetrate.probability_info.match_drop_items[data_index].type;
            int param_id = penetrate.probability_info.match_drop_items[data_index].param;
            string param_name = LdbUser.GetItemName( (LdbUser.BonusType)param_type, param_id );
            int param_num = penetrate.probability_info.match_drop_items[data_index].num;

            GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_item_detail", new Vector3( 0, 0, -15 ), seqBase );
            go.GetComponent<ui_popup_item_detail>().Init( param_type, param_id, param_name, param_num, false );
        }
    }

    private void TouchPlayerIcon_seqBase( int playerMasterId )
    {
        if ( SequenceManager.Instance.IsChanging() ) return;

        SeqBase seqBase = NGUITools.FindInParents<SeqBase>( gameObject );
        if ( seqBase != null )
        {
            GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0, 0, -15 ), seqBase );

            // These parameters describe the master player at maximum level with master stats and
            // no owned-player data.
            seq_player_detail_popup.PARAM PARAM;
            PARAM = new seq_player_detail_popup.PARAM();
            PARAM.master_id = playerMasterId;

            var master = PlayerMasterManager.Instance.Get( playerMasterId );
            PARAM.level = master.level_max;

            PARAM.skill_lv_1 = 1;
            PARAM.skill_lv_2 = 1;

            PARAM.param_current.shoot = master.p2_shoot;
            PARAM.param_current.dribble = master.p2_dribble;
            PARAM.param_current.pass = master.p2_pass;
            PARAM.param_current.tackle = master.p2_tackle;
            PARAM.param_current.passcut = master.p2_passcut;
            PARAM.param_current.saving = master.p2_saving;
            PARAM.param_current.highball = master.p2_highball;
            PARAM.param_current.pksave = master.p2_pksave;
            PARAM.param_current.feed = master.p2_feed;
            PARAM.param_current.response = master.p2_response;
            PARAM.param_current.speed = master.p2_speed;
            PARAM.param_current.power = master.p2_power;
            PARAM.param_current.stamina = master.p2_stamina;
            PARAM.param_current.offense = master.p2_offense;
            PARAM.param_current.defence = master.p2_defence;

            // Study bonuses and team colors are set to empty arrays rather than left null.
            PARAM.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];

            PARAM.skill_id_1 = -1;
            PARAM.skill_id_2 = -1;

            PARAM.skill_id_3 = -1;
            PARAM.skill_lv_3 = -1;

            PARAM.skill_id_4 = -1;
            PARAM.skill_lv_4 = 1;

            PARAM.skill_coach = -1;

            PARAM.team_color = new LdbMyPlayer.TeamColor[0];

            // The cost-up shows the master's maximum with no bonus added.
            PARAM.param_current.costup = master.cost_up_max;
            PARAM.param_bonus.costup = 0;

            go.GetComponent<seq_player_detail_popup>().Init( PARAM, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -40, null, string.Empty, false, -1, -1, -1, -1, true );
        }
    }

    private void PressLeftButton()
    {
        // Presses are ignored while a spring is running, and on the first page.
        if ( isMove ) return;
        if ( nowTabIndex == 1 ) return;

        isMove = true;
        --nowTabIndex;

        ChangePage();
    }

    private void PressRightButton()
    {
        if ( isMove ) return;
        // Presses are ignored while a spring is running, and on the last page.
        if ( nowTabIndex == maxTabIndex ) return;

        isMove = true;
        ++nowTabIndex;

        ChangePage();
    }

    private void ChangePage()
    {
        // This springs to x = -640 * (page - 1) with strength 8, keeping the parent's y and z.
        springPanel = SpringPanel.Begin( iconParent.gameObject, new Vector3( -1f * screenWidth * ( nowTabIndex - 1 ), iconParent.transform.localPosition.y, iconParent.transform.localPosition.z ), 8 );
        // The finish callback clears isMove, which re-enables the page buttons.
        springPanel.onFinished = MoveFinish;
    }

    private void MoveFinish()
    {
        isMove = false;
    }
}
