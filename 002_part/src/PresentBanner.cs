/*
 * Builds one row of a present list from a LdbPresent.Present and routes taps on its reward icon to
 * detail popups. Init fills the name and description labels and shrinks them to fit. It then maps
 * the present type to a LdbUser.BonusData type and parameter and spawns a BonusIcon child wired to
 * TouchPlayerIcon, TouchItemIcon or no touch handler, plus OnClickIcon. The touch handlers open a
 * popup either on top of an enclosing SeqPopup or from an enclosing SeqBase, then notify the owner
 * through touchIcon. Players taken from a gacha are first fetched through
 * LdbPresent.GetGachaPlayerInfo in the _touch_player_icon_gacha coroutine, which shares pp_waiting
 * and isGachaPlayerInfoFinish with OnDestroy and OnGachaPlayerInfoFinish.
 */
using UnityEngine;
using System.Collections;

public class PresentBanner : MonoBehaviour
{
    /// <summary>
    /// Raised by TouchGetButton with the banner's present; when it is null, Init hides the get
    /// button.
    /// </summary>
    public delegate void TouchPresentGetButton(LdbPresent.Present present);
    public TouchPresentGetButton touchPresentGetButton;

    /// <summary>
    /// Raised after a player or skill icon tap has been handled, with the icon's bonus data and
    /// this banner so the owner can tell the rows apart.
    /// </summary>
    public delegate void TouchIcon(LdbPresent.Present present, LdbUser.BonusData bonusData, PresentBanner banner);
    public TouchIcon touchIcon;

    /// <summary>
    /// Raised by OnClickIcon for every BonusIcon click, whatever the reward type.
    /// </summary>
    public delegate void ClickIcon(LdbPresent.Present present, LdbUser.BonusData bonusData, PresentBanner banner);
    public ClickIcon clickIcon;

    public UILabel itemNameLabel;
    public UILabel descriptionLabel;
    public GameObject iconParent;
    public SwitchableButton getButton;
    public float playerIconZ;

    LdbPresent.Present present;
    /// <summary>
    /// While true, icon taps are ignored whenever getButton is inactive in the hierarchy; when
    /// false, Init also hides the button.
    /// </summary>
    bool useGetButton = true;

    /// <summary>
    /// Waiting popup shown while gacha player info loads; it is closed at the end of the coroutine,
    /// before a new request starts, or in OnDestroy.
    /// </summary>
    private ui_popup_waiting pp_waiting;
    /// <summary>
    /// Set by OnGachaPlayerInfoFinish; the coroutine polls it once per frame.
    /// </summary>
    bool isGachaPlayerInfoFinish;

    /// <summary>
    /// Unity stops a component's coroutines when its object is destroyed, so this is where the
    /// waiting popup gets closed if the banner goes away in the middle of a request.
    /// </summary>
    void OnDestroy()
    {
        if( null != pp_waiting ) {
            pp_waiting.Close();
            pp_waiting = null;
        }
    }
    /// <summary>
    /// Call once right after the banner is instantiated; the touch and click handlers read the
    /// present and delegates stored here.
    /// </summary>
    public void Init(
        LdbPresent.Present _present,
        TouchPresentGetButton _delegate = null,
        bool _use_get_button = true,
        TouchIcon _touch_icon = null,
        ClickIcon _click_icon = null
    )
    {
        present = _present;
        touchPresentGetButton = _delegate;
        useGetButton = _use_get_button;
        touchIcon = _touch_icon;
        clickIcon = _click_icon;

        // With useGetButton still true but no handler, the button is hidden here, so
        // TouchPlayerIcon and TouchItemIcon will then ignore every tap.
        if (touchPresentGetButton == null || ! useGetButton) {
            getButton.gameObject.SetActive(false);
        }
        
        // テーブルのIDに書き換える
        gameObject.name = present.present_id.ToString();

        // アイテム名
        itemNameLabel.text = present.name;
        // Only the x scale is changed, and only when the text is wider than 420 units. Example:
        // scale.x 1 and relativeSize.x 500 give 500 > 420, so rate is 0.84, the new scale.x is
        // 0.84 and the rendered width is 420.
        Vector3 scale = itemNameLabel.transform.localScale;
        if (420f < scale.x * itemNameLabel.relativeSize.x) {
            // はみ出した分をスケールで補正
            float rate = 420f / (scale.x * itemNameLabel.relativeSize.x);
            scale.x *= rate;
            itemNameLabel.transform.localScale = scale;
        }
        
        // 説明文
        descriptionLabel.text = present.explanation;
        // For Player presents, the player's first skill name is put in front of the explanation
        // when the master data has a positive skill_1_id.
        if (present.type == LdbPresent.PresentType.Player) {
            PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(present.param);
            if (0 < pma.skill_1_id) {
                LdbSkillMaster lsm = LDBManager.Instance.GetTable<LdbSkillMaster>();
                descriptionLabel.text = string.Format("スキル01：{0}\n{1}", lsm.GetSkill(pma.skill_1_id).name, descriptionLabel.text);
            }
        }
        // Width budget for the description: 290 beside the get button, 420 when the button is
        // hidden. The same x-only shrink as the name follows; a width of 580 against a budget of
        // 290 halves scale.x.
        int limit = 290;
        if (touchPresentGetButton == null || ! useGetButton) {
            // ボタンがない場合はさらに広げる
            limit = 420;
        }
        scale = descriptionLabel.transform.localScale;
        if (limit < scale.x * descriptionLabel.relativeSize.x) {
            // はみ出した分をスケールで補正
            float rate = limit / (scale.x * descriptionLabel.relativeSize.x);
            scale.x *= rate;
            descriptionLabel.transform.localScale = scale;
        }

        // 報酬種類を決定
        int type = -1;
        // Item presents not listed in the inner switch keep param at -1 while type becomes ITEM.
        int param = -1;
        // Player, currency, skill, slot, exp, uniform, emblem and pass presents pass present.param
        // through unchanged as the bonus parameter.
        switch (present.type)
        {
            case LdbPresent.PresentType.Player:
                type = (int)LdbUser.BonusDataType.PLAYER;
                param = present.param;
                break;
            case LdbPresent.PresentType.Money:
                type = (int)LdbUser.BonusDataType.COIN;
                param = present.param;
                break;
            case LdbPresent.PresentType.FriendPoint:
                type = (int)LdbUser.BonusDataType.FRIENDPOINT;
                param = present.param;
                break;
            case LdbPresent.PresentType.TacticalSkill:
                type = (int)LdbUser.BonusDataType.SKILL;
                param = present.param;
                break;
            case LdbPresent.PresentType.TacticalSkillSlot:
                type = (int)LdbUser.BonusDataType.SKILLSLOT;
                param = present.param;
                break;
            case LdbPresent.PresentType.Exp:
                type = (int)LdbUser.BonusDataType.EXP;
                param = present.param;
                break;
            case LdbPresent.PresentType.Uniform:
                type = (int)LdbUser.BonusDataType.UNIFORM;
                param = present.param;
                break;
            case LdbPresent.PresentType.Emblem:
                type = (int)LdbUser.BonusDataType.EMBLEM;
                param = present.param;
                break;
            case LdbPresent.PresentType.GbPass:
                type = (int)LdbUser.BonusDataType.GB_PASS;
                param = present.param;
                break;
            // Every remaining type is shown as an ITEM. Most map to a fixed CONSTANT.ITEM_ID,
            // while GachaTicket passes present.param through instead.
            default:
                type = (int)LdbUser.BonusDataType.ITEM;
                switch (present.type)
                {
                    case LdbPresent.PresentType.RecoverBottle:
                        param = (int)CONSTANT.ITEM_ID.RECOVER_BOTTLE;
                        break;
                    case LdbPresent.PresentType.ContinueTicket:
                        param = (int)CONSTANT.ITEM_ID.CONTINUE_TICKET;
                        break;
                    case LdbPresent.PresentType.PlayerMaxTicket:
                        param = (int)CONSTANT.ITEM_ID.PLAYER_MAX_TICKET;
                        break;
                    case LdbPresent.PresentType.LoungeMaxTicket:
                        param = (int)CONSTANT.ITEM_ID.LOUNGE_MAX_TICKET;
                        break;
                    case LdbPresent.PresentType.FriendMaxTicket:
                        param = (int)CONSTANT.ITEM_ID.FRIEND_MAX_TICKET;
                        break;
                    case LdbPresent.PresentType.GachaTicket:
                        param = present.param;
                        break;
                    case LdbPresent.PresentType.GoldenBall:
                        param = (int)CONSTANT.ITEM_ID.GOLDEN_BALL;
                        break;
                    case LdbPresent.PresentType.BpRecoveryBottle:
                        param = (int)CONSTANT.ITEM_ID.MAX_BP_UPPER;
                        break;
                    case LdbPresent.PresentType.CpRecoveryBottle:
                        param = (int)CONSTANT.ITEM_ID.MAX_CP_UPPER;
                        break;
                    case LdbPresent.PresentType.Medal:
                        param = (int)CONSTANT.ITEM_ID.MEDAL;
                        break;
                    case LdbPresent.PresentType.RareMedal:
                        param = (int)CONSTANT.ITEM_ID.RARE_MEDAL;
                        break;
                    case LdbPresent.PresentType.StudyAbroadTicket:
                        param = (int)CONSTANT.ITEM_ID.STUDY_ABROAD_TICKET;
                        break;
                    case LdbPresent.PresentType.SpecialStudyAbroadTicket:
                        param = (int)CONSTANT.ITEM_ID.SPECIAL_STUDY_ABROAD_TICKET;
                        break;
                    case LdbPresent.PresentType.TreasureBoxGold:
                        param = (int)CONSTANT.ITEM_ID.TREASURE_BOX_GOLD;
                        break;
                    case LdbPresent.PresentType.TreasureBoxSilver:
                        param = (int)CONSTANT.ITEM_ID.TREASURE_BOX_SILVER;
                        break;
                    case LdbPresent.PresentType.TreasureBoxKey:
                        param = (int)CONSTANT.ITEM_ID.TREASURE_BOX_KEY;
                        break;
                    case LdbPresent.PresentType.BadgeBronze:
                        param = (int)CONSTANT.ITEM_ID.BADGE_BRONZE;
                        break;
                    case LdbPresent.PresentType.BadgeSilver:
                        param = (int)CONSTANT.ITEM_ID.BADGE_SILVER;
                        break;
                    case LdbPresent.PresentType.BadgeGold:
                        param = (int)CONSTANT.ITEM_ID.BADGE_GOLD;
                        break;
                }
                break;
        }

        // BonusIconにデータを受け渡し、生成
        LdbUser.BonusData data = new LdbUser.BonusData(type, param, present.name, present.num);
        // Only PLAYER and SKILL icons get a touch handler; other rewards report only through
        // OnClickIcon.
        BonusIcon.OnTouchBonusIcon iconCallback = null;
        if ((int)LdbUser.BonusDataType.PLAYER == type) {
            // プレイヤーだった場合のタッチコールバック
            iconCallback = new BonusIcon.OnTouchBonusIcon(TouchPlayerIcon);
        } else if ((int)LdbUser.BonusDataType.SKILL == type) {
            // スキルだった場合のタッチコールバック
            iconCallback = new BonusIcon.OnTouchBonusIcon(TouchItemIcon);
        }
        // The BonusIcon prefab is loaded from Resources on every Init and parented under
        // iconParent by NGUITools.AddChild.
        GameObject iconObject = NGUITools.AddChild(iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        // OnClickIcon is passed for every reward type, so clickIcon can fire even when no touch
        // handler is set.
        iconObject.GetComponent<BonusIcon>().Init(data, PlayerIconManager.E_ICON_TYPE.I_NP, iconCallback, OnClickIcon, true);
    }

    /// <summary>
    /// Forwards the get-button press to touchPresentGetButton with the stored present.
    /// </summary>
    void TouchGetButton()
    {
        if (touchPresentGetButton != null) {
            touchPresentGetButton(present);
        }
    }

    /// <summary>
    /// Touch handler for PLAYER icons, where bonus.param is the player master id set in Init. It
    /// opens a skill detail popup for misanga players or a player detail popup for others, then
    /// raises touchIcon unless one of the early returns fires.
    /// </summary>
    void TouchPlayerIcon(LdbUser.BonusData bonus)
    {
        // A banner that expects a get button treats an inactive button as a row that takes no
        // taps.
        if (useGetButton) {
            if (getButton.gameObject.activeInHierarchy == false) {
                return;
            }
        }
        
        // Returns before touchIcon is raised, so EX misanga taps are not reported to the owner
        // either.
        if(ModelManager.IsExMisanga(bonus.param))
        {
            // EXミサンガは非表示
            return;
        }

        // A param_ex_1 of 1 marks a player obtained from a gacha, whose stats are fetched by the
        // coroutine. The touchIcon call below fires right away without waiting for that coroutine.
        if (present.param_ex_1 == 1)
        {
            //ガチャからプレイヤー取得した場合は、ガチャを引いた際のプレイヤー詳細に飛ぶようにする
            StartCoroutine(_touch_player_icon_gacha(present.present_id));
        }
        else
        {
            // 今開いているものがSeqPopupだった場合の処理
            SeqPopup popup = NGUITools.FindInParents<SeqPopup>(gameObject);
            // A popup that is already closing is passed over, and the code falls back to looking
            // for a SeqBase.
            if (popup != null && popup.IsClosing == false) {

                // ミサンガだった場合のコールバック
                if(ModelManager.IsMisanga(bonus.param)) {
                    // Misanga players open the skill detail popup keyed by the master id instead
                    // of the player detail popup.
                    if (!ModelManager.IsExMisanga(bonus.param)) {
                        // ミサンガはスキルが加算されているので特別に
                        GameObject poppupObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), popup);
                        seq_skill4_detail_popup skillControllerPopup = poppupObject.GetComponent<seq_skill4_detail_popup>();
                        skillControllerPopup.Init(bonus.param, -10f, true);

                    }
                }
                else {
                    // ミサンガ以外の場合
                    GameObject poppupObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, popup.transform.localPosition.z - 5f), popup);
                    // The new popup sits 5 units in front of its parent popup on z, and the same z
                    // is handed to Init.
                    poppupObject.GetComponent<seq_player_detail_popup>().Init(
                        bonus.param,
                        UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                        seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                        (float)( popup.transform.localPosition.z - 5f ) );
                }
            } else {
    
                // シーケンスだった場合
                SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
                // Nothing opens while SequenceManager is changing sequences, though touchIcon is
                // still raised afterwards.
                if (seqBase != null && SequenceManager.Instance.IsChanging() == false) {
    
                    // ミサンガだった場合のコールバック
                    if(ModelManager.IsMisanga(bonus.param)) {
                        if (!ModelManager.IsExMisanga(bonus.param)) {
                            // ミサンガはスキルが加算されているので特別に
                            GameObject poppupObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), seqBase);
                            seq_skill4_detail_popup skillControllerPopup = poppupObject.GetComponent<seq_skill4_detail_popup>();
                            skillControllerPopup.Init(bonus.param, -10f, true);

                        }
                    }
                    else {
                        // ミサンガ以外の場合
                        GameObject poppupObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, -10f), seqBase);
                        // Sequence-level popups use a fixed z of -10.
                        poppupObject.GetComponent<seq_player_detail_popup>().Init(
                            (long)bonus.param,
                            UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                            seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
                            -10f );
                    }
                }
            }
        }
        // タップ時のコールバック
        if (touchIcon != null) {
            touchIcon(present, bonus, this);
        }
    }

    /// <summary>
    /// Fetches the stats of a gacha-obtained player for presentId, showing a waiting popup
    /// meanwhile. It then opens the matching detail popup on top of a SeqPopup or from a SeqBase.
    /// </summary>
    IEnumerator _touch_player_icon_gacha(long presentId)
    {
        // Closes a waiting popup left by an earlier tap so that only one is shown.
        if( null != pp_waiting ) {
            pp_waiting.Close();
            pp_waiting = null;
        }
        LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();

        seq_player_detail_popup.PARAM player_param = new seq_player_detail_popup.PARAM();

        // 今開いているものがSeqPopupだった場合の処理
        SeqPopup popup = NGUITools.FindInParents<SeqPopup>(gameObject);
        // In this branch the open/closing check happens before the request; the SeqBase branch
        // checks only after the wait.
        if (popup != null && popup.IsClosing == false) {

            // The waiting popup goes 5 units in front of the parent popup.
            GameObject waiting = ui_popup_waiting.Open(new Vector3(0f, 0f, popup.transform.localPosition.z - 5f));
            if( null != waiting ) {
                pp_waiting = waiting.GetComponent<ui_popup_waiting>();
            }
            // Reset before the request so that an earlier finished request cannot end this wait at
            // once.
            isGachaPlayerInfoFinish = false;
            // Assigned with = on the shared table, so this banner's handler replaces any handler
            // an earlier banner set.
            lp.onGetGachaPlayerInfoFinish = OnGachaPlayerInfoFinish;
            // When GetGachaPlayerInfo returns false, nothing is waited for or shown, and only the
            // waiting popup is closed at the end.
            if (lp.GetGachaPlayerInfo((int)presentId) == true) {
                // Polls once per frame. The flag is set on completion whether or not is_error is
                // true, so GachaPlayerInfo is read either way.
                while( !isGachaPlayerInfoFinish ) {
                    yield return null;
                }
    
                // Copies the fetched stats into the detail popup's parameter block.
                player_param.master_id = lp.GachaPlayerInfo.player_id;
                player_param.level = lp.GachaPlayerInfo.level;
                player_param.skill_lv_1 = lp.GachaPlayerInfo.skill_level_1;
                player_param.skill_lv_2 = lp.GachaPlayerInfo.skill_level_2;
                player_param.skill_lv_3 = lp.GachaPlayerInfo.skill_level_3;
                player_param.param_current = lp.GachaPlayerInfo.current;
                player_param.param_bonus = lp.GachaPlayerInfo.bonus;
                player_param.skill_id_1 = lp.GachaPlayerInfo.skill_id_1;
                player_param.skill_id_2 = lp.GachaPlayerInfo.skill_id_2;
                player_param.skill_id_3 = lp.GachaPlayerInfo.skill_id_3;
                player_param.skill_lv_4 = lp.GachaPlayerInfo.skill_level_4;
                player_param.skill_id_4 = lp.GachaPlayerInfo.skill_id_4;
                player_param.param_study_bonus = lp.GachaPlayerInfo.studied_param;
                    
                // ギアは現在付けていない
                player_param.skill_coach = -1;
                // カラーも現在付けていない
                player_param.team_color = new LdbMyPlayer.TeamColor[0];
                    
                // The master data supplies the base cost_up, and the bonus part comes from the
                // fetched info.
                PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(player_param.master_id);
                
                // コスト上限値を足は別途修正
                player_param.param_current.costup = pma.cost_up;
                player_param.param_bonus.costup = 0;
                player_param.param_bonus.costup = lp.GachaPlayerInfo.bonus.costup;
                    
                // ミサンガだった場合のコールバック
                if(ModelManager.IsMisanga(pma)) {
                    if (!ModelManager.IsExMisanga(pma)) {
                        // ミサンガはスキルが加算されているので特別に
                        GameObject poppupObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), popup);
                        seq_skill4_detail_popup skillControllerPopup = poppupObject.GetComponent<seq_skill4_detail_popup>();
                        skillControllerPopup.Init(player_param.master_id, -10f, true);
                    }
                }
                else {
                    // ミサンガ以外の場合
                    GameObject poppupObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, popup.transform.localPosition.z - 5f), popup);
                    // This Init overload takes the whole PARAM instead of a bare id, so the popup
                    // shows the fetched levels and skills.
                    poppupObject.GetComponent<seq_player_detail_popup>().Init(
                            player_param,
                            UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                            popup.transform.localPosition.z - 5f);
                }
            
            }
        } else {
                
            // シーケンスだった場合
            SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);

            // まずは通信が終わるまではすぐに画面を表示しない
            GameObject waiting = ui_popup_waiting.Open(new Vector3(0f, 0f, -10f));
            if( null != waiting ) {
                pp_waiting = waiting.GetComponent<ui_popup_waiting>();
            }
            isGachaPlayerInfoFinish = false;
            lp.onGetGachaPlayerInfoFinish = OnGachaPlayerInfoFinish;
            if (lp.GetGachaPlayerInfo((int)presentId) == true) {
                while( !isGachaPlayerInfoFinish ) {
                    yield return null;
                }
    
                player_param.master_id = lp.GachaPlayerInfo.player_id;
                player_param.level = lp.GachaPlayerInfo.level;
                player_param.skill_lv_1 = lp.GachaPlayerInfo.skill_level_1;
                player_param.skill_lv_2 = lp.GachaPlayerInfo.skill_level_2;
                player_param.skill_lv_3 = lp.GachaPlayerInfo.skill_level_3;
                player_param.param_current = lp.GachaPlayerInfo.current;
                player_param.param_bonus = lp.GachaPlayerInfo.bonus;
                player_param.skill_id_1 = lp.GachaPlayerInfo.skill_id_1;
                player_param.skill_id_2 = lp.GachaPlayerInfo.skill_id_2;
                player_param.skill_id_3 = lp.GachaPlayerInfo.skill_id_3;
                player_param.skill_lv_4 = lp.GachaPlayerInfo.skill_level_4;
                player_param.skill_id_4 = lp.GachaPlayerInfo.skill_id_4;
                player_param.param_study_bonus = lp.GachaPlayerInfo.studied_param;
                    
                // ギアは現在付けていない
                player_param.skill_coach = -1;
                // カラーも現在付けていない
                player_param.team_color = new LdbMyPlayer.TeamColor[0];
                    
                PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(player_param.master_id);
                
                // コスト上限値を足は別途修正
                player_param.param_current.costup = pma.cost_up;
                player_param.param_bonus.costup = lp.GachaPlayerInfo.bonus.costup;

                int limit_break = lp.GachaPlayerInfoLimitBreak;
                    
                // Checked only after the wait, so a sequence change during the request leaves
                // nothing opened.
                if (seqBase != null && SequenceManager.Instance.IsChanging() == false) {
            
                    // ミサンガだった場合のコールバック
                    if(ModelManager.IsMisanga(pma)) {
                        if (!ModelManager.IsExMisanga(pma)) {
                            // ミサンガはスキルが加算されているので特別に
                            GameObject poppupObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), seqBase);
                            seq_skill4_detail_popup skillControllerPopup = poppupObject.GetComponent<seq_skill4_detail_popup>();
                            skillControllerPopup.Init(player_param.master_id, -10f, true);
                        }
                    }
                    else {
                        // ミサンガ以外の場合
                        GameObject poppupObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, -10f), seqBase);
                        poppupObject.GetComponent<seq_player_detail_popup>().Init(
                                player_param,
                                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                                -10f );
                    }
                }
            }
        }
        // Reached on every path that ends normally, including a request that returned false.
        if( null != pp_waiting ) {
            pp_waiting.Close();
            pp_waiting = null;
        }
    }

    /// <summary>
    /// Only ends the wait; is_error is not examined.
    /// </summary>
    void OnGachaPlayerInfoFinish(bool is_error)
    {
        isGachaPlayerInfoFinish = true;
    }

    /// <summary>
    /// Touch handler for SKILL icons. For tactical-skill presents it shows the reward popup under
    /// the skill's name, then raises touchIcon in every case that passes the button check.
    /// </summary>
    void TouchItemIcon(LdbUser.BonusData bonus)
    {
        if (useGetButton) {
            if (getButton.gameObject.activeInHierarchy == false) {
                return;
            }
        }
        
        // A new BonusData is built so that renaming it to the skill name leaves the bonus passed
        // to touchIcon unchanged.
        LdbUser.BonusData[] displayBonus = new LdbUser.BonusData[1];
        displayBonus[0] = new LdbUser.BonusData(bonus.type, bonus.param, bonus.name, bonus.num);

        // 今開いているものがSeqPopupだった場合の処理
        SeqPopup popup = NGUITools.FindInParents<SeqPopup>(gameObject);

        // シーケンスを取得
        SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);

        // 取得スキル名だけ表示する
        if (present.type == LdbPresent.PresentType.TacticalSkill) {

            // Looks up the tactical skill by the bonus param to get its display name.
            LdbTacticalSkill ldbTacticalSkill = LDBManager.Instance.GetTable<LdbTacticalSkill>();
            TacticalSkillData.Data skillData = ldbTacticalSkill.GetSkillInfo(displayBonus[0].param);

            // スキル名に置き換え
            displayBonus[0].name = skillData.Name;

            // The enclosing popup is used when it is not closing. Otherwise the popup opens from
            // the SeqBase if no sequence change is under way, and nothing opens when neither
            // applies.
            if (popup != null && popup.IsClosing == false) {
                GameObject openObj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_mission_reward", new Vector3(0f, 0f, popup.transform.localPosition.z - 5f), popup);
                openObj.GetComponent<ui_popup_mission_reward>().Init(displayBonus, false, false);
            } else if (seqBase != null && SequenceManager.Instance.IsChanging() == false) {
                GameObject openObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_mission_reward", new Vector3(0f, 0f, -10f), seqBase);
                openObj.GetComponent<ui_popup_mission_reward>().Init(displayBonus, false, false);
            }
        }
        // タップ時のコールバック
        if (touchIcon != null) {
            touchIcon(present, bonus, this);
        }
    }
    
    /// <summary>
    /// Click handler given to the BonusIcon; forwards to clickIcon with this banner's present.
    /// </summary>
    void OnClickIcon(LdbUser.BonusData bonus)
    {
        if (clickIcon != null) {
            clickIcon(present, bonus, this);
        }
    }
}
